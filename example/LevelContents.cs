// Placeholder until its scene builder is written.
public static class LevelContents
{
	public static void Register ()
	{
	}
}
