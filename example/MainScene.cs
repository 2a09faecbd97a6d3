// Placeholder until its scene builder is written.
public static class MainScene
{
	public static void Register ()
	{
	}
}
