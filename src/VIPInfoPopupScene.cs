/*
 * Shows the VIP information screen, usable as a popup or as a full scene. It has an NPC header, a
 * lower panel for one browsed VIP grade with left and right arrows, and the player's own progress
 * bar, plus a charge button at the bottom. iState_ and pVIP_ hold the browsed grade. setState
 * changes them and re-centres the crown and grade label, and drawArrows calls it to step through
 * the grades. The gauge and the "my grade" line always use the player's real grade and charged
 * cash, whatever grade is being browsed. The title's back button hides the popup or returns to an
 * earlier scene.
 */
using UnityEngine;

public class VIPInfoPopupScene : UIScene
{
	public static VIPInfoPopupScene shared;

    //body
    VIPGrade        iState_;
    VIPData         pVIP_;
    GUIStyle        pBodyBG_;
    Texture2D       pNPC_;
    GUIStyle        pTitle_;
    GUIStyle        pSub_;
    GUIStyle        pBottomBG_;
    Rect            rBodyBG_;
    Rect            rNPC_;
    Rect            rBottomBG_;

    Rect            rTitle_;
    Rect            rSub_;
    string          sTitle_;
    string          sSub_;
    string          sGrade_;

    GUIStyle        pVipGrade_;
    Texture2D       pCrown_;

    GUIStyle        pVipInfoBG_;
    GUIStyle        pContidion_;
    GUIStyle        pDesc_;
    Rect            rVipGrade_;
    Rect            rCrown_;
    Rect            rVipInfoBG_;
    Rect            rCondition_;
    Rect            rDesc_;

    GUIStyle        pArrowLeft_;
    GUIStyle        pArrowRight_;

    Rect            rArrowLeft_;
    Rect            rArrowRight_;

    GUIStyle        pBtnBody_;
    Rect            rBtnBody_;
    Rect            rBtn_;

    GUIStyle        pMyGrade_;
    GUIStyle        pVIPGaugeBG_;
    GUIStyle        pVIPGauge_;
    GUIStyle        pVIPValue_;
    Rect            rMyGrade_;
    Rect            rVIPGaugeBG_;
    Rect            rVIPGauge_;

    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        pBodyBG_        = getTexStyle("img_news_bg", new RectOffset(45, 45, 0, 0));
        pNPC_           = getTexture("img_news_npc");
        pTitle_         = getFontStyle("Nanum", 40, Color.white, TextAnchor.UpperLeft, true);
        pSub_           = getFontStyle("Nanum", 20, Color.white, TextAnchor.UpperLeft, true);
        pBottomBG_      = getTexStyle("img_pop_bg2", new RectOffset(0, 0, 3, 3));
        
        sTitle_         = GUIManager.GetText("vip_info_title");
        sSub_           = GUIManager.GetText("vip_info_sub");

        // pVipGrade_ must be created before the setState call below, because setState measures the
        // grade text with it.
        pVipGrade_      = getFontStyle("Nanum", 50, Color.white, TextAnchor.MiddleLeft, true);
        pCrown_         = getTexture("crown_100x80");

        pVipInfoBG_     = getTexStyle("vip_infobg");
        pContidion_     = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffd92a"), TextAnchor.UpperCenter, true);
        pDesc_          = getFontStyle("Nanum", 22, Color.white, TextAnchor.UpperCenter, true);
    

        pArrowLeft_     = getTexStyle("arrow_left");
        pArrowRight_    = getTexStyle("arrow_right");

        // A player at eVIP_0 opens on eVIP_1, because the arrows only cycle through grades 1 to 5.
        if (PlayerManager.shared.pVIP_.data.iGrade_ != VIPGrade.eVIP_0)
            setState(PlayerManager.shared.pVIP_.data.iGrade_);
        else
            setState(VIPGrade.eVIP_1);

        pBtnBody_       = getTexStyle("img_pop_bg1", new RectOffset(0, 0, 3, 3));
        
        pMyGrade_       = getFontStyle("Nanum", 28, Color.white, TextAnchor.UpperLeft, true);
        pVIPGaugeBG_    = getTexStyle("img_scroll_level_bg", new RectOffset(12, 12, 0, 0));
        pVIPGauge_      = getTexStyle("img_scroll_level_gage", new RectOffset(12, 12, 0, 0));
        pVIPValue_      = getFontStyle("Nanum", 18, Color.white, TextAnchor.MiddleCenter, true);
        
        bAllowEscape_ = true;
        bDidCompleteInit_ = true;
    }

    public override void setRects()
    {
        base.setRects();
 
        // The background starts 45 to the left and is 90 wider than the screen, the same size as
        // the 45-unit side borders given to pBodyBG_, so those borders fall outside the visible
        // area.
        rBodyBG_        = GUIManager.GetRectAResize(-45, 200, 90, 342, Anchor.eUL);
        rBodyBG_.width  = Screen.width + GUIManager.GetX(90, Anchor.eUL);
        rNPC_           = GUIManager.GetRectAResize(-320, 200, 270, 300, Anchor.eUC);

        rTitle_         = GUIManager.GetRectAResize(-36, 260, 270, 300, Anchor.eUC);
        rSub_           = GUIManager.GetRectAResize(-36, 380, 270, 300, Anchor.eUC);

        rBottomBG_      = GUIManager.GetRectAResize(0, -636, 277, 554, Anchor.eLL);
        rBottomBG_.width = Screen.width;
        rVipInfoBG_     = Ex.MoveRect(GUIManager.GetRectAResize(25, 85, 600, 320, Anchor.eUL), rBottomBG_);
        rVipInfoBG_.width = rBottomBG_.width - GUIManager.GetX(50, Anchor.eUL);

        rMyGrade_       = Ex.MoveRect(GUIManager.GetRectAResize(0, 340, 300, 30, Anchor.eUL), rVipInfoBG_);
        rVIPGaugeBG_    = Ex.MoveRect(GUIManager.GetRectAResize(5, 40, 184, 27, Anchor.eUL), rMyGrade_);
        rVIPGaugeBG_.width = rVipInfoBG_.width - GUIManager.GetX(10, Anchor.eUL);
        // Rect is a struct, so this is a copy; drawInfoBox then changes only the copy's width to
        // show progress.
        rVIPGauge_      = rVIPGaugeBG_;

        rArrowLeft_     = Ex.MoveRect(GUIManager.GetRectAResize(-15, -48, 56, 96, Anchor.eUL), rVipInfoBG_, Anchor.eML);
        rArrowRight_    = Ex.MoveRect(GUIManager.GetRectAResize(-41, -48, 56, 96, Anchor.eUL), rVipInfoBG_, Anchor.eMR);

        rCondition_     = Ex.MoveRect(GUIManager.GetRectAResize(-130, 20, 260, 30, Anchor.eUL), rVipInfoBG_, Anchor.eUC);
        rDesc_          = Ex.MoveRect(GUIManager.GetRectAResize(-300, 65, 600, 400, Anchor.eUL), rVipInfoBG_, Anchor.eUC);

        rBtnBody_       = GUIManager.GetRectAResize(0, -121, 0, 121, Anchor.eLL);
        rBtnBody_.width = Screen.width;

        rBtn_           = Ex.AddRect(rBtnBody_, GUIManager.GetRectAResize(60, 14, -120, -28, Anchor.eUL));
    }

    public override void draw()
    {
        base.draw();

        preTransparency();

        drawGUI();

        postTransparency();
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();

        preTransparency();

        drawGUI();

        postTransparency();
    }

	void drawGUI()
	{
        drawBody();
        drawBottom();
		if (PlayerManager.shared.drawTitle(GUIManager.GetText("vip_info"), bIsPopupOn_) == true)
		{
			SFXManager.shared.play(SFXKey.eMenuOK);

            // When shown as a popup, the back button just hides it. Otherwise it loads the
            // previous scene, or the most recent main scene if iPrevScene_ is eNone.
            if (bIsPopup_ == true)
                hide();
            else if (SceneManager.shared.iPrevScene_ != SceneID.eNone)
                SceneManager.shared.loadScene(SceneManager.shared.iPrevScene_);
            else
                SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
		}

        drawButton();

        PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_, true);
    }

    void drawBody()
    {
        GUI.Box(rBodyBG_, string.Empty, pBodyBG_);
        GUI.DrawTexture(rNPC_, pNPC_);

        LabelShadow(rTitle_, sTitle_, pTitle_);
        LabelShadowMultiLine(rSub_, sSub_, pSub_, 24);
    }

    void drawBottom()
    {
        GUI.Box(rBottomBG_, string.Empty, pBottomBG_);

        GUI.DrawTexture(rCrown_, pCrown_);
        GUI.Label(rVipGrade_, sGrade_, pVipGrade_);

        GUI.Box(rVipInfoBG_, string.Empty, pVipInfoBG_);

        drawInfoBox();
        drawArrows();
    }

    void drawInfoBox()
    {
        // The condition line and the description come from pVIP_, the grade being browsed, not the
        // player's own grade.
        GUI.Label(rCondition_, GUIManager.GetText("vip_condition") +  " : " + GUIManager.GetText("accumulate") + " " + pVIP_.iCurrCharge_ + GUIManager.GetText("RMB"), pContidion_);
        GUI.Label(rDesc_, pVIP_.getAllLine(), pDesc_);

        GUI.Label(rMyGrade_, GUIManager.GetText("my_vip_grade", "[ " + GUIManager.GetText(PlayerManager.shared.pVIP_.data.iGrade_.ToString()) + " ]"), pMyGrade_);
        GUI.Box(rVIPGaugeBG_, string.Empty, pVIPGaugeBG_);
        // The progress fraction comes from the player's real grade and charged cash. The label
        // below uses iViewValue, while this calculation uses iRealValue.
        float fRate =  PlayerManager.shared.pVIP_.getNomalizedVIP((int)PlayerManager.shared.pVIP_.data.iGrade_, PlayerManager.shared.iChargedCash_.iRealValue);
        if (fRate > 0)
        {
            // The 24 equals the 12 + 12 side borders of the gauge styles, so the bar is never
            // narrower than its borders. For example, with a 424-wide background and fRate 0.5,
            // the width is 400 × 0.5 + 24 = 224.
            rVIPGauge_.width = Mathf.Max((rVIPGaugeBG_.width - 24) * fRate + 24, 24);
            GUI.Box(rVIPGauge_, string.Empty, pVIPGauge_);
        }

        string value;
        // A full gauge shows "MAX" instead of the charged amount and the amount needed.
        if (fRate == 1)
        {
            value = "MAX";
        }
        else
        {
            value = PlayerManager.shared.iChargedCash_.iViewValue + " / " + PlayerManager.shared.pVIP_.data.iNeedCharge_;   
        }

        LabelShadow(rVIPGaugeBG_, value, pVIPValue_);
    }

    void drawArrows()
    {
        if (ScalingButton(rArrowLeft_, string.Empty, pArrowLeft_, bIsPopupOn_) == true)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);

            // Stepping left goes 3 → 2, and from grade 1, (1 − 1) % 6 = 0 wraps to 5, so grade 0
            // is skipped.
            int index = ((int)iState_ - 1) % 6;
            if (index == 0)
                index = 5;

            setState((VIPGrade)index);
        }

        if (ScalingButton(rArrowRight_, string.Empty, pArrowRight_, bIsPopupOn_) == true)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);

            // Stepping right goes 2 → 3, and from grade 5, 6 % 6 = 0 becomes 1, so the cycle stays
            // within 1 to 5.
            int index = ((int)iState_ + 1) % 6;
            if (index == 0)
                index++;

            setState((VIPGrade)index);
        }
    }

    void drawButton()
    {
        GUI.Box(rBtnBody_, string.Empty, pBtnBody_);

        if (CommonButton(rBtn_, GUIManager.GetText("text_button_charge"), Btn.eA02, bIsPopupOn_) == true)
        {
            // The shop's static state is set before the popup is queued, so the shop opens on its
            // cash section.
            ShopCashPopupScene.iState_ = CashShopState.eCash;
            SceneManager.shared.addPopupOnMainThread(SceneID.eShopCashPopup, true);
        }
    }

    void setState(VIPGrade iGrade)
    {
        iState_     = iGrade;

        // pVIP_ is looked up by the browsed grade; drawInfoBox reads it every frame, so it must be
        // set before the first draw.
        pVIP_       = DataManager.shared.pVIPDatas_[iState_];
        sGrade_     = GUIManager.GetText(pVIP_.iGrade_.ToString());

        float fCoin = pVipGrade_.CalcSize(new GUIContent(sGrade_)).x;

        // The crown and grade label are centred as one group on the top of the bottom panel. With
        // a text width of 120, the crown starts at −(100 + 120) / 2 = −110, and the label sits 100
        // to the right of it, at −10.
        rCrown_     = Ex.MoveRect(GUIManager.GetRectAResize(-(100 + fCoin) / 2, 10, 85, 68, Anchor.eUL), rBottomBG_, Anchor.eUC);
        rVipGrade_  = Ex.MoveRect(GUIManager.GetRectAResize(100, 0, 85, 68, Anchor.eUL), rCrown_);
    }
}
