/*
 * Shows a tutorial popup about the fish's rage over the fishing scene: a curtain strip, an NPC
 * portrait, a title, a description and a Next button. init stops the rod's reel animation and
 * resets the static flags. update counts fTimer_ only while fishing is not paused, and drawGUI
 * uses that timer to hold the button for three seconds. Closing with the button lets release put
 * fishing into eWillRage and show the rage warning; the static Cancel closes the popup without
 * those effects.
 */
using UnityEngine;

public class TutorialRagePopupScene : UIScene
{
    public static TutorialRagePopupScene shared = null;
    public static bool bStart_ = false;
    public float fTimer_;

    private Texture2D pTextBG_;
    private Rect rTextBG_;

    private GUIStyle pTitle_;
    private GUIStyle pDesc_;
    private Rect rTitle_;
    private Rect rDesc_;
    private Rect rBtn_;

    private Texture2D pNPC_;
    private Rect rNPC_;

    private static bool bCanceled_ = false;

    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        // bCanceled_ is static, so it is cleared here; otherwise a Cancel from an earlier popup
        // would stop this one's release from updating fishing state and config.
        bCanceled_ = false;

        SFXManager.shared.play(SFXKey.eMenuPopup);

        pTitle_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.UpperCenter);
        pDesc_ = getFontStyle("Nanum", 26, Color.white, TextAnchor.UpperCenter);

        pTextBG_ = getTexture("curtain");

        pNPC_ = getTexture("img_news_npc");
        CurrRod.shared.stopReelAni();

        // drawGUI draws nothing while bStart_ is false, and inside this class only this line
        // writes it.
        bStart_ = false;
    }

    public override void setRects()
    {
        base.setRects();

        rTextBG_ = GUIManager.GetRectAResize(0, -310, 0, 200, Anchor.eMC);
        rTextBG_.x = 0;
        rTextBG_.width = Screen.width;

        rTitle_ = GUIManager.GetRectAResize(-350, -300, 700, 50, Anchor.eMC);
        rDesc_ = GUIManager.GetRectAResize(-450, -250, 900, 200, Anchor.eMC);
        rBtn_ = GUIManager.GetRectAResize(-170, -76, 286, 66, Anchor.eLC);

        rNPC_ = GUIManager.GetRectAResize(100, -300, 270, 300, Anchor.eLC);
    }

    public override void release()
    {
        // Only a normal close turns the tip off, records it as shown, moves fishing to eWillRage
        // and plays the rage_warning effect.
        if (bCanceled_ == false)
        {
            ConfigManager.shared.setShowRageTip(false);
            ConfigManager.shared.setRageTipShown();

            FishingManager.shared.setState(FishingState.eWillRage);
            EffectManager.shared.showEffect("rage_warning");
        }

        base.release();
    }

    public override void update(float fTime)
    {
        // Returning before the timer line freezes the button countdown while the game is paused.
        if (FishingManager.shared.bPaused_ == true)
            return;

        base.update(fTime);

        fTimer_ += Time.deltaTime;

        if (bStart_ == false)
            return;
    }

    void drawGUI()
    {
        if (bStart_ == false)
            return;

        GUI.DrawTexture(rTextBG_, pTextBG_);
        LabelShadow(rTitle_, GUIManager.GetText("text_tutorial_rage_title"), pTitle_);
        LabelShadow(rDesc_, GUIManager.GetText("text_tutorial_rage"), pDesc_);
        GUI.DrawTexture(rNPC_, pNPC_);

		string txt = GUIManager.GetText("text_treasure_tutorial_next");
		// At fTimer_ 1.2 the label gets "(2)" from CeilToInt(1.8); from 3 seconds on there is no
		// suffix.
		if(fTimer_ < 3f) txt += "(" + Mathf.CeilToInt(3f - fTimer_) + ")";

        // Under three seconds, or while another popup is open, the button gets the eDisable look
        // and a true last argument; after that it uses eF01.
        if (CommonButton(rBtn_, txt, fTimer_ >= 3f ? Btn.eF01 : Btn.eDisable, bIsPopupOn_ || fTimer_ < 3f) == true)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            hide();
        }
    }

    public static void Cancel()
    {
        // The flag is set before hide so that release skips the state and config updates for a
        // cancelled popup.
        bCanceled_ = true;

        if (shared != null)
            shared.hide();
    }

    public override void draw()
    {
        // bIsPopup_ is false only while the base class draws, then true again for this popup's own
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
