using System;
using System.Collections.Generic;
using System.Xml;

//===============================================================
// Event items that are taken from every bag once pDate_ (yyyyMMddHHmmss) has passed.
public class EventItemRemove
{
	public DateTime							pDate_;
	public List<string>						pItems_ = new List<string>();
	
	public EventItemRemove(XmlNode pNode)
	{
		pDate_ = ItemSaleSchedule.ParseDate(XMLManager.sGetAttribute(pNode, "date"));
		foreach(string sItem in XMLManager.sGetAttribute(pNode, "items", string.Empty).Split(','))
		{
			string sName = sItem.Trim();
			if(sName.Length > 0) pItems_.Add(sName);
		}
	}
}
