/*
 * Animates the build confirmation popup: a fade button closes it on click, and LeanTween scales
 * the window between zero and full size.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildPopupView : PopupView 
{
    // Window RT for easiest animating
    public RectTransform windowRT;
    // Button fades
    public Button fade;


    #region Unity functions 
    protected override void Start()
    {
        base.Start();
        // Clicking the fade behind the window raises the same close event as the close button, so
        // the control hides the popup.
        fade.onClick.AddListener(() => {closeButtonClick();});
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        fade.onClick.RemoveListener(() => {closeButtonClick();});
    }
    #endregion 


    #region Child functions
    protected override void VisibilityAnimation(bool _isVisible, float _animationTime)
    {
        if(_isVisible)
        {
            fade.transform.localScale = Vector3.one;
            LeanTween.scale(windowRT, Vector3.one, _animationTime);
        }
        else
        {
            fade.transform.localScale = Vector3.zero;
            LeanTween.scale(windowRT, Vector3.zero, _animationTime);
        }
    }
    #endregion
}
