using System;
using System.Xml;

/// <summary>
/// A bonus rate that holds from start (inclusive) to end (exclusive), dates as yyyyMMddHHmmss.
/// </summary>
public class BonusDate
{
	public DateTime					pStart_;
	public DateTime					pEnd_;
	public float					fRate_ = 0f;

	public BonusDate(XmlNode pNode)
	{
		pStart_ = DateTime.ParseExact(XMLManager.sGetAttribute(pNode, "start"), "yyyyMMddHHmmss", null);
		pEnd_ = DateTime.ParseExact(XMLManager.sGetAttribute(pNode, "end"), "yyyyMMddHHmmss", null);
		fRate_ = XMLManager.fGetAttribute(pNode, "rate", 0f);
	}

	public float getBonusRate(DateTime pNow)
	{
		if(pNow >= pStart_ && pNow < pEnd_) return fRate_;
		return 0f;
	}
}
