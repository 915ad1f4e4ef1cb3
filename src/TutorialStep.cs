/*
 * One step in a chain of tutorial steps. Enabling a step hides and locks its listed objects and
 * buttons, hooks each button in needToClick, and points the arrow at the first of them. Each click
 * unhooks that button. When none remain, after delayBeforeNext the step reveals and unlocks its
 * results, fires endOfStep, and enables nextStep; on the last step it raises tutorialCompleted
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialStep : MonoBehaviour 
{
	public int stepNumber;

	public List<Button> lockedButtons;
	public List<Transform> hiddenObjects;

	public List<Button> unlockButtons;
	public List<Transform> showObjects;

	public List<Button> needToClick;
	public UnityEvent endOfStep = new UnityEvent();

	public TutorialStep nextStep;
	public float delayBeforeNext;

	private bool isFinished;
	// The listener added to each button to click, so the same one can be removed.
	private Dictionary<Button, UnityAction> clickListeners = new Dictionary<Button, UnityAction>();

	public delegate void TutorialCompleted();
	public static event TutorialCompleted tutorialCompleted = delegate {
	};

	private void OnEnable()
	{
		StepInit();
	}

	private void RemoveButFromList(Button btn)
	{
		// isFinished makes the step finish only once, even if a click comes in after the list is empty.
		if(!isFinished)
		{
			btn.onClick.RemoveListener(clickListeners[btn]);

			needToClick.Remove(btn);

			if(needToClick.Count == 0)
			{
				TutorialPanelControl.instance.HideSpeechText();

				isFinished = true;
				// Invoke calls StepResult by name, so renaming that method silently stops the step
				// from completing.
				Invoke("StepResult", delayBeforeNext);
			}
			else
			{
				// The arrow moves on to the next button still waiting, in list order.
				TutorialPanelControl.instance.SetArrowTo(needToClick[0].GetComponent<RectTransform>());
			}
		}
	}

	private void StepResult()
	{
		foreach(Transform t in showObjects)
		{
			t.localScale = Vector3.one;
		}

		foreach(Button b in unlockButtons)
		{
			b.interactable = true;
		}

		endOfStep.Invoke();

			
		if(nextStep != null)
		{
			nextStep.enabled = true;
		}
		else
		{
			tutorialCompleted();
			// Replacing the event with an empty delegate drops every subscriber, so a later
			// completion notifies no one.
			tutorialCompleted = delegate {
			};
		}

		enabled = false;
	}

	public void StepInit()
	{
		foreach(Transform t in hiddenObjects)
		{
			t.localScale = Vector3.zero;
		}

		foreach(Button b in lockedButtons)
		{
			b.interactable = false;
		}

		foreach(Button b in needToClick)
		{
			Button btn = b;
			clickListeners[btn] = ()=>RemoveButFromList(btn);
			btn.onClick.AddListener(clickListeners[btn]);
		}
	
		TutorialPanelControl.instance.ShowSpeechText (stepNumber);
		TutorialPanelControl.instance.SetArrowTo(needToClick[0].GetComponent<RectTransform>());
		CustomCameraZoom.SetCamPosForTutor (stepNumber);
	}
}
