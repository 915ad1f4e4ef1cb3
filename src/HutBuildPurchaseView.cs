/*
 * Shows a build purchase's localized hut name, its description and its influence bonus.
 */
using UnityEngine.UI;
using UnityEngine;

public class HutBuildPurchaseView : HutPurchaseView {

    public RectTransform purchaseRT;

    public Text nameText;
    public Text descriptionText;
    public Image resourceImage;
    public Text influenceBonusText;

    private float purchaseBaseHeight = 365;

    public void SetPurchase(HutBuildPurchaseModel _model)
    {
        string stringKey = ObjectKeys.GetHutString(_model.hutName);
        nameText.text = Words.GetWords(stringKey);
        // With no resource, the text comes from the key stringKey + "Build". Otherwise it reads
        // "produces", then the resource's localized name and a full stop.
        if (_model.resourceName == ResourceName.nothing) {
            descriptionText.text = Words.GetWords(stringKey + "Build");
        }
        else
        {
            descriptionText.text = Words.GetWords("produces") + " " + Words.GetWords(ObjectKeys.GetResString(_model.resourceName)) + ".";
        }
        // The float bonus goes into the label through string concatenation, so 2.5 shows as "+
        // 2.5".
        influenceBonusText.text = "+ " + _model.influenceBonus;
    }
}
