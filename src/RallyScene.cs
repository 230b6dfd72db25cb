/*
 * Draws the rally ranking screen with immediate-mode GUI calls. Two dropdowns pick the rally kind
 * (left) and the rally date (right). A content panel shows either a tip or a scrolling ranking
 * list, and a bottom bar shows the player's own record. Every change of selection goes through
 * loadRallyData, which clears the per-selection records and, outside rally time, asks
 * CompetitionRequest for the player's rank. pRanking_, setMyRecord and refreshScrollArea are
 * public, so ranking data can be filled in from outside the class. update marks touches that land
 * on an open dropdown, and drawRanking then keeps the ranking scroll view from reacting to them.
 */
using System.Collections.Generic;
using UnityEngine;

public class RallyScene : UIScene
{
	/// <summary>
	/// Set to the instance as the first step of init, before base.init runs.
	/// </summary>
	public static RallyScene shared = null;

	// 데이터
	public int iCurDate_ = TimeManager.shared.iRallyDate_;		// 현재 보여지고 있는 레이스 날짜
	public int iCurType_ = RallyManager.shared.pTodayRally_.iID_;		// 현재 보여지고 있는 레이스 Type
	/// <summary>
	/// Refreshed only when the current rally has a fish for the selected date; otherwise it keeps
	/// the earlier selection's name.
	/// </summary>
	public string sCurFish_ = string.Empty;						// 현재 보여지고 있는 물고기이름
	public string sCurDate_ = string.Empty;
	public string sRallyName_ = string.Empty;
	public Rally pCurRally_ = null;
	/// <summary>
	/// Given a size in setRects; refreshScrollArea then pushes it, together with the content size,
	/// into the "ranking" scroll view.
	/// </summary>
	private Rect rScrollRect_;									// 랭킹 보여주는 스크롤 뷰 영역
	private Rect rScrollArea_ = new Rect(0, 0, 0, 0);				// 스크롤 영역
	private Rect rSBoxScrollRect_;
	private Rect rSBoxScrollArea_ = new Rect(0, 0, 0, 0);
	private Texture2D pBG_;
	private Rect rBG_; 
	private Rect rContentBG_;
	private GUIStyle pContentTop_;
	private Rect rContentTop_; 
	private GUIStyle pContentBody_;
	private Rect rContentBody_; 
	private GUIStyle pTodayRally_; 
	private Rect rTodayRally_;
	private GUIStyle pTodayRallyTime_;
	private Rect rTodayRallyTime_;
	private GUIStyle pRallyTip_;
	private Rect rRallyTip_; 
	private Rect rViewDetail_; 
	private GUIStyle pAddition_; 
	private Rect rAddition_;
	private GUIStyle pRankNum_;
	private List<Texture2D> pRankMark_ = new List<Texture2D>();
	/// <summary>
	/// Static, so the today-rally popup opens automatically only on the first init for as long as
	/// the class stays loaded.
	/// </summary>
	public static bool bTodayRallyInfoOpended_ = false;
	private Texture2D pEmpTex_;
	public List<RankingInfo> pRanking_ = new List<RankingInfo>();
	private GUIStyle pName_;
	private GUIStyle pDest_;
	private GUIStyle pMyRankInfoBG_;
	private Rect rMyRankInfoBG_;
	/// <summary>
	/// Reset every frame in update, and true while a touch lands on an open dropdown list;
	/// drawRanking uses it to disable the ranking scroll view.
	/// </summary>
	private bool bMenuTouched_ = false;
	private GUIStyle pSelectBoxBG_;
	private Rect rSelectBoxBGLeft_;
	private Rect rSelectBoxBGRight_;
	private GUIStyle pSelectBoxOpen_;
	private GUIStyle pSelectBoxClose_;
	private Rect rSelectBoxOpenLeft_;
	private Rect rSelectBoxOpenRight_;
	private GUIStyle pSelectBoxKor_;
	private GUIStyle pSelectBoxEng_;
	private Texture2D pSelectBoxLine_;
	private bool bLeftBoxOpen_ = false;
	private Rect rSelectBoxListLeft_;
	private bool bRightBoxOpen_ = false;
	private Rect rSelectBoxListRight_;

	/// <summary>
	/// Record for a non-today date, built by setMyRecord; loadRallyData clears it on every
	/// selection change.
	/// </summary>
	private RankingInfo myInfo_ = null;
	/// <summary>
	/// The player's row in today's ranking; drawRanking fills it, and only from rows inside its
	/// drawn window.
	/// </summary>
	private RankingInfo pTodayMyRank_ = null;
	/// <summary>
	/// True when all ranking rows are taller than the view; it chooses whether the stripes follow
	/// the rows or fill the visible area.
	/// </summary>
	private bool bNeedScroll_ = false;

	public override void init(SceneID iID)
	{
		shared = this;
		// shared is assigned first, so it is already set while base.init runs.
		base.init(iID);

		bAllowEscape_ = true;
		pBG_ = getTexture("img_basic_bg");

		pContentTop_ = getTexStyle("img_bbs_contents_top", new RectOffset(10, 10, 10, 10));
		pContentBody_ = getTexStyle("img_bbs_contentscolor_body", new RectOffset(10, 10, 10, 10));
		pTodayRally_ = getFontStyle("Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleLeft, true);
		pTodayRallyTime_ = getFontStyle("Nanum", 26, GUIManager.ColorFromHex("fd7023ff"), TextAnchor.MiddleLeft, true);
		pRallyTip_ = getFontStyle("Nanum", 26, GUIManager.ColorFromHex("333333ff"), TextAnchor.UpperLeft, true);
		pAddition_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("666666ff"), TextAnchor.LowerCenter, true);
		pRankMark_.Add(getTexture("ic_gold"));
		pRankMark_.Add(getTexture("ic_silver"));
		pRankMark_.Add(getTexture("ic_bronze"));
		pEmpTex_ = getTexture("img_empty_pixel");
		pName_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("e65f16ff"), TextAnchor.MiddleLeft, true);
		pDest_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleLeft, true);
		pRankNum_ = getFontStyle("Nanum", 34, GUIManager.ColorFromHex("303030ff"), TextAnchor.MiddleLeft, true);
		pMyRankInfoBG_ = getTexStyle("img_rank_myinfo_bg", new RectOffset(10, 10, 0, 0));

		pSelectBoxBG_ = getTexStyle("img_selectbox_bg", new RectOffset(10, 10, 10, 10));
		pSelectBoxOpen_ = getTexStyle("img_selectbox_open");
		pSelectBoxClose_ = getTexStyle("img_selectbox_close");
		pSelectBoxKor_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleLeft, true);
		pSelectBoxEng_ = getFontStyle("Nanum", 26, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleLeft, true);
		pSelectBoxLine_ = getTexture("img_selectbox_line");

		// 오른쪽 셀렉트 Rect들 설정
		rSelectBoxBGRight_ = GUIManager.GetRectAResize(-310, 220, 290, 62, Anchor.eUR);
		// The right box starts at 40 plus the left box's width, and the left box sits at x 20, so
		// there is a 20-unit gap between them. With a left width of w = (screen - 60) / 2, the
		// right edge lands at 40 + 2w = screen - 20.
		rSelectBoxBGRight_.x = GUIManager.GetX(40, Anchor.eUL) + rSelectBoxBGLeft_.width;
		rSelectBoxBGRight_.width = rSelectBoxBGLeft_.width;
		rSelectBoxOpenRight_ = GUIManager.GetRectAResize(-66, 2, 64, 58, Anchor.eUL).MoveRect(rSelectBoxBGRight_, Anchor.eUR);
		rSelectBoxListRight_ = GUIManager.GetRectAResize(0, 0, 290, 310, Anchor.eUL).MoveRect(rSelectBoxBGRight_);
		rSelectBoxListRight_.width = rSelectBoxBGRight_.width;
		// The content is ten 62-unit rows tall; the visible part, rSBoxScrollRect_, is 248 units
		// (four rows) and starts one row below the box header.
		rSBoxScrollArea_ = GUIManager.GetRectAResize(0, 0, 289, 10 * 62, Anchor.eUL);
		rSBoxScrollArea_.width = rSelectBoxBGRight_.width - GUIManager.GetX(2, Anchor.eUL);
		rSBoxScrollRect_ = GUIManager.GetRectAResize(0, 62, 280, 248, Anchor.eUL).MoveRect(rSelectBoxListRight_);
		rSBoxScrollRect_.width = rSelectBoxBGRight_.width;

		addScrollView("menu", rSBoxScrollRect_, rSBoxScrollArea_, SceneManager.shared.pLightSkin_, ScrollViewType.eVerticalAdv);
		// rScrollRect_ may still be empty here; refreshScrollArea later replaces both rects
		// through setScrollViewRect.
		addScrollView("ranking", rScrollRect_, rScrollArea_, SceneManager.shared.pLightSkin_, ScrollViewType.eVerticalAdv);

		// requests
		loadRallyData(iCurDate_, iCurType_);

		if (!bTodayRallyInfoOpended_)
		{
			// Opens the today-rally popup once, then sets the static flag so later inits skip it.
			SceneManager.shared.addPopupOnMainThread(SceneID.eRallyTodayPopup, true);
			bTodayRallyInfoOpended_ = true;
		}
	}
	public override void setRects()
	{
		base.setRects();

		rBG_ = GUIManager.GetRectAResize(0, 200, 640, 815, Anchor.eUL);
		rBG_.width = Screen.width;
		// Full screen height minus 160 + 161 = 321 scaled units.
		rBG_.height = Screen.height - GUIManager.GetY(160 + 161, Anchor.eUL);
		// The negative width and height in the offset rect shrink the panel inside rBG_, leaving
		// 20-unit side margins.
		rContentBG_ = rBG_.AddRect(GUIManager.GetRectAResize(20, 102, -40, -256, Anchor.eUL));
		rContentBody_ = GUIManager.GetRectAResize(20, 176, -40, -330, Anchor.eUL).AddRect(rBG_);

		rContentTop_ = GUIManager.GetRectAResize(20, 102, 600, 74, Anchor.eUL).MoveRect(rBG_);
		rContentTop_.width = rContentBody_.width;
		rTodayRally_ = GUIManager.GetRectAResize(20, 23, 100, 30, Anchor.eUL).MoveRect(rContentBG_);
		rTodayRallyTime_ = GUIManager.GetRectAResize(180, 27, 100, 26, Anchor.eUL).MoveRect(rContentBG_);
		rRallyTip_ = GUIManager.GetRectAResize(20, 99, -40, -200, Anchor.eUL).AddRect(rContentBG_);
		// Starts 80 units below the top of the content panel, under the today-rally heading row.
		rScrollRect_ = GUIManager.GetRectAResize(0, 80, 0, -86, Anchor.eUL).AddRect(rContentBG_);

		rViewDetail_ = GUIManager.GetRectAResize(22, -164, 556, 94, Anchor.eUL).MoveRect(rContentBG_, Anchor.eLL);
		rViewDetail_.width = rContentBG_.width - GUIManager.GetX(40, Anchor.eUL);
		rAddition_ = GUIManager.GetRectAResize(50, -50, 506, 22, Anchor.eUL).MoveRect(rContentBG_, Anchor.eLL);
		rAddition_.width = rContentBG_.width - GUIManager.GetX(100, Anchor.eUL);

		rMyRankInfoBG_ = GUIManager.GetRectAResize(20, -255, 600, 114, Anchor.eLL);
		rMyRankInfoBG_.width = Screen.width - GUIManager.GetX(40, Anchor.eUL);

		rSelectBoxBGLeft_ = GUIManager.GetRectAResize(20, 220, 290, 62, Anchor.eUL);
		// Half of the screen width minus 60: 20 for each outer margin and 20 for the gap, so both
		// boxes fit side by side.
		rSelectBoxBGLeft_.width = (Screen.width - GUIManager.GetX(60, Anchor.eUL)) / 2;
		rSelectBoxOpenLeft_ = GUIManager.GetRectAResize(-66, 2, 64, 58, Anchor.eUL).MoveRect(rSelectBoxBGLeft_, Anchor.eUR);
	}

	private void drawGUI()
	{
		// Drawing order sets stacking: the dropdowns come after the contents, so their open lists
		// cover the ranking.
		PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_, true);

		drawOutline();
		drawTitle();
		drawContents();
		drawBottom();
		// 드롭다운 박스 그리기
		drawLeftSelectBox();
		drawRightSelectBox();

		PlayerManager.shared.drawBottom(bIsPopupOn_, true);
	}
	private void drawOutline()
	{
		GUI.DrawTexture(rBG_, pBG_);
	}
	private void drawTitle()
	{
		if (PlayerManager.shared.drawTitle(GUIManager.GetText("competition"), bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
		}
	}
	private void drawLeftSelectBox()
	{
		// The whole box is an invisible button that toggles the list. Opening one dropdown always
		// closes the other.
		if (UIScene.Button(rSelectBoxBGLeft_, string.Empty, GUIStyle.none, bIsPopupOn_))
		{
			if (bLeftBoxOpen_)
			{
				bLeftBoxOpen_ = false;
			}
			else
			{
				bLeftBoxOpen_ = true;
			}

			bRightBoxOpen_ = false;
		}
		if (bLeftBoxOpen_)
		{
			drawLeftSelectBoxOpened();
			GUI.Box(rSelectBoxOpenLeft_, string.Empty, pSelectBoxClose_);
		}
		else
		{
			GUI.Box(rSelectBoxBGLeft_, string.Empty, pSelectBoxBG_);
			GUI.Box(rSelectBoxOpenLeft_, string.Empty, pSelectBoxOpen_);
		}
		// The header always shows the currently loaded rally, whether the list is open or not.
		drawRallyKindInfo(rSelectBoxBGLeft_, pCurRally_);
	}
	private void drawLeftSelectBoxOpened()
	{
		// A copy of the header rect; each loop pass moves it down one 62-unit row, so the first
		// item sits directly below the header.
		Rect pTempLeft = new Rect(rSelectBoxBGLeft_);
		// rSelectBoxListLeft_ is sized in loadRallyData to the header plus one row per rally.
		GUI.Box(rSelectBoxListLeft_, string.Empty, pSelectBoxBG_);
		
		foreach (Rally pR in RallyManager.shared.pRallys_.Values)
		{
			pTempLeft.y += GUIManager.GetY(62, Anchor.eUL);
			Rect rLine = GUIManager.GetRectAResize(0, -2, 290, 2, Anchor.eUL);
			rLine.width = rSelectBoxBGLeft_.width - GUIManager.GetX(2, Anchor.eUL);
			// Each row gets a divider 2 units above its top edge.
			GUI.DrawTexture(rLine.MoveRect(pTempLeft), pSelectBoxLine_);
 
			if (UIScene.Button(pTempLeft, string.Empty, GUIStyle.none, bIsPopupOn_))
			{
				iCurType_ = pR.iID_;
				// Keeps iCurDate_ and switches the type; the ranking scroll is then reset to the
				// top for the new list.
				loadRallyData(iCurDate_, iCurType_);

				bLeftBoxOpen_ = false;
				bRightBoxOpen_ = false;
				getScroll("ranking").vPos_ = new Vector2(0, 0);
			}
			drawRallyKindInfo(pTempLeft, pR);
		}
	}
	private void drawRallyKindInfo(Rect rRect, Rally pR)
	{
		string sKor = GUIManager.GetText(pR.sName_);
		Rect rNumLev = GUIManager.GetRectAResize(12, 0, -12, 0, Anchor.eUL).AddRect(rRect);
		Rect rEng = GUIManager.GetRectAResize(0, 2, 0, -2, Anchor.eUL).AddRect(rNumLev);
		// The level range is placed right after the measured width of the localized name, so the
		// two labels never overlap.
		rEng.x = rNumLev.x + pSelectBoxKor_.CalcSize(new GUIContent(sKor)).x;

		LabelShadow(rNumLev, sKor, pSelectBoxKor_);
		LabelShadow(rEng, "(Lv." + pR.iMinLevel_ + "~" + pR.iMaxLevel_ + ")", pSelectBoxEng_);
	}

	private void drawRightSelectBox()
	{
		if (UIScene.Button(rSelectBoxBGRight_, string.Empty, GUIStyle.none, bIsPopupOn_))
		{
			if (bRightBoxOpen_)
			{
				bRightBoxOpen_ = false;
			}
			else
			{
				bRightBoxOpen_ = true;
			}
			bLeftBoxOpen_ = false;
		}
		if (bRightBoxOpen_)
		{
			drawRightOpenedSelectBox();
			GUI.Box(rSelectBoxOpenRight_, string.Empty, pSelectBoxClose_);
		}
		else
		{
			GUI.Box(rSelectBoxBGRight_, string.Empty, pSelectBoxBG_);
			GUI.Box(rSelectBoxOpenRight_, string.Empty, pSelectBoxOpen_);
		}
		// The date text is shrunk to fit 205 units when it is too long for the header; list rows
		// are drawn unscaled.
		drawRallyDayInfo(rSelectBoxBGRight_, pCurRally_, iCurDate_, true, 205);
	}

	private void drawRightOpenedSelectBox()
	{
		Rect pTemp = GUIManager.GetRectAResize(0, 0, 290, 62, Anchor.eUL);
		Rect rLine = GUIManager.GetRectAResize(0, -2, 290, 2, Anchor.eUL);
		pTemp.width = rSelectBoxBGRight_.width - GUIManager.GetX(2, Anchor.eUL);
		rLine.width = rSelectBoxBGRight_.width - GUIManager.GetX(2, Anchor.eUL);

		GUI.Box(rSelectBoxListRight_, string.Empty, pSelectBoxBG_);
		GUI.skin = SceneManager.shared.pLightSkin_;

		beginScrollView("menu", GUIManager.GetY(62, Anchor.eUL) * 10, bIsPopupOn_);

		// Runs i from 0 to 10 inclusive, giving 11 entries: the current rally date and the ten
		// dates before it, newest first.
		for (int i = 0; i <= 10; i++)
		{
			GUI.DrawTexture(rLine.MoveRect(pTemp), pSelectBoxLine_);
			// The fish for each entry comes from the currently selected rally type, not from
			// today's rally.
			drawRallyDayInfo(pTemp, RallyManager.shared.pRallys_[iCurType_], TimeManager.shared.iRallyDate_ - i, false, 0);

			if (UIScene.Button(pTemp, string.Empty, GUIStyle.none, bIsPopupOn_))
			{
				// Keeps the selected type and switches only the date.
				loadRallyData(TimeManager.shared.iRallyDate_ - i, iCurType_);

				bLeftBoxOpen_ = false;
				bRightBoxOpen_ = false;
			}
			pTemp.y += GUIManager.GetY(62, Anchor.eUL);
		}
		endScrollView("menu");

		// 마지막 라인
		{
			// Draws a divider under the header at a fixed position in the list rect, outside the
			// scroll view.
			Rect rLastLine = GUIManager.GetRectAResize(0, 60, 290, 2, Anchor.eUL);
			rLastLine.width = rSelectBoxBGRight_.width - GUIManager.GetX(2, Anchor.eUL);
			GUI.DrawTexture(rLastLine.MoveRect(rSelectBoxListRight_), pSelectBoxLine_);
		}
	}

	private void drawRallyDayInfo(Rect rRect, Rally pR, int iDate, bool bScaled = false, float fWidth = 0)
	{
		string sEng = TimeManager.GetCompTime(iDate);
		Rect rNumber = GUIManager.GetRectAResize(12, 2, -12, -2, Anchor.eUL).AddRect(rRect);
		Rect rFish = GUIManager.GetRectAResize(0, -2, 0, 2, Anchor.eUL).AddRect(rNumber);
		// The fish name starts where the measured date text ends.
		rFish.x = rNumber.x + pSelectBoxEng_.CalcSize(new GUIContent(sEng)).x;

		float fFishWidth = 0f;
		// Fish are keyed 1 to 30 by the date mod 30 plus 1; for date 45 this is 45 % 30 + 1 = 16.
		// When the key is missing, the method returns before drawing anything, including the date.
		if (pR.pRallyFish_.ContainsKey(iDate % 30 + 1) == false)
		{
			return;
		}
		if (bScaled)
		{
			// The total width runs from the date's left edge to the end of the fish name.
			fFishWidth = pSelectBoxKor_.CalcSize(new GUIContent(GUIManager.GetText(pR.pRallyFish_[iDate % 30 + 1].sFishName_))).x + rFish.x - rNumber.x;
		}

		if (bScaled && fFishWidth > GUIManager.GetX(fWidth, Anchor.eUL))
		{
			// Shrinks both labels around the left edge of the date. With a limit of 205 and a text
			// width of 250 (both scaled), the factor is 0.82.
			GUIUtility.ScaleAroundPivot(new Vector2(GUIManager.GetX(fWidth, Anchor.eUL) / fFishWidth, GUIManager.GetX(fWidth, Anchor.eUL) / fFishWidth), new Vector2(rNumber.x, rNumber.center.y));
		}

		LabelShadow(rNumber, sEng, pSelectBoxEng_);
		LabelShadow(rFish, " " + GUIManager.GetText(pR.pRallyFish_[iDate % 30 + 1].sFishName_), pSelectBoxKor_);

		if (bScaled && fFishWidth > GUIManager.GetX(fWidth, Anchor.eUL))
		{
			// Applies the inverse factor (250 / 205 in the example) so that drawing after this
			// call is no longer scaled.
			GUIUtility.ScaleAroundPivot(new Vector2(fFishWidth / GUIManager.GetX(fWidth, Anchor.eUL), fFishWidth / GUIManager.GetX(fWidth, Anchor.eUL)), new Vector2(rNumber.x, rNumber.center.y));
		}
	}

	private void drawContents()
	{
		GUI.Box(rContentTop_, string.Empty, pContentTop_);
		GUI.Box(rContentBody_, string.Empty, pContentBody_);
		LabelShadow(rTodayRally_, GUIManager.GetText("today_rally"), pTodayRally_);
		LabelShadow(rTodayRallyTime_, GUIManager.GetText("today_rally_time", RallyManager.GetStartTimeStr(), RallyManager.GetEndTimeStr()), pTodayRallyTime_);

		// 어제 레이스거나, 시간이 중간이면 랭킹을 그대로 보여준다.
		if (iCurDate_ != TimeManager.shared.iRallyDate_)
		{
			drawRanking();
		}
		else
		{
			if (RallyManager.shared.isRallyTime() == false)
			{
				drawTip();
			}
			else
			{
				drawRanking();
			}
		}
	}

	private void drawBottom()
	{
		GUI.Box(rMyRankInfoBG_, string.Empty, pMyRankInfoBG_);

		// 오늘
		if (RallyManager.shared.pTodayRally_ != null && iCurDate_ == TimeManager.shared.iRallyDate_)
		{
			drawPic(rMyRankInfoBG_, 86, RankingManager.shared.myInfo.memberID, 18, RankingManager.shared.myInfo);

			if (iCurType_ == RallyManager.shared.pTodayRally_.iID_)
			{
				if (RallyManager.shared.isRallyTime())
				{
					// During the rally the points come from the "competition_point" stat rather
					// than from the ranking list.
					drawRankingInfo(rMyRankInfoBG_, RankingManager.shared.myInfo, getRallyDest(StatManager.shared.getStatValue("competition_point")), 28);
					if (pTodayMyRank_ != null)
					{
						drawRankMark(rMyRankInfoBG_, pTodayMyRank_, 19);
					}
				}
				else
				{
					if (pTodayMyRank_ != null)
					{
						drawRankMark(rMyRankInfoBG_, pTodayMyRank_, 19);
						drawRankingInfo(rMyRankInfoBG_, pTodayMyRank_, pTodayMyRank_.getRallyDest(), 28);
					}
					else
					{
						drawRankingInfo(rMyRankInfoBG_, RankingManager.shared.myInfo, getRallyDest(0), 28);
					}
				}
			}
			else
			{
				drawRankingInfo(rMyRankInfoBG_, RankingManager.shared.myInfo, getRallyDest(0), 28);
			}
		}
		else
		{
			drawPic(rMyRankInfoBG_, 86, RankingManager.shared.myInfo.memberID, 18, RankingManager.shared.myInfo);
			if (myInfo_ != null)
			{
				drawRankMark(rMyRankInfoBG_, myInfo_, 19);
				drawRankingInfo(rMyRankInfoBG_, myInfo_, myInfo_.getRallyDest(), 28);
			}
			else
			{
				drawRankingInfo(rMyRankInfoBG_, RankingManager.shared.myInfo, getRallyDest(0), 28);
			}
		}
	}
	public string getRallyDest(int i)
	{
		string sResult = string.Empty;
		// Zero or negative points show the no-record text; 1200 shows "1200" followed by the
		// localized point suffix.
		if (i <= 0)
		{
			return GUIManager.GetText("text_no_record");
		}
		else
		{
			sResult = i + GUIManager.GetText("text_rank_point");
		}
		return sResult;
	}

	public void setMyRecord(int iRank, int iPoint)
	{
		// Builds a standalone record for the bottom bar on non-today dates. pCurRally_ must
		// already be set by loadRallyData.
		myInfo_ = new RankingInfo();
		myInfo_.data = new RankingInfoData();
		myInfo_.iRank_ = iRank;
		myInfo_.data.iScore_ = iPoint;

		// The fish name is filled in only when the rally has a fish for iCurDate_; otherwise it
		// keeps the RankingInfoData default.
		if (pCurRally_.pRallyFish_.ContainsKey(iCurDate_ % 30 + 1))
		{
			myInfo_.data.sFishName_ = pCurRally_.pRallyFish_[iCurDate_ % 30 + 1].sFishName_;
		}
	}
	private void drawTip()
	{
		LabelMultiLine(rRallyTip_, GUIManager.GetText("competition_tip", "<color=#2078f1ff>" + GUIManager.GetText("competition_view_detail") + "</color>", "<color=#2078f1ff>" + GUIManager.GetText("competition_vip") + "</color>"), pRallyTip_, 50);

		// The button is disabled while a popup or either dropdown is open, so a tap on an open
		// list does not also trigger it.
		if (UIScene.CommonButton(rViewDetail_, GUIManager.GetText("competition_view_detail"), Btn.eA01, bIsPopupOn_ || bLeftBoxOpen_ || bRightBoxOpen_))
		{
			bRightBoxOpen_ = false;
			bLeftBoxOpen_ = false;
			SceneManager.shared.addPopupOnMainThread(SceneID.eRallyTodayPopup, true);
		}
		GUI.Label(rAddition_, GUIManager.GetText("competition_reward_tip"), pAddition_);
	}
	private void drawRanking()
	{
		int i = 0;

		GUI.skin = SceneManager.shared.pLightSkin_;
		beginScrollView("ranking", rScrollArea_.height, bIsPopupOn_ || bMenuTouched_);
		{
			// For a short list, stripes cover the whole visible height instead. A view 700 units
			// tall with 150-unit rows gives j from 0 to 4, and rows 1 and 3 are striped.
			if (!bNeedScroll_)
			{
				for (int j = 0; j < rScrollRect_.height / GUIManager.GetY(150, Anchor.eUL); ++j)
				{
					Rect rTemp = GUIManager.GetRectAResize(0, 150 * j, 600, 150, Anchor.eUL);
					rTemp.width = rScrollArea_.width;

					if (j % 2 == 1)
					{
						drawTwoToneBG(rTemp);
					}
				}
			}
			foreach (RankingInfo pR in pRanking_)
			{
				// Draws only rows near the scroll position. The position divided by the scale and
				// by 150 gives the top row index; at row 10, rows 4 to 16 are drawn and the rest
				// are skipped but still counted.
				if (i <= getScroll("ranking").vPos_.y / GUIManager.fY_ / 150f - 7
					|| i >= getScroll("ranking").vPos_.y / GUIManager.fY_ / 150f + 7)
				{
					++i;
					continue;
				}
				if (pR.memberID == PlayerManager.shared.memberID)
				{
					// Stores the player's own row for drawBottom's today branch.
					pTodayMyRank_ = pR;
				}
				Rect rPos = GUIManager.GetRectAResize(0, 150 * i, 600, 150, Anchor.eUL);
				rPos.width = rScrollArea_.width;

				if (i % 2 == 1 && bNeedScroll_)
				{
					drawTwoToneBG(rPos);
				}

				drawRankMark(rPos, pR, 37);
				drawPic(rPos, 86, pR.memberID, 35, pR);
				drawRankingInfo(rPos, pR, pR.getRallyDest(), 49);
				++i;
			}
		}
		endScrollView("ranking");
	}

	private void drawTwoToneBG(Rect rBase)
	{
		// GUI.color is global state, so the tint is undone after drawing the stripe to keep later
		// draws unaffected.
		Color pBaseColor = GUI.color;

		GUI.color *= GUIManager.ColorFromHex("b3d0f1ff");
		GUI.DrawTexture(rBase.AddRect(GUIManager.GetRectAResize(2, 0, -5, 0, Anchor.eUL)), pEmpTex_);

		GUI.color = pBaseColor;
	}
	private void drawRankingInfo(Rect rB, RankingInfo pR, string sDest, float fPy)
	{
		Rect rName = GUIManager.GetRectAResize(175, fPy, 180, 28, Anchor.eUL).MoveRect(rB);
		Rect rPos = rName.AddRect(GUIManager.GetRectAResize(0, 6, 0, -6, Anchor.eUL));
		if (pR.memberID == PlayerManager.shared.memberID)
		{
			// The player's own name comes from PlayerManager instead of the ranking entry.
			GUI.Label(rPos, Ex.TruncateNickNameLong(PlayerManager.shared.sNickname_, pName_), pName_);
		}
		else
		{
			// Admin nicknames are treated as text keys and shown localized.
			if (FriendManager.shared.pAdminIDs_.ContainsKey(pR.nickname))
			{
				GUI.Label(rPos, Ex.TruncateNickNameLong(GUIManager.GetText(pR.nickname), pName_), pName_);
			}
			else
			{
				GUI.Label(rPos, Ex.TruncateNickNameLong(pR.nickname, pName_), pName_);
			}
		}

		Rect rDest = rName.AddRect(GUIManager.GetRectAResize(0, 35, 400, -6, Anchor.eUL));
		GUI.Label(rDest, sDest, pDest_);
	}

	private void drawRankMark(Rect rBase, RankingInfo pR, float fPy)
	{
		// Ranks 1 to 3 get the gold, silver and bronze icons (index rank - 1), higher ranks show
		// the number, and zero or below shows nothing.
		int i = pR.getUserRanking();

		Rect rMark = GUIManager.GetRectAResize(7, fPy, 70, 80, Anchor.eUL).MoveRect(rBase);
		Rect rPos = GUIManager.GetRectAResize(25, 0, 35, 150, Anchor.eUL).MoveRect(rBase);
		if (i > 0 && i <= 3)
		{
			GUI.DrawTexture(rMark, pRankMark_[i - 1]);
		}
		else if (i > 0)
		{
			GUI.Label(rPos, i.ToString(), pRankNum_);
		}
	}

	private void drawPic(Rect rBase, int iLeft, string sID, float fPy, RankingInfo pR = null)
	{
		Rect rPic = GUIManager.GetRectAResize(iLeft, fPy, 80, 80, Anchor.eUL).MoveRect(rBase);
		// The player's own photo comes from FriendManager. Any other member needs a non-null pR
		// for its photo.
		if (sID == PlayerManager.shared.memberID)
		{
			GUI.DrawTexture(rPic, FriendManager.shared.pPlayer.photo);
		}
		else
		{
			GUI.DrawTexture(rPic, pR.photo);
		}
	}

	private void loadRallyData(int iDay, int iType)
	{
		// The single place where the selected date and type change. It also clears records left
		// over from the previous selection.
		iCurDate_ = iDay;
		iCurType_ = iType;
		pCurRally_ = RallyManager.shared.pRallys_[iCurType_];
		myInfo_ = null;
		pTodayMyRank_ = null;

		if (pCurRally_.pRallyFish_.ContainsKey(iCurDate_ % 30 + 1))
		{
			sCurFish_ = GUIManager.GetText(pCurRally_.pRallyFish_[iCurDate_ % 30 + 1].sFishName_);
		}
		sCurDate_ = TimeManager.GetCompTime(iCurDate_) + "  ";
		sRallyName_ = GUIManager.GetText(pCurRally_.sName_) + "  ";
		// The header row plus one row per rally; with 3 rallies the left list is 4 * 62 units
		// tall.
		int iCount = 1 + RallyManager.shared.pRallys_.Count;

		rSelectBoxListLeft_ = GUIManager.GetRectAResize(0, 0, 290, 62 * iCount, Anchor.eUL).MoveRect(rSelectBoxBGLeft_);
		rSelectBoxListLeft_.width = rSelectBoxBGLeft_.width;

		// 레이스 타임이 아니면 나의 순위를 불러옴
		if (RallyManager.shared.isRallyTime() == false)
		{
			Log.Print("not competition time");
			CompetitionRequest.GetMyRank(iDay, iType);
		}
		else
		{
			Log.Print("competition time");
		}
	}

	public void refreshScrollArea()
	{
		rScrollArea_ = GUIManager.GetRectAResize(0, 0, 100, 100, Anchor.eUL);
		rScrollArea_.width = rScrollRect_.width - GUIManager.GetX(1, Anchor.eUL);
		// One 150-unit row per ranking entry.
		rScrollArea_.height = GUIManager.GetY(150, Anchor.eUL) * pRanking_.Count;

		// With 3 entries (450 units) and a 700-unit view this is false, and the content height is
		// raised to 700. Call this after pRanking_ changes.
		bNeedScroll_ = (pRanking_.Count * GUIManager.GetY(150, Anchor.eUL) > rScrollRect_.height);
		rScrollArea_.height = Mathf.Max(rScrollArea_.height, rScrollRect_.height);
		setScrollViewRect("ranking", rScrollRect_, rScrollArea_);
	}
	public override void draw()
	{
		base.draw();
		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}
	/// <summary>
	/// Draws the same GUI as draw, including the transition wrapping.
	/// </summary>
	public override void drawNotInteractable()
	{
		base.drawNotInteractable();
		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}
	public override void update(float fTime)
	{
		base.update(fTime);
		// Cleared every frame so the flag only reflects touches seen this frame.
		bMenuTouched_ = false;

		int iTouchCount = InputManager.GetTouchCount();
		if (iTouchCount > 0)
		{
			if (bRightBoxOpen_)
			{
				for (int i = 0; i < iTouchCount; ++i)
				{
					Vector3 pTouchPos = (Vector3)InputManager.GetTouchScreenPosition(i);
					// For the date list, only touches inside its scrollable part count.
					if (rSBoxScrollRect_.Contains(pTouchPos))
					{
						bMenuTouched_ = true;
						break;
					}
				}
			}

			if (!bMenuTouched_
				&& bLeftBoxOpen_)
			{
				for (int i = 0; i < iTouchCount; ++i)
				{
					Vector3 pTouchPos = (Vector3)InputManager.GetTouchScreenPosition(i);
					// For the kind list, a touch anywhere in the list rect counts.
					if (rSelectBoxListLeft_.Contains(pTouchPos))
					{
						bMenuTouched_ = true;
						break;
					}
				}
			}
		}
	}
}
