/*
 * Shows a one-page tip for the potion type held in the static iPotionType_, with the text key
 * built from that enum value's name. The Next button unlocks after 3 s of unpaused time. Closing
 * through hide lets release resume fighting and record the tip as shown for that type, unless
 * Cancel ran first.
 */
using UnityEngine;

public class TutorialPotionPopupScene : UIScene
{
	/// <summary>
	/// Static and not reset by init, so callers set it before the popup opens.
	/// </summary>
	public static PotionType iPotionType_ = PotionType.eStr;
	
	public static TutorialPotionPopupScene shared;
	public float fTimer_ = 0;
	
	public override void init(SceneID iID)
	{
		shared = this;
		base.init(iID);
		
		bCanceled_ = false;
		SFXManager.shared.play(SFXKey.eMenuPopup);
		
		pTip_ = getFontStyle("Nanum", 26, Color.white, TextAnchor.UpperCenter, true);
		
		pNPC_ = getTexture("img_news_npc");
	}
	
	private GUIStyle pTip_;
	private Rect rTip_ = new Rect();
	
	private Rect rBtn_ = new Rect();
	
	private Texture2D pNPC_;
	private Rect rNPC_ = new Rect();
	
	public override void setRects()
	{
		base.setRects();
		
		rTip_ = GUIManager.GetRectAResize(-350,200, 700,50, Anchor.eMC);
		
		rBtn_ = GUIManager.GetRectAResize(-170,-76, 286,66, Anchor.eLC);
		rNPC_ = GUIManager.GetRectAResize(100,-300, 270,300, Anchor.eLC);
	}
	
	public override void release()
	{
		// On cancel none of these run, so the fighting state is not set and the tip is not
		// recorded for this type.
		if (!bCanceled_)
		{
			FishingManager.shared.setState(FishingState.eFighting);
			CharacterManager.shared.showLine();
		
			ConfigManager.shared.setPotionTipShown(iPotionType_);
		}
		
		
		
		base.release();
	}
	
	public override void update(float fTime)
	{
		if (FishingManager.shared.bPaused_) return;
		
		base.update(fTime);
		
		fTimer_ += Time.deltaTime;
	}

	private void drawGUI()
	{
		LabelShadow(rTip_, GUIManager.GetText("text_tutorial_potion_"+iPotionType_.ToString()), pTip_);
		GUI.DrawTexture(rNPC_, pNPC_);

		string pTxt = GUIManager.GetText("text_treasure_tutorial_next");
		// At fTimer_ 0.2, CeilToInt(2.8) appends "(3)".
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
		bCanceled_ = true;
		if (shared != null) shared.hide();
	}
	
	public override void draw()
	{
		base.draw();
		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
		// Drawn after postProcess, so it sits outside the transition calls. drawNotInteractable
		// does not draw it.
		FishingScene.shared.drawRightFighting();
	}
	
	public override void drawNotInteractable()
	{
		base.drawNotInteractable();
		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}
}
