/*
 * Build purchase data with an optional produced resource.
 */
using System.Collections.Generic;

public class HutBuildPurchaseModel: HutPurchaseModel {

    public ResourceName resourceName;

    public HutBuildPurchaseModel(HutName _hutName, Dictionary<ResourceName, float> _priceDic, HutPurchaseResult _purchaseResult, float _influenceBonus, ResourceName _resourceName) :
        base(_hutName, _priceDic, _purchaseResult, _influenceBonus)
    {
        resourceName = _resourceName;
    }

    /// <summary>
    /// Uses ResourceName.nothing as the no-resource marker. HutBuildPurchaseView checks for it to
    /// pick the build description over the "produces" line.
    /// </summary>
    public HutBuildPurchaseModel(HutName _hutName, Dictionary<ResourceName, float> _priceDic, HutPurchaseResult _purchaseResult, float _influenceBonus) :
             base(_hutName, _priceDic, _purchaseResult, _influenceBonus)
    {
        resourceName = ResourceName.nothing;
    }
}
