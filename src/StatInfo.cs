using System;
using System.Xml;
using UnityEngine;

/// <summary>
/// A player stat shown in the player info (CPMW_CHARACTER.xml StatInfos): its kind, its name
/// (a text key) and the two levels the display colours by (base, adv).
/// </summary>
public class StatInfo
{
	public StatKind iKind_ = StatKind.eStr;
	public string sName_ = string.Empty;

	float fBase_ = 0f;
	float fAdv_ = 0f;

	public void init(XmlNode pNode)
	{
		iKind_ = ParseStatKind(XMLManager.sGetAttribute(pNode, "kind", null));
		sName_ = XMLManager.sGetAttribute(pNode, "name", null);
		fBase_ = XMLManager.fGetAttribute(pNode, "base", 0f);
		fAdv_ = XMLManager.fGetAttribute(pNode, "adv", 0f);
	}

	// "str", "agl", "luck", "atk", "regtension", "pullforce"
	public static StatKind ParseStatKind(string sKind)
	{
		foreach (StatKind iKind in Enum.GetValues(typeof(StatKind))) {
			if (string.Equals("e" + sKind, iKind.ToString(), StringComparison.OrdinalIgnoreCase))
				return iKind;
		}
		return StatKind.eStr;
	}

	public float getBaseValue()
	{
		return fBase_;
	}

	public float getAdvValue()
	{
		return fAdv_;
	}

	// The player's current value of this stat, as shown.
	public float getCurrStatValue()
	{
		switch (iKind_) {
		case StatKind.eStr:
			return Mathf.Round(PlayerManager.shared.strView);
		case StatKind.eAgl:
			return Mathf.Round(PlayerManager.shared.agiView);
		case StatKind.eLuck:
			return Mathf.Round(PlayerManager.shared.lukView);
		}
		return 0f;
	}
}
