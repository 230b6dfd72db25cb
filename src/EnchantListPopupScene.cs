/*
 * Shows the player's enchantable gear in a scrolling list, lets one row be selected, and opens
 * either the awaken or the enchant popup for that gear. Below the list it shows either a
 * gold-package banner or a recommended item with its price and a buy button. init reads a stat to
 * choose between banner and recommendation, which also sets the popup height and the layout built
 * by setRects. It then loads styles, builds the gear list (loading each gear's inventory image)
 * and creates the scroll view; release frees those images. Both draw entry points run drawUI
 * inside the same alpha-scale transition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class EnchantListPopupScene : UIScene
{
	/// <summary>
	/// Assigned in init, so it points at the most recently initialised instance.
	/// </summary>
	public static EnchantListPopupScene shared;

	/// <summary>
	/// Recommended item or gold package drawn under the list. It is chosen in init and may be null,
	/// in which case drawUI skips the whole recommendation area.
	/// </summary>
	public ItemData 			pItem_;
	/// <summary>
	/// Gear row the player last clicked. It stays null until a row is selected, and while it is
	/// null the enchant button only draws.
	/// </summary>
	Gear						pSelectedGear_;

	Rect						rScrollRect_;
	Rect						rScrollArea_;

	GUIStyle					pListBG1_;
	GUIStyle					pListBG2_;

	Texture2D					pCheckBG_;
	Texture2D					pCheck_;
	Rect						rCheckBox_;
	
	Texture2D					pItemSlot_;
	Texture2D					pEquipped;
	Rect						rItemSlot_;

	Rect						rEnchantBtn_;

	Texture2D					pItemBG_;
	GUIStyle					pItemName_;
	GUIStyle					pStatName_;
	GUIStyle					pStatValue_;
	GUIStyle					pStatDiff_;
	Texture2D					pTagSet_;

	/// <summary>
	/// Name font per item grade. drawDesc indexes it with each gear's grade, so every grade a gear
	/// can have needs an entry. init adds four entries.
	/// </summary>
	Dictionary<ItemGrade, GUIStyle>
								pItemNameFont_		= new Dictionary<ItemGrade, GUIStyle>();
	Rect						rItemBG_;
	Rect						rItemImg_;
	Rect						rItemName_;
	Rect						rItemInfo_;
	Rect						rItemTag_;

	GUIStyle					pPriceText_;
	GUIStyle					pPriceNotice_;
	Texture2D					pCoinIcon_;
	Texture2D					pCashIcon_;
	GUIStyle					pPrice_;
	GUIStyle					pOriginalPrice_;
	
	Rect						rPriceText_;
	Rect						rPriceNotice_;
	Rect						rIcon_;
	Rect						rPrice_;
	Rect						rOriginalPrice_;
	Rect						rBuyBtn_;

	Texture2D					pX_;
	Texture2D					pArrow_;
	Rect						rArrow_;

	Texture2D					pBoxLine_;
	Rect						rBoxLine1_;
	Rect						rBoxLine2_;
	Rect						rBoxLine3_;

	GUIStyle					pDesc_;

	/// <summary>
	/// True while the stat itembuy_package_01 is zero or less. It picks the popup body height, the
	/// scroll height, and whether pItem_ is the package or a recommended item.
	/// </summary>
	bool						bRecommendGoldPack_;
	GUIStyle					pGoldPack_;
	Rect						rGoldPack_;
	Rect						rGoldPackBG_;
	/// <summary>
	/// True when the rows are taller than the visible scroll rect. It decides whether the striped
	/// backgrounds follow the items or fill the visible area.
	/// </summary>
	bool						bNeedScroll_;

	GUIStyle					pCount_;
	Rect						rCount_;
	/// <summary>
	/// Bundle count passed to the price, money and daily-limit checks. Nothing shown here changes
	/// it from 0.
	/// </summary>
	int							iBundle_ = 0;

	/// <summary>
	/// Gears currently listed. Each entry had loadInvenImg called when it was added, and cleanItems
	/// releases those images.
	/// </summary>
	List<Gear>					pItems_				= new List<Gear>();

	//====================================================

	public override void init(SceneID iID)
	{
		shared = this;

		base.init(iID);

		// Any recorded count above zero switches the popup from the banner to a normal recommended
		// item.
		if(StatManager.shared.getStatValue("itembuy_package_01") > 0)
		{
			bRecommendGoldPack_		= false;
		}
		else
		{
			bRecommendGoldPack_		= true;
		}

		if(bRecommendGoldPack_ == true)
		{
			// The body height is 690 with the banner and 723 without it, which leaves room for the
			// taller layout that follows.
			this.initPopup("img_pop_top", "img_list_bg2", "img_pop_bottom", 102.0f, 690.0f, 188.0f, GUIManager.GetText("reinforce_equip"));
		}
		else
		{
			this.initPopup("img_pop_top", "img_list_bg2", "img_pop_bottom", 102.0f, 723.0f, 188.0f, GUIManager.GetText("reinforce_equip"));
		}

		// Must run after bRecommendGoldPack_ is set, because the scroll height depends on it. It
		// must also run before the price-notice x below, which reads rPriceText_.x.
		setRects();

		pListBG1_				= getTexStyle("img_list_bg1", new RectOffset(40, 40, 0, 0));
		pListBG2_				= getTexStyle("img_list_bg2", new RectOffset(40, 40, 0, 0));

		pCheckBG_				= getTexture("thum_title_selectbox");
		pCheck_					= getTexture("thum_title_select");

		pItemSlot_				= getTexture("thumbg_inven");
		pEquipped				= getTexture("thumbg_inven_equip");

		// Cleared before adding, so a second init does not throw on duplicate keys.
		pItemNameFont_.Clear();
		pItemNameFont_.Add(ItemGrade.eNormal, 		getFontStyle("Nanum", 26, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft, true));
		pItemNameFont_.Add(ItemGrade.eAdvanced, 	getFontStyle("Nanum", 26, GUIManager.ColorFromHex(GUIManager.sAdvanced), TextAnchor.UpperLeft, true));
		pItemNameFont_.Add(ItemGrade.eRare, 		getFontStyle("Nanum", 26, GUIManager.ColorFromHex(GUIManager.sRare), TextAnchor.UpperLeft, true));
		pItemNameFont_.Add(ItemGrade.eLegendary, 	getFontStyle("Nanum", 26, GUIManager.ColorFromHex(GUIManager.sLegendary), TextAnchor.UpperLeft, true));
		
		pDesc_					= getFontStyle("Nanum", 22, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft, true);

		pItemBG_				= getTexture("shop_thumbg_nm");
		pItemName_				= getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft, true);
		pStatName_				= getFontStyle("Nanum", 20, Color.white, TextAnchor.MiddleLeft, true);
		pStatName_.wordWrap = true;
		pStatValue_				= getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleRight, true);
		pStatDiff_				= getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleLeft, true);
		pTagSet_				= getTexture("lb_set");

		pPriceText_				= getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleLeft, true);
		// Places the notice just right of the "text_buycost" label: measured label width plus the
		// label's x plus a scaled 10. For example, a label at x 50 that measures 120 puts the
		// notice at 180 plus the gap. setRects does not touch rPriceNotice_, so this x persists.
		rPriceNotice_.x					= (pPriceText_.CalcSize(new GUIContent(GUIManager.GetText("text_buycost"))).x + rPriceText_.x) + GUIManager.GetX(10);
		
		pPriceNotice_			= getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleLeft, true);
		pCoinIcon_				= getTexture("ic_coin");
		pCashIcon_				= getTexture("ic_money");
		pPrice_					= getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleRight, true);
		pOriginalPrice_			= getFontStyle("Nanum", 24, new Color(0.7f, 0.7f, 0.7f, 1.0f), TextAnchor.MiddleCenter, true);

		pCount_					= this.getFontStyle("Nanum", 20, Color.white, TextAnchor.MiddleRight, true);

		// Runs before addScrollView because it sets rScrollArea_.height, which the scroll view is
		// created with.
		refreshItemList();

		addScrollView("itemlist", rScrollRect_, rScrollArea_, SceneManager.shared.pDarkPopupSkin_, ScrollViewType.eVerticalAdv);

		if(bRecommendGoldPack_ == true)
		{
			// Direct dictionary indexing, so "package_01" must exist in the package data.
			pItem_				= DataManager.shared.pPackageDatas_["package_01"];
		}
		else
		{
			pItem_				= PlayerManager.shared.pRecommendedItemMgr_.getRecommendedItem();
		}
		
		// drawItemImage also loads the image lazily when it is still null.
		if(pItem_ != null)
			pItem_.loadInvenImg();

		pBoxLine_				= this.getTexture("img_selectbox_line");

		pX_						= getTexture("img_shop_x");
		pArrow_					= getTexture("img_shop_arrow2");
		
		pGoldPack_				= this.getTexStyle("banner_goldpackage_590x240");

		bAllowEscape_ = true;
	}

	public override void setRects()
	{
		base.setRects();

		// Starts as a copy of the popup body; only the height is then changed, to 496 with the
		// banner or 372 without it.
		rScrollRect_				= rPopupBodyBG_;
		if (bRecommendGoldPack_) 
		{
			rScrollRect_.height			= GUIManager.GetY(496, Anchor.eUL);
		} 
		else 
		{
			rScrollRect_.height			= GUIManager.GetY(372, Anchor.eUL);
		}
		// The 622 height is a placeholder; refreshItemList overwrites it from the item count.
		rScrollArea_				= GUIManager.GetRectAResize( 0, 0, 630, 622, Anchor.eUL );

		rEnchantBtn_				= GUIManager.GetRectAResize( 50, 24, 0, 90, Anchor.eUL );
		rEnchantBtn_				= Ex.MoveRect(rEnchantBtn_, rScrollRect_, Anchor.eLL);
		// Body width minus a scaled 100, which matches the 50 left offset and so leaves equal
		// margins.
		rEnchantBtn_.width			= rPopupBodyBG_.width - GUIManager.GetX(100);

		rCheckBox_					= GUIManager.GetRectAResize( 49, 44, 36, 36, Anchor.eUL );
		rItemSlot_					= GUIManager.GetRectAResize( 90, 15, 94, 94, Anchor.eUL );

		rItemBG_					= GUIManager.GetRectAResize(44, 15, 178, 178, Anchor.eUL);
		rItemBG_					= Ex.MoveRect(rItemBG_, rPopupBodyBG_, Anchor.eUL);
		// The recommended item block starts 48 scaled units below the bottom of the enchant
		// button.
		rItemBG_.y					= rEnchantBtn_.y + rEnchantBtn_.height + GUIManager.GetY(48);
		rItemName_					= GUIManager.GetRectAResize(186, 10, 200, 28, Anchor.eUL);
		rItemName_					= Ex.MoveRect(rItemName_, rItemBG_, Anchor.eUL);
		rItemInfo_					= GUIManager.GetRectAResize(186, 50, 100, 24, Anchor.eUL);
		rItemInfo_					= Ex.MoveRect(rItemInfo_, rItemBG_, Anchor.eUL);
		// The info area spans the body width minus 279, so stat text stops inside the popup's
		// right edge.
		rItemInfo_.width			= rPopupBodyBG_.width - GUIManager.GetX(279);

		rIcon_						= GUIManager.GetRectAResize(0, 8, 60, 54, Anchor.eUL);
		rIcon_						= Ex.MoveRect(rIcon_, rPopupBottomBG_, Anchor.eUL);
		rPrice_						= GUIManager.GetRectAResize(-150, 20, 100, 30, Anchor.eUL);
		rPrice_						= Ex.MoveRect(rPrice_, rPopupBottomBG_, Anchor.eUR);
		rOriginalPrice_				= GUIManager.GetRectAResize(-150, 20, 100, 30, Anchor.eUL);
		rOriginalPrice_				= Ex.MoveRect(rOriginalPrice_, rPopupBottomBG_, Anchor.eUR);
		rBuyBtn_					= GUIManager.GetRectAResize(-266, -118, 532, 94, Anchor.eUL);
		rBuyBtn_					= Ex.MoveRect(rBuyBtn_, rPopupBottomBG_, Anchor.eLC);
		rArrow_						= GUIManager.GetRectAResize(-35, 0, 30, 30, Anchor.eUL);
		rArrow_						= Ex.MoveRect(rArrow_, rOriginalPrice_, Anchor.eUC);
		rPriceText_					= GUIManager.GetRectAResize(50, 20, 100, 30, Anchor.eUL);
		rPriceText_					= Ex.MoveRect(rPriceText_, rPopupBottomBG_, Anchor.eUL);

		rGoldPack_					= GUIManager.GetRectAResize(0, 0, 590, 240, Anchor.eUL);
		rGoldPack_					= Ex.MoveRect(rGoldPack_, rPopupBodyBG_, Anchor.eUL);
		rGoldPack_.x 				= rPopupBodyBG_.x + GUIManager.GetX(33);
		rGoldPack_.width			= rPopupBodyBG_.width - GUIManager.GetX(66);
		// The banner sits 24 below the enchant button, at the same y as rBoxLine1_, so that line
		// runs along the banner's top edge.
		rGoldPack_.y				= rEnchantBtn_.y + rEnchantBtn_.height + GUIManager.GetY(24);

		rBoxLine1_					= GUIManager.GetRectAResize(0, 100, 500, 2, Anchor.eUL);
		rBoxLine1_.x 				= rPopupBodyBG_.x + GUIManager.GetX(33);
		rBoxLine1_.y					= rEnchantBtn_.y + rEnchantBtn_.height + GUIManager.GetY(24);
		rBoxLine1_.width			= rPopupBodyBG_.width - GUIManager.GetX(66);

		rBoxLine2_					= rPopupBodyBG_;
		rBoxLine2_.x 				= rPopupBodyBG_.x + GUIManager.GetX(33);
		rBoxLine2_.height			= GUIManager.GetY(2);
		// Separator 15 below the recommended item background; it is used only in the non-banner
		// layout.
		rBoxLine2_.y				= rItemBG_.y + rItemBG_.height + GUIManager.GetY(15);
		rBoxLine2_.width			= rPopupBodyBG_.width - GUIManager.GetX(66);

		rBoxLine3_					= rPopupBodyBG_;
		rBoxLine3_.x 				= rPopupBodyBG_.x + GUIManager.GetX(33);
		rBoxLine3_.height			= GUIManager.GetY(2);
		// Separator at the banner's bottom edge; it is used only in the banner layout.
		rBoxLine3_.y				= rGoldPack_.y + rGoldPack_.height;
		rBoxLine3_.width			= rPopupBodyBG_.width - GUIManager.GetX(66);

		rCount_						= GUIManager.GetRectAResize(-60, -40, 45, 25, Anchor.eUL);
		rCount_						= Ex.MoveRect( rCount_, rItemBG_, Anchor.eLR );
	}

	public override void release()
	{
		// Images are released before base.release runs, while the listed gears are still held in
		// pItems_.
		cleanItems();

		base.release();

		pItemNameFont_.Clear();
	}

	/// <summary>
	/// IMGUI draws in call order, so later items paint over earlier ones. rBoxLine1_ is drawn last,
	/// on top of the list and the banner.
	/// </summary>
	void drawUI()
	{
		drawOutline();
		drawItemList();

		if(pItem_ != null)
			drawRecommendUI();

		drawBottom();
		
		GUI.DrawTexture(rBoxLine1_, pBoxLine_);
	}

	void refreshItemList()
	{
		// Releases the images of any previous list before rebuilding it, so loads and releases
		// stay paired.
		cleanItems();

		foreach(Item pItem in PlayerManager.shared.pInventory_[ContentTypeDepth2.eGear].pItemList_)
		{
			Gear pGear = pItem as Gear;

			// Only gear whose enchant component reports it as enchantable is listed and gets its
			// image loaded.
			if(pGear.pEnchant_.isEnchantableGear())
			{
				pGear.data.loadInvenImg();
				pItems_.Add(pGear);
			}
		}

		// Sort order comes from ReinforceItemSort; row index in pItems_ decides row y in
		// drawItemList.
		pItems_.Sort(new ReinforceItemSort());

		// Rows are 124 scaled units tall. With 5 items, 5×124=620 exceeds 372, so the area is 620
		// and scrolling is on. With 2 items, 248 gives an area of 372 and no scrolling.
		rScrollArea_.height = Mathf.Max(rScrollRect_.height, pItems_.Count * GUIManager.GetY(124f));

		bNeedScroll_ = pItems_.Count * GUIManager.GetY(124f) > rScrollRect_.height;
	}

	void cleanItems()
	{
		foreach(Gear pGear in pItems_)
		{
			pGear.data.releaseInvenImg();
		}

		pItems_.Clear();
	}

	void drawOutline()
	{
		// The outline stays active during the enchant tutorial even when the popup is not on top.
		bool bDraw = PlayerManager.shared.willTreasureTutorialEnchant() || bIsPopupOn_;

		// A true return closes the popup with the OK sound.
		if (drawPopup(false, bDraw))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
	}

	void drawItemList()
	{
		GUI.skin = SceneManager.shared.pLightSkin_;

		beginScrollView("itemlist", rScrollArea_.height, bIsPopupOn_);

		// Without scrolling, stripes fill the whole visible rect, not just the item rows. The
		// float comparison covers a partial last row: 3.5 rows of space gives j from 0 to 3.
		if(bNeedScroll_ == false)
		{
			for(int j=0;j<(rScrollRect_.height / GUIManager.GetY(124f));j++)
			{
				Rect rItemBG	= GUIManager.GetRectAResize(0, 124 * j, 629, 124, Anchor.eUL );
				rItemBG.width	= rScrollRect_.width;

				drawTwoToneBG(rItemBG, j);
			}
		}

		int i = 0;
		foreach(Gear pG in pItems_)
		{
			Rect rItemBG	= GUIManager.GetRectAResize(0, 124 * i, 629, 124, Anchor.eUL );
			rItemBG.width	= rScrollRect_.width;

			// With scrolling, one stripe is drawn under each item so stripes scroll with the rows.
			if(bNeedScroll_ == true)
			{
				drawTwoToneBG(rItemBG, i);
			}

			drawCheck(rItemBG, i, pG);
			drawItem(rItemBG, pG);
			drawDesc(rItemBG, pG);

			i++;
		}

		endScrollView("itemlist");
	}

	void drawTwoToneBG(Rect rBase, int i)
	{
		// Even rows use the first background and odd rows the second.
		if(i %2 == 0)
			GUI.Box(rBase, string.Empty, pListBG1_);
		else
			GUI.Box(rBase, string.Empty, pListBG2_);
	}

	void drawItem(Rect rBase, Gear pG)
	{
		bool bEquipped = PlayerManager.shared.isEquippedItem(pG);

		Rect rItemSlot = Ex.MoveRect(rItemSlot_, rBase);
		GUI.DrawTexture(rItemSlot, pItemSlot_);
		// The image box is inset 5 on each side: +5 offset and −10 size.
		GUI.Box(Ex.AddRect(rItemSlot, GUIManager.GetRectAResize(5, 5, -10, -10, Anchor.eUL)), string.Empty, pG.data.pInvenImg_);

		if(bEquipped == true)
		{
			// The equipped frame is drawn over the item image.
			GUI.DrawTexture(rItemSlot, pEquipped);
		}
	}

	void drawCheck(Rect rBase, int i, Gear pG)
	{
		Rect rCheckBox		= Ex.MoveRect(rCheckBox_, rBase);
		GUI.DrawTexture(rCheckBox, pCheckBG_);

		if(pSelectedGear_ == pG)
		{
			GUI.DrawTexture(rCheckBox, pCheck_);
		}

		// Value passed as the row button's last argument. Normally it follows bIsPopupOn_. During
		// the enchant tutorial it is true only for the tutorial rod row while that row is
		// selected, and false for all other rows.
		bool bTut = bIsPopupOn_;

		// 회수의 점화식 튜토리얼 중
		if(PlayerManager.shared.willTreasureTutorialEnchant())
		{
			// 낚싯대가
			if(pG.data.sName_ == PlayerManager.shared.sTutorialRod_)
			{
				// 선택되어 있으면 활성화
				if(pSelectedGear_ == pG)
					bTut = true;
				// 선택 안 되어있으면 비활성화
				else
					bTut = false;
			}
			// 낚싯대가 리스트아이템이 아니면 팝업이 닫힌 상태로 그림.
			else
			{
				bTut = false;
			}
		}

		// The whole row rect is an invisible button over the check box, image and text.
		if(UIScene.Button(rBase, string.Empty, GUIStyle.none, bTut))
		{
			// 튜토리얼 중일 때 낚싯대만 선택되게
			if(PlayerManager.shared.isTreasureTutorial())
			{
				// During the treasure tutorial, a click changes the selection only for the
				// tutorial rod and only while the enchant step is pending. Clicks on any other row
				// are ignored.
				if(PlayerManager.shared.willTreasureTutorialEnchant() && pG.data.sName_ == PlayerManager.shared.sTutorialRod_)
				{
					pSelectedGear_ = pG;
					SFXManager.shared.play(SFXKey.eMenuSelect);
				}
			}
			else
			{
				pSelectedGear_ = pG;
				SFXManager.shared.play(SFXKey.eMenuSelect);
			}
		}
	}

	void drawBottom()
	{
		// With no selection, clicking does nothing.
		if (UIScene.CommonButton(rEnchantBtn_, GUIManager.GetText("do_reinforce"), Btn.eA02, bIsPopupOn_))
		{
			if(pSelectedGear_ != null)
			{
				SFXManager.shared.play(SFXKey.eMenuOK);

				// Hides this popup before the next popup is added.
				hide();

				// Gear that needs awakening goes to the awaken popup. The enchant tutorial always
				// goes to the enchant popup.
				if(pSelectedGear_.pAwaken_.needAwaken() && PlayerManager.shared.willTreasureTutorialEnchant() == false)
				{
					loadAwakenScene();
				}
				else
				{
					loadEnchantScene();
				}
			}
		}

		// 회수의 점화식 튜토리얼
		if(PlayerManager.shared.willTreasureTutorialEnchant() &&
			Ex.IsContentNull(pSelectedGear_) == false &&
			pSelectedGear_.data.sName_ == PlayerManager.shared.sTutorialRod_)
		{
			// Points at the enchant button once the tutorial rod has been selected.
			QuestManager.shared.drawArrowFromDown(rEnchantBtn_);
		}
		if(QuestManager.shared.isCurrQuest(12) && 
			Ex.IsContentNull(pSelectedGear_) == false &&
			pSelectedGear_.data.iType3_ == ContentTypeDepth3.eReel &&
			PlayerManager.shared.isEquippedItem(pSelectedGear_) == true)
		{
			// During quest 12, an arrow points at the button when the selected gear is an equipped
			// reel.
			QuestManager.shared.drawArrow(rEnchantBtn_);
		}
	}

	void loadEnchantScene()
	{
		// The state is reset before the popup is added. setGear then goes through the static
		// shared instance, so that instance must exist once the add call returns.
		EnchantPopupScene.iState_							= EnchantPopupState.eWait;
		SceneManager.shared.addPopupOnMainThread(SceneID.eEnchantPopup, true);
		EnchantPopupScene.shared.setGear(pSelectedGear_);
	}

	void loadAwakenScene()
	{
		// Same sequence as loadEnchantScene, applied to the awaken popup.
		AwakenPopupScene.iState_							= AwakenPopupState.eWait;
		SceneManager.shared.addPopupOnMainThread(SceneID.eAwakenPopup, true);
		AwakenPopupScene.shared.setGear(pSelectedGear_);
	}

	void drawDesc(Rect rBase, Gear pG)
	{
		string sMin = "Lv." + pG.getMinLevel() + " ";

		Rect r0	= Ex.MoveRect(GUIManager.GetRectAResize(200, 33, 500, 26, Anchor.eUL), rBase);
		Rect r1	= Ex.MoveRect(GUIManager.GetRectAResize(200, 33, 500, 26, Anchor.eUL), rBase);
		Rect r2	= Ex.MoveRect(GUIManager.GetRectAResize(200, 69, 500, 24, Anchor.eUL), rBase);
		Rect r3	= Ex.MoveRect(GUIManager.GetRectAResize(360, 69, 500, 24, Anchor.eUL), rBase);

		// The name starts where the level text ends. If "Lv.10 " measures 70, the name's x is r0.x
		// + 70. The level is always drawn in the normal-grade font, and the name in its grade
		// colour.
		r1.x				= r0.x + (pItemNameFont_[ItemGrade.eNormal].CalcSize(new GUIContent(sMin)).x);
		
		UIScene.LabelShadow(r0, sMin, pItemNameFont_[ItemGrade.eNormal]);
		UIScene.LabelShadow(r1, "  " + GUIManager.GetText(pG.data.sName_), pItemNameFont_[pG.data.iGrade_]);
		UIScene.LabelShadow(r2, GUIManager.GetText("item_kind") + " : " + GUIManager.GetText(pG.data.iType3_.ToString()), pDesc_);
		// The int cast truncates the enchant level, so 3.7 shows as 3.
		UIScene.LabelShadow(r3, GUIManager.GetText("reinforce_status") + " : " + (int)pG.fEnchantedLevel_.fRealValue + GUIManager.GetText("reinforce_step"), pDesc_);

		// 회수의 점화식 튜토리얼. 낚싯대만 제외하고 다 비활성화
		if(PlayerManager.shared.willTreasureTutorialEnchant() &&
			pG.data.sName_ == PlayerManager.shared.sTutorialRod_ &&
			pSelectedGear_ != pG)
		{
			// The guide arrow points at the item slot rect of rows the tutorial or quest still
			// expects to be selected.
			Rect rCheckBox		= Ex.MoveRect(rItemSlot_, rBase);
			QuestManager.shared.drawArrowFromRight(rCheckBox);
		}
		if(QuestManager.shared.isCurrQuest(12) && 
			pG.data.iType3_ == ContentTypeDepth3.eReel &&
			PlayerManager.shared.isEquippedItem(pG) == true &&
			pSelectedGear_ != pG)
		{
			Rect rCheckBox		= Ex.MoveRect(rItemSlot_, rBase);
			QuestManager.shared.drawArrowFromRight(rCheckBox);
		}
	}

	void drawRecommendUI()
	{
		bool bDraw = PlayerManager.shared.willTreasureTutorialEnchant() || bIsPopupOn_;

		// The gold package is drawn as a banner button that starts the in-app purchase directly.
		// No price is shown, and the separator goes under the banner.
		if(pItem_.bIAP_ == true && pItem_.sName_ == "package_01")
		{
			if(UIScene.Button(rGoldPack_, string.Empty, pGoldPack_, bDraw))
			{
				PlayerManager.shared.purchaseIAP(pItem_.sName_);
			}

			drawRecommendBottom(false);
			
			GUI.DrawTexture(rBoxLine3_, pBoxLine_);
		}
		else
		{
			// Any other item gets a separator, its image and stats, and then the price and buy
			// row.
			GUI.DrawTexture(rBoxLine2_, pBoxLine_);

			drawItemInfo();
			drawRecommendBottom();
		}
	}

	void drawItemInfo()
	{
		drawItemImage(rItemBG_);
		UIScene.LabelShadow(rItemName_, pItem_.getColoredLevelName(), pItemName_);
		pItem_.drawDataInfo(pStatName_, pStatValue_, pStatDiff_, rItemInfo_, GUIManager.GetY(25));
	}

	void drawItemImage(Rect rItemBG)
	{
		// The image and tag rects are rebuilt on every call relative to the given background.
		rItemImg_				= GUIManager.GetRectAResize(37, 37, 104, 104, Anchor.eUL);
		rItemImg_				= Ex.MoveRect(rItemImg_, rItemBG);
		rItemTag_				= GUIManager.GetRectAResize(17, 107, 44, 21, Anchor.eUL);
		rItemTag_				= Ex.MoveRect(rItemTag_, rItemBG);

		GUI.DrawTexture(rItemBG, pItemBG_);
		
		if(pItem_.pInvenImg_ == null )
			pItem_.loadInvenImg();

		GUI.Box(rItemImg_, string.Empty, pItem_.pInvenImg_);

		// A bundle count is shown only above 1, for example "x3".
		if(pItem_.getRealBundle() > 1)
		{
			UIScene.LabelStroked(rCount_, "x" + pItem_.getRealBundle().ToString(), pCount_);
		}

		if(pItem_.isSet())
		{
			GUI.DrawTexture(rItemTag_, pTagSet_);
			rItemTag_.y -= rItemTag_.height;
		}
	}
	
	void drawRecommendBottom(bool bDrawPrice = true)
	{
		if(bDrawPrice == true)
		{
			drawPrice();
		}

		// The buy button is drawn only when the popup is not in gold-pack mode.
		if(bRecommendGoldPack_ == false)
		{
			drawBuyBottom();
		}
	}

	void drawBuyBottom()
	{
		bool bDraw		= PlayerManager.shared.willTreasureTutorialEnchant() || bIsPopupOn_;

		bool bNotEnoughGold 	= false;
		bool bNotEnoughCash 	= false;
		bool bNotEnoughVIPGrade = false;
		bool bAlreadyHave 		= false;
		string sNotice			= string.Empty;

		// In-app items skip every check, so no notice is set and all flags stay false.
		if(pItem_.bIAP_)
		{
		}
		else if(pItem_.iType3_ == ContentTypeDepth3.eCash && ((CashData) pItem_).canBuyMore() == false)
		{
			bAlreadyHave	= true;
			sNotice			= GUIManager.GetText("text_purchased");
		}
		else if(PlayerManager.shared.isEnoughVIPFor(pItem_) == false)
		{
			sNotice					= GUIManager.GetText("text_buy_item_dialog_notenough_vip");
			bNotEnoughVIPGrade		= true;
		}
		else if(pItem_.iType2_ == ContentTypeDepth2.eShip && StatManager.shared.getStatValue("haveship_" + pItem_.sName_) > 0)
		{
			bAlreadyHave	= true;
			sNotice			= GUIManager.GetText("text_already_have");
		}
		else if(PlayerManager.shared.isEnoughLevelFor(pItem_) == false)
		{
			// A level shortfall uses bAlreadyHave, so the button is dimmed and buying is blocked
			// like an owned item.
			bAlreadyHave	= true;
			sNotice			= GUIManager.GetText("text_buy_item_dialog_notenough_level");
		}
		else if(PlayerManager.shared.haveEnoughMoneyFor(pItem_, iBundle_) == false)
		{
			if(pItem_.bCash_ == true)
			{
				bNotEnoughCash	= true;
				sNotice			= GUIManager.GetText("text_buy_item_dialog_notenough_cash");
			}
			else
			{
				bNotEnoughGold	= true;
				sNotice			= GUIManager.GetText("text_buy_item_dialog_notenough_gold");
			}
		}
		else if(pItem_.canBuyMoreToday(iBundle_) == false)
		{
			bAlreadyHave	= true;
			sNotice			= GUIManager.GetText("text_buy_item_cant_buy_more_today");
		}

		UIScene.LabelShadow(rPriceNotice_, sNotice, pPriceNotice_);

		// Buying also needs canBuy() on the item, apart from the checks above.
		bool bBuy		= pItem_.canBuy() && (bAlreadyHave == false);

		Color cOriginalColor = GUI.color;

		if(bAlreadyHave)
		{
			// Dims the button for blocked items. The colour saved above is restored after the
			// button so later GUI calls are unaffected.
			GUI.color *= GUIManager.cDarkDisabledBtn_;
		}

		// The button is enabled when the popup is active, during the tutorial, or for blocked
		// items. A click with no branch below matching only plays the sound.
		if (UIScene.CommonButton(rBuyBtn_, GUIManager.GetText("buy"), Btn.eA02, (bDraw||bAlreadyHave)))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);

			if(pItem_.bIAP_ == true && pItem_.sName_ == "package_01")
			{
				PlayerManager.shared.purchaseIAP(pItem_.sName_);
			}
			else if(bBuy == true)
			{
				buyRecommendedItem(pItem_);
			}
			else if(bNotEnoughGold == true)
			{
				WarningPopupScene.iState_				= WarningState.eNotEnoughGold;
				SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
			}
			else if(bNotEnoughCash == true)
			{
				WarningPopupScene.iState_				= WarningState.eNotEnoughCash;
				SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
			}
			else if(bNotEnoughVIPGrade == true)
			{
				WarningPopupScene.iState_				= WarningState.eNotEnoughVIPGrade;
				SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
			}
		}

		GUI.color = cOriginalColor;
	}

	void drawPrice()
	{
		UIScene.LabelShadow(rPriceText_, GUIManager.GetText("text_buycost"), pPriceText_);

		float fCurrentPrice 	= pItem_.getViewPrice();
		float fOriginalPrice	= pItem_.getOriginalPrice();

		if(pItem_.bIAP_ == true)
		{
			string sOrigPrice	= pItem_.getOriginalTierPrice();
			string sPrice		= pItem_.getTierPrice();

			// Differing tier strings mean a discount. The new price is right-aligned in rPrice_,
			// the arrow sits left of the text's measured start, and the crossed-out original sits
			// left of the arrow. For example, with rPrice_ at x 400, width 100 and text width 60,
			// the text starts at 440 and a 30-wide arrow goes at 410.
			if(sOrigPrice != sPrice)
			{
				UIScene.LabelShadow(rPrice_, sPrice, pPrice_);

				Rect rArrow			= rArrow_;
				rArrow.x			= rPrice_.x + rPrice_.width - pPrice_.CalcSize(new GUIContent(sPrice)).x - rArrow.width;
				GUI.DrawTexture(rArrow, pArrow_);

				Vector2 vOrigPrice 		= pOriginalPrice_.CalcSize(new GUIContent(sOrigPrice));
				Rect rOrigPrice			= rOriginalPrice_;
				rOrigPrice.x 			= rArrow.x - vOrigPrice.x;
				rOrigPrice.width		= vOrigPrice.x;
				
				UIScene.LabelShadow(rOrigPrice, sOrigPrice, pOriginalPrice_);

				GUI.DrawTexture(rOrigPrice, pX_);

				// rIcon_.x is moved here, but no currency icon is drawn for in-app items.
				rIcon_.x				= rOrigPrice.x - rIcon_.width;
			}
			else
			{
				UIScene.LabelShadow(rPrice_, sOrigPrice, pPrice_);
			}
		}
		// 패키지 또는 퀘스트 할인일 경우
		else if(pItem_.iType3_ == ContentTypeDepth3.ePackage || pItem_.isQuestSale())
		{
			
			// "###,##0" adds group separators and keeps at least one digit: 12345 shows as
			// "12,345" and 0 as "0".
			string sCurrPrice = fCurrentPrice.ToString("###,##0");

			UIScene.LabelShadow(rPrice_, sCurrPrice, pPrice_);

			Rect rArrow				= rArrow_;
			rArrow.x				= rPrice_.x + rPrice_.width - pPrice_.CalcSize(new GUIContent(sCurrPrice)).x - rArrow.width;
			GUI.DrawTexture(rArrow, pArrow_);

			Vector2 vOriginPrice 	= pOriginalPrice_.CalcSize(new GUIContent(fOriginalPrice.ToString("###,##0")));
			Rect rOriginalPrice		= rOriginalPrice_;
			rOriginalPrice.x 		= rArrow.x - vOriginPrice.x;
			rOriginalPrice.width	= vOriginPrice.x;

			UIScene.LabelShadow(rOriginalPrice, fOriginalPrice.ToString("###,##0"), pOriginalPrice_);

			GUI.DrawTexture(rOriginalPrice, pX_);

			// The icon sits left of the crossed-out original price and uses the cash or coin
			// texture according to bCash_.
			rIcon_.x				= rOriginalPrice.x - rIcon_.width;

			GUI.DrawTexture(rIcon_, (pItem_.bCash_ == true) ? pCashIcon_: pCoinIcon_);
		}
		else
		{
			// The normal case shows one price that includes the bundle, with the icon placed left
			// of the measured text.
			string sPrice = pItem_.getViewPrice(iBundle_).ToString("###,##0");

			UIScene.LabelShadow(rPrice_, sPrice, pPrice_);
			rIcon_.x				= rPrice_.x + rPrice_.width - pPrice_.CalcSize(new GUIContent(sPrice)).x - rIcon_.width;

			GUI.DrawTexture(rIcon_, (pItem_.bCash_ == true) ? pCashIcon_: pCoinIcon_);
		}
	}

	public void buyRecommendedItem(ItemData pData)
	{
		// Uses pItem_ rather than the argument to set the shop category, load the shop, open the
		// buy popup and set its item, and only then hides this popup.
		ShopScene.SetCategoryFromItemType(pItem_);

		SceneManager.shared.loadSceneOnMainThread(SceneID.eShop);

		SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, true);
		ShopBuyPopupScene.shared.setItem(pItem_, ShopKind.eRecommendItemShop);
		
		hide();
	}

	public override void update(float fTime)
	{
		base.update(fTime);
	}

	public override void draw()
	{
		// draw and drawNotInteractable run the same drawUI. Button enabling inside it comes from
		// bIsPopupOn_ and the tutorial state, not from which entry point ran.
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
}
