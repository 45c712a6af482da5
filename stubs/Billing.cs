// Stands in for the app-store billing plugin: every purchase answers unpaid; only a test may report a product paid.
using UnityEngine;

public static class StoreBilling
{
	public static event System.Action<string> purchaseSucceededEvent, purchaseFailedEvent;

	public static void purchase(string productId)
	{
		Host.Log("billing: purchase " + productId + " cancelled");
		purchaseFailedEvent?.Invoke(productId);
	}

	/// <summary>Nothing was ever paid, so a restore reports no product.</summary>
	public static void restore() { Host.Log("billing: restore found nothing"); }

	/// <summary>For tests only: reports the product paid, as a finished purchase or restore would.</summary>
	public static void ReportPaidForTest(string productId)
	{
		Host.Log("billing: " + productId + " paid");
		purchaseSucceededEvent?.Invoke(productId);
	}
}
