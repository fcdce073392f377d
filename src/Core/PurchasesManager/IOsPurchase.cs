/*
 * Wraps InAppPurchaseManager.instance behind IStorePurchase. Init registers each BankData's
 * AppStoreSku, subscribes to the "product_bought", "transaction_failed" and
 * "store_kit_initialized" events, then loads the store. When the ready event arrives,
 * OnBillingConnected copies prices onto the matching BankData entries, runs the completion
 * callback and marks the wrapper initialised. Purchase maps a generic Sku to its AppStoreSku and
 * starts a buy, holding _isBlock until a bought or failed event, or UnsetBlock, releases it.
 * Destruct removes the three listeners and drops the callback and list, so Init can run again.
 */
using System;
using DevTools.DebugConsole;
using App.Controller.Currency;
using App.Controller.Purchases;
using App.Core.EventManager;
using App.Core.Native;
using App.Localization;
namespace App.Core.PurchasesManager
{
  public class IOsPurchase : IStorePurchase
  {
    /// <summary>
    /// Set only when the store-ready event arrives, not when Init returns; Purchase refuses to run
    /// while it is false.
    /// </summary>
    private bool _isInit;
    private bool _completeLoad;
    /// <summary>
    /// Stops a second buy while one is pending; set in Purchase, cleared by the bought and failed
    /// handlers and by UnsetBlock.
    /// </summary>
    private bool _isBlock;
    private Action _onCompleteEvent;
    private System.Collections.Generic.List<BankData> _dataList;
    public IOsPurchase(Action onCompleteEvent)
    {
      _onCompleteEvent = onCompleteEvent;
    }
    public void Init(System.Collections.Generic.List<BankData> list)
    {
      DebugConsole.Log("init gp");
      // The list is stored before the guard, so a repeat call after initialisation still replaces
      // the list used by GetPlatformSku.
      _dataList = list;
      if (_dataList == null || _isInit)
      {
        return;
      }
      InAppPurchaseManager.instance.reInit();
      foreach (BankData dt in _dataList)
      {
        InAppPurchaseManager.instance.addProductId(dt.AppStoreSku);
      }
      // Listeners are attached before loadStore, so a ready event raised during loading reaches
      // OnBillingConnected.
      InAppPurchaseManager.instance.addEventListener("product_bought", OnProductBought);
      InAppPurchaseManager.instance.addEventListener("transaction_failed", OnTransactionFailed);
      InAppPurchaseManager.instance.addEventListener("store_kit_initialized", OnBillingConnected);

      InAppPurchaseManager.instance.loadStore();
      DebugConsole.Log("Init====");
    }
    void OnBillingConnected(CEvent e)
    {
      DebugConsole.Log("OnBillingConnected");
      // Every store product is compared with every BankData entry. Each matching entry gets the
      // localized price text and the parsed numeric price; on a failed parse, TryParse leaves
      // IosPrice at 0, and entries with no matching product keep their old values.
      var products = InAppPurchaseManager.instance.products;
      foreach (var product in products)
      {
        if (_dataList != null)
        {
          foreach (BankData data in _dataList)
          {
            if (data.AppStoreSku == product.id)
            {
              data.StorePrice = product.localizedPrice;
              float.TryParse(product.price, out data.IosPrice);
            }
          }
        }
      }

      // The callback runs before _isInit is set, so anything it calls still sees IsInit() as
      // false.
      if (_onCompleteEvent != null)
      {
        _onCompleteEvent();
      }
      _completeLoad = true;
      _isInit = true;
    }
    private void OnProductBought(CEvent e)
    {
      var evt = e.data as IOSStoreKitResponce;
      if (evt != null)
      {
        // The receipt is consumed with an empty second argument and the current store name;
        // success is dispatched only when the payload is an IOSStoreKitResponce.
        PurchasesController.ConsumePurchase(evt.receipt, string.Empty, Config.GetCurrentStoreName());
        AppEvents.Dispatch(AppEventType.PurchaseSucceeded);
      }

      // The block is lifted even when the payload cast fails, so the next Purchase is not locked
      // out.
      _isBlock = false;
    }
    private void OnTransactionFailed(CEvent e)
    {
      var evt = e.data as IOSStoreKitResponce;
      if (evt != null)
      {
        NativeGui.ShowMessage(Lang.Transl("Product purchase failed"), evt.error);
      }

      // Failure is dispatched whether or not the payload could be read; only the message box
      // depends on it.
      AppEvents.Dispatch(AppEventType.PurchaseFailed);
      _isBlock = false;
    }
    public void ConsumeAllPurchases()
    {
    }
    public void Purchase(string sku)
    {
      if (!IsInit())
      {
        NativeGui.ShowMessage(Lang.Transl("Error"), Lang.Transl("Billing initialisation failed"));
        return;
      }
      if (_isBlock) { return; }
      _isBlock = true;
      // When the sku has no mapping, nothing is bought and no store event follows, so _isBlock
      // stays set until UnsetBlock is called.
      string Sku = GetPlatformSku(sku);
      if (Sku != string.Empty)
      {
        InAppPurchaseManager.instance.buyProduct(Sku);
      }
    }
    /// <summary>
    /// Linear search by Sku; the first match wins, and a null list or an unknown sku both give an
    /// empty string.
    /// </summary>
    private string GetPlatformSku(string sku)
    {
      if (_dataList == null)
      {
        return string.Empty;
      }
      foreach (BankData data in _dataList)
      {
        if (data.Sku == sku)
        {
          return data.AppStoreSku;
        }
      }
      return string.Empty;
    }
    public void Destruct()
    {
      _isInit = false;
      InAppPurchaseManager.instance.removeEventListener("product_bought", OnProductBought);
      InAppPurchaseManager.instance.removeEventListener("transaction_failed", OnTransactionFailed);
      InAppPurchaseManager.instance.removeEventListener("store_kit_initialized", OnBillingConnected);
      _onCompleteEvent = null;
      _dataList        = null;
    }
    public void UnsetBlock()
    {
      _isBlock = false;
    }
    bool IsInit()
    {
      return _isInit;
    }
    bool IsCompleteLoad()
    {
      return _completeLoad;
    }
  }
}
