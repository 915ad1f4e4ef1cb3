/*
 * Two-way lookup tables between the enums (hut type, resource, hut name) and the exact strings
 * used as config JSON keys and analytics values. Each enum has a forward and a reverse dictionary,
 * kept in step by hand, and every getter indexes directly, so an unmapped value or string throws
 * KeyNotFoundException. ParsedHutsParameters holds the static results that the hut parser writes.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class ObjectKeys
{
    /// <summary>
    /// Keys are case-sensitive and must match the config text exactly; "Decorative" would not be
    /// found.
    /// </summary>
    static Dictionary<HutType, string> hutTypeStringDic = new Dictionary<HutType, string>
    {
        { HutType.decorative, "decorative" },
        { HutType.producing, "producing" },
        { HutType.producingInfluence, "producingInfluence" }
    };

    static Dictionary<string, HutType> stringHutTypeDic = new Dictionary<string, HutType>
    {
        { "decorative", HutType.decorative },
        { "producing", HutType.producing },
        { "producingInfluence", HutType.producingInfluence }
    };

    /// <summary>
    /// nothing and influence sit next to the material resources, so either one parses when it
    /// appears as a key in a config price object.
    /// </summary>
    static Dictionary<ResourceName, string> resNameStringDic = new Dictionary<ResourceName, string>
    {
        { ResourceName.nothing, "nothing" },
        { ResourceName.wood, "wood" },
        { ResourceName.stone, "stone" },
        { ResourceName.iron, "iron" },
        { ResourceName.meat, "meat" },
        { ResourceName.leather, "leather" },
        { ResourceName.fish, "fish" },
        { ResourceName.influence, "influence" }
    };

    static Dictionary<string, ResourceName> stringResNameDic = new Dictionary<string, ResourceName>
    {
        { "nothing", ResourceName.nothing },
        { "wood", ResourceName.wood },
        { "stone", ResourceName.stone },
        { "iron", ResourceName.iron },
        { "meat", ResourceName.meat },
        { "leather", ResourceName.leather },
        { "fish", ResourceName.fish },
        { "influence", ResourceName.influence }
    };

    /// <summary>
    /// Each string matches its member name; a new HutName must be added to both tables before it
    /// can be read from config or logged.
    /// </summary>
    static Dictionary<HutName, string> hutNameStringDic = new Dictionary<HutName, string>
    {
        { HutName.fishHut, "fishHut" },
        { HutName.ironHut, "ironHut" },
        { HutName.meatHut, "meatHut" },
        { HutName.leatherHut, "leatherHut" },
        { HutName.stoneHut, "stoneHut" },
        { HutName.tower, "tower" },
        { HutName.stockade, "stockade" },
        { HutName.woodHut, "woodHut" },
        { HutName.yarlHut, "yarlHut" }
    };

    static Dictionary<string, HutName> stringHutNameDic = new Dictionary<string, HutName>
    {
        { "fishHut", HutName.fishHut },
        { "ironHut", HutName.ironHut },
        { "meatHut", HutName.meatHut },
        { "leatherHut", HutName.leatherHut },
        { "stoneHut", HutName.stoneHut },
        { "tower", HutName.tower },
        { "stockade", HutName.stockade },
        { "woodHut", HutName.woodHut },
        { "yarlHut", HutName.yarlHut }
    };

    // keys for HutType

    public static HutType GetTypeName(string str)
    {
        return stringHutTypeDic[str];
    }

    public static string GetTypeString(HutType ht)
    {
        return hutTypeStringDic[ht];
    }

    // keys for ResourceName

    public static ResourceName GetResName(string str)
    {
        return stringResNameDic[str];
    }

    public static string GetResString(ResourceName rn)
    {
        return resNameStringDic[rn];
    }

    // keys for HutName

    public static HutName GetHutName(string str)
    {
        return stringHutNameDic[str];
    }

    public static string GetHutString(HutName hn)
    {
        return hutNameStringDic[hn];
    }
}

/// <summary>
/// Before parsing, resourcesInStart is an empty dictionary, influenceCoeff is the zero vector and
/// allHuts is null until Parse finishes.
/// </summary>
public class ParsedHutsParameters
{
    // parsed from configs
    public static Dictionary<ResourceName, float> resourcesInStart = new Dictionary<ResourceName, float>();
    public static Vector3 influenceCoeff;
    public static Dictionary<HutName, HutParameters> allHuts;
}
