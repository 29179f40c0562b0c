// Stand-in for the Google in-app billing plug-in: billing comes up on init, and a query answers with
// the products asked for and no purchase. It answers unpaid, always. Calls are noted for the host.
using System;
using UnityEngine;

public static class GoogleIAB {
	public static event Action billingReady;
	public static event Action<string[], string[]> inventoryLoaded;

	public static void init (string publicKey) {
		Host.Note("GoogleIAB.init " + publicKey);
		if (billingReady != null) billingReady();
	}

	public static void queryInventory (string[] skus) {
		Host.Note("GoogleIAB.queryInventory " + skus.Length);
		if (inventoryLoaded != null) inventoryLoaded(skus, new string[0]);
	}
}
