/*
 * Drives the beggar popup that InterstitialManager.ShowBeggar opens, through the static instance
 * set in Awake. While the popup is visible, the view's remove-ads animation plays. Hiding it stops
 * the animation and records the time, which restarts the fullscreen delay. The close button logs
 * an analytics call and requests an interstitial.
 */
using UnityEngine;

public class BeggarPopupControl : PopupControl
{
  public static BeggarPopupControl instance;

  private BeggarPopupModel model;
  private BeggarPopupView view;

  private Coroutine counterCor;

  void Awake()
  {
    instance = this;

    model = gameObject.GetComponent<BeggarPopupModel>();
    view = gameObject.GetComponent<BeggarPopupView>();
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    visibilityChanged += OnVisibilityChanged;

    view.closeButton.onClick.AddListener(OnCloseButtonClick);
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    visibilityChanged -= OnVisibilityChanged;

    view.closeButton.onClick.RemoveListener(OnCloseButtonClick);
  }

  void OnVisibilityChanged(bool isVisible)
  {
    if (isVisible)
    {
      view.PlayAnimation();
    }
    else
    {
      view.StopAnimation();
      InterstitialManager.RememberLastFullscreen();
    }
  }

  void OnCloseButtonClick()
  {
    CustomAnalyt.VideoCall("beggarClose");

    InterstitialManager.ShowInterstitial();
  }
}
