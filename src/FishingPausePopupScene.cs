/*
 * Runs the pause popup shown during fishing, driven by FishingManager's pause state. While
 * waiting, it shows the remaining pause time from fPauseTime_ with continue and stop buttons.
 * Continue starts a three-second countdown, and update unpauses and hides the popup when it passes
 * zero. Stop unpauses, puts fishing into eStandby and hides at once. If fPauseTime_ drops below
 * zero first, update ends the catch as a timeout with the eRunaway state. bDidCallHide_ keeps the
 * timeout and countdown paths from hiding more than once.
 */
using UnityEngine;

public class FishingPausePopupScene : UIScene
{
    public static FishingPausePopupScene shared;

    /// <summary>
    /// Countdown length in seconds once continue is pressed. Nothing in this class resets it.
    /// </summary>
    float fContinue_ = 3;
    bool bContinue_ = false;
    bool bDidCallHide_ = false;

    GUIStyle pTime_;
    Rect rUpperBtn_;
    Rect rLowerBtn_;
    Rect rTime_;
    Rect rDesc_;

    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        pTime_ = getFontStyle("Nanum", 50, Color.white, TextAnchor.UpperCenter, true);
    }

    public override void setRects()
    {
        base.setRects();

        rDesc_ = GUIManager.GetRectAResize(-200, 367, 400, 200, Anchor.eUC);
        rUpperBtn_ = GUIManager.GetRectAResize(-228, 542, 456, 94, Anchor.eUC);
        rLowerBtn_ = GUIManager.GetRectAResize(-228, 656, 456, 94, Anchor.eUC);

        rTime_ = GUIManager.GetRectAResize(-200, -100, 400, 200, Anchor.eMC);
    }

    public void drawGUI()
    {
        if (bContinue_ == true)
        {
            // Shows the countdown rounded up and never below 0: 2.3 shows 3, 0.1 shows 1, and
            // -0.05 shows 0.
            int iTimer = Mathf.CeilToInt(Mathf.Max(0, fContinue_));
            GUI.Label(rTime_, iTimer.ToString(), pTime_);
        }
        else
        {
            int ipausedTime = Mathf.Max(0, (int)FishingManager.shared.fPauseTime_);
            GUI.Label(rDesc_, GUIManager.GetText("text_pausetime") + ipausedTime.ToString() + GUIManager.GetText("time_second"), pTime_);

            // Both buttons get the same flag. It is true while another popup is on, while
            // FishingManager is not updating the pause time, or once that time has run out.
            bool bDown = bIsPopupOn_ || FishingManager.shared.bUpdatePausedTime_ == false || FishingManager.shared.fPauseTime_ <= 0;

            if (UIScene.CommonButton(rUpperBtn_, GUIManager.GetText("text_continue_fishing"), Btn.eA02, bDown))
            {
                // Enlarges the shared pTime_ style for the countdown digits. Because bContinue_ is
                // now true, the pause-time label using that style is no longer drawn.
                pTime_.fontSize = GUIManager.GetFontSize(100);

                bContinue_ = true;
            }

            if (UIScene.CommonButton(rLowerBtn_, GUIManager.GetText("text_stop_fishing"), Btn.eA03, bDown))
            {
                FishingManager.shared.bPaused_ = false;

                FishingManager.shared.setState(FishingState.eStandby);

                hide();
            }
        }
    }

    public override void update(float fTime)
    {
        base.update(fTime);

        if (bContinue_ == true)
        {
            // The countdown uses Time.deltaTime, not the fTime argument.
            fContinue_ -= Time.deltaTime;

            if (fContinue_ < 0 && bDidCallHide_ == false)
            {
                FishingManager.shared.bPaused_ = false;

                hide();

                bDidCallHide_ = true;
            }
        }
        else
        {
            if (FishingManager.shared.fPauseTime_ < 0 && bDidCallHide_ == false)
            {
                bDidCallHide_ = true;

                FishingManager.shared.bPaused_ = false;
                SFXManager.shared.play(SFXKey.eFishingCut);

                // The failure cause is stored in FailedPopupScene's static field before the state
                // switches to eRunaway.
                FailedPopupScene.iCause_ = CauseOfFailure.eFishingTimeout;
                FishingManager.shared.setState(FishingState.eRunaway);

                hide();
            }
        }
        
    }

    public override void draw()
    {
        base.draw();
        // The curtain is drawn before preProcess and the GUI, so it lies behind the popup's labels
        // and buttons.
        drawCurtain();

        preProcess();

        drawGUI();

        postProcess();
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();
        drawCurtain();

        preProcess();

        drawGUI();

        postProcess();

    }

}
