/*
 * Reacts to the no-internet popup's visibility: showing it logs analytics, and hiding it logs a
 * close and requests an interstitial, which is skipped while a purchase is in progress.
 */
using UnityEngine;

public class NoInternetPopupControl : PopupControl
{
  public static NoInternetPopupControl instance;

  void Awake()
  {
    instance = this;
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    visibilityChanged += OnVisibilityChanged;
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    visibilityChanged -= OnVisibilityChanged;
  }

  void OnVisibilityChanged(bool isVisible)
  {
    if (!isVisible)
    {
      CustomAnalyt.VideoCall("noInternetClose");

      InterstitialManager.ShowInterstitial();
    }
    else
    {
      CustomAnalyt.NoInternet();
    }
  }
}
