/*
 * Runs a decorative hut that adds influence every second once it is built. The amount is A·level²
 * + B·level + C, with A, B and C taken from ParsedHutsParameters.influenceCoeff. Production is a
 * coroutine that waits 1s, adds the influence, shows it on YarlHutView at the parent for the
 * current stage, and then starts itself again. The one upgrade offered is a rate upgrade priced
 * from the model, showing the current influence and its increase at the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

    /// <summary>
    /// Carries the influence a yarl hut adds.
    /// </summary>
    public delegate void InfluenceAdd(float influence);

public class YarlHutControl : DecorativeHutControl {

    YarlHutView viewYarl;

    private float A
    {
        get
        {
            return ParsedHutsParameters.influenceCoeff.x;
        }
    }
    private float B
    {
        get
        {
            return ParsedHutsParameters.influenceCoeff.y;
        }
    }
    private float C
    {
        get
        {
            return ParsedHutsParameters.influenceCoeff.z;
        }
    }
    private float level
    {
        get{
            return modelDecor.level;
        }
    }

    Coroutine productionCor;

    public event InfluenceAdd influenceAdd = (float a) => { };

    protected override void Awake()
    {
        base.Awake();
        viewYarl = gameObject.GetComponent<YarlHutView>();
    }
    public override void SetHutInStart()
    {
        base.SetHutInStart();
        // Only a built hut produces. An unbuilt one starts producing in BuildResult instead.
        if (modelDecor.isBuilt)
        {
            StartProduction();
        }
    }

    public override void SetNewSkinLevels()
    {
        // Levels at which the hut's skin changes, used to decide the isSkinNew flag of the
        // upgrade.
        modelDecor.newSkinLevels = new int[] { 1, 2, 4, 7, 11};
    }

    protected override void BuildResult()
    {
        base.BuildResult();
        StartProduction();
    }
    void StartProduction()
    {
        productionCor = StartCoroutine(Production());
    }

    void StopProduction()
    {
        // Stops the coroutine most recently stored in productionCor.
        StopCoroutine(productionCor);
    }

    IEnumerator Production()
    {
        yield return new WaitForSeconds(1);
        // For example, with A=1, B=2, C=3 and level 2, this gives 4 + 4 + 3 = 11 influence per
        // tick.
        float influenceCount = (A * Mathf.Pow(level, 2) + B * level + C);
        ResourcesControl.instance.AddResources(ResourceName.influence, influenceCount);
        viewYarl.ShowInfluence(GetCurrentStage(modelDecor.level), influenceCount);
        // Each run starts its successor and stores it, so productionCor always points at the
        // coroutine that is still pending.
        productionCor = StartCoroutine(Production());
    }

    public override List<HutUpgradePurchaseModel> GetUpgradePurchases()
    {
        HutUpgradePurchaseModel purchase = new HutUpgradePurchaseModel(modelDecor.hutName,
                                           modelDecor.GetUpgradePrice(UpgradeType.none),
                                                                             UpgradeResult,
                                                 modelDecor.parameters.upgradeInfluenceIncrement,
                                                      ResourceName.influence,
                                                      UpgradeType.rate,
                                                           modelDecor.level,
                                   A * Mathf.Pow(level, 2) + B * level + C,
                                   A * Mathf.Pow(level + 1, 2) + B * (level + 1) + C - (A * Mathf.Pow(level, 2) + B * level + C),
                                                      GetPreview(modelDecor.level + 1),
                 GetCurrentStage(modelDecor.level) != GetCurrentStage(modelDecor.level + 1));
         List<HutUpgradePurchaseModel> list = new List<HutUpgradePurchaseModel>();
        list.Add(purchase);
        return list;
    }
}
