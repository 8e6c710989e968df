using System;
using System.Collections.Generic;
using System.IO;
using elapse.cosy;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, through Adunion4Unity.Instance and Engine.PlayFrame as a
/// game and the engine use them; the scripts and stand-ins hold static state, so they run in turn.
/// </summary>
public class JobTests
{
    static string mStartLog;

    /// <summary>
    /// The static constructor runs before any JobTests instance exists, so the instance field
    /// initializer below has not yet used Instance and start-up output lands in mStartLog.
    /// </summary>
    static JobTests()
    {
        mStartLog = Run(() => Adunion4Unity.Instance.plusLog("started"));
    }

    /// <summary>
    /// The console is put back in finally, so when the action throws, as "done" does below, later
    /// output is not lost and the exception still reaches Assert.Throws.
    /// </summary>
    static string Run(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    static void Touch(float x, float y)
    {
        Engine.PlayFrame(0, new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
    }

    Adunion4Unity ad = Adunion4Unity.Instance;

    [Fact]
    public void StartInitsBothSdksAndCreatesTheCallbacks()
    {
        Assert.Contains("[ads] init", mStartLog);
        Assert.Contains("[ads] results go to AdVedioCallBack", mStartLog);
        Assert.Contains("[pay] onCreate", mStartLog);
        Assert.Contains("[pay] results go to PayCallback", mStartLog);
        Assert.Equal("AdVedioCallBack", AdVedioCallBack.Instance.name);
        Assert.Equal("PayCallback", AdPayCallback.Instance.name);
    }

    [Fact]
    public void BannerShowsThenCloses()
    {
        // EndsWith makes sure the close is the last thing printed.
        string log = Run(() => { ad.ShowBanner("top"); ad.CloseBanner(); });
        Assert.Contains("[ads] banner at top\n", log);
        Assert.EndsWith("[ads] banner closed\n", log);
    }

    [Fact]
    public void FullScreenAdsShowUntilAdFree()
    {
        Assert.Contains("[ads] full-screen ad 3\n", Run(() => ad.AndroidFullAd("3")));
        Assert.Contains("[ads] full-screen ad 4\n", Run(() => ad.ShowFullScreenAd("4")));
        try
        {
            string log = Run(() => { ad.SetAdFree(); ad.AndroidFullAd("3"); ad.ShowFullScreenAd("4"); });
            Assert.Contains("+++ FullAd: 3 is Free", log);
            Assert.Contains("+++ FullAd: 4 is Free", log);
            Assert.DoesNotContain("[ads]", log);
        }
        finally
        {
            // Writing 0 back under IS_ADS_FREE is how the test undoes SetAdFree, so later tests
            // see ads again.
            PlayerPrefs.SetInt("IS_ADS_FREE", 0);
        }
    }

    [Fact]
    public void RewardedVideoRunsTheCallbackOnceOnAFrameAfter()
    {
        int rewards = 0;
        // Norm.showVideo queues the result "1" rather than calling back, so rewards is still 0
        // until a frame is played.
        string log = Run(() => { AdVedioCallBack.Instance.SetCallback(() => rewards++); ad.ShowVideoAd("3"); });
        Assert.Contains("[ads] video 3", log);
        Assert.Equal(0, rewards);
        Run(() => Engine.PlayFrame(0));
        Assert.Equal(1, rewards);
        // A second video with a frame leaves rewards at 1: the callback set once runs once.
        Run(() => { ad.ShowVideoAd("3"); Engine.PlayFrame(0); });
        Assert.Equal(1, rewards);
    }

    [Fact]
    public void VideoResultOtherThanOneRunsNothingAndNonNumericThrows()
    {
        int rewards = 0;
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        Run(() => AdVedioCallBack.Instance.handleResult("0"));
        // A non-numeric result throws FormatException out of handleResult.
        Assert.Throws<FormatException>(() => Run(() => AdVedioCallBack.Instance.handleResult("done")));
        Assert.Equal(0, rewards);
        // Cleared so no later video result reaches this test's counter.
        AdVedioCallBack.Instance.SetCallback(null);
    }

    [Fact]
    public void DebugModeAsksForNoVideo()
    {
        ad.isDebug = true;
        try
        {
            string log = Run(() => { ad.ShowVideoAd("3"); Engine.PlayFrame(0); });
            Assert.Contains("+++ [Debug]ShowVideoAd", log);
            Assert.DoesNotContain("[ads]", log);
        }
        finally
        {
            ad.isDebug = false;
        }
    }

    [Fact]
    public void PaidChargeRunsTheCallbackOnceWithPayStr()
    {
        List<string> bought = new List<string>();
        Gown.mPaid = true;
        try
        {
            // The first charge runs with no callback set and leaves payRecord at 5.
            Assert.Contains("[pay] charge 5", Run(() => { ad.Pay(5); Engine.PlayFrame(0); }));
            Assert.Equal(5, Adunion4Unity.payRecord);
            AdPayCallback.Instance.SetCallback(s => bought.Add(s));
            // Two paid charges of 6 give one callback with "pack9" and leave payRecord at 5.
            string log = Run(() => { ad.Pay(6, "pack9"); Engine.PlayFrame(0); ad.Pay(6, "pack9"); Engine.PlayFrame(0); });
            Assert.Contains("[pay] charge 6 pack9", log);
            Assert.Contains("+++AdPayCallback handleResult: 1,6,pack9", log);
            Assert.Equal(new[] { "pack9" }, bought);
            Assert.Equal(5, Adunion4Unity.payRecord);
        }
        finally
        {
            // Restored so later charges answer unpaid again.
            Gown.mPaid = false;
        }
    }

    [Fact]
    public void UnpaidChargeRunsNothing()
    {
        List<string> bought = new List<string>();
        AdPayCallback.Instance.SetCallback(s => bought.Add(s));
        // With mPaid false Gown answers "0,7,pack6", which must not reach the callback.
        string log = Run(() => { ad.Pay(7, "pack6"); Engine.PlayFrame(0); });
        Assert.Contains("+++AdPayCallback handleResult: 0,7,pack6", log);
        Assert.Empty(bought);
        AdPayCallback.Instance.SetCallback(null);
    }

    [Fact]
    public void ShareAsksForFacebook()
    {
        Assert.Contains("[ads] share to Facebook", Run(() => ad.FbShare()));
    }

    [Fact]
    public void ExitShowsTheDialog()
    {
        Assert.Contains("[ads] exit dialog: Are you sure exit game?", Run(() => ad.ExitGame()));
    }

    [Fact]
    public void MessagesShowToastAndDialogs()
    {
        Assert.Contains("[ads] toast: hi", Run(() => ad.ShowToast("hi")));
        Assert.Contains("[ads] alert dialog: hello", Run(() => ad.Toast("hello")));
        Assert.Contains("[ads] alert dialog: Congratulations! Get a double rewards, Gold: 50", Run(() => ad.ShowVideoRewardDlg(50)));
    }

    [Fact]
    public void TouchOnTheShownIconAsksForVideo14()
    {
        int rewards = 0;
        try
        {
            // Norm.checkVideoIconClick takes x from 70 up to 296 and y from 30 up to 195, so (10,
            // 10) misses and (100, 50) hits.
            Assert.Contains("[ads] video icon doublereward_icon at 70,30 sized 226x165", Run(() => ad.ShowVideoIcon()));
            AdVedioCallBack.Instance.SetCallback(() => rewards++);
            Assert.DoesNotContain("[ads] video", Run(() => Touch(10, 10)));
            // The video result is delivered in the same frame as the touch, because messages are
            // handed out after every Update has run.
            string log = Run(() => Touch(100, 50));
            Assert.Contains("[ads] video 14", log);
            Assert.Contains("+++AdVedioCallBack handleResult: 1", log);
            Assert.Equal(0, rewards);
        }
        finally
        {
            Run(() => ad.HiddenVideoIcon());
        }
        // Once hidden the icon rectangle is gone, so the same point asks for nothing.
        Assert.DoesNotContain("[ads] video", Run(() => Touch(100, 50)));
    }

    [Fact]
    public void DelayedFullScreenAdsShowAfterTheDelay()
    {
        // After 0.15 s no ad and after 0.25 s the ad, so each delay falls in that window.
        Assert.DoesNotContain("[ads]", Run(() => { AdVedioCallBack.Instance.showDelayFull("5"); Engine.PlayFrame(0.15f); }));
        Assert.Contains("[ads] full-screen ad 5", Run(() => Engine.PlayFrame(0.1f)));
        Assert.DoesNotContain("[ads]", Run(() => { AdVedioCallBack.Instance.showDelayOver(); Engine.PlayFrame(0.15f); }));
        Assert.Contains("[ads] full-screen ad 12", Run(() => Engine.PlayFrame(0.1f)));
    }

    [Fact]
    public void PauseAdShowsOnceAfterFiveIdleSeconds()
    {
        // Three idle seconds, then a touch restarts the timer.
        Run(() => { AdVedioCallBack.Instance.stratPauseTimer(); Engine.PlayFrame(3); });
        Assert.Contains("+++ PauseAd Timer Restarted!", Run(() => Touch(1, 1)));
        // Three seconds after the touch no ad; 5.5 seconds after it ad 11 shows; six more give no
        // second ad, and a timer stopped at once gives none.
        Assert.DoesNotContain("[ads]", Run(() => Engine.PlayFrame(3)));
        Assert.Contains("[ads] full-screen ad 11", Run(() => Engine.PlayFrame(2.5f)));
        Assert.DoesNotContain("[ads]", Run(() => Engine.PlayFrame(6)));
        Assert.DoesNotContain("[ads]", Run(() => { AdVedioCallBack.Instance.stratPauseTimer(); AdVedioCallBack.Instance.stopPauseTimer(); Engine.PlayFrame(6); }));
    }

    [Fact]
    public void ServerTimeIsSecondsSince1970ByTheLocalClock()
    {
        double expected = (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
        // The range allows for the clock moving on between the two reads.
        Assert.InRange(ad.getFakeServerTime(), expected - 2, expected + 1);
    }

    [Fact]
    public void SceneHelpersLogAndDeactivateByName()
    {
        // Each new GameObject joins the engine's list and stays there for later tests.
        GameObject root = new GameObject { name = "root" };
        GameObject a = new GameObject { name = "a" };
        GameObject b = new GameObject { name = "b" };
        a.transform.SetParent(root.transform);
        b.transform.SetParent(root.transform);
        // The expected list starts with root itself, because GetComponentsInChildren takes the
        // object's own components first.
        Assert.Contains("+++ GameObject root has childs as follow: \nroot\na\nb", Run(() => ad.LogGOsChildsName(root)));
        // Only "b" exists, so "c" logs nothing and only b is deactivated.
        Assert.Contains("+++ child [b] has been deactivated", Run(() => ad.HideChildeByName(root, new[] { "b", "c" })));
        Assert.True(a.activeSelf);
        Assert.False(b.activeSelf);
    }

    [Fact]
    public void TextAndLogHelpers()
    {
        string result = null;
        Assert.Contains("+++ StringIn== abc ---StringOut== abc", Run(() => result = ad.dealText("abc")));
        Assert.Equal("abc", result);
        // plusLog prints its argument after "+++ ".
        Assert.Equal("+++ 42\n", Run(() => ad.plusLog(42)));
    }
}
