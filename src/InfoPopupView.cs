/*
 * Shows the info popup's content: the localized hut name and description, an optional resource
 * pick-up block with filling text and a full-storage marker, and the upgrade button. Button clicks
 * become the view's events, and the fade raises the base close event like the close button does.
 * The control swaps the pick-up handler for each hut. Showing and hiding set the fade's scale at
 * once and tween the window.
 */
using UnityEngine;
using UnityEngine.UI;

    /// <summary>
    /// Raised when the info popup's upgrade button is clicked.
    /// </summary>
    public delegate void UpgradeButtonClick();

    /// <summary>
    /// Raised when the info popup's pick-up button is clicked.
    /// </summary>
    public delegate void PickUpButtonClick();

public class InfoPopupView : PopupView 
{
    public event UpgradeButtonClick upgradeButtonClick = delegate{ };
    public event PickUpButtonClick pickupResourcesButtonClick = delegate{ };
    
    // Window RT for easiest animating
    public RectTransform windowRT;
    // Button fades
    public Button fade;
    // Name of hut
    public Text hutNameText;
    // Info about hut
    public Text descriptionText;
    // Icon to show which item we open
    public Image resourceIcon;
    // Text widget for showing that storage is full
    public Text fullStorageText;
    // To show filling amount
    public Text storageFillingText;
    // To upgrade hut and to pick up resources
    public Button upgradeButton;
    public Button pickupResourcesButton;


    #region Unity functions 
    protected override void Start()
    {
        base.Start();
        fade.onClick.AddListener(() => {closeButtonClick();});
        upgradeButton.onClick.AddListener(() => {upgradeButtonClick();});
        pickupResourcesButton.onClick.AddListener(() => {pickupResourcesButtonClick();});
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        fade.onClick.RemoveAllListeners();
        upgradeButton.onClick.RemoveAllListeners();
        pickupResourcesButton.onClick.RemoveAllListeners();
    }
    #endregion 

    #region View functions
    public void SetInfo(HutName _hutname)
    {
        hutNameText.text = Words.GetWords(ObjectKeys.GetHutString(_hutname));
        // The description key is the hut key with "Info" appended, so both keys must resolve in
        // Words.
        descriptionText.text = Words.GetWords(ObjectKeys.GetHutString(_hutname) + "Info");
    }

    public void SetPickupButton(Sprite resourceSprite, float fillingNumber, float capacityNumber, PickUpButtonClick _pickupClick)
    {
        resourceIcon.sprite = resourceSprite;
        SetFillingInfo(fillingNumber, capacityNumber);
        // Storage counts as full at equality too; for example, filling 100 with capacity 100 shows
        // the marker.
        SetFullStorageText(fillingNumber >= capacityNumber);

        pickupResourcesButton.gameObject.SetActive(true);
        // The button's listener reads this event at click time. Resetting it to an empty delegate
        // first drops the previous hut's handler, so one click never picks up from two huts.
        pickupResourcesButtonClick = () => {};
        pickupResourcesButtonClick += _pickupClick;
    }

    public void SetFillingInfo(float fillingNumber, float capacityNumber)
    {
        storageFillingText.text = NumbersConverter.ConvertNumberToString(fillingNumber, true) + " / " + NumbersConverter.ConvertNumberToString(capacityNumber, true);
    }

    public void SetFullStorageText(bool isVisible)
    {
        fullStorageText.gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// This overload hides the pick-up block; the control uses it for decorative huts.
    /// </summary>
    public void SetPickupButton()
    {
        pickupResourcesButton.gameObject.SetActive(false);
    }

    public void SetUpgradeButtonVisibility(bool isVisible)
    {
        upgradeButton.gameObject.SetActive(isVisible);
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
