using UnityEngine;

/// <summary>
/// Script that stores data for Confirm Purshase Popup
/// </summary>
public class BuildPopupModel : PopupModel 
{
    // Information of hut that we are issuing for construction
    public HutBuildPurchaseModel buildPurchase;
}
