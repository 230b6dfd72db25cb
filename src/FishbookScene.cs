/*
 * Draws a fish collection screen with two tabs: a book that drills down from categories to sets to
 * groups of fish, and an emblem grid where an emblem at a given size can be selected, equipped or
 * released. The current tab, the drill-down level and the selected category, set, fish and emblem
 * are static, so they outlast one instance of the scene, and init restores the last tab through
 * setState. setRects computes the layout rectangles from the screen size. setState and setKind
 * then resize the shared "fishbook" scroll view, reset its scroll to the top and load what a level
 * needs, while refreshKind releases the selected set's fish. Each frame, draw runs drawGUI, which
 * paints the frame and then the current tab, and clicks move between levels or open popup scenes.
 */
using System.Collections.Generic;

using UnityEngine;


public class FishbookScene : UIScene
{
	/// <summary>
	/// Active tab; static, so reopening the scene starts on the tab last shown, and it begins on
	/// the book tab.
	/// </summary>
	public static FishbookState iState_ = FishbookState.eBook;
	/// <summary>
	/// Drill-down level inside the book tab, read by drawContent, drawBook and setKind to choose
	/// what to paint and how tall the scroll area is.
	/// </summary>
	public static CategoryKind iKind_;
	/// <summary>
	/// Must be non-null while iKind_ is set level, because drawSetTop, drawSet and setKind read it
	/// without a check.
	/// </summary>
	public static FishbookCategory pSelectedCategory_;
	/// <summary>
	/// Must be non-null while iKind_ is group level, because drawMemberTop, drawGroup,
	/// drawGroupEmblemBox and setKind read it without a check.
	/// </summary>
	public static FishbookSet pSelectedSet_;
	public static FishbookGroup pSelectedGroup_;
	public static FishbookMember pSelectedFish_;
	
	public FishbookScene() {}
    /// <summary>
    /// Assigned by init, so it points at the latest initialised instance.
    /// </summary>
    public static FishbookScene shared = null;
	
	/// <summary>
	/// Scroll viewport in screen space; its y and height are rewritten by setState and setKind for
	/// each tab and level.
	/// </summary>
	Rect rScrollRect_ = new Rect(0,0,0,0);
	/// <summary>
	/// Scrolled content size: width follows the viewport, and height is recomputed per level and
	/// clamped to at least the viewport height.
	/// </summary>
	Rect rScrollArea_ = new Rect(0,0,0,0);

	Texture2D pBG_;
	Rect rBG_;
	
	GUIStyle pMenuBtnLPressed_;
	GUIStyle pMenuBtnRPressed_;
	GUIStyle pMenuBtnLNormal_;
	GUIStyle pMenuBtnRNormal_;
	Rect rMenuBtn_;
	
	GUIStyle pContentTop_ = null;
	GUIStyle pContentBG_ = null;
	GUIStyle pContentBG3_ = null;
	GUIStyle pContentBottom_ = null;
	
	Rect rContentTop_;
	Rect rContentBody_;
	Rect rContentBottom_;
	Rect rContentBG_;
	
	GUIStyle pContentTitle_;
	Rect rContentTitle_;
	
	Texture2D pEmpTex_;
	
	GUIStyle pCategoryName_;
	GUIStyle pCategoryAreaCount_;
	GUIStyle pCategoryCurrFishs_;
	
	GUIStyle pViewDetail_;
	
	GUIStyle pBookBtn_;
	Texture2D pBackTex_;
	Rect rBack_;
	Rect rHome_;
	
	GUIStyle pAreaBG_;
	GUIStyle pSetBG_;
	Texture2D pSetFishBG_;
	GUIStyle pSetName_;
	GUIStyle pSetCurrFishs_;
	Rect rCategoryTex_;
	Rect rCategoryName_;
	Rect rSetMainFishBG_;
	Rect rSetMainFish_;
	Rect rSetGroupFishBG_;
	Rect rSetGroupFish_;
	Rect rCategoryAreaCount_;
	Rect rSetName_;
	Rect rSetCount_;
	/// <summary>
	/// One legend texture per size from Normal to Giant, read by drawSizeBar.
	/// </summary>
	Dictionary<FishSize,Texture2D> pSetSizeTex_ = new Dictionary<FishSize,Texture2D>();
	/// <summary>
	/// Marks exist only for Big, Huge and Giant; drawSizeMark skips any size without an entry, so
	/// Normal gets no mark.
	/// </summary>
	Dictionary<FishSize,Texture2D> pSetSizeMark_ = new Dictionary<FishSize,Texture2D>();
	/// <summary>
	/// Unlike the texture map, this one also has an entry for eMax.
	/// </summary>
	Dictionary<FishSize,GUIStyle> pSetSizeFont_ = new Dictionary<FishSize,GUIStyle>();
	/// <summary>
	/// Name colour per fish grade.
	/// </summary>
	Dictionary<FishGrade,GUIStyle> pFishNameFont_ = new Dictionary<FishGrade,GUIStyle>();
	
	Rect rSizeBar_;
	GUIStyle pSizeTitle_;
	
	GUIStyle pGroupRewardName_;
	Texture2D pRewardRibbon_;
	Rect rRewardRibbon_;
	GUIStyle pSetReward_;
	Rect rSetReward_;
	
	GUIStyle pBadge_;
	
	GUIStyle pEmblemInfoBox_;
	Rect rEmblemInfoBox_;
	GUIStyle pEmblemInfoTitle_;
	Rect rEmblemInfoTitle_;
	GUIStyle pEmblemInfoStat_;
	Rect rEmblemInfoStat_;
	GUIStyle pEmblemInfoDesc_;
	Rect rEmblemInfoDesc_;

	GUIStyle pEmblemSlotOn_;
	GUIStyle pEmblemSlotOff_;
	GUIStyle pEmblemEquipped_;
	GUIStyle pEmblemEquipMark_;
	GUIStyle pEmblemSelected_;
	GUIStyle pEmblemIcon_;
	
	GUIStyle pBtnRewardGet_;
	GUIStyle pBtnRewardView_;
	GUIStyle pBtnRewardGetText_;
	Rect rBtnRewardGet_;
	
	Rect rEmblemSlot_;
	Rect rEmblem_;
	
	Rect rEquipButton_;
	Rect rReleaseButton_;
	
	Texture2D pEmblemGaugeBG_;
	Texture2D pEmblemGauge_;
	Rect rEmblemGaugeBG_;
	Rect rGroupEmblemBox_;
	Rect rSetEmblemIcon_;
	
	/// <summary>
	/// True when the scene is shown as a popup: the background then reaches the screen bottom, the
	/// bottom bar is not drawn, and the title button hides the scene instead of loading the
	/// previous main scene.
	/// </summary>
	public bool bAutoPopup_ = false;
	/// <summary>
	/// Set by draw on the first frame drawn while bAutoPopup_ is true.
	/// </summary>
	public bool bPopupEnded_ = false;
	/// <summary>
	/// True when the visible categories are taller than the viewport; drawCategory then stripes the
	/// actual rows instead of a fixed set of rows that fill the panel.
	/// </summary>
	bool bNeedScroll_ = false;
	
	GUIStyle pGotEmblem_;
	Rect rGotEmblem_;

	/// <summary>
	/// Emblem whose ID equals the selected set's ID, found by findCurrEmblem when a set's groups
	/// open, and drawn in the emblem box below them.
	/// </summary>
	public Emblem pViewEmblem_ = null;
	/// <summary>
	/// Emblem and size picked in the emblem grid or the group emblem box; static, so the pick
	/// survives reopening the scene.
	/// </summary>
	public static Emblem pSelectedEmblem_ = null;
	public static FishSize iSelectedSize_;
	
	/// <summary>
	/// Text style looked up first by emblem ID and then by size; replaced in init by the manager's
	/// map.
	/// </summary>
	public Dictionary<int,Dictionary<FishSize,GUIStyle>> pEmblemText_ = new Dictionary<int,Dictionary<FishSize,GUIStyle>>();
	
	/// <summary>
	/// Both gaps are recalculated in setRects from the scroll area width.
	/// </summary>
	float fGroupMemberSpace_ = 8f;
	float fGroupEmblemSpace_ = 17f;
	
	public override void init(SceneID iID)
	{
		// Makes this instance reachable through shared before anything else in init runs.
		shared = this;
		
		base.init(iID);

		pBG_ = getTexture("img_basic_bg");

        // Sends a stat entry each time the scene is initialised.
        StatManager.shared.sendStatInfo("fishbook", 1);
		
		pMenuBtnLPressed_ = getStyle("img_mailtab_press_left", new RectOffset(10, 2, 0, 0), "Nanum", 30, Color.white, TextAnchor.MiddleCenter);
		pMenuBtnRPressed_ = getStyle("img_mailtab_press_right", new RectOffset(2, 10, 0, 0), "Nanum", 30, Color.white, TextAnchor.MiddleCenter);
		pMenuBtnLNormal_ = getStyle("img_mailtab_nm_left", new RectOffset(10, 0, 0, 0), "Nanum", 30, new Color32(190, 199, 223, 255), TextAnchor.MiddleCenter);
		pMenuBtnRNormal_ = getStyle("img_mailtab_nm_right", new RectOffset(0, 10, 0, 0), "Nanum", 30, new Color32(190, 199, 223, 255), TextAnchor.MiddleCenter);
		
		pContentTop_ = getTexStyle("img_bbs_contents_top", new RectOffset(10,10,10,3));
		pContentBG_ = getTexStyle("img_bbs_contents_body", new RectOffset(10,10,10,10));
		pContentBG3_ = getTexStyle("img_emblem_bg", new RectOffset(10,10,10,10));
		pContentBottom_ = getTexStyle("img_fishbook_contents_bottom", new RectOffset(10,10,3,10));

		pContentTitle_ = getFontStyle("Nanum", 34, Color.white, TextAnchor.MiddleCenter, true);
		
		pEmpTex_ = getTexture("img_empty_pixel");
		
		pCategoryName_ = getFontStyle("Nanum", 34, Color.black, TextAnchor.UpperLeft, true);
		pCategoryAreaCount_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("666666ff"), TextAnchor.UpperLeft, true);
		pCategoryCurrFishs_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperRight, true);
		
		pViewDetail_ = getTexStyle("icon_more");
		
		pBookBtn_ = getStyle("btn_back", new RectOffset(10, 10, 0, 0), "Nanum", 22, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter);
		pBackTex_ = getTexture("btn_icon_back");
		
		pAreaBG_ = getTexStyle("thum_fishbook_area_bg_s",new RectOffset(3,3,0,0));
		pSetBG_ = getTexStyle("thum_fishbox_area_bg",new RectOffset(3,3,0,0));
		pSetFishBG_ = getTexture("thum_fishbox_fish_bg");
		pSetName_ = getFontStyle("Nanum", 42, Color.black, TextAnchor.UpperLeft, true);
		pSetCurrFishs_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperRight, true);

		// The maps are cleared before they are filled, because Dictionary.Add throws on a
		// duplicate key if init runs again on the same instance.
		pSetSizeTex_.Clear();
		pSetSizeTex_.Add(FishSize.eNormal, getTexture("img_fish_nm"));
		pSetSizeTex_.Add(FishSize.eBig, getTexture("img_fish_big"));
		pSetSizeTex_.Add(FishSize.eHuge, getTexture("img_fish_whopper"));
		pSetSizeTex_.Add(FishSize.eGiant, getTexture("img_fish_huge"));
		
		pSetSizeMark_.Clear();
		pSetSizeMark_.Add(FishSize.eBig, getTexture("icon_fish_big"));
		pSetSizeMark_.Add(FishSize.eHuge, getTexture("icon_fish_whopper"));
		pSetSizeMark_.Add(FishSize.eGiant, getTexture("icon_fish_huge"));
		
		pSetSizeFont_.Clear();
		pSetSizeFont_.Add(FishSize.eNormal, getFontStyle("Nanum", 16, GUIManager.ColorFromHex("999999ff"), TextAnchor.UpperLeft, true));
		pSetSizeFont_.Add(FishSize.eBig, getFontStyle("Nanum", 16, GUIManager.ColorFromHex(GUIManager.sHardFish), TextAnchor.UpperLeft, true));
		pSetSizeFont_.Add(FishSize.eHuge, getFontStyle("Nanum", 16, GUIManager.ColorFromHex(GUIManager.sSemiBossFish), TextAnchor.UpperLeft, true));
		pSetSizeFont_.Add(FishSize.eGiant, getFontStyle("Nanum", 16, GUIManager.ColorFromHex(GUIManager.sBossFish), TextAnchor.UpperLeft, true));
		pSetSizeFont_.Add(FishSize.eMax, getFontStyle("Nanum", 16, GUIManager.ColorFromHex("999999ff"), TextAnchor.UpperLeft, true));
		
		pGroupRewardName_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("000000ff"), TextAnchor.MiddleLeft, true);
		
		pBtnRewardGet_ = getTexStyle("btn_bosang_1_150x60");
		pBtnRewardView_ = getTexStyle("btn_bosang_2_150x60");
		pBtnRewardGetText_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);
		pGotEmblem_ = getFontStyle("Nanum", 30, GUIManager.ColorFromHex("000000ff"), TextAnchor.MiddleRight, true);
		
		pRewardRibbon_ = getTexture("icon_reward");
		
		pFishNameFont_.Clear();
		pFishNameFont_.Add(FishGrade.eNormal, getFontStyle("Nanum", 26, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleCenter, true));
		pFishNameFont_.Add(FishGrade.eHard, getFontStyle("Nanum", 26, GUIManager.ColorFromHex(GUIManager.sHardFish), TextAnchor.MiddleCenter, true));
		pFishNameFont_.Add(FishGrade.eSemiBoss, getFontStyle("Nanum", 26, GUIManager.ColorFromHex(GUIManager.sSemiBossFish), TextAnchor.MiddleCenter, true));
		pFishNameFont_.Add(FishGrade.eBoss, getFontStyle("Nanum", 26, GUIManager.ColorFromHex(GUIManager.sBossFish), TextAnchor.MiddleCenter, true));
		pFishNameFont_.Add(FishGrade.eRare, getFontStyle("Nanum", 26, GUIManager.ColorFromHex(GUIManager.sRareFish), TextAnchor.MiddleCenter, true));
		pFishNameFont_.Add(FishGrade.eEvent, getFontStyle("Nanum", 26, GUIManager.ColorFromHex(GUIManager.sEventFish), TextAnchor.MiddleCenter, true));
		
		pSizeTitle_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft, true);
		
		pSetReward_ = getStyle("btn_set_reward", "Nanum", 28, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter);

		pBadge_ = getStyle(
			"img_alert_pop",
			new RectOffset(0,0,1,0),
			"Nanum",
			22,
			GUIManager.ColorFromHex("e6ebf2"),
			TextAnchor.MiddleCenter);
		
		pEmblemInfoBox_ = getTexStyle("img_emblem_bg",new RectOffset(10, 10, 10, 10));
		pEmblemInfoTitle_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("333333ff"), TextAnchor.UpperLeft, true);
		pEmblemInfoStat_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("333333ff"), TextAnchor.UpperLeft, true);
		pEmblemInfoDesc_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("333333ff"), TextAnchor.UpperLeft, true);
		
		pEmblemSlotOn_ = getTexStyle("btn_emblem_open");
		pEmblemSlotOff_ = getTexStyle("btn_emblem_close");
		pEmblemEquipped_ = getTexStyle("btn_emblem_use");
		pEmblemEquipMark_ = getTexStyle("btn_emblem_use_icon");
		pEmblemSelected_ = getTexStyle("btn_emblem_select");
		
		// Icon and per-emblem text styles come from FishbookManager, so this scene draws with the
		// manager's styles rather than its own.
		pEmblemIcon_ = FishbookManager.shared.pEmblemIcon_;
		pEmblemText_ = FishbookManager.shared.pEmblemText_;
		
		pEmblemGaugeBG_ = getTexture("gauge_emblem");
		pEmblemGauge_ = getTexture("gauge_emblem_bar");
		
		// Places the description label right of the selected emblem's title: the title's measured
		// width plus a 20-unit gap. The same formula runs again whenever the selection changes.
		if(pSelectedEmblem_ != null)
		{
			rEmblemInfoDesc_.x = rEmblemInfoTitle_.x+GUIManager.GetX(20, Anchor.eUL) + pEmblemInfoTitle_.CalcSize(new GUIContent(GUIManager.GetText(pSelectedEmblem_.sName_))).x;
		}
		
		// loadDex runs before setState, which reads the manager's emblem and category collections;
		// release undoes it with releaseDex.
		FishbookManager.shared.loadDex();
		// Registers the scroll view with the rectangles as they are now; setState then replaces
		// them through setScrollViewRect.
		addScrollView("fishbook",rScrollRect_,rScrollArea_,SceneManager.shared.pLightSkin_, ScrollViewType.eVerticalAdv);
		
		// Restores the static tab, which in the book tab also re-applies the static level through
		// setKind.
		setState(iState_);
		
		bAllowEscape_ = true;
	}
	
	/// <summary>
	/// With bAuto true, opens the scene as a popup on the book tab at group level. Group level
	/// reads pSelectedSet_, so a set must already be selected. With false, it only clears the popup
	/// flag.
	/// </summary>
	public void initFishbookScene(bool bAuto = false)
	{
		bAutoPopup_ = bAuto;
		
		if(!bAutoPopup_)
		{
			return;
		}
		else
		{
			setState(FishbookState.eBook);
			setKind(CategoryKind.eGroup);
		}
	}
	
	/// <summary>
	/// Releases the dex, the selected set's fish through refreshKind, and the main fish image of
	/// every set in the selected category. The static selections are kept, so the next init reopens
	/// at the same place.
	/// </summary>
	public override void release()
	{
		base.release();
		
		FishbookManager.shared.releaseDex();
		refreshKind();
		
		if(pSelectedCategory_ != null)
		{
	        foreach (FishbookSet dataFbSet in pSelectedCategory_.pFishbookSet.Values)
			{
				dataFbSet.releaseMainFish();
			}
		}
	}
	
	/// <summary>
	/// Converts design-unit rectangles through GUIManager, then overrides widths with Screen.width
	/// so that panels and buttons stretch across the whole screen.
	/// </summary>
	public override void setRects()
	{       
		base.setRects();
		
        rBG_ = GUIManager.GetRectAResize(0, 200, 640, 815, Anchor.eUL);
		rBG_.width = Screen.width;
		// Outside a popup the background stops 321 units short of the bottom, leaving room for the
		// bottom bar that drawGUI draws.
		if(!bAutoPopup_)
			rBG_.height = Screen.height - GUIManager.GetY(321, Anchor.eUL);
		else
			rBG_.height = Screen.height;
		
		rMenuBtn_ = GUIManager.GetRectAResize(20, 220, 301, 74, Anchor.eUL);
		// Each tab takes half of the screen width less a 20-unit margin on each side; drawTab
		// places the second tab right after the first.
		rMenuBtn_.width = (Screen.width - GUIManager.GetX(40, Anchor.eUL)) / 2;
        
		rContentBG_ = rBG_.AddRect(GUIManager.GetRectAResize(20, 104, -40, -134, Anchor.eUL));
		
		rContentBody_ = GUIManager.GetRectAResize(20, 178, -40, -208, Anchor.eUL).AddRect(rBG_);
		
		rContentTop_ = GUIManager.GetRectAResize(20, 104, 600, 74, Anchor.eUL).MoveRect(rBG_);
		rContentTop_.width = rContentBody_.width;
		
		rContentBottom_ = GUIManager.GetRectAResize(0, -63, 600, 63, Anchor.eUL).MoveRect(rContentBody_, Anchor.eLL);
		rContentBottom_.width = rContentBody_.width;
		
		rContentTitle_ = GUIManager.GetRectAResize(0, 0, 0, 0, Anchor.eUL).AddRect(rContentBG_);
		rContentTitle_.height = GUIManager.GetY(74, Anchor.eUL);
		
		rBack_ = GUIManager.GetRectAResize(20, 11, 66, 52, Anchor.eUL).MoveRect(rContentBG_);
		rHome_ = GUIManager.GetRectAResize(-136, 11, 116, 52, Anchor.eUL).MoveRect(rContentBG_, Anchor.eUR);
		
		rCategoryTex_ = GUIManager.GetRectAResize(20, 20, 144, 114, Anchor.eUL);
		rCategoryName_ = GUIManager.GetRectAResize(180, 43, 300, 34, Anchor.eUL);
		
		rSetMainFish_ = GUIManager.GetRectAResize(35, 32, 160, 80, Anchor.eUL);
		rSetMainFishBG_ = GUIManager.GetRectAResize(20, 20, 190, 104, Anchor.eUL);
		
		rSetGroupFish_ = GUIManager.GetRectAResize(30, 32, 140, 80, Anchor.eUL);
		rSetGroupFishBG_ = GUIManager.GetRectAResize(12, 20, 160, 104, Anchor.eUL);
		
		rCategoryAreaCount_ = GUIManager.GetRectAResize(180, 86, 300, 24, Anchor.eUL);
		rSetName_ = GUIManager.GetRectAResize(229, 51, 300, 42, Anchor.eUL);
		rSetCount_ = GUIManager.GetRectAResize(-300, 10, 290, 30, Anchor.eUL);
		
		// Size bar is a 64-unit strip along the bottom edge of the content frame.
		rSizeBar_ = new Rect(rContentBG_);
		rSizeBar_.y = rContentBG_.y + rContentBG_.height - GUIManager.GetY(64, Anchor.eUL);
		rSizeBar_.height = GUIManager.GetY(64, Anchor.eUL);
		
		rRewardRibbon_ = GUIManager.GetRectAResize(0, 0, 76, 76, Anchor.eUL);
		rSetReward_ = GUIManager.GetRectAResize(2, 146, 552, 60, Anchor.eUL);
		
		rBtnRewardGet_ = GUIManager.GetRectAResize(-150, 146, 150, 60, Anchor.eUL);
		
		rEmblemInfoBox_ = GUIManager.GetRectAResize(22, 22, 560, 106, Anchor.eUL).MoveRect(rContentBG_);
		rEmblemInfoBox_.width = rContentBG_.width - GUIManager.GetX(44, Anchor.eUL);
		rEmblemInfoTitle_ = GUIManager.GetRectAResize(20, 23, 500, 28, Anchor.eUL).MoveRect(rEmblemInfoBox_);
		rEmblemInfoStat_ = GUIManager.GetRectAResize(20, 60, 500, 24, Anchor.eUL).MoveRect(rEmblemInfoBox_);
		rEmblemInfoDesc_ = GUIManager.GetRectAResize(20, 29, 500, 22, Anchor.eUL).MoveRect(rEmblemInfoBox_);
		
		rEmblemSlot_ = GUIManager.GetRectAResize(22, 0, 126, 127, Anchor.eUL);
		// Centres a 561-unit-wide row of emblem slots in the content frame.
		rEmblemSlot_.x = (rContentBG_.width - GUIManager.GetX(561, Anchor.eUL)) / 2;
		rEmblem_ = GUIManager.GetRectAResize(0, 13, 126, 100, Anchor.eUL);
		
		// The two buttons share the screen width less 52 units: 20 units at each edge plus a
		// 12-unit gap, which sets the release button's x below.
		float fButtonWidth = ((float)Screen.width - GUIManager.GetX(52, Anchor.eUL)) / 2;
		rEquipButton_ = GUIManager.GetRectAResize(20, -215, 294, 74, Anchor.eLL);
		rEquipButton_.width = fButtonWidth;
		rReleaseButton_ = GUIManager.GetRectAResize(-314, -215, 294, 74, Anchor.eLR);
		rReleaseButton_.width = fButtonWidth;
		rReleaseButton_.x = rEquipButton_.x + rEquipButton_.width + GUIManager.GetX(12, Anchor.eUL);
		
		// The viewport starts below the 74-unit title bar and is 77 units shorter than the frame;
		// setState recomputes both per tab.
		rScrollRect_ = rContentBG_.AddRect(GUIManager.GetRectAResize(0, 74, 0, -74, Anchor.eUL));
		rScrollRect_.y = rContentBG_.y + GUIManager.GetY(74, Anchor.eUL);
		rScrollRect_.height = rContentBG_.height - GUIManager.GetY(77, Anchor.eUL);
		
		// Initial design size only; the width follows the viewport, and setState and setKind set
		// the height.
		rScrollArea_ = new Rect(0,0,640,563);
		rScrollArea_.width = rScrollRect_.width;
		
		rEmblemGaugeBG_ = GUIManager.GetRectAResize(-55.5f, -20, 111, 11, Anchor.eUL);
		rSetEmblemIcon_ = GUIManager.GetRectAResize(0, 10f, 126, 100, Anchor.eUL);
		rGroupEmblemBox_ = GUIManager.GetRectAResize(20, 24f, 126, 127, Anchor.eUL);
		
		// Gap between group member slots: area width less 70 units of margin and 480 units of
		// 160-unit slots, split in two. drawGroupMember advances by 160 units plus this gap.
		fGroupMemberSpace_ = (rScrollArea_.width - GUIManager.GetX(70, Anchor.eUL) - GUIManager.GetX(480, Anchor.eUL)) / 2;
		// Gap between four 126-unit emblem boxes: area width less 40 units of margin, split three
		// ways. For example, a 640-unit width gives (640 − 40 − 504) / 3 = 32.
		fGroupEmblemSpace_ = (rScrollArea_.width - GUIManager.GetX(40, Anchor.eUL) - GUIManager.GetX(126, Anchor.eUL) * 4) / 3;
		
		rGotEmblem_ = GUIManager.GetRectAResize(-250, -12, 235, 24, Anchor.eUL);
	}
	
	/// <summary>
	/// Paints the background, title, tabs and content frame first so the tab body draws over them,
	/// and adds the bottom bar last unless shown as a popup.
	/// </summary>
	void drawGUI()
	{
		PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_);
		
		drawBG();
		drawTitle();
		drawTab();
		drawContent();
		
		switch (iState_)
		{
			case FishbookState.eBook:
				drawBook();
				break;
			case FishbookState.eEmblem:
				drawEmblemBook();
				break;
			default:
				break;
		}
		
		if(!bAutoPopup_)
			PlayerManager.shared.drawBottom(bIsPopupOn_);
	}
	
	void drawBG()
	{
		GUI.DrawTexture(rBG_, pBG_);
	}

	/// <summary>
	/// Clicking either tab calls setState, which resets the scroll to the top even when the tab is
	/// already active.
	/// </summary>
	void drawTab()
	{
		Rect button = rMenuBtn_;
		
		// The label key is "fishbook_" plus the enum name, so the book tab looks up
		// fishbook_eBook.
		if (UIScene.Button(button, GUIManager.GetText("fishbook_" + FishbookState.eBook), iState_ == 0 ? pMenuBtnLPressed_ : pMenuBtnLNormal_, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			setState(FishbookState.eBook);
		}
		
		button.x += button.width;
		if (UIScene.Button(button, GUIManager.GetText("fishbook_" + FishbookState.eEmblem), iState_ == FishbookState.eEmblem ? pMenuBtnRPressed_ : pMenuBtnRNormal_, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			setState(FishbookState.eEmblem);
		}
	}
	
	/// <summary>
	/// The title button closes the screen: a popup hides itself, otherwise the most recent main
	/// scene is loaded.
	/// </summary>
	void drawTitle()
	{
		if (PlayerManager.shared.drawTitle(GUIManager.GetText("fishbook"), bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			if(bAutoPopup_)
			{
				hide();
			}
			else
			{
				SceneManager.shared.loadSceneOnMainThread(SceneManager.shared.iRecentMainScene_);
			}
		}
	}
	
	/// <summary>
	/// Category and group levels get top and body panels, the set level also gets a bottom panel,
	/// and the emblem tab gets one taller panel.
	/// </summary>
	void drawContent()
	{
		if(iState_ == FishbookState.eBook)
		{
			switch(iKind_)
			{
				case CategoryKind.eCategory:
					GUI.Box(rContentTop_, "", pContentTop_);
					GUI.Box(rContentBody_, "", pContentBG_);
					
					UIScene.LabelShadow(rContentTitle_, GUIManager.GetText("fishbook_" + iState_), pContentTitle_);
					break;
				case CategoryKind.eSet:
					GUI.Box(rContentTop_, "", pContentTop_);
					GUI.Box(rContentBody_, "", pContentBG_);
					GUI.Box(rContentBottom_, "", pContentBottom_);
					
					drawSetTop();
					
					break;
				case CategoryKind.eGroup:
					GUI.Box(rContentTop_, "", pContentTop_);
					GUI.Box(rContentBody_, "", pContentBG_);
					
					drawMemberTop();
					
					break;
				default:
					break;
			}
		}
		else if(iState_ == FishbookState.eEmblem)
		{
			GUI.Box(rContentBG_, "", pContentBG3_);
		}
	}

	/// <summary>
	/// The title shows the category name with its got and total fish counts in smaller rich text.
	/// </summary>
	void drawSetTop()
	{
		UIScene.LabelShadow(rContentTitle_, GUIManager.GetText(pSelectedCategory_.data.sName_) + "<size=22><color=#a0b4daff> (" + pSelectedCategory_.iCurrFishes_ + " / " + pSelectedCategory_.iAllFishes_ + ")</color></size>", pContentTitle_);
		
		// Back clears the category before returning to the list. The arrow texture is drawn after
		// the button so it sits on top of the button style.
		if (UIScene.ButtonShadow(rBack_, "", pBookBtn_, bIsPopupOn_))
		{
			pSelectedCategory_ = null;
			setKind(CategoryKind.eCategory);
		}
		GUI.DrawTexture(rBack_, pBackTex_);
		
		if (UIScene.ButtonShadow(rHome_, GUIManager.GetText("fishbook_" + FishbookState.eBook), pBookBtn_, bIsPopupOn_))
		{
			refreshAll();
		}
	}

	/// <summary>
	/// The count shown is fish got at normal size against the set's number of fish kinds.
	/// </summary>
	void drawMemberTop()
	{
		UIScene.LabelShadow(rContentTitle_,
			GUIManager.GetText(pSelectedSet_.sName_) + "<size=22><color=#a0b4daff>" +
			" (" + pSelectedSet_.pFishGotInfo_[FishSize.eNormal] + " / " + pSelectedSet_.iMaxFishKind_  + ")" +
			"</color></size>", pContentTitle_);
		
		// Back clears the set and returns to set level, which setKind rebuilds from the
		// still-selected category.
		if (UIScene.ButtonShadow(rBack_, "", pBookBtn_, bIsPopupOn_))
		{
			pSelectedSet_ = null;
			setKind(CategoryKind.eSet);
		}
		GUI.DrawTexture(rBack_, pBackTex_);
		
		if (UIScene.ButtonShadow(rHome_, GUIManager.GetText("fishbook_" + FishbookState.eBook), pBookBtn_, bIsPopupOn_))
		{
			refreshAll();
		}
	}
	
	/// <summary>
	/// Home clears the category, fish and set selections and returns to the category list.
	/// </summary>
	void refreshAll()
	{
		pSelectedCategory_ = null;
		pSelectedFish_ = null;
		pSelectedSet_ = null;
		setKind(CategoryKind.eCategory);		
	}
	
	/// <summary>
	/// The emblem box is drawn after the scroll view ends, so it stays fixed under the scrolled
	/// groups instead of moving with them.
	/// </summary>
	void drawBook()
	{
		UnityEngine.GUI.skin = SceneManager.shared.pLightSkin_;
		
		beginScrollView("fishbook",rScrollArea_.height,bIsPopupOn_);
		
		switch (iKind_)
		{
			case CategoryKind.eCategory:
				drawCategory();
				break;
			case CategoryKind.eSet:
				drawSet();
				break;
			case CategoryKind.eGroup:
				drawGroup();
				break;
			default:
				break;
		}
		
		endScrollView("fishbook");
		
		if(iKind_ == CategoryKind.eGroup)
		{
			drawGroupEmblemBox();
		}
	}
	
	void drawCategory()
	{
		int i = 0;
		
		// When the list fits, stripes cover every 154-unit row that fits in the viewport, empty
		// rows included. For example, a viewport four rows tall gives j = 0 to 3, with rows 1 and
		// 3 shaded.
		if(!bNeedScroll_)
		{
			for(int j = 0; j < rScrollRect_.height / GUIManager.GetY(154, Anchor.eUL); j++)
			{
				Rect row = GUIManager.GetRectAResize(0, 154 * j, 600, 154, Anchor.eUL);
				row.width = rScrollArea_.width;
				
				if(j % 2 == 1)
				{
					drawTwoToneBG(row);
				}
			}
		}
		
		// Hidden categories are skipped and not counted, so they leave no gap; setKind counts
		// visible ones the same way to size the area.
		foreach(FishbookCategory pFC in FishbookManager.shared.pCategorys_.Values)
		{
			if(!pFC.data.bShowCategory_)
				continue;
			
			Rect box = GUIManager.GetRectAResize(0, 154 * i, 599, 154, Anchor.eUL);
			box.width = rScrollArea_.width;
			
			// When scrolling, stripes follow the drawn category rows instead.
			if(i % 2 == 1 && bNeedScroll_)
			{
				drawTwoToneBG(box);
			}
			
			drawCategoryMember(box, pFC);
			i++;
		}
	}
	
	/// <summary>
	/// Draws the icon with a reward badge, the name, the set count and the got/total fish, then
	/// lays a transparent button over the row that selects the category and moves to set level.
	/// </summary>
	void drawCategoryMember(Rect rBase, FishbookCategory pFC)
	{
		Rect iconRect = rCategoryTex_.MoveRect(rBase);
		GUI.DrawTexture(iconRect, pFC.data.pTex_);
		
		UIScene.DrawBadge(GUIManager.GetRectAResize(-13, -8, 35, 34, Anchor.eUL).MoveRect(iconRect, Anchor.eUR),
			pBadge_, pFC.iRewardCount_);
		
		GUI.Label(rCategoryName_.MoveRect(rBase), GUIManager.GetText(pFC.data.sName_), pCategoryName_);
		GUI.Label(rCategoryAreaCount_.MoveRect(rBase), "(" + GUIManager.GetText("all_area_count", pFC.iSetAmount_.ToString()) + ")", pCategoryAreaCount_);
		GUI.Label(GUIManager.GetRectAResize(-300, 65, 255, 24, Anchor.eUL).MoveRect(rBase, Anchor.eUR),
			"<color=#333333ff>(</color>" +
			"<color=#e65f16ff>" + pFC.iCurrFishes_ + "</color>" +
			"<color=#333333ff> / " + pFC.iAllFishes_ + ")</color>",
			pCategoryCurrFishs_);
		GUI.Box(GUIManager.GetRectAResize(-36, 64, 16, 26, Anchor.eUL).MoveRect(rBase, Anchor.eUR), "", pViewDetail_);
		
		if (UIScene.Button(rBase, "", GUIStyle.none, bIsPopupOn_))
		{
			pSelectedCategory_ = pFC;
			setKind(CategoryKind.eSet);
		}
	}
	
	void drawSet()
	{
		int i = 0;
		foreach (FishbookSet dataFbSet in pSelectedCategory_.pFishbookSet.Values)
		{
			// Only sets within six rows above or below the current scroll position are drawn; the
			// rest are skipped but still counted. Each row is 161 unscaled units in this test, the
			// spacing drawing uses. With a scroll of 0 this draws rows 0 to 5; a row index exactly
			// six rows away is also skipped.
			if(i <= getScroll("fishbook").vPos_.y / GUIManager.fY_ / 161f - 6 || i >= getScroll("fishbook").vPos_.y / GUIManager.fY_ / 161f + 6)
			{
				i++;
				continue;
			}
			
			// Boxes are 146 units high on a 161-unit pitch below a 20-unit top margin, which
			// matches setKind's area height of count × 161 + 20; the width leaves 20 units at each
			// side.
			Rect box = GUIManager.GetRectAResize(20, 161 * i + 20, 599, 146, Anchor.eUL);
			box.width = rScrollArea_.width - 40;
			drawSetMember(box, dataFbSet);
			i++;
		}
	}
	
	/// <summary>
	/// The ribbon appears only when the set's member reward can be collected, and clicking anywhere
	/// on the box opens its groups.
	/// </summary>
	void drawSetMember(Rect rBase, FishbookSet pFS)
	{
		GUI.Box(rBase, "", pAreaBG_);
		
		GUI.DrawTexture(rSetMainFishBG_.MoveRect(rBase), pSetFishBG_);
		GUI.DrawTexture(rSetMainFish_.MoveRect(rBase), pFS.pMainFish_);
		
		string sSetName = GUIManager.GetText(pFS.sName_);
		GUI.Label(rSetName_.MoveRect(rBase), sSetName, pSetName_);
		GUI.Label(rSetCount_.MoveRect(rBase, Anchor.eUR),
			("<color=#000000ff>(</color>" +
			"<color=#e65f16ff>" + pFS.pFishGotInfo_[FishSize.eNormal] + "</color>" +
			"<color=#000000ff> / " + pFS.iMaxFishKind_  + ")</color>"),
			pSetCurrFishs_);
		
		if(pFS.bCanGetMemberReward_)
		{
			GUI.DrawTexture(rRewardRibbon_.MoveRect(rBase), pRewardRibbon_);
		}
		
		if (UIScene.Button(rBase, "", GUIStyle.none, bIsPopupOn_))
		{
			pSelectedSet_ = pFS;
			setKind(CategoryKind.eGroup);
		}
	}
	
	/// <summary>
	/// Draws a legend of one texture and size name per size, 88 units apart, beginning 230 units
	/// into the size bar.
	/// </summary>
	void drawSizeBar()
	{
		GUI.Label(GUIManager.GetRectAResize(22, 20, 200, 20, Anchor.eUL).MoveRect(rSizeBar_), GUIManager.GetText("fishsize"), pSizeTitle_);
		
		Rect pTemp = GUIManager.GetRectAResize(230, 20, 42, 18, Anchor.eUL).MoveRect(rSizeBar_);
		
		foreach (FishSize pSS in pSetSizeTex_.Keys)
		{
			GUI.DrawTexture(pTemp, pSetSizeTex_[pSS]);
			Rect pTemp2 = pTemp.AddRect(GUIManager.GetRectAResize(47, 2, 100, 0, Anchor.eUL));
			// The size name key is the enum name, and its colour comes from pSetSizeFont_.
			GUI.Label(pTemp2, GUIManager.GetText(pSS.ToString()), pSetSizeFont_[pSS]);
			pTemp.x += GUIManager.GetX(88, Anchor.eUL);
		}
	}

	/// <summary>
	/// Groups sit on a 230-unit pitch below a 20-unit top margin, matching setKind's area height of
	/// count × 230 + 20.
	/// </summary>
	void drawGroup()
	{
		int i = 0;
		foreach(FishbookGroup pFG in pSelectedSet_.pGroups_.Values)
		{
			Rect box = GUIManager.GetRectAResize(20, 230 * i + 20, 599, 210, Anchor.eUL);
			box.width = rScrollArea_.width - 40;
			drawGroupMember(box, pFG);
			i++;
		}
	}
	
	void drawGroupMember(Rect rBase, FishbookGroup pFG)
	{
		GUI.Box(rBase, "", pSetBG_);
		
		Rect rTemp = rSetGroupFishBG_;
		Rect rTemp2 = rSetGroupFish_;
		foreach(FishbookMember pFM in pFG.pFishs_.Values)
		{
			GUI.DrawTexture(rTemp.MoveRect(rBase), pSetFishBG_);
			
			// Loads the inventory image on first use, so only fish of opened groups are loaded.
			if(pFM.pFishData_.pInvenImg_ == null)
				pFM.pFishData_.loadInvenImg();
			
			// A fish got at normal size is shown in colour and opens a detail popup; any other
			// fish is drawn as a black silhouette.
			if(pFM.haveGotFish(FishSize.eNormal))
			{
				GUI.Box(rTemp2.MoveRect(rBase), "", pFM.pFishData_.pInvenImg_);
				
				// The popup's static member and set are assigned in the same click that queues the
				// popup.
				if (UIScene.Button(rTemp.MoveRect(rBase), "", GUIStyle.none, bIsPopupOn_))
				{
					FishbookPopupScene.pSelectedMember_ = pFM;
					FishbookPopupScene.pSelectedSet_ = pSelectedSet_;
					SceneManager.shared.addPopupOnMainThread(SceneID.eFishbookPopup);
				}
				
				// Only the largest size got is marked: Giant before Huge before Big.
				if(pFM.haveGotFish(FishSize.eGiant))
				{
					drawSizeMark(GUIManager.GetRectAResize(-53, 5, 48, 48, Anchor.eUL).MoveRect(rTemp.MoveRect(rBase), Anchor.eUR), FishSize.eGiant);
				}
				else if(pFM.haveGotFish(FishSize.eHuge))
				{
					drawSizeMark(GUIManager.GetRectAResize(-53, 5, 48, 48, Anchor.eUL).MoveRect(rTemp.MoveRect(rBase), Anchor.eUR), FishSize.eHuge);
				}
				else if(pFM.haveGotFish(FishSize.eBig))
				{
					drawSizeMark(GUIManager.GetRectAResize(-53, 5, 48, 48, Anchor.eUL).MoveRect(rTemp.MoveRect(rBase), Anchor.eUR), FishSize.eBig);
				}
			}
			else
			{
				Color tempColor = GUI.color;
				// Multiplying by black with full alpha zeroes the colour but keeps the alpha,
				// giving a silhouette; the old colour is restored right after so later drawing is
				// not tinted.
				GUI.color *= new Color(0, 0, 0, 1);
				GUI.Box(rTemp2.MoveRect(rBase), "", pFM.pFishData_.pInvenImg_);
				GUI.color = tempColor;
			}
			// Both rectangles advance together so the image stays centred on its background.
			rTemp.x += GUIManager.GetX(160, Anchor.eUL) + fGroupMemberSpace_;
			rTemp2.x += GUIManager.GetX(160, Anchor.eUL) + fGroupMemberSpace_;
		}
		
		drawSetReward(rBase, pFG);
	}
	
	/// <summary>
	/// For the set's emblem, draws one box per size below the viewport, each with a gauge of fish
	/// got at that size out of the set's fish. Clicking a box opens the emblem tab with that emblem
	/// and size selected.
	/// </summary>
	void drawGroupEmblemBox()
	{
		Rect rBase = rGroupEmblemBox_.MoveRect(rScrollRect_, Anchor.eLL);
		
		for(FishSize i = FishSize.eNormal; i < FishSize.eMax; i++)
		{
			if(UIScene.ScalingButton(rBase, "", pEmblemSlotOn_, bIsPopupOn_))
			{
				pSelectedEmblem_ = pViewEmblem_;
				iSelectedSize_ = i;
				setState(FishbookState.eEmblem);
				// After setState has scrolled to the top, this scrolls to the emblem's row: rows
				// are 126 + 19 units apart, IDs start at 1, and 5 units are subtracted. For
				// example, ID 3 gives 2 × 145 − 5 = 285.
				getScroll("fishbook").vPos_.y = GUIManager.GetY((pViewEmblem_.iID_-1)*(126+19) - 5, Anchor.eUL);
				rEmblemInfoDesc_.x = rEmblemInfoTitle_.x+GUIManager.GetX(20, Anchor.eUL) + pEmblemInfoTitle_.CalcSize(new GUIContent(GUIManager.GetText(pSelectedEmblem_.sName_))).x;
			}
			
			GUI.Box(rSetEmblemIcon_.MoveRect(rBase), "", pEmblemIcon_);
			
			Rect rTemp = rEmblemGaugeBG_.MoveRect(rBase, Anchor.eLC);
			GUI.DrawTexture(rTemp, pEmblemGaugeBG_);
			// The fill fraction is got over total; 3 of 12 fills a quarter. The texture
			// coordinates use the same fraction, so the bar image is cropped rather than squeezed.
			float fGot = (float)pSelectedSet_.pFishGotInfo_[i];
			float fMax = (float)(pSelectedSet_.pFishs_.Count);
			
			GUI.DrawTextureWithTexCoords(new Rect(rTemp.x, rTemp.y, rTemp.width * (fGot / fMax), rTemp.height), pEmblemGauge_, new Rect(0, 0, 1.0f * (fGot / fMax), 1), true);
			UIScene.LabelStroked(rSetEmblemIcon_.MoveRect(rBase), pViewEmblem_.sNameForBook_, pEmblemText_[pViewEmblem_.iID_][i], Color.black, 1);
			
			rBase.x += GUIManager.GetX(126, Anchor.eUL) + fGroupEmblemSpace_;
		}
	}
	
	void findCurrEmblem()
	{
		foreach(Emblem pE in FishbookManager.shared.pEmblems_)
		{
			if(pE.iID_ == pSelectedSet_.iID_)
			{
				pViewEmblem_ = pE;
				break;
			}
		}
	}
	
	/// <summary>
	/// Shows the row for the first size, from Normal up to Giant, whose reward exists and is not
	/// yet collected. If there is none, it shows a completed label. The side button either gets the
	/// reward or opens the reward list.
	/// </summary>
	void drawSetReward(Rect rBase, FishbookGroup pFG)
	{
		Rect rTemp = rSetReward_.MoveRect(rBase);
		rTemp.width = rBase.width - 3;
		
		bool bCanGet = false;
		if(drawAndCheckReward(FishSize.eNormal, pFG, rTemp))
		{
			if(pFG.pSetRewards_[FishSize.eNormal].canGetReward())
			{
				bCanGet = true;
			}
		}
		else if(drawAndCheckReward(FishSize.eBig, pFG, rTemp))
		{
			if(pFG.pSetRewards_[FishSize.eBig].canGetReward())
			{
				bCanGet = true;
			}
		}
		else if(drawAndCheckReward(FishSize.eHuge, pFG, rTemp))
		{
			if(pFG.pSetRewards_[FishSize.eHuge].canGetReward())
			{
				bCanGet = true;
			}
		}
		else if(drawAndCheckReward(FishSize.eGiant, pFG, rTemp))
		{
			if(pFG.pSetRewards_[FishSize.eGiant].canGetReward())
			{
				bCanGet = true;
			}
		}
		else
		{
			GUI.Label(GUIManager.GetRectAResize(20, -24, 200, 48, Anchor.eUL).MoveRect(rTemp, Anchor.eML), GUIManager.GetText("set_completed"), pGroupRewardName_);
			bCanGet = false;
		}
		
		// A collectable reward gets the get style and label; otherwise the button opens the reward
		// list popup for this group.
		if(bCanGet)
		{
			if(UIScene.ScalingButtonOnScrollView(rBtnRewardGet_.MoveRect(rBase, Anchor.eUR), "", pBtnRewardGet_, bIsPopupOn_, rScrollRect_, getScroll("fishbook").vPos_))
			{
			}
			UIScene.LabelShadow(rBtnRewardGet_.MoveRect(rBase, Anchor.eUR), GUIManager.GetText("text_get_reward"), pBtnRewardGetText_);
		}
		else
		{
			if(UIScene.ScalingButtonOnScrollView(rBtnRewardGet_.MoveRect(rBase, Anchor.eUR), "", pBtnRewardView_, bIsPopupOn_, rScrollRect_, getScroll("fishbook").vPos_))
			{
				SceneManager.shared.addPopupOnMainThread(SceneID.eFishbookRewardPopup);
				FishbookRewardPopupScene.shared.setGroup(pFG);
			}
			
			UIScene.LabelShadow(rBtnRewardGet_.MoveRect(rBase, Anchor.eUR), GUIManager.GetText("reward_view"), pBtnRewardGetText_);
		}
	}
	
	/// <summary>
	/// Returns true and draws the row when iSize has a reward that has not yet been collected. The
	/// size mark and the first item's image, name and count are drawn whether or not the reward is
	/// collectable.
	/// </summary>
	bool drawAndCheckReward(FishSize iSize, FishbookGroup pFG, Rect rBase)
	{
		if(pFG.pSetRewards_.ContainsKey(iSize) && !pFG.pSetRewards_[iSize].hasGotReward())
		{
			if(pFG.pSetRewards_[iSize].canGetReward())
			{
				// The button is evaluated before the item count, so it is drawn even for a reward
				// with no items. A click opens the popup only when there is an item and the bag
				// has room for the first one.
				if(UIScene.Button(rBase, "", pSetReward_, bIsPopupOn_) && pFG.pSetRewards_[iSize].pItem_.Count > 0)
				{
					string pItemTemp = pFG.pSetRewards_[iSize].pItem_[0].data.sName_;
					int iItemCountTemp = pFG.pSetRewards_[iSize].pItem_[0].iCount_.iRealValue;
					
					if(PlayerManager.shared.doesBagHaveSpaceFor(pItemTemp, iItemCountTemp, true))
					{
						SceneManager.shared.addPopupOnMainThread(SceneID.eFishbookSetRewardPopup);
						FishbookSetRewardPopupScene.shared.setFishGroup(pFG, iSize);
					}
				}
			}
			
			drawSizeMark(GUIManager.GetRectAResize(5, -28, 56, 56, Anchor.eUL).MoveRect(rBase, Anchor.eML), iSize);
			
			if(pFG.pSetRewards_[iSize].pItem_.Count > 0)
			{
				GUI.Box(GUIManager.GetRectAResize(68, -28, 56, 56, Anchor.eUL).MoveRect(rBase, Anchor.eML), "", pFG.pSetRewards_[iSize].pItem_[0].data.pInvenImg_);
				GUI.Label(GUIManager.GetRectAResize(130, -24, 200, 48, Anchor.eUL).MoveRect(rBase, Anchor.eML), GUIManager.GetText(pFG.pSetRewards_[iSize].pItem_[0].data.sName_) + " x " + pFG.pSetRewards_[iSize].pItem_[0].iCount_.iRealValue, pGroupRewardName_);
			}
			
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Tints a one-pixel texture light grey across the row, adjusted by a small inset, then
	/// restores GUI.color so later drawing is unaffected.
	/// </summary>
	void drawTwoToneBG(Rect rBase)
	{
		Color tempColor = GUI.color;
		GUI.color *= GUIManager.ColorFromHex("d9d9d9ff");
		GUI.DrawTexture(rBase.AddRect(GUIManager.GetRectAResize(2, 0, -5, 0, Anchor.eUL)), pEmpTex_);
		GUI.color = tempColor;
	}
	
	void drawSizeMark(Rect rBase, FishSize iSize)
	{
		if(pSetSizeMark_.ContainsKey(iSize))
		{
			GUI.DrawTexture(rBase, pSetSizeMark_[iSize]);
		}
	}

	/// <summary>
	/// The info box and the action buttons sit outside the scroll view, so only the emblem grid
	/// scrolls.
	/// </summary>
	void drawEmblemBook()
	{
		UnityEngine.GUI.skin = SceneManager.shared.pLightSkin_;
		
		drawEmblemInfoBox();
		
		beginScrollView("fishbook",rScrollArea_.height,bIsPopupOn_);
		
		drawAllEmblems();
		
		endScrollView("fishbook");
		
		drawEmblemButtons();
	}
	
	/// <summary>
	/// Visible emblems get one row each, with one slot per size 143 units apart and rows 145 units
	/// apart. For example, 5 visible emblems end at 5 × 145 = 725 units.
	/// </summary>
	void drawAllEmblems()
	{
		Rect rBase = rEmblemSlot_;
		
		foreach(Emblem pE in FishbookManager.shared.pEmblems_)
		{
			if(!pE.bShowEmblem_)
				continue;
			
			for(FishSize i = FishSize.eNormal; i < FishSize.eMax; i++)
			{
				drawEmblem(rBase, pE, i);
				rBase.x += GUIManager.GetX(126 + 17, Anchor.eUL);
			}
			
			rBase.x = rEmblemSlot_.x;
			rBase.y += GUIManager.GetY(126 + 19, Anchor.eUL);
		}
		
		// Replaces setState's estimate, which counted every emblem, with the height of the visible
		// rows, clamped to at least the viewport height.
		rScrollArea_.height = rBase.y;
		rScrollArea_.height = Mathf.Max(rScrollArea_.height, rScrollRect_.height);
	}
	
	/// <summary>
	/// bGot decides the open or closed slot style and whether the icon is drawn at half alpha.
	/// Clicking selects the slot, calls opened only for an owned emblem, and repositions the
	/// description label.
	/// </summary>
	void drawEmblem(Rect rBase, Emblem pE, FishSize iSize)
	{
		GUIStyle pStyle;
		bool bGot = FishbookManager.shared.canEquipEmblem(pE, iSize);
		
		if(bGot)
			pStyle = pEmblemSlotOn_;
		else
			pStyle = pEmblemSlotOff_;
		
		if (UIScene.Button(rBase, "", pStyle, bIsPopupOn_))
		{
			pSelectedEmblem_ = pE;
			iSelectedSize_ = iSize;
			
			if(bGot)
			{
				pSelectedEmblem_.opened(iSelectedSize_);
			}
			
			rEmblemInfoDesc_.x = rEmblemInfoTitle_.x+GUIManager.GetX(20, Anchor.eUL) + pEmblemInfoTitle_.CalcSize(new GUIContent(GUIManager.GetText(pSelectedEmblem_.sName_))).x;
		}
		
		
		// The equipped overlay is drawn when this emblem and size match the manager's equipped
		// pair; the size is stored as an int.
		if(pE == FishbookManager.shared.pEmblem_ && (int)iSize == FishbookManager.shared.iEmblemSize_.iRealValue)
		{
			GUI.Box(rBase, "", pEmblemEquipped_);
			GUI.Box(rBase, "", pEmblemEquipMark_);
		}
		
		Color tempColor = GUI.color;
		
		if(!bGot)
		{
			// Halves the alpha for the icon and its text, and GUI.color is restored below only in
			// the same case.
			GUI.color *= new Color(1, 1, 1, 0.5f);
		}
		
		Rect rTemp = rEmblem_.MoveRect(rBase);
		GUI.Box(rTemp, "", pEmblemIcon_);
		
		UIScene.LabelStroked(rTemp, pE.sNameForBook_, pEmblemText_[pE.iID_][iSize], Color.black, 1);
		
		if(!bGot)
		{
			GUI.color = tempColor;
		}
		
		// The selection frame is drawn last so it sits over the slot, the overlay and the icon.
		if(pE == pSelectedEmblem_ && iSize == iSelectedSize_)
		{
			GUI.Box(rBase, "", pEmblemSelected_);
		}
	}
	
	/// <summary>
	/// Both buttons are dimmed when the selection can't be equipped. Equip needs a selection that
	/// can be equipped; release acts only when the selected emblem is the equipped one and clears
	/// it by passing null.
	/// </summary>
	void drawEmblemButtons()
	{
		bool bEquip = FishbookManager.shared.canEquipEmblem(pSelectedEmblem_, iSelectedSize_);
		Color tempColor = GUI.color;
		
		if(!bEquip)
		{
			GUI.color *= new Color(1, 1, 1, 0.5f);
		}
		
		if(UIScene.CommonButton(rEquipButton_, GUIManager.GetText("select_complete"), Btn.eB01, bIsPopupOn_))
		{
			if(pSelectedEmblem_ != null && bEquip)
			{
				FishbookManager.shared.setEmblem(pSelectedEmblem_, iSelectedSize_);
			}
		}
		
		if(UIScene.CommonButton(rReleaseButton_, GUIManager.GetText("select_release"), Btn.eB03, bIsPopupOn_))
		{
			if(pSelectedEmblem_ != null && pSelectedEmblem_ == FishbookManager.shared.pEmblem_)
			{
				FishbookManager.shared.setEmblem(null, iSelectedSize_);
			}
		}
		
		if(!bEquip)
		{
			GUI.color = tempColor;
		}
	}
	
	/// <summary>
	/// Shows the title, the stat string for the selected size, a description keyed "ex_emblem_"
	/// plus the size name, and an owned or not-owned label at the right.
	/// </summary>
	void drawEmblemInfoBox()
	{
		GUI.Box(rEmblemInfoBox_, "", pEmblemInfoBox_);
		
		if(pSelectedEmblem_ != null)
		{
			GUI.Label(rEmblemInfoTitle_, GUIManager.GetText(pSelectedEmblem_.sName_), pEmblemInfoTitle_);
			GUI.Label(rEmblemInfoStat_, pSelectedEmblem_.getAdvString(iSelectedSize_), pEmblemInfoStat_);
			GUI.Label(rEmblemInfoDesc_, GUIManager.GetText("ex_emblem_" + iSelectedSize_), pEmblemInfoDesc_);
			
			if(FishbookManager.shared.canEquipEmblem(pSelectedEmblem_, iSelectedSize_))
			{
				GUI.Label(rGotEmblem_.MoveRect(rEmblemInfoBox_, Anchor.eMR), GUIManager.GetText("already_got"), pGotEmblem_);
			}
			else
			{
				GUI.Label(rGotEmblem_.MoveRect(rEmblemInfoBox_, Anchor.eMR), GUIManager.GetText("didnt_got_yet"), pGotEmblem_);
			}
		}
	}
	
	/// <summary>
	/// Switches tab, scrolls to the top and resizes the frame and viewport. The book frame is 134
	/// units shorter than the background, with the viewport 74 units below its top; the emblem
	/// frame is 218 units shorter, with the viewport 148 units down to leave room for the info box.
	/// </summary>
	void setState(FishbookState iState)
	{
		iState_ = iState;
		getScroll("fishbook").vPos_ = new Vector2(0,0);
		
		if(iState == FishbookState.eBook)
		{
			rContentBG_.height = rBG_.height - GUIManager.GetY(134, Anchor.eUL);
			rScrollRect_.height = rContentBG_.height + GUIManager.GetY(-77, Anchor.eUL);
			
			rScrollRect_.y = rContentBG_.y + GUIManager.GetY(74, Anchor.eUL);
			
			// Re-applies the current level so its loading and area height use the new viewport.
			setKind(iKind_);
		}
		else if(iState == FishbookState.eEmblem)
		{
			rContentBG_.height = rBG_.height - GUIManager.GetY(218, Anchor.eUL);
			rScrollRect_.height = rContentBG_.height + GUIManager.GetY(-151, Anchor.eUL);
			
			rScrollRect_.y = rContentBG_.y + GUIManager.GetY(148, Anchor.eUL);
			
			// Estimates 145 units per row plus 2 for every emblem, hidden ones included;
			// drawAllEmblems corrects this once it has drawn.
			rScrollArea_.height = GUIManager.GetY(FishbookManager.shared.pEmblems_.Count * (19+126) + 2, Anchor.eUL);
		}
		
		// Keeps the content at least as tall as the viewport.
		rScrollArea_.height = Mathf.Max(rScrollArea_.height, rScrollRect_.height);
		
		setScrollViewRect("fishbook",rScrollRect_,rScrollArea_);
	}
	
	/// <summary>
	/// Scrolls to the top, releases the selected set's fish, then sizes the scroll area for the new
	/// level and loads what that level needs.
	/// </summary>
	public void setKind(CategoryKind iKind)
	{
		iKind_ = iKind;
		
		getScroll("fishbook").vPos_ = new Vector2(0,0);
		
		// Runs before the switch, so the set selected on entry is released even when group level
		// then loads the same set again.
		refreshKind();
		
		switch (iKind_)
		{
			case CategoryKind.eCategory:
				// Counts hidden categories to get the visible count; for example, 8 categories
				// with 2 hidden give 6 rows of 154 units, an area 924 units high.
				int iTemp = 0;
				
				foreach(FishbookCategory pdCategoryTemp in FishbookManager.shared.pCategorys_.Values)
				{
					if(!pdCategoryTemp.data.bShowCategory_)
					{
						iTemp++;
					}
				}
				
				int iTemp2 = FishbookManager.shared.pCategorys_.Count - iTemp;
				
				rScrollArea_.height = GUIManager.GetY(iTemp2 * 154, Anchor.eUL);
				
				// Compared with the viewport height as it stands before the next line resets it.
				bNeedScroll_ = iTemp2 * GUIManager.GetY(154, Anchor.eUL) > rScrollRect_.height;
				
				rScrollRect_.height = rContentBG_.height - GUIManager.GetY(77, Anchor.eUL);
				break;
			case CategoryKind.eSet:
				// Loads each set and its main fish image, which release frees again.
				foreach (FishbookSet dataFbSet in pSelectedCategory_.pFishbookSet.Values)
				{
					dataFbSet.load();
					dataFbSet.loadMainFish();
				}
				rScrollArea_.height = GUIManager.GetY(pSelectedCategory_.pFishbookSet.Count * 161 + 20, Anchor.eUL);
				// The viewport is 64 units shorter than at the other levels, which leaves room for
				// the bottom panel drawn at set level.
				rScrollRect_.height = rContentBG_.height - GUIManager.GetY(141, Anchor.eUL);
				break;
			case CategoryKind.eGroup:
				rScrollArea_.height = GUIManager.GetY(pSelectedSet_.pGroups_.Count * 230 + 20, Anchor.eUL);
				// Group level leaves a further 167 units under the viewport for the emblem box,
				// then loads the set's fish and finds its emblem.
				rScrollRect_.height = rContentBG_.height - GUIManager.GetY(77, Anchor.eUL) - GUIManager.GetY(167, Anchor.eUL);
				
				FishbookManager.shared.loadSetFishes(pSelectedSet_);
                findCurrEmblem();
				break;
			default:
				break;
		}
		
		rScrollArea_.height = Mathf.Max(rScrollArea_.height, rScrollRect_.height);
		
		setScrollViewRect("fishbook",rScrollRect_,rScrollArea_);
	}
	
	/// <summary>
	/// Frees the selected set's fish data, and does nothing when no set is selected.
	/// </summary>
	void refreshKind()
	{
		if(pSelectedSet_ != null)
		{
			FishbookManager.shared.releaseSetFishes(pSelectedSet_);
		}
	}
	
	/// <summary>
	/// Wraps drawGUI in the scene's alpha and scale transition; the first frame drawn as a popup
	/// sets bPopupEnded_.
	/// </summary>
	public override void draw()
	{
		base.draw();
		
		preProcess(TransitionKind.eAlphaScale);
		
		if(!bPopupEnded_ && bAutoPopup_)
		{
			bPopupEnded_ = true;
		}
		
		drawGUI();
		
		postProcess(TransitionKind.eAlphaScale);
	}
	
	/// <summary>
	/// Same drawing as draw, but it leaves bPopupEnded_ untouched.
	/// </summary>
	public override void drawNotInteractable()
	{
		base.drawNotInteractable();
		
		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}
	
	/// <summary>
	/// Adds nothing to the base update.
	/// </summary>
	public override void update(float fTime)
	{
		base.update(fTime);
	}
}
