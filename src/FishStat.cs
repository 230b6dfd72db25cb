/*
 * Reads one fish stat row from an XML node: level and defense as floats, hit points and agility as
 * two-value pairs, strength as four values, and the experience and gold rewards into PFloat
 * wrappers.
 */
using UnityEngine;
using System.Xml;

//===================================================
public class FishStat
{
	public float level;
	public Vector2 hpRange;
	public Vector4 strs;
	public Vector2 agiRange;
	public float def;
	public PFloat exp = new PFloat("fexphash");
	public PFloat gold = new PFloat("fgoldhash");
	public FishStat(XmlNode pN)
	{
		level = XMLManager.fGetAttribute(pN, "level");
		hpRange = XMLManager.v2GetAttribute(pN,"hp");
		strs = XMLManager.v4GetAttribute(pN, "str");
		agiRange = XMLManager.v2GetAttribute(pN, "agi");
		def = XMLManager.fGetAttribute(pN, "df");
		exp.randRefreshCount();
		exp.setValue(XMLManager.fGetAttribute(pN, "exp"));
		gold.randRefreshCount();
		gold.setValue(XMLManager.fGetAttribute(pN, "gold"));
	}
}
