/*
 * Shows a popup where the player trades a coupon item for one of the wear items listed in the
 * coupon's data. setCoupon must run after init and before drawing. It loads the inventory images
 * of the coupon and of each listed wear, counts the player's coupons, selects the first wear and
 * sizes the scroll content; release frees those same images. Each frame draws the frame, the
 * scrollable list and the bottom bar. Clicking a row goes through selectWearData, which refreshes
 * the needed count and the exchange flag that the bottom bar reads. If the bag has room, the
 * exchange button either hands the choice to the buy-confirm popup or calls exchangeSelectedWear
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class CouponExchangePopupScene : UIScene
{
    /// <summary>
    /// Set in init so other scenes, such as the confirm popup, can reach the open instance.
    /// </summary>
    public static CouponExchangePopupScene shared;
    public Coupon pCoupon_;
    /// <summary>
    /// One entry per key of the coupon's pWears_, in that key order; row index i in the list
    /// matches index i here.
    /// </summary>
    List<WearData> pWearDatas_ = new List<WearData>();
    WearData pSelected_;

    int iMyCoupons_;
    int iNeedCount_;
    /// <summary>
    /// Cached result of the selected wear's canExchange(); drawBottom uses it to show the notice
    /// and dim the button.
    /// </summary>
    bool bCanExchange_ = false;

    Rect rScrollRect_;
    Rect rScrollArea_;
    
    GUIStyle pListBG1_;
    GUIStyle pListBG2_;
    Texture2D pCheckBG_;
    Texture2D pCheck_;
    Rect rCheckBox_;
    Texture2D pItemSlot_;
    Rect rItemSlot_;
    Rect rCraftBtn_;
    GUIStyle pPriceText_;
    GUIStyle pPriceNotice_;
    GUIStyle pPrice_;
    Rect rPriceText_;
    Rect rPriceNotice_;
    Rect rIcon_;
    Rect rPrice_;
    GUIStyle pDesc_;

    public override void init(SceneID iID)
    {
        shared = this;
        base.init( iID );

        SFXManager.shared.play( SFXKey.eMenuPopup );

        initPopup( "img_pop_top", "img_list_bg2", "img_pop_bottom", 102, 622, 188, GUIManager.GetText( "text_exchange_coupon" ), 0 );
        pListBG1_ = getTexStyle( "img_list_bg1" , new RectOffset( 40, 40, 0, 0 ) );
        pListBG2_ = getTexStyle( "img_list_bg2" , new RectOffset( 40, 40, 0, 0 ) );
        pCheckBG_ = getTexture( "thum_title_selectbox" );
        pCheck_ = getTexture( "thum_title_select" );
        pItemSlot_ = getTexture( "thumbg_inven" );

        pDesc_ = getFontStyle( "Nanum", 22, GUIManager.ColorFromHex( "ffffffff" ), TextAnchor.UpperLeft, true );

        // The popup body is the visible scroll window. The 622-high content area is only a
        // starting value; setCoupon replaces its height once the row count is known.
        rScrollRect_ = rPopupBodyBG_;
        rScrollArea_ = GUIManager.GetRectAResize( 0, 0, 630, 622, Anchor.eUL );

        pPriceText_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleLeft, true);
        pPriceNotice_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleLeft, true);
        pPrice_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleRight, true);

        addScrollView( "itemlist", rScrollRect_, rScrollArea_, SceneManager.shared.pDarkPopupSkin_, ScrollViewType.eVerticalAdv );

        bAllowEscape_ = true;
    }

    public override void setRects()
    {
        base.setRects();

        rCheckBox_ = GUIManager.GetRectAResize( 49, 44, 36, 36, Anchor.eUL );
        
        rItemSlot_ = GUIManager.GetRectAResize( 90, 15, 94, 94, Anchor.eUL );

        rPriceText_ = GUIManager.GetRectAResize( 50, 20, 100, 30, Anchor.eUL ).MoveRect( rPopupBottomBG_, Anchor.eUL );
        rPriceNotice_ = GUIManager.GetRectAResize( 185, 25, 200, 20, Anchor.eUL ).MoveRect( rPopupBottomBG_, Anchor.eUL );
        rIcon_ = GUIManager.GetRectAResize( 0, 8, 60, 54, Anchor.eUL ).MoveRect( rPopupBottomBG_, Anchor.eUL );
        rPrice_ = GUIManager.GetRectAResize( -150, 20, 100, 30, Anchor.eUL ).MoveRect( rPopupBottomBG_, Anchor.eUR );
        
        rCraftBtn_ = GUIManager.GetRectAResize( -266, -118, 532, 94, Anchor.eUL ).MoveRect( rPopupBottomBG_, Anchor.eLC );
    }

    /// <summary>
    /// Undoes the image loads done in setCoupon. It assumes setCoupon ran, since pCoupon_ is
    /// dereferenced without a check.
    /// </summary>
    public override void release()
    {
        foreach(WearData pWD in pWearDatas_)
        {
            pWD.releaseInvenImg();
        }
        pWearDatas_.Clear();

        pCoupon_.data.releaseInvenImg();
        // Refreshes the inventory so any coupon spent here is reflected there.
        InventoryScene.ReloadItems();

        base.release();
    }

    public void setCoupon(Coupon pCoupon)
    {
        pCoupon_ = pCoupon;

        pCoupon_.data.loadInvenImg();
        // Stored once here and again after each exchange, not on every frame.
        iMyCoupons_ = PlayerManager.shared.getTotalItemCount( pCoupon_ as Item );

        // Each key is looked up as item data and cast to WearData, so every name listed in the
        // coupon must resolve to a wear item.
        foreach ( string szKey in pCoupon_.data.pWears_.Keys)
        {
            ItemData pItemData = DataManager.shared.getItemDataByName( szKey );
            pItemData.loadInvenImg();
            
            pWearDatas_.Add( (WearData)pItemData );
        }

        // Needs at least one listed wear, because index 0 is selected by default.
        selectWearData(pWearDatas_[ 0 ]);

        //스크롤뷰 높이설정
        rScrollArea_.height = Mathf.Max( rScrollRect_.height, pWearDatas_.Count * GUIManager.GetY( 124, Anchor.eUL ) );
    }

    /// <summary>
    /// Called on every row click and after each exchange so the need count and eligibility always
    /// match the current selection.
    /// </summary>
    void selectWearData(WearData pWD)
    {
        pSelected_ = pWD;
        iNeedCount_ = pCoupon_.data.pWears_[pSelected_.sName_].iRealValue;
        bCanExchange_ = pSelected_.canExchange();
    }

    void drawOutline()
    {
        // When drawPopup reports true, the popup plays the OK sound and hides itself.
        if ( drawPopup( false, bIsPopupOn_ ) )
        {
            SFXManager.shared.play( SFXKey.eMenuOK );
            hide();
        }
    }

    void drawItemList()
    {
        GUI.skin = SceneManager.shared.pLightSkin_;

        beginScrollView( "itemlist", rScrollArea_.height, bIsPopupOn_ );

        int i = 0;
        foreach ( WearData pWD in pWearDatas_ )
        {   
            Rect rBase = GUIManager.GetRectAResize( 0, 124 * i, 629, 124, Anchor.eUL );
            rBase.width = rScrollRect_.width;

            drawTwoToneBG( rBase, i );
            drawCheck( rBase, i, pWD );
            drawItem( rBase, pWD );
            drawDesc( rBase, pWD );

            i++;
        }

        // Pads with empty striped rows up to 5, so a short list still fills the window.
        for ( int j = i; j < 5; ++j )
        {
            Rect rBase = GUIManager.GetRectAResize( 0, 124 * j, 629, 124, Anchor.eUL );
            rBase.width = rScrollRect_.width;

            drawTwoToneBG( rBase, j );
        }

        endScrollView( "itemlist" );
    }

    void drawTwoToneBG(Rect rBase, int i)
    {
        // Even rows use the first background and odd rows the second, which gives alternating
        // stripes.
        if ( i % 2 == 0 )
        {
            GUI.Box( rBase, string.Empty, pListBG1_ );
        }
        else
        {
            GUI.Box( rBase, string.Empty, pListBG2_ );
        }
    }

    void drawItem(Rect rBase, WearData pWD)
    {
        Rect rSlotItem = rItemSlot_.MoveRect( rBase );
        GUI.DrawTexture( rSlotItem, pItemSlot_ );
        // The icon is inset by 5 units on each side, which shrinks the slot by 10 in width and
        // height.
        GUI.Box( rSlotItem.AddRect( GUIManager.GetRectAResize( 5, 5, -10, -10, Anchor.eUL ) ), string.Empty, pWD.pInvenImg_ );
    }

    void drawCheck(Rect rBase, int i, WearData pWD)
    {
        Rect rCheckBG = rCheckBox_.MoveRect( rBase );
        GUI.DrawTexture( rCheckBG, pCheckBG_ );

        if ( pSelected_ == pWD )
        {
            GUI.DrawTexture( rCheckBG, pCheck_ );
        }

        // The whole row acts as an invisible button, so clicking anywhere on it selects that wear.
        if (Button(rBase, string.Empty, GUIStyle.none, bIsPopupOn_))
        {
            SFXManager.shared.play( SFXKey.eMenuSelect );
            selectWearData( pWD );
        }
    }

    void drawDesc(Rect rBase, WearData pWD)
    {
        Rect rTitle = GUIManager.GetRectAResize( 200, 33, 500, 26, Anchor.eUL ).MoveRect( rBase );
        Rect rDesc = GUIManager.GetRectAResize( 200, 69, 500, 24, Anchor.eUL ).MoveRect( rBase );

        string sHaveText = string.Empty;
        if ( PlayerManager.shared.haveItemWithName( pWD.sName_ ) )
        {
            sHaveText = " (" + GUIManager.GetText( "text_already_have" ) + ")";
        }

        LabelShadow( rTitle, pWD.getColoredLevelName( 0 ) + sHaveText, pDesc_ );
        LabelShadow( rDesc, GUIManager.GetText( "item_kind" ) + " : " + GUIManager.GetText( pWD.iType3_.ToString() ), pDesc_ );
        // The colour label shares the kind label's row, shifted 166 scaled units to the right.
        rDesc.x += GUIManager.GetX( 166, Anchor.eUL );
        LabelShadow( rDesc, GUIManager.GetText( "text_wearcolor" ) + " : " + GUIManager.GetText( pWD.sColor_ ), pDesc_ );
    }

    void drawBottom()
    {
        LabelShadow(rPriceText_, GUIManager.GetText("text_coupon"), pPriceText_ );

        if ( bCanExchange_ == false )
        {
            LabelShadow(rPriceNotice_, GUIManager.GetText("text_need_more_coupon"), pPriceNotice_);
        }
        string sPrice = " x " + iNeedCount_.ToString() + " (" + iMyCoupons_.ToString() + ")";
        // Places the coupon icon just left of the right-aligned price text. For example, with a
        // price rect at x 500 and width 100, text width 80 and icon width 60, x becomes 500 + 100
        // - 80 - 60 = 460.
        rIcon_.x = rPrice_.x + rPrice_.width - pPrice_.CalcSize( new GUIContent( sPrice ) ).x - rIcon_.width;
        GUI.Box(rIcon_, string.Empty, pCoupon_.data.pInvenImg_);
        LabelShadow(rPrice_, sPrice, pPrice_);

        // The current tint is saved so the dimming below affects only the button and is restored
        // afterwards.
        Color cColor = GUI.color;
        if (bCanExchange_ == false)
        {
            GUI.color *= GUIManager.ColorFromHex("ffffff80");
        }
        // When exchange is not allowed, the last argument is true, the same flag that is set when
        // another popup is on top.
        if ( CommonButton( rCraftBtn_, GUIManager.GetText( "text_exchange" ), Btn.eA02, bIsPopupOn_ || !bCanExchange_ ) )
        {
			if (PlayerManager.shared.doesBagHaveSpaceFor(pSelected_.sName_ ) )
			{
				if( DataManager.bBuyConfirm_ )
				{
					// The confirm popup is added first and then configured through its shared
					// instance with the wear, the coupon and the coupon confirm type.
					SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyConfirmPopup, true);
					ShopBuyConfirmPopupScene.shared.setCouponItem(pSelected_, pCoupon_);
					ShopBuyConfirmPopupScene.shared.iType_ = ConfirmType.eCoupon;
				}
				else
				{
					exchangeSelectedWear();
					InventoryScene.ReloadItems();
				}
			}
        }
        GUI.color = cColor;
    }

    void drawGUI()
    {
        drawOutline();
        drawItemList();
        drawBottom();
    }

    public override void draw()
    {
        base.draw();

        preProcess();
        drawGUI();
        postProcess();
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();

        preProcess();
        drawGUI();
        postProcess();
    }

    public override void update(float fTime)
    {
        base.update(fTime);
    }

    /// <summary>
    /// The coupon is recorded as a change with the need count from getNeedCount, and the new wear
    /// is recorded with a count of 1.
    /// </summary>
    public void exchangeSelectedWear()
    {        
        // 랩에 기록해 준다.
        PlayerManager.shared.addChangeList(pCoupon_, pCoupon_.data.getNeedCount( pSelected_.sName_ ));

        // 아이템 사용을 기록해 준다.
        int iNeedCount = pCoupon_.data.getNeedCount(pSelected_.sName_);
        PluginManager.shared.TDUseItem(pCoupon_.data.sName_, iNeedCount);

        // 해당 쿠폰을 사용 했으므로 수량 감소 시켜준다.
        PlayerManager.shared.subtractItem();
        
        // Builds a fresh wear item from the selected name; the cast relies on the name belonging
        // to a wear.
        Wear pWear = (Wear)Item.InitItemWithName( pSelected_.sName_ );

        // 랩에 기록해 준다.
        PlayerManager.shared.addChangeList(pWear, 1);

        // DB에 저장된 Bag정보에 추가 해 준다.
        PlayerManager.shared.addItem();

        SFXManager.shared.play( SFXKey.eEnchantSuccess );
        // Opens the equip popup on the newly created wear.
        SceneManager.shared.addPopupOnMainThread( SceneID.eEquipPopup, true );
        EquipPopupScene.shared.setItem(pWear);

        // 쿠폰갯수 갱신
        iMyCoupons_ = PlayerManager.shared.getTotalItemCount( pCoupon_ as Item );

        // 다시선택
        selectWearData(pSelected_);
    }
}
