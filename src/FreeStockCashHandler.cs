using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a countdown that starts at 3600 seconds and is shown as m:ss. A coroutine restarts itself
/// each second to lower the count. On mobile, the seconds spent paused are subtracted once focus
/// returns, so the countdown also covers time away from the app.
/// </summary>
public class FreeStockCashHandler : MonoBehaviour
{

    public Text counterText;
    public int counterValue = 3600;
    public int focusCounter;
    public int pauseCounter;
    DateTime lastMinimize;
    double minimizedSeconds;

    void OnApplicationPause(bool isGamePause)
    {
        if (isGamePause == true)
        {
            pauseCounter++;
            GoToMinimize();
        }
    }

    void OnApplicationFocus(bool isGameFocus)
    {
        if (Application.isMobilePlatform)
        {
            if (isGameFocus == true)
            {
                focusCounter++;
                GoToMaximize();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine("StartCounter");

        // Lets the coroutine keep ticking while the app is not focused, where the platform allows
        // it.
        Application.runInBackground = true;
    }

    // Update is called once per frame
    void Update()
    {
        // For example, 3599 gives 59 minutes and 59 seconds, shown as "59:59".
        int Seconds = counterValue % 60;
        int Minutes = counterValue / 60;

        counterText.text = string.Format("{0:0}:{1:00}", Minutes, Seconds);
    }

    IEnumerator StartCounter()
    {
        // Each run waits one second, decrements the count, and then starts a fresh copy of itself.
        yield return new WaitForSeconds(1);
        counterValue--;
        StartCoroutine("StartCounter");
    }

    public void GoToMinimize()
    {
        lastMinimize = System.DateTime.Now;
    }

    public void GoToMaximize()
    {
        // Only a pause since the last time counts: focus can come back without one.
        if (focusCounter >= 2 && lastMinimize != default(DateTime))
        {
            minimizedSeconds = (System.DateTime.Now - lastMinimize).TotalSeconds;

            print(minimizedSeconds);
            // The fraction is truncated: a pause of 125.7 seconds removes 125 from the counter.
            // Resetting lastMinimize afterwards keeps the same pause from being subtracted twice.
            counterValue -= (int)minimizedSeconds;
            lastMinimize = default(DateTime);
        }
    }
}
