/*
 * Shows the loading screen before a fishing area. It draws the area artwork, the player's best
 * catch there, the area's main fish with a caught stamp, a tip, and a progress gauge. init reads
 * the stored best-catch record and the boss data, then asks TimerManager to run requestAreaDatas
 * by name after 0.5. That call starts any bundle download and sets bDidRequest_. update then
 * drives the gauge from the download progress, or from elapsed time when no download is needed.
 * When the data is ready, update calls loadFishingScene once. After the gauge fills, it schedules
 * hideFishingLoadingScene, which sends an area-enter stat, may open one-time tip popups, and hides
 * this scene.
 */
using UnityEngine;


public class FishingLoadingScene : UIScene
{
    public static FishingLoadingScene shared;

    string sBossGrade_ = string.Empty;
    string sBossName_ = string.Empty;

    string sMyFishName_ = string.Empty;
    string sMyFishInfo_ = string.Empty;

    Texture2D pBG_;
    Texture2D pArea_;

    Rect rBG_;
    Rect rArea_;

    GUIStyle pAreaText_;
    GUIStyle pAreaDesc_;

    Rect rAreaText_;
    Rect rAreaDesc_;


    Texture2D pRankingBG_;
    Texture2D pMyFishPic_;
    GUIStyle pMyFishName_;
    GUIStyle pMyFishInfo_;

    GUIStyle pBossName_;

    Texture2D pBossBG_;
    Texture2D pBossImg_;

    Texture2D pComplete_;

    Rect rRankingBG_;
    Rect rMyFishPic_;
    Rect rMyFishName_;
    Rect rMyFishInfo_;

    Rect rBossBG_;
    Rect rBossImg_;
    Rect rBossGrade_;
    Rect rBossName_;
    Rect rComplete_;

    Texture2D pTipImg_;
    GUIStyle pTipText_;
    Rect rTipImg_;
    Rect rTipText_;

    GUIStyle pGaugeBG_;
    GUIStyle pGauge_;
    Rect rGaugeBG_;
    Rect rGauge_;

    FishData pBoss_;

    string sTip_;

    bool bComplete_;

    public override void init(SceneID iID)
    {
        // shared is assigned before base.init, so the static reference exists during the rest of
        // initialisation.
        shared = this;

        base.init(iID);

        pBG_ = getTexture("fishingloading_black_bg");
        pArea_ = getTexture("fishingloading_" + AreaManager.pCurrArea_.sName_);

        pAreaText_ = getFontStyle("Nanum", 80, Color.white, TextAnchor.UpperCenter, true);
        pAreaDesc_ = getFontStyle("Nanum", 20, Color.white, TextAnchor.UpperCenter, true);

        pRankingBG_ = getTexture("img_ingame_loading_rankbg");

        {
            int iAreaID = AreaManager.pCurrArea_.iAreaID_;
            // The record is parsed only when it has exactly four '#'-separated fields: fish key,
            // size as an int, length, and points. For example, "X#3#45.2#120" gives the info text
            // "45.2 cm / 120 Point". An empty value, "0", or any other field count falls back to
            // the placeholder picture and the "no_ranking" text.
            string sValue = StatManager.shared.getStringValue("fishget_areabestinfo_" + iAreaID);
            if (string.IsNullOrEmpty(sValue) == false && sValue != "0" && sValue.Split('#').Length == 4)
            {
                string[] asValues = sValue.Split('#');
                FishData tFish = FishManager.GetFishData(asValues[0]);
                FishSize tSize = (FishSize)(int.Parse(asValues[1]));

                pMyFishPic_ = getTexture("book_" + tFish.sImg_);
                // Size text is prefixed only for sizes above eNormal; smaller sizes show the bare
                // fish name.
                if (tSize > FishSize.eNormal)
                {
                    sMyFishName_ = GUIManager.GetText(tSize.ToString()) + " " +  tFish.getColoredNameW();
                }
                else
                {
                    sMyFishName_ = tFish.getColoredNameW();
                }
                sMyFishInfo_ = asValues[2] + " cm / " + asValues[3] + " Point";
            }
            else
            {
                pMyFishPic_ = getTexture("book_fish000");
                sMyFishName_ = GUIManager.GetText("no_ranking");
                sMyFishInfo_ = string.Empty;
            }
        }
        pMyFishName_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("e65f16"), TextAnchor.MiddleCenter, true);
        pMyFishInfo_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("333333"), TextAnchor.MiddleCenter, true);


        // The boss is the current area's main fish. Its image name is read again from pFishDatas_
        // using the boss's own sName_.
        pBoss_ = FishManager.pFishDatas_[AreaManager.pCurrArea_.sMainFish_];
        pBossBG_ = getTexture("img_ingame_loading_bossbg");
        pBossImg_ = getTexture("book_" + FishManager.pFishDatas_[pBoss_.sName_].sImg_);

        pBossName_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleCenter, true);
        // The grade text is wrapped in the grade's colour prefix from cFishGradeW and the cEnd
        // suffix.
        sBossGrade_ = GUIManager.cFishGradeW[pBoss_.iFishGrade_] + GUIManager.GetText("fishgrades_" + pBoss_.iFishGrade_) + GUIManager.cEnd;
        sBossName_ = GUIManager.GetText(pBoss_.sName_);

        pComplete_ = getTexture("fish_complete");

        pTipImg_ = getTexture("img_ingame_tip");
        pTipText_ = getFontStyle("Nanum", 20, Color.white, TextAnchor.MiddleCenter, true);

        pGaugeBG_ = getTexStyle("img_ingame_loadingbar_bg", new RectOffset(10, 10, 0, 0));
        pGauge_ = getTexStyle("img_ingame_loadingbar_gage", new RectOffset(10, 10, 0, 0));

        // SetTip is called before GetTip, so sTip_ holds the tip selected for this loading screen.
        GUIManager.SetTip();
        sTip_ = GUIManager.GetTip();

        {
            // The completion stamp is shown when the stat for the main fish's "_0" entry is above
            // zero.
            bComplete_ = StatManager.shared.getStatValue("fishget_" + AreaManager.pCurrArea_.sMainFish_ + "_0") > 0;
        }

        // Loading does not start here. bDidRequest_ stays false, and the gauge target stays 0,
        // until requestAreaDatas runs.
        TimerManager.Add(gameObject, "requestAreaDatas", 0.5f);
    }

    public override void release()
    {
        base.release();
    }

    /// <summary>
    /// bLoadingComplete_ is set once loadFishingScene has been called. bHideFishingLoadingScene_
    /// makes hideFishingLoadingScene act only once.
    /// </summary>
    bool bLoadingComplete_ = false;
    bool bHideFishingLoadingScene_ = false;

    /// <summary>
    /// Denominator for download progress: the gauge treats the load as fTotal_ equal slices, one
    /// per pending bundle request.
    /// </summary>
    float fTotal_ = 2f;
    float fCurrGauge_ = 0;
    float fTargetGauge_ = 0;

    public override void setRects()
    {
        base.setRects();

        rBG_ = new Rect(0, 0, Screen.width, Screen.height);

        // The area picture is 45% of the screen height and at least as wide as the screen. When
        // height*1.56 is wider, the extra width is split evenly off both sides. At 720x1280 the
        // height is 576 and the width is max(898.56, 720) = 898.56, so fX = -89.28.
        float fHeight = Screen.height * 0.45f;
        float fWidth = Mathf.Max(fHeight * 1.56f, Screen.width);
        float fX = (Screen.width - fWidth) * 0.5f;

        rArea_ = new Rect(fX, Screen.height * 0.05f, fWidth, fHeight);

        rRankingBG_ = GUIManager.GetRectAResize(-280.0f, -475, 270, 247, Anchor.eLC);
        rMyFishPic_ = GUIManager.GetRectAResize(6, 6, 258, 172, Anchor.eUL).MoveRect(rRankingBG_);
        rMyFishName_ = GUIManager.GetRectAResize(0, 186, 270, 24, Anchor.eUL).MoveRect(rRankingBG_);
        rMyFishInfo_ = GUIManager.GetRectAResize(0, 215, 270, 20, Anchor.eUL).MoveRect(rRankingBG_);

        rBossBG_ = GUIManager.GetRectAResize(10, -475, 270, 247, Anchor.eLC);
        rBossImg_ = GUIManager.GetRectAResize(6, 6, 258, 172, Anchor.eUL).MoveRect(rBossBG_);
        rBossGrade_ = GUIManager.GetRectAResize(0, 186, 270, 24, Anchor.eUL).MoveRect(rBossBG_);
        rBossName_ = GUIManager.GetRectAResize(0, 215, 270, 20, Anchor.eUL).MoveRect(rBossBG_);
        // The completion stamp is placed from the lower-right corner of the boss image, so it sits
        // just inside that corner.
        rComplete_ = GUIManager.GetRectAResize(-100, -22, 97, 20, Anchor.eUL).MoveRect(rBossImg_, Anchor.eLR);

        rTipImg_ = GUIManager.GetRectAResize(-80, -187, 160, 46, Anchor.eLC);
        rTipText_ = GUIManager.GetRectAResize(-300, -128, 600, 20, Anchor.eLC);

        rAreaText_ = GUIManager.GetRectAResize(-320, 65, 640, 80, Anchor.eUC);
        rAreaDesc_ = GUIManager.GetRectAResize(-320, 169, 640, 20, Anchor.eUC);

        rGaugeBG_ = GUIManager.GetRectAResize(-280, -85, 560, 40, Anchor.eLC);
        // The gauge fill is inset by one unit on every side of its background.
        rGauge_ = GUIManager.GetRectAResize(-280 + 1, -85 + 1, 560 - 2, 40 - 2, Anchor.eLC);
    }

    public override void draw()
    {
        base.draw();

        preProcess();

        drawUI();

        postProcess();
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();

        preProcess();

        drawUI();

        postProcess();
    }

    private void drawUI()
    {
        GUI.DrawTexture(rBG_, pBG_);
        GUI.DrawTexture(rArea_, pArea_);

        LabelShadow(rAreaText_, GUIManager.GetText(AreaManager.pCurrArea_.sName_), pAreaText_);
        LabelShadow(rAreaDesc_, GUIManager.GetText(AreaManager.pCurrArea_.sName_ + "_desc"), pAreaDesc_);

        GUI.DrawTexture(rRankingBG_, pRankingBG_);
        GUI.DrawTexture(rMyFishPic_, pMyFishPic_);
        GUI.Label(rMyFishName_, sMyFishName_, pMyFishName_);
        GUI.Label(rMyFishInfo_, sMyFishInfo_, pMyFishInfo_);

        GUI.DrawTexture(rBossBG_, pBossBG_);
        GUI.DrawTexture(rBossImg_, pBossImg_);
        GUI.Label(rBossGrade_, sBossGrade_, pBossName_);
        GUI.Label(rBossName_, sBossName_, pMyFishInfo_);
        if (bComplete_)
        {
            GUI.DrawTexture(rComplete_, pComplete_);
        }

        GUI.DrawTexture(rTipImg_, pTipImg_);
        LabelShadow(rTipText_, sTip_, pTipText_);

        GUI.Box(rGaugeBG_, string.Empty, pGaugeBG_);

        Rect rWork = rGauge_;
        // The fill is never narrower than 20, which equals the 10 + 10 horizontal border of the
        // gauge style. An empty gauge still draws as a short bar.
        rWork.width = Mathf.Max(rWork.width * fCurrGauge_, 20);
        GUI.Box(rWork, string.Empty, pGauge_);
    }

    // 로딩 게이지 관련
    bool bDidRequest_ = false;

    public override void update(float fTime)
    {
        base.update(fTime);

        // Gauge target by phase: 0 before the request, then computed progress while loading, then
        // 1 once loading is complete.
        if (bDidRequest_ == false && bLoadingComplete_ == false)
        {
            fTargetGauge_ = 0;
        }
        else if (bDidRequest_ == true && bLoadingComplete_ == false)
        {
            if (AreaManager.pCurrArea_.bNeedDown_)
            {
                // With fTotal_ = 2 and one request left at 40% progress, the target is (2 - 1) / 2
                // + 0.4 * 0.5 = 0.7. With two requests left at 0%, the target is 0.
                float fThisLoaded = fTotal_ - DataManager.pBundlesLocalRequests_.Count;
                fTargetGauge_ = fThisLoaded / fTotal_;
                if (DataManager.pBundlesLocalRequests_.Count > 0)
                {
                    fTargetGauge_ += DataManager.pBundlesLocalRequests_[0].getProgress() * (1.0f / fTotal_);
                }

            }
            else
            {
                // Without a download, the target rises by the frame time each update, so it
                // reaches 1 after about one second of updates.
                fTargetGauge_ = Mathf.Min(fTargetGauge_ + fTime, 1);
            }
        }
        else
        {
            fTargetGauge_ = 1;
        }

        // The shown gauge eases toward the target by a fraction fTime*5 of the remaining gap. With
        // fTime 0.02, it closes 10% of the gap per update.
        fCurrGauge_ += (fTargetGauge_ - fCurrGauge_) * fTime * 5.0f;

        if (bDidRequest_)
        {
            if (AreaManager.pCurrArea_.bNeedDown_)
            {
                if (DataManager.shared.didLocalDownloadComplete())
                {
                    // Clearing bDidRequest_ before loading stops this block from calling
                    // loadFishingScene again on later updates.
                    bDidRequest_ = false;

                    loadFishingScene();
                    bLoadingComplete_ = true;
                }

            }
            else
            {
                // The time-driven path finishes at 0.99 rather than exactly 1, so loading starts
                // just before the capped target reaches its end.
                if (fTargetGauge_ >= 0.99f)
                {
                    bDidRequest_ = false;

                    loadFishingScene();
                    bLoadingComplete_ = true;
                }
            }
        }

        if (bLoadingComplete_ == true && fCurrGauge_ > 0.99f)
        {
            // This condition stays true on every following update, so the timer is added
            // repeatedly. The bHideFishingLoadingScene_ guard is what lets hideFishingLoadingScene
            // run its body only once.
            TimerManager.Add(gameObject, "hideFishingLoadingScene", 1);
        }
    }

    public void hideFishingLoadingScene()
    {
        if (bHideFishingLoadingScene_ == false)
        {
            bHideFishingLoadingScene_ = true;

            StatManager.shared.sendStatInfo("areaenter_" + AreaManager.pCurrArea_.sName_, 1);

            // Area 12 shows the treasure-island tip when the treasure tutorial flag is false and
            // the tip has not been viewed.
            if (AreaManager.pCurrArea_.iID_ == 12 && PlayerManager.shared.bTreasureTutorial_ == false)
            {
                if (StatManager.shared.getStatValue("view_island_tip") == 0)
                {
                    PageTipPopupScene.iState_ = PageTipState.eTreasureIsland;
                    SceneManager.shared.addPopupOnMainThread(SceneID.ePageTipPopup, false);
                }
            }
            else if (AreaManager.pCurrArea_.iID_ == 13)
            {
                // In area 13, the event tip takes priority. Only when the event flag is off do
                // players below level 25 get the low-level tip instead.
                if (DataManager.bCretaEvent_)
                {
                    if (StatManager.shared.getStatValue("view_creta_tip") == 0)
                    {
                        PageTipPopupScene.iState_ = PageTipState.eCretaEvent;
                        SceneManager.shared.addPopupOnMainThread(SceneID.ePageTipPopup, false);
                    }
                }
                else if (PlayerManager.shared.iLevel_.iRealValue < 25)
                {
                    if (StatManager.shared.getStatValue("view_lowcreta_tip") == 0)
                    {
                        PageTipPopupScene.iState_ = PageTipState.eCretaLowLevel;
                        SceneManager.shared.addPopupOnMainThread(SceneID.ePageTipPopup, false);
                    }
                }
            }

            // This check is separate from the area checks above, so a hard-level area can request
            // this tip as well as an area tip.
            if (AreaManager.pCurrArea_.iAreaLevel_ == AreaLevel.eHard)
            {
                if (StatManager.shared.getStatValue("view_hardlevel_tip") == 0)
                {
                    PageTipPopupScene.iState_ = PageTipState.eHardLevel;
                    SceneManager.shared.addPopupOnMainThread(SceneID.ePageTipPopup, false);
                }
            }

            hide();
        }
    }

    public void requestAreaDatas()
    {
        if (AreaManager.pCurrArea_.bNeedDown_)
        {
            DataManager.shared.startLocalDownloadUpdate("fishing_" + AreaManager.pCurrArea_.sName_);
        }

        // Resets the slice count and the shown gauge, so each request starts the bar from empty.
        fTotal_ = 2f;
        fCurrGauge_ = 0;

        bDidRequest_ = true;
    }

    public void loadFishingScene()
    {
        // Loads the level named "kr", then sets up the fishing sounds, then asks SceneManager for
        // the fishing scene, in that order.
        Application.LoadLevel("kr");
        SFXManager.shared.initFishingSounds();

        SceneManager.shared.loadScene(SceneID.eFishing);
    }
}
