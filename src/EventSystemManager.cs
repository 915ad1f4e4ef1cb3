/*
 * Disables the EventSystem whenever CameraZoomClass reports a nonzero touch count, so UI input
 * resumes only at zero touches.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemManager : MonoBehaviour 
{
	public EventSystem eventSystem;

	private void OnEnable()
	{
		CameraZoomClass.currentTouchNumber += OnTouchNumberChanged;
	}

	private void OnDisable()
	{
		CameraZoomClass.currentTouchNumber -= OnTouchNumberChanged;
	}

	private void OnTouchNumberChanged(int touchNumber)
	{
		eventSystem.enabled = (touchNumber == 0);
	}
}
