/*
 * Shows a detail popup for the item held in the static pItem_: a thumbnail with tag badges, the
 * coloured name, and stats. Set items also get a scrolling panel of set bonuses. pItem_ must be
 * assigned before init, which loads the item's inventory image, picks a taller popup body for
 * sets, and builds the styles and the "set" scroll view. draw and drawNotInteractable both choose
 * drawSetUI or drawUI from isSet(), and draw nothing once pItem_ is null. release frees the image
 * and clears pItem_; the exit control, Escape and the OK button all close through hide().
 */
using UnityEngine;

public class VendingItemInfoPopupScene : UIScene
{
	public	static	VendingItemInfoPopupScene		shared;
	
	public static	ItemData	pItem_;
	public static	int			iCount_;
	
	private	Texture2D	pItemBG_;
	private	Texture2D	pTagNew_, pTagHot_, pTagSale_, pTagBonus_, pTagLimit_, pTagSet_;
	
	private	GUIStyle pLimited_;
	private	Rect rItemBG_, rItemImg_, rItemTag_, rLimitedTextTag_;
	private GUIStyle pItemName_, pStatName_, pStatValue_, pStatDiff_;
	private Rect rItemName_, rItemInfo_;
	
	private	Rect rBtn_;
	
	private	GUIStyle	pSetBG_, pSetTitle_, pSetStat_, pSetValue_;
	private Rect rSetBG_, rSetLine_;
	
	private	float fScrollHeight_;
	private	Vector3 vSetOffsetY_;
	
	/**********************************************************************/
	
	public override void init(SceneID iID)
	{
		shared	= this;
		
		base.init(iID);
		SFXManager.shared.play(SFXKey.eMenuPopup);
		
		// The image loaded here is paired with releaseInvenImg in release.
		pItem_.loadInvenImg();
		
		// Set items get a body of 42+120+460 = 622 instead of 42+120+31 = 193. This leaves room
		// for the set panel, placed at offset 208 with height 392.
		if (pItem_.isSet())
			initPopup("img_pop_top", "img_pop_body2", "img_pop_bottom", 102, 42 + 120 + 460, 165-23, GUIManager.GetText("text_iteminfo"), 0);
		else
			initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 42 + 120 + 31, 165-23, GUIManager.GetText("text_iteminfo"), 0);
		
		pItemBG_ 		= getTexture("shop_thumbg_nm");
		
		pTagNew_		= getTexture("lb_new");
		pTagHot_		= getTexture("lb_hot");
		pTagSale_		= getTexture("lb_sale");
		pTagBonus_		= getTexture("icon_shop_bonus");
		pTagLimit_		= getTexture("icon_shop_limited");
		pTagSet_		= getTexture("lb_set");
		
		pLimited_		= getFontStyle("Nanum", 14, Color.white, TextAnchor.MiddleCenter);
		
		pItemName_		= getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft);
		pStatName_		= getFontStyle("Nanum", 20, Color.white, TextAnchor.MiddleLeft);
			pStatName_.wordWrap = true;
			
		pStatValue_		= getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleRight);
		pStatDiff_		= getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleLeft);
		
		pSetBG_			= getTexStyle("img_set_bg", new RectOffset(10, 10, 10, 10));
		pSetTitle_		= getFontStyle("Nanum", 28, GUIManager.ColorFromHex("ffd92a"), TextAnchor.UpperLeft);
		pSetStat_		= getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperLeft);
		pSetValue_		= getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperRight);
		
		Rect rScrollView = GUIManager.GetRectAResize(49, 208, 532, 392, Anchor.eUL);
		Rect rScrollArea = GUIManager.GetRectAResize(0, 0, 532, 392, Anchor.eUL);
		
		addScrollView("set", rScrollView, rScrollArea, SceneManager.shared.pDarkSkin_, ScrollViewType.eVerticalAdv);
		
		// The three offsets 38, 36 and 57 are packed into one Vector3 because the set data's
		// drawSetInfo takes them in that form.
		vSetOffsetY_ = new Vector3(GUIManager.GetY(38, Anchor.eUL), GUIManager.GetY(36, Anchor.eUL), GUIManager.GetY(57, Anchor.eUL));
		// rSetBG_ was placed by setRects, which initPopup ran above.
		setScrollViewRect("set", rSetBG_, GUIManager.GetRectAResize(0, 0, 532, 392, Anchor.eUL));
		
		// This lets Escape close the popup.
		bAllowEscape_	= true;
		
		bDidCompleteInit_ = true;
	}
	
	public override void release()
	{
		// The static item is freed and cleared here, so a later popup must assign pItem_ again.
		// Until then, both draw methods skip drawing.
		if (!Ex.IsDataNull(pItem_))
		{
			pItem_.releaseInvenImg();
			pItem_ = null;
		}
		
		base.release();
	}
	
	public override void setRects()
	{
		base.setRects();
		
		rItemBG_ 	= Ex.MoveRect(GUIManager.GetRectAResize(44, 15, 178, 178, Anchor.eUL), rPopupBodyBG_, Anchor.eUL);
		rItemName_	= Ex.MoveRect(GUIManager.GetRectAResize(230, 24, 200, 28, Anchor.eUL), rPopupBodyBG_, Anchor.eUL);
		rItemInfo_	= Ex.MoveRect(GUIManager.GetRectAResize(230, 64, 100, 24, Anchor.eUL), rPopupBodyBG_, Anchor.eUL);
		// The stat column starts at 230 and keeps a 49 margin on the right, so its width is the
		// body width minus 279.
		rItemInfo_.width = rPopupBodyBG_.width - GUIManager.GetX(279, Anchor.eUL);
		
		rBtn_		= Ex.MoveRect(GUIManager.GetRectAResize(-532/2, -94 - 24, 532, 94, Anchor.eUL), rPopupBottomBG_, Anchor.eLC);
		
		rSetBG_		= Ex.MoveRect(GUIManager.GetRectAResize(49, 208, 532, 392, Anchor.eUL), rPopupBodyBG_, Anchor.eUL);
		// rSetLine_ is not placed against the body because it is used inside the scroll view's
		// content.
		rSetLine_	= GUIManager.GetRectAResize(29, 26, 488, 28, Anchor.eUL);
	}
	
	/**********************************************************************/
	
	public override void update(float fTime)
	{
		base.update(fTime);
	}
	
	public override void draw()
	{
		base.draw();

		preProcess(TransitionKind.eAlphaScale);
		if (!Ex.IsDataNull(pItem_))
		{
			if (pItem_.isSet())
				drawSetUI();
			else
				drawUI();
		}
		postProcess(TransitionKind.eAlphaScale);
	}
	
	public override void drawNotInteractable()
	{
		base.drawNotInteractable();
		
		preProcess(TransitionKind.eAlphaScale);
		if (!Ex.IsDataNull(pItem_))
		{
			if (pItem_.isSet())
				drawSetUI();
			else
				drawUI();
		}
		postProcess(TransitionKind.eAlphaScale);
	}
	
	/**********************************************************************/
	
	void drawUI()
	{
		// drawPopup gets true for the popup flag or Escape, and returning true closes the popup
		// with the OK sound.
		if (drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();	
		}
		
		drawItemInfo();
		drawBottom();
	}
	
	void drawSetUI()
	{
		if (drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();	
		}
		
		drawItemInfo();
		drawSetInfo();
		drawBottom();
	}
	
	void drawItemInfo()
	{
		drawItemImage(rItemBG_);
		
		LabelShadow(rItemName_, pItem_.getColoredLevelName(0), pItemName_);
		
		pItem_.drawDataInfo(pStatName_, pStatValue_, pStatDiff_, rItemInfo_, GUIManager.GetY(25, Anchor.eUL));
	}
	
	// Common
	void drawItemImage(Rect rItemBG)
	{
		// The image and tag rects are rebuilt from the given background each frame, because
		// rItemTag_ is shifted while drawing.
		rItemImg_ = Ex.MoveRect(GUIManager.GetRectAResize(37, 37, 104, 104, Anchor.eUL), rItemBG);
		rItemTag_ = Ex.MoveRect(GUIManager.GetRectAResize(17, 107, 44, 21, Anchor.eUL), rItemBG);
		
		GUI.DrawTexture(rItemBG, pItemBG_);
		
		GUI.Box(rItemImg_, string.Empty, pItem_.pInvenImg_);
		
		if (pItem_.isSet())
		{
			// Tags stack upward: after each badge is drawn, the next one moves up by one tag
			// height. The order is set, sale, hot, then new.
			GUI.DrawTexture(rItemTag_, pTagSet_);		rItemTag_.y -= rItemTag_.height;
		}
		
		// iTag_ is read as bit flags: 2 bonus, 4 hot, 8 sale, 16 new, 32 limited. A value of
		// exactly 1 shows no badges. Limited and bonus both cover the whole background, and
		// limited takes precedence.
		if (pItem_.iTag_ != 1)
		{
			if ((pItem_.iTag_ & 8) == 8)
			{
				GUI.DrawTexture(rItemTag_, pTagSale_);		rItemTag_.y -= rItemTag_.height;
			}
			if ((pItem_.iTag_ & 4) == 4)
			{
				GUI.DrawTexture(rItemTag_, pTagHot_);		rItemTag_.y -= rItemTag_.height;
			}
			if ((pItem_.iTag_ & 16) == 16)
			{
				GUI.DrawTexture(rItemTag_, pTagNew_);
			}
			if ((pItem_.iTag_ & 32) == 32)
			{
				GUI.DrawTexture(rItemBG, pTagLimit_);
				
				// Only a 14-character limit string gets a label. Characters 4-5 and 6-7 are joined
				// with a dot before the day text, and 8-9 go before the hour text. int.Parse drops
				// leading zeros, so "07" shows as 7.
				if (pItem_.sSaleLimitTime_.Length == 14)
				{
					rLimitedTextTag_ = Ex.MoveRect(GUIManager.GetRectAResize(79, 69, 92, 18, Anchor.eUL), rItemBG);
					
					GUI.Label(rLimitedTextTag_, "~" + int.Parse(pItem_.sSaleLimitTime_.Substring(4, 2)) + "." + int.Parse(pItem_.sSaleLimitTime_.Substring(6, 2)) + GUIManager.GetText("time_day") + " " + int.Parse(pItem_.sSaleLimitTime_.Substring(8, 2)) + GUIManager.GetText("time_hour2"), pLimited_);
				}
			}
			else if ((pItem_.iTag_ & 2) == 2)
			{
				GUI.DrawTexture(rItemBG, pTagBonus_);
			}
		}
	}
	
	void drawSetInfo()
	{
		GUI.Box(rSetBG_, string.Empty, pSetBG_);
		
		// The content height passed here is the one returned on the previous frame, so the first
		// frame scrolls with a height of 0.
		beginScrollView("set", fScrollHeight_, bIsPopupOn_);
		fScrollHeight_ = pItem_.pSetData_.drawSetInfo(pSetTitle_, pSetStat_, pSetValue_, rSetLine_, vSetOffsetY_);
		endScrollView("set");
	}
	
	void drawBottom()
	{
		// This button closes the popup the same way as the exit control above.
		if (CommonButton(rBtn_, GUIManager.GetText("OK"), Btn.eA02, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();	
		}
	}
}
