/*
 * Runs the currency shop popup with three tabs (hook, gold and cash) and a VIP progress gauge.
 * setState rebuilds pDatas_ from DataManager's cash entries, filtered by tab, and loads their
 * images; cleanShop releases the previous set first. drawProducts lays the list out as a
 * three-column grid inside the "cashshop" scroll view. Clicking a slot opens the buy popup through
 * selectItem. pTmpShop_ keeps any existing ShopBuyPopupScene.shared so that both close paths can
 * put it back. iState_ is static, so a new instance reopens on the tab last chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ShopCashPopupScene : UIScene
{
	public static ShopCashPopupScene	shared = null;

	public static CashShopState			iState_;
	public ItemData						pSelectedItem_;
	public Friend						pSelectFriend_;

	/// <summary>
	/// This list hides the base member of the same name. It holds only CashData, because
	/// drawProducts casts each entry.
	/// </summary>
	public new List<ItemData>			pDatas_ = new List<ItemData>();

	GUIStyle 							pHookShopOn_, pHookShopOff_;
	GUIStyle 							pGoldShopOn_, pGoldShopOff_;
	GUIStyle 							pCashShopOn_, pCashShopOff_;
	GUIStyle							pTextOn_,	pTextOff_;
	Texture2D 							pHookTabIcon_, pGoldTabIcon_, pCashTabIcon_;
	Rect		rTabIcon_, rTabText_;
	Rect		rHookShop_, rGoldShop_, rCashShop_;

	/// <summary>
	/// Filled in init with one icon per tab state. drawProducts looks icons up both by the current
	/// tab and by bonus type.
	/// </summary>
	Dictionary<CashShopState, Texture2D> pProductIcons_ = new Dictionary<CashShopState, Texture2D>();

	GUIStyle		pSlot_;
	Rect			rSlot_, rProductIcon_, rProductIcon21_, rProductIcon22_;
	GUIStyle		pCount_, pHookMax_;
	Rect			rCount_;
	GUIStyle		pCount21_, pHookMax21_, pCount22_;
	Rect			rCount21_, rCount22_;
	Texture2D		pMoneyIcon_;
	Rect			rPriceIcon_;
	GUIStyle		pPrice_;
	Rect			rPrice_;
	GUIStyle		pPlus_;
	Rect			rPlus_;

	Rect							rScrollRect_, rScrollArea_;
	Rect							rButton11_;

	GUIStyle						pMyGrade_;
	GUIStyle						pVIPGaugeBG_;
	GUIStyle						pVIPGauge_;
	GUIStyle						pVIPValue_;
	GUIStyle						pVIPTip_;
	Rect							rVipInfoBG_;
	Rect							rMyGrade_;
	Rect							rVIPGaugeBG_;
	Rect							rVIPGauge_;
	Rect							rVIPTip_;

	Texture2D						pFirstBuyBorder_;
	Texture2D						pFirstBuyTag_;
	Rect							rFirstBuyTag_;

	/// <summary>
	/// Holds the buy popup that was registered before selectItem opened a new one.
	/// </summary>
	ShopBuyPopupScene	pTmpShop_;

	public override void init( SceneID iID )
	{
		shared =  this;
		base.init(iID);
		
		// The placeholder title is replaced by the setState call at the end of init.
		initPopup( "img_pop_top", "img_pop_body", "img_pop_bottom", 102f, 507f, 138f, "shop_eHook" );
		
		// Only the outer edge of each end tab gets a wide border, so the three pieces join
		// seamlessly.
		pHookShopOn_	= getTexStyle("img_luckydraw_press_left", new RectOffset( 10, 3, 0, 0));
		pHookShopOff_	= getTexStyle("img_luckydraw_nm_left", new RectOffset( 10, 3, 0, 0));
		pGoldShopOn_	= getTexStyle("img_luckydraw_press_center");
		pGoldShopOff_	= getTexStyle("img_luckydraw_nm_center");
		pCashShopOn_	= getTexStyle("img_luckydraw_press_right", new RectOffset( 3, 10, 0, 0));
		pCashShopOff_	= getTexStyle("img_luckydraw_nm_right", new RectOffset( 3, 10, 0, 0));
		pTextOn_		= getFontStyle("Nanum", 24f, Color.white, TextAnchor.MiddleLeft, true);
		pTextOff_		= getFontStyle("Nanum", 24f, GUIManager.ColorFromHex( "bec7df" ), TextAnchor.MiddleLeft, true );
		pHookTabIcon_	= getTexture("ic_niddle_pop");
		pGoldTabIcon_	= getTexture("ic_coin");
		pCashTabIcon_	= getTexture("ic_money");
		
 		pSlot_			= getTexStyle( "img_charge_bg", new RectOffset( 20, 20, 20, 20 ) );

		pProductIcons_.Add( CashShopState.eHook, getTexture("ic_niddle2") );
		pProductIcons_.Add( CashShopState.eGold, getTexture("ic_coin2") );
		pProductIcons_.Add( CashShopState.eCash, getTexture("ic_money2") );
				
		pCount_			= getFontStyle("Nanum", 24f, GUIManager.ColorFromHex( "ffd92aff" ), TextAnchor.UpperCenter, true );
		pHookMax_		= getFontStyle("Nanum", 24f, GUIManager.ColorFromHex( "ff0000ff" ), TextAnchor.UpperCenter, true );
		pCount21_		= getFontStyle("Nanum", 20f, GUIManager.ColorFromHex( "ffd92aff" ), TextAnchor.UpperCenter, true );
		pHookMax21_		= getFontStyle("Nanum", 20f, GUIManager.ColorFromHex( "ff0000ff" ), TextAnchor.UpperCenter, true );
		pCount22_		= getFontStyle("Nanum", 16f, GUIManager.ColorFromHex( "ffd92aff" ), TextAnchor.UpperCenter, true );
		pPlus_			= getFontStyle("Nanum", 30f, GUIManager.ColorFromHex( "ffffffff" ), TextAnchor.MiddleCenter, true );

		pMoneyIcon_		= getTexture("ic_money");
		pPrice_			= getFontStyle("Nanum", 24f, GUIManager.ColorFromHex( "ffffffff" ), TextAnchor.MiddleRight, true );
		
		pMyGrade_		= getFontStyle("Nanum", 28f, Color.white, TextAnchor.UpperLeft, true);
		pVIPGaugeBG_	= getTexStyle("img_scroll_level_bg", new RectOffset( 12, 12, 0, 0));
		pVIPGauge_		= getTexStyle("img_scroll_level_gage", new RectOffset( 12, 12, 0, 0));
		pVIPValue_		= getFontStyle("Nanum", 18f, Color.white, TextAnchor.MiddleCenter, true);
		pVIPTip_		= getFontStyle("Nanum", 20f, GUIManager.ColorFromHex( "ffd92aff" ), TextAnchor.MiddleLeft, true);

		pFirstBuyTag_	= getTexture("icon_firstbuy");
		pFirstBuyBorder_= getTexture("border_firstbuy");
		
		// The scroll view is registered before setState, which resizes its area to the product
		// count and reapplies the rects.
		addScrollView( "cashshop", rScrollRect_, rScrollArea_, SceneManager.shared.pDarkSkin_, ScrollViewType.eVerticalAdv );

		setState( iState_ );
		
		bAllowEscape_ = true;
	}
 	
 	public override void setRects()
	{
		base.setRects();
		
		rHookShop_		= Ex.MoveRect( GUIManager.GetRectAResize(  49f,  30f, 178f, 74f, Anchor.eUL ), rPopupBodyBG_ );
		// The tabs sit side by side: gold starts where hook ends, and cash starts where gold ends.
		rGoldShop_		= rHookShop_;
		rGoldShop_.x	= rHookShop_.x + rHookShop_.width;
		rCashShop_		= rGoldShop_;
		rCashShop_.x	= rGoldShop_.x + rGoldShop_.width;
		
		// Tab icon and text rects are relative; drawCategoryTab moves them into each tab.
		rTabIcon_		= GUIManager.GetRectAResize( 11f,  16f, 40f, 40f, Anchor.eUL );
		rTabText_		= GUIManager.GetRectAResize( 56f,  17f, 178f, 40f, Anchor.eUL );
		
		// Slots are 170 units square, while the grid steps by 180, which leaves a 10-unit gap.
		rSlot_			= GUIManager.GetRectAResize(   0f,  0f, 170f, 170f, Anchor.eUL );

		rProductIcon_	= GUIManager.GetRectAResize( 36f,  14f, 98f, 76f, Anchor.eUL );
		rProductIcon21_	= GUIManager.GetRectAResize( 14f,  30f, 78f, 48f, Anchor.eUL );
		rProductIcon22_	= GUIManager.GetRectAResize( 106f,  53f, 49f, 38f, Anchor.eUL );
		rPlus_			= GUIManager.GetRectAResize( 75f,  53f,  40f, 38f, Anchor.eUL );
		
		rCount_			= GUIManager.GetRectAResize(  0f,  90f, 170f, 24f, Anchor.eUL );
		rCount21_		= GUIManager.GetRectAResize( 14f,  78f,  78f, 20f, Anchor.eUL );
		rCount22_		= GUIManager.GetRectAResize( 106f,  91f, 49f, 20f, Anchor.eUL );

		// The negative y offsets are measured from the slot's bottom, because drawProducts anchors
		// these rects with eLL and eLR.
		rPriceIcon_		= GUIManager.GetRectAResize(  19f,  -49f, 40f, 40f, Anchor.eUL );
		rPrice_			= GUIManager.GetRectAResize( -158f,  -48f, 138f, 40f, Anchor.eUL );
		
		rButton11_		= Ex.MoveRect( GUIManager.GetRectAResize( 50f, -118f, 532f, 94f, Anchor.eUL ), rPopupBottomBG_, Anchor.eLL );
		
		rVipInfoBG_		= Ex.MoveRect( GUIManager.GetRectAResize( 25f, -470f, 600f, 320f, Anchor.eUL ), rPopupTopBG_ );
		rVipInfoBG_.width	= rPopupTopBG_.width - GUIManager.GetX( 50, Anchor.eUL );
		rMyGrade_		= Ex.MoveRect( GUIManager.GetRectAResize( 5f,  340f, 300f, 30f, Anchor.eUL ), rVipInfoBG_ ); 
		rVIPGaugeBG_	= Ex.MoveRect( GUIManager.GetRectAResize( 5f,  40f, 184f, 27f, Anchor.eUL ), rMyGrade_ ); 
		rVIPGaugeBG_.width	= rVipInfoBG_.width - GUIManager.GetX( 10, Anchor.eUL );
		// The gauge starts as a copy of its background; drawVIPInfo overwrites its width each
		// frame.
		rVIPGauge_		= rVIPGaugeBG_;
		rVIPTip_		= Ex.MoveRect( GUIManager.GetRectAResize( 5f,  90f, 600f, 22f, Anchor.eUL ), rMyGrade_ );
		rFirstBuyTag_	= GUIManager.GetRectAResize( 0f, 0f, 64f, 64f, Anchor.eUL );
		
		rScrollRect_	= Ex.MoveRect( GUIManager.GetRectAResize( 49f,  124f,  552f, 360f, Anchor.eUL ), rPopupBodyBG_ );
		// This height is replaced by setState according to the number of rows.
		rScrollArea_	= GUIManager.GetRectAResize( 0f, 0f, 552f, 350f, Anchor.eUL );	
 	}
 	
 	public override void release( )
	{
		// Product images are released before the base teardown, and the friend reference is
		// dropped afterwards.
		cleanShop();
		
		base.release();

		pSelectFriend_ = null;
	}
	
	void drawGUI()
	{
		drawOutline();
		
		drawCategory();

		drawProducts();
		
		drawVIPInfo();

		drawButtons();
	}
	
	void drawOutline()
	{	
        if( drawPopup( true, bIsPopupOn_ ) )
        {
        	SFXManager.shared.play( SFXKey.eMenuOK );
            hide();

			// Restores the buy popup that was active before this shop opened one.
			if( pTmpShop_ != null )
				ShopBuyPopupScene.shared = pTmpShop_;

        }						
	}
	
	void drawCategoryTab( Rect rRect, GUIStyle pStyleOn, GUIStyle pStyleOff, Texture2D pIcon, CashShopState iState )
	{
		bool bSelected = iState == iState_;
		// The selected tab stays enabled even while the popup is inactive. Clicking it calls
		// setState again, which reloads the same list.
		if( Button( rRect, string.Empty, bSelected ? pStyleOn : pStyleOff, bIsPopupOn_ || bSelected ) )
		{
			setState( iState );
		}
		
		GUI.DrawTexture( Ex.MoveRect( rTabIcon_, rRect ), pIcon );
		// The label key is "buy_" plus the enum name, for example "buy_eHook".
		LabelShadow( Ex.MoveRect( rTabText_, rRect ), GUIManager.GetText( "buy_" + iState ), bSelected ? pTextOn_ : pTextOff_ );
	}
	
	void drawCategory()
	{
		drawCategoryTab( rHookShop_, pHookShopOn_, pHookShopOff_, pHookTabIcon_, CashShopState.eHook );
		drawCategoryTab( rGoldShop_, pGoldShopOn_, pGoldShopOff_, pGoldTabIcon_, CashShopState.eGold );
		drawCategoryTab( rCashShop_, pCashShopOn_, pCashShopOff_, pCashTabIcon_, CashShopState.eCash );
	}
	
	void drawProducts()
	{
		// Product slots are drawn with the light skin inside the scroll view.
		GUI.skin = SceneManager.shared.pLightSkin_;
		beginScrollView( "cashshop", rScrollArea_.height, bIsPopupOn_ );

		int iCount = 0;
		Rect rSlot = new Rect( rSlot_ );
		foreach( CashData pCD in pDatas_ )
		{
			if( Button( rSlot, string.Empty, pSlot_, bIsPopupOn_ ) )
			{
				selectItem( pCD );
			}
			
			// A plain product shows one large icon and its count. A bonus product shows a smaller
			// icon, a "+", the bonus currency icon and the bonus count.
			if ( !pCD.haveBonus() )
			{
				GUI.DrawTexture( Ex.MoveRect( rProductIcon_, rSlot ), pProductIcons_[ iState_ ] );
				// Hook-max products show localized description text in red instead of an amount.
				if( pCD.sName_.Contains("cash_hookmax") )
				{
					LabelShadow( Ex.MoveRect( rCount_, rSlot ), GUIManager.GetText(pCD.sName_ + "_desc_s"), pHookMax_ );
				}
				else
				{
					// "###,##0" adds thousands separators and keeps at least one digit: 12000
					// becomes "12,000" and 0 becomes "0".
					LabelShadow( Ex.MoveRect( rCount_, rSlot ), "x" + string.Format( "{0:###,##0}", pCD.iAmount_ ), pCount_ );
				}
			}
			else if (pCD.haveBonus() )
			{
				GUI.DrawTexture( Ex.MoveRect( rProductIcon21_, rSlot ), pProductIcons_[ iState_ ] );

				if( pCD.sName_.Contains("cash_hookmax") )
				{
					LabelShadow( Ex.MoveRect( rCount21_, rSlot ), GUIManager.GetText(pCD.sName_ + "_desc_s"), pHookMax21_ );
				}
				else
				{
					LabelShadow( Ex.MoveRect( rCount21_, rSlot ), "x" + string.Format( "{0:###,##0}", pCD.iAmount_ ), pCount21_ );
				}

				LabelShadow( Ex.MoveRect( rPlus_, rSlot ), "+", pPlus_ );
	
				// The bonus icon follows the bonus currency type; any other type draws no icon.
				if( pCD.iBonusType_ == CashType.eCash )
				{
					GUI.DrawTexture( Ex.MoveRect( rProductIcon22_, rSlot ), pProductIcons_[ CashShopState.eCash ] );
				}
				else if( pCD.iBonusType_ == CashType.eGold )
				{
					GUI.DrawTexture( Ex.MoveRect( rProductIcon22_, rSlot ), pProductIcons_[ CashShopState.eGold ] );
				}
				else if( pCD.iBonusType_ == CashType.eHook )
				{
					GUI.DrawTexture( Ex.MoveRect( rProductIcon22_, rSlot ), pProductIcons_[ CashShopState.eHook ] );
				}

				LabelShadow( Ex.MoveRect( rCount22_, rSlot ), "x" +  string.Format( "{0:###,##0}", pCD.iBonusAmount_ ), pCount22_ );
			}

			// The first-purchase border and tag appear only while that reward is still available.
			if( pCD.bFirstGift_ && pCD.canGetFirstBuyReward() )
			{
				GUI.DrawTexture( rSlot, pFirstBuyBorder_ );
				GUI.DrawTexture( Ex.MoveRect( rFirstBuyTag_, rSlot ), pFirstBuyTag_ );
			}
			
			// A purchasable item shows either a money icon with its view price or a tier price
			// string; an item that cannot be bought again shows the purchased text.
			if( pCD.canBuyMore() == true )
			{
				if( pCD.bCash_ == true )
				{
					GUI.DrawTexture( Ex.MoveRect( rPriceIcon_, rSlot, Anchor.eLL ), pMoneyIcon_ );
					GUI.Label( Ex.MoveRect( rPrice_, rSlot, Anchor.eLR ), string.Format( "{0:###,##0}", pCD.getViewPrice(0) ), pPrice_ );
				}
				else
				{
					GUI.Label( Ex.MoveRect( rPrice_, rSlot, Anchor.eLR ), pCD.getTierPrice(), pPrice_ );
				}
			}
			else if( pCD.canBuyMore() == false )
			{
				GUI.Label( Ex.MoveRect( rPrice_, rSlot, Anchor.eLR ), GUIManager.GetText("text_purchased"), pPrice_ );
			}
			
			// Grid stepping: items 0, 1 and 2 sit at scaled x 0, 180 and 360. After the third,
			// iCount is 3, so x resets to 0 and y moves down one 180-unit row.
			++iCount;
			rSlot.x += GUIManager.GetX( 180f, Anchor.eUL );
			if( iCount % 3 == 0 )
			{
				rSlot.x = 0f;
				rSlot.y += GUIManager.GetY( 180f, Anchor.eUL );
			}
		}

		endScrollView( "cashshop" );
	}
	
	void selectItem( CashData pCD )
	{
		pSelectedItem_		= pCD;
		SFXManager.shared.play( SFXKey.eMenuOK );

		// Saves the current buy popup so closing this shop can restore it.
		if( ShopBuyPopupScene.shared != null )
			pTmpShop_ = ShopBuyPopupScene.shared;

		SceneManager.shared.addPopupOnMainThread( SceneID.eShopBuyPopup, true );

		PlayerManager.shared.bWillGiveFirstGift_ = true;
		// setItem goes through ShopBuyPopupScene.shared right after the popup is added, so shared
		// must be non-null at that point.
		ShopBuyPopupScene.shared.setItem(pCD, ShopKind.eNormalShop);
	}
	
	void drawButtons()
	{	
		if( CommonButton( rButton11_, GUIManager.GetText("text_button_close"), Btn.eA01, bIsPopupOn_, 0f, 0f ) )
		{
			SFXManager.shared.play( SFXKey.eMenuOK );
			hide();
			if( pTmpShop_ != null )
				ShopBuyPopupScene.shared = pTmpShop_;
		}
	}
	
	public void setState( CashShopState iState )
	{
		// The static tab is updated first, then the old products are released before the list is
		// refilled.
		iState_		= iState;
		cleanShop();
		switch( iState )
		{
		case CashShopState.eHook:
			foreach( CashData pCD in DataManager.shared.pCashDatas_.Values )
			{
				if( pCD.iCashType_ == CashType.eHook && pCD.bCashShopView_ && pCD.bPresentOnly_ == false)
				{
					pCD.loadInvenImg();
					pDatas_.Add( pCD );
				}
			}
			break;
		case CashShopState.eGold:
			foreach( CashData pCD in DataManager.shared.pCashDatas_.Values )
			{
				if( pCD.iCashType_ == CashType.eGold && pCD.bCashShopView_ )
				{
					pCD.loadInvenImg();
					pDatas_.Add( pCD );
				}
			}
			break;
		case CashShopState.eCash:
			foreach( CashData pCD in DataManager.shared.pCashDatas_.Values )
			{
				if( pCD.iCashType_ == CashType.eCash && pCD.bCashShopView_ && pCD.bPresentOnly_ == false)
				{
					// Cash products priced above 30 are skipped; a price of exactly 30 is kept.
					if( pCD.fCashPrice_ > 30.0f )
					{
						continue;
					}

					pCD.loadInvenImg();
					pDatas_.Add( pCD );
				}
			}
			break;
		}
		
		// The first listed product is preselected; an empty tab leaves the selection null.
		if( pDatas_.Count > 0 )
		{
			pSelectedItem_	= pDatas_[0];
		}
		else
		{
			pSelectedItem_	= null;
		}
		
		sPopupTitle_	= GUIManager.GetText( "shop_eBuy_" + iState.ToString() );
		// Rows are (count - 1) / 3 + 1 with integer division, so 7 products give 6 / 3 = 2, plus
		// 1, for 3 rows of 180. For 0 products, -1 / 3 truncates to 0, which still leaves one row.
		rScrollArea_.height	= ( pDatas_.Count - 1 ) / 3 * GUIManager.GetY(180f, Anchor.eUL) + GUIManager.GetY(180f, Anchor.eUL);
		setScrollViewRect( "cashshop", rScrollRect_, rScrollArea_);
	}

	public void drawVIPInfo()
	{
		GUI.Label ( rMyGrade_, GUIManager.GetText( "my_vip_grade", "[ " + GUIManager.GetText( PlayerManager.shared.pVIP_.data.iGrade_.ToString()) + " ]"), pMyGrade_ );
			
		GUI.Box ( rVIPGaugeBG_, string.Empty, pVIPGaugeBG_ );
		
		// The charged cash is measured against the current VIP grade to give progress from 0 to 1.
		float fPercentage = (float)PlayerManager.shared.pVIP_.getNomalizedVIP((int)PlayerManager.shared.pVIP_.data.iGrade_, 
		                                                    (int)PlayerManager.shared.iChargedCash_.iRealValue);
  
		if ( fPercentage > 0 )
		{
			// The 24 units cover the end caps. On a 524-wide background at 0.5 progress, the width
			// is 500 * 0.5 + 24 = 274, and it never drops below 24.
			rVIPGauge_.width = Mathf.Max( ( rVIPGaugeBG_.width - 24 ) * fPercentage + 24, 24 );
			GUI.Box ( rVIPGauge_, string.Empty, pVIPGauge_ );
		}
		
		string sNumber;
		// Only progress of exactly 1 shows "MAX"; any other value shows charged cash against the
		// grade requirement.
		if (fPercentage == 1)
		{
			sNumber = "MAX";
		}
		else
		{
			sNumber = PlayerManager.shared.iChargedCash_.iViewValue + " / " + PlayerManager.shared.pVIP_.data.iNeedCharge_;
		}
		
		LabelShadow ( rVIPGaugeBG_, sNumber, pVIPValue_ );
		
		LabelShadow ( rVIPTip_, GUIManager.GetText("vip_info_tip"), pVIPTip_ );
	}
	
	public override void draw()
	{
		base.draw();

		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}
	
	public override void drawNotInteractable()
	{
        base.drawNotInteractable();
		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}

	//이 씬 내에서 새로 상점으로 진입하기 전에, 사용하는 함수.
	void cleanShop()
	{
		// Clears the selection along with the list, so no stale product stays selected after a tab
		// change or release.
		pSelectedItem_	= null;
		cleanDatas();
	}
	
	void cleanDatas()
	{
		// Releases each image that setState loaded, then empties the list so the next setState
		// starts fresh.
		foreach( ItemData pID in pDatas_ )
		{
			pID.releaseInvenImg();
		}
		pDatas_.Clear();
	}
}
