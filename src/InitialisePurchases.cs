/*
 * On enable, starts Google in-app billing with the manager's key and queries five pack SKUs one
 * second later, or queries at once when the listener reports billing initialised but products not
 * yet loaded.
 */
using UnityEngine;

public class InitialisePurchases : MonoBehaviour
{
    public GoogleIAPEventListener eventListener;
    public GoogleIAPManager manager;

    void OnEnable()
    {
        if (!eventListener.productInitialized)
        {
            GoogleIAB.init (manager.key);
            // Invoke finds LoadSkus by its string name, so renaming the method silently stops the
            // query.
            Invoke("LoadSkus", 1f);
        }
        else if (!eventListener.productsLoaded)
            LoadSkus();
    }

    private void LoadSkus()
    {
        string[] skus = new string[] { "com.solretro.backtrip.smallpack",
                                       "com.solretro.backtrip.premiumpack",
                                       "com.solretro.backtrip.mediumpack",
                                       "com.solretro.backtrip.insanepack",
                                       "com.solretro.backtrip.extremepack"};

        GoogleIAB.queryInventory(skus);
    }
}
