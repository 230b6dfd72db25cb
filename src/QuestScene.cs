/*
 * Draws and drives a three-tab quest screen in immediate-mode GUI: a per-area list of main quests,
 * a daily bingo board with line rewards, and an achievement list with three-step stars. init loads
 * textures and styles and creates one scroll view named "quest" that every tab shares. setRects
 * lays out the rectangles in scaled design units, and setState switches the static tab state,
 * resets the scroll and sizes its content. Each frame, draw and drawNotInteractable call drawGUI,
 * which reads QuestManager data and the lists filled by loadCurQuest and initDailyQuest; taps open
 * popups or claim rewards. initQuestScene decides whether the screen runs as a full scene or as a
 * popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class QuestScene : UIScene
{
    /// <summary>
    /// Static, so the last chosen tab outlives this instance and init reopens it through setState.
    /// </summary>
    static public QuestState iState_ = QuestState.eMain;
    /// <summary>
    /// True when shown as a popup over another scene. setRects then gives the background more
    /// height, drawGUI skips the bottom bar, and the title's back button hides this scene instead
    /// of loading another.
    /// </summary>
    public bool bAutoPopop_ = false;

    /// <summary>
    /// Visible frame of the shared "quest" scroll view. rScrollArea_ is its scrollable content,
    /// resized by setState and, on the main tab, by drawMainQuestList every frame.
    /// </summary>
    Rect rScrollRect_ = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
    Rect rScrollArea_ = new Rect(0.0f, 0.0f, 0.0f, 0.0f);


    /// <summary>
    /// Last main quest tapped in the list; it is also handed to the quest info popup.
    /// </summary>
    public Quest pSelectedQuest_ = null;
    /// <summary>
    /// Number of listed quests per area, built by loadCurQuest. Its enumeration order is the order
    /// in which area headers appear in the main list.
    /// </summary>
    public Dictionary<AreaKind, int> pDicAreaQuestCount_ = new Dictionary<AreaKind, int>();
    /// <summary>
    /// Quests shown on the main tab: available non-daily quests plus hard-mode ones, rebuilt by
    /// loadCurQuest.
    /// </summary>
    public List<Quest> pCurQuest_ = new List<Quest>();
    /// <summary>
    /// Bingo slots in board order, copied from QuestManager's bingo by initDailyQuest;
    /// drawBingoBoard indexes it by row and column.
    /// </summary>
    public List<BingoQuest> pCurBingo_ = new List<BingoQuest>();
	
	Texture2D pBG_ = null;
	Rect rBG_ = new Rect();
	
	GUIStyle pTableBG_ = null;
	Rect rTableBG_ = new Rect();
	
	GUIStyle pMenuBtnPressed_ = null;
    Texture2D pMenuBtnLine_ = null;
	Rect rMenuBtn_ = new Rect();
    /// <summary>
    /// Three normal tab styles for the left, centre and right tab, in that order; drawNormalMenuBtn
    /// picks one by index 0 to 2.
    /// </summary>
    List<GUIStyle> pMenuBtnNormal_ = new List<GUIStyle>();

    Texture2D pMenuMainOn_ = null;
    Texture2D pMenuMainOff_ = null;
    Texture2D pMenuBingoOn_ = null;
    Texture2D pMenuBingoOff_ = null;
    Texture2D pMenuAchvOn_ = null;
    Texture2D pMenuAchvOff_ = null;
    Rect rMenuMain_ = new Rect();
    Rect rMenuBingo_ = new Rect();
    Rect rMenuAchv_ = new Rect();

    GUIStyle pQuestionMark_ = null;
    Rect rQMark_ = new Rect();

    GUIStyle pQuestArea_ = null;
    Rect rQuestArea_ = new Rect();

    GUIStyle pMainQuestBG_ = null;
    Rect rQuestBG_ = new Rect();

    GUIStyle pChallenge_ = null;
    Rect rCondition_ = new Rect();

    GUIStyle pBadge_ = null;
    GUIStyle pGiftBadge_ = null;
    GUIStyle pCheckBadge_ = null;
    Rect rGiftTab_ = new Rect();


    GUIStyle pBingoBG_ = null;
    Rect rBingoBG_ = new Rect();

    GUIStyle pBingoSlotNormal_ = null;
    GUIStyle pBingoSlotComplete_ = null;
    Rect rBingoSlot_ = new Rect();

    GUIStyle pBingoTitle_ = null;
    GUIStyle pBingoCondition_ = null;

    GUIStyle pBingoTitleC_ = null;
    GUIStyle pBingoConditionC_ = null;


    GUIStyle pBingoRewardTitle_ = null;
    Rect rBingoRewardTitle_ = new Rect();

    GUIStyle pBingoRewardBGNormal_ = null;
    GUIStyle pBingoRewardBGAvilable_ = null;
    GUIStyle pBingoRewardBGComplete_ = null;
    Rect rBingoRewardBG_ = new Rect();

    GUIStyle pBingoRewardLine_ = null;
    Rect rBingoRewardLine_ = new Rect();

    GUIStyle pBingoRewardItemSlot_ = null;
    Rect rBingoRewardItemSlot_ = new Rect();
    Rect rBingoRewardItem_ = new Rect();

    GUIStyle pBingoRewardItemName_ = null;
    Rect rBingoRewardItemName_ = new Rect();
    GUIStyle pCount_ = null;


    //BossQuest
    GUIStyle pBossQuestBG_ = null;
    Rect rBossQuestBG_ = new Rect();

    Texture2D pBossQuestLevelBG_ = null;
    Texture2D pBossQuestLevelText_ = null;
    Rect rBossQuestLevelBG_ = new Rect();

    GUIStyle pBossQuestTitle_ = null;
    GUIStyle pNotice_ = null;
    Rect rNotice_ = new Rect();
    Rect rBossQuestTitle_ = new Rect();

    GUIStyle pBossQuestTip_ = null;
    Rect rBossQuestTip_ = new Rect();

    GUIStyle pBossQuestContentBG_ = null;
    Rect rBossQuestContentBG_ = new Rect();
    Rect rBossQuestRewardBtn_ = new Rect();
    
    GUIStyle pBossQuestFishSlot_ = null;
    Rect rBossQuestFishSlot_ = new Rect();
    GUIStyle pBossQuestFishName_ = null;
    Rect rBossQuestFishName_ = new Rect();

    GUIStyle pBossQuestRewardText_ = null;
    Rect rBossQuestRewardText_ = new Rect();

    GUIStyle pBossQuestItemSlot_ = null;
    Rect rBossQuestItemSlot_ = new Rect();
    Rect rBossQuestItem_ = new Rect();

    GUIStyle pBossQuestItemName_ = null;
    Rect rBossQuestItemName_ = new Rect();


    GUIStyle pBingoTip_ = null;
    Rect rBingoTip_ = new Rect();

    Texture pEmpTex_ = null;

    //Achivement
    GUIStyle pAchMarkSlot_ = null;
    GUIStyle pAchTitle_ = null;
    GUIStyle pAchChallenge_ = null;
    GUIStyle pAchItemCount_ = null;

    Rect rAchMarkSlot_ = new Rect();
    Rect rAchTitle_ = new Rect();
    Rect rAchChallenge_ = new Rect();
    Rect rAchItemCount_ = new Rect();

    Texture2D pAchBigStarOn_ = null;
    Texture2D pAchBigStarOff_ = null;
    Texture2D pAchSmallStarOn_ = null;
    Texture2D pAchSmallStarOff_ = null;

    Rect rAchStar1_ = new Rect();
    Rect rAchStar2_ = new Rect();
    Rect rAchStar3_ = new Rect();

    /// <summary>
    /// Copy of the content box narrowed so the fish grid stays left of the reward column drawn at
    /// its right side.
    /// </summary>
    Rect rBossQuestContentOnly_ = new Rect();
    /// <summary>
    /// Accumulated frame time, added to in update.
    /// </summary>
    float fTime_ = 0.0f;
    /// <summary>
    /// Most recently initialised instance, assigned first thing in init.
    /// </summary>
    public static QuestScene shared = null;
	
	/// <summary>
	/// Runs when the scene is created: it loads every texture and style, creates the scroll view,
	/// and then restores the stored tab.
	/// </summary>
	public override void init (SceneID iID)
	{
        shared = this;
		base.init(iID);

        // Bingo data is prepared up front only from level 5; setState's bingo branch uses the
        // bingo's own minimum level instead.
        if (PlayerManager.shared.iLevel_.iRealValue >= 5)
        {
            initDailyQuest();
        }
		
		pBG_ = getTexture("img_basic_bg");
		
		pTableBG_ = getTexStyle("img_bbs_bg",new RectOffset(10, 10, 0, 10));
		
		pMenuBtnPressed_ = getStyle("img_bbstab_press", new RectOffset(10, 10, 0, 0), "Nanum", 30, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleCenter);
        pMenuBtnNormal_.Add(getStyle("img_bbstab_nm_left", new RectOffset(10, 0, 0, 0), "Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter));
        pMenuBtnNormal_.Add(getStyle("img_bbstab_nm_center", new RectOffset(0, 0, 0, 0), "Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter));
        pMenuBtnNormal_.Add(getStyle("img_bbstab_nm_right", new RectOffset(0, 10, 0, 0), "Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter));
        pMenuBtnLine_ = getTexture("img_bbstab_line");

        pMenuMainOn_ = getTexture("icon_mainquest_on");
        pMenuMainOff_ = getTexture("icon_mainquest_off");
        pMenuBingoOn_ = getTexture("icon_bingo_on");
        pMenuBingoOff_ = getTexture("icon_bingo_off");
        pMenuAchvOn_ = getTexture("icon_challenge_on");
        pMenuAchvOff_ = getTexture("icon_challenge_off");

        pQuestionMark_ = getTexStyle("challenge_questionmark");

        pQuestArea_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("e65f16ff"), TextAnchor.UpperLeft, true);
        pMainQuestBG_ = getTexStyle("img_mainquest_bg", new RectOffset(10, 10, 10, 10));
        pChallenge_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleLeft, true);
        pBadge_ = getStyle("img_alert_pop", "Nanum", 24, GUIManager.ColorFromHex("e6ebf2"), TextAnchor.MiddleCenter);
        pBadge_.padding = new RectOffset(0, 1, 1, 0);
        pGiftBadge_ = getTexStyle("img_alert_pop_gift");
        pCheckBadge_ = getTexStyle("img_alert_pop_confirm");

        // The scroll view must exist before setState at the end, which reaches it through
        // getScroll and setScrollViewRect.
        addScrollView("quest", rScrollRect_, rScrollArea_, SceneManager.shared.pLightSkin_, ScrollViewType.eVerticalAdv);


        pBingoBG_ = getTexStyle("img_bingo_bg");
        pBingoSlotNormal_ = getTexStyle("thumbg_bingo_nm");
        pBingoSlotComplete_ = getTexStyle("thumbg_bingo_complete");
        pBingoTitle_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleCenter, true);
        pBingoTitle_.wordWrap = true;
        pBingoCondition_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);

        pBingoTitleC_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("b8d7ffff"), TextAnchor.MiddleCenter, true);
        pBingoConditionC_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("b8d7ffff"), TextAnchor.MiddleCenter, false);
        pBingoTitleC_.wordWrap = true;

        pBingoRewardTitle_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("000000ff"), TextAnchor.MiddleLeft, true);

        pBingoRewardLine_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);

        pBingoRewardItemName_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("b8d7ffff"), TextAnchor.MiddleCenter, true);

        pBingoTip_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("000000ff"), TextAnchor.MiddleCenter, true);


        pBingoRewardBGNormal_ = getTexStyle("thumbg_bingocomplete_nm");
        pBingoRewardBGAvilable_ = getTexStyle("thumbg_bingocomplete_gift");
        pBingoRewardBGComplete_ = getTexStyle("thumbg_bingocomplete_complete");

        pBingoRewardItemSlot_ = getTexStyle("thumbg_bingocomplete_item");

        pCount_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleRight, true);


        //BossQuest
        pBossQuestBG_ = getTexStyle("img_challenge_bg", new RectOffset(10, 10, 10, 10));
        pBossQuestLevelBG_ = getTexture("icon_challenge_level_bg");
        pBossQuestLevelText_ = getTexture("icon_challenge_level_text");
        
        pBossQuestTitle_ = getFontStyle("Nanum", 46, GUIManager.ColorFromHex("000000ff"), TextAnchor.MiddleCenter, true);
        pNotice_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("000000ff"), TextAnchor.MiddleCenter, true);

        pBossQuestTip_ = getFontStyle("Nanum", 18, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);

        pBossQuestContentBG_ = getTexStyle("icon_challenge_questbg", new RectOffset(10, 10, 10, 10));

        pBossQuestFishSlot_ = getTexStyle("img_mapboss_bg");
        pBossQuestFishName_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);
        pBossQuestRewardText_ = getFontStyle("Nanum", 26, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);

        pBossQuestItemSlot_ = getTexStyle("thumbg_bingocomplete_item");

        pBossQuestItemName_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);

        pEmpTex_ = getTexture("img_empty_pixel");


        pAchMarkSlot_ = getTexStyle("thumbg_bingocomplete_item");
        pAchTitle_ = getFontStyle("Nanum", 27, GUIManager.ColorFromHex("000000ff"), TextAnchor.MiddleLeft, true);
        pAchChallenge_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("000000ff"), TextAnchor.MiddleLeft, true);
        pAchItemCount_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleRight, true);

        pAchBigStarOn_ = getTexture("challenge_star_big_on");
        pAchBigStarOff_ = getTexture("challenge_star_big_off");
        pAchSmallStarOn_ = getTexture("challenge_star_small_on");
        pAchSmallStarOff_ = getTexture("challenge_star_small_off");
        
        // Reopens whichever tab was active last and loads its data.
        setState(iState_);
		
		bAllowEscape_ = true;
	}

    /// <summary>
    /// Asks every boss quest in DataManager to set up its items.
    /// </summary>
    private void initBQItems()
    {
        foreach (BossQuest q in DataManager.shared.pBossQuestDatas_.Values)
        {
            q.initItems();
        }
    }

    /// <summary>
    /// Refreshes every boss quest, not only the one being claimed; drawBossQuestContent calls this
    /// before it opens the reward popup.
    /// </summary>
    private void refreshBQ()
    {
        foreach (BossQuest q in DataManager.shared.pBossQuestDatas_.Values)
        {
            q.refresh();
        }
    }


    public override void release ()
	{
		base.release ();
	}
	
	

    /// <summary>
    /// Every rect is built with GetRectAResize from design units and an anchor. Many are relative
    /// offsets that the draw methods later apply to a parent rect through Ex.MoveRect or
    /// Ex.AddRect.
    /// </summary>
    public override void setRects ()
	{
		base.setRects ();
		
		// The background starts at design y 200 and spans the full screen width. Its height leaves
		// 321 units at the bottom in scene mode, where drawGUI draws the bottom bar, and only 193
		// in popup mode, which has none.
		rBG_ = GUIManager.GetRectAResize(0.0f, 200.0f, 640.0f, 815.0f, Anchor.eUL);
		rBG_.width = Screen.width;
        if(!bAutoPopop_)
		    rBG_.height = Screen.height - GUIManager.GetY(321.0f, Anchor.eUL);
        else 
            rBG_.height = Screen.height - GUIManager.GetY(193.0f, Anchor.eUL);

        // The table is inset 20 units on each side and 114 from the top, hence width -40 and
        // height -134 (114 at the top plus 20 at the bottom).
        rTableBG_ = Ex.AddRect(GUIManager.GetRectAResize(20.0f, 114.0f, -40.0f, -134.0f, Anchor.eUL), rBG_);

        // Notice area: the table moved 100 units up. It is used when the bingo or boss tab has
        // nothing to show.
        rNotice_ = Ex.AddRect(rTableBG_, GUIManager.GetRectAResize(0.0f, -100.0f, 0.0f, 0.0f, Anchor.eUL));

        rMenuBtn_ = GUIManager.GetRectAResize(20.0f, 220.0f, 201.0f, 94.0f, Anchor.eUL);
        // Each tab takes a third of the width between the 20-unit margins plus 4 units, so
        // neighbouring tabs overlap; drawTab also starts each next tab 6 units early.
        rMenuBtn_.width = (Screen.width - GUIManager.GetX(40.0f, Anchor.eUL)) / 3 + GUIManager.GetX(4.0f, Anchor.eUL);
        rMenuMain_ = GUIManager.GetRectAResize(40.0f, 27.0f, 147.0f, 40.0f, Anchor.eUL);
        rMenuBingo_ = GUIManager.GetRectAResize(40.0f, 27.0f, 140.0f, 40.0f, Anchor.eUL);
        rMenuAchv_ = GUIManager.GetRectAResize(40.0f, 21.0f, 147.0f, 52.0f, Anchor.eUL);

        // The scroll frame equals the table minus 3 units at the bottom, and the content is kept
        // one pixel narrower than the frame.
        rScrollRect_ = Ex.AddRect(rTableBG_, GUIManager.GetRectAResize(0.0f, 0.0f, 0.0f, -3.0f, Anchor.eUL));
        rScrollArea_ = GUIManager.GetRectAResize(0.0f, 0.0f, 0.0f, 563.0f, Anchor.eUL);
        rScrollArea_.width = rScrollRect_.width - 1;

        rQuestArea_ = GUIManager.GetRectAResize(24.0f, 20.0f, 200.0f, 35.0f, Anchor.eUL);
        rQuestBG_ = GUIManager.GetRectAResize(22.0f, 55.0f, 556.0f, 104.0f, Anchor.eUL);
        // Quest cards keep a 22-unit margin on both sides of the scroll frame.
        rQuestBG_.width = rScrollRect_.width - GUIManager.GetX(44.0f, Anchor.eUL);

		// The bingo board is centred on the table: x -278 with width 556 around the upper-centre
		// anchor.
		rBingoBG_ = Ex.MoveRect(GUIManager.GetRectAResize(-278.0f, 20.0f, 556.0f, 370.0f, Anchor.eUL), rTableBG_, Anchor.eUC);
        // Top-left slot, offset from the board's centre. With drawBingoBoard's 184-unit step,
        // three 180-wide columns would end at -274 + 2*184 + 180 = 274, inside the board's
        // half-width of 278.
        rBingoSlot_ = Ex.MoveRect(GUIManager.GetRectAResize(-274.0f, -181.0f, 180.0f, 118.0f, Anchor.eUL), rBingoBG_, Anchor.eMC);
        rBingoTip_ = Ex.MoveRect(GUIManager.GetRectAResize(-250.0f, 395.0f, 500.0f, 25.0f, Anchor.eUL), rTableBG_, Anchor.eUC);

        // A negative x places the tab badge 45 units in from the right edge when drawTab moves it
        // with the upper-right anchor.
        rGiftTab_ = GUIManager.GetRectAResize(-45.0f, 10.0f, 35.0f, 34.0f, Anchor.eUL);

		rBingoRewardTitle_ = Ex.MoveRect(GUIManager.GetRectAResize(-279.0f, -221.0f, 630.0f, 24.0f, Anchor.eUL), rTableBG_, Anchor.eLC);
        rBingoRewardTitle_.width = rTableBG_.width;
        rBingoRewardBG_ = Ex.MoveRect(GUIManager.GetRectAResize(-279.0f, -195.0f, 180.0f, 172.0f, Anchor.eUL), rTableBG_, Anchor.eLC);
        rBingoRewardLine_ = GUIManager.GetRectAResize(0.0f, 16.0f, 180.0f, 20.0f, Anchor.eUL);
        // The item slot is centred in the 180-wide reward card: (180 - 82) / 2 = 49.
        rBingoRewardItemSlot_ = GUIManager.GetRectAResize(49.0f, 50.0f, 82.0f, 82.0f, Anchor.eUL);
        // The item icon is inset 4 units on every side of its slot, hence size -8.
        rBingoRewardItem_ = GUIManager.GetRectAResize(4.0f, 4.0f, -8.0f, -8.0f, Anchor.eUL);
        rBingoRewardItemName_ = GUIManager.GetRectAResize(0.0f, 140.0f, 180.0f, 16.0f, Anchor.eUL);


        //BossQuest
        rBossQuestBG_ = GUIManager.GetRectAResize(-308.0f, 20.0f, 556.0f, 550.0f, Anchor.eUC);
        rBossQuestLevelBG_ = GUIManager.GetRectAResize(0.0f, 0.0f, 106.0f, 106.0f, Anchor.eUL);
        rBossQuestTitle_ = GUIManager.GetRectAResize(0.0f, 34.0f, 556.0f, 46.0f, Anchor.eUL);
        rBossQuestTitle_.width = rBossQuestBG_.width;
        rBossQuestTip_ = GUIManager.GetRectAResize(40.0f, 92.0f, 476.0f, 18.0f, Anchor.eUL);
        rBossQuestTip_.width = rBossQuestBG_.width - GUIManager.GetX(80.0f, Anchor.eUL);
        rBossQuestContentBG_ = GUIManager.GetRectAResize(32.0f, 158.0f, 492.0f, 266.0f, Anchor.eUL);
        rBossQuestContentOnly_ = new Rect(rBossQuestContentBG_);
        // Its own copy of the content box, narrowed by 175 units to leave room for the right-hand
        // reward column.
        rBossQuestContentOnly_.width = rBossQuestContentBG_.width - GUIManager.GetX(175.0f, Anchor.eUL);
        // A negative y with the lower-left anchor used in drawBossQuestContent puts the reward
        // button near the card's bottom; its width leaves 32 units on each side.
        rBossQuestRewardBtn_ = GUIManager.GetRectAResize(32.0f, -106.0f, 492.0f, 74.0f, Anchor.eUL);
        rBossQuestRewardBtn_.width = rBossQuestBG_.width - GUIManager.GetX(64.0f, Anchor.eUL);
        rBossQuestFishSlot_ = GUIManager.GetRectAResize(-139.0f, 20.0f, 130.0f, 80.0f, Anchor.eUL);
        rBossQuestFishName_ = GUIManager.GetRectAResize(0.0f, 88.0f, 130.0f, 16.0f, Anchor.eUL);
        rBossQuestRewardText_ = GUIManager.GetRectAResize(0.0f, 26.0f, 174.0f, 26.0f, Anchor.eUL);
        // The reward caption column is 174 units wide and ends at the content box's right edge
        // when placed with the upper-right anchor.
        rBossQuestRewardText_.x = GUIManager.GetX(-174.0f, Anchor.eUL);
        rBossQuestRewardText_.width = GUIManager.GetX(174.0f, Anchor.eUL);
        rBossQuestItemSlot_ = GUIManager.GetRectAResize(-122.0f, 110.0f, 82.0f, 82.0f, Anchor.eUL);
        // Slot x = -87 - 41 = -128 units: the centre of the 174-wide column (-87) minus half the
        // 82-wide slot, so the item sits centred under the caption.
        rBossQuestItemSlot_.x = GUIManager.GetX(-87, Anchor.eUL) - GUIManager.GetX(41f, Anchor.eUL);
        rBossQuestItem_ = GUIManager.GetRectAResize(4.0f, 4.0f, -8.0f, -8.0f, Anchor.eUL);
        rBossQuestItemName_ = GUIManager.GetRectAResize(0.0f, 207.0f, 174.0f, 40.0f, Anchor.eUL);
        rBossQuestItemName_.x = GUIManager.GetX(-174.0f, Anchor.eUL);
        rBossQuestItemName_.width = GUIManager.GetX(174.0f, Anchor.eUL);
        
        //Achiev
        rAchMarkSlot_ = GUIManager.GetRectAResize(-126.0f, 15.0f, 90.0f, 90.0f, Anchor.eUL);
        rAchTitle_ = GUIManager.GetRectAResize(160.0f, 32.0f, 450.0f, 27.0f, Anchor.eUL);
        rAchChallenge_ = GUIManager.GetRectAResize(160.0f, 70.0f, 450.0f, 20.0f, Anchor.eUL);
        rAchItemCount_ = GUIManager.GetRectAResize(-90.0f, -30.0f, 83.0f, 25.0f, Anchor.eUL);
        // Three star positions, the middle one larger and higher than the outer two.
        rAchStar1_ = GUIManager.GetRectAResize(7.0f, 41.0f, 52.0f, 49.0f, Anchor.eUL);
        rAchStar2_ = GUIManager.GetRectAResize(37.0f, 14.0f, 75.0f, 71.0f, Anchor.eUL);
        rAchStar3_ = GUIManager.GetRectAResize(91.0f, 41.0f, 52.0f, 49.0f, Anchor.eUL);

    rQMark_ = GUIManager.GetRectAResize(-57.0f, -23.0f, 45.0f, 46.0f, Anchor.eUL);
	}

    public void initQuestScene(bool bAuto)
    {
        // Popup mode changes the background height, so rects are recomputed here; scene mode
        // instead sets the character's pose.
        bAutoPopop_ = bAuto;
        if (!bAutoPopop_) 
        {
            CharacterManager.shared.setState(CharacterState.eStandWithGear);
        }
        else
        {
            setRects();
        }

        // The main quest list is rebuilt on every open.
        loadCurQuest();
    }


	private void drawGUI()
	{
		PlayerManager.shared.drawPlayerInfoUI (bIsPopupOn_, true);
		
		drawOutline ();
		drawTitle ();
		drawTab ();
		
		// Only the active tab's content is drawn.
		switch ((int)iState_)
		{
		case (int)QuestState.eMain:
			drawMainQuestList();
			break;
		case (int)QuestState.eDailyBingo:
			drawDailyBingo();
			break;
		case (int)QuestState.eChallenge:
			drawAchievement();
			break;
		}
		
		// The bottom bar belongs to scene mode; setRects reserved space for it.
		if (!bAutoPopop_) {
			PlayerManager.shared.drawBottom (bIsPopupOn_, true);
		}
	}
	
	private void drawOutline()
    {
        GUI.DrawTexture(rBG_, pBG_);
        GUI.Box(rTableBG_, string.Empty, pTableBG_);
    }
	private void drawTitle()
	{
		// Title back button: scene mode returns to the most recent main scene, while popup mode
		// just hides this one.
		if (PlayerManager.shared.drawTitle(GUIManager.GetText("quest"), bIsPopupOn_)) {
			SFXManager.shared.play(SFXKey.eMenuOK);
            if (!bAutoPopop_)
            {
			    SceneManager.shared.loadSceneOnMainThread(SceneManager.shared.iRecentMainScene_);
            }
            else
            {
                hide();
            }
		}
	}

    private void drawTab()
    {
        Rect rTab1 = new Rect(rMenuBtn_);
        Rect rTab2 = new Rect(rTab1);
        // Each tab starts 6 units before the previous one ends, so their borders overlap.
        rTab2.x += rTab1.width - GUIManager.GetX(6.0f, Anchor.eUL);
        Rect rTab3 = new Rect(rTab2);
        rTab3.x += rTab2.width - GUIManager.GetX(6.0f, Anchor.eUL);

        

        // Unselected tabs are drawn first and the selected one after, so the pressed tab lies on
        // top of the overlap.
        drawNormalMenuBtn(rTab1, 0, pMenuMainOn_, rMenuMain_, QuestState.eMain);
        drawNormalMenuBtn(rTab2, 1, pMenuBingoOn_, rMenuBingo_, QuestState.eDailyBingo);
        drawNormalMenuBtn(rTab3, 2, pMenuAchvOn_, rMenuAchv_, QuestState.eChallenge);
        

        drawPressedMenuBtn(rTab1, pMenuMainOff_, rMenuMain_, QuestState.eMain);
        drawPressedMenuBtn(rTab2, pMenuBingoOff_, rMenuBingo_, QuestState.eDailyBingo);
        drawPressedMenuBtn(rTab3, pMenuAchvOff_, rMenuAchv_, QuestState.eChallenge);
        
          
        // A divider is drawn only where two unselected tabs meet. It goes at tab 2's left edge
        // when tab 3 is selected and at tab 3's left edge when tab 1 is selected. With tab 2
        // selected, both seams touch the pressed tab.
        if (iState_ == QuestState.eChallenge)
        {
            GUI.DrawTexture(Ex.MoveRect(GUIManager.GetRectAResize(4.0f, 2.0f, 2.0f, 90.0f, Anchor.eUL), rTab2), pMenuBtnLine_);
        }
        if (iState_ == QuestState.eMain)
        {
            GUI.DrawTexture(Ex.MoveRect(GUIManager.GetRectAResize(4.0f, 2.0f, 2.0f, 90.0f, Anchor.eUL), rTab3), pMenuBtnLine_);
        }
     
        // The main tab shows a gift badge when a main reward waits, otherwise an N badge for new
        // quests; the bingo and achievement tabs show only gift badges.
        if (QuestManager.shared.bExistMainReward_)
            GUI.DrawTexture(Ex.MoveRect(rGiftTab_, rTab1, Anchor.eUR), pGiftBadge_.normal.background);
        else if (QuestManager.shared.bIsExistNewQuest_)
            DrawBadge(Ex.MoveRect(rGiftTab_, rTab1, Anchor.eUR), pBadge_, "N", GUIManager.GetFontSize(23.0f));

        if (QuestManager.shared.bExistBingoReward_)
            GUI.DrawTexture(Ex.MoveRect(rGiftTab_, rTab2, Anchor.eUR), pGiftBadge_.normal.background);

        if (QuestManager.shared.bExistAchievementReward_)
            GUI.DrawTexture(Ex.MoveRect(rGiftTab_, rTab3, Anchor.eUR), pGiftBadge_.normal.background);
    }
    /// <summary>
    /// Draws a tab as a clickable button only when it is not the active tab, and clicking switches
    /// state. The icon is drawn after the button, on top of it.
    /// </summary>
    private void drawNormalMenuBtn(Rect rRect, int i, Texture2D pTex, Rect pR, QuestState iS)
    {
        if (iS == iState_)
        {
            return;
        }

        if (ButtonShadow(rRect, string.Empty, pMenuBtnNormal_[i], bIsPopupOn_)) 
        {
			SFXManager.shared.play(SFXKey.eMenuOK);
			setState(iS);
		}
        GUI.DrawTexture(Ex.MoveRect(pR, rRect), pTex);
    }
    /// <summary>
    /// Draws the active tab as a plain, non-clickable box with its icon.
    /// </summary>
    private void drawPressedMenuBtn(Rect rRect, Texture2D pTex, Rect pR, QuestState iS)
    {
        if (iS != iState_)
        {
            return;
        }

        GUI.Box(rRect, string.Empty, pMenuBtnPressed_);
        GUI.DrawTexture(Ex.MoveRect(pR, rRect), pTex);
    }

    private void drawAchievement()
    {
        GUI.skin = SceneManager.shared.pLightSkin_;

        beginScrollView("quest", rScrollArea_.height, bIsPopupOn_);

		// Each achievement takes one 120-unit row, in dictionary enumeration order; setState sized
		// the scroll content as count times 120.
		int iY = 0;
        int i = 0;
        foreach (Achievement q in QuestManager.shared.pAchievements_.Values)
        {
            Rect rSlot = GUIManager.GetRectAResize(0.0f, iY, 500.0f, 120.0f, Anchor.eUL);
            rSlot.width = rScrollArea_.width;

            


            // Odd rows get a tinted stripe, which gives alternating row backgrounds.
            if (i % 2 == 1)
            {
                drawTwoToneBG(rSlot);
            }

            rSlot.width = rScrollArea_.width;
            Rect rSlotBox = Ex.MoveRect(rAchMarkSlot_, rSlot, Anchor.eUR);
            // The colour is saved so that only the reward slot is dimmed to half alpha when
            // nothing can be claimed; it is restored right after.
            Color tempColor = GUI.color;
            if (!q.bCanGetReward_)
            {
                GUI.color *= new Color(1, 1, 1, 0.5f);
            }
            GUI.Box(rSlotBox, string.Empty, pAchMarkSlot_);
            // The slot image is the first reward item's icon, inset 10 units on each side.
            GUI.Box(Ex.AddRect(GUIManager.GetRectAResize(10, 10, -20, -20, Anchor.eUL),rSlotBox), string.Empty, q.data.pAchieveReward_.pItem_[0].data.pInvenImg_);
            GUI.color = tempColor;

            string str = string.Empty;
            // While steps remain, the row shows "text (current/target)" using the first
            // challenge's text and the current step's target, shows the current step's reward
            // count, and is tappable. For example, step 1 with count 4 and target 10 reads
            // "(4/10)". After the last step only the text is shown.
            if (q.data.pChallenge_.Count > q.iCurrStep_)
            {
                str = GUIManager.GetText(q.data.pChallenge_[0].data.sText_) + " (" + q.iCurrCount_ + "/" + q.data.pChallenge_[q.iCurrStep_].data.iAmount_+ ")" ;
                LabelStroked(Ex.MoveRect(rAchItemCount_, rSlotBox, Anchor.eLR), "x" + q.data.pAchieveReward_.pItem_[q.iCurrStep_].iCount_.iRealValue, pAchItemCount_);
                // Tapping the slot claims the reward only when bCanGetReward_ is set; tapping
                // anywhere in the row opens the guide popup for this achievement.
                if (Button(Ex.AddRect(GUIManager.GetRectAResize(10, 10, -20, -20, Anchor.eUL), rSlotBox), string.Empty, GUIStyle.none, bIsPopupOn_))
                {
                    if (q.bCanGetReward_)
                        q.getReward();
                }
                if (Button(rSlot, string.Empty, GUIStyle.none, bIsPopupOn_))
                {
                    ArchieveGuidePopupScene.pArchieve_ = q;
                    SceneManager.shared.addPopupOnMainThread(SceneID.eArchieveGuidePopup, true);
                }
            }
            else
            {
                str = GUIManager.GetText(q.data.pChallenge_[0].data.sText_);
            }

            if (ScalingButton(Ex.MoveRect(rQMark_,rSlotBox, Anchor.eML),string.Empty, pQuestionMark_, bIsPopupOn_))
            {

            }
            GUI.Label(Ex.MoveRect(rAchTitle_, rSlot), GUIManager.GetText(q.data.sName_), pAchTitle_);
            GUI.Label(Ex.MoveRect(rAchChallenge_, rSlot), str, pAchChallenge_);
            

            // Stars for steps before the current one are lit, the current step's star is lit only
            // when its reward can be claimed, and later stars stay off; step 3 lights all three.
            // For example, step 1 with a claimable reward lights the first two stars.
            if (q.iCurrStep_ == 0)
            {
                if (q.bCanGetReward_)
                    GUI.DrawTexture(Ex.MoveRect(rAchStar1_, rSlot), pAchSmallStarOn_);
                else
                    GUI.DrawTexture(Ex.MoveRect(rAchStar1_, rSlot), pAchSmallStarOff_);

                GUI.DrawTexture(Ex.MoveRect(rAchStar2_, rSlot), pAchBigStarOff_);
                GUI.DrawTexture(Ex.MoveRect(rAchStar3_, rSlot), pAchSmallStarOff_);
            }
            else if (q.iCurrStep_ == 1)
            {
                GUI.DrawTexture(Ex.MoveRect(rAchStar1_, rSlot), pAchSmallStarOn_);
                if (q.bCanGetReward_)
                    GUI.DrawTexture(Ex.MoveRect(rAchStar2_, rSlot), pAchBigStarOn_);
                else
                    GUI.DrawTexture(Ex.MoveRect(rAchStar2_, rSlot), pAchBigStarOff_);
                GUI.DrawTexture(Ex.MoveRect(rAchStar3_, rSlot), pAchSmallStarOff_);
            }
            else if (q.iCurrStep_ == 2)
            {
                GUI.DrawTexture(Ex.MoveRect(rAchStar1_, rSlot), pAchSmallStarOn_);
                GUI.DrawTexture(Ex.MoveRect(rAchStar2_, rSlot), pAchBigStarOn_);
                if (q.bCanGetReward_)
                    GUI.DrawTexture(Ex.MoveRect(rAchStar3_, rSlot), pAchSmallStarOn_);
                else
                    GUI.DrawTexture(Ex.MoveRect(rAchStar3_, rSlot), pAchSmallStarOff_);
            }
            else if (q.iCurrStep_ == 3)
            {
                GUI.DrawTexture(Ex.MoveRect(rAchStar1_, rSlot), pAchSmallStarOn_);
                GUI.DrawTexture(Ex.MoveRect(rAchStar2_, rSlot), pAchBigStarOn_);
                GUI.DrawTexture(Ex.MoveRect(rAchStar3_, rSlot), pAchSmallStarOn_);
            }

            ++i;
            iY += 120;
		}
        endScrollView("quest");
    }

    private void drawTwoToneBG(Rect rBase)
    {
        // Tints a one-pixel texture stretched over the row, inset 2 units on the left and 3 on the
        // right, then restores GUI.color so later drawing is untinted.
        Color tc = GUI.color;
        GUI.color *= GUIManager.ColorFromHex("d9d9d9ff");
        GUI.DrawTexture(Ex.AddRect(rBase, GUIManager.GetRectAResize(2.0f, 0.0f, -5.0f, 0.0f, Anchor.eUL)), pEmpTex_);
        GUI.color = tc;
    }

    public void drawMainQuestList()
	{
		// iY is the running vertical offset in design units. Each card adds its step, each area
		// then adds 55 for the next header, and the final value becomes the content height. For
		// example, one area with quests of 1 and 3 challenges gives 0, 114, 262 and then 317.
		int iY = 0;

		GUI.skin = SceneManager.shared.pLightSkin_;
		
		beginScrollView("quest", rScrollArea_.height, bIsPopupOn_);
		
		// Areas are visited in the order set by sortAreaDic or sortAreaDicInFishingScene. For each
		// area, every quest is scanned and only those in that area are drawn under its header and
		// count.
		foreach (AreaKind iK in pDicAreaQuestCount_.Keys)
		{
			GUI.Box(Ex.AddRect(GUIManager.GetRectAResize(0.0f, iY, 0.0f, 0.0f, Anchor.eUL), rQuestArea_)
			      , GUIManager.GetText("text_" + iK.ToString()) + " (" + pDicAreaQuestCount_[iK] + ")", pQuestArea_);

			for (int j = 0; j < pCurQuest_.Count; ++j)
			{
				if (pCurQuest_[j].data.iAreaKind_ ==  iK)
				{
					int iCnt = pCurQuest_[j].data.pChallenge_.Count;

					Rect rArea = Ex.AddRect(GUIManager.GetRectAResize(0.0f, iY, 0.0f, 0.0f, Anchor.eUL), rQuestBG_);
					// A card holds two challenge lines, and each extra line adds 34 units of
					// height; for example, 4 challenges add 68.
					if (iCnt > 2)
					{
						rArea = Ex.AddRect(GUIManager.GetRectAResize(0.0f, iY, 0.0f, (iCnt - 2) * 34, Anchor.eUL), rQuestBG_);
					}

					// The button is drawn every frame, but the popup opens only when the quest's
					// reward has not been taken, because that check comes after the click.
					if (Button (rArea, string.Empty, pMainQuestBG_, bIsPopupOn_) && pCurQuest_[j].data.pReward_.bGot_ == false)
					{
						SFXManager.shared.play(SFXKey.eQuestActivated);
						pSelectedQuest_ = pCurQuest_[j];
                        QuestInfoPopupScene.pSelectedQuest_ = pSelectedQuest_;
						SceneManager.shared.addPopupOnMainThread(SceneID.eQuestInfoPopup, true);
					}

					//Draw Icon
					Rect rIcon = Ex.MoveRect(GUIManager.GetRectAResize(12.0f, -40.0f, 80.0f, 80.0f, Anchor.eUL), rArea, Anchor.eML);
					GUI.DrawTexture(rIcon, pCurQuest_[j].data.pNPCTex_);

					Rect rBadge = Ex.MoveRect(GUIManager.GetRectAResize(52.0f, -13.0f, 35.0f, 34.0f, Anchor.eUL), rIcon);
					// Badge: cleared and claimed shows a check, cleared and unclaimed shows a
					// gift, and not cleared and not yet received shows an N.
					if (QuestManager.shared.isQuestClear(pCurQuest_[j]))
					{
						if (pCurQuest_[j].data.pReward_.bGot_ == true)
							DrawBadge(rBadge, pCheckBadge_, string.Empty, GUIManager.GetFontSize(23.0f));
						else
							DrawBadge(rBadge, pGiftBadge_, string.Empty, GUIManager.GetFontSize(23.0f));
					}
					else if (!pCurQuest_[j].isReceived_)
					{
						DrawBadge(rBadge, pBadge_, "N", GUIManager.GetFontSize(23.0f));
						
						// Daily quests are marked received the first time they are drawn here.
						if (pCurQuest_[j].data.bIsDailyQuest_)
						{
							QuestManager.shared.setQuestReceived(pCurQuest_[j]);
						}
					}
					
					List<string> pChallenges = new List<string>();
					for (int q=0; q<iCnt; ++q) 
					{
						// A count above its target is written back down to the target, so a line
						// never reads more than, for example, 5/5.
						if (pCurQuest_[j].data.pChallenge_[q].data.iAmount_.iRealValue < pCurQuest_[j].data.pChallenge_[q].iCurCount_.iRealValue)
						{
							pCurQuest_[j].data.pChallenge_[q].iCurCount_.setValue(pCurQuest_[j].data.pChallenge_[q].data.iAmount_.iRealValue);
						}
							// Daily quests use the challenge text key as it is, while other quests
							// get a quest_ prefix.
							pChallenges.Add(GUIManager.GetText(((pCurQuest_[j].data.bIsDailyQuest_ == true)?(string.Empty):("quest_")) +pCurQuest_[j].data.pChallenge_[q].data.sText_) + " (" + pCurQuest_[j].data.pChallenge_[q].iCurCount_.iRealValue + "/" + pCurQuest_[j].data.pChallenge_[q].data.iAmount_ + ")");
					}
					drawChallenges(rArea, iCnt, pChallenges);

					if (iCnt <= 2)
					{
						iY += 114;
					}					
					else
					{
						iY += 148;
					}
				}			
			}

			iY += 55;
		}
		// The content height is set after drawing, so a change in list length takes effect from
		// the next frame.
		rScrollArea_.height = GUIManager.GetY(iY, Anchor.eUL);
		
		endScrollView("quest");
	}
	
	private void drawChallenges(Rect rBase, int iCount, List<string> pChallenges)
	{		
		// A single challenge goes in a label the size of the whole card, so its middle-left style
		// centres it vertically. Two or more lines start 23 units down and step by 34, for example
		// at 23 and 57. A count of zero draws nothing.
		float iY = 0.0f;
		if (iCount == 1)
		{
			iY = 0.0f;
			foreach(string s in pChallenges)
			{
				GUI.Label(Ex.AddRect(GUIManager.GetRectAResize(102.0f, iY, 0.0f, 0.0f, Anchor.eUL), rBase), s, pChallenge_);
				iY += 34.0f;
			}
		}
		else if (iCount > 1)
		{
			iY = 23.0f;
			foreach(string s in pChallenges)
			{
				GUI.Label(Ex.MoveRect(GUIManager.GetRectAResize(102.0f, iY, 560.0f, 30.0f, Anchor.eUL), rBase), s, pChallenge_);
				iY += 34.0f;
			}
		}
	}

    public void drawDailyBingo()
    {
        // Level 3 is the fixed minimum here and is also passed into the notice text; an empty slot
        // list shows the same notice.
        if (pCurBingo_.Count == 0 || PlayerManager.shared.iLevel_.iRealValue < 3)
        {
            GUI.Label(rNotice_, GUIManager.GetText("bingoquest_notenough_level", 3 + string.Empty), pNotice_);
            return;
        }

		// When bingo is globally unavailable, nothing further is drawn on this tab.
		if (DataManager.bBingoQuestAvailable_ == false)
		{
			return;
		}

        drawBingoBoard();
        drawBingoRewards();
    }
	
    private void drawBingoBoard()
    {
        GUI.Box(rBingoBG_, string.Empty, pBingoBG_);
        GUI.Label(rBingoTip_, GUIManager.GetText("bingo_description"), pBingoTip_);

        Rect r = new Rect(rBingoSlot_);

        for (int i = 0; i < QuestManager.shared.pBingo_.iMaxRow_; ++i)
        {
            for (int j = 0; j < QuestManager.shared.pBingo_.iMaxCol_; ++j)
            {

                // Row-major index that uses iMaxRow_ as the stride; on a 3-by-3 board, row 1 and
                // column 2 give slot 5.
                int iCurr = i * QuestManager.shared.pBingo_.iMaxRow_ + j;
                if (pCurBingo_[iCurr].isCompleted_)
                {
                    drawCompletedBingoSlot(r, iCurr);
                    DrawBadge(Ex.MoveRect(GUIManager.GetRectAResize(-44.0f, 10.0f, 35.0f, 34.0f, Anchor.eUL), r, Anchor.eUR), pCheckBadge_, string.Empty, 1.0f);
                }
                else
                {
                    drawNormalBingoSlot(r, iCurr);
                    // Cleared but not yet completed: tapping grants the bingo HP bonus, marks the
                    // slot completed by its index, opens the message popup in its eMailGetHook
                    // state and rechecks cleared quests.
                    if (QuestManager.shared.isQuestClear(pCurBingo_[iCurr]))
                    {
						if (Button (r, string.Empty, GUIStyle.none, bIsPopupOn_))
						{
							PlayerManager.shared.getHP(QuestManager.shared.pBingo_.iHPBonus_.iRealValue, false);
	                        QuestManager.shared.setBingoQuestCompleted(pCurBingo_[iCurr], iCurr);


                            MessagePopupScene.iState_ = MessageState.eMailGetHook;
                            SceneManager.shared.addPopupOnMainThread(SceneID.eMessagePopup,true);

							QuestManager.shared.checkClearedQuest();
						}
                        DrawBadge(Ex.MoveRect(GUIManager.GetRectAResize(-44.0f, 10.0f, 35.0f, 34.0f, Anchor.eUL), r, Anchor.eUR), pGiftBadge_, string.Empty, 1.0f);
                    }
                    else
                    {
						// Unfinished slots open the info popup only for specific quests whose
						// first challenge kind contains fishget.
						if (Button (r, string.Empty, GUIStyle.none, bIsPopupOn_) && pCurBingo_[iCurr].data.bIsSpecific_ && pCurBingo_[iCurr].data.pChallenge_[0].data.sKind_.Contains("fishget"))
						{
						QuestInfoPopupScene.pSelectedQuest_ = pCurBingo_[iCurr];
						SceneManager.shared.addPopupOnMainThread(SceneID.eQuestInfoPopup, true);
						}
                    }
                }

                // Slots step 184 units right within a row and 122 units down per row, with x reset
                // at each new row.
                r.x += GUIManager.GetX(184.0f, Anchor.eUL);

                // The count is clamped after the slot is drawn, so from the next frame the shown
                // count is at most the target.
                if (pCurBingo_[iCurr].data.pChallenge_[0].data.iAmount_.iRealValue < pCurBingo_[iCurr].data.pChallenge_[0].iCurCount_.iRealValue)
                {
                    pCurBingo_[iCurr].data.pChallenge_[0].iCurCount_.setValue(pCurBingo_[iCurr].data.pChallenge_[0].data.iAmount_.iRealValue);
                }
            }
            r.x = rBingoSlot_.x;
            r.y += GUIManager.GetY(122.0f, Anchor.eUL);
        }
    }
    private void drawNormalBingoSlot(Rect rSlot, int iCurrIndex)
    {
        // Progress uses rich-text colour tags, so the current count stands out from the brackets
        // and the target.
        GUI.Box(rSlot, string.Empty, pBingoSlotNormal_);
		string sTemp = pCurBingo_[iCurrIndex].data.sText_;

        GUI.Label(Ex.MoveRect(GUIManager.GetRectAResize(0.0f, 24.0f, 180.0f, 45.0f, Anchor.eUL), rSlot), sTemp, pBingoTitle_);
		GUI.Label(Ex.MoveRect(GUIManager.GetRectAResize(0.0f, 77.0f, 180.0f, 16.0f, Anchor.eUL), rSlot), "<color=#333333ff>( </color><color=#e65f16ff>" + pCurBingo_[iCurrIndex].data.pChallenge_[0].iCurCount_.iRealValue + "</color><color=#333333ff> / " + pCurBingo_[iCurrIndex].data.pChallenge_[0].data.iAmount_.iRealValue + " )</color>", pBingoCondition_);
    }
    private void drawCompletedBingoSlot(Rect rSlot, int iCurrIndex)
    {
        // Completed slots use the completed styles and plain text without colour tags.
        GUI.Box(rSlot, string.Empty, pBingoSlotComplete_);
		string sTemp = pCurBingo_[iCurrIndex].data.sText_;
        GUI.Label(Ex.MoveRect(GUIManager.GetRectAResize(0.0f, 24.0f, 180.0f, 45.0f, Anchor.eUL), rSlot), sTemp , pBingoTitleC_);
        GUI.Label(Ex.MoveRect(GUIManager.GetRectAResize(0.0f, 77.0f, 180.0f, 16.0f, Anchor.eUL), rSlot), "( " + pCurBingo_[iCurrIndex].data.pChallenge_[0].iCurCount_.iRealValue + " / " + pCurBingo_[iCurrIndex].data.pChallenge_[0].data.iAmount_.iRealValue + " )", pBingoConditionC_);
    }

    private void drawBingoRewards()
    {
        // One reward card is drawn for each entry of the bingo's reward dictionary, each 188 units
        // right of the previous one.
        GUI.Label(rBingoRewardTitle_, GUIManager.GetText("bq_reward_title"), pBingoRewardTitle_);

        Rect r = new Rect(rBingoRewardBG_);

        foreach (BingoQuestReward qr2 in QuestManager.shared.pBingo_.pRewards_.Values)
        {
            drawBingoBG(r, qr2);
            r.x += GUIManager.GetX(188.0f, Anchor.eUL);
        }
    }

	public void resetBingo()
	{
		// The flag is cleared and refresh(true) is called before initDailyQuest, so the list
		// copies QuestManager's slots after the refresh. The reset price is then charged as a
		// negative cash change.
		QuestManager.shared.pBingo_.bRefreshed_ = false;
		QuestManager.shared.pBingo_.refresh (true);
        initDailyQuest();
        PlayerManager.shared.updateCash(-QuestManager.shared.iBingoCash_.iRealValue, "bingo_reset", string.Empty, false , string.Empty, 0 );
    }

    private void drawBingoBG(Rect rSlot, BingoQuestReward pReward)
    {
        // Three card states: claimed shows a check; claimable once the completed line count
        // reaches the card's requirement, shown with a gift and as a button; otherwise normal. For
        // example, with 2 completed lines a 1-line reward is claimable and a 3-line one is not.
        if (pReward.bGot_ == true)
        {
            GUI.Box(rSlot, string.Empty, pBingoRewardBGComplete_);
            drawBingoRewardItem(rSlot, pReward);
            DrawBadge(Ex.MoveRect(GUIManager.GetRectAResize(107.0f, 40.0f, 35.0f, 34.0f, Anchor.eUL), rSlot), pCheckBadge_, string.Empty, 1.0f);
        }
        else if (QuestManager.shared.iCompletedBingos_ >= pReward.iFilledLine_)
        {
            // Claiming requires room in the bag for the first item and its count. The reward popup
            // is requested, then its shared instance is given the reward and laid out.
            if (Button(rSlot, string.Empty, pBingoRewardBGAvilable_, bIsPopupOn_)
                && PlayerManager.shared.doesBagHaveSpaceFor(pReward.pItem_[0].data.sName_, pReward.pItem_[0].iCount_.iRealValue, true))
            {
                SceneManager.shared.addPopupOnMainThread(SceneID.eGetRewardPopup, true);
				GetRewardPopupScene.shared.getBingoReward(pReward);
				GetRewardPopupScene.shared.setRects();
	
                QuestManager.shared.checkClearedQuest();
            }
            drawBingoRewardItem(rSlot, pReward);
            DrawBadge(Ex.MoveRect(GUIManager.GetRectAResize(107.0f, 40.0f, 35.0f, 34.0f, Anchor.eUL), rSlot), pGiftBadge_, string.Empty, 1.0f);
        }
        else
        {
            GUI.Box(rSlot, string.Empty, pBingoRewardBGNormal_);
            drawBingoRewardItem(rSlot, pReward);
        }
    }
    private void drawBingoRewardItem(Rect rSlot, BingoQuestReward pReward)
    {
        LabelShadow(Ex.MoveRect(rBingoRewardLine_, rSlot), GUIManager.GetText(pReward.sName_), pBingoRewardLine_);

        Rect r1 = Ex.MoveRect(rBingoRewardItemSlot_, rSlot);
        GUI.Box(r1, string.Empty, pBingoRewardItemSlot_);

        // Item images are loaded on demand, the first time the icon is missing.
        if (pReward.pItem_[0].data.pInvenImg_ == null)
        {
            pReward.loadImages();
        }
        GUI.Box(Ex.AddRect(rBingoRewardItem_, r1), string.Empty, pReward.pItem_[0].data.pInvenImg_);
        LabelShadow(Ex.MoveRect(rBingoRewardItemName_, rSlot), GUIManager.GetText(pReward.pItem_[0].data.sName_), pBingoRewardItemName_);
		// The item count is drawn as "xN" over the lower part of the slot.
		LabelStroked(Ex.MoveRect(GUIManager.GetRectAResize(8.0f, 59.0f, 70.0f, 20.0f, Anchor.eUL), r1), "x" + pReward.pItem_[0].iCount_.iRealValue, pCount_, Color.black, 1.0f);
    }

    void drawBossQuest()
    {
        // Stacks one card per boss quest in the shared scroll view, 570 units apart; when there
        // are none, a notice is shown over the table instead.
        Rect r = new Rect(rBossQuestBG_);
        GUI.skin = SceneManager.shared.pLightSkin_;

        beginScrollView("quest", rScrollArea_.height, bIsPopupOn_);

        foreach (BossQuest q in DataManager.shared.pBossQuestDatas_.Values)
        {
            drawBossQuestContent(r, q);
            drawBossQuestItem(r, q);
            r.y += GUIManager.GetY(570.0f, Anchor.eUL);
        }

        endScrollView("quest");

        if (DataManager.shared.pBossQuestDatas_.Count == 0)
        {
            GUI.Label(rNotice_, GUIManager.GetText("text_level_hard_not_opened_desc"), pNotice_);
        }
    }

    void drawBossQuestContent(Rect rBase, BossQuest pQ)
    {
        GUI.Box(rBase, string.Empty, pBossQuestBG_);
        GUI.DrawTexture(Ex.MoveRect(rBossQuestLevelBG_, rBase), pBossQuestLevelBG_);
        GUI.DrawTexture(Ex.MoveRect(rBossQuestLevelBG_, rBase), pBossQuestLevelText_);
        GUI.Label(Ex.MoveRect(rBossQuestTitle_, rBase), GUIManager.GetText("challenge_title"), pBossQuestTitle_);
        LabelShadowMultiLineWithKey(Ex.MoveRect(rBossQuestTip_, rBase), "tip_" + pQ.sQuestName_, pBossQuestTip_, 30, 1);

        // The button's look follows bCanGetReward_, and a click is acted on only when it is set.
        // Every boss quest is refreshed before the reward popup is requested and given
        // iMinGetAmount_.
        if (CommonButtonOnScrollView(Ex.MoveRect(rBossQuestRewardBtn_, rBase, Anchor.eLL), GUIManager.GetText("quest_complete_reward"), pQ.bCanGetReward_ ? Btn.e150x60 : Btn.e150x60_INACTIVE, bIsPopupOn_, getScroll("quest")) && pQ.bCanGetReward_)
        {
            refreshBQ();
            SceneManager.shared.addPopupOnMainThread(SceneID.eGetRewardPopup, true);
            GetRewardPopupScene.shared.getBossReward(pQ, pQ.iMinGetAmount_);
            GetRewardPopupScene.shared.setRects();
        }

        int cnt = 0;
        GUI.Box(Ex.MoveRect(rBossQuestContentBG_, rBase), string.Empty, pBossQuestContentBG_);
        Rect r = Ex.MoveRect(rBossQuestContentOnly_, rBase);

        Rect r1 = Ex.MoveRect(rBossQuestFishSlot_, r, Anchor.eUC);
        float start = r1.x;

        // Fish are laid out two per row: after an odd count the slot moves 148 units right, and
        // after an even count it returns to the start and goes 123 units down. Three fish land at
        // start, start+148, then start on the second row.
        foreach (BQFish f in pQ.pDicFish_.Values)
        {
            GUI.Box(r1, string.Empty, pBossQuestFishSlot_);

            Color tempColor = GUI.color;
            // Fish not yet caught are drawn with the colour multiplied by black, which shows a
            // silhouette.
            if (f.iGetFishAmount_.iRealValue == 0)
                GUI.color *=  new Color(0, 0, 0, 1f);
            GUI.DrawTexture(r1, f.data.pTex_);
            GUI.color = tempColor;

            LabelShadow(Ex.MoveRect(rBossQuestFishName_, r1), GUIManager.GetText(f.data.sName_), pBossQuestFishName_);
            // A catch count followed by the try-count text is drawn at the slot's lower right.
            LabelStroked(Ex.MoveRect(GUIManager.GetRectAResize(-121f, -21f, 116f, 16f, Anchor.eUL), r1, Anchor.eLR), "" + f.iGetFishAmount_.iRealValue + GUIManager.GetText("text_trycount") , pCount_, Color.black, 1f);

            cnt++;
            if (cnt % 2 == 1)
            {
                r1.x += GUIManager.GetX(148.0f, Anchor.eUL);
            }
            else
            {
                r1.x = start;
                r1.y += GUIManager.GetY(123.0f, Anchor.eUL);
            }
        }
    }
    void drawBossQuestItem(Rect rBase, BossQuest pQ)
    {
        Rect r = Ex.MoveRect(rBossQuestContentBG_, rBase);

        LabelShadow(Ex.MoveRect(rBossQuestRewardText_, r, Anchor.eUR), GUIManager.GetText("reward_item"), pBossQuestRewardText_);

        Color tempColor = GUI.color;
        // The reward slot, icon and name are drawn at 66% alpha when the reward cannot be claimed;
        // the colour is restored at the end.
        if (!pQ.bCanGetReward_)
        {
            GUI.color *= new Color(1, 1, 1, 0.66f);
        }

        Rect rSlot = Ex.MoveRect(rBossQuestItemSlot_, r, Anchor.eUR);
        GUI.Box(rSlot, string.Empty, pBossQuestItemSlot_);
        GUI.Box(Ex.AddRect(rBossQuestItem_, rSlot), string.Empty, pQ.pReward_.data.pInvenImg_);

        string str = GUIManager.GetText(pQ.pReward_.data.sName_);

        // Names containing cash, gold or hook show the per-unit amount before the name and the
        // multiplier on the next line. Other items show one total; for example, count 5 and max 3
        // give x15.
        if (pQ.pReward_.data.sName_.Contains("cash")|| pQ.pReward_.data.sName_.Contains("gold") || pQ.pReward_.data.sName_.Contains("hook") )
        {
            str = pQ.pReward_.iCount_.iRealValue + " " + str + "\nx " + pQ.iMaxGetAmount_;

        }
        else
            str = str + "\nx" + pQ.pReward_.iCount_.iRealValue * pQ.iMaxGetAmount_;

        LabelShadow(Ex.MoveRect(rBossQuestItemName_, r, Anchor.eUR), str, pBossQuestItemName_);

        GUI.color = tempColor;
    }

    private void loadBQFishImages()
    {
        // Loads images for every boss quest in DataManager.
        foreach (BossQuest v in DataManager.shared.pBossQuestDatas_.Values)
        {
            v.loadImages();
        }
    }
	
	private void setState(QuestState iState)
	{
		iState_ = iState;
        // Every tab switch starts the shared scroll view at the top.
        getScroll("quest").vPos_ = new Vector2(0.0F, 0.0F);
        switch ((int)iState)
		{
        case (int)QuestState.eMain:
			loadCurQuest();
			// The main tab starts with 500 units of height; drawMainQuestList replaces it with the
			// real height each frame.
			rScrollArea_ = GUIManager.GetRectAResize(0.0f, 0.0f, 580.0f, 500.0f, Anchor.eUL);
            rScrollArea_.width = rScrollRect_.width;
			break;
        case (int)QuestState.eDailyBingo:
			// Bingo data is reloaded only once the player reaches the bingo's minimum level.
			if (PlayerManager.shared.iLevel_.iRealValue >= QuestManager.shared.pBingo_.iMinLevel_)
                initDailyQuest();
			break;
        case (int)QuestState.eChallenge:
			// Achievement content is exactly one 120-unit row each; for example, 10 achievements
			// give 1200 units.
			rScrollArea_.height = QuestManager.shared.pAchievements_.Count * GUIManager.GetY(120.0f, Anchor.eUL); 
			rScrollArea_.width = rScrollRect_.width;
			break;
		default:
			break;
		}
        // The rects are pushed to the scroll view after every switch, because the area may have
        // changed.
        setScrollViewRect("quest", rScrollRect_, rScrollArea_);
    }
	
    public void sortAreaDicInFishingScene()
    {
        // Rebuilds the dictionary with the current fishing area first and the rest after it in
        // their previous order; drawMainQuestList shows headers in this order.
        Dictionary<AreaKind, int> iCopy = new Dictionary<AreaKind, int>();

        foreach (AreaKind a in pDicAreaQuestCount_.Keys)
        {
            if (AreaManager.pCurrArea_.iKind_ == a)
                iCopy.Add(a, pDicAreaQuestCount_[a]);
        }
        foreach (AreaKind a in pDicAreaQuestCount_.Keys)
        {
            if (AreaManager.pCurrArea_.iKind_ != a)
                iCopy.Add(a, pDicAreaQuestCount_[a]);
        }
        
        pDicAreaQuestCount_ = iCopy;
    }
    public void sortAreaDic()
    {
        // Rebuilds the dictionary in a fixed area order: eSE, eMS, eNA, eSP, eYA, eETC, ePT. Each
        // pass copies only its one area, so a key outside these seven is not carried over.
        Dictionary<AreaKind, int> iCopy = new Dictionary<AreaKind, int>();

        foreach (AreaKind a in pDicAreaQuestCount_.Keys)
        {
            if (a == AreaKind.eSE)
                iCopy.Add(a, pDicAreaQuestCount_[a]);
        }
        foreach (AreaKind a in pDicAreaQuestCount_.Keys)
        {
            if (a == AreaKind.eMS)
                iCopy.Add(a, pDicAreaQuestCount_[a]);
        }
        foreach (AreaKind a in pDicAreaQuestCount_.Keys)
        {
            if (a == AreaKind.eNA)
                iCopy.Add(a, pDicAreaQuestCount_[a]);
        }
        foreach (AreaKind a in pDicAreaQuestCount_.Keys)
        {
            if (a == AreaKind.eSP)
                iCopy.Add(a, pDicAreaQuestCount_[a]);
        }
        foreach (AreaKind a in pDicAreaQuestCount_.Keys)
        {
            if (a == AreaKind.eYA)
                iCopy.Add(a, pDicAreaQuestCount_[a]);
        }
        foreach (AreaKind a in pDicAreaQuestCount_.Keys)
        {
            if (a == AreaKind.eETC)
                iCopy.Add(a, pDicAreaQuestCount_[a]);
        }
        foreach (AreaKind a in pDicAreaQuestCount_.Keys)
        {
            if (a == AreaKind.ePT)
                iCopy.Add(a, pDicAreaQuestCount_[a]);
        }

        pDicAreaQuestCount_ = iCopy;
    }
    
	public void loadCurQuest()
	{
		// Makes sure the list is non-null and empty before it is filled.
		if (pCurQuest_ == null || pCurQuest_.Count == 0)
        {
            pCurQuest_ = new List<Quest>();
        }
        else
        {
			pCurQuest_.Clear();
        }

        // Availability is refreshed first, so the ID list reflects the current state.
        QuestManager.shared.CheckAvailable();

		for(int i=0; i<QuestManager.shared.GetAvailabeQuestIDList().Count; i++)
        {
            // Daily quests are skipped; only available non-daily quests go on the main list.
            if(!QuestManager.shared.pQuests_[QuestManager.shared.GetAvailabeQuestIDList()[i]].data.bIsDailyQuest_)
                pCurQuest_.Add(QuestManager.shared.pQuests_[QuestManager.shared.GetAvailabeQuestIDList()[i]]);
        }		
		// Hard-mode quests are added when the global flag is on and the player meets its minimum
		// level.
		if (DataManager.bHardmodeQuestAvailable_ && QuestManager.shared.pHardmode_.iMinLevel_ <= PlayerManager.shared.iLevel_.iRealValue)
		{
			for (int i=0; i<QuestManager.shared.pHardmode_.pCurQuests_.Count; ++i)
			{
				pCurQuest_.Add(QuestManager.shared.pHardmode_.pCurQuests_[i]);
			}
		}
        
        pDicAreaQuestCount_.Clear();
        // Counts the quests in each area; for example, quests in eSE, eSE and eNA give eSE 2 and
        // eNA 1.
        for (int i = 0; i < pCurQuest_.Count; i++)
        {
            if (pDicAreaQuestCount_.ContainsKey(pCurQuest_[i].data.iAreaKind_))
            {
                pDicAreaQuestCount_[pCurQuest_[i].data.iAreaKind_]++;
            }
            else
            {
                pDicAreaQuestCount_.Add(pCurQuest_[i].data.iAreaKind_, 1);
            }
        }

        // In the fishing scene the current area comes first; everywhere else the fixed order
        // applies.
        if (SceneManager.shared.getCurrSceneID() == SceneID.eFishing)
        {
            sortAreaDicInFishingScene();
        }
        else
            sortAreaDic();

		// Both the release and the load run over the list just built.
		releaseDicNPCTex();
        initDicNPCTex();
	}
	
	public void initDailyQuest()
	{
        if (pCurBingo_ == null || pCurBingo_.Count == 0)
        {
            pCurBingo_ = new List<BingoQuest>();
        }
        else
        {
			pCurBingo_.Clear();
        }

        // After availability is refreshed, the bingo's current quests are copied in order, and
        // completed lines are then detected from them.
        QuestManager.shared.CheckAvailable();

        pCurBingo_.Clear();

        for (int i = 0; i < QuestManager.shared.pBingo_.pCurQuests_.Count; ++i)
        {
            pCurBingo_.Add(QuestManager.shared.pBingo_.pCurQuests_[i]);
        }
		QuestManager.shared.detectCompletedBingo ();
	}
	
    public void initDicNPCTex()
    {
		// Loads NPC images for every listed quest; a null list does nothing.
		if (pCurQuest_ == null)
		{
			return;
		}
        for (int i=0; i<pCurQuest_.Count; i++)
        {
            pCurQuest_[i].data.loadNPCImages();
        }
    }
	
	public void releaseDicNPCTex()
	{
		// Releases NPC images for every listed quest; a null list does nothing.
		if (pCurQuest_ == null)
		{
			return;
		}
		for (int i=0; i<pCurQuest_.Count; i++)
		{
			pCurQuest_[i].data.releaseNPCImages();
		}
	}
	
	public override void draw ()
	{
		base.draw ();
		// Same drawing path as drawNotInteractable, wrapped in the alpha-scale transition.
		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}
	
	public override void drawNotInteractable ()
	{
		base.drawNotInteractable ();
		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}

    public override void update(float fTime)
    {
        base.update(fTime);
        // Adds Time.deltaTime to fTime_, while base receives the fTime that was passed in.
        fTime_ += Time.deltaTime;
    }
}
