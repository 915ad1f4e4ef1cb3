// Stand-in for the Firebase database that holds the leaderboard: one JSON file shared by all players
// on this machine, { "<uid>": {profile}, ... }, at the path GAME_LEADERBOARD names.
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

public class Firebase : MonoBehaviour
{
    static string path { get { return Environment.GetEnvironmentVariable("GAME_LEADERBOARD") ?? "leaderboard.json"; } }

    static JsonObject Read()
    {
        if (!File.Exists(path) && !Directory.Exists(path)) return new JsonObject();
        return JsonNode.Parse(File.ReadAllText(path)).AsObject();
    }

    /// <summary>Stores the profile under its uid; a store that can't be read or invalid JSON is refused through onFail.</summary>
    public void PutProfileData(string uid, string json, Action<string> onSuccess, Action<string> onFail)
    {
        try
        {
            var store = Read();
            store[uid] = JsonNode.Parse(json);
            File.WriteAllText(path, store.ToJsonString());
        }
        catch (Exception e)
        {
            onFail?.Invoke(e.Message);
            return;
        }
        onSuccess?.Invoke(json);
    }

    /// <summary>Hands back every profile, or calls onFail when the store can't be read.</summary>
    public void GetProfilesData(Action<string> onSuccess, Action<string> onFail)
    {
        string text;
        try { text = Read().ToJsonString(); }
        catch (Exception e)
        {
            onFail?.Invoke(e.Message);
            return;
        }
        onSuccess?.Invoke(text);
    }
}
