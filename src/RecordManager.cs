/*
 * Stores string records in Unity's PlayerPrefs, with each key suffixed by the current member ID;
 * while bEncrypt_ is set, key and value pass through J9Crypt. save only queues into pRecords_, and
 * Update writes one queued entry about every 0.3 seconds. load checks the queue before
 * PlayerPrefs, and pause or quit writes the whole queue. A member ID is also stored per device
 * together with the device identifier. restoreMemberID and setUDID scan an XML file under the
 * app's Android shared_prefs folder and pick one account when several are found.
 */
using UnityEngine;
using System.IO;
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

public class RecordManager : MonoBehaviour
{
	public static RecordManager shared;

	private string sUDID_ = string.Empty;
	/// <summary>
	/// Reads SystemInfo.deviceUniqueIdentifier on every access; the sUDID_ field, which setUDID
	/// fills, is not read here.
	/// </summary>
	public string sUDID
	{ get { return SystemInfo.deviceUniqueIdentifier; } } 

	public Dictionary<string,string> pRecords_ = new Dictionary<string, string>();
	/// <summary>
	/// Seconds between two writes from the queue; saveRecord restarts the timer.
	/// </summary>
	private float fRecordTIme_ = 0.3f;
	private float fTimer_ = 0;

	/***
	use only debug

	set pc & mobile true
	***/ 
	public static bool bEncrypt_ = true;

	// Use this for initialization
	void Awake()
	{
		if (shared == null) {
			shared = this;
			DontDestroyOnLoad(this.gameObject);
		} else {
			DestroyImmediate(this.gameObject);
			return;
		}
	
		useGUILayout = false;
	}
	
	void Start()
	{
		useGUILayout = false;
	}

	public static void ClearManager()
	{
		if (null != shared)
		{
			shared.clearManager();
		}
	}

	void clearManager()
	{
	}

	public void save( RecordKey iKey, string sValue )
	{
		// The enum name becomes the key, for example ePlayer.
		save( iKey.ToString(), sValue );
	}

	public void save( string sKey, string sValue )
	{
		// With no member ID, nothing is queued or saved. Example: key ePlayer for member 123
		// becomes ePlayer123, encrypted first when bEncrypt_ is set.
		if (!string.IsNullOrEmpty(PlayerManager.shared.memberID))
		{
			sKey += PlayerManager.shared.memberID;

			if (bEncrypt_) {

				saveRecord( J9Crypt.EncryptAES(sKey), J9Crypt.EncryptAES(sValue) );
			} else {

				saveRecord( sKey, sValue );
			}

			// saveRecord only queues, so this Save commits earlier PlayerPrefs writes, not sValue
			// itself.
			PlayerPrefs.Save ();

		}
	}

	private void saveRecord( string sKey, string sValue )
	{
		// Restarting the timer means a steady stream of saves delays Update's next write.
		fTimer_ = 0;

		// A later save for the same key replaces the queued value, so only the last one reaches
		// PlayerPrefs.
		if (pRecords_.ContainsKey (sKey))
			pRecords_ [sKey] = sValue;
		else
			pRecords_.Add (sKey, sValue);
	}

	public string load( RecordKey iKey )
	{
		return load( iKey.ToString() );
	}

	public string load( string sKey )
	{
		if (!string.IsNullOrEmpty(PlayerManager.shared.memberID))
		{
			sKey += PlayerManager.shared.memberID;

			// The key is built and encrypted the same way as in save before the lookup.
			if (bEncrypt_) {

				return J9Crypt.DecryptAES( loadRecord( J9Crypt.EncryptAES(sKey) ) );
			} else {

				return loadRecord( sKey );
			}
		}
		
		// Also returned when no member ID is set.
		return string.Empty;
	}

	private string loadRecord( string sKey )
	{
		// The queue is checked first, so a value saved but not yet written wins over the older
		// PlayerPrefs copy.
		if (pRecords_.ContainsKey (sKey)) {
		
			return pRecords_ [sKey];
		}
		if (PlayerPrefs.HasKey(sKey))
		{
			return PlayerPrefs.GetString(sKey);
		}

		return string.Empty;
	}
	
	public string getMemberID()
	{
		// Both branches read one entry per device, stored as memberID@deviceid; they differ only
		// in passing key and value through J9Crypt.
		if (! bEncrypt_) {

			string sKey = "local_id@" + sUDID;
			
			if (PlayerPrefs.HasKey(sKey))
			{
				string [] s = PlayerPrefs.GetString(sKey).Split ('@');
				
				if ( s.Length >= 2 ) {

					string sUdid = string.Empty;
					
					// Parts after the first are joined back with @, so a device ID that contains @
					// still compares whole. Example: m1@ab@cd splits into m1, ab, cd, giving sUdid
					// ab@cd, and m1 is returned only if that equals the current device ID.
					for( int i=1; i<s.Length-1; i++ ) {
						
						sUdid = sUdid + s[i] + "@";
					}
					sUdid += s[ s.Length-1 ];

					if (sUDID == sUdid) {

						return s[0];
					}
					
				}
				
			}
			
			// Returned when the entry is missing, has fewer than two parts, or names another
			// device.
			return string.Empty;

		} else {

			string sKey = J9Crypt.EncryptAES("local_id@" + sUDID);

			if (PlayerPrefs.HasKey(sKey))
			{
				string [] s = J9Crypt.DecryptAES( PlayerPrefs.GetString(sKey) ).Split ('@');

				if ( s.Length >= 2 ) {
					
					string sUdid = string.Empty;
					
					for( int i=1; i<s.Length-1; i++ ) {
						
						sUdid = sUdid + s[i] + "@";
					}
					sUdid += s[ s.Length-1 ];
					
					if (sUDID == sUdid) {
						
						return s[0];
					}
					
				}
				
			}

			return string.Empty;
		}
	}

	public void saveMemberID( string sMemberID )
	{
		if (! bEncrypt_) {
			
			string sKey = "local_id@" + sUDID;
			
			// Written to PlayerPrefs at once, bypassing the queue, and PlayerPrefs.Save is not
			// called here.
			PlayerPrefs.SetString( sKey, sMemberID + "@" + sUDID );
			
		} else {
			
			string sKey = J9Crypt.EncryptAES("local_id@" + sUDID);
			
			PlayerPrefs.SetString( sKey, J9Crypt.EncryptAES(sMemberID + "@" + sUDID) );
		}
	
	}

	private void setUDID()
	{
		// Each child of the file's map element names a stored key in its name attribute; the keys
		// are collected first, then read back through PlayerPrefs.
		string pnfPath = "/data/data/" + PluginManager.sPackageName_ + "/shared_prefs/" + PluginManager.sPackageName_ + ".xml";
		
		if (!File.Exists (pnfPath)) {
			
			Log.Print( "no file : " + pnfPath );
			
			sUDID_ = SystemInfo.deviceUniqueIdentifier;
			
			return;
		}
		
		Log.Print( "file : " + pnfPath );
		
		XmlDocument pXmlDoc = new XmlDocument();
		pXmlDoc.XmlResolver = null;

		pXmlDoc.Load( pnfPath );

		List<string> keys = new List<string> ();

		XmlNode pStart = pXmlDoc ["map"];

		foreach ( XmlNode pChild in pStart )
		{
			string sKey = XMLManager.sGetAttribute ( pChild , "name", "key" );

			keys.Add ( sKey );
		}


		Dictionary<string,string> userPairs = new Dictionary<string, string> ();

		foreach( string sKey in keys )
		{

			string [] sPair = extractPair ( sKey );


			// Only the first entry per member ID is kept.
			if( sPair != null && !userPairs.ContainsKey ( sPair[0] ) )
			{
				userPairs.Add ( sPair[0], sPair[1] );
			}
		}

		// Zero entries fall back to the device identifier, and one entry gives its device ID.
		// Several entries go to getUDIDofHighestLevel, which again falls back when no entry has a
		// readable level.
		if (userPairs.Count == 0)
		{
			Log.Print ( "0: zero pairs" );

			sUDID_ = SystemInfo.deviceUniqueIdentifier;
		}
		else if (userPairs.Count == 1)
		{
			Log.Print ( "0: 1 pairs" );

			foreach( KeyValuePair<string,string> pair in userPairs )
			{
				sUDID_ = pair.Value;

				Log.Print ( "1: udid = " + pair.Value );
			}
		}
		else
		{
			Log.Print ( "0: 2 pairs" );

			sUDID_ = getUDIDofHighestLevel( userPairs );
			if (string.IsNullOrEmpty(sUDID_))
			{
				sUDID_ = SystemInfo.deviceUniqueIdentifier;
			}
		}

	}

	private string[] extractPair( string sKey )
	{
		// Stays null when the key is not a local_id entry or its value has fewer than two @ parts.
		string [] sPair = null;

		string sTarget = sKey;
		if (bEncrypt_) {

			sTarget = J9Crypt.DecryptAES( sKey );
		}

		Log.Print ( sTarget );

		// Matches keys written by saveMemberID, whose plain form begins with local_id@.
		if (sTarget.Contains ("local_id")) {

			string[] userPair = null;

			if (bEncrypt_) {

				Log.Print ( J9Crypt.DecryptAES( PlayerPrefs.GetString( sKey ) ) );
				Log.Print ( PlayerPrefs.GetString( sKey ) );
				userPair = J9Crypt.DecryptAES( PlayerPrefs.GetString( sKey ) ).Split ('@');
			} else {

				Log.Print ( PlayerPrefs.GetString( sKey ) );
				userPair = PlayerPrefs.GetString( sKey ).Split ('@');
			}

			Log.Print ( userPair.Length );

			if ( userPair != null && userPair.Length >= 2 ) 
			{
				string sUdid = string.Empty;
				
				for (int j=1; j<userPair.Length-1; j++) {
					
					sUdid = sUdid + userPair [j] + "@";
				}
				// Same rejoin as getMemberID: the first part is the member ID, and the rest,
				// joined with @, is the device ID.
				sUdid += userPair [userPair.Length - 1];

				sPair = new string[2];
				sPair[0] = userPair[0];
				sPair[1] = sUdid;
			}
		}

		return sPair;
	}

	private string getUDIDofHighestLevel( Dictionary<string,string> pPairs )
	{
		string sUDID = string.Empty;
		int iHighestLevel = -1;

		foreach( KeyValuePair<string,string> pair in pPairs )
		{
			string sValue = string.Empty;

			// Reads the member's ePlayer record straight from PlayerPrefs, not from the queue.
			string pPlayerKey = RecordKey.ePlayer.ToString() + pair.Key;

		

			if (bEncrypt_) {
				
				sValue =  J9Crypt.DecryptAES( PlayerPrefs.GetString( J9Crypt.EncryptAES( pPlayerKey ) ) );
			} else {
				
				sValue = PlayerPrefs.GetString ( pPlayerKey );
			}

			Log.Print ( "1: "+ sValue );
			Log.Print ( "2: "+ PlayerPrefs.HasKey( J9Crypt.EncryptAES( pPlayerKey ) ) );
			Log.Print ( "3: "+ PlayerPrefs.GetString ( J9Crypt.EncryptAES( pPlayerKey ) ) );

			if (!string.IsNullOrEmpty (sValue)) {

				Hashtable pData = (Hashtable)Procurios.Public.JSON.JsonDecode( sValue );

				// The decoded number is unboxed as double before the int cast, matching how the
				// code reads every JSON number here.
				int iLevel = (int)((double)pData["iLevel"]);


				// The test is strictly greater, so among equal levels the first pair in
				// enumeration order wins; if no pair has a record, an empty string is returned.
				if (iLevel > iHighestLevel) {

					iHighestLevel = iLevel;
					sUDID = pair.Value;
				}

			} else {
				
				Log.Print ( "4: no key" );
			}

		}

		return sUDID;
	}

	public string restoreMemberID()
	{

		string pnfPath = "/data/data/" + PluginManager.sPackageName_ + "/shared_prefs/" + PluginManager.sPackageName_ + ".xml";
		
		if (!File.Exists (pnfPath)) {
			
			Log.Print( "no file : " + pnfPath );
			
			return string.Empty;
		}
		
		Log.Print( "file : " + pnfPath );
		
		XmlDocument pXmlDoc = new XmlDocument();
		pXmlDoc.XmlResolver = null;
		
		pXmlDoc.Load( pnfPath );
		
		List<string> keys = new List<string> ();
		
		XmlNode pStart = pXmlDoc ["map"];
		
		foreach ( XmlNode pChild in pStart )
		{
			string sKey = XMLManager.sGetAttribute ( pChild , "name", "key" );
			
			keys.Add ( sKey );
		}
		
		
		// Keyed by member ID, keeping the first info found per ID.
		Dictionary<string,Hashtable> playerInfos = new Dictionary<string, Hashtable> ();
		
		foreach( string sKey in keys )
		{
			
			Hashtable sPlayerInfo = extractPlayerInfo ( sKey );

			if( sPlayerInfo != null && sPlayerInfo.Count > 0 && !playerInfos.ContainsKey ( (string)sPlayerInfo["id"] ) )
			{
				playerInfos.Add ( (string)sPlayerInfo["id"], (Hashtable)sPlayerInfo["info"] );
			}
		}
		
		if (playerInfos.Count == 0)
		{
			Log.Print ( "0: no playerinfo" );
			
			return string.Empty;
		}
		else if (playerInfos.Count == 1)
		{
			Log.Print ( "0: 1 no playerinfo" );
			
			foreach( KeyValuePair<string,Hashtable> pair in playerInfos )
			{
				Log.Print ( "memberID : " + pair.Key + " ,  level : " + pair.Value["level"].ToString() );

				return pair.Key;
			}
		}
		else
		{

			Log.Print ( "0: 2 mo no playerinfo" );
			
			string tempID = string.Empty;
			int maxLv = -1;
			int maxPackage = -1;
			int maxCashBuy = -1;
			int maxExp = -1;
			int maxCash = -1;
			int maxGold = -1;
			
			// Picks the account by comparing level, package, cashbuy, exp, cash and gold in that
			// order, each later field only breaking a tie in all earlier ones. Example: A and B
			// both at level 10, A with package 1 and B with package 2, so B wins whatever its exp
			// or gold. A full tie keeps the earlier entry.
			foreach( KeyValuePair<string,Hashtable> info in playerInfos )
			{
				int iLevel = int.Parse (info.Value["level"].ToString());
				int iPackage = int.Parse (info.Value["package"].ToString());
				int iCashBuy = int.Parse (info.Value["cashbuy"].ToString());
				int iExp = int.Parse (info.Value["exp"].ToString());
				int iCash = int.Parse (info.Value["cash"].ToString());
				int iGold = int.Parse (info.Value["gold"].ToString());
				
				Log.Print ( "memberID : " + info.Key + " ,  level : " + iLevel.ToString() + " ,  package : " + iPackage.ToString() + " ,  exp : " + iExp.ToString() + " ,  gold : " + iGold.ToString() + " ,  cash : " + iCash.ToString() );
				
				if (iLevel < maxLv) {
					continue;
				} else if (iLevel > maxLv) {
					Log.Print ( "memberID : " + info.Key + " from " + tempID + " on  level : " + iLevel.ToString() + " > " + maxLv.ToString() );
					maxLv = iLevel;
					maxPackage = iPackage; maxCashBuy = iCashBuy; maxExp = iExp; maxCash = iCash; maxGold = iGold;
					tempID = info.Key;
				} else {
					// The later maxima are compared only on ties, and are set to the new leader's
					// values when an earlier field takes over.
					if (iPackage < maxPackage) {
						continue;
					} else if (iPackage > maxPackage) {
						Log.Print ( "memberID : " + info.Key + " from " + tempID + " on  package : " + iPackage.ToString() + " > " + maxPackage.ToString() );
						maxPackage = iPackage;
						maxCashBuy = iCashBuy; maxExp = iExp; maxCash = iCash; maxGold = iGold;
						tempID = info.Key;
					} else {
						if (iCashBuy < maxCashBuy) {
							continue;
						} else if (iCashBuy > maxCashBuy) {
							Log.Print ( "memberID : " + info.Key + " from " + tempID + " on  cahsbuy : " + iCashBuy.ToString() + " > " + maxCashBuy.ToString() );
							maxCashBuy = iCashBuy;
							maxExp = iExp; maxCash = iCash; maxGold = iGold;
							tempID = info.Key;
						} else {
							if (iExp < maxExp) {
								continue;
							} else if (iExp > maxExp) {
								Log.Print ( "memberID : " + info.Key + " from " + tempID + " on  exp : " + iExp.ToString() + " > " + maxExp.ToString() );
								maxExp= iExp;
								maxCash = iCash; maxGold = iGold;
								tempID = info.Key;
							} else {
								if (iCash < maxCash) {
									continue;
								} else if (iCash > maxCash) {
									Log.Print ( "memberID : " + info.Key + " from " + tempID + " on  cash : " + iCash.ToString() + " > " + maxCash.ToString() );
									maxCash = iCash;
									maxGold = iGold;
									tempID = info.Key;
								} else {
									if (iGold < maxGold) {
										continue;
									} else if (iGold > maxGold) {
										Log.Print ( "memberID : " + info.Key + " from " + tempID + " on  gold : " + iGold.ToString() + " > " + maxGold.ToString() );
										maxGold = iGold;
										tempID = info.Key;
									} else {
									}
								}
							}
						}
						
					}
					
				}
			}
			
			return tempID;
		}
		
		
		return string.Empty;
	}

	private Hashtable extractPlayerInfo( string sKey )
	{
		
		// Keys that are not ePlayer records return this empty table, which restoreMemberID skips
		// by its Count check.
		Hashtable playerInfo = new Hashtable ();
		
		string sTarget = sKey;
		if (bEncrypt_) {
			
			sTarget = J9Crypt.DecryptAES( sKey );
		}
		
		Log.Print ( sTarget );
		
		if (sTarget.Contains ("ePlayer")) {

			// The member ID is the plain key with every occurrence of ePlayer removed.
			string sMemberID = sTarget.Replace( "ePlayer", string.Empty );
			playerInfo.Add ("id", sMemberID);
			
			string sPlayerInfo = string.Empty;
			
			if (bEncrypt_) {
				
				sPlayerInfo = J9Crypt.DecryptAES( PlayerPrefs.GetString( sKey ) );
			} else {
				
				sPlayerInfo = PlayerPrefs.GetString( sKey );
			}

			Hashtable pInfo = new Hashtable ();

			Hashtable pData = (Hashtable)Procurios.Public.JSON.JsonDecode( sPlayerInfo );

			// All four fields must be present; otherwise null is returned and the account is left
			// out.
			if( pData == null || !pData.ContainsKey("iLevel") || !pData.ContainsKey("iExp") || !pData.ContainsKey("iCash") || !pData.ContainsKey("iGold"))
				return null;

			pInfo.Add( "level", (int)((double)pData["iLevel"]));
			pInfo.Add( "exp",(int)((double)pData["iExp"]));
			pInfo.Add( "cash",(int)((double)pData["iCash"]));
			pInfo.Add( "gold",(int)((double)pData["iGold"]));

			/***
			eStat10	iap구매
			[iapbuy_package_01][iapbuy_package_13]

			eStat20 캐쉬구매
			[buycash_cash_01][buycash_cash_01][buycash_cash_02][buycash_cash_03][buycash_cash_04][buycash_cash_05][buycash_cash_06][buycash_cash_07][buycash_cash_08]
	
 			***/

			string sPackageStat = string.Empty;
			string sPackageStatKey = "eStat10" + sMemberID;
			if (bEncrypt_) {
				
				sPackageStat = J9Crypt.DecryptAES( PlayerPrefs.GetString( J9Crypt.EncryptAES( sPackageStatKey ) ) );
			} else {
				
				sPackageStat = PlayerPrefs.GetString( sPackageStatKey );
			}

		

			Hashtable pStats1 = (Hashtable)Procurios.Public.JSON.JsonDecode( sPackageStat );

			// package is the sum of two purchase counters from the member's eStat10 record; a
			// missing record or counter adds 0.
			int packageCount = 0;
			if( pStats1 != null )
			{
				if( pStats1.ContainsKey("iapbuy_package_01"))
					packageCount += (int)((double)pStats1["iapbuy_package_01"]);
				if( pStats1.ContainsKey("iapbuy_package_13"))
					packageCount += (int)((double)pStats1["iapbuy_package_13"]);

			}

			pInfo.Add( "package", packageCount);

			string sStat2 = string.Empty;
			string sStatKey2 = "eStat20" + sMemberID;
			if (bEncrypt_) {
				
				sStat2 = J9Crypt.DecryptAES( PlayerPrefs.GetString( J9Crypt.EncryptAES( sStatKey2 ) ) );
			} else {
				
				sStat2 = PlayerPrefs.GetString( sStatKey2 );
			}

			Hashtable pStats2 = (Hashtable)Procurios.Public.JSON.JsonDecode( sStat2 );

			// cashbuy weights each counter: 01 by 6, 02 by 12, 03 by 18, 04 by 30, 05 by 50 and 06
			// by 100. Example: two of 01 and one of 04 give 2 * 6 + 1 * 30 = 42.
			int iCashCount = 0;
			if( pStats2 != null )
			{
				if( pStats2.ContainsKey("buycash_cash_01"))
					iCashCount += (int)((double)pStats2["buycash_cash_01"]) * 6;
				if( pStats2.ContainsKey("buycash_cash_02"))
					iCashCount += (int)((double)pStats2["buycash_cash_02"]) * 12;
				if( pStats2.ContainsKey("buycash_cash_03"))
					iCashCount += (int)((double)pStats2["buycash_cash_03"]) * 18;
				if( pStats2.ContainsKey("buycash_cash_04"))
					iCashCount += (int)((double)pStats2["buycash_cash_04"]) * 30;
				if( pStats2.ContainsKey("buycash_cash_05"))
					iCashCount += (int)((double)pStats2["buycash_cash_05"]) * 50;
				if( pStats2.ContainsKey("buycash_cash_06"))
					iCashCount += (int)((double)pStats2["buycash_cash_06"]) * 100;
			}
			pInfo.Add( "cashbuy", iCashCount);
			
			playerInfo.Add ("info", pInfo);
		}
		
		return playerInfo;
	}
	
	void Update()
	{
		// Writes and saves at most one queued entry per interval.
		if ( pRecords_.Count > 0 ) {

			fTimer_ += Time.deltaTime;

			if (fTimer_ > fRecordTIme_) {

				fTimer_ = 0;

				string sTargetKey = string.Empty;
				// Takes the first entry in enumeration order and removes it after the loop,
				// because a Dictionary cannot be changed while it is being enumerated.
				foreach (KeyValuePair<string,string> pair in pRecords_) {

					PlayerPrefs.SetString( pair.Key, pair.Value );
					PlayerPrefs.Save ();

					sTargetKey = pair.Key;
					break;
				}

				if ( !string.IsNullOrEmpty(sTargetKey) ) {


					pRecords_.Remove ( sTargetKey );

				}
				
			}

		}


	}

	void OnApplicationPause( bool pause )
	{
		if (pause) {
			
			// Writes the whole queue when the app is paused, so queued values are not left waiting
			// for Update.
			saveAll();
		}
	}
	
	void OnApplicationQuit()
	{
		
		saveAll();
	}

	private void saveAll()
	{
		// Writes every queued entry, saves once, then empties the queue.
		if (pRecords_.Count > 0) {
			
			foreach (KeyValuePair<string,string> pair in pRecords_) {
				
				PlayerPrefs.SetString( pair.Key, pair.Value );
				
			}
			
			PlayerPrefs.Save ();
			
			pRecords_.Clear ();
		}
	}
	
}
