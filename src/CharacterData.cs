using UnityEngine;
using System;
using System.Xml;

/// <summary>
/// A playable character (CPMW_CHARACTER Characters). A stat is "base,perlevel": base at level 1,
/// plus perlevel for each level above.
/// </summary>
public class CharacterData : ContentData
{
	public CharacterType			iCharacterType_ = CharacterType.eMyoung;
	public int						iMaxLevel_ = 0;
	public float					fLUK_ = 0f;
	public PFloat					fHPRegenTime_ = new PFloat("hpregentime", 0f, false);

	public Vector2					vSTR_ = Vector2.zero;	// base, per level
	public Vector2					vAGI_ = Vector2.zero;
	public Vector2					vHP_ = Vector2.zero;
	public int[]					pTargetEXPs_ = new int[0];	// EXP to reach level 1, 2, 3...

	public CharacterData() : base() {}

	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType1_ = ContentTypeDepth1.eCharacter;

		iCharacterType_ = ParseCharacterType(XMLManager.sGetAttribute(pNode, "type"));
		iMaxLevel_ = XMLManager.iGetAttribute(pNode, "maxlevel", 0);
		fLUK_ = XMLManager.fGetAttribute(pNode, "luk", 0f);
		fHPRegenTime_.setValue(XMLManager.fGetAttribute(pNode, "hpregentime", 0f));
		fHPRegenTime_.randRefreshCount();
		vSTR_ = XMLManager.v2GetAttribute(pNode, "str");
		vAGI_ = XMLManager.v2GetAttribute(pNode, "agi");
		vHP_ = XMLManager.v2GetAttribute(pNode, "hp");

		string[] sEXPs = XMLManager.sGetAttribute(pNode, "exp").Split(',');
		pTargetEXPs_ = new int[sEXPs.Length];
		for(int i = 0; i < sEXPs.Length; i++)
			pTargetEXPs_[i] = int.Parse(sEXPs[i]);
	}

	public float getSTR(int iLevel) { return vSTR_.x + vSTR_.y * (iLevel - 1); }
	public float getAGI(int iLevel) { return vAGI_.x + vAGI_.y * (iLevel - 1); }
	public int getFullHP(int iLevel) { return (int)(vHP_.x + vHP_.y * (iLevel - 1)); }

	/// <summary>
	/// EXP needed to reach iLevel from the level below; past the list the last entry holds.
	/// </summary>
	public int getTargetEXP(int iLevel)
	{
		return pTargetEXPs_[Mathf.Clamp(iLevel - 1, 0, pTargetEXPs_.Length - 1)];
	}

	/// <summary>
	/// Progress toward the next level, 0..1.
	/// </summary>
	public float getNomalizedEXP(int iLevel, int iEXP)
	{
		int iTarget = getTargetEXP(iLevel + 1);
		if(iTarget <= 0) return 1f;
		return Mathf.Clamp01((float)iEXP / iTarget);
	}

	/// <summary>
	/// "myoung" gives eMyoung: the CharacterType name without the 'e', case-insensitive.
	/// </summary>
	public static CharacterType ParseCharacterType(string sType)
	{
		string sT = sType.ToLower();
		foreach(CharacterType iType in Enum.GetValues(typeof(CharacterType)))
		{
			if(iType.ToString().Substring(1).ToLower() == sT) return iType;
		}
		return CharacterType.eMyoung;
	}
}
