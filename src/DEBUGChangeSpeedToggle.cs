/*
 * Debug toggle that sets Time.timeScale to its configured value and plays a tap on every change,
 * whether the toggle turns on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DEBUGChangeSpeedToggle : MonoBehaviour
{
    public float newTimeScale;

    void OnEnable()
    {
        GetComponent<Toggle>().onValueChanged.AddListener((value) => {
            Time.timeScale = newTimeScale;
            NTSound.GetSound("tap").PlayOneShot();
        });
    }

    void OnDisable()
    {
        GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
    }
}
