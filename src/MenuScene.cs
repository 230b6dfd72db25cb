/*
 * Shows the all-menu screen: ten image buttons laid out in three columns over four rows that open
 * other scenes, some with badges for new, full or rewardable states. setRects sizes the grid from
 * the screen, and drawMenu reuses three column rectangles, moving them down by fOffsetY_ for each
 * row. drawUI scales only the grid during the transition, then draws the title bar, player info
 * and bottom bar unscaled. Pressing the title returns to the previous scene, or to the recent main
 * scene when there is none.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public class MenuScene : UIScene
{
    public static MenuScene shared;

    // ---------------------------
    private Texture2D pBG_;
    private GUIStyle pShop_;
    private GUIStyle pReinforce_;
    private GUIStyle pVending_;
    private GUIStyle pInventory_;
    private GUIStyle pNet_;
    private GUIStyle pFishbook_;
    private GUIStyle pRanking_;
    private GUIStyle pQuest_;
    private GUIStyle pMail_;
    private GUIStyle pSetting_;
    private GUIStyle pName_;

    private Rect rBG_;

    private Rect rBtnM_;
    private Rect rBtnL_;
    private Rect rBtnR_;

    /// <summary>
    /// Name label under each button, 132 units below its top, the button's 122-unit width.
    /// </summary>
    private Rect rName_;

    /// <summary>
    /// Badge rects are placed from a button's upper-right corner and end about 12 units past it
    /// (-75 + 87 = 12), so badges overhang the button.
    /// </summary>
    private Rect rNew_;
    private Rect rFull_;
    private Rect rCount_;
    // ---------------------------

    private float fOffsetY_;
    /// <summary>
    /// Y of the first button row; each later row adds fOffsetY_.
    /// </summary>
    private float fTopY_;

    private GUIStyle pTextBadge_;

    private Texture2D pReward_;
    private GUIStyle pCount_;

    public MenuScene()
    {
    }

    /// <summary>
    /// Quest state is checked once per init.
    /// </summary>
    public override void init(SceneID iID)
    {
        shared = this;
        base.init(iID);
        pBG_ = getTexture("img_basic_bg");

        pShop_ = getTexStyle("btn_allmenu_shop");
        pReinforce_ = getTexStyle("btn_allmenu_reinforce");
        pVending_ = getTexStyle("btn_allmenu_choose");
        pInventory_ = getTexStyle("btn_allmenu_inven");
        pNet_ = getTexStyle("btn_allmenu_mesh");
        pFishbook_ = getTexStyle("btn_allmenu_fishbook");
        pRanking_ = getTexStyle("btn_allmenu_rank");
        pQuest_ = getTexStyle("btn_allmenu_quest");
        pMail_ = getTexStyle("btn_allmenu_mailbox");
        pSetting_ = getTexStyle("btn_allmenu_setting");

        pName_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleCenter, true);

        pTextBadge_ = getStyle("img_alert_pop_text", "Nanum", 23, Color.white, TextAnchor.MiddleCenter);
        // Side borders of 16 and none vertically let the badge stretch with its text while keeping
        // its rounded ends.
        pTextBadge_.border = new RectOffset(16, 16, 0, 0);

        pReward_ = getTexture("img_alert_pop_gift");
        pCount_ = getStyle("img_alert_pop", "Nanum", 20, Color.white, TextAnchor.MiddleCenter);

        bAllowEscape_ = true;

        QuestManager.shared.checkClearedQuest();
    }

    public override void setRects()
    {
        base.setRects();

        rBG_ = new Rect(0, 0, Screen.width, Screen.height);

        // Spare width beyond three 122-unit buttons is halved; 43.8 percent of that half becomes
        // the left margin and 56.2 percent the gap between buttons, which keeps the grid centred.
        // If GetX returned its input, a 640 width gives a spare half of 137, a margin of 60 and a
        // gap of 77.
        float width = (Screen.width - GUIManager.GetX(366, Anchor.eUL)) * 0.5f * 0.4379562f;
        // Despite its name, this is the horizontal step between columns: button width plus gap.
        float height = (Screen.width - GUIManager.GetX(366, Anchor.eUL)) * 0.5f * 0.5620438f + GUIManager.GetX(122, Anchor.eUL);

        // Spare height beyond 809 units is split the same way; with 307 spare, the top is 47 + 200
        // and the row step is 65 + 122. Both use GetX, so vertical spacing scales with the
        // horizontal factor.
        fTopY_ = (Screen.height - GUIManager.GetX(809, Anchor.eUL)) * 0.15309446f + GUIManager.GetX(200, Anchor.eUL);         // 위쪽 상단여백 + Label이 차지하는 높이
        fOffsetY_ = (Screen.height - GUIManager.GetX(809, Anchor.eUL)) * 0.21172638f + GUIManager.GetX(122, Anchor.eUL);

        // All three columns share one 122-unit size and differ only in x.
        rBtnL_ = rBtnM_ = rBtnR_ = GUIManager.GetRectAResize(0, 0, 122, 122, Anchor.eUL);
        rBtnL_.x = width;
        rBtnM_.x = rBtnL_.x + height;
        rBtnR_.x = rBtnM_.x + height;
        rBtnR_.y = rBtnM_.y = rBtnL_.y = fTopY_;

        rName_ = GUIManager.GetRectAResize(0, 132, 122, 28, Anchor.eUL);

        rNew_ = GUIManager.GetRectAResize(-75, -8, 87, 34, Anchor.eUL);
        rFull_ = GUIManager.GetRectAResize(-61, -8, 73, 34, Anchor.eUL);
        rCount_ = GUIManager.GetRectAResize(-22, -8, 35, 34, Anchor.eUL);
    }

    public override void update(float fTime)
    {
        base.update(fTime);
    }

    //  GUI 그리기 -------------------------------

    public override void draw()
    {
        base.draw();
        drawUI();
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();
        drawUI();
    }

    private void drawUI()
    {
        preProcess(TransitionKind.eAlphaScale); 	            //  여기서부터 scale 적용

        drawMenu();

        postTransform();                //  타이틀 이하에는 scale 적용 제외

        if (PlayerManager.shared.drawTitle(GUIManager.GetText("text_menu"), bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);

            //  이전씬이 있다면.
            if (SceneManager.shared.iPrevScene_ != SceneID.eNone)
                SceneManager.shared.loadScene(SceneManager.shared.iPrevScene_);
            else
                SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
        }

        postTransparency();             //  투명도 적용 제거

        PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_, true);
        PlayerManager.shared.drawBottom(bIsPopupOn_, true);
    }

    private void drawMenu()
    {
        //  본문
        GUI.DrawTexture(rBG_, pBG_);

        float fY = fTopY_;
        // The shared column rects are moved to each row before drawing, so rows must be drawn in
        // this order.
        rBtnR_.y = rBtnM_.y = rBtnL_.y = fY;
        drawButton(rBtnL_, pShop_, "text_menu_shop", SceneID.eShop, false);
        drawButton(rBtnM_, pReinforce_, "text_menu_reinforce", SceneID.eInventory, false);
        drawButton(rBtnR_, pVending_, "text_menu_vending", SceneID.eVending, false);

        fY = fTopY_ + fOffsetY_;
        rBtnR_.y = rBtnM_.y = rBtnL_.y = fY;
        drawButton(rBtnL_, pInventory_, "text_menu_inventory", SceneID.eInventory, false);
        drawButton(rBtnM_, pNet_, "text_menu_net", SceneID.eNet, false);
        // Full badge on the net button when the keepnet is full.
        if (PlayerManager.shared.isKeepnetFull())
            GUI.Label(Ex.MoveRect(rFull_, rBtnM_, Anchor.eUR), "Full", pTextBadge_);
        drawButton(rBtnR_, pFishbook_, "text_menu_fishbook", SceneID.eFishbook, false);
        // A pending reward icon takes priority over the New badge.
        if (FishbookManager.shared.bHaveReward_)
            GUI.DrawTexture(Ex.MoveRect(rCount_, rBtnR_, Anchor.eUR), pReward_);
        else if (FishbookManager.shared.bHaveNewEmblem_)
            GUI.Label(Ex.MoveRect(rNew_, rBtnR_, Anchor.eUR), "New", pTextBadge_);

        fY = fTopY_ + fOffsetY_ + fOffsetY_;
        rBtnR_.y = rBtnM_.y = rBtnL_.y = fY;
        drawButton(rBtnL_, pRanking_, "text_menu_ranking", SceneID.eRanking, false);
        drawButton(rBtnM_, pQuest_, "text_menu_quest", SceneID.eQuest, false);
        if (QuestManager.shared.bIsExistQuestReward_)
            GUI.DrawTexture(Ex.MoveRect(rCount_, rBtnM_, Anchor.eUR), pReward_);
        else if (QuestManager.shared.bIsExistNewQuest_)
            GUI.Label(Ex.MoveRect(rNew_, rBtnM_, Anchor.eUR), "New", pTextBadge_);
        drawButton(rBtnR_, pMail_, "text_menu_mail", SceneID.eMail, false);

        // Mail badge shows the new-mail count from MailManager.
        DrawBadge(Ex.MoveRect(rCount_, rBtnR_, Anchor.eUR), pCount_, MailManager.shared.iNewMail_, GUIManager.GetFontSize(22));

        fY = fTopY_ + fOffsetY_ + fOffsetY_ + fOffsetY_;
        rBtnR_.y = rBtnM_.y = rBtnL_.y = fY;
        // Settings is the only button opened as a popup over this scene.
        drawButton(rBtnL_, pSetting_, "text_menu_setting", SceneID.eOption, true);
    }

    private void drawButton(Rect rRect, GUIStyle pBtn, string sLabelKey, SceneID iSceneID, bool bIsPopup)
    {
        if (ScalingButton(rRect, string.Empty, pBtn, bIsPopupOn_))
        {
            // The reinforce button is identified by its label key and sets this flag before the
            // inventory scene loads.
            if (sLabelKey == "text_menu_reinforce")
                InventoryScene.bLoadEnchantScene_ = true;

            SFXManager.shared.play(SFXKey.eMenuOK);

            if (bIsPopup)
            {
                // Popups are added without replacing the menu.
                SceneManager.shared.addPopupOnMainThread(iSceneID, false);
            }
            else if (iSceneID == SceneID.eQuest)
            {
                //퀘스트 씬이면 먼저 씬 초기화
                SceneManager.shared.loadSceneOnMainThread(iSceneID);
                // The quest scene is initialised after it is loaded.
                QuestScene.shared.initQuestScene(false);
            }
            else if (iSceneID == SceneID.eRanking)
            {
                //이용하는 씬이 겹치므로 별도의 초기화메쏘드 사용불가능 씬이동만함
                SceneManager.shared.loadSceneOnMainThread(iSceneID);
            }
            else
            {
                SceneManager.shared.loadSceneOnMainThread(iSceneID);
            }
        }

        // Label is drawn after the button so it stays on top.
        Rect rName = Ex.MoveRect(rName_, rRect);
        LabelShadow(rName, GUIManager.GetText(sLabelKey), pName_);
    }
}
