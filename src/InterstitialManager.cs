/*
 * Decides when ads and the beggar popup may appear, using static state shared by all callers: the
 * time of the last fullscreen, whether a purchase or an ad is in progress, and the persisted No
 * Ads setting. It follows IAP results and AMEvents interstitial impressions and closes to keep
 * those flags and the music in step.
 */
using UnityEngine;
using UnityEngine.Events;

public class InterstitialManager : MonoBehaviour
{
  public static float lastInterstitialTime = 0f;

  public static bool showStartCounter = true;

  public static UnityEvent bannerDisabled = new UnityEvent();

  /// <summary>
  /// Banners count as on while the "No Ads" PlayerPrefs int is 0 (the default when unset) and the
  /// app is not paid. Setting false stores 1 and raises bannerDisabled, which the remove-ads and
  /// restore buttons use to destroy themselves.
  /// </summary>
  public static bool hasBanner
  {
    get
    {
      return PlayerPrefs.GetInt("No Ads") == 0 && !ApplicationManager.isPaid;
    }

    set
    {
      PlayerPrefs.SetInt("No Ads", value == true ? 0 : 1);

      if (!value)
      {
        bannerDisabled.Invoke();
      }
    }
  }

  public static float delay = 100f;

  public static bool isItShowTime
  {
    get
    {
      // With delay 100 and the last fullscreen at 50 s since startup, this turns true only after
      // 150 s.
      return Mathf.Abs(Time.realtimeSinceStartup - lastInterstitialTime) > delay;
    }
  }

  static bool purchaseInProgress = false;
  static bool adsInProgress = false;

  void OnEnable()
  {
    IAP.purchaseInProgress += OnPurchaseInProgress;
    IAP.purchaseComplete += OnPurchaseComplete;
    IAP.purchaseFail += OnPurchaseFail;

    AMEvents.Ad.Interstitial.Impression += TurnOffMusic;
    AMEvents.Ad.Interstitial.Closed += TurnOnMusic;
    AMEvents.Ad.Interstitial.Impression += OnAdImpression;
    AMEvents.Ad.Interstitial.Closed += OnAdClosed;
    AMEvents.Ad.Interstitial.Closed += RememberLastFullscreen;
  }

  void OnDisable()
  {
    IAP.purchaseInProgress -= OnPurchaseInProgress;
    IAP.purchaseComplete -= OnPurchaseComplete;
    IAP.purchaseFail -= OnPurchaseFail;

    AMEvents.Ad.Interstitial.Impression -= TurnOffMusic;
    AMEvents.Ad.Interstitial.Closed -= TurnOnMusic;
    AMEvents.Ad.Interstitial.Impression -= OnAdImpression;
    AMEvents.Ad.Interstitial.Closed -= OnAdClosed;
    AMEvents.Ad.Interstitial.Closed -= RememberLastFullscreen;
  }

  void OnPurchaseInProgress(bool isProgress)
  {
    purchaseInProgress = isProgress;
  }

  void OnPurchaseComplete(string idPurchase)
  {
    if (idPurchase == "No Ads")
    {
      AMEvents.Ad.Banner.DisableAd();
      hasBanner = false;
    }

    purchaseInProgress = false;
  }

  /// <summary>
  /// A failed or cancelled purchase is followed by an interstitial attempt, which goes ahead
  /// because the flag was just cleared.
  /// </summary>
  void OnPurchaseFail(string str)
  {
    purchaseInProgress = false;
    
    CustomAnalyt.VideoCall("purchaseFail");
    ShowInterstitial();
  }

  void OnAdImpression()
  {
    adsInProgress = true;
  }

  void OnAdClosed()
  {
    adsInProgress = false;
  }

  public static void RememberLastFullscreen()
  {
    print("remember " + Time.realtimeSinceStartup);
    lastInterstitialTime = Time.realtimeSinceStartup;
  }

  public static void ShowBeggar()
  {
    if (hasBanner && isItShowTime && BeggarPopupControl.instance!=null && GameSceneManager.isTutorialCompleted && !purchaseInProgress)
    {
      CustomAnalyt.ShowBeggar();
      BeggarPopupControl.instance.Show();
    }
  }

  public static void ShowInterstitial()
  {
    if (!purchaseInProgress)
    {
      AMEvents.Ad.Interstitial.Show();
    }
  }

  /// <summary>
  /// Regaining focus right after an ad only clears the ad flag; any other resume may show the
  /// beggar popup.
  /// </summary>
  void OnApplicationFocus(bool focusStatus)
  {
    if (focusStatus)
    {
      if (adsInProgress)
      {
        adsInProgress = false;
      }
      else
      {
        ShowBeggar();
      }
    }
  }

  void TurnOffMusic()
  {
    if(NTMusic.instance!=null)
      NTMusic.instance.Pause();
  }

  void TurnOnMusic()
  {
    if (NTMusic.instance != null)
      NTMusic.instance.UnPause();
  }
}
