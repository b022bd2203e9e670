/*
 * Declares the virtual members that make up the SDK surface. Every member has an empty body,
 * except the three string getters, which return string.Empty. JKSDK overrides them to forward to
 * Java, so code holding a JKSDKBase reference gets platform behavior from a JKSDK instance and
 * no-ops from a plain JKSDKBase.
 */
using System;

public class JKSDKBase
{
	/// <summary>
	/// Public, unlike JKSDK's private constructor, so a plain instance can be created directly.
	/// </summary>
	public JKSDKBase () 
	{
		
	}
		
	/// <summary>
	/// Stores nothing: the callback fields exist only on JKSDK, so at this level the passed
	/// delegates are dropped.
	/// </summary>
	public virtual void SetListener(Action<string> _callback_onloginsuccess, Action<string> _callback_onlogoutsuccess, Action<string> _callback_onError) 
		{ }

	public virtual void SetAdListener(Action<string> action) { }

	public virtual void setPayListener(Action<string> paysuccess, Action<string> payfail, Action<string> paycancel, Action<string> paying) { }

	/// <summary>
	/// Only the four-callback form is declared here; the two-callback overload exists on JKSDK
	/// alone.
	/// </summary>
	public virtual void SetPayVerifyListener(Action<string> paysuccess, Action<string> payfail, Action<string> paycancel, Action<string> paying) { }

	public virtual void SetShareListener(Action<string> _callback_onsharesuccess, Action<string> _callback_onsharecancel, Action<string> _callback_onshareerror)
	{}
		
	public virtual void showLogin () { }

	/// <summary>
	/// C# takes optional-parameter defaults from the static type at the call site. JKSDK repeats
	/// the same "" default, so calls through either type see the same value.
	/// </summary>
	public virtual void appLogin(int serverId, string roleId, int roleLevel, int vipLevel, int partyId,string roleName = "") { }

	public virtual void appRegister(int serverId, string roleId, int roleLevel, int vipLevel, int partyId,string roleName = "") { }

	public virtual void roleLogin(int serverId, string roleId, string roleName, int roleCreateTime, int roleLevel, int vipRemain, int vipLevel, int svipRemain, int historyRecharge, int partyId, string currencyBalanceInfo, int vipType) { }

	public virtual void roleLogout(int serverId, string roleId, int roleLevel, int vipLevel, int partyId) { }

	public virtual void roleRegister(int serverId, string roleId, string roleName, int roleCreateTime, int roleLevel, int vipRemain, int vipLevel, int svipRemain, int historyRecharge, int partyId, string currencyBalanceInfo, int vipType) { }

	public virtual void payRequest(int serverId, string roleId, int roleLevel, int vipLevel, int partyId, string iapId, int realCurrencyAmount, string realCurrencyType, string orderId, string paymentType, int rechargeVirtualCurrencyAmount) { }

	public virtual void initPay(int serverId, string accessToken, int accounType,string accounName, string openId) { }

	public virtual void launchPay(string iapId,string cpOrderId,string extraParams,int realCurrencyAmount,string realCurrencyType,int serverId,string roleId,string cpOpenId,string roleName,int roleLevel,int vipLevel,string paymentType){}

	public virtual void launchPay(string iapId,string cpOrderId,string extraParams,int realCurrencyAmount,string realCurrencyType,int serverId,string roleId,string cpOpenId,string roleName,int roleCreateTime,int roleLevel,int vipLevel,string paymentType,string goodsName){}

	public virtual void paySuccess(int serverId, string roleId, int roleLevel, int vipLevel, int partyId, string iapId, int realCurrencyAmount, string realCurrencyType, string orderId, string paymentType, int rechargeVirtualCurrencyAmount) { }

	public virtual void payFail(int serverId, string roleId, int roleLevel, int vipLevel, int partyId, string iapId, int realCurrencyAmount, string realCurrencyType, string orderId, string paymentType, int rechargeVirtualCurrencyAmount) { }

	public virtual void payCancel(int serverId, string roleId, int roleLevel, int vipLevel, int partyId, string iapId, int realCurrencyAmount, string realCurrencyType, string orderId, string paymentType, int rechargeVirtualCurrencyAmount) { }

	public virtual void obtainVirtualCurrency(int roleLevel,string roleId,string roleName,int partyId, int serverId, int vipLevel, int amount, int type, string des, int balance, string reason) { }

	public virtual void consumeVirtualCurrency(int roleLevel,string roleId,string roleName,int partyId, int serverId, int vipLevel, int amount, int type, string des, int balance, string reason) { }

	public virtual void LaunchPurchase(int roleLevel,string roleId,string roleName,int partyId, int serverId, int vipLevel, string iapId, string goods, int recharge_virtual_currency_amount, int realCurrencyAmount, string realCurrencyType, string cpOrderId, string extraParams) { }

	public virtual void Logout() { }

	public virtual void initAd() { }

	public virtual void fetchBannerAd() { }

	public virtual void fetchInterAd() { }

	public virtual void fetchRewardAd() { }

	public virtual void showBannerAd(int location) { }

	/// <summary>
	/// The overload is chosen by argument count: one int for a location value, two ints for pixel
	/// coordinates.
	/// </summary>
	public virtual void showBannerAd(int pixX, int pixY) { }

	public virtual void showInterAd() { }

	public virtual void showRewardAd() { }

	public virtual void fetchAd(string adType) { }

	public virtual void showAd(string adType) { }

	public virtual void closeAd(string adType) { }

	/// Gets the config keys.
	public virtual string getConfigKeys()
	{
		// Returns an empty string rather than null, so callers never receive null from the base
		// version.
		return string.Empty;
	}

	/// Events the bus.
	public virtual void eventBus(string JsonObject) { }

	public virtual void googleShare(string text, string imagePath, string url) { }

	public virtual void facebookShare(string text, string url) { }

	public virtual void facebookShare(string imagePath) { }

	public virtual void twitterShare(string text, string imagePath, string url) { }

	/// <summary>
	/// Logout and logout are separate virtual members that differ only in case. JKSDK forwards only
	/// the lowercase one to Java.
	/// </summary>
	public virtual void logout() { }

	public virtual void stepStart(int stepId, string stepName, int stepUsedTime) { }

	public virtual void stepEnd(int stepId, string stepName, int stepUsedTime) { }

	public virtual void accountAuthToGameTime() { }

	public virtual void taskStart(int taskId, string taskName, int taskUserTime, int taskStatus, int taskType) { }

	public virtual void taskProcessing(int taskId, string taskName, int stepId, int taskUserTime, int taskStatus, int taskType) { }

	public virtual void taskFinish(int taskId, string taskName, int taskUserTime, int taskStatus, int taskType) { }

	public virtual void alterCurrency(int eventId,string eventName,string eventValue,int serverId,string roleId,int roleLevel,int vipLevel,int partyId,int currencyAmount,int currencyType,string currencyDes,int currencyBalance,string currencyReason) { }

	public virtual void setLoaderListener(Action<string> loaderSuccess, Action<string> loaderFail) { }

	/// Gets the phone notch info.
	public virtual string getPhoneNotchInfo()
	{
		return string.Empty;
	}

	/// Gets the phone messages.
	public virtual string getPhoneMessages()
	{
		return string.Empty;
	}

	/// Posts the crash log.
	public virtual void postCrashLog(string crashLog) { }

	/// Posts the error log.
	public virtual void postErrorLog(string errorLog) { }

	public virtual void operateFinal(int operationId, string operationName) { }

	public virtual void goToWeb(string url, int ratio) { }

	public virtual void customizeEvent(int eventId, string customizeEvent) { }

	public virtual void customizeEvent(int eventId) { }

	/// <summary>
	/// Does nothing here; JKSDK stores the callback only when its bridge exists.
	/// </summary>
	public virtual void setExitWindowListen(Action<string> exitListen) { }

	/// <summary>
	/// Does nothing here; JKSDK writes its collection flag without calling Java.
	/// </summary>
	public virtual void setIsOpenCollcetLog(bool bIsCollcetLog_) { }

	public virtual void getFriendList(Action<string> getFriendsListAction) { }

	public virtual void logCompletedTutorialEvent(string contentId,bool success) { }

	public virtual void logPurchasedEvent(string playerId, int numItems, string contentType, string contentId, string currency, double price) { }

	public virtual void logAchievedLevelEvent(string level) { }

	public virtual void logJoinGroupEvent(string groupName,string groupId,string joinGroupTime) { }

	public virtual void logCreateGroupEvent(string groupName,string groupId,string createGroupTime,string groupType) { }

	public virtual void restartApp() { }

	public virtual void setSensorListener(Action<string> gravityMsgListion, Action<string> gyroscopeMsgListion) { }

	public virtual void startGravitySensor() { }

	public virtual void startGyroscopeSensor() { }

	/// <summary>
	/// The long parameter carries milliseconds, and JKSDK passes it to Java unchanged.
	/// </summary>
	public virtual void startVibrate(long milliseconds) { }

	public virtual void initMap(Action<string> locationData) { }
	/// <summary>
	/// Twelve parameters in a fixed order, which the JKSDK override passes to Java in the same
	/// order.
	/// </summary>
	public virtual void startLocation (int locationMode, bool gpsFirst, int httpTimeOut, int interval, bool needAddress, bool onceLocation, bool onceLocationLatest, int locationProtocol, bool sensorEnable, bool wifiScan, bool locationCacheEnable, int geoLanguage) { }

	public virtual void stopLocation () { }

	public virtual void getCaptureCompleted(string filePath) { }
	/// <summary>
	/// Same signature as getCaptureCompleted; JKSDK routes both to one Java method.
	/// </summary>
	public virtual void screenshot(string filePath) { }

}
