using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data of a hut with a single upgrade; its state is kept in PlayerPrefs under keys made from the
/// hut's name.
/// </summary>
public class DecorativeHutModel : MonoBehaviour
{
    public HutName hutName;

    // Levels at which the skin changes, one entry per stage
    public int[] newSkinLevels;

    public HutParameters parameters
    {
        get { return ParsedHutsParameters.allHuts[hutName]; }
    }

    protected string prefsKey
    {
        get { return ObjectKeys.GetHutString(hutName); }
    }

    public bool isBuilt
    {
        get { return PlayerPrefs.GetInt(prefsKey + "IsBuilt", 0) != 0; }
        set { PlayerPrefs.SetInt(prefsKey + "IsBuilt", value ? 1 : 0); }
    }

    /// <summary>
    /// A missing key reads as 1, so a hut is at level 1 when it is built.
    /// </summary>
    public virtual int level
    {
        get { return PlayerPrefs.GetInt(prefsKey + "Level", 1); }
        set { PlayerPrefs.SetInt(prefsKey + "Level", value); }
    }

    /// <summary>
    /// Price of the next upgrade: each base price resource times priceCoeff^(level - 1).
    /// </summary>
    public virtual Dictionary<ResourceName, float> GetUpgradePrice(UpgradeType upgradeType)
    {
        return GetPrice(parameters.upgradeBasePrice, parameters.upgradePriceCoeff, level);
    }

    protected static Dictionary<ResourceName, float> GetPrice(Dictionary<ResourceName, float> basePrice, float priceCoeff, int currLevel)
    {
        var price = new Dictionary<ResourceName, float>();
        foreach (KeyValuePair<ResourceName, float> pair in basePrice)
            price.Add(pair.Key, pair.Value * Mathf.Pow(priceCoeff, currLevel - 1));
        return price;
    }

    public virtual void DeletePrefs()
    {
        PlayerPrefs.DeleteKey(prefsKey + "IsBuilt");
        PlayerPrefs.DeleteKey(prefsKey + "Level");
    }
}
