/*
 * Exposes the settings popup through a static instance and calls InterstitialManager.ShowBeggar
 * each time the panel is hidden.
 */
using UnityEngine;

public class SettingsPanelControl : PopupControl 
{
	public static SettingsPanelControl instance;

	private void Awake()
	{
		instance = this;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		visibilityChanged += OnVisibilityChanged;
	}
		
	protected override void OnDisable()
	{
		base.OnDisable();
		visibilityChanged -= OnVisibilityChanged;
	}

	private void OnVisibilityChanged(bool isVisible)
	{
		if(isVisible == false)
		{
			InterstitialManager.ShowBeggar();
		}
	}
}
