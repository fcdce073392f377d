/*
 * Singleton that owns the single active IStorePurchase and retries its setup. Init clears the
 * ready flag, builds a GooglePlayPurchase with OnCompleteEvent as its callback, feeds it the bank
 * mapping from CurrencyController, and starts a timer through FrameCreator.AddEverySeconds. If
 * OnCompleteEvent has not stopped the timer after 25 ticks, a message offers "Try again", which
 * destructs the store and runs Init again. Purchase and OpenBank forward to the store only while
 * one exists.
 */
using DevTools.DebugConsole;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.Native;
using App.Core.TaskManager;
using App.Localization;
using App.Controller.Currency;
namespace App.Core.PurchasesManager
{
  /// <summary>
  /// platform purchases
  /// </summary>
  public class InAppPurchases
  {
    private static readonly InAppPurchases instance;
    private bool _isInit;
    private bool _isTimerRuned;
    private int _timerCounter;
    private static IStorePurchase _storePurchase;


    private InAppPurchases()
    {
    }

    /// <summary>
    /// The static constructor creates the single instance; the private constructor keeps other code
    /// from making more.
    /// </summary>
    static InAppPurchases()
    {
      instance = new InAppPurchases();
      _storePurchase = null;
    }

    public static InAppPurchases Instance
    {
      get
      {
        return instance;
      }
    }

    public static void Init()
    {
      DebugConsole.Log("IAP init");
      // Cleared first so IsInit reports false during a retry until the new store calls back.
      Instance._isInit = false;
      InitStore();
      Instance.StartTimer();
    }
    private void ReInit()
    {
      DebugConsole.Log("IAP re-init");
      if (_storePurchase != null)
      {
        _storePurchase.Destruct();
      }
      _storePurchase = null;
      Init();
    }
    private void StartTimer()
    {
      // Keeps a repeat Init from registering TimerTick twice; the counter restarts at zero on
      // every start.
      if (_isTimerRuned)
      {
        return;
      }
      DebugConsole.Log("IAP start timer");
      _isTimerRuned = true;
      _timerCounter = 0;
      FrameCreator.AddEverySeconds(TimerTick);
    }
    private void StopTimer()
    {
      if (!_isTimerRuned)
      {
        return;
      }
      DebugConsole.Log("IAP stop timer");
      _isTimerRuned = false;
      FrameCreator.RemoveEverySeconds(TimerTick);
    }
    private void TimerTick()
    {
      DebugConsole.Log("IAP tick timer");
      _timerCounter++;
      // After 25 ticks without OnCompleteEvent, the error is shown; StopTimer runs before the
      // message, so later ticks cannot show it again.
      if (_timerCounter >= 25)
      {
        DebugConsole.Log("IAP tick timer++++");
        StopTimer();
        NativeGui.ShowMessage(Lang.Transl("Connection error"),
          Lang.Transl("Unable to connect with the server. Check your internet connection and try again."),
          Lang.Transl("Try again"),
          ReInit);
      }
    }

    /// <summary>
    /// return IAPs established
    /// </summary>
    public static bool IsInit()
    {
      return Instance._isInit;
    }

    /// <summary>
    /// Marks IAP ready, cancels the timeout and asks the store to consume pending purchases.
    /// </summary>
    private static void OnCompleteEvent()
    {
      Instance._isInit = true;
      Instance.StopTimer();
      if (_storePurchase != null)
      {
        _storePurchase.ConsumeAllPurchases();
      }
      DebugConsole.Log("purch-init complete");
    }
    #region Platform provide methods

    private static void InitStore()
    {
      _storePurchase = null;
      // OnCompleteEvent is handed to the wrapper as its completion callback, which is how the
      // timeout gets stopped.
      _storePurchase = new GooglePlayPurchase(OnCompleteEvent);
      System.Collections.Generic.List<BankData> list = CurrencyController.GetMappingBankData();
      if (_storePurchase != null)
      {
        _storePurchase.Init(list);
      }
    }
    public static void UnInitStore()
    {
      if (_storePurchase != null)
      {
        _storePurchase.Destruct();
      }
      _storePurchase = null;
    }
    public static void Purchase(string productId)
    {
      if (_storePurchase != null)
      {
        _storePurchase.Purchase(productId);
      }
    }
    /// <summary>
    /// Clears a leftover purchase block so a new Purchase can go through.
    /// </summary>
    public static void OpenBank()
    {
      if (_storePurchase != null)
      {
        _storePurchase.UnsetBlock();
      }
    }
    #endregion

  }
}
