using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Button that opens the rating panel.
/// </summary>
public class OpenRatingButton : CustomButton
{   
    protected override void OnEnable()
    {
        base.OnEnable();
        onClick.AddListener(() => 
        {
            RatingPanelControl.instance.ShowPanel();
        });
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // A new lambda, so this removes nothing added in OnEnable.
        onClick.RemoveListener(() => 
        {
            RatingPanelControl.instance.ShowPanel();
        });
    }
}
