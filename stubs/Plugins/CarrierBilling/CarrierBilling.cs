// Stands in for the carrier in-app billing bridge (LG/KT/SK/Google) and its Java VM hook: every purchase
// request prints and answers "not paid"; nothing is bought.
using System;

public static class MarketInApp
{
	public static void requestInAppPurchase_LG(string productID, string itemID) { NotPaid("LG", productID, itemID); }
	public static void requestInAppPurchase_KT(string productID, string itemID) { NotPaid("KT", productID, itemID); }
	public static void requestInAppPurchase_SK(string productID, string itemID) { NotPaid("SK", productID, itemID); }
	public static void requestInAppPurchase_GOOGLE(string productID, string itemID) { NotPaid("GOOGLE", productID, itemID); }

	private static void NotPaid(string szCarrier, string productID, string itemID)
	{
		Console.WriteLine("[market] " + szCarrier + " purchase " + productID + " / " + itemID + ": not paid");
	}
}

public static class JavaVM
{
	public static void AttachCurrentThread()
	{
	}
}
