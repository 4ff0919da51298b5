// Stand-in for Stan's Android Native Google Play billing: answers unpaid (no products for sale, purchases fail); only a test's call reports a purchase.
using System;
using System.Collections.Generic;

public class GoogleProductTemplate
{
    public string SKU;
    public string LocalizedPrice;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    public const int OK = 0;
    public const int BILLING_UNAVAILABLE = 3;
    public const int ITEM_NOT_OWNED = 8;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        Response = response;
        this.message = message;
        Purchase = purchase;
    }
    public int Response { get; private set; }
    public string message { get; private set; }
    public string Message { get { return message; } }
    public GooglePurchaseTemplate Purchase { get; private set; }
    public bool IsSuccess { get { return Response == OK; } }
}

public class AndroidInventory
{
    readonly List<GoogleProductTemplate> FProducts = new List<GoogleProductTemplate>();
    internal readonly List<GooglePurchaseTemplate> FPurchases = new List<GooglePurchaseTemplate>();

    // The products on sale (always empty here).
    public List<GoogleProductTemplate> Products { get { return FProducts; } }
    public bool IsProductPurchased(string sku) { return FPurchases.Exists(p => p.SKU == sku); }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;

    readonly AndroidInventory FInventory = new AndroidInventory();

    public static AndroidInAppPurchaseManager Client { get { return Instance; } }
    public AndroidInventory Inventory { get { return FInventory; } }

    public void AddProduct(string sku) { }

    public void Connect()
    {
        ActionBillingSetupFinished?.Invoke(new BillingResult(BillingResult.OK, "Billing set up (stand-in: nothing is for sale)"));
    }

    // Product details: none are known, so the inventory stays empty.
    public void RetrieveProducDetails()
    {
        ActionRetrieveProducsFinished?.Invoke(new BillingResult(BillingResult.OK, "Products retrieved: none"));
    }

    public void Purchase(string sku)
    {
        ActionProductPurchased?.Invoke(new BillingResult(BillingResult.BILLING_UNAVAILABLE,
            "Billing is not available: nothing can be bought here", new GooglePurchaseTemplate { SKU = sku }));
    }

    // Consumes a purchase that the inventory holds; anything else is not owned.
    public void Consume(string sku)
    {
        GooglePurchaseTemplate p = FInventory.FPurchases.Find(x => x.SKU == sku);
        if (p == null)
        {
            ActionProductConsumed?.Invoke(new BillingResult(BillingResult.ITEM_NOT_OWNED, "Item not owned: " + sku, new GooglePurchaseTemplate { SKU = sku }));
            return;
        }
        FInventory.FPurchases.Remove(p);
        ActionProductConsumed?.Invoke(new BillingResult(BillingResult.OK, "Consumed " + sku, p));
    }

    // For tests only: reports a successful purchase of a SKU (it is then held in the inventory until consumed).
    public static void Test_Report_Purchase(string sku)
    {
        GooglePurchaseTemplate p = new GooglePurchaseTemplate { SKU = sku };
        Client.FInventory.FPurchases.Add(p);
        ActionProductPurchased?.Invoke(new BillingResult(BillingResult.OK, "Purchased " + sku, p));
    }
}
