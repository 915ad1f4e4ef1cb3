/*
 * Holds one hut type's pricing and production settings. One constructor is for huts that produce a
 * resource, with separate rate and capacity upgrades, and the other is for huts with a single
 * upgrade line. Each constructor fills only its own subset of fields. The rest keep their
 * defaults: empty dictionaries, 0 for floats and the enums' default values.
 */
using UnityEngine;
using System.Collections.Generic;

public class HutParameters {
   
    public HutType hutType;

    public ResourceName producibleResource;

    /// <summary>
    /// Both constructors replace this empty default with the dictionary passed in. The instance
    /// then holds the caller's dictionary itself, and a null argument leaves the field null.
    /// </summary>
    public Dictionary<ResourceName, float> buildPriceDic = new Dictionary<ResourceName, float>();
    public float buildInfluenceIncrement;

    /// <summary>
    /// Set only by the second constructor, together with upgradeInfluenceIncrement and
    /// upgradePriceCoeff. The first constructor leaves the dictionary empty and both floats at 0.
    /// </summary>
    public Dictionary<ResourceName, float> upgradeBasePrice = new Dictionary<ResourceName, float>();
    public float upgradeInfluenceIncrement;
    public float upgradePriceCoeff;

    /// <summary>
    /// Set only by the first constructor, together with its rate increment and coefficient. The
    /// second constructor leaves this dictionary empty.
    /// </summary>
    public Dictionary<ResourceName, float> upgradeRateBasePrice = new Dictionary<ResourceName, float>();
    public float upgradeRateInfluenceIncrement;
    public float upgradeRatePriceCoeff;

    /// <summary>
    /// Set only by the first constructor, like the rate upgrade fields. The second constructor
    /// leaves it empty and its two floats at 0.
    /// </summary>
    public Dictionary<ResourceName, float> upgradeCapacityBasePrice = new Dictionary<ResourceName, float>();
    public float upgradeCapacityInfluenceIncrement;
    public float upgradeCapacityPriceCoeff;

    /// <summary>
    /// baseRate, rateCoeff, baseCapacity and capacityCoeff are filled only by the first
    /// constructor.
    /// </summary>
    public float baseRate;
    public float rateCoeff;
    public float baseCapacity;
    public float capacityCoeff;

    /// <summary>
    /// Constructor for producing huts: it sets the produced resource, the build price, and the rate
    /// and capacity settings with their upgrade prices. upgradeBasePrice stays empty.
    /// </summary>
    public HutParameters(HutType _hutType,
                      ResourceName _producibleResource,
                      Dictionary<ResourceName, float> _buildPriceDic,
                      float _buildInfluenceIncrement,

                      float _baseRate,
                      float _rateCoeff,
                      Dictionary<ResourceName, float> _upgradeRateBasePrice,
                      float _upgradeRateInfluenceIncrement,
                      float _upgradeRatePriceCoeff,

                      float _baseCapacity,
                      float _capacityCoeff,
                      Dictionary<ResourceName, float> _upgradeCapacityBasePrice,

                      float _upgradeCapacityInfluenceIncrement,
                      float _upgradeCapacityPriceCoeff)
    {
        hutType = _hutType;

        producibleResource = _producibleResource;
        buildPriceDic = _buildPriceDic;
        buildInfluenceIncrement = _buildInfluenceIncrement;

        baseRate = _baseRate;
        rateCoeff = _rateCoeff;
        upgradeRateBasePrice = _upgradeRateBasePrice;
        upgradeRateInfluenceIncrement = _upgradeRateInfluenceIncrement;
        upgradeRatePriceCoeff = _upgradeRatePriceCoeff;

        baseCapacity = _baseCapacity;
        capacityCoeff = _capacityCoeff;
        upgradeCapacityBasePrice = _upgradeCapacityBasePrice;
        upgradeCapacityInfluenceIncrement = _upgradeCapacityInfluenceIncrement;
        upgradeCapacityPriceCoeff = _upgradeCapacityPriceCoeff;
    }

    /// <summary>
    /// Constructor for huts with one upgrade line. producibleResource keeps its enum default, and
    /// the rate and capacity fields stay at 0 or empty.
    /// </summary>
    public HutParameters(HutType _hutType,
                         Dictionary<ResourceName, float> _buildPriceDic,
                         float _buildInfluenceIncrement,

                         Dictionary<ResourceName, float> _upgradeBasePrice,
                         float _upgradeInfluenceIncrement,
                         float _upgradePriceCoeff)
    {
        hutType = _hutType;

        buildPriceDic = _buildPriceDic;
        buildInfluenceIncrement = _buildInfluenceIncrement;

        upgradeBasePrice = _upgradeBasePrice;
        upgradeInfluenceIncrement = _upgradeInfluenceIncrement;
        upgradePriceCoeff = _upgradePriceCoeff;
    }
}
