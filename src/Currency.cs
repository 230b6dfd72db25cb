/*
 * Reads a currency's name, unit and position from an XML node's attributes.
 */
using UnityEngine;
using System.Xml;

public class Currency {
	public CurrencyPos iPos_;
	public string sName_;
	public string sUnit_;	//電, 円
	
	public Currency(XmlNode pN) {
		// A pos other than eHead or eTail leaves iPos_ at the enum's default value.
		string sPos = XMLManager.sGetAttribute (pN, "pos");
		if(sPos == "eHead") {
			iPos_ = CurrencyPos.eHead;
		} else if(sPos == "eTail") {
			iPos_ = CurrencyPos.eTail;
		}
		
		sName_ = XMLManager.sGetAttribute(pN, "name");
		sUnit_ = XMLManager.sGetAttribute(pN, "unit");
	}
}
