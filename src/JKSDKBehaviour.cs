/*
 * Listens to Unity's log stream and, while JKSDK.Instance.bIsCollcetLog is set, formats each
 * assert, error or exception with its stack trace and sends it to JKSDK.Instance.postErrorLog,
 * dropping a message identical to the one just before it. The public string methods relay results
 * such as login, logout, payment, share, init, sensor, location and friends-list data to the
 * matching delegate on JKSDK.Instance, each only when that delegate is set. getCapture grabs the
 * whole screen at end of frame, writes it as a PNG and reports the written path through
 * JKSDK.Instance.screenshot.
 */
using System;
using UnityEngine;


public class JKSDKBehaviour : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance that ran Awake; later instances do not replace it, but they still
    /// subscribe to log messages in Awake.
    /// </summary>
    public static JKSDKBehaviour Instance;


    /// <summary>
    /// The last handled message, kept for dropping consecutive duplicates; starting empty means the
    /// first non-empty message can never match it.
    /// </summary>
    private string lastLogString = string.Empty;

    private string lastLogStackTrace = string.Empty;

    private LogType lastLogType = LogType.Log;

    protected void Awake()
    {
        // Only the first instance is stored, while Initialize below runs for every instance.
        if (Instance == null)
        {
            Instance = this;
        }

        this.Initialize();
    }

    public void OnDestroy()
    {
        // Unsubscribing here stops a destroyed object from still receiving log callbacks.
        Application.logMessageReceived -= HandleMessage;
        // Clears the static reference only if it points at this object, so destroying a second
        // instance leaves the first registered.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Initialize()
    {
        // Runs from Awake; an extra call adds a second subscription, but the repeated delivery of
        // the same message is then dropped by the duplicate check in HandleMessage.
        Application.logMessageReceived += HandleMessage;
    }

    private void HandleMessage(string logString, string logStackTrace, LogType logType)
    {
        // Checked first, so messages arriving while collection is off do not update the
        // last-message fields.
        if (!JKSDK.Instance.bIsCollcetLog)
        {
            return;
        }

        if (string.IsNullOrEmpty(logString) && string.IsNullOrEmpty(logStackTrace))
        {
            return;
        }

        // Only back-to-back repeats are dropped: the sequence A, B, A posts all three, while A, A
        // posts one.
        if (this.lastLogString.Equals(logString) && this.lastLogStackTrace.Equals(logStackTrace) && this.lastLogType == logType)
        {
            return;
        }

        this.lastLogString = logString;
        this.lastLogStackTrace = logStackTrace;
        this.lastLogType = logType;

        string finalStr = string.Empty;
        // Builds one text block per message, e.g. Error "x" with trace "t" becomes "Error:
        // x\nstack trace: t".
        switch (logType)
        {
            case LogType.Assert:
                {
                    finalStr = string.Format("Assert: {0}\nstack trace: {1}", logString, logStackTrace);

                    break;
                }
            case LogType.Error:
                {
                    finalStr = string.Format("Error: {0}\nstack trace: {1}", logString, logStackTrace);

                    break;
                }
            case LogType.Exception:
                {
                    // Exceptions alone also carry device name, model, operating system and
                    // graphics device.
                    string deviceInfo = string.Format("deviceName: {0}\ndeviceModel: {1}\noperatingSystem:{2}\ngraphicsDeviceName: {3}\n", SystemInfo.deviceName, SystemInfo.deviceModel, SystemInfo.operatingSystem, SystemInfo.graphicsDeviceName);
                    finalStr = string.Format("device: {0}\nException: {1}\nstack trace: {2}", deviceInfo, logString, logStackTrace);

                    break;
                }
            default:
                {
                    // Warning and plain Log messages are formatted here, but PostInfo then ignores
                    // them.
                    finalStr = string.Format("default: {0}\nstack trace: {1}", logString, logStackTrace);

                    break;
                }
        }

        if (!string.IsNullOrEmpty(finalStr))
        {
            this.PostInfo(logType, finalStr);
        }
    }

    private void PostInfo(LogType logType, string log)
    {
        // Only Assert, Error and Exception reach postErrorLog; every other type is discarded.
        switch (logType)
        {
            case LogType.Assert:
                {
                    JKSDK.Instance.postErrorLog(log);
                    break;
                }
            case LogType.Error:
                {
                    JKSDK.Instance.postErrorLog(log);
                    break;
                }
            case LogType.Exception:
                {
                    JKSDK.Instance.postErrorLog(log);
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// android 退出登录回调-失败
    /// </summary>
    /// <param name="message"></param>
    public void onLogoutFailed(string message)
    {
    }

    /// <summary>
    /// android 退出登录回调-成功
    /// </summary>
    /// <param name="message"></param>
    public void onLogoutSuccess(string message)
    {
    }

    /// <summary>
    /// Forwards to onLoginSuccess, so both names reach the same onloginSuccessAction delegate.
    /// </summary>
    public void loginSuccess(string str)
    {
        this.onLoginSuccess(str);
    }

    /// <summary>
    /// android 退出登录回调-成功
    /// </summary>
    /// <param name="message"></param>
    public void logoutSuccess(string message)
    {
        // Each relay checks its delegate for null first, so an unset handler means the callback is
        // silently dropped.
        if (JKSDK.Instance.onlogoutSuccessAction != null)
        {
            JKSDK.Instance.onlogoutSuccessAction(message);
        }
    }

    /// <summary>
    /// android 登录失败回调
    /// </summary>
    /// <param name="message"></param>
    public void loginError(string message)
    {
        if (JKSDK.Instance.onloginErrorAction != null)
        {
            JKSDK.Instance.onloginErrorAction(message);
        }
    }

    public void adStatus(string message)
    {
        if (JKSDK.Instance.onadFeedBackAction != null)
        {
            JKSDK.Instance.onadFeedBackAction(message);
        }
    }

    public void onLoginSuccess(string str)
    {
        if (JKSDK.Instance.onloginSuccessAction != null)
        {
            JKSDK.Instance.onloginSuccessAction(str);
        }
    }

    /// <summary>
    /// A null or empty orderId counts as a failed verification and calls the fail handler with an
    /// empty string; anything else passes the id to the success handler.
    /// </summary>
    public void order_id(string orderId)
    {
        //orderId为空则表示校验失败
        if(string.IsNullOrEmpty(orderId))
        {
            this.onPayVerifyFail(string.Empty);
        }
        else
        {
            this.onPayVerifySuccess(orderId);
        }
    }

    /// <summary>
    /// android 分享成功
    /// </summary>
    /// <param name="message"></param>
    public void shareSuccess(string message)
    {
        if (JKSDK.Instance.onshareSuccess != null)
        {
            JKSDK.Instance.onshareSuccess(message);
        }
    }

    /// <summary>
    /// android 分享取消
    /// </summary>
    /// <param name="message"></param>
    public void shareCancel(string message)
    {
        if (JKSDK.Instance.onshareCancel != null)
        {
            JKSDK.Instance.onshareCancel(message);
        }
    }

    /// <summary>
    /// android 分享失败
    /// </summary>
    /// <param name="message"></param>
    public void shareError(string message)
    {
        if (JKSDK.Instance.onshareError != null)
        {
            JKSDK.Instance.onshareError(message);
        }
    }

    /// <summary>
    /// 支付成功
    /// </summary>
    /// <param name="orderId"></param>
    private void onPayVerifySuccess(string orderId)
    {
        if (JKSDK.Instance.onpayverifySuccess != null)
        {
            JKSDK.Instance.onpayverifySuccess(orderId);
        }
    }

    /// <summary>
    /// 支付失败
    /// </summary>
    /// <param name="message"></param>
    private void onPayVerifyFail(string message)
    {
        if (JKSDK.Instance.onpayverifyFail != null)
        {
            JKSDK.Instance.onpayverifyFail(message);
        }
    }

    /// <summary>
    /// google支付成功
    /// </summary>
    /// <param name="msg"></param>
    public void paySuccess(string msg)
    {
        // Invokes the same onpayverifySuccess delegate as the success branch of order_id, so a
        // handler receives an order id from both routes with no marker of which one called it.
        if (JKSDK.Instance.onpayverifySuccess != null)
        {
            JKSDK.Instance.onpayverifySuccess(msg);
        }
    }
    
    /// <summary>
    /// 正在支付中,开发者可以做掉单处理
    /// </summary>
    /// <param name="msg"></param>
    public void paying(string msg)
    {
        if (JKSDK.Instance.onpayverifyPaying != null)
        {
            JKSDK.Instance.onpayverifyPaying(msg);
        }
    }
    
    /// <summary>
    /// google支付失败
    /// </summary>
    /// <param name="msg"></param>
    public void payFail(string msg)
    {
        // Shares onpayverifyFail with order_id's failure branch; from that branch the message is
        // always empty.
        if (JKSDK.Instance.onpayverifyFail != null)
        {
            JKSDK.Instance.onpayverifyFail(msg);
        }
    }
    
    /// <summary>
    /// google支付取消
    /// </summary>
    /// <param name="msg"></param>
    public void payCancel(string msg)
    {
        if (JKSDK.Instance.onpayverifyCancel != null)
        {
            JKSDK.Instance.onpayverifyCancel(msg);
        }
    }

    /// <summary>
    /// 初始化成功
    /// </summary>
    /// <param name="msg"></param>
    public void loaderSuccess(string msg)
    {
        if (JKSDK.Instance.onloaderSuccess != null)
        {
            JKSDK.Instance.onloaderSuccess(msg);
        }
    }

    /// <summary>
    /// 初始化失败
    /// </summary>
    /// <param name="msg"></param>
    public void loaderFail(string msg)
    {
        if (JKSDK.Instance.onloaderFail != null)
        {
            JKSDK.Instance.onloaderFail(msg);
        }
    }

    /// <summary>
    /// 是否退出窗口
    /// </summary>
    /// <param name="msg"></param>
    public void isExitWindow(string msg)
    {
        if (JKSDK.Instance.onExitAction != null)
        {
            JKSDK.Instance.onExitAction(msg);
        }
    }

    /// <summary>
    /// 获取到的好友信息
    /// </summary>
    /// <param name="msg"></param>
    public void getFriendsList(string msg)
    {
        if (JKSDK.Instance.ongetFriendsListAction != null)
        {
            JKSDK.Instance.ongetFriendsListAction(msg);
        }
    }
       
    /// <summary>
 	/// 返回重力加速度值
 	/// </summary>
    public void gravityMsg(string msg)
    {
        // The gravity reading is passed on as the raw string, unparsed.
        if(JKSDK.Instance.onGravityMsgListion != null)
        {
            JKSDK.Instance.onGravityMsgListion(msg);
        }
    }
    

    /// <summary>
    /// 返回陀螺仪返回值
    /// </summary>
    public void gyroscopeMsg(string msg)
    {
        if(JKSDK.Instance.onGyroscopeMsgListion != null) 
        {
            JKSDK.Instance.onGyroscopeMsgListion(msg);
        }
    }
    

    /// <summary>
    /// 位置信息回调
    /// </summary>
    /// <param name="msg"></param>
    public void locationMsg(string msg)
    {
        if(JKSDK.Instance.onLocationData != null)
        {
            JKSDK.Instance.onLocationData(msg);
        }
    }

    /// <summary>
    /// 截屏
    /// </summary>
    public void getCapture(string filePath)
    {
        // The rect works out to (0, 0, Screen.width, Screen.height), i.e. the full screen.
        StartCoroutine(CaptureScreenshot2(new Rect(Screen.width * 0, Screen.height * 0, Screen.width * 1, Screen.height * 1), filePath));
    }

    System.Collections.IEnumerator CaptureScreenshot2(Rect rect, string filePath)
    {
        // Waiting for end of frame lets ReadPixels copy the fully rendered frame instead of a
        // partly drawn one.
        yield return new WaitForEndOfFrame();
 
        // RGB24 without mipmaps, so the saved PNG has no alpha channel.
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        var bytes = screenShot.EncodeToPNG();
        // The texture is destroyed right after encoding, since only the PNG bytes are needed
        // afterwards.
        Destroy(screenShot);
        // Keeps persistentDataPath up to the first "Android" and appends filePath:
        // "/storage/emulated/0/Android/data/app/files" with "shot.png" gives
        // "/storage/emulated/0/shot.png". Without "Android" in the path, IndexOf returns -1 and
        // Substring throws ArgumentOutOfRangeException.
        filePath = Application.persistentDataPath.Substring(0, Application.persistentDataPath.IndexOf("Android")) + filePath;
        System.IO.File.WriteAllBytes(filePath, bytes);

        // Reports the full written path only after WriteAllBytes has returned.
        JKSDK.Instance.screenshot(filePath);
    }
}
