/*
 * Fills one leaderboard row with place, name and influence, tinted orange for the user's own row
 * and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDataView : MonoBehaviour 
{
	public Text placeNumberText, playerNameText, influenceValueText;

	private Color usersColor = new Color(255f/255f, 150f/255f, 0f/255f, 1f);

	public void SetView(int placeNumber, PlayerDataModel model, bool isItUsers)
	{
		Color textColor = isItUsers ? usersColor : Color.white;

		placeNumberText.color = textColor;
		// placeNumber is zero-based, so the row shows it plus one.
		placeNumberText.text = string.Empty + (placeNumber+1);

		playerNameText.color = textColor;
		playerNameText.text = model.playerName;

		influenceValueText.color = textColor;
		// Passing true shows influence under 1000 as a whole number.
		influenceValueText.text = NumbersConverter.ConvertNumberToString(model.totalInfluence, true);
	}

	public void SetName(string newName)
	{
		playerNameText.text = newName;
	}
}
