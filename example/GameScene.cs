// Placeholder until its scene builder is written.
public static class GameScene
{
	public static void Register ()
	{
	}
}
