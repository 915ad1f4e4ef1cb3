using UnityEngine;

/// <summary>
/// Opens the shared settings popup through its static instance on click.
/// </summary>
public class OpenSettingsButton : CustomButton 
{
	protected override void OnEnable()
	{
		base.OnEnable();
		onClick.AddListener(delegate {
			SettingsPanelControl.instance.Show();
		});
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		onClick.RemoveListener(delegate {
			SettingsPanelControl.instance.Show();
		});
	}
}
