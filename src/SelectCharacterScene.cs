/*
 * Runs the character selection screen: the player picks one of two characters, types a nickname,
 * confirms and starts. drawUI has two phases switched by bSelectCharacter_. Browsing shows the
 * info panel, gender buttons, arrows and nickname field; the confirmed phase shows a speech
 * balloon, a repick button and a start button. Start sets bHide_, writes the choice into
 * PlayerManager, initializes quests and schedules didPlayerDataUpdated two seconds later. update
 * fades in a cover image and loads the title scene once all its conditions hold. update also turns
 * one-finger drags over the model into rotation of the shown character.
 */
using System.Text.RegularExpressions;

using UnityEngine;

public class SelectCharacterScene : UIScene
{
    public static SelectCharacterScene shared = null;

    /// <summary>
    /// Holds only text that passed the character filter and fitted the field width in drawUI.
    /// </summary>
    private string sNickname_ = string.Empty;

    /// <summary>
    /// The character currently shown; this is the value written to PlayerManager on start and again
    /// when leaving in update.
    /// </summary>
    private CharacterType iCharacter_ = CharacterType.eMyoung;

    private Texture2D pTitleBG_;
    private GUIStyle pTitle_;
    private Rect rTitleBG_;

    private GUIStyle pInfoBG_;
    private Rect rCharacterInfoBG_;
    private Rect rPoongInfoBG_;

    private GUIStyle pCharacterName_;
    private GUIStyle pCharacterDesc_;
    private Rect rCharacterName_;
    private Rect rCharacterDesc_;

    private Texture2D pBalloonBG_;
    private GUIStyle pBalloonText_;
    private Rect rMyoungBalloon_;
    private Rect rPoongBalloon_;
    private Rect rMyoungBalloonText_;
    private Rect rPoongBalloonText_;

    private Rect rBtn_1_;
    private Rect rBtn_2_1_;
    private Rect rBtn_2_2_;


    private Texture2D pCoverBG_;
    private Rect rCoverBG_;


    private GUIStyle pBtnSelected_;
    private GUIStyle pMale_;
    private GUIStyle pFemale_;
    private GUIStyle pGenderText_;
    private Rect rMale_;
    private Rect rFemale_;

    private GUIStyle pNickname_;
    private Texture2D pNicknameBG_;
    private Rect rNickname_;


    private GUIStyle pNotice_;
    private Rect rNotice_;

    private Rect rCharacter_;

    private GUIStyle pArrowLeft_;
    private GUIStyle pArrowRight_;
    private Rect rArrowLeft_;
    private Rect rArrowRight_;

    /// <summary>
    /// False while browsing, true after the select button; it chooses which half of drawUI runs.
    /// </summary>
    private bool bSelectCharacter_;
    /// <summary>
    /// Decides whether a nickname is asked for, required and saved; it starts true and this class
    /// never changes it.
    /// </summary>
    private bool bShowNameInputBox_ = true;

    /// <summary>
    /// Set by the start button; it disables the buttons, drives the cover fade and arms the scene
    /// change in update.
    /// </summary>
    private bool bHide_ = false;
    /// <summary>
    /// Makes the scene change in update run once, since update keeps being called after it.
    /// </summary>
    private bool bChanged_ = false;
    /// <summary>
    /// Seconds since start was pressed; reset to 0 on start and only advanced while bHide_ is set.
    /// </summary>
    private float fTime_ = 0;

    /// <summary>
    /// Seconds since the scene began or since the last replay; pressing the already selected gender
    /// replays its model only after more than 2 s.
    /// </summary>
    private float fSelectTimer_;

    /// <summary>
    /// Set only by the timer callback two seconds after start; it is one of the conditions for
    /// leaving the scene.
    /// </summary>
    private bool bInitialized_ = false;
    
    public SelectCharacterScene() : base()
    {

    }

    //=============================================== 아래는 UIScene에 정의되있는 가상함수들
    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        BGMManager.shared.playBGM(BGMKey.eMain, true);

        // Prepares the selection models before showMyoung or showPoong are called; update releases
        // them with releaseSelectCharacter when leaving.
        CharacterManager.shared.initSelectCharacter();

        // Each init starts the choice on eMyoung, whatever was chosen before.
        iCharacter_ = CharacterType.eMyoung;

        pTitleBG_ = getTexture("title_bg");
        pTitle_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleCenter, true);
        pNotice_ = getFontStyle("Nanum", 20, Color.white, TextAnchor.MiddleCenter, true);

        pInfoBG_ = getTexStyle("img_characterinfo_bg", new RectOffset(10, 10, 10, 10));
        pCharacterName_ = getFontStyle("Nanum", 32, GUIManager.ColorFromHex("febb2b"), TextAnchor.UpperLeft, true);
        pCharacterDesc_ = getFontStyle("Nanum", 26, GUIManager.ColorFromHex("b6a379"), TextAnchor.UpperLeft, true);
        pCharacterDesc_.wordWrap = true;

        pBalloonBG_ = getTexture("img_useralert_bg");
        pBalloonText_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("0d161d"), TextAnchor.UpperCenter, true);
        pBalloonText_.wordWrap = true;

        // The eSE region gets its own cover art; setRects also sizes the cover differently under
        // the same condition.
        if (PluginManager.Country == Continent.eSE)
        {
            pCoverBG_ = getTexture("login_bg_se_800");
        }
        else
        {
            pCoverBG_ = getTexture("login_bg_1280");
        }


        pBtnSelected_ = getStyle("btn_charecter_select", "Nanum", 28, Color.white, TextAnchor.MiddleCenter);
        pMale_ = getStyle("btn_shop_eq", "Nanum", 28, Color.white, TextAnchor.MiddleCenter);
        pFemale_ = getStyle("btn_shop_clothes", "Nanum", 28, Color.white, TextAnchor.MiddleCenter);

        pGenderText_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleCenter, true);

        pNickname_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("0d161d"), TextAnchor.MiddleCenter, true);
        pNicknameBG_ = getTexture("img_character_name");

        pArrowLeft_ = getTexStyle("arrow_left");
        pArrowRight_ = getTexStyle("arrow_right");

        print(GUIManager.GetText("text_plz_select_character"));
        print(GUIManager.GetText("text_local_save_notice"));
    }

    public override void release()
    {
        base.release();
    }

    public override void setRects()
    {
        base.setRects();

        // Height comes from the design grid, but width is forced to the full screen so the title
        // bar spans any aspect ratio.
        rTitleBG_ = GUIManager.GetRectAResize(0, 0, 0, 62, Anchor.eUL);
        rTitleBG_.width = Screen.width;

        rCharacterInfoBG_ = GUIManager.GetRectAResize(-50, 82, 338, 166, Anchor.eUC);
        rCharacterName_ = Ex.MoveRect(GUIManager.GetRectAResize(15, 15, 308, 32, Anchor.eUL), rCharacterInfoBG_);
        rCharacterDesc_ = Ex.MoveRect(GUIManager.GetRectAResize(15, 60, 308, 26, Anchor.eUL), rCharacterInfoBG_);
        
        rMyoungBalloon_ = GUIManager.GetRectAResize(-140, 170, 276, 80, Anchor.eUC);
        rPoongBalloon_ = GUIManager.GetRectAResize(-110, 100, 276, 80, Anchor.eUC);
        rMyoungBalloonText_ = Ex.MoveRect(GUIManager.GetRectAResize(10, 15, 256, 60, Anchor.eUL), rMyoungBalloon_);
        rPoongBalloonText_ = Ex.MoveRect(GUIManager.GetRectAResize(10, 15, 256, 60, Anchor.eUL), rPoongBalloon_);

        

        rNotice_ = GUIManager.GetRectAResize(-305, -190, 610, 30, Anchor.eLC);

        rBtn_1_ = GUIManager.GetRectAResize(-305, -150, 610, 94, Anchor.eLC);
        rBtn_2_1_ = GUIManager.GetRectAResize(-305, -150, 300, 94, Anchor.eLC);
        rBtn_2_2_ = GUIManager.GetRectAResize(5, -150, 300, 94, Anchor.eLC);

        if (PluginManager.Country == Continent.eSE)
        {
            // eSE: width is the larger of the screen width and 0.625 times the height, centred. On
            // 1280x720 this gives max(1280, 450) = 1280 at x = 0; on 720x1280 it gives 800 wide at
            // x = -40.
            rCoverBG_.width = Mathf.Max(Screen.width, Screen.height * (640f / 1024f));
            rCoverBG_.height = Screen.height;
            rCoverBG_.x = -(rCoverBG_.width - Screen.width) * 0.5f;
            rCoverBG_.y = 0;
        }
        else
        {
            // Other regions: width is always 0.625 times the height, with no minimum, centred. On
            // 1280x720 the cover is 450 wide at x = 415, so it covers only the middle of a
            // landscape screen.
            rCoverBG_.height = Screen.height;
            rCoverBG_.width = rCoverBG_.height * (640 / 1024f);
            rCoverBG_.x = -(rCoverBG_.width - Screen.width) * 0.5f;
            rCoverBG_.y = 0;
        }


        rMale_ = GUIManager.GetRectAResize(20, 82, 77, 74, Anchor.eUL);
        rFemale_ = GUIManager.GetRectAResize(117, 82, 77, 74, Anchor.eUL);

        // -143.5 is half of the 287 width, which centres the box on the lower-centre anchor.
        rNickname_ = GUIManager.GetRectAResize(-143.5f, -250, 287, 54, Anchor.eLC);

        // Only drag moves whose current touch point lies in this 600x500 middle area rotate the
        // model.
        rCharacter_ = GUIManager.GetRectAResize(-300, -200, 600, 500, Anchor.eMC);

        // -48 is half of the 96 height, centring the arrows vertically; the right arrow's -76 is
        // its 56 width plus the same 20 margin the left one uses.
        rArrowLeft_ = GUIManager.GetRectAResize(20, -48, 56, 96, Anchor.eML);
        rArrowRight_ = GUIManager.GetRectAResize(-76, -48, 56, 96, Anchor.eMR);

    }


    public override void update(float fTime)
    {
        base.update(fTime);

        // Counts up from scene start, so the first re-press of the selected gender after 2 s
        // already passes the gate.
        fSelectTimer_ += fTime;

        if (bHide_)
        {
            fTime_ += fTime;
            // All four must hold: more than 2 s since start, no switch yet, the timer callback
            // fired, and the local download complete. Until then the cover stays drawn and this
            // check repeats every frame.
            if (fTime_ > 2.0f && (!bChanged_) && bInitialized_ && DataManager.shared.didLocalDownloadComplete())
            {
                // Set first so later frames skip this block.
                bChanged_ = true;
                SceneManager.shared.loadSceneOnMainThread(SceneID.eTitle);
                // The character is written again here, then the selection models are released and
                // the regular character is loaded and moved to the title.
                PlayerManager.shared.setCharacter(iCharacter_);
                FriendManager.shared.initPlayer();
                CharacterManager.shared.releaseSelectCharacter();
                CharacterManager.shared.load();
                CharacterManager.shared.toTitle();
            }
        }

        // Only single-finger moves count, and none while a popup is open.
        if (!bIsPopupOn_ && InputManager.GetTouchCount() == 1 && InputManager.GetTouchPhase(0) == TouchPhase.Moved)
        {
            Vector3 vTouchPos = InputManager.GetTouchScreenPosition(0);
            if (rCharacter_.Contains(vTouchPos))
            {
                Vector3 vDelta = InputManager.GetCommonDelta();
                
                if (iCharacter_ == CharacterType.eMyoung)
                {

                    // The horizontal delta is halved and negated: a drag of 10 units rotates by -5
                    // degrees about Y.
                    CharacterManager.shared.rotateAroundYMyoung(-vDelta.x * 0.5f);
                }
                else if (iCharacter_ == CharacterType.ePoong)
                {
                    CharacterManager.shared.rotateAroundYPoong(-vDelta.x * 0.5f);
                }
            }
        }
    }

    /// <summary>
    /// Called by name through TimerManager.Add in drawUI two seconds after start, so the string
    /// there must match this method's name.
    /// </summary>
    public void didPlayerDataUpdated()
    {
        bInitialized_ = true;
    }

    //=============================================== 아래는 builder에 의해 호출되는 함수들

    public override void draw()
    {
        base.draw();

        preProcess(TransitionKind.eAlphaScale);
        drawUI();
        postProcess(TransitionKind.eAlphaScale);
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();

        preProcess(TransitionKind.eAlphaScale);
        drawUI();
        postProcess(TransitionKind.eAlphaScale);
    }

    private void drawUI()
    {
        GUI.DrawTexture(rTitleBG_, pTitleBG_);
        // The title bar image and its text share one rect; the text is centred on it by pTitle_.
        LabelShadow(rTitleBG_, GUIManager.GetText("text_plz_select_character"), pTitle_);



        LabelStroked(rNotice_, GUIManager.GetText("text_local_save_notice"), pNotice_);

        if (!bSelectCharacter_)
        {
            if (iCharacter_ == CharacterType.eMyoung)
            {
                GUI.Box(rCharacterInfoBG_, string.Empty, pInfoBG_);
                LabelShadow(rCharacterName_, GUIManager.GetText("myoung_name"), pCharacterName_);
                LabelShadow(rCharacterDesc_, GUIManager.GetText("myoung_desc"), pCharacterDesc_);
                
            }
            else if (iCharacter_ == CharacterType.ePoong)
            {
                GUI.Box(rCharacterInfoBG_, string.Empty, pInfoBG_);
                LabelShadow(rCharacterName_, GUIManager.GetText("poong_name"), pCharacterName_);
                LabelShadow(rCharacterDesc_, GUIManager.GetText("poong_desc"), pCharacterDesc_);
            }

            // The male button maps to Poong and takes pBtnSelected_ while Myoung is current. If
            // Poong is already shown, a press replays showPoong only after the 2 s gate and resets
            // it. Otherwise it switches to Poong at once. The button is disabled while a popup is
            // up or after start.
            if (Button(rMale_, string.Empty, iCharacter_ == CharacterType.ePoong ? pMale_ : pBtnSelected_, bIsPopupOn_ || bHide_))
            {
                if (iCharacter_ == CharacterType.ePoong)
                {
                    if (fSelectTimer_ > 2.0f)
                    {
                        fSelectTimer_ = 0;
                        CharacterManager.shared.showPoong();
                    }
                }
                else
                {
                    iCharacter_ = CharacterType.ePoong;
                    CharacterManager.shared.showPoong();
                }
            }
            // The label is drawn over the text-less button so the text sits on the button image.
            LabelShadow(rMale_, GUIManager.GetText("text_male"), pGenderText_);

            // Mirror of the male button for Myoung, with the same 2 s replay gate.
            if (Button(rFemale_, string.Empty, iCharacter_ == CharacterType.eMyoung ? pFemale_ : pBtnSelected_, bIsPopupOn_ || bHide_))
            {
                if (iCharacter_ == CharacterType.eMyoung)
                {
                    if (fSelectTimer_ > 2.0f)
                    {
                        fSelectTimer_ = 0;
                        CharacterManager.shared.showMyoung();
                    }
                }
                else
                {
                    iCharacter_ = CharacterType.eMyoung;
                    CharacterManager.shared.showMyoung();
                }
            }
            LabelShadow(rFemale_, GUIManager.GetText("text_female"), pGenderText_);

            if (bShowNameInputBox_)
            {
                GUI.DrawTexture(rNickname_, pNicknameBG_);
                // Placeholder: the style's text colour becomes grey just for this label and is
                // then restored, because the text field below reuses the same style.
                if (string.IsNullOrEmpty(sNickname_))
                {
                    pNickname_.normal.textColor = GUIManager.ColorFromHex("888888");
                    GUI.Label(rNickname_, GUIManager.GetText("text_enter_nickname"), pNickname_);
                    pNickname_.normal.textColor = GUIManager.ColorFromHex("0d161d");
                }

                // The field returns the raw edited text every frame; it is cleaned before being
                // accepted.
                string newNick = GUI.TextField(rNickname_, sNickname_, pNickname_);
                newNick = newNick.Replace("\n", string.Empty); // remove enter
                newNick = newNick.Replace("\t", string.Empty); // remove tab

                // removing invalid char
                newNick = Regex.Replace(newNick, "[^a-zA-Z0-9一-龥]", string.Empty);
                // By now the regex has kept only ASCII letters, digits and characters in the 一-龥
                // range, so typing "ab c!" leaves "abc". This measures the cleaned text's width.
                Vector2 vNickNameSize = pNickname_.CalcSize(new GUIContent(newNick));

                // An edit is kept only if the cleaned text fits the box minus 20 design units of
                // padding; otherwise the previous nickname stays, which caps the length.
                if (vNickNameSize.x <= rNickname_.width - GUIManager.GetX(20, Anchor.eUL))
                {
                    sNickname_ = newNick;
                }

                // While the nickname is empty, everything up to the restore below is dimmed, and
                // the select button is also disabled.
                Color cOrgGUIColor = GUI.color;
                if (string.IsNullOrEmpty(sNickname_))
                {
                    GUI.color *= GUIManager.cDarkDisabledBtn_;
                }

                if (CommonButton(rBtn_1_, GUIManager.GetText("text_select_character"), Btn.eA01, bIsPopupOn_ || bHide_ || string.IsNullOrEmpty(sNickname_)))
                {
                    // A forbidden word sets the warning state before the popup is added and keeps
                    // the player in the browsing phase.
                    if (GUIManager.ContainsForbidden(sNickname_))
                    {
                        WarningPopupScene.iState_ = WarningState.eContainsForbidden;
                        SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup);
                    }
                    else
                    {
                        bSelectCharacter_ = true;
                        if (iCharacter_ == CharacterType.ePoong)
                        {
                            CharacterManager.shared.selectPoong();
                        }
                        else if (iCharacter_ == CharacterType.eMyoung)
                        {
                            CharacterManager.shared.selectMyoung();
                        }
                    }
                }

                GUI.color = cOrgGUIColor;
            }
            else 
            {
                // Without the name box, no nickname is needed to select.
                if (CommonButton(rBtn_1_, GUIManager.GetText("text_select_character"), Btn.eA01, bIsPopupOn_ || bHide_))
                {
                    bSelectCharacter_ = true;
                    if (iCharacter_ == CharacterType.ePoong)
                    {
                        CharacterManager.shared.selectPoong();
                    }
                    else if (iCharacter_ == CharacterType.eMyoung)
                    {
                        CharacterManager.shared.selectMyoung();
                    }
                }
            }

            // Both arrows do the same thing: toggle to the other character with no timer gate;
            // they are disabled only by a popup.
            if (Button(rArrowLeft_, string.Empty, pArrowLeft_, bIsPopupOn_))
            {
                if (iCharacter_ == CharacterType.ePoong)
                {
                    iCharacter_ = CharacterType.eMyoung;
                    CharacterManager.shared.showMyoung();
                }
                else
                {
                    iCharacter_ = CharacterType.ePoong;
                    CharacterManager.shared.showPoong();
                }
            }

            if (Button(rArrowRight_, string.Empty, pArrowRight_, bIsPopupOn_))
            {
                if (iCharacter_ == CharacterType.ePoong)
                {
                    iCharacter_ = CharacterType.eMyoung;
                    CharacterManager.shared.showMyoung();
                }
                else
                {
                    iCharacter_ = CharacterType.ePoong;
                    CharacterManager.shared.showPoong();
                }
            }
        }
        else
        {
            // Confirmed phase: the balloon rect depends on which character is shown.
            if (iCharacter_ == CharacterType.ePoong)
            {
                GUI.DrawTexture(rPoongBalloon_, pBalloonBG_);
                GUI.Label(rPoongBalloonText_, GUIManager.GetText("text_start_msg"), pBalloonText_);
            }
            else if (iCharacter_ == CharacterType.eMyoung)
            {
                GUI.DrawTexture(rMyoungBalloon_, pBalloonBG_);
                GUI.Label(rMyoungBalloonText_, GUIManager.GetText("text_start_msg"), pBalloonText_);
            }

            // Repick only returns to browsing; the chosen character and nickname are kept.
            if (CommonButton(rBtn_2_1_, GUIManager.GetText("text_repick"), Btn.eA03, bIsPopupOn_ || bHide_))
            {
                bSelectCharacter_ = false;
            }

            if (CommonButton(rBtn_2_2_, GUIManager.GetText("text_start"), Btn.eA01, bIsPopupOn_ || bHide_))
            {
                bHide_ = true;
                fTime_ = 0;
                // Character and nickname go into PlayerManager before initPlayerData runs, so it
                // runs with them.
                PlayerManager.shared.bSetCharacter_ = true;
                PlayerManager.shared.setCharacter(iCharacter_);
                if (bShowNameInputBox_)
                {
                    PlayerManager.shared.sNickname_ = sNickname_;
                    PluginManager.shared.TDSetNickname(sNickname_);
                }
                PlayerManager.shared.initPlayerData(false);

                // Schedules didPlayerDataUpdated in 2 s, one of the conditions update waits on
                // before leaving.
                TimerManager.Add(gameObject, "didPlayerDataUpdated", 2.0f, null);
                QuestManager.shared.initQuestState();
                QuestManager.shared.CheckAvailable();
                QuestManager.shared.initQuestChallanges();
                QuestManager.shared.checkClearedQuest();
                QuestManager.shared.checkNewQuest();
                FishbookManager.shared.updateFishbookSet();

                Log.Print("------------------ select character : " + iCharacter_ + " " + sNickname_);
            }

            // In this phase the nickname is shown as a plain label with no text field.
            if (bShowNameInputBox_)
            {
                GUI.DrawTexture(rNickname_, pNicknameBG_);
                GUI.Label(rNickname_, sNickname_, pNickname_);
            }

            if (bHide_)
            {
                Color cOldGUIColor = GUI.color;
                // Cover alpha rises as fTime_ times 0.5, reaching full at 2 s, the same point
                // update's time check opens. For example, at 1 s the cover is half transparent.
                GUI.color *= new Color(1, 1, 1, Mathf.Min(1.0f, fTime_ * 0.5f));
                GUI.DrawTexture(rCoverBG_, pCoverBG_);
                GUI.color = cOldGUIColor;
            }
        }
    }
}
