/*
 * Singleton that keeps resource amounts through ResourcesModel's PlayerPrefs storage.
 * ChangeResourcesNumber writes each new value and then copies it to the matching counter in
 * ResourcesView. Other scripts reach it through instance, so its Awake must run before they call
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcesControl : MonoBehaviour {
   public static ResourcesControl instance;

    ResourcesModel model;
    ResourcesView view;
    
    void Awake () {
        instance = this;
        model = gameObject.GetComponent<ResourcesModel>();
        view = gameObject.GetComponent<ResourcesView>();
	}

    public Sprite GetResourceSprite(ResourceName resName)
    {
        // Throws KeyNotFoundException if ResourcesView has no counter for resName.
        // ChangeResourcesNumber has the same lookup.
        return view.resTextDic[resName].GetResourceSprite();
    }
    public void ChangeResourcesNumber(ResourceName resName, float newValue)
    {
        
        model.SetResourceNumber(resName, newValue);
        view.resTextDic[resName].SetResourceNumber(newValue);
    }
    
    public void AddResources(ResourceName resName, float resValue)
    {
        // A zero amount skips the write and the counter refresh.
        if(resValue != 0)
        {
            ChangeResourcesNumber(resName, model.GetResourceNumber(resName) + resValue);
        }
    }
    public void SpendResources(ResourceName resName, float resValue)
    {
        if (resValue != 0)
        {
            ChangeResourcesNumber(resName, model.GetResourceNumber(resName) - resValue);
        }
    }
    /// <summary>
    /// Checks every price before spending anything, so a failed check deducts nothing. For example,
    /// a price of {wood: 10, stone: 5} with 12 wood and 3 stone returns false and leaves the wood
    /// at 12. An empty price returns true and spends nothing.
    /// </summary>
    public bool TrySpendResources(Dictionary<ResourceName, float> priceDic)
    {
        foreach (KeyValuePair<ResourceName, float> price in priceDic)
        {
            if (model.GetResourceNumber(price.Key) < price.Value)
            {
                return false;
            }
        }

        foreach (KeyValuePair<ResourceName, float> price in priceDic)
        {
            SpendResources(price.Key, price.Value);
        }
        return true;
    }

    public float GetResourceCount(ResourceName resName)
    {

        return model.GetResourceNumber(resName);
    } 
    
    /// <summary>
    /// Writes the absolute value of each of the seven resources back and refreshes its counter, so
    /// a stored -3 becomes 3.
    /// </summary>
    public void SetResourcesInStart()
    {
        ChangeResourcesNumber(ResourceName.fish, Mathf.Abs(model.GetResourceNumber(ResourceName.fish)));
        ChangeResourcesNumber(ResourceName.iron, Mathf.Abs(model.GetResourceNumber(ResourceName.iron)));
        ChangeResourcesNumber(ResourceName.meat, Mathf.Abs(model.GetResourceNumber(ResourceName.meat)));
        ChangeResourcesNumber(ResourceName.leather, Mathf.Abs(model.GetResourceNumber(ResourceName.leather)));
        ChangeResourcesNumber(ResourceName.stone, Mathf.Abs(model.GetResourceNumber(ResourceName.stone)));
        ChangeResourcesNumber(ResourceName.wood, Mathf.Abs(model.GetResourceNumber(ResourceName.wood)));
        ChangeResourcesNumber(ResourceName.influence, Mathf.Abs(model.GetResourceNumber(ResourceName.influence)));
    }

    public void DeletePrefs()
    {
        // Writes the start values to storage only. The counters keep their old numbers until
        // ChangeResourcesNumber or SetResourcesInStart runs.
        model.DeletePrefs();
    }
}
