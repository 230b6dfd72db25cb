/*
 * Each schedule is read once from its XML node and then only queried: ItemData.updateSchedule
 * checks hasItem and copies the bounds and the discount rate onto a listed item.
 */
using System;
using System.Globalization;
using System.Xml;

//===============================================================
// A sale period (yyyyMMddHHmmss bounds) that takes fDiscount_ percent off the listed items.
public class ItemSaleSchedule
{
	public DateTime							pBegin_;
	public DateTime							pEnd_;
	public float							fDiscount_ = 0f;
	public string[]							pItems_ = null;
	
	public ItemSaleSchedule(XmlNode pNode)
	{
		pBegin_ = ParseDate(XMLManager.sGetAttribute(pNode, "start"));
		pEnd_ = ParseDate(XMLManager.sGetAttribute(pNode, "end"));
		fDiscount_ = XMLManager.fGetAttribute(pNode, "discount", 0f);
		// Spaces are stripped before the split, so "a, b" gives "a" and "b"; an empty list gives a
		// single empty name.
		pItems_ = XMLManager.sGetAttribute(pNode, "items", string.Empty).Replace(" ", string.Empty).Split(',');
	}
	
	public static DateTime ParseDate(string sDate)
	{
		return DateTime.ParseExact(sDate, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
	}
	
	public bool isScheduledDate(DateTime pDate)
	{
		// The start is inclusive and the end exclusive, so a date equal to pEnd_ is already
		// outside the sale.
		return pDate >= pBegin_ && pDate < pEnd_;
	}
	
	public bool hasItem(string sName)
	{
		return Array.IndexOf(pItems_, sName) >= 0;
	}
}
