/*
 * Shows a modal popup for one inventory item, which the caller chooses by setting the static
 * pItem_ before the scene initializes. init loads the item's inventory image, makes the body
 * taller for set items, and builds the fonts, textures and a vertical scroll view. setRects then
 * places the icon, the name, grade and durability labels, the enchant/awaken button, the detail
 * panel and the bottom button slots, relative to the base popup's three background rects. Each
 * update recomputes a quest-arrow flag, and each draw renders the top, body and bottom sections in
 * that order; the bottom row chooses its buttons from the item's type. Most buttons pass the item
 * to another popup or to PlayerManager and then hide this one, and release frees the image and
 * clears pItem_.
 */
using UnityEngine;

public class InventoryItemInfoPopupScene : UIScene
{
	// Static-------------------------------------
	public static InventoryItemInfoPopupScene shared = null;
	/// <summary>
	/// Must be assigned before the scene initializes: init hides at once if its content is null,
	/// and release sets it back to null, so every opening needs it set again.
	/// </summary>
	public static Item pItem_ = null;

	// Non-Static----------------------------------
	Texture2D pItemBG_ = null;
	Texture2D pTagEqiupped_ = null;
	Texture2D pTagSet_ = null;
	GUIStyle pItemCount_ = null;
	Rect rItemBG_ = new Rect();
	Rect rItemImg_ = new Rect();
	Rect rItemTag_ = new Rect();
	Rect rItemCount_ = new Rect();
	GUIStyle pReinforceStep_ = null;
	Rect rReinforceStep_ = new Rect();

	GUIStyle pItemName_ = null;
	GUIStyle pItemGrade_ = null;
	GUIStyle pItemDuration_ = null;
	Rect rItemName_ = new Rect();
	Rect rItemGrade_ = new Rect();
	Rect rItemDuration_ = new Rect();

	Texture2D pReinforceIcon_ = null;
	Rect rReinforceBtn_ = new Rect();
	Rect rReinforceIcon_ = new Rect();

	GUIStyle pDescBG_ = null;
	Rect rDescBG_ = new Rect();

	GUIStyle pStatTitle_ = null;
	GUIStyle pStatName_ = null;
	GUIStyle pStatValue_ = null;
	GUIStyle pStatDiff_ = null;
	Rect rItemInfo_ = new Rect();
	/// <summary>
	/// Content height returned by the previous frame's drawInfo plus a scaled 20-unit margin, so
	/// the scroll range trails the content by one frame; it starts at 0.
	/// </summary>
	float fScrollHeight_ = 0f;
	/// <summary>
	/// Three GetY-scaled values (38, 36, 57) built in init and passed unchanged to drawInfo every
	/// frame.
	/// </summary>
	Vector3 vOffset_ = new Vector3();

	/// <summary>
	/// Gear and non-coupon wear use the three 170-wide slots (equip, repair, sell); every other
	/// item uses the two 260-wide slots.
	/// </summary>
	Rect rBtn2_1_ = new Rect();
	Rect rBtn2_2_ = new Rect();
	Rect rBtn3_1_ = new Rect();
	Rect rBtn3_2_ = new Rect();
	Rect rBtn3_3_ = new Rect();
	/// <summary>
	/// Written by checkQuest on every update and read by drawBottom to place a quest arrow over the
	/// equip button.
	/// </summary>
	bool bIsQuestEquipLine_ = false;

	public InventoryItemInfoPopupScene(){}

	public override void init(SceneID iID)
	{
		// Assigned before the null check, so it is set even when the popup hides immediately.
		shared = this;
		base.init(iID);
		SFXManager.shared.play(SFXKey.eMenuPopup);

		// With no item content the popup hides and skips all loading; the opening sound has
		// already played.
		if(Ex.IsContentNull(pItem_))
		{
			hide();
			return;
		}
		// drawTop paints this image through pItem_.data.pInvenImg_, and release frees it.
		pItem_.data.loadInvenImg();

		// Set items get a 622-high body instead of 253, which matches the 592 versus 223 detail
		// panel in setRects; the top and bottom heights stay 232 and 104.
		if(pItem_.data.isSet()) initPopup("img_pop_top2", "img_pop_body3", "img_pop_bottom2", 232f, 622f, 104f);
		else initPopup("img_pop_top2", "img_pop_body3", "img_pop_bottom2", 232f, 253f, 104f);

		pItemBG_ = getTexture("shop_thumbg_nm");
		pTagEqiupped_ = getTexture("thumbg_inven_equip2");
		pTagSet_ = getTexture("lb_set");
		pItemCount_ = getFontStyle("Nanum", 20, Color.white, TextAnchor.MiddleRight);

		pItemName_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft);
		pItemGrade_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleLeft);
		pItemDuration_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleRight);
		pReinforceStep_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleLeft);
		pReinforceIcon_ = getTexture("img_reinforce2");

		pDescBG_ = getTexStyle("img_set_bg", new RectOffset(10, 10, 10, 10));

		pStatTitle_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("ffd92a"), TextAnchor.UpperLeft);
		pStatName_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperLeft);
		pStatValue_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperRight);
		pStatDiff_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperLeft);

		// The scroll view uses rDescBG_ as its outer rect, and a copy moved to 0,0 as its content
		// rect.
		Rect r = rDescBG_;
		Rect r2 = rDescBG_;
		r2.x = r2.y = 0;
		addScrollView("iteminfo", r, r2, SceneManager.shared.pDarkSkin_, ScrollViewType.eVerticalAdv);
		vOffset_ = new Vector3(GUIManager.GetY(38f), GUIManager.GetY(36f), GUIManager.GetY(57f));

		bAllowEscape_ = true;
	}

	public override void release()
	{
		// The image is freed only when the item still has content, and pItem_ is then cleared so
		// the next opening cannot show a stale item.
		if(!Ex.IsContentNull(pItem_)) pItem_.data.releaseInvenImg();
		pItem_ = null;
		base.release();
	}

	public override void setRects()
	{
		// Runs first because every rect below is placed relative to rPopupTopBG_, rPopupBodyBG_ or
		// rPopupBottomBG_ from the base popup.
		base.setRects();

		// 상단 아이템 관련 레이아웃
		rItemBG_ = Ex.MoveRect(GUIManager.GetRectAResize(44f, 54f, 178f, 178f, Anchor.eUL), rPopupTopBG_, Anchor.eUL);
		rItemImg_ = Ex.MoveRect(GUIManager.GetRectAResize(37f, 37f, 104f, 104f, Anchor.eUL), rItemBG_);
		rItemTag_ = Ex.MoveRect(GUIManager.GetRectAResize(17f, 107f, 44f, 21f, Anchor.eUL), rItemBG_);
		// For an equipped item the count label sits 65 scaled units up from the icon's lower-right
		// corner instead of 35.
		if(PlayerManager.shared.isEquippedItem(pItem_)) rItemCount_ = Ex.MoveRect(GUIManager.GetRectAResize(115f * -1, 65f * -1, 100f, 20f), rItemBG_, Anchor.eLR);
		else rItemCount_ = Ex.MoveRect(GUIManager.GetRectAResize(115f * -1, 35f * -1, 100f, 20f), rItemBG_, Anchor.eLR);
		rItemName_ = Ex.MoveRect(GUIManager.GetRectAResize(238f, 70f, 200f, 28f, Anchor.eUL), rPopupTopBG_);
		rItemGrade_ = Ex.MoveRect(GUIManager.GetRectAResize(238f, 116f, 200f, 22f, Anchor.eUL), rPopupTopBG_);
		rItemDuration_ = Ex.MoveRect(GUIManager.GetRectAResize(-254f, 116f, 200f, 22f), rPopupTopBG_, Anchor.eUR);
		// The enchant-step label uses the same 65 versus 35 rule, measured from the lower-left
		// corner.
		if(PlayerManager.shared.isEquippedItem(pItem_)) rReinforceStep_ = Ex.MoveRect(GUIManager.GetRectAResize(17f, 65f * -1, 100f, 20f), rItemBG_, Anchor.eLL);
		else rReinforceStep_ = Ex.MoveRect(GUIManager.GetRectAResize(17f, 35f * -1, 100f, 20f), rItemBG_, Anchor.eLL);
		// For set items the step label moves up a further 27 scaled units.
		if(pItem_.data.isSet()) rReinforceStep_.y -= GUIManager.GetY(27f);
		rReinforceBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(233f, 153f, 346f, 74f, Anchor.eUL), rPopupTopBG_);
		rReinforceIcon_ = Ex.MoveRect(GUIManager.GetRectAResize(85f, 0f, 68f, 74f), rReinforceBtn_);

		// 하단 세부 아이템 정보
		if(pItem_.data.isSet()) rDescBG_ = Ex.MoveRect(GUIManager.GetRectAResize(49f, 15f, 532f, 592f, Anchor.eUL), rPopupBodyBG_);
		else rDescBG_ = Ex.MoveRect(GUIManager.GetRectAResize(49f, 15f, 532f, 223f, Anchor.eUL), rPopupBodyBG_);
		// This rect is not moved onto the popup, because drawInfo uses it inside the scroll view's
		// content space.
		rItemInfo_ = GUIManager.GetRectAResize(29f, 26f, 488f, 28f, Anchor.eUL);

		rBtn2_1_ = Ex.MoveRect(GUIManager.GetRectAResize(49f, 5f, 260f, 74f, Anchor.eUL), rPopupBottomBG_);
		rBtn2_2_ = Ex.MoveRect(GUIManager.GetRectAResize(5f, 5f, 260f, 74f, Anchor.eUL), rPopupBottomBG_, Anchor.eUC);
		rBtn3_1_ = Ex.MoveRect(GUIManager.GetRectAResize(49f, 5f, 170f, 74f, Anchor.eUL), rPopupBottomBG_);
		rBtn3_2_ = Ex.MoveRect(GUIManager.GetRectAResize(-85f, 5f, 170f, 74f), rPopupBottomBG_, Anchor.eUC);
		rBtn3_3_ = Ex.MoveRect(GUIManager.GetRectAResize(-219f, 5f, 170f, 74f), rPopupBottomBG_, Anchor.eUR);
	}

	public override void update(float fTime)
	{
		base.update(fTime);

		// Recomputed every frame because the current quest and the equipped items can change while
		// the popup is open.
		checkQuest();
	}

	private void checkQuest()
	{
		// True only while quest 7 is current, the player owns a "line_03" item, none named
		// "line_03" is equipped, and this popup shows that item.
		bIsQuestEquipLine_ = QuestManager.shared.isCurrQuest(7) && 
			PlayerManager.shared.haveItemWithName("line_03") == true &&
				PlayerManager.shared.isEquippedItemWithName("line_03") == false &&
				pItem_.data.sName_.Equals("line_03") == true;
	}

	public override void draw()
    {
		// drawNotInteractable repeats this same sequence, so the popup looks the same whether or
		// not it takes input.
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
		// When drawPopup reports a close, the OK sound plays and the popup hides, but the three
		// sections below still draw in this frame.
		if(drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}

		drawTop();
		drawBody();
		drawBottom();
	}

	private void drawTop()
	{
		// 아이템 아이콘
		GUI.DrawTexture(rItemBG_, pItemBG_);
		GUI.Box(rItemImg_, "", pItem_.data.pInvenImg_);
		// The equipped tag is drawn over the whole background rect, not over rItemTag_.
		if(PlayerManager.shared.isEquippedItem(pItem_)) GUI.DrawTexture(rItemBG_, pTagEqiupped_);
		if(pItem_.data.isSet()) GUI.DrawTexture(rItemTag_, pTagSet_);
		// The count appears as "x" followed by iCount_, for example "x5" for five.
		if(pItem_.data.bCountable_ == true) LabelStroked(rItemCount_, "x" + pItem_.iCount_, pItemCount_);

		// 강화수치 표시
		if(pItem_.data.iType2_ == ContentTypeDepth2.eGear)
		{
			Gear gear = (Gear)pItem_;
			// The label truncates fViewValue, so 3.7 shows as 3; a level of 0 or below draws
			// nothing.
			if(gear.fEnchantedLevel_.fViewValue > 0)
			{
				LabelStroked(rReinforceStep_, (int)gear.fEnchantedLevel_.fViewValue + GUIManager.GetText("reinforce_step"), pReinforceStep_);
			}
		}

		// 아이템 이름
		string strName = GUIManager.GetText(pItem_.getColoredLevelName());
		// Only gear with a positive enchant level gets the level and the reinforce-step text added
		// in parentheses after the name.
		if(pItem_.data.iType2_ == ContentTypeDepth2.eGear && ((Gear)pItem_).fEnchantedLevel_.fViewValue > 0)
			strName = strName + " (" + ((Gear)pItem_).fEnchantedLevel_ + " " + GUIManager.GetText("reinforce_step") + ")";
		LabelShadow(rItemName_, strName, pItemName_);

		// 아이템 등급
		string strGrade = GUIManager.GetText("grade_text") + " : " + GUIManager.GetText("grade_" + pItem_.data.iGrade_);
		LabelShadow(rItemGrade_, strGrade, pItemGrade_);

		// 아이템 내구도
		if(pItem_.data.iType2_ == ContentTypeDepth2.eGear ||
			(pItem_.data.iType2_ == ContentTypeDepth2.eWear && pItem_.data.iType3_ != ContentTypeDepth3.eCoupon))		// 쿠폰 제외
		{	// 장비, 의상
			string strDurability = GUIManager.GetText("durability") + " : " + pItem_.getDurabilityStr();
			LabelShadow(rItemDuration_, strDurability, pItemDuration_);
		}

		// 강화버튼
		if(pItem_.data.iType2_ == ContentTypeDepth2.eGear)
		{
			Gear gear = (Gear)pItem_;
			// Awakening takes priority: whenever the gear has an awaken state that needs
			// awakening, the enchant button is replaced.
			if(gear.pAwaken_ != null && gear.pAwaken_.needAwaken() == true)
			{	// 각성이 필요한 상태
				drawAwakenBtn(gear);
			}
			else
			{	// 강화
				drawEnchantBtn(gear);
			}
		}
	}

	void drawAwakenBtn(Gear pGear)
	{
		if(CommonButton(rReinforceBtn_, GUIManager.GetText("do_awaken"), Btn.eB07, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			AwakenPopupScene.iState_ = AwakenPopupState.eWait;
			SceneManager.shared.addPopupOnMainThread(SceneID.eAwakenPopup);
			// The gear reaches the awaken popup through AwakenPopupScene.shared only after that
			// popup has been queued.
			AwakenPopupScene.shared.setGear(pGear);
			hide();
		}
	}

	void drawEnchantBtn(Gear pGear)
	{
		Color c = GUI.color;
		// Gear that cannot be enchanted has a dimmed tint and a disabled button; the icon below is
		// drawn under the same tint.
		if(pGear.pEnchant_.isEnchantableGear() == false) GUI.color *= GUIManager.cDarkDisabledBtn_;
		if(CommonButton(rReinforceBtn_, GUIManager.GetText("do_reinforce"), Btn.eB02, bIsPopupOn_ || pGear.pEnchant_.isEnchantableGear() == false, 30f))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			EnchantPopupScene.iState_ = EnchantPopupState.eWait;
			SceneManager.shared.addPopupOnMainThread(SceneID.eEnchantPopup);
			EnchantPopupScene.shared.setGear(pGear);
			hide();
		}
		// Drawn after the button so it sits on top of it; GUI.color is restored next so later
		// widgets are not tinted.
		GUI.DrawTexture(rReinforceIcon_, pReinforceIcon_);
		GUI.color = c;
	}

	private void drawBody()
	{
		// 스탯정보...
		GUI.Box(rDescBG_, "", pDescBG_);
		// Scrolls using last frame's height; for example, if drawInfo returns 400, the next frame
		// scrolls over 400 plus GetY(20).
		beginScrollView("iteminfo", fScrollHeight_, bIsPopupOn_);

		fScrollHeight_ = pItem_.drawInfo(pStatTitle_, pStatName_, pStatValue_, pStatDiff_,
			rItemInfo_, vOffset_, -2f, -1f) + GUIManager.GetY(20f);

		endScrollView("iteminfo");
	}

	private void drawBottom()
	{
		if(pItem_.data.iType2_ == ContentTypeDepth2.eGear ||
			(pItem_.data.iType2_ == ContentTypeDepth2.eWear && pItem_.data.iType3_ != ContentTypeDepth3.eCoupon) ||	// 쿠폰 제외
			pItem_.data.iType2_ == ContentTypeDepth2.eBait)		// 장비, 의상, 소모품(미끼)
		{
			// Bait has no repair button, so it moves to the left slot of the two-button row.
			Rect rect = rBtn3_1_;
			if(pItem_.data.iType2_ == ContentTypeDepth2.eBait)
			{
				rect = rBtn2_1_;
			}

			// 장비, 의상, 소모품(미끼)
			if(PlayerManager.shared.isEquippedItem(pItem_))
			{	// 이미 장착한 아이템인 경우
				if(CommonButton(rect, GUIManager.GetText("text_unequip"), Btn.eB03, bIsPopupOn_))
				{	// 해제하기
					SFXManager.shared.play(SFXKey.eEquip);
					PlayerManager.shared.unequipItem(pItem_);
					hide();
				}
			}
			else
			{	// 장착안한 아이템일 경우
				if(CommonButton(rect, GUIManager.GetText("text_equip"), Btn.eB03, bIsPopupOn_))
				{	// 장착하기
					SFXManager.shared.play(SFXKey.eEquip);
					equipItem();
				}

				// 퀘스트
				if(pItem_.data.sName_.Equals("rod_02") && QuestManager.shared.isCurrQuest(5))
				{
					QuestManager.shared.drawArrow(rect);
				}

				// 퀘스트
				if(bIsQuestEquipLine_)
				{
					QuestManager.shared.drawArrow(rect);
				}
			}
		}
		else if(pItem_.data.iType3_ == ContentTypeDepth3.ePotion)
		{	// 소모품(물약)
			Potion potion = (Potion)pItem_;
			// While fishing, only strength, quest and release potions get a use button; any other
			// potion type shows no action button.
			if(SceneManager.shared.pCurrScene_.iID_ == SceneID.eFishing)
			{	// 낚시 중일 때
				if(potion.data.iPotionType_ == PotionType.eStr ||
					potion.data.iPotionType_ == PotionType.eQuest ||
					potion.data.iPotionType_ == PotionType.eRelease)
				{	// 물약 : 허약해짐, 퀘스트, 릴링
					
					Color c = GUI.color;
					// A potion that cannot be used is dimmed and its button disabled; the tint is
					// restored afterwards.
					if(potion.canUse() == false) GUI.color *= GUIManager.cDisabledBtn_;

					if(CommonButton(rBtn2_1_, GUIManager.GetText("text_use_potion"), Btn.eB03, bIsPopupOn_ || potion.canUse() == false))
					{	// 사용
						SFXManager.shared.play(SFXKey.eMenuOK);
						potion.use();
						hide();
					}

					GUI.color = c;

					// The arrow for "potion_07" needs quest 9 with both of its first two
					// challenges done and the release effect off.
					if(QuestManager.shared.isCurrQuest(9) == true &&
						QuestManager.shared.didCompleteChallenge(9, 0) == true &&
						QuestManager.shared.didCompleteChallenge(9, 1) == true &&
						potion.data.sName_.Equals("potion_07") == true &&
						PlayerManager.shared.isReleasePostionEffectOn() == false)
					{
						QuestManager.shared.drawArrowFromDown(rBtn2_1_);
					}

					// The arrow for "potion_04" needs quest 10 with challenge 0 done and the
					// quest-potion effect off.
					if(QuestManager.shared.isCurrQuest(10) == true &&
						QuestManager.shared.didCompleteChallenge(10, 0) == true &&
						potion.data.sName_.Equals("potion_04") == true &&
						PlayerManager.shared.isQuestPostionEffectOn() == false)
					{
						QuestManager.shared.drawArrowFromDown(rBtn2_1_);
					}
				}
			}
			else
			{	// 그 외의 장소일 때
				// Outside fishing, potions are equipped and unequipped like gear, though they use
				// the OK sound.
				if(PlayerManager.shared.isEquippedItem(pItem_))
				{	// 이미 장착한 아이템인 경우
					if(CommonButton(rBtn2_1_, GUIManager.GetText("text_unequip"), Btn.eB03, bIsPopupOn_))
					{	// 해제하기
						SFXManager.shared.play(SFXKey.eMenuOK);
						PlayerManager.shared.unequipItem(pItem_);
						hide();
					}
				}
				else
				{	// 장착안한 아이템일 경우
					if(CommonButton(rBtn2_1_, GUIManager.GetText("text_equip"), Btn.eB03, bIsPopupOn_))
					{	// 장착하기
						SFXManager.shared.play(SFXKey.eMenuOK);
						equipItem();
					}
				}
			}
		}
		else if(pItem_.data.iType3_ == ContentTypeDepth3.eToken)
		{	// 소모품(코인)
			if(CommonButton(rBtn2_1_, GUIManager.GetText("text_use_token"), Btn.eB03, bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				// The popup hides before the vending scene loads, with the vending state set in
				// advance.
				hide();
				VendingScene.iState_ = VendingState.eVendingStandby;
				SceneManager.shared.loadSceneOnMainThread(SceneID.eVending);
			}
		}
		else if(pItem_.data.iType3_ == ContentTypeDepth3.eLuckyBag)
		{	// 귀무함의 주머니
			if(CommonButton(rBtn2_1_, GUIManager.GetText("button_openluckybag"), Btn.eB03, bIsPopupOn_))
			{
				// The bag opens only if both the bait and etc bags have at least one empty slot;
				// otherwise the click just closes the popup.
				if(PlayerManager.shared.getBagEmptySpace(ContentTypeDepth2.eBait) > 0 &&
					PlayerManager.shared.getBagEmptySpace(ContentTypeDepth2.eEtc) > 0)
				{
					SFXManager.shared.play(SFXKey.eMenuOK);
					// Opening uses up the bag.
					PlayerManager.shared.addChangeList(pItem_, 1);
					PlayerManager.shared.subtractItem();
					hide();
					// The box-opening popup reads its kind from this static, so it is set before
					// the popup is queued.
					JewelBoxOpenPopupScene.iKind_ = ItemBoxKind.eLuckybag;
					SceneManager.shared.addPopupOnMainThread(SceneID.eJewelBoxOpenPopup);
				}
				else
				{
					SFXManager.shared.play(SFXKey.eMenuOK);
					hide();
				}
			}
		}
		else if(pItem_.data.iType3_ == ContentTypeDepth3.eCoupon)
		{	// 쿠폰
			if(CommonButton(rBtn2_1_, GUIManager.GetText("text_exchange"), Btn.eB03, bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				SceneManager.shared.addPopupOnMainThread(SceneID.eCouponExchangePopup);
				CouponExchangePopupScene.shared.setCoupon((Coupon)pItem_);
				hide();
			}
		}
		else if(pItem_.data.iType3_ == ContentTypeDepth3.eTreasureBox)
		{	// 보물상자
			if(CommonButton(rBtn2_1_, GUIManager.GetText("text_button_open"), Btn.eB03, bIsPopupOn_))
			{
				TreasureBox box = (TreasureBox)pItem_;
				
				SFXManager.shared.play(SFXKey.eMenuOK);
				// Opening goes through a warning popup that holds the box in a static field
				// instead of opening here.
				WarningPopupScene.iState_ = WarningState.eOpenTreasureBox;
				WarningPopupScene.pTreasureBoxToOpen_ = box;
				SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup);
				hide();
			}

			// The treasure-tutorial arrow appears here, and the same condition disables selling
			// below.
			if(PlayerManager.shared.willTreasureTutorialOpenReward() == true)
			{
				QuestManager.shared.drawArrow(rBtn2_1_);
			}
		}

		if(pItem_.data.iType2_ == ContentTypeDepth2.eGear ||
			(pItem_.data.iType2_ == ContentTypeDepth2.eWear && 
				pItem_.data.iType3_ != ContentTypeDepth3.eCoupon))
		{	// 장비, 의상
			// 수리
			Color c = GUI.color;
			// Unrepairable items are drawn at half alpha and their repair button is disabled.
			bool bIsRepairable = Item.CanRepair(pItem_);
			if(bIsRepairable == false) GUI.color *= new Color(1f, 1f, 1f, 0.5f);
			if(CommonButton(rBtn3_2_, GUIManager.GetText("text_repair"), Btn.eB01, bIsPopupOn_ || bIsRepairable == false))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				repairItem();
				hide();
			}
			GUI.color = c;
		}

		// Tokens and lucky bags always show a disabled "cannot sell" button at 70% alpha.
		if(pItem_.data.iType3_ == ContentTypeDepth3.eToken ||
			pItem_.data.iType3_ == ContentTypeDepth3.eLuckyBag)
		{	// 코인, 귀무함의 주머니는 판매불가!
			Color c = GUI.color;
			GUI.color = GUI.color * new Color(1f, 1f, 1f, 0.7f);
			CommonButton(rBtn2_2_, GUIManager.GetText("text_cannot_sell"), Btn.eB01, true);
			GUI.color = c;
		}
		else
		{	// 그 외 아이템
			Rect rect = rBtn2_2_;
			if(pItem_.data.iType2_ == ContentTypeDepth2.eGear ||
				(pItem_.data.iType2_ == ContentTypeDepth2.eWear && 
					pItem_.data.iType3_ != ContentTypeDepth3.eCoupon))
			{	// 장비, 의상
				// Gear and non-coupon wear put the sell button in the third slot, after equip and
				// repair.
				rect = rBtn3_3_;
			}

			Color c = GUI.color;
			bool bIsEquipped = PlayerManager.shared.isEquippedItem(pItem_);
			if(bIsEquipped == true) GUI.color *= new Color(1f, 1f, 1f, 0.5f);
			
			// Selling is disabled while the item is equipped, while bIsPopupOn_ is set, or while
			// the treasure-tutorial reward is pending.
			if(CommonButton(rect, GUIManager.GetText("text_sell"), Btn.eB01, bIsPopupOn_ || bIsEquipped ||
				PlayerManager.shared.willTreasureTutorialOpenReward() == true))
			{	// 판매
				SFXManager.shared.play(SFXKey.eMenuOK);
				sellItem();
				hide();
			}

			GUI.color = c;
		}
	}

	private void repairItem()
	{
		// The repair popup reads its item from this static, so it is assigned before the popup is
		// queued.
		InventoryRepairPopupScene.pItem_ = pItem_;
		SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryRepairPopup);
	}

	private void sellItem()
	{
		SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryItemSellPopup);
		// The target reaches the sell popup through InventoryItemSellPopupScene.shared after that
		// popup is queued.
		InventoryItemSellPopupScene.shared.setTarget(pItem_);
	}

	private void equipItem()
	{
		// When the level is too low, a warning opens through addPopup and this popup stays open,
		// since hide is called only on the other branch.
		if(PlayerManager.shared.isEnoughLevelFor(pItem_.getMinLevel()) == false)
		{	// 레벨이 부족하여 장착할 수 없다!
			WarningPopupScene.iState_ = WarningState.eNotEnoughLevel2;
			SceneManager.shared.addPopup(SceneID.eWarningPopup);
		}
		else
		{	// 장착할 수 있다
			if(pItem_.data.iType3_ == ContentTypeDepth3.ePotion)
			{	// 물약류
				Potion potion = (Potion)pItem_;
				// Quest and release potions exclude each other: equipping one while the other's
				// effect is on sends the potion to a warning popup instead of equipping it.
				if(potion.data.iPotionType_ == PotionType.eQuest &&
					PlayerManager.shared.isReleasePostionEffectOn() == true)
				{
					WarningPopupScene.iState_ = WarningState.eWillEquipQuestPotion;
					WarningPopupScene.pPotionToEquip_ = potion;
					SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, false);
				}
				else if(potion.data.iPotionType_ == PotionType.eRelease &&
					PlayerManager.shared.isQuestPostionEffectOn() == true)
				{
					WarningPopupScene.iState_ = WarningState.eWillEquipReleasePotion;
					WarningPopupScene.pPotionToEquip_ = potion;
					SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, false);
				}
				else
				{
					PlayerManager.shared.equipItem(pItem_);
				}
			}
			else
			{	// 나머지
				PlayerManager.shared.equipItem(pItem_);
			}
			// Reached on every path where the level check passes, including the two warning cases.
			hide();
		}
	}
}
