using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data store for the info popup.
/// </summary>
public class InfoPopupModel : PopupModel 
{
    // Upgrades available for the shown hut
    public List<HutUpgradePurchaseModel> upgradePurchases;
}
