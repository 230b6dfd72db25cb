/*
 * Reads a wearable item from XML: the shared item fields first, then its model part (the item name
 * when absent), colour key, luck and sex, and marks it as wear. canExchange scans every loaded
 * coupon that lists this wear and compares the player's count of that coupon with what the coupon
 * needs for it.
 */
using UnityEngine;
using System;
using System.Xml;

//===============================================================
[Serializable]
public class WearData : ItemData
{
	public string							sPart_ = string.Empty;	// model part name
	public string							sColor_ = string.Empty;	// text key of the colour
	public float							fLuck_ = 0f;
	public WearGender						iWearSex_ = WearGender.eMale;
	
	public WearData() : base() {}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eWear;
		
		sPart_ = XMLManager.sGetAttribute(pNode, "part", sName_);
		sColor_ = XMLManager.sGetAttribute(pNode, "color", string.Empty);
		fLuck_ = XMLManager.fGetAttribute(pNode, "luck", 0f);
		iWearSex_ = ParseWearGender(XMLManager.sGetAttribute(pNode, "sex", "male"));
	}
	
	public static WearGender ParseWearGender(string sSex)
	{
		// Any "f" anywhere gives female, so "female" and "F" both do; every other text, "male"
		// included, is male.
		return sSex.ToLower().Contains("f") ? WearGender.eFemale : WearGender.eMale;
	}
	
	/// <summary>
	/// The player holds enough of a coupon that trades for this wear.
	/// </summary>
	public bool canExchange()
	{
		foreach(CouponData pCoupon in DataManager.shared.pCouponDatas_.Values)
		{
			if(pCoupon.pWears_.ContainsKey(sName_)
				&& PlayerManager.shared.getItemCountByName(pCoupon.sName_) >= pCoupon.getNeedCount(sName_))
				return true;
		}
		return false;
	}
}
