// Placeholder until its scene builder is written.
public static class Prefabs
{
	public static void Register ()
	{
	}
}
