/*
 * Fills an upgrade purchase panel and can dim it when the upgrade is unavailable. Pricing and
 * buying come from the base class.
 */
using UnityEngine;

public class HutUpgradePurchaseControl : HutPurchaseControl
{

    private HutUpgradePurchaseModel modelHUP;
    private HutUpgradePurchaseView viewHUP;

    protected override void Awake()
    {
        base.Awake();
        viewHUP = gameObject.GetComponent<HutUpgradePurchaseView>();
    }

    public void SetPurchase(HutUpgradePurchaseModel purchase)
    {
        // modelHP must be set before SetPrice, which reads it.
        modelHP = purchase;
        modelHUP = purchase;
        SetPrice();
        viewHUP.SetPurchase(purchase);
    }

    public void SetAvailability(bool isAvail)
    {
        viewHUP.SetAvailability(isAvail);
    }
}
