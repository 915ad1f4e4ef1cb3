/*
 * Maps resource names to their counters for ResourcesControl. A resource name that appears twice
 * makes Awake throw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResourcesView : MonoBehaviour {

    public ResourceCounterControl[] resourceCountersControl;

    public Dictionary<ResourceName, ResourceCounterControl> resTextDic = new Dictionary<ResourceName, ResourceCounterControl>();

    void Awake()
    {
        foreach (ResourceCounterControl counter in resourceCountersControl)
        {
            resTextDic.Add(counter.GetResourceName(), counter);
        }
    }
}
