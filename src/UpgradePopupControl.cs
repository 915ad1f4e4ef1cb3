using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup listing upgrades of a hut, one control slot per upgrade.
/// </summary>
public class UpgradePopupControl : PopupControl 
{
    // For access to script
    public static UpgradePopupControl instance;
    // For access to script's data
    UpgradePopupModel model;
    // For access to script's data
    UpgradePopupView view;
    // For gettings access to purchase for button adapters
    public HutUpgradePurchaseControl[] upgradePurchasesControl;


    #region Unity functions
    void Awake()
    {
        instance = this;
        model = gameObject.GetComponent<UpgradePopupModel>();         // Get ref to script
        view = gameObject.GetComponent<UpgradePopupView>();           // Get ref to script
    }
    #endregion

    #region Data functions
    public void ShowUpgradePopup(List<HutUpgradePurchaseModel> upgradePurchases)
    {
        model.hutUpgradePurchases = upgradePurchases;    // Set date from method to model

        // The list must not be longer than the slot array, or indexing throws.
        for(int i = 0; i < upgradePurchases.Count; i++)
        {
            upgradePurchasesControl[i].gameObject.SetActive(true);
            upgradePurchasesControl[i].SetPurchase(model.hutUpgradePurchases[i]);       // Set dates for items
        }
        // Slots beyond the list are hidden so old purchases do not show.
        for(int i = upgradePurchases.Count; i < upgradePurchasesControl.Length; i++)
            upgradePurchasesControl[i].gameObject.SetActive(false);

        view.SetWindowWidth(upgradePurchases.Count);                 // Change window width for purchases count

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

    // Opening hides the info popup so only one stays on screen; closing calls the ad.
    void OnVisibilityChanged(bool isVisible)
    {
        if(isVisible)
            InfoPopupControl.instance.Hide();
        else
            InterstitialManager.ShowBeggar();
    }
    #endregion
}
