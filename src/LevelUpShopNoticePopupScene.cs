/*
 * Shows the level-up shop notice popup, whose message and buttons depend on the static iType_,
 * which a caller sets before adding the popup. The "will close" type offers exit and cancel;
 * exiting hides the treasure popup if there is one, and otherwise loads iTargetSceneID_ or the
 * recent main scene. Any other type shows a success message with an OK button.
 */
using UnityEngine;

public class LevelUpShopNoticePopupScene : UIScene
{
	public static LevelUpShopNoticePopupScene shared;
	/// <summary>
	/// Static so a caller can choose the type before the popup is created.
	/// </summary>
	public static LevelUpShopNoticeType iType_;
	/// <summary>
	/// eNone means exit falls back to the most recent main scene.
	/// </summary>
	public SceneID iTargetSceneID_ = SceneID.eNone;
	
	private GUIStyle pNotice_;
	
	private Rect rOK_ = new Rect();
	private Rect rClose_ = new Rect();
	private Rect rCancel_ = new Rect();
	
    public LevelUpShopNoticePopupScene(){
	}
	
    public override void init(SceneID iID){
        shared = this;
		
		base.init(iID);

		// 팝업
        initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 350, 138, GUIManager.GetText("text_levelupshop"));
		
		pNotice_ = getFontStyle("Nanum", 32, Color.white, TextAnchor.MiddleCenter, true);

		bAllowEscape_ = true;
	}

	public override void release()
    {
        base.release();
	}
	
	public override void setRects()
    {
        base.setRects();
		
		// The OK button spans the full 530 units; close (-265 to -4) and cancel (4 to 265) split
		// it with an 8-unit gap in the middle.
		rOK_ = Ex.MoveRect(GUIManager.GetRectAResize(-265, -118, 530, 94), rPopupBottomBG_, Anchor.eLC);
		rClose_ = Ex.MoveRect(GUIManager.GetRectAResize(-265, -118, 261, 94), rPopupBottomBG_, Anchor.eLC);
		rCancel_ = Ex.MoveRect(GUIManager.GetRectAResize(4, -118, 261, 94), rPopupBottomBG_, Anchor.eLC);
	}
	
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
        // The Escape test sits outside drawPopup's argument, so the key closes the popup even
        // while bIsPopupOn_ is set.
        if (drawPopup(true, bIsPopupOn_) || Input.GetKeyDown(KeyCode.Escape))
		{
			// Close.
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}

		// Compared on every frame, so changing the static type while the popup is open changes
		// what it shows.
		if (iType_ == LevelUpShopNoticeType.eWillClose)
		{
			LabelShadow(rPopupBodyBG_, GUIManager.GetText("levelupshop_will_close_msg"), pNotice_);
		
			if (CommonButton(rClose_, GUIManager.GetText("text_button_out"), Btn.eA01, bIsPopupOn_, 0, 0))
        	{
				// 나가기.
				SFXManager.shared.play(SFXKey.eMenuOK);
				
				if (TreasureTutorialPopupScene.shared != null)
				{
					// 보물상자.
					TreasureTutorialPopupScene.shared.hide();
				}
				else
				{
					// Scene loading happens before hide; the treasure branch does not load any
					// scene.
					if (iTargetSceneID_ == SceneID.eNone)
					{
						SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
					}
					else
					{
						SceneManager.shared.loadScene(iTargetSceneID_);
					}
				}

				hide();
        	}
			
			if (CommonButton(rCancel_, GUIManager.GetText("text_button_cancel"), Btn.eA03, bIsPopupOn_, 0, 0))
        	{
				// 취소.
				SFXManager.shared.play(SFXKey.eMenuOK);

				hide();
        	}
		}
		else
		{
			LabelShadow(rPopupBodyBG_, GUIManager.GetText("levelupshop_success_msg"), pNotice_);
		
			if (CommonButton(rOK_, GUIManager.GetText("text_ok"), Btn.eA03, bIsPopupOn_, 0, 0))
        	{
				// OK.
				SFXManager.shared.play(SFXKey.eMenuOK);

				hide();
        	}
		}
	}
}
