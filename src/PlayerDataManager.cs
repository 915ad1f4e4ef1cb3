/*
 * Keeps a leaderboard through a Firebase component: it uploads this device's profile (device id,
 * name, influence) and downloads every profile, merges the local one in and sorts by influence,
 * highest first. m_ListProfiles is rebuilt on each download, and FindUsersPlace searches it.
 * Uploads happen on demand and each time the app loses focus. A static helper in the same file
 * builds random three-part names from Words entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerDataManager : MonoBehaviour {

    public Firebase firebase;
    public List<PlayerDataModel> m_ListProfiles;

    PlayerDataModel UsersData() {
        // uid comes from SystemInfo.deviceUniqueIdentifier, so profiles are keyed per device, and
        // influence is read live from ResourcesControl.
        return new PlayerDataModel(GetUIDPlayer(), GameManager.playerName, ResourcesControl.instance.GetResourceCount(ResourceName.influence));
    }

    [ContextMenu("Send Data")]
    public void SendDataToServer() {
        print("send");
        var data_json = UsersData().SaveToJson();
        firebase.PutProfileData(GetUIDPlayer(), data_json, null, null);
    }

    public string GetUIDPlayer() {
		return SystemInfo.deviceUniqueIdentifier;
    }

    public int FindUsersPlace() {

        // Returns a zero-based rank into the sorted list; when the player is not found it also
        // returns 0, the same value as first place.
        for (int i = 0; i < m_ListProfiles.Count; i++)
        {
            if (m_ListProfiles[i].uid == GetUIDPlayer())
                return i;
        }
        Debug.Log("player not found in list of players on server");
        return 0;
    }

    public void GetDataFromServer(System.Action OnSuccess, System.Action OnFail)
    {
        // The first lambda handles a response and the second handles a failed request; either
        // callback may be null.
        firebase.GetProfilesData((val) =>
        {
            // Data that fails to parse is a failed load.
            if (!ParseData(val))
            {
                if (OnFail != null) OnFail();
            }
            else if (OnSuccess != null) OnSuccess();
        }, (val) =>
        {
            if (OnFail != null) OnFail();
        });
    }

    /// <summary>
    /// False when the data fails to parse.
    /// </summary>
    bool ParseData(string data)
    {
        // The list is replaced before parsing, so after an exception it keeps whatever profiles
        // were added before the throw.
        m_ListProfiles = new List<PlayerDataModel>();
        try
        {
            JSONObject j = new JSONObject(data);
            foreach (JSONObject item in j.list)
            {
                PlayerDataModel profile = new PlayerDataModel(item.ToString());
                m_ListProfiles.Add(profile);
            }
            AddActualUsersData();
            SortProfiles();
            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }
    }

    void AddActualUsersData() {
        // If the server list already has this uid, its name and influence are overwritten with the
        // local values; if not, the local profile is appended. Either way the sorted list shows
        // the player's current influence even when the server copy is older.
        bool isExist = false;
        var data = UsersData();
        foreach (var item in m_ListProfiles)
        {
            if (item.uid.Equals(data.uid)) {
                isExist = true;
                item.playerName = data.playerName;
                item.totalInfluence = data.totalInfluence;
                break;
            }
        }

        if (!isExist)
            m_ListProfiles.Add(data);
    }

    void SortProfiles()
    {
        m_ListProfiles.Sort(ProfileComparer);
    }

    int ProfileComparer(PlayerDataModel x, PlayerDataModel y)
    {
        // Sorts descending by influence.
        return y.totalInfluence.CompareTo(x.totalInfluence);
    }

	void OnApplicationFocus(bool isFocus) {
        // An upload runs only when focus is lost, not when it returns.
        if (!isFocus) {
		    SendDataToServer ();
        }
	}
}

public static class YarlNameGenerator {

    static int yarlPart0Count = 10;
    static int yarlPart1Count = 10;
    static int yarlPart2Count = 10;

    public static string GenerateName() {
        // Random.Range with ints excludes the upper bound, so each part picks keys such as
        // yarl_name_part_1_0 through yarl_name_part_1_9.
        return Words.GetWords("yarl_name_part_0_" + UnityEngine.Random.Range(0, yarlPart0Count)) + ' ' +
            Words.GetWords("yarl_name_part_1_" + UnityEngine.Random.Range(0, yarlPart1Count)) + ' ' +
            Words.GetWords("yarl_name_part_2_" + UnityEngine.Random.Range(0, yarlPart2Count));
    }
}
