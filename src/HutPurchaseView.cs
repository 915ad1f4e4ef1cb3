/*
 * Forwards clicks on buyButton to the buyButtonClick event. SendErrorMessage floats the error text
 * upward while it fades in and then out.
 */
using UnityEngine;
using UnityEngine.UI;

    public delegate void BuyButtonClick();

public class HutPurchaseView : MonoBehaviour {

    public Button buyButton;

    public Text errorMessage;
  
    /// <summary>
    /// Starts with an empty handler, so raising the event with no subscribers does not throw.
    /// </summary>
    public event BuyButtonClick buyButtonClick = () => { };
    
    protected virtual void Start()
    {
        buyButton.onClick.AddListener(() => buyButtonClick());
    }
    protected virtual void OnDestroy()
    {
        buyButton.onClick.RemoveAllListeners();
    }
    
    public void SendErrorMessage()
    {
        // Resets the label to the centre first, so repeated errors start from the same spot. The
        // alpha tween goes from 0 to 1 in 1s, then from 1 to 0 in 1s, while the label rises 100
        // units in 2s.
        errorMessage.transform.localPosition = Vector3.zero;
        LeanTween.value(gameObject, ChangeAlpha, 0, 1, 1).setOnComplete(() => LeanTween.value(gameObject, ChangeAlpha, 1, 0, 1));
        LeanTween.moveLocal(errorMessage.gameObject, new Vector3(0, 100,0), 2).setEaseOutCubic();
    }

    void ChangeAlpha(float alphaValue)
    {
        errorMessage.color = new Color(errorMessage.color.r, errorMessage.color.g, errorMessage.color.b, alphaValue);
    }
}
