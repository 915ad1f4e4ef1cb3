/*
 * Drives the name editor's widgets. A click on the user's row or on the edit button raises the
 * edit event, and the accept button raises accept with the input field's text. Visibility swaps
 * the edit button for the input field and accept button by setting their scale, with no tween.
 */
using UnityEngine;
using UnityEngine.UI;

    /// <summary>
    /// Raised when the edit button or the user's row is clicked.
    /// </summary>
    public delegate void EditButtonClick();

    /// <summary>
    /// Raised when the accept button is clicked, with the typed name.
    /// </summary>
    public delegate void AcceptButtonClick(string newName);

public class NameEditorView : PopupView 
{
    public EditButtonClick editButtonClick = delegate{ };
    public AcceptButtonClick acceptButtonClick = delegate{ };

    public RectTransform frameRT;
    public InputField nameInputField;
    public Button editButton;
    public Button acceptButton;
    public Button fadeOnUser;
    public Text shadowText;

    #region Unity functions 
    protected override void Start()
    {
        base.Start();
        fadeOnUser.onClick.AddListener(() => {editButtonClick();});
        editButton.onClick.AddListener(() => {editButtonClick();});
        // The text is read at click time, so whatever the user typed is passed on.
        acceptButton.onClick.AddListener(() => {acceptButtonClick(nameInputField.text);});
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        fadeOnUser.onClick.RemoveAllListeners();
        editButton.onClick.RemoveAllListeners();
        acceptButton.onClick.RemoveAllListeners();
    }
    #endregion 

    #region Child functions
    protected override void VisibilityAnimation(bool _isVisible, float _animationTime)
    {
        if(_isVisible)
        {
            editButton.transform.localScale = Vector3.zero;
            acceptButton.transform.localScale = Vector3.one;
            nameInputField.transform.localScale = Vector3.one;
        }
        else
        {
            nameInputField.transform.localScale = Vector3.zero;
            editButton.transform.localScale = Vector3.one;
            acceptButton.transform.localScale = Vector3.zero;
        }
    }
    #endregion

    #region View functions
    public void SetShadowText(string newText)
    {
        shadowText.text = newText;
    }

    public void SetParent(Transform newParent)
    {
        // Moving the frame under the new parent and zeroing its anchored position places its pivot
        // at its anchors in that row, so the editor follows the user's row.
        frameRT.SetParent(newParent);

        frameRT.anchoredPosition = Vector2.zero;
    }
    #endregion
}
