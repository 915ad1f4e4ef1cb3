/*
 * Stores the player's name in PlayerPrefs, creating and saving one on first run, then hands
 * LoadConfigs to the custom resources plugin. LoadConfigs clears the cached "gcc_configs" entry in
 * test mode before loading configs.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
    
    public static string playerName
    {
        // The default is generated each time the property is read, even when a name is already
        // stored, and that default is not saved.
        get { return PlayerPrefs.GetString("playerName", YarlNameGenerator.GenerateName());}
        set {
            PlayerPrefs.SetString("playerName", value);
            
            PlayerPrefs.Save();
        }
    }
    
    void Awake()
    {
        if(!PlayerPrefs.HasKey("playerName"))
        {
            playerName = YarlNameGenerator.GenerateName();
            Debug.Log("first generation " + playerName);
        }
        CustomCode.CustomResourcesManager.isInitPlugin(LoadConfigs);
    }

    void LoadConfigs()
    {
        
        if (GCCStaticData.GetMod() == "test")
        {
            PlayerPrefs.DeleteKey("gcc_configs");
        }
        GCCconfigsHandler.GCCConfigs();
    }

}
