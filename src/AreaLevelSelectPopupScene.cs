/*
 * Offers a normal or hard run of the area in pSelectedArea_, which callers must set before init.
 * init finds the area's hard twin and checks once whether the player's level allows it. drawUI
 * shows both buttons with descriptions and sends clicks to the enter methods, which set the
 * lobby's area level, start fishing and close this popup and any open area-select popup.
 */
using UnityEngine;

public class AreaLevelSelectPopupScene : UIScene
{
	public static AreaLevelSelectPopupScene shared;
	public static AreaData pSelectedArea_;
	public static AreaData pSelectedHardArea_;

	Rect			rNormalBtn_;
	Rect			rHardBtn_;

	GUIStyle		pDesc_;
	Rect			rNormalDesc_;
	Rect			rHardDesc_;

	/// <summary>
	/// Computed once in init from the player's level; enterHardLevel checks the level again at
	/// click time.
	/// </summary>
	bool			bCanEnterHardLevel_;
	int				iLevel_;

	public override void init(SceneID iID)
	{
		shared = this;

		base.init(iID);

		SFXManager.shared.play(SFXKey.eMenuPopup);
		initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 270, 30, GUIManager.GetText("text_select_level"), 0);

		pDesc_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleLeft, true);
		pDesc_.wordWrap = true;

		bCanEnterHardLevel_ = pSelectedArea_.canEnterHardLevel(PlayerManager.shared.iLevel_.iRealValue);
		pSelectedHardArea_ = pSelectedArea_.getHardLevelAreaData();
		// Minimum level of the hard twin, shown in the hard description.
		iLevel_ = pSelectedHardArea_.iMinLevel_;
	}

	public override void release()
	{
		base.release();
	}

	public override void setRects()
	{
		base.setRects();

		rNormalBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(49, 40, 240, 94, Anchor.eUL), rPopupBodyBG_, Anchor.eUL);
		rHardBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(49, 162, 240, 94, Anchor.eUL), rPopupBodyBG_, Anchor.eUL);

		rNormalDesc_ = Ex.MoveRect(GUIManager.GetRectAResize(303, 40, 285, 94, Anchor.eUL), rPopupBodyBG_, Anchor.eUL);
		rHardDesc_ = Ex.MoveRect(GUIManager.GetRectAResize(303, 162, 285, 94, Anchor.eUL), rPopupBodyBG_, Anchor.eUL);
	}

	void drawUI()
	{
		if(drawPopup(false, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}

		if(UIScene.CommonButton(rNormalBtn_, GUIManager.GetText("text_level_normal"), Btn.eA01, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			enterNormalLevel();
		}
		UIScene.LabelShadow(rNormalDesc_,    GUIManager.GetText("text_level_normal_desc"), pDesc_);

		// Points at the normal button during quest 1 or 14.
		if(QuestManager.shared.isCurrQuest(1))
			QuestManager.shared.drawArrow(rNormalBtn_);
		if(QuestManager.shared.isCurrQuest(14))
			QuestManager.shared.drawArrow(rNormalBtn_);

		Color oldColor = GUI.color;

		// The dimming multiplies into GUI.color and is undone after the button, and the lock also
		// goes into the button's flag.
		if(bCanEnterHardLevel_ == false)
			GUI.color *= GUIManager.cDarkDisabledBtn_;

		if(UIScene.CommonButton(rHardBtn_, GUIManager.GetText("text_level_hard"), Btn.eA02, bIsPopupOn_ || bCanEnterHardLevel_ == false))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			enterHardLevel();
		}

		GUI.color = oldColor;

		// bOpen_ on the hard twin picks the level-requirement text or the not-opened text.
		if(pSelectedHardArea_.bOpen_ == true)
			UIScene.LabelShadow(rHardDesc_, GUIManager.GetText("text_level_hard_desc", iLevel_.ToString()), pDesc_);
		else
			UIScene.LabelShadow(rHardDesc_, GUIManager.GetText("text_level_hard_not_opened_desc"), pDesc_);
	}

	public override void draw()
	{
		base.draw();

		preProcess();
		drawUI();
		postProcess();
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable();

		preProcess();
		drawUI();
		postProcess();
	}

	void enterNormalLevel()
	{
		// Clicks are ignored once the popup is hiding, so fishing starts only once.
		if(bIsHiding_ == false)
		{
			hide();
			LobbyScene.shared.iAreaLevel_ = AreaLevel.eNormal;
			LobbyScene.shared.goFishing();

			if(AreaSelectPopupScene.shared != null)
				AreaSelectPopupScene.shared.hide();
		}
	}

	void enterHardLevel()
	{
		// The check uses the player's current level instead of relying on the value cached in
		// init.
		if(bIsHiding_ == false && pSelectedArea_.canEnterHardLevel(PlayerManager.shared.iLevel_.iRealValue) == true)
		{
			hide();
			LobbyScene.shared.iAreaLevel_ = AreaLevel.eHard;
			// The hard level is fished in the area's hard twin.
			AreaManager.SetArea(pSelectedHardArea_);
			LobbyScene.shared.goFishing();

			if(AreaSelectPopupScene.shared != null)
				AreaSelectPopupScene.shared.hide();
		}
	}
}
