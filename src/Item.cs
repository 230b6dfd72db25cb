using UnityEngine;

//===============================================================
[System.Serializable]
public class Item : Content
{
	public PInt								iCount_ = new PInt("itemcount", 1, false);
	public PFloat							fDurability_ = new PFloat("durability", 0f, false);
	public int								iPosition_ = 0;
	
	public ItemData data { get { return (ItemData)pContentData_; } set { pContentData_ = value; } }
	
	/// <summary>
	/// A new item of the kind its data belongs to, set up with that data and full durability;
	/// null for a name no data table knows.
	/// </summary>
	public static Item InitItemWithName(string sName)
	{
		ItemData pData = DataManager.shared.getItemDataByName(sName);
		if(Ex.IsDataNull(pData)) return null;
		
		Item pItem = null;
		switch(pData.iType3_)
		{
		case ContentTypeDepth3.eRod:		{ Rod p = new Rod(); p.init((RodData)pData); pItem = p; } break;
		case ContentTypeDepth3.eReel:		{ Reel p = new Reel(); p.init((ReelData)pData); pItem = p; } break;
		case ContentTypeDepth3.eLine:		{ Line p = new Line(); p.init((LineData)pData); pItem = p; } break;
		case ContentTypeDepth3.eTop:		{ Top p = new Top(); p.init((WearData)pData); pItem = p; } break;
		case ContentTypeDepth3.eBottom:		{ Bottom p = new Bottom(); p.init((WearData)pData); pItem = p; } break;
		case ContentTypeDepth3.eHat:		{ Hat p = new Hat(); p.init((WearData)pData); pItem = p; } break;
		case ContentTypeDepth3.eGlove:		{ Glove p = new Glove(); p.init((WearData)pData); pItem = p; } break;
		case ContentTypeDepth3.eShoe:		{ Shoe p = new Shoe(); p.init((WearData)pData); pItem = p; } break;
		case ContentTypeDepth3.eCoupon:		{ Coupon p = new Coupon(); p.init((CouponData)pData); pItem = p; } break;
		case ContentTypeDepth3.eBait:		{ Bait p = new Bait(); p.init((BaitData)pData); pItem = p; } break;
		case ContentTypeDepth3.eEStone:		{ EStone p = new EStone(); p.init((EStoneData)pData); pItem = p; } break;
		case ContentTypeDepth3.eEMaterial:	{ EMaterial p = new EMaterial(); p.init((EMaterialData)pData); pItem = p; } break;
		case ContentTypeDepth3.eAMaterial:	{ AMaterial p = new AMaterial(); p.init((AMaterialData)pData); pItem = p; } break;
		case ContentTypeDepth3.eSpecial:	{ Special p = new Special(); p.init((SpecialData)pData); pItem = p; } break;
		case ContentTypeDepth3.eToken:		{ Token p = new Token(); p.init((TokenData)pData); pItem = p; } break;
		case ContentTypeDepth3.eShip:		{ Ship p = new Ship(); p.init((ShipData)pData); pItem = p; } break;
		case ContentTypeDepth3.ePotion:		{ Potion p = new Potion(); p.init((PotionData)pData); pItem = p; } break;
		case ContentTypeDepth3.eLuckyBag:	{ LuckyBag p = new LuckyBag(); p.init((LuckyBagData)pData); pItem = p; } break;
		case ContentTypeDepth3.eBlueprint:	{ Blueprint p = new Blueprint(); p.init((BlueprintData)pData); pItem = p; } break;
		case ContentTypeDepth3.eKey:		{ Key p = new Key(); p.init((KeyData)pData); pItem = p; } break;
		case ContentTypeDepth3.eTreasureBox:{ TreasureBox p = new TreasureBox(); p.init((TreasureBoxData)pData); pItem = p; } break;
		default:
			// Gold, cash, hook, exp and packages are plain items over their data.
			pItem = new Item();
			pItem.data = pData;
			pItem.init();
			break;
		}
		
		pItem.fDurability_.setValue(pData.fDurability_.fRealValue);
		return pItem;
	}
	
	/// <summary>
	/// Gear and wear (not coupons) that have lost durability.
	/// </summary>
	public static bool CanRepair(Item pItem)
	{
		return HasDurability(pItem) && pItem.fDurability_.fRealValue < pItem.data.fDurability_.fRealValue;
	}
	
	/// <summary>
	/// Equipped piece that is running low (a fifth of its durability or less): the repair button turns orange.
	/// </summary>
	public static bool NeedToRepair(Item pItem)
	{
		return HasDurability(pItem) && pItem.fDurability_.fRealValue <= pItem.data.fDurability_.fRealValue * 0.2f;
	}
	
	/// <summary>
	/// Worn out: fishing is refused until it is repaired.
	/// </summary>
	public static bool ShouldRepair(Item pItem)
	{
		return HasDurability(pItem) && pItem.fDurability_.fRealValue <= 0f;
	}
	
	static bool HasDurability(Item pItem)
	{
		if(Ex.IsContentNull(pItem)) return false;
		if(pItem.data.iType3_ == ContentTypeDepth3.eCoupon) return false;
		return (pItem.data.iType2_ == ContentTypeDepth2.eGear || pItem.data.iType2_ == ContentTypeDepth2.eWear)
			&& pItem.data.fDurability_.fRealValue > 0f;
	}
	
	public string getDurabilityStr()
	{
		return (int)fDurability_.fViewValue + "/" + (int)data.fDurability_.fViewValue;
	}
	
	/// <summary>
	/// Gold for the missing durability: one point costs the item's level.
	/// </summary>
	public virtual int getRepairCost()
	{
		float fMissing = Mathf.Max(0f, data.fDurability_.fRealValue - fDurability_.fRealValue);
		return Mathf.CeilToInt(fMissing * Mathf.Max(1, getMinLevel()));
	}
}
