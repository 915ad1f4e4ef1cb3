using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hut on the map: its button, the build place shown while unbuilt, one skin per stage and one
/// preview per stage for the upgrade popup.
/// </summary>
public class DecorativeHutView : MonoBehaviour
{
    public Button hutButton;
    public GameObject buildPlace;
    public GameObject[] skins;
    public GameObject[] previews;

    /// <summary>
    /// A negative stage shows the build place and no skin.
    /// </summary>
    public void ShowStage(int stage)
    {
        buildPlace.SetActive(stage < 0);
        for (int i = 0; i < skins.Length; i++)
            skins[i].SetActive(i == stage);
    }
}
