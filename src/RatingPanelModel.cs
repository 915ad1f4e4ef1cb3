/*
 * Leaderboard sizes: the top places and the places around the user; ratingLength adds them up plus
 * the user's own place.
 */
using UnityEngine;

public class RatingPanelModel : PopupModel 
{
	public int firstPlaces = 5;

	public int placesBeforeUser = 2;

	public int placesAfterUser = 2;

	public int ratingLength
	{
		get	
		{
			return firstPlaces + placesBeforeUser + 1 + placesAfterUser;
		}
	}
}
