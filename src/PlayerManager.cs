/*
 * Holds the persistent player state: gold, cash, level, EXP, the iHP_ counter shown as hooks,
 * equipped items, inventories, caught fish, tutorial progress and purchase bookkeeping. It also
 * draws the shared top bar, profile panel, bottom menu and title bars with fixed-Rect
 * immediate-mode GUI. Awake keeps one instance in shared and Start builds the value holders.
 * Before loadAllInfo or initPlayerData, parseCharacterDatas and parseBagInfo must fill character
 * data and bags, and loadTextures must run before any draw method. Equipment changes rebuild stats
 * through calcStat and persist as JSON through RecordManager, while cash changes pass one at a
 * time through updateCash, updateCashInfo, didUpdateCash and finishUpdateCash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Single MonoBehaviour reached through the static shared field. Most methods call other managers
/// through their own shared fields, so those managers must already exist when these methods run.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Cached answer of didGotDailyReawrd, true only when the stat "vip_daily_reward" equals
    /// exactly 1.
    /// </summary>
    public bool bGotDailyReward_ = false;
    /// <summary>
    /// Created lazily by parsePlayerInfo or initialize. calcStat skips VIP adjustments while it is
    /// null, but savePlayerInfo reads pVIP_.data, so a VIP must be loaded before the first save.
    /// </summary>
    public VIP pVIP_ = null;
    /// <summary>
    /// Running total of purchase prices added by updateChargedCash. pVIP_.updateGrade is called
    /// after each addition, and the total is saved under "iChargedCash".
    /// </summary>
    public PInt iChargedCash_ = null;

    // no saving
    public CharacterData pCharacter_ = null;
    /// <summary>
    /// Filled by parseCharacterDatas, keyed by character type. setCharacter indexes it directly, so
    /// a type with no entry throws KeyNotFoundException. clearManager empties it.
    /// </summary>
    Dictionary<CharacterType, CharacterData> pCharacterDatas_ = new Dictionary<CharacterType, CharacterData>();
    /// <summary>
    /// True only when the saved iCharType was eMyoung or ePoong. While false, savePlayerInfo writes
    /// -1 for the character type.
    /// </summary>
    public bool bSetCharacter_ = false;

    public bool bMessageBlocked_ = false;
    public bool bMessageBlockedKakao_ = false;

    // block friendlist message
    public bool bBlockKakaoInfo_ = false;

    // Character
    public PInt iLevel_ = null;
    /// <summary>
    /// EXP inside the current level only. checkLevelUp subtracts the level's target EXP when it
    /// raises the level.
    /// </summary>
    public PInt iEXP_ = null;
    /// <summary>
    /// Plain int that updateGoldCashEXPToShow eases toward iEXP_ each frame, so EXP bars can
    /// animate instead of jumping.
    /// </summary>
    public int iEXPToShow_ = 0;
    /// <summary>
    /// Authoritative gold balance. iGoldToShow_ trails it for display.
    /// </summary>
    public PInt iGold_ = null;
    public PInt iCash_ = null;

    // cash != cashToShow : oldCash + plusCash
    public PInt iCashToUpdate_ = null;
    /// <summary>
    /// True from the start of a cash change until finishUpdateCash. While set, new cash requests
    /// are queued in pCashUpdateInfos_ instead of running.
    /// </summary>
    public bool bUpdatingCash_ = false;

    /// <summary>
    /// Hook count. It may go above iFullHP_ through getHP or setHPFull, but regeneration only runs
    /// while it is below.
    /// </summary>
    public PInt iHP_ = null;
    /// <summary>
    /// Maximum hooks for regeneration. calcStat rebuilds it from character level, a purchase stat,
    /// the top's HP bonus and the VIP bonus.
    /// </summary>
    PInt iFullHP_ = null;

    // No Saving
    PFloat fSTR_ = null;
    /// <summary>
    /// Base agility from CharacterData.getAGI for the current level, set by calcStat. The agi and
    /// agiView properties add fAgiAdv_ to it.
    /// </summary>
    PFloat fAGI_ = null;
    /// <summary>
    /// Base luck copied from the character data by calcStat. luk adds fLuckAdv_, and getFish scales
    /// the sum by 0.01.
    /// </summary>
    PFloat fLUK_ = null;

    /// <summary>
    /// Display copies of gold and cash. Only updateGoldCashEXPToShow moves them, plus the load and
    /// initialize paths, which copy them directly so the counters do not animate up from zero.
    /// </summary>
    public PInt iGoldToShow_ = null;
    public PInt iCashToShow_ = null;

    // No Saving
    public static int iSpaceLimitCount_;

    /// <summary>
    /// Stun gauge as a fraction. getStunGauge caps it at 1, or at 0.95 during the first two
    /// tutorial fish. updateStunGauge sends it to StatManager as a percent.
    /// </summary>
    public PFloat fStunGauge_ = null;

    // No Saving
    public PFloat fAtkAdv_ = null;
    /// <summary>
    /// Like the other additive *Adv_ holders above and below, this is reset to 0 and rebuilt on
    /// every calcStat call from wear, emblem, complete-set and VIP bonuses.
    /// </summary>
    public PFloat fCounterAtkAdv_ = null;
    public PFloat fWindingSpeedAdv_ = null;
    public PFloat fWindingForceAdv_ = null;
    public PFloat fStrAdv_ = null;
    public PFloat fAgiAdv_ = null;
    public PFloat fTimeAdv_ = null;
    public PFloat fBonusGoldAdv_ = null;
    public PFloat fBonusExpAdv_ = null;
    public PFloat fLuckAdv_ = null;
    public PFloat fStunAdv_ = null;
    public PFloat fCriticalAdv_ = null;
    public PFloat fReleaseAdv_ = null;
    /// <summary>
    /// Potion multipliers are outside calcStat. Quest and strength potions use 1 as their neutral
    /// value and the release potion uses 0, as set by the reset methods and checkPotions.
    /// </summary>
    public PFloat fQuestPotionAdv_ = null;
    public PFloat fStrPotionAdv_ = null;
    public PFloat fReleasePotionAdv_ = null;

    /// <summary>
    /// Limits the stun tip popup in getStunGauge to once per run of the app.
    /// </summary>
    bool bShownStunTip_ = false;

    // no saving but time oriented
    PFloat fHPRegenTime_ = new PFloat("fhpregentimehash", 480f, false);

    /// <summary>
    /// Number of release-buff stacks for sReleasedFish_. getBuff and useBuff keep it between 0 and
    /// 5.
    /// </summary>
    public PInt iReleaseBuff_ = null;
    /// <summary>
    /// Time of the last saved player record, read from "tLastUpdate". loadAllInfo uses it to grant
    /// hooks for the time the game was closed.
    /// </summary>
    public DateTime tLastHPUpdate_ = DateTime.MinValue;

    /// <summary>
    /// Cleared by clearManager. Nothing in this class sets it.
    /// </summary>
    public string sAccessToken_ = string.Empty;
    /// <summary>
    /// Replaced by setLocalID or parsePlayerInfo. createUniqueID embeds it, so item and fish ids
    /// carry the member id.
    /// </summary>
    public string memberID = "1000000";
    public string pmangID = "1000000";
    // No saving
    public string sProfilePictureUrl_ = string.Empty;
    public string sNickname_ = "IU";
    public float fCountS_ = 8f;

    // normal member can use this id instead of member id
    public string s360ID_ = string.Empty;

    /// <summary>
    /// Saved under "sPlayerSaid". initialize and initializeForTutorial reset it to the localized
    /// "text_balloon_basemsg" text.
    /// </summary>
    public string sPlayerSaid_ = string.Empty;

    // for inventory
    public string sReleasedFish_ = "fish001";

    /// <summary>
    /// Rebuilt by parseBagInfo from XML. The code indexes eGear, eWear, eBait, eEtc and eFish
    /// directly, so the bag data must define each of these or lookups throw.
    /// </summary>
    public Dictionary<ContentTypeDepth2, Inventory> pInventory_ = new Dictionary<ContentTypeDepth2, Inventory>();

    // not saving
    public Fish pLastFish_ = null;
    /// <summary>
    /// While non-null, the next cast is a retry: cast skips the hook cost and bait use, canCast
    /// skips the hook and bait checks, and getFish returns this fish once and clears it.
    /// </summary>
    public Fish pRetryFish_ = null;

    /// <summary>
    /// Caught fish currently kept. Capacity comes from the eFish bag's iCurrSpace_, but fish live
    /// in this list, not in that bag's item list.
    /// </summary>
    public List<Fish> pFishList_ = new List<Fish>();

    // for Bingo
    public DailyAttendance pDailyAttendance_ = null;
    /// <summary>
    /// Only clearManager touches this flag here.
    /// </summary>
    public bool bIsGetBingoDate = false;

    // not saving
    public LevelupShop pLevelupShop_ = null;
    // not saving
    public NewbieShop pNewbieShop_ = null;
    // not saving
    public RecommendedItemManager pRecommendedItemMgr_ = null;
    public MaterialShopManager pMaterialShopMgr_ = null;

    //////////////////////////////////////////////////
    //  UI
    //////////////////////////////////////////////////
    // Top bar
    GUIStyle pTopBG_ = null;
    GUIStyle pCellBG_ = null;
    Texture2D pPlusBtn_ = null;
    GUIStyle pNick_ = null;
    Texture2D pHookIcon_ = null;
    GUIStyle pHookGageBG_ = null;
    GUIStyle pHookGage_ = null;
    GUIStyle pHookCount_ = null;
    GUIStyle pCount_ = null;
    Texture2D pGoldIcon_ = null;
    Texture2D pCashIcon_ = null;
    GUIStyle pMailBtn_ = null;
    GUIStyle pMailCount_ = null;

    // Top Bar
    Rect rTopBG_;
    Rect rNickCell_;
    Rect rHookCell_;
    Rect rHookGageBG_;
    Rect rHookGage_;
    Rect rGoldCell_;
    Rect rCashCell_;
    Rect rHookPlus_;
    Rect rGoldPlus_;
    Rect rCashPlus_;
    Rect rNick_;
    Rect rHookIcon_;
    Rect rHookCount_;
    Rect rGoldIcon_;
    Rect rGoldCount_;
    Rect rCashIcon_;
    Rect rCashCount_;
    Rect rMailBtn_;
    Rect rMailCount_;

    // Player Info
    GUIStyle pPlayerInfoBG_ = null;
    GUIStyle pNickB_ = null;
    GUIStyle pLevel_ = null;
    GUIStyle pEXPBG_ = null;
    GUIStyle pEXPGauge_ = null;
    GUIStyle pEXP_ = null;
    GUIStyle pStatBG_ = null;
    Texture2D pStatBGLine_ = null;
    GUIStyle pStatName_ = null;
    GUIStyle pStatLegend_ = null;
    GUIStyle pStatGreen_ = null;
    GUIStyle pStatWhite_ = null;

    // Player Info
    Rect rPlayerPic_;
    Rect rNickB_;
    Rect rLevel_;
    Rect rEXPBG_;
    Rect rEXPGauge_;
    Rect rStatBG_;
    Rect rStatBGLine_;
    Rect rStatName_;
    Rect rStat_;
    float fStatOffset_;

    Texture2D pVIPMark_ = null;
    GUIStyle pVIPStyle_ = null;
    Rect rVIPMark_, rVIP_;

    // Tool Bar
    GUIStyle pFishingBtn_ = null;
    GUIStyle pBottomBG01_ = null;
    GUIStyle pBottomBG02_ = null;
    Texture2D pMenu_ = null;
    Texture2D pShop_ = null;
    Texture2D pInven_ = null;

    /// <summary>
    /// Public so other scenes can read where the fishing button is drawn.
    /// </summary>
    public Rect rFishingBtn_ = new Rect();
    Rect rMenuBG_ = new Rect();
    Rect rShopBG_ = new Rect();
    Rect rInvenBG_ = new Rect();

    Rect rMenu_ = new Rect();
    Rect rShop_ = new Rect();
    Rect rInven_ = new Rect();

    // title
    GUIStyle pTitleBG_ = null;
    /// <summary>
    /// Public title style. drawTitleWithTip and drawTitleWithTipText measure titles with it to
    /// place the tip after the text.
    /// </summary>
    public GUIStyle pTitle_ = null;
    GUIStyle pTitleClose_ = null;
    Texture2D pTitleCloseIcon_ = null;
    GUIStyle pTipBtn_ = null;
    GUIStyle pTipText_ = null;

    Rect rTitleBG_ = new Rect();
    Rect rTitle_ = new Rect();
    public Rect rTitleClose_ = new Rect();
    Rect rTitleCloseIcon_ = new Rect();
    Rect rTip_ = new Rect();

    //////////////////////////////////////////////////
    //  Items & Equip
    //////////////////////////////////////////////////
    public RodData pRodData_ = null;

    public Rod pRod_ = null;
    public Reel pReel_ = null;
    public Line pLine_ = null;
    public Bait pBait_ = null;

    public Top pTop_ = null;
    public Bottom pBottom_ = null;
    public Hat pHat_ = null;
    public Glove pGlove_ = null;
    public Shoe pShoe_ = null;

    public Potion pStunPotion_ = null;
    public Potion pTimePotion_ = null;
    public Potion pStrPotion_ = null;
    public Potion p4thPotion_ = null;

    // for saving
    public string sEquipRod_ = string.Empty;
    public string sEquipReel_ = string.Empty;
    public string sEquipLine_ = string.Empty;
    public string sEquipBait_ = string.Empty;
    public string sEquipTop_ = string.Empty;
    public string sEquipBottom_ = string.Empty;
    public string sEquipHat_ = string.Empty;
    public string sEquipGlove_ = string.Empty;
    public string sEquipShoe_ = string.Empty;
    public string sEquipStunPotion_ = string.Empty;
    public string sEquipTimePotion_ = string.Empty;
    public string sEquipStrPotion_ = string.Empty;
    public string sEquip4thPotion_ = string.Empty;

    // Potion
    public PotionData pLastStunPotion_ = null;
    public PotionData pLastTimePotion_ = null;
    public PotionData pLastStrPotion_ = null;
    public PotionData pLast4thPotion_ = null;

    //////////////////////////////////////////////////
    //  Fish
    //////////////////////////////////////////////////

    public int iTargetFish_ = 0;
    public int iTargetSize_;

    /// <summary>
    /// Starting values read from the Tutorial/Character XML node in parseCharacterDatas. Both
    /// initialize and initializeForTutorial copy from them, so they must be parsed first.
    /// </summary>
    PInt iInitGold_ = null;
    PInt iInitCash_ = null;
    PInt iInitLevel_ = null;
    PInt iInitExp_ = null;
    PInt iInitHP_ = null;

    /// <summary>
    /// One entry per tutorial catch, as "name,level,size" text. It is indexed by
    /// iTreasureTutorialFishingCount_: getFish uses fields 0 and 2, and
    /// getTreasureTutorialFishLevel uses field 1.
    /// </summary>
    List<string> pTutorialFishes_ = new List<string>();
    public string sTutorialRod_ = null;
    PInt iTutorialRodLevel_ = null;
    string sTutorialReel_ = null;
    PInt iTutorialReelLevel_ = null;
    string sTutorialLine_ = null;
    PInt iTutorialLineLevel_ = null;
    string sTutorialBait_ = null;
    PInt iTutorialBaitCount_ = null;

    /// <summary>
    /// Per-character starting wear ids for the tutorial. initializeForTutorial skips any slot whose
    /// id is null, empty or "none".
    /// </summary>
    string sPoongTutorialTop_;
    string sPoongTutorialBottom_;
    string sPoongTutorialHat_;
    string sPoongTutorialGlove_;
    string sPoongTutorialShoe_;
    string sMyoungTutorialTop_;
    string sMyoungTutorialBottom_;
    string sMyoungTutorialHat_;
    string sMyoungTutorialGlove_;
    string sMyoungTutorialShoe_;

    public string sTreasureBox_ = null;
    public string sTreasureBoxItem_ = null;
    public PInt iTreasureBoxItemAmount_ = null;
    public List<string> pTreasureBoxRewards_ = new List<string>();
    /// <summary>
    /// While true, checkTreasureTutorial returns false, which disables the top-bar buttons, the
    /// drawBottom buttons and EXP gain in updateExp.
    /// </summary>
    public bool bTreasureTutorial_ = false;
    public int iTreasureTutorialFishingCount_ = 0;
    /// <summary>
    /// Casting demo progress: steps 1 to 4 are the demo (isTutorialCastingDemo), and step 5 or more
    /// allows real casting (isTutorialCastingNow).
    /// </summary>
    public int iTutorialCastingDemoStep_ = 1;
    public int iTutorialCastingDemoCount_ = 0;
    /// <summary>
    /// clearManager sets this to -3. isTutorialCastingNow is true only for values 0 to 2, so it
    /// stays false until the count has risen by three.
    /// </summary>
    public int iTutorialCastingCount_;
    public bool bTreasureTutorialDidLeftCounter_ = false;
    public bool bTreasureTutorialDidRightCounter_ = false;
    public int iTreasureTutorialLandingCount_ = 0;
    public bool bTreasureTutorialDidEnchant_ = false;
    public bool bTreasureTutorialDidOpenReward_ = false;

    // iap
    public bool bPurchaseIAP_ = false;
    /// <summary>
    /// Seconds since purchaseIAP began. Once it reaches bPurchaseIapEndTime_ (10), Update clears
    /// the purchase flags even if no result arrived.
    /// </summary>
    float bPurchaseIapCurrTime_ = 0;
    float bPurchaseIapEndTime_ = 10f;

    // for stop curious user
    PurchaseKind iPurchaseKind_ = PurchaseKind.None;
    /// <summary>
    /// Wrapper over iPurchaseKind_. didPurchase ignores a result unless a kind other than None or
    /// Cheat is set, then sets it back to None.
    /// </summary>
    protected PurchaseKind purchaseKind_
    {
        get { return iPurchaseKind_; }
        set { iPurchaseKind_ = value; }
    }

    public Info360 pInfo360_ = null;

    // No Saving
    public bool bWillGiveFirstGift_ = false;
    List<GarbageData> pGs = new List<GarbageData>();

    // not saving
    public List<CashData> pFirstBuyItems_ = new List<CashData>();

    /// <summary>
    /// Seconds gathered toward the next hook. regenerateHP resets it to 0 whenever hooks are full
    /// and keeps the remainder after granting hooks.
    /// </summary>
    float fCurrRegenTime_ = 0;

    /// <summary>
    /// Replaced by the ResetTime "seconds" attribute in parseCharacterDatas, which also falls back
    /// to 86400.
    /// </summary>
    public float fResetPenaltySeconds_ = 86400f;

    float fPauseTime_ = 0;

    /// <summary>
    /// FIFO of cash changes that arrived while bUpdatingCash_ was set. finishUpdateCash takes them
    /// from the front one at a time.
    /// </summary>
    List<CashUpdateInfo> pCashUpdateInfos_ = new List<CashUpdateInfo>();

    /// <summary>
    /// Replaced from the ReviewReward "cash" attribute in parseCharacterDatas, which also falls
    /// back to 5.
    /// </summary>
    public PInt iReviewRewardCash_ = new PInt("review", 5, false);

    /// <summary>
    /// Random suffix created per purchase in purchaseIAP and appended to product ids in the
    /// TDChargeRequest and TDChargeComplete calls.
    /// </summary>
    public string sTransaction_ = string.Empty;

    /// <summary>
    /// Set only when a pause happens in eGameStart, so resume-time regeneration runs only for a
    /// pause that was recorded.
    /// </summary>
    bool bPaused_ = false;
    DateTime pPausedTime_;

    /// <summary>
    /// Only cleared here, in clearManager.
    /// </summary>
    List<int> pListReadNotice_ = new List<int>();
    List<int> pCacheListReadNotice_ = new List<int>();

    /// <summary>
    /// The surviving instance. Awake destroys any later copy.
    /// </summary>
    public static PlayerManager shared = null;

    /// <summary>
    /// Both reset steps report through didComplleteResetStat and didCompleteResetPlayerInfo. Only
    /// when both flags are set does checkDidResetAll schedule the restart.
    /// </summary>
    bool bDidCompleteResetStat_ = false;
    bool bDidCompleteResetPlayerInfo_ = false;
    bool bWillRestart_ = false;

    /// <summary>
    /// Passed to RankingManager.setLastWeekCode in initPlayerData.
    /// </summary>
    public int iWeekCode_ = 18;
    public int iWeekRewardReceived_ = 16;

    // transaction ids to update cash
    List<string> pTransactionIDs_ = new List<string>();

    // hold purchasing list
    List<ItemData> pPurchasingCashes_ = new List<ItemData>();

    //////////////////////////////////////////////////////////////////////////
    //  Properties
    //////////////////////////////////////////////////////////////////////////
    public bool updatingCash
    {
        // Lets callers see whether a cash change is still waiting for didUpdateCash or
        // finishUpdateCash.
        get { return bUpdatingCash_; }
    }

    public float strView
    {
        // View-value version of str for display. The potion multiplier applies to base plus bonus,
        // not to the base alone.
        get { return (fSTR_.fViewValue + fStrAdv_.fViewValue) * fStrPotionAdv_.fViewValue; }
    }

    public float agiView
    {
        get { return fAGI_.fViewValue + fAgiAdv_.fViewValue; }
    }

    public float lukView
    {
        get { return fLUK_.fViewValue + fLuckAdv_.fViewValue; }
    }

    /// <summary>
    /// Strength used in play: (base + bonus) × strength-potion multiplier. For example, base 10,
    /// bonus 2 and potion 1.5 give 18, and with no potion the multiplier is 1, giving 12.
    /// </summary>
    public float str
    {
        get { return (fSTR_.fRealValue + fStrAdv_.fRealValue) * fStrPotionAdv_.fRealValue; }
    }

    public float agi
    {
        // Agility has no potion multiplier: base plus calcStat's agility bonus.
        get { return fAGI_.fRealValue + fAgiAdv_.fRealValue; }
    }

    public float luk
    {
        // Luck is base plus fLuckAdv_. getFish passes it to FishManager scaled by 0.01, so 25
        // becomes 0.25.
        get { return fLUK_.fRealValue + fLuckAdv_.fRealValue; }
    }

    //////////////////////////////////////////////////////////////////////////
    //  Default
    //////////////////////////////////////////////////////////////////////////
    void Awake()
    {
        // First instance becomes shared and survives scene loads. A later copy destroys its own
        // GameObject at once and returns before any field is touched.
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

        purchaseKind_ = PurchaseKind.None;
        // Turns off the GUILayout pass for this component. Every draw method here uses precomputed
        // Rects.
        useGUILayout = false;
    }

    /// <summary>
    /// Creates all value holders. Anything reading iLevel_, iGold_, iHP_ or the stat holders before
    /// Start has run finds null.
    /// </summary>
    void Start()
    {
        GarbageData.AllocGarbageList(ref pGs);

        bShownStunTip_ = false;

        bSetCharacter_ = false;
        // The starting values here (level 1, hooks 120, full 6, stats 1) are overwritten later by
        // parsePlayerInfo or initialize, and by calcStat.
        iLevel_ = new PInt("levelhashed", 1, true);
        iLevel_.randRefreshCount();
        iGold_ = new PInt("goldhashed", 0, true);
        iGold_.randRefreshCount();
        iGoldToShow_ = new PInt("goldtoshowhashed", 0, true);
        iGoldToShow_.randRefreshCount();
        iCash_ = new PInt("cashhashed", 0, true);
        iCash_.randRefreshCount();
        iCashToShow_ = new PInt("cashtoshowhashed", 0, true);
        iCashToShow_.randRefreshCount();
        iCashToUpdate_ = new PInt("cashtoupdatehashed", 0, true);
        iCashToUpdate_.randRefreshCount();
        iEXP_ = new PInt("exphashed", 0, true);
        iEXP_.randRefreshCount();
        iHP_ = new PInt("hphashed", 120, true);
        iHP_.randRefreshCount();
        iFullHP_ = new PInt("fullhphashed", 6, true);
        iFullHP_.randRefreshCount();
        fSTR_ = new PFloat("strhash", 1.0f, true);
        fAGI_ = new PFloat("agihash", 1.0f, true);
        fLUK_ = new PFloat("lukhash", 1.0f, true);
        fSTR_.randRefreshCount();
        fAGI_.randRefreshCount();
        fLUK_.randRefreshCount();

        iChargedCash_ = new PInt("charged_cash", 0, true);
        iChargedCash_.randRefreshCount();

        // for HP regen
        fCurrRegenTime_ = 0.0f;

        // for stun gauge
        fStunGauge_ = new PFloat("stunhashed", 0.0f, true);
        fStunGauge_.randRefreshCount();

        // for release buff
        sReleasedFish_ = "none";
        iReleaseBuff_ = new PInt("releasebuffhashed", 0, true);
        iReleaseBuff_.randRefreshCount();

        // Gives the regen interval a value before calcStat copies the character's own interval
        // into it.
        fHPRegenTime_.setValue(480f);

        // for casting
        iTargetFish_ = 0;
        // Resets the casting target to fish index 0 at normal size.
        iTargetSize_ = (int)(FishSize.eNormal);

        // Additive bonus holders start at 0, while the quest and strength potion multipliers below
        // start at 1 so that multiplying by them changes nothing.
        fAtkAdv_ = new PFloat("atkadvhash", 0.0f, false);
        fAtkAdv_.randRefreshCount();
        fCounterAtkAdv_ = new PFloat("counteratkadvhash", 0.0f, false);
        fCounterAtkAdv_.randRefreshCount();
        fWindingSpeedAdv_ = new PFloat("wdspdadvhash", 0.0f, false);
        fWindingSpeedAdv_.randRefreshCount();
        fWindingForceAdv_ = new PFloat("wdforceadvhash", 0.0f, false);
        fWindingForceAdv_.randRefreshCount();
        fStrAdv_ = new PFloat("stradvhash", 0.0f, false);
        fStrAdv_.randRefreshCount();
        fAgiAdv_ = new PFloat("agiadvhash", 0.0f, false);
        fAgiAdv_.randRefreshCount();
        fTimeAdv_ = new PFloat("timeadvhash", 0.0f, false);
        fTimeAdv_.randRefreshCount();
        fBonusGoldAdv_ = new PFloat("goldadvhash", 0.0f, false);
        fBonusGoldAdv_.randRefreshCount();
        fBonusExpAdv_ = new PFloat("expadvhash", 0.0f, false);
        fBonusExpAdv_.randRefreshCount();
        fLuckAdv_ = new PFloat("luckadvhash", 0.0f, false);
        fLuckAdv_.randRefreshCount();
        fStunAdv_ = new PFloat("stunadvhash", 0.0f, false);
        fStunAdv_.randRefreshCount();
        fCriticalAdv_ = new PFloat("criticaladvhash", 0.0f, false);
        fCriticalAdv_.randRefreshCount();
        fReleaseAdv_ = new PFloat("releaseadvhash", 0.0f, false);
        fReleaseAdv_.randRefreshCount();
        fQuestPotionAdv_ = new PFloat("qpotionhash", 1.0f, false);
        fQuestPotionAdv_.randRefreshCount();
        fStrPotionAdv_ = new PFloat("hpotionhash", 1.0f, false);
        fStrPotionAdv_.randRefreshCount();
        fReleasePotionAdv_ = new PFloat("rpotionhash", 0.0f, false);
        fReleasePotionAdv_.randRefreshCount();

        // Keeps the device screen awake for the whole app.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // local notification
        PluginManager.CancelLocalNotification(LocalNotificationID.HPFull);
        // Empties the item lists of whatever bags are in pInventory_ at this point.
        refreshInventory();
    }

    /// <summary>
    /// Rebuilds pFirstBuyItems_ from the four products cash_01 to cash_04, keeping those whose
    /// bFirstGift_ is set and whose first-buy reward can still be claimed. A product id missing
    /// from pCashDatas_ throws.
    /// </summary>
    public void checkFirstBuyItems()
    {
        pFirstBuyItems_.Clear();

        if (DataManager.shared.pCashDatas_["cash_01"].bFirstGift_
            && DataManager.shared.pCashDatas_["cash_01"].canGetFirstBuyReward())
        {
            pFirstBuyItems_.Add(DataManager.shared.pCashDatas_["cash_01"]);
        }

        if (DataManager.shared.pCashDatas_["cash_02"].bFirstGift_
            && DataManager.shared.pCashDatas_["cash_02"].canGetFirstBuyReward())
        {
            pFirstBuyItems_.Add(DataManager.shared.pCashDatas_["cash_02"]);
        }

        if (DataManager.shared.pCashDatas_["cash_03"].bFirstGift_
            && DataManager.shared.pCashDatas_["cash_03"].canGetFirstBuyReward())
        {
            pFirstBuyItems_.Add(DataManager.shared.pCashDatas_["cash_03"]);
        }

        if (DataManager.shared.pCashDatas_["cash_04"].bFirstGift_
            && DataManager.shared.pCashDatas_["cash_04"].canGetFirstBuyReward())
        {
            pFirstBuyItems_.Add(DataManager.shared.pCashDatas_["cash_04"]);
        }
    }

    /// <summary>
    /// Static entry point. It does nothing when no instance exists.
    /// </summary>
    public static void ClearManager()
    {
        if (shared != null)
            shared.clearManager();
    }

    /// <summary>
    /// Drops session data: character table, token, notice cache, equipped items and ids, fish,
    /// queued cash work and tutorial progress. Gold, cash, level and hooks are not reset here; the
    /// next load or initialize replaces them.
    /// </summary>
    void clearManager()
    {
        pCharacterDatas_.Clear();
        bSetCharacter_ = false;

        sAccessToken_ = string.Empty;

        releaseTextures();

        pCacheListReadNotice_.Clear();

        pRod_ = null;
        pReel_ = null;
        pLine_ = null;
        pBait_ = null;

        pTop_ = null;
        pBottom_ = null;
        pHat_ = null;
        pGlove_ = null;
        pShoe_ = null;
        pStunPotion_ = null;
        pTimePotion_ = null;
        pStrPotion_ = null;
        p4thPotion_ = null;
        pLastStunPotion_ = null;
        pLastTimePotion_ = null;
        pLastStrPotion_ = null;
        pLast4thPotion_ = null;

        sEquipRod_ = string.Empty;
        sEquipReel_ = string.Empty;
        sEquipLine_ = string.Empty;
        sEquipBait_ = string.Empty;

        sEquipTop_ = string.Empty;
        sEquipBottom_ = string.Empty;
        sEquipHat_ = string.Empty;
        sEquipGlove_ = string.Empty;
        sEquipShoe_ = string.Empty;

        pFishList_.Clear();
        pListReadNotice_.Clear();
        pCashUpdateInfos_.Clear();
        pTransactionIDs_.Clear();
        pPurchasingCashes_.Clear();

        pLastFish_ = null;
        pRetryFish_ = null;

        // pDailyAttendance_ must already exist, since release is called on it without a check.
        pDailyAttendance_.release();

        bIsGetBingoDate = false;

        bTreasureTutorial_ = false;
        iTreasureTutorialFishingCount_ = 0;
        iTutorialCastingDemoStep_ = 1;
        // Restarts the casting counter at -3, three steps before the 0 to 2 window that
        // isTutorialCastingNow checks.
        iTutorialCastingCount_ = -3;
        bTreasureTutorialDidLeftCounter_ = false;
        bTreasureTutorialDidRightCounter_ = false;
        iTreasureTutorialLandingCount_ = 0;
        bTreasureTutorialDidEnchant_ = false;
        pTreasureBoxRewards_.Clear();
    }

    /// <summary>
    /// Builds every GUIStyle and texture used by the draw methods, then calls setRects. It must run
    /// before any draw call, and again if the screen size changes, because the Rects depend on
    /// Screen.width.
    /// </summary>
    public void loadTextures()
    {
        pTopBG_ = new GUIStyle();
        // The second GetTexture argument ties each texture to this owner inside GUIManager.
        pTopBG_.normal.background = GUIManager.GetTexture("top_bg", "PlayerManager");
        pCellBG_ = new GUIStyle();
        pCellBG_.normal.background = GUIManager.GetTexture("cell_bg", "PlayerManager");
        // Left and right borders of 20 keep the cell ends from stretching as setRects changes the
        // cell width with the screen.
        pCellBG_.border = new RectOffset(20, 20, 0, 0);
        pPlusBtn_ = GUIManager.GetTexture("btn_plus", "PlayerManager");
        pNick_ = new GUIStyle();
        pNick_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pNick_.fontSize = GUIManager.GetFontSize(22);
        pNick_.normal.textColor = Color.white;
        pNick_.alignment = TextAnchor.MiddleLeft;
        pNick_.richText = true;
        pNick_.clipping = TextClipping.Clip;
        pNick_.wordWrap = false;
        pHookIcon_ = GUIManager.GetTexture("ic_niddle_l", "PlayerManager");
        pHookCount_ = new GUIStyle();
        pHookCount_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pHookCount_.fontSize = GUIManager.GetFontSize(18);
        pHookCount_.normal.textColor = GUIManager.ColorFromHex("ffffff");
        pHookCount_.alignment = TextAnchor.MiddleCenter;
        pCount_ = new GUIStyle();
        pCount_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pCount_.fontSize = GUIManager.GetFontSize(22);
        pCount_.normal.textColor = GUIManager.ColorFromHex("e6ebf2");
        pCount_.alignment = TextAnchor.UpperRight;
        pHookGageBG_ = new GUIStyle();
        pHookGageBG_.normal.background = GUIManager.GetTexture("img_scroll_level_bg", "PlayerManager");
        pHookGageBG_.border = new RectOffset(12, 12, 0, 0);
        pHookGage_ = new GUIStyle();
        pHookGage_.normal.background = GUIManager.GetTexture("img_scroll_level_gage", "PlayerManager");
        pHookGage_.border = new RectOffset(12, 12, 0, 0);
        pGoldIcon_ = GUIManager.GetTexture("ic_coin", "PlayerManager");
        pCashIcon_ = GUIManager.GetTexture("ic_money", "PlayerManager");
        pMailBtn_ = new GUIStyle();
        pMailBtn_.normal.background = GUIManager.GetTexture("btn_letter", "PlayerManager");
        pMailCount_ = new GUIStyle();
        pMailCount_.normal.background = GUIManager.GetTexture("img_alert_pop", "PlayerManager");
        pMailCount_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pMailCount_.fontSize = GUIManager.GetFontSize(24);
        pMailCount_.normal.textColor = Color.white;
        pMailCount_.alignment = TextAnchor.MiddleCenter;
        // Padding is computed from the style's own settings, so it must run after the background
        // and font are assigned above.
        pMailCount_.padding = GUIManager.GetPadding(pMailCount_);

        pPlayerInfoBG_ = new GUIStyle();
        pPlayerInfoBG_.normal.background = GUIManager.GetTexture("img_myprofile_bg", "PlayerManager");
        pPlayerInfoBG_.border = new RectOffset(10, 10, 10, 10);
        pNickB_ = new GUIStyle();
        pNickB_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pNickB_.fontSize = GUIManager.GetFontSize(30);
        pNickB_.normal.textColor = Color.white;
        pNickB_.alignment = TextAnchor.LowerLeft;
        pLevel_ = new GUIStyle();
        pLevel_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pLevel_.fontSize = GUIManager.GetFontSize(22);
        pLevel_.normal.textColor = GUIManager.ColorFromHex("c9e7fd");
        pLevel_.alignment = TextAnchor.LowerLeft;
        pVIPMark_ = GUIManager.GetTexture("crown", "PlayerManager");
        pVIPStyle_ = new GUIStyle();
        pVIPStyle_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pVIPStyle_.fontSize = GUIManager.GetFontSize(21);
        pVIPStyle_.normal.textColor = Color.white;
        pVIPStyle_.alignment = TextAnchor.MiddleLeft;
        pEXPBG_ = new GUIStyle();
        pEXPBG_.normal.background = GUIManager.GetTexture("img_scroll_level_bg", "PlayerManager");
        pEXPBG_.border = new RectOffset(12, 12, 0, 0);
        pEXPGauge_ = new GUIStyle();
        pEXPGauge_.normal.background = GUIManager.GetTexture("img_scroll_level_gage", "PlayerManager");
        pEXPGauge_.border = new RectOffset(12, 12, 0, 0);
        pEXP_ = new GUIStyle();
        pEXP_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pEXP_.fontSize = GUIManager.GetFontSize(18);
        pEXP_.normal.textColor = Color.white;
        pEXP_.alignment = TextAnchor.MiddleCenter;
        pStatBG_ = new GUIStyle();
        pStatBG_.normal.background = GUIManager.GetTexture("img_myspec_bg", "PlayerManager");
        pStatBG_.border = new RectOffset(10, 10, 0, 0);
        pStatBGLine_ = GUIManager.GetTexture("img_myspec_line", "PlayerManager");
        pStatName_ = new GUIStyle();
        pStatName_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pStatName_.fontSize = GUIManager.GetFontSize(14);
        pStatName_.normal.textColor = GUIManager.ColorFromHex("ffdc1e");
        pStatName_.alignment = TextAnchor.MiddleCenter;
        pStatWhite_ = new GUIStyle();
        pStatWhite_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pStatWhite_.fontSize = GUIManager.GetFontSize(20);
        pStatWhite_.normal.textColor = GUIManager.ColorFromHex("ffffffff");
        pStatWhite_.alignment = TextAnchor.MiddleCenter;
        pStatLegend_ = new GUIStyle();
        pStatLegend_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pStatLegend_.fontSize = GUIManager.GetFontSize(20);
        pStatLegend_.normal.textColor = GUIManager.ColorFromHex(GUIManager.sLegendary);
        pStatLegend_.alignment = TextAnchor.MiddleCenter;
        pStatGreen_ = new GUIStyle();
        pStatGreen_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pStatGreen_.fontSize = GUIManager.GetFontSize(20);
        pStatGreen_.normal.textColor = GUIManager.ColorFromHex(GUIManager.sAdvanced);
        pStatGreen_.alignment = TextAnchor.MiddleCenter;

        pFishingBtn_ = new GUIStyle();
        pFishingBtn_.normal.background = GUIManager.GetTexture("btn_start", "PlayerManager");
        pBottomBG01_ = new GUIStyle();
        pBottomBG01_.normal.background = GUIManager.GetTexture("menu_bg_01", "PlayerManager");
        pBottomBG01_.border = new RectOffset(2, 2, 0, 0);
        pBottomBG02_ = new GUIStyle();
        pBottomBG02_.normal.background = GUIManager.GetTexture("menu_bg_02", "PlayerManager");
        pBottomBG02_.border = new RectOffset(2, 2, 0, 0);
        pMenu_ = GUIManager.GetTexture("img_menu_all", "PlayerManager");
        pShop_ = GUIManager.GetTexture("img_menu_shop", "PlayerManager");
        pInven_ = GUIManager.GetTexture("img_menu_inven", "PlayerManager");

        pTitleBG_ = new GUIStyle();
        pTitleBG_.normal.background = GUIManager.GetTexture("title_bg", "PlayerManager");
        pTitle_ = new GUIStyle();
        pTitle_.normal.textColor = Color.white;
        pTitle_.border = new RectOffset(0, 0, 0, 0);
        pTitle_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pTitle_.fontSize = GUIManager.GetFontSize(30);
        pTitle_.alignment = TextAnchor.MiddleLeft;

        pTitleClose_ = new GUIStyle();
        pTitleClose_.normal.background = GUIManager.GetTexture("title_close_bg", "PlayerManager");
        pTitleClose_.border = new RectOffset(4, 2, 0, 0);
        pTitleCloseIcon_ = GUIManager.GetTexture("title_close_icon", "PlayerManager");
        pTipBtn_ = new GUIStyle();
        pTipBtn_.normal.background = GUIManager.GetTexture("btn_tip", "PlayerManager");

        pTipText_ = new GUIStyle();
        pTipText_.normal.textColor = GUIManager.ColorFromHex("cddbf4");
        pTipText_.border = new RectOffset(0, 0, 0, 0);
        pTipText_.font = GUIManager.GetFont("Nanum", "PlayerManager");
        pTipText_.fontSize = GUIManager.GetFontSize(18);
        pTipText_.alignment = TextAnchor.MiddleLeft;

        setRects();
    }

    void setRects()
    {
        // Top bar height is 138 scaled units. The nick and gold cells take the left column and the
        // hook and cash cells take the right.
        rTopBG_ = new Rect(0, 0, Screen.width, GUIManager.GetY(138, Anchor.eUL));
        rNickCell_ = GUIManager.GetRectAResize(20, 10, 0, 54, Anchor.eUL);
        // Left column width is half of the screen minus 152 scaled units. With GetX returning its
        // input on a 1280-wide screen, that gives 564.
        rNickCell_.width = (Screen.width - GUIManager.GetX(152f, Anchor.eUL)) * 0.5f;
        rHookCell_ = GUIManager.GetRectAResize(20, 10, 0, 54, Anchor.eUL);
        // The hook cell starts 32 units past the left column. Its width takes what is left minus
        // 52, which on the same 1280 screen gives 1280 − 564 − 52 = 664.
        rHookCell_.x = rNickCell_.width + GUIManager.GetX(32, Anchor.eUL);
        rHookCell_.width = Screen.width - rNickCell_.width - GUIManager.GetX(52, Anchor.eUL);
        rGoldCell_ = GUIManager.GetRectAResize(20, 74, 0, 54, Anchor.eUL);
        // The gold and cash cells reuse the left column width. The cash cell is shifted right by
        // that width plus 32.
        rGoldCell_.width = rNickCell_.width;
        rCashCell_ = GUIManager.GetRectAResize(20, 74, 0, 54, Anchor.eUL);
        rCashCell_.x = rGoldCell_.width + GUIManager.GetX(32, Anchor.eUL);
        rCashCell_.width = rGoldCell_.width;

        // The nick label sits 10 units inside its cell and is 20 units narrower, leaving a 10-unit
        // margin on each side.
        rNick_ = rNickCell_;
        rNick_.x += GUIManager.GetX(10, Anchor.eUL);
        rNick_.width -= GUIManager.GetX(20, Anchor.eUL);
        // Each plus button is a 58×54 box placed at the cell's upper-right corner with a −58
        // offset, so it ends flush with the cell's right edge.
        rHookPlus_ = GUIManager.GetRectAResize(-58f, 0f, 58, 54, Anchor.eUL).MoveRect(rHookCell_, Anchor.eUR);
        rGoldPlus_ = GUIManager.GetRectAResize(-58f, 0f, 58, 54, Anchor.eUL).MoveRect(rGoldCell_, Anchor.eUR);
        rCashPlus_ = GUIManager.GetRectAResize(-58f, 0f, 58, 54, Anchor.eUL).MoveRect(rCashCell_, Anchor.eUR);

        // The hook gauge starts 55 units into the hook cell and stops 119 units short of its right
        // edge. rHookGage_ copies it, and drawPlayerInfoUI then narrows the copy to the fill
        // width.
        rHookGageBG_ = GUIManager.GetRectAResize(55, 13.5f, 200, 27f, Anchor.eUL).MoveRect(rHookCell_);
        rHookGageBG_.width = rHookCell_.width - GUIManager.GetX(119, Anchor.eUL);
        rHookGage_ = rHookGageBG_;

        rHookIcon_ = GUIManager.GetRectAResize(5f, 2f, 50, 50, Anchor.eUL).MoveRect(rHookCell_);
        rHookCount_ = GUIManager.GetRectAResize(55, 0, 200, 54, Anchor.eUL).MoveRect(rHookCell_, Anchor.eUL);
        // The hook count text is centred over the gauge's width.
        rHookCount_.width = rHookGageBG_.width;

        rGoldIcon_ = GUIManager.GetRectAResize(0f, 0f, 60, 54, Anchor.eUL).MoveRect(rGoldCell_);
        // Gold and cash counts end 68 units before the cell's right edge (−268 offset, 200 wide),
        // leaving space for the plus button.
        rGoldCount_ = GUIManager.GetRectAResize(-268f, 0, 200, 54, Anchor.eUL).MoveRect(rGoldCell_, Anchor.eUR);
        rCashIcon_ = GUIManager.GetRectAResize(0f, 0f, 60, 54, Anchor.eUL).MoveRect(rCashCell_);
        rCashCount_ = GUIManager.GetRectAResize(-268f, 0, 200, 54, Anchor.eUL).MoveRect(rCashCell_, Anchor.eUR);
        rMailBtn_ = GUIManager.GetRectAResize(-108f, 74, 88, 54, Anchor.eUR);
        rMailCount_ = GUIManager.GetRectAResize(-44f, 68, 35, 34, Anchor.eUR);

        // player info
        rPlayerPic_ = GUIManager.GetRectAResize(25 - 9f, 16f, 80, 80, Anchor.eUL);
        rVIPMark_ = GUIManager.GetRectAResize(105f, 10f, 30, 22, Anchor.eUL);
        rVIP_ = GUIManager.GetRectAResize(140f, 10f, 30, 22, Anchor.eUL);
        rNickB_ = GUIManager.GetRectAResize(105f, 35, 100, 30, Anchor.eUL);
        rLevel_ = GUIManager.GetRectAResize(105f, 40f, 100, 22, Anchor.eUL);
        rEXPBG_ = GUIManager.GetRectAResize(101, 69f, 184, 27f, Anchor.eUL);
        rEXPGauge_ = rEXPBG_;

        rStatBG_ = GUIManager.GetRectAResize(17, 107, 268, 76, Anchor.eUL);
        rStatBGLine_ = GUIManager.GetRectAResize(88, 2, 2, 72, Anchor.eUL);
        rStatName_ = GUIManager.GetRectAResize(0f, 0f, 89, 38, Anchor.eUL);
        rStat_ = GUIManager.GetRectAResize(0, 38, 89, 38, Anchor.eUL);
        fStatOffset_ = GUIManager.GetX(89, Anchor.eUL);

        // The fishing button is 320×121 in the lower-right. The other three buttons split the rest
        // of the width equally, so on a 1280-wide screen with a 320-wide fishing button each gets
        // 320.
        rFishingBtn_ = GUIManager.GetRectAResize(-320f, -121f, 320, 121, Anchor.eLR);
        rMenuBG_ = GUIManager.GetRectAResize(0f, -121f, 0, 121, Anchor.eLL);
        rMenuBG_.width = (Screen.width - rFishingBtn_.width) / 3f;
        rShopBG_ = GUIManager.GetRectAResize(0f, -121f, 0, 121, Anchor.eLL);
        rShopBG_.width = rMenuBG_.width;
        rShopBG_.x = rMenuBG_.width;
        rInvenBG_ = GUIManager.GetRectAResize(0f, -121f, 0, 121, Anchor.eLL);
        rInvenBG_.width = rMenuBG_.width;
        rInvenBG_.x = rMenuBG_.width + rShopBG_.width;
        // Each menu icon is 108 wide, centred on its background through the −54 offset and
        // upper-centre anchoring.
        rMenu_ = GUIManager.GetRectAResize(-54f, 0f, 108, 121, Anchor.eUL).MoveRect(rMenuBG_, Anchor.eUC);
        rShop_ = GUIManager.GetRectAResize(-54f, 0f, 108, 121, Anchor.eUL).MoveRect(rShopBG_, Anchor.eUC);
        rInven_ = GUIManager.GetRectAResize(-54f, 0f, 108, 121, Anchor.eUL).MoveRect(rInvenBG_, Anchor.eUC);

        rTitleClose_ = GUIManager.GetRectAResize(-108f, 138f, 108, 62, Anchor.eUR);
        rTitleCloseIcon_ = GUIManager.GetRectAResize(-78f, 146f, 48, 48, Anchor.eUR);

        rTitleBG_ = GUIManager.GetRectAResize(0f, 138f, 0, 62, Anchor.eUL);
        // The title bar fills the width left of the close button, and the title text starts 20
        // units in from the left.
        rTitleBG_.width = Screen.width - rTitleClose_.width;
        rTitle_ = rTitleBG_;
        rTitle_.x = GUIManager.GetX(20, Anchor.eUL);
    }

    public void releaseTextures()
    {
        GUIManager.ReleaseGUIStyle(ref pTopBG_, "PlayerManager");
    }

    void Update()
    {
        // Frames longer than one second count as one second for regeneration. A 3-second stall
        // therefore adds only 1 second toward the next hook.
        TimeManager.deltaTime = Mathf.Min(1f, Time.deltaTime);

        // Daily reset checks and live hook regeneration run only once the game has started and
        // TimeManager exists.
        if (LoadingManager.shared.iState_ == LoadingState.eGameStart
            && TimeManager.shared != null)
        {
            TimeManager.shared.checkResetTime();

            regenerateHP(TimeManager.deltaTime);
        }

        // Counters animate every frame in every state, so a balance change always eases into view.
        updateGoldCashEXPToShow();

        // Restarting is deferred to Update. checkDidResetAll only raises the flag, and the flag is
        // cleared before calling restart so it fires once.
        if (bWillRestart_)
        {
            bWillRestart_ = false;
            PluginManager.shared.restart(true);
        }

        // Purchase watchdog: after bPurchaseIapEndTime_ seconds, the purchase and payment flags
        // are cleared so the shop is no longer blocked waiting for a result.
        if (bPurchaseIAP_)
        {
            bPurchaseIapCurrTime_ += Time.deltaTime;

            if (bPurchaseIapCurrTime_ >= bPurchaseIapEndTime_)
            {
                bPurchaseIapCurrTime_ = 0;
                bPurchaseIAP_ = false;
                PluginManager.bOnPayment_ = false;
            }
        }
    }

    public void setLocalID()
    {
        // In the macOS editor the member id is one of two fixed values. On devices it is restored
        // from RecordManager, and a new one is created when nothing was stored.
        if(Application.platform == RuntimePlatform.OSXEditor
            && SystemInfo.deviceUniqueIdentifier == "00000000-0000-0000-0000-000000000000")
            memberID = "2014000000000001";
        else if (Application.platform == RuntimePlatform.OSXEditor)
            memberID = "2014101010101010";
        else
        {
            memberID = RecordManager.shared.restoreMemberID();
            RecordManager.shared.saveMemberID(memberID);

            if (string.IsNullOrEmpty(memberID))
            {
                // Random.Range on ints excludes the upper bound, so this gives 0 to 98. "00"
                // formatting makes it two digits, and the id becomes 14 digits of local time plus
                // those two.
                int iRan = UnityEngine.Random.Range(0, 99);
                memberID = DateTime.Now.ToString("yyyyMMddHHmmss") + iRan.ToString("00");
                RecordManager.shared.saveMemberID(memberID);
            }
        }

        // Moves loading on to time initialization once the member id is known.
        LoadingManager.shared.setState(LoadingState.eInitTime);
    }

    // load pInfo_; save originals if there is no player info json
    public void loadAllInfo()
    {
        // Load order matters. Player info sets the character; items must be in the bags before
        // loadEquips can match saved ids against them; loadFishes restores the fish bag.
        loadPlayerInfo();
        loadItems();
        loadEquips();
        loadFishes();

        StatManager.shared.loadAllStats();

        // Must follow loadItems and loadEquips, since it matches saved potion ids against the eEtc
        // bag and reads potion effects from the stats loaded just above.
        checkPotions();
        // The gauge is stored as an integer percent, so a stat of 95 restores 0.95.
        shared.fStunGauge_.setValue(StatManager.shared.getStatValue("Stun_Gauge") / 100f);
        shared.calcStat();

        // hooks regenerated while the game was closed, once calcStat knows the full count
        TimeSpan pTS = TimeManager.shared.getCurrDateTime() - tLastHPUpdate_;

        // With the default 480-second interval and 1000 seconds closed, regenerateHP grants 2
        // hooks and carries 40 seconds forward.
        regenerateHP((float)(pTS.TotalSeconds));

        ConfigManager.shared.loadConfig();

        MailManager.shared.loadMails();

        loadBingoInfo();

        // Signals LoadingManager that character data can be loaded next.
        LoadingManager.shared.setState(LoadingState.eLoadCharacterData);
    }

    public void loadPlayerInfo()
    {
        // An empty record means a new player. createPlayerInfo builds starting data and writes
        // every record.
        string sPlayerInfo = RecordManager.shared.load(RecordKey.ePlayer);

        if (!string.IsNullOrEmpty(sPlayerInfo))
        {
            Hashtable pParams = (Hashtable)Procurios.Public.JSON.JsonDecode(sPlayerInfo);
            parsePlayerInfo(pParams);
        }
        else
        {
            createPlayerInfo();
        }
    }

    /// <summary>
    /// Reads the JSON written by savePlayerInfo. The decoder returns numbers as double, hence the
    /// (int)(double) casts. tLastUpdate must be exactly in yyyyMMddHHmmss form or ParseExact
    /// throws.
    /// </summary>
    public void parsePlayerInfo(Hashtable pPlayer)
    {
        memberID = (string)pPlayer["sMemberID"];
        sNickname_ = (string)pPlayer["sNickname"];

        iGold_.setValue((int)(double)pPlayer["iGold"]);
        // Display values are copied right away so the counters start at the loaded balance rather
        // than animating from zero.
        iGoldToShow_.setValue(iGold_.iViewValue);
        iCash_.setValue((int)(double)pPlayer["iCash"]);
        iCashToShow_.setValue(iCash_.iViewValue);

        iEXP_.setValue((int)(double)pPlayer["iExp"]);
        iLevel_.setValue((int)(double)pPlayer["iLevel"]);
        iHP_.setValue((int)(double)pPlayer["iCurrHP"]);

        int iCharacterType = (int)(double)pPlayer["iCharType"];

        // Only eMyoung and ePoong are accepted. The -1 that savePlayerInfo writes for an unchosen
        // character, or any other value, falls back to eMyoung and leaves bSetCharacter_ false.
        if (iCharacterType == (int)CharacterType.eMyoung || iCharacterType == (int)CharacterType.ePoong)
        {
            setCharacter((CharacterType)iCharacterType);
            bSetCharacter_ = true;
        }
        else
        {
            setCharacter(CharacterType.eMyoung);
            bSetCharacter_ = false;
        }

        // --- for release buff
        sReleasedFish_ = (string)pPlayer["sReleaseFishID"];
        iReleaseBuff_.setValue((int)(double)pPlayer["iReleaseBuff"]);

        // --- for vip infomation
        if (pVIP_ == null)
            pVIP_ = new VIP();

        int iVIPGrade = (int)(double)pPlayer["iVIP"];
        // Grades above eVIP_5 are lowered to eVIP_5 before the lookup, so a saved 7 loads the
        // eVIP_5 data.
        pVIP_.load(DataManager.shared.pVIPDatas_[(VIPGrade)Mathf.Min((int)(VIPGrade.eVIP_5), iVIPGrade)]);

        // --- for vip update condition
        iChargedCash_.setValue((int)(double)pPlayer["iChargedCash"]);

        // --- player said
        sPlayerSaid_ = (string)pPlayer["sPlayerSaid"];

        // save current buff
        tLastHPUpdate_ = DateTime.ParseExact((string)pPlayer["tLastUpdate"], "yyyyMMddHHmmss", null);

        // Profile picture key: the generic thumbnail, replaced by a per-character thumbnail for
        // the two known character types.
        sProfilePictureUrl_ = "thum_user_basic";

        if (shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)
            sProfilePictureUrl_ = "thum_user_myoung";
        else if (shared.pCharacter_.iCharacterType_ == CharacterType.ePoong)
            sProfilePictureUrl_ = "thum_user_poong";

        // FriendManager is set up from this player's data after every field above has been read.
        FriendManager.shared.initPlayer();
    }

    public void savePlayerInfo()
    {
        // Saves real values rather than view values. Every key here is read back by
        // parsePlayerInfo under the same name.
        Hashtable pParams = new Hashtable();
        pParams.Add("sMemberID",        memberID);
        pParams.Add("sNickname",        sNickname_);

        pParams.Add("iGold",            iGold_.iRealValue);
        pParams.Add("iCash",            iCash_.iRealValue);
        pParams.Add("iExp",             iEXP_.iRealValue);
        pParams.Add("iLevel",           iLevel_.iRealValue);
        pParams.Add("iCurrHP",          iHP_.iRealValue);
        // -1 marks that no character was chosen. parsePlayerInfo then keeps bSetCharacter_ false.
        if (bSetCharacter_)
            pParams.Add("iCharType",   pCharacter_.iCharacterType_);
        else
            pParams.Add("iCharType",    -1);

        pParams.Add("sReleaseFishID",   sReleasedFish_);
        pParams.Add("iReleaseBuff",     iReleaseBuff_.iRealValue);

        pParams.Add("iVIP",             (int)(pVIP_.data.iGrade_));
        pParams.Add("iChargedCash",     iChargedCash_.iRealValue);
        // Stamped on every save, so the offline regeneration in loadAllInfo measures from the last
        // save, not from when the app closed.
        pParams.Add("tLastUpdate",      TimeManager.shared.getCurrTimeString());
        pParams.Add("sPlayerSaid",      sPlayerSaid_);

        RecordManager.shared.save(RecordKey.ePlayer, Procurios.Public.JSON.JsonEncode(pParams));
    }

    public void createPlayerInfo()
    {
        // initialize builds starting values and items. Each record is then written so the next
        // launch finds data.
        initialize();

        savePlayerInfo();
        saveItems();
        saveFishes();
        saveEquip();
        saveBingoInfo();
    }

    public void loadBingoInfo()
    {
        // With no saved record, pDailyAttendance_ keeps whatever state it already had.
        string sBingoInfo = RecordManager.shared.load(RecordKey.eBingo);

        if (!string.IsNullOrEmpty(sBingoInfo))
        {
            Hashtable pParams = (Hashtable)Procurios.Public.JSON.JsonDecode(sBingoInfo);
            parseBingoInfo(pParams);
        }
    }

    /// <summary>
    /// pDailyAttendance_ is rebuilt from the saved start date and attendance string that
    /// saveBingoInfo wrote.
    /// </summary>
    public void parseBingoInfo(Hashtable pBingo)
    {
        pDailyAttendance_.init((string)pBingo["tStartDate"], (string)pBingo["sAttendance"]);
    }

    public void saveBingoInfo()
    {
        Hashtable pParams = new Hashtable();

        pParams.Add("sAttendance", pDailyAttendance_.getAttendance());
        pParams.Add("tStartDate", pDailyAttendance_.getStartDate());

        RecordManager.shared.save(RecordKey.eBingo, Procurios.Public.JSON.JsonEncode(pParams));
    }

    public bool didGotDailyReawrd()
    {
        // Refreshes the cached flag from the stat each call rather than trusting the stored value.
        if (StatManager.shared.getStatValue("vip_daily_reward") == 1)
        {
            bGotDailyReward_ = true;
        }
        else
        {
            bGotDailyReward_ = false;
        }

        return bGotDailyReward_;
    }

    /// <summary>
    /// Resets the player to either normal or tutorial starting data. It recomputes stats, clears
    /// StatManager, writes every record, then reloads bingo so attendance is rebuilt from what was
    /// just saved.
    /// </summary>
    public void initPlayerData(bool bSetTreasureTutorial)
    {
        if (bSetTreasureTutorial)
            initializeForTutorial();
        else
            initialize();

        // calcStat runs after the starter gear is equipped so wear and set bonuses are counted.
        calcStat();
        StatManager.shared.reset();

        savePlayerInfo();
        saveItems();
        saveFishes();
        saveEquip();
        saveBingoInfo();
        loadBingoInfo();

        RankingManager.shared.setLastWeekCode(iWeekCode_);
    }

    public void initialize()
    {
        // Every starting value comes from the parsed iInit* holders, so parseCharacterDatas must
        // have run.
        iGold_.setValue(iInitGold_.iRealValue);  
        iGoldToShow_.setValue(iGold_.iViewValue);
        iCash_.setValue(iInitCash_.iRealValue);
        iCashToShow_.setValue(iCash_.iViewValue);
        iEXP_.setValue(iInitExp_.iRealValue);
        iLevel_.setValue(iInitLevel_.iRealValue);
        iHP_.setValue(iInitHP_.iRealValue);
        sReleasedFish_ = "none";
        iReleaseBuff_.setValue(0);
        sPlayerSaid_ = GUIManager.GetText("text_balloon_basemsg");

        if (pVIP_ == null)
            pVIP_ = new VIP();
        pVIP_.load(DataManager.shared.pVIPDatas_[VIPGrade.eVIP_0]);

        iChargedCash_.setValue(0);

        pFishList_.Clear();

        // Empties every bag before the starter items are queued.
        foreach (Inventory pInven in pInventory_.Values)
        {
            pInven.initialize();
        }

        // Starter rod at full durability. addChangeList only queues it; nothing reaches a bag
        // until addItem below.
        Rod pRod = new Rod();
        pRod.init(DataManager.shared.pRodDatas_["rod_01"]);
        pRod.init();
        pRod.fDurability_.setValue(pRod.data.fDurability_.fRealValue);
        addChangeList(pRod, 1);

        Reel pReel = new Reel();
        pReel.init(DataManager.shared.pReelDatas_["reel_01"]);
        pReel.init();
        pReel.fDurability_.setValue(pReel.data.fDurability_.fRealValue);
        addChangeList(pReel, 1);

        Line pLine = new Line();
        pLine.init(DataManager.shared.pLineDatas_["line_01"]);
        pLine.init();
        pLine.fDurability_.setValue(pLine.data.fDurability_.fRealValue);
        addChangeList(pLine, 1);

        Bait pBait = new Bait();
        pBait.init(DataManager.shared.pBaitDatas_["bait_01"]);
        pBait.init();
        // The starter bait comes as one stack of 10.
        addChangeList(pBait, 10);

        // Commits the queued starter items into their bags and reloads the inventory scenes.
        addItem();

        // Equips the rod, reel and line found in the gear bag. If a bag held two of one kind, the
        // later one would win. Passing false skips calcStat and saveEquip, which the caller
        // handles.
        foreach (Item pItem in pInventory_[ContentTypeDepth2.eGear].pItemList_)
        {
            if (pItem.data.iType3_ == ContentTypeDepth3.eRod)
            {
                setRod((Rod)pItem, false);
            }
            else if (pItem.data.iType3_ == ContentTypeDepth3.eReel)
            {
                setReel((Reel)pItem, false);
            }
            else if (pItem.data.iType3_ == ContentTypeDepth3.eLine)
            {
                setLine((Line)pItem, false);
            }
        }

        // Only the first bait in the bag is equipped; the loop stops after one pass.
        foreach (Item pItem in pInventory_[ContentTypeDepth2.eBait].pItemList_)
        {
            setBait((Bait)pItem, false);
            break;
        }

        // Normal starts begin with no wear equipped.
        setTop(null, false);
        setBottom(null, false);
        setHat(null, false);
        setGlove(null, false);
        setShoe(null, false);

        // remove all mails
        MailManager.shared.removeAllMails();
    }

    public void initializeForTutorial()
    {
        // Same starting values as initialize, but the gear comes from the tutorial names and
        // enchant levels, and wear depends on the current character.
        iGold_.setValue(iInitGold_.iRealValue);
        iGoldToShow_.setValue(iGold_.iViewValue);
        iCash_.setValue(iInitCash_.iRealValue);
        iCashToShow_.setValue(iCash_.iViewValue);
        iEXP_.setValue(iInitExp_.iRealValue);
        iLevel_.setValue(iInitLevel_.iRealValue);
        iHP_.setValue(iInitHP_.iRealValue);
        sReleasedFish_ = "none";
        iReleaseBuff_.setValue(0);
        sPlayerSaid_ = GUIManager.GetText("text_balloon_basemsg");

        // --- for vip infomation
        if (pVIP_ == null)
            pVIP_ = new VIP();
        pVIP_.load(DataManager.shared.pVIPDatas_[VIPGrade.eVIP_0]);

        // --- for vip update condition
        iChargedCash_.setValue(0);

        pFishList_.Clear();

        foreach (Inventory pInven in pInventory_.Values)
        {
            pInven.initialize();
        }

        Rod pRod = new Rod();
        pRod.init(DataManager.shared.pRodDatas_[sTutorialRod_]);
        pRod.init();
        pRod.fDurability_.setValue(pRod.data.fDurability_.fRealValue);
        // The enchant level is set before adjustEnchant so the item's stats follow the tutorial
        // level.
        pRod.fEnchantedLevel_.setValue(iTutorialRodLevel_.iRealValue);
        pRod.adjustEnchant();
        addChangeList(pRod, 1);

        Reel pReel = new Reel();
        pReel.init(DataManager.shared.pReelDatas_[sTutorialReel_]);
        pReel.init();
        pReel.fDurability_.setValue(pReel.data.fDurability_.fRealValue);
        pReel.fEnchantedLevel_.setValue(iTutorialReelLevel_.iRealValue);
        pReel.adjustEnchant();
        addChangeList(pReel, 1);

        Line pLine = new Line();
        pLine.init(DataManager.shared.pLineDatas_[sTutorialLine_]);
        pLine.init();
        pLine.fDurability_.setValue(pLine.data.fDurability_.fRealValue);
        pLine.fEnchantedLevel_.setValue(iTutorialLineLevel_.iRealValue);
        pLine.adjustEnchant();
        addChangeList(pLine, 1);

        Bait pBait = new Bait();
        pBait.init(DataManager.shared.pBaitDatas_[sTutorialBait_]);
        pBait.init();
        addChangeList(pBait, iTutorialBaitCount_.iRealValue);

        string sTop = sMyoungTutorialTop_;
        string sBottom = sMyoungTutorialBottom_;
        string sHat = sMyoungTutorialHat_;
        string sGlove = sMyoungTutorialGlove_;
        string sShoe = sMyoungTutorialShoe_;

        // pCharacter_ must already be set. Poong gets its own wear list and every other type uses
        // Myoung's.
        if(pCharacter_.iCharacterType_ == CharacterType.ePoong)
        {
            sTop = sPoongTutorialTop_;
            sBottom = sPoongTutorialBottom_;
            sHat = sPoongTutorialHat_;
            sGlove = sPoongTutorialGlove_;
            sShoe = sPoongTutorialShoe_;
        }

        // A slot named "none", or left blank in the XML, gets no item.
        if(!string.IsNullOrEmpty(sTop) && sTop != "none")
        {
            Top pTop = new Top();
            pTop.init(DataManager.shared.pTopDatas_[sTop]);
            pTop.init();
            pTop.fDurability_.setValue(pTop.data.fDurability_.fRealValue);
            addChangeList(pTop, 1);
        }

        if(!string.IsNullOrEmpty(sBottom) && sBottom != "none")
        {
            Bottom pBottom = new Bottom();
            pBottom.init(DataManager.shared.pBottomDatas_[sBottom]);
            pBottom.init();
            pBottom.fDurability_.setValue(pBottom.data.fDurability_.fRealValue);
            addChangeList(pBottom, 1);
        }

        if (!string.IsNullOrEmpty(sHat) && sHat != "none")
        {
            Hat pHat = new Hat();
            pHat.init(DataManager.shared.pHatDatas_[sHat]);
            pHat.init();
            pHat.fDurability_.setValue(pHat.data.fDurability_.fRealValue);
            addChangeList(pHat, 1);
        }

        if(!string.IsNullOrEmpty(sGlove) && sGlove != "none")
        {
            Glove pGlove = new Glove();
            pGlove.init(DataManager.shared.pGloveDatas_[sGlove]);
            pGlove.init();
            pGlove.fDurability_.setValue(pGlove.data.fDurability_.fRealValue);
            addChangeList(pGlove, 1);
        }

        if(!string.IsNullOrEmpty(sShoe) && sShoe != "none")
        {
            Shoe pShoe = new Shoe();
            pShoe.init(DataManager.shared.pShoeDatas_[sShoe]);
            pShoe.init();
            pShoe.fDurability_.setValue(pShoe.data.fDurability_.fRealValue);
            addChangeList(pShoe, 1);
        }

        addItem();

        foreach(Item pItem in pInventory_[ContentTypeDepth2.eGear].pItemList_)
        {
            if(pItem.data.iType3_ == ContentTypeDepth3.eRod)
            {
                setRod((Rod)pItem, false);
            }
            else if (pItem.data.iType3_ == ContentTypeDepth3.eReel)
            {
                setReel((Reel)pItem, false);
            }
            else if (pItem.data.iType3_ == ContentTypeDepth3.eLine)
            {
                setLine((Line)pItem, false);
            }
        }

        foreach (Item pItem in pInventory_[ContentTypeDepth2.eBait].pItemList_)
        {
            setBait((Bait)pItem, false);
            break;
        }

        // Equips every tutorial wear piece by its slot type, so a fresh tutorial player starts
        // fully dressed as configured.
        foreach (Item pItem in pInventory_[ContentTypeDepth2.eWear].pItemList_)
        {
            if (pItem.data.iType3_ == ContentTypeDepth3.eTop)
            {
                setTop((Top)pItem, false);
            }
            else if (pItem.data.iType3_ == ContentTypeDepth3.eBottom)
            {
                setBottom((Bottom)pItem, false);
            }
            else if (pItem.data.iType3_ == ContentTypeDepth3.eHat)
            {
                setHat((Hat)pItem, false);
            }
            else if (pItem.data.iType3_ == ContentTypeDepth3.eGlove)
            {
                setGlove((Glove)pItem, false);
            }
            else if (pItem.data.iType3_ == ContentTypeDepth3.eShoe)
            {
                setShoe((Shoe)pItem, false);
            }
        }

        // remove all mails
        MailManager.shared.removeAllMails();
    }

    /*
     * inventory (item quantity)
     */
    #region Inventory
    public void saveItems()
    {
        // Fish are not saved here; saveFishes writes them to their own record.
        saveInventory(ContentTypeDepth2.eGear);
        saveInventory(ContentTypeDepth2.eWear);
        saveInventory(ContentTypeDepth2.eBait);
        saveInventory(ContentTypeDepth2.eEtc);
    }

    public void saveInventory(ContentTypeDepth2 iType2)
    {
        pInventory_[iType2].saveInventory();
    }

    public void loadItems()
    {
        loadInventory(ContentTypeDepth2.eGear);
        loadInventory(ContentTypeDepth2.eWear);
        loadInventory(ContentTypeDepth2.eBait);
        loadInventory(ContentTypeDepth2.eEtc);

        // Bags are sorted once after all four loads.
        sortInventory();
    }

    public void loadInventory(ContentTypeDepth2 iType2)
    {
        pInventory_[iType2].loadInventory();
    }
    #endregion

    // equipment (item id)
    #region Equipment
    #region Equips
    public void loadEquips()
    {
        // With no saved record, the sEquip* ids keep their current values. After clearManager they
        // are empty, and the ids then match no items.
        string sEquips = RecordManager.shared.load(RecordKey.eEquip);

        if (!string.IsNullOrEmpty(sEquips))
        {
            Hashtable pEquips = (Hashtable)Procurios.Public.JSON.JsonDecode(sEquips);
            parseEquips(pEquips);
        }

        adjustEquipedItem();
    }

    /// <summary>
    /// Keys match saveEquip exactly, including the shoe key spelled "sEquipshoesID" in both.
    /// </summary>
    private void parseEquips(Hashtable pEquips)
    {
        sEquipRod_      = (string)pEquips["sEquipRodID"];
        sEquipReel_     = (string)pEquips["sEquipReelID"];
        sEquipLine_     = (string)pEquips["sEquipLineID"];
        sEquipBait_     = (string)pEquips["sEquipBaitID"];
        
        sEquipTop_      = (string)pEquips["sEquipTopID"];
        sEquipBottom_   = (string)pEquips["sEquipBottomID"];
        sEquipHat_      = (string)pEquips["sEquipHatID"];
        sEquipGlove_    = (string)pEquips["sEquipGloveID"];
        sEquipShoe_     = (string)pEquips["sEquipshoesID"];

        sEquipStunPotion_ = (string)pEquips["sEquipStunPotionID"];
        sEquipTimePotion_ = (string)pEquips["sEquipTimePotionID"];
        sEquipStrPotion_ = (string)pEquips["sEquipStrPotionID"];
        sEquip4thPotion_ = (string)pEquips["sEquip4thPotionID"];
    }

    public void saveEquip()
    {
        Hashtable pParams = new Hashtable();
        pParams.Add("sEquipRodID",      sEquipRod_);
        pParams.Add("sEquipReelID",     sEquipReel_);
        pParams.Add("sEquipLineID",     sEquipLine_);
        pParams.Add("sEquipBaitID",     sEquipBait_);

        pParams.Add("sEquipTopID",      sEquipTop_);
        pParams.Add("sEquipBottomID",   sEquipBottom_);
        pParams.Add("sEquipHatID",      sEquipHat_);
        pParams.Add("sEquipGloveID",    sEquipGlove_);
        pParams.Add("sEquipshoesID",    sEquipShoe_);

        pParams.Add("sEquipStunPotionID", sEquipStunPotion_);
        pParams.Add("sEquipTimePotionID", sEquipTimePotion_);
        pParams.Add("sEquipStrPotionID",  sEquipStrPotion_);
        pParams.Add("sEquip4thPotionID",  sEquip4thPotion_);

        RecordManager.shared.save(RecordKey.eEquip, Procurios.Public.JSON.JsonEncode(pParams));
    }
    /// <summary>
    /// Restores equipment by matching each item's unique id against the saved ids. Because of the
    /// else-if chains, one item can fill at most one slot. Passing false avoids a calcStat and save
    /// for every match.
    /// </summary>
    public void adjustEquipedItem()
    {
        foreach (Item pItem in pInventory_[ContentTypeDepth2.eGear].pItemList_)
        {
            if (pItem.sUniqueID_ == sEquipRod_)
                setRod((Rod)pItem, false);
            else if (pItem.sUniqueID_ == sEquipReel_)
                setReel((Reel)pItem, false);
            else if (pItem.sUniqueID_ == sEquipLine_)
                setLine((Line)pItem, false);
        }

        foreach (Item pItem in pInventory_[ContentTypeDepth2.eWear].pItemList_)
        {
            if (pItem.sUniqueID_ == sEquipTop_)
                setTop((Top)pItem, false);
            else if (pItem.sUniqueID_ == sEquipBottom_)
                setBottom((Bottom)pItem, false);
            else if (pItem.sUniqueID_ == sEquipGlove_)
                setGlove((Glove)pItem, false);
            else if (pItem.sUniqueID_ == sEquipHat_)
                setHat((Hat)pItem, false);
            else if (pItem.sUniqueID_ == sEquipShoe_)
                setShoe((Shoe)pItem, false);
        }

        foreach (Item pItem in pInventory_[ContentTypeDepth2.eBait].pItemList_)
        {
            if (pItem.sUniqueID_ == sEquipBait_)
                setBait((Bait)pItem, false);
        }
    }
    #endregion

    #region Fish
    public void saveFishes()
    {
        // Writes the fish bag capacity plus one entry per fish in pFishList_. Derived values are
        // not saved; parseFishes recomputes them.
        Hashtable pParams = new Hashtable();

        Inventory pInven = pInventory_[ContentTypeDepth2.eFish];
        ArrayList pFishes = new ArrayList();

        foreach(Fish pFish in pFishList_)
        {
            Hashtable pSingleFish = new Hashtable();
            pSingleFish.Add("sInstanceID", pFish.sUniqueID_);
            pSingleFish.Add("sName",       pFish.data.sName_);
            pSingleFish.Add("fLength",     pFish.fLength_);
            pSingleFish.Add("fWeight",     pFish.fWeight_);
            pSingleFish.Add("iSizeType",  (int)(pFish.iFishSize_));
            pSingleFish.Add("iLocked",     pFish.iLocked_);
            pSingleFish.Add("iAreaID",     pFish.iAreaID_);
            
            pFishes.Add(pSingleFish);
        }

        pParams.Add("iFishBagCount", pInven.iCurrSpace_);
        pParams.Add("Fishes",        pFishes);

        RecordManager.shared.save(RecordKey.eFish, Procurios.Public.JSON.JsonEncode(pParams));
    }

    public void loadFishes()
    {
        string sFishes = RecordManager.shared.load(RecordKey.eFish);

        if(!string.IsNullOrEmpty(sFishes))
        {
            Hashtable pFishes = (Hashtable)Procurios.Public.JSON.JsonDecode(sFishes);
            parseFishes(pFishes);
        }
    }

    /// <summary>
    /// Capacity is restored first. Entries whose name does not contain "fish" are dropped, and
    /// level, stats and size detail are recomputed from the stored length, weight and size type.
    /// </summary>
    private void parseFishes(Hashtable pFishes)
    {
        pInventory_[ContentTypeDepth2.eFish].iCurrSpace_ = (int)(double)(pFishes["iFishBagCount"]);

        ArrayList pFishArray = (ArrayList)(pFishes["Fishes"]);
        pFishList_.Clear();

        foreach (Hashtable pFish in pFishArray)
        {
            string sFishName = (string)(pFish["sName"]);

            if(sFishName.Contains("fish"))
            {
                Fish pNewFish = new Fish(FishManager.GetFishData(sFishName));
                pNewFish.init();
                pNewFish.sUniqueID_ = (string)(pFish["sInstanceID"]);
                pNewFish.fLength_ = (float)(double)(pFish["fLength"]);
                pNewFish.fWeight_ = (float)(double)(pFish["fWeight"]);
                pNewFish.iFishSize_ = (FishSize)(int)(double)(pFish["iSizeType"]);
                pNewFish.iLocked_ = (int)(double)(pFish["iLocked"]);
                pNewFish.iAreaID_ = (int)(double)(pFish["iAreaID"]);
                pNewFish.setLevel();
                pNewFish.setStat();
                pNewFish.setFishDetailSize();

                pFishList_.Add(pNewFish);
            }
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Daily reset: restarts attendance day counting, zeroes every stat in group 0, forces a bingo
    /// refresh, refreshes hard mode for level 30 and above, and clears TitleScene's daily-check
    /// flag so that check runs again.
    /// </summary>
    public void resetDailyDatas()
    {
        Log.Print("resetDailyDatas========");

        pDailyAttendance_.initDayCountFactor();

        foreach (Stat pStat in StatManager.shared.pDicStats_.Values)
        {
            if (pStat.iGroup_ != 0)
                continue;
            pStat.iValue_.setValue(0);
            pStat.sValue_ = "0";
        }

        QuestManager.shared.pBingo_.bRefreshed_ = false;
        QuestManager.shared.pBingo_.refresh(true);

        if (iLevel_.iRealValue >= 30)
        {
            QuestManager.shared.pHardmode_.refresh();
        }

        TitleScene.bDailyCheck_ = false;
    }

    public void retryFish(Fish pFish)
    {
        // Retry cost comes from pRetryCosts_ indexed by fish grade then size. It is charged
        // through updateCash, so it may be queued behind a cash change already in progress.
        updateCash(-FishManager.pRetryCosts_[(int)(pFish.data.iFishGrade_)][(int)(pFish.iFishSize_)].iRealValue, "retry_" + pFish.data.sName_);
        // Holding the fish makes the next cast a retry, and getFish hands this fish back.
        pRetryFish_ = pFish;

        int iCash = FishManager.pRetryCosts_[(int)(pFish.data.iFishGrade_)][(int)(pFish.iFishSize_)].iRealValue;
        PluginManager.shared.TDBuyItem("retry_" + pFish.data.sName_, 1, iCash);

        if (FishingScene.shared != null)
        {
            FishingScene.shared.setRetryFishName(pRetryFish_);
        }
    }

    public void cancelRetryFish()
    {
        pRetryFish_ = null;
    }

    /// <summary>
    /// A fish listed in any boss quest can never be retried, and neither can one the player cannot
    /// pay for. Otherwise a retry is offered only for a current quest target, a fish of eRare grade
    /// or better, or a fish of eBig size or larger.
    /// </summary>
    public bool canRetryLastFish(Fish pFish)
    {
        foreach (BossQuest pBQ in DataManager.shared.pBossQuestDatas_.Values)
        {
            foreach (BQFish pBQFish in pBQ.pDicFish_.Values)
            {
                if (pFish.data.sName_ == pBQFish.data.sName_)
                    return false;
            }
        }

        int iCash = FishManager.pRetryCosts_[(int)(pFish.data.iFishGrade_)][(int)(pFish.iFishSize_)].iRealValue;

        if (!haveEnoughCashFor(iCash))
            return false;

        if (QuestManager.shared.isQuestTarget(pFish.data.sName_))
            return true;
        if ((int)(pFish.data.iFishGrade_) >= (int)(FishGrade.eRare))
            return true;
        if ((int)(pFish.iFishSize_) >= (int)(FishSize.eBig))
            return true;

        return false;
    }

    private void regenerateHP(float fTime)
    {
        // No regeneration before a character is set.
        if (Ex.IsDataNull(pCharacter_))
            return;

        // At or above full, the timer is reset so time spent full is not banked toward later
        // hooks.
        if (iHP_.iViewValue >= iFullHP_.iViewValue)
        {
            fCurrRegenTime_ = 0;
            return;
        }

        fCurrRegenTime_ += fTime;

        if (fCurrRegenTime_ > fHPRegenTime_.fViewValue
            && fHPRegenTime_.fViewValue > 0)
        {
            // Whole intervals become hooks and the remainder is kept. With an interval of 480 and
            // 1000 seconds gathered, that gives 2 hooks and 40 seconds left.
            int iRegenedHP = (int)(fCurrRegenTime_ / fHPRegenTime_.fRealValue);
            fCurrRegenTime_ -= (fHPRegenTime_.fRealValue * iRegenedHP);

            getHPFromRegen(iRegenedHP);
        }
    }

    private void getHPFromRegen(int iHP)
    {
        // Adds hooks but never past iFullHP_. It saves only when a hook was actually added.
        if (iHP > 0 && iHP_.iRealValue < iFullHP_.iRealValue)
        {
            iHP_.setValue(Mathf.Min(iHP_.iRealValue + iHP, iFullHP_.iRealValue));
            savePlayerInfo();
        }
    }

    public void getHP(int iHP, bool bUpload = true)
    {
        // Adds the signed amount with no cap, so rewards can push hooks above full. bUpload false
        // skips the save.
        iHP_.updateValue(iHP);

        if (bUpload)
            savePlayerInfo();
    }

    public void setHPFull()
    {
        // Raises hooks to full but keeps any overflow: 8 hooks with a full of 6 stays at 8.
        iHP_.setValue(Mathf.Max(iHP_.iRealValue, iFullHP_.iRealValue));
        savePlayerInfo();
    }

    void OnApplicationPause(bool pause)
    {
        // On pause during play, the time is recorded and a hooks-full notification is scheduled.
        // On resume the notification is cancelled and the paused time is turned into hooks.
        if (pause)
        {
            if (LoadingManager.shared.iState_ == LoadingState.eGameStart)
            {
                bPaused_ = true;

                fPauseTime_ = TimeManager.shared.getSecondsPassed();
                pPausedTime_ = TimeManager.shared.getCurrDateTime();

                updateHPLocalNotification();
            }
        }
        else
        {
            // Cleared on every resume, whatever the loading state.
            PluginManager.bOnCTMore_ = false;

            if (LoadingManager.shared.iState_ == LoadingState.eGameStart)
            {
                // Only a pause recorded above leads to regeneration, so a resume without a
                // matching pause grants nothing.
                if (bPaused_)
                {
                    bPaused_ = false;

                    if (LoadingManager.shared != null && LoadingManager.shared.iState_ == LoadingState.eGameStart)
                    {
                        PluginManager.CancelLocalNotification(LocalNotificationID.HPFull);
                    }

                    fPauseTime_ = TimeManager.shared.getSecondsPassed() - fPauseTime_;

                    updateHP();
                }
            }
        }
    }

    /// <summary>
    /// Grants hooks for the wall-clock time since the pause and passes the same number of seconds
    /// to FishingManager.
    /// </summary>
    private void updateHP()
    {
        if (TimeManager.shared != null)
        {
            DateTime pCurrTime = TimeManager.shared.getCurrDateTime();

            TimeSpan pSpan = pCurrTime.Subtract(pPausedTime_);

            regenerateHP((float)(pSpan.TotalSeconds));
            FishingManager.shared.updatePausedTime((float)(pSpan.TotalSeconds));
        }
    }

    void OnApplicationQuit()
    {
        // Schedules the hooks-full notification only when quitting during play. PlayerPrefs.Save
        // then flushes pending preference writes.
        if(LoadingManager.shared != null && LoadingManager.shared.iState_ == LoadingState.eGameStart)
        {
            updateHPLocalNotification();
        }

        PlayerPrefs.Save();
    }

    void updateHPLocalNotification()
    {
        // Does nothing without ConfigManager or when alarms are off.
        if (ConfigManager.shared == null)
            return;
        if (!ConfigManager.shared.bAlarmEnabled_)
            return;

        if (iHP_.iRealValue < iFullHP_.iRealValue)
        {
            // Time to full is the rest of the current interval plus one interval for each
            // remaining hook, plus 5 seconds. With interval 480, 100 seconds gathered, 3 of 6
            // hooks: 380 + 2 × 480 + 5 = 1345.
            float fT1 = fHPRegenTime_.fRealValue - fCurrRegenTime_;
            int iT2 = (iFullHP_.iRealValue - iHP_.iRealValue - 1);
            int iT0 = (int)(iT2 * fHPRegenTime_.fRealValue + fT1) + 5;

            PluginManager.ScheduleLocalNotification(LocalNotificationID.HPFull, iT0, GUIManager.sLocalNotificationHPFull_, 0);
        }
    }

    /*
     * ui draw
     */
    #region UI
    /*
     * core ui
     */
    #region Core UI
    public SceneID drawPlayerInfoUI(bool bIsPopupOn, bool bChangeScene = true)
    {
        // Draws the top bar. The nick and mail cells only report what was tapped through the
        // returned SceneID (ePlayerInfoMoreToolTip or eMail), which the caller acts on. The hook,
        // gold and cash cells open the cash shop popup themselves.
        SceneID eSceneID = SceneID.eNone;

        // top bar
        {
            GUI.Box(rTopBG_, string.Empty, pTopBG_);

            // --- nick name
            GUI.Box(rNickCell_, string.Empty, pCellBG_);

            if(GUI.Button(rNickCell_, string.Empty, GUIStyle.none))
            {
                eSceneID = SceneID.ePlayerInfoMoreToolTip;
            }

            // The level prefix is added before truncation so the width check counts it, then
            // removed so the label can colour the level and name separately.
            string sNick = "Lv." + iLevel_ + " " + sNickname_;
            sNick = Ex.TruncateNickNameByWidth(sNick, pNick_, rNick_.width);
            sNick = sNick.Replace("Lv." + iLevel_+ " ", string.Empty);
            UIScene.LabelShadow(rNick_,
                "<color=#f46700>Lv." + iLevel_ + "</color> <color=#e6ebf2>" + sNick + "</color>",
                pNick_);

            // --- hp gauge
            GUI.Box(rHookCell_, string.Empty, pCellBG_);

            GUI.DrawTexture(rHookPlus_, pPlusBtn_);

            // Displayed count stops at full. Overflow is shown separately as "+N" below.
            int iHookViewHP = Mathf.Min(iHP_.iViewValue, iFullHP_.iViewValue);

            string sHP = iHookViewHP.ToString();
            // Gauge fill fraction, capped at 1 when hooks exceed full.
            float fHookGage = Mathf.Min(1f, (float)(iHP_.iViewValue) / (float)(iFullHP_.iViewValue));

            if (iHP_.iViewValue < iFullHP_.iViewValue)
            {
                // Countdown to the next hook as minutes and zero-padded seconds: 125.7 seconds
                // left shows as "2:05".
                float fCountDown = fHPRegenTime_.fViewValue - fCurrRegenTime_;

                int iMin = (int)(Mathf.Floor(fCountDown / 60));
                float fSec = fCountDown % 60;

                sHP = sHP + " (" + iMin + ":" + Mathf.FloorToInt(fSec).ToString("00") + ")";
            }
            else if (iHP_.iViewValue > iFullHP_.iViewValue)
            {
                // Above full, the text shows full plus the extra: 8 hooks with a full of 6 reads
                // "6+2".
                sHP = sHP + "+" + (iHP_.iViewValue - iFullHP_.iViewValue).ToString();
            }

            GUI.Box(rHookGageBG_, string.Empty, pHookGageBG_);

            if (iHP_.iViewValue > 0)
            {
                // The 24 units are kept as the gauge's minimum width so its bordered ends stay
                // whole. With a 184-wide background and fraction 0.5, the width is 0.5 × 160 + 24
                // = 104.
                rHookGage_.width = Mathf.Max(24, fHookGage * (rHookGageBG_.width - 24) + 24);
                GUI.Box(rHookGage_, string.Empty, pHookGage_);
            }

            GUI.DrawTexture(rHookIcon_, pHookIcon_);

            UIScene.LabelShadow(rHookCount_, sHP, pHookCount_);

            // Buttons ignore taps while a popup is open or the treasure tutorial runs. Each sets
            // ShopCashPopupScene's state before opening the popup so the right tab shows.
            if (UIScene.Button(rHookCell_, string.Empty, GUIStyle.none, bIsPopupOn) && checkTreasureTutorial())
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                ShopCashPopupScene.iState_ = CashShopState.eHook;
                SceneManager.shared.addPopup(SceneID.eShopCashPopup, true);
            }

            // --- gold
            GUI.Box(rGoldCell_, string.Empty, pCellBG_);
            GUI.DrawTexture(rGoldPlus_, pPlusBtn_);
            GUI.DrawTexture(rGoldIcon_, pGoldIcon_);
            // "###,##0" groups thousands and keeps at least one digit: 1234567 shows as
            // "1,234,567" and 0 shows as "0".
            UIScene.LabelShadow(rGoldCount_, iGoldToShow_.ToString("###,##0"), pCount_);

            if (UIScene.Button(rGoldCell_, string.Empty, GUIStyle.none, bIsPopupOn) && checkTreasureTutorial())
            {
                SFXManager.shared.play(SFXKey.eMenuOK);

                ShopCashPopupScene.iState_ = CashShopState.eGold;
                SceneManager.shared.addPopup(SceneID.eShopCashPopup, true);
            }

            // --- cash
            GUI.Box(rCashCell_, string.Empty, pCellBG_);
            GUI.DrawTexture(rCashPlus_, pPlusBtn_);
            GUI.DrawTexture(rCashIcon_, pCashIcon_);
            UIScene.LabelShadow(rCashCount_, iCashToShow_.ToString("###,##0"), pCount_);

            if (UIScene.Button(rCashCell_, string.Empty, GUIStyle.none, bIsPopupOn) && checkTreasureTutorial())
            {
                SFXManager.shared.play(SFXKey.eMenuOK);

                ShopCashPopupScene.iState_ = CashShopState.eCash;
                SceneManager.shared.addPopup(SceneID.eShopCashPopup, true);
            }

            // The mail button is also ignored when a mail popup is already open.
            if (UIScene.ScalingButton(rMailBtn_, string.Empty, pMailBtn_, bIsPopupOn)
                && checkTreasureTutorial() && !SceneManager.shared.hasAnyPopupID(SceneID.eMail))
            {
                eSceneID = SceneID.eMail;

                // With bChangeScene false, the tap is only reported. Otherwise quest and fishbook
                // popups are hidden before the mail scene loads.
                if (bChangeScene)
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);

                    if (SceneManager.shared.hasAnyPopupID(SceneID.eQuest))
                    {
                        QuestScene.shared.hide();
                    }

                    if (SceneManager.shared.hasAnyPopupID(SceneID.eFishbook))
                    {
                        FishbookScene.shared.hide();
                    }

                    SceneManager.shared.loadSceneOnMainThread(SceneID.eMail);
                }
            }

            UIScene.DrawBadge(rMailCount_, pMailCount_, MailManager.shared.iNewMail_, GUIManager.GetFontSize(22));
        }

        return eSceneID;
    }

    public void drawPlayerInfoMore(Rect rPlayerInfoBG)
    {
        // Draws the profile panel inside rPlayerInfoBG. Every stored Rect is relative and moved
        // into the panel with MoveRect.
        GUI.Box(rPlayerInfoBG, string.Empty, pPlayerInfoBG_);

        if (FriendManager.shared.pPlayer.photo != null)
        {
            GUI.DrawTexture(rPlayerPic_.MoveRect(rPlayerInfoBG), FriendManager.shared.pPlayer.photo);
        }

        // The crown and grade text appear only above eVIP_0. The grade enum's name is used as the
        // localization key.
        if (shared.pVIP_.data.iGrade_ > VIPGrade.eVIP_0)
        {
            GUI.DrawTexture(rVIPMark_.MoveRect(rPlayerInfoBG), pVIPMark_);
            string sGrade = GUIManager.GetText(shared.pVIP_.data.iGrade_.ToString());
            UIScene.LabelShadow(rVIP_.MoveRect(rPlayerInfoBG), sGrade, pVIPStyle_);  
        }

        // --- level
        string sLevel = "Lv." + shared.iLevel_.ToString();
        Rect rLevel = rLevel_.MoveRect(rPlayerInfoBG);
        UIScene.LabelShadow(rLevel, sLevel, pLevel_);
        // The level text is measured so the nickname starts 6 units after it and is truncated to
        // what remains of the panel.
        Vector2 vSize = pLevel_.CalcSize(new GUIContent(sLevel));

        // --- nick
        Rect rNick = rNickB_.MoveRect(rPlayerInfoBG);
        rNick.x = rLevel.x + vSize.x + GUIManager.GetX(6, Anchor.eUL);
        rNick.width = GUIManager.GetX(182, Anchor.eUL) - vSize.x + GUIManager.GetX(6, Anchor.eUL);
        string sNick = Ex.TruncateNickNameByWidth(shared.sNickname_, pNickB_, rNick.width);
        UIScene.LabelShadow(rNick, sNick, pNickB_);

        // --- exp
        GUI.Box(rEXPBG_.MoveRect(rPlayerInfoBG), string.Empty, pEXPBG_);

        float fPercent = shared.getNomalizedEXP();

        // With no EXP the fill bar is skipped. Otherwise the width uses the same 24-unit minimum
        // rule as the hook gauge.
        if(fPercent > 0)
        {
            rEXPGauge_.width = Mathf.Max(24, fPercent * (rEXPBG_.width - 24) + 24);
            GUI.Box(rEXPGauge_.MoveRect(rPlayerInfoBG), string.Empty, pEXPGauge_);
        }

        string sExp;

        // Only a fraction of exactly 1 shows "MAX". Other values are truncated, so 0.999 shows
        // "99%".
        if (fPercent == 1)
            sExp = "MAX";
        else
            sExp = ((int)(fPercent * 100)).ToString() + "%";

        UIScene.LabelShadow(rEXPBG_.MoveRect(rPlayerInfoBG), sExp, pEXP_);

        // --- stats
        drawPlayerStats(rStatBG_.MoveRect(rPlayerInfoBG));
    }

    public void drawPlayerStats(Rect rStatBG)
    {
        // Draws one column per StatInfo, each fStatOffset_ to the right of the last, with two
        // separator lines. The value's colour shows its tier: above getAdvValue uses the legendary
        // colour, above getBaseValue the advanced colour, and otherwise white.
        GUI.Box(rStatBG, string.Empty, pStatBG_);
        Rect rVertical = rStatBGLine_.MoveRect(rStatBG);
        GUI.DrawTexture(rVertical, pStatBGLine_);
        rVertical.x += fStatOffset_;
        GUI.DrawTexture(rVertical, pStatBGLine_);
        Rect rName = rStatName_.MoveRect(rStatBG);
        Rect rValue = rStat_.MoveRect(rStatBG);
        foreach (StatInfo pInfo in DataManager.shared.pStatInfos_.Values)
        {
            UIScene.LabelShadow(rName, GUIManager.GetText(pInfo.sName_), pStatName_);

            if (pInfo.getCurrStatValue() > pInfo.getAdvValue())
            {
                UIScene.LabelShadow(rValue, pInfo.getCurrStatValue().ToString(), pStatLegend_);
            }
            else if (pInfo.getCurrStatValue() > pInfo.getBaseValue())
            {
                UIScene.LabelShadow(rValue, pInfo.getCurrStatValue().ToString(), pStatGreen_);
            }
            else
            {
                UIScene.LabelShadow(rValue, pInfo.getCurrStatValue().ToString(), pStatWhite_);
            }

            rName.x += fStatOffset_;
            rValue.x += fStatOffset_;
        }
    }
    
    // for lobby button (open map popup), menu scene button (back)
    public bool drawBottom(bool bIsPopupOn, bool bToLobby = true)
    {
        // Bottom menu for lobby-type scenes. Returns true when any button started a scene change.
        // Every button is ignored during the treasure tutorial or while a popup is open.
        bool bMoveScene = false;

        if (UIScene.Button(rMenuBG_, string.Empty, pBottomBG01_, bIsPopupOn) && checkTreasureTutorial())
        {
            SFXManager.shared.play(SFXKey.eMenuOK);

            // In the menu scene, the menu button works as back: to the previous scene if one is
            // recorded, otherwise to the most recent main scene.
            if (SceneManager.shared.pCurrScene_.iID_ == SceneID.eMenu)
            {
                if (SceneManager.shared.iPrevScene_ != SceneID.eNone)
                    SceneManager.shared.loadScene(SceneManager.shared.iPrevScene_);
                else
                    SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
            }
            else
            {
                SceneManager.shared.loadSceneOnMainThread(SceneID.eMenu); 
            }

            bMoveScene = true;
        }
        GUI.DrawTexture(rMenu_, pMenu_);

        if (UIScene.Button(rShopBG_, string.Empty, pBottomBG02_, bIsPopupOn) && checkTreasureTutorial())
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            SceneManager.shared.loadSceneOnMainThread(SceneID.eShop);
            bMoveScene = true;
        }
        GUI.DrawTexture(rShop_, pShop_);

        if (UIScene.Button(rInvenBG_, string.Empty, pBottomBG02_, bIsPopupOn) && checkTreasureTutorial())
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            SceneManager.shared.loadSceneOnMainThread(SceneID.eInventory);
            bMoveScene = true;
        }
        GUI.DrawTexture(rInven_, pInven_);

        if (UIScene.Button(rFishingBtn_, string.Empty, pFishingBtn_, bIsPopupOn) && checkTreasureTutorial())
        {
            SFXManager.shared.play(SFXKey.eMenuOK);

            // Fishing button: returns to the fishing scene if that was the most recent main scene.
            // Otherwise it loads the lobby and opens its map, or with bToLobby false only opens
            // the map of a lobby that already exists.
            if(SceneManager.shared.iRecentMainScene_ == SceneID.eFishing)
            {
                SceneManager.shared.loadSceneOnMainThread(SceneManager.shared.iRecentMainScene_);
            }
            else if (bToLobby)
            {
                SceneManager.shared.loadSceneOnMainThread(SceneID.eLobby);
                // LobbyScene.shared is used here without a null check, so it must exist when this
                // branch runs.
                LobbyScene.shared.openMap();
            }
            else
            {
                if (LobbyScene.shared != null)
                    LobbyScene.shared.openMap();
            }
            
            bMoveScene = true;
        }

        return bMoveScene;
    }

    public bool isTreasureTutorial()
    {
        return bTreasureTutorial_;
    }

    /// <summary>
    /// Tutorial catches are numbered from 0. Most tutorial checks below combine bTreasureTutorial_
    /// with this count.
    /// </summary>
    public bool isTreasureTutorialFishingCount(int iFishingCount)
    {
        return bTreasureTutorial_ && iTreasureTutorialFishingCount_ == iFishingCount;
    }

    public bool isTutorialCastingDemo()
    {
        // Demo steps 1 to 4 on the first tutorial catch, before the player casts for real.
        return bTreasureTutorial_ && iTreasureTutorialFishingCount_ == 0 && iTutorialCastingDemoStep_ <= 4;
    }

    public bool isTutorialCastingDemoStep(int iStep)
    {
        return bTreasureTutorial_ && iTreasureTutorialFishingCount_ == 0 && iTutorialCastingDemoStep_ == iStep;
    }

    public bool isTutorialCastingNow()
    {
        // Real casting on the first tutorial catch: the demo is finished (step 5 or more) and the
        // casting counter is between 0 and 2.
        return bTreasureTutorial_ && iTreasureTutorialFishingCount_ == 0
            && iTutorialCastingDemoStep_ >= 5 && iTutorialCastingCount_ >= 0
            && iTutorialCastingCount_ <= 2;
    }

    public bool isTreasureTutorialHooking()
    {
        return bTreasureTutorial_;
    }

    public bool willClampTutorialTension()
    {
        // Tension is clamped on tutorial catches 0 and 2.
        return bTreasureTutorial_
            && (iTreasureTutorialFishingCount_ == 0 || iTreasureTutorialFishingCount_ == 2);
    }

    public bool willShowTutorialFightingHand()
    {
        // Catch 0 requires the tutorial flag. Counts 1 and 2 are tested without it, so the hand
        // also shows for those counts whenever the counter holds them.
        return (bTreasureTutorial_ && iTreasureTutorialFishingCount_ == 0)
            || (iTreasureTutorialFishingCount_ == 1)
            || (iTreasureTutorialFishingCount_ == 2);
    }

    public bool isTutorialStunNow()
    {
        // On tutorial catch 2, stun is offered once the gauge reaches 1. cast sets it to 0.95 on
        // that catch, so little is needed to fill it.
        return bTreasureTutorial_ && iTreasureTutorialFishingCount_ == 2 && fStunGauge_.fViewValue >= 1;
    }

    public bool willOccurLandingOnTutorial()
    {
        // The first tutorial landing, before iTreasureTutorialLandingCount_ moves past 0.
        return bTreasureTutorial_ && iTreasureTutorialLandingCount_ == 0;
    }

    public bool isTutorialCounterNow()
    {
        // Reads the fish on CurrBait.shared, so a bait with a fish must exist when this is called.
        return bTreasureTutorial_ && CurrBait.shared.pFish_.iCounterDir_ != CounterDir.eNone;
    }

    public bool willTreasureTutorialEnchant()
    {
        // The enchant step belongs to tutorial catch 2 and the reward step to catch 3. Each has a
        // will/did pair split by its own done flag.
        return bTreasureTutorial_ && iTreasureTutorialFishingCount_ == 2 && !bTreasureTutorialDidEnchant_;
    }

    public bool didTreasureTutorialEnchant()
    {
        return bTreasureTutorial_ && iTreasureTutorialFishingCount_ == 2 && bTreasureTutorialDidEnchant_;
    }

    public bool willTreasureTutorialOpenReward()
    {
        return bTreasureTutorial_ && iTreasureTutorialFishingCount_ == 3 && !bTreasureTutorialDidOpenReward_;
    }

    public bool didTreasureTutorialOpenReward()
    {
        return bTreasureTutorial_ && iTreasureTutorialFishingCount_ == 3 && bTreasureTutorialDidOpenReward_;
    }

    /// <summary>
    /// Takes the second comma field of the current tutorial fish entry as an int.
    /// iTreasureTutorialFishingCount_ must be a valid index into pTutorialFishes_.
    /// </summary>
    public float getTreasureTutorialFishLevel()
    {
        string[] sInfo = pTutorialFishes_[iTreasureTutorialFishingCount_].Split(',');

        return int.Parse(sInfo[1]);
    }

    /// <summary>
    /// Returns true when normal UI may act. Callers combine it with button presses so the tutorial
    /// can block them.
    /// </summary>
    public bool checkTreasureTutorial()
    {
        if (bTreasureTutorial_)
        {
            return false;
        }
        return true;
    }

    public SceneID drawBottomNoSceneChange(bool bIsPopupOn)
    {
        // Same buttons as drawBottom, but only reports the chosen SceneID without loading anything
        // and without the tutorial check. If several were hit in one frame, the last one checked
        // wins.
        SceneID eSceneID = SceneID.eNone;

        if (UIScene.Button(rMenuBG_, string.Empty, pBottomBG01_, bIsPopupOn))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            eSceneID = SceneID.eMenu;
        }
        GUI.DrawTexture(rMenu_, pMenu_);

        if (UIScene.Button(rShopBG_, string.Empty, pBottomBG02_, bIsPopupOn))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            eSceneID = SceneID.eShop;
        }
        GUI.DrawTexture(rShop_, pShop_);

        if (UIScene.Button(rInvenBG_, string.Empty, pBottomBG02_, bIsPopupOn))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            eSceneID = SceneID.eInventory;
        }
        GUI.DrawTexture(rInven_, pInven_);

        if (UIScene.Button(rFishingBtn_, string.Empty, pFishingBtn_, bIsPopupOn))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            eSceneID = SceneManager.shared.iRecentMainScene_;
        }

        return eSceneID;
    }

    public bool drawTitle(string sTitle, bool bIsPopupOn)
    {        
        // Draws the title bar and returns true on the frame the close button is pressed, after
        // playing the OK sound.
        GUI.Box(rTitleBG_, string.Empty, pTitleBG_);

        bool bClickClose = false;
        UIScene.LabelShadow(rTitle_, sTitle, pTitle_);
        bClickClose = UIScene.ButtonShadow(rTitleClose_, string.Empty, pTitleClose_, bIsPopupOn);
        GUI.DrawTexture(rTitleCloseIcon_, pTitleCloseIcon_);

         if(bClickClose)
         {
            SFXManager.shared.play(SFXKey.eMenuOK);
            return true;
         }

        return false;
    }

    public bool drawTitle(string sTitle, Vector2 vOffset, bool bIsPopupOn)
    {
        // Same as drawTitle with every Rect shifted by vOffset, for example to slide the bar in.
        GUI.Box(rTitleBG_.MoveRect(vOffset), string.Empty, pTitleBG_);

        bool bClickClose = false;
        UIScene.LabelShadow(rTitle_.MoveRect(vOffset), sTitle, pTitle_);
        bClickClose = UIScene.ButtonShadow(rTitleClose_.MoveRect(vOffset), string.Empty, pTitleClose_, bIsPopupOn);
        GUI.DrawTexture(rTitleCloseIcon_.MoveRect(vOffset), pTitleCloseIcon_);

        if (bClickClose)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            return true;
        }

        return false;
    }

    public bool drawTitleWithTip(string sTitle,  bool bIsPopupOn, SceneID iSceneID, PageTipState iState)
    {
        // The tip button sits just past the title text's measured width. Pressing it sets
        // PageTipPopupScene's state and opens the given popup. The close result is passed through.
        bool bClickClose = drawTitle(sTitle, bIsPopupOn);
        rTip_ = GUIManager.GetRectAResize(10, 11, 74, 40, Anchor.eUL).MoveRect(rTitle_);
        rTip_.x += pTitle_.CalcSize(new GUIContent(sTitle)).x;

        if (UIScene.ScalingButton(rTip_, string.Empty, pTipBtn_, bIsPopupOn))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            PageTipPopupScene.iState_ = iState;
            SceneManager.shared.addPopupOnMainThread(iSceneID, true);
        }

        return bClickClose;
    }

    public bool drawTitleWithTipText(string sTitle, string sTip, bool bIsPopupOn)
    {
        // The tip text is placed after the title's measured width. Its Rect does not depend on
        // drawTitle, so computing it first changes nothing.
        rTip_ = GUIManager.GetRectAResize(10, 26, 200, 18, Anchor.eUL).MoveRect(rTitle_);
        rTip_.x += pTitle_.CalcSize(new GUIContent(sTitle)).x;
        bool bClickClose = drawTitle(sTitle, bIsPopupOn);
        UIScene.LabelShadow(rTip_, sTip, pTipText_);

        return bClickClose;
    }

    #endregion
    
    /*
     * inventory info
     */ 
    #region Update Item Info (cash, gold, hp, autocast, fish, item, exp)

    // Cash
    public void setGold(int iGold)
    {
        // Sets gold to an absolute value without saving.
        SFXManager.shared.play(SFXKey.eUseMoney);
        iGold_.setValue(iGold);
    }

    /// <summary>
    /// Adds a signed amount to gold. bNeedUpdateClient false leaves the balance alone, and
    /// bNeedUpdateServer false skips the save.
    /// </summary>
    public void updateGold(int iGold, string sRef, bool bNeedUpdateServer = true, bool bNeedUpdateClient = true)
    {
        SFXManager.shared.play(SFXKey.eUseMoney);

        if (bNeedUpdateClient)
        {
            iGold_.updateValue(iGold);
        }

        if (bNeedUpdateServer)
        {
            savePlayerInfo();
        }
    }

    private void addCashUpdateInfo(int iCash, string sRef, string sTransactionID, bool bIsPresent, string sGiftName, int iChargedCash = 0)
    {
        // Queues a cash change. A non-empty transaction id other than "none" that is already
        // queued is ignored, so one purchase result is not applied twice. Entries without such an
        // id are never merged.
        foreach(CashUpdateInfo pInfo in pCashUpdateInfos_)
        {
            if(!string.IsNullOrEmpty(sTransactionID) && sTransactionID != "none"
                && sTransactionID == pInfo.sTransactionID_)
            {
                return;
            }
        }

        pCashUpdateInfos_.Add(new CashUpdateInfo(iCash, sRef, sTransactionID, bIsPresent, sGiftName, iChargedCash));
    }

    /// <summary>
    /// Starts a cash change or queues it behind the one already in progress. iCashToUpdate_ holds
    /// the target balance until didUpdateCash commits it.
    /// </summary>
    public void updateCash(int iCash, string sRef, string sTransactionID = "", bool bIsPresent = false, string sGiftName = "", int iChargedCash = 0)
    {
        if(bUpdatingCash_)
        {
            addCashUpdateInfo(iCash, sRef, sTransactionID, bIsPresent, sGiftName, iChargedCash);
            return;
        }
    
        bUpdatingCash_ = true;

        SFXManager.shared.play(SFXKey.eUseMoney);

        // A present does not change the balance: the target equals the current cash. It still goes
        // through updateCashInfo so the purchase stat and success popup run.
        if(!bIsPresent)
            iCashToUpdate_.setValue(iCash_.iRealValue + iCash);
        else
            iCashToUpdate_.setValue(iCash_.iRealValue);

        updateCashInfo(iCash, sRef, sTransactionID, bIsPresent, sGiftName, iChargedCash);
    }

    /// <summary>
    /// Marks a cash change as in progress and sets its target without committing it. A later
    /// didUpdateCash, for example through didUpdateQuest, commits the target and releases the
    /// queue.
    /// </summary>
    public void setUpdatingCash(int iCash, string sRef)
    {
        if (bUpdatingCash_)
        {
            addCashUpdateInfo(iCash, sRef,string.Empty, false, string.Empty);
            return;
        }

        SFXManager.shared.play(SFXKey.eUseMoney);
        bUpdatingCash_ = true;
        iCashToUpdate_.setValue(iCash_.iRealValue + iCash);
    }

    // Exp
    public void updateExp(int iEXP, bool bPopupNow = true)
    {
        // Ignored at the character's maximum level and during the treasure tutorial.
        if (iLevel_.iRealValue >= pCharacter_.iMaxLevel_)
        {
            return;
        }

        if (shared.isTreasureTutorial())
        {
            return;
        }

        iEXP_.updateValue(iEXP);

        // A single call raises at most one level. Any leftover EXP stays in iEXP_ and counts at
        // the next call.
        if (checkLevelUp())
        {
            LevelUpPopupScene.iLevel_ = iLevel_.iRealValue;

            // With bPopupNow false, the level-up popup is flagged for later instead of shown at
            // once.
            if(!bPopupNow)
            {
                LevelUpPopupScene.bNeedToShowLevelUp_ = true;
            }
            else
            {
                SceneManager.shared.addPopup(SceneID.eLevelUpPopup, true);

                PluginManager.shared.TDSetLevel(iLevel_.iRealValue);
            }

            // bingo refresh
            if(DataManager.bHardmodeQuestAvailable_
                && iLevel_.iRealValue == 30)
            {
                QuestManager.shared.pHardmode_.refresh();
            }

            if(DataManager.bBingoQuestAvailable_ && iLevel_.iRealValue == QuestManager.shared.pBingo_.iMinLevel_)
            {
                QuestManager.shared.pBingo_.bRefreshed_ = false;
                QuestManager.shared.pBingo_.refresh(true);
            }

            savePlayerInfo();
        }
        else
        {
            savePlayerInfo();
        } 

        // Keeps the "levelup" stat equal to the level by sending the difference: a stat of 11 at
        // level 12 sends +1.
        if (StatManager.shared.getStatValue("levelup") != iLevel_.iRealValue)
        {
            StatManager.shared.sendStatInfo("levelup", iLevel_.iRealValue - StatManager.shared.getStatValue("levelup"));
        }
    }

    private bool checkLevelUp()
    {
        // With a target of 100 for the next level and 250 EXP, EXP becomes 150 and the level rises
        // by one. calcStat then recomputes full hooks and stats for the new level.
        int iTargetEXP = pCharacter_.getTargetEXP(iLevel_.iRealValue + 1);

        if (iEXP_.iRealValue >= iTargetEXP)
        {
            iEXP_.updateValue(-iTargetEXP);
            iLevel_.updateValue(1);

            // recalc stat
            calcStat();

            return true; 
        }
            
        return false;
    }

    private void updateGoldCashEXPToShow()
    {
        // Display values close a gap of 7 or less in one frame. Larger gaps close by a third per
        // frame, truncated toward zero: a gap of 100 moves 33 and a gap of −20 moves −6.
        if (iGold_.iViewValue != iGoldToShow_.iViewValue)
        {
            int iGoldVelocity = iGold_.iViewValue - iGoldToShow_.iViewValue;

            if (Mathf.Abs(iGoldVelocity) <= 7)
                iGoldToShow_.updateValue(iGoldVelocity);
            else
                iGoldToShow_.updateValue(iGoldVelocity / 3);
        }

        if (iCash_.iViewValue != iCashToShow_.iViewValue)
        {
            int iCashVelocity = iCash_.iViewValue - iCashToShow_.iViewValue;

            if (Mathf.Abs(iCashVelocity) <= 7)
                iCashToShow_.updateValue(iCashVelocity);
            else
                iCashToShow_.updateValue(iCashVelocity / 3);
        }

        if (iEXP_.iViewValue != iEXPToShow_) 
        {
            int iEXPVelocity = iEXP_.iViewValue - iEXPToShow_;

            if (Mathf.Abs(iEXPVelocity) <= 7)
                iEXPToShow_ += iEXPVelocity;
            else
                iEXPToShow_ += iEXPVelocity / 3;
        }
    }

    /// <summary>
    /// Progress inside the current level, worked out by the character data from the view values.
    /// drawPlayerInfoMore treats exactly 1 as max.
    /// </summary>
    public float getNomalizedEXP()
    {
        return pCharacter_.getNomalizedEXP(iLevel_.iViewValue, iEXP_.iViewValue);
    }
    #endregion

    // for inventory
    #region Inventory Initialize
    public string createUniqueID(string sName)
    {
        // Builds name_member_time_NN with NN from 00 to 99. Two items with the same name made in
        // the same time string differ only by those two digits.
        int iLastTwo = UnityEngine.Random.Range(0, 100);

        return sName + "_" + memberID + "_" + TimeManager.shared.getCurrTimeString() + "_" + iLastTwo.ToString("00");
    }

    public void parseCharacterDatas(XmlDocument pNode)
    {
        // Reads each character node and indexes it by type. A repeated type makes Dictionary.Add
        // throw. Eye Myoung is then made current by default.
        XmlNode pNodes = pNode["J9CPMW_CHARACTER"]["Characters"];

        foreach (XmlNode pCharacter in pNodes)
        {
            CharacterData pData = new CharacterData();

            pData.init(pCharacter);
            pCharacterDatas_.Add(pData.iCharacterType_, pData);
        }

        // default character myoung
        setCharacter(CharacterType.eMyoung);

        XmlNode pTime = pNode["J9CPMW_CHARACTER"]["ResetTime"];
        // If the attribute is absent, the fallback given here is used.
        fResetPenaltySeconds_ = XMLManager.fGetAttribute(pTime, "seconds", 86400f);

        // review reward
        XmlNode pReview = pNode["J9CPMW_CHARACTER"]["ReviewReward"];
        iReviewRewardCash_.setValue(XMLManager.iGetAttribute(pReview, "cash", 5));
        iReviewRewardCash_.randRefreshCount();

        // its for tutorial. declare condition infomation
        XmlNode pTutorial = pNode["J9CPMW_CHARACTER"]["Tutorial"];

        // character
        XmlNode pTutoChar = pTutorial["Character"];
        // Starting values for new players. A missing attribute yields 0.
        iInitGold_ = new PInt("initgold", XMLManager.iGetAttribute(pTutoChar, "gold", 0), false);
        iInitCash_ = new PInt("initcash", XMLManager.iGetAttribute(pTutoChar, "cash", 0), false);
        iInitLevel_ = new PInt("initlevel", XMLManager.iGetAttribute(pTutoChar, "level", 0), false);
        iInitExp_ = new PInt("initexp", XMLManager.iGetAttribute(pTutoChar, "exp", 0), false);
        iInitHP_ = new PInt("inithp", XMLManager.iGetAttribute(pTutoChar, "hp", 0), false);

        // gear
        XmlNode pTutoGear = pTutorial["Gear"];
        // Tutorial gear names default to null when absent. initializeForTutorial uses them as
        // dictionary keys, so they must be present when the tutorial starts.
        sTutorialRod_ = XMLManager.sGetAttribute(pTutoGear["Rod"], "name", null);
        iTutorialRodLevel_ = new PInt("trodlevel", XMLManager.iGetAttribute(pTutoGear["Rod"], "level", 0), false);
        sTutorialReel_ = XMLManager.sGetAttribute(pTutoGear["Reel"], "name", null);
        iTutorialReelLevel_ = new PInt("treellevel", XMLManager.iGetAttribute(pTutoGear["Reel"], "level", 0), false);
        sTutorialLine_ = XMLManager.sGetAttribute(pTutoGear["Line"], "name", null);
        iTutorialLineLevel_ = new PInt("tlinelevel", XMLManager.iGetAttribute(pTutoGear["Line"], "level", 0), false);

        // bait
        XmlNode pTutoBait = pTutorial["Bait"];
        sTutorialBait_ = XMLManager.sGetAttribute(pTutoBait, "name", null);
        iTutorialBaitCount_ = new PInt("tlinelevel", XMLManager.iGetAttribute(pTutoBait, "count", 0), false);

        // wear
        XmlNode pTutoWear = pTutorial["Wear"];

        sPoongTutorialTop_ = XMLManager.sGetAttribute(pTutoWear["Poong"], "top", null);
        sPoongTutorialBottom_ = XMLManager.sGetAttribute(pTutoWear["Poong"], "bottom", null);
        sPoongTutorialHat_ = XMLManager.sGetAttribute(pTutoWear["Poong"], "hat", null);
        sPoongTutorialGlove_ = XMLManager.sGetAttribute(pTutoWear["Poong"], "glove", null);
        sPoongTutorialShoe_ = XMLManager.sGetAttribute(pTutoWear["Poong"], "shoe", null);

        sMyoungTutorialTop_ = XMLManager.sGetAttribute(pTutoWear["Myoung"], "top", null);
        sMyoungTutorialBottom_ = XMLManager.sGetAttribute(pTutoWear["Myoung"], "bottom", null);
        sMyoungTutorialHat_ = XMLManager.sGetAttribute(pTutoWear["Myoung"], "hat", null);
        sMyoungTutorialGlove_ = XMLManager.sGetAttribute(pTutoWear["Myoung"], "glove", null);
        sMyoungTutorialShoe_ = XMLManager.sGetAttribute(pTutoWear["Myoung"], "shoe", null);

        // fishes
        XmlNode pTutoFishes = pTutorial["Fishes"];
        pTutorialFishes_.Clear();

        // Each tutorial fish child contributes its "info" text in the order listed, matching the
        // tutorial catch index.
        foreach (XmlNode pTutoFish in pTutoFishes)
        {
            pTutorialFishes_.Add(XMLManager.sGetAttribute(pTutoFish, "info", null));
        }

        // treasure box
        sTreasureBox_ = XMLManager.sGetAttribute(pTutorial["TreasureBox"], "name", null);
        sTreasureBoxItem_ = XMLManager.sGetAttribute(pTutorial["TreasureBox"], "item", null);
        iTreasureBoxItemAmount_ = new PInt("boxitem", 0, false);
        iTreasureBoxItemAmount_.setValue(XMLManager.iGetAttribute(pTutorial["TreasureBox"], "amount", 0));
        iTreasureBoxItemAmount_.randRefreshCount();

        pTreasureBoxRewards_.Clear();

        XmlNode pTreasureBoxes = pNode["J9CPMW_CHARACTER"]["TreasureBoxes"];

        // Treasure box rewards are stored as "item,amount" text. Missing attributes fall back to
        // estone_01 and 1.
        foreach (XmlNode pReward in pTreasureBoxes)
        {
            string sItem = XMLManager.sGetAttribute(pReward, "item", "estone_01");
            string sAmount = XMLManager.sGetAttribute(pReward, "amount", "1");

            pTreasureBoxRewards_.Add(sItem + "," + sAmount);
        }
    }

    /// <summary>
    /// Switching character immediately recomputes stats, so the stat holders built in Start must
    /// already exist.
    /// </summary>
    public void setCharacter(CharacterType iType)
    {
        pCharacter_ = pCharacterDatas_[iType];
        calcStat();
    }

    public void parseBagInfo(XmlNode pBagInfo)
    {
        // Rebuilds bags from XML. Only the first bag of each type is kept; later ones with the
        // same type are skipped.
        pInventory_.Clear();

        foreach (XmlNode pBag in pBagInfo)
        {
            Inventory pInven = new Inventory();
            pInven.init(pBag);

            if(!pInventory_.ContainsKey(pInven.iType_))
                pInventory_.Add(pInven.iType_, pInven);
        }
    }

    /// <summary>
    /// Empties each bag's item list while keeping the bags and their settings.
    /// </summary>
    public void refreshInventory()
    {
        foreach (Inventory pInven in pInventory_.Values)
        {
            pInven.pItemList_.Clear();
        }
    }
    #endregion

    // change pInfo info  - gold, cash, hp
    public void cast()
    {
        // Spends one cast: wears equipment, resets potion stat bundles, charges hooks and consumes
        // bait. A retry skips both the hook cost and the bait.
        Log.Print("cast");

        decreaseDurability();
        // On tutorial catch 2, the gauge is preset to 0.95 so the stun step is reached quickly.
        if(shared.isTreasureTutorialFishingCount(2))
        {
            fStunGauge_.setValue(0.95f);
        }

        // Potion effects in the stats return to neutral (1.0, 1.0 and 0.0) at each cast.
        StatManager.shared.addStatBundle("strpotion_effect", "1.0");
        StatManager.shared.addStatBundle("questpotion_effect", "1.0");
        StatManager.shared.addStatBundle("releasepotion_effect", "0.0");
        StatManager.shared.updateStatBundle(true);

        if (Ex.IsContentNull(pRetryFish_))
        {
            // Areas of kind ePT cost no hooks; the record is still saved.
            if (AreaManager.pCurrArea_.iKind_ == AreaKind.ePT)
            {
                // to avoid premium item abusing
                savePlayerInfo();
            }
            else
            {
                iHP_.updateValue(-AreaManager.pCurrArea_.iHPCost_.iRealValue);
                savePlayerInfo();
            }
            
            UseEquippedBait();
        }
        else
        {
            savePlayerInfo();
        }
    }

    public void decreaseDurability()
    {
        // Takes 1 durability from the rod, reel and line, which must be equipped (canCast checks
        // this), and from each equipped wear piece, then saves the gear and wear bags.
        List<Item> pPossessions = new List<Item>();

        pRod_.fDurability_.updateValue(-1f);
        pPossessions.Add(pRod_);

        pReel_.fDurability_.updateValue(-1f);
        pPossessions.Add(pReel_);

        pLine_.fDurability_.updateValue(-1f);
        pPossessions.Add(pLine_);

        if (!Ex.IsContentNull(pTop_))
        {
            pTop_.fDurability_.updateValue(-1f);
            pPossessions.Add(pTop_);
        }
        if (!Ex.IsContentNull(pBottom_))
        {
            pBottom_.fDurability_.updateValue(-1f);
            pPossessions.Add(pBottom_);
        }
        if (!Ex.IsContentNull(pHat_))
        {
            pHat_.fDurability_.updateValue(-1f);
            pPossessions.Add(pHat_);
        }
        if (!Ex.IsContentNull(pGlove_))
        {
            pGlove_.fDurability_.updateValue(-1f);
            pPossessions.Add(pGlove_);
        }
        if (!Ex.IsContentNull(pShoe_))
        {
            pShoe_.fDurability_.updateValue(-1f);
            pPossessions.Add(pShoe_);
        }

        shared.saveInventory(ContentTypeDepth2.eGear);
        shared.saveInventory(ContentTypeDepth2.eWear);
    }

    /// <summary>
    /// Rebuilds every derived stat from scratch in this order: character base for the level,
    /// purchase hook bonus, wear bonuses, emblem bonuses, complete-set bonuses, then VIP bonuses.
    /// Because all *Adv_ holders are first reset, calling it twice gives the same result.
    /// </summary>
    public void calcStat()
    {
        // level for character stat
        if (iLevel_.iRealValue < 1)
            iLevel_.setValue(1);

        // core stat
        fSTR_.setValue(pCharacter_.getSTR(iLevel_.iRealValue));
        fAGI_.setValue(pCharacter_.getAGI(iLevel_.iRealValue));
        fLUK_.setValue(pCharacter_.fLUK_);
        iFullHP_.setValue(pCharacter_.getFullHP(iLevel_.iRealValue));

        // A purchase recorded under "buycash_cash_hookmax_01" adds one hook to the maximum.
        if (StatManager.shared.getStatValue("buycash_cash_hookmax_01") > 0)
            iFullHP_.updateValue(1);

        fAtkAdv_.setValue(0.0f);
        fCounterAtkAdv_.setValue(0.0f);
        fWindingSpeedAdv_.setValue(0.0f);
        fWindingForceAdv_.setValue(0.0f);
        fStrAdv_.setValue(0.0f);
        fAgiAdv_.setValue(0.0f);
        fTimeAdv_.setValue(0.0f);
        fBonusGoldAdv_.setValue(0.0f);
        fBonusExpAdv_.setValue(0.0f);
        fLuckAdv_.setValue(0.0f);
        fStunAdv_.setValue(0.0f);
        fCriticalAdv_.setValue(0.0f);
        fReleaseAdv_.setValue(0.0f);
        // The regen interval starts from the character's value. Emblem and VIP bonuses are added
        // to it afterwards, so a negative bonus shortens it.
        fHPRegenTime_.setValue(pCharacter_.fHPRegenTime_.fRealValue);

        // Only the top raises the hook maximum, and every wear slot can add luck.
        if (!Ex.IsContentNull(pTop_))
        {
            iFullHP_.updateValue(pTop_.data.iHPBonus_);
            fLuckAdv_.updateValue(pTop_.data.fLuck_);
        }

        if (!Ex.IsContentNull(pBottom_))
        {
            fStrAdv_.updateValue(pBottom_.data.fSTRBonus_);
            fLuckAdv_.updateValue(pBottom_.data.fLuck_);
        }

        if (!Ex.IsContentNull(pHat_))
        {
            fLuckAdv_.updateValue(pHat_.data.fLuck_);
            fReleaseAdv_.updateValue(pHat_.data.fReleaseBonus_);
        }

        if (!Ex.IsContentNull(pShoe_))
        {
            fAgiAdv_.updateValue(pShoe_.data.fAGIBonus_);
            fLuckAdv_.updateValue(pShoe_.data.fLuck_);
        }

        if (!Ex.IsContentNull(pGlove_))
        {
            fStunAdv_.updateValue(pGlove_.data.fStunBonus_);
            fLuckAdv_.updateValue(pGlove_.data.fLuck_);
        }

        // Emblem bonuses are chosen by the emblem's size. Each bonus applies only if defined for
        // that size.
        if(FishbookManager.shared.pEmblem_ != null)
        {
            Emblem pEmblem = FishbookManager.shared.pEmblem_;
            FishSize iSize = (FishSize)FishbookManager.shared.iEmblemSize_.iRealValue;

            if(pEmblem.fBonusStr_.ContainsKey(iSize))
            {
                fStrAdv_.updateValue(pEmblem.fBonusStr_[iSize].fRealValue);
            }

            if(pEmblem.fBonusAgi_.ContainsKey(iSize))
            {
                fAgiAdv_.updateValue(pEmblem.fBonusAgi_[iSize].fRealValue);
            }

            if(pEmblem.fBonusLuck_.ContainsKey(iSize))
            {
                fLuckAdv_.updateValue(pEmblem.fBonusLuck_[iSize].fRealValue);
            }

            if(pEmblem.fBonusTime_.ContainsKey(iSize))
            {
                fTimeAdv_.updateValue(pEmblem.fBonusTime_[iSize].fRealValue);
            }

            if(pEmblem.fBonusCritical_.ContainsKey(iSize))
            {
                fCriticalAdv_.updateValue(pEmblem.fBonusCritical_[iSize].fRealValue);
            }

            if(pEmblem.fBonusRelease_.ContainsKey(iSize))
            {
                fReleaseAdv_.updateValue(pEmblem.fBonusRelease_[iSize].fRealValue);
            }

            if(pEmblem.fRegenBonus_.ContainsKey(iSize))
            {
                fHPRegenTime_.updateValue(pEmblem.fRegenBonus_[iSize].fRealValue);
            }

            if(pEmblem.fExpBonus_.ContainsKey(iSize))
            {
                fBonusExpAdv_.updateValue(pEmblem.fExpBonus_[iSize].fRealValue);
            }

            if(pEmblem.fGoldBonus_.ContainsKey(iSize))
            {
                fBonusGoldAdv_.updateValue(pEmblem.fGoldBonus_[iSize].fRealValue);
            }
        }

        // Every set whose slots are all satisfied by equipped items adds its bonuses. Several
        // complete sets stack.
        foreach (SetData pData in DataManager.shared.pSetDatas_.Values)
        {
            if (equipCompleteSet(pData.pItems_ ))
            {
                fAtkAdv_.updateValue(pData.atk.fRealValue);
                fCounterAtkAdv_.updateValue(pData.counter.fRealValue);
                fWindingSpeedAdv_.updateValue(pData.windingSpeed.fRealValue);
                fWindingForceAdv_.updateValue(pData.windingForce.fRealValue);
                fTimeAdv_.updateValue(pData.time.fRealValue);
                fBonusGoldAdv_.updateValue(pData.bonusGold.fRealValue);
                fBonusExpAdv_.updateValue(pData.bonusExp.fRealValue);
                fLuckAdv_.updateValue(pData.luck.fRealValue);
            }
        }

        // vip process
        if (pVIP_ != null)
            calcStatAdjustVIPGrade();
    }

    public void calcStatAdjustVIPGrade()
    {
        // The VIP luck bonus is stored as a fraction and added as a percent, so 0.05 adds 5. Only
        // a negative regen change is applied, shortening the interval, and only a positive hook
        // bonus is added.
        if (pVIP_.data.fLuckBonus_.fRealValue > 0)
        {
            fLuckAdv_.updateValue(pVIP_.data.fLuckBonus_.fRealValue * 100);
        }

        if (pVIP_.data.fHPRegenSec_.fRealValue < 0)
        {
            fHPRegenTime_.updateValue(pVIP_.data.fHPRegenSec_.fRealValue);
        }

        if (pVIP_.data.iHPMax_.iRealValue > 0)
        {
            iFullHP_.updateValue(pVIP_.data.iHPMax_.iRealValue);
        }
    }

    /// <summary>
    /// Only stun and time potions tick their cooldowns here.
    /// </summary>
    public void updatePotionCoolingTime()
    {
        if (!Ex.IsContentNull(pStunPotion_))
            pStunPotion_.update();

        if (!Ex.IsContentNull(pTimePotion_))
            pTimePotion_.update();
    }

    /// <summary>
    /// Returns the three effect multipliers to neutral and resets the stun and time potions.
    /// </summary>
    public void resetPotionAdv()
    {
        resetStrPotionAdv();
        resetQuestPotionAdv();
        resetReleasePotionAdv();

        if (!Ex.IsContentNull(pStunPotion_))
            pStunPotion_.reset();

        if (!Ex.IsContentNull(pTimePotion_))
            pTimePotion_.reset();
    }

    public void resetStrPotionAdv()
    {
        fStrPotionAdv_.setValue(1f);

        // The neutral value is mirrored into the stat as text with up to three decimals: 1 becomes
        // "1" and 1.25 becomes "1.25".
        StatManager.shared.updateValue("strpotion_effect", fStrPotionAdv_.ToString("##0.###"), true);
    }

    public void resetQuestPotionAdv()
    {
        fQuestPotionAdv_.setValue(1f);

        StatManager.shared.updateValue("questpotion_effect", fQuestPotionAdv_.ToString("##0.###"), true);
    }

    public void resetReleasePotionAdv()
    {
        fReleasePotionAdv_.setValue(0f);

        StatManager.shared.updateValue("releasepotion_effect", fReleasePotionAdv_.ToString("##0.###"), true);
    }

    /// <summary>
    /// Sets the potion's multiplier at once. The stat copy, which checkPotions reads back at load,
    /// is written only when not fishing.
    /// </summary>
    public void setPotionEffect(float fEffect, PotionType iType)
    {
        if (iType == PotionType.eStr)
        {
            fStrPotionAdv_.setValue(fEffect);

            if (!FishingManager.shared.isFishing())
            {
                StatManager.shared.updateValue("strpotion_effect", fStrPotionAdv_.ToString("##0.###"), true);
            }
        }
        else if (iType == PotionType.eQuest)
        {
            fQuestPotionAdv_.setValue(fEffect);

            if (!FishingManager.shared.isFishing())
            {
                StatManager.shared.updateValue("questpotion_effect", fQuestPotionAdv_.ToString("##0.###"), true);
            }
        }
        else if (iType == PotionType.eRelease)
        {
            fReleasePotionAdv_.setValue(fEffect);

            if (!FishingManager.shared.isFishing())
            {
                StatManager.shared.updateValue("releasepotion_effect", fReleasePotionAdv_.ToString("##0.###"), true);
            }
        }
    }

    public bool isStrPostionEffectOn()
    {
        // Effects count as on only above their neutral value: above 1 for strength and quest,
        // above 0 for release.
        return fStrPotionAdv_.fViewValue > 1f;
    }

    public bool isQuestPostionEffectOn()
    {
        return fQuestPotionAdv_.fViewValue > 1f;
    }

    public bool isReleasePostionEffectOn()
    {
        return fReleasePotionAdv_.fViewValue > 0f;
    }

    public bool isKeepnetFull()
    {
        // Full when no free slot is left, or fewer than none if the count exceeds capacity.
        return getFishBagEmptySpace() <= 0;
    }

    /// <summary>
    /// ePT areas never need hooks. Elsewhere a cast needs at least the area's hook cost.
    /// </summary>
    private bool needHP()
    {
        if (AreaManager.pCurrArea_.iKind_ == AreaKind.ePT)
            return false;

        return iHP_.iRealValue < AreaManager.pCurrArea_.iHPCost_.iRealValue;
    }

    public bool canRepair()
    {
        foreach (Item pItem in pInventory_[ContentTypeDepth2.eGear].pItemList_)
        {
            if (pItem.fDurability_ != pItem.data.fDurability_)
                return true;
        }

        foreach (Item pItem in pInventory_[ContentTypeDepth2.eWear].pItemList_)
        {
            if (pItem.fDurability_ != pItem.data.fDurability_)
                return true;
        }

        return false;
    }

    public bool needToRepairGears()
    {
        // True if any equipped gear piece needs repair, as judged by Item.NeedToRepair.
        return (Item.NeedToRepair(pRod_) || Item.NeedToRepair(pReel_) || Item.NeedToRepair(pLine_));
    }

    public bool needToRepairWears()
    {
        return (Item.NeedToRepair(pTop_) || Item.NeedToRepair(pBottom_) || Item.NeedToRepair(pHat_)
            || Item.NeedToRepair(pGlove_) || Item.NeedToRepair(pShoe_));
    }

    public bool shouldRepairGears()
    {
        return (Item.ShouldRepair(pRod_) || Item.ShouldRepair(pReel_) || Item.ShouldRepair(pLine_));
    }

    public bool shouldRepairWears()
    {
        return (Item.ShouldRepair(pTop_) || Item.ShouldRepair(pBottom_) || Item.ShouldRepair(pHat_)
            || Item.ShouldRepair(pGlove_) || Item.ShouldRepair(pShoe_));
    }

    /// <summary>
    /// All three of rod, reel and line must be equipped.
    /// </summary>
    public bool isGearsEquipped()
    {
        return !(Ex.IsContentNull(pRod_) || Ex.IsContentNull(pReel_)
                    || Ex.IsContentNull(pLine_));
    }

    public bool isBaitEquipped()
    {
        // An equipped bait with a count of 0 counts as no bait.
        return !Ex.IsContentNull(pBait_) && pBait_.iCount_.iViewValue > 0;
    }

    public bool isRightBait()
    {
        return isBaitEquipped() && AreaManager.pCurrArea_.isRightBait(pBait_.data.sName_);
    }

    /// <summary>
    /// Checks cast conditions in a fixed order: gear, hooks, gear repair, bait, right bait, keep
    /// net, wear repair, tip popup. The first failure opens its popup and returns false. Hook and
    /// bait checks are skipped for a retry.
    /// </summary>
    public bool canCast()
    {
        if (!isGearsEquipped())
        {
            WarningPopupScene.iState_ = WarningState.eNeedToEquipGears;
            SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
            return false;
        }
        // NOT PT AND RETRY
        if (Ex.IsContentNull(pRetryFish_) && needHP())
        {
            WarningPopupScene.iState_ = WarningState.eNotEnoughHP;
            SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
            return false;
        }
        if (shouldRepairGears())
        {
            WarningPopupScene.iState_ = WarningState.eShouldRepairGears;
            SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
            return false;
        }
        // NOT RETRY
        if (Ex.IsContentNull(pRetryFish_) && !isBaitEquipped())
        {
            // If CurrBait still holds a bait, the warning offers to buy that bait again; otherwise
            // it is the plain no-bait warning.
            if (!Ex.IsContentNull(CurrBait.shared.pBait_))
            {
                WarningPopupScene.iState_ = WarningState.eNoBaitBuyLast;
                SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
            }
            else
            {
                WarningPopupScene.iState_ = WarningState.eNoBait;
                SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
            }

            return false;
        }
        // NOT RETRY
        if (Ex.IsContentNull(pRetryFish_) && !isRightBait())
        {
            WarningPopupScene.iState_ = WarningState.eNotRightBait;
            SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
            return false;
        }
        if (isKeepnetFull())
        {
            InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eFish;
            SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
            InventoryExpandPopupScene.shared.setInvenFullWarning();
            return false;
        }
        if (shouldRepairWears())
        {
            WarningPopupScene.iState_ = WarningState.eShouldRepairWears;
            SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
            return false;
        }
        // Outside the tutorial, the tip configuration popup can take the place of one cast
        // attempt.
        if (!shared.isTreasureTutorial() && ConfigManager.shared.willShowTipConfigPopup())
        {
            TipConfigPopupScene.bShowDesc2_ = true;
            SceneManager.shared.addPopup(SceneID.eTipConfigPopup, true);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Releases and reloads the inventory image of each equipped gear and wear piece.
    /// </summary>
    public void updateItemInvenImages()
    {
        if (!Ex.IsContentNull(pRod_))
        {
            pRod_.data.releaseInvenImg();
            pRod_.data.loadInvenImg();
        }
        if (!Ex.IsContentNull(pReel_))
        {
            pReel_.data.releaseInvenImg();
            pReel_.data.loadInvenImg();
        }
        if (!Ex.IsContentNull(pLine_))
        {
            pLine_.data.releaseInvenImg();
            pLine_.data.loadInvenImg();
        }
        if (!Ex.IsContentNull(pTop_))
        {
            pTop_.data.releaseInvenImg();
            pTop_.data.loadInvenImg();
        }
        if (!Ex.IsContentNull(pBottom_))
        {
            pBottom_.data.releaseInvenImg();
            pBottom_.data.loadInvenImg();
        }
        if (!Ex.IsContentNull(pHat_))
        {
            pHat_.data.releaseInvenImg();
            pHat_.data.loadInvenImg();
        }
        if (!Ex.IsContentNull(pShoe_))
        {
            pShoe_.data.releaseInvenImg();
            pShoe_.data.loadInvenImg();
        }
        if (!Ex.IsContentNull(pGlove_))
        {
            pGlove_.data.releaseInvenImg();
            pGlove_.data.loadInvenImg();
        }
    }

    #region Equip
    /// <summary>
    /// Equip pattern shared by the setters below: release the old item's image, store the new item,
    /// mirror it on the character model, load its image, refresh set flags and record the unique
    /// id. With bNeedUpdate true it also recomputes stats, saves and reports the equip.
    /// </summary>
    public void setRod(Rod pRod, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pRod_))
        {
            pRod_.data.releaseInvenImg();
        }

        pRod_ = pRod;

        if (!Ex.IsContentNull(pRod_))
        {
            if(CharacterManager.shared != null)
                CharacterManager.shared.setRod(pRod_.data, false);

            pRod_.data.loadInvenImg();
            // pRodData_ keeps the last equipped rod's data; unequipping does not clear it.
            pRodData_ = pRod_.data;
        }
        else
        {
            if( CharacterManager.shared != null)
                CharacterManager.shared.setRod(null, false);
        }

        // Passing the new item, or null when unequipping, lets checkSetItem decide which
        // complete-set flags to refresh.
        checkSetItem(pRod_);
        sEquipRod_ = Ex.IsContentNull(pRod_) ? string.Empty : pRod_.sUniqueID_;

        // Load and initialize paths pass false so that equipping many pieces does not recompute
        // and save after each one.
        if (bNeedUpdate)
        {
            calcStat();
            saveEquip();

            if (!Ex.IsContentNull(pRod_))
                StatManager.shared.sendStatInfo("itemequip_" + pRod.data.sName_);
        }
    }

    public void setReel(Reel pReel, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pReel_))
        {
            pReel_.data.releaseInvenImg();
        }

        pReel_ = pReel;

        if (!Ex.IsContentNull(pReel_))
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setReel(pReel_.data, false);

            pReel_.data.loadInvenImg();
        }
        else
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setReel(null, false);
        }

        checkSetItem(pReel_);        
        sEquipReel_ = Ex.IsContentNull(pReel_) ? string.Empty : pReel_.sUniqueID_;

        if (bNeedUpdate)
        {
            calcStat();
            saveEquip();

            if (!Ex.IsContentNull(pReel_))
                StatManager.shared.sendStatInfo("itemequip_" + pReel.data.sName_);
        }
    }

    public void setLine(Line pLine, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pLine_))
        {
            pLine_.data.releaseInvenImg();
        }

        pLine_ = pLine;

        if (!Ex.IsContentNull(pLine_))
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setLine(pLine_.data, false);

            // A new line makes FishingManager reset its timing.
            if(FishingManager.shared != null)
                FishingManager.shared.initTime();

            pLine_.data.loadInvenImg();
        }
        else
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setLine(null, false);
        }

        checkSetItem(pLine_);
        sEquipLine_ = Ex.IsContentNull(pLine_) ? string.Empty : pLine_.sUniqueID_;

        if (bNeedUpdate)
        {
            calcStat();
            saveEquip();

            if (!Ex.IsContentNull(pLine_))
                StatManager.shared.sendStatInfo("itemequip_" + pLine.data.sName_);
        }
    }

    /// <summary>
    /// Bait follows the same pattern without set checks. CurrBait.shared receives the same
    /// reference, null included.
    /// </summary>
    public void setBait(Bait pBait, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pBait_))
        {
            pBait_.data.releaseInvenImg();
        }

        pBait_ = pBait;

        if (!Ex.IsContentNull(pBait_))
        {
            if(CurrBait.shared != null)
                CurrBait.shared.pBait_ = pBait_;

            pBait_.data.loadInvenImg();
        }
        else
        {
            if (CurrBait.shared != null)
                CurrBait.shared.pBait_ = pBait_;
        }

        sEquipBait_ = Ex.IsContentNull(pBait_) ? string.Empty : pBait_.sUniqueID_;

        if (bNeedUpdate)
        {
            calcStat();
            saveEquip();

            if (!Ex.IsContentNull(pBait_))
                StatManager.shared.sendStatInfo("itemequip_" + pBait.data.sName_);
        }
    }

    /// <summary>
    /// Clears the equipped bait, sets CurrBait's bait count to 0, empties the saved bait id, and
    /// saves both equipment and the bait bag.
    /// </summary>
    public void setEquippedBaitRunOut()
    {
        if (!Ex.IsContentNull(pBait_))
        {
            pBait_.data.releaseInvenImg();
        }

        pBait_ = null;

        if (CurrBait.shared != null && !Ex.IsContentNull(CurrBait.shared.pBait_))
        {
            CurrBait.shared.pBait_.iCount_.setValue(0);
        }

        sEquipBait_ = string.Empty;
        saveEquip();
        shared.saveInventory(ContentTypeDepth2.eBait);
    }

    /// <summary>
    /// Equips the first bait in the bag with this name, which may be a different stack from the one
    /// the caller had.
    /// </summary>
    public void setBaitByName(string sName, bool bNeedUpdate = true)
    {
        foreach (Bait pBait in pInventory_[ContentTypeDepth2.eBait].pItemList_)
        {
            if (pBait.data.sName_ == sName)
            {
                setBait(pBait, bNeedUpdate);
                break;
            }
        }
    }

    /// <summary>
    /// Index of the equipped bait in the bait bag, or -1 when no bait or no data. IndexOf also
    /// gives -1 if it is no longer in the bag.
    /// </summary>
    public int getCurrBaitID()
    {
        if (pBait_ == null || pBait_.data == null)
            return -1;

        return pInventory_[ContentTypeDepth2.eBait].pItemList_.IndexOf(pBait_);
    }

    public void setTop(Top pTop, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pTop_))
        {
            pTop_.data.releaseInvenImg();
        }

        pTop_ = pTop;

        if (!Ex.IsContentNull(pTop_))
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setTop(pTop_.data, false);

            pTop_.data.loadInvenImg();
        }
        else
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setTop(null, false);
        }

        checkSetItem(pTop_);

        sEquipTop_ = Ex.IsContentNull(pTop_) ? string.Empty : pTop_.sUniqueID_;

        if (bNeedUpdate)
        {
            calcStat();
            saveEquip();

            if (!Ex.IsContentNull(pTop_))
                StatManager.shared.sendStatInfo("itemequip_" + pTop.data.sName_);
        }
    }

    public void setBottom(Bottom pBottom, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pBottom_))
        {
            pBottom_.data.releaseInvenImg();
        }

        pBottom_ = pBottom;

        if (!Ex.IsContentNull(pBottom_))
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setBottom(pBottom_.data, false);

            pBottom_.data.loadInvenImg();
        }
        else
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setBottom(null, false);
        }

        checkSetItem(pBottom_);

        sEquipBottom_ = Ex.IsContentNull(pBottom_) ? string.Empty : pBottom_.sUniqueID_;

        if (bNeedUpdate)
        {
            calcStat();
            saveEquip();

            if (!Ex.IsContentNull(pBottom_))
                StatManager.shared.sendStatInfo("itemequip_" + pBottom.data.sName_);
        }
    }

    public void setHat(Hat pHat, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pHat_))
        {
            pHat_.data.releaseInvenImg();
        }

        pHat_ = pHat;

        if (!Ex.IsContentNull(pHat_))
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setHat(pHat_.data, false);

            pHat_.data.loadInvenImg();
        }
        else
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setHat(null, false);
        }

        checkSetItem(pHat_);

        sEquipHat_ = Ex.IsContentNull(pHat_) ? string.Empty : pHat_.sUniqueID_;

        if (bNeedUpdate)
        {
            calcStat();
            saveEquip();

            if (!Ex.IsContentNull(pHat_))
                StatManager.shared.sendStatInfo("itemequip_" + pHat.data.sName_);
        }
    }

    public void setGlove(Glove pGlove, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pGlove_))
        {
            pGlove_.data.releaseInvenImg();
        }

        pGlove_ = pGlove;

        if (!Ex.IsContentNull(pGlove_))
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setGlove(pGlove_.data, false);

            pGlove_.data.loadInvenImg();
        }
        else
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setGlove(null, false);
        }

        checkSetItem(pGlove_);

        sEquipGlove_ = Ex.IsContentNull(pGlove_) ? string.Empty : pGlove_.sUniqueID_;

        if (bNeedUpdate)
        {
            calcStat();
            saveEquip();

            if (!Ex.IsContentNull(pGlove_))
                StatManager.shared.sendStatInfo("itemequip_" + pGlove.data.sName_);
        }
    }

    public void setShoe(Shoe pShoe, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pShoe_))
        {
            pShoe_.data.releaseInvenImg();
        }

        pShoe_ = pShoe;

        if (!Ex.IsContentNull(pShoe_))
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setShoe(pShoe_.data, false);

            pShoe_.data.loadInvenImg();
        }
        else
        {
            if (CharacterManager.shared != null)
                CharacterManager.shared.setShoe(null, false);
        }

        checkSetItem(pShoe_);

        sEquipShoe_ = Ex.IsContentNull(pShoe_) ? string.Empty : pShoe_.sUniqueID_;

        if (bNeedUpdate)
        {
            calcStat();
            saveEquip();

            if (!Ex.IsContentNull(pShoe_))
                StatManager.shared.sendStatInfo("itemequip_" + pShoe.data.sName_);
        }
    }

    // Potion
    public void checkPotions()
    {
        // Potion slots default to the data of potion_01 to potion_04 for display. Saved ids are
        // matched against the eEtc bag, then any still-empty slot is filled from the bag.
        pLastStunPotion_ = DataManager.shared.pPotionDatas_["potion_01"];
        pLastStunPotion_.loadInvenImg();
        pLastTimePotion_ = DataManager.shared.pPotionDatas_["potion_02"];
        pLastTimePotion_.loadInvenImg();
        pLastStrPotion_ = DataManager.shared.pPotionDatas_["potion_03"];
        pLastStrPotion_.loadInvenImg();
        pLast4thPotion_ = DataManager.shared.pPotionDatas_["potion_04"];
        pLast4thPotion_.loadInvenImg();

        // Separate ifs, not else-ifs, so one item may fill every slot whose saved id it matches.
        foreach (Item pItem in pInventory_[ContentTypeDepth2.eEtc].pItemList_)
        {
            if (pItem.sUniqueID_ == sEquipStunPotion_)
                setStunPotion((Potion)pItem, false);
            if (pItem.sUniqueID_ == sEquipTimePotion_)
                setTimePotion((Potion)pItem, false);
            if (pItem.sUniqueID_ == sEquipStrPotion_)
                setStrPotion((Potion)pItem, false);
            if (pItem.sUniqueID_ == sEquip4thPotion_)
                set4thPotion((Potion)pItem, false);
        }

        foreach (Item pItem in pInventory_[ContentTypeDepth2.eEtc].pItemList_)
        {
            if (pItem.data.iType3_ == ContentTypeDepth3.ePotion)
            {
                autoEquipPotion((Potion)pItem);
            }
        }

        // Restores saved potion effects, clamped to at least neutral. Text that does not parse
        // gives the neutral value, so "0.8" becomes 1 and "abc" becomes 1.
        string sValue = StatManager.shared.getStringValue("strpotion_effect");
        float fStrEffect = 1f;

        if (float.TryParse(sValue, out fStrEffect))
        {
            if (fStrEffect < 1f)
            {
                fStrEffect = 1f;
            }
        }
        else
        {
            fStrEffect = 1f;
        }

        fStrPotionAdv_.setValue(fStrEffect);

        sValue = StatManager.shared.getStringValue("questpotion_effect");
        float fQuestEffect = 1f;

        if (float.TryParse(sValue, out fQuestEffect))
        {
            if (fQuestEffect < 1f)
            {
                fQuestEffect = 1f;
            }
        }
        else
        {
            fQuestEffect = 1f;
        }

        fQuestPotionAdv_.setValue(fQuestEffect);

        sValue = StatManager.shared.getStringValue("releasepotion_effect");
        float fReleaseEffect = 0f;

        if (float.TryParse(sValue, out fReleaseEffect))
        {
            if (fReleaseEffect < 0f)
            {
                fReleaseEffect = 0f;
            }
        }
        else
        {
            fReleaseEffect = 0f;
        }

        fReleasePotionAdv_.setValue(fReleaseEffect);
    }

    /// <summary>
    /// Quest and release potions share the fourth slot. Any other type is ignored.
    /// </summary>
    public void setPotion(Potion pPotion, PotionType iType, bool bNeedUpdate = true)
    {
        if (iType == PotionType.eStun)
            setStunPotion(pPotion, bNeedUpdate);
        else if (iType == PotionType.eTime)
            setTimePotion(pPotion, bNeedUpdate);
        else if (iType == PotionType.eStr)
            setStrPotion(pPotion, bNeedUpdate);
        else if (iType == PotionType.eQuest || iType == PotionType.eRelease)
            set4thPotion(pPotion, bNeedUpdate);
    }

    /// <summary>
    /// Potion equip pattern: swap the image, remember the new data in pLast*Potion_ (which keeps it
    /// after unequip for display), record the id and save if asked. pLast*Potion_ must be non-null,
    /// which checkPotions ensures.
    /// </summary>
    public void setStunPotion(Potion pPotion, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pStunPotion_))
        {
            pStunPotion_.data.releaseInvenImg();
        }

        pStunPotion_ = pPotion;

        if (!Ex.IsContentNull(pStunPotion_))
        {
            pStunPotion_.data.loadInvenImg();

            pLastStunPotion_.releaseInvenImg();
            pLastStunPotion_ = pStunPotion_.data;
            pLastStunPotion_.loadInvenImg();
        }

        sEquipStunPotion_ = Ex.IsContentNull(pStunPotion_) ? string.Empty : pStunPotion_.sUniqueID_;

        if (bNeedUpdate)
        {
            saveEquip();
        }
    }

    public void setTimePotion(Potion pPotion, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pTimePotion_))
        {
            pTimePotion_.data.releaseInvenImg();
        }

        pTimePotion_ = pPotion;

        if (!Ex.IsContentNull(pTimePotion_))
        {
            pTimePotion_.data.loadInvenImg();

            pLastTimePotion_.releaseInvenImg();
            pLastTimePotion_ = pTimePotion_.data;
            pLastTimePotion_.loadInvenImg();
        }

        sEquipTimePotion_ = Ex.IsContentNull(pTimePotion_) ? string.Empty : pTimePotion_.sUniqueID_;

        if (bNeedUpdate)
        {
            saveEquip();
        }
    }

    public void setStrPotion(Potion pPotion, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(pStrPotion_))
        {
            pStrPotion_.data.releaseInvenImg();
        }

        pStrPotion_ = pPotion;

        if (!Ex.IsContentNull(pStrPotion_))
        {
            pStrPotion_.data.loadInvenImg();

            pLastStrPotion_.releaseInvenImg();
            pLastStrPotion_ = pStrPotion_.data;
            pLastStrPotion_.loadInvenImg();
        }

        sEquipStrPotion_ = Ex.IsContentNull(pStrPotion_) ? string.Empty : pStrPotion_.sUniqueID_;

        if (bNeedUpdate)
        {
            saveEquip();
        }
    }

    public void set4thPotion(Potion pPotion, bool bNeedUpdate = true)
    {
        if (!Ex.IsContentNull(p4thPotion_))
        {
            p4thPotion_.data.releaseInvenImg();
        }

        p4thPotion_ = pPotion;

        if (!Ex.IsContentNull(p4thPotion_))
        {
            p4thPotion_.data.loadInvenImg();

            pLast4thPotion_.releaseInvenImg();
            pLast4thPotion_ = p4thPotion_.data;
            pLast4thPotion_.loadInvenImg();
        }

        sEquip4thPotion_ = Ex.IsContentNull(p4thPotion_) ? string.Empty : p4thPotion_.sUniqueID_;

        if (bNeedUpdate)
        {
            saveEquip();
        }
    }

    public void setEquippedPotionRunOut(PotionType iType)
    {
        // Empties the slot for that type and saves equipment.
        setPotion(null, iType, true);
    }

    /// <summary>
    /// Equipped means the same object is in the matching slot, compared by reference. Potions match
    /// any of the four potion slots.
    /// </summary>
    public bool isEquippedItem(Item pItem)
    {
        if (Ex.IsContentNull(pItem))
        {
            return false;
        }

        switch (pItem.data.iType3_)
        {
            case ContentTypeDepth3.eRod:
                return pRod_ == (Rod)pItem;
            case ContentTypeDepth3.eReel:
                return pReel_ == (Reel)pItem;
            case ContentTypeDepth3.eLine:
                return pLine_ == (Line)pItem;
            case ContentTypeDepth3.eBait:
                return pBait_ == (Bait)pItem;
            case ContentTypeDepth3.eTop:
                return pTop_ == (Top)pItem;
            case ContentTypeDepth3.eBottom:
                return pBottom_ == (Bottom)pItem;
            case ContentTypeDepth3.eHat:
                return pHat_ == (Hat)pItem;
            case ContentTypeDepth3.eGlove:
                return pGlove_ == (Glove)pItem;
            case ContentTypeDepth3.eShoe:
                return pShoe_ == (Shoe)pItem;
            case ContentTypeDepth3.ePotion:
                return (pStunPotion_ == pItem || pTimePotion_ == pItem || pStrPotion_ == pItem || p4thPotion_ == pItem);
            default:
                return false;
        }
    }

    /// <summary>
    /// Name comparison within one slot type. Null and empty slots never match.
    /// </summary>
    public bool isEquippedItemWithName(string sItem, ContentTypeDepth3 iType)
    {
        switch (iType)
        {
            case ContentTypeDepth3.eRod:
                return (!Ex.IsContentNull(pRod_) && pRod_.data.sName_ == sItem);
            case ContentTypeDepth3.eReel:
                return (!Ex.IsContentNull(pReel_) && pReel_.data.sName_ == sItem);
            case ContentTypeDepth3.eLine:
                return (!Ex.IsContentNull(pLine_) && pLine_.data.sName_ == sItem);
            case ContentTypeDepth3.eBait:
                return (!Ex.IsContentNull(pBait_) && pBait_.data.sName_ == sItem);
            case ContentTypeDepth3.eTop:
                return (!Ex.IsContentNull(pTop_) && pTop_.data.sName_ == sItem);
            case ContentTypeDepth3.eBottom:
                return (!Ex.IsContentNull(pBottom_) && pBottom_.data.sName_ == sItem);
            case ContentTypeDepth3.eHat:
                return (!Ex.IsContentNull(pHat_) && pHat_.data.sName_ == sItem);
            case ContentTypeDepth3.eGlove:
                return (!Ex.IsContentNull(pGlove_) && pGlove_.data.sName_ == sItem);
            case ContentTypeDepth3.eShoe:
                return (!Ex.IsContentNull(pShoe_) && pShoe_.data.sName_ == sItem);
            case ContentTypeDepth3.ePotion:
                return (!Ex.IsContentNull(pStunPotion_) && pStunPotion_.data.sName_ == sItem)
                    || (!Ex.IsContentNull(pTimePotion_) && pTimePotion_.data.sName_ == sItem)
                    || (!Ex.IsContentNull(pStrPotion_) && pStrPotion_.data.sName_ == sItem)
                    || (!Ex.IsContentNull(p4thPotion_) && p4thPotion_.data.sName_ == sItem);

            default:
                return false;
        }
    }

    /// <summary>
    /// Name comparison across every slot, stopping at the first match.
    /// </summary>
    public bool isEquippedItemWithName(string sItem)
    {
        if (!Ex.IsContentNull(pRod_) && pRod_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(pReel_) && pReel_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(pLine_) && pLine_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(pBait_) && pBait_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(pTop_) && pTop_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(pBottom_) && pBottom_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(pHat_) && pHat_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(pGlove_) && pGlove_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(pShoe_) && pShoe_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(pStunPotion_) && pStunPotion_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(pTimePotion_) && pTimePotion_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(pStrPotion_) && pStrPotion_.data.sName_ == sItem)
            return true;
        else if (!Ex.IsContentNull(p4thPotion_) && p4thPotion_.data.sName_ == sItem)
            return true;
        else
            return false;
    }
    #endregion

    public bool haveItemWithName(string sItem)
    {
        // True if any bag holds an item of this name.
        foreach (Inventory pInvn in pInventory_.Values)
        {
            if (pInvn.haveItemWithName(sItem))
                return true;
        }

        return false;
    }

    public bool haveItemWithNameType(string sItem, ContentTypeDepth2 iType2)
    {
        return pInventory_[iType2].haveItemWithName(sItem);
    }

    public Item getItemWithName(string sItem)
    {
        foreach (Inventory pInven in pInventory_.Values)
        {
            Item pItem = pInven.getItemByName(sItem);

            if (pItem != null)
                return pItem;
        }

        return null;
    }

    /// <summary>
    /// Collects at most one item per bag, since getItemByName returns one match.
    /// </summary>
    public List<Item> getAllItemWithName(string sItem)
    {
        List<Item> pList = new List<Item>();

        foreach (Inventory pInven in pInventory_.Values)
        {
            Item pItem = pInven.getItemByName(sItem);

            if (pItem != null)
                pList.Add(pItem);
        }

        return pList;
    }

    /// <summary>
    /// A set counts as equipped when each slot with a non-empty list has at least one of its listed
    /// items equipped. Slots with empty lists are ignored, so a set with only empty slots counts as
    /// complete.
    /// </summary>
    public bool equipCompleteSet(Dictionary<ContentTypeDepth3, List<ItemData>> pItems)
    {
        bool bEquip = false;

        foreach (KeyValuePair<ContentTypeDepth3, List<ItemData>> pItem in pItems)
        {
            if (pItem.Value.Count <= 0)
                continue;

            bEquip = false;

            foreach (ItemData pIData in pItem.Value)
            {
                bEquip = isEquippedItemWithName(pIData.sName_, pItem.Key);

                // equip item completely
                if (bEquip)
                    break;
            }

            if (!bEquip)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Finds sets whose every non-empty slot has at least one listed item in the wear bag, owned
    /// rather than equipped. Each is marked with its "complete_wearset_" stat, "wearset_count" is
    /// moved to the new total, and quests are checked.
    /// </summary>
    public void checkCompleteWearSet()
    {
        bool bSet = false;
        bool bItem = false;

        List<string> pSetToReset = new List<string>();
        
        foreach(KeyValuePair<string, SetData> pS in DataManager.shared.pSetDatas_)
        {
            bSet = pS.Value.pItems_.Count > 0;

            foreach(KeyValuePair<ContentTypeDepth3, List<ItemData>> pI in pS.Value.pItems_)
            {
                if (pI.Value.Count <= 0)
                    continue;

                bItem = false;

                foreach(ItemData pID in pI.Value)
                {
                    bItem = haveItemWithNameType(pID.sName_, ContentTypeDepth2.eWear);

                    if (bItem)
                        break;
                }

                if (!bItem)
                {
                    bSet = false;
                    break;
                }
            }

            if(bSet)
            {
                pSetToReset.Add(pS.Key);
            }
        }

        if(pSetToReset.Count > 0)
        {
            foreach(string sSet in pSetToReset)
            {
                StatManager.shared.addStatBundle("complete_wearset_" + sSet, 1);
            }

            StatManager.shared.updateStatBundle(true);

            int iWearSetCount = getCompleteWearSetCount();
            int iStatWearSetCount = StatManager.shared.getStatValue("wearset_count");

            // Sends the difference to reach the summed total: a stored 2 with a total of 3 sends
            // +1.
            StatManager.shared.updateValue("wearset_count", iWearSetCount - iStatWearSetCount, true);

            QuestManager.shared.checkClearedQuest();

        }
    }

    /// <summary>
    /// Sums every set's "complete_wearset_" stat.
    /// </summary>
    private int getCompleteWearSetCount()
    {
        int iReturnValue = 0;

        foreach(string sItemName in DataManager.shared.pSetDatas_.Keys)
        {
            iReturnValue += StatManager.shared.getStatValue("complete_wearset_" + sItemName);
        }

        return iReturnValue;
    }

    /// <summary>
    /// Gear and wear always prompt. Bait prompts unless the same bait name is already equipped. A
    /// quest or release potion prompts only when a different fourth potion is equipped.
    /// </summary>
    public bool willShowEquipPopup(Item pItem)
    {
        if (pItem.data.iType2_ == ContentTypeDepth2.eGear
            || pItem.data.iType2_ == ContentTypeDepth2.eWear)
            return true;

        if (pItem.data.iType2_ == ContentTypeDepth2.eBait)
        {
            if (Ex.IsContentNull(pBait_) || pBait_.data.sName_ != pItem.data.sName_)
                return true;
        }
        else if(pItem.data.iType3_ == ContentTypeDepth3.ePotion )
        {
            Potion pPotion = (Potion)pItem;

            if(pPotion.data.iPotionType_ == PotionType.eQuest
                || pPotion.data.iPotionType_ == PotionType.eRelease)
            {
                if (!Ex.IsContentNull(p4thPotion_) && p4thPotion_.data.sName_ != pItem.data.sName_)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Equips the potion only into an empty slot of its type, saving the change. An occupied slot
    /// is left as it is.
    /// </summary>
    public void autoEquipPotion(Potion pPotion)
    {
        if (pPotion.data.iPotionType_ == PotionType.eStr
            && Ex.IsContentNull(pStrPotion_))
        {
            setPotion(pPotion, pPotion.data.iPotionType_, true);
        }
        else if (pPotion.data.iPotionType_ == PotionType.eStun
            && Ex.IsContentNull(pStunPotion_))
        {
            setPotion(pPotion, pPotion.data.iPotionType_, true);
        }
        else if (pPotion.data.iPotionType_ == PotionType.eTime
            && Ex.IsContentNull(pTimePotion_))
        {
            setPotion(pPotion, pPotion.data.iPotionType_, true);
        }
        else if (pPotion.data.iPotionType_ == PotionType.eQuest || pPotion.data.iPotionType_ == PotionType.eRelease)
        {
            if (Ex.IsContentNull(p4thPotion_))
            {
                setPotion(pPotion, pPotion.data.iPotionType_, true);
            }
        }
    }

    /// <summary>
    /// Auto-equips the first potion in the eEtc bag with this name and type.
    /// </summary>
    public void autoEquipPotionByName(string sName, PotionType iType)
    {
        foreach (Item pItem in pInventory_[ContentTypeDepth2.eEtc].pItemList_)
        {
            if (pItem.data.iType3_ == ContentTypeDepth3.ePotion)
            {
                Potion pPotion = (Potion)pItem;

                if (pPotion.data.iPotionType_ == iType && pPotion.data.sName_ == sName)
                {
                    autoEquipPotion(pPotion);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Equips through the full setter so stats are recomputed and saved. Bait is equipped by name,
    /// so the first stack of that name is used.
    /// </summary>
    public void equipItem(Item pItem)
    {
        if (Ex.IsContentNull(pItem))
        {
            return;
        }

        switch (pItem.data.iType3_)
        {
            case ContentTypeDepth3.eRod:
                setRod((Rod)pItem);
                break;
            case ContentTypeDepth3.eReel:
                setReel((Reel)pItem);
                break;
            case ContentTypeDepth3.eLine:
                setLine((Line)pItem);
                break;
            case ContentTypeDepth3.eBait:
                setBaitByName(pItem.data.sName_);
                break;
            case ContentTypeDepth3.eTop:
                setTop((Top)pItem);
                break;
            case ContentTypeDepth3.eBottom:
                setBottom((Bottom)pItem);
                break;
            case ContentTypeDepth3.eHat:
                setHat((Hat)pItem);
                break;
            case ContentTypeDepth3.eGlove:
                setGlove((Glove)pItem);
                break;
            case ContentTypeDepth3.eShoe:
                setShoe((Shoe)pItem);
                break;
            case ContentTypeDepth3.ePotion:
                setPotion((Potion)pItem, ((Potion)pItem).data.iPotionType_);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Items not currently equipped are ignored. Otherwise the matching slot is emptied through its
    /// setter, which recomputes and saves.
    /// </summary>
    public void unequipItem(Item pItem)
    {
        if (!isEquippedItem(pItem))
            return;

        switch (pItem.data.iType3_)
        {
            case ContentTypeDepth3.eRod:
                setRod(null);
                break;
            case ContentTypeDepth3.eReel:
                setReel(null);
                break;
            case ContentTypeDepth3.eLine:
                setLine(null);
                break;
            case ContentTypeDepth3.eBait:
                setBait(null);
                break;
            case ContentTypeDepth3.eTop:
                setTop(null);
                break;
            case ContentTypeDepth3.eBottom:
                setBottom(null);
                break;
            case ContentTypeDepth3.eHat:
                setHat(null);
                break;
            case ContentTypeDepth3.eGlove:
                setGlove(null);
                break;
            case ContentTypeDepth3.eShoe:
                setShoe(null);
                break;
            case ContentTypeDepth3.ePotion:
                setPotion(null, ((Potion)pItem).data.iPotionType_);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A null item rechecks both gear and wear sets. A set item rechecks its own category. A
    /// non-set item clears the complete-set flag on every equipped piece of its category.
    /// </summary>
    public void checkSetItem(Item pItem)
    {
        if (pItem == null)
        {
            checkSetGear();
            checkSetWear();
        }
        else if (pItem.data.isSet())
        {
            if (pItem.data.iType2_ == ContentTypeDepth2.eGear)
            {
                checkSetGear();
            }
            else if (pItem.data.iType2_ == ContentTypeDepth2.eWear)
            {
                checkSetWear();
            }
        }
        else
        {
            if (pItem.data.iType2_ == ContentTypeDepth2.eGear)
            {
                if (!Ex.IsContentNull(pRod_))
                {
                    pRod_.data.bEquipCompleteSet_ = false;
                }
                if (!Ex.IsContentNull(pReel_))
                {
                    pReel_.data.bEquipCompleteSet_ = false;
                }
                if (!Ex.IsContentNull(pLine_))
                {
                    pLine_.data.bEquipCompleteSet_ = false;
                }
            }
            else if (pItem.data.iType2_ == ContentTypeDepth2.eWear)
            {
                if (!Ex.IsContentNull(pTop_))
                {
                    pTop_.data.bEquipCompleteSet_ = false;
                }
                if (!Ex.IsContentNull(pBottom_))
                {
                    pBottom_.data.bEquipCompleteSet_ = false;
                }
                if (!Ex.IsContentNull(pHat_))
                {
                    pHat_.data.bEquipCompleteSet_ = false;
                }
                if (!Ex.IsContentNull(pShoe_))
                {
                    pShoe_.data.bEquipCompleteSet_ = false;
                }
                if (!Ex.IsContentNull(pGlove_))
                {
                    pGlove_.data.bEquipCompleteSet_ = false;
                }
            }
        }
    }

    /// <summary>
    /// Asks each equipped gear's data to work out whether its set is complete.
    /// </summary>
    private void checkSetGear()
    {
        if (!Ex.IsContentNull(pRod_))
        {
            pRod_.data.equipCompleteSet();
        }
        if (!Ex.IsContentNull(pReel_))
        {
            pReel_.data.equipCompleteSet();
        }
        if (!Ex.IsContentNull(pLine_))
        {
            pLine_.data.equipCompleteSet();
        }
    }

    private void checkSetWear()
    {
        if (!Ex.IsContentNull(pTop_))
        {
            pTop_.data.equipCompleteSet();
        }
        if (!Ex.IsContentNull(pBottom_))
        {
            pBottom_.data.equipCompleteSet();
        }
        if (!Ex.IsContentNull(pHat_))
        {
            pHat_.data.equipCompleteSet();
        }
        if (!Ex.IsContentNull(pShoe_))
        {
            pShoe_.data.equipCompleteSet();
        }
        if (!Ex.IsContentNull(pGlove_))
        {
            pGlove_.data.equipCompleteSet();
        }
    }

    #region Aquire Fish
    /// <summary>
    /// Source of the next fish, in priority order: the scripted tutorial fish, then a pending retry
    /// (handed out once), then FishManager's normal pick.
    /// </summary>
    public Fish getFish()
    {
        if (isTreasureTutorial())
        {
            string sFish = pTutorialFishes_[iTreasureTutorialFishingCount_];
            string[] sInfo = sFish.Split(',');
            FishData pData = FishManager.GetFishData(sInfo[0]);
            Fish pFish = new Fish(pData);
            // Field 0 is the fish name and field 2 its size text.
            pFish.setSize(FishData.ParseFishSize(sInfo[2]));
            return pFish;
        }

        if (!Ex.IsContentNull(pRetryFish_))
        {
            Fish pFish = pRetryFish_;
            cancelRetryFish();

            return pFish;
        }

        // Without FishGroup, the bait counts as inside a group.
        bool bGroupFish = FishGroup.shared != null ? FishGroup.shared.isInFishGroup(CurrBait.shared.transform.position) : true;

        return FishManager.GetFish(AreaManager.pCurrArea_, CurrBait.shared.pBait_.data
            , sReleasedFish_, iReleaseBuff_.iRealValue, 
            fReleaseAdv_.fRealValue, luk * 0.01f
            , bGroupFish);
    }

    public void gotFish(Fish pFish)
    {
        pLastFish_ = pFish;
        // Bonus percents multiply one after the other: 100 EXP with a 20 bonus gives 120, and with
        // a further area bonus of 10 gives 132, rounded. The level-up popup is deferred.
        float fEXP = (pFish.iEXP_.iRealValue * (1 + fBonusExpAdv_.fRealValue * 0.01f));
        fEXP *= 1 + (AreaManager.pCurrArea_.getExpBonus()) * 0.01f;
        updateExp(Mathf.RoundToInt(fEXP), false);
    }

    public bool isNewFish(Fish pFish)
    {
        // A fish is new until its "fishget_<name>_0" stat is above 0.
        if (StatManager.shared.getStatValue("fishget_" + pFish.data.sName_ + "_" + 0) > 0)
        {
            return false;
        }

        return true;
    }

    public bool isNewRecord(Fish pFish)
    {
        // Lengths are compared in hundredths, floored: 0.456 becomes 45, beating a stored 44 but
        // not a stored 45.
        if (StatManager.shared.getStatValue("fishsize_" + pFish.data.sName_) < (int)Mathf.Floor(pFish.fLength_ * 100))
        {
            return true;
        }

        return false;
    }
    #endregion

    public void getBuff(string sFishName, int iCount = 1)
    {
        // A different fish name, or no buff yet, replaces the buff with the new count. The same
        // fish adds to it, capped at 5, so 4 + 3 gives 5.
        if (string.IsNullOrEmpty(sReleasedFish_) || sReleasedFish_ == "none" || sReleasedFish_ != sFishName)
        {
            sReleasedFish_ = sFishName;
            iReleaseBuff_.setValue(iCount);
        }
        else
        {
            iReleaseBuff_.setValue(Mathf.Min(iReleaseBuff_.iRealValue + iCount, 5));
        }

        SFXManager.shared.play(SFXKey.eReleaseBuff);
        savePlayerInfo();
    }

    public void useBuff(int iUsed)
    {
        // Stacks that fall below 1 clear the buffed fish name. The count is then kept at most 5
        // before saving.
        iReleaseBuff_.updateValue(-iUsed);

        if (iReleaseBuff_.iRealValue < 1)
        {
            sReleasedFish_ = "none";
            iReleaseBuff_.setValue(0);
        }

        iReleaseBuff_.setValue(Mathf.Min(iReleaseBuff_.iRealValue, 5));

        savePlayerInfo();
    }

    /// <summary>
    /// True only when a buff exists for a different fish.
    /// </summary>
    public bool isDiffWithReleasedFish(Fish pFish)
    {
        return !string.IsNullOrEmpty(sReleasedFish_)
                && sReleasedFish_ != "none" && pFish.data.sName_ != sReleasedFish_;
    }

    public void boastFish(Fish pFish)
    {
    }

    public void getStunGauge(float fGauge)
    {
        // The glove's stun bonus is a percent added only on gains; a zero or negative change gets
        // no bonus. A gain of 0.1 with bonus 5 adds 0.15.
        float fAdv = fStunAdv_.fRealValue;

        if (fGauge <= 0f)
        {
            fAdv = 0;
        }

        // During the first two tutorial catches, the gauge stops at 0.95 so stun cannot trigger
        // there.
        if (shared.isTreasureTutorialFishingCount(0) || shared.isTreasureTutorialFishingCount(1))
        {
            fStunGauge_.setValue(Mathf.Min(0.95f, fStunGauge_.fRealValue 
                + (fGauge
                + fAdv * 0.01f)));
        }
        else
        {
            fStunGauge_.setValue(Mathf.Min(1f, fStunGauge_.fRealValue
                + (fGauge
                + fAdv * 0.01f)));
        }

        // The stun tip appears once per run, the first time the gauge is full, when allowed by
        // config, outside tutorials and while no counter effect is showing.
        if (ConfigManager.shared.bShowStunTip_
            && !bShownStunTip_
            && fStunGauge_.fViewValue == 1
            && !FishingManager.shared.isTutorialNow()
            && !EffectManager.shared.isShowingEffect("counter")
            && !shared.isTreasureTutorial())
        {
            bShownStunTip_ = true;
            FishingManager.shared.setState(FishingState.eStunTutorial);
            SceneManager.shared.addPopupOnMainThread(SceneID.eTutorialStunPopup, false);
        }
    }

    public void updateStunGauge(float fGauge = -1)
    {
        // The default -1 only resends the current gauge. The stat stores the gauge as a truncated
        // percent, so 0.957 becomes 95.
        if (fGauge >= 0)
        {
            fStunGauge_.setValue(fGauge);
        }

        StatManager.shared.sendStatInfo("Stun_Gauge", (int)(fStunGauge_.fRealValue * 100));
    }

    public void didComplleteResetStat()
    {
        bDidCompleteResetStat_ = true;
        checkDidResetAll();
    }

    public void didCompleteResetPlayerInfo()
    {
        bDidCompleteResetPlayerInfo_ = true;
        checkDidResetAll();
    }

    /// <summary>
    /// When both reset steps have reported, the flags are cleared and Update performs the restart
    /// on its next frame.
    /// </summary>
    private void checkDidResetAll()
    {
        if(bDidCompleteResetStat_ && bDidCompleteResetPlayerInfo_)
        {
            bDidCompleteResetStat_ = false;
            bDidCompleteResetPlayerInfo_ = false;

            bWillRestart_ = true;
        }
    }

    public void sortInventory()
    {
        foreach (Inventory pInven in pInventory_.Values)
        {
            pInven.sort();
        }
    }

    /// <summary>
    /// Checks the gear, wear, bait and etc bags in that order. The first full bag gets the expand
    /// popup (if bWarning) and returns false.
    /// </summary>
    public bool doAllItemBagsHaveSpace(bool bWarning = true)
    {
        if (pInventory_[ContentTypeDepth2.eGear].isFullBag())
        {
            if (bWarning)
            {
                InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eGear;
                SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                InventoryExpandPopupScene.shared.setInvenFullWarning();    
            }
            return false;
        }

        if (pInventory_[ContentTypeDepth2.eWear].isFullBag())
        {
            if (bWarning)
            {
                InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eWear;
                SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                InventoryExpandPopupScene.shared.setInvenFullWarning(); 
            }
            return false;
        }

        if (pInventory_[ContentTypeDepth2.eBait].isFullBag())
        {
            if (bWarning)
            {
                InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eBait;
                SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                InventoryExpandPopupScene.shared.setInvenFullWarning();
            }
            return false;
        }

        if (pInventory_[ContentTypeDepth2.eEtc].isFullBag())
        {
            if (bWarning)
            {
                InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eEtc;
                SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                InventoryExpandPopupScene.shared.setInvenFullWarning();
            }
            return false;
        }

        return true;
    }

    public bool doBagHaveAnySpace(ContentTypeDepth2 iType, bool bWarning = true)
    {
        if (pInventory_[iType].isFullBag())
        {
            if (bWarning)
            {
                InventoryExpandPopupScene.iKind_ = iType;
                SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                InventoryExpandPopupScene.shared.setInvenFullWarning();
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Free slots are capacity minus item count. With capacity 30, 28 items and 3 needed, 2 &lt; 3
    /// fails.
    /// </summary>
    public bool doBagHaveSpace(ContentTypeDepth2 iType, int iAmount, bool bWarning = true)
    {
        if(pInventory_[iType].iCurrSpace_ - pInventory_[iType].pItemList_.Count < iAmount)
        {
            if(bWarning)
            {
                InventoryExpandPopupScene.iKind_ = iType;
                SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                InventoryExpandPopupScene.shared.setInvenFullWarning();
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Hook, gold and cash entries need no bag space. Other items are grouped by bag, and only the
    /// first bag that cannot take its group is warned about.
    /// </summary>
    public bool doesBagHaveSpaceForAllPackageItems(PackageData pData, bool bWarning = true)
    {
        List<PackageItem> pGear = new List<PackageItem>();
        List<PackageItem> pWear = new List<PackageItem>();
        List<PackageItem> pBait = new List<PackageItem>();
        List<PackageItem> pEtcs = new List<PackageItem>();

        foreach(PackageItem pPackageItem in pData.pItems_)
        {
            if (pPackageItem.sItem_ == "hook" || pPackageItem.sItem_ == "gold" || pPackageItem.sItem_ == "cash")
                continue;

            if (pPackageItem.pItem_.iType2_ == ContentTypeDepth2.eGear)
                pGear.Add(pPackageItem);
            else if (pPackageItem.pItem_.iType2_ == ContentTypeDepth2.eWear)
                pWear.Add(pPackageItem);
            else if (pPackageItem.pItem_.iType2_ == ContentTypeDepth2.eBait)
                pBait.Add(pPackageItem);
            else
                pEtcs.Add(pPackageItem);
        }

        bool bCanMerge = true;

        if (!doesBagTypeHaveSpaceForPackageItems(ContentTypeDepth2.eGear, pGear))
        {
            if (bWarning)
            {
                InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eGear;
                SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                InventoryExpandPopupScene.shared.setInvenFullWarning();
            }
            bCanMerge = false;
        }
        else if (!doesBagTypeHaveSpaceForPackageItems(ContentTypeDepth2.eWear, pWear))
        {
            if (bWarning)
            {
                InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eWear;
                SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                InventoryExpandPopupScene.shared.setInvenFullWarning();
            }
            bCanMerge = false;
        }
        else if (!doesBagTypeHaveSpaceForPackageItems(ContentTypeDepth2.eBait, pBait))
        {
            if (bWarning)
            {
                InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eBait;
                SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                InventoryExpandPopupScene.shared.setInvenFullWarning();
            }
            bCanMerge = false;
        }
        else if (!doesBagTypeHaveSpaceForPackageItems(ContentTypeDepth2.eEtc, pEtcs))
        {
            if (bWarning)
            {
                InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eEtc;
                SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                InventoryExpandPopupScene.shared.setInvenFullWarning();
            }
            bCanMerge = false;
        }

        return bCanMerge;
    }

    public bool doesBagTypeHaveSpaceForPackageItems(ContentTypeDepth2 iBagType, List<PackageItem> pItems)
    {
        if (pInventory_[iBagType].canMergeToBag(pItems))
            return true;

        return false;
    }

    /// <summary>
    /// Sorts the item into a bag by substrings of its name, checked in this order: currencies pass,
    /// rod/reel/line use gear, wear names and "coupon" use wear, "bait" uses bait, and anything
    /// else uses etc. Bait and etc succeed if the item fits either without merging or by merging
    /// into stacks.
    /// </summary>
    public bool doesBagHaveSpaceFor(string sItem, int iCount = 1, bool bWarning = true)
    {
        if(sItem.Contains("cash") || sItem.Contains("gold") || sItem.Contains("hook"))
        {
            return true;
        }
        else if(sItem.Contains("rod") || sItem.Contains("reel") || sItem.Contains("line"))
        {
            return doBagHaveAnySpace(ContentTypeDepth2.eGear, bWarning);
        }
        else if(sItem.Contains("top") || sItem.Contains("bottom") || sItem.Contains("hat")
            || sItem.Contains("shoe") || sItem.Contains("glove") || sItem.Contains("coupon"))
        {
            return doBagHaveAnySpace(ContentTypeDepth2.eWear, bWarning);
        }
        else if(sItem.Contains("bait"))
        {
            if(!pInventory_[ContentTypeDepth2.eBait].enoughSpaceForWithoutMerging(sItem, iCount)
                && !pInventory_[ContentTypeDepth2.eBait].canMergeToBag(sItem, iCount))
            {
                if (bWarning)
                {
                    InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eBait;
                    SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                    InventoryExpandPopupScene.shared.setInvenFullWarning();
                }
                return false;
            }
        }
        else
        {
            if (!pInventory_[ContentTypeDepth2.eEtc].enoughSpaceForWithoutMerging(sItem, iCount)
                && !pInventory_[ContentTypeDepth2.eEtc].canMergeToBag(sItem, iCount))
            {
                if (bWarning)
                {
                    InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eEtc;
                    SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, true);
                    InventoryExpandPopupScene.shared.setInvenFullWarning();
                }
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Maps an item type to its bag's full state. Types other than gear, wear and bait use etc.
    /// </summary>
    public bool isFullBagFor(ItemData pID)
    {
        if (pID.iType2_ == ContentTypeDepth2.eGear)
            return pInventory_[ContentTypeDepth2.eGear].isFullBag();
        else if (pID.iType2_ == ContentTypeDepth2.eWear)
            return pInventory_[ContentTypeDepth2.eWear].isFullBag();
        else if (pID.iType2_ == ContentTypeDepth2.eBait)
            return pInventory_[ContentTypeDepth2.eBait].isFullBag();
        else
            return pInventory_[ContentTypeDepth2.eEtc].isFullBag();
    }

    public int getBagEmptySpace(ContentTypeDepth2 iType)
    {
        return pInventory_[iType].iCurrSpace_ - pInventory_[iType].pItemList_.Count;
    }

    /// <summary>
    /// Fish capacity minus fish held, counted from pFishList_.
    /// </summary>
    public int getFishBagEmptySpace()
    {
        return pInventory_[ContentTypeDepth2.eFish].iCurrSpace_ - pFishList_.Count;
    }
    #endregion

    // open purchasing on scene ie. shop
    public void purchaseIAP(string sName, string sStamp = "")
    {
        // Starts a purchase: sets the flags the Update watchdog times out, makes a new transaction
        // suffix and remembers the item as pending. Cash products are checked before packages, and
        // other names are ignored.
        bPurchaseIapCurrTime_ = 0;
        bPurchaseIAP_ = true;

        // Three random numbers from 0 to 999998 appended after "_". The suffix is also stored in
        // PlayerPrefs so didPurchase can recover it.
        sTransaction_ = "_" + UnityEngine.Random.Range(0, 999999) + UnityEngine.Random.Range(0, 999999)
            + UnityEngine.Random.Range(0, 999999);
        PlayerPrefs.SetString("ran_transaction", sTransaction_);

        if (DataManager.shared.pCashDatas_.ContainsKey(sName))
        {
            CashData pCash = DataManager.shared.pCashDatas_[sName];

            pPurchasingCashes_.Add(pCash);

            // Live, QA and release targets go through purchaseWithUP. Other targets mark the kind
            // Cheat and call didPurchase at once with an editor transaction id.
            if (PluginManager.Target == TARGET.eLIVE || PluginManager.Target == TARGET.eQA || PluginManager.Target == TARGET.eRelease)
            {
                purchaseWithUP(sName, pCash, string.Empty);
            }
            else
            {
                setPurchaseKind(PurchaseKind.Cheat);
                didPurchase(pCash.sProductID_, "transactionID_editor", string.Empty);
            }
        }
        else if (DataManager.shared.pPackageDatas_.ContainsKey(sName))
        {
            PackageData pPackage = DataManager.shared.pPackageDatas_[sName];

            pPurchasingCashes_.Add(pPackage);

            if (PluginManager.Target == TARGET.eLIVE || PluginManager.Target == TARGET.eQA || PluginManager.Target == TARGET.eRelease)
            {
                purchaseWithUP(sName, pPackage, string.Empty);
            }
            else
            {
                setPurchaseKind(PurchaseKind.Cheat);
                didPurchase(pPackage.sProductID_, "transactionID_editor", string.Empty);
            }
        }
    }

    public void purchaseWithUP(string sName, ItemData pCash, string sStamp)
    {
        // Starts the UP payment with the channel product id and reports the charge request with
        // the price and the localized "RMB" text.
        PluginManager.UP_Payment(pCash.sChannelProductID_, string.Empty);

        PluginManager.shared.TDChargeRequest(pCash.sChannelProductID_ + sTransaction_,
            pCash.sName_, (int)(pCash.fCashPrice_), GUIManager.GetText("RMB"), (int)(pCash.fCashPrice_));
    }

    public void purchaseWithUN(string sName, ItemData pCash, string sStamp)
    {
        PluginManager.UN_Payment(pCash.sProductID_, string.Empty);
    }

    public void purchaseWithCT(string sName, ItemData pCash, string sStamp)
    {
        PluginManager.CT_Payment(pCash.sProductID_, pCash.sProductID_, string.Empty);
    }

    public void purchaseWith360(string sName, ItemData pCash, string sStamp)
    {
        if (PluginManager.iSimType_ == SIMType.China_Mobile
                    || PluginManager.iSimType_ == SIMType.China_Telecom
                    || PluginManager.iSimType_ == SIMType.China_Unicom)
        {
            // With one of the three listed SIMType values, only items priced 30 or less go to
            // Billing. Otherwise a missing network shows a warning and clears the flags, a
            // logged-in account pays through DoPayment360, and a logged-out account gets a login
            // warning.
            if (pCash.fCashPrice_ <= 30f)
                PluginManager.Billing(pCash.sProductID_, string.Empty);
        }
        else if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            WarningPopupScene.iState_ = WarningState.eCheckNetworkState;
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);

            bPurchaseIAP_ = false;
            PluginManager.bOnPayment_ = false;
        }
        else if (PluginManager.CheckLogin360())
        {
            // The price is cut to an int before scaling. On release targets 6.5 becomes "600";
            // elsewhere it becomes "6".
            if (PluginManager.Target == TARGET.eRelease)
                PluginManager.DoPayment360(((int)pCash.fCashPrice_ * 100).ToString(),
                    GUIManager.GetText(sName), pCash.sProductID_, string.Empty);
            else
                PluginManager.DoPayment360(((int)pCash.fCashPrice_).ToString(),
                    GUIManager.GetText(sName), pCash.sProductID_, string.Empty);
        }
        else
        {
            WarningPopupScene.iState_ = WarningState.ePayNeedsLogin;
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
        }
    }

    public void purchaseWith360UP(string sName, ItemData pCash, string sStamp)
    {
        // Carrier users with prices of 30 or less are sent to purchaseWithUP. Otherwise the flow
        // matches purchaseWith360, and a charge request is also reported after DoPayment360.
        if (pCash.fCashPrice_ <= 30f && (PluginManager.iSimType_ == SIMType.China_Mobile
                 || PluginManager.iSimType_ == SIMType.China_Telecom
                 || PluginManager.iSimType_ == SIMType.China_Unicom))
        {
            purchaseWithUP(pCash.sName_, pCash, string.Empty);
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            WarningPopupScene.iState_ = WarningState.eCheckNetworkState;
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);

            bPurchaseIAP_ = false;
            PluginManager.bOnPayment_ = false;
        }
        else if (PluginManager.CheckLogin360())
        {
            if (PluginManager.Target == TARGET.eRelease)
                PluginManager.DoPayment360(((int)pCash.fCashPrice_ * 100).ToString(),
                    GUIManager.GetText(sName), pCash.sProductID_, string.Empty);
            else
                PluginManager.DoPayment360(((int)pCash.fCashPrice_).ToString(),
                    GUIManager.GetText(sName), pCash.sProductID_, string.Empty);

            PluginManager.shared.TDChargeRequest(pCash.sProductID_ + sTransaction_,
                pCash.sName_, (int)(pCash.fCashPrice_), GUIManager.GetText("RMB"), (int)(pCash.fCashPrice_));
        }
        else
        {
            WarningPopupScene.iState_ = WarningState.ePayNeedsLogin;
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
        }
    }

    public void purchaseWithCM(string sName, ItemData pCash, string sStamp)
    {
        PluginManager.Billing(pCash.sProductID_, string.Empty);
    }

    /// <summary>
    /// Package delivery: the item goes to the player's mail, the recent main scene reloads, the
    /// shop refreshes, purchase stats are sent and the purchased notice opens.
    /// </summary>
    public void didPurchaseIAPItem(ItemData pData)
    {
        Log.Print("did purchase iap item");
        MailManager.shared.addMail("99996", shared.memberID
            , GUIManager.GetText("text_levelupshop_mail_msg"), pData.sName_, 1);

        SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);

        if (ShopScene.shared != null)
            ShopScene.shared.refresh();

        StatManager.shared.sendStatInfo("itembuy", pData);
        StatManager.shared.sendStatInfo("iapbuy_" + pData.sName_);

        LevelUpShopNoticePopupScene.iType_ = LevelUpShopNoticeType.ePurchased;
        SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopNoticePopup, true);

        //  special targeting if enchant box popup is activated
        if (EnchantListPopupScene.shared != null)
            EnchantListPopupScene.shared.init(SceneID.eEnchantListPopup);
    }

    public void initStamp()
    {
    }

    public void setPurchaseKind(PurchaseKind iKind)
    {
        purchaseKind_ = iKind;
    }

    /// <summary>
    /// Handles a purchase result: closes buy popups, clears the payment flags, then delivers the
    /// product once if a real purchase was marked.
    /// </summary>
    public void didPurchase(string sProductID, string sTransactionID, string sTransactionCode)
    {
        if(ShopBuyPopupScene.shared != null)
        {
            ShopBuyPopupScene.shared.hide();
        }

        if(LevelUpShopBuyPopupScene.shared != null)
        {
            LevelUpShopBuyPopupScene.shared.hide();
        }

        bPurchaseIAP_ = false;
        PluginManager.bOnPayment_ = false;

        // Results with no purchase kind, or with the Cheat kind, stop here after the flags are
        // cleared.
        if (iPurchaseKind_ == PurchaseKind.None || iPurchaseKind_ == PurchaseKind.Cheat)
        {
            Debug.Log("wrong marking");
            return;
        }

        // Resetting the kind here makes a repeated result for the same purchase stop at the check
        // above.
        iPurchaseKind_ = PurchaseKind.None;

        // Check Cheating
        if (string.IsNullOrEmpty(sTransactionID))
        {
            return;
        }

        // get cash info with product id. (channel Product ID -> Get Channel Info)
        // Get Item Data for payment
        ItemData pItem = null;

        // The product id may match any of five id fields. Pending purchases are searched first.
        foreach (ItemData p in pPurchasingCashes_)
        {
            if (p.sProductID_ == sProductID || p.sMobileProductID_ == sProductID
                || p.sUnicomProductID_ == sProductID || p.sTelecomProductID_ == sProductID
                || p.sChannelProductID_ == sProductID)
            {
                pItem = p;
                break;
            }
        }

        if (!Ex.IsDataNull(pItem))
        {
            pPurchasingCashes_.Remove(pItem);
        }
        else
        {
            // Otherwise it falls back to cash products that are on sale or present-only, and then
            // to every package.
            foreach (CashData p in DataManager.shared.pCashDatas_.Values)
            {
                if (p.bSale_ || p.bPresentOnly_)
                {
                    if (p.sProductID_ == sProductID || p.sMobileProductID_ == sProductID
                        || p.sUnicomProductID_ == sProductID ||p.sTelecomProductID_ == sProductID
                        || p.sChannelProductID_ == sProductID)
                    {
                        pItem = p;
                        break;
                    }
                }
            }

            if (Ex.IsDataNull(pItem))
            {
                foreach (PackageData p in DataManager.shared.pPackageDatas_.Values)
                {
                    if (p.sProductID_ == sProductID || p.sMobileProductID_ == sProductID
                        || p.sUnicomProductID_ == sProductID || p.sTelecomProductID_ == sProductID
                        || p.sChannelProductID_ == sProductID)
                    {
                        pItem = p;
                        break;
                    }
                }
            }
        }

        // Restores the transaction suffix saved by purchaseIAP for the completion report.
        if(PlayerPrefs.HasKey("ran_transaction"))
        {
            sTransaction_ = PlayerPrefs.GetString("ran_transaction");
        }

        // No match, or a type other than package or cash, shows the iap_error_10002 warning.
        if (Ex.IsDataNull(pItem))
        {
            bPurchaseIAP_ = false;
            PluginManager.bOnPayment_ = false;

            WarningPopupScene.iState_ = WarningState.eIAPFailed;
            WarningPopupScene.sReason_ = "iap_error_10002";
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);

            Log.Print("purchase Error : the cash data is null");
        }
        else if (pItem.iType3_ == ContentTypeDepth3.ePackage)
        {
            updateChargedCash((int)pItem.fCashPrice_);
            didPurchaseIAPItem(pItem);
            PluginManager.shared.TDChargeComplete(sProductID + sTransaction_);
        }
        else if (pItem.iType3_ == ContentTypeDepth3.eCash)
        {
            // Cash products add to charged cash, credit their amount through updateCash with the
            // transaction id (so queued duplicates are dropped), apply their bonus and, if
            // bWillGiveFirstGift_ is set, the first-buy reward.
            CashData pCash = (CashData)pItem;

            updateChargedCash((int)pCash.fCashPrice_);
            updateCash(pCash.iAmount_.iRealValue, pCash.sName_, sTransactionID, false, pCash.sName_, Mathf.CeilToInt(pCash.fCashPrice_));
            pCash.getBonus();
            PluginManager.shared.TDChargeComplete(sProductID + sTransaction_);

            if (bWillGiveFirstGift_)
                giveFirstBuyReward(pItem);

        }
        else
        {
            bPurchaseIAP_ = false;
            PluginManager.bOnPayment_ = false;

            WarningPopupScene.iState_ = WarningState.eIAPFailed;
            WarningPopupScene.sReason_ = "iap_error_10002";
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
        }
    }

    /// <summary>
    /// Grants a product's one-time first-buy reward when its "firstbuy_" stat is 0. A "sale_"
    /// prefix is removed to find the base product. Each of the four products has its own reward,
    /// and checkFirstBuyItems then rebuilds the list.
    /// </summary>
    public void giveFirstBuyReward(ItemData pItem)
    {
        string sTarget = pItem.sName_;

        if (StatManager.shared.getStatValue("firstbuy_" + sTarget) != 0)
        {
            return;
        }

        if (sTarget.Contains("sale_"))
            sTarget = sTarget.Replace("sale_", string.Empty);

        string sText = GUIManager.GetText("mail_firstbuy_" + sTarget);
        string sWarning = "warning_msg_" + sTarget;

        StatManager.shared.updateValue("firstbuy_" + sTarget, 1, true);

        if (sTarget == "cash_01")
        {
            WarningPopupScene.iState_ = WarningState.eFirstBuyInventoryExpand;
            WarningPopupScene.sReason_ = sWarning;
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);

            // cash_01's reward expands the wear, gear, etc and bait bags, reloading the inventory
            // scene if it is open.
            shared.pInventory_[ContentTypeDepth2.eWear].expand();
            shared.pInventory_[ContentTypeDepth2.eGear].expand();
            shared.pInventory_[ContentTypeDepth2.eEtc].expand();
            shared.pInventory_[ContentTypeDepth2.eBait].expand();

            if (InventoryScene.shared != null)
                InventoryScene.ReloadItems();
        }
        else if (sTarget == "cash_02")
        {
            WarningPopupScene.iState_ = WarningState.eFirstBuyInventoryExpand;
            WarningPopupScene.sReason_ = sWarning;
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);

            MailManager.shared.addMail("90002", shared.memberID, sText, "estone_01", 20);
        }
        else if (sTarget == "cash_03")
        {
            WarningPopupScene.iState_ = WarningState.eFirstBuyInventoryExpand;
            WarningPopupScene.sReason_ = sWarning;
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);

            MailManager.shared.addMail("90002", shared.memberID, sText, "token_01", 20);
        }
        else if (sTarget == "cash_04")
        {
            WarningPopupScene.iState_ = WarningState.eFirstBuyInventoryExpand;
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);

            // cash_04 mails four wear items chosen by the current character type, with "_w" or
            // "_m" text keys.
            if (shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)
            {
                WarningPopupScene.sReason_ = sWarning + "_w";

                MailManager.shared.addMail("90002", shared.memberID,
                    GUIManager.GetText("mail_firstbuy_" + sTarget + "_w"), "top_46", 20);
                MailManager.shared.addMail("90002", shared.memberID,
                    GUIManager.GetText("mail_firstbuy_" + sTarget + "_w"), "bottom_40", 20);
                MailManager.shared.addMail("90002", shared.memberID,
                    GUIManager.GetText("mail_firstbuy_" + sTarget + "_w"), "shoe_45", 20);
                MailManager.shared.addMail("90002", shared.memberID,
                    GUIManager.GetText("mail_firstbuy_" + sTarget + "_w"), "hat_43", 20);
            }
            else if (shared.pCharacter_.iCharacterType_ == CharacterType.ePoong)
            {
                WarningPopupScene.sReason_ = sWarning + "_m";

                MailManager.shared.addMail("90002", shared.memberID,
                    GUIManager.GetText("mail_firstbuy_" + sTarget + "_m"), "top_25", 20);
                MailManager.shared.addMail("90002", shared.memberID,
                    GUIManager.GetText("mail_firstbuy_" + sTarget + "_m"), "bottom_19", 20);
                MailManager.shared.addMail("90002", shared.memberID,
                    GUIManager.GetText("mail_firstbuy_" + sTarget + "_m"), "hat_21", 20);
                MailManager.shared.addMail("90002", shared.memberID,
                    GUIManager.GetText("mail_firstbuy_" + sTarget + "_m"), "shoe_22", 20);
            }
        }

        checkFirstBuyItems();
    }

    /// <summary>
    /// Adds the price to the charged total, lets the VIP object update its grade and saves.
    /// </summary>
    public void updateChargedCash(int iAmount)
    {
        iChargedCash_.updateValue(iAmount);

        pVIP_.updateGrade();
        savePlayerInfo();
    }

    /// <summary>
    /// Uses one bait. A stack above 1 loses one. A stack of 1 is removed and replaced by the last
    /// other stack of the same name, or the slot is cleared. A stack already at 0 is removed too,
    /// along with empty same-name stacks, and the next stack with bait pays for this cast.
    /// </summary>
    public void UseEquippedBait()
    {
        if(Ex.IsContentNull(pBait_))
        {
            Log.Print("equip bait!!");
            return;
        }

        PluginManager.shared.TDUseItem(pBait_.data.sName_, 1);

        if(1 < pBait_.iCount_.iRealValue)
        {
            pBait_.iCount_.updateValue(-1);
            shared.saveInventory(ContentTypeDepth2.eBait);
        }
        else if (1 == pBait_.iCount_.iRealValue)
        {
            pBait_.iCount_.setValue(0);
            pInventory_[ContentTypeDepth2.eBait].pItemList_.Remove(pBait_);

            // The bag is scanned from its end, so the last matching stack is chosen.
            List<Item> pReversedList = new List<Item>(pInventory_[ContentTypeDepth2.eBait].pItemList_);
            pReversedList.Reverse();

            Bait pSameBait = null;

            foreach(Bait pBaitAfter in pReversedList)
            {
                if(pBaitAfter.data.sName_ == pBait_.data.sName_)
                {
                    pSameBait = pBaitAfter;
                    break;
                }
            }

            if(Ex.IsContentNull(pSameBait))
            {
                setEquippedBaitRunOut();
            }
            else
            {
                setBait(pSameBait);
            }
        }
        else if (0 == pBait_.iCount_.iRealValue)
        {
            pBait_.iCount_.setValue(0);
            pInventory_[ContentTypeDepth2.eBait].pItemList_.Remove(pBait_);

            List<Item> pReversedList = new List<Item>(pInventory_[ContentTypeDepth2.eBait].pItemList_);
            pReversedList.Reverse();

            Bait pSameBait = null;

            foreach (Bait pBaitAfter in pReversedList)
            {
                if (pBaitAfter.data.sName_ == pBait_.data.sName_)
                {
                    if (pBaitAfter.iCount_.iRealValue > 0)
                    {
                        pSameBait = pBaitAfter;
                        break;
                    }
                    else
                        pInventory_[ContentTypeDepth2.eBait].pItemList_.Remove(pBaitAfter);
                }
            }

            if (Ex.IsContentNull(pSameBait))
            {
                setEquippedBaitRunOut();
            }
            else
            {
                pSameBait.iCount_.updateValue(-1);
                shared.saveInventory(ContentTypeDepth2.eBait);
                setBait(pSameBait);
            }
        }
        else
        {
            InventoryScene.ReloadItems();
            NetScene.ReloadItems();
        }
    }

    /// <summary>
    /// Uses one potion, applying its effect and starting its cooldown. When the stack runs out, the
    /// replacement is the last same-name stack, or failing that the last potion of the same type.
    /// The cooldown is then started on the replacement, or the slot is cleared.
    /// </summary>
    public void usePotion(Potion pPotion)
    {
        if(Ex.IsContentNull(pPotion))
        {
            Log.Print("no potion to use");
            return;
        }

        PluginManager.shared.TDUseItem(pPotion.data.sName_, 1);

        if(1 < pPotion.iCount_.iRealValue)
        {
            pPotion.iCount_.updateValue(-1);
            shared.saveInventory(ContentTypeDepth2.eEtc);
            pPotion.applyEffect();
            pPotion.setUsed(pPotion.data.fCoolingTime_);
        }
        else if(1 == pPotion.iCount_.iRealValue)
        {
            pPotion.iCount_.setValue(0);
            pInventory_[ContentTypeDepth2.eEtc].pItemList_.Remove(pPotion);

            List<Item> pReversedList = new List<Item>(pInventory_[ContentTypeDepth2.eEtc].pItemList_);
            pReversedList.Reverse();

            Potion pSamePotion = null;

            foreach(Item pPotionAfter in pReversedList)
            {
                if(pPotionAfter.data.sName_ == pPotion.data.sName_)
                {
                    pSamePotion = (Potion)pPotionAfter;
                    break;
                }
            }

            if (Ex.IsContentNull(pSamePotion))
            {
                foreach(Item pPotionAfter in pReversedList)
                {
                    if (pPotionAfter.data.iType3_ == ContentTypeDepth3.ePotion)
                    {                     
                        Potion pCurrPotion = (Potion)pPotionAfter;

                        if (pCurrPotion.data.iPotionType_ == pPotion.data.iPotionType_)
                        {
                            pSamePotion = pCurrPotion;
                            break;
                        }
                    }
                }
            }

            if (Ex.IsContentNull(pSamePotion))
            {
                setEquippedPotionRunOut(pPotion.data.iPotionType_);
                // With no replacement, the effect still applies after the slot is cleared.
                pPotion.applyEffect();
                pPotion.setUsed(pPotion.data.fCoolingTime_);
            }
            else
            {
                setPotion(pSamePotion, pSamePotion.data.iPotionType_);
                pPotion.applyEffect();
                pSamePotion.setUsed(pPotion.data.fCoolingTime_);
            }
        }
        else if(0 == pPotion.iCount_.iRealValue)
        {
            pPotion.iCount_.setValue(0);
            pInventory_[ContentTypeDepth2.eEtc].pItemList_.Remove(pPotion);

            List<Item> pReversedList = new List<Item>(pInventory_[ContentTypeDepth2.eEtc].pItemList_);
            pReversedList.Reverse();

            Potion pSamePotion = null;

            foreach (Item pPotionAfter in pReversedList)
            {
                if (pPotionAfter.data.sName_ == pPotion.data.sName_)
                {
                    if (pPotionAfter.iCount_.iRealValue > 0)
                    {
                        pSamePotion = (Potion)pPotionAfter;
                        break;
                    }
                    else
                        pInventory_[ContentTypeDepth2.eEtc].pItemList_.Remove(pPotionAfter);
                }
            }

            if (Ex.IsContentNull(pSamePotion))
            {
                foreach (Item pPotionAfter in pReversedList)
                {
                    if (pPotionAfter.data.iType3_ == ContentTypeDepth3.ePotion)
                    {
                        Potion pCurrPotion = (Potion)pPotionAfter;

                        if (pCurrPotion.data.iPotionType_ == pPotion.data.iPotionType_)
                        {
                            pSamePotion = pCurrPotion;
                            break;
                        }
                    }
                }
            }

            // A stack already at 0 costs nothing here; the replacement pays one count before its
            // effect and cooldown run.
            if (Ex.IsContentNull(pSamePotion))
            {
                setEquippedPotionRunOut(pPotion.data.iPotionType_);
            }
            else
            {
                pSamePotion.iCount_.updateValue(-1);
                shared.saveInventory(ContentTypeDepth2.eEtc);
                setPotion(pSamePotion, pSamePotion.data.iPotionType_);
                pSamePotion.applyEffect();
                pSamePotion.setUsed(pSamePotion.data.fCoolingTime_);
            }
        }
    }

    #region Manage Items
    /// <summary>
    /// Queues an item change in the bag for its type; fish and any other type go to the etc bag.
    /// Nothing appears in a bag until addItem, subtractItem or releaseItem runs.
    /// </summary>
    public void addChangeList(Item pItem, int iAmount = 1)
    {
        switch(pItem.data.iType2_)
        {
            case ContentTypeDepth2.eGear:
                pInventory_[ContentTypeDepth2.eGear].addChangeList(pItem, iAmount);
                break;
            case ContentTypeDepth2.eWear:
                pInventory_[ContentTypeDepth2.eWear].addChangeList(pItem, iAmount);
                break;
            case ContentTypeDepth2.eBait:
                pInventory_[ContentTypeDepth2.eBait].addChangeList(pItem, iAmount);
                break;
            default:
                pInventory_[ContentTypeDepth2.eEtc].addChangeList(pItem, iAmount);
                break;
        }
    }
    /// <summary>
    /// Commits every bag's queued changes, then reloads the inventory and net scenes. subtractItem
    /// removes queued items and releaseItem discards the queue, both with the same reload.
    /// </summary>
    public void addItem()
    {
        foreach (Inventory pInven in pInventory_.Values)
        {
            pInven.addItem();
        }

        refreshBag();
    }

    public void subtractItem()
    {
        foreach (Inventory pInven in pInventory_.Values)
        {
            pInven.subtractItem();
        }

        refreshBag();
    }

    public void releaseItem()
    {
        foreach (Inventory pInven in pInventory_.Values)
        {
            pInven.releaseChangeList();
        }

        refreshBag();
    }

    private void refreshBag()
    {
        InventoryScene.ReloadItems();
        NetScene.ReloadItems();
    }

    /// <summary>
    /// Sums each bag's own count of items with this name.
    /// </summary>
    public int getItemCountByName(string sName)
    {
        int iSum = 0;

        foreach(Inventory pInven in pInventory_.Values)
        {
            iSum = iSum + pInven.getItemCountByName(sName);
        }

        return iSum;
    }

    public int getTotalItemCount(Item pItem)
    {
        return getItemCountByName(pItem.data.sName_);
    }
    #endregion

    /// <summary>
    /// Gives the fish a new unique id before storing it, then saves the fish record.
    /// </summary>
    public void addFish(Fish pFish)
    {
        pFish.sUniqueID_ = createUniqueID(pFish.data.sName_);
        pFishList_.Add(pFish);

        saveFishes();
    }

    /// <summary>
    /// Only the first fish's kind matters. A different kind than the current buff clears the buff.
    /// At most 5 − current stacks fish are released: with 3 stacks and 4 fish, 2 are released and
    /// the rest stay.
    /// </summary>
    public void releaseFishes(List<Fish> pFishes)
    {
        if (pFishes.Count > 0)
        {
            Fish pTarget = pFishes[0];

            if (isDiffWithReleasedFish(pTarget))
            {
                sReleasedFish_ = "none";
                iReleaseBuff_.setValue(0);
            }

            if (iReleaseBuff_.iRealValue < 5)
            {

                string sName = pFishes[0].data.sName_;
                int iUsed = Mathf.Min(pFishes.Count, 5 - iReleaseBuff_.iRealValue);
                for (int i = 0; i < iUsed; i++)
                {
                    pFishList_.Remove(pFishes[i]);
                    StatManager.shared.sendStatInfo("releasebuff", pFishes[i]);
                }

                getBuff(sName, iUsed);

                saveFishes();
            }
        }

        NetScene.ReloadItems();
    }

    /// <summary>
    /// Removes any listed fish that are held, then saves.
    /// </summary>
    public void removeFishes(List<Fish> pFishes)
    {
        foreach (Fish pFish in pFishes)
        {
            if (pFishList_.Contains(pFish))
            {
                pFishList_.Remove(pFish);
            }
        }

        saveFishes();
    }

    public bool haveFish(string sName)
    {
        foreach (Fish pFish in pFishList_)
        {
            if (pFish.data.sName_ == sName)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Money checks use real values, while isEnoughLevelFor uses the level's view value.
    /// </summary>
    public bool haveEnoughCashFor(int iCash)
    {
        return iCash_.iRealValue >= iCash;
    }

    public bool haveEnoughGoldFor(int iGold)
    {
        return iGold_.iRealValue >= iGold;
    }

    public bool isEnoughLevelFor(int iLevel)
    {
        return iLevel_.iViewValue >= iLevel;
    }

    public bool isEnoughVIPFor(VIPGrade iGrade)
    {
        return pVIP_.data.iGrade_ >= iGrade;
    }

    public bool isEnoughLevelFor(ItemData pData)
    {
        return isEnoughLevelFor(pData.iMinLevel_);
    }

    /// <summary>
    /// Two quest-linked potions bypass the VIP check while their quest step is active, but only
    /// until one has been bought for that quest.
    /// </summary>
    public bool isEnoughVIPFor(ItemData pData)
    {
        if(pData.sName_ == "potion_07")
        {
            if(QuestManager.shared.isCurrQuest(9)
                && QuestManager.shared.didCompleteChallenge(9, 0)
                && !QuestManager.shared.didCompleteChallenge(9, 1))
            {
                return StatManager.shared.getStatValue("questbuy_potion_07") <= 0;
            }
        }
        else if(pData.sName_ == "potion_04")
        {
            if(QuestManager.shared.isCurrQuest(10) && !QuestManager.shared.didCompleteChallenge(10, 0))
            {
                return StatManager.shared.getStatValue("questbuy_potion_04") <= 0;
            }
        }

        return isEnoughVIPFor(pData.iMinVipGrade_);
    }

    /// <summary>
    /// IAP items are always affordable here, since they are paid outside the game balance. Items
    /// with bCash_ false are priced in gold, others in cash.
    /// </summary>
    public bool haveEnoughMoneyFor(ItemData pData, int iBundle = 0)
    {
        if (pData.bIAP_)
            return true;

        int price = pData.getViewPrice(iBundle);

        if (pData.bCash_ == false)
            return haveEnoughGoldFor(price);

        return haveEnoughCashFor(price);
    }

    public bool haveEnoughMoneyWithAmount(ItemData pData, int iAmount)
    {
        if (pData.bIAP_)
            return true;

        // Unit price times amount, truncated: a unit price of 15 for 3 needs 45.
        int price = (int)((float)pData.getUnitPrice() * (float)iAmount);

        if (pData.bCash_ == false)
            return haveEnoughGoldFor(price);

        return haveEnoughCashFor(price);
    }

    // for enchant , gear list for enchant
    public bool didEquipGearCanEnchant()
    {
        // True if any equipped rod, reel or line can be enchanted.
        if(pRod_ != null && pRod_.pEnchant_.isEnchantableGear())
        {
            return true;
        }

        if (pReel_ != null && pReel_.pEnchant_.isEnchantableGear())
        {
            return true;
        }

        if (pLine_ != null && pLine_.pEnchant_.isEnchantableGear())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks a random visible, on-sale gear of the same kind, at or below the player's level, that
    /// is either legendary or at least the grade of the last accepted item. The threshold rises as
    /// items are accepted, so the result depends on dictionary order.
    /// </summary>
    public GearData getBetterGearData(Gear pGear)
    {
        GearData pCurrData = pGear.data;
        List<GearData> pCanChoseDatas = new List<GearData>();

        int iRodClosestLevel = pCurrData.iMinLevel_;

        if (pCurrData.iType3_ == ContentTypeDepth3.eRod)
        {
            foreach (RodData pData in DataManager.shared.pRodDatas_.Values)
            {
                if (pData.iMinLevel_ > (iLevel_.iRealValue) || !pData.bShow_ || !pData.bSale_)
                    continue;

                if(pData.iMinLevel_ > iRodClosestLevel)
                {
                    iRodClosestLevel = pData.iMinLevel_;
                }
            }

            foreach (RodData pData in DataManager.shared.pRodDatas_.Values)
            {
                if (pData.iMinLevel_ > (iLevel_.iRealValue) || !pData.bShow_ || !pData.bSale_)
                    continue;

                if (pData.iGrade_ == ItemGrade.eLegendary)
                {
                    pCanChoseDatas.Add(pData);
                }
                else if (pData.iGrade_ >= pCurrData.iGrade_
                && pData.bShow_
                && pData.bSale_)
                {
                    pCurrData = pData;
                    pCanChoseDatas.Add(pData);
                }
            }
        }
        if (pCurrData.iType3_ == ContentTypeDepth3.eReel)
        {
            foreach (ReelData pData in DataManager.shared.pReelDatas_.Values)
            {
                if (pData.iMinLevel_ > (iLevel_.iRealValue) || !pData.bShow_ || !pData.bSale_)
                    continue;

                if (pData.iMinLevel_ > iRodClosestLevel)
                {
                    iRodClosestLevel = pData.iMinLevel_;
                }
            }

            foreach (ReelData pData in DataManager.shared.pReelDatas_.Values)
            {
                if (pData.iMinLevel_ > (iLevel_.iRealValue) || !pData.bShow_ || !pData.bSale_)
                    continue;

                if (pData.iGrade_ == ItemGrade.eLegendary)
                {
                    pCanChoseDatas.Add(pData);
                }
                else if (pData.iGrade_ >= pCurrData.iGrade_
                && pData.bShow_
                && pData.bSale_)
                {
                    pCurrData = pData;
                    pCanChoseDatas.Add(pData);
                }
            }
        }
        if (pCurrData.iType3_ == ContentTypeDepth3.eLine)
        {
            foreach (LineData pData in DataManager.shared.pLineDatas_.Values)
            {
                if (pData.iMinLevel_ > (iLevel_.iRealValue) || !pData.bShow_ || !pData.bSale_)
                    continue;

                if (pData.iMinLevel_ > iRodClosestLevel)
                {
                    iRodClosestLevel = pData.iMinLevel_;
                }
            }

            foreach (LineData pData in DataManager.shared.pLineDatas_.Values)
            {
                if (pData.iMinLevel_ > (iLevel_.iRealValue) || !pData.bShow_ || !pData.bSale_)
                    continue;

                if (pData.iGrade_ == ItemGrade.eLegendary)
                {
                    pCanChoseDatas.Add(pData);
                }
                else if (pData.iGrade_ >= pCurrData.iGrade_
                && pData.bShow_
                && pData.bSale_)
                {
                    pCurrData = pData;
                    pCanChoseDatas.Add(pData);
                }
            }
        }

        int iRandIndex = UnityEngine.Random.Range(0, pCanChoseDatas.Count);

        return pCanChoseDatas[iRandIndex];
    }

    // for loyalty bottom quest
    public WearData getUnacquiredWear()
    {
        // Gathers every wear item the player owns in no bag and returns one at random, or null
        // when everything is owned.
        List<WearData> pCandidates = new List<WearData>();

        foreach (TopData pData in DataManager.shared.pTopDatas_.Values)
        {
            if(!haveItemWithName(pData.sName_))
            {
                pCandidates.Add(pData);
            }
        }

        foreach (BottomData pData in DataManager.shared.pBottomDatas_.Values)
        {
            if (!haveItemWithName(pData.sName_))
            {
                pCandidates.Add(pData);
            }
        }

        foreach (HatData pData in DataManager.shared.pHatDatas_.Values)
        {
            if (!haveItemWithName(pData.sName_))
            {
                pCandidates.Add(pData);
            }
        }

        foreach (GloveData pData in DataManager.shared.pGloveDatas_.Values)
        {
            if (!haveItemWithName(pData.sName_))
            {
                pCandidates.Add(pData);
            }
        }

        foreach (ShoeData pData in DataManager.shared.pShoeDatas_.Values)
        {
            if (!haveItemWithName(pData.sName_))
            {
                pCandidates.Add(pData);
            }
        }

        if (pCandidates.Count == 0)
        {
            Log.Print("unaquired cloth is not exist");
            return null;
        }

        int iRandIndex = UnityEngine.Random.Range(0, pCandidates.Count);

        return pCandidates[iRandIndex];
    }

    // equip images
    public void loadMyItemInvenImages()
    {
        // Loads inventory images for each equipped item except potions. releaseMyItemInvenImages
        // releases the same set.
        if (!Ex.IsContentNull(pRod_))
            pRod_.data.loadInvenImg();
        if (!Ex.IsContentNull(pReel_))
            pReel_.data.loadInvenImg();
        if (!Ex.IsContentNull(pLine_))
            pLine_.data.loadInvenImg();
        if (!Ex.IsContentNull(pBait_))
            pBait_.data.loadInvenImg();
        if (!Ex.IsContentNull(pTop_))
            pTop_.data.loadInvenImg();
        if (!Ex.IsContentNull(pBottom_))
            pBottom_.data.loadInvenImg();
        if (!Ex.IsContentNull(pHat_))
            pHat_.data.loadInvenImg();
        if (!Ex.IsContentNull(pGlove_))
            pGlove_.data.loadInvenImg();
        if (!Ex.IsContentNull(pShoe_))
            pShoe_.data.loadInvenImg();
    }

    public void releaseMyItemInvenImages()
    {
        if (!Ex.IsContentNull(pRod_))
            pRod_.data.releaseInvenImg();
        if (!Ex.IsContentNull(pReel_))
            pReel_.data.releaseInvenImg();
        if (!Ex.IsContentNull(pLine_))
            pLine_.data.releaseInvenImg();
        if (!Ex.IsContentNull(pBait_))
            pBait_.data.releaseInvenImg();
        if (!Ex.IsContentNull(pTop_))
            pTop_.data.releaseInvenImg();
        if (!Ex.IsContentNull(pBottom_))
            pBottom_.data.releaseInvenImg();
        if (!Ex.IsContentNull(pHat_))
            pHat_.data.releaseInvenImg();
        if (!Ex.IsContentNull(pGlove_))
            pGlove_.data.releaseInvenImg();
        if (!Ex.IsContentNull(pShoe_))
            pShoe_.data.releaseInvenImg();
    }

    private void updateCashInfo(int iAmount, string sRef, string sTransactionID, bool bIsPresent = false, string sGiftName = "", int iChargedCash = 0)
    {
        // With no balance change or a zero amount, a normal change ends at once. A present
        // continues so didUpdateCash can record the purchase and show its popup.
        if (iCash_.iRealValue == iCashToUpdate_.iRealValue || iAmount == 0)
        {
            if(!bIsPresent)
                finishUpdateCash();

            Log.Print("cash to update is zero");

            if (!bIsPresent)
                return;
        }

        Hashtable pParams = new Hashtable();
        pParams.Add("transactionid", sTransactionID);
        pParams.Add("ref", sRef);

        didUpdateCash(pParams);
    }

    public void didUpdateQuest(Hashtable pParams)
    {
        // Quest rewards reuse didUpdateCash to commit the target set by setUpdatingCash.
        didUpdateCash(pParams);
    }

    // finished cash save (ui update, bUpdatingCash flag process)
    public void didUpdateCash(Hashtable pParams)
    {
        // Commits the pending target and clears it. The new balance is then saved below.
        iCash_.setValue(iCashToUpdate_.iRealValue);
        iCashToUpdate_.setValue(0);

        string sTransactionID = (string)pParams["transactionid"];

        // A real transaction id records the product's "buycash_" stat; the ref defaults to cash_01
        // and must be a cash product name. The success popup is skipped for the "editor" id.
        if (!string.IsNullOrEmpty(sTransactionID)
            && sTransactionID != "none")
        {
            string sRef = "cash_01";

            if (pParams.ContainsKey("ref"))
            {
                sRef = (string)pParams["ref"];
            }

            CashData pCash = DataManager.shared.pCashDatas_[sRef];
            StatManager.shared.updateValue("buycash_" + pCash.sName_, 1, true);

            if (sTransactionID != "editor")
            {
                SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuySuccessPopup, true);
                ShopBuySuccessPopupScene.shared.setItem(pCash);
            }
        }

        finishUpdateCash();

        savePlayerInfo();
    }

    /// <summary>
    /// Releases the cash lock and starts the oldest queued change, if any. updateCash may finish
    /// synchronously and call back here, so the whole queue can drain in one call chain.
    /// </summary>
    public void finishUpdateCash()
    {
        bUpdatingCash_ = false;

        if(pCashUpdateInfos_.Count > 0)
        {
            CashUpdateInfo pInfo = pCashUpdateInfos_[0];

            pCashUpdateInfos_.Remove(pInfo);

            updateCash(pInfo.iCash_.iRealValue, pInfo.sRef_, pInfo.sTransactionID_,
                pInfo.bIsPresent_, pInfo.sGiftName_, pInfo.iChargedCash_);
        }
    }
}
