/*
 * Shows a leaderboard with three tabs (length, total points, count) and a cycling period, with the
 * player's own entry pinned at the bottom. setRanking records the chosen period and kind, enters a
 * loading state and asks RankingManager for data. didGotRanking is the reply path: if the reply
 * still matches the current choice, it fills the list through loadRanking and resizes the scroll
 * content. While loading, a cover is drawn and the flag is passed to the tab and period buttons;
 * update clears the flag after five seconds even if no reply arrives.
 */
using UnityEngine;
using System;

public class RankingScene : UIScene
{
    public static bool bNeedOpen_ = false;

    /// <summary>
    /// Scroll content rect. Its width follows the scroll rect in setRects, and its height is
    /// recomputed from the row count in didGotRanking.
    /// </summary>
    Rect rScrollArea_ = new Rect(0, 0, 0, 0);

    public static RankingScene shared;
    
    public RankingPeriod iPeriod_;
    public int iCurWeek_;

    public RankingKind iKind_ = RankingKind.eKing;

    Rect rScrollRect_;

    // styles
    Texture2D pBG_;
    Rect rBG_;

    GUIStyle pTableBG_;
    Rect rTableBG_;

    GUIStyle pThisWeekBG_;

    Rect rThisWeekBG_;

    GUIStyle pThisWeek_;
    Rect rThisWeek_;

    GUIStyle pThisWeekLeftTime_;
    Rect rThisWeekLeftTime_;

    GUIStyle pRankTargetBtn_;
    Rect rRankTargetBtn_;

    System.Collections.Generic.List<GUIStyle> pMenuBtnNormal_
        = new System.Collections.Generic.List<GUIStyle>();
    GUIStyle pMenuBtnPressed_;
    Texture2D pMenuBtnLine_;
    
    Rect rMenuBtn_;

    System.Collections.Generic.List<Texture2D> pRankMark_
        = new System.Collections.Generic.List<Texture2D>();

    GUIStyle pRankNum_;

    Texture2D pEmpTex_;

    GUIStyle pName_;
    GUIStyle pDest_;

    GUIStyle pMyRankInfoBG_;
    Rect rMyRankInfoBG_;

    /// <summary>
    /// Counts down in update and is refreshed to five seconds by each setRanking. Once it drops
    /// below zero the loading flag is cleared, so a missing reply cannot keep the loading state
    /// longer than that.
    /// </summary>
    float fLoadingTimer_ = 5.0f;
    bool bLoadingRanking_ = false;

    System.Collections.Generic.List<RankingInfo> pRanking_ = new System.Collections.Generic.List<RankingInfo>();

    public RankingScene()
    {
    }

    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        CharacterManager.shared.setWeaved();
        CharacterManager.shared.setEquipped();

        pBG_ = getTexture("img_basic_bg");

        pTableBG_ = getTexStyle("img_rank_bg", new RectOffset(10, 10, 0, 10)) as GUIStyle;

        pMenuBtnPressed_ = getStyle("img_lanktab_press", new RectOffset(10, 10, 0, 0), "Nanum", 30,
            GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleCenter);
        pMenuBtnNormal_.Add(getStyle("img_bbstab_nm_left", new RectOffset(10, 0, 0, 0), "Nanum", 30,
            GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter));
        pMenuBtnNormal_.Add(getStyle("img_bbstab_nm_center", new RectOffset(0, 0, 0, 0), "Nanum", 30,
            GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter));
        pMenuBtnNormal_.Add(getStyle("img_bbstab_nm_right", new RectOffset(0, 10, 0, 0), "Nanum", 30,
            GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter));
        pMenuBtnLine_ = getTexture("img_bbstab_line");

        pRankMark_.Add(getTexture("ic_gold"));
        pRankMark_.Add(getTexture("ic_silver"));
        pRankMark_.Add(getTexture("ic_bronze"));

        pThisWeekBG_ = getTexStyle("img_rank_notice_bg", new RectOffset(10, 10, 0, 0)) as GUIStyle;
        pThisWeek_ = getFontStyle("Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleLeft, true);
        pThisWeekLeftTime_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("cddbf4ff"), TextAnchor.MiddleLeft, true);

        pRankTargetBtn_ = getStyle("btn_allrank", new RectOffset(10, 10, 0, 0), "Nanum", 20,
            GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter);

        pEmpTex_ = getTexture("img_empty_pixel");

        pName_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("e65f16ff"), TextAnchor.MiddleLeft,true);
        pDest_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleLeft,true);
        pRankNum_ = getFontStyle("Nanum", 34, GUIManager.ColorFromHex("303030ff"), TextAnchor.MiddleLeft,true);

        pMyRankInfoBG_ = getTexStyle("img_rank_myinfo_bg", new RectOffset(10, 10, 0, 0)) as GUIStyle;

        // The scroll view is registered under the key "ranking" before setRanking and before any
        // draw, because drawRankingList, setRanking and didGotRanking look it up by that key.
        addScrollView("ranking",
          rScrollRect_, rScrollArea_,
          SceneManager.shared.pLightSkin_,
          ScrollViewType.eVerticalAdv);

        // The arguments equal the current fields, so this first request does not reset the scroll
        // position.
        setRanking(iPeriod_,iKind_);

        bDidCompleteInit_ = true;
        bAllowEscape_ = true;
        bNeedOpen_ = false;
    }

    public override void setRects()
    {
        base.setRects();

        rBG_ = GUIManager.GetRectAResize(0.0f, 200.0f, 640.0f, 815.0f, Anchor.eUL);
        // Width and height are overridden from the screen size: the full screen width, and the
        // screen height less 321 design units.
        rBG_.width = UnityEngine.Screen.width;
        rBG_.height = UnityEngine.Screen.height - GUIManager.GetY(321, Anchor.eUL);

        rTableBG_ = Ex.AddRect(rBG_, GUIManager.GetRectAResize(20.0f, 206.0f, -40.0f, -360.0f, Anchor.eUL));
        rTableBG_.width = UnityEngine.Screen.width - GUIManager.GetX(40, Anchor.eUL);

        rMenuBtn_ = GUIManager.GetRectAResize(20.0f, 312.0f, 201, 94, Anchor.eUL);
        // Each tab gets a third of the table width plus 4 units. drawTab then shifts each
        // following tab 6 units back, so adjacent tabs overlap slightly.
        rMenuBtn_.width = (UnityEngine.Screen.width - GUIManager.GetX(40, Anchor.eUL)) / 3 + GUIManager.GetX(4, Anchor.eUL);


        rThisWeekBG_ = GUIManager.GetRectAResize(20.0f, 220.0f, 301, 74, Anchor.eUL);
        rThisWeekBG_.width = rTableBG_.width;

        rThisWeek_ = Ex.MoveRect(GUIManager.GetRectAResize(22, 0f, 280, 74, Anchor.eUL), rThisWeekBG_);

        rThisWeekLeftTime_ = Ex.AddRect(rThisWeek_, GUIManager.GetRectAResize(170, 4, 0, -8, Anchor.eUL));

        rRankTargetBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(-14, 15, 147, 44, Anchor.eUL), rThisWeekBG_);
        // The period button's x is overridden so it sits 161 units in from the notice bar's right
        // edge.
        rRankTargetBtn_.x = rThisWeekBG_.x + rThisWeekBG_.width - GUIManager.GetX(161, Anchor.eUL);

        rScrollRect_ = Ex.AddRect(rTableBG_,
            GUIManager.GetRectAResize(0, 0, 0, 0, Anchor.eUL));

        rScrollArea_ = GUIManager.GetRectAResize(0, 0,
            0, 563, Anchor.eUL);
        rScrollArea_.width = rScrollRect_.width - 1;

        // Anchored to the lower-left, 255 units up, and stretched to the screen width less 40
        // units of margin.
        rMyRankInfoBG_ = GUIManager.GetRectAResize(20.0f, -255.0f, 600, 114, Anchor.eLL);
        rMyRankInfoBG_.width = UnityEngine.Screen.width - GUIManager.GetX(40, Anchor.eUL);
    }

    void drawGUI()
    {
        // Order matters: later calls paint over earlier ones, and the loading cover comes last so
        // it sits above everything.
        PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_, true);
        drawOutline();

        drawTitle();
        drawNotice();

        drawTab();
        drawRankingList();

        drawBottom();

        // The shared bottom bar returns true when it was used to leave, and the scene then hides
        // itself.
        if (PlayerManager.shared.drawBottom(bIsPopupOn_, true) == true)
        {
            hide();
        }
        if (bLoadingRanking_ == true)
        { 
            SceneManager.shared.drawCover();
        }
    }

    void drawOutline()
    {
        GUI.DrawTexture(rBG_, pBG_);
        GUI.Box(rTableBG_, string.Empty, pTableBG_);
    }

    void drawTitle()
    {
        // Clicking the title plays the OK sound and loads the main scene recorded in
        // SceneManager.iRecentMainScene_.
        if (PlayerManager.shared.drawTitleWithTip(GUIManager.GetText("ranking"),
            bIsPopupOn_, SceneID.ePageTipPopup, PageTipState.eRanking) == true)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
        }
    }

    void drawNotice()
    {
        GUI.Box(rThisWeekBG_, string.Empty, pThisWeekBG_);
        LabelShadow(rThisWeek_ , GUIManager.GetText("ranking_" + iPeriod_),pThisWeek_);
        if (TimeManager.GetResetTimeSpan(RankingPeriod.eWeekly) != null)
        { 
            LabelShadow(rThisWeekLeftTime_, TimeManager.GetResetTimeSpan(iPeriod_), pThisWeekLeftTime_);
        }
        string sStr = string.Empty;
        // The button label names the period that follows the current one in the cycle weekly,
        // monthly, total, weekly. A click advances the enum value by one modulo 3, so the third
        // value wraps back to the first.
        if ((int)iPeriod_ == (int)RankingPeriod.eWeekly)
        {
            sStr = GUIManager.GetText("rankingview_" + RankingPeriod.eMonthly);
        }
        if (iPeriod_ == RankingPeriod.eMonthly)
        {
            sStr = GUIManager.GetText("rankingview_" + RankingPeriod.eTotal);
        }
        if (iPeriod_ == RankingPeriod.eTotal)
        {
            sStr = GUIManager.GetText("rankingview_" + RankingPeriod.eWeekly);
        }
        string sCurName = GUIManager.GetText("rankingview_" + iPeriod_.ToString());

        if (ButtonShadow(rRankTargetBtn_, sStr, pRankTargetBtn_, bIsPopupOn_||bLoadingRanking_) == true)
        {
            setRanking((RankingPeriod)(((int)iPeriod_+1)%3), iKind_);
        }

    }

    /// <summary>
    /// Unselected tabs are drawn as buttons first, and the selected tab is drawn afterwards as a
    /// pressed box, so it paints over the overlap with its neighbours. A divider goes between the
    /// two unselected tabs: at the left edge of the second tab when count is selected, and at the
    /// left edge of the third when length is selected. None is drawn when the middle tab is
    /// selected.
    /// </summary>
    void drawTab()
    {
        Rect rRect1 = new Rect(rMenuBtn_);
        Rect rRect2 = new Rect(rRect1);
        rRect2.x += rRect1.width - GUIManager.GetX(6, Anchor.eUL);
        Rect rRect3 = new Rect(rRect2);
        rRect3.x += rRect2.width - GUIManager.GetX(6, Anchor.eUL);

        drawNormalMenuBtn(rRect1, 0, "lengthking", RankingKind.eKing);
        drawNormalMenuBtn(rRect2, 1, "pointking", RankingKind.eTotalPoint);
        drawNormalMenuBtn(rRect3, 2, "countking", RankingKind.eCount);

        drawPressedMenuBtn(rRect1, "lengthking", RankingKind.eKing);
        drawPressedMenuBtn(rRect2, "pointking", RankingKind.eTotalPoint);
        drawPressedMenuBtn(rRect3, "countking", RankingKind.eCount);


        if (iKind_ == RankingKind.eCount)
        {
            GUI.DrawTexture(Ex.MoveRect(GUIManager.GetRectAResize(4, 2, 2, 90, Anchor.eUL), rRect2), pMenuBtnLine_);
        }
        if (iKind_ == RankingKind.eKing)
        {
            GUI.DrawTexture(Ex.MoveRect(GUIManager.GetRectAResize(4, 2, 2, 90, Anchor.eUL), rRect3), pMenuBtnLine_);
        }

        
    }

    void drawNormalMenuBtn(Rect rRect,int i, string sStr, RankingKind iK)
    {
        // Only unselected kinds get a clickable button. Clicking one keeps the period and switches
        // the kind, which resets the scroll position inside setRanking.
        if (iK != iKind_)
        {
            if (ButtonShadow(rRect, GUIManager.GetText(sStr), pMenuBtnNormal_[i],
                bIsPopupOn_||bLoadingRanking_) == true)
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                setRanking(iPeriod_, iK);
            }
        }

    }

    void drawPressedMenuBtn(Rect rRect, string sStr, RankingKind iK)
    { 
        if (iK == iKind_)
        {
            GUI.Box(rRect, GUIManager.GetText(sStr), pMenuBtnPressed_);
        }
    }

    void drawRankingList()
    { 
        int i = 0;

        GUI.skin = SceneManager.shared.pLightSkin_;

        beginScrollView("ranking", rScrollArea_.height,bIsPopupOn_);

        // When the list fits without scrolling, stripes are painted for every odd row slot within
        // the visible height, so the table looks filled even below the last entry. When it
        // scrolls, stripes are drawn per visible entry instead.
        if (bNeedScroll_ == false)
        {
            for (int j = 0; j < (rScrollRect_.height / GUIManager.GetY(120, Anchor.eUL)); j++)
            {
                Rect rB = GUIManager.GetRectAResize(0f,120 * j, 600.0f, 120, Anchor.eUL);
                rB.width = rScrollArea_.width;
                if (j % 2 == 1)
                {
                    drawTwoToneBG(rB);
                }
            }
        }

        foreach (RankingInfo pR in pRanking_)
        {
            // Rows far from the scroll position are skipped but still counted, so i stays equal to
            // the row index. The offset is divided by GUIManager.fY_ and by the 120-unit row
            // height; if that gives 20, only rows 14 to 26 are drawn.
            if (i <= (pScrollViews_["ranking"].vPos_.y/GUIManager.fY_)/120-7 ||
                i >= (pScrollViews_["ranking"].vPos_.y/GUIManager.fY_)/120+7)
            {
                i++;
            }
            else
            {
                // Each row is 120 design units tall, at y = 120 * i inside the scroll content.
                Rect rB = GUIManager.GetRectAResize(0f, 120 * i, 600.0f, 120, Anchor.eUL);
                rB.width = rScrollArea_.width;
                if (i % 2 == 1 && bNeedScroll_ == true)
                {
                    drawTwoToneBG(rB);
                }

                drawRankMark(rB, pR);
                drawAllUserPic(rB, 88, pR.memberID, pR);
                drawRankingInfo(rB, pR);

                i++;
            }
        }

        endScrollView("ranking");
    }

    /// <summary>
    /// Tints the empty-pixel texture light blue by multiplying GUI.color, then restores the
    /// previous colour so later drawing is unaffected. The strip is inset 2 units on the left and 3
    /// on the right.
    /// </summary>
    void drawTwoToneBG(Rect rBase)
    { 
        Color cPre = GUI.color;
        GUI.color *= GUIManager.ColorFromHex("b3d0f1ff");
        GUI.DrawTexture(Ex.AddRect(rBase,
            GUIManager.GetRectAResize(2, 0, -5, 0, Anchor.eUL)), pEmpTex_);
        GUI.color = cPre;
    }

    /// <summary>
    /// Shows a medal for ranks 1 to 3 (gold, silver, bronze, indexed by rank minus one), the number
    /// for lower positions, and "-" when the score or the rank is zero or below. The score checked
    /// is data.iScore_ for every kind. For example, rank 2 with score 150 draws silver, and rank 5
    /// with score 0 draws "-".
    /// </summary>
    void drawRankMark(Rect rBase, RankingInfo pR)
    {
        if (pR == null)
        {
            return;
        }
        
        int iRank = pR.getUserRanking();
        int pValue = pR.data.iScore_;

        if (iKind_ == RankingKind.eKing)
        {
            pValue = pR.data.iScore_;
        }
        if (iKind_ == (RankingKind)0)
        {
            pValue = pR.data.iScore_;
        }

        Rect rMark = Ex.MoveRect(GUIManager.GetRectAResize(9, 21, 70, 80, Anchor.eUL), rBase);
        Rect rNum = Ex.MoveRect(GUIManager.GetRectAResize(27, 0f, 35, 120, Anchor.eUL), rBase);

        if (pValue > 0 && iRank > 0)
        {
            if (iRank <= 3)
            {
                GUI.DrawTexture(rMark, pRankMark_[iRank - 1]);
            }
            else
            {
                GUI.Label(rNum, iRank.ToString(), pRankNum_);
            }
        }
        else
        {
            GUI.Label(rNum, "-", pRankNum_);
        }
    }

    void drawAllUserPic(Rect rBase, int iLeft, string sID, RankingInfo pR)
    {
        if (pR == null)
        {
            return;
        }
        Rect rPic = Ex.MoveRect(GUIManager.GetRectAResize(
            iLeft, 20, 80, 80, Anchor.eUL), rBase);

        // The player's own row uses the photo of FriendManager's player entry instead of the photo
        // on the ranking record.
        if (sID == PlayerManager.shared.memberID)
        {
            GUI.DrawTexture(rPic, FriendManager.shared.pPlayer.photo);
        }
        else
        {
            GUI.DrawTexture(rPic, pR.photo);
        }
    }

    /// <summary>
    /// Copies pTex by encoding it to PNG and loading that into a new texture. It then clears pixels
    /// in columns up to r/2 where j lies below r plus the half-chord of a circle of radius r
    /// centred at column r. For r = 40 the bound is 40 at i = 0 and about 74.6 at i = 20.
    /// </summary>
    Texture2D clipMask(Texture2D pTex, int x, int y, int r)
    {
        Texture2D pMask = new Texture2D(x, y);
        pMask.LoadImage(pTex.EncodeToPNG());

        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < y; j++)
            {
                if (j < Mathf.Sqrt(r * r - (i - r) * (i - r)) + r && i <= r / 2f)
                {
                    pMask.SetPixel(i, j, new Color(1.0f, 1.0f, 1.0f, 0.0f));
                }
            }
        }
        pMask.Apply();

        return pMask;
    }

    void drawRankingInfo(Rect rB, RankingInfo pR)
    {
        if (pR == null)
        {
            return;
        }
        // Picks the description line by the current kind; any other kind value draws no name or
        // description for the row.
        switch (iKind_)
        {
            case (RankingKind.eKing):
                drawRankingInfo(rB, pR,pR.getHighPointDest());
                break;
            case (RankingKind.eCount):
                drawRankingInfo(rB, pR, pR.getCountDest());
                break; 
            case (RankingKind.eTotalPoint):
                drawRankingInfo(rB, pR, pR.getTotalPointDest());
                break; 
        }
    }

    void drawRankingInfo(Rect rB, RankingInfo pR, string sDest)
    {
        Rect rName = Ex.MoveRect(GUIManager.GetRectAResize(179,30, 180, 28, Anchor.eUL), rB);
        Rect rNameShadow = Ex.AddRect(rName, GUIManager.GetRectAResize(0, 0, 0, 0, Anchor.eUL));
        // The player's own row shows the local nickname. Nicknames found among the admin IDs are
        // treated as text keys and localised, and all others are shown as they are. Every name is
        // truncated to fit pName_.
        if (pR.memberID == PlayerManager.shared.memberID)
        {
            GUI.Label(rNameShadow, Ex.TruncateNickNameLong(PlayerManager.shared.sNickname_, pName_), pName_);
        }
        else
        {
            if (FriendManager.shared.pAdminIDs_.ContainsKey(pR.nickname) == true)
            {
                GUI.Label(rNameShadow, Ex.TruncateNickNameLong(GUIManager.GetText(pR.nickname), pName_), pName_);
            }
            else
            {
                GUI.Label(rNameShadow, Ex.TruncateNickNameLong(pR.nickname, pName_), pName_);
            }
        }

        // The description sits 40 units below the name, 400 units wider and 6 units shorter.
        Rect rDest = Ex.AddRect(rName, GUIManager.GetRectAResize(0,
            40, 400, -6, Anchor.eUL));
        GUI.Label(rDest, sDest, pDest_);
    }

    void drawBottom()
    {
        GUI.Box(rMyRankInfoBG_, string.Empty, pMyRankInfoBG_);
        // The bottom panel reuses the row drawing with myInfo, whose score loadRanking copies from
        // the fetched set.
        drawRankMark(rMyRankInfoBG_, RankingManager.shared.myInfo);
        drawAllUserPic(rMyRankInfoBG_, 88, RankingManager.shared.myInfo.memberID,
            RankingManager.shared.myInfo);
        drawRankingInfo(rMyRankInfoBG_, RankingManager.shared.myInfo);
    }

    public override void draw()
    {
        base.draw();
        preProcess(TransitionKind.eAlphaScale);
        drawGUI();
        postProcess(TransitionKind.eAlphaScale);
    }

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

        fLoadingTimer_ -= UnityEngine.Time.deltaTime;

        if (fLoadingTimer_ < 0)
        {
            bLoadingRanking_ = false;
        }
    }

    bool bNeedScroll_ = false;
    
    public void setRanking(RankingPeriod iPeriod,RankingKind iKind)
    {
        
        bLoadingRanking_ = true;
        fLoadingTimer_ = 5.0f;

        // The scroll position is reset only when the period or kind actually changes, so asking
        // again for the same list keeps the user's place.
        if (iPeriod_ != iPeriod)
        {
            pScrollViews_["ranking"].vPos_ = new UnityEngine.Vector2(0.0f, 0.0f);
            iPeriod_ = iPeriod;
        }

        if (iKind_ != iKind)
        {
            pScrollViews_["ranking"].vPos_ = new UnityEngine.Vector2(0.0f, 0.0f);
            iKind_ = iKind;
        }

        // The reply is expected through didGotRanking, which clears the loading flag.
        RankingManager.shared.requestRanking(iPeriod,iKind);
    }

    public void didGotRanking(RankingPeriod iPeriod, RankingKind iKind)
    {
        // A reply for a period or kind the user has already left is ignored, but it still clears
        // the loading flag below.
        if (iPeriod_ == iPeriod)
        {
            if (iKind_ == iKind)
            {
                loadRanking(iPeriod,iKind);

                // Scrolling is needed only when the rows, at 120 units each, exceed the visible
                // height. The content height is the larger of the row total and the visible
                // height: 10 rows give 1200 units, while 2 rows keep the visible height.
                bNeedScroll_ = pRanking_.Count * GUIManager.GetY(120, Anchor.eUL) > rScrollRect_.height;
                

                rScrollArea_.height = GUIManager.GetY(120*pRanking_.Count, Anchor.eUL);
                rScrollArea_.height = Mathf.Max(rScrollArea_.height, rScrollRect_.height);

                setScrollViewRect("ranking", rScrollRect_, rScrollArea_);
            }
        }

        bLoadingRanking_ = false;
    }

    void loadRanking(RankingPeriod iPeriod, RankingKind iKind)
    {
        // Creates an empty ranking set for the period if none exists. When the set holds data for
        // the kind, my score is copied into myInfo and the list is taken from the set; otherwise
        // the list is cleared.
        if (RankingManager.shared.pRankingSet_.ContainsKey(iPeriod) == false)
        {
            RankingManager.shared.addNewRankingSet(iPeriod);
        }
        if (RankingManager.shared.pRankingSet_[iPeriod].hasRankingInfo(iKind) == true)
        {
            RankingManager.shared.myInfo.data.iScore_ = RankingManager.shared.pRankingSet_[iPeriod].pRankingInfos_[iKind].iMyScore_;
            pRanking_ = RankingManager.shared.pRankingSet_[iPeriod].getRanking(iKind);
        }
        else
        {
            pRanking_ = new System.Collections.Generic.List<RankingInfo>();
        }
    }
}
