/*
 * Data for one purchase: the hut, its cost per resource, the callback run once the cost is paid,
 * and the influence bonus shown to the player.
 */
using System.Collections.Generic;

public class HutPurchaseModel{

    public HutName hutName;

    public Dictionary<ResourceName, float> priceDic = new Dictionary<ResourceName, float>();
    
    public HutPurchaseResult purchaseResult;
  
    public float influenceBonus;

    public HutPurchaseModel(HutName _hutName, Dictionary<ResourceName, float> _priceDic, HutPurchaseResult _purchaseResult, float _influenceBonus)
    {
        hutName = _hutName;
        // Replaces the empty default with the caller's dictionary reference.
        priceDic = _priceDic;
        purchaseResult = _purchaseResult;
        influenceBonus = _influenceBonus;
    }
}
