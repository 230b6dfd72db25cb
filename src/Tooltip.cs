/*
 * Draws a single auto-sized text tooltip that hides after fShowToolTip_ seconds or when its
 * background button is pressed. init must run before setTooltip, because sizing uses the text
 * style that init creates. setTooltip positions the box and restarts the timer, update advances
 * that timer, and drawTooltip renders the background button and the label.
 */
using UnityEngine;

/// <summary>
/// Tooltip.
/// </summary>
public class Tooltip 
{
	GUIStyle			pToolTip_;
	Rect				rToolTip_;

	string				sToolTip_;
	GUIStyle			pToolTipText_;
	Rect				rToolTipText_;

	bool				bShowToolTip_;
	float				fShowToolTipTime_;
	float				fShowToolTip_								= 2.0f;
	
	public Tooltip() 
	{
	}

	public void init()
	{
		pToolTip_						= new GUIStyle();
		pToolTip_.normal.background		= GUIManager.GetTexture("img_set_bg", "tooltip");
		pToolTip_.border				= new RectOffset(10, 10, 10, 10);
		
		pToolTipText_					= new GUIStyle();
		pToolTipText_.font				= GUIManager.GetFont("Nanum", "tooltip");
		pToolTipText_.normal.textColor	= Color.white;
		pToolTipText_.fontSize			= (int)(GUIManager.GetX(20.0f, Anchor.eUL));
		pToolTipText_.alignment			= TextAnchor.MiddleCenter;
	}

	public void release()
	{
		GUIManager.ReleaseGUIStyle(ref pToolTip_, "tooltip");
		GUIManager.ReleaseGUIStyle(ref pToolTipText_, "tooltip");
	}

	public void setItemTooltip(ItemData pSelectItem, float fCenterX, float fPosY, float fLeftLimit, float fRightLimit, bool bEx3 = false)
	{
		// Tooltip text comes from the localized key "ex2_" or "ex3_" plus the item name, and bEx3
		// picks which one is shown.
		string sTooltip		= GUIManager.GetText("ex2_" + pSelectItem.sName_);
		string sTooltip2	= GUIManager.GetText("ex3_" + pSelectItem.sName_);
		if(!bEx3)
		{
			setTooltip(sTooltip, fCenterX, fPosY, fLeftLimit, fRightLimit);
		}
		else
		{
			setTooltip(sTooltip2, fCenterX, fPosY, fLeftLimit, fRightLimit);
		}
	}

	public void setTooltip(string sTooltip, float fCenterX, float fPosY, float fLeftLimit, float fRightLimit)
	{
		rToolTip_			= GUIManager.GetRectAResize(40.0f, 165.0f, 200.0f, 35.0f, Anchor.eUL);
		sToolTip_			= sTooltip;

		// Box size is the measured text plus scaled padding of 25 across and 14 down; the text
		// rect then copies the box, so the middle-centered label sits inside the background.
		rToolTip_.width		= pToolTipText_.CalcSize(new GUIContent(sToolTip_)).x + GUIManager.GetX(25.0f, Anchor.eUL);
		rToolTip_.height	= pToolTipText_.CalcSize(new GUIContent(sToolTip_)).y + GUIManager.GetX(14.0f, Anchor.eUL);
		rToolTip_.x			= fCenterX - rToolTip_.width/2.0f;
		rToolTip_.y			= fPosY;

		// Keeps the box within the limits; for example, center 100 and width 80 with a left limit
		// of 70 gives x 70 instead of 60.
		rToolTip_.x			= Mathf.Clamp(rToolTip_.x, fLeftLimit, fRightLimit - rToolTip_.width);
		rToolTipText_		= rToolTip_;
		bShowToolTip_		= true;
		fShowToolTipTime_	= 0;
	}

	public void drawTooltip(bool bIsPopopOn)
	{
		if(bShowToolTip_)
		{
            if (UIScene.Button(rToolTip_, string.Empty, pToolTip_, bIsPopopOn))
			{
				bShowToolTip_	= false;
			}
			GUI.Label(rToolTipText_, sToolTip_, pToolTipText_);
		}
	}

	public void update()
	{
		if(bShowToolTip_)
		{
			fShowToolTipTime_	+= Time.deltaTime;
			if(fShowToolTipTime_ >= fShowToolTip_)
			{
				bShowToolTip_	= false;
				fShowToolTipTime_	= 0;
			}	
		}
	}
}
