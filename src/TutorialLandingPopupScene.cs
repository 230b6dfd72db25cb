/*
 * Shows a landing tutorial in which a hand demonstrates repeated presses against a landing HP
 * gauge, kept in static fields so other code can read them. Each press takes 10 HP, and when HP
 * drops below 0 the demo pauses for 1 s and then refills. The Next button unlocks after 3 s of
 * unpaused time. Closing through hide lets release hand the game to the landing state, unless
 * Cancel ran first.
 */
using UnityEngine;

public class TutorialLandingPopupScene : UIScene
{
	public static TutorialLandingPopupScene shared;
	public float fTimer_ = 0;
	
	/// <summary>
	/// Static and not reset in init, so the phase of the press cycle carries over from an earlier
	/// popup.
	/// </summary>
	public static float fHandTimer_ = -1f;
	public static float fLandingHP_ = 100;
	public static float fLandingDamage_ = 10;
	public static float fLandingTimer_ = 3;
	
	public static float fStartTimer_ = 0;
	
	public bool bTouched_ = false;
	
	
	public override void init(SceneID iID)
	{
		shared = this;
		base.init(iID);
		
		bCanceled_ = false;
		SFXManager.shared.play(SFXKey.eMenuPopup);
		
		pTitle_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.UpperCenter, true);
		pDesc_ = getFontStyle("Nanum", 26, Color.white, TextAnchor.UpperCenter, true);
		
		pHandOn_ = getTexture("finger_800_2_210x282");
		pHandOff_ = getTexture("finger_800_1_210x282");
		
		pTextBG_ = getTexture("curtain");
		pNPC_ = getTexture("img_news_npc");
		
		CurrRod.shared.stopReelAni();
		
		// These statics are shared, so init restores them for each new popup.
		fLandingHP_ = 100;
		fLandingDamage_ = 10;
		
		fLandingTimer_ = FishingManager.shared.fLandingTime_;
		
		
		fStartTimer_ = 0;
	}
	
	private Texture2D pTextBG_;
	private Rect rTextBG_ = new Rect();
	
	private GUIStyle pTitle_;
	private GUIStyle pDesc_;
	private Rect rTitle_ = new Rect();
	private Rect rDesc_ = new Rect();
	
	private Rect rBtn_ = new Rect();
	
	private Texture2D pHandOn_;
	private Texture2D pHandOff_;
	private Rect rHandRect_;
	
	private Texture2D pNPC_;
	private Rect rNPC_ = new Rect();
	
	public override void setRects()
	{
		base.setRects();
		
		rTextBG_ = GUIManager.GetRectAResize(0,-310, 0,200, Anchor.eMC);
		rTextBG_.x = 0;
		rTextBG_.width = Screen.width;
		
		rTitle_ = GUIManager.GetRectAResize(-350,-300, 700,50, Anchor.eMC);
		rDesc_ = GUIManager.GetRectAResize(-450,-250, 900,200, Anchor.eMC);
		
		rBtn_ = GUIManager.GetRectAResize(-170,-76, 286,66, Anchor.eLC);
		rNPC_ = GUIManager.GetRectAResize(100,-300, 270,300, Anchor.eLC);
		rHandRect_ = GUIManager.GetRectAResize(70,118 , 380,646);
	}
	
	public override void release()
	{
		// A cancel skips the landing state change, but the landing tip flag is cleared either way.
		if (!bCanceled_)
		{
			FishingManager.shared.setState(FishingState.eLanding);
		}
		ConfigManager.shared.setShowLandingTip(false);
		base.release();
	}
	
	private void drawGUI()
	{
		if (bTouched_)
		{
			GUI.DrawTexture(rHandRect_, pHandOn_);
		}
		else
		{
			GUI.DrawTexture(rHandRect_, pHandOff_);
		}
		GUI.DrawTexture(rTextBG_, pTextBG_);
		LabelShadow(rTitle_, GUIManager.GetText("text_tutorial_landing_title"), pTitle_);
		LabelShadow(rDesc_, GUIManager.GetText("text_tutorial_landing"), pDesc_);
		
		GUI.DrawTexture(rNPC_, pNPC_);
		
		string pTxt = GUIManager.GetText("text_treasure_tutorial_next");
		// At fTimer_ 1.5, CeilToInt(1.5) appends "(2)". The suffix disappears once 3 s have
		// passed.
		if (fTimer_ < 3)
			pTxt += "("+Mathf.CeilToInt(3 - fTimer_).ToString()+")";
		
		if (CommonButton(rBtn_, pTxt, fTimer_ < 3 ? Btn.eBlueDisable : Btn.eBlue, bIsPopupOn_ || fTimer_ < 3))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
	}
	
	public override void update(float fTime)
	{
		if (FishingManager.shared.bPaused_) return;
		
		base.update(fTime);
		
		// Counts Time.deltaTime rather than the fTime argument.
		fTimer_ += Time.deltaTime;
		
		
		// While the pause runs, the rest of update is skipped. When it ends, HP and the landing
		// timer refill and the press cycle restarts.
		if (fStartTimer_ > 0)
		{
			fStartTimer_ -= Time.deltaTime;
			if (fStartTimer_ <= 0)
			{
				fLandingHP_ = 100;
				fLandingTimer_ = FishingManager.shared.fLandingTime_;
			}
			return;
		}
		
		fLandingTimer_ -= Time.deltaTime;
		
		fHandTimer_ += Time.deltaTime;
		
		// Each cycle lasts a little over 0.2 s: the hand is released up to 0.1 s, then pressed
		// until the timer passes 0.2 s and resets.
		if (fHandTimer_ > 0.1f)
		{
			if (!bTouched_)
			{
				// bTouched_ is set just below, so damage applies once per cycle. From 100 HP at 10
				// per press, HP reaches exactly 0 after ten presses and drops below 0 on the
				// eleventh, which starts the 1 s pause.
				fLandingHP_ -= fLandingDamage_;
				if (fLandingHP_ < 0)
				{
					fLandingHP_ = 0;
					fStartTimer_ = 1;
					
					return;
				}
			}
			
			bTouched_ = true;
			FishingScene.shared.willAddTouchEffect(new Vector2(rHandRect_.x+GUIManager.GetX(110),rHandRect_.y+GUIManager.GetX(70)));
			
			if (fHandTimer_ > 0.2f)
			{
				
				fHandTimer_ = 0;
				bTouched_ = false;
				FishingScene.shared.willAddStrongTouchEffect(new Vector2(rHandRect_.x+GUIManager.GetX(110),rHandRect_.y+GUIManager.GetX(70)), Color.blue, 2f);
			}
			
		}
		else
		{
			bTouched_ = false;
		}
	}
	
	
	static bool bCanceled_ = false;
	
	public static void Cancel()
	{
		bCanceled_ = true;
		if (shared != null) shared.hide();
	}
	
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
