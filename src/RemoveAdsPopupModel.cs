/*
 * Countdown settings: the number of steps and the seconds each step lasts.
 */
using UnityEngine;

public class RemoveAdsPopupModel : PopupModel
{
  public int time = 10;
  public float secondLength = 1.2f;
}
