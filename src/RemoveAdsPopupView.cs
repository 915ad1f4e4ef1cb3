/*
 * Switches the remove-ads popup on or off through its CanvasGroup and plays the Animator's Moving
 * state when shown. It also formats the countdown text from two localized pieces loaded in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsPopupView : PopupView
{
  public CanvasGroup thisCG;

  public RectTransform removeAdsButton;
  public Animator removeAdsAnim;

  public Text loadingText;

  private string customMessage0;
  private string customMessage1;

  void Awake()
  {
    customMessage0 = Words.GetWords("customMessage0");
    customMessage1 = Words.GetWords("customMessage1");
  }

  public void SetLoadingText(int timeValue)
  {
    // The number sits between the two pieces: 7 gives customMessage0, then "7", then
    // customMessage1.
    loadingText.text = customMessage0 + timeValue + customMessage1;
  }

  protected override void VisibilityAnimation(bool _isVisible, float _animationTime)
  {
      if (_isVisible)
      {
        thisCG.interactable = true;
        thisCG.blocksRaycasts = true;
        LeanTween.value(gameObject, (float value) =>
        {
          // A duration of 0 makes the alpha change immediate, ignoring _animationTime.
          thisCG.alpha = value;
        }, 0, 1, 0);

        removeAdsAnim.Play("Moving");
      }
      else
      {
        thisCG.interactable = false;
        thisCG.blocksRaycasts = false;
        LeanTween.value(gameObject, (float value) =>
        {
          thisCG.alpha = value;
        }, 1, 0, 0);
      }
  }
}
