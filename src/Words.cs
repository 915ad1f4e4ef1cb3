using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// English texts by key, read once from the "words" resource (one flat JSON object).
/// </summary>
public sealed class Words
{
    static Dictionary<string, string> words;

    public static string GetWords(string key)
    {
        if (words == null)
            words = new JSONObject(Resources.Load("words").ToString()).ToDictionary();
        return words[key];
    }
}
