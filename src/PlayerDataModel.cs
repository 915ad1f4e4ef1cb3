using System.Globalization;
using UnityEngine;

/// <summary>
/// One rating entry, built from values or from a JSON string.
/// </summary>
public class PlayerDataModel
{
    public string uid;
    public string playerName;
    public float totalInfluence;


    public PlayerDataModel(string _uid, string _playerName, float _totalInfluence)
    {
        uid = _uid;
        playerName = _playerName;
        totalInfluence = _totalInfluence;
    }

    public PlayerDataModel(string _jsonString)
    {
        JSONObject newModel = new JSONObject(_jsonString);
        uid = newModel.GetField("uid").str;
        playerName = newModel.GetField("playerName").str;
        // On failure totalInfluence stays 0; the value is read as a string field.
        if(!float.TryParse(newModel.GetField("totalInfluence").str, NumberStyles.Float, CultureInfo.InvariantCulture, out totalInfluence))
            Debug.Log("totalInfluence didn't parsed, because it isn't float");
    }

    /// <summary>
    /// Writes influence as a quoted string to match the parser above, with a point whatever the
    /// device language; example: 12.5 gives "totalInfluence" : "12.5".
    /// </summary>
    public string SaveToJson()
    {
        string uidPart = "\"uid\" : " + "\"" + uid + "\"";
        // Backslashes and quotes in the name are escaped, so they keep the JSON whole.
        string namePart = "\"playerName\" : " + "\"" + playerName.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        string influencePart = "\"totalInfluence\" : " + "\"" + totalInfluence.ToString(CultureInfo.InvariantCulture) + "\"";
        return "{\n" + uidPart + ",\n" + namePart + ",\n" + influencePart + "\n}";
    }
}
