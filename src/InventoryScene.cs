/*
 * Shows the player's inventory as a scene: equipped items in two side columns, a horizontally
 * scrolling two-row bag grid for the selected category tab, and buttons for repair, enchant,
 * first-buy and bag expansion that open popups. Other code enters through ShowWithState, which
 * either switches the tab of a live instance or records the return scene and tab in statics and
 * then loads the scene, whose init reads them back. setState copies one category's items from
 * PlayerManager into pItemList_ and loads each inventory image, and cleanItems releases those
 * images, so the two calls must stay paired. Draw calls lay out the UI, while update runs timers,
 * quest checks and drag-to-rotate of the character. During the treasure tutorial, draw forces the
 * popup lock on and only chosen controls stay usable.
 */
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

public class InventoryScene : UIScene
{
	/// <summary>
	/// Static, so the last selected tab survives between openings; init shows this tab, and
	/// ShowWithState writes it before loading the scene.
	/// </summary>
	public static ContentTypeDepth2 iState_ = ContentTypeDepth2.eGear;
	/// <summary>
	/// Scene to return to when the title's close is pressed; eNone means fall back to
	/// SceneManager's recent main scene.
	/// </summary>
	public static SceneID iRecentScene_ = SceneID.eNone;

	/// <summary>
	/// Set at the start of init and cleared in release only if it still points at this instance, so
	/// statics such as ReloadItems reach the live scene or do nothing.
	/// </summary>
	public static InventoryScene shared;

	//Backup
	private Color cAmbientBackup_;

	//UI ScrollView
	private List<Item> pItemList_ = new List<Item>();
	/// <summary>
	/// Unlocked bag slots for the current tab; the defaults hold only until setState copies
	/// iCurrSpace_ and iMaxSpace_ from the inventory.
	/// </summary>
	private int iBagSpace_ = 10;
	/// <summary>
	/// Total slots including locked ones; together with iBagSpace_ it decides how many locked
	/// columns drawBottom shows.
	/// </summary>
	private int iBagMaxSpace_ = 10;
	private ScrollView pScrollView_;
	private Rect rScrollRect_;
	private Rect rScrollArea_;

	//TabBG
	private Texture2D pTabBG_;
	private Rect rTabBG_;
	private GUIStyle pTabBgPressed_;
	private Rect rTabBgPressed_;
	private GUIStyle pTabBgNormal_;
	private Rect rTabBgNormal_;
	private Texture2D pTabBgLine_;

	//Inventory 내장 아이템 슬롯
	private Dictionary<ItemGrade, GUIStyle> pMyItemSlot_ = new Dictionary<ItemGrade, GUIStyle>();
	/// <summary>
	/// Background used instead of the grade style when an equipped set item has bEquipCompleteSet_.
	/// </summary>
	private GUIStyle pCompletedSetItemSlot;
	private Rect rMyEquipSlot_;
	private Rect rMyWearSlot_;

	//이벤트
	private GUIStyle pFirstBuyEvent_;
	private Rect rFirstBuyEvent_;
	private Texture2D pFirstBuyEffect_;
	private Rect rFirstBuyEffect_;

	//버튼
	private GUIStyle pSelectedCategoryText_;
	private GUIStyle pRepairBtn_;
	private GUIStyle pRepairMark_;
	private Rect rRepairBtn_;

	private GUIStyle pEnchantBtn_;
	private GUIStyle pEnchantMark_;
	private Rect rEnchantBtn_;

	//슬롯
	private GUIStyle pInvenSlot_;
	private Rect rInvenSlot_;
	private GUIStyle pCount_;

	private GUIStyle pReinforceStep_;

	private Texture2D pEquippedMark_;
	private GUIStyle pLockedSlot_;
	private Texture2D pLockedMark_;
	/// <summary>
	/// Two slots tall, so one locked button covers a whole column of the two-row grid.
	/// </summary>
	private Rect rLockedSlot_;

	//세트 아이템
	private Texture2D pSetItemMarkCompleted_;
	private Texture2D pSetItemMarkIncompleted_;

	/// <summary>
	/// Set elsewhere; update waits for the scene to be fully faded in before it opens the enchant
	/// list popup and clears this flag.
	/// </summary>
	public static bool bLoadEnchantScene_ = false;

	//Default Item
	private Texture2D pDefaultTop_;
	private Texture2D pDefaultBottom_;
	private Texture2D pDefaultShoe_;

	//장비
	private GUIStyle pCategory_;

	
	/// <summary>
	/// Area passed to PlayerManager.drawPlayerStats.
	/// </summary>
	private Rect rStatBG_;//스탯 날리기

	//PlayerInfoBG
	private float fMoreInfoTimer_ = 0;
	private Rect rPlayerInfoBG_;

	/// <summary>
	/// Recomputed by checkQuest on every update and read by drawCategory and drawBottom to place
	/// quest arrows.
	/// </summary>
	private bool bIsQuestEquipLine_;
	/// <summary>
	/// Angle in degrees of the spinning first-buy glow; it grows on each drawLeftBtns call while
	/// first-buy items exist.
	/// </summary>
	private float fAngle_;

	/// <summary>
	/// Set in draw only during the treasure tutorial: close is allowed once the enchant step is
	/// done and no popup is open, or once the reward has been opened.
	/// </summary>
	private bool bCanClose_;
	/// <summary>
	/// The real popup state, kept because draw overwrites bIsPopupOn_ during the tutorial; the
	/// enchant button and title read this copy.
	/// </summary>
	private bool bIsPopupOnBackup_;

	public override void init(SceneID iID)
	{
		// Assigned before base.init so static helpers see this instance during the rest of setup.
		InventoryScene.shared = this;
		base.init(iID);
		// Ambient light is forced to white while the inventory is shown; willRelease puts the
		// saved value back.
		this.cAmbientBackup_ = RenderSettings.ambientLight;
		RenderSettings.ambientLight = Color.white;

		BGMManager.shared.playBGM(BGMKey.eMain);
		BGMManager.shared.stopAmbientNow();

		DataManager.shared.checkEventItemRemove();

		// Moves the character into its inventory presentation and sorts the inventory before any
		// item list is copied, so the grid shows sorted order.
		CharacterManager.shared.toInventory();
		PlayerManager.shared.sortInventory();

		this.pTabBG_ = getTexture("tab_bg");
		this.pTabBgPressed_ = getStyle("tab_bg_press", new RectOffset(4, 4, 2, 2), "Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter);
		this.pTabBgNormal_ = getStyle("tab_bg_nm", "Nanum", 30, GUIManager.ColorFromHex("b7bdcaff"), TextAnchor.MiddleCenter);;
		this.pTabBgLine_ = getTexture("tab_bg_line");

		//아이템 슬롯
		GUIStyle pItemSlotNormal = getTexStyle("thumbg_item_nm");
		GUIStyle pItemSlotAdvanced = getTexStyle("thumbg_item_rare");
		GUIStyle pItemSlotRare = getTexStyle("thumbg_item_setnm");
		GUIStyle pItemSlotLegendary = getTexStyle("thumbg_item_unique");
		this.pSetItemMarkCompleted_ = getTexture("icon_item_setfull");
		this.pSetItemMarkIncompleted_ = getTexture("icon_item_setnm");

		// Cleared before the adds, because Dictionary.Add throws on a duplicate key; only these
		// four grades are mapped, and looking up any other grade would throw.
		this.pMyItemSlot_.Clear();
		this.pMyItemSlot_.Add(ItemGrade.eNormal, pItemSlotNormal);
		this.pMyItemSlot_.Add(ItemGrade.eAdvanced, pItemSlotAdvanced);
		this.pMyItemSlot_.Add(ItemGrade.eRare, pItemSlotRare);
		this.pMyItemSlot_.Add(ItemGrade.eLegendary, pItemSlotLegendary);
		this.pCompletedSetItemSlot = getTexStyle("thumbg_item_setfull");

		//버튼
		this.pEnchantBtn_ = getTexStyle("btn_reinforce_bg");
		this.pEnchantMark_ = getTexStyle("img_reinforce");

		this.pRepairBtn_ = getTexStyle("btn_repair_bg");
		this.pRepairMark_ = getTexStyle("img_repair");

		// 인벤 상위 슬롯
		this.pInvenSlot_ = (getTexStyle("thumbg_item_nm"));

		this.pLockedSlot_ = (getTexStyle("inven_thumbg_lock"));
		this.pLockedMark_ = getTexture("img_inven_lock");

		this.pCount_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleRight, true);

		this.pReinforceStep_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleLeft, true);

		this.pEquippedMark_ = getTexture("thumbg_inven_equip");

		// The rects passed here are replaced in setState through setScrollViewRect once the bag
		// size is known.
		this.pScrollView_ = addScrollView("invenitemlist", this.rScrollRect_, this.rScrollArea_, SceneManager.shared.pBasicSkin_, ScrollViewType.eHorizontal);

		// Default clothing pictures depend on the character type, shown in empty top, bottom and
		// shoe slots.
		this.pDefaultTop_ = this.getTexture("inven_top_" + PlayerManager.shared.pCharacter_.iCharacterType_);
		this.pDefaultBottom_ = this.getTexture("inven_bottom_" + PlayerManager.shared.pCharacter_.iCharacterType_);
		this.pDefaultShoe_ = this.getTexture("inven_shoe_" + PlayerManager.shared.pCharacter_.iCharacterType_);

		this.pCategory_ = getFontStyle("Nanum", 36, Color.gray, TextAnchor.MiddleCenter, true);

		//이벤트
		this.pFirstBuyEvent_ = getTexStyle("btn_firstbuy");
		this.pFirstBuyEffect_ = getTexture("frame_O_eff");

		this.bAllowEscape_ = true;
		this.bDidCompleteInit_ = true;

		// Passes false for cleaning because the item list is expected to be empty at init; later
		// tab changes clean first.
		this.setState(InventoryScene.iState_, false);
	}

	public override void willRelease()
	{
		base.willRelease();

		RenderSettings.ambientLight = cAmbientBackup_;
	}

	public override void setRects()
	{
		base.setRects();

		// Positions come from GUIManager.GetRectAResize with an anchor, after which widths are
		// overwritten from the real screen width: the background spans the screen and each tab
		// takes a quarter of it.
		this.rTabBG_ = GUIManager.GetRectAResize(0, -344, 640, 213, Anchor.eLL);
		this.rTabBG_.width = Screen.width;
		this.rTabBgPressed_ = GUIManager.GetRectAResize(0, -398, 160, 64, Anchor.eLL);
		this.rTabBgPressed_.width = Screen.width/4f;
		this.rTabBgNormal_ = GUIManager.GetRectAResize(0, 161, 480, 64, Anchor.eLL);
		this.rTabBgNormal_.width = Screen.width/4f;

		this.rMyEquipSlot_ = GUIManager.GetRectAResize(15, 215, 98, 98, Anchor.eUL);
		this.rMyWearSlot_ = GUIManager.GetRectAResize(-113, 215, 98, 98, Anchor.eUR);

		this.rPlayerInfoBG_ = GUIManager.GetRectAResize(128, 223, 302, 200, Anchor.eUL);

		this.rRepairBtn_ = GUIManager.GetRectAResize(20, -482, 77, 74, Anchor.eLL);
		this.rEnchantBtn_ = GUIManager.GetRectAResize(107, -482, 77, 74, Anchor.eLL);

		this.rFirstBuyEvent_ = GUIManager.GetRectAResize(192, -487, 82, 85, Anchor.eLL);
		// The glow rect is the event button combined through Ex.AddRect with a (-25, -25, 50, 50)
		// offset, and the glow rotates around its centre.
		this.rFirstBuyEffect_ = Ex.AddRect(this.rFirstBuyEvent_, GUIManager.GetRectAResize(-25, -25, 50, 50, Anchor.eUL));

		this.rStatBG_ = GUIManager.GetRectAResize(20, -568, 268, 76, Anchor.eLL);
		this.rInvenSlot_ = GUIManager.GetRectAResize(15, 15, 94, 94, Anchor.eUL);

		// Height 188 equals two 94 slots, matching one column of the two-row grid.
		this.rLockedSlot_ = GUIManager.GetRectAResize(15, 15, 94, 188, Anchor.eUL);

		// The scroll view occupies the same rect as the tab background strip.
		this.rScrollRect_ = new Rect(rTabBG_);
		this.rScrollArea_ = GUIManager.GetRectAResize(0, 0, 630, 203, Anchor.eUL);
		// Content width is a 30 margin plus one 94 column per slot pair; with the default 10 slots
		// it is 30 + 94 × 5 = 500 before GetX scaling.
		this.rScrollArea_.width = GUIManager.GetX(30+ 94 * Mathf.CeilToInt(this.iBagMaxSpace_ / 2), Anchor.eUL);
	}

	public override void release()
	{
		// Undoes the drag rotation and restores equipped visuals before leaving the inventory.
		CharacterManager.shared.resetYRotation();
		CharacterManager.shared.setEquipped();

		// When the inventory was opened over fishing, the character's fishing pose is restored to
		// match the fishing state; states other than Enter and Standby leave it unchanged.
		if(SceneManager.shared.getCurrSceneID() == SceneID.eFishing)
		{
			if (FishingManager.shared.iState_ == FishingState.eEnter)
			{
				CharacterManager.shared.setState(CharacterState.eFishingEnter);
			}
			else if(FishingManager.shared.iState_ == FishingState.eStandby)
			{
				CharacterManager.shared.setState(CharacterState.eFishingIdle);
			}
		}

		// Releases the inventory images loaded by setState.
		this.cleanItems();

		iRecentScene_ = SceneID.eNone;
		// Guards against clearing a newer instance that has already replaced shared.
		if (InventoryScene.shared == this)
		{
			InventoryScene.shared = null;
		}
		base.release();
	}

	private void drawUI()
	{
		// preProcess and postTransform bracket the scene body, the title is drawn after
		// postTransform and before postTransparency, and the shared player bars come last.
		this.preProcess(TransitionKind.eAlphaScale);

		this.drawEquip();
		this.drawStats();

		this.drawLeftBtns();
		this.drawPlayerInfoMore();

		this.drawCategory();
		this.drawBottom();
		this.postTransform();

		this.drawTitle();

		this.postTransparency();

		// A press on the tooltip entry toggles the panel: an open panel closes, a closed one opens
		// for 5 seconds.
		SceneID iUpperPlayerInfo = PlayerManager.shared.drawPlayerInfoUI(this.bIsPopupOn_);

		if (iUpperPlayerInfo == SceneID.ePlayerInfoMoreToolTip)
		{
			if (this.fMoreInfoTimer_ > 0)
			{
				this.fMoreInfoTimer_ = 0;
			}
			else
			{
				this.fMoreInfoTimer_ = 5;
			}
		}

		PlayerManager.shared.drawBottom(this.bIsPopupOn_);
	}

	private void drawPlayerInfoMore()
	{
		if (this.fMoreInfoTimer_ > 0)
		{
			Color backup = GUI.color;

			// Fades only in the last second: with 0.4 seconds left, GUI alpha is multiplied by
			// 0.4; the saved colour is restored right after drawing.
			if (this.fMoreInfoTimer_ < 1.0f)
			{
				GUI.color *= new Color(1,1,1, this.fMoreInfoTimer_);
			}

			PlayerManager.shared.drawPlayerInfoMore(this.rPlayerInfoBG_);

			GUI.color = backup;

			// An invisible button over the panel closes it on tap.
			if (UIScene.Button(this.rPlayerInfoBG_, string.Empty, GUIStyle.none, this.bIsPopupOn_))
			{
				this.fMoreInfoTimer_ = 0;
			}
		}
	}

	private void drawTitle()
	{
		// In the tutorial the close button is locked until bCanClose_ and the real popup state
		// allow it; what a press does depends on which tutorial step is done.
		if (PlayerManager.shared.isTreasureTutorial())
		{
			if (PlayerManager.shared.drawTitle(GUIManager.GetText("inventory"), !bCanClose_ || bIsPopupOnBackup_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				// After the enchant step: return to the recorded scene and queue the tutorial
				// popup at its third-fishing step.
				if (PlayerManager.shared.didTreasureTutorialEnchant())
				{
					if (InventoryScene.iRecentScene_ != SceneID.eNone)
					{
						SceneManager.shared.loadScene(InventoryScene.iRecentScene_);
					}
					else
					{
						SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
					}
					InventoryScene.iRecentScene_ = SceneID.eNone;
					TreasureTutorialPopupScene.iTargetStep_ = TreasureTutorialStep.eThirdFishing;

					SceneManager.shared.addPopupOnMainThread(SceneID.eTreasureTutorialPopup, true);
				}
				else if (PlayerManager.shared.didTreasureTutorialOpenReward())
				{
					this.hide();

					SceneManager.shared.addPopupOnMainThread(SceneID.eFishingExitLoading, false);
					FishingExitLoadingScene.shared.setWillGoToTitle();
					FishingExitLoadingScene.shared.setWillPopupTutorialEnd();
				}
			}

			if (PlayerManager.shared.isTreasureTutorial())
			{
				// Points the tutorial arrow at the title's close button once closing is allowed.
				if (bCanClose_)
				{
					QuestManager.shared.drawArrowFromDown(PlayerManager.shared.rTitleClose_);
				}
			}
		}
		else if (PlayerManager.shared.drawTitle(GUIManager.GetText("inventory"), bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			if (InventoryScene.iRecentScene_ != SceneID.eNone)
			{
				SceneManager.shared.loadScene(InventoryScene.iRecentScene_);
			}
			else
			{
				SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
			}
			InventoryScene.iRecentScene_ = SceneID.eNone;
		}
	}

	public static void ShowWithState(ContentTypeDepth2 iState)
	{
		// A live inventory just switches tab; otherwise the current scene is recorded so that
		// closing returns to it.
		if (InventoryScene.shared != null)
		{
			InventoryScene.shared.setState(iState, true);
		}
		else
		{
			InventoryScene.iRecentScene_ = SceneManager.shared.getCurrSceneID();
			InventoryScene.iState_ = iState;
			SceneManager.shared.loadSceneOnMainThread(SceneID.eInventory);
		}
	}

	private void setState(ContentTypeDepth2 iState, bool bClean = true)
	{
		// An unknown category leaves the list, tab and bag sizes untouched.
		if (PlayerManager.shared.pInventory_.ContainsKey(iState))
		{
			// With bClean false, items are appended to whatever pItemList_ already holds.
			if(bClean)
				this.cleanItems();

			InventoryScene.iState_ = iState;

			this.iBagSpace_ = PlayerManager.shared.pInventory_[iState].iCurrSpace_;
			this.iBagMaxSpace_ = PlayerManager.shared.pInventory_[iState].iMaxSpace_;

			foreach (Item pItem in PlayerManager.shared.pInventory_[iState].pItemList_)
			{
				// Each added item loads its inventory image; cleanItems releases the same images,
				// one release per load.
				pItem.data.loadInvenImg();
				this.pItemList_.Add(pItem);
			}

			// Character pose depends on the tab: holding gear on the Gear tab, without gear on all
			// others.
			if (InventoryScene.iState_ == ContentTypeDepth2.eGear)
			{
				CharacterManager.shared.setState(CharacterState.eStandWithGear);
			}
			else
			{
				CharacterManager.shared.setState(CharacterState.eStandWithoutGear);
			}

			// Width recomputed for the new maximum space, 10 narrower than in setRects, then
			// pushed into the scroll view.
			this.rScrollArea_.width = GUIManager.GetX(30 + 94 * Mathf.CeilToInt(this.iBagMaxSpace_ / 2), Anchor.eUL) - 10;
			this.setScrollViewRect("invenitemlist", this.rScrollRect_, this.rScrollArea_);
		}
	}

	private void drawStats()
	{
		PlayerManager.shared.drawPlayerStats(this.rStatBG_);
	}

	private void drawCategory()
	{
		// Tabs run from eGear to eEtc by incrementing the enum, so the tab order follows the enum
		// values, each tab one quarter-screen width to the right of the last.
		Rect rCategoryRect = new Rect(this.rTabBgPressed_);
		GUI.DrawTexture(this.rTabBG_, pTabBG_);
		for (ContentTypeDepth2 iState = ContentTypeDepth2.eGear; iState <= ContentTypeDepth2.eEtc; ++iState)
		{
			if (iState == InventoryScene.iState_)
			{
				UIScene.LabelShadow(rCategoryRect, GUIManager.GetText(iState.ToString()), this.pTabBgPressed_);
			}
			else
			{
				// Normally tabs lock while a popup is open; in the tutorial's open-reward step,
				// with no popup, only the Etc tab is pressable, and only while it isn't already
				// selected.
				bool bLocked = bIsPopupOn_;

				if (PlayerManager.shared.willTreasureTutorialOpenReward() && !SceneManager.shared.hasAnyPopup())
				{
					bLocked = iState != ContentTypeDepth2.eEtc || InventoryScene.iState_ == ContentTypeDepth2.eEtc;
				}

				if (UIScene.ButtonShadow(rCategoryRect, GUIManager.GetText(iState.ToString()), this.pTabBgNormal_, bLocked))
				{
					SFXManager.shared.play(SFXKey.eMenuOK);
					this.setState(iState);
				}
			}

			// line
			if (iState != ContentTypeDepth2.eEtc && InventoryScene.iState_ != iState && (int)InventoryScene.iState_ != (int)iState + 1)
			{
				GUI.DrawTexture(Ex.MoveRect(new Rect(rCategoryRect.width - 2, 2, 4, rCategoryRect.height - 4), rCategoryRect), this.pTabBgLine_);
			}

			if (PlayerManager.shared.willTreasureTutorialOpenReward() && !SceneManager.shared.hasAnyPopup() && iState == ContentTypeDepth2.eEtc && InventoryScene.iState_ != ContentTypeDepth2.eEtc)
			{
				QuestManager.shared.drawArrow(rCategoryRect);
			}

			rCategoryRect.x += rCategoryRect.width;
		}

		// Quest 5 and the equip-line quest both point at the first tab position, where Gear sits,
		// when another tab is showing.
		if (QuestManager.shared.isCurrQuest(5) && InventoryScene.iState_ != ContentTypeDepth2.eGear && !this.bIsPopupOn_)
		{
			QuestManager.shared.drawArrow(this.rTabBgPressed_);
		}

		if (this.bIsQuestEquipLine_ && InventoryScene.iState_ != ContentTypeDepth2.eGear && !this.bIsPopupOn_)
		{
			QuestManager.shared.drawArrow(this.rTabBgPressed_);
		}		
	}

	private void drawEquip()
	{
		// Left column stacks rod, reel and line; right column stacks hat, top, bottom, glove and
		// shoe, each one slot height below the last.
		Rect rEquipRect = rMyEquipSlot_;
		drawEquipItemSlot(rEquipRect, PlayerManager.shared.pRod_, ContentTypeDepth3.eRod);
		rEquipRect.y += rMyEquipSlot_.height;
		drawEquipItemSlot(rEquipRect, PlayerManager.shared.pReel_, ContentTypeDepth3.eReel);
		rEquipRect.y += rMyEquipSlot_.height;
		drawEquipItemSlot(rEquipRect, PlayerManager.shared.pLine_, ContentTypeDepth3.eLine);

		Rect rWearRect = rMyWearSlot_;
		drawEquipItemSlot(rWearRect, PlayerManager.shared.pHat_, ContentTypeDepth3.eHat);
		rWearRect.y += rMyWearSlot_.height;
		drawEquipItemSlot(rWearRect, PlayerManager.shared.pTop_, ContentTypeDepth3.eTop);
		rWearRect.y += rMyWearSlot_.height;
		drawEquipItemSlot(rWearRect, PlayerManager.shared.pBottom_, ContentTypeDepth3.eBottom);
		rWearRect.y += rMyWearSlot_.height;
		drawEquipItemSlot(rWearRect, PlayerManager.shared.pGlove_, ContentTypeDepth3.eGlove);
		rWearRect.y += rMyWearSlot_.height;
		drawEquipItemSlot(rWearRect, PlayerManager.shared.pShoe_, ContentTypeDepth3.eShoe);
	}

	private void drawEquipItemSlot(Rect rRect, Item pItem, ContentTypeDepth3 iType)
	{
		if ((pItem == null) || (pItem.data == null))
		{
			if (UIScene.Button(rRect, string.Empty, this.pMyItemSlot_[ItemGrade.eNormal], this.bIsPopupOn_))
			{
				// Tapping an empty slot jumps to the tab holding that kind of item: rod through
				// line go to Gear, every other type to Wear.
				if (iType >= ContentTypeDepth3.eRod && iType <= ContentTypeDepth3.eLine)
				{
					this.setState(ContentTypeDepth2.eGear, true);
				}
				else
				{
					this.setState(ContentTypeDepth2.eWear, true);
				}
			}


			// Empty top, bottom and shoe show the character's default picture inset 5 units on
			// every side; the other empty slots show the localized type name.
			if (iType == ContentTypeDepth3.eTop)
			{
				GUI.DrawTexture(Ex.AddRect(rRect, GUIManager.GetRectAResize(5, 5, -10, -10, Anchor.eUL)), pDefaultTop_);
			}
			else if (iType == ContentTypeDepth3.eBottom)
			{
				GUI.DrawTexture(Ex.AddRect(rRect, GUIManager.GetRectAResize(5, 5, -10, -10, Anchor.eUL)), pDefaultBottom_);
			}
			else if (iType == ContentTypeDepth3.eShoe)
			{
				GUI.DrawTexture(Ex.AddRect(rRect, GUIManager.GetRectAResize(5, 5, -10, -10, Anchor.eUL)), pDefaultShoe_);
			}
			else
			{
				GUI.Label(rRect, GUIManager.GetText(iType.ToString()), this.pCategory_);
			}
		}
		else
		{
			if (pItem.data.isSet() && pItem.data.bEquipCompleteSet_)
			{
				if (UIScene.Button(rRect, string.Empty, this.pCompletedSetItemSlot, this.bIsPopupOn_))
				{
					SFXManager.shared.play(SFXKey.eMenuSelect);
					this.addItemInfoPopup(pItem);
				}
			}
			else
			{
				if (UIScene.Button(rRect, string.Empty, this.pMyItemSlot_[pItem.data.iGrade_], this.bIsPopupOn_))
				{
					SFXManager.shared.play(SFXKey.eMenuSelect);
					this.addItemInfoPopup(pItem);
				}
			}
			// The item picture is drawn inset by 5 units on each side, so for the 98 design-unit
			// slot it is 88 wide before resizing.
			GUI.Box(Ex.AddRect(rRect, GUIManager.GetRectAResize(5, 5, -10, -10, Anchor.eUL)), string.Empty, pItem.data.pInvenImg_);
			
			if (pItem.data.isSet() && pItem.data.bEquipCompleteSet_)
			{
				GUI.DrawTexture(rRect, this.pSetItemMarkCompleted_);
			}
			else if (pItem.data.isSet())
			{
				GUI.DrawTexture(rRect, this.pSetItemMarkIncompleted_);
			}
		}

		if (pItem != null && pItem.data != null)
		{
			if (pItem.data.iType2_ == ContentTypeDepth2.eGear)
			{
				// Cast is based on the data's category being Gear; the enchant level shows only
				// above zero, placed higher on set items so it clears the set mark.
				Gear pGear = (Gear)pItem;

				if (pGear.fEnchantedLevel_.fViewValue > 0)
				{
					if (pItem.data.isSet())
					{
						UIScene.LabelStroked(Ex.MoveRect(GUIManager.GetRectAResize(12, 48, 72, 25, Anchor.eUL), rRect), ((int)pGear.fEnchantedLevel_.fViewValue).ToString() + GUIManager.GetText("reinforce_step"), pReinforceStep_);
					}
					else
					{
						UIScene.LabelStroked(Ex.MoveRect(GUIManager.GetRectAResize(12, 64, 72, 25, Anchor.eUL), rRect), ((int)pGear.fEnchantedLevel_.fViewValue).ToString() + GUIManager.GetText("reinforce_step"), pReinforceStep_);
					}
				}
			}
		}
	}

	private void drawLeftBtns()
	{
		if (UIScene.ScalingButton(this.rRepairBtn_, string.Empty, this.pRepairBtn_, this.bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuSelect);

			this.addRepairAllPopup();
		}
		// Draws the icon over the button as a second ScalingButton on the same rect; its result is
		// ignored.
		UIScene.ScalingButton(this.rRepairBtn_, string.Empty, this.pRepairMark_, this.bIsPopupOn_);

		if (PlayerManager.shared.isTreasureTutorial())
		{
			// In the tutorial the button follows the real popup state instead of the forced lock,
			// but acts only when the enchant step is next.
			if (UIScene.ScalingButton(this.rEnchantBtn_, string.Empty, this.pEnchantBtn_, this.bIsPopupOnBackup_))
			{
				if (PlayerManager.shared.willTreasureTutorialEnchant())
				{
					SFXManager.shared.play(SFXKey.eMenuSelect);
					this.addEnchantListPopup();
				}
			}
			UIScene.ScalingButton(this.rEnchantBtn_, string.Empty, this.pEnchantMark_, this.bIsPopupOnBackup_);
		}
		else
		{
			if (UIScene.ScalingButton(this.rEnchantBtn_, string.Empty, this.pEnchantBtn_, this.bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuSelect);
				this.addEnchantListPopup();
			}
			UIScene.ScalingButton(this.rEnchantBtn_, string.Empty, this.pEnchantMark_, this.bIsPopupOn_);
		}

		if (PlayerManager.shared.pFirstBuyItems_.Count > 0)
		{
			// Rotates the GUI matrix around the glow centre, draws it, then rotates back by the
			// same angle so later controls are drawn unrotated.
			this.fAngle_ += 0.2f;

			GUIUtility.RotateAroundPivot(this.fAngle_, this.rFirstBuyEffect_.center);

			GUI.DrawTexture(this.rFirstBuyEffect_, this.pFirstBuyEffect_);

			GUIUtility.RotateAroundPivot(-this.fAngle_, this.rFirstBuyEffect_.center);

			if (UIScene.ScalingButton(this.rFirstBuyEvent_, string.Empty, this.pFirstBuyEvent_, this.bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);

				SceneManager.shared.addPopupOnMainThread(SceneID.eFirstBuyPopup, true);
			}
		}

		// Arrows to the enchant button: one for the tutorial enchant step with no popup open, one
		// for quest 12.
		if (PlayerManager.shared.willTreasureTutorialEnchant() && !SceneManager.shared.hasAnyPopup())
		{
			QuestManager.shared.drawArrow(rEnchantBtn_);
		}

		if (QuestManager.shared.isCurrQuest(12) && !this.bIsPopupOn_)
		{
			QuestManager.shared.drawArrow(this.rEnchantBtn_);
		}
	}

	private void drawBottom()
	{
		// 스킨을 씌운다
		GUI.skin = SceneManager.shared.pBasicSkin_;

		// These flags select which item gets a quest arrow; each is cleared on its first match, so
		// only the first matching item is chosen.
		bool bEquipLine = QuestManager.shared.isCurrQuest(5);
		bool bOpenTreasure = PlayerManager.shared.willTreasureTutorialOpenReward() && !SceneManager.shared.hasAnyPopup() && InventoryScene.iState_ == ContentTypeDepth2.eEtc;
		bool bBuyLine = this.bIsQuestEquipLine_ && InventoryScene.iState_ == ContentTypeDepth2.eGear;

		// Keeps the content-space rect of the chosen item, defaulting to the first slot, for the
		// arrows drawn after the scroll view ends.
		Rect rSlot = this.rInvenSlot_;
		this.beginScrollView("invenitemlist", this.rScrollArea_.width, this.bIsPopupOn_);
		{
			Rect rSlot2 = this.rInvenSlot_;
			// Only unlocked slots are iterated; slots past the item count draw the empty style.
			for (int i = 0; i < this.iBagSpace_; ++i)
			{
				if (this.pItemList_.Count > i)
				{
					Rect rSlotTemp;

					Item pItem = this.pItemList_[i];
					bool bIsEquipped = PlayerManager.shared.isEquippedItem(pItem);
					Rect rSlotIn = Ex.AddRect(rSlot2, GUIManager.GetRectAResize(5, 5, -10, -10, Anchor.eUL));

					bool bLocked = bIsPopupOn_;

					// In the open-reward step, with no popup open, every item except the treasure
					// box is locked.
					if (PlayerManager.shared.willTreasureTutorialOpenReward() && !SceneManager.shared.hasAnyPopup())
					{
						bLocked = pItem.data.sName_ != PlayerManager.shared.sTreasureBox_;
					}

					if (UIScene.Button(rSlot2, String.Empty, this.pMyItemSlot_[pItem.data.iGrade_], bLocked))
					{
						SFXManager.shared.play(SFXKey.eMenuSelect);
						this.addItemInfoPopup(pItem);
					}
					GUI.Box(rSlotIn, String.Empty, pItem.data.pInvenImg_);

					if (pItem.data.iType2_ == ContentTypeDepth2.eGear)
					{
						Gear pGear = (Gear)pItem;

						if (pGear.fEnchantedLevel_.fViewValue > 0)
						{
							if (bIsEquipped)
							{
								rSlotTemp = Ex.MoveRect(GUIManager.GetRectAResize(12, 46, 72, 25, Anchor.eUL), rSlot2);
							}
							else
							{
								rSlotTemp = Ex.MoveRect(GUIManager.GetRectAResize(12, 64, 72, 25, Anchor.eUL), rSlot2);
							}
							UIScene.LabelStroked(rSlotTemp, ((int)pGear.fEnchantedLevel_.fViewValue).ToString() + GUIManager.GetText("reinforce_step"), pReinforceStep_, Color.black);
						}
					}

					if (pItem.data.bCountable_)
					{
						if (bIsEquipped)
						{
							rSlotTemp = Ex.MoveRect(GUIManager.GetRectAResize(12, 46, 72, 25, Anchor.eUL), rSlot2);
						}
						else
						{
							rSlotTemp = Ex.MoveRect(GUIManager.GetRectAResize(12, 64, 72, 25, Anchor.eUL), rSlot2);
						}
						UIScene.LabelStroked(rSlotTemp, "x" + pItem.iCount_, this.pCount_, Color.black);
					}

					if (bIsEquipped)
					{
						GUI.DrawTexture(rSlot2, this.pEquippedMark_);
					}

					if (bEquipLine)
					{
						if (pItem.data.sName_ == "rod_02")
						{
							rSlot = rSlot2;
							bEquipLine = false;
						}
					}


					if (bOpenTreasure)
					{
						if (pItem.data.sName_ == PlayerManager.shared.sTreasureBox_)
						{
							rSlot = rSlot2;
							bOpenTreasure = false;
						}
					}


					if (bBuyLine)
					{
						if (pItem.data.sName_ == "line_03")
						{
							rSlot = rSlot2;
							bBuyLine = false;
						}
					}
				}
				else
				{
					GUI.Box(rSlot2, String.Empty, this.pInvenSlot_);
				}

				// Slots fill column by column in two rows: slot 0 at the top, slot 1 below it,
				// slot 2 at the top of the next column.
				if (i % 2 == 1)
				{
					rSlot2.x += this.rInvenSlot_.width;
					rSlot2.y = rInvenSlot_.y;
				}
				else
				{
					rSlot2.y += this.rInvenSlot_.height;
				}
			}
		}

		Rect rRectTemp = new Rect(this.rLockedSlot_);
		// Locked columns start after the unlocked ones: with 6 open and 10 total, the offset is 3
		// columns and columns 3 and 4 are drawn locked.
		rRectTemp.x += (this.rInvenSlot_.width * Mathf.CeilToInt((iBagSpace_)/2f));
		for (int i = (iBagSpace_)/2; i < (iBagMaxSpace_)/2; ++i)
		{
			if ((iBagSpace_)/2 < (iBagMaxSpace_)/2)
			{
				if (UIScene.Button(rRectTemp, string.Empty, this.pLockedSlot_, this.bIsPopupOn_))
				{
					SFXManager.shared.play(SFXKey.eMenuSelect);

					this.addExpandBagPopup();
				}
				GUI.DrawTexture(rRectTemp, this.pLockedMark_);
				rRectTemp.x += this.rInvenSlot_.width;
			}
		}
		this.endScrollView("invenitemlist");

		if (QuestManager.shared.isCurrQuest(5) && InventoryScene.iState_ == ContentTypeDepth2.eGear && !this.bIsPopupOn_)
		{
			// The chosen rect is in scroll content coordinates and is converted to screen space
			// before the arrow is drawn.
			rSlot = this.pScrollView_.getScreenRect(rSlot);
			QuestManager.shared.drawArrow(rSlot);
		}

		if (PlayerManager.shared.willTreasureTutorialOpenReward() && !SceneManager.shared.hasAnyPopup() && InventoryScene.iState_ == ContentTypeDepth2.eEtc)
		{
			rSlot = this.pScrollView_.getScreenRect(rSlot);			
			QuestManager.shared.drawArrow(rSlot);
		}
		
		if (this.bIsQuestEquipLine_ && InventoryScene.iState_ == ContentTypeDepth2.eGear && !this.bIsPopupOn_)
		{
			rSlot = this.pScrollView_.getScreenRect(rSlot);
			QuestManager.shared.drawArrow(rSlot);
		}
	}

	private void cleanItems()
	{
		foreach(Item pItem in this.pItemList_)
		{
			pItem.data.releaseInvenImg();
		}		

		// Cleared after releasing, so every image loaded by setState is released exactly once per
		// clean.
		this.pItemList_.Clear();
	}

	public static void ReloadItems()
	{
		if (InventoryScene.shared != null)
		{
			InventoryScene.shared.reloadItems();
		}
	}

	private void reloadItems()
	{
		// Rebuilds the current tab, cleaning first, so changes to PlayerManager's inventory
		// appear.
		this.setState(InventoryScene.iState_);
	}

	public override void draw()
	{
		base.draw();

		// During the tutorial the popup lock is forced on for the whole frame's UI, after saving
		// the real value; tutorial code paths then unlock single controls.
		if (PlayerManager.shared.isTreasureTutorial())
		{
			bCanClose_ = (!bIsPopupOn_ && PlayerManager.shared.didTreasureTutorialEnchant()) || (PlayerManager.shared.didTreasureTutorialOpenReward());
			bIsPopupOnBackup_ = bIsPopupOn_;
			bIsPopupOn_ = PlayerManager.shared.isTreasureTutorial();
		}

		this.drawUI();
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable();

		this.drawUI();
	}

	public override void update(float fTime)
	{
		base.update(fTime);

		// Counts down the info panel; it can go slightly below zero, which the > 0 checks treat as
		// hidden.
		if (this.fMoreInfoTimer_ > 0)
		{
			this.fMoreInfoTimer_ -= fTime;
		}

		this.checkQuest();

		// Waits until fAlpha_ reaches 1 so the popup opens only after the scene has fully faded
		// in.
		if (InventoryScene.bLoadEnchantScene_)
		{
			if (this.fAlpha_ >= 1f)
			{
				SceneManager.shared.addPopupOnMainThread(SceneID.eEnchantListPopup, true);
				InventoryScene.bLoadEnchantScene_ = false;
			}
		}

		if (!this.bIsPopupOn_)
		{
			// A single moving touch inside an 800×500 area around screen centre turns the
			// character by half the horizontal delta, negated.
			if (InputManager.GetTouchCount() == 1)
			{
				if (InputManager.GetTouchPhase(0) == TouchPhase.Moved)
				{
					Vector3 vPosTouch = InputManager.GetTouchScreenPosition(0);

					Rect rRotateRect = GUIManager.GetRectAResize(-400, -400, 800, 500, Anchor.eMC);
					if (rRotateRect.Contains(vPosTouch))
					{
						Vector3 vMoved = InputManager.GetCommonDelta();
						CharacterManager.shared.rotateAroundY(-vMoved.x * 0.5f);
					}
				}
			}
		}
	}

	private void checkQuest()
	{
		// True while quest 7 is current and the player owns a "line_03" item that isn't equipped.
		this.bIsQuestEquipLine_ = (QuestManager.shared.isCurrQuest(7)
			&& PlayerManager.shared.haveItemWithName("line_03")
			&& !PlayerManager.shared.isEquippedItemWithName("line_03"));
	}

	private void addItemInfoPopup(Item pItem)
	{
		// The popup reads the item from this static, so it is set before the popup is queued.
		InventoryItemInfoPopupScene.pItem_ = pItem;
		SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryItemInfoPopup, false);
	}

	private void addEnchantListPopup()
	{
		// Switches to the Gear tab before showing the enchant list.
		this.setState(ContentTypeDepth2.eGear, true);
		SceneManager.shared.addPopupOnMainThread(SceneID.eEnchantListPopup);
	}

	private void addRepairAllPopup()
	{
		SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryAllRepairPopup);
	}

	private void addExpandBagPopup()
	{
		// While the "cash_01" first-buy reward is still available and the inventory's grade check
		// fails, the first-buy popup opens instead of the expand popup.
		bool bHaveGearEnough = PlayerManager.shared.pInventory_[InventoryScene.iState_].isEnoughGradeToExpand();

		if (DataManager.shared.pCashDatas_["cash_01"].canGetFirstBuyReward() && !bHaveGearEnough)
		{
			SceneManager.shared.addPopupOnMainThread(SceneID.eFirstBuyPopup, true);
		}
		else
		{
			// The expand popup reads which inventory to expand from this static.
			InventoryExpandPopupScene.iKind_ = InventoryScene.iState_;
			SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup);
		}
	}
}
