/*
 * Runs a lucky-draw (vending) screen with two kinds, each with its own catalog and token, and
 * draws a board, cost buttons and a scrolling catalog grid. A draw moves through VendingState in
 * update(): a cost button calls startVending, which pays with a token or cash and sets bWaiting_.
 * The next update moves to eVendingRollingWait and asks pVending_ for items, and the rolling
 * animation starts once setVendingItem or setVendingItems reports a result. After rolling and a
 * flicker delay, sendReward mails the items and opens the reward popup. The kind and state are
 * static, so they persist across instances of the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public enum VendingState
{
	eVendingStandby,	//	대기 상태 (idle)
	eVendingRollingWait,	// 룰렛이 돌아가는데 필요한 통신 딜레이
	eVendingRolling,	//	룰렛이 돌아감
	eVendingGetItemWait,	// 아이템을 가져오기 전의 깜빡임 딜레이
	eVendingGetItem,	//	아이템을 가져옴
}

public enum VendingKind	//	어떤 종류의 자판기인지 (각 종류별로 서버에 있는 것이 다름)
{
	eEMaterial,
	eWear,
}

public class VendingScene : UIScene
{
	/// <summary>
	/// Static, so the current state survives the scene being rebuilt; setState is the only method
	/// here that writes it.
	/// </summary>
	public static VendingState iState_;
	/// <summary>
	/// Static, so init() can restore the kind last chosen through setKind(iKind_).
	/// </summary>
	public static VendingKind iKind_;
	/// <summary>
	/// Holds the draw size between opening the eleven-draw confirmation popup and the parameterless
	/// startVending() call that reuses it.
	/// </summary>
	public VendingCount iVendingCount_;

	ScrollView										pScroll_;
	/// <summary>
	/// Marquee speed for the touched item's name, in pixels per second added to fOffset_ by
	/// checkTouched.
	/// </summary>
	float											fSpeed_ = 50.0f;
	Texture2D										pBG_;
	Rect											rBG_;
	GUIStyle										pEMaterialOn_;
	GUIStyle										pEMaterialOff_;
	GUIStyle										pWearOn_;
	GUIStyle										pWearOff_;
	GUIStyle										pTextOn_;
	GUIStyle										pTextOff_;
	Texture2D										pCategoryOnEffect_;
	Rect											rEMaterial_;
	Rect											rWear_;
	Rect											rCategoryOnEffect_;

	Texture2D										pBGTop_;
	Texture2D										pBGBottom_;
	Texture2D										pLeftCostBG_;
	Texture2D										pRightCostBG_;
	Texture2D										pCashIcon_;
	GUIStyle										pCostText_;
	Texture2D										pCostGold_;

	GUIStyle										pItemListText_;
	GUIStyle										pItemBG_;
	GUIStyle										pItemNameL_;
	GUIStyle										pItemNameC_;
	Texture2D										pItemSetTag_;
	Texture2D										pItemVendingOnly_;
	Rect											rItemBG_;
	Rect											rItemNameClip_;
	Rect											rItemName_;
	Rect											rItemImage_;
	Rect											rItemSetTag_;
	/// <summary>
	/// Per catalog item, whether its name is wider than the 134-unit name slot and so must scroll
	/// instead of being centred.
	/// </summary>
	Dictionary<ItemData, bool>						pCatalogScrollName_					=
		new Dictionary<ItemData, bool>();

	GUIStyle										pNormalBG_;
	Texture2D										pNormalInner_;
	Texture2D										pLightEffectS_;
	Texture2D										pRollingEffect_;
	Texture2D										pRollingQuestion_;
	Texture2D										pToken01Icon_;
	Texture2D										pToken02Icon_;
	Texture2D										pCostSilver_;
	Texture2D										pCostSlash_;
	Rect											rNormalBG_;
	Rect											rNormalInner_;
	Rect											rNormalTop_;
	Rect											rNormalBottom_;
	Rect											rLightEffectS_;
	Rect											rRollingEffect_;
	Frame											pLightEffectSFrame_;
	Frame											pRollingEffectFrame_;
	Rect											rRollingQuestion_;

	Rect											rLeftCostBG_;
	Rect											rLeftCostIcon_;
	Rect											rLeftCostText_;
	Rect											rTokenCost_;
	Rect											rTokenOwn_;
	Rect											rTokenSlash_;
	Rect											rCashCost_;

	Rect											rRightCostBG_;
	Rect											rRightCostIcon_;
	Rect											rRightCashCost_;
	Rect											rRightCostText_;

	Rect											rItemListText_;

	/// <summary>
	/// Catalog entry whose long name is currently scrolling; only this entry animates its marquee.
	/// </summary>
	VendingReward									pTouched_;
	/// <summary>
	/// Current marquee shift, kept in the range 0 to fWidth_ by checkTouched.
	/// </summary>
	float											fOffset_;
	/// <summary>
	/// Marquee period: the wider of name and slot plus a 20-unit gap, so two copies drawn this far
	/// apart loop seamlessly.
	/// </summary>
	float											fWidth_;

	List<VendingReward>								pCatalog_							=
		new List<VendingReward>();
	public List<VendingReward>						pRewards_							=
		new List<VendingReward>();
	public List<Item>								pRewardItems_						=
		new List<Item>();
	public Vending									pVending_;
	/// <summary>
	/// Base roll distance; setState adds a random 0 to 6, so the target lies between 20 and 26.
	/// </summary>
	float											fBaseTarget_						=
		20.0f;
	/// <summary>
	/// Set by startVending once payment is taken; update() clears it on the next frame and enters
	/// eVendingRollingWait, and while set a cover is drawn over the screen.
	/// </summary>
	bool											bWaiting_;
	public float									fVendingAccel_						=
		1.2f;
	public float									fVendingSpeedStart_					=
		8.0f;
	public float									fVendingSpeedMin_					=
		1.5f;
	public float									fSlowDownDistance_					=
		16.0f;
	public float									fVendingGetItemWaitDelay_			=
		2.0f;
	/// <summary>
	/// Cooldown in seconds before another draw may start; eVendingGetItem sets it to 1.5 and
	/// update() counts it down.
	/// </summary>
	public float									fWaitTime_							=
		0.8f;
	bool											bWillSlowDown_;
	float											fVendingPosition_;
	float											fVendingTarget_;
	float											fVendingSpeed_;
	Color											cFlicker_;
	public float									fVendingTimer_;
	/// <summary>
	/// Guards sendReward so rewards are mailed only once per draw even though update() keeps
	/// running in eVendingGetItem.
	/// </summary>
	bool											bSendReward_;
	/// <summary>
	/// Set by setVendingItem or setVendingItems; eVendingRollingWait waits for it before starting
	/// the roll.
	/// </summary>
	bool											bGotItemFromServer_;

	public PInt										iTokenCount_						=
		new PInt("tokenhash", 0);
	/// <summary>
	/// Starts true so buttons stay disabled until the first update() works out the real value.
	/// </summary>
	bool											bBtnDisabled_						= true;

	public GUIStyle									pNowVending_;
	Rect											rNowVending_;
	string											sVending							= string.Empty;
	/// <summary>
	/// Number of dots appended to the rolling text before it resets.
	/// </summary>
	int												iStringAddLimit_					= 3;
	float											fStringAddTime_;
	int												iCurrStringAdded_;
	public static VendingScene shared											= null;

	public override void init(SceneID iID)
	{
		// Published before base.init so other scenes can reach this instance during setup.
		shared = this;
		base.init(iID);

		BGMManager.shared.playBGM(BGMKey.eMain);
		BGMManager.shared.stopAmbientNow();

		CharacterManager.shared.setWeaved();
		CharacterManager.shared.setEquipped();
		// The character is hidden on this screen.
		CharacterManager.shared.setState(CharacterState.eHidden);	//	캐릭터 숨김

		pBG_					= getTexture("img_basic_bg");

		pEMaterialOn_			= getTexStyle("img_luckydraw_press_left", new RectOffset(10, 3, 0, 0));
		pEMaterialOff_			= getTexStyle("img_luckydraw_nm_left", new RectOffset(10, 3, 0, 0));
		pWearOn_				= getTexStyle("img_luckydraw_press_right", new RectOffset(3, 10, 0, 0));
		pWearOff_				= getTexStyle("img_luckydraw_nm_right", new RectOffset(3, 10, 0, 0));
		pTextOn_				= getFontStyle("Nanum", 30.0f, Color.white, TextAnchor.MiddleCenter, true);
		pTextOff_				= getFontStyle("Nanum", 30.0f,
			GUIManager.ColorFromHex("bec7df"), TextAnchor.MiddleCenter, true);
		pCategoryOnEffect_		= getTexture("img_luckydraw_on");

		pBGTop_					= getTexture("img_luckydraw_playboard_light1");
		pBGBottom_				= getTexture("img_luckydraw_playboard_light2");
		pLeftCostBG_			= getTexture("img_luckydraw_token_one_bg");
		pRightCostBG_			= getTexture("img_luckydraw_token_eleven_bg");
		pCashIcon_				= getTexture("img_luckydraw_ico_cash");
		pCostText_				= getFontStyle("Nanum", 30.0f,
			GUIManager.ColorFromHex("212121"), TextAnchor.MiddleCenter, true);
		pCostGold_				= getTexture("img_luckydraw_num_g");

		pItemListText_			= getFontStyle("Nanum", 22.0f, Color.white, TextAnchor.MiddleLeft, true);
		pItemBG_				= getTexStyle("img_luckydraw_thumbg_nm");
		pItemNameL_				= getFontStyle("Nanum", 18.0f, Color.white, TextAnchor.MiddleLeft, true);
		pItemNameC_				= getFontStyle("Nanum", 18.0f, Color.white, TextAnchor.MiddleCenter, true);
		pItemSetTag_			= getTexture("lb_set");
		pItemVendingOnly_		= getTexture("lb_luckydraw");

		pNormalBG_				= getTexStyle("img_luckydraw_bg", new RectOffset(20, 20, 0, 0));
		pNormalInner_			= getTexture("img_luckydraw_playboard");
		pLightEffectS_			= getTexture("img_luckydraw_light_s");
		pRollingEffect_			= getTexture("img_luckydraw_light_pink");
		pRollingQuestion_		= getTexture("img_luckydraw_item_que");
		pLightEffectSFrame_		= new Frame(6, 1, 6, 5.0f);
		pRollingEffectFrame_	= new Frame(2, 1, 2, 5.0f);
		pToken01Icon_			= getTexture("img_luckydraw_ico_token_01");
		pToken02Icon_			= getTexture("img_luckydraw_ico_token_02");
		pCostSilver_			= getTexture("img_luckydraw_num_s");
		pCostSlash_				= getTexture("img_luckydraw_slash_s");

		Rect																	rScroll	=
			GUIManager.GetRectAResize(15.0f, -364.0f, 0.0f, 364.0f, Anchor.eLL);
		// Stretches the scroll area from its left inset to the right edge of the screen.
		rScroll.width			= Screen.width - rScroll.x;
		Rect																	rView	=
			GUIManager.GetRectAResize(0.0f, 0.0f, 640.0f, 348.0f, Anchor.eUL);
		pScroll_				= addScrollView("normal", rScroll, rView, SceneManager.shared.pBasicSkin_,
			ScrollViewType.eHorizontal);

		pNowVending_			= getFontStyle("Nanum", 50.0f, Color.white, TextAnchor.MiddleLeft, true);

		// Loads the catalog for the persisted kind and resets to standby, which also refreshes the
		// token count.
		setKind(iKind_);
		setState(VendingState.eVendingStandby);
	}

	public override void release()
	{
		base.release();
		// Releases the inventory images that initVending loaded for the catalog.
		releaseVending();
	}

	public override void setRects()
	{
		base.setRects();

		rBG_					= new Rect(0.0f, 0.0f, Screen.width, Screen.height);
		rEMaterial_				= GUIManager.GetRectAResize(20.0f, 220.0f, 0.0f, 74.0f, Anchor.eUL);
		// Each category tab gets half of the screen width left after a 40-unit margin.
		rEMaterial_.width = (Screen.width - GUIManager.GetX(40.0f, Anchor.eUL)) * 0.5f;
		rWear_					= rEMaterial_;
		// The Wear tab sits immediately to the right of the EMaterial tab, at the same height.
		rWear_.x				= rEMaterial_.x + rEMaterial_.width;
		rCategoryOnEffect_		= GUIManager.GetRectAResize(-78.0f, 0.0f, 156.0f, 74.0f, Anchor.eUL);

		rNormalBG_				= GUIManager.GetRectAResize(20.0f, 314.0f, 600.0f, 416.0f, Anchor.eUL);
		rNormalBG_.width		= Screen.width - GUIManager.GetX(40.0f, Anchor.eUL);
		rNormalInner_			= Ex.MoveRect(GUIManager.GetRectAResize(-280.0f, 30.0f,
			560.0f, 194.0f, Anchor.eUL), rNormalBG_, Anchor.eUC);
		rNormalTop_				= Ex.MoveRect(GUIManager.GetRectAResize(-90.0f, 0.0f,
			180.0f, 20.0f, Anchor.eUL), rNormalBG_, Anchor.eUC);
		rNormalBottom_			= Ex.MoveRect(GUIManager.GetRectAResize(-90.0f, -20.0f,
			180.0f, 20.0f, Anchor.eUL), rNormalBG_, Anchor.eLC);
		rLightEffectS_			= Ex.MoveRect(GUIManager.GetRectAResize(1.0f, -2.0f,
			558.0f, 198.0f, Anchor.eUL), rNormalInner_, Anchor.eUL);
		rRollingEffect_			= Ex.MoveRect(GUIManager.GetRectAResize(-243.0f, 40.0f,
			487.0f, 118.0f, Anchor.eUL), rNormalInner_, Anchor.eUC);
		rRollingQuestion_		= Ex.MoveRect(GUIManager.GetRectAResize(228.0f, 45.0f,
			104.0f, 104.0f, Anchor.eUL), rNormalInner_, Anchor.eUL);

		// The left (single draw) and right (eleven draws) cost panels sit on either side of the
		// board's upper centre.
		rLeftCostBG_			= Ex.MoveRect(GUIManager.GetRectAResize(-280.0f, 226.0f,
			279.0f, 165.0f, Anchor.eUL), rNormalBG_, Anchor.eUC);
		rLeftCostIcon_			= Ex.MoveRect(GUIManager.GetRectAResize(24.0f, 76.0f,
			56.0f, 56.0f, Anchor.eUL), rLeftCostBG_, Anchor.eUL);
		rLeftCostText_			= Ex.MoveRect(GUIManager.GetRectAResize(0.0f, 36.0f,
			279.0f, 30.0f, Anchor.eUL), rLeftCostBG_, Anchor.eUL);
		// Default positions for the token count, slash and cost; updateTokenCount recomputes their
		// x whenever tokens are owned.
		rTokenCost_				= Ex.MoveRect(GUIManager.GetRectAResize(106.4f, 88.0f,
			21.6f, 32.0f, Anchor.eUL), rLeftCostBG_, Anchor.eUL);
		rTokenOwn_				= Ex.MoveRect(GUIManager.GetRectAResize(144, 88.0f,
			72.0f, 32.0f, Anchor.eUL), rLeftCostBG_, Anchor.eUL);
		rTokenSlash_			= Ex.MoveRect(GUIManager.GetRectAResize(128.0f, 88.0f,
			16.0f, 32.0f, Anchor.eUL), rLeftCostBG_, Anchor.eUL);
		rCashCost_				= Ex.MoveRect(GUIManager.GetRectAResize(86.0f, 88.0f,
			150.0f, 32.0f, Anchor.eUL), rLeftCostBG_, Anchor.eUL);

		rRightCostBG_			= Ex.MoveRect(GUIManager.GetRectAResize(1.0f, 226.0f,
			279.0f, 165.0f, Anchor.eUL), rNormalBG_, Anchor.eUC);
		rRightCostIcon_			= Ex.MoveRect(GUIManager.GetRectAResize(44.0f, 76.0f,
			56.0f, 56.0f, Anchor.eUL), rRightCostBG_, Anchor.eUL);
		rRightCashCost_			= Ex.MoveRect(GUIManager.GetRectAResize(114.0f, 88.0f,
			110.0f, 32.0f, Anchor.eUL), rRightCostBG_, Anchor.eUL);
		rRightCostText_			= Ex.MoveRect(GUIManager.GetRectAResize(0.0f, 36.0f,
			279.0f, 30.0f, Anchor.eUL), rRightCostBG_, Anchor.eUL);

		rItemListText_			= GUIManager.GetRectAResize(20.0f, -393.0f, 100.0f, 24.0f, Anchor.eLL);
		rNowVending_			= Ex.MoveRect(GUIManager.GetRectAResize(200.0f, -30.0f,
			800.0f, 60.0f, Anchor.eUL), rNormalInner_, Anchor.eML);
	}

	void initVending()
	{
		// Clearing first keeps pCatalogScrollName_ free of keys from the previous kind, since
		// Dictionary.Add throws on a repeated key.
		releaseVending();

		pVending_				= DataManager.shared.getVendingTable(PlayerManager.shared.iLevel_.iRealValue, iKind_);
		foreach (VendingReward pReward in pVending_.pRewards_)
		{
			// Only rewards flagged bView_ go into the visible catalog; each must have a distinct
			// ItemData for the same Dictionary.Add reason.
			if (pReward.bView_)
			{
				pReward.pData_.loadInvenImg();
				pCatalog_.Add(pReward);
				// Measures the coloured name against the 134-unit slot used by drawNormalItemList
				// to decide whether it needs the marquee.
				bool bScroll						= pItemNameL_.CalcSize(new GUIContent(
					pReward.pData_.getColoredLevelName())).x > GUIManager.GetX(134.0f, Anchor.eUL);
				pCatalogScrollName_.Add(pReward.pData_, bScroll);
			}
		}
		// The token count depends on the kind, so it is refreshed whenever the catalog changes.
		updateTokenCount();
	}

	void releaseVending()
	{
		releaseVendingCatalog();
	}

	void releaseVendingCatalog()
	{
		foreach (VendingReward pReward in pCatalog_)
		{
			// Undoes the loadInvenImg call made in initVending for every catalogued reward.
			pReward.pData_.releaseInvenImg();
		}
		pCatalog_.Clear();
		pCatalogScrollName_.Clear();
	}

	public override void draw()
	{
		base.draw();
		drawUI();
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable();
		// The screen is still drawn while a popup holds input; bBtnDisabled_ keeps its buttons
		// inert.
		drawUI();
	}

	void drawUI()
	{
		preProcess(TransitionKind.eAlphaScale);

		GUI.DrawTexture(rBG_, pBG_);

		drawCategory();
		drawVending();
		drawItemList();

		postTransform();
		// The title bar's back button returns to the main scene that was open most recently.
		if (PlayerManager.shared.drawTitle(GUIManager.GetText("text_vending"), bBtnDisabled_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
		}
		postTransparency();
		PlayerManager.shared.drawPlayerInfoUI(bBtnDisabled_);

		// A cover blocks the screen for the one frame between payment and the state change.
		if (bWaiting_)
		{
			SceneManager.shared.drawCover();
		}
	}

	void drawCategory()
	{
		// The active tab is drawn as a plain box with a highlight; only the other tab is a button,
		// which switches kind and reloads the catalog.
		switch (iKind_)
		{
		case VendingKind.eEMaterial:
			GUI.Box(rEMaterial_, string.Empty, pEMaterialOn_);
			LabelShadow(rEMaterial_, GUIManager.GetText("vending_ematerial"), pTextOn_);

			GUI.DrawTexture(Ex.MoveRect(rCategoryOnEffect_, rEMaterial_, Anchor.eUC), pCategoryOnEffect_);

			if (Button(rWear_, string.Empty, pWearOff_, bBtnDisabled_))
			{
				setKind(VendingKind.eWear);
			}
			LabelShadow(rWear_, GUIManager.GetText("vending_wear"), pTextOff_);
			break;

		case VendingKind.eWear:
			if (Button(rEMaterial_, string.Empty, pEMaterialOff_, bBtnDisabled_))
			{
				setKind(VendingKind.eEMaterial);
			}
			LabelShadow(rEMaterial_, GUIManager.GetText("vending_ematerial"), pTextOff_);

			GUI.Box(rWear_, string.Empty, pWearOn_);
			LabelShadow(rWear_, GUIManager.GetText("vending_wear"), pTextOn_);

			GUI.DrawTexture(Ex.MoveRect(rCategoryOnEffect_, rWear_, Anchor.eUC), pCategoryOnEffect_);
			break;
		}
	}

	void drawVending()
	{
		switch (iKind_)
		{
		case VendingKind.eEMaterial:
		case VendingKind.eWear:
			drawNormalVending();
			break;
		}
	}

	void drawItemList()
	{
		switch (iKind_)
		{
		case VendingKind.eEMaterial:
		case VendingKind.eWear:
			drawNormalItemList();
			break;
		}
	}

	void drawNormalVending()
	{
		GUI.Box(rNormalBG_, string.Empty, pNormalBG_);
		GUI.DrawTexture(rNormalInner_, pNormalInner_);
		GUI.DrawTexture(rNormalTop_, pBGTop_);
		GUI.DrawTexture(rNormalBottom_, pBGBottom_);

		// The flicker alpha is applied only to the light effect, and GUI.color is restored so
		// later drawing is not faded.
		Color cLast				= GUI.color;
		if (iState_ == VendingState.eVendingGetItem || iState_ == VendingState.eVendingGetItemWait)
		{
			GUI.color			*= cFlicker_;
		}
		pLightEffectSFrame_.draw(rLightEffectS_, pLightEffectS_);
		GUI.color				= cLast;

		pRollingEffectFrame_.draw(rRollingEffect_, pRollingEffect_);
		GUI.DrawTexture(rRollingQuestion_, pRollingQuestion_);

		GUI.DrawTexture(rLeftCostBG_, pLeftCostBG_);
		GUI.Label(rLeftCostText_, GUIManager.GetText("text_vending_one"), pCostText_);

		// When tokens are owned, the single draw shows "owned / 1" in token icons; otherwise it
		// shows the cash price.
		if (iTokenCount_.iViewValue > 0)
		{
			if (iKind_ == VendingKind.eEMaterial)
			{
				GUI.DrawTexture(rLeftCostIcon_, pToken01Icon_);
			}
			else
			{
				GUI.DrawTexture(rLeftCostIcon_, pToken02Icon_);
			}
			GUI.DrawTexture(rTokenSlash_, pCostSlash_);

			DrawNumbers(iTokenCount_.iViewValue, rTokenOwn_, pCostSilver_, TextAlignment.Left);
			DrawNumbers(1, rTokenCost_, pCostGold_, TextAlignment.Right);
		}
		else
		{
			GUI.DrawTexture(rLeftCostIcon_, pCashIcon_);
			DrawNumbers(getVendingCost(), rCashCost_, pCostSilver_, TextAlignment.Center);
		}
		// The single draw starts only in standby with no payment pending and the cooldown expired,
		// on top of the button's own disabled flag.
		if (Button(rLeftCostBG_, string.Empty, GUIStyle.none, bBtnDisabled_) && iState_ == VendingState.eVendingStandby && !bWaiting_ && fWaitTime_ <= 0.0f)
		{
			SFXManager.shared.play(SFXKey.eItemToken);
			startVending(VendingCount.eOneTime);
		}

		GUI.DrawTexture(rRightCostBG_, pRightCostBG_);
		GUI.DrawTexture(rRightCostIcon_, pCashIcon_);
		GUI.Label(rRightCostText_, GUIManager.GetText("text_vending_eleven"), pCostText_);
		// The eleven-draw price is ten times the single price; with a cost of 30 it shows 300.
		DrawNumbers(getVendingCost() * 10, rRightCashCost_, pCostGold_, TextAlignment.Center);
		if (Button(rRightCostBG_, string.Empty, GUIStyle.none, bBtnDisabled_) && iState_ == VendingState.eVendingStandby && !bWaiting_ && fWaitTime_ <= 0.0f)
		{
			SFXManager.shared.play(SFXKey.eItemToken);
			// The eleven draw does not pay here; it records the count and opens a confirmation
			// popup, and payment happens when startVending() is called later.
			iVendingCount_		= VendingCount.eElevenTime;
			WarningPopupScene.sReason_	= GUIManager.GetText("text_eleven_vending_cost");
			WarningPopupScene.iState_	= WarningState.eVendingConfirm;
			SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup);
		}

		// The animated "vending" text appears only while the roll is running.
		if (iState_ == VendingState.eVendingRolling)
		{
			LabelShadow(rNowVending_, sVending, pNowVending_, Color.black, 2.0f);
			LabelStroked(rNowVending_, sVending, pNowVending_, Color.white, 1.0f);
		}
	}

	void initStrings()
	{
		iCurrStringAdded_	= 0;
		// Resets the rolling text to its base string with no dots.
		sVending			= GUIManager.GetText("text_vending_during");
	}

	void drawNormalItemList()
	{
		GUI.skin			= SceneManager.shared.pBasicSkin_;
		LabelShadow(rItemListText_, GUIManager.GetText("vending_list_title"),
			pItemListText_);

		// Content width is one 174-unit column per two items; 5 items need ceil(2.5) = 3 columns,
		// so 522 units.
		beginScrollView("normal", GUIManager.GetX(174.0f, Anchor.eUL) * Mathf.CeilToInt(pCatalog_.Count * 0.5f),
			bBtnDisabled_);

		int iIndex				= 0;
		ItemData pData;
		foreach (VendingReward pReward in pCatalog_)
		{
			pData				= pReward.pData_;
			// Items fill columns top to bottom, two per column: index 5 goes to column 5/2 = 2 and
			// row 5%2 = 1, giving x 348 and y 174.
			rItemBG_			= GUIManager.GetRectAResize(174.0f * (iIndex / 2),
				(iIndex % 2) * 174.0f, 174.0f, 174.0f, Anchor.eUL);
			rItemNameClip_		= Ex.MoveRect(GUIManager.GetRectAResize(20.0f, 20.0f,
				134.0f, 20.0f, Anchor.eUL), rItemBG_);
			rItemName_			= GUIManager.GetRectAResize(0.0f, 0.0f, 154.0f, 20.0f, Anchor.eUL);
			rItemImage_			= Ex.MoveRect(GUIManager.GetRectAResize(35.0f, 35.0f,
				104.0f, 104.0f, Anchor.eUL), rItemBG_);
			rItemSetTag_		= Ex.MoveRect(GUIManager.GetRectAResize(19.0f, 134.0f,
				44.0f, 21.0f, Anchor.eUL), rItemBG_);
			if (Button(rItemBG_, string.Empty, pItemBG_, bBtnDisabled_))
			{
				SFXManager.shared.play(SFXKey.eMenuSelect);
				// Cash-type rewards get only the click sound; every other item opens the info
				// popup with its amount.
				if (pData.iType3_ != ContentTypeDepth3.eCash)
				{
					setTouchedItem(pReward);
					VendingItemInfoPopupScene.pItem_	= pData;
					VendingItemInfoPopupScene.iCount_	= pReward.iAmount_.iRealValue;
					SceneManager.shared.addPopupOnMainThread(SceneID.eVendingItemInfoPopup);
				}
			}
			// Long names are drawn inside a clipping group; for the touched item a second copy is
			// drawn fWidth_ to the right, so it scrolls into view as the first copy leaves.
			if (pCatalogScrollName_[pData])
			{
				GUI.BeginGroup(rItemNameClip_);
				if (pReward == pTouched_)
				{
					rItemName_.x			-= fOffset_;
				}
				LabelShadow(rItemName_, pData.getColoredLevelName(), pItemNameL_);
				if (pReward == pTouched_)
				{
					rItemName_.x			+= fWidth_;
					LabelShadow(rItemName_, pData.getColoredLevelName(), pItemNameL_);
				}
				GUI.EndGroup();
			}
			else
			{
				LabelShadow(rItemNameClip_, pData.getColoredLevelName(), pItemNameC_);
			}
			GUI.Box(rItemImage_, string.Empty, pData.pInvenImg_);
			if (pData.isSet())
			{
				GUI.DrawTexture(rItemSetTag_, pItemSetTag_);
			}
			// Items that can only be obtained from the draw get an extra overlay on their cell.
			if (pData.sGetFrom_ == "eVending")
			{
				GUI.DrawTexture(rItemBG_, pItemVendingOnly_);
			}

			iIndex++;
		}

		endScrollView("normal");
	}

	// 각 Setter는 발동 시점만 정의하고, 한번씩만 실행한다는 보장이 없다. 각 Setter 내에서 해당 시점에 발동하게 될 Getter를 정의하라.
	void setKind(VendingKind iKind)
	{
		iKind_					= iKind;
		initVending();
	}

	public void setState(VendingState iState)
	{
		// Each case sets up what the following update() frames expect for the new state.
		iState_					= iState;
		switch (iState_)
		{
		case VendingState.eVendingStandby:
			bSendReward_		= false;
			pRewardItems_.Clear();
			// Back in standby the reward list is cleared, the token display is refreshed after the
			// spend, and the text is reset.
			updateTokenCount();
			initStrings();
			break;
		case VendingState.eVendingRollingWait:
			bGotItemFromServer_	= false;
			// Asks the vending table for results; bGotItemFromServer_ is cleared beforehand so
			// only a reply arriving after this point starts the roll.
			pVending_.setVendingItems(iVendingCount_, 1);
			break;
		case VendingState.eVendingRolling:
			bWillSlowDown_		= false;
			fVendingSpeed_		= fVendingSpeedStart_;
			fVendingPosition_	= 0.0f;
			// Random.Range with int arguments excludes 7, so the target is one of 20 to 26.
			fVendingTarget_		= fBaseTarget_ + Random.Range(0, 7);
			break;
		case VendingState.eVendingGetItemWait:
			initStrings();
			fVendingTimer_		= fVendingGetItemWaitDelay_;
			SFXManager.shared.play(SFXKey.eItemDrop);
			break;
		case VendingState.eVendingGetItem:
			// Starts the cooldown that keeps the buttons disabled for 1.5 seconds after the
			// result.
			fWaitTime_			= 1.5f;
			break;
		}
	}

	public override void update(float fTime)
	{
		base.update(fTime);

		// Buttons work only in standby with no popup, no pending payment and the cooldown expired.
		bBtnDisabled_			= bIsPopupOn_ || bWaiting_ || fWaitTime_ > 0.0f
										|| iState_ != VendingState.eVendingStandby;

		checkTouched(fTime, pScroll_);

		switch (iState_)
		{
		case VendingState.eVendingStandby:
			pLightEffectSFrame_.update(fTime);
			pRollingEffectFrame_.update(fTime);
			// Turns a completed payment from startVending into a request for results on the
			// following frame.
			if (bWaiting_)
			{
				bWaiting_		= false;
				setState(VendingState.eVendingRollingWait);
			}
			break;
		case VendingState.eVendingRollingWait:
			pLightEffectSFrame_.update(fTime);
			pRollingEffectFrame_.update(fTime);
			if (bGotItemFromServer_)
			{
				setState(VendingState.eVendingRolling);
			}
			break;
		case VendingState.eVendingRolling:
// Roll
			fStringAddTime_	+= Time.deltaTime;
			if (fStringAddTime_ > 0.5f)
			{
				sVending		+= ".";
				fStringAddTime_	= 0.0f;
				iCurrStringAdded_++;
				if (iCurrStringAdded_ >= iStringAddLimit_)
				{
					iCurrStringAdded_ = 0;
					initStrings();
				}
			}

			// Effect animations speed up with the roll speed, the pink light at half rate.
			pLightEffectSFrame_.update(fTime * fVendingSpeed_);
			pRollingEffectFrame_.update(fTime * fVendingSpeed_ * 0.5f);

			if (!bWillSlowDown_)
			{
				// The position starts at 0 below a target of 20 or more, so the difference is
				// negative and the flag is set on the first rolling frame.
				if (fVendingPosition_ - fVendingTarget_ < fSlowDownDistance_)
				{
					bWillSlowDown_	= true;
				}
			}
			else
			{
				// Speed falls by 1.2 per second from 8 down to a floor of 1.5; from 8 it reaches
				// the floor after about 5.4 seconds.
				fVendingSpeed_	= Mathf.Max(fVendingSpeed_ - fTime * fVendingAccel_, fVendingSpeedMin_);
			}
			fVendingPosition_	+= fVendingSpeed_ * fTime;

			// Once the position passes the target it is clamped there and the flicker delay
			// begins.
			if (fVendingTarget_ - fVendingPosition_ < 0.0f)
			{
				fVendingPosition_	= fVendingTarget_;
				setState(VendingState.eVendingGetItemWait);
			}
			break;
		case VendingState.eVendingGetItemWait:
			// The flicker alpha follows a cosine mapped to 0 to 1, fast while waiting and slower
			// once the item is shown.
			cFlicker_	= new Color(1.0f, 1.0f, 1.0f,
				Mathf.Cos(Time.timeSinceLevelLoad * 10.0f) * 0.5f + 0.5f);
			fVendingTimer_		-= fTime;
			if (fVendingTimer_ < 0.0f)
			{
				setState(VendingState.eVendingGetItem);
			}
			break;
		case VendingState.eVendingGetItem:
			cFlicker_	= new Color(1.0f, 1.0f, 1.0f,
				Mathf.Cos(Time.timeSinceLevelLoad * 3.0f) * 0.5f + 0.5f);
			if (!bSendReward_)
			{
				sendReward();
			}
			break;
		}

		// The cooldown is counted down in every state.
		if (fWaitTime_ > 0.0f)
		{
			fWaitTime_			-= fTime;
		}
	}

	void sendReward()
	{
		// Set before mailing so the call never repeats for the same draw.
		bSendReward_			= true;
		foreach (Item pItem in pRewardItems_)
		{
			MailManager.shared.addMail("90002", PlayerManager.shared.memberID,
				GUIManager.GetText("text_msg_vending_reward", GUIManager.GetText(pItem.data.sName_)),
				pItem.data.sName_, pItem.iCount_.iRealValue);
		}

		VendingRewardPopupScene.iVendingCount_	= iVendingCount_;
		SceneManager.shared.addPopupOnMainThread(SceneID.eVendingRewardPopup);
		// The popup is set up through its shared instance right after being queued, with the same
		// list that standby later clears.
		VendingRewardPopupScene.shared.setItems(pRewardItems_);
	}

	void updateTokenCount()
	{
		if (iKind_ == VendingKind.eEMaterial)
		{
			iTokenCount_.setValue(PlayerManager.shared.getItemCountByName("token_01"));
		}
		else
		{
			iTokenCount_.setValue(PlayerManager.shared.getItemCountByName("token_02"));
		}
		if (iTokenCount_.iViewValue > 0)
		{
			string sOwn			= iTokenCount_.iViewValue.ToString();
			// Counts the owned digits plus one for the cost digit.
			float fDigits		= sOwn.Length + 1.0f;
			// Centres "owned / 1" inside the 150-unit cost area at offset 86. With 12 tokens
			// fDigits is 3, so (taking GetX as identity) the count starts at 86 + (150 - 64.8 -
			// 16) / 2 = 120.6, the slash at 163.8 and the cost at 179.8.
			rTokenOwn_.x		= rLeftCostBG_.x + GUIManager.GetX(86.0f, Anchor.eUL)
									+ (GUIManager.GetX(150.0f, Anchor.eUL)
									   - GUIManager.GetX(21.6f, Anchor.eUL) * fDigits
									   - GUIManager.GetX(16.0f, Anchor.eUL)) * 0.5f;
			rTokenSlash_.x		= rTokenOwn_.x + GUIManager.GetX(21.6f, Anchor.eUL) * (fDigits - 1.0f);
			rTokenCost_.x		= rTokenSlash_.x + GUIManager.GetX(16.0f, Anchor.eUL);
		}
	}

	public void startVending()
	{
		// Reuses the count stored when the eleven-draw confirmation popup was opened.
		startVending(iVendingCount_);
	}

	void startVending(VendingCount iVendingCount)
	{
		iVendingCount_							= iVendingCount;

		// A single draw spends one token of the current kind if any is owned, and otherwise pays
		// the single price in cash.
		if (iVendingCount_ == VendingCount.eOneTime)
		{
			string sToken						= "token_01";
			if (iKind_ == VendingKind.eWear)
			{
				sToken							= "token_02";
			}

			if (PlayerManager.shared.haveItemWithName(sToken))
			{
				Token pItem						= (Token)PlayerManager.shared.getItemWithName(sToken);

				PlayerManager.shared.addChangeList(pItem, 1);
				PluginManager.shared.TDUseItem(pItem.data.sName_, 1);
				PlayerManager.shared.subtractItem();

				// Payment is done; update() picks this flag up on the next frame.
				bWaiting_						= true;
			}
			else if (PlayerManager.shared.haveEnoughCashFor(getVendingCost()))
			{
				PlayerManager.shared.updateCash(-getVendingCost(), "vending_" + iKind_.ToString() + "_"
					+ iVendingCount_.ToString());
				
				int i							= getVendingCost();
				
				if (iVendingCount_ == VendingCount.eOneTime)
				{
					PluginManager.shared.TDBuyItem("vending_" + iKind_.ToString(), 1, i);
				}
				else if (iVendingCount_ == VendingCount.eElevenTime)
				{
					PluginManager.shared.TDBuyItem("vending_" + iKind_.ToString(), 11, i);
				}
				
				bWaiting_						= true;
			}
			else
			{
				WarningPopupScene.iState_		= WarningState.eNotEnoughCash;
				SceneManager.shared.addPopup(SceneID.eWarningPopup);
			}
		}
		else if (iVendingCount_ == VendingCount.eElevenTime)
		{
			// Eleven draws always cost ten times the single price in cash and never use tokens;
			// analytics records them as 11 items.
			if (PlayerManager.shared.haveEnoughCashFor(getVendingCost() * 10))
			{
				PlayerManager.shared.updateCash(-getVendingCost() * 10, "vending_" + iKind_.ToString() + "_"
					+ iVendingCount_.ToString());
				
				int i	= getVendingCost() * 10;
				
				if (iVendingCount_ == VendingCount.eOneTime)
				{
					PluginManager.shared.TDBuyItem("vending_" + iKind_.ToString(), 1, i);
				}
				else if (iVendingCount_ == VendingCount.eElevenTime)
				{
					PluginManager.shared.TDBuyItem("vending_" + iKind_.ToString(), 11, i);
				}
				
				bWaiting_						= true;
			}
			else
			{
				WarningPopupScene.iState_		= WarningState.eNotEnoughCash;
				SceneManager.shared.addPopup(SceneID.eWarningPopup);
			}
		}
	}

	int getVendingCost()
	{
		// The single-draw price comes from the vending table of the current kind and player level.
		return pVending_.iCost_.iRealValue;
	}

	void checkTouched(float fTime, ScrollView pScroll)
	{
		if (pTouched_ != null)
		{
			// Advances the touched name's marquee and wraps it by subtracting fWidth_, keeping it
			// in the loop drawn by drawNormalItemList.
			fOffset_								+= fTime * fSpeed_;
			if (fOffset_ > fWidth_)
			{
				fOffset_							-= fWidth_;
			}
		}
		
		// With exactly one touch, finds the first catalog cell under it and makes that item the
		// touched one.
		if (InputManager.GetTouchCount() == 1)
		{
			int iIndex								= 0;
			Rect rBG;
			foreach (VendingReward pReward in pCatalog_)
			{
				// Hit cells use a 178-unit size in the same two-row column order as the drawn
				// grid.
				rBG									= GUIManager.GetRectAResize(178.0f * (iIndex / 2),
					(iIndex % 2) * 174.0f, 178.0f, 178.0f, Anchor.eUL);
				if (isTouched(rBG, pScroll))
				{
					setTouchedItem(pReward);
					break;
				}
				iIndex++;
			}
		}
	}

	void setTouchedItem(VendingReward pItem)
	{
		// Selecting a different item resets its marquee; choosing the same one again keeps the
		// running offset.
		if (pTouched_ != pItem)
		{
			pTouched_								= pItem;
			fOffset_								= 0.0f;
			if (pTouched_ != null && !Ex.IsDataNull(pTouched_.pData_))
			{
				// The period covers the full name width, or at least the slot, plus a 20-unit gap.
				fWidth_								= Mathf.Max(pItemNameL_.CalcSize(
					new GUIContent(pTouched_.pData_.getColoredLevelName())).x, rItemNameClip_.width)
					+ GUIManager.GetX(20.0f, Anchor.eUL);
			}
			else
			{
				fWidth_								= 0.0f;
			}
		}
	}

	bool isTouched(Rect rButtonRect, ScrollView pScroll)
	{
		if (InputManager.GetTouchCount() == 1)
		{
			// Shifts the cell from content space into the scroll area and subtracts the scroll
			// position, so the hit test follows scrolling.
			Rect rButton							= Ex.MoveRect(Ex.MoveRect(rButtonRect,
				pScroll.rRect_), -pScroll.vPos_);
			Vector2 vInput							= InputManager.GetTouchScreenPosition(0);
			// The touch must lie inside both the visible scroll area and the cell, so cells
			// scrolled out of view do not register.
			return pScroll.rRect_.Contains(vInput) && rButton.Contains(vInput);
		}
		return false;
	}

	public void setVendingItem(PInt iRanValue)
	{
		// Accepts only a single-draw result; a result for the other draw size is ignored and the
		// roll does not start.
		if (iVendingCount_ == VendingCount.eOneTime)
		{
			pRewards_.Clear();
			pRewards_.Add(pVending_.getVendingReward(iRanValue));
			pRewardItems_.Clear();
			foreach (VendingReward pReward in pRewards_)
			{
				pRewardItems_.Add(pReward.getRewardItem());
			}
			// Lets eVendingRollingWait move on to the rolling animation.
			bGotItemFromServer_	= true;
		}
	}

	public void setVendingItems(List<PInt> pRanValues, PInt iRan2)
	{
		// Accepts only an eleven-draw result and builds every reward item from the given values.
		if (iVendingCount_ == VendingCount.eElevenTime)
		{
			pRewards_.Clear();
			pRewards_.AddRange(pVending_.getVendingRewards(pRanValues, iRan2));
			pRewardItems_.Clear();
			foreach (VendingReward pReward in pRewards_)
			{
				pRewardItems_.Add(pReward.getRewardItem());
			}
			bGotItemFromServer_	= true;
		}
	}
}
