/*
 * Bridges Unity to two Java classes through AndroidJavaClass: one for ads, banners, toasts,
 * dialogs and the video icon, and one for payments. The first read of Instance builds the object
 * and runs Init. Init gets the current activity, initialises both Java sides and creates the two
 * callback GameObjects, whose names are passed to Java. A PlayerPrefs flag gates the full-screen
 * ad methods. The video-icon state kept here is polled each frame by AdVedioCallBack.Update
 * through CheckInVideoIconArea.
 */
using System;
using UnityEngine;

public class Adunion4Unity
{
    static Adunion4Unity mInstance;

    AndroidJavaClass mAndroidAdClass;
    AndroidJavaClass mAndroidPayClass;

    AndroidJavaObject mActivity;
    AndroidJavaObject mWindow;

    /// <summary>
    /// Java class names that Init loads with AndroidJavaClass.
    /// </summary>
    readonly string AndroidAdClassName = "elapse.cosy.Norm";
    readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    readonly string AndroidPayClassName = "elapse.cosy.Gown";

    /// <summary>
    /// isDebug only turns ShowVideoAd into a log line. debugPayStr keeps the last payStr given to
    /// the two-argument Pay.
    /// </summary>
    internal bool isDebug = false;
    internal string debugPayStr = "";

    /// <summary>
    /// Set by ShowVideoIcon and cleared by HiddenVideoIcon. CheckInVideoIconArea returns false
    /// while it is false.
    /// </summary>
    bool isShowVideoIcon = false;
    public string curIconName="";

    public static Adunion4Unity Instance
    {
        get
        {
            if (mInstance==null)
            {
                // mInstance is assigned before Init runs, so any Instance read made during Init
                // returns this object instead of building another.
                mInstance = new Adunion4Unity();
                mInstance.Init();
            }
            return mInstance;
        }
    }

    void Init()
    {
        if (mAndroidAdClass == null)
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
        if (mAndroidPayClass == null)
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        
        if (mActivity == null)
        {
            // The using block disposes the UnityPlayer class handle once currentActivity has been
            // read.
            using (AndroidJavaClass jc = new AndroidJavaClass(UnityPlayerName))
            {
                mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        // Each Java init call is skipped if its class or the activity could not be obtained.
        if (mAndroidAdClass != null && mActivity != null)
            mAndroidAdClass.CallStatic("init", mActivity);

        if (mAndroidPayClass != null && mActivity != null)
            mAndroidPayClass.CallStatic("onCreate", mActivity);

        if (mWindow == null && mActivity != null)
            mWindow = mActivity.Call<AndroidJavaObject>("getWindow");

        // AddComponent runs Awake at once, which sets AdVedioCallBack.Instance and
        // AdPayCallback.Instance and keeps both objects across scene loads.
        GameObject videoGO = new GameObject();
        videoGO.name = "AdVedioCallBack";
        // The ad class gets the name through SetHandleName, which also passes the activity, while
        // the pay class receives only the name.
        SetHandleName(videoGO.name);
        videoGO.AddComponent<AdVedioCallBack>();
        //callback method
        GameObject payGO = new GameObject();
        payGO.name = "PayCallback";
        if(mAndroidPayClass!=null)
            mAndroidPayClass.CallStatic("setHandleName", payGO.name);
        payGO.AddComponent<AdPayCallback>();
    }

    void SetHandleName(string name)
    {
        mAndroidAdClass.CallStatic("setHandleName", mActivity,name);
    }

    /// <summary>
    /// Set only by the one-argument Pay, to the last requested id, and -1 until then.
    /// </summary>
    public static int payRecord = -1;

    public void ShowBanner(string position)
    {
        Debug.Log("ShowBanner:"+position);
        mAndroidAdClass.CallStatic("showBanner", mActivity, position);
    }

    public void CloseBanner()
    {
        Debug.Log("+++ Close banner For init");
        mAndroidAdClass.CallStatic("closeBannerAd", mActivity);
    }

    public void FbShare()
    {
        Debug.Log("+++ Share To Fb");
        mAndroidAdClass.CallStatic("shareFb", mActivity);
    }

    public void SetAdFree()
    {
        Debug.Log("+++ Ads is free now");
        // The flag persists across launches. Only AndroidFullAd and ShowFullScreenAd read it, so
        // banners and video ads still show.
        PlayerPrefs.SetInt("IS_ADS_FREE", 1);
    }

    public void AndroidFullAd(string type)
    {
        if (PlayerPrefs.GetInt("IS_ADS_FREE",0)==1)
        {
            Debug.Log("+++ FullAd: "+type+" is Free");
            return;
        }
        else
        {
            Debug.Log("+++ ShowFullScreenAd: " + type);
            mAndroidAdClass.CallStatic("showFullAd", mActivity,type);
        }
    }

    public void ShowFullScreenAd(string type)
    {
        if (PlayerPrefs.GetInt("IS_ADS_FREE", 0) == 1)
        {
            Debug.Log("+++ FullAd: " + type + " is Free");
            return;
        }
        else
        {
            Debug.Log("+++ ShowFullScreenAd: " + type);
            mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
        }
    }

    public void ShowVideoAd(string type)
    {
        if (isDebug)
        {
            Debug.Log("+++ [Debug]ShowVideoAd");
            return;
        }
        else
        {
            Debug.Log("+++ ShowVideoAd: " + type);
            mAndroidAdClass.CallStatic("showVideo", mActivity, type);
        }
    }

    public void ExitGame()
    {
        if (mAndroidAdClass!=null)
        {
            Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure exit game?");
        }
    }

    public void Pay(int payid)
    {
        // payRecord is updated even when the pay class is null and no charge is made.
        payRecord = payid;
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid);
        }
    }

    public void Pay(int payid, string payStr)
    {

        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            // This overload leaves payRecord unchanged.
            debugPayStr = payStr;
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }

    }




    public void ShowToast(string s)
    {
        Debug.Log("+++Show Tosat："+ s);
        mAndroidAdClass.CallStatic("toast", s);
    }

    /// <summary>
    /// Seconds since 1970 taken from local time, not UTC.
    /// </summary>
    public long getFakeServerTime()
    {
        DateTime timeStamp = new DateTime(1970, 1, 1);
        // Ticks divided by TicksPerSecond drops the fractional second. On a device at UTC+8 the
        // result is 28800 above the UTC-based count.
        return (DateTime.Now - timeStamp).Ticks / TimeSpan.TicksPerSecond; 
    }

    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
        
        // This opens an alert dialog, whereas ShowToast calls the Java "toast" method.
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }

    public void ShowVideoRewardDlg(int gold)
    {
        Toast(string.Format("Congratulations! Get a double rewards, Gold: {0}", gold));
         
    }


    public string[] skuIds = { "subgold", "subcrystal", "sublegendary30",
            "crystal9999", "crystal6","crystal5","crystal4", "crystal3","crystal199",
            "ticket10",
            "pack9", "pack131","pack151", "packgoldcard","pack121", "pack141","pack6","pack7","pack8",
            "spaceship4", "spaceship5","spaceship6","spaceship7","spaceship8","spaceship91"
    };


    public void ShowVideoIcon(String imgName, String position, int x, int y, int w, int h, bool animation)
    {
        isShowVideoIcon = true;
        curIconName = imgName;
        mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
    }

    /**
    * 隐藏视频广告icon
    */
    public void HiddenVideoIcon()
    {
        isShowVideoIcon = false;
        curIconName = "";
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }

    public void ShowVideoIcon()
    {
        // Shows the "doublereward_icon" image with position "14" at 70,30, sized 226 by 165, with
        // animation.
        ShowVideoIcon("doublereward_icon", "14", 70, 30, 226, 165, true);
    }

    public bool CheckInVideoIconArea()
    {
        if (isShowVideoIcon)
        {
            // Only the first touch in its Began phase is sent to Java, so a held finger is tested
            // once. Unity screen coordinates in pixels, with the origin at the bottom left, are
            // what the Java hit test receives.
            if (Input.touchCount > 0)
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    float x = Input.GetTouch(0).position.x;
                    float y = Input.GetTouch(0).position.y;
                    bool flag = mAndroidAdClass.CallStatic <bool>("checkVideoIconClick", x, y);
                    Debug.Log("+++ CheckInVideoIconArea : x: "+ x + " y: "+ y + "flag: "+flag);
                    return flag;
                }
            return false;
        }

        return false;
    }

    public string dealText(string stringIn)
    {
        // The input is returned unchanged. The log line shows it as both input and output.
        Debug.Log("+++ StringIn== " + stringIn + " ---StringOut== " + stringIn);
        return stringIn;
    }

    public void LogGOsChildsName(GameObject go)
    {
        // GetComponentsInChildren includes go's own transform and, by default, skips inactive
        // children.
        Transform[] children = go.GetComponentsInChildren<Transform>();
        string log = "+++ GameObject " + go.name + " has childs as follow: ";
        foreach (var t in children)
        {
            log = log + "\n" + t.name;
        }
        Debug.Log(log);
        
    }

    public void HideChildeByName(GameObject go,string[] names)
    {
        // Every transform whose name matches any entry is deactivated, including go itself.
        // Children of a deactivated object are still in the array, so they are still checked and
        // logged.
        Transform[] children = go.GetComponentsInChildren<Transform>();
        string log = "+++ GameObject " + go.name + " has childs as follow: ";
        foreach (var t in children)
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i]==t.name)
                {
                    t.gameObject.SetActive(false);
                    Debug.Log("+++ child ["+ t.name + "] has been deactivated");
                }
            }
            log = log + "\n" + t.name;
        }
        Debug.Log(log);
    }

    public void plusLog(object obj)
    {
        Debug.Log("+++ "+obj);
    }
}
