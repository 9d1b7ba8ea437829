// Stands in for the platform plug-in's store billing. Every purchase answers "not paid" (nothing is
// bought, the success path is never reached) unless a test itself called SetPaidForTest(true).
using System;
using System.Collections;
using UnityEngine;

public class GooglePurchaseTemplate
{
	public string OrderId;
	public string Token;
	public string PackageName;
	public string DeveloperPayload;
	public string SKU;
	public long Time;
}

public static class GameBillingManagerExample
{
	private static bool bPaidForTest;

	// For tests only; neither the start nor the scripts call it.
	public static void SetPaidForTest(bool paid)
	{
		bPaidForTest = paid;
	}

	public static void init()
	{
		Console.WriteLine("[billing] init");
	}

	public static void purchase(string SKU)
	{
		if (!bPaidForTest)
		{
			Console.WriteLine("[billing] purchase " + SKU + ": not paid (cancelled)");
			return;
		}
		AndroidManager.GetInstance().StartCoroutine(Deliver(SKU));
	}

	// The store answers once its own dialog is done, which is never before the game's pending requests (the payload) are.
	static IEnumerator Deliver(string SKU)
	{
		do yield return null; while (EngineHost.PendingRequests > 0);
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
		purchase.OrderId = "TEST." + Guid.NewGuid().ToString("N");
		purchase.Token = Guid.NewGuid().ToString("N");
		purchase.PackageName = "local.test.package";
		purchase.DeveloperPayload = UserInfoManager.GetInstance.szPayload;
		purchase.SKU = SKU;
		purchase.Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		Console.WriteLine("[billing] purchase " + SKU + ": paid (test) order " + purchase.OrderId);
		AndroidManager.GetInstance().CallBuyItemNew(purchase);
	}
}
