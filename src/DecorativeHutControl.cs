/*
 * Runs a hut through being built and upgraded. It reads state from the DecorativeHutModel and
 * DecorativeHutView on the same GameObject, sends a button tap to the build or info popup, and
 * hands out purchase models whose result callbacks write the new state and redraw the skin. Awake
 * must run before OnEnable, because the listener is attached to the view found there.
 * SetNewSkinLevels must fill newSkinLevels before any stage, preview or limit is asked for. Build
 * and upgrade results both end in UpdateSkin, which maps the stored level to a stage.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hut with a single upgrade: tapping it opens the build popup while unbuilt and the info popup
/// once built; skins change by stage as the level rises.
/// </summary>
public class DecorativeHutControl : MonoBehaviour
{
    protected DecorativeHutModel modelDecor;
    protected DecorativeHutView viewDecor;

    public HutName hutName
    {
        get { return modelDecor.hutName; }
    }

    /// <summary>
    /// True once the level reaches the last skin level.
    /// </summary>
    public bool isUpgradeLimitReached
    {
        // With the default levels 1..n for n skins, the limit is level n, so at three skins a hut
        // at level 3 or above counts as fully upgraded.
        get { return modelDecor.level >= modelDecor.newSkinLevels[modelDecor.newSkinLevels.Length - 1]; }
    }

    #region Unity functions
    protected virtual void Awake()
    {
        // Both components are looked up on this GameObject, and subclasses call base.Awake first
        // so these fields are set before their own lookups.
        modelDecor = gameObject.GetComponent<DecorativeHutModel>();
        viewDecor = gameObject.GetComponent<DecorativeHutView>();
    }

    protected virtual void OnEnable()
    {
        // Paired with the removal in OnDisable, so disabling and enabling the hut doesn't leave a
        // second listener attached.
        viewDecor.hutButton.onClick.AddListener(OnHutClick);
    }

    protected virtual void OnDisable()
    {
        viewDecor.hutButton.onClick.RemoveListener(OnHutClick);
    }
    #endregion

    #region Data functions
    /// <summary>
    /// One stage per skin of the view, at levels 1, 2, 3, ...
    /// </summary>
    public virtual void SetNewSkinLevels()
    {
        // With three skins this gives {1, 2, 3}. The model's level reads as 1 when unset, so a
        // freshly built hut shows stage 0.
        modelDecor.newSkinLevels = new int[viewDecor.skins.Length];
        for (int i = 0; i < modelDecor.newSkinLevels.Length; i++)
            modelDecor.newSkinLevels[i] = i + 1;
    }

    /// <summary>
    /// Index of the last skin level at or below the given level.
    /// </summary>
    public int GetCurrentStage(int level)
    {
        // Stage stays 0 when no entry is at or below level. The loop keeps the last matching
        // index, so with {1, 2, 3} level 2 gives 1 and level 5 gives 2, and levels past the last
        // skin stay on it.
        int stage = 0;
        for (int i = 0; i < modelDecor.newSkinLevels.Length; i++)
            if (modelDecor.newSkinLevels[i] <= level)
                stage = i;
        return stage;
    }

    public GameObject GetPreview(int level)
    {
        // Upgrade purchases ask for level + 1, which past the last skin level still maps to the
        // last stage.
        return viewDecor.previews[GetCurrentStage(level)];
    }

    public virtual void SetHutInStart()
    {
        UpdateSkin();
    }

    public virtual void DeletePrefs()
    {
        modelDecor.DeletePrefs();
    }

    protected void UpdateSkin()
    {
        // Passing -1 while unbuilt makes ShowStage show the build place and hide every skin.
        viewDecor.ShowStage(modelDecor.isBuilt ? GetCurrentStage(modelDecor.level) : -1);
    }

    protected virtual HutBuildPurchaseModel GetBuildPurchase()
    {
        return new HutBuildPurchaseModel(hutName, modelDecor.parameters.buildPriceDic, BuildResult, modelDecor.parameters.buildInfluenceIncrement);
    }

    public virtual List<HutUpgradePurchaseModel> GetUpgradePurchases()
    {
        // The last argument tells whether the next level changes the skin: with {1, 2, 3} at level
        // 1, stages 0 and 1 differ, so it is true.
        HutUpgradePurchaseModel purchase = new HutUpgradePurchaseModel(hutName,
                                           modelDecor.GetUpgradePrice(UpgradeType.none),
                                                                             UpgradeResult,
                                                 modelDecor.parameters.upgradeInfluenceIncrement,
                                                      UpgradeType.none,
                                                           modelDecor.level,
                                                      GetPreview(modelDecor.level + 1),
                 GetCurrentStage(modelDecor.level) != GetCurrentStage(modelDecor.level + 1));
        List<HutUpgradePurchaseModel> list = new List<HutUpgradePurchaseModel>();
        list.Add(purchase);
        return list;
    }

    protected virtual void ShowInfo()
    {
        InfoPopupControl.instance.ShowDecorativeHutInfo(this);
    }
    #endregion

    #region Functions that work on events
    void OnHutClick()
    {
        // A tap on a built hut shows its info, and a tap on an unbuilt hut offers the build
        // purchase.
        if (modelDecor.isBuilt)
            ShowInfo();
        else
            BuildPopupControl.instance.ShowBuildPopup(GetBuildPurchase());
    }

    protected virtual void BuildResult()
    {
        // isBuilt is stored before UpdateSkin so the redraw shows the stage of the current level
        // instead of the build place.
        modelDecor.isBuilt = true;
        ResourcesControl.instance.AddResources(ResourceName.influence, modelDecor.parameters.buildInfluenceIncrement);
        CustomAnalyt.HutBuilt(hutName);
        BuildPopupControl.instance.Hide();
        UpdateSkin();
    }

    protected void UpgradeResult()
    {
        // The level is stored first, so analytics and the skin redraw in FinishUpgrade both see
        // the new level.
        modelDecor.level += 1;
        CustomAnalyt.LevelUpgraded(hutName, modelDecor.level);
        FinishUpgrade(modelDecor.parameters.upgradeInfluenceIncrement);
    }

    /// <summary>
    /// After any upgrade: its influence bonus, the popup closed and the skin of the new level.
    /// </summary>
    protected void FinishUpgrade(float influenceIncrement)
    {
        ResourcesControl.instance.AddResources(ResourceName.influence, influenceIncrement);
        UpgradePopupControl.instance.Hide();
        UpdateSkin();
    }
    #endregion
}
