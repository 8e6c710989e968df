/*
 * Receives payment results as comma-separated strings on a persistent singleton object and passes
 * the third field to a callback that fires once. Adunion4Unity.Init creates this component on a
 * GameObject named "PayCallback" and gives that name to the Java pay class, so callers set a
 * callback here before starting a payment.
 */
using System;
using UnityEngine;

public class AdPayCallback : MonoBehaviour {

    Action<string> callback = null;

    static AdPayCallback mInstance;

    public static AdPayCallback Instance
    {
        get{
            return mInstance;
        }
    }


    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// For "1,7,abc" the split gives ["1","7","abc"], so "abc" goes to the callback, which is then
    /// cleared; results whose first field is not "1" leave the callback waiting.
    /// </summary>
    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            string[] splitStr = result.Split(',');
            if (splitStr[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + splitStr[1]);
                Debug.Log("+++AdPayCallback payStr : " + splitStr[2]);
                if (callback!=null)
                {
                    callback.Invoke(splitStr[2]);
                    callback = null;
                }
            }
        }
    }

    public void SetCallback(Action<string> action)
    {
        this.callback = action;
    }

  
}
