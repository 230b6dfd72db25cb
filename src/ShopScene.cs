/*
 * Runs the in-game shop screen: it lists purchasable items for the chosen tab in a horizontal
 * scroll, shows the player's equipped gear and wear in slots beside the avatar, and lets the
 * player try items on or buy them. init loads textures and styles and builds the scroll view, then
 * calls setState, which fills pDatas_ for the current tab and picks the item to select and scroll
 * to. update runs the quest flags, the touch-driven name marquee and avatar rotation. draw renders
 * every panel through drawUI each GUI pass. The static iState_ keeps the last tab between visits,
 * and release resets the character and frees the item images loaded by setState.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopScene : UIScene
{
	/// <summary>
	/// Set to the running instance at the start of init, so other code can reach the open shop
	/// through it.
	/// </summary>
	public static ShopScene shared;

	/// <summary>
	/// Current tab, kept static so it survives between shop visits; init and refresh pass it back
	/// to setState, and SetCategoryFromItemType can change it before the scene opens.
	/// </summary>
	public static ShopState iState_;
	/// <summary>
	/// Last gear tab left when crossing to a wear tab, so the gear button in drawCategory returns
	/// to it; it starts at the enum's default value.
	/// </summary>
	public static ShopState iLastGearState_;
	public static ShopState iLastWearState_ = ShopState.eTop;
	
	private Color cAmbientBackup_;
	
	/// <summary>
	/// Items shown in the current tab's scroll, in display order; each one had loadInvenImg called
	/// when added, and cleanDatas releases them again.
	/// </summary>
	private List<ItemData> pDatas_ = new List<ItemData>();
	/// <summary>
	/// For each listed item, true when its coloured name is wider than the 138-unit name clip, so
	/// drawBottom draws it left-aligned inside a clip group with a marquee instead of centred.
	/// </summary>
	private Dictionary<ItemData, bool> pScrollName_ = new Dictionary<ItemData, bool>();
	
	/// <summary>
	/// Item whose background is highlighted; tapping it again while it is already on the character,
	/// or for items that are neither wear nor gear, opens the buy popup.
	/// </summary>
	private ItemData pSelectedItem_;
	/// <summary>
	/// Wear items being tried on; selectItem keeps at most one per iType3_ slot, and crossing
	/// between gear and wear tabs clears it.
	/// </summary>
	private List<WearData> pSelectedItems_ = new List<WearData>();
	private ScrollView pScrollView_;
	/// <summary>
	/// Sex used to filter wear tabs; init sets it from the character type, and any other type keeps
	/// the female default.
	/// </summary>
	private WearGender iSex_ = WearGender.eFemale;
	
	//shop item image backgrounds
	private Texture2D pItemBG_;
	private Texture2D pItemBGSelected_;
	
	//shop item name styles
	private GUIStyle pItemNameL_;
	private GUIStyle pItemNameC_;
	
	//shop item price styles
	private GUIStyle pItemPrice_;
	private GUIStyle pItemOriginalPrice_;
	private GUIStyle pBundle_;
	private GUIStyle pReinforceStep_;
	
	//price icon images
	private Texture2D pGoldIcon_;
	private Texture2D pCashIcon_;

	//item tags
	private Texture2D pTagNew_;
	private Texture2D pTagHot_;
	private Texture2D pTagSale_;
	private Texture2D pTagBonus_;
	private Texture2D pTagLimit_;
	private Texture2D pTagSet_;
	private GUIStyle pLimited_;
	
	//shop item rects
	private Rect rItemBG_;
	private Rect rItemImg_;
	private Rect rItemName_;
	private Rect rItemNameClip_;
	private Rect rItemPriceIcon_;
	private Rect rItemPrice_;
	private Rect rItemOriginalPrice_;
	private Rect rItemTag_;
	private Rect rBundle_;
	private Rect rLimitedTextTag_;
	
	//the top category buttons
	private GUIStyle pGearBtn_;
	private GUIStyle pWearBtn_;
	
	//icon image for each bottom button
	private Texture2D pGearIcon_;
	private Texture2D pWearIcon_;
	
	//rects for bottom buttons
	private Rect rGearBtn_;
	private Rect rWearBtn_;
	
	//tab backgrounds
	private Texture2D pTabBG_;
	private GUIStyle pTabBgPressed_;
	private GUIStyle pTabBgNormal_;
	private Texture2D pTabBgLine_;
	
	//rects for tab backgrounds
	private Rect rTabBG_;
	private Rect rGearTabBgPressed_;
	private Rect rWearTabBgPressed_;
	
	//dictionary linking equipped item to its slot image
	private Dictionary<ItemGrade, GUIStyle> pMyItemSlot_ = new Dictionary<ItemGrade, GUIStyle>();
	
	//slot image for equipped items
	private GUIStyle pFullSetSlot_;
	
	//set tags
	private Texture2D pSetTag_;
	private Texture2D pFullSetTag_;
	
	//rects for item slots around avatar
	private Rect rMyGearSlot_;
	private Rect rMyWearSlot_;
	
	//VIP button
	private Texture pVIPMark_;
	private GUIStyle pVIPBtn_;
	private GUIStyle pVIPText_;
	
	//VIP rects
	private Rect rVIPMark_;
	private Rect rVIPBtn_;
	private Rect rVIPText_;

	//default images for empty gear/wear slots
	private Texture2D pDefaultTop_;
	private Texture2D pDefaultBottom_;
	private Texture2D pDefaultShoe_;

	private GUIStyle pCategory_;
	
	//stat panel rect
	private Rect rStatBG_;
	
	//cross image for dividing price
	private Texture2D pX_;
	
	//arrow image for marking price change
	private Texture2D pArrow_;
	
	//arrow for marking price change
	private Rect rArrow_;
	
	//cross for dividing price
	private Rect rX_;
	
	//specific first-time buyer button style
	private GUIStyle pFirstBuyEvent_;
	
	//specific first-time buyer button rect
	private Rect rFirstBuyEvent_;
	
	//rotating image for first-time buyers
	private Texture2D pFirstBuyEffect_;
	private Rect rFirstBuyEffect_;
	
	/// <summary>
	/// Marquee state: pTouched_ is the item whose long name scrolls, fOffset_ is how far it has
	/// moved, and fWidth_ is the loop length at which fOffset_ wraps back.
	/// </summary>
	private ItemData pTouched_;
	private float fOffset_;
	private float fWidth_;

	/// <summary>
	/// Marquee speed in GUI units per second; checkTouched adds fTime * fSpeed_ to fOffset_.
	/// </summary>
	private float fSpeed_ = 50f;

	//m: determines whether the corresponding quest to each tab is ongoing
	private bool bIsQuest6_0_;
	private bool bIsQuest6_1_;
	private bool bIsQuest9_;
	private bool bIsQuest10_;
	private bool bIsQuest13_;

	/// <summary>
	/// Seconds left to show the player info panel; drawUI sets it to 5, update counts it down, and
	/// drawPlayerInfoMore fades it out during the last second.
	/// </summary>
	private float fMoreInfoTimer_ = 0f;
	private Rect rPlayerInfoBG_;
	
	/// <summary>
	/// Accumulated rotation in degrees of the first-buy effect image, grown by 0.2 on each
	/// drawCategory call.
	/// </summary>
	private float fAngle_;

	/// <summary>
	/// Sets up the shop on entry. shared is assigned before base.init so anything reached during
	/// init already sees this instance. The ambient light is changed only after it is saved, and
	/// checkTutorial runs before setState because setState reads the quest flags to choose the item
	/// to scroll to.
	/// </summary>
	public override void init(SceneID iID)
	{
		shared = this;
		
		base.init(iID);

		//m: this is to prevent the shop avatar from turning into a dark shadow as lights change
		cAmbientBackup_ = RenderSettings.ambientLight;
		RenderSettings.ambientLight = Color.white;
		
		BGMManager.shared.playBGM(BGMKey.eMain, true);
		BGMManager.shared.stopAmbientNow();

		//m: check any obsolete event items, and removes them automatically
		DataManager.shared.checkEventItemRemove();

		//m: reset CharacterObject rotation, without setting the correct animation, as CharacterManager may not be able to access Player any time soon
		CharacterManager.shared.toShop();
		
		if(PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)
		{
			iSex_ = WearGender.eFemale;
		}
		else if(PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong)
		{
			iSex_ = WearGender.eMale;
		}

		//m: load UI images
		pItemBG_ = getTexture("shop_thumbg_nm");
		pItemBGSelected_ = getTexture("shop_thumbg_selected");
		
		pItemNameL_ = getFontStyle("Nanum", 18f, Color.white, TextAnchor.MiddleLeft, true);
		pItemNameC_ = getFontStyle("Nanum", 18f, Color.white, TextAnchor.MiddleCenter, true);
		pItemPrice_ = getFontStyle("Nanum", 22f, Color.white, TextAnchor.MiddleRight, true);
		pItemOriginalPrice_ = getFontStyle("Nanum", 18f, new Color(0.7f, 0.7f, 0.7f, 1.0f), TextAnchor.MiddleRight, true);
		pBundle_ = getFontStyle("Nanum", 16f, Color.white, TextAnchor.MiddleRight, true);
		pReinforceStep_ = getFontStyle("Nanum", 16f, Color.white, TextAnchor.MiddleLeft, true);
		
		pGoldIcon_ = getTexture("ic_coin_s");
		pCashIcon_ = getTexture("ic_money_s");
		
		pTagNew_ = getTexture("lb_new");
		pTagHot_ = getTexture("lb_hot");
		pTagSale_ = getTexture("lb_sale");
		pTagBonus_ = getTexture("icon_shop_bonus");
		pTagLimit_ = getTexture("icon_shop_limited");

		pTagSet_ = getTexture("lb_set");
		pLimited_ = getFontStyle("Nanum", 14f, Color.white, TextAnchor.MiddleCenter, true);
		pGearBtn_ = getTexStyle("btn_shop_eq");
		pWearBtn_ = getTexStyle("btn_shop_clothes");

		//m: load icon images
		pGearIcon_ = getTexture("icon_shop_eq");
		pWearIcon_ = getTexture("icon_shop_clothes");

		//m: load UI images 2

		GUIStyle pNormalBG = getTexStyle("thumbg_item_nm");
		GUIStyle pRare = getTexStyle("thumbg_item_rare");
		GUIStyle pSetNormalBG = getTexStyle("thumbg_item_setnm");
		GUIStyle pLegend = getTexStyle("thumbg_item_unique");
		
		// Cleared first because Dictionary.Add throws on a duplicate key if init runs again on
		// this instance; only these four grades have entries, so looking up any other grade throws
		// KeyNotFoundException.
		pMyItemSlot_.Clear();
		pMyItemSlot_.Add(ItemGrade.eNormal, pNormalBG);
		pMyItemSlot_.Add(ItemGrade.eAdvanced, pRare);
		pMyItemSlot_.Add(ItemGrade.eRare, pSetNormalBG);
		pMyItemSlot_.Add(ItemGrade.eLegendary, pLegend);
		
		pTabBG_ = getTexture("tab_bg");
		pTabBgPressed_ = getStyle("tab_bg_press", new RectOffset(4, 4, 2, 2), "Nanum", 30f, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter);
		pTabBgNormal_ = getStyle("tab_bg_nm", "Nanum", 30f, GUIManager.ColorFromHex("b7bdcaff"), TextAnchor.MiddleCenter);
		pTabBgLine_ = getTexture("tab_bg_line");
		
		pFullSetSlot_ = getTexStyle("thumbg_item_setfull");

		pSetTag_ = getTexture("icon_item_setnm");
		pFullSetTag_ = getTexture("icon_item_setfull");

		pVIPBtn_ = getTexStyle("btn_vipinfo");
		pVIPText_ = getFontStyle("Nanum", 20f, Color.white, TextAnchor.MiddleLeft, true);
		pVIPMark_ = getTexture("crown");

		// Texture names are built from the character type's enum name, so each character type
		// needs its own set of empty-slot images.
		pDefaultTop_ = getTexture("inven_top_" + PlayerManager.shared.pCharacter_.iCharacterType_.ToString());
		pDefaultBottom_ = getTexture("inven_bottom_" + PlayerManager.shared.pCharacter_.iCharacterType_.ToString());
		pDefaultShoe_ = getTexture("inven_shoe_" + PlayerManager.shared.pCharacter_.iCharacterType_.ToString());
		pCategory_ = getFontStyle("Nanum", 36f, Color.gray, TextAnchor.MiddleCenter, true);
		
		pX_ = getTexture("img_shop_x");
		pArrow_ = getTexture("img_shop_arrow2");
		pFirstBuyEvent_ = getTexStyle("btn_firstbuy");
		pFirstBuyEffect_ = getTexture("frame_O_eff");
		
		//j: preparing pScrollView_
		Rect rRect = GUIManager.GetRectAResize(15f, -314f, 0f, 193f, Anchor.eLL);
		rRect.width = Screen.width - rRect.x;
		Rect rGridRect = GUIManager.GetRectAResize(0f, 0f, 640f, 178f, Anchor.eUL);
		pScrollView_ = addScrollView("shop", rRect, rGridRect, SceneManager.shared.pBasicSkin_, ScrollViewType.eHorizontal);

		checkTutorial();
		// Reopens whatever tab iState_ holds; because the old and new states are equal, neither
		// gear/wear crossing branch in setState runs.
		setState(iState_);
		
		bAllowEscape_ = true;
		
		bDidCompleteInit_ = true;
	}
	
	/// <summary>
	/// Restores the ambient light saved in init before the base class releases the scene.
	/// </summary>
	public override void willRelease()
	{
		base.willRelease();
		
		//m: when ShopScene is exited, we recover default AmbientLight value
		RenderSettings.ambientLight = cAmbientBackup_;
	}
	
	/// <summary>
	/// Restores the character to its out-of-shop look before releasing. The rotation reset and the
	/// setWeaved and setEquipped calls come first, then cleanShop releases the item images and
	/// clears try-on selections, and, if the scene underneath is fishing, the character state is
	/// set from FishingManager's enter or standby state.
	/// </summary>
	public override void release()
	{
		//m: so that the CharacterObject's rotation in ShopScene won't persist in other scenes
		CharacterManager.shared.resetYRotation();

		// for new record.
		CharacterManager.shared.setWeaved();
		CharacterManager.shared.setEquipped();

		cleanShop();
		
		clearSelected();
		
		//m: if Inven gets exited to go back to Fishing, we reset CharacterObject's fishing animation and align the rotation
		if(SceneManager.shared.getCurrSceneID() == SceneID.eFishing)
		{
			if(FishingManager.shared.iState_ == FishingState.eEnter)
			{
				CharacterManager.shared.setState(CharacterState.eFishingEnter);
			}
			else if(FishingManager.shared.iState_ == FishingState.eStandby)
			{
				CharacterManager.shared.setState(CharacterState.eFishingIdle);
			}
		}
		
		base.release();
	}

	/// <summary>
	/// Lays out all fixed rects, in design units scaled by GUIManager and anchored to screen
	/// corners. The tab backgrounds span the full screen width.
	/// </summary>
	public override void setRects()
	{
		base.setRects();
		
		rGearBtn_ = GUIManager.GetRectAResize(20f, -467f, 77f, 74f, Anchor.eLL);
		rWearBtn_ = GUIManager.GetRectAResize(104f, -467f, 77f, 74f, Anchor.eLL);
		rFirstBuyEvent_ = GUIManager.GetRectAResize(186f, -472f, 82f, 85f, Anchor.eLL);
		rFirstBuyEffect_ = Ex.AddRect(rFirstBuyEvent_, GUIManager.GetRectAResize(-25f, -25f, 50f, 50f, Anchor.eUL));
		
		rMyGearSlot_ = GUIManager.GetRectAResize(15f, 215f, 98f, 98f, Anchor.eUL);
		rMyWearSlot_ = GUIManager.GetRectAResize(-113f, 215f, 98f, 98f, Anchor.eUR);
		rStatBG_ = GUIManager.GetRectAResize(20f, -553f, 268f, 76f, Anchor.eLL);

		float fButtonWidth = 160f;
		rTabBG_ = GUIManager.GetRectAResize(0f, -329f, 640f, 213f, Anchor.eLL);
		rTabBG_.width = Screen.width;
		rGearTabBgPressed_ = GUIManager.GetRectAResize(0f, -383f, fButtonWidth, 64f, Anchor.eLL);
		// Gear tabs each take a sixth of the screen width and wear tabs a fifth, laid left to
		// right from x = 0 by drawCategory.
		rGearTabBgPressed_.width = Screen.width / 6f;
		rWearTabBgPressed_ = GUIManager.GetRectAResize(0f, -383f, fButtonWidth * 3f, 64f, Anchor.eLL);
		rWearTabBgPressed_.width = Screen.width / 5f;

		rVIPBtn_ = GUIManager.GetRectAResize(128f, 217f, 140f, 46f, Anchor.eUL);
		rVIPMark_ = Ex.MoveRect(GUIManager.GetRectAResize(10f, 12f, 30f, 22f, Anchor.eUL), rVIPBtn_);
		rVIPText_ = Ex.MoveRect(GUIManager.GetRectAResize(50f, 12f, 100f, 22f, Anchor.eUL), rVIPBtn_);
		rPlayerInfoBG_ = GUIManager.GetRectAResize(130f, 270f, 302f, 200f, Anchor.eUL);
		rArrow_ = GUIManager.GetRectAResize(0f, 0f, 22f, 22f, Anchor.eUL);
		rX_ = GUIManager.GetRectAResize(0f, 0f, 18f, 18f, Anchor.eUL);
	}
	
	/// <summary>
	/// Draws the eight equipped-item slots: three gear slots down the left side and five wear slots
	/// down the right side.
	/// </summary>
	private void drawEquip()
	{
		//m:
		//ShopState = InventoryState
		//- For the most part, we use ShopState, but in cases where equipped items need to be displayed, we use
		//InventoryState. Since ShopState.rod = InventoryState.rod, we don't have to worry about syncing their variable values.

		//m: gear
		Rect rRect = rMyGearSlot_;
		// Each next slot sits one slot height below the previous, so with a 98-unit slot the reel
		// is drawn at y 313 and the line at 411, before scaling.
		drawEquipItemSlot(rRect, PlayerManager.shared.pRod_, ShopState.eRod);
		rRect.y += rMyGearSlot_.height;
		drawEquipItemSlot(rRect, PlayerManager.shared.pReel_, ShopState.eReel);
		rRect.y += rMyGearSlot_.height;
		drawEquipItemSlot(rRect, PlayerManager.shared.pLine_, ShopState.eLine);
		
		//m: wear
		rRect = rMyWearSlot_;
		drawEquipItemSlot(rRect, PlayerManager.shared.pHat_, ShopState.eHat);
		rRect.y += rMyWearSlot_.height;
		drawEquipItemSlot(rRect, PlayerManager.shared.pTop_, ShopState.eTop);
		rRect.y += rMyWearSlot_.height;
		drawEquipItemSlot(rRect, PlayerManager.shared.pBottom_, ShopState.eBottom);
		rRect.y += rMyWearSlot_.height;
		drawEquipItemSlot(rRect, PlayerManager.shared.pGlove_, ShopState.eGlove);
		rRect.y += rMyWearSlot_.height;
		drawEquipItemSlot(rRect, PlayerManager.shared.pShoe_, ShopState.eShoe);
	}
	
	private void drawVIPBtn()
	{
		// The button is drawn with no text; the crown and the label are drawn over it afterwards
		// so they stay visible on top.
		if(UIScene.ScalingButton(rVIPBtn_, string.Empty, pVIPBtn_, bIsPopupOn_))
		{
			SceneManager.shared.loadScene(SceneID.eVIPInfoPopup);
		}
		GUI.DrawTexture(rVIPMark_, pVIPMark_);
		LabelShadow(rVIPText_, GUIManager.GetText("vip_info"), pVIPText_);
	}
	
	/// <summary>
	/// Draws one equipped-item slot. An empty slot is a button that switches the shop to that
	/// category's tab. A filled slot is a button that opens the item info popup, and its frame
	/// depends on set membership: full-set frame and tag when the whole set is worn, grade frame
	/// plus set tag for a partial set, or the grade frame alone.
	/// </summary>
	private void drawEquipItemSlot(Rect rRect, Item pItem, ShopState iCategory)
	{
		if(pItem == null || pItem.data == null)
		{
			// Both a null item and an item without data count as empty.
			if(UIScene.Button(rRect, string.Empty, pMyItemSlot_[ItemGrade.eNormal], bIsPopupOn_))
			{
				setState(iCategory);
			}

			// The image is inset by 5 units on each side, so on a 98-unit slot it covers 88 by 88
			// before scaling.
			Rect rImageRect = GUIManager.GetRectAResize(5f, 5f, -10f, -10f, Anchor.eUL);
			rImageRect = Ex.AddRect(rRect, rImageRect);

			//m: if nothing's equipped in that category, draw this category's empty gear/wear image
			if(iCategory == ShopState.eTop)
			{
				GUI.DrawTexture(rImageRect, pDefaultTop_);
				return;
			}
			else if(iCategory == ShopState.eBottom)
			{
				GUI.DrawTexture(rImageRect, pDefaultBottom_);
				return;
			}
			else if(iCategory == ShopState.eShoe)
			{
				GUI.DrawTexture(rImageRect, pDefaultShoe_);
				return;
			}

			//m: an alternative to the empty images for accessories
			GUI.Label(rRect, GUIManager.GetText(iCategory.ToString()), pCategory_);
		}
		else
		{
			//m: check if the currently donned gear/wear item is a set member, based on which its appearance changes
			if(pItem.data.isSet())
			{
				if(pItem.data.equipCompleteSet()) //m: ALL members of the current item's set are equipped
				{
					if(UIScene.Button(rRect, string.Empty, pFullSetSlot_, bIsPopupOn_))
					{
						SFXManager.shared.play(SFXKey.eMenuSelect);
						addItemInfoPopup(pItem);
					}
					
					//m: draw the currently donned item image the very on its slot background
					GUI.Box(Ex.AddRect(rRect, GUIManager.GetRectAResize(5f, 5f, -10f, -10f, Anchor.eUL)), string.Empty, pItem.data.pInvenImg_);
					GUI.DrawTexture(rRect, pFullSetTag_);
				}
				else	//m: there are still set members not yet equipped
				{
					if(UIScene.Button(rRect, string.Empty, pMyItemSlot_[pItem.data.iGrade_], bIsPopupOn_))
					{
						SFXManager.shared.play(SFXKey.eMenuSelect);
						addItemInfoPopup(pItem);
					}

					GUI.Box(Ex.AddRect(rRect, GUIManager.GetRectAResize(5f, 5f, -10f, -10f, Anchor.eUL)), string.Empty, pItem.data.pInvenImg_);
					GUI.DrawTexture(rRect, pSetTag_);
				}
			}
			else	//m: the currently donned gear/wear item is not a set piece
			{
				if(UIScene.Button(rRect, string.Empty, pMyItemSlot_[pItem.data.iGrade_], bIsPopupOn_))
				{
					SFXManager.shared.play(SFXKey.eMenuSelect);
					addItemInfoPopup(pItem);
				}
				
				GUI.Box(Ex.AddRect(rRect, GUIManager.GetRectAResize(5f, 5f, -10f, -10f, Anchor.eUL)), string.Empty, pItem.data.pInvenImg_);
			}

			//m: gear reinforcement levels
			if(pItem.data.iType2_ == ContentTypeDepth2.eGear)
			{
				// The cast relies on eGear items being Gear objects.
				Gear pGear = (Gear) pItem;

				// Shows the reinforcement level only above zero, truncated by the int cast (2.7
				// shows as 2). Set items put the label 16 units higher, at y 48 instead of 64.
				if(pGear.fEnchantedLevel_.fViewValue > 0f)
				{
					if(pItem.data.isSet())
					{
						LabelStroked(Ex.MoveRect(GUIManager.GetRectAResize(12f, 48f, 72f, 25f, Anchor.eUL), rRect), string.Concat((int) pGear.fEnchantedLevel_.fViewValue, GUIManager.GetText("reinforce_step")), pReinforceStep_);
					}
					else
					{
						LabelStroked(Ex.MoveRect(GUIManager.GetRectAResize(12f, 64f, 72f, 25f, Anchor.eUL), rRect), string.Concat((int) pGear.fEnchantedLevel_.fViewValue, GUIManager.GetText("reinforce_step")), pReinforceStep_);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The static item field is set before the popup is requested, so the popup scene can read it
	/// when it starts.
	/// </summary>
	private void addItemInfoPopup(Item pItem)
	{
		InventoryItemInfoPopupScene.pItem_ = pItem;
		SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryItemInfoPopup, false);
	}
	
	private void drawStats()
	{
		PlayerManager.shared.drawPlayerStats(rStatBG_);
	}

	/// <summary>
	/// Draws the gear and wear buttons, the first-buy button and the tab strip for the current half
	/// of the shop. The gear half covers states ePackage through eEtc and the wear half eTop
	/// through eShoe, so this relies on ShopState declaring each half contiguously, gear before
	/// wear.
	/// </summary>
	private void drawCategory()
	{
		//m: gear/wear button
		if(UIScene.ScalingButton(rGearBtn_, string.Empty, pGearBtn_, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);

			setState(iLastGearState_);
		}
		GUI.DrawTexture(rGearBtn_, pGearIcon_);
		
		// When any quest flag is set and the player is in a wear tab, an arrow points at the gear
		// button, because every quest target is in a gear tab.
		if(bIsQuest6_0_ || bIsQuest6_1_ ||  bIsQuest9_ || bIsQuest10_ || bIsQuest13_)
		{
			if(iState_ > ShopState.eEtc && !bIsPopupOn_)
			{
				QuestManager.shared.drawArrow(rGearBtn_);
			}
		}
		
		if(UIScene.ScalingButton(rWearBtn_, string.Empty, pWearBtn_, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);

			setState(iLastWearState_);
		}
		GUI.DrawTexture(rWearBtn_, pWearIcon_);
		
		if(PlayerManager.shared.pFirstBuyItems_.Count > 0)	//j: first-time buyer magic box button
		{
			// The GUI matrix is rotated by fAngle_ around the effect centre only for this one
			// texture.
			fAngle_ += 0.2f;
			GUIUtility.RotateAroundPivot(fAngle_, rFirstBuyEffect_.center);
			
			GUI.DrawTexture(rFirstBuyEffect_, pFirstBuyEffect_);

			// Rotating back by the same angle restores the matrix, so the buttons drawn next are
			// not rotated.
			GUIUtility.RotateAroundPivot(-fAngle_, rFirstBuyEffect_.center);
			
			if(UIScene.ScalingButton(rFirstBuyEvent_, string.Empty, pFirstBuyEvent_, bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				
				SceneManager.shared.addPopupOnMainThread(SceneID.eFirstBuyPopup, true);
			}
		}

		//m: tab backgrounds
		GUI.DrawTexture(rTabBG_, pTabBG_);
		// Starts at the gear half's first tab; when the current state is a wear tab, it switches
		// to the wear rect and range.
		Rect rRect = rGearTabBgPressed_;
		ShopState iStartCategory = ShopState.ePackage;
		ShopState iEndCategory = ShopState.eEtc;
		
		if(iState_ >= ShopState.eTop)
		{
			rRect = rWearTabBgPressed_;
			iStartCategory = ShopState.eTop;
			iEndCategory = ShopState.eShoe;
		}
		
		// Walks the tabs in enum order, moving rRect right by one tab width per step, so the enum
		// order is the on-screen order.
		for(ShopState iCategory = iStartCategory; iCategory <= iEndCategory; iCategory++)
		{
			if(iCategory == iState_)
			{
				//m: currently selected tab
				LabelShadow(rRect, GUIManager.GetText(iCategory.ToString()), pTabBgPressed_);
			}
			else	//m: unselected tabs
			{
				if(UIScene.ButtonShadow(rRect, GUIManager.GetText(iCategory.ToString()), pTabBgNormal_, bIsPopupOn_))
				{
					SFXManager.shared.play(SFXKey.eMenuOK);
					setState(iCategory);
				}
			}

			//m: divider line between two unselected tabs
			if(iCategory != iEndCategory && iState_ != iCategory && iState_ != iCategory+1)
			{
				// A 4-unit divider is drawn at the right edge of a tab only when neither that tab
				// nor the next one is selected, and never after the last tab. With tabs A, B, C
				// and B selected, no divider is drawn at all.
				GUI.DrawTexture(Ex.MoveRect(new Rect(rRect.width - 2f, 2f, 4f, rRect.height - 4f), rRect), pTabBgLine_);
			}

			//m: quest arrows on tabs

			//m: reel
			if(bIsQuest6_0_)
			{
				// Each quest flag puts an arrow on its target tab only while another tab is open
				// and no popup is shown.
				if(iState_ != ShopState.eReel)
				{
					if(iCategory == ShopState.eReel && !bIsPopupOn_)
					{
						QuestManager.shared.drawArrow(rRect);
					}
				}
			}

			//m: bait
			if(bIsQuest6_1_)
			{
				if(iState_ != ShopState.eBait)
				{
					if(iCategory == ShopState.eBait && !bIsPopupOn_)
					{
						QuestManager.shared.drawArrow(rRect);
					}
				}
			}

			//m: potion
			if(bIsQuest9_)
			{
				if(iState_ != ShopState.eEtc)
				{
					if(iCategory == ShopState.eEtc && !bIsPopupOn_)
					{
						QuestManager.shared.drawArrow(rRect);
					}
				}
			}

			//m: eStone
			if(bIsQuest10_)
			{
				if(iState_ != ShopState.eEtc)
				{
					if(iCategory == ShopState.eEtc && !bIsPopupOn_)
					{
						QuestManager.shared.drawArrow(rRect);
					}
				}
			}

			//m: bait - blade worm
			if(bIsQuest13_)
			{
				if(iState_ != ShopState.eBait)
				{
					if(iCategory == ShopState.eBait && !bIsPopupOn_)
					{
						QuestManager.shared.drawArrow(rRect);
					}
				}
			}
			
			//m: next tab's x-position
			rRect.x += rRect.width;
		}
	}
	
	/// <summary>
	/// Draws the item scroll. Each item takes a 178-unit column with its background, name, image,
	/// tags and price. A tap either tries the item on or opens the buy popup. The first quest
	/// target found is remembered so an arrow can be drawn on it after the scroll ends.
	/// </summary>
	private void drawBottom()
	{
		bool bScrollToQuestTarget = false;
		
		Rect rRect = new Rect(0f, 0f, 0f, 0f); //j: empty rect
		// The content width is one scaled 178-unit column per item, so 10 items give 1780 units.
		float fGridWidth = GUIManager.GetX(178f, Anchor.eUL) * pDatas_.Count;
		beginScrollView("shop", fGridWidth, bIsPopupOn_);
		
		int iItemIndex = 0;
		foreach(ItemData pItem in pDatas_)
		{
			//j: the item image panel floats, its size far less than 178f.
			rItemBG_ = GUIManager.GetRectAResize(178f * (float) iItemIndex, 0f, 178f, 178f, Anchor.eUL);
			// All item rects are rebuilt from rItemBG_ on every pass, so any changes made to them
			// while drawing one item do not carry over to the next.
			rItemNameClip_ = Ex.MoveRect(GUIManager.GetRectAResize(20f, 22f, 138f, 20f, Anchor.eUL), rItemBG_);
			rItemName_ = GUIManager.GetRectAResize(0f, 0f, 158f, 20f, Anchor.eUL);
			rItemImg_ = Ex.MoveRect(GUIManager.GetRectAResize(37f, 37f, 104f, 104f, Anchor.eUL), rItemBG_);
			rItemPriceIcon_ = Ex.MoveRect(GUIManager.GetRectAResize(17f, 128f, 40f, 39f, Anchor.eUL), rItemBG_);
			rItemPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(12f, 128f, 150f, 39f, Anchor.eUL), rItemBG_);
			rItemTag_ = Ex.MoveRect(GUIManager.GetRectAResize(17f, 107f, 44f, 21f, Anchor.eUL), rItemBG_);
			
			//m: make each grid button touchable
			if(UIScene.Button(rItemBG_, string.Empty, GUIStyle.none, bIsPopupOn_))
			{
				// Wear not worn and gear not equipped, as CharacterManager reports it, are only
				// selected, which puts them on the character. Anything else, such as an item
				// already on the character, or bait, potions and packages, is bought on a second
				// tap of the selected item and only selected on the first tap.
				SFXManager.shared.play(SFXKey.eMenuSelect);
				
				//m: wears can simply be selected and applied
				if(pItem.iType2_ == ContentTypeDepth2.eWear && !CharacterManager.shared.isWeavedWear(pItem))
				{
					selectItem(pItem);
				}
				//m: gears can simply be selected and applied
				else if(pItem.iType2_ == ContentTypeDepth2.eGear && !CharacterManager.shared.isEquippedGear(pItem))
				{
					selectItem(pItem);
				}
				else
				{
					//m: if the currently donned item is tapped again, then it's time to buy it
					if(pSelectedItem_ == pItem)
					{
						buyItem(pSelectedItem_);
					}
					else	//m: select the item to pop its purchase confirmation modal only when it's tapped again
					{
						selectItem(pItem);
					}
				}
			}
			
			//m: adds a highlight at the background of the selected item
			if(pItem == pSelectedItem_)
			{
				GUI.DrawTexture(rItemBG_, pItemBGSelected_);
			}
			else
			{
				GUI.DrawTexture(rItemBG_, pItemBG_);
			}

			//j: clip method.
			if(pScrollName_[pItem] == true)
			{
				// Inside the group, rItemName_ starts at local x 0, so the name is clipped to the
				// 138-unit window.
				GUI.BeginGroup(rItemNameClip_);
				if(pItem == pTouched_)
				{
					// Only the touched item scrolls, shifted left by fOffset_.
					rItemName_.x -= fOffset_;
				}
				LabelShadow(rItemName_, pItem.getColoredLevelName(), pItemNameL_);
				if(pItem == pTouched_)
				{
					// A second copy is drawn fWidth_ further right, so as the first copy leaves
					// the window the second fills it. With fWidth_ 220 and fOffset_ 200, the
					// copies sit at -200 and 20.
					rItemName_.x += fWidth_;
					LabelShadow(rItemName_, pItem.getColoredLevelName(), pItemNameL_);
				}
				GUI.EndGroup();
			}
			else
			{
				LabelShadow(rItemNameClip_, pItem.getColoredLevelName(), pItemNameC_);
			}

			//m: item images
			GUI.Box(rItemImg_, string.Empty, pItem.pInvenImg_);
			
			//m: draw set tag
			if(pItem.isSet())
			{
				// Tags stack upward: each drawn tag moves rItemTag_ up by one tag height, so the
				// set, sale, hot and new tags appear in that order from the bottom.
				GUI.DrawTexture(rItemTag_, pTagSet_);
				rItemTag_.y -= rItemTag_.height;
			}

			//m: item tags
			if(pItem.iTag_ != 1)
			{
				//m: iTag_ determines what kind of cutouts to draw, as well as their position
				if((pItem.iTag_ & 8) == 8)
				{
					// iTag_ is a bit field: 8 draws sale, 4 hot, 16 new, and 32 the limited
					// overlay, with bit 2 drawing the bonus overlay only when 32 is absent. A
					// value of exactly 1 draws none of them.
					GUI.DrawTexture(rItemTag_, pTagSale_);
					rItemTag_.y -= rItemTag_.height;
				}
				
				if((pItem.iTag_ & 4) == 4)
				{
					GUI.DrawTexture(rItemTag_, pTagHot_);
					rItemTag_.y -= rItemTag_.height;
				}
				
				if((pItem.iTag_ & 16) == 16)
				{
					GUI.DrawTexture(rItemTag_, pTagNew_);
				}
				
				if((pItem.iTag_ & 32) == 32)
				{
					GUI.DrawTexture(rItemBG_, pTagLimit_);
					if(pItem.sSaleLimitTime_.Length == 14)
					{
						rLimitedTextTag_ = Ex.MoveRect(GUIManager.GetRectAResize(79f, 69f, 92f, 18f, Anchor.eUL), rItemBG_);
						// For a 14-character sale time, characters 4-5 and 6-7 are joined with a
						// dot and the day label, and 8-9 are followed by the hour label. int.Parse
						// throws FormatException if those characters are not digits.
						GUI.Label(rLimitedTextTag_, "~" + int.Parse(pItem.sSaleLimitTime_.Substring(4,2)) + "." + int.Parse(pItem.sSaleLimitTime_.Substring(6,2)) + GUIManager.GetText("time_day") + " " + int.Parse(pItem.sSaleLimitTime_.Substring(8,2)) + GUIManager.GetText("time_hour2"), pLimited_);
					}
				}
				else if((pItem.iTag_ & 2) == 2)
				{
					GUI.DrawTexture(rItemBG_, pTagBonus_);
				}
			}

			//m: IAP(In App Purchase)
			if(pItem.bIAP_)
			{
				// In-app purchase items show the tier price string. When the original tier price
				// text differs, the old price is drawn to the left with an arrow between and the
				// cross texture laid across it.
				string text = pItem.getTierPrice();
				string originTier3 = pItem.getOriginalTierPrice();				
				LabelShadow(rItemPrice_, text, pItemPrice_);

				if (originTier3 != text) {
					rArrow_.y = rItemPrice_.y + GUIManager.GetY(9f, Anchor.eUL);
					// The price is right-aligned, so the arrow goes just left of the price text.
					// With a price right edge of 162, text 60 wide and a 22-wide arrow, the arrow
					// starts at x 80.
					rArrow_.x = (rItemPrice_.x + rItemPrice_.width) - pItemPrice_.CalcSize(new GUIContent(text)).x - rArrow_.width;
					
					GUI.DrawTexture(rArrow_, pArrow_);
					
					rItemOriginalPrice_ = rItemPrice_;

					rItemOriginalPrice_.width = pItemOriginalPrice_.CalcSize(new GUIContent(originTier3)).x;
					// The original price ends where the arrow begins: a 50-wide old price at an
					// arrow x of 80 starts at 30.
					rItemOriginalPrice_.x = rArrow_.x - rItemOriginalPrice_.width;
					
					LabelShadow(rItemOriginalPrice_, originTier3, pItemOriginalPrice_);

					rX_.x = rItemOriginalPrice_.x;
					rX_.y = rItemOriginalPrice_.y + GUIManager.GetY(10.5f, Anchor.eUL);
					rX_.width = rItemOriginalPrice_.width;
					
					GUI.DrawTexture(rX_, pX_);
				}
			}
			else
			{
				//m: for money items in the shop, check if you prefer gold or cash for any given item
				if(pItem.sGetFrom_ == "eShop")
				{
					// Shop-sold items show a cash or gold icon by bCash_; twin copies made in
					// setState have this flag flipped.
					if(pItem.bCash_)
					{
						GUI.DrawTexture(rItemPriceIcon_, pCashIcon_);
						
					}
					else
					{
						GUI.DrawTexture(rItemPriceIcon_, pGoldIcon_);
					}
					
					if(pItem.bBundle_)
					{
						rBundle_ = Ex.MoveRect(GUIManager.GetRectAResize(12f, 110f, 150f, 18f, Anchor.eUL), rItemBG_);
						
						LabelStroked(rBundle_, "x" + pItem.getViewBundle().ToString(), pBundle_, Color.black, 1f);
					}
					// The "###,##0" format groups thousands and always shows at least one digit,
					// so 12500 becomes "12,500" and 0 becomes "0".
					LabelShadow(rItemPrice_, pItem.getViewPrice().ToString("###,##0"), pItemPrice_);
				}
				else	//j: For non-shop money items - gotten from daily check/login count rewards (bought with time...etc)
				{
					// Items from other sources show a localized text keyed by "text_from_" plus
					// sGetFrom_ instead of a price.
					LabelShadow(rItemPrice_, GUIManager.GetText("text_from_" + pItem.sGetFrom_), pItemPrice_);
				}

				if(pItem.iType3_ == ContentTypeDepth3.ePackage || pItem.isQuestSale())
				{
					// Packages and quest-sale items get the same arrow and crossed-out original
					// price layout as changed tier prices, measured from the formatted view price.
					rArrow_.y = rItemPrice_.y + GUIManager.GetY(9f, Anchor.eUL);
					rArrow_.x = (rItemPrice_.x + rItemPrice_.width) - pItemPrice_.CalcSize(new GUIContent(pItem.getViewPrice().ToString("###,##0"))).x - rArrow_.width;
					
					GUI.DrawTexture(rArrow_, pArrow_);

					rItemOriginalPrice_ = rItemPrice_;

					string originPrice = pItem.getOriginalPrice().ToString("###,##0");

					rItemOriginalPrice_.width = pItemOriginalPrice_.CalcSize(new GUIContent(originPrice)).x;
					rItemOriginalPrice_.x = rArrow_.x - rItemOriginalPrice_.width;
					
					LabelShadow(rItemOriginalPrice_, originPrice, pItemOriginalPrice_);

					rX_.x = rItemOriginalPrice_.x;
					rX_.y = rItemOriginalPrice_.y + GUIManager.GetY(10.5f, Anchor.eUL);
					rX_.width = rItemOriginalPrice_.width;
					
					GUI.DrawTexture(rX_, pX_);
				}
			}
			
			// Only the first item in list order that matches an active quest's target name is
			// used; later matches are skipped once bScrollToQuestTarget is set.
			if(bIsQuest6_0_)
			{
				if(!bScrollToQuestTarget)
				{
					if(pItem.sName_ == "reel_04")
					{
						rRect = rItemBG_;
						bScrollToQuestTarget = true;
					}
				}
			}
			
			if(bIsQuest6_1_)
			{
				if(!bScrollToQuestTarget)
				{
					if(pItem.sName_ == "bait_02")
					{
						rRect = rItemBG_;
						bScrollToQuestTarget = true;
					}
				}
			}
			
			if(bIsQuest9_)
			{
				if(!bScrollToQuestTarget)
				{
					if(pItem.sName_ == "potion_07")
					{
						rRect = rItemBG_;
						bScrollToQuestTarget = true;
					}
				}
			}
			
			if(bIsQuest10_)
			{
				if(!bScrollToQuestTarget)
				{
					if(pItem.sName_ == "potion_04")
					{
						rRect = rItemBG_;
						bScrollToQuestTarget = true;
					}
				}
			}
			
			if(bIsQuest13_)
			{
				if(!bScrollToQuestTarget)
				{
					if(pItem.sName_ == "bait_03")
					{
						rRect = rItemBG_;
						bScrollToQuestTarget = true;
					}
				}
			}

			iItemIndex++;
		}

		endScrollView("shop");
		
		//m: users go straight to one item on the horizontal scroll if it's part of an ongoing quest
		if(bScrollToQuestTarget)
		{
			if(!bIsPopupOn_)
			{
				// The target rect is in scroll content coordinates, so it is converted to screen
				// space after endScrollView to draw the arrow outside the scroll clip.
				rRect = pScrollView_.getScreenRect(rRect);
				QuestManager.shared.drawArrow(rRect);
			}
		}
	}

	/// <summary>
	/// Selects an item and applies it to the character. For wear it replaces any earlier try-on of
	/// the same iType3_ in pSelectedItems_. Then it calls the matching CharacterManager setter with
	/// true, and wear types also trigger a CharacterState reaction.
	/// </summary>
	private void selectItem(ItemData pItem)
	{
		pSelectedItem_ = pItem;
		
		setTouchedItem(pItem);
		
		if(pItem.iType2_ == ContentTypeDepth2.eWear)
		{
			// Iterates a copy because removing from pSelectedItems_ inside a foreach over it would
			// throw InvalidOperationException.
			List<WearData> pCopies = new List<WearData>(pSelectedItems_);
			foreach(WearData pCopy in pCopies)
			{
				if(pCopy.iType3_ == pItem.iType3_)
				{
					pSelectedItems_.Remove(pCopy);
				}
			}

			// The cast relies on every eWear item being a WearData.
			pSelectedItems_.Add((WearData) pItem);
		}

		CharacterManager pCM = CharacterManager.shared;
		
		//m: apply the selected item to the player's character object
		if(pItem.iType3_ == ContentTypeDepth3.eRod)
		{
			pCM.setRod((RodData) pItem, true);
		}
		else if(pItem.iType3_ == ContentTypeDepth3.eReel)
		{
			pCM.setReel((ReelData) pItem, true);
		}
		else if(pItem.iType3_ == ContentTypeDepth3.eLine)
		{
			pCM.setLine((LineData) pItem, true);
		}
		else if(pItem.iType3_ == ContentTypeDepth3.eTop)
		{
			pCM.setTop((TopData) pItem, true);
			pCM.setState(CharacterState.eGotWear);
		}
		else if(pItem.iType3_ == ContentTypeDepth3.eBottom)
		{
			pCM.setBottom((BottomData) pItem, true);
			pCM.setState(CharacterState.eGotWear);
		}
		else if(pItem.iType3_ == ContentTypeDepth3.eHat)
		{
			pCM.setHat((HatData) pItem, true);
			pCM.setState(CharacterState.eGotHat);
		}
		else if(pItem.iType3_ == ContentTypeDepth3.eGlove)
		{
			pCM.setGlove((GloveData) pItem, true);
			pCM.setState(CharacterState.eGotGlove);
		}
		else if(pItem.iType3_ == ContentTypeDepth3.eShoe)
		{
			pCM.setShoe((ShoeData) pItem, true);
			pCM.setState(CharacterState.eGotWear);
		}
	}
	
	/// <summary>
	/// Advances the info panel timer, refreshes quest flags every frame so arrows follow quest
	/// progress, runs the marquee and touch lookup, and turns the avatar on a one-finger drag.
	/// </summary>
	public override void update(float fTime)
	{
		base.update(fTime);
		
		if(fMoreInfoTimer_ > 0f)
		{
			fMoreInfoTimer_ -= fTime;
		}
		
		checkTutorial();
		
		checkTouched(fTime, pScrollView_);
		
		//m: velocity math that spins player avatar when a swipe occurs in certain areas of the screen
		if(!bIsPopupOn_ && InputManager.GetTouchCount() == 1 && InputManager.GetTouchPhase(0) == TouchPhase.Moved)
		{
			Vector3 vPos = (Vector3) InputManager.GetTouchScreenPosition(0);
			
			// The drag area is 800 by 600 units, centred horizontally and starting 200 units from
			// the top, before scaling.
			Rect rRect = GUIManager.GetRectAResize(-400f, 200f, 800f, 600f, Anchor.eUC);

			if(rRect.Contains(vPos))
			{
				Vector3 vDelta = InputManager.GetCommonDelta();
				// The horizontal drag is halved and inverted: a 40-unit move to the right passes
				// -20 to rotateAroundY.
				CharacterManager.shared.rotateAroundY(-vDelta.x * 0.5f);
			}
		}
	}
	
	/// <summary>
	/// Sets one flag per quest step that has a shop target; each flag is true only while its quest
	/// is current and the listed challenge conditions hold.
	/// </summary>
	private void checkTutorial()
	{
		//j: determines whether the corresponding quest to each tab is ongoing
		bIsQuest6_0_ = QuestManager.shared.isCurrQuest(6) && !QuestManager.shared.didCompleteChallenge(6, 0);
		// Quest 6 is split by challenge: 6_0 holds until challenge 0 is done and 6_1 from then
		// until challenge 1 is done, so at most one of the two is set.
		bIsQuest6_1_ = QuestManager.shared.isCurrQuest(6) && QuestManager.shared.didCompleteChallenge(6, 0) && !QuestManager.shared.didCompleteChallenge(6, 1);
		// Quest 9 only counts after its challenge 0 and before challenge 1.
		bIsQuest9_ = QuestManager.shared.isCurrQuest(9) && QuestManager.shared.didCompleteChallenge(9, 0) && !QuestManager.shared.didCompleteChallenge(9, 1);
		bIsQuest10_ = QuestManager.shared.isCurrQuest(10) && !QuestManager.shared.didCompleteChallenge(10, 0);
		bIsQuest13_ = QuestManager.shared.isCurrQuest(13) && !QuestManager.shared.didCompleteChallenge(13, 0);
	}
	
	/// <summary>
	/// Moves the marquee forward and, while exactly one touch is down, makes the first item under
	/// the touch the marquee item.
	/// </summary>
	private void checkTouched(float fTime, ScrollView pScroll)
	{
		if(!Ex.IsDataNull(pTouched_))
		{
			fOffset_ += fTime * fSpeed_;
			
			// Wraps by subtracting, so the leftover is kept: with fWidth_ 220, an offset of 223
			// becomes 3.
			if(fOffset_ > fWidth_)
			{
				fOffset_ -= fWidth_;
			}
		}
		
		if(InputManager.GetTouchCount() == 1)
		{
			//j: find out touched item.
			int iItemIndex = 0;
			foreach(ItemData pItem in pDatas_)
			{
				// Rebuilds the same 178-unit columns drawBottom uses, so hit-testing matches the
				// drawn layout.
				rItemBG_ = GUIManager.GetRectAResize(178f * (float) iItemIndex, 0f, 178f, 178f, Anchor.eUL);
				
				if(isTouched(rItemBG_, pScroll))
				{
					setTouchedItem(pItem);
					break;
				}
				
				iItemIndex++;
			}
		}
	}
	
	/// <summary>
	/// Resets the marquee only when the item changes, so touching the same item again does not
	/// restart its scroll.
	/// </summary>
	private void setTouchedItem(ItemData pItem)
	{
		if(pTouched_ != pItem)
		{
			pTouched_ = pItem;
			fOffset_ = 0f;
			if(!Ex.IsDataNull(pItem))
			{
				// The loop length is the wider of the name and the clip window plus a 20-unit gap.
				// A 200-unit name in a 138-unit clip gives 220.
				fWidth_ = Mathf.Max(pItemNameL_.CalcSize(new GUIContent(pTouched_.getColoredLevelName())).x, rItemNameClip_.width) + GUIManager.GetX(20f, Anchor.eUL);
			}
			else
			{
				fWidth_ = 0f;
			}
		}
	}

	/// <summary>
	/// Tests a touch against an item rect given in scroll content coordinates.
	/// </summary>
	private bool isTouched(Rect rButtonRect, ScrollView pScroll)
	{
		if(InputManager.GetTouchCount() == 1)
		{
			// The rect is shifted by the scroll view's screen origin and back by the scroll
			// position. Item 3 at x 534 in a view at x 15 scrolled to 400 lands at 149; the touch
			// must also be inside the view itself.
			Rect rRect = Ex.MoveRect(Ex.MoveRect(rButtonRect, pScroll.rRect_), -pScroll.vPos_);
			Vector2 vPos = InputManager.GetTouchScreenPosition(0);
			return pScroll.rRect_.Contains(vPos) && rRect.Contains(vPos);
		}
		
		return false;
	}
	
	public override void draw()
	{
		base.draw();

		// While local downloads are incomplete, the scene acts as if a popup were open, and every
		// button here receives that flag.
		bIsPopupOn_ = bIsPopupOn_ || !DataManager.shared.didLocalDownloadComplete();

		drawUI();
	}

	/// <summary>
	/// Draws the same UI when the scene cannot be interacted with, without the download check.
	/// </summary>
	public override void drawNotInteractable()
	{
		base.drawNotInteractable();

		drawUI();
	}
	/// <summary>
	/// Draws the panels in a fixed order between the transition calls preProcess, postTransform and
	/// postTransparency. After that come the title bar, whose button returns to the most recent
	/// main scene, the player info bar and the bottom bar.
	/// </summary>
	private void drawUI()
	{
		preProcess(TransitionKind.eAlphaScale);
		
		drawEquip();
		drawStats();
		drawVIPBtn();
		drawPlayerInfoMore();
		drawCategory();
		drawBottom();
		
		postTransform();
		
		if(PlayerManager.shared.drawTitle(GUIManager.GetText("text_shop"), bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
		}
		
		postTransparency();

		SceneID iID = PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_, true);
		// The tooltip result toggles the info panel: it closes it if showing, or otherwise shows
		// it for 5 seconds.
		if(iID == SceneID.ePlayerInfoMoreToolTip)
		{
			if(fMoreInfoTimer_ > 0f)
			{
				fMoreInfoTimer_ = 0f;
			}
			else
			{
				fMoreInfoTimer_ = 5f;
			}
		}
		
		PlayerManager.shared.drawBottom(bIsPopupOn_, true);
	}

	/// <summary>
	/// Shows the player info panel while the timer runs; tapping the panel closes it.
	/// </summary>
	private void drawPlayerInfoMore()
	{
		if(fMoreInfoTimer_ > 0f)
		{
			Color cColor = GUI.color;

			if(fMoreInfoTimer_ < 1f)
			{
				// In the last second the alpha follows the timer, so 0.4 seconds left draws at 40%
				// opacity.
				GUI.color = GUI.color * new Color(1f, 1f, 1f, fMoreInfoTimer_);
			}

			PlayerManager.shared.drawPlayerInfoMore(rPlayerInfoBG_);

			// The previous GUI colour is restored so the fade does not reach later drawing.
			GUI.color = cColor;

			if(UIScene.Button(rPlayerInfoBG_, string.Empty, GUIStyle.none, bIsPopupOn_))
			{
				fMoreInfoTimer_ = 0f;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the current tab's list by calling setState with the same state.
	/// </summary>
	public void refresh()
	{
		setState(iState_);
	}
	
	/// <summary>
	/// Switches to a tab and rebuilds its item list. Crossing between the gear and wear halves
	/// first saves the tab being left, calls setWeaved or setEquipped, and clears try-ons. Then it
	/// loads the visible items, adds gold/cash twin copies, measures names, and sorts before
	/// choosing the item to select and scroll to.
	/// </summary>
	private void setState(ShopState iState)
	{
		// Moving from a gear tab to a wear tab; this compares enum order, so ePackage through eEtc
		// must come before eTop.
		if(iState_ < ShopState.eTop && iState >= ShopState.eTop)
		{
			iLastGearState_ = iState_;
			
			CharacterManager.shared.setEquipped();
			
			clearSelected();
		}
		else if(iState_ >= ShopState.eTop && iState < ShopState.eTop)
		{
			iLastWearState_ = iState_;

			CharacterManager.shared.setWeaved();

			clearSelected();
		}

		// iState_ is assigned before cleanShop and the loading code, which read it to choose the
		// category and scroll behaviour.
		iState_ = iState;
		
		// Releases the previous tab's images and empties pDatas_ and pScrollName_ before refilling
		// them.
		cleanShop();
		
		switch(iState)
		{
		case ShopState.ePackage:
			// Character types other than the two listed keep eNone, so only packages without a
			// gender are shown to them.
			ItemGender iGender = ItemGender.eNone;
			
			if(PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong)
			{
				iGender = ItemGender.eMale;
			}
			else if(PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)
			{
				iGender = ItemGender.eFemale;
			}
			
			// If either of the two purchase stats is above zero, both of those packages are
			// hidden.
			bool bHasSpecialPackage = StatManager.shared.getStatValue("iapbuy_package_01") > 0 || StatManager.shared.getStatValue("iapbuy_package_13") > 0;
			foreach(PackageData pData in DataManager.shared.pPackageDatas_.Values)
			{
				if(pData.bShow_)
				{
					if(pData.iGender_ == ItemGender.eNone || pData.iGender_ == iGender)
					{
						if(bHasSpecialPackage && (pData.sName_ == "package_01" || pData.sName_ == "package_13"))
						{
							continue;
						}

						// Every item added here loads its image, and cleanDatas releases it.
						pData.loadInvenImg();
						
						pDatas_.Add(pData);
					}
				}
			}
			break;
		case ShopState.eRod:
			foreach(RodData pData in DataManager.shared.pRodDatas_.Values)
			{
				if(pData.bShow_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			break;
		case ShopState.eReel:
			foreach(ReelData pData in DataManager.shared.pReelDatas_.Values)
			{
				if(pData.bShow_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			break;
		case ShopState.eLine:
			foreach(LineData pData in DataManager.shared.pLineDatas_.Values)
			{
				if(pData.bShow_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			break;
		case ShopState.eBait:
			foreach(BaitData pData in DataManager.shared.pBaitDatas_.Values)
			{
				if(pData.bShow_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			break;
		case ShopState.eEtc:
			// The eEtc tab gathers five tables in a fixed order: keys, stones, coupons, potions
			// and blueprints.
			foreach(KeyData pData in DataManager.shared.pKeyDatas_.Values)
			{
				if(pData.bShow_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			
			foreach(EStoneData pData in DataManager.shared.pEStoneDatas_.Values)
			{
				if(pData.bShow_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}

			foreach(CouponData pData in DataManager.shared.pCouponDatas_.Values)
			{
				if(pData.bShow_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			
			foreach(PotionData pData in DataManager.shared.pPotionDatas_.Values)
			{
				if(pData.bShow_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			foreach(BlueprintData pData in DataManager.shared.pBlueprintDatas_.Values)
			{
				if(pData.bShow_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			break;
		case ShopState.eTop:
			foreach(TopData pData in DataManager.shared.pTopDatas_.Values)
			{
				// Wear tabs also filter by iSex_, so only wear matching the character's sex is
				// listed.
				if(pData.bShow_ && pData.iWearSex_ == iSex_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			break;
		case ShopState.eBottom:
			foreach(BottomData pData in DataManager.shared.pBottomDatas_.Values)
			{
				if(pData.bShow_ && pData.iWearSex_ == iSex_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			break;
		case ShopState.eHat:
			foreach(HatData pData in DataManager.shared.pHatDatas_.Values)
			{
				if(pData.bShow_ && pData.iWearSex_ == iSex_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			break;
		case ShopState.eGlove:
			foreach(GloveData pData in DataManager.shared.pGloveDatas_.Values)
			{
				if(pData.bShow_ && pData.iWearSex_ == iSex_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			break;
		case ShopState.eShoe:
			foreach(ShoeData pData in DataManager.shared.pShoeDatas_.Values)
			{
				if(pData.bShow_ && pData.iWearSex_ == iSex_)
				{
					pData.loadInvenImg();
					pDatas_.Add(pData);
				}
			}
			break;
		}
		
		//j: For Cash/Gold both items. For example there's a system that if there's a gold item, make it cash exchangeble.
		List<ItemData> pCopyDatas = new List<ItemData>(pDatas_);
		// Iterates a snapshot because pDatas_ grows as twins are inserted.
		foreach(ItemData pCopyData in pCopyDatas)
		{
			if(pCopyData.bGoldCashBoth_)
			{
				// The twin goes right after its original and takes the opposite currency flag and
				// the second price.
				int index = pDatas_.IndexOf(pCopyData);
				ItemData pTwinData = (ItemData)pCopyData.copy(); //j: using cast provident the copy program to decide which copy method to use.
				
				//a: Inverse cash flag. Then get new 2ⁿᵈ price and make it new twin price. Then new image.
				pTwinData.bCash_ = !pCopyData.bCash_;
				pTwinData.fPrice_.setValue(pTwinData.fPrice2nd_.fRealValue); //j: Use real value so that copyied item data's actual price level can change.
				pTwinData.loadInvenImg();
				//b: Trick to make the expensive one later.
				pDatas_.Insert(index+1 , pTwinData);
				
			}
		}
		
		foreach(ItemData pData in pDatas_)
		{
			// The 138-unit threshold matches the width of the name clip rect.
			bool bFlag = pItemNameL_.CalcSize(new GUIContent(pData.getColoredLevelName())).x > GUIManager.GetX(138f, Anchor.eUL);
			pScrollName_.Add(pData, bFlag);
		}

		// Wear tabs show the character standing without gear and gear tabs with gear.
		if(iState_ >= ShopState.eTop)
		{
			CharacterManager.shared.setState(CharacterState.eStandWithoutGear);
		}
		else if(iState_ <= ShopState.eEtc) //j: ItemData.Category < ShopState.Wear
		{
			CharacterManager.shared.setState(CharacterState.eStandWithGear);
		}

		// Without quest 9 or 10, the eEtc tab is left unsorted in table order and selects its
		// first item with the scroll reset.
		if(!bIsQuest9_ && !bIsQuest10_ && iState_ == ShopState.eEtc && pDatas_.Count > 0)
		{
			pSelectedItem_ = pDatas_[0];
			resetScroll("shop");
		}
		else if(pDatas_.Count > 0)
		{
			//j: sorting. Note that sorting is not duty of DataManager.
			if(iState_ == ShopState.eBait)
			{
				// Sorting comes after twin insertion, so the sort comparer decides where each twin
				// ends up.
				pDatas_.Sort(new BaitDataSort());
			}
			else if(iState == ShopState.eTop || iState == ShopState.eBottom || iState == ShopState.eGlove || iState == ShopState.eHat || iState == ShopState.eShoe)
			{
				pDatas_.Sort(new WearDataSort());
			}
			else
			{
				pDatas_.Sort(new ItemDataSort());
			}
			
			// Wear tabs select the first sorted item and reset the scroll.
			if(iState_ >= ShopState.eTop)
			{
				pSelectedItem_ = pDatas_[0];
				resetScroll("shop");
			}
			else
			{
				pSelectedItem_ = pDatas_[0];
				ItemData pTargetData = pDatas_[0];
				// For a gear tab, the target is the active quest's item when there is one.
				// Otherwise it is the item with the highest iMinLevel_ among those before the
				// first item the player lacks the level for.
				if(bIsQuest6_0_ && iState_ == ShopState.eReel)
				{
					foreach(ItemData item in pDatas_)
					{
						if(item.sName_ == "reel_04")
						{
							pTargetData = item;
							break;
						}
					}
				}
				else if((bIsQuest6_1_ || bIsQuest13_) && iState_ == ShopState.eBait)
				{
					foreach(ItemData item in pDatas_)
					{
						if(bIsQuest6_1_)
						{
							if(item.sName_ == "bait_02")
							{
								pTargetData = item;
								break;
							}
						}
						else if(bIsQuest13_)
						{
							if(item.sName_ == "bait_03")
							{
								pTargetData = item;
								break;
							}
						}
					}
				}
				else if(bIsQuest9_ && iState_ == ShopState.eEtc)
				{
					foreach(ItemData item in pDatas_)
					{
						if(item.sName_ == "potion_07")
						{
							pTargetData = item;
							break;
						}
					}
				}
				else if(bIsQuest10_ && iState_ == ShopState.eEtc)
				{
					foreach(ItemData item in pDatas_)
					{
						if(item.sName_ == "potion_04")
						{
							pTargetData = item;
							break;
						}
					}
					// The quest 10 target is moved to the front. If no item matches, the target is
					// still pDatas_[0], so removing and reinserting it changes nothing.
					pDatas_.Remove(pTargetData);
					pDatas_.Insert(0, pTargetData);
				}
				else
				{
					// The scan stops at the first item the player is not level for. For levels 1,
					// 5, 10, 20, when isEnoughLevelFor holds for the first three, the item at
					// level 10 is chosen.
					foreach(ItemData data in pDatas_)
					{
						if(PlayerManager.shared.isEnoughLevelFor(data.iMinLevel_))
						{
							if(data.iMinLevel_ > pTargetData.iMinLevel_)
							{
								pTargetData = data;
							}
						}
						else
						{
							break;
						}
					}
				}
				pSelectedItem_ = pTargetData;
				int iItemIndex = pDatas_.IndexOf(pTargetData);
				// Scrolls so the target sits 20 units from the left edge, clamped at 0: index 4
				// gives 178 × 4 − 20 = 692 units, and index 0 gives 0.
				setScrollPos("shop", new Vector2(Mathf.Max(0f, GUIManager.GetX(178f, Anchor.eUL) * (iItemIndex) - GUIManager.GetX(20f, Anchor.eUL)), 0f));
			}
		}
		else
		{
			// An empty tab leaves nothing selected.
			pSelectedItem_ = null;
		}
	}
	
	/// <summary>
	/// Clears the highlighted item and releases the listed items' images.
	/// </summary>
	private void cleanShop()
	{
		pSelectedItem_ = null;
		
		cleanDatas();
	}
	
	/// <summary>
	/// Releases each item's image before clearing, matching the loadInvenImg calls in setState.
	/// </summary>
	private void cleanDatas()
	{
		foreach(ItemData pData in pDatas_)
		{
			pData.releaseInvenImg();
		}
		
		pDatas_.Clear();
		pScrollName_.Clear();
	}

	//j: If wants either sets (Hat/Top/Bottom/Glove/Shoe) off, use this method.
	public void clearSelected()
	{
		pSelectedItems_.Clear();
	}
	
	/// <summary>
	/// Removes a single wear item from the try-on list; it does nothing if the item is not in the
	/// list.
	/// </summary>
	public void deselected(WearData pWD)
	{
		if(pSelectedItems_.Contains(pWD))
		{
			pSelectedItems_.Remove(pWD);
		}
	}
	
	/// <summary>
	/// Requests the buy popup, then hands the item to ShopBuyPopupScene.shared as a normal-shop
	/// purchase.
	/// </summary>
	private void buyItem(ItemData pData)
	{
		//j: unblock root's DispatchMessage method.
		SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, false);
		
		ShopBuyPopupScene.shared.setItem(pData, ShopKind.eNormalShop);
	}
	
	private void buyItems()
	{
	}
	
	// set tab index from the item type which come from quest
	public static void SetCategoryFromItemType(ItemData pItemData)
	{
		// Only sets the static tab and does not rebuild the list; it takes effect at the next init
		// or refresh. Potions and stones both map to eEtc, and any type not listed leaves iState_
		// unchanged.
		if(pItemData.iType3_ == ContentTypeDepth3.ePotion)
		{
			iState_ = ShopState.eEtc;
		}

		else if(pItemData.iType3_ == ContentTypeDepth3.eRod)
		{
			iState_ = ShopState.eRod;
		}
		else if(pItemData.iType3_ == ContentTypeDepth3.eReel)
		{
			iState_ = ShopState.eReel;
		}
		else if(pItemData.iType3_ == ContentTypeDepth3.eLine)
		{
			iState_ = ShopState.eLine;
		}		
		
		else if(pItemData.iType3_ == ContentTypeDepth3.eTop)
		{
			iState_ = ShopState.eTop;
		}
		else if(pItemData.iType3_ == ContentTypeDepth3.eBottom)
		{
			iState_ = ShopState.eBottom;
		}
		else if(pItemData.iType3_ == ContentTypeDepth3.eHat)
		{
			iState_ = ShopState.eHat;
		}
		else if(pItemData.iType3_ == ContentTypeDepth3.eGlove)
		{
			iState_ = ShopState.eGlove;
		}
		else if(pItemData.iType3_ == ContentTypeDepth3.eShoe)
		{
			iState_ = ShopState.eShoe;
		}
		else if(pItemData.iType3_ == ContentTypeDepth3.eEStone)
		{
			iState_ = ShopState.eEtc;
		}
		else if(pItemData.iType3_ == ContentTypeDepth3.ePackage)
		{
			iState_ = ShopState.ePackage;
		}
	}
}
