/*
 * Opens the settings panel through its static instance on click, listening only while the button
 * is enabled.
 */
using UnityEngine;

public class OpenSettingsButton : CustomButton 
{
	protected override void OnEnable()
	{
		base.OnEnable();
		onClick.AddListener(ShowSettings);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		onClick.RemoveListener(ShowSettings);
	}

	private void ShowSettings()
	{
		SettingsPanelControl.instance.Show();
	}
}
