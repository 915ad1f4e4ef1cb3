/*
 * Stores the producing state in PlayerPrefs under the hut's key plus one suffix per value. Missing
 * keys read as rate and capacity level 1 and filling 0. Level is derived from the two upgrade
 * levels, each upgrade is priced from its own base price and coefficient, and DeletePrefs clears
 * these three keys after the base keys.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data of a producing hut: rate and capacity levels and the storage filling, kept in PlayerPrefs.
/// </summary>
public class ProducingHutModel : DecorativeHutModel
{
    public int rateLevel
    {
        get { return PlayerPrefs.GetInt(prefsKey + "RateLevel", 1); }
        set { PlayerPrefs.SetInt(prefsKey + "RateLevel", value); }
    }

    public int capacityLevel
    {
        get { return PlayerPrefs.GetInt(prefsKey + "CapacityLevel", 1); }
        set { PlayerPrefs.SetInt(prefsKey + "CapacityLevel", value); }
    }

    public float filling
    {
        get { return PlayerPrefs.GetFloat(prefsKey + "Filling", 0f); }
        set { PlayerPrefs.SetFloat(prefsKey + "Filling", value); }
    }

    /// <summary>
    /// The skin level follows both upgrades: rateLevel + capacityLevel - 1.
    /// </summary>
    public override int level
    {
        // Both levels at 1 give 1, like a fresh single-upgrade hut; rate level 3 and capacity
        // level 2 give 4.
        get { return rateLevel + capacityLevel - 1; }
    }

    public override Dictionary<ResourceName, float> GetUpgradePrice(UpgradeType upgradeType)
    {
        // Any type other than capacity, none included, is priced as the rate upgrade.
        if (upgradeType == UpgradeType.capacity)
            return GetPrice(parameters.upgradeCapacityBasePrice, parameters.upgradeCapacityPriceCoeff, capacityLevel);
        return GetPrice(parameters.upgradeRateBasePrice, parameters.upgradeRatePriceCoeff, rateLevel);
    }

    public override void DeletePrefs()
    {
        base.DeletePrefs();
        PlayerPrefs.DeleteKey(prefsKey + "RateLevel");
        PlayerPrefs.DeleteKey(prefsKey + "CapacityLevel");
        PlayerPrefs.DeleteKey(prefsKey + "Filling");
    }
}
