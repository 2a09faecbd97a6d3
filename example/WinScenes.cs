// Placeholder until its scene builder is written.
public static class WinScenes
{
	public static void Register ()
	{
	}
}
