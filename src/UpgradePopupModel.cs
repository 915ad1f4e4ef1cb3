using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script that stores data for Confirm Purshase Popup
/// </summary>
public class UpgradePopupModel : PopupModel 
{
    // Store data of inctruction
    public List<HutUpgradePurchaseModel> hutUpgradePurchases = new List<HutUpgradePurchaseModel>();
}
