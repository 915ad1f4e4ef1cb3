/*
 * Polls a configurable server in an endless coroutine started in Awake, setting the static
 * InternetEnabled flag from each attempt and raising intReach with the result. IAP reads the flag
 * before buying or restoring.
 */
using System.Collections;
using UnityEngine;

public class InternetChecker : MonoBehaviour
{
  public delegate void InternetReachability(bool internet);
  public static event InternetReachability intReach;

  public string Server = "https://google.com/";
  [System.NonSerialized]
  public float maxLoadTime = 10;
  [Range(0, 10)]
  public float updateStatusCooldown = 10;

  public static bool InternetEnabled = false;

  void Awake()
  {
    StartCoroutine("CheckConnectionToMasterServer");
  }

  IEnumerator CheckConnectionToMasterServer()
  {
    while (true)
    {
      var timer = 0f;
      var failed = false;

      var www = new WWW(Server);

      // An attempt fails if it is still pending after maxLoadTime seconds of scaled frame time or
      // returns empty text. For example, with maxLoadTime 10, a request unfinished after about 10
      // seconds sets InternetEnabled false.
      while (!www.isDone)
      {
        if (timer > maxLoadTime)
        {
          failed = true;
          break;
        }
        timer += Time.deltaTime;
        yield return null;
      }

      if (failed)
      {
        InternetEnabled = false;
      }
      else if (string.IsNullOrEmpty(www.text))
      {
        InternetEnabled = false;
      }
      else
      {
        InternetEnabled = true;
      }
      www.Dispose();

      if (InternetEnabled)
      {
        InternetAvailable();
      }
      else
      {
        InternetIsNotAvailable();
      }

      // The cooldown uses unscaled time, so polling repeats every updateStatusCooldown seconds
      // even while timeScale pauses the game.
      var timeCooldown = 0f;
      while (timeCooldown < updateStatusCooldown)
      {
        timeCooldown += Time.unscaledDeltaTime;
        yield return null;
      }
    }
  }

  void InternetIsNotAvailable()
  {
    if (intReach != null)
    {
      intReach(false);
    }
  }

  void InternetAvailable()
  {
    if (intReach != null)
    {
      intReach(true);
    }
  }

  IEnumerator WaitForRealSeconds(float delay)
  {
    float start = Time.realtimeSinceStartup;
    while (Time.realtimeSinceStartup < start + delay)
    {
      yield return null;
    }
  }
}
