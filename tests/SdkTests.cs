using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.bridelio.unityCall;
using UnityEngine;
using Xunit;

/// <summary>The SDK bridge as the master manager starts it: calls out, replies in, error logs, capture.</summary>
public class SdkTests : SceneTest
{
    static List<object[]> Args(string method)
    {
        return UnityCallImpl.Calls.Where(c => c.Method == method).Select(c => c.Args).ToList();
    }

    static List<string> Posts()
    {
        return Args("postErrorLog").Select(a => (string)a[0]).ToList();
    }

    public override void Dispose()
    {
        JKSDK.Instance.setIsOpenCollcetLog(true);
        base.Dispose();
    }

    // The master manager's wake starts the bridge: the "JKSdk" receiver and the native pay listener.
    [Fact]
    public void MasterManagerStartsTheBridge()
    {
        Build();
        Assert.NotNull(GameObject.Find("JKSdk").GetComponent<JKSDKBehaviour>());
        Assert.Single(Args("setPayListener"));
        Assert.Empty(Errors);
    }

    // Forwarding calls reach the Java side with their arguments in order; a getter gives its answer.
    [Fact]
    public void CallsReachTheJavaSideInOrder()
    {
        Build();
        UnityCallImpl.Calls.Clear();
        JKSDK sdk = JKSDK.Instance;
        sdk.appLogin(1, "role", 2, 3, 4, "name");
        sdk.payRequest(1, "role", 2, 3, 4, "iap", 600, "CNY", "order", "google", 60);
        sdk.showBannerAd(10, 20);
        sdk.twitterShare("text", "image", "url");
        sdk.eventBus("{}");
        sdk.startVibrate(250L);
        sdk.startLocation(1, true, 3, 4, false, true, false, 8, true, false, true, 12);
        sdk.getCaptureCompleted("path");
        Assert.Equal("", sdk.getConfigKeys());

        Assert.Equal(new[] { "login", "payRequest", "showBannerAd", "twitterShare", "eventBus", "startVibrate", "startLocation", "getCaptureCompleted", "getConfigKeys" },
            UnityCallImpl.Calls.Select(c => c.Method));
        Assert.Equal(new object[] { 1, "role", 2, 3, 4 }, Args("login")[0]);
        Assert.Equal(new object[] { 1, "role", 2, 3, 4, "iap", 600, "CNY", "order", "google", 60 }, Args("payRequest")[0]);
        Assert.Equal(new object[] { 250L }, Args("startVibrate")[0]);
        Assert.Equal(new object[] { 1, true, 3, 4, false, true, false, 8, true, false, true, 12 }, Args("startLocation")[0]);
        Assert.Empty(Errors);
    }

    // Each reply the native side sends to "JKSdk" reaches the callback the game registered.
    [Fact]
    public void RepliesReachTheRegisteredCallbacks()
    {
        Build();
        List<string> got = new List<string>();
        Func<string, Action<string>> to = tag => message => got.Add(tag + ":" + message);
        JKSDK sdk = JKSDK.Instance;
        sdk.SetListener(to("login"), to("logout"), to("loginError"));
        sdk.SetAdListener(to("ad"));
        sdk.setPayListener(to("paid"), to("payFail"), to("payCancel"), to("paying"));
        sdk.SetShareListener(to("shared"), to("shareCancel"), to("shareError"));
        sdk.setLoaderListener(to("loaded"), to("loadFail"));
        sdk.setExitWindowListen(to("exit"));
        sdk.getFriendList(to("friends"));
        sdk.setSensorListener(to("gravity"), to("gyro"));
        sdk.initMap(to("location"));

        string[] replies = { "loginSuccess", "onLoginSuccess", "loginError", "logoutSuccess", "adStatus", "order_id", "paySuccess",
            "payFail", "payCancel", "paying", "shareSuccess", "shareCancel", "shareError", "loaderSuccess", "loaderFail",
            "isExitWindow", "getFriendsList", "gravityMsg", "gyroscopeMsg", "locationMsg" };
        GameObject receiver = GameObject.Find("JKSdk");
        foreach (string reply in replies)
        {
            receiver.SendMessage(reply, "m");
        }

        Assert.Equal(new[] { "login:m", "login:m", "loginError:m", "logout:m", "ad:m", "paid:m", "paid:m", "payFail:m", "payCancel:m",
            "paying:m", "shared:m", "shareCancel:m", "shareError:m", "loaded:m", "loadFail:m", "exit:m", "friends:m", "gravity:m",
            "gyro:m", "location:m" }, got);
        Assert.Empty(Errors);
    }

    // order_id with an empty id reports a failed verification instead of a payment.
    [Fact]
    public void EmptyOrderIdFailsTheVerification()
    {
        Build();
        List<string> got = new List<string>();
        JKSDK.Instance.setPayListener(m => got.Add("paid:" + m), m => got.Add("failed:" + m), null, null);
        GameObject.Find("JKSdk").SendMessage("order_id", "");
        Assert.Equal(new[] { "failed:" }, got);
    }

    // Errors and exceptions (with the device) go to postErrorLog once each; plain logs and warnings do not.
    [Fact]
    public void ErrorLogsArePostedOnce()
    {
        Build();
        UnityCallImpl.Calls.Clear();
        Debug.Log("plain");
        Debug.LogWarning("warned");
        Debug.LogError("broken");
        Debug.LogException(new InvalidOperationException("boom"));

        List<string> posts = Posts();
        Assert.Equal(2, posts.Count);
        Assert.StartsWith("Error: broken\nstack trace: ", posts[0]);
        Assert.StartsWith("device: deviceName: " + SystemInfo.deviceName + "\n", posts[1]);
        Assert.Contains("Exception: InvalidOperationException: boom\n", posts[1]);

        // A destroyed receiver stops posting: its replacement posts an error once.
        GameObject receiver = GameObject.Find("JKSdk");
        UnityEngine.Object.Destroy(receiver.GetComponent<JKSDKBehaviour>());
        Frames(1);
        receiver.AddComponent<JKSDKBehaviour>();
        UnityCallImpl.Calls.Clear();
        Debug.LogError("again");
        Assert.Single(Posts());
    }

    // An exact repeat right after is skipped; after another message it is posted again.
    [Fact]
    public void ExactRepeatIsSkipped()
    {
        Build();
        UnityCallImpl.Calls.Clear();
        foreach (string message in new[] { "same", "same", "other", "same" })
        {
            Debug.LogError(message);
        }
        Assert.Equal(new[] { "same", "other", "same" }, Posts().Select(p => p.Substring(7, p.IndexOf('\n') - 7)));
    }

    // setIsOpenCollcetLog(false) stops the collection; true starts it again.
    [Fact]
    public void CollectionOffSendsNothing()
    {
        Build();
        UnityCallImpl.Calls.Clear();
        JKSDK.Instance.setIsOpenCollcetLog(false);
        Debug.LogError("hidden");
        Assert.Empty(Posts());
        JKSDK.Instance.setIsOpenCollcetLog(true);
        Debug.LogError("shown");
        Assert.Single(Posts());
    }

    // getCapture writes a screen-sized PNG at the storage root before "Android", then reports the full path.
    [Fact]
    public void CaptureWritesTheScreenAsPng()
    {
        Build();
        Application.persistentDataPath = Path.Combine(DataPath, "Android", "data", "game", "files");
        GameObject.Find("JKSdk").SendMessage("getCapture", "shot.png");
        Frames(1);

        string path = DataPath + "/shot.png";
        byte[] png = File.ReadAllBytes(path);
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png.Take(4));
        Assert.Equal(new byte[] { 0, 0, 4, 56, 0, 0, 7, 128 }, png.Skip(16).Take(8));
        Assert.Equal(new object[] { path }, Args("getCaptureCompleted").Single());
        Assert.Empty(Errors);
    }
}
