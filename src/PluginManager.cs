using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Bridge to the platform plugins. Stand-in for the native side (billing, 360 sign-in, local
/// notifications, analytics): a payment always answers unpaid, so nothing is granted and the
/// game's failure path runs; sign-in reports not signed in;
/// notifications are only recorded in pNotifications_; analytics calls do nothing.
/// </summary>
public class PluginManager : MonoBehaviour
{
	public static PluginManager shared;

	public static TARGET Target = TARGET.eLIVE;
	public static string sPackageName_ = "com.example.fishing";
	public static Continent Country = Continent.eNone;
	public static SIMType iSimType_ = SIMType.None;

	// Payment in progress (covers the UI); cleared by the game when the payment ends.
	public static bool bOnPayment_ = false;
	public static bool bOnCTMore_ = false;
	public static bool b360Logined_ = false;

	// Scheduled local notifications: iID, iSeconds, sMessage, iBadge.
	public static List<Hashtable> pNotifications_ = new List<Hashtable>();

	// There is no native plugin off the device.
	public static bool bEDITOR_
	{
		get { return Application.platform != RuntimePlatform.Android; }
	}

	void Awake()
	{
		if (shared != null) {
			Destroy(gameObject);
			return;
		}
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	// The app's cache folder (asset bundle downloads go below it).
	public static string GetCachePath()
	{
		return Path.Combine(Path.GetTempPath(), sPackageName_, "cache");
	}

	#region Payment
	public static void UP_Payment(string sProductID, string sExtra)
	{
		startPayment(sProductID);
	}

	public static void UN_Payment(string sProductID, string sExtra)
	{
		startPayment(sProductID);
	}

	public static void CT_Payment(string sProductID, string sChannelID, string sExtra)
	{
		startPayment(sProductID);
	}

	public static void Billing(string sProductID, string sExtra)
	{
		startPayment(sProductID);
	}

	public static void DoPayment360(string sPrice, string sName, string sProductID, string sExtra)
	{
		startPayment(sProductID);
	}

	static void startPayment(string sProductID)
	{
		// Unpaid: the same ending as a failed purchase in PlayerManager.didPurchase.
		bOnPayment_ = false;
		PlayerManager.shared.bPurchaseIAP_ = false;

		WarningPopupScene.iState_ = WarningState.eIAPFailed;
		WarningPopupScene.sReason_ = null;
		SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
	}
	#endregion

	#region 360 login
	public static bool CheckLogin360()
	{
		return b360Logined_;
	}
	#endregion

	#region Notification
	public static void ScheduleLocalNotification(int iID, int iSeconds, string sMessage, int iBadge)
	{
		CancelLocalNotification(iID);

		Hashtable pNoti = new Hashtable();
		pNoti.Add("iID", iID);
		pNoti.Add("iSeconds", iSeconds);
		pNoti.Add("sMessage", sMessage);
		pNoti.Add("iBadge", iBadge);
		pNotifications_.Add(pNoti);
	}

	public static void CancelLocalNotification(int iID)
	{
		pNotifications_.RemoveAll(p => (int)p["iID"] == iID);
	}

	// Follows the option: with alarms off nothing stays scheduled.
	public static void UpdateNotificationState()
	{
		if (!ConfigManager.shared.bAlarmEnabled_)
			pNotifications_.Clear();
	}
	#endregion

	// Restarts the game from the loading scene.
	public void restart(bool bReload)
	{
		AreaManager.ClearManager();
		BGMManager.ClearManager();
		CharacterManager.ClearManager();
		ConfigManager.ClearManager();
		DataManager.ClearManager();
		FishManager.ClearManager();
		FishbookManager.ClearManager();
		FishingManager.ClearManager();
		FriendManager.ClearManager();
		GUIManager.ClearManager();
		PlayerManager.ClearManager();
		QuestManager.ClearManager();
		RankingManager.ClearManager();
		RecordManager.ClearManager();
		RequestManager.ClearManager();
		SceneManager.ClearManager();
		TimeManager.ClearManager();
		TimerManager.ClearManager();
		XMLManager.ClearManager();
		SFXManager.ClearManager();

		LoadingManager.shared.fLogoTimer_ = 0f;
		LoadingManager.shared.setState(LoadingState.eInit);

		if (bReload)
			Application.LoadLevel("CPMW");
	}

	#region Analytics
	public void TDSetLevel(int iLevel) { }
	public void TDSetNickname(string sNickname) { }
	public void TDBuyItem(string sItem, int iCount, int iPrice) { }
	public void TDUseItem(string sItem, int iCount) { }
	public void TDChargeRequest(string sOrderID, string sName, int iPrice, string sCurrency, int iVirtualCash) { }
	public void TDChargeComplete(string sOrderID) { }
	public void TDQuestStart(string sQuest) { }
	public void TDQuestEnd(string sQuest) { }
	public void UseGold(int iGold, string sItem, string sReason) { }
	public void EnterArea(int iAreaID) { }
	public void FinishArea(int iAreaID) { }
	#endregion
}
