using System;
using System.Collections.Generic;
using DevTools.DebugConsole;
using App.Controller.Currency;
using App.Controller.Purchases;
using App.Core.EventManager;
using App.Core.Native;
using App.Localization;
namespace App.Core.PurchasesManager
{
  /// <summary>
  /// Store wrapper over the Android billing plug-in, the twin of IOsPurchase: registers the Google Play
  /// SKUs from the bank data, fills in the store prices once the inventory is loaded, sends owned and
  /// bought purchases to the server and consumes them, and allows one purchase at a time.
  /// </summary>
  public class GooglePlayPurchase : IStorePurchase
  {
    private bool _isInit;
    private bool _isBlock;
    private Action _onCompleteEvent;
    private List<BankData> _dataList;
    public GooglePlayPurchase(Action onCompleteEvent)
    {
      _onCompleteEvent = onCompleteEvent;
    }
    public void Init(List<BankData> list)
    {
      _dataList = list;
      if (_dataList == null || _isInit)
      {
        return;
      }
      foreach (BankData dt in _dataList)
      {
        AndroidInAppPurchaseManager.instance.addProduct(dt.GooglePlaySku);
      }
      AndroidInAppPurchaseManager.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);
      AndroidInAppPurchaseManager.instance.addEventListener("on_retrieve_produc_finished", OnRetrieveProducts);
      AndroidInAppPurchaseManager.instance.addEventListener("on_product_purchased", OnProductPurchased);
      AndroidInAppPurchaseManager.instance.loadStore();
    }
    private void OnBillingConnected(CEvent e)
    {
      DebugConsole.Log("OnBillingConnected");
      BillingResult result = e.data as BillingResult;
      // A failed setup leaves the store uninitialised; InAppPurchases then offers to try again.
      if (result != null && result.isSuccess)
      {
        AndroidInAppPurchaseManager.instance.retrieveProducDetails();
      }
    }
    private void OnRetrieveProducts(CEvent e)
    {
      BillingResult result = e.data as BillingResult;
      if (result == null || !result.isSuccess || _dataList == null)
      {
        return;
      }
      foreach (GoogleProductTemplate product in AndroidInAppPurchaseManager.instance.inventory.products)
      {
        foreach (BankData data in _dataList)
        {
          if (data.GooglePlaySku == product.SKU)
          {
            data.StorePrice = product.price;
            data.GooglePrice = product.priceAmountMicros / 1000000.0;
            data.GoogleCurrency = product.priceCurrencyCode;
          }
        }
      }
      _isInit = true;
      if (_onCompleteEvent != null)
      {
        _onCompleteEvent();
      }
    }
    private void OnProductPurchased(CEvent e)
    {
      BillingResult result = e.data as BillingResult;
      if (result != null && result.isSuccess)
      {
        Consume(result.purchase);
        AppEvents.Dispatch(AppEventType.PurchaseSucceeded);
      }
      else
      {
        NativeGui.ShowMessage(Lang.Transl("Product purchase failed"), result != null ? result.message : string.Empty);
        AppEvents.Dispatch(AppEventType.PurchaseFailed);
      }
      _isBlock = false;
    }
    /// <summary>
    /// Purchases the store still holds (bought, but not yet sent to the server) are sent and consumed.
    /// </summary>
    public void ConsumeAllPurchases()
    {
      foreach (GooglePurchaseTemplate purchase in AndroidInAppPurchaseManager.instance.inventory.purchases.ToArray())
      {
        Consume(purchase);
      }
    }
    private void Consume(GooglePurchaseTemplate purchase)
    {
      PurchasesController.ConsumePurchase(purchase.originalJson, purchase.signature, Config.GetCurrentStoreName());
      AndroidInAppPurchaseManager.instance.consume(purchase.SKU);
    }
    public void Purchase(string sku)
    {
      if (!_isInit)
      {
        NativeGui.ShowMessage(Lang.Transl("Error"), Lang.Transl("Billing initialisation failed"));
        return;
      }
      string platformSku = GetPlatformSku(sku);
      // Only one buy request is in flight; the lock clears on the store's answer or UnsetBlock.
      if (_isBlock || platformSku == string.Empty)
      {
        return;
      }
      _isBlock = true;
      AndroidInAppPurchaseManager.instance.purchase(platformSku);
    }
    private string GetPlatformSku(string sku)
    {
      BankData data = _dataList != null ? _dataList.Find(d => d.Sku == sku) : null;
      return data != null ? data.GooglePlaySku : string.Empty;
    }
    public void Destruct()
    {
      _isInit = false;
      AndroidInAppPurchaseManager.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
      AndroidInAppPurchaseManager.instance.removeEventListener("on_retrieve_produc_finished", OnRetrieveProducts);
      AndroidInAppPurchaseManager.instance.removeEventListener("on_product_purchased", OnProductPurchased);
      _onCompleteEvent = null;
      _dataList = null;
    }
    public void UnsetBlock()
    {
      _isBlock = false;
    }
  }
}
