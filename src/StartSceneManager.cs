using UnityEngine;

public class StartSceneManager : MonoBehaviour 
{
	public RemoveAdsPopupControl removeAdsPopupControl;
	public NoInternetPopupControl noInternetPopupControl;

	public GameObject loader;

	private void Start()
	{
		// The ad-removal offer appears only to users still shown banners, and never on first
		// launch.
		if (InterstitialManager.hasBanner && (ApplicationManager.isFirstLaunch == false)) 
		{
			CustomAnalyt.ShowStart ();
			removeAdsPopupControl.Show ();
		} 
		else 
		{
			loader.SetActive(true);
			// Without the offer the next scene loads after a fixed three-second wait behind the
			// loader.
			Invoke("LoadNextScene", 3f);
		}
	}

	/// <summary>
	/// Whether a purchase succeeds or fails, the start scene moves on; so does closing the
	/// no-internet popup.
	/// </summary>
	private void OnEnable()
	{
		IAP.purchaseFail += delegate(string str) {
			CustomSceneManager.LoadNextSceneAsync();
		};

		IAP.purchaseComplete += delegate(string str) {
			CustomSceneManager.LoadNextSceneAsync();
		};
			
		noInternetPopupControl.visibilityChanged += delegate(bool isVisible) {
			if(isVisible == false)
			{
				CustomSceneManager.LoadNextSceneAsync();
			}
		};

		// The loader shows only while the offer popup is hidden.
		removeAdsPopupControl.visibilityChanged += delegate(bool isVisible) {
			loader.SetActive(!isVisible);
		};

		// Pressing the ad's close cross dismisses the offer popup.
		AMEvents.Ad.CrossClicked += delegate {
			removeAdsPopupControl.Hide();
		};
	}

	private void OnDisable()
	{
		IAP.purchaseFail -= delegate(string str) {
			CustomSceneManager.LoadNextSceneAsync();
		};

		IAP.purchaseComplete -= delegate(string str) {
			CustomSceneManager.LoadNextSceneAsync();
		};

		noInternetPopupControl.visibilityChanged -= delegate(bool isVisible) {
			if(isVisible == false)
			{
				CustomSceneManager.LoadNextSceneAsync();
			}
		};

		removeAdsPopupControl.visibilityChanged -= delegate(bool isVisible) {
			loader.SetActive(!isVisible);
		};

		AMEvents.Ad.CrossClicked -= delegate {
			removeAdsPopupControl.Hide();
		};
	}

	private void LoadNextScene()
	{
		CustomSceneManager.LoadNextSceneAsync();
	}
}
