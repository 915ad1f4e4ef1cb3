/*
 * Renders an upgrade purchase: the level, either a description or the current and next parameter
 * values with resource icons, the influence bonus and a scaled hut preview. SetAvailability dims
 * the panel and locks the buy button.
 */
using UnityEngine.UI;
using UnityEngine;

public class HutUpgradePurchaseView : HutPurchaseView {

    public CanvasGroup canvasGroup;

    public Text newLevelText;

    public Text descriptionText;

    public Text currParameterText;
    public Text nextParameterText;

    public Text influenceBonusText;

    public Image[] resourceIcon;

    public RectTransform previewParent;

    public GameObject nextStageArrow;

    RectTransform preview;

    public void SetAvailability(bool isAvail)
    {
        // Unavailable panels drop to 0.3 alpha, and the button stops taking clicks.
        canvasGroup.alpha = !isAvail ? 0.3f : 1f;
        buyButton.interactable = isAvail;
    }

    public void SetPurchase(HutUpgradePurchaseModel _model)
    {
        // Removes the previous preview, so repeated calls do not stack copies under previewParent.
        if (preview != null)
        {
            Destroy(preview.gameObject);
        }
        newLevelText.text = string.Empty + _model.currLevel;

        // Upgrades of type none show only the localized key hut string + "Upgrade". All other
        // types hide the description and show the parameter lines.
        if (_model.upgradeType == UpgradeType.none)
        {
            currParameterText.gameObject.SetActive(false);
            nextParameterText.gameObject.SetActive(false);
            descriptionText.gameObject.SetActive(true);
            descriptionText.text = Words.GetWords(ObjectKeys.GetHutString(_model.hutName) + "Upgrade");
        }
        else
        {
            descriptionText.gameObject.SetActive(false);
            currParameterText.gameObject.SetActive(true);
            nextParameterText.gameObject.SetActive(true);
            foreach (Image image in resourceIcon)
            {
                // Every icon gets the resource's sprite through ResourcesControl, which needs a
                // counter in its view for that resource.
                image.sprite = ResourcesControl.instance.GetResourceSprite(_model.resourceName);
            }
            
            // Capacity and rate use different labels and pass a different flag to
            // NumbersConverter. Any upgrade type that is not capacity takes the rate branch.
            if(_model.upgradeType ==  UpgradeType.capacity)
            {
                currParameterText.text = Words.GetWords("capacity") + ": " + NumbersConverter.ConvertNumberToString(_model.currentParameterValue, true);
                nextParameterText.text = Words.GetWords("nextLevel") + ": <color=#a0fe5cff> +" + NumbersConverter.ConvertNumberToString(_model.incrementParameterValue, true) + "</color>";
            }
            else
            {
                currParameterText.text = Words.GetWords("rate") + ": " + NumbersConverter.ConvertNumberToString(_model.currentParameterValue, false);
                nextParameterText.text = Words.GetWords("nextLevel") + ": <color=#a0fe5cff> +" + NumbersConverter.ConvertNumberToString(_model.incrementParameterValue, false) + "</color>";
            }
        }

        // Every purchase shows its own influence bonus.
        influenceBonusText.text = "+ " + _model.influenceBonus;

        preview = Instantiate(_model.hutPreview, previewParent).GetComponent<RectTransform>();
        
        preview.anchoredPosition = Vector2.zero;
        // The scale fits the preview inside its parent while keeping its aspect ratio. For
        // example, a 200×100 parent and a 400×100 preview give min(0.5, 1) = 0.5, so the preview
        // becomes 200×50.
        float fitScale = Mathf.Min(previewParent.rect.width / preview.rect.width, previewParent.rect.height / preview.rect.height);
       
        preview.localScale = fitScale * Vector3.one;

        nextStageArrow.SetActive(_model.isSkinNew);
    }
}
