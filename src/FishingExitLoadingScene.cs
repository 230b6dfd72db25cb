/*
 * Full-screen loading screen shown while leaving fishing. Half a second after init it asks
 * FishingManager to go back to the lobby. After that, update fills a progress gauge, loads the
 * lobby or title scene once the gauge target nears full, and finally hides the screen, first
 * queuing the treasure tutorial popup if requested. backToLobby sets bDidRequest_, and the start
 * of the scene load clears it and sets bLoadingComplete_. While it waits, the screen shows a tip
 * and, when DataManager supplies an ad item, that item's name, story, image, tags and price in a
 * shop-style card.
 */
using UnityEngine;

public class FishingExitLoadingScene : UIScene
{
	public static FishingExitLoadingScene shared;

	ItemData pItem_;

	Texture2D pBG_;
	Rect rBG_;
	GUIStyle pTitle_;
	GUIStyle pDesc_;
	Rect rTitle_;
	Rect rDesc_;

	Texture2D pTipImg_;
	GUIStyle pTipText_;
	Rect rTipImg_;
	Rect rTipText_;

	GUIStyle pGaugeBG_;
	GUIStyle pGauge_;
	Rect rGaugeBG_;
	Rect rGauge_;

	Texture2D pItemBG_;
	GUIStyle pItemNameL_;
	GUIStyle pItemNameC_;
	GUIStyle pItemPrice_;
	GUIStyle pBundle_;
	Texture2D pGoldIcon_;
	Texture2D pCashIcon_;
	Texture2D pTagNew_;
	Texture2D pTagHot_;
	Texture2D pTagSale_;
	Texture2D pTagBonus_;
	Texture2D pTagLimit_;
	Texture2D pTagSet_;
	GUIStyle pLimited_;
	Rect rItemBG_;

	Rect rItemImg_;
	Rect rItemName_;
	Rect rItemNameClip_;
	Rect rItemPriceIcon_;
	Rect rItemPrice_;
	Rect rItemTag_;
	Rect rBundle_;
	Rect rLimitedTextTag_;

	string sTip_;

	/// <summary>
	/// Marquee state for names too wide for the card: fOffset_ is how far the text has scrolled and
	/// wraps at fWidth_, the spacing between the two drawn copies; fSpeed_ is the scroll speed per
	/// second.
	/// </summary>
	bool bScrollName_;
	float fOffset_;
	float fSpeed_ = 50;
	float fWidth_;

	bool bWillGoToTitle_;
	bool bWillPopupTutorialEnd_;
	bool bDidRequest_;
	bool bLoadingComplete_;
	bool bHideFishingExitLoadingScene_;

	/// <summary>
	/// fTime_ counts seconds since the scene started and keeps the screen up for at least 4
	/// seconds; fCurrGauge_ eases toward fTargetGauge_, which stays between 0 and 1.
	/// </summary>
	float fTime_;
	float fCurrGauge_;
	float fTargetGauge_;

	public override void init( SceneID iID )
	{
		shared = this;
		base.init( iID );

		pBG_ = getTexture( "img_ingame_loading_itembg" );

		pTitle_ = getFontStyle( "Nanum", 80, GUIManager.ColorFromHex( "fed90c" ), TextAnchor.MiddleCenter, true );
		pDesc_ = getFontStyle( "Nanum", 20, Color.white, TextAnchor.UpperCenter, true );

		pTipImg_ = getTexture( "img_ingame_tip" );
		pTipText_ = getFontStyle( "Nanum", 20, Color.white, TextAnchor.MiddleCenter, true );

		pGaugeBG_ = getTexStyle( "img_ingame_loadingbar_bg", new RectOffset( 10, 10, 0, 0 ) );
		pGauge_ = getTexStyle( "img_ingame_loadingbar_gage", new RectOffset( 10, 10, 0, 0 ) );

		GUIManager.SetTip();
		sTip_ = GUIManager.GetTip();

		// Names backToLobby as the timer's target, half a second after init.
		TimerManager.Add( this.gameObject, "backToLobby", 0.5f );

		pItemBG_ = getTexture( "shop_thumbg_nm" );
		pItemNameL_ = getFontStyle( "Nanum", 18, Color.white, TextAnchor.MiddleLeft, true );
		pItemNameC_ = getFontStyle( "Nanum", 18, Color.white, TextAnchor.MiddleCenter, true );
		pItemPrice_ = getFontStyle( "Nanum", 22, Color.white, TextAnchor.MiddleRight, true );
		pBundle_ = getFontStyle( "Nanum", 16, Color.white, TextAnchor.MiddleRight, true );
		pGoldIcon_ = getTexture( "ic_coin_s" );
		pCashIcon_ = getTexture( "ic_money_s" );
		pTagNew_ = getTexture( "lb_new" );
		pTagHot_ = getTexture( "lb_hot" );
		pTagSale_ = getTexture( "lb_sale" );
		pTagBonus_ = getTexture( "icon_shop_bonus" );
		pTagLimit_ = getTexture( "icon_shop_limited" );
		pTagSet_ = getTexture( "lb_set" );
		pLimited_ = getFontStyle( "Nanum", 14, Color.white, TextAnchor.MiddleCenter, true );

		pItem_ = DataManager.shared.getAdItem();
		if ( !Ex.IsDataNull( pItem_ ) )
		{
			pItem_.loadInvenImg();
			// Names wider than the 138-unit clip area scroll as a marquee; narrower names are
			// drawn centered instead.
			bScrollName_ = ( pItemNameL_.CalcSize( new GUIContent( pItem_.getColoredLevelName() ) ).x > GUIManager.GetX( 138, Anchor.eUL ) ) ? true : false;
			fOffset_ = 0;

			if ( bScrollName_ )
			{
				// The wrap width is the text width, or the clip width if that is larger, plus a
				// 20-unit gap, so the second copy trails the first by that gap.
				fWidth_ = Mathf.Max( pItemNameL_.CalcSize( new GUIContent( pItem_.getColoredLevelName() ) ).x, rItemNameClip_.width ) + GUIManager.GetX( 20, Anchor.eUL );
			}
		}
	}

	public override void release()
	{
		base.release();

		if ( !Ex.IsDataNull( pItem_ ) )
		{
			pItem_.releaseInvenImg();
		}
	}

	public override void setRects()
	{
		base.setRects();

		rBG_ = new Rect( 0f, 0f, Screen.width, Screen.height );

		rTitle_ = GUIManager.GetRectAResize( -320, 185, 640, 80, Anchor.eUC );
		rDesc_ = GUIManager.GetRectAResize( -320, 288, 640, 20, Anchor.eUC );

		rTipImg_ = GUIManager.GetRectAResize( -80, -187, 160, 46, Anchor.eLC );
		rTipText_ = GUIManager.GetRectAResize( -300, -128, 600, 20, Anchor.eLC );

		rGaugeBG_ = GUIManager.GetRectAResize( -280, -85, 560, 40, Anchor.eLC );
		rGauge_ = GUIManager.GetRectAResize( -279, -84, 558, 38, Anchor.eLC );

		rItemBG_ = GUIManager.GetRectAResize( -89, 423, 178, 178, Anchor.eUC );
		rItemNameClip_ = Ex.MoveRect( GUIManager.GetRectAResize( 20, 22, 138, 20, Anchor.eUL ), rItemBG_ );
		rItemName_ = GUIManager.GetRectAResize( 0, 0, 158, 20, Anchor.eUL );
		rItemImg_ = Ex.MoveRect( GUIManager.GetRectAResize( 37, 37, 104, 104, Anchor.eUL ), rItemBG_ );
		rItemPriceIcon_ = Ex.MoveRect( GUIManager.GetRectAResize( 17, 128, 40, 39, Anchor.eUL ), rItemBG_ );
		rItemPrice_ = Ex.MoveRect( GUIManager.GetRectAResize( 12, 128, 150, 39, Anchor.eUL ), rItemBG_ );
		rItemTag_ = Ex.MoveRect( GUIManager.GetRectAResize( 17, 107, 44, 21, Anchor.eUL ), rItemBG_ );
		rLimitedTextTag_ = Ex.MoveRect( GUIManager.GetRectAResize( 79, 69, 92, 18, Anchor.eUL ), rItemBG_ );
		rBundle_ = Ex.MoveRect( GUIManager.GetRectAResize( 12, 110, 150, 18, Anchor.eUL ), rItemBG_ );
	}

	public override void draw()
	{
		base.draw();

		preProcess( TransitionKind.eAlphaScale );

		drawUI();

		postProcess( TransitionKind.eAlphaScale );
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable();

		preProcess( TransitionKind.eAlphaScale );

		drawUI();

		postProcess( TransitionKind.eAlphaScale );
	}

	void drawUI()
	{
		GUI.DrawTexture( rBG_, pBG_ );

		if ( !Ex.IsDataNull( pItem_ ) )
		{
			LabelShadow( rTitle_, GUIManager.GetText( pItem_.sName_ ), pTitle_ );
			LabelShadow( rDesc_, GUIManager.GetText( pItem_.sName_ + "_story" ), pDesc_ );

			drawItemInfo();
		}

		GUI.DrawTexture( rTipImg_, pTipImg_ );
		LabelShadow( rTipText_, sTip_, pTipText_ );

		GUI.Box( rGaugeBG_, string.Empty, pGaugeBG_ );

		Rect gauge = rGauge_;
		// The fill never narrows below 20 pixels, the combined 10-pixel left and right borders of
		// the gauge style, so its end caps stay whole even at zero progress; at 0.5, a bar 558
		// wide fills 279.
		gauge.width = Mathf.Max( gauge.width * fCurrGauge_, 20 );
		GUI.Box( gauge, string.Empty, pGauge_ );
	}

	void drawItemInfo()
	{
		GUI.DrawTexture( rItemBG_, pItemBG_ );

		// The name rect is rebuilt each frame because the marquee branch shifts its x in place.
		rItemName_ = GUIManager.GetRectAResize( 0, 0, 158, 20, Anchor.eUL );
		if ( bScrollName_ )
		{
			GUI.BeginGroup( rItemNameClip_ );

			// Two copies fWidth_ apart, clipped by the group, form a seamless loop: as the first
			// scrolls out on the left, the second follows behind it.
			rItemName_.x -= fOffset_;
			LabelShadow( rItemName_, pItem_.getColoredLevelName(), pItemNameL_ );

			rItemName_.x += fWidth_;
			LabelShadow( rItemName_, pItem_.getColoredLevelName(), pItemNameL_ );

			GUI.EndGroup();
		}
		else
		{
			LabelShadow( rItemNameClip_, pItem_.getColoredLevelName(), pItemNameC_ );
		}
		GUI.Box( rItemImg_, string.Empty, pItem_.pInvenImg_ );

		// Tags stack upward from rItemTag_ in the order set, sale, hot, new, with each drawn tag
		// moving the next one up by one tag height.
		Rect rTag = rItemTag_;

		if ( pItem_.isSet() )
		{
			GUI.DrawTexture( rTag, pTagSet_ );
			rTag.y -= rTag.height;
		}

		// iTag_ is read as bit flags: 8 sale, 4 hot, 16 new, 32 limited, 2 bonus. A value of
		// exactly 1 shows no flag tags. Limited and bonus both draw over the whole card, and
		// limited takes precedence.
		if ( pItem_.iTag_ != 1 )
		{
			if ( ( pItem_.iTag_ & 8 ) == 8 )
			{
				GUI.DrawTexture( rTag, pTagSale_ );
				rTag.y -= rTag.height;
			}

			if ( ( pItem_.iTag_ & 4 ) == 4 )
			{
				GUI.DrawTexture( rTag, pTagHot_ );
				rTag.y -= rTag.height;
			}

			if ( ( pItem_.iTag_ & 16 ) == 16 )
			{
				GUI.DrawTexture( rTag, pTagNew_ );
			}

			if ( ( pItem_.iTag_ & 32 ) == 32 )
			{
				GUI.DrawTexture( rItemBG_, pTagLimit_ );

				// A 14-character limit time is read as two-digit fields at offsets 4, 6 and 8.
				// int.Parse drops leading zeros, so "07" shows as 7. Any other length shows the
				// limited overlay with no text.
				if ( pItem_.sSaleLimitTime_.Length == 14 )
				{
					GUI.Label( rLimitedTextTag_, "~" + int.Parse( pItem_.sSaleLimitTime_.Substring( 4, 2 ) ) + "."
													+ int.Parse( pItem_.sSaleLimitTime_.Substring( 6, 2 ) ) + GUIManager.GetText( "time_day" ) + " "
													+ int.Parse( pItem_.sSaleLimitTime_.Substring( 8, 2 ) ) + GUIManager.GetText( "time_hour2" ), pLimited_ );
				}
			}
			else if ( ( pItem_.iTag_ & 2 ) == 2 )
			{
				GUI.DrawTexture( rItemBG_, pTagBonus_ );
			}
		}

		if ( pItem_.sGetFrom_ == "eVending" )
		{
			LabelShadow( rItemPrice_, GUIManager.GetText( "text_from_eVending" ), pItemPrice_ );
		}
		else
		{
			if ( pItem_.bCash_ )
			{
				GUI.DrawTexture( rItemPriceIcon_, pCashIcon_ );
			}
			else
			{
				GUI.DrawTexture( rItemPriceIcon_, pGoldIcon_ );
			}

			if ( pItem_.bBundle_ )
			{
				LabelStroked( rBundle_, "x" + pItem_.getViewBundle().ToString(), pBundle_, Color.black );
			}

			// "###,##0" groups thousands and keeps at least one digit, so 1234567 shows as
			// "1,234,567" and 0 as "0".
			LabelShadow( rItemPrice_, pItem_.getViewPrice().ToString( "###,##0" ), pItemPrice_ );
		}
	}

	public override void update( float fTime )
	{
		base.update( fTime );

		// The target stays at 0 until backToLobby has run. It then rises by one per second of
		// fTime, capped at 1, and is held at 1 once the scene load has started.
		if ( !bDidRequest_ && !bLoadingComplete_ )
		{
			fTargetGauge_ = 0f;
		}
		else if ( bDidRequest_ && !bLoadingComplete_ )
		{
			fTargetGauge_ = Mathf.Min( fTargetGauge_ + fTime, 1f );
		}
		else
		{
			fTargetGauge_ = 1f;
		}

		fTime_ += Time.deltaTime;
		// Each frame closes five times fTime of the remaining gap; with fTime 0.02, a current
		// value of 0 and a target of 1, the gauge moves to 0.1, which gives an eased fill.
		fCurrGauge_ += ( fTargetGauge_ - fCurrGauge_ ) * fTime * 5;

		// The next scene loads once the target reaches 0.99, about a second after the request;
		// clearing bDidRequest_ makes this happen only once.
		if ( bDidRequest_ && fTargetGauge_ >= 0.99f )
		{
			bDidRequest_ = false;
			if ( bWillGoToTitle_ )
			{
				SceneManager.shared.loadScene( SceneID.eTitle );
			}
			else
			{
				SceneManager.shared.loadScene( SceneID.eLobby );
			}
			bLoadingComplete_ = true;
		}

		// Hiding waits until the drawn gauge looks full and the screen has been up for at least 4
		// seconds. While both hold, a hide timer is added every frame, and the flag in
		// hideFishingExitLoadingScene makes only the first one take effect.
		if ( bLoadingComplete_ && fCurrGauge_ > 0.99f && fTime_ > 4f )
		{
			TimerManager.Add( this.gameObject, "hideFishingExitLoadingScene", 0.5f );
		}

		if ( bScrollName_ )
		{
			// The step is capped at 0.02 seconds, so a single long frame moves the name at most 1
			// unit at speed 50; subtracting fWidth_ keeps the offset within one loop.
			fOffset_ += Mathf.Min( fTime, 0.02f ) * fSpeed_;

			if ( fOffset_ > fWidth_ )
			{
				fOffset_ -= fWidth_;
			}
		}
	}

	public void setWillGoToTitle()
	{
		bWillGoToTitle_ = true;
	}

	public void setWillPopupTutorialEnd()
	{
		bWillPopupTutorialEnd_ = true;
	}

	public void hideFishingExitLoadingScene()
	{
		if ( !bHideFishingExitLoadingScene_ )
		{
			bHideFishingExitLoadingScene_ = true;
			// The tutorial popup gets its target step and is queued before this scene hides.
			if( bWillPopupTutorialEnd_ )
			{
				bWillPopupTutorialEnd_ = false;
				TreasureTutorialPopupScene.iTargetStep_ = TreasureTutorialStep.eTutorialDidOpenBox;
				SceneManager.shared.addPopupOnMainThread( SceneID.eTreasureTutorialPopup, true );
			}
			hide();
		}
	}

	public void backToLobby()
	{
		FishingManager.shared.backToLobby();
		// Resetting the gauge and raising bDidRequest_ switches update from holding the target at
		// 0 to growing it.
		fCurrGauge_ = 0f;
		bDidRequest_ = true;
	}
}
