/*
 * Shows the confirmation popup for buying one level-up shop item and carries out the purchase. A
 * caller passes the item to setItem, which loads the item image, picks the popup height and lays
 * out the rects; from then on each frame, draw or drawNotInteractable picks a package, set or
 * plain layout. Every layout draws the same item header and price/buy footer. Package and set
 * layouts also draw a scroll list in the shared "set" scroll view. Pressing buy with enough
 * currency runs buyItem. That call either starts an in-app purchase or charges gold or cash, mails
 * the item and opens the purchase notice popup; otherwise the buy button opens a warning popup.
 */
using System;
using UnityEngine;

public class LevelUpShopBuyPopupScene : UIScene
{
	/// <summary>
	/// Points to the most recently initialised instance; init assigns it.
	/// </summary>
	public static LevelUpShopBuyPopupScene shared;

	/// <summary>
	/// Set to true when the buy button is pressed with enough currency, including the in-app
	/// purchase path; nothing in this class sets it back to false.
	/// </summary>
	public bool bBuyCompleted_ = false;
	/// <summary>
	/// Both are assigned in setItem, and release reads pSelectedItem_.pItem_, so setItem must run
	/// before release.
	/// </summary>
	public LevelupShopItem pSelectedItem_;
	public ItemData pItem_;

	private Texture2D pItemBG_;
	private Texture2D pTagNew_;
	private Texture2D pTagHot_;
	private Texture2D pTagSale_;
	private Texture2D pTagBonus_;
	private Texture2D pTagLimit_;
	private Texture2D pTagSet_;
	
	private GUIStyle pLimited_;
	private Rect rItemBG_ = new Rect();
	private Rect rItemImg_ = new Rect();
	private Rect rItemTag_ = new Rect();
	private Rect rLimitedTextTag_ = new Rect();
	private GUIStyle pItemName_;
	private GUIStyle pStatName_;
	private GUIStyle pStatValue_;
	private GUIStyle pStatDiff_;
	private Rect rItemName_ = new Rect();
	private Rect rItemInfo_ = new Rect();
	/// <summary>
	/// Filled only for in-app items in setItem, and drawn only when the tier price has no discount.
	/// </summary>
	private string sIAPPrice_ = string.Empty;
	private GUIStyle pIAPPrice_;
	private Rect rIAPPrice_ = new Rect();
	
	private GUIStyle pPriceText_;
	private GUIStyle pPriceNotice_;
	private Texture2D pCoinIcon_;
	private Texture2D pCashIcon_;
	private GUIStyle pPrice_;
	private GUIStyle pOriginalPrice_;
	private Rect rPriceText_ = new Rect();
	private Rect rPriceNotice_ = new Rect();
	private Rect rIcon_ = new Rect();
	private Rect rPrice_ = new Rect();
	private Rect rOriginalPrice_ = new Rect();
	private Rect rBuyBtn_ = new Rect();
	
	private GUIStyle pSetBG_;
	private GUIStyle pSetTitle_;
	private GUIStyle pSetStat_;
	private GUIStyle pSetValue_;
	private Rect rSetBG_ = new Rect();
	private Rect rSetLine_ = new Rect();
	/// <summary>
	/// Content height returned by the previous frame's list drawing; it sizes the scroll view on
	/// the next frame.
	/// </summary>
	private float fScrollHeight_ = 0.0f;
	/// <summary>
	/// Three vertical spacings packed into x, y and z, passed as-is to the set and package list
	/// drawers.
	/// </summary>
	private Vector3 vSetOffsetY_ = new Vector3();

	private GUIStyle pRadioBtn_;
	private Texture2D pRadioSelected_;
	private GUIStyle pBundle_;
	private Rect rRadio_ = new Rect();
	private Rect rBundle_ = new Rect();
	
	private Texture2D pX_;
	private Texture2D pArrow_;
	private Rect rArrow_ = new Rect();
	
    public LevelUpShopBuyPopupScene(){
	}
	
    public override void init(SceneID iID)
    {
        // Assigned before base.init so the static reference exists during the rest of
        // initialisation.
        shared = this;
		
		base.init(iID);
		
		// tag
		pItemBG_ = getTexture("shop_thumbg_nm");
		pTagNew_ = getTexture("lb_new");
		pTagHot_ = getTexture("lb_hot");
		pTagSale_ = getTexture("lb_sale");
		pTagBonus_ = getTexture("icon_shop_bonus");
		pTagLimit_ = getTexture("icon_shop_limited");
		pTagSet_ = getTexture("lb_set");
		pLimited_ = getFontStyle("Nanum", 14, Color.white, TextAnchor.MiddleCenter, true);
		pItemName_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft, true);
		pStatName_ = getFontStyle("Nanum", 20, Color.white, TextAnchor.MiddleLeft, true);
		pStatName_.wordWrap = true;
		pStatValue_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleRight, true);
		pStatDiff_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleLeft, true);
		pIAPPrice_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleRight, true);
		
		// cost
		pPriceText_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleLeft, true);
		pPriceNotice_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleLeft, true);
		pCoinIcon_ = getTexture("ic_coin");
		pCashIcon_ = getTexture("ic_money");
		pPrice_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleRight, true);
		pOriginalPrice_ = getFontStyle("Nanum", 24, new Color(0.7f, 0.7f, 0.7f, 1.0f), TextAnchor.MiddleCenter, true);
		
		// set
		pSetBG_ = getTexStyle("img_set_bg", new RectOffset(10, 10, 10, 10));
		pSetTitle_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("ffd92a"), TextAnchor.UpperLeft, true);
		pSetStat_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperLeft, true);
		pSetValue_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperRight, true);

		pRadioBtn_ = getTexStyle("img_radiobox_off");
		pRadioSelected_ = getTexture("img_radiobox_on");
		pBundle_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleLeft, true);
		
		// scroll
		Rect rScrollView = GUIManager.GetRectAResize(49, 208, 532, 392);
		Rect rContent = GUIManager.GetRectAResize(0, 0, 532, 392);
		addScrollView("set", rScrollView, rContent, SceneManager.shared.pDarkSkin_, ScrollViewType.eVerticalAdv);
		
		// set offset
		vSetOffsetY_.x = GUIManager.GetY(38);
		vSetOffsetY_.y = GUIManager.GetY(36);
		vSetOffsetY_.z = GUIManager.GetY(57);
		
		pX_ = getTexture("img_shop_x");
		pArrow_ = getTexture("img_shop_arrow2");

        bAllowEscape_ = true;
        bDidCompleteInit_ = true;
    }

    /// <summary>
    /// Releases the inventory image that setItem loaded, then drops both references before the base
    /// release.
    /// </summary>
    public override void release()
    {
        // 아이템 반납.
        pSelectedItem_.pItem_.releaseInvenImg();

        pSelectedItem_ = null;
        pItem_ = null;

        base.release();
    }

    public override void setRects()
    {
        base.setRects();
        
        // Header rects are offsets from the popup body, so they move with whichever body height
        // setItem picked.
        rItemBG_ = Ex.MoveRect(GUIManager.GetRectAResize(44, 15, 178, 178), rPopupBodyBG_);
        rItemName_ = Ex.MoveRect(GUIManager.GetRectAResize(230, 24, 200, 28), rPopupBodyBG_);
        rItemInfo_ = Ex.MoveRect(GUIManager.GetRectAResize(230, 64, 100, 24), rPopupBodyBG_);
        // Stretches the info column to the body width minus 279 scaled units, leaving room for the
        // 230-unit left offset.
        rItemInfo_.width = rPopupBodyBG_.width - GUIManager.GetX(279);
		rIAPPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(-150, 20, 100, 30), rPopupBottomBG_, Anchor.eUR);

        // cost
		rPriceText_ = Ex.MoveRect(GUIManager.GetRectAResize(50, 20, 100, 30), rPopupBottomBG_);
		rPriceNotice_ = Ex.MoveRect(GUIManager.GetRectAResize(170, 25, 200, 20), rPopupBottomBG_);
        rIcon_ = Ex.MoveRect(GUIManager.GetRectAResize(0, 8, 60, 54), rPopupBottomBG_);
		rPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(-150, 20, 100, 30), rPopupBottomBG_, Anchor.eUR);
		rOriginalPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(-150, 20, 100, 30), rPopupBottomBG_, Anchor.eUR);
		// The -266 offset is half of the 532 width, so the button is centred on the anchor point.
		rBuyBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(-266, -118, 532, 94), rPopupBottomBG_, Anchor.eLC);

        // set
        rSetBG_ = Ex.MoveRect(GUIManager.GetRectAResize(49, 208, 532, 392), rPopupBodyBG_);
		// Not moved onto the body rect because it is used inside the scroll view, whose
		// coordinates start at the content origin.
		rSetLine_ = GUIManager.GetRectAResize(29, 26, 488, 28);

		rRadio_ = Ex.MoveRect(GUIManager.GetRectAResize(238, 193, 60, 60), rPopupBodyBG_);
		rBundle_ = Ex.MoveRect(GUIManager.GetRectAResize(298, 193, 200, 60), rPopupBodyBG_);
		
		// Only the y and size of this rect matter; drawPrice replaces its x every frame from the
		// measured price text.
		rArrow_ = Ex.MoveRect(GUIManager.GetRectAResize(-35, 0, 30, 30), rOriginalPrice_, Anchor.eUC);

		// The "set" scroll view was registered in init; this keeps it aligned with the box behind
		// it after a relayout.
		setScrollViewRect("set", rSetBG_, GUIManager.GetRectAResize(0, 0, 532, 392));
    }

    /// <summary>
    /// Must run before the popup is drawn, because it creates the popup frame through initPopup and
    /// then calls setRects, which relies on the popup background rects.
    /// </summary>
    public void setItem(LevelupShopItem pD)
    {
        pSelectedItem_ = pD;
        pItem_ = pSelectedItem_.pItem_;
		
		// 아이템마다 icon size가 달라 #f15 통합.
		if (pItem_.iType2_ == ContentTypeDepth2.eWear)
		{
			// 아이템 이미지 로드.
			pItem_.loadInvenImg();
		}
		else
		{
			// 아이템 이미지 로드.
			pItem_.loadInvenImg();
		}
		
		// Refreshes the original price before any drawing, so drawPrice can compare it with the
		// current price.
		pSelectedItem_.updateOriginalPrice();
		
		String sTitle = GUIManager.GetText("text_buy_item");

		// Set and package items get the 622-unit body that holds the scroll list, bundles get 269
		// for the radio row, and plain items get 193.
		if (pItem_.isSet() ||
			pItem_.iType3_ == ContentTypeDepth3.ePackage)
        {
			// 팝업.
			initPopup("img_pop_top", "img_pop_body2", "img_pop_bottom", 102, 622, 188, sTitle);
		}
		else if (pItem_.bBundle_)
		{
			// 팝업 사이즈 - 높음.
            initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 269, 188, sTitle);
		}
		else
      	{
        	// 팝업 사이즈 - 보통.
        	initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 193, 188, sTitle);
      	}
		
		// Caches the tier price once for the undiscounted display.
		if (pItem_.bIAP_)
		{
			sIAPPrice_ = pItem_.getTierPrice();
		}

		// Called last, so the rects are laid out against the popup size chosen above.
		setRects();
    }
	
	public override void draw()
    {
		base.draw();
		preProcess(TransitionKind.eAlphaScale);

        // While an in-app purchase is pending, forcing bIsPopupOn_ disables the popup's buttons
        // and scroll view; the cover is drawn over everything below.
        if (PlayerManager.shared.bPurchaseIAP_)
            bIsPopupOn_ = true;

        if (Ex.IsDataNull(pItem_) == false)
		{
			// Package is tested before set, so an item that is both draws the package list.
			if (pItem_.iType3_ == ContentTypeDepth3.ePackage)
			{
				drawPackageUI();
			}
			else if(pItem_.isSet())
			{
				drawSetUI();
			}
			else
			{
				drawUI();
			}
		}
		
		if (PlayerManager.shared.bPurchaseIAP_)
            SceneManager.shared.drawCover();
	
		postProcess(TransitionKind.eAlphaScale);
	}

    /// <summary>
    /// Uses the same type choice as draw, but has no in-app purchase cover.
    /// </summary>
    public override void drawNotInteractable()
    {
        base.drawNotInteractable();
        preProcess(TransitionKind.eAlphaScale);

        if (Ex.IsDataNull(pItem_) == false)
        {
            if (pItem_.iType3_ == ContentTypeDepth3.ePackage)
            {
                drawPackageUI();
            }
            else if (pItem_.isSet())
            {
                drawSetUI();
            }
            else
            {
                drawUI();
            }
        }

        postProcess(TransitionKind.eAlphaScale);
    }
	
	private void drawUI()
    {
        // drawPopup returning true closes the popup; the Escape key is passed in together with
        // bIsPopupOn_.
        if(drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{	
			// Close.
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
		
		drawItemInfo();
        drawBottom();
    }
	
	private void drawSetUI()
    {
        if(drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{	
			// Close.
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
		
		drawItemInfo();
		drawSetInfo();
        drawBottom();
    }
	
	private void drawPackageUI()
	{
		if (drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{
			// Close.
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
		
		drawItemInfo();
		drawPackageInfo();
		drawBottom();
	}
	
	private void drawItemInfo()
	{
		// 아이템 정보.
		drawItemImage(rItemBG_);
		// The description block is drawn at a 25-unit scaled line height inside rItemInfo_.
		LabelShadow(rItemName_, pItem_.getColoredLevelName(0), pItemName_);
		pItem_.drawDataInfo(pStatName_, pStatValue_, pStatDiff_, rItemInfo_, GUIManager.GetY(25));

        // Bundle items also show the amount row under the description.
        if (pItem_.bBundle_)
		{
			drawBundleSelect();
		}
	}
	
	/// <summary>
	/// Draws the radio box and its selected mark together, then the amount label built from the
	/// display value of iAmount_.
	/// </summary>
	private void drawBundleSelect()
	{
        GUI.Box(rRadio_, string.Empty, pRadioBtn_);
        GUI.DrawTexture(rRadio_, pRadioSelected_);

        String sText = "x " + pSelectedItem_.iAmount_.iViewValue.ToString() + GUIManager.GetText("text_count_bait");
		LabelShadow(rBundle_, sText, pBundle_);
    }
	
	/// <summary>
	/// The image and tag rects are rebuilt each call from the given background rect, so this can
	/// draw into any frame.
	/// </summary>
	private void drawItemImage(Rect rItemBG)
    {
		rItemImg_ = Ex.MoveRect(GUIManager.GetRectAResize(37, 37, 104, 104), rItemBG);
        rItemTag_ = Ex.MoveRect(GUIManager.GetRectAResize(17, 107, 44, 21), rItemBG);
      
        GUI.DrawTexture(rItemBG, pItemBG_);
        GUI.Box(rItemImg_, string.Empty, pItem_.pInvenImg_);

		// Each drawn tag moves rItemTag_ up by one tag height, so the next tag stacks above it.
		if(pItem_.isSet())
        {
            GUI.DrawTexture(rItemTag_, pTagSet_);
            rItemTag_.y -= rItemTag_.height;
        }

        // A tag value of exactly 1 draws no flag tags; otherwise each bit is tested on its own.
        if(pItem_.iTag_ != 1)
        {
            if( (pItem_.iTag_ & 8) == 8 )
            {
                GUI.DrawTexture(rItemTag_, pTagSale_);
                rItemTag_.y -= rItemTag_.height;
            }

            if( (pItem_.iTag_ & 4) == 4 )
            {
                GUI.DrawTexture(rItemTag_, pTagHot_);
                rItemTag_.y -= rItemTag_.height;
            }

            // The new tag does not move the rect up, because no later tag uses rItemTag_.
            if( (pItem_.iTag_ & 16) == 16 )
            {
                GUI.DrawTexture(rItemTag_, pTagNew_);
            }
			
			// The limited tag covers the whole background; the bonus tag is drawn only when the
			// limited bit is clear.
			if( (pItem_.iTag_ & 32) == 32 )
            {
                GUI.DrawTexture(rItemBG, pTagLimit_);
				
				// The time label is drawn only for a 14-character string; characters 4–5, 6–7 and
				// 8–9 are parsed as integers, which drops their leading zeros.
				if( pItem_.sSaleLimitTime_.Length == 14 )
				{
					rLimitedTextTag_ = Ex.MoveRect(GUIManager.GetRectAResize(79, 69, 92, 18), rItemBG);
					
					// attach format time M월 D일 H시
					GUI.Label(rLimitedTextTag_, "~" + 
						Convert.ToInt32(pItem_.sSaleLimitTime_.Substring( 4, 2 )) + "." +
						Convert.ToInt32(pItem_.sSaleLimitTime_.Substring( 6, 2 )) + GUIManager.GetText("time_day") + " " +
						Convert.ToInt32(pItem_.sSaleLimitTime_.Substring( 8, 2 )) + GUIManager.GetText("time_hour2"), pLimited_);
				}
            }
			else if( (pItem_.iTag_ & 2) == 2 )
            {
                GUI.DrawTexture(rItemBG, pTagBonus_);
            }
        }
	}
	
	/// <summary>
	/// Shares the "set" scroll view and fScrollHeight_ with drawPackageInfo; the height used here
	/// is the one measured on the previous frame.
	/// </summary>
	private void drawSetInfo()
	{
		// 박스.
		GUI.Box(rSetBG_, string.Empty, pSetBG_);
        
		// 스크롤 뷰.
        beginScrollView("set", fScrollHeight_, bIsPopupOn_);
        fScrollHeight_ = pItem_.pSetData_.drawSetInfo(pSetTitle_, pSetStat_, pSetValue_, rSetLine_, vSetOffsetY_);
        endScrollView("set");
	}
	
	private void drawPackageInfo()
	{
		// 박스.
		GUI.Box(rSetBG_, string.Empty, pSetBG_);
		
		// 스크롤 뷰.
		beginScrollView("set", fScrollHeight_, bIsPopupOn_);
		// Package items must be PackageData instances, or this cast throws.
		fScrollHeight_ = ((PackageData)pItem_).drawPackageInfo(pSetTitle_, pSetStat_, pSetValue_, rSetLine_, vSetOffsetY_);
		endScrollView("set");
	}
	
	private void drawBottom()
    {
      	drawPrice();
		drawBuyBottom();
    }
	
	/// <summary>
	/// Decides the footer message and what the buy button does. A cash item that cannot be bought
	/// again shows the purchased text and disables the button. An unaffordable item shows a
	/// not-enough message for its currency and sets the matching warning flag.
	/// </summary>
	private void drawBuyBottom()
	{
		LabelShadow(rPriceText_, GUIManager.GetText("text_buycost"), pPriceText_);

        // Read once here; the same value chooses both the message and the click action.
        bool bEnoughCoin = pSelectedItem_.canBuy();
        bool bIconCash = false;
        bool bIconGold = false;
        bool bDisable = false;
        String sText = string.Empty;
		
		if (pItem_.iType3_ == ContentTypeDepth3.eCash && ((CashData)pItem_).canBuyMore() == false)
        {
			sText = GUIManager.GetText("text_purchased");
			bDisable = true;
		}
        else if (bEnoughCoin == false)
        {
			if (pItem_.bCash_)
			{
				sText = GUIManager.GetText("text_buy_item_dialog_notenough_cash");
				bIconCash = true;
			}
			else
			{
				sText = GUIManager.GetText("text_buy_item_dialog_notenough_gold");
				bIconGold = true;
			}
		}

        LabelShadow(rPriceNotice_, sText, pPriceNotice_);
		
		// disabled color.
		Color cDefaultColor = GUI.color;
		
		if (bDisable)
		{
			GUI.color *= GUIManager.cDarkDisabledBtn_;
		}
		
		// ok btn.
        if (CommonButton(rBuyBtn_, GUIManager.GetText("buy"), Btn.eA02, bIsPopupOn_ || bDisable, 0, 0))
        {
			// With too little currency the click opens the warning popup, after setting its static
			// state first.
			if (bEnoughCoin)
			{
				// 구매.
				SFXManager.shared.play(SFXKey.eMenuOK);
				buyItem(pSelectedItem_);
				bBuyCompleted_ = true;
			}
			else if (bIconCash == true)
			{
				// 캐쉬가 부족함.
				WarningPopupScene.iState_ = WarningState.eNotEnoughCash;
				SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
			}
			else if (bIconGold == true)
			{
				// 코인이 부족함.
				WarningPopupScene.iState_ = WarningState.eNotEnoughGold;
				SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
			}
        }
		
		// 색깔 원상복귀.
		GUI.color = cDefaultColor;
	}
	
	/// <summary>
	/// Lays the price out right to left: current price, then the arrow, then the struck original
	/// price, then (for gold or cash) the currency icon.
	/// </summary>
	private void drawPrice()
	{
		if (pItem_.bIAP_)
		{
			string sOriginalPrice = pItem_.getOriginalTierPrice();
			string sPrice = pItem_.getTierPrice();
			
			// 할인.
			if (sOriginalPrice != sPrice)
			{
				// 캐쉬 가격.
				LabelShadow(rPrice_, sPrice, pPrice_);
			
				Rect rRealArrow = rArrow_;
				// Puts the arrow just left of the right-aligned price text; for example, a price
				// rect ending at 500 with text 80 wide and an arrow 30 wide gives x = 500 - 80 -
				// 30 = 390.
				rRealArrow.x = rPrice_.x + rPrice_.width - pPrice_.CalcSize(new GUIContent(sPrice)).x - rRealArrow.width;
				GUI.DrawTexture(rRealArrow, pArrow_);

				Vector2 vOriginalPrice = pOriginalPrice_.CalcSize(new GUIContent(sOriginalPrice));
				Rect rRealOriginalPrice = rOriginalPrice_;
				// The original price rect is shrunk to its measured text width and ends at the
				// arrow; with text 60 wide and the arrow at 390, it spans 330 to 390.
				rRealOriginalPrice.x = rRealArrow.x - vOriginalPrice.x;
				rRealOriginalPrice.width = vOriginalPrice.x;
				
				// 할인 전 캐쉬 가격.
				LabelShadow(rRealOriginalPrice, sOriginalPrice, pOriginalPrice_);
				
				// 구분 선.
				GUI.DrawTexture(rRealOriginalPrice, pX_);
			}
			// 정가.
			else
			{
				// No discount: only the cached tier price is drawn, with no arrow or cross.
				LabelShadow(rIAPPrice_, sIAPPrice_, pIAPPrice_);
			}
		}
		else
		{
			// Display values are multiplied by the amount and shown with thousands separators and
			// no decimals; for example, 1234 × 3 shows "3,702". Both prices are always drawn here,
			// even when they match.
			String sPrice = (pSelectedItem_.fPrice_.fViewValue * pSelectedItem_.iAmount_.iViewValue).ToString("###,##0");
			String sOriginalPrice = (pSelectedItem_.fOriginalPrice_.fViewValue * pSelectedItem_.iAmount_.iViewValue).ToString("###,##0");

			LabelShadow(rPrice_, sPrice, pPrice_);
			
			Rect rRealArrow = rArrow_;
			rRealArrow.x = rPrice_.x + rPrice_.width - pPrice_.CalcSize(new GUIContent(sPrice)).x - rRealArrow.width;
			GUI.DrawTexture(rRealArrow, pArrow_);
			
			Vector2 vOriginalPrice = pOriginalPrice_.CalcSize(new GUIContent(sOriginalPrice));
			Rect rRealOriginalPrice = rOriginalPrice_;
			rRealOriginalPrice.x = rRealArrow.x - vOriginalPrice.x;
			rRealOriginalPrice.width = vOriginalPrice.x;
			
			LabelShadow(rRealOriginalPrice, sOriginalPrice, pOriginalPrice_);
			
			GUI.DrawTexture(rRealOriginalPrice, pX_);
			
			// The icon sits just left of the original price; with the original price at x = 330
			// and the icon 60 wide, it starts at 270.
			rIcon_.x = rRealOriginalPrice.x - rIcon_.width;
			GUI.DrawTexture(rIcon_, (pItem_.bCash_ == true) ? pCashIcon_ : pCoinIcon_);
		}
	}
	
	/// <summary>
	/// In-app items only start the platform purchase and return. Other items are charged in gold or
	/// cash, mailed to the player with the real amount, and the treasure popup or the recent main
	/// scene is shown. Then this popup hides, a buy stat is sent and the purchased notice opens.
	/// </summary>
	public void buyItem(LevelupShopItem pLVData)
    {
        // 아이템 추가.
        ItemData pD = pLVData.pItem_;
        // The charge, the mail and the notice are all skipped here; the purchase is left to
        // PlayerManager.
        if (pD.bIAP_)
        {
			PlayerManager.shared.purchaseIAP(pD.sName_, string.Empty);
			
			return;
        }
      
		// 돈 차감.
		if (pD.iType3_ == ContentTypeDepth3.eBait ||
			pD.iType3_ == ContentTypeDepth3.eEStone ||
			pD.iType3_ == ContentTypeDepth3.ePotion)
		{
			if (pD.bCash_ == false)
			{
				// Bait, stones and potions charge price times amount, while all other types charge
				// the unit price once; for example, a price of 100 with amount 5 deducts 500 here
				// but only 100 in the else branch.
				PlayerManager.shared.updateGold(-(int)(pLVData.fPrice_.fRealValue * pLVData.iAmount_.iRealValue), "lvshop_" + pD.sName_, true, true);
			}
			else
			{
				PlayerManager.shared.updateCash(-(int)(pLVData.fPrice_.fRealValue * pLVData.iAmount_.iRealValue), "lvshop_" + pD.sName_, string.Empty, false, string.Empty, 0);
			}
		}
		else
		{
			if (pD.bCash_ == false)
			{
				PlayerManager.shared.updateGold(-(int)pLVData.fPrice_.fRealValue, "lvshop_" + pD.sName_, true, true);
			}
			else
			{
				PlayerManager.shared.updateCash(-(int)pLVData.fPrice_.fRealValue, "lvshop_" + pD.sName_, string.Empty, false, string.Empty, 0);
			}
		}
			
		// 메일로 수령.
		MailManager.shared.addMail("99996", PlayerManager.shared.memberID,  GUIManager.GetText("text_levelupshop_mail_msg"), pD.sName_, pLVData.iAmount_.iRealValue);
		
      	// When the treasure popup exists, only that popup is hidden; otherwise the recent main
      	// scene is reloaded.
      	if (TreasureTutorialPopupScene.shared != null)
        {
			// 보물상자에서 구매하면 보물상자 팝업 닫기.
			TreasureTutorialPopupScene.shared.hide();
		}
		else
		{
        	// 해당 씬에서 보임.
        	SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
		}
		
		// The stat call below reads pItem_, which hide does not clear here.
		hide();

		// 구매 로그 남기기.
		StatManager.shared.sendStatInfo("itembuy", pItem_, 1);

		// 구매 완료 팝업.
		LevelUpShopNoticePopupScene.iType_ = LevelUpShopNoticeType.ePurchased;
		// iType_ is set before the popup is added, because the notice reads this static value when
		// it draws.
		SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopNoticePopup, true);
    }
	
	/// <summary>
	/// Uses the same cost rule as buyItem and reports it through TDChargeRequest along with the
	/// product id and the item's cash price.
	/// </summary>
	private void Log(LevelupShopItem pLVData)
    {
        ItemData pD = pLVData.pItem_;
		
		int iCost = 0;
		
		if (pD.iType3_ == ContentTypeDepth3.eBait ||
			pD.iType3_ == ContentTypeDepth3.eEStone ||
			pD.iType3_ == ContentTypeDepth3.ePotion)
		{
			// Cast after multiplying, so a fractional total is cut toward zero.
			iCost = (int)(pLVData.fPrice_.fRealValue * pLVData.iAmount_.iRealValue);
		}
		else
		{
			iCost = (int)pLVData.fPrice_.fRealValue;
		}
		
		// 로그 기록.
		PluginManager.shared.TDChargeRequest(pD.sProductID_, pD.sName_, iCost,
			GUIManager.GetText("RMB"), (int)pD.fCashPrice_);
    }
	
	/// <summary>
	/// Adds nothing to the base update.
	/// </summary>
	public override void update(float fTime)
	{
		base.update(fTime);

	}
}
