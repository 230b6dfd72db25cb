/**************************************************************
*
* Define.cs
* 
* All Enum type is defined in this Script
*
***************************************************************/

using UnityEngine;
using System;

#region New Game Defines

/// <summary>
/// Members after eLogo take consecutive implicit values: eLoading is 1, eTitle 2,
/// eInventoryItemSellPopup 3, eLobby 4. Inserting a member anywhere shifts the value of every
/// member below it.
/// </summary>
public enum SceneID
{
	eLogo = 0,
	eLoading,
	
	eTitle,
	eInventoryItemSellPopup,

	// Scenes
	eLobby,
	
	eFishbook,
	eFishbookPopup,
	eFishbookRewardPopup,
	eFishbookSetRewardPopup,
	
	eRanking,
	eHelp,
		
	eOption,
	
	eFishing,

	eVending,
	eVendingRewardPopup,
	eVendingItemInfoPopup,
	
	eShop,
	eShopSelect,
	eShopCashPopup,
	eShopBuySuccessPopup,
	eShopBuyPopup,
	eShopBuyConfirmPopup,
	
	eEquipPopup,
	
	eQuest,

	eSmithy,

	eInventory,
	
	eNet,

	eMail,
	eMailPopup,
	
	eInventoryRepairPopup,
	eInventoryAllRepairPopup,
	
	eInventoryItemInfoPopup,
	
	eNetPopup,
	
	eInventoryJewelEquipPopup,
	eInventoryExpandPopup,
	
	eWarningPopup,
	
	eFriendList,
	
	// Not Pages
	eResultPopup,
	eResultFriendSelectPopup,
	eResultGiftPotionPopup,
	
	eFailedPopup,
	
	eEnchantPopup,
	
	eFishingExitPopup,
	eFishingPausePopup,
	
	eLevelUpPopup,
	
	eDropItemsPopup,
	
	eQuestPopup,
	eQuestInfoPopup,
	
	eSelectCharacter,
	
	eTipConfigPopup,
	
	// Tutorial Popup
	eTutorialHookingPopup,
	eTutorialFightingPopup,
	eTutorialTensionLowPopup,
	eTutorialTensionHighPopup,
	eTutorialCounterPopup,
	eTutorialStunPopup,
	eTutorialRagePopup,
	eTutorialRage2Popup,
	eTutorialRage3Popup,
	eTutorialRage4Popup,
	eTutorialLandingPopup,
	eTutorialPotionPopup,
	eRetryPopup,
	
	eTermsViewPopup,
	
	
	// SNS
	eMessagePopup,
	
	eReviewPopup,
	eRally,
	eRallyTodayPopup,
	eRallyResultPopup,
	
	eNoticePopup,
	eGuestPlayNoticePopup,
	eDataDownloadPopup,
	
	ePageTipPopup,
	eFishingLoading,
	eFishingExitLoading,
	eFishingKingPopup,
	
	eJewelBoxOpenPopup,
	eItemRemovedPopup,
	
	eEnchantListPopup,
	
	eLevelUpShopPopup,
	eLevelUpShopBuyPopup,
	eLevelUpShopNoticePopup,
	eLevelupNewbieShop,
	
	eEmblemPopup,
	eLuckyBagOpenPopup,
	eAreaLevelSelectPopup,
	eAreaSelectPopup,
	eCouponExchangePopup,
	eGetRewardPopup,
	eCreditPopup,
	
	eMenu,
	
	eVIPInfoPopup,
	eVIPUpgradePopup,
	eAwakenPopup,
    eTreasureTutorialPopup,

    eAdItemPopup,

    ePlayerInfoMoreToolTip,

    eDailyReward,

    eFirstBuyPopup,
    eArchieveGuidePopup,

	/// <summary>
	/// Being last, eNone has the highest value, one more than eArchieveGuidePopup.
	/// </summary>
	eNone,
}

public enum ShopKind
{
	eNormalShop = 0,
	eRecommendItemShop,
	eMaterialShop,
}

public enum ShopState
{
	ePackage = 0,
	eRod,
	eReel,
	eLine,
	eBait,
	eEtc,
	
	eTop,
	eBottom,
	eHat,
	eGlove,
	eShoe,
	
	/// <summary>
	/// eMax is 11, which is the count of the eleven tabs above: six from ePackage to eEtc and five
	/// from eTop to eShoe.
	/// </summary>
	eMax,
}

public enum ItemBoxKind
{
	eJewel = 0,
	eLuckybag,
	eTreasureBox,
}

public enum StatKind
{
	eStr = 0,
	eAgl,
	eLuck,
	eAtk,
	eRegTension,
	ePullForce,
}

// Fish
public enum FishType
{
	ePower = 0,
	eAgi,
	eBalanced,
	
	eBoss,
}

public enum FishSize
{
	eBaby = 0,
	eNormal,
	eBig,
	eHuge,
	eGiant,
	
	/// <summary>
	/// eMax is 5, the number of real sizes. eAll comes after it at 6, so a loop from 0 up to eMax
	/// never reaches it.
	/// </summary>
	eMax,

	// Any size (quest data); never a fish's size.
	eAll,
}
public enum FishGrade
{
	eNormal = 0,
	eHard,
	eSemiBoss,
	eBoss,
	eRare,
    eEvent,

    /// <summary>
    /// eMax is 6, counting eNormal through eEvent. eNone comes after it at 7, in the same way as
    /// FishSize.eAll.
    /// </summary>
    eMax,

    // No grade condition (quest data); never a fish's grade.
    eNone,
}
public enum FishLevel
{
	eNormal = 0,
	eHard,
	
	
}

/// <summary>
/// eNone is 0, so a default or unset RageKind equals eNone.
/// </summary>
public enum RageKind
{
	eNone = 0,
	eStrUp,
	eTensionUp,
	eDefence,
	eDash,
}

public enum FishbookState
{
	eBook = 0,
	eEmblem,
}

public enum TransitionKind
{
	eAlphaOnly = 0,
	eScaleOnly,
	eAlphaScale,
}

// Vending
/// <summary>
/// Values are 0 and 1, so a cast gives the member's position, not a pull count of 1 or 11.
/// </summary>
public enum VendingCount
{
	eOneTime,
	eElevenTime,
}

public enum RankingKind
{
	eTotalPoint,
	eCount,
	
	eKing,
}

public enum RankingPeriod
{
	eWeekly,
	eMonthly,
	eTotal,
	/// <summary>
	/// eMax is 3, the count of the three periods before it.
	/// </summary>
	eMax,
}

// Quest

public enum QuestState
{
	eMain = 0,
	eDailyBingo,
	eChallenge,
}

public enum QuestPopupState
{
	eReward,
	eImmediateComplete,
}

/// <summary>
/// Implicit values start at eNotEnoughGold 0. Adding new members at the end keeps the values of all
/// existing members unchanged.
/// </summary>
public enum WarningState
{
	eNotEnoughGold = 0,
	eNotEnoughCash,
	eNotEnoughLevel,
	eNotEnoughLevel2,
	eNotEnoughVIPGrade,
	eNotEnoughVIPGradeArea,
	eNotEnoughSocialScore,
	eNotEnoughKey,
	
	eOpenTreasureBox,
	eLowLevelForHMode,
	
	eNeedToEquipGears,
	
	eNotEnoughHP,
	
	eNoBait,
	eNoBaitBuyLast,
	eNotRightBait,
	
	eShouldRepairGears,
	eShouldRepairWears,
	
	eNoSelectFriend,
	eNoFriendPleaseInvite,
	
	eNoItemToRepair,
	
	eLockedFishWarning,
	eDifferentFishWarning,
	eNoDeliveryFishSelected,
	eSelectSameFish,
	
	eQuit,
	eIAPFailed,
	eCantPlayOnSuperMode,
	
	eTryLater, // 잠시 뒤 다시 시도해주세요 WillBeRetried
	eUserChanged, // UserIDChange
	eTestFish,
	eDownloadUpdateFailed,
	eLocalDownloadUpdateFailed,
	eRedoRequest,
	eCheckNetworkState,
	eWillEquipQuestPotion,
	eWillEquipReleasePotion,
	
	eVendingConfirm,
	
	eRemoveMailConfirm,
	
	eBingoResetConfirm,
    eTreasureTutorialWarning,

    eFullGearBag,
    eFullWearBag,
    eFullBaitBag,
    eFullEtcBag,
    eFullFishnet,

    eContainsForbidden,

	eRankingNeedsLogin,
	ePayNeedsLogin,
	eGuestLogin,

	eNeedInternetConnection,
    e360InternetOff,
    eFirstBuyInventoryExpand,
}

public enum WarningPopupKind
{
	eBase = 0,
	eRestart,
	eQuit,
	eIAP,
	eRetry,
	eContinue,
	eCheckNetwork,
	eEtcError,
	ePotion,
    eTreasureBox,
}

/// <summary>
/// Values follow declaration order from eInit 0, with tutorial states placed between the play
/// states. Adding a state anywhere shifts every later value, up to eNone at the end.
/// </summary>
public enum FishingState
{
	eInit,
	eEnter,
	eStandby,
	eCasting,
	eFlying,
	eWaiting,
	eHookingTutorial,
	eHooking,
	eFightingTutorial,

	ePotionTutorial,

	eTensionTutorial,

	eFighting,
	
	eCounterTutorial,
	eCounterStunned,
	
	eStunTutorial,
	eStunned,
	
	eRageTutorial,
	eWillRage,
	eRage,
	
	eBackOff,
	eLandingTutorial,
	eLanding,
	
	eFightingTutorialEnding,
	
	eSuccess,
	eRunaway,
	eLineSnapped,

	eClear,
	eNone,
}

public enum LoadingState
{
	eInit,
		
	eTelecomLogo,
	
	eLoadVersion,
	eSelectLogin,
	eLocalLogin,
	
	eInitTime,
	eInitSFX,
	eInitBGM,
	
	eGetCharacterData,
	eGetTextData,
	eGetItemData,
	/// <summary>
	/// eGetItemData through eGetItemData4 are the consecutive values 10 to 13.
	/// </summary>
	eGetItemData2,
    eGetItemData3,
    eGetItemData4,
	eGetFishingData,
	eGetFishData,
	eGetStatData,
	eGetQuestData,

	eLoadPlayerInfo,
	eCreatPlayerInfo,

	eLoadCharacterData,
	eInitPlayerInfo,
	eInitPlayerInfo2,
	
	eGameStart,
}

#endregion

#region Server Related

public enum ScrollViewType
{
	eVerticalAdv = 0,
	eHorizontalAdv,
	eVertical,
	eHorizontal
}

/// <summary>
/// Values run from ePlayer 0 through eLog 10. eGear, eWear, eBait and eEtc are 2 to 5 in that
/// order.
/// </summary>
public enum RecordKey
{
	ePlayer = 0,
	eBingo,
	
	eGear,
	eWear,
	eBait,
	eEtc,
	
	eFish,
	
	eEquip,
	
	eStat,
	eMail,
	
	eLog,
}

public enum ServerErrorType
{
	eLogout = 0,
	eRestart,
	eRetry,
	eWarning,
	eIgnore,
}
#endregion

#region Common Object

public enum ItemGrade
{
	eNormal = 0,
	eAdvanced,
	eRare,
	eLegendary,
	
	/// <summary>
	/// eMax is 4, one past eLegendary.
	/// </summary>
	eMax,
}

public enum ItemGender
{
	eMale = 0,
	eFemale,
	/// <summary>
	/// eNone is 2, but WearGender has only the values 0 and 1. Casting ItemGender.eNone to
	/// WearGender therefore gives a value with no name.
	/// </summary>
	eNone,
}

public enum VIPGrade
{
	eVIP_0 = 0,
	eVIP_1,
	eVIP_2,
	eVIP_3,
	eVIP_4,
	eVIP_5,
	
	/// <summary>
	/// eMax is 6. eVIP_0 to eVIP_5 hold 0 to 5, so each grade's value equals the number in its
	/// name.
	/// </summary>
	eMax,
}

public enum VIPEffect
{
	eCloth = 0,
	ePotion,
	eBait,
	eDiscount,
	eDlvBonus,
	eSizeBonus,
	eHPRegenBonus,
	eEnchantRate,
	eNetBagGift,
	eInvenExpandMax,
}

public enum QuestKind
{
	eMainQuest = 0,
	eBossQuest,
	eBingoQuest,
	eHardmodeQuest,
}
#endregion

#region SFX, AOT Related
public enum SFXKey
{
	eMenuOK = 0,
	eMenuPopup,
	eMenuWarning,
	eMenuSelect,
	eUseMoney,
	eRewardMedium,
	ePaper,
	eItemDrop,
	eItemGet,
	eItemToken,
	
	eSmithProgress,
	eEnchantSuccess,
	eEnchantFailed,
	eEquip,
	eItemRepair,
	eSellFish,
	eBonusFish,
	
	eQuestActivated,
	eQuestComplete,
	
	eLevelUp,
	eReleaseBuff,

	eCastingSwing,
	eCastingFly,
	eCastingSink,
	eCastingPoint,
	eBite,

	eHookLevelChanged,
	eHookLevelNone,
	eHookLevelPerfect,
	eHookingSuccess,
	eHookingFailed,

	eWinding,
	eRelease,
	eBackOff,
		
	eHighTensionWarning,
	eHighTensionWarningLoop,
	
	eLowTension,
	/// <summary>
	/// eHighTension1 through eHighTension6 are the consecutive values 37 to 42.
	/// </summary>
	eHighTension1,
	eHighTension2,
	eHighTension3,
	eHighTension4,
	eHighTension5,
	eHighTension6,
	
	eRageWarning,
	
	eCounterSuccess,
	eCritical,
	
	eTimer,
	eLandingTimer,
 
	ePullupSmall,
	ePullupBig,
	eFishFlop,
	eFishingCut,
	eFishingFailed,

	/// <summary>
	/// eSFXMAX is 53, one past eFishingFailed, so it equals the number of sound keys declared above
	/// it.
	/// </summary>
	eSFXMAX,
}

#endregion

#region UI Related
/// <summary>
/// The members form a 3x3 grid in row order. Value / 3 gives the row and value % 3 the column; for
/// example, Right is 5, which is row 1, column 2.
/// </summary>
public enum ScreenPosition
{
	UpperLeft = 0,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}

public enum RewardFrom
{
	eTreasureBox = 0,
	eFishingDropItem,
	eAttendance,
	eEtc,
}

/// <summary>
/// Member names are texture names: GUIKey.x.ToString() is passed to getTexture/getTexStyle.
/// </summary>
public enum GUIKey
{
	/// <summary>
	/// Renaming a member changes the texture name that is looked up, so each name must match a
	/// texture name exactly.
	/// </summary>
	btn_firstbuy,
	btn_shortcut_bg,
	btn_shortcut_choose,
	btn_shortcut_reinforce,
	btn_shortcut_shop,
	crown_100x80,
	frame_O_eff,
	img_pop_bg2,
	img_scroll_level_bg,
	img_scroll_level_gage,
	img_useralert_bg,
	thum_bannernum,
	thum_bannernum_bg,
	vip_infobg,
}

/// <summary>
/// Bit flags of an item's iTag_. 1 alone means no tag; limited and bonus are exclusive overlays.
/// </summary>
public enum ItemTags
{
	/// <summary>
	/// The values are powers of two, so tags combine with bitwise OR. For example, _HOT | _SALE is
	/// 12, and (tags &amp; _NEW) != 0 tests a single flag.
	/// </summary>
	_NONE = 1,
	_BONUS = 2,
	_HOT = 4,
	_SALE = 8,
	_NEW = 16,
	_LIMITED = 32,
}
#endregion

#region Tutorial Related
public enum TutorialFightingState
{
	eNotice1 = 0,
	eNotice2,
	
	eHP,
	
	eTensionYellow1,
	eTensionYellow2,
	eTensionYellow3,
	
	eTensionRed,
	
	eTensionWhite,
	
	eFirstSuccess,
	
	eTimeLine1,
	eTimeLine2,
	
	eStun,
	
	/// <summary>
	/// eMax is 12, the count of steps from eNotice1 to eStun.
	/// </summary>
	eMax,
}

public enum TreasureTutorialStep
{
	eFirstFishing = 0,
	eSecondFishing,
	eThirdFishing,
	eWillEnchant,
	eTutorialReward,
	eTutorialDidOpenBox,
	eTutorialShop,
}
#endregion

public enum LevelUpShopNoticeType
{
	eWillClose = 0,
	ePurchased,
}

public enum SIMType
{
	None = 0,
	China_Mobile,
	China_Unicom,
	China_Telecom,
	Else,
}

#region AdMob Related
public enum GADInAppResolution
{
    RESOLUTION_SUCCESS   = 0,
    RESOLUTION_FAILURE   = 1,
    RESOLUTION_INVALID_PRODUCT = 2,
    RESOLUTION_CANCELLED = 3,
    
}

/// <summary>
/// Numbering starts at 1, so the default value 0 of a GADBannerSize field matches no named size.
/// </summary>
public enum GADBannerSize
{
    /// iOS - 320x50, Android - Dynamic width x 50dp, Windows - 300x50.
    BANNER = 1,
    SMART_BANNER = 2,

    /// iOS - 468x60, Android - Dynamic width x 60dp, Windows - 468x60.
    FULL_BANNER = 3,
    
    /// iOS - 728x90, Android - Dynamic width x 90dp, Windows - 728x90.
    LEADERBOARD = 4,
    
    /// iOS - 300x250, Android - 300x250, Windows - 300x250.
    MEDIUM_RECTANGLE = 5,
}

#endregion

#region PelnoNix
public enum LoginKind
{
	eNone = 0,
	eGuest,
	e360,
}
#endregion

public enum PageTipState
{
	eRanking = 0,
	eFriendList,
	
	eTreasureIsland,
	
	eCretaLowLevel,
	eCretaEvent,
	
	eHardLevel,
}

public enum LvUpPopupShopBtnDest
{
	eGoSelectShop = 0,
	eGoToolShop,
	eGoClothShop,
}

public enum Language
{
	eKR = 0,
	eUS,
	eJP,
	eCN,
	
	/// <summary>
	/// eMax is 4, the count of the four languages.
	/// </summary>
	eMax,
}

// To disable quality setting above level 2(high)
public enum VisualQuality
{
	eLow = 0,
	eMedium,
	eHigh,
}

public enum PurchaseKind
{
	/// <summary>
	/// Later members count up from 9010: SDK360 is 9011, SDKAgency 9012, Cheat 9013, Supplement
	/// 9014 and ServerRedo 9015. A default PurchaseKind of 0 matches no member.
	/// </summary>
	None = 9010,
	SDK360,
	SDKAgency,
	Cheat,
	Supplement,
	ServerRedo,
}

public enum Payment360Result
{
	/// <summary>
	/// eSuccess is 0, so a default Payment360Result equals eSuccess.
	/// </summary>
	eSuccess = 0,
	eFailed,
    eOngoing,
	eCanceled,
}

public enum WearGender
{
	eMale,
	eFemale
}

public enum InitialSize
{
	//768 x 1024(4:3)
	eFullScreen = 0,
	
	//768 x 1152(2:3)
	eFullWidth,
	
	//576 x 1024(9:16)
	eFullHeight,
}

public enum ExpandState
{
	eNormal = 0,
	eNotEnoughMoney,
	eNotEnoughVip,
}

public enum SpecialEffectType
{
	eProtect,
	eSuccess,
}
public enum SpecialUseType
{
    eReinforce = 0,
    eCompose
}
public enum TARGET
{
    /// <summary>
    /// eLIVE is 0, so an unset TARGET equals eLIVE. The other members run up to eRelease at 4.
    /// </summary>
    eLIVE,
    eQA,
    eSALES,
    eDEV,
    eRelease
}

/// <summary>
/// Region of the device (PluginManager.Country). eNone is 0, so an unset country is not eSE.
/// </summary>
public enum Continent
{
	eNone = 0,
	eSE,
}


/// <summary>
/// Any parameterless method or lambda that returns nothing can be assigned to this delegate type.
/// </summary>
public delegate void EventHandlerFunction();
