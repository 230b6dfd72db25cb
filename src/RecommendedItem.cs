using UnityEngine;
using System.Xml;

/// <summary>
/// One item the game may recommend after a failed catch, with its weight. fCurrRate_ is the
/// chance of a recommendation now: it grows with each failure and goes back to 0 when one is
/// made.
/// </summary>
public class RecommendedItem
{
	public static float fCurrRate_;

	public string sName_;
	public float fRate_;

	public void init(XmlNode pN)
	{
		sName_ = XMLManager.sGetAttribute(pN, "name", null);
		fRate_ = XMLManager.fGetAttribute(pN, "rate", 0f);
	}
}
