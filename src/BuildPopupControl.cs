using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup that shows a hut offered for construction and passes it to the purchase button.
/// </summary>
public class BuildPopupControl : PopupControl 
{
    // For access to script
    public static BuildPopupControl instance;
    // For access to script's data
    BuildPopupModel model;
    // For adsapters work
    public HutBuildPurchaseControl buildPurchaseControl;

    #region Unity functions
    void Awake()
    {
        instance = this;
        model = gameObject.GetComponent<BuildPopupModel>();            // Get ref to script
    }
    #endregion

    #region Data functions
    /// <summary>
    /// Sets date to popup & sets popup visible
    /// </summary>
    /// <param name="_buildPurchase">Model of structure that we want to buy</param>
    public void ShowBuildPopup(HutBuildPurchaseModel _buildPurchase)
    {
        // The model is filled before Show so listeners on visibility read the new purchase.
        model.buildPurchase = _buildPurchase;            // Set date from method to model
        buildPurchaseControl.SetPurchase(_buildPurchase);
        Show();
    }
    #endregion

    #region Functions that work on events
    protected override void OnEnable()
    {
        base.OnEnable();         // Subscribe to close button in view 

        visibilityChanged += OnVisibilityChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();        // Unsubscribe to close button in view

        visibilityChanged -= OnVisibilityChanged;
    }

    // Each close of this popup is followed by the ad call.
    void OnVisibilityChanged(bool isVisible)
    {
        if(!isVisible)
        {
            InterstitialManager.ShowBeggar();
        }
    }
    #endregion
}
