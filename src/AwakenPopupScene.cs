/*
 * Runs the gear awakening popup as a small state machine held in the static iState_. In eWait it
 * shows the smith, the gear's stats, the blueprint and material costs, and a button that goes to
 * the shop, does nothing, or starts the awakening depending on what the player owns. In eAwakening
 * the update tick fills a gauge; when it reaches its end, awaken() spends the materials, advances
 * the gear, saves the inventory and moves to eResultWait, where a white flash fades in and out
 * over the result card before eActionSuccess. Confirming returns to eWait, or hands the gear to
 * the enchant popup once no further awakening is needed. setGear must run before drawing, because
 * every draw path reads pGear_ and its awaken data.
 */
using UnityEngine;

public class AwakenPopupScene : UIScene
{
	/// <summary>
	/// Static, so the state outlives the instance and can be set from outside before the popup
	/// opens, as drawResultBottom does for EnchantPopupScene.iState_.
	/// </summary>
	public static AwakenPopupState iState_ = AwakenPopupState.eWait;

	public Gear pGear_;

	/// <summary>
	/// Guards the one-time stat report in drawResultWait; awaken() clears it for each new result.
	/// </summary>
	private bool bDidUpdateStat_ = false;
	/// <summary>
	/// Set true by didUpdateAwaken after the gear is advanced; while false, update holds iFrame_ at
	/// 50 in eResultWait so the result cannot pass the flash peak.
	/// </summary>
	private bool bDidUpdateAwaken_ = false;

	/// <summary>
	/// Raised for one draw when the gauge hits exactly 303, so awaken() runs once.
	/// </summary>
	private bool bIsClosed_ = false;
	/// <summary>
	/// Gauge progress in ticks of 3 from 0 up to 306; drawAction divides it by 306 for the bar
	/// width and also uses it to drive the text and effect frames.
	/// </summary>
	private float fCraftGuageAnim_ = 0;

	private GUIStyle pNPCBG_;
	private Texture2D pNPC_;
	private Texture2D pNPCSucc_;
	private Rect rNPCBG_;
	private Rect rNPC_;
	private Rect rNpcWorking_;
	private Rect rNPCSucc_;

	private GUIStyle pGaugeBG_;
	private GUIStyle pGauge_;
	private GUIStyle pGaugeLighten_;
	private GUIStyle pWorking_;
	private Rect rGauge_;

	string sTargetStepHead_ = string.Empty;
	string sTargetStepTail_ = string.Empty;

	private GUIStyle pPriceNotice_;
	private Rect rPriceNotice_;

	private Rect rButton_;
	private Rect rButton11_;

	private GUIStyle pShopTitle_;
	private GUIStyle pPrevStep_;
	private GUIStyle pNextStep_;
	private Rect rShopTitle_;
	private Rect rPrevStep_;
	private Rect rNextStep_;

	private GUIStyle pItemInfoBG_;
	private Texture2D pItemSlot_;
	private Texture2D pTagEqiupped_;
	private Texture2D pTagSet_;
	private GUIStyle pReinforceStep_;
	private Rect rItemInfoBG_;
	private Rect rItemBG_;
	private Rect rItemImg_;
	private Rect rItemTag_;
	private Rect rReinforceStep_;

	private GUIStyle pMaterialBG_;
	private GUIStyle pCostTitle_;
	private GUIStyle pMaterialSlot_;
	private GUIStyle pMaterialName_;
	private Rect rMaterialBG_;
	private Rect rCostTitle_;
	private Rect rMaterialSlot_;
	private Rect rBluePrintSlot_;
	private Rect rMaterial_;
	private Rect rMaterialName_;

	private GUIStyle pItemName_;
	private GUIStyle pStatName_;
	private GUIStyle pStatValue_;
	private GUIStyle pStatDiff_;
	private Rect rItemName_;
	private Rect rItemInfo_;
	private Vector3 vOffset_;

	private Texture2D pWhiteBG_;
	private GUIStyle pResultTopBG_;
	private GUIStyle pResultBodyBG_;
	private GUIStyle pResultTitle_;
	private GUIStyle pResultItemName_;
	private Rect rResultTopBG_;
	private Rect rResultBodyBG_;
	private Rect rResultItemName_;
	private Rect rResultItem_;

	private string sAwakenAction_;

	private Texture2D pBodyLine_;
	private Rect rBodyLine_;

	private Texture2D pEffect_;
	private Rect rEffect_;

	private Tooltip pToolTip_;


	/// <summary>
	/// Horizontal gap between material slots; with iSlotSize_ it sets the 182-unit step between
	/// slot origins.
	/// </summary>
	private int iMaterialSpace_ = 100;
	private int iSlotSize_ = 82;
	bool bHasEnoughMaterial_ = false;
	bool bHasBlueprint_ = false;

	/// <summary>
	/// Direction flag for the gauge highlight pulse; drawAction recomputes it from each new alpha.
	/// </summary>
	bool LightenOrNot_ = true;
	float fLerp_;
	/// <summary>
	/// Accumulator for the fixed 0.025 s tick in update, which gives about 40 ticks a second.
	/// </summary>
	float Time_ = 0.0f;
	/// <summary>
	/// Seconds within the current one-second pulse cycle, always wrapped back into [0, 1).
	/// </summary>
	float fAnimTime_ = 0.0f;

	/// <summary>
	/// Tick counter that drives the result flash timing; reset to 0 when awakening starts and when
	/// awaken() finishes.
	/// </summary>
	int iFrame_ = 0;


	public AwakenPopupScene()
	{
	}

	/// <summary>
	/// The static reference lets other code reach the live popup, the same way drawResultBottom
	/// reaches EnchantPopupScene.shared right after adding that popup.
	/// </summary>
	public static AwakenPopupScene shared = null;
	public override void init (SceneID iID)
	{
		AwakenPopupScene.shared = this;

		base.init (iID);

		SFXManager.shared.play(SFXKey.eMenuPopup);

		initPopup(
				"img_pop_top",
				"img_pop_body",
				"img_pop_bottom",
				102f, 762f, 188f,
				GUIManager.GetText("awaken"),
				0
			);

		pNPCBG_ = getTexStyle("img_special_bg", new RectOffset(29,29,0,0));
		pNPC_ = getTexture("npc_smith_1");
		pNPCSucc_ = getTexture("npc_smith_4");

		pBodyLine_ = getTexture("img_line");

		pShopTitle_ = getFontStyle("Nanum", 35.0f, Color.white, TextAnchor.UpperLeft, true );
		pPrevStep_ = getFontStyle("Nanum", 30.0f, Color.white, TextAnchor.MiddleLeft, true );
		pNextStep_ = getFontStyle("Nanum", 40.0f, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleLeft, true );
		pPriceNotice_ = getFontStyle("Nanum", 20.0f, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleCenter, true );

		pItemInfoBG_ = getTexStyle("img_list_bg1", new RectOffset(30, 30, 0, 0));
		pItemSlot_ = getTexture("shop_thumbg_nm");
		pItemName_ = getFontStyle("Nanum", 28.0f, Color.white, TextAnchor.MiddleLeft, true);
		pStatName_ = getFontStyle("Nanum", 20.0f, Color.white, TextAnchor.MiddleLeft, true );
		pStatName_.wordWrap = true;
		pStatValue_ = getFontStyle("Nanum", 22.0f, Color.white, TextAnchor.MiddleRight, true );
		pStatDiff_ = getFontStyle("Nanum", 22.0f, Color.white, TextAnchor.MiddleLeft, true );
		vOffset_ = new Vector3(GUIManager.GetY(38f, Anchor.eUL), GUIManager.GetY(36f, Anchor.eUL), GUIManager.GetY(57f, Anchor.eUL));
		pTagEqiupped_ = getTexture("thumbg_inven_equip2");
		pTagSet_ = getTexture("lb_set");
		pReinforceStep_ = getFontStyle("Nanum", 22.0f, Color.white, TextAnchor.MiddleLeft, true );

		pMaterialBG_ = getTexStyle("img_list_bg2", new RectOffset(30, 30, 0, 0));
		pCostTitle_ = getFontStyle("Nanum", 24.0f, GUIManager.ColorFromHex("ffd92aff"), TextAnchor.MiddleLeft, true );
		pMaterialSlot_ = getTexStyle("thumbg_bingocomplete_item");
		pMaterialName_ = getFontStyle("Nanum", 20.0f, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperCenter, true);



		pGaugeBG_ = getTexStyle("img_scroll_social_bg", new RectOffset(18, 18, 0 ,0));
		pGauge_ = getTexStyle("img_scroll_social_gage", new RectOffset(18, 18, 0 ,0));
		pGaugeLighten_ = getTexStyle("img_scroll_social_gage2", new RectOffset(18, 18, 0 ,0));
		pWorking_ = getFontStyle("Nanum", 22.0f, Color.white, TextAnchor.MiddleCenter, true );



		pWhiteBG_ = getTexture("common_white");
		pResultTopBG_ = getTexStyle("img_event_bg", new RectOffset(10,10,10,0));
		pResultBodyBG_ = getTexStyle("img_event_bg2", new RectOffset(10,10,0,10));
		pResultTitle_ = getFontStyle("Nanum", 44.0f, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);
		pResultItemName_ = getFontStyle("Nanum", 32.0f, GUIManager.ColorFromHex("303030ff"), TextAnchor.MiddleCenter, true);

		pEffect_ = getTexture("effect_enchant");

		sAwakenAction_ = GUIManager.GetText("reinforce_working");
		pToolTip_ = new Tooltip();
		pToolTip_.init();

	}

	public override void release()
	{
		base.release();
		// The tooltip is created in init and is released here together with the scene.
		pToolTip_.release();
	}

	public override void setRects()
	{
		base.setRects();

		rNPCBG_ = GUIManager.GetRectAResize(27.0f, 0.0f, 618.0f, 279.0f, Anchor.eUL);
		rNPCBG_ = rNPCBG_.MoveRect(rPopupBodyBG_);
		// Insets the NPC panel by 29 units on each side of the popup body, so the width loses 58.
		rNPCBG_.x = rPopupBodyBG_.x + 29f;
		rNPCBG_.width = rPopupBodyBG_.width - 58f;

		rNPC_ = GUIManager.GetRectAResize(30.0f, -30.0f, 225.0f, 300.0f, Anchor.eUL);
		rNPC_ = rNPC_.MoveRect(rNPCBG_);
		
		rBodyLine_ = GUIManager.GetRectAResize(0, 228, 630, 2, Anchor.eUL);
		rBodyLine_ = rBodyLine_.MoveRect(rNPCBG_);

		// Working smith and gauge are placed relative to the screen centre, not the popup, because
		// the awakening view replaces the popup contents.
		rNpcWorking_ = GUIManager.GetRectAResize(-130, -190, 240, 320, Anchor.eMC);
		rGauge_ = GUIManager.GetRectAResize(-161, 100, 322, 44, Anchor.eMC);

		rEffect_ = GUIManager.GetRectAResize(180, -80, 164, 146, Anchor.eUL);
		rEffect_ = rEffect_.MoveRect(rNpcWorking_);

		rShopTitle_ = GUIManager.GetRectAResize(295f, 35f, 400f, 427f, Anchor.eUL);
		rShopTitle_ = rShopTitle_.MoveRect(rPopupBodyBG_);
		rPrevStep_ = GUIManager.GetRectAResize(295f, 140f, 400f, 44f, Anchor.eUL);
		rPrevStep_ = rPrevStep_.MoveRect(rPopupBodyBG_);
		// Starts at the same spot as rPrevStep_; setGear moves its x past the measured width of
		// the head text so the two labels read as one line.
		rNextStep_ = GUIManager.GetRectAResize(295f, 140f, 400f, 44f, Anchor.eUL);
		rNextStep_ = rNextStep_.MoveRect(rPopupBodyBG_);

		rItemInfoBG_ = GUIManager.GetRectAResize(0f, 230f, 630f, 200f, Anchor.eUL);
		rItemInfoBG_ = rItemInfoBG_.MoveRect(rPopupBodyBG_);
		rItemInfoBG_.width = rPopupBodyBG_.width;
		rItemBG_ = GUIManager.GetRectAResize(44, 10, 178, 178, Anchor.eUL);
		rItemBG_ = rItemBG_.MoveRect(rItemInfoBG_);
		rItemName_ = GUIManager.GetRectAResize(230, 10, 200, 28f, Anchor.eUL);	// Name
		rItemName_ = rItemName_.MoveRect(rItemInfoBG_);
		rItemInfo_ = GUIManager.GetRectAResize(230f, 60f, 105f, 24f, Anchor.eUL);
		rItemInfo_ = rItemInfo_.MoveRect(rItemInfoBG_);
		// Stat block runs from its left offset to the right edge of the body, less a scaled 279
		// units.
		rItemInfo_.width = rPopupBodyBG_.width - GUIManager.GetX(279, Anchor.eUL);

		rItemTag_ = GUIManager.GetRectAResize(17f, 107f, 44f, 21f, Anchor.eUL);
		rItemTag_ = rItemTag_.MoveRect(rItemBG_);

		rMaterialBG_ = GUIManager.GetRectAResize(0, 430, 630, 200, Anchor.eUL);
		rMaterialBG_ = rMaterialBG_.MoveRect(rPopupBodyBG_);
		rMaterialBG_.width = rPopupBodyBG_.width;
		rCostTitle_ = GUIManager.GetRectAResize(50, 15, 300, 24, Anchor.eUL);
		rCostTitle_ = rCostTitle_.MoveRect(rMaterialBG_);

		// Offsets of 5,5 and a size of −10,−10, combined through AddRect with each slot rect to
		// place the icon inside the slot frame.
		rMaterial_ = GUIManager.GetRectAResize(5, 5, -10, -10, Anchor.eUL);
		rMaterialName_ = GUIManager.GetRectAResize(0f, iSlotSize_+10, iSlotSize_, 50f, Anchor.eUL);

		// Blueprint slot sits centred on the material panel: x is minus half the slot size,
		// measured from its upper centre.
		rBluePrintSlot_ = GUIManager.GetRectAResize(-iSlotSize_/2, 30, iSlotSize_, iSlotSize_, Anchor.eUL);
		rBluePrintSlot_ = rBluePrintSlot_.MoveRect(rMaterialBG_, Anchor.eUC);


		// Fixed 584×922 frame centred on screen; the NPC, title bar, body and confirm button of
		// the result view are laid out inside it.
		Rect layout = GUIManager.GetRectAResize(-292.0f, -461.0f, 584.0f, 922.0f, Anchor.eMC);
		rNPCSucc_ = GUIManager.GetRectAResize(-125, 0, 298, 420, Anchor.eUL);
		rNPCSucc_ = rNPCSucc_.MoveRect(layout, Anchor.eUC);

		rResultTopBG_ = GUIManager.GetRectAResize(0.0f, 420f, 584f, 97.0f, Anchor.eUL);
		rResultTopBG_ = rResultTopBG_.MoveRect(layout);

		rResultBodyBG_ = GUIManager.GetRectAResize(0.0f, 517f, 584f, 301.0f, Anchor.eUL);
		rResultBodyBG_ = rResultBodyBG_.MoveRect(layout);

		rButton11_ = GUIManager.GetRectAResize(0, 828, 584, 95, Anchor.eUL);
		rButton11_ = rButton11_.MoveRect(layout);

		rPriceNotice_ = GUIManager.GetRectAResize(-200f, 25f, 400f, 20, Anchor.eUL);
		// Notice text is centred horizontally on the popup bottom bar.
		rPriceNotice_ = rPriceNotice_.MoveRect(rPopupBottomBG_, Anchor.eUC);

		rButton_ = GUIManager.GetRectAResize(-266, -118, 532, 94, Anchor.eUL);
		rButton_ = rButton_.MoveRect(rPopupBottomBG_, Anchor.eLC);
		
		rResultItem_ = GUIManager.GetRectAResize(-56f, 80f, 112f, 112f, Anchor.eUL);
		rResultItem_ = rResultItem_.MoveRect(rResultBodyBG_, Anchor.eUC);
		rResultItemName_ = GUIManager.GetRectAResize(-66f, 205f, 132f, 32f, Anchor.eUL);
		rResultItemName_ = rResultItemName_.MoveRect(rResultBodyBG_, Anchor.eUC);
	}

	/// <summary>
	/// Called again by didUpdateAwaken after each awakening, so strings, slot layout and the cached
	/// conditions follow the gear's new step.
	/// </summary>
	public void setGear(Gear pGear)
	{
		pGear_ = pGear;

		Awaken pAwaken = pGear_.pAwaken_;
		// Materials must be loaded before their count sets the slot layout and before
		// checkConditions reads them.
		pAwaken.data.loadMaterials();

		if (pAwaken.hasNextStep())
		{
			// Builds two labels from the current awaken level n: head "n step →" in the white
			// style and tail "n+1 step" in the yellow one.
			sTargetStepHead_ = pGear_.iAwaken_.iRealValue + GUIManager.GetText("awaken_step") + " "+GUIManager.GetText("text_arrow")+" ";
			sTargetStepTail_ = (pGear_.iAwaken_.iRealValue+1) + GUIManager.GetText("awaken_step");
		}
		else
		{
			// At the last step only the head becomes "MAX"; the tail is not reassigned here.
			sTargetStepHead_ = "MAX";
		}
		rNextStep_.x = pPrevStep_.CalcSize(new GUIContent(sTargetStepHead_)).x + rPrevStep_.x;

		int iMaterialCount = pAwaken.data.pMaterials_.Count;
		// Centres a row of slots 182 units apart: the start is −91·(n−1) − 41. For 3 materials
		// that is −223, giving slots at −223, −41 and 141, so the middle slot's centre lands on 0.
		int iStartX = (-(iSlotSize_+iMaterialSpace_)/2*(iMaterialCount-1)) - iSlotSize_/2;

		rMaterialSlot_ = GUIManager.GetRectAResize(iStartX, 180, iSlotSize_, iSlotSize_, Anchor.eUL);
		rMaterialSlot_ = rMaterialSlot_.MoveRect(rMaterialBG_, Anchor.eUC);

		checkConditions();

		// The step label sits higher on equipped items, leaving room for the equipped tag drawn
		// over the slot.
		if (PlayerManager.shared.isEquippedItem(pGear_))
		{
			rReinforceStep_ = GUIManager.GetRectAResize(17f, -65f, 100f, 20f, Anchor.eUL);
		}
		else
		{
			rReinforceStep_ = GUIManager.GetRectAResize(17f, -35f, 100f, 20f, Anchor.eUL);
		}
		rReinforceStep_ = rReinforceStep_.MoveRect(rItemBG_, Anchor.eLL);

		// Set items lift the label a further 27 scaled units, clear of the set tag.
		if (pGear_.data.isSet())
		{
			rReinforceStep_.y -= GUIManager.GetY(27.0f, Anchor.eUL);
		} 
	}

	/// <summary>
	/// Caches the two checks so each GUI pass reads flags instead of querying inventory; refreshed
	/// by setGear and on entering eWait.
	/// </summary>
	private void checkConditions()
	{
		bHasEnoughMaterial_ = pGear_.pAwaken_.hasEnoughMaterials();
		bHasBlueprint_ = pGear_.pAwaken_.hasBlueprint();
	}

	private void drawWait()
	{
		// Escape counts as a close press; a close plays the OK sound and hides the popup.
		if (drawPopup(true, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)) == true)
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}

		GUI.Box(rNPCBG_, string.Empty, pNPCBG_);
		GUI.DrawTexture(rNPC_, pNPC_);
		GUI.DrawTexture(rBodyLine_, pBodyLine_);

		LabelShadow(rShopTitle_, GUIManager.GetText("awaken_ment"), pShopTitle_);
		LabelShadow(rPrevStep_, sTargetStepHead_, pPrevStep_);
		LabelShadow(rNextStep_, sTargetStepTail_, pNextStep_);

		drawItemInfo();
		drawMaterials();
		drawWaitBottom();
	}

	private void drawWaitBottom()
	{
		string sNotice = string.Empty;

		// Missing materials take priority over a missing blueprint, for both the notice and the
		// button.
		if (!bHasEnoughMaterial_)
		{
			sNotice = GUIManager.GetText("not_enough_material_for_awaken");
		}
		else if (!bHasBlueprint_)
		{
			sNotice = GUIManager.GetText("not_enough_blueprint_for_awaken");
		}
		else
		{
			sNotice = GUIManager.GetText("ready_to_awaken");
		}


		LabelShadow(rPriceNotice_, sNotice, pPriceNotice_);

		if (!bHasEnoughMaterial_)
		{
			Color save = GUI.color;
			GUI.color *= GUIManager.cDarkDisabledBtn_;
			// Drawn dimmed, and pressing it does nothing.
			if (CommonButton(rButton_, GUIManager.GetText("do_awaken"), Btn.eA02, bIsPopupOn_) == true)
			{
			}
			GUI.color = save;

		}
		else if (!bHasBlueprint_)
		{
			if (CommonButton(rButton_, GUIManager.GetText("text_button_goshop"), Btn.eA01, bIsPopupOn_) == true)
			{
				SFXManager.shared.play(SFXKey.eMenuOK);

				hide();

				// Sets the shop tab before loading the shop scene so it opens on that tab.
				ShopScene.iState_ = ShopState.eEtc;
				SceneManager.shared.loadScene(SceneID.eShop);
			}
		}
		else
		{
			if (CommonButton(rButton_, GUIManager.GetText("do_awaken"), Btn.eA02, bIsPopupOn_) == true)
			{
				SFXManager.shared.play(SFXKey.eMenuOK);

				setState(AwakenPopupState.eAwakening);

				// Restarting the gauge and frame counter here is required: update keeps advancing
				// both in every state, so without it the gauge would start full and never hit 303.
				fCraftGuageAnim_ = 0.0f;
				iFrame_ = 0;
			}
		}
	}

	void drawAction()
	{
		// Restarts the loop sound whenever it is not playing, so it keeps running for the whole
		// fill.
		if (SFXManager.shared.isPlaying(SFXKey.eSmithProgress) == false)
		{
			SFXManager.shared.play(SFXKey.eSmithProgress);
		}

		GUI.DrawTexture(rNpcWorking_, pNPC_);

		GUI.Box(rGauge_, string.Empty, pGaugeBG_);
		// Width scales with progress, with a floor of 10% so the bar is visible at 0; at 153 it is
		// half of 322.
		GUI.Box(GUIManager.GetRectAResize(-161, 100, 322 * Mathf.Max(0.1f,(fCraftGuageAnim_/306.0f)), 44, Anchor.eMC), string.Empty, pGauge_);

		Color save = GUI.color;
		// The alpha is fAnimTime_ or 1 − fAnimTime_ depending on the flag, and the flag is then
		// set from whether that alpha is at most 0.5.
		if (LightenOrNot_ == true)
		{
			fLerp_ = Mathf.Lerp(0.0f, 1.0f, fAnimTime_);
		}
		else
		{
			fLerp_ = Mathf.Lerp(1.0f, 0.0f, fAnimTime_);
		}
		
		if (fLerp_ <= 0.5f)
		{
			LightenOrNot_ = true;
		}
		else
		{
			LightenOrNot_ = false;
		}

		GUI.color = new Color(1.0f, 1.0f, 1.0f, fLerp_);
		GUI.Box(GUIManager.GetRectAResize(-161, 100, 322 * Mathf.Max(0.1f,(fCraftGuageAnim_/306.0f)), 44, Anchor.eMC), string.Empty, pGaugeLighten_);
		GUI.color = save;

		// Reveals the working text one character at a time and wraps: for a 10-character text each
		// character takes 303/10 = 30 units, so at 150 the label shows 150/30 % 10 = 5 characters.
		GUI.Label(rGauge_, sAwakenAction_.Substring(0 , ((int)fCraftGuageAnim_ / (303/sAwakenAction_.Length)) % sAwakenAction_.Length), pWorking_);

		// Picks one of 9 cells of a 3×3 effect sheet, changing every 7 units. Texture coordinates
		// start at the bottom, so row 0 uses y = 2/3; at 70, slice 1 gives (1/3, 2/3).
		int iSlice = (int)(fCraftGuageAnim_/7)%9;
		float fX = ((float)(iSlice%3) / 3.0f);
		float fY = (2.0f/3.0f) - ((float)(iSlice/3) / 3.0f);
		GUI.DrawTextureWithTexCoords(rEffect_, pEffect_, new Rect(fX, fY, 1.0f/3.0f, 1.0f/3.0f));

		// 303 is reached exactly because the value only grows in steps of 3 from 0. Adding 0.1
		// breaks the equality, so repeated GUI passes in the same frame do not call awaken()
		// again.
		if (fCraftGuageAnim_ == 303.0f)
		{
			bIsClosed_ = true;
			fCraftGuageAnim_ += 0.1f;
		}
		

		if (bIsClosed_ == true)
		{
			SFXManager.shared.stop(SFXKey.eSmithProgress);

			awaken();

			bIsClosed_ = false;
		}
	}

	private void drawResultWait()
	{
		Gear pGear = pGear_;

		Color save = GUI.color;
		// Frames 0–49 fade a full-screen white overlay in (alpha frame/50); frames 50–99 fade it
		// back out.
		if (iFrame_ < 50)
		{
			GUI.color = GUI.color * new Color(1.0f, 1.0f, 1.0f, ((float)iFrame_)/50.0f);
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), pWhiteBG_);
		}
		else if (iFrame_ < 100)
		{
			GUI.color = GUI.color * new Color(1.0f, 1.0f, 1.0f, 1.0f-((float)iFrame_-50.0f)/50.0f);
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), pWhiteBG_);
		}
		GUI.color = save;

		// The result card appears behind the flash from frame 51, once the white is at its peak.
		if (iFrame_ > 50)
		{
			drawResult();
			if (bDidUpdateStat_ == false)
			{
				bDidUpdateStat_ = true;
				// Reported once per result, guarded by bDidUpdateStat_.
				StatManager.shared.sendStatInfo("awaken", pGear, 1);
			}
		}
		
		// At 110 ticks, about 2.75 s, the flash is done and the plain result view takes over.
		if (iFrame_ >= 110)
		{
			setState(AwakenPopupState.eActionSuccess);
		}
	}

	void drawResult()
	{
		Gear pGear = pGear_;

		GUI.DrawTexture(rNPCSucc_, pNPCSucc_);

		GUI.Box(rResultTopBG_, string.Empty, pResultTopBG_);
		LabelShadow(rResultTopBG_, GUIManager.GetText("awaken_success"), pResultTitle_);

		GUI.Box(rResultBodyBG_, string.Empty, pResultBodyBG_);

		GUI.Box(rResultItem_, string.Empty, pGear.data.pInvenImg_);

		// Shows the step just left and the new one; after awaken() the data holds the new step, so
		// iStep_ 3 reads "2 step → 3 step".
		string sStep = string.Concat((pGear.pAwaken_.data.iStep_ - 1), GUIManager.GetText("awaken_step"), " ", GUIManager.GetText("text_arrow"), pGear.pAwaken_.data.iStep_, GUIManager.GetText("awaken_step"));
		string sName = GUIManager.GetText(pGear.data.sName_);
		GUI.Label(rResultItemName_, sName + " " + sStep, pResultItemName_);

		drawResultBottom();
	}

	void drawResultBottom()
	{
		if (CommonButton(rButton11_, GUIManager.GetText("text_button_confirm"), Btn.eA01, bIsPopupOn_) == true)
		{
			SFXManager.shared.play(SFXKey.eMenuOK);

			// Going back to eWait re-runs checkConditions for the new step's costs.
			setState(AwakenPopupState.eWait);
			// Once no further awakening is needed, the enchant popup is opened on the same gear
			// and this one is closed.
			if (pGear_.pAwaken_.needAwaken() == false)
			{
				EnchantPopupScene.iState_ = EnchantPopupState.eWait;
				SceneManager.shared.addPopupOnMainThread(SceneID.eEnchantPopup, true);
				EnchantPopupScene.shared.setGear(pGear_);
				hide();
			}
		}
	}

	/// <summary>
	/// Order matters: materials are spent before the gear is advanced, and the inventory is saved
	/// before setGear reloads the next step's materials.
	/// </summary>
	private void awaken()
	{
		Gear pGear = pGear_ as Gear;

		bDidUpdateStat_ = false;
		bDidUpdateAwaken_ = false;

		SFXManager.shared.play(SFXKey.eEnchantSuccess);
		useMaterials();

		pGear_.pAwaken_.awaken();

		// Each gear type recalculates its enchant values through its own class after the level
		// change.
		if (pGear.data.iType3_ == ContentTypeDepth3.eRod)
		{
			((Rod)pGear).adjustEnchant();
		}
		else if (pGear.data.iType3_ == ContentTypeDepth3.eReel)
		{
			((Reel)pGear).adjustEnchant();
		}
		else if (pGear.data.iType3_ == ContentTypeDepth3.eLine)
		{
			((Line)pGear).adjustEnchant();
		}

		// Persists the gear inventory after the step and enchant changes.
		PlayerManager.shared.saveInventory(ContentTypeDepth2.eGear);

		didUpdateAwaken();

		setState(AwakenPopupState.eResultWait);
		// Restarts the tick count so the flash in drawResultWait begins from zero alpha.
		iFrame_ = 0;
		
		CharacterManager.shared.setAura(false);
	}


	private void drawItemInfo()
	{
		GUI.Box(rItemInfoBG_, string.Empty, pItemInfoBG_);
		drawItemImage(rItemBG_);
		LabelShadow(rItemName_, pGear_.getColoredLevelName(), pItemName_);
		// Passes the real enchant level and awaken level so the stat block reflects the gear's
		// current values.
		pGear_.drawInfo(pStatName_, pStatName_, pStatValue_, pStatDiff_, rItemInfo_, vOffset_, pGear_.fEnchantedLevel_.fRealValue, pGear_.iAwaken_.iRealValue);
	}

	private void drawItemImage(Rect rItemBG)
	{
		// Recomputed every draw from the slot rect passed in: a 104-unit icon inset 37 units
		// inside the slot.
		rItemImg_ = GUIManager.GetRectAResize(37f, 37f, 104f, 104f, Anchor.eUL);
		rItemImg_ = rItemImg_.MoveRect(rItemBG);

		GUI.DrawTexture(rItemBG, pItemSlot_);
		GUI.Box(rItemImg_, string.Empty, pGear_.data.pInvenImg_);

		if (PlayerManager.shared.isEquippedItem(pGear_))
		{
			GUI.DrawTexture(rItemBG_, pTagEqiupped_);
		}
		
		if (pGear_.data.isSet())
		{
			GUI.DrawTexture(rItemTag_, pTagSet_);
		}

		// The enchant level label is shown only for gear with a level above 0, truncated to a
		// whole number.
		if (pGear_.data.iType2_ == ContentTypeDepth2.eGear && pGear_.fEnchantedLevel_.fViewValue > 0)
		{
			LabelStroked(rReinforceStep_, ((int)pGear_.fEnchantedLevel_.fViewValue).ToString() + GUIManager.GetText("reinforce_step"), pReinforceStep_);
		}
	}

	private void drawMaterials()
	{
		// Title
		string sNextStepName = pGear_.pAwaken_.data.pBlueprint_.data.sName_;

		GUI.Box(rMaterialBG_, string.Empty, pMaterialBG_);
		LabelShadow(rCostTitle_, GUIManager.GetText("need_material"), pCostTitle_);

		// Pressing a slot opens an item tooltip placed under the slot and kept within the panel,
		// 40 units in from each side.
		if (Button(rBluePrintSlot_, string.Empty, pMaterialSlot_, bIsPopupOn_) == true)
		{
			pToolTip_.setItemTooltip(pGear_.pAwaken_.data.pBlueprint_.data,
				rBluePrintSlot_.x + GUIManager.GetX(41, Anchor.eUL), rBluePrintSlot_.y + GUIManager.GetY(95, Anchor.eUL),
				rMaterialBG_.x + GUIManager.GetX(40.0f, Anchor.eUL),
				rMaterialBG_.x + rMaterialBG_.width - GUIManager.GetX(40.0f, Anchor.eUL)
			);
		}

		GUI.Box(rBluePrintSlot_.AddRect(rMaterial_), string.Empty, pGear_.pAwaken_.data.pBlueprint_.data.pInvenImg_);
		// The blueprint label shows the owned count in parentheses under its name.
		LabelShadow(rMaterialName_.MoveRect(rBluePrintSlot_),
			GUIManager.GetText(sNextStepName) + "\n(" + PlayerManager.shared.getItemCountByName(sNextStepName) + ")",
			pMaterialName_
		);



		// Materials
		Rect rMaterialSlot = rMaterialSlot_;
		foreach (Item pItem in pGear_.pAwaken_.data.pMaterials_)
		{
			if (Button(rMaterialSlot, string.Empty, pMaterialSlot_, bIsPopupOn_) == true)
			{
				pToolTip_.setItemTooltip(pItem.data,
						rMaterialSlot.x + GUIManager.GetX(41, Anchor.eUL), rMaterialSlot.y + GUIManager.GetY(95, Anchor.eUL),
						rMaterialBG_.x + GUIManager.GetX(40.0f, Anchor.eUL),
						rMaterialBG_.x + rMaterialBG_.width - GUIManager.GetX(40.0f, Anchor.eUL)
					);
			}

			GUI.Box(rMaterialSlot.AddRect(rMaterial_), string.Empty, pItem.data.pInvenImg_);
			// Material labels read owned / required, using the required count from the awaken
			// data.
			LabelShadow(rMaterialName_.MoveRect(rMaterialSlot),
				GUIManager.GetText(pItem.data.sName_) + "\n" +PlayerManager.shared.getItemCountByName(pItem.data.sName_) + " / " + pItem.iCount_.iRealValue,
				pMaterialName_
			);

			// Advances a local copy, so rMaterialSlot_ keeps the row start for the next GUI pass.
			rMaterialSlot.x += GUIManager.GetX(iMaterialSpace_ + iSlotSize_, Anchor.eUL);
		}

		// Drawn after all slots so the tooltip overlays them.
		pToolTip_.drawTooltip(bIsPopupOn_);
	}

	private void drawGUI()
	{
		// eConfirm has no branch here, so in that state nothing is drawn.
		switch(iState_)
		{
			case AwakenPopupState.eWait:
				drawWait();
				break;
			case AwakenPopupState.eAwakening:
				drawAction();
				break;
			case AwakenPopupState.eResultWait:
				drawResultWait();
				break;
			case AwakenPopupState.eActionSuccess:
				drawResult();
				break;
			default:
				break;
		}
	}

	private void didUpdateAwaken()
	{
		bDidUpdateAwaken_ = true;
		// Re-running setGear refreshes the step text, the slot row and the conditions for the step
		// just reached.
		setGear(pGear_);
	}

	private void useMaterials()
	{
		foreach(Item pMaterial in pGear_.pAwaken_.data.pMaterials_)
		{
			// Each material is queued with its full required count, then the blueprint with a
			// count of 1; subtractItem is called once after all of them are queued.
			PlayerManager.shared.addChangeList(pMaterial, pMaterial.iCount_.iRealValue);
			PluginManager.shared.TDUseItem(pMaterial.data.sName_, pMaterial.iCount_.iRealValue);
		}

		PlayerManager.shared.addChangeList(pGear_.pAwaken_.data.pBlueprint_, 1);
		PluginManager.shared.TDUseItem(pGear_.pAwaken_.data.pBlueprint_.data.sName_, 1);
		PlayerManager.shared.subtractItem();
	}

	private void setState(AwakenPopupState iState)
	{
		iState_ = iState;
		// Only eWait has work on entry: it refreshes the cached conditions; the other states just
		// store the value.
		switch (iState_)
		{
			case AwakenPopupState.eWait:
			{
				checkConditions();
			}
			break;

			case AwakenPopupState.eAwakening:
			{
			}
			break;

			case AwakenPopupState.eResultWait:
			{
			}
			break;

			case AwakenPopupState.eActionSuccess:
			{
			}
			break;

			case AwakenPopupState.eConfirm:
			{
			}
			break;
		}
	}

	public override void draw ()
	{
		base.draw();
		// Both draw paths wrap the same state dispatch in the alpha-scale transition, so the popup
		// looks the same when it is not interactable.
		preProcess(TransitionKind.eAlphaScale);

		drawGUI();

		postProcess(TransitionKind.eAlphaScale);
	}

	public override void drawNotInteractable ()
	{
		base.drawNotInteractable();
		preProcess(TransitionKind.eAlphaScale);

		drawGUI();

		postProcess(TransitionKind.eAlphaScale);
	}

	public override void update (float fTime)
	{
		base.update(fTime);

		// At most one tick runs per update call, however long the frame, so slow frames stretch
		// the animations. The gauge needs 101 ticks, about 2.5 s, to reach 303.
		if (Time_ >= 0.025f)
		{
			// Caps progress at 306, a full bar, so the value stays bounded in every state.
			if (fCraftGuageAnim_ < 306)
			{
				fCraftGuageAnim_ += 3f;
			}
			iFrame_++;

			// Holds the flash at its peak until didUpdateAwaken has set its flag.
			if (iState_ == AwakenPopupState.eResultWait && bDidUpdateAwaken_ == false && iFrame_ > 50)
			{
				iFrame_ = 50;
			}

			Time_ = 0.0f;
		}
		Time_ += Time.deltaTime;
		fAnimTime_ += Time.deltaTime;

		// Wraps the pulse timer so the highlight alpha stays within [0, 1).
		if (fAnimTime_ >= 1.0f)
		{
			fAnimTime_ -= 1.0f;
		}

		pToolTip_.update();
	}
}

public enum AwakenPopupState
{
	eWait,
	eAwakening,
	eResultWait,
	eActionSuccess,
	eConfirm
}
