using UnityEngine;
using System.Xml;

//===============================================================
// A pack of cash (bought with real money), gold or hooks (bought with cash), possibly with a
// bonus of another kind. Also the plain "gold"/"cash"/"hook" entries DataManager makes itself.
public class CashData : ItemData
{
	public CashType							iCashType_ = CashType.eCash;
	public PInt								iAmount_ = new PInt("cashamount", 0, false);
	public CashType							iBonusType_ = CashType.eNone;
	public PInt								iBonusAmount_ = new PInt("cashbonusamount", 0, false);
	public int								iBuyLimit_ = 0;			// 0: no limit
	public bool								bFirstGift_ = false;	// first purchase gives a gift
	public bool								bPresentOnly_ = false;	// not listed in the cash shop
	public bool								bCashShopView_ = true;
	
	public CashData():base(){}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		
		iCashType_ = ParseCashType(XMLManager.sGetAttribute(pNode, "cashtype", "cash"));
		iAmount_.setValue(XMLManager.iGetAttribute(pNode, "amount", 0));
		iBonusType_ = ParseCashType(XMLManager.sGetAttribute(pNode, "bonustype", "none"));
		iBonusAmount_.setValue(XMLManager.iGetAttribute(pNode, "bonusamount", 0));
		iBuyLimit_ = XMLManager.iGetAttribute(pNode, "buylimit", 0);
		bFirstGift_ = XMLManager.bGetAttribute(pNode, "firstgift", false);
		bPresentOnly_ = XMLManager.bGetAttribute(pNode, "presentonly", false);
		bCashShopView_ = XMLManager.bGetAttribute(pNode, "cashshopview", true);
		bCountable_ = true;
		
		// Cash packs are store products, like PackageData.
		bIAP_ = XMLManager.bGetAttribute(pNode, "iap", iCashType_ == CashType.eCash);
		sProductID_ = XMLManager.sGetAttribute(pNode, "channelproductid", null);
		sTelecomProductID_ = XMLManager.sGetAttribute(pNode, "channelproductid", null);
		sUnicomProductID_ = XMLManager.sGetAttribute(pNode, "unicomproductid", null);
		sMobileProductID_ = XMLManager.sGetAttribute(pNode, "mobileproductid", null);
		sChannelProductID_ = XMLManager.sGetAttribute(pNode, "channelproductid", null);
		fCashPrice_ = XMLManager.fGetAttribute(pNode, "googleprice", 0f);
		fOriginalCashPrice_ = XMLManager.fGetAttribute(pNode, "googleoriginalprice", 0f);
		sCashCurrency_ = XMLManager.sGetAttribute(pNode, "googlecurrency", "KRW");
		
		setType();
	}
	
	public static CashType ParseCashType(string sType)
	{
		string sT = sType.ToLower();
		if(sT.Contains("gold")) return CashType.eGold;
		if(sT.Contains("hook")) return CashType.eHook;
		if(sT.Contains("cash")) return CashType.eCash;
		return CashType.eNone;
	}
	
	/// <summary>
	/// Every pack is money of type eCash; the depth-3 type says what it gives (what
	/// Inventory.addItem turns into currency or hooks).
	/// </summary>
	public void setType()
	{
		bMoney_ = true;
		iType1_ = ContentTypeDepth1.eItem;
		iType2_ = ContentTypeDepth2.eCash;
		if(iCashType_ == CashType.eGold) iType3_ = ContentTypeDepth3.eGold;
		else if(iCashType_ == CashType.eHook) iType3_ = ContentTypeDepth3.eHook;
		else iType3_ = ContentTypeDepth3.eCash;
	}
	
	public override string getColoredLevelName(int iLevelInstance = 0)
	{
		return getColoredName();
	}
	
	// Purchases are counted in the "buycash_<name>" stat.
	public bool canBuyMore()
	{
		return iBuyLimit_ <= 0 || StatManager.shared.getStatValue("buycash_" + sName_) < iBuyLimit_;
	}
	
	// Same key as PlayerManager.giveFirstBuyReward.
	public bool canGetFirstBuyReward()
	{
		return StatManager.shared.getStatValue("firstbuy_" + sName_.Replace("sale_", string.Empty)) == 0;
	}
	
	public bool haveBonus()
	{
		return iBonusType_ != CashType.eNone && iBonusAmount_.iRealValue > 0;
	}
	
	/// <summary>
	/// Pays the bonus that comes with a bought pack.
	/// </summary>
	public void getBonus()
	{
		if(!haveBonus()) return;
		
		if(iBonusType_ == CashType.eCash)
			PlayerManager.shared.updateCash(iBonusAmount_.iRealValue, "bonus_" + sName_);
		else if(iBonusType_ == CashType.eGold)
			PlayerManager.shared.updateGold(iBonusAmount_.iRealValue, "bonus_" + sName_);
		else if(iBonusType_ == CashType.eHook)
			PlayerManager.shared.getHP(iBonusAmount_.iRealValue, true);
	}
}
