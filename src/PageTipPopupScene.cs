/*
 * Shows a one-page tip popup whose content and layout depend on the static iState_. Ranking and
 * friend-list tips get a title and a scrollable body. Treasure-island, Creta and hard-level tips
 * also get an NPC picture, a subtitle and a "don't show again" checkbox backed by a saved stat.
 * init picks strings, styles and the checkbox state from iState_, then measures the body text to
 * size the scroll view, and setRects lays out rects for the same two groups of states. Each frame,
 * drawGUI runs inside the alpha-scale transition, and the confirm button or the popup's close
 * control plays a sound and hides the scene.
 */
using UnityEngine;

public class PageTipPopupScene : UIScene {

	public PageTipPopupScene shared = null;

	/// <summary>
	/// Static, so every instance reads the same value, and it must be set before init runs because
	/// init, setRects and drawGUI all branch on it; it defaults to eRanking.
	/// </summary>
	public static PageTipState iState_ = PageTipState.eRanking;

	Rect rScrollRect_;
	Rect rScrollArea_;

	string sTitle_;

	GUIStyle pSubTitle_;
	string sSubtitle_;
	Rect rSubTitle_;

	GUIStyle pContentBG_;
	Rect rContentBG_;
	GUIStyle pContent_;
	string sContent_;
	Rect rContent_;

	/// <summary>
	/// Mirrors the saved stat of the current tip: true when the stat reads 1, which is when the
	/// check mark is drawn.
	/// </summary>
	bool bDoNotShowTipNextTime_ = false;

	Texture2D pCheckBox_;
	Texture2D pCheck_;
	
	Rect rCheck_;

	GUIStyle pCheckText_;
	Rect rCheckText_;

	Texture2D pNPC_;
	Rect rNPC_;

	Rect rButtonFull_;

	public override void init (SceneID iID)
	{
		shared = this;
		base.init (iID);

		SFXManager.shared.play(SFXKey.eMenuPopup);

		// Must run before initPopup, which takes sTitle_ as an argument.
		initStrings();
		initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 513, 138, sTitle_);


		pSubTitle_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleLeft, true);

		pContentBG_ = getTexStyle("img_mapinfo_bg", new RectOffset(10, 10, 10, 10));
		pContent_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("333333ff"), TextAnchor.UpperLeft, true);

		// Only the island and Creta states load an NPC texture; other states leave pNPC_ as it is.
		if(iState_ == PageTipState.eTreasureIsland)
			pNPC_ = getTexture("jewel_npc");
		else if(iState_ == PageTipState.eCretaLowLevel || iState_ == PageTipState.eCretaEvent)
			pNPC_ = getTexture("npc_019");

		// Seeds the checkbox flag from the saved stat; ranking and friend-list tips have no
		// checkbox and skip this.
		if(iState_ == PageTipState.eTreasureIsland)
			initIslandTip ();
		else if(iState_ == PageTipState.eHardLevel)
			initHardLevelTip();
		else if(iState_ == PageTipState.eCretaEvent)
			initCretaTip();
		else if(iState_ == PageTipState.eCretaLowLevel)
			initLowLevelCretaTip();

		pCheckBox_ = getTexture("thum_title_selectbox");
		pCheck_ = getTexture("thum_title_select");

		pCheckText_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft, true);

		// The return value of LabelMultiLine is used as the body's height, so the scroll content
		// grows to fit long text. A later setRects call replaces rScrollArea_ whole, including
		// this height.
		rScrollArea_.height = LabelMultiLine(rContent_, sContent_, pContent_, 34);

		addScrollView("tip", rScrollRect_, rScrollArea_, SceneManager.shared.pDarkSkin_, ScrollViewType.eVerticalAdv);

		bAllowEscape_ = true;
	}
	
	public override void setRects()
	{
		base.setRects();

		if(iState_ == PageTipState.eFriendList || iState_ == PageTipState.eRanking)
		{
			// The tall layout puts the body at y 20 with height 473, and the text is inset 20 on
			// each side: 532 - 40 = 492 wide and 473 - 40 = 433 high.
			rContentBG_ = (GUIManager.GetRectAResize(49, 20, 532, 473, Anchor.eUL)).MoveRect(rPopupBodyBG_);
			rScrollRect_ = (GUIManager.GetRectAResize(49, 20, 532, 473, Anchor.eUL)).MoveRect(rPopupBodyBG_);
			
			rScrollArea_ = GUIManager.GetRectAResize(0, 0, 532, 473, Anchor.eUL);
			rContent_ = GUIManager.GetRectAResize(20, 20, 492, 433, Anchor.eUL);
		}
		else if(iState_ == PageTipState.eTreasureIsland || iState_ == PageTipState.eCretaEvent || iState_ == PageTipState.eCretaLowLevel || iState_ == PageTipState.eHardLevel)
		{
			// The event layout uses a top row for the 80x80 NPC and the subtitle, so the body
			// starts at y 120 with height 323 and ends at 443. That leaves room below it for the
			// checkbox at y 459.
			rNPC_ = (GUIManager.GetRectAResize(49, 20, 80, 80, Anchor.eUL)).MoveRect(rPopupBodyBG_);

			rSubTitle_ = (GUIManager.GetRectAResize(142, 20, 450, 80, Anchor.eUL)).MoveRect(rPopupBodyBG_);

			rContentBG_ = (GUIManager.GetRectAResize(49, 120, 532, 323, Anchor.eUL)).MoveRect(rPopupBodyBG_);
			rScrollRect_ = (GUIManager.GetRectAResize(49, 120, 532, 323, Anchor.eUL)).MoveRect(rPopupBodyBG_);

			rScrollArea_ = GUIManager.GetRectAResize(0, 0, 532, 323, Anchor.eUL);
			rContent_ = GUIManager.GetRectAResize(20, 20, 492, 283, Anchor.eUL);
		}

		// Set for every state, but only drawEventArea draws the checkbox.
		rCheck_ = (GUIManager.GetRectAResize(49, 459, 36, 36, Anchor.eUL)).MoveRect (rPopupBodyBG_);
		rCheckText_ = (GUIManager.GetRectAResize(93, 462, 300, 22, Anchor.eUL)).MoveRect(rPopupBodyBG_);

		// Positioned from the lower-left of the bottom background, 118 units above that anchor.
		rButtonFull_ = (GUIManager.GetRectAResize(50, -118, 530, 94, Anchor.eUL)).MoveRect(rPopupBottomBG_, Anchor.eLL);
	}
	
	void drawGUI() {
		drawOutline();

		// States outside both groups draw only the outline and the confirm button.
		if(iState_ == PageTipState.eFriendList || iState_ == PageTipState.eRanking) drawTip ();	
		else if(iState_ == PageTipState.eTreasureIsland || iState_ == PageTipState.eCretaEvent || iState_ == PageTipState.eCretaLowLevel || iState_ == PageTipState.eHardLevel) drawEventArea ();	

		drawButtons();
	}

	void drawOutline() {
		if(drawPopup(true, bIsPopupOn_)) {
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
	}

	void drawEventArea() {

		GUI.skin = SceneManager.shared.pDarkSkin_;

		GUI.DrawTexture(rNPC_, pNPC_);

		LabelShadow(rSubTitle_, sSubtitle_, pSubTitle_, Color.black, 1.0f);
		GUI.Box(rContentBG_, "", pContentBG_);
		beginScrollView("tip", rScrollArea_.height, bIsPopupOn_);
		LabelMultiLine(rContent_, sContent_, pContent_, 34);
		endScrollView("tip");

		GUI.DrawTexture(rCheck_, pCheckBox_);
		if (bDoNotShowTipNextTime_) {
			GUI.DrawTexture(rCheck_, pCheck_);
		}
		LabelShadow(rCheckText_, GUIManager.GetText("text_show_eventmail_again"), pCheckText_, Color.black, 1.0f);

		// Each of the four calls acts only when its state equals iState_, so one click toggles
		// only the current tip's stat.
		if (Button(Ex.AddRect(GUIManager.GetRectAResize(-10, -10, 250, 20, Anchor.eUL), rCheck_), "", GUIStyle.none, bIsPopupOn_)) {
			checkDoNotSeeAgain("view_island_tip", PageTipState.eTreasureIsland);
			checkDoNotSeeAgain("view_creta_tip", PageTipState.eCretaEvent);
			checkDoNotSeeAgain("view_lowcreta_tip", PageTipState.eCretaLowLevel);
			checkDoNotSeeAgain("view_hardlevel_tip", PageTipState.eHardLevel);
		}
	}

	void drawTip() {
		
		GUI.skin = SceneManager.shared.pDarkSkin_;

		LabelShadow(rSubTitle_, sSubtitle_, pSubTitle_, Color.black, 1.0f);
		GUI.Box(rContentBG_, "", pContentBG_);
		beginScrollView("tip", rScrollArea_.height, bIsPopupOn_);
		LabelMultiLine(rContent_, sContent_, pContent_, 34);
		endScrollView("tip");
	}

	/// <summary>
	/// Toggles the stat between 1 and 0 and keeps the flag in step. Any other stored value leaves
	/// both the stat and the flag unchanged.
	/// </summary>
	void checkDoNotSeeAgain(string sStat, PageTipState iState) {

		if (iState_ == iState) {
			if (StatManager.shared.getStatValue(sStat) == 1) {
				StatManager.shared.setStatValue(sStat, 0, true);
				bDoNotShowTipNextTime_ = false;
			}
			else if (StatManager.shared.getStatValue(sStat) == 0) {
				StatManager.shared.setStatValue(sStat, 1, true);
				bDoNotShowTipNextTime_ = true;
			}
		}
	}

	void drawDesc() {
	}

	void drawButtons() {
		if(CommonButton(rButtonFull_, GUIManager.GetText("text_button_confirm"), Btn.eA01, bIsPopupOn_)) {
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide ();
		}
	}

	void initIslandTip() {
		// A value of exactly 1 checks the box; 0 or any other value unchecks it.
		if (StatManager.shared.getStatValue("view_island_tip") == 1) {
			bDoNotShowTipNextTime_ = true;
		} else {
			bDoNotShowTipNextTime_ = false;
		}
	}

	void initHardLevelTip() {
		if (StatManager.shared.getStatValue("view_hardlevel_tip") == 1) {
			bDoNotShowTipNextTime_ = true;
		} else {
			bDoNotShowTipNextTime_ = false;
		}
	}

	void initCretaTip() {
		if (StatManager.shared.getStatValue("view_creta_tip") == 1) {
			bDoNotShowTipNextTime_ = true;
		} else {
			bDoNotShowTipNextTime_ = false;
		}
	}

	void initLowLevelCretaTip() {
		if (StatManager.shared.getStatValue("view_lowcreta_tip") == 1) {
			bDoNotShowTipNextTime_ = true;
		} else {
			bDoNotShowTipNextTime_ = false;
		}
	}

	void initTreasureTutorialTip() {
		if (StatManager.shared.getStatValue("view_treasure_tutorial_tip") == 1) {
			bDoNotShowTipNextTime_ = true;
		} else {
			bDoNotShowTipNextTime_ = false;
		}
	}

	/// <summary>
	/// The two Creta states share the same text keys. States with no branch leave the strings
	/// unassigned, and only the event states set a subtitle.
	/// </summary>
	void initStrings() {

		if (iState_ == PageTipState.eRanking) {
			sTitle_ = GUIManager.GetText("tip_rank_title");
			sContent_ = GUIManager.GetText("tip_rank_content");
		}
		else if (iState_ == PageTipState.eFriendList) {
			sTitle_ = GUIManager.GetText("tip_friendlist_title");
			sContent_ = GUIManager.GetText("tip_friendlist_content");
		}
		else if(iState_ == PageTipState.eTreasureIsland) {
			sTitle_ = GUIManager.GetText("island_event_title");
			sContent_ = GUIManager.GetText("island_event_msg");
			sSubtitle_ = GUIManager.GetText("island_event_subtitle");
		}
		else if(iState_ == PageTipState.eCretaLowLevel){
			sTitle_ = GUIManager.GetText("creta_event_title");
			sContent_ = GUIManager.GetText("creta_event_content");
			sSubtitle_ = GUIManager.GetText("creta_event_subtitle");
		}
		else if(iState_ == PageTipState.eCretaEvent){
			sTitle_ = GUIManager.GetText("creta_event_title");
			sContent_ = GUIManager.GetText("creta_event_content");
			sSubtitle_ = GUIManager.GetText("creta_event_subtitle");
		}
		else if(iState_ == PageTipState.eHardLevel){
			sTitle_ = GUIManager.GetText("hardlevel_title");
			sContent_ = GUIManager.GetText("hardlevel_msg");
			sSubtitle_ = GUIManager.GetText("hardlevel_subtitle");
		}
	}
	
	/// <summary>
	/// draw and drawNotInteractable render the same GUI; buttons pass bIsPopupOn_ so that clicks
	/// are gated.
	/// </summary>
	public override void draw() {
		base.draw();

		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}
	
	public override void drawNotInteractable() {
		base.drawNotInteractable();

		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}
	
	//Handle Update.
	public override void update (float fTime) {
		base.update(fTime);
	}
}
