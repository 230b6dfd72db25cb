/*
 * Shows a popup listing the player's equipped gear and wear items that can be repaired, lets the
 * player tick which ones to fix, and shows the running gold total. On confirm it deducts that gold
 * and restores each chosen item's durability to its maximum. init loads styles and calls
 * refreshItemList, which fills the list, preselects every entry and sizes the scroll content.
 * Every frame, draw runs outline, top toggle, list and bottom in that order. Every selection
 * change goes through addItem, removeItem or setAllCheck, and each of these recomputes the cost
 * with getTotalCost.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryAllRepairPopupScene : UIScene
{
	public static InventoryAllRepairPopupScene shared;
	
	Rect		rScrollRect_;
	Rect 		rScrollArea_;
	
	GUIStyle	pTop_;
	Rect		rTop_;
	Rect		rAllCheckBox_;
	
	GUIStyle	pListBG1_;
	GUIStyle	pListBG2_;
	Rect		rListBG_;
	Texture2D	pCheckBG_;
	Texture2D	pCheck_;
	Rect		rCheckBox_;
	
	Texture2D	pItemSlot_;
	Rect		rItemSlot_;

	GUIStyle	pBottom_;
	Rect		rBottom_;
	Rect		rRepairBtn_;

	GUIStyle	pAllRepairCost_;
	Rect		rAllRepairCost_;
	GUIStyle	pCost_;
	Rect		rCost_;
	Texture2D	pGold_;
	Rect		rGold_;
	
	/// <summary>
	/// pItems_ holds every repairable equipped item. pSelectedItems_ is the subset currently
	/// ticked, and only that subset is charged and repaired.
	/// </summary>
	List<Item>				pItems_ = new List<Item>();
	List<Item>				pSelectedItems_ = new List<Item>();
	Dictionary<ItemGrade, GUIStyle>	pItemNameFont_  = new Dictionary<ItemGrade, GUIStyle>();
	GUIStyle				pDesc_;
	
	/// <summary>
	/// Starts true because refreshItemList preselects every listed item.
	/// </summary>
	bool	bAllCheck_ = true;
	bool	bNeedScroll_ = false;
	
	/// <summary>
	/// Sum of getRepairCost over pSelectedItems_. getTotalCost keeps it current after each
	/// selection change.
	/// </summary>
	int		iTotalCost_;
	
	
	public InventoryAllRepairPopupScene()
	{
	}
	public override void init(SceneID iID)
	{
		shared = this;
		base.init (iID);
		
		SFXManager.shared.play(SFXKey.eMenuPopup);
		initPopup("img_pop_top", "img_list_bg2", "img_pop_bottom", 102, 568, 192, GUIManager.GetText("text_button_selectall"), 44);
		
		pListBG1_ = getTexStyle("img_list_bg1", new RectOffset(40,40,0,0));
		pListBG2_ = getTexStyle("img_list_bg2", new RectOffset(40,40,0,0));
		pCheckBG_ = getTexture("thum_title_selectbox");
		pCheck_ = getTexture("thum_title_select");
		pItemSlot_ = getTexture("thumbg_inven");
		
		pItemNameFont_.Clear();
		pItemNameFont_.Add(ItemGrade.eNormal, getFontStyle("Nanum",   26, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft, true));
		pItemNameFont_.Add(ItemGrade.eAdvanced, getFontStyle("Nanum", 26, GUIManager.ColorFromHex(GUIManager.sAdvanced), TextAnchor.UpperLeft, true));
		pItemNameFont_.Add(ItemGrade.eRare, getFontStyle("Nanum",     26, GUIManager.ColorFromHex(GUIManager.sRare), TextAnchor.UpperLeft, true));
		pItemNameFont_.Add(ItemGrade.eLegendary, getFontStyle("Nanum",26, GUIManager.ColorFromHex(GUIManager.sLegendary), TextAnchor.UpperLeft, true));
		pDesc_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft, true);
		
		pAllRepairCost_ = getFontStyle("Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft, true);
		pCost_ = getFontStyle("Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperRight, true);
		pGold_ = getTexture("ic_coin");
		
		bAllowEscape_ = true;
		bDidCompleteInit_ = true;

		// The scroll viewport covers the popup body. The content area starts at a 630x568
		// reference size, and refreshItemList raises its height to fit the rows.
		rScrollRect_ = rPopupBodyBG_;
		rScrollArea_ = GUIManager.GetRectAResize(0,0, 630, 568, Anchor.eUL);

		// Must run before addScrollView so the scroll area it passes already has the list's
		// height.
		refreshItemList();
		addScrollView("itemlist", rScrollRect_, rScrollArea_, SceneManager.shared.pDarkPopupSkin_, ScrollViewType.eVerticalAdv);
	}
	override public void release()
	{
		base.release();
	}
	public override void setRects()
	{
		base.setRects();
		rTop_ = rPopupTopBG_;
		rBottom_ = rPopupBottomBG_;
		// Placed relative to the lower-left corner of the top bar, in the same row as the title
		// text.
		rAllCheckBox_ = Ex.MoveRect(GUIManager.GetRectAResize(50, -51, 36, 36, Anchor.eUL), rTop_, Anchor.eLL);
		rRepairBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(50, -118, 530, 94, Anchor.eUL), rBottom_, Anchor.eLL);
		
		// These rects are row-local offsets, and drawCheck and drawItem move them onto each row
		// with Ex.MoveRect.
		rCheckBox_ = GUIManager.GetRectAResize(49, 44, 36, 36, Anchor.eUL);
		rItemSlot_ = GUIManager.GetRectAResize(90, 15, 94, 94, Anchor.eUL);
		
		rAllRepairCost_ = Ex.MoveRect(GUIManager.GetRectAResize(50, 20, 240, 30, Anchor.eUL), rBottom_);
		rGold_ = Ex.MoveRect(GUIManager.GetRectAResize(300, 8, 60, 54, Anchor.eUL), rBottom_);
		// Only the initial value, because getTotalCost overwrites its x and width to right-align
		// the cost text.
		rCost_ = Ex.MoveRect(GUIManager.GetRectAResize(-250, 20, 200, 30, Anchor.eUR), rBottom_);
	}
	void refreshItemList()
	{
		pItems_.Clear();
		
		// Only items that are both equipped and accepted by Item.CanRepair are listed, taken from
		// the gear bag first and then the wear bag.
		foreach(Item pI in PlayerManager.shared.pInventory_[ContentTypeDepth2.eGear].pItemList_ )
			if(PlayerManager.shared.isEquippedItem(pI) && Item.CanRepair(pI))
				pItems_.Add(pI);
			
		foreach(Item pI in PlayerManager.shared.pInventory_[ContentTypeDepth2.eWear].pItemList_ )
			if(PlayerManager.shared.isEquippedItem(pI) && Item.CanRepair(pI))
				pItems_.Add(pI);
				
		// With nothing to repair, the popup closes itself and queues a warning before any images
		// are loaded or a cost is computed.
		if(pItems_.Count <= 0)
		{
			hide();
			WarningPopupScene.iState_ = WarningState.eNoItemToRepair;
			SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
			return;
		}
		
		foreach(Item pI in pItems_)
		{
			// Loads the inventory images that drawItem uses as each slot's picture.
			pI.data.loadInvenImg();	
		}
		
		pSelectedItems_.AddRange(pItems_);
		getTotalCost();
		// Content height is the row count times the scaled 124-unit row height, but never less
		// than the viewport. For example, 3 rows at scale 1 give 372, which is raised to a 568
		// viewport, so no scrolling occurs.
		rScrollArea_.height = Mathf.Max(rScrollRect_.height, pItems_.Count * GUIManager.GetY(124, Anchor.eUL));
		
		// Decides whether stripes follow the items or fill the whole viewport in drawItemList.
		bNeedScroll_ = pItems_.Count * GUIManager.GetY(124, Anchor.eUL) > rScrollRect_.height;
	}
	public override void update (float fTime)
	{
		base.update(fTime);
	}
	void drawOutline()
	{
		if(drawPopup(false, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
	}
	void drawTop()
	{
		GUI.DrawTexture(rAllCheckBox_, pCheckBG_);
		if(bAllCheck_)
			GUI.DrawTexture(rAllCheckBox_, pCheck_);
		
		if(Button( Ex.AddRect(rAllCheckBox_, GUIManager.GetRectAResize(-5, -5, 10, 10, Anchor.eUL)), string.Empty, GUIStyle.none, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			
			// Toggles between selecting every item and selecting none.
			if(!bAllCheck_)
				setAllCheck(true);
			else
				setAllCheck(false);
		}
	}
	void drawItemList()
	{
		GUI.skin = SceneManager.shared.pDarkPopupSkin_;
		beginScrollView("itemlist", rScrollArea_.height, bIsPopupOn_);

		if(!bNeedScroll_)
		{
			// Without scrolling, stripes fill the viewport even below the last item. A 568
			// viewport with 124 rows runs j from 0 to 4, drawing five stripes.
			for(int j = 0; j < rScrollRect_.height / GUIManager.GetY(124, Anchor.eUL); ++j)
			{
				Rect rRect = GUIManager.GetRectAResize(0, 124 * j, 630, 124, Anchor.eUL);
				rRect.width = rScrollRect_.width;
				drawTwoToneBG(rRect, j);
			}
		}
		
		int i = 0;
		foreach(Item pI in pItems_)
		{
			// The 629 reference width is replaced by the viewport width so each row spans it
			// fully.
			Rect rRect = GUIManager.GetRectAResize(0, 124 * i, 629, 124, Anchor.eUL);
			rRect.width = rScrollRect_.width;
			// When scrolling, stripes are drawn only behind actual items.
			if(bNeedScroll_)
				drawTwoToneBG(rRect, i);
			drawCheck(rRect, i, pI);
			drawItem(rRect, pI);
			drawDesc(rRect, pI);
			++i;
		}
		endScrollView("itemlist");
	}
	void drawTwoToneBG(Rect rBase, int i)
	{
		if(i % 2 == 0)
			GUI.Box(rBase, string.Empty, pListBG1_);
		else
			GUI.Box(rBase, string.Empty, pListBG2_);
	}

	void drawItem(Rect rBase, Item pI)
	{
		Rect rSlotRect = Ex.MoveRect(rItemSlot_, rBase);
		
		GUI.DrawTexture(rSlotRect, pItemSlot_);
		GUI.Box(Ex.AddRect(rSlotRect, GUIManager.GetRectAResize(5, 5, -10, -10, Anchor.eUL)), string.Empty, pI.data.pInvenImg_);
	}

	void drawCheck(Rect rBase, int i, Item pI)
	{
		Rect rCheckRect = Ex.MoveRect(rCheckBox_, rBase);
		
		GUI.DrawTexture(rCheckRect, pCheckBG_);
			
		if(pSelectedItems_.Contains(pI))			
			GUI.DrawTexture(rCheckRect, pCheck_);

		// The whole row acts as the button, so a click anywhere on it flips that item's selection.
		if(Button(rBase, string.Empty, GUIStyle.none, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuSelect);
			if(pSelectedItems_.Contains(pI))
				removeItem(pI);
			else
				addItem(pI);
		}
	}
	void drawBottom()
	{
		GUI.Label(rAllRepairCost_, GUIManager.GetText("repair_cost_all"), pAllRepairCost_);
		GUI.DrawTexture(rGold_, pGold_);
		GUI.Label(rCost_, iTotalCost_.ToString(), pCost_);
		
		if(CommonButton(rRepairBtn_, GUIManager.GetText("repair"), Btn.eA02, bIsPopupOn_) && pSelectedItems_.Count > 0)
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			repairSelectedItems();
			hide();
		}
	}
	void drawDesc(Rect rBase, Item pI)
	{
		string sLevel = "Lv." + pI.getMinLevel() + " ";
		Rect rLevel = Ex.MoveRect(GUIManager.GetRectAResize(200, 33, 500, 26, Anchor.eUL), rBase);
		// Level and name start in the same rect. The name is then shifted right by the level
		// text's measured width in the normal-grade font so the two read as one line.
		Rect rName = Ex.MoveRect(GUIManager.GetRectAResize(200, 33, 500, 26, Anchor.eUL), rBase);
		Rect rDuraRect = Ex.MoveRect(GUIManager.GetRectAResize(200, 69, 500, 24, Anchor.eUL), rBase);
		Rect rGoldRect = Ex.MoveRect(GUIManager.GetRectAResize(360, 69, 500, 24, Anchor.eUL), rBase);
		
		rName.x = rLevel.x + pItemNameFont_[ItemGrade.eNormal].CalcSize(new GUIContent(sLevel)).x;
		
		LabelShadow(rLevel, sLevel, pItemNameFont_[ItemGrade.eNormal]);
		LabelShadow(rName, "  " + GUIManager.GetText(pI.data.sName_), pItemNameFont_[pI.data.iGrade_]);
		
		// Shows current durability over the item data's maximum, both truncated to int.
		LabelShadow(rDuraRect, GUIManager.GetText("durability") + " : " + (int)pI.fDurability_.fRealValue + "/" + (int)pI.data.fDurability_.fRealValue, pDesc_);
		LabelShadow(rGoldRect, GUIManager.GetText("text_repaircost") + " : " + pI.getRepairCost() + " " + GUIManager.GetText("gold"), pDesc_);
	}
	/// <summary>
	/// Any single toggle clears the all-checked flag, even if every item ends up selected.
	/// </summary>
	void addItem(Item pItem)
	{
		pSelectedItems_.Add(pItem);
		getTotalCost();
		bAllCheck_ = false;
	}
	void removeItem(Item pItem)
	{
		pSelectedItems_.Remove(pItem);
		getTotalCost();
		bAllCheck_ = false;
	}
	/// <summary>
	/// Rebuilds the selection from scratch, either to every listed item or to none.
	/// </summary>
	void setAllCheck(bool bAll)
	{
		bAllCheck_ = bAll;
		
		pSelectedItems_.Clear();
		if(bAll)
			pSelectedItems_.AddRange(pItems_);
		getTotalCost();
	}
	/// <summary>
	/// After summing, the cost label is sized to its text and right-aligned 50 scaled units from
	/// the bottom bar's right edge, with the coin placed 60 units to its left. For example, with
	/// the bar at x 0, width 640 and text width 80, the cost sits at x 510 and the coin at 450.
	/// </summary>
	void getTotalCost()
	{
		iTotalCost_ = 0;
		
		foreach(Item pI in pSelectedItems_)
		{
			iTotalCost_ += pI.getRepairCost();
		}
		
		rCost_.width = pCost_.CalcSize(new GUIContent(iTotalCost_.ToString())).x;
		rCost_.x = rBottom_.x + rBottom_.width - rCost_.width - GUIManager.GetX(50, Anchor.eUL);
		rGold_.x = rCost_.x - GUIManager.GetX(60, Anchor.eUL);
	}
	void drawUI()
	{
		drawOutline();
		drawTop();
		drawItemList();
		drawBottom();
	}
	public override void draw ()
	{
		base.draw ();
		preProcess( TransitionKind.eAlphaScale );
		drawUI();
		postProcess( TransitionKind.eAlphaScale );
	}
	/// <summary>
	/// Draws the same UI while the scene cannot take input.
	/// </summary>
	public override void drawNotInteractable ()
	{
		base.drawNotInteractable ();
		preProcess( TransitionKind.eAlphaScale );
		drawUI();
		postProcess( TransitionKind.eAlphaScale );	
	}
	void repairSelectedItems()
	{
		// Recomputes the total so the gold check uses the current selection.
		getTotalCost();
		if(!PlayerManager.shared.haveEnoughGoldFor(iTotalCost_))
		{
			WarningPopupScene.iState_ = WarningState.eNotEnoughGold;
			// On a gold shortfall only the warning opens, and drawBottom still hides this popup
			// afterwards.
			SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
		}
		else
		{
			// Deducts gold and reports the spend before touching durability.
			PlayerManager.shared.updateGold(-iTotalCost_, "RepairAll", true, true);
			int iAmount = iTotalCost_;
			PluginManager.shared.TDUseItem("Gold", iAmount);
			
			foreach(Item pI in pSelectedItems_)
			{
				// Repair means setting durability back to the item data's maximum.
				pI.fDurability_.setValue(pI.data.fDurability_.fRealValue);
				
			}
			// Both bags are saved because selected items can come from either one.
			PlayerManager.shared.saveInventory(ContentTypeDepth2.eGear);
			PlayerManager.shared.saveInventory(ContentTypeDepth2.eWear);
		}
	}
}
