/*
 * Animates one floating text label. Send moves it under a new parent and grows it from 0 to full
 * size over 2s. It fades in over 1s, then fades out over 2s, and drifts to a random local offset
 * of x 50–150 and y 130–160 over 3s.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfluenceMessage : MonoBehaviour
{
   
    public CanvasGroup canvasGroup;
    public Text messageText;

    
    public void Send(string messageString, Transform newParent)
    {
        // Reset first so the label starts invisible at the new parent's origin before the tweens
        // run; the tweens of its last send stop here.
        LeanTween.cancel(gameObject);
        ToOriginal(messageString, newParent);
        LeanTween.value(gameObject, ChangeScale, 0, 1, 2).setEaseOutQuart();
        LeanTween.value(gameObject, ChangeAlpha, 0, 1, 1).setOnComplete(() => LeanTween.value(gameObject, ChangeAlpha, 1, 0, 2));
        LeanTween.moveLocal(gameObject, new Vector3(Random.Range(50f, 150f),
                                                  Random.Range(130f, 160f),
                                                 0), 3).setEaseOutCubic();
    }

    

    private void ChangeScale(float scaleValue)
    {
        // Scales only x and y, and keeps the existing z.
        gameObject.transform.localScale = new Vector3(scaleValue, scaleValue, gameObject.transform.localScale.z);
    }

    private void ChangeAlpha(float alphaValue)
    {
        canvasGroup.alpha = alphaValue;
    }

    /// <summary>
    /// Sets the alpha to 0 first, so the label does not flash at full opacity before the fade-in
    /// tween starts.
    /// </summary>
    private void ToOriginal(string messageString, Transform newParent)
    {
        canvasGroup.alpha = 0;
        transform.SetParent(newParent);
        transform.localPosition = Vector3.zero;
        messageText.text = messageString;
    }

}
