/*
 * Runs the fighting tutorial as a state machine over TutorialFightingState. drawGUI draws the
 * arrows, NPC, hand and text for the current step and advances on button presses. update advances
 * the timed steps and writes scripted values into the public static fight fields (tension,
 * distance, HP, stun, bending and tension grade) every frame. Most step changes go through
 * setState, which restarts the fTimer_ that both countdown buttons and timed advances read.
 * eNotice1 to eTensionWhite and eFirstSuccess to eTimeLine2 form two separate chains. release
 * clears the fighting tip and, unless Cancel ran, picks the next fishing state and calls
 * releaseTensionChange on the line.
 */
using UnityEngine;

public class TutorialFightingPopupScene : UIScene
{
    /// <summary>
    /// Delay before the trailing HP value fBackHP_ starts following fHP_; it is reset to 0.3 s on
    /// every HP drop.
    /// </summary>
    float fBackHPTimer_ = 0.3f;
    public static TutorialFightingPopupScene shared;

    /// <summary>
    /// Static, and init does not reset it, so the starting step is whatever value was stored before
    /// this popup was initialized.
    /// </summary>
    public static TutorialFightingState iState_;


    public float fTimer_;

    /// <summary>
    /// fCurrStun_ eases toward fTargetStun_ in update, and only eStun raises the target above 0.
    /// </summary>
    public static float fCurrStun_;
    public static float fTargetStun_;
    public static float fTension_ = 0.5f;
    public static float fBending_ = 0.5f;
    public static float fDistance_ = 20.0f;
    public static int iTensionGrade_ = 1;

    /// <summary>
    /// fHP_ is the scripted HP ratio; fBackHP_ trails it and catches up once fBackHPTimer_ runs
    /// out.
    /// </summary>
    public static float fBackHP_ = 0.85f;
    public static float fHP_ = 0.85f;

    Texture2D pNPCBG_;
    Rect rNPCBG_;

    Texture2D pNPC_;
    Rect rNPC_;

    GUIStyle pNotice_;
    Rect rNotice_;

    Rect rNextBtn_;

    GUIStyle pDescBG_;
    GUIStyle pDesc_;
    Rect rDescBG_;
    Rect rDescText_;
    

    GUIStyle pArrow_;
    Rect rTimeArrow_;
    Rect rHPArrow_;
    Rect rTensionLowArrow_;
    Rect rTensionHighArrow_;
    Rect rTensionYellowArrow_;
    public Rect rLine1Arrow_;
    public Rect rLine2Arrow_;
 
    Texture2D pHandOn_;
    Texture2D pHandOff_;
    Rect rHandRect_;
    /// <summary>
    /// Hand phase from the previous frame (0 pressed, 1 released), kept so the change from pressed
    /// to released can be detected.
    /// </summary>
    int iHandTouchOn_ = 0;

    Texture2D pX_;
    Rect rX_;
    /// <summary>
    /// Set by Cancel, cleared by init and read in release.
    /// </summary>
    static bool bCanceled_;

    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);
        bCanceled_ = false;

        SFXManager.shared.play(SFXKey.eMenuPopup);

        iTensionGrade_ = 1;
        // Starting values are the line's tension at grade 1 and the fish's current distance; most
        // state branches in update overwrite them each frame.
        fTension_ = CurrRod.shared.pLine_.fTensionGrade_[iTensionGrade_];
        fDistance_ = CurrBait.shared.pFish_.fCurrDist_;

        pNPCBG_ = getTexture("img_ingame_fishfail_npcbg_big");

        pNPC_ = getTexture("img_news_npc");

        pNotice_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.UpperLeft, true);
        pDesc_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleCenter, true);
        pDescBG_ = getTexStyle("desc_box", new RectOffset(10, 10, 10, 10));

        pArrow_ = getTexStyle("tutorial_arrow", new RectOffset(0, 0, 0, 16));

        pHandOn_ = getTexture("finger_800_2_210x282");
        pHandOff_ = getTexture("finger_800_1_210x282");

        pX_ = getTexture("img_x");
    }

    public override void release()
    {
        ConfigManager.shared.setShowFightingTip(false);

        // A cancelled tutorial skips both the next-state choice and releaseTensionChange; the
        // fighting tip flag is cleared either way.
        if(bCanceled_ == false)
        {
            // The strength potion tutorial follows only on quest 3 with a usable strength potion
            // whose tip was not yet shown; the quest 4 stun potion check runs only if that fails,
            // and otherwise the fight resumes in eFighting.
            if(QuestManager.shared.isCurrQuest(3) == true && Ex.IsContentNull(PlayerManager.shared.pStrPotion_) == false && PlayerManager.shared.pStrPotion_.canUse() == true
            && ConfigManager.shared.bShownStrPotionTip_ == false)
            {
                FishingManager.shared.setState(FishingState.ePotionTutorial);
                SceneManager.shared.addPopupOnMainThread(SceneID.eTutorialPotionPopup);
                TutorialPotionPopupScene.iPotionType_ = PotionType.eStr;
            }
            else if(QuestManager.shared.isCurrQuest(4) == true && Ex.IsContentNull(PlayerManager.shared.pStunPotion_) == false && PlayerManager.shared.pStunPotion_.canUse() == true
                && ConfigManager.shared.bShownStunPotionTip_ == false)
            {
                FishingManager.shared.setState(FishingState.ePotionTutorial);
                SceneManager.shared.addPopupOnMainThread(SceneID.eTutorialPotionPopup);
                TutorialPotionPopupScene.iPotionType_ = PotionType.eStun;
            }
            else
            {
                FishingManager.shared.setState(FishingState.eFighting);
            }

            CurrRod.shared.pLine_.releaseTensionChange();
        }

        base.release();
    }

    public override void setRects()
    {
        base.setRects();
        rNPCBG_ = GUIManager.GetRectAResize(0.0f, -224.0f, 640.0f, 224.0f, Anchor.eLL);
        // Keeps its layout height but is stretched to the full screen width.
        rNPCBG_.width = Screen.width;
        rNPC_ = GUIManager.GetRectAResize(100.0f, -300.0f, 270.0f, 300.0f, Anchor.eLC);

        rNotice_ = GUIManager.GetRectAResize(-300.0f, -180.0f, 360.0f, 200.0f, Anchor.eLC);

        rNextBtn_ = GUIManager.GetRectAResize(-170.0f, -76.0f, 286.0f, 66.0f, Anchor.eLC);

        rDescBG_ = GUIManager.GetRectAResize(-310.0f, 400.0f, 620.0f, 150.0f, Anchor.eUC);
        rDescText_ = GUIManager.GetRectAResize(-290.0f, 410.0f, 580.0f, 130.0f, Anchor.eUC);

        rTimeArrow_ = GUIManager.GetRectAResize(-250.0f, 130.0f, 20.0f, 270.0f, Anchor.eUC);
        rHPArrow_ = GUIManager.GetRectAResize(40.0f, 46.0f, 20.0f, 354.0f, Anchor.eUC);
        rTensionLowArrow_ = GUIManager.GetRectAResize(-91.0f, 125.0f, 20.0f, 275.0f, Anchor.eUC);
        rTensionHighArrow_ = GUIManager.GetRectAResize(206.0f, 125.0f, 20.0f, 275.0f, Anchor.eUC);
        rTensionYellowArrow_ = GUIManager.GetRectAResize(101.0f, 125.0f, 20.0f, 275.0f, Anchor.eUC);
        rLine1Arrow_ = GUIManager.GetRectAResize(-64.0f, 65.0f, 20.0f, 335.0f, Anchor.eUC);
        rLine2Arrow_ = GUIManager.GetRectAResize(196.0f, 65.0f, 20.0f, 335.0f, Anchor.eUC);

        rHandRect_ = GUIManager.GetRectAResize(70.0f, 118.0f, 380.0f, 646.0f, Anchor.eMC);
        // rX_ is placed by moving its layout rectangle relative to rHandRect_, so it must be
        // computed after the hand rectangle.
        rX_ = Ex.MoveRect(GUIManager.GetRectAResize(-180.0f, -260.0f, 200.0f, 200.0f, Anchor.eUL), rHandRect_, Anchor.eMC);

    }

    /// <summary>
    /// Restarts fTimer_ on every step change, so each countdown and timed advance counts from
    /// entering the step; tension and time line steps also zero both stun values, so stun drops at
    /// once instead of easing down.
    /// </summary>
    public void setState(TutorialFightingState iState)
    {
        iState_ = iState;
        fTimer_ = 0.0f;
        switch(iState_)
        {
            case TutorialFightingState.eNotice1:
                break;
            case TutorialFightingState.eNotice2:
                break;
            case TutorialFightingState.eHP:
                break;
            case TutorialFightingState.eTensionYellow1:
            case TutorialFightingState.eTensionYellow2:
            case TutorialFightingState.eTensionYellow3:
            case TutorialFightingState.eTensionRed:
            case TutorialFightingState.eTensionWhite:
                fTargetStun_ = 0.0f;
                fCurrStun_ = 0.0f;
            break;
            case TutorialFightingState.eFirstSuccess:
                break;

            case TutorialFightingState.eTimeLine1:
                fTargetStun_ = 0.0f;
                fCurrStun_ = 0.0f;
                break;
            case TutorialFightingState.eTimeLine2:
                fTargetStun_ = 0.0f;
                fCurrStun_ = 0.0f;
                break;
            case TutorialFightingState.eStun:
                break;
        }
    }

    void drawGUI()
    {
        // FishingScene draws its tutorial HUD for the step first, and everything drawn below
        // appears on top of it.
        FishingScene.shared.drawFightingTutorialUI(iState_);
        switch(iState_)
        {
            case TutorialFightingState.eNotice1:
            {
                GUI.DrawTexture(rNPCBG_, pNPCBG_);
                GUI.DrawTexture(rNPC_, pNPC_);
                LabelShadow(rNotice_, GUIManager.GetText("tutorial_" + iState_.ToString()), pNotice_);

                // Notice steps use the large NPC panel with a plain next button; eNotice1 leads to
                // eNotice2, which leads to eHP.
                if(CommonButton(rNextBtn_, GUIManager.GetText("text_treasure_tutorial_next"), Btn.eNext, bIsPopupOn_))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);
                    setState(TutorialFightingState.eNotice2);
                }
            }
            break;
            case TutorialFightingState.eNotice2:
            {
                GUI.DrawTexture(rNPCBG_, pNPCBG_);
                GUI.DrawTexture(rNPC_, pNPC_);
                LabelShadow(rNotice_, GUIManager.GetText("tutorial_" + iState_.ToString()), pNotice_);

                if(CommonButton(rNextBtn_, GUIManager.GetText("text_treasure_tutorial_next"), Btn.eNext, bIsPopupOn_))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);
                    setState(TutorialFightingState.eHP);
                }
            }
            break;
            
            case TutorialFightingState.eHP:
            {
                // From eHP on, text goes in the small description box and an arrow marks the HUD
                // element that the step covers.
                GUI.Box(rHPArrow_, "", pArrow_);
                GUI.DrawTexture(rNPC_, pNPC_);
                GUI.Box(rDescBG_, "", pDescBG_);
                LabelShadow(rDescText_, GUIManager.GetText("tutorial_" + iState_), pDesc_);

                if(CommonButton(rNextBtn_, GUIManager.GetText("text_treasure_tutorial_next"), Btn.eNext, bIsPopupOn_))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);
                    setState(TutorialFightingState.eTensionYellow1);
                }
            }
            break;
            case TutorialFightingState.eTensionYellow1:
            {
                GUI.Box(rTensionYellowArrow_, "", pArrow_);
                GUI.DrawTexture(rNPC_, pNPC_);
                GUI.Box(rDescBG_, "", pDescBG_);
                LabelShadow(rDescText_, GUIManager.GetText("tutorial_" + iState_), pDesc_);

                if(CommonButton(rNextBtn_, GUIManager.GetText("text_treasure_tutorial_next"), Btn.eNext, bIsPopupOn_))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);
                    setState(TutorialFightingState.eTensionYellow2);
                }
            }
            break;
            case TutorialFightingState.eTensionYellow2:
            case TutorialFightingState.eTensionYellow3:
            {          
            GUI.Box(rTensionYellowArrow_, "", pArrow_);

            // The hand's phase follows whole seconds of fTimer_: even seconds show it pressed and
            // add a touch effect every frame, and odd seconds show it released, e.g. 2.7 gives 0
            // and 3.1 gives 1.
            int iTemp = iHandTouchOn_;
            iHandTouchOn_ = (int)fTimer_ % 2;
            if(iHandTouchOn_ == 0)
            {
                FishingScene.shared.willAddTouchEffect(new Vector2(rHandRect_.x + GUIManager.GetX(110.0f, Anchor.eUL), rHandRect_.y + GUIManager.GetX(70.0f, Anchor.eUL)));
                GUI.DrawTexture(rHandRect_, pHandOn_);
            }
            else
                GUI.DrawTexture(rHandRect_, pHandOff_);

            // Runs once, on the frame the hand goes from pressed to released, and adds a normal
            // touch effect and a strong blue one.
            if(iTemp != iHandTouchOn_ && iHandTouchOn_ == 1)
            {
                FishingScene.shared.willAddTouchEffect(new Vector2(rHandRect_.x + GUIManager.GetX(110.0f, Anchor.eUL), rHandRect_.y + GUIManager.GetX(70.0f, Anchor.eUL)));
                FishingScene.shared.willAddStrongTouchEffect(new Vector2(rHandRect_.x + GUIManager.GetX(110.0f, Anchor.eUL), rHandRect_.y + GUIManager.GetX(70.0f, Anchor.eUL)), Color.blue, 2.0f);
            }
            GUI.DrawTexture(rNPC_, pNPC_);
            GUI.Box(rDescBG_, "", pDescBG_);
            LabelShadow(rDescText_, GUIManager.GetText("tutorial_" + iState_), pDesc_);

            string szNext = GUIManager.GetText("text_treasure_tutorial_next");
            // Only eTensionYellow2 has a button, and iState_ + 1 depends on the enum's declaration
            // order to reach eTensionYellow3; eTensionYellow3 is advanced by update after three
            // seconds.
            if(iState_ == TutorialFightingState.eTensionYellow2 && CommonButton(rNextBtn_, szNext, Btn.eNext, bIsPopupOn_))
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                setState(iState_ + 1);
            }
            }            
            break;
            case TutorialFightingState.eTensionRed:
            {
                // No button here; update moves on after three seconds with iState_ + 1.
                GUI.Box(rTensionHighArrow_, "", pArrow_);
                GUI.DrawTexture(rHandRect_, pHandOff_);
                GUI.DrawTexture(rNPC_, pNPC_);
                GUI.Box(rDescBG_, "", pDescBG_);
                LabelShadow(rDescText_, GUIManager.GetText("tutorial_" + iState_), pDesc_);
            }
            break;
            case TutorialFightingState.eTensionWhite:
            {
                GUI.Box(rTensionLowArrow_, "", pArrow_);
                // The hand stays pressed for the whole step and adds a touch effect every frame.
                FishingScene.shared.willAddTouchEffect(new Vector2(rHandRect_.x + GUIManager.GetX(110.0f, Anchor.eUL), rHandRect_.y + GUIManager.GetX(70.0f, Anchor.eUL)));
                GUI.DrawTexture(rHandRect_, pHandOn_);
                GUI.DrawTexture(rNPC_, pNPC_);
                GUI.Box(rDescBG_, "", pDescBG_);
                LabelShadow(rDescText_, GUIManager.GetText("tutorial_" + iState_), pDesc_);

                // The try button closes the tutorial, but only after its three-second countdown
                // ends and while no other popup is on.
                string szText = GUIManager.GetText("text_treasure_tutorial_try");
                if(fTimer_ < 3.0f)
                    szText += "(" + Mathf.CeilToInt(3.0f - fTimer_).ToString() + ")";
                
                if(CommonButton(rNextBtn_, szText, fTimer_ < 3.0f ? Btn.eCTA_Disable : Btn.eCTA, bIsPopupOn_ == true || fTimer_ < 3.0f))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);
                    hide();
                }
            }
            break;
            
            // No step in this class leads into eFirstSuccess or eStun; they only run when iState_
            // already holds them.
            case TutorialFightingState.eFirstSuccess:
            {
                GUI.DrawTexture(rNPCBG_, pNPCBG_);
                GUI.DrawTexture(rNPC_, pNPC_);
                LabelShadow(rNotice_, GUIManager.GetText("tutorial_" + iState_.ToString()), pNotice_);

                if(CommonButton(rNextBtn_, GUIManager.GetText("text_treasure_tutorial_next"), Btn.eNext, bIsPopupOn_))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);
                    setState(TutorialFightingState.eTimeLine1);
                }
            }
            break;
            
            case TutorialFightingState.eTimeLine1:
            {
                GUI.Box(rTimeArrow_, "", pArrow_);
                GUI.Box(rLine1Arrow_, "", pArrow_);
                GUI.DrawTexture(rNPC_, pNPC_);
                GUI.Box(rDescBG_, "", pDescBG_);
                LabelShadow(rDescText_, GUIManager.GetText("tutorial_" + iState_), pDesc_);

                // Both time line steps use the same three-second countdown before their next
                // button becomes active.
                string szText = GUIManager.GetText("text_treasure_tutorial_next");
                if(fTimer_ < 3.0f)
                    szText += "(" + Mathf.CeilToInt(3.0f - fTimer_).ToString() + ")";

                if(CommonButton(rNextBtn_, szText, fTimer_ < 3.0f ? Btn.eCTA_Disable : Btn.eCTA, bIsPopupOn_ == true || fTimer_ < 3.0f))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);
                    setState(TutorialFightingState.eTimeLine2);
                }
            }
            break;
            
            case TutorialFightingState.eTimeLine2:
            {
                GUI.Box(rTimeArrow_, "", pArrow_);
                GUI.Box(rLine2Arrow_, "", pArrow_);
                GUI.DrawTexture(rNPC_, pNPC_);
                GUI.Box(rDescBG_, "", pDescBG_);
                LabelShadow(rDescText_, GUIManager.GetText("tutorial_" + iState_), pDesc_);

                string szText = GUIManager.GetText("text_treasure_tutorial_next");
                if(fTimer_ < 3.0f)
                    szText += "(" + Mathf.CeilToInt(3.0f - fTimer_).ToString() + ")";

                if(CommonButton(rNextBtn_, szText, fTimer_ < 3.0f ? Btn.eCTA_Disable : Btn.eCTA, bIsPopupOn_ == true || fTimer_ < 3.0f))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);
                    // Storing eMax directly, without setState, matches no case in either switch,
                    // so after this, update only eases stun and recomputes bending.
                    iState_ = TutorialFightingState.eMax;

                    CurrBait.shared.pFish_.gotFish();
                    
                    hide();
                }
            }
            break;

            case TutorialFightingState.eStun:
            {
                GUI.Box(rDescBG_, "", pDescBG_);
                LabelShadow(rDescText_, GUIManager.GetText("tutorial_" + iState_), pDesc_);

                if(CommonButton(rNextBtn_, GUIManager.GetText("text_treasure_tutorial_next"), Btn.eNext, bIsPopupOn_))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);
                    iState_ = TutorialFightingState.eMax;

                    hide();
                }
            }
            break;

        }
    }

    public override void update(float fTime)
    {
        // Pausing returns before base.update and before fTimer_ grows, so countdowns and timed
        // steps freeze.
        if(FishingManager.shared.bPaused_ == true)
            return;

        base.update(fTime);

        // fTimer_ advances by the passed fTime, while the stun easing at the end uses
        // Time.deltaTime.
        fTimer_ += fTime;
        switch(iState_)
        {
            case TutorialFightingState.eNotice1:
            {
                // Just below grade 1, so fBending_ clamps to 0 during the notice and HP steps when
                // grade 2 is above grade 1.
                fTension_ = CurrRod.shared.pLine_.fTensionGrade_[1] - 0.05f;
                
                fDistance_ = 20.0f;
                fTargetStun_ = 0.0f;
                iTensionGrade_ = 1;
            }
            break;
            case TutorialFightingState.eNotice2:
            {
                fTension_ = CurrRod.shared.pLine_.fTensionGrade_[1] - 0.05f;
                
                fDistance_ = 20.0f;
                fTargetStun_ = 0.0f;
                iTensionGrade_ = 1;
            }
            break;
            case TutorialFightingState.eHP:
            {
                fTension_ = CurrRod.shared.pLine_.fTensionGrade_[1] - 0.05f;

                fDistance_ = 20.0f;
                fTargetStun_ = 0.0f;
                iTensionGrade_ = 1;
            }
            break;
            case TutorialFightingState.eTensionYellow1:
            {
                // Midpoint of grades 1 and 2, which gives fBending_ 0.5 when grade 2 is above
                // grade 1.
                fTension_ = (CurrRod.shared.pLine_.fTensionGrade_[1] + CurrRod.shared.pLine_.fTensionGrade_[2]) * 0.5f;
                // Each frame closes fTime * 10 of the gap, e.g. with fTime 0.02 a distance of 15
                // moves 1 unit, to 16.
                fDistance_ += (20.0f - fDistance_) * fTime * 10.0f;
                fTargetStun_ = 0.0f;
                iTensionGrade_ = 2;
            }
            break;
            case TutorialFightingState.eTensionYellow2:
            case TutorialFightingState.eTensionYellow3:
            {
                fTargetStun_ = 0.0f;
                iTensionGrade_ = 2;

                // Even seconds match the pressed hand in drawGUI: distance eases toward 15 and HP
                // can drop; odd seconds let it ease back toward 20.
                if((int)fTimer_ % 2 == 0)
                {
                    float fTargetTension = CurrRod.shared.pLine_.fTensionGrade_[1] + (CurrRod.shared.pLine_.fTensionGrade_[2] - CurrRod.shared.pLine_.fTensionGrade_[1]) * 0.5f;
                    // Adding the whole difference sets fTension_ to the midpoint of grades 1 and
                    // 2.
                    fTension_ += fTargetTension - fTension_;

                    fDistance_ += (15.0f - fDistance_) * fTime * 10.0f;

                    // Ex.didJustExceed gets the fractional second before and after this frame
                    // together with 0.1; when it returns true, one HP step is applied.
                    if(Ex.didJustExceed((fTimer_ % 1.0f) - fTime, (fTimer_ % 1.0f), 0.1f) == true)
                    {
                        // HP falls by 0.1 from 0.85 (0.75, 0.65 ... 0.35, then about 0.25); once
                        // below 0.3 it refills to 0.75 and the trailing value resets to 0.85, so
                        // the demo repeats.
                        if(fHP_ < 0.3f)
                        {
                            fHP_ = 0.75f;
                            fBackHP_ = 0.85f;
                            fBackHPTimer_ = 0.3f;
                        }
                        else
                        {
                            fHP_ -= 0.1f;
                            fBackHPTimer_ = 0.3f;
                        }
                    }
                }
                else
                {
                    float fTargetTension = CurrRod.shared.pLine_.fTensionGrade_[1] + (CurrRod.shared.pLine_.fTensionGrade_[2] - CurrRod.shared.pLine_.fTensionGrade_[1]) * 0.5f;
                    fTension_ += fTargetTension - fTension_;

                    fDistance_ += (20.0f - fDistance_) * fTime * 10.0f;
                }



                // After each drop the trailing value waits 0.3 s, then moves toward fHP_ at 0.5
                // per second, e.g. it covers a 0.1 drop in 0.2 s.
                if(fBackHPTimer_ > 0.0f)
                {
                    fBackHPTimer_ -= fTime;
                }
                else
                    fBackHP_ = Mathf.MoveTowards(fBackHP_, fHP_, fTime * 0.5f);

                // eTensionYellow3 advances itself after three seconds; eTensionYellow2 waits for
                // its button.
                if(iState_ == TutorialFightingState.eTensionYellow3 && fTimer_ > 3.0f)
                {
                    setState(iState_ + 1);
                }
            }
            break;
            case TutorialFightingState.eTensionRed:
            {
                // Above grade 2, so fBending_ clamps to 1 when grade 2 is above grade 1, and the
                // grade shown is 3.
                fTension_ = CurrRod.shared.pLine_.fTensionGrade_[2] + 0.05f;
                fDistance_ += (15.0f - fDistance_) * fTime * 10.0f;

                
                fTargetStun_ = 0.0f;
                iTensionGrade_ = 3;

                if(fTimer_ > 3.0f)
                    setState(iState_ + 1);
            }
            break;
            case TutorialFightingState.eTensionWhite:
            {
                // Just above grade 0 while the fish eases out toward 25; the grade shown stays 1.
                fTension_ = CurrRod.shared.pLine_.fTensionGrade_[0] + 0.05f;
                fDistance_ += (25.0f - fDistance_) * fTime * 10.0f;


                fTargetStun_ = 0.0f;
                iTensionGrade_ = 1;
            }
            break;
            
            case TutorialFightingState.eTimeLine1:
            {
                // The time line steps set the fish at 20% and then at 80% of the reel's maximum
                // line length, with grade 3 and then grade 0.
                fDistance_ = CurrRod.shared.pReel_.maxLineLength * 0.2f;
                fTargetStun_ = 0.0f;
                iTensionGrade_ = 3;
            }
            break;
            
            case TutorialFightingState.eTimeLine2:
            {
                fDistance_ = CurrRod.shared.pReel_.maxLineLength * 0.8f;
                fTargetStun_ = 0.0f;
                iTensionGrade_ = 0;
            }
            break;

            case TutorialFightingState.eStun:
            {
                // eStun keeps tension just above grade 2 and is the only step that sets the stun
                // target to 1.
                fTension_ = CurrRod.shared.pLine_.fTensionGrade_[2] + 0.05f;
                fTargetStun_ = 1.0f;
            }
            break;
        }
        // Runs in every state, including eMax; each frame closes Time.deltaTime * 10 of the gap,
        // about a sixth of it per frame at 60 fps.
        fCurrStun_ += (fTargetStun_ - fCurrStun_) * Time.deltaTime * 10.0f;

        // Tension's position between grades 1 and 2, clamped to 0..1, e.g. grades 0.4 and 0.8 with
        // tension 0.7 give 0.75.
        fBending_ = Mathf.Clamp01((fTension_ - CurrRod.shared.pLine_.fTensionGrade_[1]) / (CurrRod.shared.pLine_.fTensionGrade_[2] - CurrRod.shared.pLine_.fTensionGrade_[1]));
    }

    public static void Cancel()
    {
        // The flag is set even when no instance exists, and it stays set until the next init.
        bCanceled_ = true;

        if(shared != null)
            shared.hide();
    }

    public override void draw()
    {
        // bIsPopup_ is false only during the base draw call and is set back to true before this
        // popup's own GUI is drawn.
        bIsPopup_ = false;
        base.draw();
        bIsPopup_ = true;

        preProcess(TransitionKind.eAlphaScale);
        drawGUI();
        postProcess(TransitionKind.eAlphaScale);
    }

    public override void drawNotInteractable()
    {
        // Draws the same GUI in the same alpha-scale transition as draw, but leaves bIsPopup_
        // unchanged.
        base.drawNotInteractable();

        preProcess(TransitionKind.eAlphaScale);
        drawGUI();
        postProcess(TransitionKind.eAlphaScale);
    }
}
