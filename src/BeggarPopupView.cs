/*
 * Shows and hides the beggar popup by fading a CanvasGroup and sliding the woman and window panels
 * vertically. It also lets the controller start or stop the remove-ads Animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeggarPopupView : PopupView
{
  public CanvasGroup thisCG;

  public RectTransform woman;
  public RectTransform window;

  public Button removeAdsBut;
  public Animation removeAdsAnim;

  protected override void Start()
  {
    base.Start();

    // The remove-ads button runs the base closeButtonClick, the same path the close button takes.
    removeAdsBut.onClick.AddListener(() =>
    {
      closeButtonClick();
    });
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();

    removeAdsBut.onClick.RemoveListener(() =>
    {
      closeButtonClick();
    });
  }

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

      // Showing raises both panels 200 units over twice the fade time, and hiding lowers them 200
      // over the fade time. A full show and hide pair returns them to their start once both tweens
      // finish.
      LeanTween.moveY(woman, woman.anchoredPosition.y + 200f, _animationTime * 2f);
      LeanTween.moveY(window, window.anchoredPosition.y + 200f, _animationTime * 2f);
    }
    else
    {
      thisCG.interactable = false;
      thisCG.blocksRaycasts = false;
      LeanTween.value(gameObject, (float value) =>
      {
        thisCG.alpha = value;
      }, 1, 0, _animationTime);

      LeanTween.moveY(woman, woman.anchoredPosition.y - 200f, _animationTime);
      LeanTween.moveY(window, window.anchoredPosition.y - 200f, _animationTime);
    }
  }

  public void PlayAnimation()
  {
    removeAdsAnim.Play();
  }

  public void StopAnimation()
  {
    removeAdsAnim.Stop();
  }
}
