using UnityEngine;

/// <summary>
/// Hears the billing plug-in while enabled and keeps what InitialisePurchases needs to know.
/// </summary>
public class GoogleIAPEventListener : MonoBehaviour {

	public bool productInitialized;
	public bool productsLoaded;

	void OnEnable () {
		GoogleIAB.billingReady += BillingReady;
		GoogleIAB.inventoryLoaded += InventoryLoaded;
	}

	void OnDisable () {
		GoogleIAB.billingReady -= BillingReady;
		GoogleIAB.inventoryLoaded -= InventoryLoaded;
	}

	void BillingReady () {
		productInitialized = true;
	}

	void InventoryLoaded (string[] products, string[] purchases) {
		productsLoaded = true;
	}
}
