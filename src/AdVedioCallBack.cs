/*
 * Runs on a singleton that survives scene loads and fires a one-shot callback when a video result
 * string parses to 1. It also shows full-screen ads through Adunion4Unity after a short coroutine
 * delay. A pause timer shows ad "11" once the player has not touched the screen for five seconds.
 * Every frame it asks Adunion4Unity whether a new touch landed on the video icon, and if so starts
 * video "14".
 */
using System;
using System.Collections;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour
{

    /// <summary>
    /// Delays in seconds before the coroutines request a full-screen ad.
    /// </summary>
    float normalDelay = 0.2f;
    float overDelay = 0.2f;

    bool isPause = false;
    float timeAtPauseStart = 0;

    Action callback = null;

    static AdVedioCallBack mInstance;

    public static AdVedioCallBack Instance
    {
        get
        {
            return mInstance;
        }
    }
    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);

    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            // A result that is not an integer makes int.Parse throw FormatException, and the
            // callback is not called.
            int flag = int.Parse(result);
            if (flag == 1)
            {
                Debug.Log("+++AdVedioCallBack");
                if (callback != null)
                {
                    callback.Invoke();
                    callback = null;
                }
            }
        }
    }

    public void SetCallback(Action action)
    {
        this.callback = action;
    }

    IEnumerator delayNomal(string index)
    {
        Debug.Log("+++ Ready To Show Nomal Delay");
        yield return new WaitForSeconds(normalDelay);
        Adunion4Unity.Instance.AndroidFullAd(index);
    }

    IEnumerator delayOver()
    {
        Debug.Log("+++ Ready To Show Over Delay");
        yield return new WaitForSeconds(overDelay);
        Adunion4Unity.Instance.AndroidFullAd("12");
    }

    public void showDelayFull(string index)
    {
        StartCoroutine("delayNomal", index);
    }

    public void showDelayOver()
    {
        StartCoroutine("delayOver");
    }

    public void stratPauseTimer()
    {
        Debug.Log("+++ PauseAd Timer Started!");
        // realtimeSinceStartup ignores Time.timeScale, so the timer keeps counting while the game
        // is paused with a time scale of zero.
        timeAtPauseStart = Time.realtimeSinceStartup;
        isPause = true;
    }

    public void stopPauseTimer()
    {
        Debug.Log("+++ PauseAd Timer Stoped!");
        isPause = false;
    }
    

    void Update()
    {
        if (isPause)
        {
            // Example: the timer starts at 100.0 with no touches, so at the first frame after
            // 105.0 ad "11" is requested once, because isPause is cleared before the request.
            if (Time.realtimeSinceStartup - timeAtPauseStart > 5)
            {
                
                isPause = false;

                Adunion4Unity.Instance.AndroidFullAd("11");

            }
            // isPause is checked again so a touch in the same frame as the ad request does not
            // restart a timer that has just fired.
            if (isPause && Input.touchCount > 0)
            {
                Debug.Log("+++ PauseAd Timer Restarted!");
                timeAtPauseStart = Time.realtimeSinceStartup;
            }
        }
        // This check runs every frame, whether or not the pause timer is active. Setting the empty
        // handler replaces any callback set earlier, so a later result of 1 only clears it.
        if(Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            Adunion4Unity.Instance.ShowVideoAd("14");
            this.SetCallback(extraVideoCallback);
        }
            
    }

    //vedio call back
    public void extraVideoCallback() { }
}
