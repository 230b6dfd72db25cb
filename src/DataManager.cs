/*
 * Loads the game's configuration and data tables at startup, keeps them in memory, and manages
 * asset bundle downloads and loading. loadVersion reads a version XML and parseVersion uses it to
 * set event flags, tips and garbage settings, and to queue remote bundle downloads. Each data
 * parser then fills its tables and asks LoadingManager, through a 0.1 second TimerManager call, to
 * move to the next loading state. Remote downloads run one at a time from the head of
 * pBundlesRequests_, in the cycle requestCDN, gotCDN, start, then checkDownloadUpdates saving the
 * result. Local bundle loads are queued in pBundlesLocalRequests_, advanced each Update and kept
 * in the ref-counted pBundles_ map, which GetResource searches before the Resources folder. Update
 * also refreshes registered PValue and GarbageData objects a few per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;

/// <summary>
/// Runs as one instance that survives scene loads. The bundle map, the download queues, the refresh
/// lists and most flags are static, so they are shared by every caller and outlive any single
/// instance.
/// </summary>
public class DataManager : MonoBehaviour
{
	////////////////////////////////////////////
	// variables
	////////////////////////////////////////////
	
	// -- statics --
	public static DataManager shared = null;
    /// <summary>
    /// Set in Awake to the same text as shortVersion, which leaves out the build number.
    /// </summary>
    public static string sClientVersion_;
    /// <summary>
    /// This flag and the next two are read from the Event node of the version XML in parseVersion,
    /// with false as the default.
    /// </summary>
    public static bool bCompetitionBonusOn_ = false;
    public static bool bInviteEventOn_ = false;
	public static bool bCretaEvent_ = false;
    public static bool bGiftAvailable_ = false;
    public static bool bHardmodeQuestAvailable_ = false;
	public static bool  bBingoQuestAvailable_ = false;
    /// <summary>
    /// Read from the item XML root attribute "buyconfirm" in parseItemData, with false as the
    /// default.
    /// </summary>
    public static bool bBuyConfirm_ = false;
    /// <summary>
    /// When true, loadVersion and loadData read XML through XMLManager.LoadData instead of
    /// downloading it from sDataServerURL_. setTarget sets it for the live, QA and sales targets
    /// and leaves it unchanged for dev.
    /// </summary>
    public static bool bLocalData_ = false;
    /// <summary>
    /// Inserted into every web data URL in loadData, between the server URL and the file name.
    /// </summary>
    public static string sDataVersion_ = "1.8.0";
    /// <summary>
    /// Appended only to the long version string, not to shortVersion or sClientVersion_.
    /// </summary>
    public static string sBuild_ = "0810";
    public static bool bDebug_ = true;
    /// <summary>
    /// setTarget replaces this value and the next one for each known target.
    /// </summary>
    public static string sDataServerURL_ = "http://data.example/mobile/";
    public static string sResouceServerURL_ = "http://files.example/resource/live/";
	/// <summary>
	/// Suffix appended to every version string. setTarget picks it for each target before Awake
	/// builds sClientVersion_.
	/// </summary>
	public static string sPostfix_ = string.Empty;
	/// <summary>
	/// parseVersion overwrites this value and bUseBackup_ from the Updates node of the version XML.
	/// </summary>
	public static string sBackupResourceURL_ = "http://fileshare.example:9999/CPMW_M/Data_CN/";
	public static bool bUseBackup_ = false;
	/// <summary>
	/// Loaded bundles keyed by bundle key, each with a reference count. GetResource searches every
	/// entry, and removeAssetbundleForKey unloads an entry when its count drops to zero or below.
	/// </summary>
	public static Dictionary<string, AssetBundleRef> pBundles_ = new Dictionary<string, AssetBundleRef>();
    /// <summary>
    /// Remote download queue. Only element 0 is ever active; it is removed once it has downloaded
    /// and saved, and then the next one is started.
    /// </summary>
    public static List<AssetBundleRequest> pBundlesRequests_ = new List<AssetBundleRequest>();
    /// <summary>
    /// Local bundle load queue, worked head first by updateLocalDownload on each frame.
    /// </summary>
    public static List<AssetBundleRequest> pBundlesLocalRequests_ = new List<AssetBundleRequest>();
    /// <summary>
    /// Total number of queued downloads, set at the end of parseVersion and used for the "n/total"
    /// progress text in checkDownloadUpdates.
    /// </summary>
    public static int iRequestCount_ = 1;
    /// <summary>
    /// Maps each bundle key to its file path in the local cache. parseVersion fills it, and the
    /// startLocalDownloadUpdate methods use it to know where to load a key from.
    /// </summary>
    public static Dictionary<string, string> pBunblePathDic_ = new Dictionary<string, string>();
	/// <summary>
	/// PlayerPrefs names of the form "&lt;key&gt;_version", collected by needToDownloadPackage.
	/// Backup takes a snapshot of their values.
	/// </summary>
	private static List<string> pDataVersionsKeys_ = new List<string>();
    public static XmlDocument pDoc_ = null;
    /// <summary>
    /// Snapshot of version PlayerPrefs made by Backup, which Restore writes back and then clears.
    /// </summary>
    public static Dictionary<string, string> pAssetbundlePathBackup_ = new Dictionary<string, string>();
	
	
	// -- publics --
    public int iHighCount_ = 0;
    public int iActiveCount_ = 0;
    public int iGarbageCount_ = 0;	
    /// <summary>
    /// Created in parseItemData3 only when the item XML has a LuckyBags node; otherwise it stays
    /// null.
    /// </summary>
    public LuckyBagManager pLuckyBagManager_ = null;
    /// <summary>
    /// Maps an asset file name without extension to its path relative to Resources. Awake creates
    /// it empty through collectAssetInfo, and GetResource uses it as a fallback lookup.
    /// </summary>
    public Dictionary<string, string>	pAssetDatabase_ = null;
    public List<string> pKeys_ = new List<string>();
    public List<string> pPaths_ = new List<string>();
    /// <summary>
    /// Objects visited round-robin in Update, at most iIterationCount_ per frame; null entries are
    /// dropped during the visit.
    /// </summary>
    public static List<GarbageData> pGarbages_ = new List<GarbageData>();
    /// <summary>
    /// Removals staged by RemoveGarbage. Update applies them after its sweep, so the sweep and its
    /// cursor never see a list being changed by an outside caller partway through.
    /// </summary>
    public static List<GarbageData> pGarbagesToRemove_ = new List<GarbageData>();
    /// <summary>
    /// Set from the "count" attribute of the GCount node in the version XML, with 50 as the
    /// default.
    /// </summary>
    public static int iGarbageMax = 50;
	
	
	// -- privates --
    private int iMajor_ = 1;
    private int iMinor_ = 8;
    private int iContent_ = 1;
    /// <summary>
    /// Version XML file name; setTarget switches it for each target.
    /// </summary>
    private string sVersionFile_ = "CPMW_VERSION.xml";	
    /// <summary>
    /// Number of garbage sweep steps per frame. parseVersion sets it from the GCount "iter"
    /// attribute, with 10 as the default.
    /// </summary>
    private static int iIterationCount_ = 10;
    /// <summary>
    /// Passed by reference to GarbageData.AllocGarbageList in Start.
    /// </summary>
    private List<GarbageData> pGs = new List<GarbageData>();
    /// <summary>
    /// Round-robin cursor into pPValueHigh_; it wraps to 0 when it reaches the end.
    /// </summary>
    private static int iHigh_ = 0;
    /// <summary>
    /// Round-robin cursor into pGarbages_; it advances and wraps the same way as iHigh_.
    /// </summary>
    private static int iGarbage_ = 0;
   
    // datas
    private string sCharacterDataVersion_ = "0.0.0";
    private string sFishingDataVersion_ = "0.0.0";
    private string sFishDataVersion_ = "0.0.0";
    private string sItemDataVersion_ = "0.0.0";
    private string sStatDataVersion_ = "0.0.0";
    private string sQuestDataVersion_ = "0.0.0";
    private string sTextDataVersion_ = "0.0.0";
	/// <summary>
	/// Item XML document kept from parseItemData, so parseItemData2, parseItemData3, parseItemData4
	/// and loadVendingTable can read later sections. It must be set before any of them runs.
	/// </summary>
	private XmlNode pItemRoot_ = null;

	// -- lists --
    public static List<PValue> pPValueHigh_ = new List<PValue>();
    /// <summary>
    /// One-shot refresh queue. Update refreshes element 0 once and removes it, and
    /// AddPValueToRefresh keeps entries unique.
    /// </summary>
    public static List<PValue> pPValueActive_ = new List<PValue>();
    /// <summary>
    /// Resources folder path, set in collectAssetInfo and stripped from file paths in
    /// collectInfoFromDirectory.
    /// </summary>
    private string sResourcePath_ = null;

    // play related resources
    public int iDataCount_ = 9;
    /// <summary>
    /// Each item table is keyed by its entry's sName_ and filled with Dictionary.Add, so a repeated
    /// name in the XML throws while parsing. The cash table is the exception, because it skips
    /// duplicates.
    /// </summary>
    public Dictionary<string, RodData> pRodDatas_ = new Dictionary<string, RodData>();
    public Dictionary<string, ReelData> pReelDatas_ = new Dictionary<string, ReelData>();
    public Dictionary<string, LineData> pLineDatas_ = new Dictionary<string, LineData>();
    public Dictionary<string, BaitData> pBaitDatas_ = new Dictionary<string, BaitData>();
	public Dictionary<string, ShipData> pShipDatas_ = new Dictionary<string, ShipData>();
	public Dictionary<string, TokenData> pTokenDatas_ = new Dictionary<string, TokenData>();
    public Dictionary<string, AMaterialData> pAMaterialDatas_ = new Dictionary<string, AMaterialData>();
    public Dictionary<string, EStoneData> pEStoneDatas_ = new Dictionary<string, EStoneData>();
    public Dictionary<string, EMaterialData> pEMaterialDatas_ = new Dictionary<string, EMaterialData>();
    public Dictionary<string, CouponData> pCouponDatas_ = new Dictionary<string, CouponData>();
	public Dictionary<string, SpecialData> pSpecialDatas_ = new Dictionary<string, SpecialData>();
    public Dictionary<string, LuckyBagData> pLuckyBagDatas_ = new Dictionary<string, LuckyBagData>();
    public Dictionary<string, TopData> pTopDatas_ = new Dictionary<string, TopData>();
    public Dictionary<string, BottomData> pBottomDatas_ = new Dictionary<string, BottomData>();
    public Dictionary<string, HatData> pHatDatas_ = new Dictionary<string, HatData>();
    public Dictionary<string, GloveData> pGloveDatas_ = new Dictionary<string, GloveData>();
    public Dictionary<string, ShoeData> pShoeDatas_ = new Dictionary<string, ShoeData>();
    public Dictionary<string, CashData> pCashDatas_ = new Dictionary<string, CashData>();
    public Dictionary<string, PotionData> pPotionDatas_ = new Dictionary<string, PotionData>();
    public Dictionary<string, SetData> pSetDatas_ = new Dictionary<string, SetData>();
    public Dictionary<string, PackageData> pPackageDatas_ = new Dictionary<string, PackageData>();
    public Dictionary<string, ItemData> pEtcDatas_ = new Dictionary<string, ItemData>();
    public Dictionary<string, EXPData> pExpDatas_ = new Dictionary<string, EXPData>();
    public Dictionary<string, BlueprintData> pBlueprintDatas_ = new Dictionary<string, BlueprintData>();
    public Dictionary<string, KeyData> pKeyDatas_ = new Dictionary<string, KeyData>();    
    public Dictionary<string, TreasureBoxData> pTreasureBoxDatas_ = new Dictionary<string, TreasureBoxData>();   
    /// <summary>
    /// Keyed by stat kind. When the XML repeats a kind, the first entry is kept.
    /// </summary>
    public Dictionary<StatKind, StatInfo> pStatInfos_ = new Dictionary<StatKind, StatInfo>();
    public Dictionary<string, FishbookGroup> pFishGroups_ = new Dictionary<string, FishbookGroup>();
    public Dictionary<string, Currency> pCurrencyTypes_ = new Dictionary<string, Currency>();
    /// <summary>
    /// Enchant rows in XML order, without a key.
    /// </summary>
    public List<EnchantData> pEnchantDatas_ = new List<EnchantData>();
    /// <summary>
    /// Keyed by awaken step; this and the next table use Add, so duplicate keys throw.
    /// </summary>
    public Dictionary<int, AwakenData> pAwakenDatas_ = new Dictionary<int, AwakenData>();
    public Dictionary<ItemGrade, EnchantGradeReplacement> pEnchantGradeReplacementDatas_ = new Dictionary<ItemGrade, EnchantGradeReplacement>();
    /// <summary>
    /// Vending rows for each kind, loaded on demand by loadVendingTable for the levels asked for.
    /// parseItemData4 creates the eEMaterial and eWear lists, and only those two.
    /// </summary>
    private Dictionary<VendingKind, List<Vending>> pVendingTables_ = new Dictionary<VendingKind, List<Vending>>();
    public Dictionary<int, BossQuest> pBossQuestDatas_ = new Dictionary<int, BossQuest>();
    public Dictionary<VIPGrade, VIPData> pVIPDatas_ = new Dictionary<VIPGrade, VIPData>();
    /// <summary>
    /// Maps each ad item to its raw selection weight; getAdItem turns these weights into cumulative
    /// ones.
    /// </summary>
    private Dictionary<ItemData, float> pAdItems_ = new Dictionary<ItemData, float>();
    /// <summary>
    /// Timed removal entries. setEventItemRemoveTime marks the listed items, and
    /// checkEventItemRemove takes them away from the player once their date has passed.
    /// </summary>
    private List<EventItemRemove> pEventItemRemoves_ = new List<EventItemRemove>();
    /// <summary>
    /// Appended in parseItemData4; getSaleSchedule returns the first schedule that covers the
    /// current time.
    /// </summary>
    public List<ItemSaleSchedule> pItemSaleSchedules_ = new List<ItemSaleSchedule>();
    
    /// <summary>
    /// For example, major 1, minor 8, content 1, build "0810" and postfix ".cn" give
    /// "v.1.8.1.0810.cn".
    /// </summary>
    public string version
	{
		get{return "v." + iMajor_ + "." + iMinor_ + "." + iContent_ + "." + sBuild_ + sPostfix_; } 	
	}
    /// <summary>
    /// Same as version without the build number; the example above gives "v.1.8.1.cn".
    /// </summary>
    public string shortVersion
    {
        get { return "v." + iMajor_ + "." + iMinor_ + "." + iContent_ + sPostfix_; }
    }
    public static string sInviteID_ = "892";
    public static string sSleepID_ = "891";
	
	
	////////////////////////////////////////////
	// functions
	////////////////////////////////////////////
	// monobehaviours 
    void Awake()
	{
		// Only the first instance is kept. A later duplicate is destroyed at once and returns
		// before setTarget, so it cannot overwrite the static configuration.
		if (shared == null)
		{
			shared = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
			
			return;
		}
        // Must run before sClientVersion_ is built, because setTarget chooses sPostfix_.
        setTarget();
		collectAssetInfo();
		
		// Turns off Unity's OnGUI layout pass for this behaviour.
		useGUILayout = false;
        sClientVersion_ = "v." + iMajor_ + "." + iMinor_ + "." + iContent_ + sPostfix_;
	}
    private void setTarget()
    {
        // Each branch sets the debug flag, the version file, the server URLs and the version
        // postfix for one build target. The dev branch leaves bLocalData_ as it is, so by default
        // dev reads its data from the server; any other target keeps the field defaults.
        if (PluginManager.Target == TARGET.eLIVE)
        {
            DataManager.bLocalData_ = true;
            DataManager.bDebug_ = false;
            sVersionFile_ = "CPMW_VERSION.xml";
            DataManager.sDataServerURL_ = "http://data.example/mobile/";
            DataManager.sResouceServerURL_ = "http://files.example/resource/live/";
			DataManager.sPostfix_ = ".cn";
        }
        else if (PluginManager.Target == TARGET.eQA)
        {
            DataManager.bLocalData_ = true;
            DataManager.bDebug_ = true;
            sVersionFile_ = "CPMW_VERSION_QA.xml";
            DataManager.sDataServerURL_ = "http://fileshare.example:9999/CPMW_M/Data_CN/";
            DataManager.sResouceServerURL_ = "http://fileshare.example:9999/CPMW_M/Data_CN/";
			DataManager.sPostfix_ = ".cn.q";
        }
        else if (PluginManager.Target == TARGET.eSALES)
        {
            DataManager.bLocalData_ = true;
            DataManager.bDebug_ = true;
            sVersionFile_ = "CPMW_VERSION_sales.xml";
            DataManager.sDataServerURL_ = "http://fileshare.example:9999/CPMW_M/Data_CN/";
            DataManager.sResouceServerURL_ = "http://fileshare.example:9999/CPMW_M/Data_CN/";
			DataManager.sPostfix_ = ".cn.s";
        }
        else if (PluginManager.Target == TARGET.eDEV)
        {
            DataManager.bDebug_ = true;
            sVersionFile_ = "CPMW_VERSION_dev.xml";
            DataManager.sDataServerURL_ = "http://fileshare.example:9999/CPMW_M/Data_CN/";
            DataManager.sResouceServerURL_ = "http://fileshare.example:9999/CPMW_M/Data_CN/";
			DataManager.sPostfix_ = ".cn.d";
        }
    }
	private void collectAssetInfo()
	{
		// Starts an empty name-to-path map; collectInfoFromDirectory is what fills it.
		pAssetDatabase_ = new Dictionary<string, string>();
		sResourcePath_ = Application.dataPath + "/Resources";
	}
	/// <summary>
	/// Walks a folder tree and records every asset under Resources by its bare file name. Paths
	/// containing ".svn" are skipped whole, and .meta and .DS_Store files are ignored.
	/// </summary>
	private void collectInfoFromDirectory(string sDirectory)
	{
		if(sDirectory.Contains(".svn"))
		{
			return;
		}
		
		// get files
		string[] sFiles = Directory.GetFiles(sDirectory); 
		foreach(string sFile in sFiles)
		{
			if(sFile == sDirectory)
			{
				Log.Print(sFile);
			}
			else
			{
				string sExtension = Path.GetExtension(sFile);
				if(sExtension != ".meta" && sExtension != ".DS_Store")
				{
					// Removing the Resources root and the extension leaves a path that
					// Resources.Load accepts, once the leading separator is dropped. For example,
					// ".../Resources/UI/btn_ok.png" becomes "/UI/btn_ok", then "UI/btn_ok", stored
					// under the key "btn_ok".
					string sAsset = sFile.Replace(sResourcePath_, string.Empty).Replace(sExtension, string.Empty);
					sAsset = sAsset.Substring(1, sAsset.Length-1);
					
					string sName = Path.GetFileNameWithoutExtension(sAsset);
					// Keys are file names only, so two assets with the same name in different
					// folders clash. The first one found is kept and the later path is only
					// logged.
					if(pAssetDatabase_.ContainsKey(sName))
					{
						Log.Print(sAsset);
					}
					else
					{
						pAssetDatabase_.Add(sName, sAsset);
					}					
				}
			}
		}
		
		
		// get directories
		string[] sDirectories = Directory.GetDirectories(sDirectory);
		// Recurses into each subfolder after the files of the current folder, so files nearer the
		// root win name clashes over deeper ones.
		foreach(string sDir in sDirectories)
		{
			collectInfoFromDirectory(sDir);
		}
	}
    void Start()
    {
        GarbageData.AllocGarbageList(ref pGs);
    }
    /// <summary>
    /// Static entry point that does nothing when no instance exists.
    /// </summary>
    public static void ClearManager()
    {
        if (DataManager.shared != null)
            DataManager.shared.clearManager();
    }
    private void clearManager()
    {
        // Unloads every bundle first, then empties the static queues and lists and the instance
        // tables, so a later load begins from empty tables. pStatInfos_, pFishGroups_,
        // pEventItemRemoves_ and pItemSaleSchedules_ are not cleared here.
        removeAllAssetbundles();
        DataManager.pPValueHigh_.Clear();
        DataManager.pPValueActive_.Clear();
        DataManager.pGarbages_.Clear();
        DataManager.pGarbagesToRemove_.Clear();
        DataManager.pBundlesRequests_.Clear();
        DataManager.pBundlesLocalRequests_.Clear();

        pRodDatas_.Clear();
        pReelDatas_.Clear();
        pLineDatas_.Clear();
        pBaitDatas_.Clear();
        pShipDatas_.Clear();
        pTokenDatas_.Clear();
        pAMaterialDatas_.Clear();
        pEStoneDatas_.Clear();
        pEMaterialDatas_.Clear();
        pCouponDatas_.Clear();
        pSpecialDatas_.Clear();
        pLuckyBagDatas_.Clear();
        pBlueprintDatas_.Clear();
        pTopDatas_.Clear();
        pBottomDatas_.Clear();
        pHatDatas_.Clear();
        pGloveDatas_.Clear();
        pShoeDatas_.Clear();
        pCashDatas_.Clear();
        pPotionDatas_.Clear();
        pSetDatas_.Clear();
        pPackageDatas_.Clear();
        pEtcDatas_.Clear();
        pExpDatas_.Clear();
        pBossQuestDatas_.Clear();
        pEnchantDatas_.Clear();
        pAwakenDatas_.Clear();
        pVIPDatas_.Clear();
        pKeyDatas_.Clear();
        pTreasureBoxDatas_.Clear();
        pCurrencyTypes_.Clear();
        pEnchantGradeReplacementDatas_.Clear();
        foreach (List<Vending> vendings in pVendingTables_.Values)
        {
            vendings.Clear();
        }
        pVendingTables_.Clear();
        pBunblePathDic_.Clear();
        pAdItems_.Clear();
        pAssetDatabase_.Clear();
    }
    /// <summary>
    /// Records the current PlayerPrefs value of every version key gathered during parseVersion, so
    /// that Restore can put them back.
    /// </summary>
    public static void Backup()
    {
        pAssetbundlePathBackup_.Clear();
        foreach (string bundlename in pDataVersionsKeys_)
        {
            if (PlayerPrefs.HasKey(bundlename))
            {
                string temp = PlayerPrefs.GetString(bundlename);
                pAssetbundlePathBackup_[bundlename] = temp;
            }
            else
            {
                // A key that is not yet in PlayerPrefs is recorded with GetString's default, so a
                // later Restore creates it with that value.
                string path = PlayerPrefs.GetString(bundlename);
                pAssetbundlePathBackup_.Add(bundlename, path);
            }
        }
    }
    /// <summary>
    /// Writes every recorded value back to PlayerPrefs and empties the snapshot, so a second
    /// Restore without a new Backup does nothing.
    /// </summary>
    public static void Restore()
    {
        foreach (KeyValuePair<string, string> pair in pAssetbundlePathBackup_)
        {
            PlayerPrefs.SetString(pair.Key, pair.Value);
        }
        pAssetbundlePathBackup_.Clear();
    }
    /// <summary>
    /// Queues a value for one refresh on a later frame. A value that is already queued is not added
    /// twice; the check is a linear search.
    /// </summary>
    public static void AddPValueToRefresh(PValue pPV)
    {
        if (!pPValueActive_.Contains(pPV))
        {
            pPValueActive_.Add(pPV);
        }
    }
    /// <summary>
    /// Removal is deferred until after the garbage sweep in the next Update.
    /// </summary>
    public static void RemoveGarbage(List<GarbageData> pList)
    {
        pGarbagesToRemove_.AddRange(pList);
     
    }
	
	// update
    void Update()
    {

        // Visits one high-priority value per frame. A null entry is removed without moving the
        // cursor, so the next element slides into the same slot. With 3 entries and the cursor at
        // 2, the frame refreshes index 2 and the cursor wraps to 0.
        if (pPValueHigh_.Count > iHigh_)
        {
            PValue pPV = pPValueHigh_[iHigh_];
            if (pPV == null)
            {
                pPValueHigh_.RemoveAt(iHigh_);
            }
            else
            {
                pPV.refreshRand();
                iHigh_++;
                if (iHigh_ >= pPValueHigh_.Count)
                    iHigh_ = 0;
            }
        }
        // Takes one entry off the front of the one-shot queue each frame; a null entry is simply
        // dropped.
        if (pPValueActive_.Count > 0)
        {
            PValue pPV = pPValueActive_[0];
            if (pPV != null)
            {
                pPV.refreshRand();
            }
            pPValueActive_.RemoveAt(0);
        }

        // removal of garbage
        for (int i = 0; i < (iIterationCount_); i++)
		{
	        if (pGarbages_.Count > iGarbage_)
	        {
	            if (pGarbages_[iGarbage_] == null)
	            {
	                pGarbages_.RemoveAt(iGarbage_);
	            }
	            else
	            {
	                pGarbages_[iGarbage_].rand();
	                iGarbage_++;
	                if (iGarbage_ >= pGarbages_.Count)
	                    iGarbage_ = 0;
	            }
	        }
		}
        // Staged removals are applied only after the sweep, so the cursor logic above never runs
        // on a list that is shrinking.
        if (pGarbagesToRemove_.Count > 0)
        {
            foreach (GarbageData pGD in pGarbagesToRemove_)
            {
                if (pGarbages_.Contains(pGD))
                {
                    pGarbages_.Remove(pGD);
                }
            }
            pGarbagesToRemove_.Clear();
        }

        iHighCount_ = pPValueHigh_.Count;
        iActiveCount_ = pPValueActive_.Count;
        iGarbageCount_ = pGarbages_.Count;
		// Advances the local bundle queue once per frame.
		updateLocalDownload();
    }

    /// <summary>
    /// Callback for a CDN lookup; it expects a Hashtable with a "WWW" result and the requested
    /// "key". Whenever the result is missing or unusable, startDownloadUpdates issues the lookup
    /// again for the current head of the queue.
    /// </summary>
    public void gotCDN(Hashtable pParams)
    {
        if (pParams == null)
        {
            Log.Print("CDN Request returned null");
            startDownloadUpdates();
			return;
        }
        if (!pParams.Contains("WWW") || !pParams.Contains("key"))
        {
            Log.Print("CDN Request does not contain key or WWW");
            startDownloadUpdates();
			return;
        }
        
        WWW pWWW = (WWW)pParams["WWW"];
        if (pWWW == null)
        {
            Log.Print("CDN Request does not contain value for WWW");
            startDownloadUpdates();
			return;
        }

        string sKey = (string)pParams["key"];
        // The response text is decoded as JSON, and its "sFileURL" field gives the real download
        // URL.
        Hashtable pJson = (Hashtable)Procurios.Public.JSON.JsonDecode(pWWW.text);
        string sURL = string.Empty;
        sURL = (string)pJson["sFileURL"];
        if (pBundlesRequests_.Count <= 0)
        {
			Log.Print("pBundlesRequests_.Count <= 0");
            startDownloadUpdates();
        }
        else if(pBundlesRequests_[0].key == sKey && pBundlesRequests_[0].request == null)
        {
            pBundlesRequests_[0].setCDNPath(sURL);
            pBundlesRequests_[0].start();
        }
        else
        {
            Log.Print("cdn returned diff key");
            startDownloadUpdates();
        }
    }
    /// <summary>
    /// Expected to be polled while downloads are running. It updates the progress bar and the
    /// loading text for the head request and, when that request is done, saves it, removes it and
    /// starts the CDN lookup for the next one.
    /// </summary>
    public void checkDownloadUpdates()
    {

        if (pBundlesRequests_.Count > 0)
        {
            AssetBundleRequest pRequest = pBundlesRequests_[0];
            DataDownloadPopupScene.SetDownloadLoadingProgress(pRequest.getProgress());
            // One-based position of the current download. With iRequestCount_ 5 and 3 requests
            // still queued, it is 5 - 3 + 1 = 3, shown as "(3/5)".
            int temp = iRequestCount_ - pBundlesRequests_.Count + 1;
            LoadingManager.shared.sLoadingText_ = GUIManager.GetText("downloading_update") + " : " + pRequest.key + "(" + temp.ToString() + "/" + iRequestCount_.ToString() + ")";

            if (pRequest.isDone())
            {
                pRequest.save();
                pBundlesRequests_.Remove(pRequest);

                if (pBundlesRequests_.Count > 0)
                {
                    pBundlesRequests_[0].requestCDN();
                }
            }
        }
        
    }
    /// <summary>
    /// Starts the head request with its CDN lookup; nothing happens when the queue is empty. gotCDN
    /// also calls it to retry.
    /// </summary>
    public void startDownloadUpdates()
    {
        if (pBundlesRequests_.Count > 0)
        {
            pBundlesRequests_[0].requestCDN();
        }
    }
    public bool needToDownload()
    {
        return pBundlesRequests_.Count > 0;
    }
    /// <summary>
    /// Resets every queued request and its retry counter, but keeps the requests in the queue.
    /// </summary>
    public void clearDownloadRequest()
    {
        foreach (AssetBundleRequest pRequest in pBundlesRequests_)
        {
            pRequest.clear();
            pRequest.tryCount = 0;
        }
    }
    /// <summary>
    /// True once the local load queue has emptied, which happens when each request finishes in
    /// updateLocalDownload.
    /// </summary>
    public bool didLocalDownloadComplete()
    {
        return  pBundlesLocalRequests_.Count <= 0;
    }
    public void clearLocalDownloadRequest()
    {
        foreach (AssetBundleRequest pRequest in pBundlesLocalRequests_)
        {
            pRequest.clear();
            pRequest.tryCount = 0;
        }
    }
    /// <summary>
    /// Works on the head request only. When it has finished loading, its bundle is registered under
    /// the key unless that key is already present, the request is cleared and removed, and the next
    /// request is started.
    /// </summary>
    private void updateLocalDownload()
    {
        if (pBundlesLocalRequests_.Count > 0)
        {
            AssetBundleRequest pRequest = pBundlesLocalRequests_[0];
            if (pRequest.isLocalDone())
            {
                if(!pBundles_.ContainsKey(pRequest.key))
                {
					pBundles_.Add(pRequest.key, new AssetBundleRef(pRequest.request.assetBundle, pRequest.key));
                }
                pRequest.clear();
                pBundlesLocalRequests_.Remove(pRequest);
                if (pBundlesLocalRequests_.Count > 0)
                {
                    pBundlesLocalRequests_[0].startLocal();
                    
                }
            }
            
        }
    }
    /// <summary>
    /// For each key, a bundle that is already loaded only has its reference count raised. A key
    /// with no cache path in pBunblePathDic_ is logged and skipped, and any other key is queued
    /// unless a request with the same key is already waiting. For example, with keys [a, b] where a
    /// is loaded, a's count rises and b is queued.
    /// </summary>
    public void startLocalDownloadUpdates(List<string> pKeys)
    {
        foreach (string sKey in pKeys)
        { 
            if (pBundles_.ContainsKey(sKey))
            {
                pBundles_[sKey].refCount++;
                Log.Print("already have assetbundle for key : " + sKey);
            }
            else if (!pBunblePathDic_.ContainsKey(sKey))
            {
                Log.Print("No Content path for Key : " + sKey);
            }
            else
            {
                string sPath = pBunblePathDic_[sKey];
                AssetBundleRequest pRequest = new AssetBundleRequest();
                pRequest.key = sKey;
                pRequest.path = sPath;
                bool bHaveKey = false;
                foreach (AssetBundleRequest pRequestKey in pBundlesLocalRequests_)
                {
                    if (pRequestKey.key == sKey)
                    {
                        bHaveKey = true;
                        break;
                    }
                }
                if (!bHaveKey)
                    pBundlesLocalRequests_.Add(pRequest);
            }
        }
        // A head whose request is still null has not started yet, so it is started here. A queue
        // that is already running is left alone; updateLocalDownload moves on to the next request
        // when the current one finishes.
        if (pBundlesLocalRequests_.Count > 0 && pBundlesLocalRequests_[0].request == null)
        {
            pBundlesLocalRequests_[0].startLocal();
        }
    }
    /// <summary>
    /// Single-key form of startLocalDownloadUpdates. The same loaded-key and missing-path rules
    /// apply, and the new request is added straight to the queue.
    /// </summary>
    public void startLocalDownloadUpdate(string sKey)
    {
        if (pBundles_.ContainsKey(sKey))
        {
            pBundles_[sKey].refCount++;
            Log.Print("already have assetbundle for key : " + sKey);
            return;
        }
        
        if (!pBunblePathDic_.ContainsKey(sKey))
        {
            Log.Print("No Content path for Key : " + sKey);
            return;
        }
            
        string sPath = pBunblePathDic_[sKey];
        AssetBundleRequest pRequest = new AssetBundleRequest();
        
        pRequest.key = sKey;
        pRequest.path = sPath;
        pBundlesLocalRequests_.Add(pRequest);
        if (pBundlesLocalRequests_.Count > 0 && pBundlesLocalRequests_[0].request == null)
        {
            pBundlesLocalRequests_[0].startLocal();

        }
    }
    /// <summary>
    /// Releases one reference for each listed key. When a count reaches zero or less, the bundle is
    /// unloaded with Unload(false) and its entry removed. Keys that are not loaded are ignored.
    /// </summary>
    public void removeAssetbundleForKeys(List<string> pKeys)
    {
        foreach (string key in pKeys){
            if (pBundles_.ContainsKey(key)){
                pBundles_[key].refCount--;
                if(pBundles_[key].refCount<=0){
                    AssetBundle pBundle = pBundles_[key].bundle;
                    pBundle.Unload(false);
                    pBundles_.Remove(key);
                }
                else{
                    Log.Print("still using assetbundle : " + key + "(" + pBundles_[key].refCount.ToString() + ")");
                }
            }
        }
    }
    /// <summary>
    /// Single-key form of removeAssetbundleForKeys. Unload(false) frees the bundle but leaves
    /// objects already loaded from it in memory.
    /// </summary>
    public void removeAssetbundleForKey(string sKey)
    {
        
        if (pBundles_.ContainsKey(sKey))
        {
            pBundles_[sKey].refCount--;
            if (pBundles_[sKey].refCount <= 0)
            {
                
                AssetBundle pBundle = pBundles_[sKey].bundle;
                pBundle.Unload(false);
                pBundles_.Remove(sKey);
            }
            else
            {
                Log.Print("still using assetbundle : " + sKey + "(" + pBundles_[sKey].refCount.ToString() + ")");
            }
        }
    }
    /// <summary>
    /// Unloads every bundle whatever its reference count and empties the map.
    /// </summary>
    public void removeAllAssetbundles()
    {
        foreach (KeyValuePair<string, AssetBundleRef> pair in pBundles_)
        {
            AssetBundle pBundle = pBundles_[pair.Key].bundle;
            pBundle.Unload(false);
        }
        pBundles_.Clear();
    }
	
	// load datas
	public void loadVersion()
	{
        if (bLocalData_)
		{
            parseVersion(XMLManager.LoadData("data", sVersionFile_));
		}
		else
		{
            XMLManager.shared.loadDataFromWeb(sDataServerURL_ + "/" + sVersionFile_, parseVersion);
		}
	}

    /// <summary>
    /// Applies the settings in the version XML and builds the remote download queue. At the end it
    /// always moves loading to the login selection state, whether or not any downloads were queued.
    /// </summary>
    private void parseVersion(XmlDocument pRoot)
    {

        XmlNode eventNode = pRoot["J9CPMW"]["Event"];
        bInviteEventOn_ = XMLManager.bGetAttribute(eventNode, "eInvite", false);
        bCompetitionBonusOn_ = XMLManager.bGetAttribute(eventNode, "eCompbonus", false);
		bCretaEvent_ = XMLManager.bGetAttribute(eventNode, "eCretaEvent", false);
        // garbage count
        XmlNode pGarbageNode = pRoot["J9CPMW"]["GCount"];
        iIterationCount_ = XMLManager.iGetAttribute(pGarbageNode, "iter", 10);
        iGarbageMax = XMLManager.iGetAttribute(pGarbageNode, "count", 50);
        // get tips
        XmlNode pTipsNode = pRoot["J9CPMW"]["Tips"];
        // Each tip child adds one string to each of the four language lists, so the lists stay
        // index-aligned. Clearing them first stops a reload from adding duplicates.
        GUIManager.pTipsKR_.Clear();
        GUIManager.pTipsEN_.Clear();
        GUIManager.pTipsJP_.Clear();
		GUIManager.pTipsCN_.Clear();
        foreach (XmlNode  pData in pTipsNode)
        {
            
            GUIManager.pTipsKR_.Add(XMLManager.sGetAttribute(pData, "kr"));
            GUIManager.pTipsEN_.Add(XMLManager.sGetAttribute(pData, "en"));
            GUIManager.pTipsJP_.Add(XMLManager.sGetAttribute(pData, "jp"));
			GUIManager.pTipsCN_.Add(XMLManager.sGetAttribute(pData, "cn"));
        }
        GUIManager.SetTip();

		// updates
		XmlNode pRootNode = pRoot["J9CPMW"]["Updates"];
		sBackupResourceURL_ = XMLManager.sGetAttribute(pRootNode, "backupurl");
		bUseBackup_ = XMLManager.bGetAttribute(pRootNode, "usebackup", false);
		// The download queue is built only when the Updates node has child elements.
		if (pRootNode.ChildNodes.Count > 0)
		{
	        /*****
	         *   key : assetbundle_name
	         *   path : URL path
	         *   version : version number
	         *****/
			XmlNode iosNode = pRootNode["ios"];
			iosNode =  pRootNode["android"];
			string sKey = string.Empty, sPath = string.Empty, sLocalPath = string.Empty, sVersion = string.Empty;
			bool bForce = false;
	        
	        bool bGetPackage = false;
	        int pakcageStart = 0;
	        int pakcageEnd = 0;
	        string temp = string.Empty;
	        string tempkey = string.Empty;
			string tempPath;
	        string[] pakcageInfo;
	        string packageNameFormat = "0#";

			// Cleared here because needToDownloadPackage refills it for each package below, and
			// Backup relies on it.
			pDataVersionsKeys_.Clear();
	        // Each child of the platform node is a package whose children are bundle entries.
	        foreach (XmlNode platform in iosNode)
	        {
	            sKey = XMLManager.sGetAttribute(platform, "key");
	            sPath = XMLManager.sGetAttribute(platform, "path");
				
				
	            // Normalizes the platform folder in the path to the capitalized forms "/iOS/" and
	            // "/Android/".
	            if(sPath.Contains("/ios/"))
	            {
	                 sPath = sPath.Replace("/ios/","/iOS/");
	            }
	            if (sPath.Contains("/android/"))
	            {
	                sPath = sPath.Replace("/android/", "/Android/");
	            }
	            // The cache file is named after the last segment of the URL, so entries whose URLs
	            // end in the same file name share one cache file.
	            sLocalPath = PluginManager.GetCachePath() + "/updates/" + Path.GetFileName(sPath);
	            bForce = XMLManager.bGetAttribute(platform, "forceoverwrite", false);
                // When a package is forced, or any of its entries is out of date, the whole
                // package is queued as one request, and collectFileInfos reads the file list from
                // the package node.
                if (bForce || needToDownloadPackage(platform))
                {
                    AssetBundleRequest pNewRequest = new AssetBundleRequest();
                    pNewRequest.key = sKey;
                    pNewRequest.path = sPath;
                    pNewRequest.localPath = sLocalPath;
                    pNewRequest.version = sVersion;
                    pNewRequest.isPackage = true;
                    pNewRequest.collectFileInfos(platform);
                    pBundlesRequests_.Add(pNewRequest);
                }
                else
                {
                    // This branch runs only when needToDownloadPackage found every entry current.
                    // The per-entry check below repeats the same test, so it normally skips every
                    // entry, and the pass mainly records each key's cache path.
                    foreach (XmlNode data in platform)
                    {
                        bGetPackage = false;
                        pakcageStart = 0;
                        pakcageEnd = 0;
                        sKey = XMLManager.sGetAttribute(data, "key");
                        packageNameFormat = XMLManager.sGetAttribute(data, "format");
                        sPath = XMLManager.sGetAttribute(data, "path");
                        sVersion = XMLManager.sGetAttribute(data, "version");
                        bForce = XMLManager.bGetAttribute(data, "forceoverwrite", false);
                        //-- patch exception --
                        string sPack = string.Empty;
                        List<int> pExceptions = new List<int>();
                        pExceptions.Clear();
                        tempPath = XMLManager.sGetAttribute(data, "exceptions");

                        // A key written as "name[start~end]" expands to one bundle per number. For
                        // example, key "map[1~3]", format "00", path "x/map_~" and exceptions "2"
                        // give map01 with path "x/map_01" and map03 with path "x/map_03". The
                        // exceptions list is read only for range keys.
                        if (sKey.Contains("[") && sKey.Contains("]") && sKey.Contains("~"))
                        {
                            bGetPackage = true;
                            sPack = sKey.Substring(sKey.IndexOf("[") + 1, sKey.IndexOf("]") - (sKey.IndexOf("[") + 1));
                            pakcageInfo = sPack.Split('~');
                            pakcageStart = int.Parse(pakcageInfo[0]);
                            pakcageEnd = int.Parse(pakcageInfo[1]);
                            temp = sKey.Substring(0, sKey.IndexOf("["));
                            tempkey = sPath;

                            if (!string.IsNullOrEmpty(tempPath))
                            {
                                string[] sPatchInfo = tempPath.Split(',');
                                foreach(string s in sPatchInfo)
                                {
                                    pExceptions.Add(int.Parse(s));
                                }
                            }

                        }
                        // For a plain key, start and end are both 0, so the loop runs once with
                        // the key and path unchanged.
                        for(int i = pakcageStart;i<=pakcageEnd;i++)
                        {
                            if (bGetPackage)
                            {
                                if (pExceptions.Contains(i))
                                {
                                    continue;
                                }
                                sKey = temp + i.ToString(packageNameFormat);
                                sPath =  tempkey.Replace("~", i.ToString(packageNameFormat));

                            }
                            sLocalPath = PluginManager.GetCachePath() + "/updates/" + Path.GetFileName(sPath);
                            // A later entry with the same key replaces the cache path recorded by
                            // an earlier one.
                            if (pBunblePathDic_.ContainsKey(sKey))
                            {
                                pBunblePathDic_[sKey] = sLocalPath;
                            }
                            else
                            {
                                pBunblePathDic_.Add(sKey, sLocalPath);
                            }
                            // An entry is skipped only when it is not forced, its stored
                            // "<key>_version" value equals the XML version, and its cache file
                            // exists.
                            if (!bForce && PlayerPrefs.HasKey(sKey + "_version") && PlayerPrefs.GetString(sKey + "_version") == sVersion && isFileExisting(sLocalPath))
                                continue;
                            AssetBundleRequest pNewRequest = new AssetBundleRequest();
                            pNewRequest.key = sKey;
                            pNewRequest.path = sPath;
                            pNewRequest.localPath = sLocalPath;
                            pNewRequest.version = sVersion;
                            pNewRequest.isPackage = false;
                            pBundlesRequests_.Add(pNewRequest);
                        }

                    }
                }
	        }
	        // Fixes the total used for the progress text after every package has been processed.
	        iRequestCount_ = pBundlesRequests_.Count;
		}
        
        // load sercer list
        LoadingManager.shared.setState(LoadingState.eSelectLogin);
    }
    /// <summary>
    /// Expands a package's entries the same way parseVersion does and counts the ones whose stored
    /// version differs, whose file is missing or that are forced. It does not stop at the first
    /// stale entry, because it must add the version key of every entry that is not excluded to
    /// pDataVersionsKeys_ for Backup.
    /// </summary>
    private bool needToDownloadPackage(XmlNode pPackage)
    {
        int pakcageStart = 0;
        int pakcageEnd = 0;
        bool bGetPackage = false;
        string temp = string.Empty;
        string tempkey = string.Empty;
        string tempPath = string.Empty;
        string[] pakcageInfo;
        string packageNameFormat = "0#";
        int downloadCount = 0;
        string sKey = string.Empty, sPath = string.Empty, sLocalPath = string.Empty, sVersion = string.Empty;
        bool bForce = false;

        
        foreach (XmlNode data in pPackage)
        {
            bGetPackage = false;
            pakcageStart = 0;
            pakcageEnd = 0;
            sKey = XMLManager.sGetAttribute(data, "key");
            sPath = XMLManager.sGetAttribute(data, "path");
            sVersion = XMLManager.sGetAttribute(data, "version");

            packageNameFormat = XMLManager.sGetAttribute(data, "format");
            bForce = XMLManager.bGetAttribute(data, "forceoverwrite", false);
            //-- patch exception --
            string sPack = string.Empty;
            List<int> pExceptions = new List<int>();
            pExceptions.Clear();
            tempPath = XMLManager.sGetAttribute(data, "exceptions");
            if (sKey.Contains("[") && sKey.Contains("]") && sKey.Contains("~"))
            {
                bGetPackage = true;
                sPack = sKey.Substring(sKey.IndexOf("[") + 1, sKey.IndexOf("]") - (sKey.IndexOf("[") + 1));
                pakcageInfo = sPack.Split('~');
                pakcageStart = int.Parse(pakcageInfo[0]);
                pakcageEnd = int.Parse(pakcageInfo[1]);
                temp = sKey.Substring(0, sKey.IndexOf("["));
                tempkey = sPath;

                if (!string.IsNullOrEmpty(tempPath))
                {
                    string[] sPatchInfo = tempPath.Split(',');
                    foreach (string s in sPatchInfo)
                    {
                        pExceptions.Add(int.Parse(s));
                    }
                }

            }
            for (int i = pakcageStart; i <= pakcageEnd; i++)
            {
                if (bGetPackage)
                {
                    if (pExceptions.Contains(i))
                    {
                        continue;
                    }
                    sKey = temp + i.ToString(packageNameFormat);
                    sPath = tempkey.Replace("~", i.ToString(packageNameFormat));

                }
                // Keys listed in the exceptions attribute are skipped before this point, so they
                // are never backed up.
                pDataVersionsKeys_.Add(sKey + "_version");
                sLocalPath = PluginManager.GetCachePath() + "/updates/" + Path.GetFileName(sPath);
                if (!bForce && PlayerPrefs.HasKey(sKey + "_version") && PlayerPrefs.GetString(sKey + "_version") == sVersion && isFileExisting(sLocalPath))
                {
                    continue;
                }

                downloadCount++;
            }

        }
        return downloadCount >= 1;
    }
    private bool isFileExisting(string sPath)
    {
        return File.Exists(sPath);
    }
	/// <summary>
	/// Starts only the character load; the other files follow as each parser asks LoadingManager
	/// for the next state.
	/// </summary>
	public void loadDatas()
	{
        loadCharacterData();
	}
    public void loadCharacterData()
    {
        loadData("character", "CPMW_CHARACTER.xml", ref sCharacterDataVersion_, parseCharacterData);
    }
    public void loadTextData()
    {
        loadData("text", "CPMW_TEXT.xml", ref sTextDataVersion_, parseTextData);
    }
    public void loadItemData()
    {
        loadData("item", "CPMW_ITEM.xml", ref sItemDataVersion_, parseItemData);
    }
    public void loadFishingData()
    {
        loadData("fishing", "CPMW_FISHING.xml", ref sFishingDataVersion_, parseFishingData);
    }
    public void loadFishData()
    {
        loadData("fish", "CPMW_FISH.xml", ref sFishDataVersion_, parseFishData);
    }
    public void loadStatData()
    {
        loadData("stat", "CPMW_STAT.xml", ref sStatDataVersion_, parseStatData);
    }
    public void loadQuestData()
    {
        loadData("quest", "CPMW_QUEST.xml", ref sQuestDataVersion_, parseQuestData);
    }
    /// <summary>
    /// With local data the parser runs at once, inside this call. Otherwise the file is fetched
    /// from sDataServerURL_ followed by sDataVersion_, a slash and the file name, for example
    /// "1.8.0/" plus the file name after the server URL, and the parser runs when the download
    /// finishes.
    /// </summary>
    private void loadData(string sName, string sFileName, ref string sVersion, XMLManager.XMLLoadedFucn pRet)
    {
        if (bLocalData_)
        {
            pRet(XMLManager.LoadData("data", sFileName));
        }
        else
        {
            XMLManager.shared.loadDataFromWeb(sDataServerURL_ + sDataVersion_ + "/" + sFileName, pRet);
        }
    }

    /// <summary>
    /// The attribute holding each mail's text is named by the localized "text" string from
    /// GUIManager, so the language in use chooses which attribute is read.
    /// </summary>
    public void parseCharacterData(XmlDocument pRoot)
    {
        XmlNode mails = pRoot["J9CPMW_CHARACTER"]["Mails"];
        foreach (XmlNode pData in mails)
        {
            string sID = XMLManager.sGetAttribute(pData, "id");
            string sText = XMLManager.sGetAttribute(pData, GUIManager.GetText("text"));
            string sPic = XMLManager.sGetAttribute(pData, "pic");

            FriendManager.shared.initAdmin(sID, sText, sPic);
        }

        // character
        PlayerManager.shared.parseCharacterDatas(pRoot);
        // The next loading state is only scheduled 0.1 seconds ahead, so the VIP and stat parsing
        // below still finishes inside this call.
        TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eGetTextData);

        XmlNode pchild = pRoot["J9CPMW_CHARACTER"]["VIP"];
        VIP.sReceivedNetGiftStat_ = XMLManager.sGetAttribute(pchild, "receivednetgiftstat");
        foreach (XmlNode pData in pchild)
        {
            VIPData pDta = new VIPData();
            pDta.init(pData);
            // VIP grades are added with Add, so a grade repeated in the XML throws.
            pVIPDatas_.Add(pDta.iGrade_, pDta);
        }

        // stat name
        XmlNode pDataChild = pRoot["J9CPMW_CHARACTER"]["StatInfos"];
        foreach (XmlNode pInfo in pDataChild)
        {
            StatInfo pSI = new StatInfo();
            pSI.init(pInfo);
            if (!pStatInfos_.ContainsKey(pSI.iKind_))
            {
                pStatInfos_.Add(pSI.iKind_, pSI);
            }
        }

    }

    /// <summary>
    /// Passes the whole text document to GUIManager and then schedules the item data state.
    /// </summary>
    public void parseTextData(XmlDocument pRoot)
    {
        GUIManager.shared.loadText(pRoot);
        TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eGetItemData);
    }
    /// <summary>
    /// First item stage: it stores the document for the later stages and loads gears and the item
    /// types that use bundle values. Nodes without a null check are required, and the coupons,
    /// luckybags, exps, blueprints, keys and Currencys sections are optional.
    /// </summary>
    public void parseItemData(XmlDocument pRoot)
    {
        // ITEM DATA
        pItemRoot_ = pRoot;
		// Uses 99 when the root has no "maxcount" attribute.
		PlayerManager.iSpaceLimitCount_ = XMLManager.iGetAttribute(pItemRoot_["J9CPMW_ITEM"], "maxcount", 99);
        bBuyConfirm_ = XMLManager.bGetAttribute(pItemRoot_["J9CPMW_ITEM"], "buyconfirm", false);

        // gears
        XmlNode pChild = pItemRoot_["J9CPMW_ITEM"]["Gears"];

        // rods
        XmlNode pChildChild = pChild["rods"];

        foreach (XmlNode pData in pChildChild)
        {
            RodData pTemp = new RodData();
            pTemp.init(pData);
            pRodDatas_.Add(pTemp.sName_, pTemp);
        }

        // reels
        pChildChild = pChild["reels"];
        foreach (XmlNode pData in pChildChild)
        {
            ReelData pTemp = new ReelData();
            pTemp.init(pData);
            pReelDatas_.Add(pTemp.sName_, pTemp);
        }


        // reel stats
        pChildChild = pChild["reelstats"];
        // The array is sized to the number of children plus one and indexed by each child's
        // "level" attribute. Five children with levels 1 to 5 give length 6 with slot 0 unused, so
        // no level may exceed the child count.
        ReelData.fWindingSpds_ = new float[pChildChild.ChildNodes.Count + 1];
        foreach (XmlNode pData in pChildChild)
        {
            int iLevel = XMLManager.iGetAttribute(pData, "level", 0);
            ReelData.fWindingSpds_[iLevel] = XMLManager.fGetAttribute(pData, "windingspd");

        }

        // lines
        pChildChild = pChild["lines"];
        foreach (XmlNode pData in pChildChild)
        {
            LineData pTemp = new LineData();
            pTemp.init(pData);
            pLineDatas_.Add(pTemp.sName_, pTemp);
        }

        // items
        pChild = pItemRoot_["J9CPMW_ITEM"]["Items"];

        // baits
        pChildChild = pChild["baits"];
        // Comma-separated integers such as "1,5,10" become one PInt each. A non-numeric item makes
        // int.Parse throw.
        string[] tempBuldleString = XMLManager.sGetAttribute(pChildChild, "bundle").Split(',');
        BaitData.pBundle_ = new PInt[tempBuldleString.Length];
        for (int i = 0; i < tempBuldleString.Length; i++)
        {
            BaitData.pBundle_[i] = new PInt("baitbundlehash", int.Parse(tempBuldleString[i]),false);
            BaitData.pBundle_[i].randRefreshCount();
        }
        foreach (XmlNode pData in pChildChild)
        {
            BaitData pTemp = new BaitData();
            pTemp.init(pData);
            pBaitDatas_.Add(pTemp.sName_, pTemp);
        }

        // ships
        XmlNode pShipChild = pChild["ships"];
        foreach (XmlNode pData in pShipChild)
        {
            ShipData pTemp = new ShipData();
            pTemp.init(pData);
            pShipDatas_.Add(pTemp.sName_, pTemp);
        }
                   
        
        // tokens
		XmlNode pTokenChild = pChild["tokens"];
		foreach(XmlNode pData in pTokenChild)
		{
			TokenData pTemp = new TokenData();
            pTemp.init(pData);
            pTokenDatas_.Add(pTemp.sName_, pTemp);
		}
        

        // estones
        XmlNode pEStones = pChild["estones"];
        tempBuldleString = XMLManager.sGetAttribute(pEStones, "bundle").Split(',');
        EStoneData.pBundle_ = new PInt[tempBuldleString.Length];
        for (int i = 0; i < tempBuldleString.Length; i++)
        {
            EStoneData.pBundle_[i] = new PInt("emabundlehash", int.Parse(tempBuldleString[i]),false);
            EStoneData.pBundle_[i].randRefreshCount();
        }
        foreach (XmlNode pData in pEStones)
        {
            EStoneData pTemp = new EStoneData();
            pTemp.init(pData);
            pEStoneDatas_.Add(pTemp.sName_, pTemp);
        }

        // ematerials
        XmlNode pEMatChild = pChild["ematerials"];
        foreach (XmlNode pData in pEMatChild)
        {
            EMaterialData pTemp = new EMaterialData();
            pTemp.init(pData);
            pEMaterialDatas_.Add(pTemp.sName_, pTemp);
        }


        // amaterials
        XmlNode pAMatChild = pChild["amaterials"];
        foreach (XmlNode pData in pAMatChild)
        {
            AMaterialData pTemp = new AMaterialData();
            pTemp.init(pData);
            pAMaterialDatas_.Add(pTemp.sName_, pTemp);
        }

        // coupons
        XmlNode pCouponChild = pChild["coupons"];
		if(pCouponChild != null)
		{
	        foreach (XmlNode pData in pCouponChild)
	        {
	            CouponData pTemp = new CouponData();
	            pTemp.init(pData);
	            pCouponDatas_.Add(pTemp.sName_, pTemp);
	        }
		}

        // specials
        XmlNode pSpecialChild = pChild["specials"];
        foreach (XmlNode pData in pSpecialChild)
        {
            SpecialData pTemp = new SpecialData();
            pTemp.init(pData);
            pSpecialDatas_.Add(pTemp.sName_, pTemp);
        }

        // luckybags
        XmlNode pLuckyBagChild = pChild["luckybags"];
        if (pLuckyBagChild != null)
        {
            foreach (XmlNode pData in pLuckyBagChild)
            {
                LuckyBagData pTemp = new LuckyBagData();
                pTemp.init(pData);
                pLuckyBagDatas_.Add(pTemp.sName_, pTemp);
            }
        }

        // exps
        XmlNode pExpChild = pChild["exps"];
        if (pExpChild != null)
        {
            foreach (XmlNode pData in pExpChild)
            {
                EXPData pTemp = new EXPData();
                pTemp.init(pData);
                pExpDatas_.Add(pTemp.sName_, pTemp);
            }
        }

        // potions
        XmlNode pPotionChild = pChild["potions"];
        tempBuldleString = XMLManager.sGetAttribute(pPotionChild, "bundle").Split(',');
        PotionData.pBundle_ = new PInt[tempBuldleString.Length];
        for (int i = 0; i < tempBuldleString.Length; i++)
        {
            PotionData.pBundle_[i] = new PInt("potionbundlehash", int.Parse(tempBuldleString[i]),false);
            PotionData.pBundle_[i].randRefreshCount();
        }
        foreach (XmlNode pData in pPotionChild)
        {
            PotionData pTemp = new PotionData();
            pTemp.init(pData);
            pPotionDatas_.Add(pTemp.sName_, pTemp);
        }

        // blueprints
        XmlNode pBlueprintChild = pChild["blueprints"];
        if (pBlueprintChild != null)
        {
            foreach (XmlNode pData in pBlueprintChild)
            {
                BlueprintData pTemp = new BlueprintData();
                pTemp.init(pData);
                pBlueprintDatas_.Add(pTemp.sName_, pTemp);
            }
        }
        //key
        XmlNode pKey = pChild["keys"];
        tempBuldleString = XMLManager.sGetAttribute(pKey, "bundle").Split(',');
        KeyData.pBundle_ = new PInt[tempBuldleString.Length];
        for (int i = 0; i < tempBuldleString.Length; i++)
        {
            KeyData.pBundle_[i] = new PInt("keybundlehash", int.Parse(tempBuldleString[i]),false);
            KeyData.pBundle_[i].randRefreshCount();
        }
        if (pKey != null)
        {
            foreach (XmlNode pData in pKey)
            {
                KeyData pTemp = new KeyData();
                pTemp.init(pData);
                pKeyDatas_.Add(pTemp.sName_, pTemp);
            }
        }

        //currency
        XmlNode pCurrency = pChild["Currencys"];
        if (pCurrency != null)
        {
            foreach (XmlNode pNode in pCurrency)
            {
                Currency pCurr = new Currency(pNode);
                pCurrencyTypes_.Add(pCurr.sName_, pCurr);
            }
        }
        // Schedules the next item stage instead of parsing everything in one call.
        TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eGetItemData2);
    }
    /// <summary>
    /// Second item stage: it reads the five wear sections from the stored item document, and all
    /// five are required. It needs parseItemData to have run first.
    /// </summary>
    public void parseItemData2()
    {
        // wears 
        XmlNode pWears = pItemRoot_["J9CPMW_ITEM"]["Wears"];

        // tops 
        XmlNode pTops = pWears["tops"];
        foreach (XmlNode pData in pTops)
        {
            TopData pTemp = new TopData();
            pTemp.init(pData);
            pTopDatas_.Add(pTemp.sName_, pTemp);
        }


        // bottoms 
        XmlNode pBotoms = pWears["bottoms"];
        foreach (XmlNode pData in pBotoms)
        {
            BottomData pTemp = new BottomData();
            pTemp.init(pData);
            pBottomDatas_.Add(pTemp.sName_, pTemp);
        }

        // hats 
        XmlNode pHats = pWears["hats"];
        foreach (XmlNode pData in pHats)
        {
            HatData pTemp = new HatData();
            pTemp.init(pData);
            pHatDatas_.Add(pTemp.sName_, pTemp);
        }


        // gloves 
        XmlNode pGloves = pWears["gloves"];
        foreach (XmlNode pData in pGloves)
        {
            GloveData pTemp = new GloveData();
            pTemp.init(pData);
            pGloveDatas_.Add(pTemp.sName_, pTemp);
        }


        // shoes 
        XmlNode pShoes = pWears["shoes"];
        foreach (XmlNode pData in pShoes)
        {
            ShoeData pTemp = new ShoeData();
            pTemp.init(pData);
            pShoeDatas_.Add(pTemp.sName_, pTemp);
        }
        TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eGetItemData3);
    }
    /// <summary>
    /// Third item stage: it loads cashes, enchants, awakens, grade replacements, attendance
    /// rewards, the lucky bag manager, bag info, three derived currency entries, sets, packages, ad
    /// items, treasure boxes and event removals.
    /// </summary>
    public void parseItemData3()
    {
        XmlNode cashes = pItemRoot_["J9CPMW_ITEM"]["Cashes"];
    
        foreach (XmlNode pData in cashes)
        {

            CashData pTemp = new CashData();
            pTemp.init(pData);
            // Cash entries with a repeated name are skipped, so the first one wins.
            if(!pCashDatas_.ContainsKey(pTemp.sName_))
                pCashDatas_.Add(pTemp.sName_, pTemp);
        }

        XmlNode enchants = pItemRoot_["J9CPMW_ITEM"]["Enchants"];
        foreach (XmlNode pData in enchants["Data"])
        {
            EnchantData pTemp = new EnchantData();
            pTemp.init(pData);
            pEnchantDatas_.Add(pTemp);
        }
        XmlNode awakens = pItemRoot_["J9CPMW_ITEM"]["Awakens"];
        foreach (XmlNode pData in awakens["Data"])
        {
            AwakenData pTemp = new AwakenData();
            pTemp.init(pData);
            pAwakenDatas_.Add(pTemp.iStep_, pTemp);
        }
        foreach (XmlNode pData in enchants["ReplaceMent"])
        {
            EnchantGradeReplacement pTemp = new EnchantGradeReplacement();
            pTemp.init(pData);
            pEnchantGradeReplacementDatas_.Add(pTemp.iFromGrade_, pTemp);
        }
        PlayerManager.shared.pDailyAttendance_ = new DailyAttendance();
        PlayerManager.shared.pDailyAttendance_.parseRewards(pItemRoot_["J9CPMW_ITEM"]["Bingo"]);

        XmlNode luckyBags = pItemRoot_["J9CPMW_ITEM"]["LuckyBags"];
        if (luckyBags != null)
        {
            pLuckyBagManager_ = new LuckyBagManager();
            pLuckyBagManager_.init(luckyBags);
        }
        //bag
        XmlNode pBag = pItemRoot_["J9CPMW_ITEM"]["Bag"];
        PlayerManager.shared.parseBagInfo(pBag);

        // Gold, cash and hook are built here, not read from the XML, and stored in pEtcDatas_,
        // where getItemDataByName looks before the cash table.
        CashData pGold = new CashData();
        pGold.sName_ = "gold";
        pGold.sImg_ = "gold";
        pGold.bCountable_ = true;
		pGold.iCashType_ = CashType.eGold;
        pGold.setType();

        // Gold's unit price is the price of the cash_07 pack divided by its amount; a price of 10
        // for 1000 gives 0.01 per gold. cash_07 and cash_13 must both be in the Cashes section, or
        // the lookup throws.
        CashData pCashGold = pCashDatas_["cash_07"]; //충전박스(이코노미) = cash_07
        pGold.fPrice_.setValue(pCashGold.fPrice_.fRealValue / pCashGold.iAmount_.iRealValue);
        pGold.fDiscountedPrice_.setValue(pGold.fPrice_.fRealValue);
        pGold.bCash_ = true;

        this.pEtcDatas_.Add("gold", pGold);   
        // cash
        CashData pCash = new CashData();
        pCash.sName_ = "cash";
        pCash.sImg_ = "cash";
        pCash.bCountable_ = true;
		pCash.iCashType_ = CashType.eCash;
        pCash.setType();
        // Cash is the base unit, so its price is fixed at 1.
        pCash.fPrice_.setValue(1);
        pCash.fDiscountedPrice_.setValue(pCash.fPrice_.fRealValue);
        pCash.bCash_ = true;


        this.pEtcDatas_.Add("cash", pCash);

		// hook
		CashData pHook = new CashData();
        pHook.sName_ = "hook";
        pHook.sImg_ = "hook";
        pHook.bCountable_ = true;
		pHook.iCashType_ = CashType.eHook;
        pHook.setType();

        CashData pCashHook = pCashDatas_["cash_13"];
        // Hook's unit price comes from the cash_13 pack in the same way as gold's.
        pHook.fPrice_.setValue(pCashHook.fPrice_.fRealValue / pCashHook.iAmount_.iRealValue);
        pHook.fDiscountedPrice_.setValue(pHook.fPrice_.fRealValue);
        pHook.bCash_ = true;        


        this.pEtcDatas_.Add("hook", pHook);
        // set
        XmlNode pSetChild = pItemRoot_["J9CPMW_ITEM"]["Sets"];
        foreach (XmlNode pData in pSetChild)
        {
            SetData pTemp = new SetData(pData);
            pSetDatas_.Add(pTemp.sSetName_, pTemp);
        }


        // package
        XmlNode pPackageChild = pItemRoot_["J9CPMW_ITEM"]["Packages"];
        foreach (XmlNode pData in pPackageChild)
        {
            PackageData pTemp = new PackageData();
            pTemp.init(pData);
            pPackageDatas_.Add(pTemp.sName_, pTemp);
        }

        // Each ad item name is resolved through getItemDataByName, so it must name an item already
        // loaded and names that do not resolve are skipped. Treasure boxes are parsed after this,
        // so an ad item naming a treasure box is not found.
        XmlNode adItems = pItemRoot_["J9CPMW_ITEM"]["AdItems"];
        if (adItems != null)
        {
            foreach (XmlNode pItemAd in adItems)
            {
                string sItem = XMLManager.sGetAttribute(pItemAd, "name");
                ItemData pData = getItemDataByName(sItem);
                if (!Ex.IsDataNull(pData))
                {
                    pAdItems_.Add(pData, XMLManager.fGetAttribute(pItemAd, "rate"));
                }
            }
        }
        XmlNode treasureBoxes = pItemRoot_["J9CPMW_ITEM"]["TreasureBoxes"];
        if (treasureBoxes != null)
        {
            foreach (XmlNode pTresureBox in treasureBoxes)
            {
                TreasureBoxData pTemp = new TreasureBoxData();
                pTemp.init(pTresureBox);
                pTreasureBoxDatas_.Add(pTemp.sName_, pTemp);
            }
        }
        XmlNode eventItemRemoves = pItemRoot_["J9CPMW_ITEM"]["EventItemRemoves"];
        if (eventItemRemoves != null)
        {
            foreach (XmlNode eData in eventItemRemoves)
            {
                EventItemRemove pTemp = new EventItemRemove(eData);
                pEventItemRemoves_.Add(pTemp);
            }
            // Runs after treasure boxes have been parsed, so removal dates can also mark treasure
            // box items.
            setEventItemRemoveTime();
        }
        TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eGetItemData4);
    }
    /// <summary>
    /// Final item stage: it resets the vending tables to empty eEMaterial and eWear lists, whose
    /// rows loadVendingTable adds later for each level, and loads the sale schedules and optional
    /// shops.
    /// </summary>
    public void parseItemData4()
    {
        foreach (List<Vending> vendings in pVendingTables_.Values)
        {
            vendings.Clear();
        }
        pVendingTables_.Clear();
        pVendingTables_.Add(VendingKind.eEMaterial, new List<Vending>());
        pVendingTables_.Add(VendingKind.eWear, new List<Vending>());

        XmlNode saleSchedules = pItemRoot_["J9CPMW_ITEM"]["ItemSaleSchedule"];
        if (saleSchedules != null)
        {
            foreach (XmlNode ss in saleSchedules)
            {
                ItemSaleSchedule i = new ItemSaleSchedule(ss);
                pItemSaleSchedules_.Add(i);
            }
        }
        XmlNode levelupShopData = pItemRoot_["J9CPMW_ITEM"]["LevelupShop"];
        if (levelupShopData != null)
        {
            LevelupShopData temp = new LevelupShopData();
            temp.init(levelupShopData);
            PlayerManager.shared.pLevelupShop_ = new LevelupShop();
            PlayerManager.shared.pLevelupShop_.init(temp);
        }
		XmlNode newbieShopData = pItemRoot_["J9CPMW_ITEM"]["NewbieShop"];
		if (newbieShopData != null)
		{
			NewbieShopData temp = new NewbieShopData();
			temp.init(newbieShopData);
			PlayerManager.shared.pNewbieShop_ = new NewbieShop();
			PlayerManager.shared.pNewbieShop_.init(temp);
		}
		
		// Reset before the optional RecommendedItem node is read, so the value is 0 when that node
		// is absent.
		RecommendedItem.fCurrRate_ = 0;	//<추천상품>
		XmlNode recommendedItemRateData = pItemRoot_["J9CPMW_ITEM"]["RecommendedItem"];
		if (recommendedItemRateData != null)
		{
			PlayerManager.shared.pRecommendedItemMgr_ = new RecommendedItemManager();
			PlayerManager.shared.pRecommendedItemMgr_.init(recommendedItemRateData);
		}
		
		XmlNode materialShopData = pItemRoot_["J9CPMW_ITEM"]["MaterialShop"];
		if (materialShopData != null)
		{
			PlayerManager.shared.pMaterialShopMgr_ = new MaterialShopManager();
			PlayerManager.shared.pMaterialShopMgr_.init(materialShopData);
		}

        TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eGetFishingData);
        
    }
    /// <summary>
    /// Passes the fishing document to FishingManager and RallyManager and reads two tuning values
    /// from it. Competition rewards are keyed by ID with Add, so a repeated ID throws.
    /// </summary>
    public void parseFishingData(XmlDocument pRoot)
    {
        FishingManager.shared.parseFishingDatas(pRoot);
        XmlNode debugNode = pRoot["J9CPMW_FISHING"]["debug"];
        FishManager.fBonusDebug_ = XMLManager.fGetAttribute(debugNode, "bonusDamage");
        
        XmlNode rallyNode = pRoot["J9CPMW_FISHING"]["Competitions"];
        RallyManager.shared.initData(rallyNode);        
        XmlNode rallyRewardNode = pRoot["J9CPMW_FISHING"]["CompetitionRewards"];
        foreach (XmlNode pData in rallyRewardNode)
        {
            RallyReward pTemp = new RallyReward();
            pTemp.init(pData);
            RallyManager.shared.pRallyRewards_.Add(pTemp.iID_, pTemp);
        }
        XmlNode rallybonusNode = pRoot["J9CPMW_FISHING"]["CompBonus"];
        // The competition fish bonus defaults to 2 when the attribute is absent.
        RallyManager.fRallyFishBonus_ = XMLManager.fGetAttribute(rallybonusNode, "bonus", 2);
        TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eGetFishData);
    }
    public void parseFishData(XmlDocument pRoot)
    {
        // Initialize runs before parsing, and area and map data come from the same fish document.
        FishManager.Initialize();
        FishManager.ParseFishDatas(pRoot);
        AreaManager.ParseAreaDatas(pRoot);
        MapManager.ParseMapDatas(pRoot);
        TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eGetStatData);
    }
    public void parseStatData(XmlDocument pRoot)
    {
        StatManager.shared.loadStatData(pRoot);
        TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eGetQuestData);
    }  
    /// <summary>
    /// Last data parser. After quests, fishbook groups, dex data and boss quests are loaded, it
    /// moves loading to the player info state.
    /// </summary>
    public void parseQuestData(XmlDocument pRoot)
    {
        QuestManager.shared.initQuest(pRoot);

        XmlNode pFishgroupNode = pRoot["J9CPMW_QUEST"]["FishbookGroups"];
        if (pFishgroupNode != null)
        {
            foreach (XmlNode pData in pFishgroupNode)
            {
                FishbookGroup pTemp = new FishbookGroup();
                pTemp.init(pData);
                pFishGroups_.Add(pTemp.sName_, pTemp);
            }
        }

        FishbookManager.shared.ParseDexData(pRoot["J9CPMW_QUEST"]);

        //BossQuest
        XmlNode pBossQuestNode = pRoot["J9CPMW_QUEST"]["BossQuests"];
        if (pBossQuestNode != null)
        {
            foreach (XmlNode pData in pBossQuestNode)
            {
                BossQuest pTemp = new BossQuest();
                pTemp.init(pData);
                pBossQuestDatas_.Add(pTemp.iID_, pTemp);
            }
        }

		TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eLoadPlayerInfo);
    }
    /// <summary>
    /// Marks each listed item as an event item with its removal date. Names that do not resolve are
    /// skipped, and an item listed by several entries keeps the date of the last one.
    /// </summary>
    private void setEventItemRemoveTime()
    {
        foreach (EventItemRemove pER in pEventItemRemoves_)
        {
            foreach (string name in pER.pItems_)
            {
                ItemData data = getItemDataByName(name);
                if (!Ex.IsDataNull(data))
                {
                    data.bEvent_ = true;
                    data.pFireDate_ = pER.pDate_;
                }
            }
        }
    }
    /// <summary>
    /// For every entry whose date has passed, each owned item with a listed name is unequipped if
    /// needed, added to the change list with its full count and subtracted. All removed items are
    /// then shown in a single popup.
    /// </summary>
    public void checkEventItemRemove()
    {
        System.DateTime pTime = TimeManager.shared.getCurrDateTime();
        List<Item> pItems = new List<Item>();
        foreach (EventItemRemove pER in pEventItemRemoves_)
        {
            // The entry counts as expired when its date minus the current time is negative, that
            // is, strictly before now.
            if (pER.pDate_.Subtract(pTime).TotalSeconds<0)
            {
                foreach (string name in pER.pItems_)
                {
                    List<Item> pRemoveItems = PlayerManager.shared.getAllItemWithName(name);
                    if (pRemoveItems.Count > 0)
                    {
                        foreach (Item pTemp in pRemoveItems)
                        {
                            if (PlayerManager.shared.isEquippedItem(pTemp))
                                PlayerManager.shared.unequipItem(pTemp);
                            PlayerManager.shared.addChangeList(pTemp, pTemp.iCount_.iRealValue);
                            PlayerManager.shared.subtractItem();
                            pItems.Add(pTemp);
                        }
                    }
                }
            }
        }
        if (pItems.Count > 0)
        {
            SceneManager.shared.addPopupOnMainThread(SceneID.eItemRemovedPopup, true);
            ItemRemovedPopupScene.shared.setItems(pItems);
        }
    }
    /// <summary>
    /// Picks one ad item at random by weight. Wear items count only when their gender matches the
    /// character, and every other item always counts.
    /// </summary>
    public ItemData getAdItem()
    {
        // Character types other than the two checked below keep the female default.
        WearGender eGender = WearGender.eFemale;
        if(PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)
        {
            eGender = WearGender.eFemale;
        }
        else if(PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong)
        {
            eGender = WearGender.eMale;
        }
        Dictionary<ItemData, float> pNewDic = new Dictionary<ItemData, float>();
        float fRateTotal = 0;
        foreach (KeyValuePair<ItemData, float> pair in pAdItems_)
        {
            ItemData pData = pair.Key;
            if (pData.iType2_ == ContentTypeDepth2.eWear)
            {
                WearData pWearTemp = (WearData)pData;
                if (pWearTemp.iWearSex_ == eGender)
                {
                    fRateTotal += pair.Value;
                    // Stores cumulative weights. With weights a = 2 and b = 3 the stored values
                    // are 2 and 5, so a draw of 3.1 returns b. When no items are eligible the
                    // total is 0 and the method returns null.
                    pNewDic.Add(pair.Key, fRateTotal);
                }
            }
            else
            {
                fRateTotal += pair.Value;
                pNewDic.Add(pair.Key, fRateTotal);
            }
        }
        float fRand = UnityEngine.Random.Range(0f, fRateTotal);
        foreach (KeyValuePair<ItemData, float> pair in pNewDic)
        {
            if (fRand <= pair.Value)
            {
                return pair.Key;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the vending row whose level range contains iLevel, loading rows from the XML when
    /// needed. When none matches it falls back to the first row of that kind, and if that list is
    /// empty it loads the rows for level 30. iKind must be a kind that parseItemData4 created, or
    /// the dictionary lookup throws.
    /// </summary>
    public Vending getVendingTable(int iLevel, VendingKind iKind)
    {
        loadVendingTable(iLevel,iKind);

        foreach (Vending pV in pVendingTables_[iKind])
        {
            if (iLevel >= pV.iMinLevel_ && iLevel <= pV.iMaxLevel_)
            {
                return pV;
            }
        }
        if (pVendingTables_.ContainsKey(iKind) && pVendingTables_[iKind].Count > 0)
        {
            return pVendingTables_[iKind][0];
        }
        loadVendingTable(30, iKind);
        return pVendingTables_[iKind][0];
    }
    /// <summary>
    /// Does nothing when a cached row already covers the level. Otherwise it scans the Vendings XML
    /// and adds only the rows of this kind whose range covers the level. With XML rows for 1–10 and
    /// 11–20, asking for level 15 loads only the 11–20 row, and a later request for level 5 adds
    /// the 1–10 row.
    /// </summary>
    private void loadVendingTable(int iLevel, VendingKind iKind)
    {
        List<Vending> pVList = pVendingTables_[iKind];
        foreach (Vending pV in pVList)
        {
            if (iLevel >= pV.iMinLevel_ && iLevel <= pV.iMaxLevel_)
            {
                return;
            }
        }
        int iMinLevel=0;
        int iMaxLevel=100;
        VendingKind kind = VendingKind.eEMaterial;
        XmlNode pVendings = pItemRoot_["J9CPMW_ITEM"]["Vendings"];
        foreach (XmlNode pData in pVendings)
        {
            iMinLevel = XMLManager.iGetAttribute(pData, "minlevel");
            iMaxLevel = XMLManager.iGetAttribute(pData, "maxlevel");
            kind = Vending.ParseVendingKind(XMLManager.sGetAttribute(pData,"kind"));
            if (iLevel >= iMinLevel && iLevel <= iMaxLevel && kind == iKind)
            {
                Vending pV = new Vending();
                pV.init(pData);
                pV.initGender();
                pVendingTables_[iKind].Add(pV);
            }
        }
    }
    /// <summary>
    /// Tries the tables in a fixed order, using a substring of the name as a gate; the name must
    /// also be a key of that table. A name whose substring points to the wrong table falls through
    /// to later checks. Ship, special, set and currency tables are not searched, and null is
    /// returned when nothing matches.
    /// </summary>
    public ItemData getItemDataByName(string sItem)
    {
        if (sItem.Contains("rod") && pRodDatas_.ContainsKey(sItem))
        {
            return pRodDatas_[sItem];
        }
        if (sItem.Contains("reel") && pReelDatas_.ContainsKey(sItem))
        {
            return pReelDatas_[sItem];
        }
        if (sItem.Contains("line") && pLineDatas_.ContainsKey(sItem))
        {
            return pLineDatas_[sItem];
        }
        if (sItem.Contains("bait") && pBaitDatas_.ContainsKey(sItem))
        {
            return pBaitDatas_[sItem];
        }
		if (sItem.Contains("top") && pTopDatas_.ContainsKey(sItem))
        {
            return pTopDatas_[sItem];
        }
        if (sItem.Contains("bottom") && pBottomDatas_.ContainsKey(sItem))
        {
            return pBottomDatas_[sItem];
        }
        if (sItem.Contains("hat") && pHatDatas_.ContainsKey(sItem))
        {
            return pHatDatas_[sItem];
        }

        if (sItem.Contains("shoe") && pShoeDatas_.ContainsKey(sItem))
        {
            return pShoeDatas_[sItem];
        }
        if (sItem.Contains("glove") && pGloveDatas_.ContainsKey(sItem))
        {
            return pGloveDatas_[sItem];
        }
        if (sItem.Contains("estone") && pEStoneDatas_.ContainsKey(sItem))
        {
            return pEStoneDatas_[sItem];
        }
        if (sItem.Contains("ematerial") && pEMaterialDatas_.ContainsKey(sItem))
        {
            return pEMaterialDatas_[sItem];
        }
        if (sItem.Contains("amaterial") && pAMaterialDatas_.ContainsKey(sItem))
        {
            return pAMaterialDatas_[sItem];
        }
        if (sItem.Contains("coupon") && pCouponDatas_.ContainsKey(sItem))
        {
            return pCouponDatas_[sItem];
        }
        if (sItem.Contains("potion") && pPotionDatas_.ContainsKey(sItem))
        {
            return pPotionDatas_[sItem];
        }
        if (sItem.Contains("package") && pPackageDatas_.ContainsKey(sItem))
        {
            return pPackageDatas_[sItem];
        }
        if (sItem.Contains("key") && pKeyDatas_.ContainsKey(sItem))
        {
            return pKeyDatas_[sItem];
        }
		if (sItem.Contains("token") && pTokenDatas_.ContainsKey(sItem))
        {
            return pTokenDatas_[sItem];
        }
		if (sItem.Contains("treasurebox") && pTreasureBoxDatas_.ContainsKey(sItem))
        {
            return pTreasureBoxDatas_[sItem];
        }

        if (sItem.Contains("luckybag") && pLuckyBagDatas_.ContainsKey(sItem))
        {
            return pLuckyBagDatas_[sItem];
        }
        if (sItem.Contains("blueprint") && pBlueprintDatas_.ContainsKey(sItem))
        {
            return pBlueprintDatas_[sItem];
        }
        if (sItem.Contains("exp") && pExpDatas_.ContainsKey(sItem))
        {
            return pExpDatas_[sItem];
        }

		// Gold, cash and hook names are looked up first among the derived entries in pEtcDatas_,
		// and then in the cash table.
		if (sItem.Contains("gold") || sItem.Contains("cash") || sItem.Contains("hook"))
        {
			if (pEtcDatas_.ContainsKey(sItem)) 
			{ 
				return pEtcDatas_[sItem]; 
			}			
		}
		if (sItem.Contains("gold") || sItem.Contains("cash") || sItem.Contains("hook"))
        {
			if (pCashDatas_.ContainsKey(sItem))
            {
                return pCashDatas_[sItem];
            }
		}
        return null;
    }

    /// <summary>
    /// Among reels of the given grade, returns the one whose minimum level is closest to the
    /// player's level. A tie goes to the higher minimum level: at level 10, minimum levels 8 and 12
    /// both differ by 2, and 12 is chosen. It returns null when no reel has that grade, and the
    /// starting limit of 10000 means larger differences are never chosen.
    /// </summary>
    public ReelData getReelDataByLevelGrade(int iPlayerLevel, ItemGrade iGrade)
    {
        ReelData pNearest = null;
        int iDiffMin = 10000;
        foreach (ReelData pRod in pReelDatas_.Values)
        {
            if (pRod.iGrade_ != iGrade)
            {
                continue;
            }
            int iDiff = Mathf.Abs(iPlayerLevel - pRod.iMinLevel_);
            
            if (iDiff < iDiffMin)
            {
                iDiffMin = iDiff;
                pNearest = pRod;
            }
            else if(iDiff==iDiffMin)
            {
                if (pNearest.iMinLevel_ < pRod.iMinLevel_)
                {
                    iDiffMin = iDiff;
                    pNearest = pRod;
                }
            }
        }
        return pNearest;
    }
    /// <summary>
    /// Same nearest-minimum-level search as getReelDataByLevelGrade, over rods.
    /// </summary>
    public RodData getRodDataByLevelGrade(int iPlayerLevel, ItemGrade iGrade)
    {
        RodData pNearest = null;
        int iDiffMin = 10000;
        foreach (RodData pRod in pRodDatas_.Values)
        {
            if (pRod.iGrade_ != iGrade)
            {                
                continue;
            }
            int iDiff = Mathf.Abs(iPlayerLevel - pRod.iMinLevel_);
            if (iDiff < iDiffMin)
            {
                iDiffMin = iDiff;
                pNearest = pRod;
            }
            else if (iDiff == iDiffMin)
            {
                if (pNearest.iMinLevel_ < pRod.iMinLevel_)
                {
                    iDiffMin = iDiff;
                    pNearest = pRod;
                }
            }
        }
        return pNearest;
    }
    /// <summary>
    /// Same nearest-minimum-level search as getReelDataByLevelGrade, over lines.
    /// </summary>
    public LineData getLineDataByLevelGrade(int iPlayerLevel, ItemGrade iGrade)
    {
        LineData pNearest = null;
        int iDiffMin = 10000;
        foreach (LineData pRod in pLineDatas_.Values)
        {
            if (pRod.iGrade_ != iGrade)
            {
                continue;
            }
            int iDiff = Mathf.Abs(iPlayerLevel - pRod.iMinLevel_);
            if (iDiff < iDiffMin)
            {
                iDiffMin = iDiff;
                pNearest = pRod;
            }
            else if (iDiff == iDiffMin)
            {
                if (pNearest.iMinLevel_ < pRod.iMinLevel_)
                {
                    iDiffMin = iDiff;
                    pNearest = pRod;
                }
            }
        }
        return pNearest;
    }
    
	/// <summary>
	/// Gets the resource.
	/// </summary>
	/// <returns>The resource.</returns>
	/// <param name="sName">Resource path.</param>
	/// <param name="pType">Resource type.</param>
	public static UnityEngine.Object GetResource(string sName, System.Type pType)
	{
        // Lookups inside bundles, in the asset database and among loaded objects use the bare file
        // name. Resources.Load uses the full path.
        string sResName=Path.GetFileNameWithoutExtension(sName);
        Object[] pOs = Resources.FindObjectsOfTypeAll(pType);
        Object pO = null;

        // Textures first try a language variant. For Japanese, "UI/btn_ok" becomes the name
        // "btn_ok_jp" at the path "UI_jp/btn_ok_jp". For languages without a variant, the names
        // stay unchanged and this pass repeats the plain lookup.
        if (pType == typeof(Texture2D))
        {
            string sResNameLocale = sResName;
            string sNameLocale = sName;
            if (GUIManager.iLanguage_ == Language.eUS)
            {
                sResNameLocale += "_us";
                sNameLocale = sName.Replace("UI/", "UI_us/");
                sNameLocale = sNameLocale.Replace(sResName, sResNameLocale);
            }
            else if (GUIManager.iLanguage_ == Language.eJP)
            {                
                sResNameLocale += "_jp";
                sNameLocale = sName.Replace("UI/", "UI_jp/");
                sNameLocale = sNameLocale.Replace(sResName, sResNameLocale);
            }
			else if (GUIManager.iLanguage_ == Language.eCN)
			{                
				sResNameLocale += "_cn";
				sNameLocale = sName.Replace("UI/", "UI_cn/");
				sNameLocale = sNameLocale.Replace(sResName, sResNameLocale);
			}

            // if have specific language texture
            foreach (AssetBundleRef pBundle in pBundles_.Values)
            {
                if (pBundle.bundle.Contains(sResNameLocale))
                {
                    return pBundle.bundle.Load(sResNameLocale, pType);
                }
            }
            pO = Resources.Load(sNameLocale, pType);
            if (pO != null)
            {
                return pO;
            }

            // have asset path?
            if (shared != null && shared.pAssetDatabase_.ContainsKey(sResNameLocale))
            {
                return Resources.Load(shared.pAssetDatabase_[sResNameLocale], pType);
            }
            foreach (Object pOS in pOs)
            {
                if (pOS.name == sResNameLocale)
                    return pOS;
            }
        }
        // normal flow

        // if in downloaded assetbundle
        foreach (AssetBundleRef pBundle in pBundles_.Values)
        {
            if (pBundle.bundle.Contains(sResName))
            {
                return pBundle.bundle.Load(sResName, pType);
            }
        }

        // load in local resource folder
        pO = Resources.Load(sName, pType);
        if (pO != null)
        {
            return pO;
        }

        // have asset path?
        if (shared != null && shared.pAssetDatabase_.ContainsKey(sResName))
        {
            return Resources.Load(shared.pAssetDatabase_[sResName], pType);
        }

        foreach (Object pOS in pOs)
        {
            if (pOS.name == sResName)
                return pOS;
        }

		// else
		return null;
	}
    /// <summary>
    /// Returns the first schedule in list order that covers the current time from TimeManager, or
    /// null when none does.
    /// </summary>
    public ItemSaleSchedule getSaleSchedule()
    {
        System.DateTime pTime = TimeManager.shared.getCurrDateTime();
        foreach (ItemSaleSchedule ss in pItemSaleSchedules_)
        {
            if (ss.isScheduledDate(pTime))
            {
                return ss;
            }
        }
        return null;
    }
}
