/*
 * Empty subclass of UI Text, usable wherever Text is.
 */
using UnityEngine;
using UnityEngine.UI;


public class CustomText : Text {
  
}
