/*
 * Shows or hides the settings panel at once by scaling it to one or zero; the animation time is
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanelView : PopupView
{
	public RectTransform panelRT;

	protected override void VisibilityAnimation (bool _isVisible, float	_animationTime)
	{
		if(_isVisible)
		{
			panelRT.localScale = Vector3.one;
		}
		else
		{
			panelRT.localScale = Vector3.zero;
		}
	}
}
