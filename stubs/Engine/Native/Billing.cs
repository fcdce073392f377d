// Stands in for the store parts of the iOS native plug-in (StoreKit: InAppPurchaseManager) and of the
// Android native plug-in (Google Play billing: AndroidInAppPurchaseManager). The store connects at the
// next frame and lists every product added at 0.99 USD. Every purchase answers "not paid" at the next
// frame: no setting, start or Player option pays. Only a test's own call (StorePayment.PayNextPurchase,
// internal, seen by tests/Game.Tests alone) makes the next purchase succeed, with an unsigned receipt.
using System;
using System.Collections.Generic;

internal static class StorePayment
{
    private static bool _paid;

    // Test-only.
    internal static void PayNextPurchase()
    {
        _paid = true;
    }

    internal static bool Take(string sku)
    {
        bool paid = _paid;
        _paid = false;
        Console.WriteLine("[Store] purchase " + sku + ": " + (paid ? "paid" : "not paid"));
        return paid;
    }
}

public class ProductTemplate
{
    public string id;
    public string price = "0.99";
    public string localizedPrice = "$0.99";
}

public class IOSStoreKitResponce
{
    public string productIdentifier;
    public string receipt = string.Empty;
    public string error = string.Empty;
}

public class InAppPurchaseManager : EventDispatcher
{
    private static InAppPurchaseManager _instance;
    private readonly List<string> _ids = new List<string>();
    public List<ProductTemplate> products = new List<ProductTemplate>();

    public static InAppPurchaseManager instance
    {
        get { return Single(ref _instance); }
    }

    // Forgets the products, so that the store loads afresh.
    public void reInit()
    {
        _ids.Clear();
        products.Clear();
    }

    public void addProductId(string productId)
    {
        _ids.Add(productId);
    }

    public void loadStore()
    {
        AnswerNextFrame(() =>
        {
            products = _ids.ConvertAll(id => new ProductTemplate { id = id });
            dispatch("store_kit_initialized", null);
        });
    }

    public void buyProduct(string productId)
    {
        bool paid = StorePayment.Take(productId);
        AnswerNextFrame(() =>
        {
            IOSStoreKitResponce response = new IOSStoreKitResponce { productIdentifier = productId };
            if (paid)
            {
                response.receipt = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
                dispatch("product_bought", response);
            }
            else
            {
                response.error = "not paid";
                dispatch("transaction_failed", response);
            }
        });
    }
}

public class GoogleProductTemplate
{
    public string SKU;
    public string price = "$0.99";
    public long priceAmountMicros = 990000;
    public string priceCurrencyCode = "USD";
}

public class GooglePurchaseTemplate
{
    public string SKU;
    public string originalJson;
    public string signature = string.Empty;
}

public class BillingResult
{
    public bool isSuccess;
    public string message;
    public GooglePurchaseTemplate purchase;
}

public class AndroidInventory
{
    public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
    public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
}

public class AndroidInAppPurchaseManager : EventDispatcher
{
    private static AndroidInAppPurchaseManager _instance;
    private readonly List<string> _skus = new List<string>();
    public AndroidInventory inventory = new AndroidInventory();

    public static AndroidInAppPurchaseManager instance
    {
        get { return Single(ref _instance); }
    }

    public void addProduct(string sku)
    {
        if (!_skus.Contains(sku))
        {
            _skus.Add(sku);
        }
    }

    public void loadStore()
    {
        AnswerNextFrame(() => dispatch("on_billing_setup_finished", new BillingResult { isSuccess = true, message = "Setup successful." }));
    }

    public void retrieveProducDetails()
    {
        AnswerNextFrame(() =>
        {
            inventory.products = _skus.ConvertAll(sku => new GoogleProductTemplate { SKU = sku });
            dispatch("on_retrieve_produc_finished", new BillingResult { isSuccess = true, message = "Inventory refresh done." });
        });
    }

    public void purchase(string sku)
    {
        bool paid = StorePayment.Take(sku);
        AnswerNextFrame(() =>
        {
            BillingResult result = new BillingResult { isSuccess = paid, message = paid ? "Success" : "not paid" };
            if (paid)
            {
                // The order's JSON holds only orderId and productId, and the signature stays
                // empty, unlike a Google Play purchase, whose signed JSON also carries a purchase
                // token, package name, time and state.
                result.purchase = new GooglePurchaseTemplate { SKU = sku, originalJson = "{\"orderId\":\"" + Guid.NewGuid() + "\",\"productId\":\"" + sku + "\"}" };
                inventory.purchases.Add(result.purchase);
            }
            dispatch("on_product_purchased", result);
        });
    }

    public void consume(string sku)
    {
        // Consuming drops the purchase from the inventory at once, with no answer dispatched,
        // unlike Google Play billing, where consumption is a request that the store answers later.
        inventory.purchases.RemoveAll(p => p.SKU == sku);
    }
}
