using UnityEngine;

/// <summary>
/// Buys or restores the premium product through the store's billing; a product reported paid makes
/// the player premium.
/// </summary>
public static class StoreManager {
	
	public static readonly string PremiumProduct = "premium_version";
	
	static StoreManager() {
		StoreBilling.purchaseSucceededEvent += ProductPaid;
	}
	
	public static void Buy() {
		StoreBilling.purchase(PremiumProduct);
	}
	
	public static void Restore() {
		StoreBilling.restore();
	}
	
	public static bool CanRestore() {
		return Application.platform != RuntimePlatform.Android;
	}
	
	static void ProductPaid(string productId) {
		if(productId == PremiumProduct)
			PlayerData.premiumVersion = true;
	}
}
