/*
 * Runs the gear enchant popup as a small state machine held in the static iState_. In eWait it
 * shows the gear, the materials and gold price, and a cash "enchant now" option; eReinforceAction
 * plays the smith's gauge animation; eResultWait flashes the screen white and reveals the outcome;
 * eActionSuccess and eActionFailedConfirm then keep the result panel up. update drives a 25 ms
 * tick that fills the gauge and counts frames, and draw sends each frame to the method for the
 * current state through drawGUI. When the gauge reaches 303, enchant rolls the outcome, raises the
 * level on success and pays the cost; a failed normal attempt is paid from update once the flash
 * passes frame 50. setGear must run before the wait screen draws, because nearly every draw method
 * reads pGear_ and the flags that checkConditions sets.
 */
using UnityEngine;

public class EnchantPopupScene : UIScene
{
	/// <summary>
	/// Static, so the current state outlives this instance and other scenes can set it before the
	/// popup opens; setState is the in-class way to change it, since it also refreshes the
	/// conditions on eWait.
	/// </summary>
	public static EnchantPopupState		iState_;
	public Gear pGear_;
	
	/// <summary>
	/// Outcome of the latest roll; useMaterials and useGold read it to pick which step's cost data
	/// to charge.
	/// </summary>
	EnchantResult				iResult_;
	/// <summary>
	/// Makes sure the "reinforce" stat is sent only once per result, even though drawResultWait
	/// runs every frame.
	/// </summary>
	bool						bDidUpdateStat_;
	/// <summary>
	/// True once this attempt's costs are paid and the gear is reloaded; enchant clears it, and
	/// update uses it to pay a failed attempt exactly once.
	/// </summary>
	bool						bDidUpdateReinforce_;
	bool						bSuc_;
	/// <summary>
	/// One-shot trigger set in drawAction when the gauge hits 303, so that enchant runs once and
	/// not on every later frame.
	/// </summary>
	bool						bIsClosed_;
	/// <summary>
	/// Set when an attempt is paid in cash; enchant then forces success, didUpdateReinforce charges
	/// cash instead of materials and gold, and useCashForInstant clears it.
	/// </summary>
	bool						bInstant_;
	/// <summary>
	/// Gauge progress in units of 3 per tick, from 0 up to a cap of 306; 303 starts the roll and
	/// 306 is a full bar.
	/// </summary>
	float						fCraftGuageAnim_;

	#region NPC
	GUIStyle					pNPCBG_;
	Texture2D					pNPC_;
	Texture2D					pNPCFail_;
	Texture2D					pNPCSucc_;
	Rect						rNPCBG_;
	Rect						rNPC_;
	Rect						rNpcWorking_;
	Rect						rNPCFail_;
	Rect						rNPCSucc_;
	#endregion

	#region Gauge
	GUIStyle					pGaugeBG_;
	GUIStyle					pGauge_;
	GUIStyle					pGaugeLighten_;
	GUIStyle					pWorking_;
	Rect						rGauge_;
	#endregion

	#region Price
	GUIStyle					pPriceText_;
	GUIStyle					pPriceNotice_;
	Texture2D					pCashIcon_;
	Texture2D					pGoldIcon_;
	GUIStyle					pPrice_;
	Rect						rPriceText_;
	Rect						rIcon_;
	Rect						rPrice_;
	Rect						rButton_;
	Rect						rButton11_;
	Rect						rFailedButton21_;
	Rect						rFailedButton22_;
	#endregion

	string			sTargetStepHead_ = string.Empty;
	string			sTargetStepTail_ = string.Empty;
	GUIStyle		pShopTitle_;
	GUIStyle		pPrevStep_;
	GUIStyle		pNextStep_;
	Rect			rShopTitle_;
	Rect			rPrevStep_;
	Rect			rNextStep_;

	#region Item Info Rects
	GUIStyle					pItemInfoBG_;
	Texture2D					pItemSlot_;
	Texture2D					pTagEqiupped_;
	Texture2D					pTagSet_;
	GUIStyle					pReinforceStep_;
	Rect						rItemInfoBG_;
	Rect						rItemBG_;
	Rect						rItemImg_;
	Rect						rItemTag_;
	Rect						rReinforceStep_;
	#endregion

	#region Materials Rects
	GUIStyle					pMaterialBG_;
	GUIStyle					pCostTitle_;
	GUIStyle					pRate_;
	string						sRate_;
	GUIStyle					pMaterialSlot_;
	GUIStyle					pMaterialName_;
	Rect						rMaterialBG_;
	Rect						rCostTitle_;
	Rect						rRate_;
	Rect						rMaterialSlot_;
	Rect						rMaterial_;
	Rect						rMaterialName_;
	#endregion

	#region Enchant now
	GUIStyle					pEnchantNowCost_;
	GUIStyle					pEnchantNowDesc_;
	Rect						rEnchantNowCost_;
	Rect						rEnchantNowCostIcon_;
	Rect						rEnchantNowBtn_;
	Rect						rEnchantNowDesc_;
	#endregion

	#region Item Info in Popup
	GUIStyle					pItemName_;
	GUIStyle					pStatName_;
	GUIStyle					pStatValue_;
	GUIStyle					pStatDiff_;
	Rect						rItemName_;
	Rect						rItemInfo_;
	/// <summary>
	/// Gap in unscaled units between neighbouring material slots; setGear and drawMaterials use it
	/// with iSlotSize_ to space and centre the slots.
	/// </summary>
	int							iMaterialSpace_ = 100;
	int							iSlotSize_ = 82;
	#endregion

	Vector3				vOffset_;
	/// <summary>
	/// Set to the last instance in init, so other scenes can reach the open popup.
	/// </summary>
	public static EnchantPopupScene shared = null;

	#region Result
	Texture2D					pWhiteBG_;
	GUIStyle					pResultTopBG_;
	GUIStyle					pResultBodyBG_;
	GUIStyle					pResultTitle_;
	GUIStyle					pResultItemName_;
	Rect						rResultTopBG_;
	Rect						rFailedTopBG_;
	Rect						rResultBodyBG_;
	Rect						rResultItemName_;
	Rect						rResultItem_;
	#endregion

	#region Confirm Failed
	GUIStyle					pFailedTopBG_;
	GUIStyle					pFailedBodyBG_;
	GUIStyle					pFailedBottomLine_;
	GUIStyle					pFailedBottomBG_;
	GUIStyle					pFailedItemName_;
	GUIStyle					pFailedMention_;
	Rect						rFailedBodyBG_;
	Rect						rFailedBodyLine_;
	Rect						rFailedItemName_;
	Rect						rFailedItem_;
	Rect						rFailedBottomLine_;
	Rect						rFailedBottomBG_;
	Rect						rFailedMention_;
	Rect						rFailedPriceText_;
	Rect						rFailedPriceNotice_;
	Rect						rFailedPriceIcon_;
	Rect						rFailedPrice_;
	#endregion

	string						sEnchantAction_;
	GUIStyle					pBodyLine_;
	Rect						rBodyLine_;

	Texture2D					pEffect_;
	Rect						rEffect_;

	Tooltip						pToolTip_;

	/// <summary>
	/// Direction flag for the flashing highlight over the gauge; drawAction flips it from the alpha
	/// it has just computed.
	/// </summary>
	bool						bLighten_ = true;
	bool						bIsEnchantable_;
	bool						bHasEnoughMaterial_;
	bool						bHasEnoughMoney_;
	bool						bHasEnoughInstantCost_;
	bool						bIsEnoughLevel_;
	/// <summary>
	/// Normal enchant needs the gear to be enchantable, enough materials, enough gold and enough
	/// player level.
	/// </summary>
	bool						bCanEnchant_;
	/// <summary>
	/// Instant enchant swaps materials and gold for enough cash, but still needs an enchantable
	/// gear and enough level.
	/// </summary>
	bool						bCanInstantEnchant_;

	float						fLerp_;

	/// <summary>
	/// Set while the popup is drawn under another scene, so the next interactive draw rechecks the
	/// conditions.
	/// </summary>
	bool						bOff_;

	public override void init (SceneID iID)
	{
		// Set before base.init so that shared already points here while the base setup runs.
		shared = this;
		base.init(iID);

		SFXManager.shared.play(SFXKey.eMenuPopup);

		// Builds the popup frame from top, body and bottom images, with the translated "reinforce"
		// text as its title.
		initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 780, 170, GUIManager.GetText("reinforce"));

		#region NPC
		// The RectOffset keeps 29 pixels at each side of the image from stretching; setRects
		// insets rNPCBG_ by the same 29 pixels.
		pNPCBG_ = getTexStyle("img_special_bg", new RectOffset(29, 29, 0, 0));
		pNPC_ = getTexture("npc_smith_1");
		pNPCFail_ = getTexture("npc_smith_2");
		pNPCSucc_ = getTexture("npc_smith_4");
		#endregion

		pBodyLine_ = getTexStyle("img_line", new RectOffset(40, 40, 0, 0));

		#region Shop Title

		pShopTitle_ = getFontStyle("Nanum", 35, Color.white, TextAnchor.UpperLeft);
		pPrevStep_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleLeft);
		pNextStep_ = getFontStyle("Nanum", 40, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleLeft);
		#endregion

		#region Item Info

		pItemInfoBG_ = getTexStyle("img_list_bg1", new RectOffset(30, 30, 0, 0));
		pItemSlot_ = getTexture("shop_thumbg_nm");
		pItemName_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft);

		pStatName_ = getFontStyle("Nanum", 20, Color.white, TextAnchor.MiddleLeft);
		pStatName_.wordWrap = true;
		pStatValue_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleRight);
		pStatDiff_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleLeft);

		// Layout offsets passed on to Gear.drawInfo, scaled with GetY for the screen.
		vOffset_ = new Vector3(GUIManager.GetY(38),GUIManager.GetY(36),GUIManager.GetY(57));

		pTagEqiupped_ = getTexture("thumbg_inven_equip2");
		pTagSet_ = getTexture("lb_set");

		pReinforceStep_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleLeft);
		#endregion

		#region Materials
		pMaterialBG_ = getTexStyle("img_list_bg2", new RectOffset(30, 30, 0, 0));
		pCostTitle_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffd92aff"), TextAnchor.MiddleLeft);
		pRate_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleRight);


		pMaterialSlot_ = getTexStyle("thumbg_bingocomplete_item");
		pMaterialName_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperCenter);
		#endregion

		#region Enchant now
		pEnchantNowCost_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft);
		pEnchantNowDesc_ = getFontStyle("Nanum", 17, Color.white, TextAnchor.MiddleLeft);
		#endregion

		#region Price
		pPriceText_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleLeft);
		pPriceNotice_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleRight);
		pCashIcon_ = getTexture("ic_money");
		pGoldIcon_ = getTexture("inven_gold");
		pPrice_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft);
		#endregion

		#region Gauge
		pGaugeBG_ = getTexStyle("img_scroll_social_bg", new RectOffset(18, 18, 0, 0));
		pGauge_ = getTexStyle("img_scroll_social_gage", new RectOffset(18, 18, 0, 0));
		pGaugeLighten_ = getTexStyle("img_scroll_social_gage2", new RectOffset(18, 18, 0, 0));
		pWorking_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleCenter);
		#endregion

		#region Result
		pWhiteBG_ = getTexture("common_white");
		pResultTopBG_ = getTexStyle("img_event_bg", new RectOffset(10, 10, 10, 0));
		pResultBodyBG_ = getTexStyle("img_event_bg2", new RectOffset(10, 10, 0, 10));
		pResultTitle_ = getFontStyle("Nanum", 44, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter);
		pResultItemName_ = getFontStyle("Nanum", 32, GUIManager.ColorFromHex("303030ff"), TextAnchor.MiddleCenter);
		#endregion

		#region Confirm Failed
		pFailedTopBG_ = getTexStyle("img_pop_top_purple", new RectOffset(40, 40, 10, 0));
		pFailedBodyBG_ = getTexStyle("img_pop_body2", new RectOffset(40, 40, 0, 5));
		pFailedBottomLine_ = getTexStyle("img_line", new RectOffset(40, 40, 0, 0));
		pFailedBottomBG_ = getTexStyle("img_pop_bottom", new RectOffset(40, 40, 0, 15));
		pFailedItemName_ = getFontStyle("Nanum", 32, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter);
		pFailedMention_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft);
		#endregion

		pToolTip_ = new Tooltip();
		pToolTip_.init();

		pEffect_ = getTexture("effect_enchant");

		// Progress text for the gauge; drawAction reveals it one character at a time, so it is
		// read only once here.
		sEnchantAction_ = GUIManager.GetText("reinforce_working");
	}

	public override void setRects ()
	{
		base.setRects ();

		#region NPC
		// Laid out relative to the popup body, then widened to the body width minus 29 pixels on
		// each side so it follows the body's resized width.
		rNPCBG_ = Ex.MoveRect(GUIManager.GetRectAResize(27, 000, 618, 279, Anchor.eUL), rPopupBodyBG_);
		rNPCBG_.x = rPopupBodyBG_.x + 29;
		rNPCBG_.width = rPopupBodyBG_.width - 58;
		rNPC_ = Ex.MoveRect(GUIManager.GetRectAResize(30, -30, 225, 300), rNPCBG_);

		rBodyLine_ = Ex.MoveRect(GUIManager.GetRectAResize(0, 228, 630, 2), rPopupBodyBG_);
		// Places the divider at the bottom edge of the NPC banner, whatever height the resize
		// produced.
		rBodyLine_.y = rNPCBG_.y + rNPCBG_.height;

		// The working NPC, the gauge and the effect are anchored to the screen centre, because the
		// action state draws them without the popup frame.
		rNpcWorking_ = GUIManager.GetRectAResize(-130, -180, 240, 320, Anchor.eMC);
		rGauge_ = GUIManager.GetRectAResize(-161, 100, 322, 44, Anchor.eMC);
		rEffect_ = Ex.MoveRect(GUIManager.GetRectAResize(180, -80, 164, 146, Anchor.eUL), rNpcWorking_);
		#endregion

		#region Shop Title
		rShopTitle_ = Ex.MoveRect(GUIManager.GetRectAResize(295, 35, 400, 427, Anchor.eUL), rPopupBodyBG_);
		rPrevStep_ = Ex.MoveRect(GUIManager.GetRectAResize(295, 140, 400, 44, Anchor.eUL), rPopupBodyBG_);
		// Same rect as the previous step label; setGear moves its x just past the measured width
		// of the head text so the two read as one line.
		rNextStep_ = Ex.MoveRect(GUIManager.GetRectAResize(295, 140, 400, 44, Anchor.eUL), rPopupBodyBG_);
		#endregion

		#region Item Info
		rItemInfoBG_ = Ex.MoveRect(GUIManager.GetRectAResize(000, 230, 630, 200, Anchor.eUL), rPopupBodyBG_);
		rItemInfoBG_.width = rPopupBodyBG_.width;
		rItemBG_ = Ex.MoveRect(GUIManager.GetRectAResize(44, 10, 178, 178), rItemInfoBG_);
		rItemName_ = Ex.MoveRect(GUIManager.GetRectAResize(230, 10, 200, 28), rItemInfoBG_);
		rItemInfo_ = Ex.MoveRect(GUIManager.GetRectAResize(230, 60, 105, 24), rItemInfoBG_);
		// Stat rows span the body width minus 279 scaled units, the room taken by the item slot on
		// the left.
		rItemInfo_.width = rPopupBodyBG_.width - GUIManager.GetX(279);

		rItemTag_ = Ex.MoveRect(GUIManager.GetRectAResize(17, 107, 44, 21), rItemBG_);
		#endregion

		#region Materials
		rMaterialBG_ = Ex.MoveRect(GUIManager.GetRectAResize(0, 430, 630, 200, Anchor.eUL), rPopupBodyBG_);
		rMaterialBG_.width = rPopupBodyBG_.width;
		rCostTitle_ = Ex.MoveRect(GUIManager.GetRectAResize(50, 15, 300, 24), rMaterialBG_);
		// Anchored from the material panel's upper-right corner, so the rate text stays
		// right-aligned when the panel width changes.
		rRate_ = Ex.MoveRect(GUIManager.GetRectAResize(-380, 15, 330, 24, Anchor.eUL), rMaterialBG_, Anchor.eUR);
		// Negative size: combined with a slot rect through AddRect in drawMaterials, this insets
		// the item image 5 units on each side of the slot.
		rMaterial_ = GUIManager.GetRectAResize(5, 5, -10, -10);
		// Set just below a slot of iSlotSize_; drawMaterials moves it onto each slot in turn.
		rMaterialName_ = GUIManager.GetRectAResize(0, iSlotSize_ + 10, iSlotSize_, 50);

		rIcon_ = Ex.MoveRect(GUIManager.GetRectAResize(50, 235, 60, 54), rMaterialBG_);
		rPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(110, 235, 300, 54), rMaterialBG_);
		rButton_ = Ex.MoveRect(GUIManager.GetRectAResize(-346, 222, 296, 74, Anchor.eUL), rMaterialBG_, Anchor.eUR);
		rPriceText_ = Ex.MoveRect(GUIManager.GetRectAResize(-296, 13, 296, 20, Anchor.eUL), rButton_, Anchor.eLR);

		rEnchantNowBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(-346, 30, 296, 74, Anchor.eUL), rPopupBottomBG_, Anchor.eUR);
		rEnchantNowCostIcon_ = Ex.MoveRect(GUIManager.GetRectAResize(50, 42, 54, 54, Anchor.eUL), rPopupBottomBG_, Anchor.eUL);
		rEnchantNowCost_ = Ex.MoveRect(GUIManager.GetRectAResize(110, 42, 100, 54), rPopupBottomBG_, Anchor.eUL);

		rEnchantNowDesc_ = Ex.MoveRect(GUIManager.GetRectAResize(-266, 125, 532, 30), rPopupBottomBG_, Anchor.eUC);
		#endregion

		// A 584 x 922 panel centred on screen that frames the success and failure results; the
		// rects below are placed inside it.
		var tmp = GUIManager.GetRectAResize(-292, -461, 584, 922, Anchor.eMC);

		rNPCSucc_ = Ex.MoveRect(GUIManager.GetRectAResize(-150, 60, 298, 420), tmp, Anchor.eUC);
		rNPCFail_ = Ex.MoveRect(GUIManager.GetRectAResize(-115, 60, 230, 516), tmp, Anchor.eUC);

		rResultTopBG_ = Ex.MoveRect(GUIManager.GetRectAResize(000,420,584,97), tmp);
		rFailedTopBG_ = Ex.MoveRect(GUIManager.GetRectAResize(-27, 420, 638, 97), tmp);
		rResultBodyBG_ = Ex.MoveRect(GUIManager.GetRectAResize(000,517,584,301), tmp);
		rButton11_ = Ex.MoveRect(GUIManager.GetRectAResize(000,828,584,95), tmp);

		rResultItem_ = Ex.MoveRect(GUIManager.GetRectAResize(-56, 80, 112, 112), rResultBodyBG_, Anchor.eUC);
		rResultItemName_ = Ex.MoveRect(GUIManager.GetRectAResize(-66, 205, 132, 32), rResultBodyBG_, Anchor.eUC);

		rFailedBodyBG_ = Ex.MoveRect(GUIManager.GetRectAResize(-318, 517, 636, 301), tmp, Anchor.eUC);
		rFailedBodyLine_ = Ex.MoveRect(GUIManager.GetRectAResize(-318, -1, 636, 2), rFailedBodyBG_, Anchor.eUC);
		rFailedItem_ = Ex.MoveRect(GUIManager.GetRectAResize(-56, 100, 112, 112), rFailedBodyBG_, Anchor.eUC);
		rFailedItemName_ = Ex.MoveRect(GUIManager.GetRectAResize(-66, 225, 132, 32), rFailedBodyBG_, Anchor.eUC);
		rFailedBottomLine_ = Ex.MoveRect(GUIManager.GetRectAResize(-318, 301, 636, 2), rFailedBodyBG_, Anchor.eUC);
		rFailedBottomBG_ = Ex.MoveRect(GUIManager.GetRectAResize(-318, 301, 636, 188), rFailedBodyBG_, Anchor.eUC);
		rFailedMention_ = Ex.MoveRect(GUIManager.GetRectAResize(40, 15, 590, 60), rFailedBodyBG_, Anchor.eUL);

		rFailedPriceText_ = Ex.MoveRect(GUIManager.GetRectAResize(50, 20, 100, 30), rFailedBottomBG_, Anchor.eUL);
		rFailedPriceNotice_ = Ex.MoveRect(GUIManager.GetRectAResize(190, 25, 200, 20), rFailedBottomBG_, Anchor.eUL);
		rFailedPriceIcon_ = Ex.MoveRect(GUIManager.GetRectAResize(0, 8, 60, 54), rFailedBottomBG_, Anchor.eUL);
		rFailedPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(-160, 20, 120, 30), rFailedBottomBG_, Anchor.eUR);
		// The two result buttons sit side by side above the lower edge of the failure bottom
		// panel, 6 units left and right of its centre.
		rFailedButton21_ = Ex.MoveRect(GUIManager.GetRectAResize(-266, -118, 260, 95), rFailedBottomBG_, Anchor.eLC);
		rFailedButton22_ = Ex.MoveRect(GUIManager.GetRectAResize(6, -118, 260, 95), rFailedBottomBG_, Anchor.eLC);
	}

	public override void release ()
	{
		base.release ();

		// The tooltip was created in init and is released here together with the scene.
		pToolTip_.release();
	}

	public void setGear(Gear pGear)
	{
		pGear_ = pGear;

		// Materials are loaded before anything reads pMaterials_, both for the slot count below
		// and for drawMaterials.
		pGear.pEnchant_.getDetailData().loadMaterials();
		// The base rate is shown rounded up to a whole percent; a VIP bonus is added as a separate
		// "+n%" part so that both values show.
		sRate_ = GUIManager.GetText("enchant_rate") + " : " + Mathf.CeilToInt(pGear_.pEnchant_.getDetailData().fRateSuc_.fRealValue * 100) + "%";

		if(PlayerManager.shared.pVIP_.data.fEnchantBonus_.fRealValue > 0)
			sRate_ += "+" + Mathf.CeilToInt(PlayerManager.shared.pVIP_.data.fEnchantBonus_.fRealValue * 100) + "% (" + GUIManager.GetText("vip_advantage") + ")";

		// A gear that can't be enchanted further shows only "MAX" and keeps whatever tail text was
		// set before.
		if(pGear_.pEnchant_.isEnchantableGear())
		{
			sTargetStepHead_ = pGear_.fEnchantedLevel_.fRealValue + GUIManager.GetText("reinforce_step") + " " + GUIManager.GetText("text_arrow") + " ";
			sTargetStepTail_ = (pGear_.fEnchantedLevel_.fRealValue + 1) + GUIManager.GetText("reinforce_step");
		}
		else
		{
			sTargetStepHead_ = "MAX";
		}

		// Puts the highlighted next-step text right after the head text, measured with the head's
		// own style.
		rNextStep_.x = pPrevStep_.CalcSize(new GUIContent(sTargetStepHead_)).x + rPrevStep_.x;

		int iCount = pGear_.pEnchant_.getDetailData().pMaterials_.Count;
		// Left edge of the first slot, relative to the panel's top centre, such that the row is
		// centred. With 3 materials: -(82+100)/2 = -91, times 2 gives -182, minus 41 gives -223;
		// slots then start at -223, -41 and 141, and the last ends at 223, mirroring the first.
		// One material gives -41, a single centred slot.
		int iPos = (-(iSlotSize_ + iMaterialSpace_) / 2) * (iCount-1) - (iSlotSize_ / 2);

		rMaterialSlot_ = Ex.MoveRect(GUIManager.GetRectAResize(iPos, 65, iSlotSize_, iSlotSize_), rMaterialBG_, Anchor.eUC);

		// setGear also runs after each successful or failed attempt through didUpdateReinforce, so
		// the flags are refreshed against the new level and inventory.
		checkConditions();

		if(PlayerManager.shared.isEquippedItem(pGear_))
		{
			// The level label sits higher on equipped gear so it stays clear of the equipped tag.
			rReinforceStep_ = Ex.MoveRect(GUIManager.GetRectAResize(17, -65, 100, 20, Anchor.eUL), rItemBG_, Anchor.eLL);		
		}
		else
		{
			rReinforceStep_ = Ex.MoveRect(GUIManager.GetRectAResize(17, -35, 100, 20, Anchor.eUL), rItemBG_, Anchor.eLL);		
		}

		if(pGear_.data.isSet())
		{
			// Set gear moves the label up by 27 more to make room for the set tag.
			rReinforceStep_.y -= GUIManager.GetY(27, Anchor.eUL);	
		}
	}

	void drawWait()
	{
		// Close is taken from the close button or from Escape.
		if(drawPopup(true, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{
			// During the treasure tutorial the popup only closes once the tutorial enchant has
			// been done.
			if(PlayerManager.shared.isTreasureTutorial())
			{
				if(PlayerManager.shared.didTreasureTutorialEnchant())
				{
					SFXManager.shared.play(SFXKey.eMenuOK);
					hide();
				}
			}
			else
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				hide();
			}
		}

		GUI.Box(rNPCBG_, string.Empty, pNPCBG_);
		GUI.DrawTexture(rNPC_, pNPC_);

		GUI.Box(rBodyLine_, string.Empty, pBodyLine_);

		LabelShadow(rShopTitle_, GUIManager.GetText("reinforce_shop_title"), pShopTitle_);
		LabelShadow(rPrevStep_, sTargetStepHead_, pPrevStep_);
		LabelShadow(rNextStep_, sTargetStepTail_, pNextStep_);
		// The stat preview is drawn for the level after this step.
		drawItemInfo(pGear_.fEnchantedLevel_.fRealValue + 1);
		drawMaterials();

		// Only an enchantable gear has a gold price; at max level the notice in drawWaitBottom
		// takes its place.
		if(pGear_.pEnchant_.isEnchantableGear())
			drawPrice();

		drawWaitBottom();

		if(PlayerManager.shared.didTreasureTutorialEnchant())
			QuestManager.shared.drawArrowFromDown(rPopupClose_);
	}

	void checkConditions()
	{
		// The tutorial enchant is always allowed to go ahead as a normal enchant, whatever the
		// real inventory, and instant enchant is turned off.
		if(PlayerManager.shared.willTreasureTutorialEnchant())
		{
			bIsEnchantable_ = true;
			bHasEnoughMaterial_ = true;
			bHasEnoughMoney_ = true;
			bHasEnoughInstantCost_ = true;
			bIsEnoughLevel_ = true;
			bCanEnchant_ = true;
			bCanInstantEnchant_ = false;
		}
		else
		{
			bIsEnchantable_ = pGear_.pEnchant_.isEnchantableGear();
			bHasEnoughMaterial_ = pGear_.pEnchant_.hasEnoughMaterials();
			bHasEnoughMoney_ = pGear_.pEnchant_.hasEnoughMoney();
			bHasEnoughInstantCost_ = PlayerManager.shared.haveEnoughCashFor(pGear_.pEnchant_.getDetailData().iInstantCost_.iRealValue);
			// The player's level must be strictly above the gear's current step: a level 10 player
			// can raise a step 9 gear but not a step 10 one.
			bIsEnoughLevel_ = PlayerManager.shared.iLevel_.iRealValue > pGear_.fEnchantedLevel_.fRealValue;
			
			bCanEnchant_ = bIsEnchantable_ && bHasEnoughMaterial_ && bHasEnoughMoney_ && bIsEnoughLevel_;
			bCanInstantEnchant_ = bIsEnchantable_ && bHasEnoughInstantCost_ && bIsEnoughLevel_;
		}
	}

	void drawWaitBottom()
	{
		string text = string.Empty;

		// One notice at most, checked in this order: max step, level, materials, then gold.
		if(!bIsEnchantable_)
		{
			text = GUIManager.GetText("full_enchanted");
			LabelShadow(rPriceText_, text, pPriceNotice_);
		}
		else if(!bIsEnoughLevel_)
		{
			text = GUIManager.GetText("text_buy_item_dialog_notenough_level");
			LabelShadow(rPriceText_, text, pPriceNotice_);
		}
		else if(!bHasEnoughMaterial_)
		{
			text = GUIManager.GetText("need_more_material");
			LabelShadow(rPriceText_, text, pPriceNotice_);
		}
		else if(!bHasEnoughMoney_)
		{
			text = GUIManager.GetText("text_buy_item_dialog_notenough_gold");
			LabelShadow(rPriceText_, text, pPriceNotice_);
		}

		drawEnchantBtn();
		drawEnchantNow();
	}

	void drawEnchantBtn()
	{
		// Without enough gold the button becomes a charge button, which closes this popup and
		// opens the cash shop on its gold tab.
		if(!bHasEnoughMoney_)
		{
			if(CommonButton(rButton_, GUIManager.GetText("text_button_charge"), Btn.eB01, bIsPopupOn_ || PlayerManager.shared.isTreasureTutorial()))
			{
				hide();
				SFXManager.shared.play(SFXKey.eMenuOK);
				ShopCashPopupScene.iState_ = CashShopState.eGold;
				SceneManager.shared.addPopupOnMainThread(SceneID.eShopCashPopup, true);
			}
		}
		else if(!bHasEnoughMaterial_ || !bIsEnoughLevel_)
		{
			// Not enough materials or level: the button is drawn darkened by multiplying
			// GUI.color, and a press does nothing; the colour is restored right after.
			Color col = GUI.color;
			GUI.color *= GUIManager.cDarkDisabledBtn_;
			if(CommonButton(rButton_, GUIManager.GetText("do_reinforce"), Btn.eB02, bIsPopupOn_ || PlayerManager.shared.isTreasureTutorial()))
			{

			}
			GUI.color = col;
			
		}
		else
		{
			if(CommonButton(rButton_, GUIManager.GetText("do_reinforce"), Btn.eB02, bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);

				// bCanEnchant_ also covers the enchantable check; only when it holds does the
				// gauge restart from zero and the action state begin.
				if(bCanEnchant_)
				{
					setState(EnchantPopupState.eReinforceAction);
					fCraftGuageAnim_ = 0;
					iFrame_ = 0;
				}
				else if(!bHasEnoughMoney_)
				{
					WarningPopupScene.iState_ = WarningState.eNotEnoughGold;
					SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
				}
			}

			if(PlayerManager.shared.willTreasureTutorialEnchant())
				QuestManager.shared.drawArrowFromDown(rButton_);
				
			// Quest guidance: points at the button while quest 12 is current and the gear is an
			// equipped reel.
			if(QuestManager.shared.isCurrQuest(12) && pGear_.data.iType3_ == ContentTypeDepth3.eReel && PlayerManager.shared.isEquippedItem(pGear_))
				QuestManager.shared.drawArrowFromDown(rButton_);
		}
	}

	void drawEnchantNow()
	{
		// The cash cost is shown even when the button can't be used, so the player can see the
		// price.
		string strCost = pGear_.pEnchant_.getDetailData().iInstantCost_.iRealValue.ToString();

		GUI.DrawTexture(rEnchantNowCostIcon_, pCashIcon_);
		LabelShadow(rEnchantNowCost_, strCost, pEnchantNowCost_);

		Color col = GUI.color;

		if(!bIsEnoughLevel_)
		{
			GUI.color *= GUIManager.cDarkDisabledBtn_;
		}

		// Also blocked when the level is too low, matching the darkened colour applied above.
		if(CommonButton(rEnchantNowBtn_, GUIManager.GetText("enchant_now"), Btn.eB06, bIsPopupOn_ || PlayerManager.shared.isTreasureTutorial() || !bIsEnoughLevel_))
		{
			// The level is already checked, so a false result here comes from the gear not being
			// enchantable or from too little cash; both open the not-enough-cash warning.
			if(bCanInstantEnchant_)
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				setState(EnchantPopupState.eReinforceAction);
				fCraftGuageAnim_ = 0;
				iFrame_ = 0;
				// The flag makes enchant force success and makes didUpdateReinforce charge cash.
				bInstant_ = true;
			}
			else
			{
				WarningPopupScene.iState_ = WarningState.eNotEnoughCash;
				SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);	
			}
		}

		GUI.color = col;

		LabelShadow(rEnchantNowDesc_, GUIManager.GetText("enchant_now_desc"), pEnchantNowDesc_);
	}

	void drawPrice()
	{
		// The gold cost depends on the gear's minimum level as well as on the step.
		string strPrice = pGear_.pEnchant_.getDetailData().getCoinCost(pGear_.getMinLevel()).ToString();

		LabelShadow(rPrice_, strPrice, pPrice_);
		GUI.DrawTexture(rIcon_, pGoldIcon_);
	}

	void drawAction()
	{
		// Starts the smith sound once and leaves it alone while it is still playing, so it isn't
		// restarted every frame.
		if(!SFXManager.shared.isPlaying( SFXKey.eSmithProgress ))
		{
			SFXManager.shared.play( SFXKey.eSmithProgress );
		}

		GUI.DrawTexture(rNpcWorking_, pNPC_);

		GUI.Box(rGauge_, string.Empty, pGaugeBG_);
		// Bar width grows with progress over 306, with a floor of 10% so it never shrinks to
		// nothing: at 153 the bar is 322 * 0.5 = 161 units wide.
		GUI.Box(GUIManager.GetRectAResize(-161, 100, 322 * Mathf.Max(0.1f, (fCraftGuageAnim_ / 306.0f)), 44, Anchor.eMC), string.Empty, pGauge_);

		Color col = GUI.color;

		if(bLighten_)
		{
			// fAnimTime_ wraps within 0 to 1, so the highlight alpha follows it up or down
			// depending on the flag.
			fLerp_ = Mathf.Lerp(0, 1,fAnimTime_);
		}
		else
		{
			fLerp_ = Mathf.Lerp(1, 0,fAnimTime_);
		}

		// The flag is recomputed from the alpha just drawn, so the direction changes whenever that
		// alpha crosses 0.5.
		if(fLerp_ <= 0.5f)
		{
			bLighten_ = true;
		}
		else
		{
			bLighten_ = false;
		}

		GUI.color = new Color(1,1,1,fLerp_);
		GUI.Box(GUIManager.GetRectAResize(-161f, 100, 322 * Mathf.Max(0.1f, (fCraftGuageAnim_ / 306.0f)), 44, Anchor.eMC), string.Empty, pGaugeLighten_);
		GUI.color = col;

	
		// Reveals the text a character at a time. With a 10-character text, 303 / 10 = 30, so one
		// more character shows every 30 units of progress, and the modulo by the length wraps the
		// count back to zero.
		GUI.Label(rGauge_, sEnchantAction_.Substring(0, (int)fCraftGuageAnim_ / (303 / sEnchantAction_.Length) % sEnchantAction_.Length), pWorking_);

		// A new effect frame every 7 units of progress.
		int _effectFrame = ((int)(fCraftGuageAnim_ / 7)) ;
		float _x = (float)(_effectFrame % 3) / 3.0f;
		// Picks a cell of a 3 x 3 sheet. Texture coordinates start at the bottom, so frames 0 to 2
		// come from the top row (y = 2/3); frame 4 gives x = 1/3, y = 1/3; the cycle repeats every
		// 9 frames.
		float _y = (float)(2 - (_effectFrame % 9 / 3)) / 3.0f;
		GUI.DrawTextureWithTexCoords(rEffect_, pEffect_, new Rect(_x, _y, 1f/3f,1f/3f));

		// Progress grows in whole steps of 3 from 0, so it lands exactly on 303. Adding 0.1 moves
		// it off that value so this block fires once.
		if(fCraftGuageAnim_ == 303)
		{
			bIsClosed_ = true;
			fCraftGuageAnim_+= 0.1f;
		}

		if(bIsClosed_)
		{
			SFXManager.shared.stop( SFXKey.eSmithProgress );

			// enchant switches the state to eResultWait, so drawAction stops being called after
			// this frame.
			enchant();

			bIsClosed_ = false;
		}
	}

	void drawResultWait()
	{
		Gear	pPrev = pGear_;
		Color	col = GUI.color;
		
		// White flash: the overlay fades in over frames 0 to 50, then out over 50 to 100. At frame
		// 25 its alpha is 0.5; at frame 75 it is (100 - 75) / 50 = 0.5.
		if(iFrame_ < 50)
		{
			var color = new Color(1,1,1,((float)iFrame_ / 50.0f));
			GUI.color = GUI.color * color;
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), pWhiteBG_);
		}
		else if(iFrame_ < 100)
		{
			var color = new Color(1,1,1,(100 - (float)iFrame_) / 50.0f);
			GUI.color = GUI.color * color;
			
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), pWhiteBG_);
		}
		
		GUI.color = col;

		// The result is revealed behind the flash once it has peaked.
		if(iFrame_ > 50)
		{
			if(bSuc_)
				drawResult();
			else
				drawConfirmFail();

			if(!bDidUpdateStat_)
			{
				bDidUpdateStat_ = true;
				StatManager.shared.sendStatInfo("reinforce", pPrev, 1);
			}
		}

		// At 110 ticks the flash is done, and the matching steady result state takes over.
		if(iFrame_ >= 110)
		{
			if(bSuc_)
				setState(EnchantPopupState.eActionSuccess);
			else if(!bSuc_)
				setState(EnchantPopupState.eActionFailedConfirm);
		}
	}

	void drawResult()
	{
		Gear a = pGear_;

		GUI.DrawTexture(rNPCSucc_, pNPCSucc_);

		GUI.Box(rResultTopBG_, string.Empty, pResultTopBG_);
		LabelShadow(rResultTopBG_, GUIManager.GetText("reinforce_success"), pResultTitle_);

		GUI.Box(rResultBodyBG_, string.Empty, pResultBodyBG_);
		GUI.Box(rResultItem_, string.Empty,a.data.pInvenImg_);

		// By now a success has already raised the level, so the text runs from the view value
		// minus one to the view value. The new step is enlarged and coloured yellow with rich-text
		// tags, using the failure name style's size plus 5.
		string reinforceStep = a.fEnchantedLevel_.fViewValue - 1f + GUIManager.GetText("reinforce_step") + " " +
			GUIManager.GetText("text_arrow") + 
			" <size=" + (pFailedItemName_.fontSize + 5) + "><color=#ffff00>" +
				a.fEnchantedLevel_.fViewValue + GUIManager.GetText("reinforce_step") + "</color></size>";
		
		string text = GUIManager.GetText(a.data.sName_);

		LabelShadow(rResultItemName_, text + " " + reinforceStep, pResultItemName_);

		drawResultBottom();
	}

	void drawConfirmFail()
	{
		Gear a = pGear_;

		GUI.DrawTexture(rNPCFail_, pNPCFail_);

		GUI.Box(rFailedTopBG_, string.Empty, pFailedTopBG_);
		LabelShadow(rFailedTopBG_, GUIManager.GetText("reinforce_failed"), pResultTitle_);


		GUI.Box(rFailedBodyBG_, string.Empty, pFailedBodyBG_);
		LabelShadowMultiLineWithKey(rFailedMention_, "enchant_failed_mention", pFailedMention_, 26, 1 );

		GUI.Box(rFailedItem_, string.Empty,a.data.pInvenImg_);

		// A failure leaves the level as it was, so the text runs from the current step to the next
		// one.
		string reinforceStep = a.fEnchantedLevel_.fViewValue + GUIManager.GetText("reinforce_step") + " " +
			GUIManager.GetText("text_arrow") + 
				" <size=" + (pFailedItemName_.fontSize + 5) + "><color=#ffff00>" +
					(a.fEnchantedLevel_.fViewValue + 1) + GUIManager.GetText("reinforce_step") + "</color></size>";
		
		string text = GUIManager.GetText(a.data.sName_);

		GUI.Box(rFailedBottomBG_, string.Empty, pFailedBottomBG_);
		GUI.Box(rFailedBodyLine_, string.Empty, pFailedBottomLine_);
		GUI.Box(rFailedBottomLine_, string.Empty, pFailedBottomLine_);

		LabelShadow(rFailedItemName_, text + " " + reinforceStep, pFailedItemName_);

		drawFailedBottom();
		drawFailedPrice();
	}

	void drawResultBottom()
	{
		if(CommonButton(rButton11_,GUIManager.GetText("text_button_confirm"), Btn.eA01, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			// Going back to eWait rechecks the conditions for the new level before either of the
			// follow-up popups below opens.
			setState(EnchantPopupState.eWait);

			// A gear that now needs awakening is handed to the awaken popup, and this popup hides.
			if(pGear_.pAwaken_ != null && pGear_.pAwaken_.needAwaken())
			{
				AwakenPopupScene.iState_ = AwakenPopupState.eWait;
				SceneManager.shared.addPopupOnMainThread(SceneID.eAwakenPopup, true);
				AwakenPopupScene.shared.setGear(pGear_);
				hide();
			}
			else if(!pGear_.pEnchant_.isEnchantableGear())
			{
				InventoryItemInfoPopupScene.pItem_ = pGear_;
				SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryItemInfoPopup, true);
				hide();
			}
		}

		if(PlayerManager.shared.didTreasureTutorialEnchant())
			QuestManager.shared.drawArrowFromDown(rButton11_);
		
		if(QuestManager.shared.isCurrQuest(12) && pGear_.data.iType3_ == ContentTypeDepth3.eReel && PlayerManager.shared.isEquippedItem(pGear_))
			QuestManager.shared.drawArrowFromDown(rButton_);
	}

	void drawFailedBottom()
	{
		bool bHasEnough = false;
		string text = string.Empty;

		// Retrying after a failure always costs cash, so only the cash balance is checked here.
		bHasEnough = PlayerManager.shared.haveEnoughCashFor(pGear_.pEnchant_.getDetailData().iInstantCost_.iRealValue);
		
		LabelShadow(rFailedPriceText_, GUIManager.GetText("reinforce_cost"), pPriceText_);

		if(!bHasEnough)
		{
			text = GUIManager.GetText("text_buy_item_dialog_notenough_cash");
			LabelShadow(rFailedPriceNotice_, text, pPriceNotice_);
		}

		if(CommonButton(rFailedButton21_,GUIManager.GetText("text_button_out"), Btn.eA01, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			// eWait rechecks the conditions, since the failed attempt has already used materials
			// and gold.
			setState(EnchantPopupState.eWait);
		}

		if(CommonButton(rFailedButton22_, GUIManager.GetText("enchant_now"), Btn.eA02, bIsPopupOn_))
		{
			if(bHasEnough)
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				// Goes straight to the gauge. bInstant_ then forces success and charges cash.
				setState(EnchantPopupState.eReinforceAction);
				fCraftGuageAnim_ = 0;
				iFrame_ = 0;
				bInstant_ = true;
			}
			else
			{
				WarningPopupScene.iState_ = WarningState.eNotEnoughCash;
				SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);	
			}
		}
	}

	void drawFailedPrice()
	{
		string strCost = pGear_.pEnchant_.getDetailData().iInstantCost_.iRealValue.ToString();
		
		LabelShadow(rFailedPrice_, strCost, pPrice_);

		// Puts the icon to the left of the price: its right edge sits the measured text width in
		// from the right edge of the price rect.
		rFailedPriceIcon_.x = rFailedPrice_.x + rFailedPrice_.width - pPrice_.CalcSize(new GUIContent(strCost)).x - rFailedPriceIcon_.width;
		GUI.DrawTexture(rFailedPriceIcon_, pCashIcon_);

	}

	void enchant()
	{
		iResult_ = EnchantResult.eFail;
		Gear pGear = pGear_;
		// Counts each attempt when it is rolled, apart from the once-per-result stat sent in
		// drawResultWait.
		StatManager.shared.sendStatInfo("enchant", 1);

		// Success check: a roll in 0..99 against the rate in percent plus the VIP bonus. A 30% rate
		// with no bonus passes on 0..29, which is 30 of 100 rolls; a total of 100 or more always
		// passes.
		int iProb = Mathf.CeilToInt(pGear.pEnchant_.getDetailData().fRateSuc_.fRealValue * 100);
		int iRand = Random.Range(0,100);
		// The VIP bonus is added after rounding the base rate, and the sum is truncated to an int.
		int iProb2 = (int)(iProb + PlayerManager.shared.pVIP_.data.fEnchantBonus_.fRealValue * 100);

		if(iRand < iProb2)
		{
			iResult_ = EnchantResult.eSuc;
		}
		else
		{
			iResult_ = EnchantResult.eFail;
		}

		// The checks below come after the roll and can only turn a failure into a success: instant
		// enchant, quest 12 still open, quest 12 with an equipped reel, and the treasure tutorial,
		// which is also marked as done.
		if(bInstant_)
		{
			iResult_ = EnchantResult.eSuc;
		}

		if(QuestManager.shared.isCurrQuest(12) && !QuestManager.shared.isQuestClear(QuestManager.shared.pQuests_[12]))
		{
			iResult_ = EnchantResult.eSuc;
		}

		if(QuestManager.shared.isCurrQuest(12) && pGear_.data.iType3_ == ContentTypeDepth3.eReel && PlayerManager.shared.isEquippedItem(pGear_))
		{
			iResult_ = EnchantResult.eSuc;
		}

		if(PlayerManager.shared.willTreasureTutorialEnchant())
		{
			iResult_ = EnchantResult.eSuc;
			PlayerManager.shared.bTreasureTutorialDidEnchant_ = true;
		}
		// Both flags are reset for this attempt before the success branch sets
		// bDidUpdateReinforce_ again through didUpdateReinforce.
		bDidUpdateStat_ = false;
		bDidUpdateReinforce_ = false;

		if(iResult_ == EnchantResult.eSuc)
		{
			SFXManager.shared.play( SFXKey.eEnchantSuccess );

			// The level is raised through the concrete gear type, and adjustEnchant is called
			// after it; a gear of another type keeps its level.
			if(pGear.data.iType3_ == ContentTypeDepth3.eRod)
			{
				(pGear as Rod).fEnchantedLevel_.updateValue(1f);
				(pGear as Rod).adjustEnchant();
			}
			else if(pGear.data.iType3_ == ContentTypeDepth3.eReel)
			{
				(pGear as Reel).fEnchantedLevel_.updateValue(1f);
				(pGear as Reel).adjustEnchant();
			}
			else if(pGear.data.iType3_ == ContentTypeDepth3.eLine)
			{
				(pGear as Line).fEnchantedLevel_.updateValue(1f);
				(pGear as Line).adjustEnchant();
			}

			// The gear inventory is saved before the costs are paid in didUpdateReinforce.
			PlayerManager.shared.saveInventory(ContentTypeDepth2.eGear);

			// On success the costs are paid right away; on failure update pays them at frame 51 of
			// the result flash.
			didUpdateReinforce();
			bSuc_ = true;
		}
		else
		{
			SFXManager.shared.playWithReducingBGM( SFXKey.eEnchantFailed );

			bSuc_ = false;
		}
		Log.Print(iRand + " : " + iProb2);
		Log.Print("enchant result : " + bSuc_);
		// Moves on to the flash. iFrame_ is reset to 0 so its timing starts from here.
		setState(EnchantPopupState.eResultWait);
		iFrame_ = 0;

		CharacterManager.shared.setAura(false);
	}

	void drawItemInfo(float fLevel)
	{
		GUI.Box(rItemInfoBG_, string.Empty, pItemInfoBG_);

		drawItemImage(rItemBG_);
		LabelShadow(rItemName_, pGear_.getColoredLevelName(), pItemName_);

		pGear_.drawInfo( pStatName_, pStatName_, pStatValue_, pStatDiff_, rItemInfo_, vOffset_, fLevel);
	}

	void drawItemImage(Rect rItemBG)
	{
		// The item image is inset 37 units inside the slot background passed in.
		rItemImg_ = Ex.MoveRect(GUIManager.GetRectAResize(37, 37, 104, 104), rItemBG);

		GUI.DrawTexture(rItemBG, pItemSlot_);

		GUI.Box(rItemImg_, string.Empty, pGear_.data.pInvenImg_);

		if(PlayerManager.shared.isEquippedItem(pGear_))
			GUI.DrawTexture(rItemBG_, pTagEqiupped_);

		if(pGear_.data.isSet())
		{
			GUI.DrawTexture(rItemTag_, pTagSet_);
		}

		// The step label shows only for gear that has been enchanted at least once.
		if(pGear_.data.iType2_ == ContentTypeDepth2.eGear && pGear_.fEnchantedLevel_.fViewValue > 0)
			LabelStroked(rReinforceStep_, ((int)pGear_.fEnchantedLevel_.fViewValue) + GUIManager.GetText("reinforce_step"), pReinforceStep_);
	}

	void drawMaterials()
	{
		GUI.Box(rMaterialBG_, string.Empty, pMaterialBG_);
		LabelShadow(rCostTitle_, GUIManager.GetText("need_material"), pCostTitle_);
		LabelShadow(rRate_, sRate_, pRate_);

		Rect rSlot = rMaterialSlot_;

		foreach(Item pItem in pGear_.pEnchant_.getDetailData().pMaterials_)
		{
			if(Button(rSlot, string.Empty, pMaterialSlot_,bIsPopupOn_))
			{
				var 	rToolTip = rMaterialBG_;

				pToolTip_.setItemTooltip(pItem.data,
				                         rSlot.x + GUIManager.GetX(41), 
				                         rSlot.y + GUIManager.GetY(95), 
				                         rToolTip.x + GUIManager.GetX(40), 
				                         rToolTip.x + rToolTip.width - GUIManager.GetX(40), false);
			}

			// The slot rect plus the negative rMaterial_ size gives the image rect inset within
			// the slot.
			GUI.Box(rSlot.AddRect(rMaterial_), string.Empty, pItem.data.pInvenImg_);
			// The label shows the material's name above "owned / needed", with the owned count
			// looked up by item name.
			LabelShadow(rMaterialName_.MoveRect(rSlot), GUIManager.GetText(pItem.data.sName_) + "\n" + PlayerManager.shared.getItemCountByName(pItem.data.sName_) + " / " + pItem.iCount_.iRealValue, pMaterialName_);
			rSlot.x += GUIManager.GetX(iMaterialSpace_ + iSlotSize_);
		}

		// Drawn after all slots so the tooltip sits on top of them.
		pToolTip_.drawTooltip(bIsPopupOn_);
	}

	void drawGUI()
	{
		switch(iState_)
		{
		case EnchantPopupState.eWait:
			drawWait();
			break;
		case EnchantPopupState.eReinforceAction:
			drawAction();
			break;
		case EnchantPopupState.eResultWait:
			drawResultWait();
			break;
		
		case EnchantPopupState.eActionSuccess:
			drawResult();
			break;
		case EnchantPopupState.eActionFailedConfirm:
			drawConfirmFail();
			break;
		default:
			break;
		}
	}

	void didUpdateReinforce()
	{
		bDidUpdateReinforce_ = true;
		
		if(bInstant_)
		{
			useCashForInstant();
		}
		else
		{
			useMaterials();
			useGold();
		}

		// Runs setGear again, so the rate, step text, material slots and flags match the new level
		// and the reduced inventory.
		setGear(pGear_);
	}

	void useMaterials()
	{
		// The step just tried: only a success has raised the level.
		EnchantDetailData pDetail = iResult_ == EnchantResult.eSuc ? pGear_.pEnchant_.getPrevDetailData() : pGear_.pEnchant_.getDetailData();
		foreach(Item pItem in pDetail.pMaterials_)
		{
			// Queues each material for removal; subtractItem below applies the queued list in one
			// go.
			PlayerManager.shared.addChangeList(pItem, pItem.iCount_.iRealValue);
			
			PluginManager.shared.TDUseItem( pItem.data.sName_, pItem.iCount_.iRealValue );		
		}
		
		PlayerManager.shared.subtractItem();
	}
	
	void useGold()
	{
		EnchantDetailData pDetail = iResult_ == EnchantResult.eSuc ? pGear_.pEnchant_.getPrevDetailData() : pGear_.pEnchant_.getDetailData();
		// The cost is taken from the same step data as useMaterials and passed as a negative
		// change, so gold goes down by the price of the step just tried.
		PlayerManager.shared.updateGold(-pDetail.getCoinCost(pGear_.getMinLevel()), "normal_enchant");

		int iCost = pDetail.getCoinCost(pGear_.getMinLevel());

		PluginManager.shared.TDUseItem( "Gold", iCost );
	}

	void useCashForInstant()
	{
		// Only reached after a success, so the previous step's data holds the cost of the attempt
		// just made.
		PlayerManager.shared.updateCash(-pGear_.pEnchant_.getPrevDetailData().iInstantCost_.iRealValue, "instant_enchant");

		PluginManager.shared.TDBuyItem("instant_enchant_" + pGear_.data.sName_, 1, pGear_.pEnchant_.getPrevDetailData().iInstantCost_.iRealValue );

		// Cleared here so the next attempt is a normal one unless it is started as an instant
		// again.
		bInstant_ = false;
	}

	void setState(EnchantPopupState iState)
	{
		iState_ = iState;
		
		switch(iState_)
		{
		case EnchantPopupState.eWait:
			// Entering eWait always refreshes the flags so the buttons match the current inventory
			// and level.
			checkConditions();
			break;
		case EnchantPopupState.eReinforceAction:
			break;
		case EnchantPopupState.eResultWait:
			break;
		case EnchantPopupState.eActionSuccess:
			break;
		case EnchantPopupState.eActionFailedConfirm:
			break;
		case EnchantPopupState.eConfirm:
			break;
		}
	}


	public override void draw ()
	{
		base.draw ();

		preProcess();

		// The popup was drawn under another scene last time, so state that changed meanwhile, such
		// as gold or materials, is checked again before drawing.
		if(bOff_)
		{
			bOff_ = false;
			checkConditions();
		}
		

		drawGUI();

		postProcess();
	}

	public override void drawNotInteractable ()
	{
		base.drawNotInteractable ();

		preProcess();
		
		drawGUI();
		
		postProcess();

		bOff_ = true;
	}

	/// <summary>
	/// Time gathered towards the next 25 ms tick.
	/// </summary>
	float fTime_;
	/// <summary>
	/// Looping 0 to 1 second timer for the gauge highlight.
	/// </summary>
	float fAnimTime_;
	/// <summary>
	/// Tick counter used for the result flash timing.
	/// </summary>
	int iFrame_;

	public override void update (float fTime)
	{
		base.update (fTime);

		// Everything below advances in fixed 25 ms ticks, whatever the frame rate. At 3 units a
		// tick the gauge reaches 303 after 101 ticks, about 2.5 seconds.
		if(fTime_ >= 0.025f)
		{
			if(fCraftGuageAnim_ < 306)
				fCraftGuageAnim_+= 3;

			iFrame_ ++;

			// Once the flash passes frame 50 with costs still unpaid: a success is held at frame
			// 50, while a failure pays its costs here, exactly once.
			if(iState_ == EnchantPopupState.eResultWait && !bDidUpdateReinforce_ && iFrame_ > 50)
			{
				if(bSuc_)
				{
					iFrame_ = 50;
				}
				else
				{
					didUpdateReinforce();
					bDidUpdateReinforce_ = true;
				}
			}


			// Counting restarts from zero, so any time past 25 ms is dropped; Time.deltaTime is
			// used here and the fTime argument is not.
			fTime_ = 0;
		}

		fTime_ += Time.deltaTime;

		fAnimTime_ += Time.deltaTime ;
		// Subtracting 1 instead of resetting keeps any time past one second.
		if(fAnimTime_ >= 1)
			fAnimTime_--;

		pToolTip_.update();
	}
}
