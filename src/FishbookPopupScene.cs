/*
 * Shows one fish's page from the fishbook: its picture, name and largest caught size mark, plus a
 * scrolling list of grade, size range, points, favourite baits, habitats and the player's best
 * record. The fish comes from the statics pSelectedSet_ and pSelectedMember_, which must be set
 * before init, because init ends in initPopup and refresh reads pSelectedMember_.pFishData_. A
 * PageScroll moves the page sideways: update lets it page only when more than one fish of the set
 * is counted, and its events call next, previous and refreshRects. next and previous change
 * pSelectedMember_ and rerun initPopup, which lays out the rects again, adds the "fishbook" scroll
 * view and rebuilds the strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FishbookPopupScene : UIScene
{
	public static FishbookPopupScene shared;

	/// <summary>
	/// Read but never assigned here; it must hold the set before init runs.
	/// </summary>
	public static FishbookSet pSelectedSet_;

	/// <summary>
	/// Assigned here only by next and previous; it must already hold a member of pSelectedSet_ when
	/// init runs.
	/// </summary>
	public static FishbookMember pSelectedMember_;

	public FishData pFishData_;

	private Vector2 vScrollPos_;

	private Rect rScrollRect_;

	private Rect rScrollArea_ = new Rect(0f, 0f, 0f, 0f);

	private GUIStyle pBG_;

	private Rect rBG_;

	private Rect rBGBase_;

	private Texture2D pGradation_;

	private Rect rFishTex_;

	private GUIStyle pClose_;

	private Rect rClose_;

	private Rect rBadge_;

	private Rect rSizeMark_;

	private Rect rName_;

	/// <summary>
	/// Holds marks only for Big, Huge and Giant, so drawSizeMark must not be asked for any other
	/// size, or the indexer throws KeyNotFoundException.
	/// </summary>
	private Dictionary<FishSize, Texture2D> pSetSizeMark_ = new Dictionary<FishSize, Texture2D>();

	/// <summary>
	/// Both font maps are filled in init for six grades: names use 70-point text and grades
	/// 24-point, with eNormal grade text in a fixed colour instead of sNormalFish.
	/// </summary>
	private Dictionary<FishGrade, GUIStyle> pFishNameFont_ = new Dictionary<FishGrade, GUIStyle>();

	private Dictionary<FishGrade, GUIStyle> pFishGradeFont_ = new Dictionary<FishGrade, GUIStyle>();

	private Texture2D pNotice_;

	private Rect rNotice_;

	/// <summary>
	/// Favourite bait names joined into one comma-separated string by initStrings.
	/// </summary>
	public string sBaits_;

	/// <summary>
	/// Habitat lines of up to two names each, built by initStrings; the line count also feeds the
	/// initial scroll height.
	/// </summary>
	public List<string> sHabitats_ = new List<string>();

	private GUIStyle pInfoTitle_;

	private Rect rInfoTitle_;

	private Texture2D pInfoLine_;

	private Rect rInfoLine_;

	private GUIStyle pInfoContent_;

	private Rect rInfoContent_;

	private Rect rConfirmBtn_;

	/// <summary>
	/// Counts members of the set caught at normal size; when it is above 1, paging and the scroll
	/// notice are enabled.
	/// </summary>
	private int iSetFishAmount_;

	private PageScroll pPageScroll_;

	public FishbookPopupScene()
	{
	}

	public override void init(SceneID iID)
	{
		base.init(iID);
		SFXManager.shared.play(SFXKey.ePaper);
		this.pBG_ = base.getTexStyle("common_white", new RectOffset(6, 6, 6, 6));
		this.pGradation_ = base.getTexture("popup_fishbook_fish_gradation");
		this.pClose_ = base.getTexStyle("popup_btn_close");
		this.pSetSizeMark_.Clear();
		this.pSetSizeMark_.Add(FishSize.eBig, base.getTexture("icon_fish_big"));
		this.pSetSizeMark_.Add(FishSize.eHuge, base.getTexture("icon_fish_whopper"));
		this.pSetSizeMark_.Add(FishSize.eGiant, base.getTexture("icon_fish_huge"));
		this.pFishNameFont_.Clear();
		this.pFishNameFont_.Add(FishGrade.eNormal, base.getFontStyle("Nanum", 70f, GUIManager.ColorFromHex(GUIManager.sNormalFish), TextAnchor.MiddleLeft, true));
		this.pFishNameFont_.Add(FishGrade.eHard, base.getFontStyle("Nanum", 70f, GUIManager.ColorFromHex(GUIManager.sHardFish), TextAnchor.MiddleLeft, true));
		this.pFishNameFont_.Add(FishGrade.eSemiBoss, base.getFontStyle("Nanum", 70f, GUIManager.ColorFromHex(GUIManager.sSemiBossFish), TextAnchor.MiddleLeft, true));
		this.pFishNameFont_.Add(FishGrade.eBoss, base.getFontStyle("Nanum", 70f, GUIManager.ColorFromHex(GUIManager.sBossFish), TextAnchor.MiddleLeft, true));
		this.pFishNameFont_.Add(FishGrade.eRare, base.getFontStyle("Nanum", 70f, GUIManager.ColorFromHex(GUIManager.sRareFish), TextAnchor.MiddleLeft, true));
		this.pFishNameFont_.Add(FishGrade.eEvent, base.getFontStyle("Nanum", 70f, GUIManager.ColorFromHex(GUIManager.sEventFish), TextAnchor.MiddleLeft, true));
		this.pFishGradeFont_.Clear();
		this.pFishGradeFont_.Add(FishGrade.eNormal, base.getFontStyle("Nanum", 24f, GUIManager.ColorFromHex("666666ff"), TextAnchor.MiddleLeft, true));
		this.pFishGradeFont_.Add(FishGrade.eHard, base.getFontStyle("Nanum", 24f, GUIManager.ColorFromHex(GUIManager.sHardFish), TextAnchor.MiddleLeft, true));
		this.pFishGradeFont_.Add(FishGrade.eSemiBoss, base.getFontStyle("Nanum", 24f, GUIManager.ColorFromHex(GUIManager.sSemiBossFish), TextAnchor.MiddleLeft, true));
		this.pFishGradeFont_.Add(FishGrade.eBoss, base.getFontStyle("Nanum", 24f, GUIManager.ColorFromHex(GUIManager.sBossFish), TextAnchor.MiddleLeft, true));
		this.pFishGradeFont_.Add(FishGrade.eRare, base.getFontStyle("Nanum", 24f, GUIManager.ColorFromHex(GUIManager.sRareFish), TextAnchor.MiddleLeft, true));
		this.pFishGradeFont_.Add(FishGrade.eEvent, base.getFontStyle("Nanum", 24f, GUIManager.ColorFromHex(GUIManager.sEventFish), TextAnchor.MiddleLeft, true));
		this.pNotice_ = base.getTexture("popup_fishbook_scroll_notice");
		this.pInfoTitle_ = base.getFontStyle("Nanum", 24f, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleLeft, true);
		this.pInfoContent_ = base.getFontStyle("Nanum", 24f, GUIManager.ColorFromHex("666666ff"), TextAnchor.MiddleLeft, true);
		this.pInfoLine_ = base.getTexture("popup_fishbook_line");
		// The page scroll is built from the values rBGBase_ and rScrollRect_ hold at this moment.
		// Its three events send paging back into next, previous and refreshRects.
		this.pPageScroll_ = new PageScroll(this.rBGBase_, this.rScrollRect_);
		this.pPageScroll_.OnNextPage += new PageScroll.Next(this.next);
		this.pPageScroll_.OnPrevPage += new PageScroll.Previous(this.previous);
		this.pPageScroll_.OnRefreshRect += new PageScroll.RefreshRect(this.refreshRects);
		// Runs after the page scroll exists, so refreshRects already applies the scroll offset.
		this.initPopup();
	}

	private void refresh()
	{
		// initRewards runs on each of the fish's book rewards before refreshRewards runs on the
		// fish, ahead of the canGetReward checks that drawSizeMark makes.
		this.pFishData_ = FishbookPopupScene.pSelectedMember_.pFishData_;
		this.initStrings();
		foreach (FishbookReward current in this.pFishData_.pBookRewards_.Values)
		{
			current.initRewards();
		}
		this.pFishData_.refreshRewards();
		foreach (FishbookMember current2 in FishbookPopupScene.pSelectedSet_.pFishs_)
		{
			if (current2.haveGotFish(FishSize.eNormal))
			{
				this.iSetFishAmount_++;
			}
		}
	}

	public override void setRects()
	{
		base.setRects();
		this.rInfoTitle_ = GUIManager.GetRectAResize(0f, 0f, 205f, 40f, Anchor.eUL);
		this.rInfoLine_ = GUIManager.GetRectAResize(145f, 10f, 2f, 20f, Anchor.eUL);
		this.rInfoContent_ = GUIManager.GetRectAResize(173f, 0f, 320f, 40f, Anchor.eUL);
		// Covers the whole screen; this is one of the two rects handed to the page scroll in init.
		this.rBGBase_ = new Rect(0f, 0f, (float)Screen.width, (float)Screen.height);
		this.refreshRects();
	}

	private void initPopup()
	{
		this.refreshRects();
		// Adds the scroll view with the rects just computed. refresh then runs, and its
		// initStrings call sets the scroll height from the text.
		base.addScrollView("fishbook", this.rScrollRect_, this.rScrollArea_, SceneManager.shared.pLightSkin_, ScrollViewType.eVerticalAdv);
		this.refresh();
		this.bAllowEscape_ = true;
	}

	private void refreshRects()
	{
		// The page is 580 by 806 units, centred. Once the page scroll exists, x is shifted by
		// fMoveX_ minus fAllPosition_: with fMoveX_ 100 and fAllPosition_ 0 the left offset
		// becomes -190 instead of -290 before resizing. The null check covers any call made before
		// init creates the scroll.
		this.rBG_ = GUIManager.GetRectAResize(-290f, -403f, 580f, 806f, Anchor.eMC);
		if (this.pPageScroll_ != null)
		{
			this.rBG_ = GUIManager.GetRectAResize(-290f - this.pPageScroll_.fAllPosition_ + this.pPageScroll_.fMoveX_, -403f, 580f, 806f, Anchor.eMC);
		}
		// The centred vertical position is overridden, putting the page top 180 units below the
		// screen top.
		this.rBG_.y = GUIManager.GetY(180f, Anchor.eUL);
		// Every other rect hangs off rBG_, so a sideways shift moves the picture, buttons and
		// scroll view together.
		this.rFishTex_ = Ex.MoveRect(GUIManager.GetRectAResize(0f, 0f, 580f, 396f, Anchor.eUL), this.rBG_);
		this.rName_ = Ex.MoveRect(GUIManager.GetRectAResize(40f, 300f, 260f, 80f, Anchor.eUL), this.rBG_);
		this.rSizeMark_ = Ex.MoveRect(GUIManager.GetRectAResize(406f, 300f, 80f, 80f, Anchor.eUL), this.rBG_);
		this.rNotice_ = Ex.MoveRect(GUIManager.GetRectAResize(40f, -50f, 500f, 40f, Anchor.eUL), this.rBG_);
		this.rClose_ = Ex.MoveRect(GUIManager.GetRectAResize(-78f, 16f, 65f, 65f, Anchor.eUL), this.rBG_, Anchor.eUR);
		this.rConfirmBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(-284f, -104f, 568f, 74f, Anchor.eUL), this.rBG_, Anchor.eLC);
		this.rScrollRect_ = Ex.MoveRect(GUIManager.GetRectAResize(30f, 436f, 520f, 236f, Anchor.eUL), this.rBG_);
		// The scroll area is reset to the visible size here; initStrings and drawFishInfo set its
		// height afterwards.
		this.rScrollArea_ = new Rect(0f, 0f, 520f, 236f);
		base.setScrollViewRect("fishbook", this.rScrollRect_, this.rScrollArea_);
	}

	private void drawGUI()
	{
		// The page scroll's pre and post steps bracket everything drawn on the page, so paging
		// applies to all of it.
		this.pPageScroll_.preProcess();
		GUI.Box(this.rBG_, string.Empty, this.pBG_);
		this.drawPageLayout();
		this.drawFishInfo();
		this.drawButtons();
		this.pPageScroll_.postProcess();
	}

	private void drawPageLayout()
	{
		// The gradation is drawn over the fish picture in the same rect.
		GUI.DrawTexture(this.rFishTex_, this.pFishData_.pBookTex_);
		GUI.DrawTexture(this.rFishTex_, this.pGradation_);
		this.drawTexInfo();
		// The scroll notice shows under the same condition that lets update page the scroll.
		if (this.iSetFishAmount_ > 1)
		{
			GUI.DrawTexture(this.rNotice_, this.pNotice_);
		}
		if (UIScene.Button(this.rClose_, string.Empty, this.pClose_, this.bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.ePaper);
			base.hide();
		}
	}

	private void drawTexInfo()
	{
		UIScene.LabelShadow(this.rName_, GUIManager.GetText(this.pFishData_.sName_), this.pFishNameFont_[this.pFishData_.iFishGrade_]);
		// Only the largest caught size gets a mark, checked in the order Giant, Huge, Big; a fish
		// caught only at normal size shows none.
		if (FishbookPopupScene.pSelectedMember_.haveGotFish(FishSize.eGiant))
		{
			this.drawSizeMark(Ex.MoveRect(GUIManager.GetRectAResize(0f, 0f, 80f, 80f, Anchor.eUL), this.rSizeMark_, Anchor.eUR), FishSize.eGiant, true);
		}
		else if (FishbookPopupScene.pSelectedMember_.haveGotFish(FishSize.eHuge))
		{
			this.drawSizeMark(Ex.MoveRect(GUIManager.GetRectAResize(0f, 0f, 80f, 80f, Anchor.eUL), this.rSizeMark_, Anchor.eUR), FishSize.eHuge, true);
		}
		else if (FishbookPopupScene.pSelectedMember_.haveGotFish(FishSize.eBig))
		{
			this.drawSizeMark(Ex.MoveRect(GUIManager.GetRectAResize(0f, 0f, 80f, 80f, Anchor.eUL), this.rSizeMark_, Anchor.eUR), FishSize.eBig, true);
		}
	}

	private void drawSizeMark(Rect rBase, FishSize iSize, bool bReward)
	{
		GUI.DrawTexture(rBase, this.pSetSizeMark_[iSize]);
		// The mark of a size whose book reward is still to take opens the reward popup over the page; it pays it.
		if (bReward && this.pFishData_.pBookRewards_.ContainsKey(iSize) && this.pFishData_.pBookRewards_[iSize].canGetReward() && UIScene.Button(rBase, string.Empty, GUIStyle.none, this.bIsPopupOn_))
		{
			// The fish and size go into the reward popup's statics before that popup is requested.
			FishbookRewardPopupScene.pFishData_ = this.pFishData_;
			FishbookRewardPopupScene.iSize_ = iSize;
			SceneManager.shared.addPopupOnMainThread(SceneID.eFishbookRewardPopup, true);
		}
	}

	/// <summary>
	/// Draws one titled row and moves the three ref rects down for the next call. The shift is
	/// LabelMultiLine's return value less GetY(40), so a return of GetY(80) moves them by GetY(40).
	/// </summary>
	private void drawInfo(GUIStyle pInfoContent, string sTitle, string sContent, ref Rect rTitle, ref Rect rContent, ref Rect rLine, int iPadding_x = 0)
	{
		UIScene.LabelShadow(rTitle, sTitle, this.pInfoTitle_, GUIManager.ColorFromHex("ddddddff"), 1f);
		// iPadding_x shifts the line and the content right without moving the title.
		GUI.DrawTexture(Ex.AddRect(rLine, GUIManager.GetRectAResize((float)iPadding_x, 0f, 0f, 0f, Anchor.eUL)), this.pInfoLine_);
		float num = (UIScene.LabelMultiLine(Ex.AddRect(rContent, GUIManager.GetRectAResize((float)iPadding_x, 0f, 0f, 0f, Anchor.eUL)), sContent, pInfoContent, 40f, string.Empty) - GUIManager.GetY(40f, Anchor.eUL));
		rTitle.y += num;
		rLine.y += num;
		rContent.y += num;
	}

	/// <summary>
	/// Draws one label per entry and advances the rects one 40-unit row for each. An empty list
	/// draws only the title and line and moves nothing.
	/// </summary>
	private void drawInfo(GUIStyle pInfoContent, string sTitle, List<string> pContents, ref Rect rTitle, ref Rect rContent, ref Rect rLine, int iPadding_x = 0)
	{
		UIScene.LabelShadow(rTitle, sTitle, this.pInfoTitle_, GUIManager.ColorFromHex("ddddddff"), 1f);
		GUI.DrawTexture(Ex.AddRect(rLine, GUIManager.GetRectAResize((float)iPadding_x, 0f, 0f, 0f, Anchor.eUL)), this.pInfoLine_);
		foreach (string current in pContents)
		{
			GUI.Label(Ex.AddRect(rContent, GUIManager.GetRectAResize((float)iPadding_x, 0f, 0f, 0f, Anchor.eUL)), current, pInfoContent);
			rTitle.y += GUIManager.GetY(40f, Anchor.eUL);
			rLine.y += GUIManager.GetY(40f, Anchor.eUL);
			rContent.y += GUIManager.GetY(40f, Anchor.eUL);
		}
	}

	private void drawFishInfo()
	{
		GUI.skin = SceneManager.shared.pLightSkin_;
		base.beginScrollView("fishbook", this.rScrollArea_.height, this.bIsPopupOn_);
		// Fresh copies are made each frame because the drawInfo calls advance them by ref; the
		// fields keep the first row's position.
		Rect rTitle = new Rect(this.rInfoTitle_);
		Rect rect = new Rect(this.rInfoContent_);
		Rect rLine = new Rect(this.rInfoLine_);
		this.drawInfo(this.pFishGradeFont_[this.pFishData_.iFishGrade_], GUIManager.GetText("grade_text"), GUIManager.GetText("fishgrade_" + this.pFishData_.iFishGrade_.ToString()), ref rTitle, ref rect, ref rLine, 0);
		// The size range uses x of the second pLengthes_ entry and y of the second-to-last.
		// "##.#0" prints 12.5 as "12.50" and 0.5 as ".50".
		this.drawInfo(this.pInfoContent_, GUIManager.GetText("text_size"), string.Concat(new string[]
		{
			this.pFishData_.pLengthes_[1].x.ToString("##.#0"),
			" ~ ",
			this.pFishData_.pLengthes_[this.pFishData_.pLengthes_.Length - 2].y.ToString("##.#0"),
			" cm"
		}), ref rTitle, ref rect, ref rLine, 0);
		this.drawInfo(this.pInfoContent_, GUIManager.GetText("point"), string.Concat(new object[]
		{
			this.pFishData_.minpoint,
			" ~ ",
			this.pFishData_.maxpoint,
			" ",
			GUIManager.GetText("text_rank_point")
		}), ref rTitle, ref rect, ref rLine, 0);
		this.drawInfo(this.pInfoContent_, GUIManager.GetText("favor_bait"), this.sBaits_, ref rTitle, ref rect, ref rLine, 0);
		this.drawInfo(this.pInfoContent_, GUIManager.GetText("habitat"), this.sHabitats_, ref rTitle, ref rect, ref rLine, 0);
		// The stat is divided by 100 before printing, so a stored 4523 shows as "45.23cm".
		this.drawInfo(this.pInfoContent_, GUIManager.GetText("text_max_record_me"), (float)StatManager.shared.getStatValue("fishsize_" + this.pFishData_.sName_) / 100f + "cm", ref rTitle, ref rect, ref rLine, 0);
		// After the last row, the content rect's y marks the end of the content; it becomes the
		// height that beginScrollView uses on the next frame.
		this.rScrollArea_.height = rect.y;
		base.endScrollView("fishbook");
	}

	private void drawButtons()
	{
		if (UIScene.CommonButton(this.rConfirmBtn_, GUIManager.GetText("text_button_confirm"), Btn.eB01, this.bIsPopupOn_, 0f, 0f))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			base.hide();
		}
	}

	private void initStrings()
	{
		string text = string.Empty;
		this.sBaits_ = string.Empty;
		this.sHabitats_.Clear();
		// Baits are joined with ", " and the last two characters are then cut off. This needs at
		// least one bait: with none, Remove gets -2 and throws.
		for (int i = 0; i < this.pFishData_.sFavorBait_.Length; i++)
		{
			this.sBaits_ = this.sBaits_ + GUIManager.GetText(this.pFishData_.sFavorBait_[i]) + ", ";
		}
		this.sBaits_ = this.sBaits_.Remove(this.sBaits_.Length - 2);
		text = string.Empty;
		// Habitats are split into pairs, one loop per pair (indices 0-1, 2-3, up to 8-9), so at
		// most ten habitats on five lines are shown. A line followed by more habitats keeps its
		// trailing ", ": with A, B, C the lines are "A, B, " and "C".
		for (int j = 0; j < 2; j++)
		{
			if (this.pFishData_.sHabitat_.Length <= j + 1)
			{
				text += GUIManager.GetText(this.pFishData_.sHabitat_[j]);
				break;
			}
			text = text + GUIManager.GetText(this.pFishData_.sHabitat_[j]) + ", ";
		}
		if (this.pFishData_.sHabitat_.Length > 0)
		{
			this.sHabitats_.Add(text);
		}
		text = string.Empty;
		// Each later loop stops when its pair starts past the end, adds a lone last habitat
		// without a comma, and otherwise appends the name with a comma.
		for (int k = 0; k < 2; k++)
		{
			if (this.pFishData_.sHabitat_.Length < k + 3)
			{
				break;
			}
			if (this.pFishData_.sHabitat_.Length == k + 3)
			{
				text += GUIManager.GetText(this.pFishData_.sHabitat_[k + 2]);
				break;
			}
			text = text + GUIManager.GetText(this.pFishData_.sHabitat_[k + 2]) + ", ";
		}
		// A line is added only when the array reaches its pair: more than 2, 4, 6 or 8 entries for
		// the second to fifth lines.
		if (this.pFishData_.sHabitat_.Length > 2)
		{
			this.sHabitats_.Add(text);
		}
		text = string.Empty;
		for (int l = 0; l < 2; l++)
		{
			if (this.pFishData_.sHabitat_.Length < l + 5)
			{
				break;
			}
			if (this.pFishData_.sHabitat_.Length == l + 5)
			{
				text += GUIManager.GetText(this.pFishData_.sHabitat_[l + 4]);
				break;
			}
			text = text + GUIManager.GetText(this.pFishData_.sHabitat_[l + 4]) + ", ";
		}
		if (this.pFishData_.sHabitat_.Length > 4)
		{
			this.sHabitats_.Add(text);
		}
		text = string.Empty;
		for (int m = 0; m < 2; m++)
		{
			if (this.pFishData_.sHabitat_.Length < m + 7)
			{
				break;
			}
			if (this.pFishData_.sHabitat_.Length == m + 7)
			{
				text += GUIManager.GetText(this.pFishData_.sHabitat_[m + 6]);
				break;
			}
			text = text + GUIManager.GetText(this.pFishData_.sHabitat_[m + 6]) + ", ";
		}
		if (this.pFishData_.sHabitat_.Length > 6)
		{
			this.sHabitats_.Add(text);
		}
		text = string.Empty;
		for (int n = 0; n < 2; n++)
		{
			if (this.pFishData_.sHabitat_.Length < n + 9)
			{
				break;
			}
			if (this.pFishData_.sHabitat_.Length == n + 9)
			{
				text += GUIManager.GetText(this.pFishData_.sHabitat_[n + 8]);
				break;
			}
			text = text + GUIManager.GetText(this.pFishData_.sHabitat_[n + 8]) + ", ";
		}
		if (this.pFishData_.sHabitat_.Length > 8)
		{
			this.sHabitats_.Add(text);
		}
		text = string.Empty;
		// Initial height is seven 40-unit rows plus one per habitat line, plus the baits'
		// LabelMultiLine value, less 2 before resizing. With two habitat lines that is 360 plus
		// the baits value minus 2.
		this.rScrollArea_.height = GUIManager.GetY((float)(40 * (7 + this.sHabitats_.Count)) + UIScene.LabelMultiLine(this.rInfoContent_, this.sBaits_, this.pInfoContent_, 40f, string.Empty) - 2f, Anchor.eUL);
	}

	public override void draw()
	{
		base.draw();
		base.preProcess(TransitionKind.eAlphaOnly);
		this.drawGUI();
		base.postProcess(TransitionKind.eAlphaOnly);
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable();
		base.preProcess(TransitionKind.eAlphaOnly);
		this.drawGUI();
		base.postProcess(TransitionKind.eAlphaOnly);
	}

	public override void update(float fTime)
	{
		base.update(fTime);
		// The page scroll is updated every frame, but pageScroll runs only when more than one fish
		// of the set is counted.
		this.pPageScroll_.update(this.bIsPopupOn_);
		if (this.iSetFishAmount_ > 1)
		{
			this.pPageScroll_.pageScroll();
		}
	}

	private void next()
	{
		// Finds the current member's index (the last match if it appears twice), then scans
		// forward with wrap-around. With four fish and current index 2 it tries 3, 0, 1, 2, 3. The
		// first one caught at normal size becomes the selection and the popup is rebuilt; if only
		// the current fish is caught, it is picked again.
		int num = 0;
		for (int i = 0; i < FishbookPopupScene.pSelectedSet_.pFishs_.Count; i++)
		{
			if (FishbookPopupScene.pSelectedSet_.pFishs_[i] == FishbookPopupScene.pSelectedMember_)
			{
				num = i;
			}
		}
		for (int j = num + 1; j < FishbookPopupScene.pSelectedSet_.pFishs_.Count * 2; j++)
		{
			if (FishbookPopupScene.pSelectedSet_.pFishs_[j % FishbookPopupScene.pSelectedSet_.pFishs_.Count].haveGotFish(FishSize.eNormal))
			{
				FishbookPopupScene.pSelectedMember_ = FishbookPopupScene.pSelectedSet_.pFishs_[j % FishbookPopupScene.pSelectedSet_.pFishs_.Count];
				this.initPopup();
				break;
			}
		}
	}

	private void previous()
	{
		// Scans backward with wrap-around, starting just before the current index: with four fish
		// and current index 0, j runs 3, 2, 1, 0, so the last fish is tried first.
		int num = 0;
		for (int i = 0; i < FishbookPopupScene.pSelectedSet_.pFishs_.Count; i++)
		{
			if (FishbookPopupScene.pSelectedSet_.pFishs_[i] == FishbookPopupScene.pSelectedMember_)
			{
				num = i;
			}
		}
		for (int j = num + FishbookPopupScene.pSelectedSet_.pFishs_.Count - 1; j >= 0; j--)
		{
			if (FishbookPopupScene.pSelectedSet_.pFishs_[j % FishbookPopupScene.pSelectedSet_.pFishs_.Count].haveGotFish(FishSize.eNormal))
			{
				FishbookPopupScene.pSelectedMember_ = FishbookPopupScene.pSelectedSet_.pFishs_[j % FishbookPopupScene.pSelectedSet_.pFishs_.Count];
				this.initPopup();
				break;
			}
		}
	}
}
