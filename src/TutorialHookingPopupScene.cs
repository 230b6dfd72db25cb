/*
 * Shows a three-step hooking tutorial whose step is kept in iState_, which starts at 1. Steps 1
 * and 2 are text pages that advance with the Next button, and from step 2 on the fishing scene's
 * hook UI is drawn under the text. In step 3, update advances a copy of the first hook pattern and
 * stores its current value in the static iCurrState_, which drawGUI reads. While that value is 5,
 * a blinking hand and touch effects are shown and fTimer_ counts toward the 3 s unlock of the
 * closing button.
 */
using UnityEngine;

public class TutorialHookingPopupScene : UIScene
{
	public static TutorialHookingPopupScene shared = null;
	
	public override void init(SceneID iID)
	{
		shared = this;
		base.init(iID);
		
		bCanceled_ = false;
		SFXManager.shared.play(SFXKey.eMenuPopup);
		
		pHandOn_ = getTexture("finger_aniarea_2_210x282");
		pHandOff_ = getTexture("finger_aniarea_1_210x282");
		
		pNPCBG_ = getTexture("img_ingame_fishfail_npcbg_big");
		pNPC_ = getTexture("img_news_npc");
		
		pNotice_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.UpperLeft, true);
		
		// The tutorial always plays the first pattern of the first hook data set.
		HookPattern hookTut = FishingManager.shared.pHookDatas_[0][0].copy();
		pHookData_ = hookTut;
	}
	
	/// <summary>
	/// Steps 1 and 2 show a Next button and step 3 is the live try-it step. The step number also
	/// picks the text key, so step 3 reads tutorial_hooking_03.
	/// </summary>
	private int iState_ = 1;
	
	public override void setRects()
	{
		base.setRects();
		
		rHandRect_ = GUIManager.GetRectAResize(70,68, 210,282);
		
		rNextBtn_ = GUIManager.GetRectAResize(-170,-76, 286,66, Anchor.eLC);
		rNPCBG_ = GUIManager.GetRectAResize(0,-224, 640,224, Anchor.eLL);
		rNPCBG_.width = Screen.width;
		
		rNPC_ = GUIManager.GetRectAResize(100,-300, 270,300, Anchor.eLC);
		rNotice_ = GUIManager.GetRectAResize(-300,-180, 360,200, Anchor.eLC);
	}
	
	public override void release()
	{
		// A prior Cancel skips the switch to hooking, but the hooking tip flag is cleared either
		// way.
		if (!bCanceled_)
		{
			FishingManager.shared.setState(FishingState.eHooking);
		}
		ConfigManager.shared.setShowHookingTip(false);
		base.release();
	}
	

	public override void update(float fTime)
	{
		if (FishingManager.shared.bPaused_) return;
		
		base.update(fTime);
		
		// This check runs before the pattern is advanced, so it sees last frame's value. Only time
		// spent on pattern value 5 counts toward the 3 s unlock.
		if (iState_ == 3 && iCurrState_ == 5)
			fTimer_ += fTime;
		
		if (iState_ == 3)
		{
			pHookData_.update(fTime, true);
			iCurrState_ = pHookData_.pPatterns_[pHookData_.iCurr_];
		}
		
		if (iState_ == 3 && iCurrState_ == 5)
		{
			int iCurrOn_ = iOn_;
			
			// Flips every 0.2 s. At 1.3 s, 6 % 2 gives 0 (pressed), and at 1.45 s, 7 % 2 gives 1.
			iOn_ = (int)(Time.timeSinceLevelLoad * 5) % 2;
			
			// Effects fire once per blink, on the frame the hand switches to pressed.
			if (iCurrOn_ != iOn_ && iOn_ == 0)
			{
				FishingScene.shared.willAddTouchEffect(new Vector2(rHandRect_.x+GUIManager.GetX(70),rHandRect_.y+GUIManager.GetY(42)));
				FishingScene.shared.willAddStrongTouchEffect(new Vector2(rHandRect_.x+GUIManager.GetX(70),rHandRect_.y+GUIManager.GetY(42)), Color.blue, 2f);
			}
		}
	}
	
	private Texture2D pHandOn_;
	private Texture2D pHandOff_;
	private Rect rHandRect_;
	public HookPattern pHookData_;
	
	private Rect rNextBtn_ = new Rect();
	
	private Texture2D pNPCBG_;
	private Rect rNPCBG_ = new Rect();
	
	private Texture2D pNPC_;
	private Rect rNPC_ = new Rect();
	
	private GUIStyle pNotice_;
	private Rect rNotice_ = new Rect();
	
	/// <summary>
	/// Static, so it keeps the last pattern value between popups until step 3 updates it again.
	/// </summary>
	public static int iCurrState_ = 0;
	private float fTimer_ = 0;
	
	private int iOn_ = 0;
	
	private void drawGUI()
	{
		if (iState_ >= 2)
		{
			FishingScene.shared.drawHookUI(iCurrState_, true);
			FishingScene.shared.pTouchEffects_.draw();
		}
		if (iState_ == 3)
		{
			if (iCurrState_ == 5)
			{
				if (iOn_ == 0)
				{
					GUI.DrawTexture(rHandRect_, pHandOn_);
				}
				else
				{
					GUI.DrawTexture(rHandRect_, pHandOff_);
				}
			}
			else
			{
				GUI.DrawTexture(rHandRect_, pHandOff_);
			}
		}
		
		GUI.DrawTexture(rNPCBG_, pNPCBG_);
		
		GUI.DrawTexture(rNPC_, pNPC_);
		
		LabelShadow(rNotice_, GUIManager.GetText("tutorial_hooking_"+iState_.ToString("00")), pNotice_);
		if (iState_ <= 2)
		{
			if (CommonButton(rNextBtn_, GUIManager.GetText("text_treasure_tutorial_next"), Btn.eNext, bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				++iState_;
			}
		}
		else if (iState_ == 3)
		{
			string pTxt = GUIManager.GetText("text_treasure_tutorial_try");
			// Countdown shown while locked. At fTimer_ 0.4, CeilToInt(2.6) gives "(3)", and at 2.1
			// it gives "(1)".
			if (fTimer_ < 3 && iCurrState_ == 5)
				pTxt += "("+Mathf.CeilToInt(3 - fTimer_).ToString()+")";
			
			if (CommonButton(rNextBtn_, pTxt, fTimer_ < 3 ? Btn.eBlueDisable : Btn.eBlue, bIsPopupOn_ || fTimer_ < 3))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				hide();
			}
		}
	}
	
	static bool bCanceled_ = false;
	
	/// <summary>
	/// The flag is set before hide so that release sees it. With no live instance only the flag is
	/// set, and the next init clears it.
	/// </summary>
	public static void Cancel()
	{
		bCanceled_ = true;
		if (shared != null) shared.hide();
	}
	
	public override void draw()
	{
		// bIsPopup_ is false only while base.draw runs and true for the popup GUI drawn after it.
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
