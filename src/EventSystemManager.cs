using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemManager : MonoBehaviour 
{
	public EventSystem eventSystem;

	private void OnEnable()
	{
		// UI input is off while any finger is on the camera, so pinches and drags do not press
		// buttons.
		CameraZoomClass.currentTouchNumber += delegate(int touchNumber) {
			eventSystem.enabled = (touchNumber == 0);
		};
	}

	private void OnDisable()
	{
		CameraZoomClass.currentTouchNumber -= delegate(int touchNumber) {
			eventSystem.enabled = (touchNumber == 0);
		};
	}
}
