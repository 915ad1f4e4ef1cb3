/*
 * Initializes Unity IAP with one non-consumable product, "No Ads", and exposes buying and
 * restoring through instance methods and static Action hooks. A purchase or restore needs both
 * store initialization and a connection reported by InternetChecker; without them the no-internet
 * popup opens. m_PurchaseInProgress blocks new purchases until ProcessPurchase or OnPurchaseFailed
 * clears it. Each change is broadcast through purchaseInProgress, and results fan out to analytics
 * and the purchaseComplete or purchaseFail events.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.UI;

public class IAP : MonoBehaviour, IStoreListener
{
  public static IAP instance;

  /// <summary>
  /// Assigned in OnInitialized and unset before then, which is why Buy and RestorePurchases check
  /// isInitialized first.
  /// </summary>
  public static IStoreController m_Controller;
  public static IAppleExtensions m_AppleExtensions;

  public delegate void PurchaseComplete(string idPurchase);
  public static event PurchaseComplete purchaseComplete;

  public delegate void PurchaseFail(string idPurchase);
  public static event PurchaseFail purchaseFail;

  public delegate void PurchaseInProgress(bool isProgress);
  public static event PurchaseInProgress purchaseInProgress;

  /// <summary>
  /// Static hooks that let other code reach Buy, RestorePurchases and CrossPurchase without the
  /// instance; they are filled in OnEnable and emptied in OnDisable.
  /// </summary>
  public static Action<string> buy;
  public static Action restorePurchases;
  public static Action crossPurchase;

  public static bool m_PurchaseInProgress;

  Selectable m_InteractableSelectable;

  public static bool isInitialized = false;
  public static bool isRestorePurchases = false;

  public void Awake()
  {
    instance = this;

    AMEvents.Ad.EnableCross(false);

    var module = StandardPurchasingModule.Instance();

    module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

    var builder = ConfigurationBuilder.Instance(module);
    // "No Ads" is the internal id that Buy, ProcessPurchase and InterstitialManager compare
    // against; the IDs map it to each store's own identifier.
    builder.AddProduct("No Ads", ProductType.NonConsumable, new IDs
    {
      {"mobi.torterix.VikingsOdysseyalnofen.noads", AppleAppStore.Name},
      {"no_ads", GooglePlay.Name},
    });

    UnityPurchasing.Initialize(this, builder);
  }

  void OnEnable()
  {
    AMEvents.Ad.CrossClicked += CrossPurchase;
    crossPurchase += CrossPurchase;
    buy += Buy;
    restorePurchases += RestorePurchases;
  }

  void OnDisable()
  {
    AMEvents.Ad.CrossClicked -= CrossPurchase;
    crossPurchase -= CrossPurchase;
    buy -= Buy;
    restorePurchases -= RestorePurchases;
  }

  public void Buy(string idPurchase)
  {
    if (m_PurchaseInProgress) return;

    if (InternetChecker.InternetEnabled && isInitialized)
    {
      m_Controller.InitiatePurchase(m_Controller.products.WithID(idPurchase));

      // The flag is raised only after InitiatePurchase, so one of the store callbacks must lower
      // it before Buy accepts another request.
      m_PurchaseInProgress = true;

      if (purchaseInProgress != null)
      {
        purchaseInProgress(m_PurchaseInProgress);
      }
    }
    else
    {
      NoInternetPopupControl.instance.Show();
    }
  }

  public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
  {
    m_Controller = controller;
    m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
    m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

    isInitialized = true;
    Debug.Log("isInitialized " + isInitialized);
  }

  public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
  {
    Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
    Debug.Log("Receipt: " + e.purchasedProduct.receipt);

    // The flag is cleared before purchaseComplete fires, so listeners can show ads or start
    // another purchase right away.
    m_PurchaseInProgress = false;

    if (purchaseInProgress != null)
    {
      purchaseInProgress(m_PurchaseInProgress);
    }

    CustomAnalyt.PurchSuccess(e.purchasedProduct.definition.id);

    if (purchaseComplete != null)
    {
      purchaseComplete(e.purchasedProduct.definition.id);
    }

    AnalytiAll.EventManager.InappPurchaseCompleted(e.purchasedProduct.definition.id);

    return PurchaseProcessingResult.Complete;
  }

  public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
  {
    Debug.Log("Purchase failed: " + item.definition.id);
    Debug.Log(r);

    // Cancellations are reported separately from other failures in analytics, but both raise
    // purchaseFail, which InterstitialManager answers with an interstitial.
    if (r == PurchaseFailureReason.UserCancelled)
    {
      AnalytiAll.EventManager.InappPurchaseCancelled(item.definition.id);
    }
    else
    {
      AnalytiAll.EventManager.InappPurchaseFailed(item.definition.id);
    }

    CustomAnalyt.PurchFail(item.definition.id);

    if (purchaseFail != null)
    {
      purchaseFail(item.definition.id);
    }

    m_PurchaseInProgress = false;

    if (purchaseInProgress != null)
    {
      purchaseInProgress(m_PurchaseInProgress);
    }
  }

  public void OnInitializeFailed(InitializationFailureReason error)
  {
    isInitialized = false;

    print("isInitialized " + isInitialized);

    Debug.Log("Billing failed to initialize!");

    // Only logs the reason, and isInitialized stays false, so later Buy or restore calls open the
    // no-internet popup.
    switch (error)
    {
      case InitializationFailureReason.AppNotKnown:
        Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
        break;
      case InitializationFailureReason.PurchasingUnavailable:
        // Ask the user if billing is disabled in device settings.
        Debug.Log("Billing disabled!");
        break;
      case InitializationFailureReason.NoProductsAvailable:
        // Developer configuration error; check product metadata.
        Debug.Log("No products available for purchase!");
        break;
    }
  }

  public void CrossPurchase()
  {
    // Cross-promo clicks are logged with "CrossClick" as the source and then take the normal Buy
    // path, including its in-progress guard.
    CustomAnalyt.PurchCall("No Ads", "CrossClick");

    Buy("No Ads");
  }

  public void RestorePurchases()
  {
    CustomAnalyt.PurchRestore();

    if (InternetChecker.InternetEnabled && isInitialized)
    {
      // Raised for the duration of the restore and cleared in OnTransactionsRestored, whatever the
      // outcome.
      isRestorePurchases = true;

      m_AppleExtensions.RestoreTransactions(OnTransactionsRestored);
    }
    else
    {
      NoInternetPopupControl.instance.Show();
    }
  }

  public static void OnTransactionsRestored(bool success)
  {
    AnalytiAll.EventManager.InappPurchaseRestored(success);

    isRestorePurchases = false;

    Debug.Log("Transactions restored.");
  }

  void OnDeferred(Product item)
  {
    Debug.Log("Purchase deferred: " + item.definition.id);
  }
}
