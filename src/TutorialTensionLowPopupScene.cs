/*
 * Shows a tutorial popup for low line tension, with a curtain strip, an NPC, a title, a
 * description and a Next button. update counts fTimer_ even while fishing is paused, and drawGUI
 * locks the button for its first three seconds. Pressing the button calls releaseTensionChange on
 * the current rod's line before hiding. release then restores fishing to iPrevState_ and records
 * the tip as shown. The static Cancel hides the popup without the line call or those release
 * effects.
 */
using UnityEngine;

public class TutorialTensionLowPopupScene : UIScene 
{ 
    public static TutorialTensionLowPopupScene shared;
    /// <summary>
    /// Static and read by release as the state to return to after a normal close; it starts as
    /// eFighting.
    /// </summary>
    public static FishingState iPrevState_ = FishingState.eFighting;

    Texture2D pTextBG_;
    Rect rTextBG_;

    GUIStyle pTitle_;
    GUIStyle pDesc_;
    Rect rTitle_;
    Rect rDesc_;
    Rect rBtn_;

    float fTimer_;

    Texture2D pNPC_;
    Rect rNPC_;

    private static bool bCanceled_ = false;

    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        // Cleared on each init so that a Cancel from an earlier popup does not affect this one.
        bCanceled_ = false;

        SFXManager.shared.play(SFXKey.eMenuPopup);

        pTitle_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.UpperCenter);
        pDesc_ = getFontStyle("Nanum", 26, Color.white, TextAnchor.UpperCenter);
        pTextBG_ = getTexture("curtain");

        pNPC_ = getTexture("img_news_npc");
    }

    public override void release()
    {
        // A cancelled popup leaves fishing state and the shown record as they were.
        if (bCanceled_ == false)
        {
            FishingManager.shared.setState(iPrevState_);
            ConfigManager.shared.setTensionLowTipShown();
        }
        base.release();
    }

    public override void setRects()
    {
        base.setRects();

        rTextBG_ = GUIManager.GetRectAResize(0, -310, 0, 160, Anchor.eMC);
        rTextBG_.x = 0;
        rTextBG_.width = Screen.width;

        rTitle_ = GUIManager.GetRectAResize(-350, -300, 700, 50, Anchor.eMC);
        rDesc_ = GUIManager.GetRectAResize(-350, -250, 700, 200, Anchor.eMC);
        rBtn_ = GUIManager.GetRectAResize(-170, -76, 286, 66, Anchor.eLC);

        rNPC_ = GUIManager.GetRectAResize(100, -300, 270, 300, Anchor.eLC);
    }

    void drawGUI()
    {
        GUI.DrawTexture(rTextBG_, pTextBG_);
        LabelShadow(rTitle_, GUIManager.GetText("text_tutorial_tension_low_title"), pTitle_);
        LabelShadow(rDesc_, GUIManager.GetText("text_tutorial_tension_low"), pDesc_);
        GUI.DrawTexture(rNPC_, pNPC_);

		string txt = GUIManager.GetText("text_treasure_tutorial_next");
		// At fTimer_ 2.5 the label gets "(1)" from CeilToInt(0.5); from 3 seconds on the label has
		// no suffix.
		if(fTimer_ < 3f) txt += "(" + Mathf.CeilToInt(3f - fTimer_) + ")";

        if (CommonButton(rBtn_, txt, fTimer_ >= 3f ? Btn.eF01 : Btn.eDisable, bIsPopupOn_ || fTimer_ < 3f) == true)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            // The line's tension change is released only on this button path, not when Cancel
            // closes the popup.
            CurrRod.shared.pLine_.releaseTensionChange();
            hide();
        }
    }

    public override void update(float fTime)
    {
        base.update(fTime);

        // No pause check, so the countdown keeps running while the game is paused.
        fTimer_ += Time.deltaTime;
    }

    public static void Cancel()
    {
        // The flag is set before hide so that release skips the state change and the shown record.
        bCanceled_ = true;

        if (shared != null)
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
