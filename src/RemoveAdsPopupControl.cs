/*
 * While the popup is visible, counts down on the view and stops the count when it hides. If
 * banners are still on at the end, it loads the next scene, requests an interstitial and hides
 * itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RemoveAdsPopupControl : PopupControl
{
  private RemoveAdsPopupModel model;
  private RemoveAdsPopupView view;

  private Coroutine counterCor;

  void Awake()
  {
    model = gameObject.GetComponent<RemoveAdsPopupModel>();
    view = gameObject.GetComponent<RemoveAdsPopupView>();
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
    if (isVisible)
    {
      StartCounter();
    }
    else
    {
      StopCounter();
    }
  }
  
  IEnumerator Counter()
  {
    yield return new WaitForSeconds(1f);

    // With time 10 and secondLength 1.2, the count shows 10 down to 1 and reaches the end check
    // after 1 + 12 = 13 s. If No Ads was bought meanwhile, the popup stays open.
    for (int i = 0; i < model.time; i++)
    {
      view.SetLoadingText(model.time - i);
      yield return new WaitForSeconds(model.secondLength);
    }

    if (InterstitialManager.hasBanner)
    {
      CustomSceneManager.LoadNextSceneAsync();

      CustomAnalyt.VideoCall("endOfCounter");

      InterstitialManager.ShowInterstitial();

      Hide();
    }
  }

  void StartCounter()
  {
    counterCor = StartCoroutine(Counter());
  }

  void StopCounter()
  {
    if(counterCor != null)
      StopCoroutine(counterCor);
  }
}
