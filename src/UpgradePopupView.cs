/*
 * Lays out and animates the upgrade popup. Its width fits one or two upgrade items, the fade
 * closes it like the close button, and showing scales the window with LeanTween.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePopupView : PopupView 
{
    // Window RT for easiest animating
    public RectTransform windowRT;
    // Button fades
    public Button fade;
    // Change size at purchases count
    public RectTransform leftPartRT;
    public RectTransform rightPartRT;
    public HorizontalLayoutGroup horizLayoutGr;
    // For changing window width for upgrades count
    float onePurchaseWidth = 250;
    float twoPurchasesWidth = 575;


    #region Unity functions 
    protected override void Start()
    {
        base.Start();
        fade.onClick.AddListener(() => {closeButtonClick();});
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        fade.onClick.RemoveAllListeners();
    }
    #endregion 

    #region View functions
    public void SetWindowWidth(int purchasesCount)
    {
        float width;
        // Only a count of exactly 2 gets the wide size; a count of 1, 0 or 3 uses the single width
        // of 250.
        if(purchasesCount == 2)
            width = twoPurchasesWidth;
        else
            width = onePurchaseWidth;

        leftPartRT.sizeDelta = new Vector2(width, leftPartRT.sizeDelta.y);
        rightPartRT.sizeDelta = new Vector2(width, leftPartRT.sizeDelta.y);
       
        // Turning the layout group off and on makes it lay out its children again with the new
        // sizes.
        horizLayoutGr.enabled = false;
        horizLayoutGr.enabled = true;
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
