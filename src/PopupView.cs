using UnityEngine;
using UnityEngine.UI;

    /// <summary>
    /// Raised when a popup's close button is clicked.
    /// </summary>
    public delegate void CloseButtonClick();

/// <summary>
/// Base popup view; subclasses supply the show/hide animation.
/// </summary>
public class PopupView : MonoBehaviour 
{
    /// <summary>
    /// Starts with an empty delegate so invoking it never throws with no listeners.
    /// </summary>
    public CloseButtonClick closeButtonClick = delegate{ };
    // Common close button
    public Button closeButton;


    /// <summary>
    /// Seconds for every show/hide animation of this view.
    /// </summary>
    protected float animationTime = 0.1f;    // all button default visibility animation time


    #region Unity functions 
    protected virtual void Start()
    {
        // Close button is optional; popups without one close by other means.
        if(closeButton != null)
            closeButton.onClick.AddListener(() => {closeButtonClick();});
    }

    protected virtual void OnDestroy()
    {
        if(closeButton != null)
            closeButton.onClick.RemoveAllListeners();
    }
    #endregion 


    #region View functions
    /// <summary>
    /// Sets popup visibility
    /// </summary>
    /// <param name="_isVisible"></param>
    public void SetVisibility(bool _isVisible)
    {
        VisibilityAnimation(_isVisible, animationTime);
    }
    #endregion

    #region Child functions
    protected virtual void VisibilityAnimation(bool _isVisible, float _animationTime)
    {}
    #endregion
}
