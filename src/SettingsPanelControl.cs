using UnityEngine;

public class SettingsPanelControl : PopupControl 
{
	public static SettingsPanelControl instance;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Closing this popup is a point where an interstitial may be shown.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		visibilityChanged += delegate(bool isVisible) {
			if(isVisible == false)
			{
				InterstitialManager.ShowBeggar();
			}
		};
	}
		
	protected override void OnDisable()
	{
		base.OnDisable();
		visibilityChanged -= delegate(bool isVisible) {
			if(isVisible == false)
			{
				InterstitialManager.ShowBeggar();
			}
		};
	}
}
