/*
 * Shows the rage 2 tip popup. Its content stays blank until the static bStart_ becomes true, while
 * fTimer_ runs from init regardless. After 3 s the Next button closes it, and release then marks
 * the tip as seen, moves fishing to eWillRage, shows the rage2 warning effect and sets the scene's
 * rage 2 timer to 3.
 */
using UnityEngine;

public class TutorialRage2PopupScene : UIScene
{
	public static TutorialRage2PopupScene shared = null;
	public float fTimer_ = 0;
	
	public override void init(SceneID iID)
	{
		shared = this;
		base.init(iID);
		
		bCanceled_ = false;
		SFXManager.shared.play(SFXKey.eMenuPopup);
		
		pTitle_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.UpperCenter, true);
		pDesc_ = getFontStyle("Nanum", 26, Color.white, TextAnchor.UpperCenter, true);
		
		pTextBG_ = getTexture("curtain");
		pNPC_ = getTexture("img_news_npc");
		
		// Stops the reel animation while the popup is up.
		CurrRod.shared.stopReelAni();
		
		// Static, so each new popup starts hidden even if an earlier one had been started.
		bStart_ = false;
	}
	
	private Texture2D pTextBG_;
	private Rect rTextBG_ = new Rect();
	
	private GUIStyle pTitle_;
	private GUIStyle pDesc_;
	private Rect rTitle_ = new Rect();
	private Rect rDesc_ = new Rect();
	
	private Rect rBtn_ = new Rect();
	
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
	}
	
	public override void release()
	{
		if (!bCanceled_)
		{
			// Both tip flags are written only on a normal close, so a cancelled popup leaves them
			// as they were.
			ConfigManager.shared.setShowRage2Tip(false);
			ConfigManager.shared.setRage2TipShown();
			FishingManager.shared.setState(FishingState.eWillRage);
			EffectManager.shared.showEffect("rage2_warning");
			FishingScene.shared.fRage2Timer_ = 3;
		}
		base.release();
	}
	
	public static bool bStart_ = false;
	
	public override void update(float fTime)
	{
		if (FishingManager.shared.bPaused_) return;
		
		base.update(fTime);
		
		// Keeps counting while bStart_ is false, so the 3 s lock may already be over when the text
		// appears.
		fTimer_ += Time.deltaTime;
		
		if (!bStart_) return;
	}
	
	private void drawGUI()
	{
		// Nothing is drawn, and no button can be pressed, until bStart_ is set.
		if (!bStart_) return;
		GUI.DrawTexture(rTextBG_, pTextBG_);
		GUI.Label(rTitle_, GUIManager.GetText("text_tutorial_rage2_title"), pTitle_);
		GUI.Label(rDesc_, GUIManager.GetText("text_tutorial_rage2"), pDesc_);
		
		GUI.DrawTexture(rNPC_, pNPC_);
		
		string pTxt = GUIManager.GetText("text_treasure_tutorial_next");
		// At fTimer_ 2.5, CeilToInt(0.5) appends "(1)".
		if (fTimer_ < 3)
			pTxt += "("+Mathf.CeilToInt(3 - fTimer_).ToString()+")";
		
		if (CommonButton(rBtn_, pTxt, fTimer_ < 3 ? Btn.eBlueDisable : Btn.eBlue, bIsPopupOn_ || fTimer_ < 3))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
	}
	
	static bool bCanceled_ = false;
	
	public static void Cancel()
	{
		// The flag is set before hide so that release skips the rage setup.
		bCanceled_ = true;
		if (shared != null) shared.hide();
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
