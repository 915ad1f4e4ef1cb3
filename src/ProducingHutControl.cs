/*
 * Adds production to the single-upgrade hut. Once built, a coroutine adds rate to the stored
 * filling each second, time away is credited through GameSceneManager.timeHasPassed, and picking
 * up moves the filling into the stock. Every change of filling goes through SetFilling, which cuts
 * it at capacity and raises the two events, so listeners see each change. Rate and capacity come
 * from their own levels in ProducingHutModel. The hut level used for skins is derived from both,
 * so either upgrade can move the skin on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A hut that fills its storage with a resource every second up to its capacity; picking up moves
/// the filling into the stock. Rate and capacity are upgraded apart.
/// </summary>
public class ProducingHutControl : DecorativeHutControl
{
    /// <summary>
    /// Looked up after base.Awake and gives access to the rate, capacity and filling members of the
    /// model.
    /// </summary>
    ProducingHutModel modelProd;

    // Raised with the new filling whenever it changes
    public UnityEvent<float> fillingChanged = new UnityEvent<float>();
    // Raised with false when the storage gets full and with true when it is emptied
    public UnityEvent<bool> producingStatusChanged = new UnityEvent<bool>();

    public ResourceName resourceName
    {
        get { return modelProd.parameters.producibleResource; }
    }

    public float filling
    {
        get { return modelProd.filling; }
    }

    public float capacity
    {
        get { return GetCapacity(modelProd.capacityLevel); }
    }

    float rate
    {
        get { return GetRate(modelProd.rateLevel); }
    }

    #region Unity functions
    protected override void Awake()
    {
        base.Awake();
        modelProd = gameObject.GetComponent<ProducingHutModel>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GameSceneManager.timeHasPassed += OnTimeHasPassed;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameSceneManager.timeHasPassed -= OnTimeHasPassed;
    }
    #endregion

    #region Data functions
    /// <summary>
    /// Resource per second at a rate level: baseRate * rateCoeff^(level - 1).
    /// </summary>
    float GetRate(int rateLevel)
    {
        // Example: baseRate 2 and rateCoeff 1.5 give 2 per second at level 1 and 4.5 at level 3.
        return modelProd.parameters.baseRate * Mathf.Pow(modelProd.parameters.rateCoeff, rateLevel - 1);
    }

    float GetCapacity(int capacityLevel)
    {
        // Example: baseCapacity 100 and capacityCoeff 2 give 100 at level 1 and 200 at level 2.
        return modelProd.parameters.baseCapacity * Mathf.Pow(modelProd.parameters.capacityCoeff, capacityLevel - 1);
    }

    public override void SetHutInStart()
    {
        base.SetHutInStart();
        // Only a built hut starts producing here; an unbuilt one gets its coroutine from
        // BuildResult when it is built.
        if (modelProd.isBuilt)
            StartCoroutine(Production());
    }

    IEnumerator Production()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // A full storage skips the tick. With capacity 10, filling 9 and rate 3, the next tick
            // asks for 12 and SetFilling stores 10.
            if (filling < capacity)
                SetFilling(filling + rate);
        }
    }

    /// <summary>
    /// Stores the filling, cut at capacity, and reports it.
    /// </summary>
    void SetFilling(float newFilling)
    {
        // producingStatusChanged fires only when the storage crosses full: reaching capacity
        // raises false and dropping below it raises true, while changes that stay on one side
        // raise nothing.
        bool wasFull = filling >= capacity;
        modelProd.filling = Mathf.Min(newFilling, capacity);
        fillingChanged.Invoke(filling);
        bool isFull = filling >= capacity;
        if (isFull != wasFull)
            producingStatusChanged.Invoke(!isFull);
    }

    public void PickUpResources()
    {
        // The filling is read before SetFilling(0) clears it, so the whole stored amount reaches
        // the stock; an empty storage adds 0.
        ResourcesControl.instance.AddResources(resourceName, filling);
        SetFilling(0);
    }

    protected override HutBuildPurchaseModel GetBuildPurchase()
    {
        return new HutBuildPurchaseModel(hutName, modelProd.parameters.buildPriceDic, BuildResult, modelProd.parameters.buildInfluenceIncrement, resourceName);
    }

    public override List<HutUpgradePurchaseModel> GetUpgradePurchases()
    {
        // Both purchases share one preview and skin flag, since either upgrade raises the hut
        // level by one.
        GameObject preview = GetPreview(modelProd.level + 1);
        bool isSkinNew = GetCurrentStage(modelProd.level) != GetCurrentStage(modelProd.level + 1);

        List<HutUpgradePurchaseModel> list = new List<HutUpgradePurchaseModel>();
        // Each purchase carries the current value and the gain of one more level; rate 2 with
        // rateCoeff 1.5 shows a gain of 1.
        list.Add(new HutUpgradePurchaseModel(hutName, modelProd.GetUpgradePrice(UpgradeType.rate), RateUpgradeResult,
                                             modelProd.parameters.upgradeRateInfluenceIncrement, resourceName, UpgradeType.rate,
                                             modelProd.rateLevel, rate, GetRate(modelProd.rateLevel + 1) - rate, preview, isSkinNew));
        list.Add(new HutUpgradePurchaseModel(hutName, modelProd.GetUpgradePrice(UpgradeType.capacity), CapacityUpgradeResult,
                                             modelProd.parameters.upgradeCapacityInfluenceIncrement, resourceName, UpgradeType.capacity,
                                             modelProd.capacityLevel, capacity, GetCapacity(modelProd.capacityLevel + 1) - capacity, preview, isSkinNew));
        return list;
    }

    protected override void ShowInfo()
    {
        InfoPopupControl.instance.ShowProducingHutInfo(this);
    }
    #endregion

    #region Functions that work on events
    protected override void BuildResult()
    {
        base.BuildResult();
        StartCoroutine(Production());
    }

    /// <summary>
    /// Time away is paid as rate * seconds, up to capacity.
    /// </summary>
    void OnTimeHasPassed(int passedTime)
    {
        // An unbuilt hut gains nothing. With rate 0.5 and 600 seconds away, 300 is added, cut at
        // capacity by SetFilling.
        if (modelProd.isBuilt)
            SetFilling(filling + rate * passedTime);
    }

    void RateUpgradeResult()
    {
        // Raising rateLevel also raises the derived hut level, so the UpdateSkin call in
        // FinishUpgrade can switch to the next skin.
        modelProd.rateLevel += 1;
        CustomAnalyt.RateUpgraded(hutName, modelProd.rateLevel);
        FinishUpgrade(modelProd.parameters.upgradeRateInfluenceIncrement);
    }

    void CapacityUpgradeResult()
    {
        modelProd.capacityLevel += 1;
        CustomAnalyt.CapacityUpgraded(hutName, modelProd.capacityLevel);
        FinishUpgrade(modelProd.parameters.upgradeCapacityInfluenceIncrement);
    }
    #endregion
}
