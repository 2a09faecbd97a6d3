// Stand-in for the in-app store: every product answers "not purchased"; only a test's own call may set a purchase.
using System.Collections.Generic;

public static class InAppStore
{
	static HashSet<string> purchased = new HashSet<string>();

	public static bool IsPurchased(string productId)
	{
		lock (purchased)
			return purchased.Contains(productId);
	}

	// For tests only: marks a product as bought (true) or not (false), in memory
	public static void SetPurchasedForTest(string productId, bool value)
	{
		lock (purchased)
		{
			if (value)
				purchased.Add(productId);
			else
				purchased.Remove(productId);
		}
	}
}
