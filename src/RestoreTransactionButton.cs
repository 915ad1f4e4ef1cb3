/*
 * Restore-purchases button that is kept only on iPhone while banners are on. In any other case, or
 * once bannerDisabled fires, it destroys its GameObject immediately. A click calls
 * IAP.RestorePurchases.
 */
using UnityEngine;
using UnityEngine.Events;

public class RestoreTransactionButton : CustomButton
{
  protected override void OnEnable()
  {
    InterstitialManager.bannerDisabled.AddListener(DestroyButton);

    onClick.AddListener(() => {
      print("restore");
      IAP.instance.RestorePurchases();
    }
    );

    if (!InterstitialManager.hasBanner || Application.platform != RuntimePlatform.IPhonePlayer)
    {
      DestroyButton();
    }
  }

  protected override void OnDisable()
  {
    onClick.RemoveListener(() => {
      print("restore");
      IAP.instance.RestorePurchases();
    }
    );

    InterstitialManager.bannerDisabled.RemoveListener(DestroyButton);
  }

  void DestroyButton()
  {
    DestroyImmediate(gameObject);
  }
}
