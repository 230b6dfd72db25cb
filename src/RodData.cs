/*
 * Static rod definition read from an XML node: ring and renderer layout fields, plus the
 * level-to-stat formulas shared by Rod and the shop panel. drawDataInfo shows the base-level stats
 * against the equipped rod's, or zeros when none is equipped.
 */
using UnityEngine;
using System;
using System.Xml;

[Serializable]
public class RodData : GearData
{
	public string[] pRenderers_;
	public string[] pRingNodes_;
	public Vector3 vRingAngle_;
	
	public Vector3 vRingOffsetLower_;
	public Vector3 vRingOffsetUpper_;
	
	public Vector3 vLineOffset_;
	public Vector3 vOffset_;

	public bool bRingsInBody_;


	public RodData():base()
	{}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType3_ = ContentTypeDepth3.eRod;
		// Both list attributes must be present. Each ring node entry must parse as an integer and
		// is written with at least two digits, so 3 becomes 03 and 12 stays 12.
		pRenderers_ = XMLManager.sGetAttribute(pNode, "effectrenderer", null).Split(',');
		string[] arr = XMLManager.sGetAttribute(pNode, "ringnodes", null).Split(',');
		pRingNodes_ = new string[arr.Length];
		for (int i=0; i<pRingNodes_.Length; i++)
			pRingNodes_[i] = int.Parse(arr[i]).ToString("0#");
		vRingAngle_ = XMLManager.v3GetAttribute(pNode, "ringangle");
		vRingOffsetLower_ = XMLManager.v3GetAttribute(pNode, "ringoffsetlower");
		vRingOffsetUpper_ = XMLManager.v3GetAttribute(pNode, "ringoffsetupper");
		vLineOffset_ = XMLManager.v3GetAttribute(pNode, "lineoffset");
		bRingsInBody_ = XMLManager.bGetAttribute(pNode, "ringsinbody", false);
		vOffset_ = XMLManager.v3GetAttribute(pNode, "posoffset");
	}
	
	/// <summary>
	/// Attack grows tenfold every 20 levels, rounded to one decimal: level 1 gives 10, level 11
	/// gives 31.6 and level 21 gives 100.
	/// </summary>
	public static float GetAtk(float flevel)
	{
		float exp = 1.0f+(flevel-1.0f)*0.05f;
		return Mathf.Round(Mathf.Pow(10.0f, exp) * 10.0f) / 10.0f;
	}
	
	public float getAtk() { return RodData.GetAtk(getBaseGearLevel());}

	/// <summary>
	/// The value is 9 at level 1 and rises by 2 per level, so level 10 gives 27.
	/// </summary>
	public static float GetCounteratk(float flevel)
	{
		return 9.0f + (flevel-1.0f) * 2.0f;
	}
	public float getCounteratk() { return RodData.GetCounteratk(getBaseGearLevel());}

	/// <summary>
	/// Mathf.Round sends halves to the even integer, so level 1 (27.5) and level 3 (28.5) both give
	/// 28.
	/// </summary>
	public static float GetCastingPower(float fLevel)
	{
		return Mathf.Round( fLevel/2.0f + 27.0f );
	}
	public float getCastingPower() { return RodData.GetCastingPower(getBaseGearLevel());}

	public float getCriticalRate()
	{
		return fCritical_.fRealValue;
	}
	
	/// <summary>
	/// The critical row is drawn only when either rate is positive, yet the line advances
	/// regardless.
	/// </summary>
	public override float drawDataInfo (GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, float fOffsetY)
	{
		float fNowCast = 0.0f;
		float fNowAtk = 0.0f;
		float fNowCtrAtk = 0.0f;
		float fNowCri = 0.0f;
		
		if(!Ex.IsContentNull(PlayerManager.shared.pRod_))
		{
			fNowCast = PlayerManager.shared.pRod_.rodCastingPower.fViewValue;
			
			fNowAtk = PlayerManager.shared.pRod_.rodAtk.fViewValue;
		
			fNowCtrAtk = PlayerManager.shared.pRod_.rodCounterAtk.fViewValue;
			
			fNowCri = PlayerManager.shared.pRod_.criticalRate;
			
		}
		drawDataValueCompare(GUIManager.GetText("text_shop_rod_cast"), getCastingPower(), fNowCast, pStat, pValue, pDiff, rLine, true, "###,##0.#");
		rLine.y+=fOffsetY;
		drawDataValueCompare(GUIManager.GetText("text_shop_rod_atk"), getAtk(), fNowAtk, pStat, pValue, pDiff, rLine, true, "###,##0.#");
		rLine.y+=fOffsetY;
		drawDataValueCompare(GUIManager.GetText("text_shop_rod_ctr"), getCounteratk(), fNowCtrAtk, pStat, pValue, pDiff, rLine, true, "###,##0.#");
		rLine.y+=fOffsetY;
		if(fNowCri > 0.0f || getCriticalRate() > 0.0f)
		{
			drawDataValueCompare(GUIManager.GetText("text_shop_critical"), getCriticalRate(), fNowCri, pStat, pValue, pDiff, rLine, true, "###,##0.#");
		}
		rLine.y+=fOffsetY;
		
		return rLine.y; 
	}
}
