/*
 * Starts the No Ads purchase with parentName as the analytics source. The button destroys its own
 * GameObject once banners are off, whether they already are on enable or bannerDisabled fires
 * later.
 */
using UnityEngine;
using UnityEngine.Events;


public class RemoveAdsButton : CustomButton
{
  public string parentName;

  protected override void OnEnable()
  {
    if (!InterstitialManager.hasBanner)
    {
      DisableButton();
    }

    InterstitialManager.bannerDisabled.AddListener(DisableButton);

    base.OnEnable();
    onClick.AddListener(BuyNoAds);
  }

  protected override void OnDisable()
  {
    InterstitialManager.bannerDisabled.RemoveListener(DisableButton);

    base.OnDisable();
    onClick.RemoveListener(BuyNoAds);
  }

  void BuyNoAds()
  {
    CustomAnalyt.PurchCall("No Ads", parentName);
    IAP.instance.Buy("No Ads");
  }

  void DisableButton()
  {
    Destroy(gameObject);
  }
}
