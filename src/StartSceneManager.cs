/*
 * Decides what the start scene shows before moving on. A returning user with banner ads gets the
 * remove-ads popup; otherwise a loader shows and the next scene loads after three seconds. After
 * that, the next scene loads when a purchase ends, whether it completes or fails, or when the
 * no-internet popup closes. An ad cross click only hides the remove-ads popup.
 */
using UnityEngine;

public class StartSceneManager : MonoBehaviour 
{
	public RemoveAdsPopupControl removeAdsPopupControl;
	public NoInternetPopupControl noInternetPopupControl;

	public GameObject loader;

	private void Start()
	{
		if (InterstitialManager.hasBanner && (ApplicationManager.isFirstLaunch == false)) 
		{
			CustomAnalyt.ShowStart ();
			removeAdsPopupControl.Show ();
		} 
		else 
		{
			loader.SetActive(true);
			Invoke("LoadNextScene", 3f);
		}
	}

	private void OnEnable()
	{
		IAP.purchaseFail += OnPurchaseEnded;
		IAP.purchaseComplete += OnPurchaseEnded;
		noInternetPopupControl.visibilityChanged += OnNoInternetVisibilityChanged;
		removeAdsPopupControl.visibilityChanged += OnRemoveAdsVisibilityChanged;
		AMEvents.Ad.CrossClicked += OnCrossClicked;
	}

	/// <summary>
	/// Removes exactly the handlers added in OnEnable, so none outlives the start scene.
	/// </summary>
	private void OnDisable()
	{
		IAP.purchaseFail -= OnPurchaseEnded;
		IAP.purchaseComplete -= OnPurchaseEnded;
		noInternetPopupControl.visibilityChanged -= OnNoInternetVisibilityChanged;
		removeAdsPopupControl.visibilityChanged -= OnRemoveAdsVisibilityChanged;
		AMEvents.Ad.CrossClicked -= OnCrossClicked;
	}

	private void OnPurchaseEnded(string idPurchase)
	{
		CustomSceneManager.LoadNextSceneAsync();
	}

	private void OnNoInternetVisibilityChanged(bool isVisible)
	{
		if(isVisible == false)
		{
			CustomSceneManager.LoadNextSceneAsync();
		}
	}

	private void OnRemoveAdsVisibilityChanged(bool isVisible)
	{
		// The loader is shown exactly while the remove-ads popup is hidden.
		loader.SetActive(!isVisible);
	}

	private void OnCrossClicked()
	{
		removeAdsPopupControl.Hide();
	}

	private void LoadNextScene()
	{
		CustomSceneManager.LoadNextSceneAsync();
	}
}
