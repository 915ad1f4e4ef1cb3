/*
 * Drives the hut info popup by filling the model and view from either a decorative hut or a
 * producing hut, then showing it. For a producing hut it listens to the hut's filling and
 * producing-status events, so the storage text updates live while the popup is open, and hiding
 * the popup drops those listeners. The upgrade button opens the upgrade popup with the upgrade
 * list stored in the model. Each hide also calls the interstitial manager's beggar method.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPopupControl : PopupControl 
{
    // For access to script
    public static InfoPopupControl instance;
    // For access to script's data
    InfoPopupModel model;
    // For access to script's data
    InfoPopupView view;
    // Control that are talking with this pupup
    ProducingHutControl _prodControl;
    ProducingHutControl prodControl
    {
        // A non-null hut first has the previous hut's listeners removed, so events from two huts
        // never reach the popup at once. RemoveAllListeners clears every listener on those events,
        // not only the ones added here.
        set
        {
            if(value == null)
            {
                if(_prodControl != null)
                {
                    _prodControl.fillingChanged.RemoveAllListeners();
                    _prodControl.producingStatusChanged.RemoveAllListeners();
                }
            }
            else
            {
                if(_prodControl != null)
                {
                    _prodControl.fillingChanged.RemoveAllListeners();
                    _prodControl.producingStatusChanged.RemoveAllListeners();
                }

                _prodControl = value;
                _prodControl.fillingChanged.AddListener(
                    (float fillingValue) => 
                    {
                        // The lambda reads _prodControl when it fires, so the capacity shown is
                        // the current hut's.
                        view.SetFillingInfo(fillingValue, _prodControl.capacity);
                    });
                _prodControl.producingStatusChanged.AddListener(
                    (bool isProducing) =>
                    {
                        view.SetFullStorageText(!isProducing);
                    });
            }
        }
    }


    #region Unity functions
    void Awake()
    {
        instance = this;
        model = gameObject.GetComponent<InfoPopupModel>();         // Get ref to script
        view = gameObject.GetComponent<InfoPopupView>();           // Get ref to script
    }
    #endregion

    #region Data functions
    public void ShowDecorativeHutInfo(DecorativeHutControl _dhControl)
    {
        model.upgradePurchases = _dhControl.GetUpgradePurchases();
        view.SetInfo(_dhControl.hutName);
        view.SetPickupButton();
        view.SetUpgradeButtonVisibility(!_dhControl.isUpgradeLimitReached);

        Show();
    }

    public void ShowProducingHutInfo(ProducingHutControl _phControl)
    {
        // Set data
        prodControl = _phControl;
        model.upgradePurchases = _phControl.GetUpgradePurchases();
        view.SetInfo(_phControl.hutName);
        // The hut's own PickUpResources becomes the pick-up handler. The current filling and
        // capacity seed the text before any filling event arrives.
        view.SetPickupButton(ResourcesControl.instance.GetResourceSprite(_phControl.resourceName), 
                             _phControl.filling, 
                             _phControl.capacity, 
                             _phControl.PickUpResources);
        view.SetUpgradeButtonVisibility(true);

        Show();
    }

    void ShowUpgradePopup()
    {
        UpgradePopupControl.instance.ShowUpgradePopup(model.upgradePurchases);
    }
    #endregion

    #region Functions that work on events
    protected override void OnEnable()
    {
        base.OnEnable();         // Subscribe to close button in view
        view.upgradeButtonClick += ShowUpgradePopup;

        visibilityChanged += OnVisibilityChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();        // Unsubscribe to close button in view
        view.upgradeButtonClick -= ShowUpgradePopup;

        visibilityChanged -= OnVisibilityChanged;
    }

    void OnVisibilityChanged(bool isVisible)
    {
        if(!isVisible)
        {
            prodControl = null;
            InterstitialManager.ShowBeggar();
        }
    }
    #endregion
}
