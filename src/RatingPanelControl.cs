/*
 * Drives the leaderboard popup. Showing it requests player data from the server; on success the
 * row controls are filled, and on failure a retry button appears that loads again.
 * GetPlayersShortDic picks the places to show: either the top ratingLength places, or the first
 * places plus a window around the user. Hiding the panel calls InterstitialManager.ShowBeggar.
 * Awake expects the model, view and PlayerDataManager on the same object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RatingPanelControl : PopupControl 
{
	public static RatingPanelControl instance;

	private RatingPanelModel model;
	private RatingPanelView view;

	private PlayerDataManager playerDataManager;
	public PlayerDataControl[] playersDataControl;

	private void Awake()
	{
		instance = this;

		model = gameObject.GetComponent<RatingPanelModel>();
		view = gameObject.GetComponent<RatingPanelView>();
		playerDataManager = gameObject.GetComponent<PlayerDataManager>();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		view.tryAgainButtonClick += TryAgain;

		visibilityChanged += OnVisibilityChanged;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		view.tryAgainButtonClick -= TryAgain;

		visibilityChanged -= OnVisibilityChanged;
	}

	private void OnVisibilityChanged(bool isVisible)
	{
		if(isVisible == false)
		{
			InterstitialManager.ShowBeggar();
		}
	}

	public void ShowPanel()
	{
		CustomAnalyt.RatingOpened();
		Show();
		LoadData();
	}

	private void LoadData()
	{
		playerDataManager.GetDataFromServer(SetLeaderboard, ShowError);
		playerDataManager.SendDataToServer();
	}

	private void SetLeaderboard()
	{
		CustomAnalyt.RatingSuccess ();

		int usersPlace = playerDataManager.FindUsersPlace();
		bool userAtFirstPlaces;
		Dictionary<int, PlayerDataModel> pdsDic = GetPlayersShortDic(playerDataManager.m_ListProfiles, usersPlace, out userAtFirstPlaces);
		int i = 0;
		foreach(KeyValuePair<int, PlayerDataModel> p in pdsDic)
		{
			playersDataControl[i].gameObject.SetActive(true);
			playersDataControl[i].SetPlayerData(p.Key, p.Value, (p.Key == usersPlace));
			i++;
		}

		// Rows beyond the selected places are hidden, so rows left over from an earlier load don't
		// show.
		for(int j = i; j < playersDataControl.Length; j++)
		{
			playersDataControl[j].gameObject.SetActive(false);
		}

		// The separator marks the gap between the top places and the user's window, so it is
		// needed only when the user is not among the first places.
		view.ShowLeaderboard(!userAtFirstPlaces);
	}

	private void ShowError()
	{
		CustomAnalyt.RatingFail ();

		view.ShowError();
	}

	private void TryAgain()
	{
		view.HideError();
		LoadData();
	}

	public Dictionary<int, PlayerDataModel> GetPlayersShortDic(List<PlayerDataModel> pdl, int usersPlace, out bool userAtFirstPlaces)
	{
		Dictionary<int, PlayerDataModel> shortDic = new Dictionary<int, PlayerDataModel>();

		// With the defaults ratingLength is 10, so a list of 10 or fewer, or a user at index 0 to
		// 9, shows places 0 to 9 in one run.
		if(pdl.Count <= model.ratingLength || usersPlace < model.ratingLength)
		{
			userAtFirstPlaces = true;

			for(int i = 0; i < Mathf.Min(pdl.Count, model.ratingLength); i++)
			{
				shortDic.Add(i, pdl[i]);
			}
		}
		else
		{
			userAtFirstPlaces = false;

			for(int i = 0; i < model.firstPlaces; i++)
			{
				shortDic.Add(i, pdl[i]);
			}

			// With defaults and user at place 20 this adds 18 to 22; the window stops at the last
			// profile.
			for(int i = usersPlace - model.placesBeforeUser; i <= Mathf.Min(usersPlace + model.placesAfterUser, pdl.Count - 1); i++)
			{
				shortDic.Add(i, pdl[i]);
			}

		}

		return shortDic;
	}
}
