/*
 * Stores each resource amount as a PlayerPrefs float under the resource's string key. A missing
 * key falls back to ParsedHutsParameters.resourcesInStart.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcesModel : MonoBehaviour {

    public float GetResourceNumber(ResourceName resName)
    {
        return PlayerPrefs.GetFloat(ObjectKeys.GetResString(resName), ParsedHutsParameters.resourcesInStart[resName]);
    }

    public void SetResourceNumber(ResourceName resName, float newResNumber)
    {
        PlayerPrefs.SetFloat(ObjectKeys.GetResString(resName), newResNumber);
    }

    /// <summary>
    /// Writes the start value of every resource listed in resourcesInStart.
    /// </summary>
    public void DeletePrefs()
    {
        foreach(KeyValuePair<ResourceName, float> pair in ParsedHutsParameters.resourcesInStart)
        {
            SetResourceNumber(pair.Key, pair.Value);
        }
    }
}
