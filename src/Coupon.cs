/*
 * Coupon instance whose data is a CouponData; it draws the coupon's description, and in the detail
 * view its grade, description and each listed wear item with its count.
 */
using UnityEngine;

//===================================================
public class Coupon : Wear
{
	public CouponData data { get{ return (CouponData)pContentData_; } set { pContentData_ = value; } } 
	
	public void init(CouponData pData)
	{
		// Data is assigned before init(), which builds the unique ID from data.sName_.
		data = pData;	
		init();
	}
	
	public override float drawInfo(GUIStyle pTitle, GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, Vector3 vOffset, float fELevelBonus=-1f, float fALevelBonus=-1f)
	{
		return UIScene.LabelShadowMultiLineWithKey(rLine, "ex_" + data.sName_, pStat, 25.0f, 1.0f);
	}
	
	public override float drawInfo2(GUIStyle pGrade, GUIStyle pStat, ref Rect cLineRect, float fOffsetY)
	{	
		string sInfo = GUIManager.GetText("grade_text") + " : " + GUIManager.GetText("grade_" + data.iGrade_);
		GUI.Label(cLineRect, sInfo, pGrade); cLineRect.y += fOffsetY; // Grade
		
		cLineRect.y += fOffsetY;
		GUI.Label(cLineRect, GUIManager.GetText("ex_" + data.sName_), pStat);
		// The description height is measured at the row width so the following rows start below
		// wrapped text.
		float fH = pStat.CalcHeight(new GUIContent(GUIManager.GetText("ex_" + data.sName_)), cLineRect.width);
		cLineRect.y += fH;
		
		cLineRect.y += fOffsetY;
		
		foreach(var v in data.pWears_) 
		{
			GUI.Label(cLineRect, GUIManager.GetText(v.Key) + " : " + v.Value.iViewValue + GUIManager.GetText("text_count_bait") , pStat);cLineRect.y += fOffsetY;
		}
		
		// Returns the bottom of the last row plus 20, divided by GUIManager.fR_.
		return (cLineRect.y+20f) / GUIManager.fR_;
	}
}
