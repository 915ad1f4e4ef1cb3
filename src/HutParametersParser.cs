/*
 * Reads the hut configuration JSON into the static ParsedHutsParameters: first the base resources
 * and influence coefficients, then one HutParameters per hut. Screenshot builds read the bundled
 * easy_configs resource. Other builds call GCCconfigsHandler and then read the gcc_configs
 * PlayerPrefs string, and both paths then descend into app.config. Each hut branches on hutType:
 * decorative and producingInfluence huts have one upgrade block, while producing huts have a
 * resource, rate and storage values, and separate rate and capacity upgrade blocks. Numbers that
 * are missing or can't be parsed are logged and become 0; names go through ObjectKeys lookups that
 * throw on unknown text.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public sealed class HutParametersParser
{
    public static void Parse()
    {
        JSONObject _json;

        // create JSONObject

        if (ApplicationManager.isScreenshot)
        {
            _json = new JSONObject(Resources.Load("easy_configs").ToString());

            _json = _json.GetField("app").GetField("config");
        }
        else
        {
            GCCconfigsHandler.GCCConfigs();
            Debug.Log("FULL CONFIG " + GCCconfigsHandler.GetConfigs());
            _json = new JSONObject(PlayerPrefs.GetString("gcc_configs"));
            Debug.Log("CONFIG " + _json.GetField("app").GetField("config"));
            _json = _json.GetField("app").GetField("config");
        }

        // parse base

        ParseBaseParameters(_json.GetField("baseParameters"));


        // parse each hut parameters

        var _allHuts = new Dictionary<HutName, HutParameters>();

        // Each hut is looked up by its ObjectKeys string, e.g. woodHut reads the "woodHut" field.
        // These nine Add calls match the nine names in ObjectKeys' hut table, and Add would throw
        // if one were repeated.
        _allHuts.Add(HutName.woodHut, ParseHutParameters(_json.GetField(ObjectKeys.GetHutString(HutName.woodHut))));
        _allHuts.Add(HutName.stoneHut, ParseHutParameters(_json.GetField(ObjectKeys.GetHutString(HutName.stoneHut))));
        _allHuts.Add(HutName.ironHut, ParseHutParameters(_json.GetField(ObjectKeys.GetHutString(HutName.ironHut))));

        _allHuts.Add(HutName.leatherHut, ParseHutParameters(_json.GetField(ObjectKeys.GetHutString(HutName.leatherHut))));
        _allHuts.Add(HutName.meatHut, ParseHutParameters(_json.GetField(ObjectKeys.GetHutString(HutName.meatHut))));
        _allHuts.Add(HutName.fishHut, ParseHutParameters(_json.GetField(ObjectKeys.GetHutString(HutName.fishHut))));

        _allHuts.Add(HutName.yarlHut, ParseHutParameters(_json.GetField(ObjectKeys.GetHutString(HutName.yarlHut))));
        _allHuts.Add(HutName.tower, ParseHutParameters(_json.GetField(ObjectKeys.GetHutString(HutName.tower))));
        _allHuts.Add(HutName.stockade, ParseHutParameters(_json.GetField(ObjectKeys.GetHutString(HutName.stockade))));

        // The whole map is assigned only after every hut parses, so a throw part way leaves the
        // earlier allHuts in place. resourcesInStart and influenceCoeff have already been
        // overwritten by then.
        ParsedHutsParameters.allHuts = _allHuts;
    }

    static void ParseBaseParameters(JSONObject _json)
    {
        ParsedHutsParameters.resourcesInStart = ParseResources(_json.GetField("resourcesInStart"));

        var _dic = _json.GetField("influenceCoeff").ToDictionary();
        // A, B and C become x, y and z; a missing coefficient gives 0 in that component.
        ParsedHutsParameters.influenceCoeff = new Vector3(
            TryParseFloat(_dic, "A"),
            TryParseFloat(_dic, "B"),
            TryParseFloat(_dic, "C")
            );
         
    }

    // parse HutParameters from JSONObject
    static HutParameters ParseHutParameters(JSONObject _json)
    {
        var _dic = _json.ToDictionary();

        // A hutType that is absent, or isn't one of ObjectKeys' three type strings, makes
        // GetTypeName throw KeyNotFoundException.
        var _hutType = ObjectKeys.GetTypeName(TryParseString(_dic, "hutType"));

        var _build = _json.GetField("build");

        // parse for all types

        var _startPrice = ParseResources(_build.GetField("price"));
        var _startInfluence = TryParseFloat(_build, "influenceIncrement");


        // parse for decorative and producingInfluence types

        if (_hutType == HutType.decorative || _hutType == HutType.producingInfluence)
        {
            var _upgrade = _json.GetField("upgrade");

            var _upgradePrice = ParseResources(_upgrade.GetField("price"));
            var _priceCoeff = TryParseFloat(_upgrade, "priceCoeff");
            var _upgradeInfluence = TryParseFloat(_upgrade, "influenceIncrement");

            return new HutParameters(_hutType, _startPrice, _startInfluence, _upgradePrice, _upgradeInfluence, _priceCoeff);
        }
        else
        {
            // parse for producing type
            var _resource = ObjectKeys.GetResName(TryParseString(_dic, "producibleResource"));

            // Rate and storage values sit on the hut object itself, while prices sit in the nested
            // upgradeRate and upgradeCapacity blocks.
            var _baseRate = TryParseFloat(_json, "baseProductionRate");
            var _rateCoeff = TryParseFloat(_json, "rateCoeff");

            var _baseStorage = TryParseFloat(_json, "baseStorageCapacity");
            var _capacityCoeff = TryParseFloat(_json, "capacityCoeff");


            var _upgradeRate = _json.GetField("upgradeRate");

            var _upgradeRatePrice = ParseResources(_upgradeRate.GetField("price"));
            var _upgradeRatePriceCoeff = TryParseFloat(_upgradeRate, "priceCoeff");
            var _upgradeRateInfluence = TryParseFloat(_upgradeRate, "influenceIncrement");


            var _upgradeCapacity = _json.GetField("upgradeCapacity");

            var _upgradeCapacityPrice = ParseResources(_upgradeCapacity.GetField("price"));
            var _upgradeCapacityPriceCoeff = TryParseFloat(_upgradeCapacity, "priceCoeff");
            var _upgradeCapacityInfluence = TryParseFloat(_upgradeCapacity, "influenceIncrement");

            // The constructor takes positional floats, so this order (influence before priceCoeff
            // within each upgrade) must match it; a swap compiles but mixes up the values.
            return new HutParameters(_hutType, _resource,
                _startPrice, _startInfluence,
                _baseRate, _rateCoeff, _upgradeRatePrice, _upgradeRateInfluence, _upgradeRatePriceCoeff,
                _baseStorage, _capacityCoeff, _upgradeCapacityPrice, _upgradeCapacityInfluence, _upgradeCapacityPriceCoeff);
        }
    }

    static Dictionary<ResourceName, float> ParseResources(JSONObject _json)
    {
        var _dic = new Dictionary<ResourceName, float>();

        // A price object such as {"wood":"10","stone":"5"} gives wood→10 and stone→5. An unknown
        // resource name throws, while a value that isn't a number becomes 0.
        var _inputDic = _json.ToDictionary();

        foreach (var item in _inputDic)
        {
            var key = ObjectKeys.GetResName(item.Key); // convert key
            var value = TryParseFloat(item);

            _dic.Add(key, value);
        }

        return _dic;
    }

    #region TryParse

    static string TryParseString(Dictionary<string, string> dic, string key)
    {
        string _out;
        if (!dic.TryGetValue(key, out _out))
        {
            _out = string.Empty;
            Debug.Log(key + " doesn't parsed");
        }
        return _out;
    }

    /// <summary>
    /// Same fallback as the float versions: an absent key and non-integer text both give 0 with a
    /// log line.
    /// </summary>
    static int TryParseInt(Dictionary<string, string> dic, string key)
    {
        int _out;
        string _outString;
        if (!dic.TryGetValue(key, out _outString))
        {
            _out = 0;
            Debug.Log(key + " doesn't parsed");
        }
        else if (!int.TryParse(_outString, out _out))
        {
            _out = 0;
            Debug.Log(key + " doesn't parsed");
        }

        return _out;
    }

    static int TryParseInt(KeyValuePair<string, string> kvp)
    {
        int _out;

        if (!int.TryParse(kvp.Value, out _out))
        {
            _out = 0;
            // KeyValuePair prints as "[key, value]", so the log shows both the key and the text
            // that failed to parse.
            Debug.Log(kvp + " doesn't parsed");
        }

        return _out;
    }

    static float TryParseFloat(JSONObject json, string key)
    {
        // Converts the whole object to a dictionary on every call, so each field read rebuilds it.
        var dic = json.ToDictionary();

        return TryParseFloat(dic, key);
    }

    /// <summary>
    /// Missing or non-numeric values become 0 rather than failing, so a typo in config silently
    /// zeroes a coefficient. Numbers are read with a decimal point whatever the device language.
    /// </summary>
    static float TryParseFloat(Dictionary<string, string> dic, string key)
    {
        // For example, "1.5" gives 1.5, but "1,5" fails because NumberStyles.Float does not allow
        // thousands separators, so it becomes 0.
        float _out;
        string _outString;
        if (!dic.TryGetValue(key, out _outString))
        {
            _out = 0;
            Debug.Log(key + " doesn't parsed");
        }
        else if (!float.TryParse(_outString, NumberStyles.Float, CultureInfo.InvariantCulture, out _out))
        {
            _out = 0;
            Debug.Log(key + " doesn't parsed");
        }

        return _out;
    }

    static float TryParseFloat(KeyValuePair<string, string> kvp)
    {
        float _out;

        if (!float.TryParse(kvp.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out _out))
        {
            _out = 0;
            Debug.Log(kvp + " doesn't parsed");
        }

        return _out;
    }

    #endregion
}
