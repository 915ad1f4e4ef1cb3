/*
 * Links one counter's model and view. The properties get their components on first use, so
 * GetResourceName works even when it is called from another object's Awake, as ResourcesView and
 * HutPurchaseControl do.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceCounterControl : MonoBehaviour {

    ResourceCounterModel model
    {
        get
        {
            if (_model==null)
            {
                _model = gameObject.GetComponent<ResourceCounterModel>();
            }
            return _model;
        }
        set
        {
            _model = value;
        }
    }
    private ResourceCounterModel _model;

    ResourceCounterView view
    {
        get
        {
            if (_view == null)
            {
                _view = gameObject.GetComponent<ResourceCounterView>();
            }
            return _view;
        }
        set
        {
            _view = value;
        }
    }
    private ResourceCounterView _view;

    public ResourceName GetResourceName()
    {
        return model.resName;
    }

    public Sprite GetResourceSprite()
    {
        return view.resourceIcon.sprite;
    }

    /// <summary>
    /// Shows a price against the amount owned. For example, a price of 10 with 5 owned gives 10
    /// &lt;= 5, which is false, so the number shows in the alert colour.
    /// </summary>
    public void SetResourceNumber(float _number, float _numberOfAvailable)
    {
        model.resValue = _number;
        view.ChangeNumberText(_number, _number <= _numberOfAvailable);
    }
    /// <summary>
    /// Shows an owned amount, which always uses the normal colour.
    /// </summary>
    public void SetResourceNumber(float _number)
    {
        model.resValue = _number;
        view.ChangeNumberText(_number, true);
    }

}
