/*
 * Coupon record read from XML: after the wear fields it marks itself as a countable coupon and
 * reads a gender plus a map from item name to required count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

//=====================================================
public class CouponData : WearData
{
	public Dictionary<string, PInt> pWears_ = new Dictionary<string, PInt>();
	
	public ItemGender iGender_ = ItemGender.eNone;
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eWear;
		iType3_ = ContentTypeDepth3.eCoupon;
		
		// A missing sex attribute is read as "c".
		iGender_ = ItemData.ParseItemGender(XMLManager.sGetAttribute(pNode, "sex", "c"));
		
		XmlNode pItems = pNode["items"];
		foreach(XmlNode pN in pItems)
		{
			string sName = XMLManager.sGetAttribute(pN, "name");
			int iCount = XMLManager.iGetAttribute(pN, "count");
			// Each child of "items" adds one entry; Dictionary.Add throws on a repeated name.
			pWears_.Add(sName, new PInt("coupon", iCount));
		}
		
		bCountable_ = true;
	}
	
	public override string getColoredLevelName(int iLevelInstance = 0)
	{	
		return getColoredName();
	}
	
	public int getNeedCount(string sName)
	{
		// Names not in the map give 0.
		if(pWears_.ContainsKey(sName)) return pWears_[sName].iRealValue;
		return 0;
	}
}
