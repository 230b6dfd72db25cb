/*
 * This settings popup shows on/off toggles for sound, vibration and notifications, a three-way
 * visual quality selector, the client version, and buttons that open terms, credits and help
 * popups. init loads the styles and textures and seeds the notification preference. setRects turns
 * fixed design coordinates into screen rects, most of them offset into the popup body or bottom
 * section. Each frame, drawGUI reads the current settings from the shared managers and writes a
 * change back as soon as a control is clicked. Both draw paths render the same GUI inside a
 * matching preProcess/postProcess pair.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using ICSharpCode.SharpZipLib.Zip;

public class OptionScene : UIScene
{
    /// <summary>
    /// Assigned in init, so it refers to the options scene that was initialised most recently.
    /// </summary>
    public static OptionScene shared;

    Rect rRadioBase_; // 라디오 버튼 컨테이너 
    GUIStyle pOptionName_; // 옵션 이름
    Rect rOptionName_;
	
	Rect rRadioBG_;
	GUIStyle pRadioBGOn_;
	GUIStyle pRadioBGOff_;
	GUIStyle pRadioBtn_;
	/// <summary>
	/// The ON and OFF label boxes are 92 wide, at x 75 and x 167. The thumbs are 99 wide, at x 75
	/// and x 160. Each thumb therefore sits over one half of the 184-wide track that starts at x
	/// 75.
	/// </summary>
	Rect rRadioBtnOn_;
    Rect rRadioBtnOff_;
    Rect rRadioThumbOn_;
    Rect rRadioThumbOff_;
    GUIStyle pRadioText_;

    Rect rQualityBtn_;

    Texture2D pLine_;
    Rect rLine_;

    Rect rVersion_;
    GUIStyle pVersion_;

    GUIStyle pMiddleBtnFont_;
    GUIStyle pSmallBtnFont_;
    Rect rMoreGames_;
    Rect rTermsL_;
    Rect rCredit_;
    
    Rect rButton1_;
    Rect rButton2_;

    public OptionScene()
    {
    }

    public override void init(SceneID iID)
    {
        shared = this;
        base.init(iID);
        initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 657, 138, GUIManager.GetText("text_menu_setting"));
        // Only the left and right borders (28 each) are set on the body style, so those edges keep
        // their size when the body stretches, while top and bottom have no fixed border.
        pPopupBodyBG_.border = new RectOffset(28, 28, 0, 0);
                        
        pOptionName_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleRight, true);

        pRadioBGOn_ = getTexStyle("img_on_bg", new RectOffset(10, 0, 0, 0));
        pRadioBGOff_ = getTexStyle("img_off_bg", new RectOffset(0, 10, 0, 0));

        pRadioText_ = getFontStyle("Nanum", 26, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);


        pRadioBtn_ = getTexStyle("img_button", new RectOffset(10, 10, 0, 0));

        pLine_ = getTexture("img_line2");

        pVersion_ = getFontStyle("Nanum", 18, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperCenter, true);

        pMiddleBtnFont_  = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("ffffffff") , TextAnchor.MiddleCenter, true);
        pSmallBtnFont_  = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("ffffffff") , TextAnchor.MiddleCenter, true);

        bAllowEscape_ = true;
        // Writes 1 only when the key is absent, so a stored value is never overwritten when the
        // popup is opened again.
        if (!PlayerPrefs.HasKey("localnoti"))
        {
            PlayerPrefs.SetInt("localnoti", 1);
        }
    }

    /// <summary>
    /// GetRectAResize converts design coordinates. Rects passed through MoveRect here are placed
    /// inside the body or bottom section. The radio parts and the option name stay relative and are
    /// offset against a row base while drawing.
    /// </summary>
    public override void setRects()
    {
        base.setRects();

        // Row base at (49, 20) inside the body; drawGUI moves a copy of it per column and row.
        rRadioBase_ = GUIManager.GetRectAResize(49, 20, 65, 54, Anchor.eUL);
        rOptionName_ = GUIManager.GetRectAResize(0, 0, 65, 54, Anchor.eUL);

        rRadioBtnOn_ = GUIManager.GetRectAResize(75, 0, 92, 54, Anchor.eUL);
        rRadioBtnOff_ = GUIManager.GetRectAResize(167, 0, 92, 54, Anchor.eUL);
        rRadioThumbOn_ = GUIManager.GetRectAResize(75, 0, 99, 54, Anchor.eUL);
        rRadioThumbOff_ = GUIManager.GetRectAResize(160, 0, 99, 54, Anchor.eUL);
        rRadioBG_ = GUIManager.GetRectAResize(75, 0, 184, 54, Anchor.eUL);

        // First of three 170-wide quality buttons; drawQualityOption places the others to its
        // right.
        rQualityBtn_ = GUIManager.GetRectAResize(49, 168, 170, 64, Anchor.eUL).MoveRect(rPopupBodyBG_);

        rLine_ = GUIManager.GetRectAResize(0, 252, 630, 2, Anchor.eUL).MoveRect(rPopupBodyBG_);
        
        rVersion_ = GUIManager.GetRectAResize(49, 274, 532, 28, Anchor.eUL).MoveRect(rPopupBodyBG_);

        rTermsL_ = GUIManager.GetRectAResize(49, 319, 532, 64, Anchor.eUL).MoveRect(rPopupBodyBG_);
        rCredit_ = GUIManager.GetRectAResize(49, 403, 532, 64, Anchor.eUL).MoveRect(rPopupBodyBG_);

        rMoreGames_ = GUIManager.GetRectAResize(49, 487, 532, 64, Anchor.eUL).MoveRect(rPopupBodyBG_);
        rButton1_ = GUIManager.GetRectAResize(50, 24, 630, 94, Anchor.eUL).MoveRect(rPopupBottomBG_);
        // The two bottom buttons share the bottom width minus 108 scaled units. For example, with
        // a 738-wide bottom at unit scale, (738 - 108) * 0.5 = 315 each.
        rButton1_.width = (rPopupBottomBG_.width - GUIManager.GetX(108)) * 0.5f;

        // Only the y and height of this placement are kept; width and x are overwritten on the
        // next two lines.
        rButton2_ = GUIManager.GetRectAResize(-680, 24, 630, 94, Anchor.eUL).MoveRect(rPopupBottomBG_, Anchor.eUR);
        rButton2_.width = rButton1_.width;
        // Placed 8 units right of the first button. Continuing the example, x = x1 + 315 + 8.
        rButton2_.x = rButton1_.x + rButton1_.width + GUIManager.GetX(8, Anchor.eUL);
    }

    /// <summary>
    /// Hides the scene whenever drawPopup returns true; drawGUI calls this before drawing any
    /// controls.
    /// </summary>
    private void drawOutLine()
    {
        if (drawPopup() == true)
        {
            hide();
        }
    }

    private void drawGUI()
    {
        // rRadioBase_ is relative, so it is offset into the body every frame and follows any
        // change to rPopupBodyBG_.
        Rect rRadioBase = rRadioBase_.MoveRect(rPopupBodyBG_);

        drawOutLine();

        // Left edge of the right-hand column, 303 scaled units left of the body's right edge, so
        // the vibration toggle stays anchored to the right side whatever the body width.
        float fWid = (rPopupBodyBG_.x + rPopupBodyBG_.width) - GUIManager.GetX(303, Anchor.eUL);
        float xx = rRadioBase.x;

        // Sound
        drawBaseOption(rRadioBase, GUIManager.GetText("option_bgm"));
        drawBGMOption(rRadioBase);

        // Vibrate
        rRadioBase.x = fWid;

        drawBaseOption(rRadioBase, GUIManager.GetText("option_vibrate"));
        drawVibrateOption(rRadioBase);

        // Noti, Quality
        rRadioBase.x = xx;
        // The notification row sits 74 units lower, back in the left column.
        rRadioBase.y = rRadioBase.y + GUIManager.GetY(74, Anchor.eUL);

        drawBaseOption(rRadioBase, GUIManager.GetText("option_noti"));
        drawPushOption(rRadioBase);

        // Quality        
        rRadioBase.x = xx;
        rRadioBase.y = rRadioBase.y + GUIManager.GetY(74, Anchor.eUL);

        // The quality buttons use their own rect, rQualityBtn_, not rRadioBase.
        drawQualityOption();
		
		GUI.DrawTexture(rLine_, pLine_);

        LabelShadow(rVersion_, "C : " + DataManager.sClientVersion_, pVersion_);   

        drawHelpDesk2();
		
		if (CommonButton(rCredit_, GUIManager.GetText("CREDIT"), Btn.eC03, isPopupOn(), 0, 0) == true)           
        {
            SFXManager.shared.play(SFXKey.eMenuOK);           
            SceneManager.shared.addPopupOnMainThread(SceneID.eCreditPopup, true);
        }

        // Buttons
		drawButtons();

    }

    /// <summary>
    /// Draws the parts every toggle row shares: the right-aligned name left of the track, the ON
    /// and OFF halves, and their labels. The per-option method then draws the thumb and the click
    /// area on top, so this must run first.
    /// </summary>
    private void drawBaseOption(Rect rBase, string sOptionName)
    {
        GUI.Label(rOptionName_.MoveRect(rBase), sOptionName, pOptionName_);

        GUI.Box(rRadioBtnOn_.MoveRect(rBase), string.Empty, pRadioBGOn_);
        GUI.Box(rRadioBtnOff_.MoveRect(rBase), string.Empty, pRadioBGOff_);

        GUI.Label(rRadioBtnOn_.MoveRect(rBase), "ON", pRadioText_);
        GUI.Label(rRadioBtnOff_.MoveRect(rBase), "OFF", pRadioText_);
    }

    /// <summary>
    /// Draws the thumb over the half that is not the current state and uses the whole 184-wide
    /// track as one invisible button, so any click on it inverts the setting.
    /// </summary>
    private void drawBGMOption(Rect rBase)
    {
        if (BGMManager.shared.isOn() == true)
        {
            GUI.Box(rRadioThumbOff_.MoveRect(rBase), string.Empty, pRadioBtn_);
            if (Button(rRadioBG_.MoveRect(rBase), string.Empty, GUIStyle.none, isPopupOn()) == true)
            {
                // The click sound plays before music and effects are both muted, so it is still
                // heard. This one toggle switches BGM and SFX together.
                SFXManager.shared.play(SFXKey.eMenuOK);
                BGMManager.shared.setOn(false);
                SFXManager.shared.setOn(false);

            }
        }
        else
        {
            GUI.Box(rRadioThumbOn_.MoveRect(rBase), string.Empty, pRadioBtn_);
            if (Button(rRadioBG_.MoveRect(rBase), string.Empty, GUIStyle.none, isPopupOn()) == true)
            {
                // Effects are switched on before the click plays, because a click while SFX is off
                // would be silent.
                SFXManager.shared.setOn(true);
                BGMManager.shared.setOn(true);
                SFXManager.shared.play(SFXKey.eMenuOK);
            }            
        }
    }

    private void drawVibrateOption(Rect rBase)
    {
        // Same toggle pattern, reading and writing the vibration flag on InputManager.
        if (InputManager.bVibration_ == true)
        {
            GUI.Box(rRadioThumbOff_.MoveRect(rBase), string.Empty, pRadioBtn_);
            if (Button(rRadioBG_.MoveRect(rBase), string.Empty, GUIStyle.none, isPopupOn()) == true)
            {
                SFXManager.shared.play(SFXKey.eMenuOK);            
                InputManager.setVibrationOn(false);
            }
        }
        else
        {
            GUI.Box(rRadioThumbOn_.MoveRect(rBase), string.Empty, pRadioBtn_);
            if (Button(rRadioBG_.MoveRect(rBase), string.Empty, GUIStyle.none, isPopupOn()) == true)
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                InputManager.setVibrationOn(true);
            }
        }
    }

    /// <summary>
    /// Effects-only toggle that keeps the same order as drawBGMOption: play, then mute when
    /// switching off, and enable, then play when switching on.
    /// </summary>
    private void drawSFXOption(Rect rBase)
    {
        if (SFXManager.shared.isOn() == true)
        {
            GUI.Box(rRadioThumbOff_.MoveRect(rBase), string.Empty, pRadioBtn_);
            if (Button(rRadioBG_.MoveRect(rBase), string.Empty, GUIStyle.none, isPopupOn()) == true)
            {
                SFXManager.shared.play(SFXKey.eMenuOK);            
                SFXManager.shared.setOn(false);                
            }
        }
        else
        {
            GUI.Box(rRadioThumbOn_.MoveRect(rBase), string.Empty, pRadioBtn_);
            if (Button(rRadioBG_.MoveRect(rBase), string.Empty, GUIStyle.none, isPopupOn()) == true)
            {
                SFXManager.shared.setOn(true);
                SFXManager.shared.play(SFXKey.eMenuOK);
            }
        }
    }    

    /// <summary>
    /// Stores the new alarm setting in ConfigManager first, then calls UpdateNotificationState
    /// after each change.
    /// </summary>
    private void drawPushOption(Rect rBase)
    {
        if (ConfigManager.shared.bAlarmEnabled_ == true)
        {
            GUI.Box(rRadioThumbOff_.MoveRect(rBase), string.Empty, pRadioBtn_);
            if (Button(rRadioBG_.MoveRect(rBase), string.Empty, GUIStyle.none, isPopupOn()) == true)
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                ConfigManager.shared.setAlarmEnabled(false);
                PluginManager.UpdateNotificationState();
            }
        }
        else
        {
            GUI.Box(rRadioThumbOn_.MoveRect(rBase), string.Empty, pRadioBtn_);
            if (Button(rRadioBG_.MoveRect(rBase), string.Empty, GUIStyle.none, isPopupOn()) == true)
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                ConfigManager.shared.setAlarmEnabled(true);
                PluginManager.UpdateNotificationState();
            }
        }
    }

    /// <summary>
    /// Lays out low, medium and high from left to right, each shifted by its width plus 11 units.
    /// With 170-wide buttons at unit scale they start at x, x + 181 and x + 362.
    /// </summary>
    private void drawQualityOption()
    {
        Rect rQuality = new Rect(rQualityBtn_);

        drawQualityBtn(rQuality, VisualQuality.eLow);

        rQuality.x = rQuality.x + rQuality.width + GUIManager.GetX(11, Anchor.eUL);
        drawQualityBtn(rQuality, VisualQuality.eMedium);

        rQuality.x = rQuality.x + rQuality.width + GUIManager.GetX(11, Anchor.eUL);
        drawQualityBtn(rQuality, VisualQuality.eHigh);
    }

    private void drawQualityBtn(Rect rBase, VisualQuality iQuality)
    {
        // The active quality is drawn in the eC01 style and its click result is ignored, so
        // choosing it again does nothing. The other two use eC03 and apply their quality on click.
        if (ConfigManager.shared.iQuality_ == iQuality)
        {
            // The text key comes from the enum name, e.g. VisualQuality.eLow gives "quality_eLow".
            CommonButton(rBase, GUIManager.GetText("quality_" + iQuality.ToString()), Btn.eC01, pMiddleBtnFont_, isPopupOn(), 0, 0);
        }        
        else
        {
            if (CommonButton(rBase, GUIManager.GetText("quality_" + iQuality.ToString()), Btn.eC03, pMiddleBtnFont_, isPopupOn(), 0, 0) == true)
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                ConfigManager.shared.setQuality(iQuality);
            }
        }
    }

    private void drawMoreGames()
    {
        if (CommonButton(rMoreGames_, GUIManager.GetText("show_more_games"), Btn.eC01, pSmallBtnFont_, isPopupOn(), 0, 0) == true)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
        }
    }
	
	private void drawHelpDesk2() 
	{
        if (CommonButton(rTermsL_, GUIManager.GetText("helpdesk_term"), Btn.eC03, pSmallBtnFont_, isPopupOn(), 0, 0) == true)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);           
			// Set to false before the terms popup is added.
			TermsViewPopupScene.bNeedCheck_ = false;
            SceneManager.shared.addPopupOnMainThread(SceneID.eTermsViewPopup, true);
        }
    }

    private void drawButtons()
    {

        if (CommonButton(rButton1_, GUIManager.GetText("help"), Btn.eA01, isPopupOn(), 0, 0) == true)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            SceneManager.shared.addPopup(SceneID.eTipConfigPopup, true);
			TipConfigPopupScene.bShowDesc2_ = false;			
        }

        if (CommonButton(rButton2_, GUIManager.GetText("OK"), Btn.eA01, isPopupOn(), 0, 0) == true)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            hide();            
        }
    }

    /// <summary>
    /// Both draw variants call their base first and wrap drawGUI in the same alpha-scale transition
    /// pair; preProcess and postProcess must stay matched.
    /// </summary>
    public override void draw()
    {
        base.draw();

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
