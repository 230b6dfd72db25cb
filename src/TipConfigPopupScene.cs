/*
 * Lets the player switch individual gameplay tips on or off from a popup with a grid of eight
 * toggle buttons. Each toggle reads two ConfigManager flags. The first decides whether the button
 * is active or drawn dimmed and inert. The second picks its style, and a click flips it through
 * the matching setter. When the static bShowDesc2_ is set, a second description line is appended,
 * the popup grows from 360 to 395, and the grid starts lower. OK or the close button hides the
 * popup.
 */
using UnityEngine;

public class TipConfigPopupScene : UIScene
{
	GUIStyle pNotice_;
	Rect rNotice_;
	string sNotice_;
	
	/// <summary>
	/// Read in init for the popup size and text, and in setRects for the button row; set it before
	/// showing. Nothing in this class resets it.
	/// </summary>
	public static bool bShowDesc2_ = false;
	
	Rect rBtnL_;
	Rect rBtnM_;
	Rect rBtnR_;
	float fOffsetY_;

	Rect rBottomBtn_;

	public delegate void SetShow(bool bShow);
	
	public override void init (SceneID iID)
	{
		base.init (iID);
		
		SFXManager.shared.play(SFXKey.eMenuPopup);
		initPopup ("img_pop_top", "img_pop_body", "img_pop_bottom", 102f, bShowDesc2_ ? 395 : 360, (138f), GUIManager.GetText ("text_tip_config_title"), 0f);
		
		pNotice_ = getFontStyle ("Nanum", 34, Color.white, TextAnchor.UpperCenter, true);
		pNotice_.wordWrap = true;
		rNotice_ = Ex.MoveRect(GUIManager.GetRectAResize(-265f, 20f, 530f, 34f, Anchor.eUL), rPopupBodyBG_, Anchor.eUC);
		sNotice_ = GUIManager.GetText ("text_tip_config_desc");
		if (bShowDesc2_) {
			sNotice_ += "\n" + GUIManager.GetText ("text_tip_config_desc2");
		}

		rBottomBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(46, -118, 532, 94, Anchor.eUL), rPopupBottomBG_, Anchor.eLL);

		bAllowEscape_ = true;
	}
	
	public override void release ()
	{
		base.release ();
	}
	
	public override void setRects ()
	{
		base.setRects ();

		rNotice_ = rPopupBodyBG_;
		rNotice_.y += GUIManager.GetY (20f, Anchor.eUL);
		// The 35-unit shift (115 to 150) matches the 35-unit growth of the body (360 to 395) that
		// makes room for the second line.
		float fy = 115;
		
		if(bShowDesc2_)
			fy = 150;
		rBtnL_ = Ex.MoveRect( GUIManager.GetRectAResize(50,fy,170,70,Anchor.eUL),rPopupBodyBG_);
		// The middle button sits at -85 from the upper centre with width 170, so it is centred.
		// The right one starts at +95, leaving a 10-unit gap.
		rBtnM_ = Ex.MoveRect( GUIManager.GetRectAResize(-85,fy,170,70,Anchor.eUL),rPopupBodyBG_, Anchor.eUC);
		rBtnR_ = Ex.MoveRect( GUIManager.GetRectAResize(95,fy,170,70,Anchor.eUL),rPopupBodyBG_, Anchor.eUC);
		
		// The row step is 80 for 70-tall buttons, giving 10 units between rows.
		fOffsetY_ = GUIManager.GetY (80f, Anchor.eUL);
	}

	public override void draw ()
	{
		base.draw ();
		
		preProcess(TransitionKind.eAlphaScale);
		drawUI ();
		postProcess(TransitionKind.eAlphaScale);
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable ();
		
		preProcess(TransitionKind.eAlphaScale);
		drawUI ();
		postProcess(TransitionKind.eAlphaScale);
	}
	
	void drawUI()
	{
		if(drawPopup (false, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide ();
		}

		if (CommonButton (rBottomBtn_, GUIManager.GetText ("OK"), Btn.eA01,bIsPopupOn_)) {
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide ();
		}

		LabelShadow (rNotice_, sNotice_, pNotice_);
		// Local copies are shifted per row, so the stored rects stay at the first row each frame
		// instead of drifting further down.
		Rect rBtnL = rBtnL_;
		Rect rBtnM = rBtnM_;
		Rect rBtnR = rBtnR_;
		// The rows hold three, three and then two toggles; the third row leaves the right slot
		// empty.
		if( drawBtn(rBtnL, ConfigManager.shared.bShownHookingTip_, ConfigManager.shared.bShowHookingTip_, "text_config_hooking"))
		{	
			ConfigManager.shared.setShowHookingTip(!ConfigManager.shared.bShowHookingTip_);
		}
		if( drawBtn(rBtnM, ConfigManager.shared.bShownFightingTip_, ConfigManager.shared.bShowFightingTip_, "text_config_fighting"))
		{
			ConfigManager.shared.setShowFightingTip(!ConfigManager.shared.bShowFightingTip_);
		}
		if( drawBtn(rBtnR, ConfigManager.shared.bShownCounterTip_, ConfigManager.shared.bShowCounterTip_, "text_config_counter"))
		{
			ConfigManager.shared.setShowCounterTip(!ConfigManager.shared.bShowCounterTip_);
		}
		
		rBtnL.y += fOffsetY_;
		rBtnM.y += fOffsetY_;
		rBtnR.y += fOffsetY_;
		
		if( drawBtn(rBtnL, ConfigManager.shared.bShownStunTip_, ConfigManager.shared.bShowStunTip_, "text_config_stun"))
		{
			ConfigManager.shared.setShowStunTip(!ConfigManager.shared.bShowStunTip_);
		}
		if( drawBtn(rBtnM, ConfigManager.shared.bShownRageTip_, ConfigManager.shared.bShowRageTip_, "text_config_rage"))
		{
			ConfigManager.shared.setShowRageTip(!ConfigManager.shared.bShowRageTip_);
		}
		if( drawBtn(rBtnR, ConfigManager.shared.bShownRage2Tip_, ConfigManager.shared.bShowRage2Tip_, "text_config_rage2"))
		{
			ConfigManager.shared.setShowRage2Tip(!ConfigManager.shared.bShowRage2Tip_);
		}
		
		rBtnL.y += fOffsetY_;
		rBtnM.y += fOffsetY_;
		rBtnR.y += fOffsetY_;
		
		if( drawBtn(rBtnL, ConfigManager.shared.bShownRage3Tip_, ConfigManager.shared.bShowRage3Tip_, "text_config_rage3"))
		{
			ConfigManager.shared.setShowRage3Tip(!ConfigManager.shared.bShowRage3Tip_);
		}
		if( drawBtn(rBtnM, ConfigManager.shared.bShownLandingTip_, ConfigManager.shared.bShowLandingTip_, "text_config_landing"))
		{
			ConfigManager.shared.setShowLandingTip(!ConfigManager.shared.bShowLandingTip_);
		}
	}
	
	/// <summary>
	/// Returns true only for an enabled button that was clicked. It uses eA02 when the tip is on
	/// and eA05 when it is off. A disabled button is drawn as eB01 at 70% alpha and its click
	/// result is ignored.
	/// </summary>
	bool drawBtn(Rect rBtn, bool bShown, bool bShow, string sTitle)
	{
		if(bShown)
		{
			if(CommonButton(rBtn, GUIManager.GetText (sTitle), bShow? Btn.eA02:Btn.eA05,bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				return true;
			}
		}
		else
		{
			Color c = GUI.color;
			GUI.color *= new Color (1,1,1,0.7f);
			CommonButton(rBtn, GUIManager.GetText (sTitle), Btn.eB01);
			GUI.color = c;
		}
		return false;
	}
}
