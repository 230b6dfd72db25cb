using UnityEngine;
using System;
using System.Xml;

//===============================================================
[Serializable]
public class ItemData : ContentData
{
	public ItemGrade						iGrade_ = ItemGrade.eNormal;
	public VIPGrade							iMinVipGrade_ = VIPGrade.eVIP_0;
	public int								iTag_ = (int)ItemTags._NONE;
	public bool								bShow_ = true;
	public bool								bSale_ = true;
	public bool								bMoney_ = false;
	public string							sGetFrom_ = "eShop";
	public string							sSaleLimitTime_ = string.Empty;	// yyyyMMddHHmmss
	public int								iDailyLimit_ = 0;				// 0: no daily limit
	
	// Full durability of gear and wear; the item's own fDurability_ counts down from it.
	public PFloat							fDurability_ = new PFloat("durability", 0f, false);
	
	// Set when the piece belongs to a set, and whether that whole set is equipped now.
	public SetData							pSetData_ = null;
	public bool								bEquipCompleteSet_ = false;
	
	// Event items are taken away on pFireDate_ (DataManager.checkEventItemRemove).
	public bool								bEvent_ = false;
	public DateTime							pFireDate_;
	
	public ItemData() : base() {}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType1_ = ContentTypeDepth1.eItem;
		
		iGrade_ = ParseItemGrade(XMLManager.sGetAttribute(pNode, "grade", "normal"));
		iMinVipGrade_ = VIPData.ParseVIPGrade(XMLManager.sGetAttribute(pNode, "minvipgrade", string.Empty));
		iTag_ = XMLManager.iGetAttribute(pNode, "tag", (int)ItemTags._NONE);
		bShow_ = XMLManager.bGetAttribute(pNode, "show", true);
		bSale_ = XMLManager.bGetAttribute(pNode, "sale", true);
		bMoney_ = XMLManager.bGetAttribute(pNode, "money", false);
		sGetFrom_ = XMLManager.sGetAttribute(pNode, "getfrom", "eShop");
		sSaleLimitTime_ = XMLManager.sGetAttribute(pNode, "saletime", string.Empty);
		iDailyLimit_ = XMLManager.iGetAttribute(pNode, "dailylimit", 0);
		
		fDurability_.setValue(XMLManager.fGetAttribute(pNode, "durability", 0f));
	}
	
	/// <summary>
	/// For sale, and the player has the level and the money for the given bundle.
	/// </summary>
	public virtual bool canBuy(int iBundle)
	{
		return bSale_ && PlayerManager.shared.isEnoughLevelFor(this) && PlayerManager.shared.haveEnoughMoneyFor(this, iBundle);
	}
	public bool canBuy() { return canBuy(0); }
	
	#region daily limit
	// The count bought today and the day it belongs to are kept as stats.
	static int Today() { return (int)(TimeManager.shared.getCurrDateTime().Date - new DateTime(2000, 1, 1)).TotalDays; }
	
	int getBoughtAmountToday()
	{
		if(StatManager.shared.getStatValue("buyday_" + sName_) != Today()) return 0;
		return StatManager.shared.getStatValue("buytoday_" + sName_);
	}
	
	public bool canBuyMoreToday(int iBundle)
	{
		if(iDailyLimit_ <= 0) return true;
		return getBoughtAmountToday() + getRealBundle(iBundle) <= iDailyLimit_;
	}
	
	public void updateBoughtAmountToday(int iCount)
	{
		if(iDailyLimit_ <= 0) return;
		int iBought = getBoughtAmountToday() + iCount;
		StatManager.shared.setStatValue("buyday_" + sName_, Today(), true);
		StatManager.shared.setStatValue("buytoday_" + sName_, iBought, true);
	}
	#endregion
	
	/// <summary>
	/// Applies the running sale schedule: a scheduled item is discounted by its rate, any other
	/// goes back to its own price.
	/// </summary>
	public void updateSchedule(ItemSaleSchedule pSchedule)
	{
		if(pSchedule != null && pSchedule.hasItem(sName_))
		{
			bDiscount_ = true;
			pDiscountBegin_ = pSchedule.pBegin_;
			pDiscountEnd_ = pSchedule.pEnd_;
			fDiscountedPrice_.setValue(fPrice_.fRealValue * (100f - pSchedule.fDiscount_) * 0.01f);
		}
		else
		{
			bDiscount_ = false;
			fDiscountedPrice_.setValue(fPrice_.fRealValue);
		}
	}
	
	#region set
	public void connectSetData(SetData pSetData) { pSetData_ = pSetData; }
	
	public bool isSet() { return pSetData_ != null; }
	
	/// <summary>
	/// Rechecks whether every part of this item's set is equipped and keeps the answer.
	/// </summary>
	public bool equipCompleteSet()
	{
		bEquipCompleteSet_ = isSet() && PlayerManager.shared.equipCompleteSet(pSetData_.pItems_);
		return bEquipCompleteSet_;
	}
	#endregion
	
	// Free for the current quest step; the quest items override this.
	public virtual bool isQuestSale() { return false; }
	
	/// <summary>
	/// By word: "legend", "rare", "adv"; anything else is normal.
	/// </summary>
	public static ItemGrade ParseItemGrade(string sGrade)
	{
		if(string.IsNullOrEmpty(sGrade)) return ItemGrade.eNormal;
		string sG = sGrade.ToLower();
		if(sG.Contains("legend")) return ItemGrade.eLegendary;
		if(sG.Contains("rare")) return ItemGrade.eRare;
		if(sG.Contains("adv")) return ItemGrade.eAdvanced;
		return ItemGrade.eNormal;
	}
	
	/// <summary>
	/// "f"/"female" and "m"/"male"; "c" (common) or anything else is eNone.
	/// </summary>
	public static ItemGender ParseItemGender(string sGender)
	{
		if(string.IsNullOrEmpty(sGender)) return ItemGender.eNone;
		string sG = sGender.ToLower();
		if(sG.Contains("f")) return ItemGender.eFemale;
		if(sG.Contains("m")) return ItemGender.eMale;
		return ItemGender.eNone;
	}
}
