/*
 * Popup model for the settings panel; it adds nothing to PopupModel.
 */
using UnityEngine;

public class SettingsPanelModel : PopupModel 
{
	
}
