/*
 * Binds one rating row to a player model and fills its view; the user's row also takes the name
 * editor as its child.
 */
using UnityEngine;

public class PlayerDataControl : MonoBehaviour 
{
    PlayerDataModel model;
    PlayerDataView view;

    #region Unity functions
    void Awake()
    {
        view = gameObject.GetComponent<PlayerDataView>();         // Get ref to script
    }
    #endregion

    #region Data functions
    public void SetPlayerData(int placeNumber, PlayerDataModel _model, bool isItUsers)
    {
        model = _model;

        view.SetView(placeNumber, _model, isItUsers);

        if(isItUsers)
            NameEditorControl.instance.SetParent(this);
    }

    public void ChangeName(string newName)
    {
        // Keeps the model in step with the shown name.
        model.playerName = newName;
        view.SetName(newName);
    }
    #endregion
}
