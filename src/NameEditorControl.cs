/*
 * Controls the inline name editor in the user's row of the rating panel. Edit shows the input with
 * the current name as shadow text, and accept saves a non-blank name to GameManager and to the
 * row. Every accept hides the editor, and the editor also hides whenever the rating panel hides.
 */
using UnityEngine;

public class NameEditorControl : PopupControl
{
    // For access to script
    public static NameEditorControl instance;
    // For access to script's data
    NameEditorView view;
    public PlayerDataControl currentParent;


    #region Unity functions
    void Awake()
    {
        instance = this;
        view = gameObject.GetComponent<NameEditorView>();         // Get ref to script
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        view.editButtonClick += ShowPanel;                    // subscribe to edit button from view
        view.acceptButtonClick += SaveNewName;
        
        RatingPanelControl.instance.visibilityChanged += OnRatingVisibilityChanged;

    }

    protected override void OnDisable()
    {
        base.OnDisable();

        view.editButtonClick -= ShowPanel;                    // unsubscribe from edit button in view
        view.acceptButtonClick -= SaveNewName;

        RatingPanelControl.instance.visibilityChanged -= OnRatingVisibilityChanged;
    }

    void OnRatingVisibilityChanged(bool isVisible)
    {
        if(!isVisible)
            Hide();
    }
    #endregion

    #region Data functions
    public void ShowPanel()
    {
        view.SetShadowText(GameManager.playerName);
        Show();
    }

    public void SaveNewName(string newName)
    {
        // Blank or all-space names are dropped without notice, and the editor still closes.
        if(CheckForEmptyName(newName))
        {
            GameManager.playerName = newName;
            currentParent.ChangeName(newName);
        }

        Hide();
    }


    /// <summary>
    /// Returns true when the name holds at least one character other than a space: "  a" passes and
    /// "   " fails. Only the space character counts as blank.
    /// </summary>
    bool CheckForEmptyName(string newName)
    {
        if(newName.Length == 0)
            return false;

        for(int i = 0; i < newName.Length; i++)
            if(newName[i] != ' ')
                return true;
        return false;
    }

    public void SetParent(PlayerDataControl newParent)
    {
        currentParent = newParent;
        view.SetParent(newParent.transform);
    }
    #endregion
}
