using UnityEngine;

/// <summary>
/// Base data for a popup; each popup type adds its own fields.
/// </summary>
public abstract class PopupModel : MonoBehaviour 
{
    // Variable that store popup visibility
    public bool isVisible;
}
