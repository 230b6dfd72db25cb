/*
 * Shoe definition adding an agility bonus and a heel height, both 0 when absent. It draws four
 * info rows: grade, colour, luck percentage and agility bonus.
 */
using UnityEngine;
using System.Xml;

public class ShoeData : WearData
{
	public float fAGIBonus_;
	
	public float fHeelheight_; // 동영상 만들때 굽의 높이를 이용 .
	
	public ShoeData():base()
	{
	}
	
	public override void init (XmlNode pNode)
	{
		base.init (pNode);
		iType3_ = ContentTypeDepth3.eShoe;

		fAGIBonus_ = XMLManager.fGetAttribute(pNode, "agibonus", 0.0f);
		fHeelheight_ = XMLManager.fGetAttribute(pNode, "heel", 0f);
	}
            
	/// <summary>
	/// Each row advances by fOffsetY, so the returned y is one step below the last row.
	/// </summary>
	public override float drawDataInfo (GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, float fOffsetY)
	{
		drawDataInfoLine(GUIManager.GetText("grade_text")+" : "+GUIManager.GetText("grade_"+iGrade_), pStat, rLine, true);
		rLine.y+=fOffsetY;
		drawDataInfoLine(GUIManager.GetText("text_wearcolor")+" : "+GUIManager.GetText(sColor_), pStat, rLine, true);
		rLine.y+=fOffsetY;
		drawDataInfoLine(GUIManager.GetText("text_luck")+" : +"+fLuck_.ToString()+"%", pStat, rLine, true);
		rLine.y+=fOffsetY;
		drawDataInfoLine(GUIManager.GetText("text_agibonus")+" : +"+fAGIBonus_.ToString(), pStat, rLine, true);
		rLine.y+=fOffsetY;

		return rLine.y;
	}
}
