using UnityEngine;

/// <summary>
/// In-app purchases through the store's billing; only a paid product is granted, through
/// GameContext.GetDiaEvent.
/// </summary>
public class StoreClass
{
    public static StoreClass storeClass = new StoreClass();

    public void DoIapPurchase(string itemName)
    {
        Billing.BillingService.Purchase(itemName, GameContext.gameContext.GetDiaEvent, productId => { Debug.Log("Purchase not paid: " + productId); });
    }
}
