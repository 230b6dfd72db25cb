/// <summary>
/// Enumerations and one delegate type that other code uses for states, kinds, currencies, buttons
/// and content categories; none of it runs logic. Several enums end in an eMax or eNone member
/// placed after the real values, so it can act as a count or a no-value marker, and a few pin
/// members to explicit integers so stored or exchanged numbers keep their meaning.
/// </summary>
public enum ArchieveGuideState
{
	Stun,
	Counter,
	Image
}

public enum AwakenAuraKind { eWhite, eScalet, eRed, eThunder, eNone }

/// <summary>
/// Its first three members share names and order with CashShopState, so both give eHook 0, eGold 1
/// and eCash 2, and a cast between them keeps the name.
/// </summary>
public enum CashType
{
	eHook,
    eGold,
    eCash,
	eNone
}

public enum CategoryKind { eCategory, eSet, eGroup }

/// <summary>
/// eMax is 2, the number of members before it.
/// </summary>
public enum CharacterType { ePoong, eMyoung, eMax }

public enum CharacterState
{
	eStandWithGear,
	eStandWithoutGear,
	
	eFishingEnter,
	eFishingIdle,
	eFishingCasting,
	eFishingThrow,
	
	eGearOnly,
	eHidden,
	
	eEnding1,
	eEnding2,
	eFailed1,
	eFailed2,
	
	eGotGlove,
	eGotHat,
	eGotWear,
	
	eBGOnly
}

public enum ConfirmType
{
    eItem,
    eWear,
    eCoupon
}

public enum AccountType
{
	/// <summary>
	/// The values jump from 5 to 11, so casting any integer from 6 to 10 gives a value with no
	/// named member.
	/// </summary>
	ANONYMOUS		= 0,
	REGISTERED		= 1,
	SINA_WEIBO		= 2,
	QQ				= 3,
	QQ_WEIBO		= 4,
	ND91			= 5,
	TYPE1			= 11,
	TYPE2			= 12,
	TYPE3			= 13,
	TYPE4			= 14,
	TYPE5			= 15,
	TYPE6			= 16,
	TYPE7			= 17,
	TYPE8			= 18,
	TYPE9			= 19,
	TYPE10			= 20
}

public enum Anchor
{
	eUL,
	eUC,
	eUR,
	eML,
	eMC,
	eMR,
	eLL,
	eLC,
	eLR,
	eNone,
	eFull,
}

public enum AndroidDialogResult
{
	YES	= 0,
	NO	= 1,
	
	RATED	= 2,
	REMIND	= 3,
	
	DECLINED= 4,
	
	CLOSED = 5
}

public enum AndroidMonth
{
	/// <summary>
	/// Numbering starts at 0, so a month counted from 1 must have 1 subtracted before casting;
	/// DECEMBER is 11.
	/// </summary>
	JANUARY = 0,
	FEBRUARY = 1,
	MARCH = 2,
	APRIL = 3,
	MAY = 4,
	JUNE = 5,
	JULY = 6,
	AUGUST = 7,
	SEPTEMBER = 8,
	OCTOBER = 9,
	NOVEMBER = 10,
	DECEMBER = 11,
}

/// <summary>
/// eMax equals the count of the entries before it; eSpecial and eYA follow it.
/// </summary>
public enum AreaKind { eKR, eSP, eNA, ePT, eMS, eSE, eETC, eMax, eSpecial, eYA }
/// <summary>
/// eMax is 2, the count of eNormal and eHard.
/// </summary>
public enum AreaLevel { eNormal, eHard, eMax }

public enum Btn
{
	eA01,
	eA02,
	eA03,
	eA04,

	eB01,
	eB02,
	eB03,
	eB04,
	eB06,
	eB07,
	
	eC01,
	eC02,
	eC03,
	
	eNext,
	eNext_G,
	
	/// <summary>
	/// Counting eA01 through eNext_G gives 15, so eMAX is 15; the aliases below reuse earlier
	/// values and leave that count unchanged.
	/// </summary>
	eMAX,

	// Other names of existing styles (pCommonBtn_ holds only the 15 above): enabled/disabled pairs.
	eCTA = eNext,
	eCTA_Disable = eNext_G,
	eBlue = eNext,
	eBlueDisable = eNext_G,
	eF01 = eNext,
	eDisable = eNext_G,
	eOK = eNext,
	eNone = eNext_G,
	eA05 = eA04,
	e150x60 = eA02,
	e150x60_INACTIVE = eA04,
}

public enum BaitGrade { eNormal, eAdvanced, eRare }

public enum CauseOfFailure
{
	eHookingTimeout,
	eHookingNone,
	eTensionHigh,
	eTensionLow,
	eLineRelease,
	eFishingTimeout
}

public enum COUNTRY
{
	/// <summary>
	/// Values are fixed explicitly, so the order of members can change without changing stored
	/// numbers.
	/// </summary>
	eKR = 0,
	eCN = 1,
	eTW = 2,
	eUS = 3,
	eRU = 4,
	eJP = 5
}

public enum CashShopState
{
	eHook,
	eGold,
	eCash
}

public enum ContentTypeDepth1
{
	eNone,
	
	eFish,
	eCharacter,
	eArea,
	eItem,
	
	/// <summary>
	/// eMax is 5, one past eItem; counting eNone as a slot, it is the number of real members plus
	/// one.
	/// </summary>
	eMax
}

public enum ContentTypeDepth2
{
	eNone,
	
	eGear,
	eWear,
	eBait,
	eEtc,
	eCurrency,
	eFish,
	eCharacter,
	eArea,
	eJewel,
	eShip,
	eCash,
	ePackage,
	eEXP,
	/// <summary>
	/// eMax is 14 here.
	/// </summary>
	eMax
}

public enum ContentTypeDepth3
{
	eNone,
	
	eFish,
	eCharacter,
	eArea,
	
	eBait,
	eJewel,
	eAMaterial,
	eEStone,
	eEMaterial,
	eCoupon,
	eShip,
	eToken,
	eSpecial,
	
	eRod,
	eReel,
	eLine,
	
	eHat,
	eTop,
	eBottom,
	eGlove,
	eShoe,
	
	eHook,
	
	eGold,
	eCash,
	ePotion,
	ePackage,
	eLuckyBag,
	eEXP,
	eBlueprint,
	eKey,
	eTreasureBox,
	
	/// <summary>
	/// eMax is 31 here.
	/// </summary>
	eMax
}

public enum DamageType
{
	eNormal,
	eSkill,
	eCritical
}

/// <summary>
/// eNone is 4, after the four directions.
/// </summary>
public enum CounterDir { eUP, eRight, eDown, eLeft, eNone }

public enum CurrencyPos { eHead, eTail }

/// <summary>
/// eMax is 2, the count of eCoin and eCash.
/// </summary>
public enum CurrencyType { eCoin, eCash, eMax }

/// <summary>
/// Any method that takes one CEvent and returns void can be assigned to this type.
/// </summary>
public delegate void DataEventHandlerFunction(CEvent e);

public enum EMaterialKind { eBone, ePearl }

public enum EnchantPopupState
{
	eWait,
	eActionSuccess,
	eActionFailedConfirm,
	eConfirm,
	eReinforceAction,
	eResultWait,
}

public enum EnchantResult { eSuc, eFail }
