/*
 * Animates the tutorial's womanRT figure, speech bubble, arrow and fade with LeanTween. Showing
 * the panel slides the figure to womanPosition.x while fading it in. Hiding it slides the figure
 * one width further left, fades it out, shrinks the bubble and hides the fade. Speech text comes
 * from Words under the key "tutorial" plus the step number.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanelView : PopupView 
{
	public Button fade;

	public RectTransform womanRT, speechBackRT;
	public RectTransform arrow;

	public Text speechText;

	private Vector3 womanPosition = new Vector3(-30f, -200f); 

	private Vector3 topPosition = new Vector3(0f, 800f); 
	private Vector3 bottomPosition = new Vector3(450f, 400f);

	public void ShowSpeechText(int numberOfSpeech)
	{
		speechText.text = "    " + Words.GetWords("tutorial" + numberOfSpeech);
		LeanTween.scale(speechBackRT, Vector3.one, .5f);
	}

	public void HideSpeechText()
	{
		if(speechBackRT!=null)
		LeanTween.scale(speechBackRT, Vector3.zero, .3f);
	}

	public void SetArrowTo(RectTransform _parent)
	{
		// The arrow becomes a child of the target and is placed at half the target's size, so a
		// 200×80 target puts it at (100, 40).
		arrow.transform.SetParent(_parent.transform);
		arrow.anchoredPosition = new Vector2(_parent.rect.width/2, _parent.rect.height/2);
		arrow.transform.localScale = Vector3.one;
	}

	public void MoveSpeech(bool toTop)
	{
		if(speechBackRT != null)
		{
			if(toTop)
			{
				LeanTween.value(speechBackRT.gameObject, delegate(Vector2 anchoredPos) {
					speechBackRT.anchoredPosition = anchoredPos;
				}, speechBackRT.anchoredPosition, topPosition, .5f);
			}
			else
			{
				// Moving down jumps at once, while moving up tweens over half a second.
				speechBackRT.anchoredPosition = bottomPosition;
			}
		}
	}
		
	public void ShowFade()
	{
		fade.transform.localScale = Vector3.one;
	}

	protected override void VisibilityAnimation(bool _isVisible, float _animationTime)
	{
		if(_isVisible)
		{
			LeanTween.alpha(womanRT, 1f, _animationTime);

			LeanTween.value(womanRT.gameObject, delegate(float xPos) {
				womanRT.anchoredPosition = new Vector2(xPos, womanRT.anchoredPosition.y);
			}, womanRT.anchoredPosition.x, womanPosition.x, 1f);
		}
		else
		{
			fade.transform.localScale = Vector3.zero;

			LeanTween.alpha(womanRT, 0f, _animationTime);
			LeanTween.value(womanRT.gameObject, delegate(float xPos) {
				womanRT.anchoredPosition = new Vector2(xPos, womanRT.anchoredPosition.y);
			}, womanRT.anchoredPosition.x, womanPosition.x - womanRT.rect.width, 1f);

			LeanTween.scale(speechBackRT, Vector3.zero, _animationTime);
		}
	}
}
