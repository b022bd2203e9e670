/*
 * Wraps a native Android bridge object behind one lazily created JKSDK instance, so game code can
 * forward login, role, payment, ad, share, analytics, sensor, location and capture calls to Java
 * by method name. Init must run first: it creates a persistent scene object that carries
 * JKSDKBehaviour, then fetches the bridge from a static field of a Java class. Until then, or if
 * that lookup yields null, every forwarding method does nothing and the string getters return
 * string.Empty. Listener setters store C# callbacks in public Action<string> fields, and most of
 * them also tell the Java side to register a listener; nothing in this class invokes those fields
 * itself.
 */
using System;
using UnityEngine;

public class JKSDK : JKSDKBase
{
	/// <summary>
	/// Static, so the guard in Init holds for the whole process: the scene object is created at
	/// most once, however often Init is called.
	/// </summary>
	private static GameObject cssdkObj;
	/// <summary>
	/// Backing field for Instance; stays null until the first read.
	/// </summary>
	private static JKSDK _ins;

	/// <summary>
	/// Login-group callbacks, all written together by SetListener; they are public, so any holder
	/// of Instance can read or replace them.
	/// </summary>
	public Action<string> onloginSuccessAction;
	public Action<string> onloginErrorAction;
	public Action<string> onadFeedBackAction;
	public Action<string> onlogoutSuccessAction;
	public Action<string> onExitAction;
	//---------pay-------------
	public Action<string> onpayverifySuccess;
	/// <summary>
	/// Pay-result callbacks. setPayListener and both SetPayVerifyListener overloads write them, but
	/// the two-argument overload leaves the cancel and paying callbacks untouched.
	/// </summary>
	public Action<string> onpayverifyFail;
	public Action<string> onpayverifyCancel;
	public Action<string> onpayverifyPaying;
	/// <summary>
	/// Written together by SetShareListener, before it registers the share listener with Java.
	/// </summary>
	public Action<string> onshareSuccess;
	public Action<string> onshareCancel;
	public Action<string> onshareError;

	/// <summary>
	/// Written by setLoaderListener, before it registers with Java.
	/// </summary>
	public Action<string> onloaderSuccess;
	public Action<string> onloaderFail;

	/// <summary>
	/// Written by getFriendList, which asks Java for the list in the same call.
	/// </summary>
	public Action<string> ongetFriendsListAction;
	//--------------sensor---------------------
	public Action<string> onGravityMsgListion;
	/// <summary>
	/// Written together by setSensorListener; starting each sensor is a separate call.
	/// </summary>
	public Action<string> onGyroscopeMsgListion;

	/// <summary>
	/// Written by initMap, which also calls the Java initMap method.
	/// </summary>
	public Action<string> onLocationData;

	private AndroidJavaClass MainActivity;
	private AndroidJavaClass unityCall;
	/// <summary>
	/// Java-side bridge read in Init. Every forwarding method checks it for null before calling, so
	/// this single field decides whether the class is active or does nothing.
	/// </summary>
	private AndroidJavaObject unityCallImpl;

	/// <summary>
	/// Defaults to true and is written only by setIsOpenCollcetLog; no method in this class reads
	/// it.
	/// </summary>
	public bool bIsCollcetLog = true;

    /// <summary>
    /// Private, so Instance is the only way to obtain an object.
    /// </summary>
    private JKSDK() { }

    public static JKSDK Instance 
	{
        get {
			// Created on the first access and returned on every later one. Init is not called
			// here, so reading Instance alone leaves the bridge null.
			if( _ins == null ) {
				_ins = new JKSDK();				
			}
            return _ins;
        }
    }

	// Use this for initialization
	public void Init () 
	{
		// A second Init returns here immediately and does not fetch the bridge again.
		if (cssdkObj == null) 
		{
			cssdkObj = new GameObject ("JKSdk");
			cssdkObj.transform.position = Vector3.zero;
			cssdkObj.transform.rotation = Quaternion.identity;
			cssdkObj.transform.localScale = Vector3.one;
			cssdkObj.AddComponent<JKSDKBehaviour>();
			// Keeps the object and its component alive across scene loads.
			UnityEngine.Object.DontDestroyOnLoad(cssdkObj);
			MainActivity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			unityCall = new AndroidJavaClass ("com.bridelio.unityCall.UnityCallImpl");
			// Reads a static field named unityCall from the Java class. If that field is null,
			// unityCallImpl stays null and every call below does nothing.
			unityCallImpl = unityCall.GetStatic<AndroidJavaObject>("unityCall");
		}
	}

	/// <summary>
	/// The callbacks are stored even when the bridge is missing, so setting them before Init still
	/// takes effect; only the Java registration is skipped.
	/// </summary>
	public override void SetListener(Action<string> _callback_onloginsuccess, Action<string> _callback_onlogoutsuccess, Action<string> _callback_onError)
	{
		
		onloginSuccessAction = _callback_onloginsuccess;
		onlogoutSuccessAction = _callback_onlogoutsuccess;
		onloginErrorAction = _callback_onError;
		if (unityCallImpl != null)
			unityCallImpl.Call("setLoginListener");
	}
		
	/// <summary>
	/// Only stores the callback; no Java registration takes place.
	/// </summary>
	public override void SetAdListener(Action<string> action)
	{
		onadFeedBackAction = action;
	}

	/// <summary>
	/// Hands storage to the four-argument SetPayVerifyListener, then registers with Java. Calling
	/// SetPayVerifyListener directly stores the same callbacks without registering anything.
	/// </summary>
	public override void setPayListener(Action<string> paysuccess, Action<string> payfail, Action<string> paycancel, Action<string> paying)
	{
		SetPayVerifyListener(paysuccess, payfail, paycancel, paying);

		if (unityCallImpl != null)
			unityCallImpl.Call("setPayListener");
	}
		
	public override void SetPayVerifyListener(Action<string> paysuccess, Action<string> payfail, Action<string> paycancel, Action<string> paying)
	{		
		onpayverifySuccess = paysuccess;
		onpayverifyFail = payfail;
		onpayverifyCancel = paycancel;
		onpayverifyPaying = paying;
	}

	/// <summary>
	/// Not virtual and not declared on JKSDKBase, so it is reachable only through a JKSDK-typed
	/// reference. It replaces the success and fail callbacks and keeps any cancel and paying
	/// callbacks set earlier.
	/// </summary>
	public void SetPayVerifyListener(Action<string> _callback_onverifysuccess, Action<string> _callback_onverifyfail)
	{		
		onpayverifySuccess = _callback_onverifysuccess;
		onpayverifyFail = _callback_onverifyfail;
	}

	public override void SetShareListener(Action<string> _callback_onsharesuccess, Action<string> _callback_onsharecancel, Action<string> _callback_onshareerror)
	{
		onshareSuccess = _callback_onsharesuccess;
		onshareCancel = _callback_onsharecancel;
		onshareError = _callback_onshareerror;
		if (unityCallImpl != null)
			unityCallImpl.Call("setOnShareListener");
	}
		
	public override void showLogin()
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("showLogin");
	}

	/// <summary>
	/// The Java method name differs from the C# one here: appLogin calls "login".
	/// </summary>
	public override void appLogin(int serverId, string roleId, int roleLevel, int vipLevel, int partyId,string roleName = "")
	{
		if(unityCallImpl != null)
			unityCallImpl.Call("login", serverId, roleId, roleLevel, vipLevel, partyId);
	}

	/// <summary>
	/// appRegister calls the Java method "signUp".
	/// </summary>
	public override void appRegister(int serverId, string roleId, int roleLevel, int vipLevel, int partyId,string roleName = "")
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("signUp", serverId, roleId, roleLevel, vipLevel, partyId);
	}

	/// <summary>
	/// The twelve arguments are forwarded in the same order. Unity builds the JNI signature from
	/// the C# argument types (int to int, string to String), so the Java method must take exactly
	/// this sequence.
	/// </summary>
	public override void roleLogin(int serverId, string roleId, string roleName, int roleCreateTime, int roleLevel, int vipRemain, int vipLevel, int svipRemain, int historyRecharge, int partyId, string currencyBalanceInfo, int vipType)
	{
		if(unityCallImpl != null)
			unityCallImpl.Call("roleLogin", serverId, roleId, roleName, roleCreateTime, roleLevel, vipRemain, vipLevel, svipRemain, historyRecharge, partyId, currencyBalanceInfo, vipType);
	}

	public override void roleLogout(int serverId, string roleId, int roleLevel, int vipLevel, int partyId)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("roleLogout", serverId, roleId, roleLevel, vipLevel, partyId);
	}

	public override void roleRegister(int serverId, string roleId, string roleName, int roleCreateTime, int roleLevel, int vipRemain, int vipLevel, int svipRemain, int historyRecharge, int partyId, string currencyBalanceInfo, int vipType)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("roleRegister", serverId, roleId, roleName, roleCreateTime, roleLevel, vipRemain, vipLevel, svipRemain, historyRecharge, partyId, currencyBalanceInfo, vipType);
	}

	public override void payRequest(int serverId, string roleId, int roleLevel, int vipLevel, int partyId, string iapId, int realCurrencyAmount, string realCurrencyType, string orderId, string paymentType, int rechargeVirtualCurrencyAmount)
	{
		// Call<bool> looks up a Java method that returns boolean. The non-generic Call would look
		// for a void method of the same name instead.
		if (unityCallImpl != null)
			unityCallImpl.Call<bool>("payRequest", serverId, roleId, roleLevel, vipLevel, partyId, iapId, realCurrencyAmount, realCurrencyType, orderId, paymentType, rechargeVirtualCurrencyAmount);
	}

	public override void paySuccess(int serverId, string roleId, int roleLevel, int vipLevel, int partyId, string iapId, int realCurrencyAmount, string realCurrencyType, string orderId, string paymentType, int rechargeVirtualCurrencyAmount)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("paySuccess", serverId, roleId, roleLevel, vipLevel, partyId, iapId, realCurrencyAmount, realCurrencyType, orderId, paymentType, rechargeVirtualCurrencyAmount);
	}

	public override void payFail(int serverId, string roleId, int roleLevel, int vipLevel, int partyId, string iapId, int realCurrencyAmount, string realCurrencyType, string orderId, string paymentType, int rechargeVirtualCurrencyAmount)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("payFail", serverId, roleId, roleLevel, vipLevel, partyId, iapId, realCurrencyAmount, realCurrencyType, orderId, paymentType, rechargeVirtualCurrencyAmount);
	}

	public override void payCancel(int serverId, string roleId, int roleLevel, int vipLevel, int partyId, string iapId, int realCurrencyAmount, string realCurrencyType, string orderId, string paymentType, int rechargeVirtualCurrencyAmount)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("payCancel", serverId, roleId, roleLevel, vipLevel, partyId, iapId, realCurrencyAmount, realCurrencyType, orderId, paymentType, rechargeVirtualCurrencyAmount);
	}

	public override void obtainVirtualCurrency(int roleLevel,string roleId,string roleName,int partyId, int serverId, int vipLevel, int amount, int type, string des, int balance, string reason)
	{
	}

	public override void consumeVirtualCurrency(int roleLevel,string roleId,string roleName,int partyId, int serverId, int vipLevel, int amount, int type, string des, int balance, string reason)
	{
	}

	public override void LaunchPurchase(int roleLevel,string roleId,string roleName,int partyId, int serverId, int vipLevel, string iapId, string goods, int recharge_virtual_currency_amount, int realCurrencyAmount, string realCurrencyType, string cpOrderId, string extraParams)
	{
	}

	public override void Logout()
	{
	}

	public override void initAd()
	{
		if(unityCallImpl != null)
			unityCallImpl.Call("initAd");
	}

	public override void fetchBannerAd()
	{
		if(unityCallImpl != null)
			unityCallImpl.Call("fetchBannerAd");
	}

	public override void showBannerAd(int location)
	{
		if(unityCallImpl != null)
			unityCallImpl.Call("showBannerAd", location);
	}

	/// <summary>
	/// Two int arguments select the Java overload with two int parameters; the single-int overload
	/// above selects the one-parameter method.
	/// </summary>
	public override void showBannerAd(int pixX, int pixY)
	{
		if(unityCallImpl != null)
			unityCallImpl.Call("showBannerAd", pixX, pixY);
	}

	public override void fetchInterAd()
	{
		if(unityCallImpl != null)
			unityCallImpl.Call("fetchInterAd");
	}

	public override void fetchRewardAd()
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("fetchRewardAd");
	}

	public override void showInterAd()
	{
		if(unityCallImpl != null)
			unityCallImpl.Call("showInterAd");
	}

	public override void showRewardAd()
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("showRewardAd");
	}

	public override void fetchAd(string adType)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("fetchAd", adType);
	}

	public override void showAd(string adType)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("showAd", adType);
	}

	public override void closeAd(string adType)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("closeAd", adType);
	}

	/// <summary>
	/// Returns string.Empty when the bridge is missing, and otherwise whatever the Java method
	/// returns.
	/// </summary>
	public override string getConfigKeys()
	{
		string json = string.Empty;
		if (unityCallImpl != null)
			json = unityCallImpl.Call<string>("getConfigKeys");
		return json;
	}

	public override void eventBus(string JsonObject)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("eventBus", JsonObject);
	}

	public override void googleShare(string text, string imagePath, string url)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("googleShare", text, imagePath, url);
	}

	public override void facebookShare(string text, string url)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("facebookShare", text, url);
	}

	/// <summary>
	/// Shares the Java name with the two-argument facebookShare; JNI picks the overload by its
	/// parameters, here a single String.
	/// </summary>
	public override void facebookShare(string imagePath)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("facebookShare", imagePath);
	}

	public override void twitterShare(string text, string imagePath, string url)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("twitterShare", text, imagePath , url);
	}

	public override void logout()
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("logout");
		}
	}

	public override void stepStart(int stepId, string stepName, int stepUsedTime)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("stepStart", stepId, stepName, stepUsedTime);
		}
	}

	public override void stepEnd(int stepId, string stepName, int stepUsedTime)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("stepEnd", stepId, stepName, stepUsedTime);
		}
	}

	public override void accountAuthToGameTime()
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("accountAuthToGameTime");
		}
	}

	public override void initPay(int serverId, string accessToken, int accounType, string accounName, string openId)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("initPay", serverId, accessToken, accounType, accounName, openId);
		}
	}

	public override void launchPay(string iapId,string cpOrderId,string extraParams,int realCurrencyAmount,string realCurrencyType,int serverId,string roleId,string cpOpenId,string roleName,int roleLevel,int vipLevel,string paymentType)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("launchPay", iapId, cpOrderId, extraParams, realCurrencyAmount, realCurrencyType, serverId, roleId, cpOpenId, roleName, roleLevel, vipLevel, paymentType);
		}
	}

	/// <summary>
	/// Differs from the twelve-argument overload in two places: roleCreateTime is inserted after
	/// roleName and goodsName is appended. They land at positions 10 and 14 of the 14 arguments.
	/// </summary>
	public override void launchPay(string iapId,string cpOrderId,string extraParams,int realCurrencyAmount,string realCurrencyType,int serverId,string roleId,string cpOpenId,string roleName,int roleCreateTime,int roleLevel,int vipLevel,string paymentType,string goodsName)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("launchPay", iapId, cpOrderId, extraParams, realCurrencyAmount, realCurrencyType, serverId, roleId, cpOpenId, roleName, roleCreateTime, roleLevel, vipLevel, paymentType, goodsName);
		}
	}

	public override void taskStart(int taskId, string taskName, int taskUserTime, int taskStatus, int taskType)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("taskStart", taskId, taskName, taskUserTime, taskStatus, taskType);
		}
	}

	public override void taskProcessing(int taskId, string taskName, int stepId, int taskUserTime, int taskStatus, int taskType)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("taskProcessing", taskId, taskName, stepId, taskUserTime, taskStatus, taskType);
		}
	}

	public override void taskFinish(int taskId, string taskName, int taskUserTime, int taskStatus, int taskType)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("taskFinish", taskId, taskName, taskUserTime, taskStatus, taskType);
		}
	}

	public override void alterCurrency(int eventId,string eventName,string eventValue,int serverId,string roleId,int roleLevel,int vipLevel,int partyId,int currencyAmount,int currencyType,string currencyDes,int currencyBalance,string currencyReason)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("alterCurrency", eventId, eventName, eventValue, serverId, roleId, roleLevel, vipLevel, partyId, currencyAmount, currencyType, currencyDes, currencyBalance, currencyReason);
		}
	}

	/// <summary>
	/// Stores both callbacks, then registers the loader listener with Java.
	/// </summary>
	public override void setLoaderListener(Action<string> loaderSuccess,Action<string> loaderFail)
	{
		onloaderSuccess = loaderSuccess;
		onloaderFail = loaderFail;
		if (unityCallImpl != null) {
			unityCallImpl.Call("setLoaderListener");
		}
	}

	public override string getPhoneNotchInfo()
	{
		string json = string.Empty;
		if (unityCallImpl != null)
			json = unityCallImpl.Call<string>("getPhoneNotchInfo");
		return json;
	}

	/// <summary>
	/// Uses the same empty-string fallback as the other string getters.
	/// </summary>
	public override string getPhoneMessages()
	{
		string json = string.Empty;
		if (unityCallImpl != null)
			json = unityCallImpl.Call<string>("getPhoneMessages");
		return json;
	}

	public override void postCrashLog(string crashLog)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("postCrashLog", crashLog);
		}
	}

	public override void postErrorLog(string errorLog)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("postErrorLog", errorLog);
		}
	}

	public override void operateFinal(int operationId, string operationName)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("operateFinal", operationId, operationName);
		}
	}

	public override void goToWeb(string url, int ratio)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("goToWeb", url, ratio);
		}
	}

	public override void customizeEvent(int eventId, string customizeEvent)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("customizeEvent", eventId, customizeEvent);
		}
	}

	/// <summary>
	/// Same Java name as the two-argument customizeEvent; the overload is chosen by argument count.
	/// </summary>
	public override void customizeEvent(int eventId)
	{
		if (unityCallImpl != null) {
			unityCallImpl.Call("customizeEvent", eventId);
		}
	}

	/// 设置退出窗口监听
	public override void setExitWindowListen(Action<string> exitListen)
	{
		// The callback is stored only when the bridge exists, so calling this before Init leaves
		// onExitAction unchanged. No Java call is made.
		if (unityCallImpl != null)
			onExitAction = exitListen;
	}

	/// 设置 是否收集日志信息
	public override void setIsOpenCollcetLog(bool bIsCollcetLog_)
	{
		// Only records the flag; no Java method is called.
		bIsCollcetLog = bIsCollcetLog_;
	}

	/// 获取好友列表
	public override void getFriendList(Action<string> getFriendsListAction)
	{
		ongetFriendsListAction = getFriendsListAction;
		if (unityCallImpl != null)
			unityCallImpl.Call("getFriendList");
	}

	public override void logCompletedTutorialEvent(string contentId,bool success)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("logCompletedTutorialEvent", contentId, success);
	}

	/// <summary>
	/// price is a C# double and numItems an int, so the Java method needs double and int parameters
	/// in those positions.
	/// </summary>
	public override void logPurchasedEvent(string playerId, int numItems, string contentType, string contentId, string currency, double price)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("logPurchasedEvent", playerId, numItems, contentType, contentId, currency, price);
	}

	public override void logAchievedLevelEvent(string level)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("logAchievedLevelEvent", level);
	}

	public override void logJoinGroupEvent(string groupName,string groupId,string joinGroupTime)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("logJoinGroupEvent", groupName, groupId, joinGroupTime);
	}

	public override void logCreateGroupEvent(string groupName,string groupId,string createGroupTime,string groupType)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("logCreateGroupEvent", groupName, groupId, createGroupTime, groupType);
	}


	/// 重启应用
	public override void restartApp()
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("restartApp");
	}


	/// 设置前台传感器监听
	public override void setSensorListener(Action<string> gravityMsgListion, Action<string> gyroscopeMsgListion)
	{
		onGravityMsgListion = gravityMsgListion;
		onGyroscopeMsgListion = gyroscopeMsgListion;
		if (unityCallImpl != null)
			unityCallImpl.Call("setSensorListener");
	}

	/// 开启 重力感应
	public override void startGravitySensor()
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("startGravitySensor");
	}

	/// 开启 陀螺仪传感器
	public override void startGyroscopeSensor()
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("startGyroscopeSensor");
	}

	/// 前台震动 milliseconds为毫秒
	public override void startVibrate(long milliseconds)
	{
		// A C# long maps to a Java long parameter; for example, 500 means half a second.
		if (unityCallImpl != null)
			unityCallImpl.Call("startVibrate", milliseconds);
	}

	public override void initMap(Action<string> locationData)
	{
		onLocationData = locationData;
		if (unityCallImpl != null)
			unityCallImpl.Call("initMap");
	}

	public override void startLocation(int locationMode, bool gpsFirst, int httpTimeOut, int interval, bool needAddress, bool onceLocation, bool onceLocationLatest, int locationProtocol, bool sensorEnable, bool wifiScan, bool locationCacheEnable, int geoLanguage)
	{
		// Twelve arguments mixing int and bool, where bool maps to Java boolean. The order must
		// match the Java parameter list exactly.
		if (unityCallImpl != null)
			unityCallImpl.Call("startLocation", locationMode, gpsFirst, httpTimeOut, interval, needAddress, onceLocation, onceLocationLatest, locationProtocol, sensorEnable, wifiScan, locationCacheEnable, geoLanguage);
	}

	public override void stopLocation()
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("stopLocation");
	}

	public override void getCaptureCompleted(string filePath)
	{
		if (unityCallImpl != null)
			unityCallImpl.Call("getCaptureCompleted", filePath);
	}

	public override void screenshot(string filePath)
	{
		// Forwards to the same Java method name and argument as getCaptureCompleted, so the two
		// methods behave identically here.
		if (unityCallImpl != null)
			unityCallImpl.Call("getCaptureCompleted", filePath);
	}
}
