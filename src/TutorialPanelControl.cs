/*
 * Runs the tutorial popup and forwards the arrow, speech and fade calls to its view. If the
 * tutorial is already completed, Awake destroys the panel and leaves instance and view unset.
 * StartTutorial enables the first step and subscribes to the build and upgrade popups;
 * FinishTutorial unsubscribes from both before destroying the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanelControl : PopupControl 
{
	public static TutorialPanelControl instance;

	private TutorialPanelView view;

	public TutorialStep firstStep;

	private void Awake()
	{
		if(GameSceneManager.isTutorialCompleted)
			DestroyTutorial();
		else
		{
			instance = this;
			view = gameObject.GetComponent<TutorialPanelView>();
		}
	}


	public void StartTutorial()
	{
		CustomAnalyt.TutorialStarted ();

		firstStep.enabled = true;
		Show();

		// Any visibility change of the build popup, opening or closing, hides the speech bubble.
		BuildPopupControl.instance.visibilityChanged += OnBuildPopupVisibilityChanged;

		UpgradePopupControl.instance.visibilityChanged += view.MoveSpeech;
	}

	public void FinishTutorial()
	{
		CustomAnalyt.TutorialFinished ();

		BuildPopupControl.instance.visibilityChanged -= OnBuildPopupVisibilityChanged;

		UpgradePopupControl.instance.visibilityChanged -= view.MoveSpeech;

		Destroy(gameObject);
	}

	private void OnBuildPopupVisibilityChanged(bool isVisible)
	{
		view.HideSpeechText();
	}

	private void DestroyTutorial()
	{
		Destroy(gameObject);
	}


	public void SetArrowTo(RectTransform _parent)
	{
		view.SetArrowTo(_parent);
	}

	public void ShowSpeechText(int stepNumber)
	{
		view.ShowSpeechText(stepNumber);
	}

	public void ShowFade()
	{
		view.ShowFade();
	}
	
	public void HideSpeechText()
	{
		view.HideSpeechText();
	}
}
