/*
 * Runs a popup for browsing the areas of the current map one at a time, using arrow buttons or a
 * horizontal swipe, and lets the player enter the selected one. setMap builds the list of
 * browsable areas and picks one. setArea switches the selection, saves it to PlayerPrefs, loads
 * the best-catch record and the background, then calls refreshAreaInfo to recompute the cached
 * strings, counts and textures. The draw methods only read those cached fields each frame. update
 * eases fBGOffsetX_ back to zero to slide and fade between the old and new backgrounds, and input
 * stays blocked until it finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaSelectPopupScene : UIScene
{
	/// <summary>
	/// Browsable areas in the order setMap added them; the arrows and swipes step through this list
	/// by index.
	/// </summary>
	List<AreaData>			pAreaDatas_		= new List<AreaData>();
	/// <summary>
	/// Set in init so other scenes can reach the live popup.
	/// </summary>
	public static AreaSelectPopupScene	shared;
	Texture2D				pAreaBG_;
	/// <summary>
	/// The outgoing background, kept only while a slide transition runs; update releases it once
	/// the offset reaches zero.
	/// </summary>
	Texture2D				pPrevAreaBG_;
	Rect					rAreaBGClip_;
	Rect					rAreaBG_;
	GUIStyle				pAreaText_;
	GUIStyle				pAreaDesc_;
	Rect					rAreaText_;
	Rect					rAreaDesc_;
	GUIStyle				pArrowL_;
	GUIStyle				pArrowR_;
	Rect					rArrowL_;
	Rect					rArrowR_;
	Texture2D				pHook_;
	GUIStyle				pHookCount_;
	Rect					rHook_;
	Rect					rHookCount_;
	Texture2D				pStarOn_;
	Texture2D				pStarOff_;
	Rect					rStar_;
	float					fStarGapX_;
	/// <summary>
	/// Star rating from 0 to 4, set by refreshAreaInfo and drawn as filled stars out of four.
	/// </summary>
	int						iStar_;
	
	Rect					rMyFishPic_;
	Rect					rMyFishName_;
	Rect					rMyFishSize_;
	Rect					rMyFishPoint_;
	Texture2D				pMyFishPic_;
	GUIStyle				pMyFishName_;
	GUIStyle				pMyFishInfo_;
	GUIStyle				pAreaLevel_;
	GUIStyle				pAreaName_;
	GUIStyle				pRankingBG_;
	Rect					rRankingBG_;
	Rect					rMyFishPicBG_;
	Rect					rAreaLevel_;					
	Rect					rAreaName_;					

	string					sAreaLevel_		= string.Empty;
	string					sAreaName_		= string.Empty;
	string					sMyFishName_	= string.Empty;
	string					sMyFishSize_	= string.Empty;
	string					sMyFishPoint_	= string.Empty;
	
	Texture2D				pAreaBossBG_;
	GUIStyle				pAreaFishCount_;
	GUIStyle				pAreaBoat_;
	Texture2D				pComplete_;
	Rect					rAreaFishCount_;
	Rect					rAreaBoat_;	
	Rect					rAreaBossInfoBG_;
	Rect					rAreaBossBG_;
	Rect					rAreaBoss_;
	Rect					rAreaBossGrade_;
	Rect					rAreaBossName_;
	Rect					rComplete_;
	Texture2D				pAreaBoss_;
	GUIStyle				pBookIcon_;
	Rect					rBookIcon_;
	string					sAreaBossGrade_;
	string					sAreaBossName_;
	/// <summary>
	/// True when the area's main fish has a "fishget_&lt;main fish&gt;_0" stat above zero; this
	/// shows the complete stamp.
	/// </summary>
	bool					bCompleted_;
	
	Rect					rEnter_;
	
	bool					bHaveShip_;
	/// <summary>
	/// Raw ship name from area data; drawAreaInfo localizes it each frame.
	/// </summary>
	string					sNeedShip_;

	int						iAllFishes_;
	int						iMyFishes_;

	AreaData				pSelectedArea_;
	/// <summary>
	/// Slide distance left in the background transition, from fBGOffsetXMax_ down to 0; fDirection_
	/// is -1 or 1 and sets which way the backgrounds move.
	/// </summary>
	float					fBGOffsetX_;
	float					fBGOffsetXMax_;
	float					fDirection_;
	
	public override void init(SceneID iID)
	{
		shared = this;
		base.init(iID);
		
		initPopup(	"img_pop_top",
					"img_pop_body2",
					"img_pop_bottom",
					102f,
					527f,
					138f,
					GUIManager.GetText("text_select_area")
					);

		pAreaText_		= getFontStyle("Nanum", 50f, Color.white, TextAnchor.UpperCenter, true);
		pAreaDesc_		= getFontStyle("Nanum", 15f, Color.white, TextAnchor.UpperCenter, true);
		pAreaDesc_.wordWrap = true;
		pArrowL_		= getTexStyle("arrow_left");
		pArrowR_		= getTexStyle("arrow_right");
		
		pHook_			= getTexture("ic_niddle");
		pHookCount_		= getFontStyle("Nanum", 24f, Color.white, TextAnchor.LowerLeft, true);
		
		pStarOn_		= getTexture("star_on");
		pStarOff_		= getTexture("star_off");
		
		pAreaLevel_		= getFontStyle("Nanum", 24f, Color.white, TextAnchor.LowerLeft, true);
		pAreaName_		= getFontStyle("Nanum", 32f, Color.white, TextAnchor.LowerLeft, true);
		pRankingBG_		= getTexStyle("img_mapinfo_bg", new RectOffset(10, 10, 0, 0));
		pMyFishName_	= getFontStyle("Nanum", 20f, GUIManager.ColorFromHex("333333"), TextAnchor.LowerLeft, true);
		pMyFishInfo_	= getFontStyle("Nanum", 18f, GUIManager.ColorFromHex("666666"), TextAnchor.MiddleLeft, true);

		pAreaFishCount_	= getFontStyle("Nanum", 15f, Color.white, TextAnchor.LowerLeft, true);
		pAreaBoat_		= getFontStyle("Nanum", 15f, Color.white, TextAnchor.LowerRight, true);
		
		pAreaBossBG_	= getTexture("img_mapboss_bg");
		pBookIcon_		= getTexStyle("dogam_38");

		pComplete_		= getTexture("fish_complete");

		// pSelectedArea_ is still null here, so setArea restores the saved area without starting a
		// slide animation.
		setMap(null);
		
		bAllowEscape_ = true;
	}

	public override void setRects()
	{
		base.setRects();
		
		// Rects are sized in design units and placed relative to a parent rect, so children follow
		// their parents. The background, title and description sit inside the clip area.
		rAreaBGClip_		= GUIManager.GetRectAResize(40, 15, 550, 341, Anchor.eUL).MoveRect(rPopupBodyBG_);
		rAreaBG_			= GUIManager.GetRectAResize(0, 0, 550, 341, Anchor.eUL);
		
		// How far the incoming background starts from its resting place.
		fBGOffsetXMax_		= GUIManager.GetX(100f);
		rAreaText_			= GUIManager.GetRectAResize(0, 15, 550, 50, Anchor.eUL).MoveRect(rAreaBGClip_);
		rAreaDesc_			= GUIManager.GetRectAResize(0, 79, 550, 16, Anchor.eUL).MoveRect(rAreaBGClip_);
		
		rArrowL_			= GUIManager.GetRectAResize( 0,   -67, 60, 134, Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eML);
		rArrowR_			= GUIManager.GetRectAResize(-60,  -67, 60, 134, Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eMR);

		rHook_				= GUIManager.GetRectAResize( 10,  -40, 30, 30, Anchor.eUL).MoveRect(rAreaBGClip_, Anchor.eLL);
		rHookCount_			= GUIManager.GetRectAResize( 45,  -40, 30, 30, Anchor.eUL).MoveRect(rAreaBGClip_, Anchor.eLL);
		rStar_				= GUIManager.GetRectAResize(-218, -58, 50, 48, Anchor.eUL).MoveRect(rAreaBGClip_, Anchor.eLR);
		fStarGapX_			= GUIManager.GetX(52);
		
		rRankingBG_			= GUIManager.GetRectAResize(40,   408, 269, 104, Anchor.eUL).MoveRect(rPopupBodyBG_);
		// Negative y places the level and name labels above the ranking panel.
		rAreaLevel_			= GUIManager.GetRectAResize(2,	  -30, 100, 24, Anchor.eUL).MoveRect(rRankingBG_);
		rAreaName_			= GUIManager.GetRectAResize(2,	  -38, 100, 32, Anchor.eUL).MoveRect(rRankingBG_);
		rMyFishPicBG_		= GUIManager.GetRectAResize( 12,   12, 130,  80, Anchor.eUL).MoveRect(rRankingBG_);
		rMyFishPic_			= GUIManager.GetRectAResize(  5,   10, 120,  60, Anchor.eUL).MoveRect(rMyFishPicBG_);
		rMyFishName_		= GUIManager.GetRectAResize(152,   24, 100,  22, Anchor.eUL).MoveRect(rRankingBG_);
		rMyFishSize_		= GUIManager.GetRectAResize(152,   53, 100,  18, Anchor.eUL).MoveRect(rRankingBG_);
		rMyFishPoint_		= GUIManager.GetRectAResize(152,   73, 100,  18, Anchor.eUL).MoveRect(rRankingBG_);
		
		rAreaBossInfoBG_	= GUIManager.GetRectAResize(   6, 408, 269, 104, Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eUC);
		rAreaFishCount_		= GUIManager.GetRectAResize(   2, -24, 100,  18, Anchor.eUL).MoveRect(rAreaBossInfoBG_);
		rAreaBoat_			= GUIManager.GetRectAResize(-102, -24, 100,  18, Anchor.eUL).MoveRect(rAreaBossInfoBG_, Anchor.eUR);
		rAreaBossBG_		= GUIManager.GetRectAResize(  12,  12, 130,  80, Anchor.eUL).MoveRect(rAreaBossInfoBG_);
		rAreaBoss_			= GUIManager.GetRectAResize(   5,  10, 120,  60, Anchor.eUL).MoveRect(rAreaBossBG_);
		rAreaBossGrade_		= GUIManager.GetRectAResize( 152,  24, 100,  22, Anchor.eUL).MoveRect(rAreaBossInfoBG_);
		rAreaBossName_		= GUIManager.GetRectAResize( 152,  53, 100,  18, Anchor.eUL).MoveRect(rAreaBossInfoBG_);
		rBookIcon_			= GUIManager.GetRectAResize( -41,   3,  38,  38, Anchor.eUL).MoveRect(rAreaBossInfoBG_, Anchor.eUR);
		rComplete_			= GUIManager.GetRectAResize( 152,  73,  97,  20, Anchor.eUL).MoveRect(rAreaBossInfoBG_);
		
		rEnter_			= GUIManager.GetRectAResize(50, -118, 532, 94, Anchor.eUL).MoveRect(rPopupBottomBG_, Anchor.eLL);
	}
	
	public override void release()
	{
		base.release();
	}
	
	/// <summary>
	/// Handles the enter button using the same gate as drawBtn, then takes the first matching
	/// branch. A missing ship opens the shop for that ship, but only if it exists in the ship data,
	/// otherwise nothing happens. Next come a VIP grade warning, then the hard or normal level
	/// chooser, and finally normal-level fishing through the lobby.
	/// </summary>
	void checkAreaLevel()
	{
		if(pSelectedArea_.bAvailable_ == false) return;
		if(PlayerManager.shared.iLevel_.iRealValue < pSelectedArea_.iMinLevel_) return;
		
		if(bHaveShip_ == false)
		{
			string		sShip	= sNeedShip_;
			
			if(DataManager.shared.pShipDatas_.ContainsKey(sShip)){
				ShipData		p = DataManager.shared.pShipDatas_[sShip];
				
				SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup);
				ShopBuyPopupScene.shared.setItem(p, ShopKind.eNormalShop);
			}
		}else if(pSelectedArea_.iMinVipGrade_ > PlayerManager.shared.pVIP_.data.iGrade_){
			WarningPopupScene.sReason_ = ((int)pSelectedArea_.iMinVipGrade_).ToString();
			WarningPopupScene.iState_ = WarningState.eNotEnoughVIPGradeArea;
			
			SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup);
		}else if(pSelectedArea_.haveHardLevel()){
			AreaLevelSelectPopupScene.pSelectedArea_ = pSelectedArea_;
			SceneManager.shared.addPopupOnMainThread(SceneID.eAreaLevelSelectPopup);
		}else{
			if(LobbyScene.shared != null){
				hide();
				LobbyScene.shared.iAreaLevel_ = AreaLevel.eNormal;
				LobbyScene.shared.goFishing();
			}
		}
	}
	
	/// <summary>
	/// Returns the hard-level area ID when the player's level allows the hard level, otherwise the
	/// area's own iID_.
	/// </summary>
	int getSelectedLevelIndexForRanking()
	{
		if(pSelectedArea_.canEnterHardLevel(PlayerManager.shared.iLevel_.iRealValue)){
			return pSelectedArea_.getHardLevelAreaData().iAreaID_;
		}
		
		return pSelectedArea_.iID_;
	}
	
	public override void draw()
	{
		base.draw();
		drawUI();
	}
	
	/// <summary>
	/// Also draws while another popup is on top, so this one stays visible under it.
	/// </summary>
	public override void drawNotInteractable()
	{
		base.drawNotInteractable();
		drawUI();
	}
	
	void drawUI()
	{
		preProcess();
		
		// A true result from drawPopup means the popup was dismissed, so it plays the confirm
		// sound and hides.
		if(drawPopup(false, bIsPopupOn_)){
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
		
		drawAreaBG();
		drawAreaInfo();
		drawBtn();
		drawArrow();
		
		postProcess();
	}
	
	void drawAreaBG()
	{
		// The group clips both sliding backgrounds to the clip rect. Coordinates inside it are
		// relative, which is why rAreaBG_ sits at 0,0.
		GUI.BeginGroup(rAreaBGClip_);
		if(pPrevAreaBG_ != null && fBGOffsetX_ > 0){
			Rect		rT	= rAreaBG_;
			// Example with fDirection_ 1: at the start of a transition the old background is at
			// its resting x with full alpha. As the offset shrinks it slides left by up to
			// fBGOffsetXMax_ and fades out.
			rT.x	= rAreaBG_.x - (fBGOffsetXMax_ - fBGOffsetX_) * fDirection_;
			Color		c	= GUI.color;
			GUI.color *= new Color(1, 1, 1, fBGOffsetX_ / fBGOffsetXMax_);
			GUI.DrawTexture(rT, pPrevAreaBG_);
			GUI.color = c;
		}
		
		if(pAreaBG_ != null){
			Rect		rT	= rAreaBG_;
			// The new background starts fBGOffsetXMax_ to the right with alpha 0 and settles at x
			// with alpha 1 as the offset falls to zero.
			rT.x	= rAreaBG_.x + fBGOffsetX_ * fDirection_;
			Color		c	= GUI.color;
			GUI.color *= new Color(1, 1, 1, 1f - fBGOffsetX_ / fBGOffsetXMax_);
			GUI.DrawTexture(rT, pAreaBG_);
			GUI.color = c;
		}
		GUI.EndGroup();
		
		LabelShadow(rAreaText_, GUIManager.GetText(AreaManager.pCurrArea_.sName_), pAreaText_);
		LabelShadow(rAreaDesc_, GUIManager.GetText(AreaManager.pCurrArea_.sName_ + "_desc"), pAreaDesc_);
		
		GUI.DrawTexture(rHook_, pHook_);
		LabelShadow(rHookCount_, "x" + pSelectedArea_.iHPCost_.iViewValue.ToString(), pHookCount_);
		
		Rect		rS	= rStar_;
		
		// Always draws four stars: the first iStar_ are filled, each one fStarGapX_ to the right
		// of the last.
		for(int i = 0; i < 4; ++i)
		{
			if(i < iStar_){
				GUI.DrawTexture(rS, pStarOn_);
			}else{
				GUI.DrawTexture(rS, pStarOff_);
			}
			
			rS.x += fStarGapX_;
		}
	}
	
	void drawAreaInfo()
	{
		GUI.Label(rAreaLevel_, sAreaLevel_, pAreaLevel_);
		// Recomputed every frame so the area name starts right after the measured width of the
		// level text plus a small scaled gap.
		rAreaName_.x = rAreaLevel_.x + pAreaLevel_.CalcSize(new GUIContent(sAreaLevel_)).x + GUIManager.GetX(6);
		GUI.Label(rAreaName_, sAreaName_, pAreaName_);
		
		GUI.Box(rRankingBG_, string.Empty, pRankingBG_);
		
		GUI.DrawTexture(rMyFishPicBG_, pAreaBossBG_);
		GUI.DrawTexture(rMyFishPic_, pMyFishPic_);
		GUI.Label(rMyFishName_, sMyFishName_, pMyFishName_);
		GUI.Label(rMyFishSize_, sMyFishSize_, pMyFishInfo_);
		GUI.Label(rMyFishPoint_, sMyFishPoint_, pMyFishInfo_);
		
		string		sNeedShip	= GUIManager.GetText(sNeedShip_);
		
		if(sNeedShip == GUIManager.GetText("text_none")){
			sNeedShip = GUIManager.GetText("text_no_need_ship");
		}else{
			if(bHaveShip_ == false){
				sNeedShip = "<color=#d70000ff>" + sNeedShip + "</color>";
			}
			
			sNeedShip = sNeedShip + " " + GUIManager.GetText("text_need");
		}

		GUI.Label(rAreaFishCount_, GUIManager.GetText("text_area_encount_fish") + iMyFishes_ + " / " + iAllFishes_, pAreaFishCount_);
		GUI.Label(rAreaBoat_, sNeedShip, pAreaBoat_);
		// The whole boss panel is a button that opens the fishbook on this area's category and
		// set. It is drawn before the boss contents so they appear on top.
		if(UIScene.Button(rAreaBossInfoBG_, string.Empty, pRankingBG_, bIsPopupOn_))
		{
			if(FishbookManager.shared.pCategorys_.ContainsKey(AreaManager.pCurrArea_.iKind_)){
				FishbookScene.pSelectedCategory_ = FishbookManager.shared.pCategorys_[pSelectedArea_.iKind_];
			}
		
			if(FishbookScene.pSelectedCategory_ != null && FishbookScene.pSelectedCategory_.pFishbookSet.ContainsKey(AreaManager.pCurrArea_.sName_)){
				FishbookScene.pSelectedSet_ = FishbookScene.pSelectedCategory_.pFishbookSet[pSelectedArea_.sName_];
			}
		
			SceneManager.shared.loadSceneOnMainThread(SceneID.eFishbook);
			FishbookScene.shared.setKind(CategoryKind.eGroup);
			hide();
		}
		GUI.DrawTexture(rAreaBossBG_, pAreaBossBG_);
		GUI.DrawTexture(rAreaBoss_,   pAreaBoss_);
		GUI.Label(rAreaBossGrade_,    sAreaBossGrade_, pMyFishName_);
		GUI.Label(rAreaBossName_,     sAreaBossName_,  pMyFishInfo_);
		GUI.Box(rBookIcon_,			  string.Empty,    pBookIcon_);
		if(bCompleted_) GUI.DrawTexture(rComplete_, pComplete_);
	}
	
	void drawBtn()
	{
		// Entry needs both availability, which setMap decides, and the player's real level to
		// reach the area's minimum level.
		bool		bEnter	= pSelectedArea_.bAvailable_ && (PlayerManager.shared.iLevel_.iRealValue >= pSelectedArea_.iMinLevel_);
		
		Color		c 		= GUI.color;
		if(bEnter == false)
		{
			// Tints the button dark; the same condition also disables it through the last
			// CommonButton argument.
			GUI.color *= GUIManager.cDarkDisabledBtn_;
		}
		
		if(CommonButton(	rEnter_, "Lv." + pSelectedArea_.iMinLevel_ + " " + GUIManager.GetText("text_enter"),
							Btn.eA02, bIsPopupOn_ || bEnter == false)){
							
			checkAreaLevel();
		}
		GUI.color = c;
		// Quest hint arrow on the enter button: area 1 during quest 1, or area 2 during quest 14.
		if(AreaManager.pCurrArea_.iAreaID_ == 1 && QuestManager.shared.isCurrQuest(1)){
			if(bIsPopupOn_ == false){
				QuestManager.shared.drawArrow(rEnter_);
			}
		}
		if(AreaManager.pCurrArea_.iAreaID_ == 2 && QuestManager.shared.isCurrQuest(14)){
			if(bIsPopupOn_ == false){
				QuestManager.shared.drawArrow(rEnter_);
			}
		}
	}
	
	void drawArrow()
	{
		Color		c = GUI.color;
		// Sine-based alpha pulsing between 0.15 and 1.05, with a period of about 1.26 s (2π/5).
		GUI.color = new Color(1, 1, 1, (Mathf.Sin(Time.realtimeSinceStartup * 5) + 1) * 0.45f + 0.15f);
		bool		b		= false;
		int			iQuest	= 0;
		// Quest guidance only runs on map 1. iQuest becomes 1 for quest 1, or 2 for quest 14,
		// which wins if both are current.
		if (MapManager.pCurrMap_.iMapID_ == 1)
		{
			b = QuestManager.shared.isCurrQuest(1) || QuestManager.shared.isCurrQuest(14);
		
			if(QuestManager.shared.isCurrQuest(1)){
				iQuest = 1;
			}
		
			if(QuestManager.shared.isCurrQuest(14)){
				iQuest = 2;
			}
		}
		// Arrows are hidden at the ends of the list.
		if(pAreaDatas_[0] != pSelectedArea_)
		{
			if(ScalingButton(rArrowL_, string.Empty, pArrowL_, bIsPopupOn_))
			{
				prevArea();
			}
	
			// The hint points toward the area whose iAreaID_ equals iQuest. For example, during
			// quest 14 while on area 1, only the right arrow gets the hint.
			if(b && pSelectedArea_.iAreaID_ > iQuest){
				QuestManager.shared.drawArrow(rArrowL_);
			}
		}
		
		if(pAreaDatas_[pAreaDatas_.Count - 1] != pSelectedArea_)
		{
			if(ScalingButton(rArrowR_, string.Empty, pArrowR_, bIsPopupOn_))
			{
				nextArea();
			}
	
			if(b && pSelectedArea_.iAreaID_ < iQuest){
				QuestManager.shared.drawArrow(rArrowR_);
			}
		}
		
		GUI.color = c;
	}
	
	void prevArea()
	{
		// Out-of-range indexes make this a no-op at the first area. If the selection is not in the
		// list, IndexOf gives -1 and the index -2 is ignored.
		int			iIndex	= pAreaDatas_.IndexOf(pSelectedArea_) - 1;
		
		if(iIndex >= 0 && iIndex < pAreaDatas_.Count)
		{
			setArea(pAreaDatas_[iIndex]);
		}
	}
	
	void nextArea()
	{
		// At the last area this is a no-op. If the selection is not in the list, the index becomes
		// 0 and the first area is selected.
		int			iIndex	= pAreaDatas_.IndexOf(pSelectedArea_) + 1;
		
		if(iIndex >= 0 && iIndex < pAreaDatas_.Count)
		{
			setArea(pAreaDatas_[iIndex]);
		}
	}
	
	public override void update(float fTime)
	{
		base.update(fTime);
		
		// Treating a running transition as "popup on" disables the buttons and swipes until the
		// slide ends.
		bIsPopupOn_ = bIsPopupOn_ || fBGOffsetX_ > 0;
		
		if(bIsPopupOn_ == false && fAlpha_ >= 1.0f && InputManager.GetTouchCount() == 1 && InputManager.GetTouchPhase(0) == TouchPhase.Ended)
		{
			Vector3		v3Pos	= InputManager.GetTouchScreenPosition(0);
			
			if(rAreaBGClip_.Contains(v3Pos))
			{
				Vector3	v3Delta	= InputManager.GetCommonDelta();
				
				// A lift inside the background area with horizontal drag beyond 2 units counts as
				// a swipe: left goes to the next area, right to the previous one.
				if(v3Delta.x < -2)
				{
					nextArea();
				}
				
				if(v3Delta.x > 2)
				{
					prevArea();
				}
			}
		}
		
		// Exponential ease toward zero. At fTime 0.016 each frame keeps 84% of the offset, so a
		// 100-unit offset takes about 27 frames to drop below 1 and snap to zero.
		fBGOffsetX_ += (0 - fBGOffsetX_) * fTime * 10;
		if(Mathf.Abs(fBGOffsetX_) < 1.0f) {
			fBGOffsetX_ = 0;
			
			if(pPrevAreaBG_ != null){
				releaseResource(ref pPrevAreaBG_);
				pPrevAreaBG_ = null;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the list from every area whose kind matches the current map's kind, leaving out
	/// hard-level entries; those are reached through getHardLevelAreaData. A null argument restores
	/// the last area saved for this map.
	/// </summary>
	public void setMap(AreaData pAreaDdata)
	{
		pAreaDatas_.Clear();
		
		foreach(AreaData pAD in AreaManager.pAreaDatas_.Values)
		{
			if(pAD.iKind_ == MapManager.pCurrMap_.iKind_ && pAD.iAreaLevel_ != AreaLevel.eHard)
			{
				pAD.updateQuestCount();
				pAreaDatas_.Add(pAD);
			}
		}
		
		if (pAreaDdata != null)
		{
			setArea(pAreaDdata);
		}
		else
		{
			setArea (getLastSelectedArea ());
		}
		
		// "kr_01" is always available; any other area needs the player's level to be enough for
		// its minimum. This runs after setArea, but drawBtn and checkAreaLevel read the flag fresh
		// on each use.
		foreach(AreaData pAD in pAreaDatas_)
		{
			if(pAD.sName_ == "kr_01" || PlayerManager.shared.isEnoughLevelFor(pAD.iMinLevel_))
			{
				pAD.bAvailable_ = true;
			}else{
				pAD.bAvailable_ = false;
			}
		}
	}
	
	/// <summary>
	/// Uses the area saved under "lastarea_&lt;map name&gt;" when its ID is still in the list.
	/// Otherwise it saves and returns the first area, so the list must not be empty or
	/// pAreaDatas_[0] throws.
	/// </summary>
	AreaData getLastSelectedArea()
	{
		int		iAreaID		= 1;
		string	sLastarea	= "lastarea_" + MapManager.pCurrMap_.sName_;
		
		if (PlayerPrefs.HasKey(sLastarea))
		{
			iAreaID = PlayerPrefs.GetInt(sLastarea);
			foreach(AreaData pAD in pAreaDatas_)
			{
				if(pAD.iID_ == iAreaID)
				{
					return pAD;
				}
			}
		}
		
		PlayerPrefs.SetInt(sLastarea, pAreaDatas_[0].iID_);
		
		return pAreaDatas_[0];
	}

	void setArea(AreaData pAD)
	{
		// A slide only starts when switching from one existing selection to a different area. The
		// direction comes from comparing list positions, for example moving from index 2 to index
		// 3 gives 1.
		if(pSelectedArea_ != pAD && pAD != null && pSelectedArea_ != null)
		{
			if(pAreaDatas_.IndexOf(pSelectedArea_) > pAreaDatas_.IndexOf(pAD))
			{
				fDirection_ = -1;
			}else if(pAreaDatas_.IndexOf(pSelectedArea_) < pAreaDatas_.IndexOf(pAD)){
				fDirection_ = 1;
			}
			fBGOffsetX_ = fBGOffsetXMax_;
		}
		pSelectedArea_ = pAD;
		AreaManager.SetArea(pAD);
		
		PlayerPrefs.SetInt("lastarea_" + MapManager.pCurrMap_.sName_, pSelectedArea_.iID_);
		
		int			iIndex	= pSelectedArea_.iAreaID_;
		
		// The best-catch record is read for the hard-level area once the player can enter it.
		if(pSelectedArea_.canEnterHardLevel(PlayerManager.shared.iLevel_.iRealValue))
		{
			iIndex = pSelectedArea_.getHardLevelAreaData().iAreaID_;
		}
		
		string		sDat	= StatManager.shared.getStringValue("fishget_areabestinfo_" + iIndex);

		// The record must split into exactly four '#' fields: fish key, size enum value, length,
		// points. For example "X#2#35#120" gives "35 cm" and "120 Point". An empty, "0" or
		// malformed record falls through to the placeholder.
		if(string.IsNullOrEmpty(sDat) == false && sDat != "0" && sDat.Split('#').Length == 4)
		{
			string[]			sResult	= sDat.Split('#');
			FishData			p		= FishManager.GetFishData(sResult[0]);
			FishSize			iSize	= (FishSize)int.Parse(sResult[1]);
			
			// Frees the previous picture before loading the next.
			if(pMyFishPic_ != null) releaseResource(ref pMyFishPic_);
			pMyFishPic_	= getTexture("inven_" + p.sImg_);
			
			// A size label is added in front of the name only for sizes above eNormal.
			if(iSize > FishSize.eNormal){
				sMyFishName_	= GUIManager.GetText(iSize.ToString()) + " " + p.getColoredNameW();
			}else{
				sMyFishName_	= p.getColoredNameW();
			}
			
			sMyFishSize_	= sResult[2] + " cm";
			sMyFishPoint_	= sResult[3] + " Point";
		}else{
			if(pMyFishPic_ != null) releaseResource(ref pMyFishPic_);
			pMyFishPic_	= getTexture("inven_fish000");
			
			sMyFishName_	= GUIManager.GetText("no_ranking");
			sMyFishSize_	= string.Empty;
			sMyFishPoint_	= string.Empty;
		}

		pPrevAreaBG_		= pAreaBG_;//transition 때문에 기존 배경 리소스를 해제하지 않음.
		pAreaBG_			= getTexture ("fishingloading_" + AreaManager.pCurrArea_.sName_);
		
		refreshAreaInfo ();
	}
	
	/// <summary>
	/// Rebuilds the cached area info, using the hard-level data for ship, level, fish list and main
	/// fish when the player can enter the hard level. The name and star rating still come from the
	/// base area.
	/// </summary>
	public void refreshAreaInfo()
	{
		bHaveShip_ 	= true;
		
		AreaData	pAreaData	= pSelectedArea_;
		
		if(pSelectedArea_.canEnterHardLevel(PlayerManager.shared.iLevel_.iRealValue))
		{
			pAreaData = pSelectedArea_.getHardLevelAreaData();
		}
		sNeedShip_	= pAreaData.sNeedBoatName_;
		
		// The ship counts as owned when no boat is named, the name is "none", or the
		// "haveship_<name>" stat is above zero.
		if (string.IsNullOrEmpty(pAreaData.sNeedBoatName_) == false 
				&& pAreaData.sNeedBoatName_ != "none" 
				&& StatManager.shared.getStatValue("haveship_" + pAreaData.sNeedBoatName_) <= 0)
		{
			bHaveShip_ 	= false;
		}
		
		sAreaLevel_		= "LV." + pAreaData.iMinLevel_;
		sAreaName_		= GUIManager.GetText(pSelectedArea_.sName_);
		
		iAllFishes_ = pAreaData.pFishes_.Count;
		iMyFishes_ = 0;
		iStar_ = 0;
		
		FishbookSet		pFishbookSet = FishbookManager.shared.getFishbookSet(pSelectedArea_);
		// The largest size checked first wins: every fish kind caught at Giant gives 4 stars, at
		// Huge 3, at Big 2, at Normal 1, otherwise 0.
		if(pFishbookSet.pFishGotInfo_[FishSize.eGiant] == pFishbookSet.iMaxFishKind_)
		{
			iStar_ = 4;
		}else if(pFishbookSet.pFishGotInfo_[FishSize.eHuge] == pFishbookSet.iMaxFishKind_){
			iStar_ = 3;
		}else if(pFishbookSet.pFishGotInfo_[FishSize.eBig] == pFishbookSet.iMaxFishKind_){
			iStar_ = 2;
		}else if(pFishbookSet.pFishGotInfo_[FishSize.eNormal] == pFishbookSet.iMaxFishKind_){
			iStar_ = 1;
		}
		
		foreach(FishData pData in pAreaData.pFishes_.Values)
		{
			// Counts fish in the area that have a "fishget_<name>_0" stat above zero, shown as
			// "caught / total".
			if(StatManager.shared.getStatValue("fishget_" + pData.sName_ + "_" + 0) > 0)
			{
				++iMyFishes_;
			}
		}
		
		if(pAreaBoss_ != null) releaseResource(ref pAreaBoss_);
		FishData		pFish = FishManager.pFishDatas_[pAreaData.sMainFish_];
		
		pAreaBoss_		 = getTexture("inven_" + pFish.sImg_);
		// The grade text is wrapped between the grade's colour prefix and GUIManager.cEnd.
		sAreaBossGrade_  = GUIManager.cFishGradeW[pFish.iFishGrade_] + GUIManager.GetText("fishgrades_" + pFish.iFishGrade_) + GUIManager.cEnd;
		sAreaBossName_   = GUIManager.GetText(pFish.sName_);
		
		bCompleted_		 = StatManager.shared.getStatValue("fishget_" + pAreaData.sMainFish_ + "_0") > 0;
	}
}
