/*
 * A custom button that opens the rating panel on click, adding its listener on enable and removing
 * it on disable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OpenRatingButton : CustomButton
{   
    protected override void OnEnable()
    {
        base.OnEnable();
        onClick.AddListener(ShowRatingPanel);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        onClick.RemoveListener(ShowRatingPanel);
    }

    void ShowRatingPanel()
    {
        RatingPanelControl.instance.ShowPanel();
    }
}
