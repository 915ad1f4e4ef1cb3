/*
 * Writes a counter's number and colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceCounterView : MonoBehaviour {
    public Image resourceIcon;

    public Text numberText;

    public bool showIfZero;

    Color defaultColor = Color.white;
    Color alertColor = new Color(255f / 255f, 54f / 255, 0, 1);

    public void ChangeNumberText(float newValue, bool isEnough)
    {
        numberText.text = NumbersConverter.ConvertNumberToString(newValue, true);
        numberText.color = isEnough ? defaultColor : alertColor;
        // Hides the whole counter when the value is 0, unless showIfZero is set. A nonzero value
        // shows it again.
        gameObject.SetActive(newValue != 0 || showIfZero);
    }
}
