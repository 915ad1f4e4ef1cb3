using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base popup: keeps visibility in the model, drives the view, and counts open popups across all
/// types.
/// </summary>
public class PopupControl : MonoBehaviour 
{
    // Variable for counting all opened popups
    static int counter;     // static for all popups
    // For access to script's data
    PopupModel _baseModel;
    PopupModel baseModel
    {
        get
        {
            if(_baseModel == null)
                _baseModel = gameObject.GetComponent<PopupModel>();
            return _baseModel;
        }
        set{ _baseModel = value;}
    }
    // For access to script's data
    PopupView _baseView;
    PopupView baseView
    {
        get
        {
            if(_baseView == null)
                _baseView = gameObject.GetComponent<PopupView>();
            return _baseView;
        }
        set{ _baseView = value;}
    }


    /// <summary>
    /// Fired after model and view are updated.
    /// </summary>
    public delegate void VisibilityChanged(bool isVisible);
    // Event that launces always when visibility of popup is changing
    public event VisibilityChanged visibilityChanged = delegate{};

    public static bool allPopupsClosed{ get{return counter == 0;} }



    #region Unity functions
    protected virtual void Start()
    {
        // Every popup's Start resets the shared counter, so it assumes all popups start closed.
        counter = 0;
    }

    protected virtual void OnEnable()
    {
        baseView.closeButtonClick += Hide;
    }

    protected virtual void OnDisable()
    {
        baseView.closeButtonClick -= Hide; 
    }
    #endregion


    #region Control functions
    /// <summary>
    /// Switching visibility to opposite value
    /// </summary>
    public void SwitchVisibility()
    {
        if(baseModel.isVisible)
            Hide();
        else
            Show();
    }

    /// <summary>
    /// Called when we want to show popup
    /// </summary>
    public void Show()
    {
        // Guard keeps the counter from rising twice for a popup already open.
        if(!baseModel.isVisible)
        {
            SetVisibility(true);
            counter += 1;
        }
    }

    /// <summary>
    /// Called when we want to hide popup
    /// </summary>
    public void Hide()
    {
        // Guard keeps the counter from going negative on a second Hide.
        if(baseModel.isVisible)
        {
            SetVisibility(false);
            counter -= 1;
        }
    }

    void SetVisibility(bool isVisible)
    {
        baseModel.isVisible = isVisible;
        baseView.SetVisibility(isVisible);
        visibilityChanged(isVisible);
    }
    #endregion
}
