/*
 * A checklist popup for equipping items. setItem is the entry point: it fills pItems_, loads their
 * inventory images, starts with every row ticked, and then works out which tutorial quest steps
 * apply. Each frame, update records which tutorial items are ticked. drawItem points an arrow at a
 * tutorial item that is still unticked, and drawBottom points at the equip button once it is
 * ticked. The equip button calls equipSelected, which equips each ticked item, refreshes the
 * character, closes the item info popup if one is open, and hides this popup. release frees the
 * images that setItems loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipPopupScene : UIScene
{
	/// <summary>
	/// Set to the instance whose init ran most recently.
	/// </summary>
	public static EquipPopupScene				shared;

	/// <summary>
	/// State of the header "all" checkbox. selectItem keeps it true only while every listed item is
	/// ticked and at least one is ticked; clicking the header box flips it.
	/// </summary>
	private bool								bSelectAll_ = false;

	private GUIStyle							pLightBG_;
	private GUIStyle							pDarkBG_;
	private Rect								rScrollBG_;

	private Texture2D							pCheckBG_;
	private Texture2D							pCheck_;
	private Texture2D							pItemBG_;
	private GUIStyle							pItemName_;

	private Rect								rCheckAll_;
	private Rect								rCheck_;
	private Rect								rItemBG_;
	private Rect								rItemImg_;
	private Rect								rItemName_;
	private Rect								rEquipBtn_;

	/// <summary>
	/// Each flag means the player is on a quest step that needs the named item, and that item is
	/// listed in this popup. checkTutorial computes them once per setItem.
	/// </summary>
	private bool								bIsQuest6_0_;
	private bool								bIsQuest6_1_;
	private bool								bIsQuest9_;
	private bool								bIsQuest10_;
	private bool								bIsQuest13_;
	/// <summary>
	/// Whether each tutorial item is currently ticked. These are recomputed every update so the
	/// arrows follow the ticks.
	/// </summary>
	private bool								bIsChecked6_0_;
	private bool								bIsChecked6_1_;
	private bool								bIsChecked9_;
	private bool								bIsChecked10_;
	private bool								bIsChecked13_;

	/// <summary>
	/// Items are added here only from pItems_ or from row clicks on listed items. equipSelected
	/// acts on exactly this list.
	/// </summary>
	private List<Item>							pChecked_ = new List<Item>();
	/// <summary>
	/// Their inventory images are loaded in setItems and released in release.
	/// </summary>
	private List<Item>							pItems_ = new List<Item>();

	public override void init(SceneID iID)
	{
		shared = this;

		base.init(iID);
		SFXManager.shared.play(SFXKey.eMenuPopup);

		pLightBG_ = getTexStyle("img_list_bg1", new RectOffset(40, 40, 0, 0));
		pDarkBG_ = getTexStyle("img_list_bg2", new RectOffset(40, 40, 0, 0));

		pCheckBG_ = getTexture("thum_title_selectbox");
		pCheck_ = getTexture("thum_title_select");
		pItemBG_ = getTexture("thumbg_inven");

		pItemName_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleLeft, true);

		// initPopup sets rPopupBodyBG_, which the next line uses as the scroll area.
		initPopup("img_pop_top", string.Empty, "img_pop_bottom", 102, 620, 138, GUIManager.GetText("text_equip_item"), 44);
		Rect rBG = rPopupBodyBG_;
		Rect rView = GUIManager.GetRectAResize(0, 0, 630, 600, Anchor.eUL);
		// The "wears" key must match the beginScrollView and endScrollView calls in drawUI.
		addScrollView("wears", rBG, rView, SceneManager.shared.pDarkPopupSkin_, ScrollViewType.eVerticalAdv);

		bAllowEscape_ = true;
	}

	public override void release()
	{
		base.release();

		foreach (Item pItem in pItems_)
			{ pItem.data.releaseInvenImg(); }
		pItems_.Clear();
	}

	public override void setRects()
	{
		base.setRects();

		// One list row, 124 high. drawUI steps rows by this height and sizes the scroll content
		// with the same 124.
		rScrollBG_ = GUIManager.GetRectAResize(0, 0, 630, 124, Anchor.eUL);
		// The header checkbox sits 51 above the lower-left corner of the popup top bar.
		rCheckAll_ = Ex.MoveRect(GUIManager.GetRectAResize(49, -51, 36, 36, Anchor.eUL), rPopupTopBG_, Anchor.eLL);
		// These rects are offsets within a row; drawItem moves each one into the current row with
		// MoveRect.
		rCheck_ = GUIManager.GetRectAResize(49, 44, 36, 36, Anchor.eUL);
		rItemBG_ = GUIManager.GetRectAResize(90, 15, 94, 94, Anchor.eUL);
		rItemImg_ = GUIManager.GetRectAResize(95, 20, 84, 84, Anchor.eUL);
		rItemName_ = GUIManager.GetRectAResize(200, 47, 200, 30, Anchor.eUL);
		rEquipBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(-266, -118, 532, 94, Anchor.eUL), rPopupBottomBG_, Anchor.eLC);
	}

	private void checkTutorial()
	{
		// Quest 6 has two steps: step 0 applies before challenge 0 is complete and needs reel_04;
		// step 1 applies after it and before challenge 1, and needs bait_02. haveItem reads
		// pItems_, so this must run after setItems.
		bIsQuest6_0_ = QuestManager.shared.isCurrQuest(6) && !QuestManager.shared.didCompleteChallenge(6, 0) && haveItem("reel_04");
		bIsQuest6_1_ = QuestManager.shared.isCurrQuest(6) && QuestManager.shared.didCompleteChallenge(6, 0) && !QuestManager.shared.didCompleteChallenge(6, 1) && haveItem("bait_02");
		bIsQuest9_ = QuestManager.shared.isCurrQuest(9) && QuestManager.shared.didCompleteChallenge(9, 1) && haveItem("potion_07");
		bIsQuest10_ = QuestManager.shared.isCurrQuest(10) && QuestManager.shared.didCompleteChallenge(10, 0) && haveItem("potion_04");
		bIsQuest13_ = QuestManager.shared.isCurrQuest(13) && !QuestManager.shared.didCompleteChallenge(13, 0) && haveItem("bait_03");
	}

	private void checkTutorialItemChecked()
	{
		bIsChecked6_0_ = isChecked("reel_04");
		bIsChecked6_1_ = isChecked("bait_02");
		bIsChecked9_ = isChecked("potion_07");
		bIsChecked10_ = isChecked("potion_04");
		bIsChecked13_ = isChecked("bait_03");
	}

	private bool haveItem(string sName)
	{
		foreach (Item pItem in pItems_)
		{
			if (pItem.data.sName_ == sName)
				{ return true; }
		}

		return false;
	}

	private bool isChecked(string sName)
	{
		foreach (Item pItem in pChecked_)
		{
			if (pItem.data.sName_ == sName)
				{ return true; }
		}
		return false;
	}

	public void setItem(Item pItem)
	{
		// A countable item is swapped for the player's stored item with the same name, so the
		// inventory stack is the one equipped.
		if (pItem.data.bCountable_)
			{ pItem = PlayerManager.shared.getItemWithName(pItem.data.sName_); }

		List<Item> pItems = new List<Item>();
		pItems.Add(pItem);
		setItems(pItems);

		checkTutorial();
	}

	/// <summary>
	/// Replaces the list and starts with every item ticked. selectAll then rebuilds pChecked_ from
	/// pItems_ because bSelectAll_ is true.
	/// </summary>
	private void setItems(List<Item> pItems)
	{
		pItems_.Clear();
		pItems_.AddRange(pItems);

		foreach (Item pItem in pItems_)
			{ pItem.data.loadInvenImg(); }

		pChecked_.Clear();
		foreach (Item pItem in pItems_)
			{ pChecked_.Add(pItem); }

		bSelectAll_ = true;

		selectAll();
	}

	/// <summary>
	/// Clears the selection. When bSelectAll_ is true it re-ticks every listed item; when false,
	/// nothing stays ticked.
	/// </summary>
	private void selectAll()
	{
		pChecked_.Clear();
		if (bSelectAll_)
		{
			foreach (Item pItem in pItems_)
				{ pChecked_.Add(pItem); }
		}
	}

	private void selectItem(Item pSelected)
	{
		// Toggles the clicked item, then recomputes the header flag. Example: with two items both
		// ticked, unticking one makes the loop find it missing, so the flag becomes false.
		if (pChecked_.Contains(pSelected))
			{ pChecked_.Remove(pSelected); }
		else
			{ pChecked_.Add(pSelected); }

		bSelectAll_ = true;
		foreach (Item pItem in pItems_)
		{
			if (!pChecked_.Contains(pItem))
			{
				bSelectAll_ = false;
				break;
			}
		}

		// Without this check an empty pItems_ would leave the flag true with nothing ticked.
		if (pChecked_.Count <= 0)
			{ bSelectAll_ = false; }
	}

	public override void update(float fTime)
	{
		base.update(fTime);
		checkTutorialItemChecked();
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
		if (drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))			//escape button on android
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}

		// An invisible button over the header box. The checkbox textures are drawn on top of it
		// afterwards.
		if (Button(rCheckAll_, string.Empty, GUIStyle.none, bIsPopupOn_))
		{
			bSelectAll_ = !bSelectAll_;
			selectAll();
		}

		GUI.DrawTexture(rCheckAll_, pCheckBG_);
		if (bSelectAll_)
			{ GUI.DrawTexture(rCheckAll_, pCheck_); }

		// The content height is at least five rows: 2 items give 5 rows, 7 items give 7 rows.
		beginScrollView("wears", Mathf.Max(5, pItems_.Count) * GUIManager.GetY(124, Anchor.eUL), bIsPopupOn_);

		bool bOdd = true;
		int iItemCount = 0;
		Rect rBG = rScrollBG_;
		foreach (Item pItem in pItems_)
		{
			// Rows alternate between light and dark, starting with light.
			GUI.Box(rBG, string.Empty, bOdd ? pLightBG_ : pDarkBG_);
			bOdd = !bOdd;

			drawItem(rBG, pItem);

			rBG.y += rBG.height;
			iItemCount++;
		}

		// Pads with empty striped rows up to five so the list area stays filled.
		for (int i = iItemCount; i < 5; i++)
		{
			GUI.Box(rBG, string.Empty, bOdd ? pLightBG_ : pDarkBG_);
			bOdd = !bOdd;

			rBG.y += rBG.height;
		}

		endScrollView("wears");

		drawBottom();
	}

	private void drawItem(Rect rRect, Item pItem)
	{
		// The whole row acts as the tick toggle.
		if (Button(rRect, string.Empty, GUIStyle.none, bIsPopupOn_))
			{ selectItem(pItem); }

		Rect rCheck = Ex.MoveRect(rCheck_, rRect, Anchor.eUL);
		GUI.DrawTexture(rCheck, pCheckBG_);
		if (pChecked_.Contains(pItem))
			{ GUI.DrawTexture(rCheck, pCheck_); }

		Rect rItemBG = Ex.MoveRect(rItemBG_, rRect, Anchor.eUL);
		GUI.DrawTexture(rItemBG, pItemBG_);
		GUI.Box(Ex.MoveRect(rItemImg_, rRect, Anchor.eUL), string.Empty, pItem.data.pInvenImg_);
		LabelShadow(Ex.MoveRect(rItemName_, rRect, Anchor.eUL), pItem.getColoredLevelName(), pItemName_);

		// The arrow points at the thumbnail only while the item is unticked; after it is ticked,
		// drawBottom shows the arrow on the equip button instead.
		if (bIsQuest6_0_ && !bIsChecked6_0_ && pItem.data.sName_ == "reel_04")
			{ QuestManager.shared.drawArrowFromRight(rItemBG); }
		if (bIsQuest6_1_ && !bIsChecked6_1_ && pItem.data.sName_ == "bait_02")
			{ QuestManager.shared.drawArrowFromRight(rItemBG); }
		if (bIsQuest9_ && !bIsChecked9_ && pItem.data.sName_ == "potion_07")
			{ QuestManager.shared.drawArrowFromRight(rItemBG); }
		if (bIsQuest10_ && !bIsChecked10_ && pItem.data.sName_ == "potion_04")
			{ QuestManager.shared.drawArrowFromRight(rItemBG); }
		if (bIsQuest13_ && !bIsChecked13_ && pItem.data.sName_ == "bait_03")
			{ QuestManager.shared.drawArrowFromRight(rItemBG); }
	}

	private void drawBottom()
	{
		if (CommonButton(rEquipBtn_, GUIManager.GetText("text_equip"), Btn.eA02, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eEquip);
			equipSelected();
		}

		if (bIsQuest6_0_ && bIsChecked6_0_)
			{ QuestManager.shared.drawArrow(rEquipBtn_); }
		if (bIsQuest6_1_ && bIsChecked6_1_)
			{ QuestManager.shared.drawArrow(rEquipBtn_); }
		if (bIsQuest9_ && bIsChecked9_)
			{ QuestManager.shared.drawArrow(rEquipBtn_); }
		if (bIsQuest10_ && bIsChecked10_)
			{ QuestManager.shared.drawArrow(rEquipBtn_); }
		if (bIsQuest13_ && bIsChecked13_)
			{ QuestManager.shared.drawArrow(rEquipBtn_); }
	}

	private void equipSelected()
	{
		// With nothing ticked, only the refresh and hide steps below run.
		foreach (Item pItem in pChecked_)
			{ equipItem(pItem); }

		CharacterManager.shared.setEquipped();
		CharacterManager.shared.setWeaved();

		if (InventoryItemInfoPopupScene.shared != null)
			{ InventoryItemInfoPopupScene.shared.hide(); }

		hide();
	}

	/// <summary>
	/// A release potion while the quest potion effect is on is not equipped here. It is stored in
	/// WarningPopupScene's static fields and a warning popup is opened. All other items and potions
	/// are equipped directly.
	/// </summary>
	private void equipItem(Item pItem)
	{
		if (pItem.data.iType3_ == ContentTypeDepth3.ePotion)
		{
			Potion pPotion = (Potion)pItem;

			if (pPotion.data.iPotionType_ == PotionType.eQuest
				&& PlayerManager.shared.isReleasePostionEffectOn())
			{
				PlayerManager.shared.equipItem(pItem);
			}
			else if (pPotion.data.iPotionType_ == PotionType.eRelease
				&& PlayerManager.shared.isQuestPostionEffectOn())
			{
				WarningPopupScene.iState_ = WarningState.eWillEquipReleasePotion;
				WarningPopupScene.pPotionToEquip_ = pPotion;
				SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, false);
			}
			else
			{
				PlayerManager.shared.equipItem(pItem);
			}
		}
		else
		{
			PlayerManager.shared.equipItem(pItem);
		}
	}

}
