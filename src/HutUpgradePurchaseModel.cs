/*
 * Upgrade purchase data: the upgrade kind, the level shown, the current value, the gain at the
 * next level, a preview prefab, and whether the next level changes the skin. The first constructor
 * passes a produced resource. The second uses the base constructor that sets resourceName to
 * nothing, and leaves both parameter values at 0. HutUpgradePurchaseView shows those values and
 * resource icons only when upgradeType is not none.
 */
using System.Collections.Generic;
using UnityEngine;

public class HutUpgradePurchaseModel : HutBuildPurchaseModel{

    public UpgradeType upgradeType;
    /// <summary>
    /// Shown as the panel's level number. YarlHutControl passes the hut's current level here.
    /// </summary>
    public int currLevel;
    public float currentParameterValue;
    /// <summary>
    /// The gain added at the next level, not the next level's total. For example, going from 11 to
    /// 18 gives 7.
    /// </summary>
    public float incrementParameterValue;
    /// <summary>
    /// A prefab that the view instantiates, fits into previewParent and destroys on the next
    /// SetPurchase call.
    /// </summary>
    public GameObject hutPreview;
    /// <summary>
    /// Turns on the view's nextStageArrow.
    /// </summary>
    public bool isSkinNew;

    public HutUpgradePurchaseModel(HutName _hutName,
                               Dictionary<ResourceName, float> _priceDic, 
                        HutPurchaseResult _purchaseResult,
                                float _influenceBonus, 
                         ResourceName _resourceName,
                          UpgradeType _upgradeType,  
                                  int _currLevel, 
                    float _currentParameterValue,
                   float _incrementParameterValue, 
                        GameObject _hutPreview, 
                             bool _isSkinNew): base(_hutName, _priceDic, _purchaseResult, _influenceBonus, _resourceName)
    {
        upgradeType = _upgradeType;
        currLevel = _currLevel;
        currentParameterValue = _currentParameterValue;
        incrementParameterValue = _incrementParameterValue;
        hutPreview = _hutPreview;
        isSkinNew = _isSkinNew;
    }



    public HutUpgradePurchaseModel(HutName _hutName,
                               Dictionary<ResourceName, float> _priceDic,
                        HutPurchaseResult _purchaseResult,
                                float _influenceBonus,
                          UpgradeType _upgradeType,
                                  int _currLevel,
                        GameObject _hutPreview,
                             bool _isSkinNew) : base(_hutName, _priceDic, _purchaseResult, _influenceBonus)
    {
        upgradeType = _upgradeType;
        currLevel = _currLevel;
        hutPreview = _hutPreview;
        isSkinNew = _isSkinNew;
    }
}
