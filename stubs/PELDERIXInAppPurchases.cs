// Stand-in for the in-app billing plug-in. Not the plug-in: no store is reached and no payment is
// taken, so every purchase answers unpaid (PurchaseCanceled).
using System;
using UnityEngine;

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(String Id);
    void PurchaseCanceled(String Id);
}

public class PELDERIXInAppPurchases : MonoBehaviour
{
    public class Item
    {
        public string ID;
    }

    public Item[] SKUS;

    public static void PurchaseItem(string id, IGSSInAppPurchases listener)
    {
        Debug.Log("Billing: " + id + " was not paid");
        listener.PurchaseCanceled(id);
    }
}
