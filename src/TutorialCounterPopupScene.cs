/*
 * Shows a counter-move tutorial popup: a looping hand slides in the direction stored in
 * iCounterDir_ under a curtain with title and description text. init loads assets and resets the
 * loop, update turns the keyframe tables into fOffset_, and drawGUI turns fOffset_ into the hand's
 * position. On release it clears the counter tip flag and, unless Cancel ran first, sets the
 * fishing state back to iPrevState_.
 */
using UnityEngine;

public class TutorialCounterPopupScene : UIScene
{
    public int iCurr_ = 1;
    public static TutorialCounterPopupScene shared;
    public static FishingState iPrevState_ = FishingState.eFighting;
    public static CounterDir iCounterDir_ = CounterDir.eLeft;

    public float fTimer_;

    public float fHandTimer_;

    public float fOffset_;

    /// <summary>
    /// Segment i lasts pTimes_[i] seconds and runs from pOffsets_[i-1] to pOffsets_[i]; iCurr_
    /// starts at 1 and wraps back to 1, so entry 0 is never used as a duration.
    /// </summary>
    public float[] pTimes_;
    public float[] pOffsets_;

    Texture2D pTextBG_;
    Rect rTextBG_;

    GUIStyle pTitle_;
    GUIStyle pDesc_;

    Rect rTitle_;
    Rect rDesc_;

    Rect rBtn_;

    Rect rCounterTip_;

    Texture2D pHandOn_;
    Rect rHandRect_;

    Texture2D pNPC_;
    Rect rNPC_;

    /// <summary>
    /// Static so Cancel works without an instance; init clears it and release reads it.
    /// </summary>
    static bool bCanceled_;

    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);
        bCanceled_ = false;

        SFXManager.shared.play(SFXKey.eMenuPopup);

        pTitle_ = getFontStyle("Nanum", 32, Color.white, TextAnchor.MiddleCenter, true);
        pDesc_ = getFontStyle("Nanum", 26, Color.white, TextAnchor.MiddleCenter, true);

        pTextBG_ = getTexture("curtain");

        pHandOn_ = getTexture("finger_800_2_210x282");

        pNPC_ = getTexture("img_news_npc");

        fHandTimer_ = 0.0f;
        // One loop takes 0.8 s: hold at 0 for 0.3 s, slide from 0 to 340 in 0.2 s, hold at 340 for
        // 0.3 s, then snap back to 0.
        pTimes_ = new float[]{0.0f, 0.3f, 0.2f, 0.3f};
        pOffsets_ = new float[]{0.0f, 0.0f, 340.0f, 340.0f};

        iCurr_ = 1;
        fOffset_ = 0.0f;

        bAllowEscape_ = true;
    }

    public override void setRects()
    {
        base.setRects();
        rTextBG_ = GUIManager.GetRectAResize(0.0f, -310.0f, 0.0f, 190.0f, Anchor.eMC);
        // Only the vertical placement comes from the layout call, so the curtain spans the full
        // screen width.
        rTextBG_.x = 0;
        rTextBG_.width = Screen.width;

        rTitle_ = GUIManager.GetRectAResize(-350.0f, -300.0f, 700.0f, 50.0f, Anchor.eMC);
        rDesc_ = GUIManager.GetRectAResize(-350.0f, -250.0f, 700.0f, 200.0f, Anchor.eMC);

        rBtn_ = GUIManager.GetRectAResize(-170.0f, -76.0f, 286.0f, 66.0f, Anchor.eLC);

        rNPC_ = GUIManager.GetRectAResize(100.0f, -300.0f, 270.0f, 300.0f, Anchor.eLC);

        rHandRect_ = GUIManager.GetRectAResize(70.0f, 158.0f, 380.0f, 646.0f, Anchor.eMC);
    }

    public override void release()
    {
        if(bCanceled_ == false)
         FishingManager.shared.setState(iPrevState_);
        ConfigManager.shared.setShowCounterTip(false);

        base.release();
    }

    public override void update(float fTime)
    {
        if(FishingManager.shared.bPaused_ == true)
            return;

        base.update(fTime);

        fTimer_ += Time.deltaTime;

        fHandTimer_ += Time.deltaTime;
        // At most one segment advances per frame and the overshoot carries over, e.g. 0.35 s in
        // segment 1 (0.3 s) becomes 0.05 s into segment 2.
        if(fHandTimer_ >= pTimes_[iCurr_])
        {
            fHandTimer_ -= pTimes_[iCurr_];
            iCurr_++;
            if(iCurr_ >= pTimes_.Length)
                iCurr_ = 1;
        }
        
        float fRatio = fHandTimer_ / pTimes_[iCurr_];
        fOffset_ = Mathf.Lerp(pOffsets_[iCurr_ - 1], pOffsets_[iCurr_], fRatio);
    }

    void drawGUI()
    {
        // Right starts at -270 and moves right, left starts at 70 and moves left, down starts at
        // -182 and moves down; any other direction keeps the previous rHandRect_.
        if(iCounterDir_ == CounterDir.eRight)
            rHandRect_ = GUIManager.GetRectAResize(-270.0f + Mathf.Max(fOffset_, 0.0f), 158.0f, 380.0f, 646.0f, Anchor.eMC);
        else if(iCounterDir_ == CounterDir.eLeft)
            rHandRect_ = GUIManager.GetRectAResize(70.0f - Mathf.Max(fOffset_, 0.0f), 158.0f, 380.0f, 646.0f, Anchor.eMC);
        else if(iCounterDir_ == CounterDir.eDown)
            rHandRect_ = GUIManager.GetRectAResize(70.0f, -182.0f + Mathf.Max(fOffset_, 0.0f), 380.0f, 646.0f, Anchor.eMC);

        GUI.DrawTexture(rHandRect_, pHandOn_);
        GUI.DrawTexture(rTextBG_, pTextBG_);

        GUI.DrawTexture(rNPC_, pNPC_);
        LabelShadow(rTitle_, GUIManager.GetText("text_tutorial_counter_title"), pTitle_);
        LabelShadow(rDesc_, GUIManager.GetText("text_tutorial_counter"), pDesc_);

        string szText = GUIManager.GetText("text_treasure_tutorial_next");
        // Countdown suffix, e.g. fTimer_ 0.4 shows (3) and 2.1 shows (1); the button stays
        // disabled until three seconds pass or while another popup is on.
        if(fTimer_ < 3.0f)
            szText += "(" + Mathf.CeilToInt(3.0f - fTimer_).ToString() + ")";
        if(CommonButton(rBtn_, szText, fTimer_ < 3.0f ? Btn.eCTA_Disable : Btn.eCTA, bIsPopupOn_ == true || fTimer_ < 3.0f))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);

            hide();
        }
    }

    public static void Cancel()
    {
        bCanceled_ = true;

        if(shared != null)
            shared.hide();
    }

    public override void draw()
    {
        bIsPopup_ = false;
        base.draw();
        bIsPopup_ = true;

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
}
