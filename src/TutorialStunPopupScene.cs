/*
 * Shows a tutorial popup about stunning the fish, with a curtain strip, an NPC, text, a Next
 * button and a finger image that moves up and down in a loop. init starts the counter_down effect
 * and sets up the finger's keyframe tables. Each unpaused update advances both the button timer
 * and the finger's timer and computes fOffset_, which drawGUI turns into the finger's height.
 * release always hides the effect. Unless Cancel was used, it also returns fishing to iPrevState_
 * and marks the stun tip as shown and no longer to be shown.
 */
using UnityEngine;

public class TutorialStunPopupScene : UIScene 
{
    public static TutorialStunPopupScene shared;
    public int iCurr_ = 1;
    /// <summary>
    /// Static and read by release as the state to return to after a normal close; it starts as
    /// eFighting.
    /// </summary>
    public static FishingState iPrevState_ = FishingState.eFighting;
    public float fTimer_;
    public float fHandTimer_;
    public float fOffset_;
    public float[] pTimes_;
    public float[] pOffsets_;

    Texture2D pTextBG_;
    Rect rTextBG_;

    GUIStyle pTitle_;
    GUIStyle pDesc_;
    Rect rTitle_;
    Rect rDesc_;
    Rect rBtn_;

    Texture2D pHandOn_;
    Rect rHandRect_;

    Texture2D pNPC_;
    Rect rNPC_;

    private static bool bCanceled_ = false;

    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        // Cleared on each init so that only a Cancel made while this popup is open counts.
        bCanceled_ = false;

        SFXManager.shared.play(SFXKey.eMenuPopup);

        pTitle_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.UpperCenter);
        pDesc_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.UpperCenter);
        pHandOn_ = getTexture("finger_800_2_210x282");
        pTextBG_ = getTexture("curtain");
    
        fHandTimer_ = 0;

        // Segment i runs pTimes_[i] seconds from pOffsets_[i-1] to pOffsets_[i]: hold at 0 for 0.3
        // s, rise to 340 in 0.2 s, hold at 340 for 0.3 s, then jump back to 0. pTimes_[0] is never
        // used as a duration because iCurr_ stays between 1 and 3.
        pTimes_ = new float[4] { 0.0f, 0.3f, 0.2f, 0.3f };
        pOffsets_ = new float[4] { 0.0f, 0.0f, 340.0f, 340.0f };

        // iCurr_ must start at 1, because update reads pOffsets_[iCurr_ - 1].
        iCurr_ = 1;
        fOffset_ = 0f;

        EffectManager.shared.showEffect("counter_down");

        pNPC_ = getTexture("img_news_npc");
    }

    public override void setRects()
    {
        base.setRects();

        rTextBG_ = GUIManager.GetRectAResize(0, -310, 0, 160, Anchor.eMC);
        rTextBG_.x = 0;
        rTextBG_.width = Screen.width;

        rTitle_ = GUIManager.GetRectAResize(-350, -300, 700, 50, Anchor.eMC);
        rDesc_ = GUIManager.GetRectAResize(-450, -250, 900, 200, Anchor.eMC);
        rBtn_ = GUIManager.GetRectAResize(-170, -76, 286, 66, Anchor.eLC);

        rHandRect_ = GUIManager.GetRectAResize(-70, 158, 380, 646, Anchor.eMC);
        rNPC_ = GUIManager.GetRectAResize(100, -300, 270, 300, Anchor.eLC);
    }

    public override void release()
    {
        // The effect is hidden even when the popup was cancelled; only the state and config
        // updates depend on bCanceled_.
        EffectManager.shared.hideEffect("counter_down");

        if (bCanceled_ == false)
        {
            FishingManager.shared.setState(iPrevState_);
            ConfigManager.shared.setStunTipShown();
            ConfigManager.shared.setShowStunTip(false);
        }    

        base.release();
    }

    public override void update(float fTime)
    {
        if (FishingManager.shared.bPaused_ == true)
            return;

        base.update(fTime);

        fTimer_ += Time.deltaTime;

        fHandTimer_ += Time.deltaTime;

        // Subtracting the segment time instead of zeroing keeps the overshoot. At iCurr_ 2 with
        // 0.25 s, 0.05 s carries into segment 3, and Lerp(340, 340, 0.05/0.3) gives 340.
        if (fHandTimer_ >= pTimes_[iCurr_])
        {
            // Only one segment advances per frame. A longer frame leaves fRate above 1, and
            // Mathf.Lerp clamps it to the segment's end offset.
            fHandTimer_ -= pTimes_[iCurr_];
            ++iCurr_;

            // Wrapping to 1 rather than 0 restarts the cycle at the first hold; the whole loop
            // lasts 0.8 s.
            if (iCurr_ >= pTimes_.Length)
            {
                iCurr_ = 1;
            }
        }

        // For example, in segment 2 after 0.1 s, fRate is 0.5 and fOffset_ becomes 170.
        float fRate = fHandTimer_ / pTimes_[iCurr_];

        fOffset_ = Mathf.Lerp(pOffsets_[iCurr_ - 1], pOffsets_[iCurr_], fRate);
    }

    void drawGUI()
    {
        GUI.DrawTexture(rTextBG_, pTextBG_);
        // The y position is set on every draw. An offset of 0 passes 158 to GetY and an offset of
        // 340 passes -182, so the finger's raised position is 340 units above its rest position.
        rHandRect_.y = Screen.height * 0.5f + GUIManager.GetY(158 - Mathf.Max(fOffset_, 0), Anchor.eUL);
        GUI.DrawTexture(rHandRect_, pHandOn_);
        GUI.DrawTexture(rNPC_, pNPC_);

        LabelShadow(rTitle_, GUIManager.GetText("text_tutorial_stun_title"), pTitle_);
        LabelShadow(rDesc_, GUIManager.GetText("text_tutorial_stun"), pDesc_);

		string txt = GUIManager.GetText("text_treasure_tutorial_next");
		if(fTimer_ < 3f) txt += "(" + Mathf.CeilToInt(3f - fTimer_) + ")";

        if (CommonButton(rBtn_, txt, fTimer_ >= 3f ? Btn.eF01 : Btn.eDisable, bIsPopupOn_ || fTimer_ < 3f) == true)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            hide();
        }
    }

    public static void Cancel()
    {
        // The flag is set before hide so release leaves fishing state and the stun-tip settings
        // untouched.
        bCanceled_ = true;

        if (shared != null)
            shared.hide();
    }

    public override void draw()
    {
        // bIsPopup_ is false only during the base draw and is restored before this popup's own
        // content.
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
