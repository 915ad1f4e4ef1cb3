/*
 * Fades the no-internet popup's CanvasGroup in or out over the given time, enabling input only
 * while it is shown so a hidden popup blocks no clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoInternetPopupView : PopupView
{
  public CanvasGroup thisCG;

  protected override void VisibilityAnimation(bool _isVisible, float _animationTime)
  {
    if (_isVisible)
    {
      thisCG.interactable = true;
      thisCG.blocksRaycasts = true;
      LeanTween.value(gameObject, (float value) =>
      {
        thisCG.alpha = value;
      }, 0, 1, _animationTime);
    }
    else
    {
      thisCG.interactable = false;
      thisCG.blocksRaycasts = false;
      LeanTween.value(gameObject, (float value) =>
      {
        thisCG.alpha = value;
      }, 1, 0, _animationTime);
    }
  }
}
