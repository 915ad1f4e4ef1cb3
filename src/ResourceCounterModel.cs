/*
 * Holds a counter's resource name and the last value it displayed.
 */
using UnityEngine;

public class ResourceCounterModel:MonoBehaviour {

    public ResourceName resName;
    public float resValue;
}
