/*
 * Fills a build purchase panel. It shares the price display and buying logic of its base class.
 */
using UnityEngine;
public class HutBuildPurchaseControl : HutPurchaseControl
{

    private HutBuildPurchaseModel modelHBP;
    private HutBuildPurchaseView viewHBP;
 
    protected override void Awake()
    {
        base.Awake();
        viewHBP = gameObject.GetComponent<HutBuildPurchaseView>();
    }

    public void SetPurchase(HutBuildPurchaseModel purchase)
    {
        // SetPrice reads modelHP, so the base model must be assigned before it is called.
        modelHP = purchase;
        modelHBP = purchase;
        SetPrice();
        viewHBP.SetPurchase(purchase);
    }
}
