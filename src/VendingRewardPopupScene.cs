/*
 * Shows what a vending draw gave out. A single draw shows one reward over an animated light; an
 * eleven-draw shows a scrolling list of rows. The static iVendingCount_ chooses between them.
 * After init, setItems must run before the first draw: it copies the rewards, loads their images,
 * builds the popup for the draw count and, for a single draw, builds its label. hide() returns the
 * vending scene to standby once, and release frees the images, empties the list and clears shared.
 */
using UnityEngine;
using System.Collections.Generic;


public class VendingRewardPopupScene : UIScene
{
	public	static	VendingRewardPopupScene shared = null;
	
	public static	VendingCount iVendingCount_;
	
	public 			Item pReward_;
	public List<Item> pRewards_ = new List<Item>();
	
	public	string		sItemName_;
	
	private	Texture2D	pItemBG_;
	private	Texture2D	pRollingEffect_;
	
	private	GUIStyle	pItemName_;
	private	Rect		rItemBG_;
	private	Frame		pRollingEffectFrame_;
	
	private	Rect		rItemImg_, rItemName_;
	private	Rect		rOK_;
	
	// custom ---
	private Rect		rScrollRect_, rScrollArea_;
	private GUIStyle	pListBG1_, pListBG2_;			// 리스트 기본 BG, fill 40
	private Texture2D	pItemSlot_;						// 리스트 1개 보상 프레임 // 94x94
	private Rect		rItemSlot_;
	private GUIStyle	pDesc_;											// 리스트 1개 설명 텍스트

	public override void init(SceneID iID)
	{
		shared	= this;
		
		base.init(iID);
		
		pItemBG_		= getTexture("img_luckydraw_playboard3");
		pRollingEffect_	= getTexture("img_luckydraw_light_pink_l");
		
		pItemName_		= getFontStyle("Nanum", 36, Color.white, TextAnchor.MiddleCenter);
		
		// This frame animation is advanced in update only for single draws.
		pRollingEffectFrame_	= new Frame(2, 1, 2, 5.0f);
		
		// custom ---
		pListBG1_		= getTexStyle("img_list_bg1", new RectOffset(40, 40, 0, 0));
		pListBG2_		= getTexStyle("img_list_bg2", new RectOffset(40, 40, 0, 0));
		
		pItemSlot_		= getTexture("thumbg_inven");
		
		pDesc_			= getFontStyle("Nanum", 22, GUIManager.ColorFromHex("ffffffff"));
		
		SFXManager.shared.play(SFXKey.eItemGet);
		
		// The vending-count stat is sent once each time the popup is initialised.
		StatManager.shared.sendStatInfo("vending_count", 1);
	}
	
	public override void release()
	{
		base.release();
		
		// Each image loaded in setItems is released before the list is cleared.
		foreach (Item item in pRewards_)
		{
			item.data.releaseInvenImg();
		}
		pRewards_.Clear();
		
		shared = null;
	}
	
	public void setItems(List<Item> pRewards)
	{
		// AddRange appends, so the list holds every batch passed in. An empty list makes
		// pRewards_[0] throw.
		pRewards_.AddRange(pRewards);
		
		foreach (Item item in pRewards_)
		{
			item.data.loadInvenImg();
		}
		
		pReward_	= pRewards_[0];
		
		if (iVendingCount_ == VendingCount.eOneTime)
		{
			initPopup("img_pop_top", "img_pop_body2", "img_pop_bottom", 102, 102 + 140 + 108, 138, GUIManager.GetText("text_vending_congratulation"), 0);
			
			// The label format depends on the reward type: cash shows the count before the name,
			// countable items show "name x3" for a count of 3, and other items show the name
			// alone.
			if (pReward_.data.iType2_ == ContentTypeDepth2.eCash)
			{
				sItemName_	= pReward_.iCount_.ToString() + " " + GUIManager.GetText(pReward_.data.sName_);
			}
			else if (pReward_.data.bCountable_)
			{
				sItemName_	= GUIManager.GetText(pReward_.data.sName_) + " x" + pReward_.iCount_.ToString();
			}
			else
			{
				sItemName_	= GUIManager.GetText(pReward_.data.sName_);
			}
		}
		else if (iVendingCount_ == VendingCount.eElevenTime)
		{
			initPopup("img_pop_top", "img_list_bg2", "img_pop_bottom", 102, 622, 138, GUIManager.GetText("text_vending_congratulation"), 0);
			
			rScrollRect_	= rPopupBodyBG_;
			rScrollArea_	= GUIManager.GetRectAResize(0, 0, 630, 622, Anchor.eUL);
			
			// The content is at least as tall as the view. For example, 11 rewards make 1364 of
			// content and scroll, while 4 rewards (496) fall back to the view height.
			rScrollArea_.height	= Mathf.Max(rScrollRect_.height, pRewards_.Count * GUIManager.GetY(124, Anchor.eUL));
			
			addScrollView("itemlist", rScrollRect_, rScrollArea_, SceneManager.shared.pDarkPopupSkin_, ScrollViewType.eVerticalAdv);
		}
	}
	
	public	override void setRects()
	{
		base.setRects();
		
		rItemBG_	= Ex.MoveRect(GUIManager.GetRectAResize(-280, 37, 560, 280, Anchor.eUL), rPopupBodyBG_, Anchor.eUC);
		rItemImg_	= Ex.MoveRect(GUIManager.GetRectAResize(-104 * 0.5f, 94, 104, 104, Anchor.eUL), rPopupBodyBG_, Anchor.eUC);
		
		rItemName_	= Ex.MoveRect(GUIManager.GetRectAResize(-100, 220, 200, 36, Anchor.eUL), rPopupBodyBG_, Anchor.eUC);
		rOK_		= Ex.MoveRect(GUIManager.GetRectAResize(-530 * 0.5f, -94 - 24, 530, 94, Anchor.eUL), rPopupBottomBG_, Anchor.eLC);
		
		// custom ---
		rItemSlot_	= GUIManager.GetRectAResize(90, 15, 94, 94, Anchor.eUL);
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

	void drawUI()
	{
		drawPopupNoExit(true);
		
		if (iVendingCount_ == VendingCount.eOneTime)
		{
			drawRewardItem();
		}
		else if (iVendingCount_ == VendingCount.eElevenTime)
		{
			drawRewardItems();
		}
	}
	
	void drawRewardItem()
	{
		GUI.DrawTexture(rItemBG_, pItemBG_);
		pRollingEffectFrame_.draw(rItemBG_, pRollingEffect_);
		GUI.Box(rItemImg_, string.Empty, pReward_.data.pInvenImg_);
		LabelShadow(rItemName_, sItemName_, pItemName_);
		
		if (CommonButton(rOK_, GUIManager.GetText("text_button_confirm"), Btn.eA01, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			
			hide();
		}
	}
	
	void drawRewardItems()
	{
		// The skin is switched to the light skin every frame, and this method does not set it
		// back.
		GUI.skin = SceneManager.shared.pLightSkin_;
		
		beginScrollView("itemlist", rScrollArea_.height, bIsPopupOn_);
		
		int i = 0;
		foreach (Item item in pRewards_)
		{
			// Rows are 124 apart and stretched to the scroll rect's width.
			Rect rSlotBase = GUIManager.GetRectAResize(0, 124 * i, 629, 124, Anchor.eUL);
			rSlotBase.width	= rScrollRect_.width;
			drawTwoToneBG(rSlotBase, i);
			
			drawItem(rSlotBase, item);
			drawDesc(rSlotBase, item);
			
			i++;
		}
		
		// Blank two-tone rows pad the list to 5 rows, so short lists still fill the 622-tall body.
		// With 3 rewards, rows 3 and 4 are blank.
		for (int j=i; j<5; j++)
		{
			Rect rSlotBase = GUIManager.GetRectAResize(0, 124 * j, 629, 124, Anchor.eUL);
			rSlotBase.width	= rScrollRect_.width;
			drawTwoToneBG(rSlotBase, j);
		}
		
		endScrollView("itemlist");
		
		if (CommonButton(rOK_, GUIManager.GetText("text_button_confirm"), Btn.eA01, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			
			hide();
		}
	}
	
	void drawTwoToneBG(Rect rBase, int i)
	{
		// Even rows use the first list style and odd rows the second, giving alternating bands.
		if (i % 2 == 0)
			GUI.Box(rBase, string.Empty, pListBG1_);
		else
			GUI.Box(rBase, string.Empty, pListBG2_);
	}
	
	void drawItem(Rect rBase, Item pItem)
	{
		Rect rThumb = Ex.MoveRect(rItemSlot_, rBase);
		
		GUI.DrawTexture(rThumb, pItemSlot_);
		// The reward image sits inside the slot frame, with offsets of 5 and sizes of -10 applied
		// to the thumbnail rect.
		GUI.Box(Ex.AddRect(rThumb, GUIManager.GetRectAResize(5, 5, -10, -10, Anchor.eUL)), string.Empty, pItem.data.pInvenImg_);
	}
	
	void drawDesc(Rect rBase, Item pItem)
	{
		Rect rName		= Ex.MoveRect(GUIManager.GetRectAResize(200, 33, 500, 26, Anchor.eUL), rBase);
		Rect rInfo1		= Ex.MoveRect(GUIManager.GetRectAResize(200, 69, 500, 24, Anchor.eUL), rBase);
		
		LabelShadow(rName, pItem.data.getColoredLevelName(0), pDesc_);
		LabelShadow(rInfo1, GUIManager.GetText("item_kind") + " : " + GUIManager.GetText(pItem.data.iType3_.ToString()), pDesc_);
		
		// The second info label moves 166 right on the same line. It shows the count for countable
		// items or the colour for wear (cast to Wear), and nothing otherwise.
		rInfo1.x += GUIManager.GetX(166, Anchor.eUL);
		if (pItem.data.bCountable_)
		{
			LabelShadow(rInfo1, GUIManager.GetText("text_count") + " : " + pItem.iCount_.ToString() + " " + GUIManager.GetText("text_count_bait"), pDesc_);
		}
		else if (pItem.data.iType2_ == ContentTypeDepth2.eWear)
		{
			LabelShadow(rInfo1, GUIManager.GetText("text_wearcolor") + " : " + GUIManager.GetText(((Wear)pItem).data.sColor_), pDesc_);
		}
	}
	
	public override void hide()
	{
		// The guard makes the standby change happen only once, however many times hide() is
		// called.
		if (!bIsHiding_)
		{
			bIsHiding_	= true;
			
			base.hide();
			VendingScene.shared.setState(VendingState.eVendingStandby);
		}
	}
	
	public override void update(float fTime)
	{
		base.update(fTime);
		
		// The light animation is updated only for single draws, the only mode that draws it.
		if (iVendingCount_ == VendingCount.eOneTime)
		{
			pRollingEffectFrame_.update(fTime);
		}
	}
}
