/*
 * Shows and hides the leaderboard panel by scaling it, and switches between the loading indicator,
 * the leaderboard and the retry button. Each show starts in the loading state, with the
 * leaderboard transparent until ShowLeaderboard is called. The retry button raises
 * tryAgainButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatingPanelView : PopupView 
{
	public RectTransform panelRT;

	public GameObject loader, separator;
	public CanvasGroup leaderboardCG;

	public Button tryAgainButton;

	public delegate void TryAgainButtonClick();
	/// <summary>
	/// Starting with an empty delegate lets the event be raised when nothing has subscribed.
	/// </summary>
	public event TryAgainButtonClick tryAgainButtonClick = delegate {};

	protected override void Start()
	{
		base.Start();
		tryAgainButton.onClick.AddListener(delegate {
			tryAgainButtonClick();
		});
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		tryAgainButton.onClick.RemoveListener(delegate {
			tryAgainButtonClick();
		});
	}

	protected override void VisibilityAnimation (bool _isVisible, float	_animationTime)
	{
		if(_isVisible)
		{
			loader.SetActive(true);
			leaderboardCG.alpha = 0f;

			panelRT.localScale = Vector3.one;
		}
		else
		{
			panelRT.localScale = Vector3.zero;
		}
	}

	public void ShowLeaderboard(bool showSeparator)
	{
		loader.SetActive(false);
		separator.SetActive(showSeparator);
		leaderboardCG.alpha = 1f;
	}

	public void ShowError()
	{
		loader.SetActive(false);
		tryAgainButton.gameObject.SetActive(true);
	}

	public void HideError()
	{
		loader.SetActive(true);
		tryAgainButton.gameObject.SetActive(false);
	}
}
