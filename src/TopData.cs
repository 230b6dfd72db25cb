/*
 * Top definition adding an HP bonus (0 when absent) and a sleeve flag (true when absent). Its four
 * info rows are drawn the same way as the shoe's.
 */
using UnityEngine;
using System.Xml; 

public class TopData : WearData
{
	public int iHPBonus_ = 0;
	
	public bool bLong_; // 긴팔 true 인지 . false 이면 반팔 .
	
	public TopData():base(){}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType3_ = ContentTypeDepth3.eTop;
		
		iHPBonus_ = XMLManager.iGetAttribute(pNode, "hpbonus", 0);
		
		bLong_ = XMLManager.bGetAttribute(pNode, "long", true);
	}
	
	public override float drawDataInfo (GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, float fOffsetY)
	{
		drawDataInfoLine(GUIManager.GetText("grade_text")+" : "+GUIManager.GetText("grade_"+iGrade_), pStat, rLine, true);
		rLine.y+=fOffsetY;
		drawDataInfoLine(GUIManager.GetText("text_wearcolor")+" : "+GUIManager.GetText(sColor_), pStat, rLine, true);
		rLine.y+=fOffsetY;
		drawDataInfoLine(GUIManager.GetText("text_luck")+" : +"+fLuck_.ToString()+"%", pStat, rLine, true);
		rLine.y+=fOffsetY;
		// A plus sign is added only for positive bonuses; negative values keep their own minus and
		// 0 shows as 0.
		drawDataInfoLine(GUIManager.GetText("text_hpbonus")+" : "+(iHPBonus_>0?"+":string.Empty)+iHPBonus_, pStat, rLine, true);
		rLine.y+=fOffsetY;
		
		return rLine.y; 
	}
} 
