/*
 * Shows a confirmation popup for an item that has just been bought. setItem must run first: it
 * stores the item, loads its inventory image, builds the popup frame titled with the item's
 * localized name and lays out the content. When LevelUpShopPopupScene.shared exists, setItem may
 * also switch back to the recent main scene. Each draw pass wraps drawGUI in an alpha-scale
 * transition, and release frees the image that setItem loaded.
 */
using UnityEngine;

public class ShopBuySuccessPopupScene : UIScene
{
	public static ShopBuySuccessPopupScene	shared;
	
	public Friend 			pFriend_;
	public ItemData			pItem_;
	
	Texture2D	pItemBG_;
	
	Rect		rItemBG_, rItemImg_;
	GUIStyle	pItemName_, pStatName_, pStatValue_, pStatDiff_;
	Rect		rItemName_, rItemInfo_, rPrice_, rBuyBtn_;
	GUIStyle	pDesc_;
	Rect		rDesc_;
	
	public ShopBuySuccessPopupScene() : base()
	{
	}
		
	public override void init( SceneID iID ) 
	{
		shared = this;
		base.init(iID);
		
		// Styles are built once here and reused on every frame.
		pItemBG_		= getTexture("shop_thumbg_nm");
		pItemName_		= getFontStyle("Nanum", 28f, Color.white, TextAnchor.MiddleLeft, true);
		pStatName_		= getFontStyle("Nanum", 20f, Color.white, TextAnchor.MiddleLeft, true);
		pStatName_.wordWrap = true;
		pStatValue_		= getFontStyle("Nanum", 22f, Color.white, TextAnchor.MiddleRight, true);
		pStatDiff_		= getFontStyle("Nanum", 22f, Color.white, TextAnchor.MiddleLeft, true);
		pDesc_			= getFontStyle("Nanum", 26f, Color.white, TextAnchor.UpperCenter, true);
		
		bAllowEscape_	= true;
	}
	
	public void setItem( ItemData pD )
	{
		pItem_		= pD;
    	if ( pItem_.iType2_ == ContentTypeDepth2.eWear )
    	{
    		pItem_.loadInvenImg();
    	}
    	else
    	{
			pItem_.loadInvenImg();
    	}
    	
    	// setRects runs after initPopup because every content rect is placed relative to the popup
    	// body and bottom rects that base.setRects computes.
    	initPopup( "img_pop_top", "img_pop_body", "img_pop_bottom", 102, 193, 188, GUIManager.GetText(pD.sName_));
 		setRects();
 		
 		// The scene switch happens for any non-cash item, but for a cash item only when its third
 		// type is eCash and it has a bonus. That branch casts to CashData, so such an item must
 		// really be a CashData.
 		if( LevelUpShopPopupScene.shared != null )
		{
			if( pItem_.iType2_ != ContentTypeDepth2.eCash )
				SceneManager.shared.loadSceneOnMainThread( SceneManager.shared.iRecentMainScene_ );
			else if ( pItem_.iType3_ == ContentTypeDepth3.eCash && ((CashData)pItem_).haveBonus() )
				SceneManager.shared.loadSceneOnMainThread( SceneManager.shared.iRecentMainScene_ );
		}
	}
	
	public override void setRects()
	{
		base.setRects();
		
		rItemBG_	= Ex.MoveRect( GUIManager.GetRectAResize( 44f, 15f, 178f, 178f, Anchor.eUL ), rPopupBodyBG_, Anchor.eUL );
		rItemName_	= Ex.MoveRect( GUIManager.GetRectAResize( 230f,  24f, 200f, 28f, Anchor.eUL ), rPopupBodyBG_, Anchor.eUL );
		rItemInfo_	= Ex.MoveRect( GUIManager.GetRectAResize( 230f,  64f, 100f, 24f, Anchor.eUL ), rPopupBodyBG_, Anchor.eUL );
		// The width follows the popup body instead of the fixed 100, minus the scaled 279-unit
		// inset, so the stat column stretches with the popup.
		rItemInfo_.width = rPopupBodyBG_.width - GUIManager.GetX( 279f, Anchor.eUL );
		// An x offset of -266 is half of the 532 width, so the button is centred on the bottom
		// edge's anchor point; the description sits 42 units above it.
		rBuyBtn_	= Ex.MoveRect( GUIManager.GetRectAResize( -266f,  -118f, 532f, 94f, Anchor.eUL ), rPopupBottomBG_, Anchor.eLC );
		rDesc_			= Ex.MoveRect( GUIManager.GetRectAResize( -266f, -160f, 532f, 26f, Anchor.eUL ), rPopupBottomBG_, Anchor.eLC );
 	}
 	
 	public override void release( )
	{
		base.release();
		
		// pItem_ is dereferenced here, so release must not run before setItem.
		pItem_.releaseInvenImg();
	}
	
	public override void draw()
	{
	    base.draw();
	    
		preProcess(TransitionKind.eAlphaScale);
		drawGUI( );
	    postProcess(TransitionKind.eAlphaScale);
	}
	
	public override void drawNotInteractable()
	{
	    base.drawNotInteractable();
		
		preProcess(TransitionKind.eAlphaScale);
		drawGUI( );
	    postProcess(TransitionKind.eAlphaScale);
	}

	void drawGUI()
	{
        // The close check also counts the frame Escape is pressed as active.
        if( drawPopup( false, bIsPopupOn_ || Input.GetKeyDown( KeyCode.Escape ) ) )
        {
        	SFXManager.shared.play( SFXKey.eMenuOK );
            hide();
        }
		
		drawItem();
		drawBottom();
	}
	
	void drawBottom()
	{
		LabelShadow( rDesc_, GUIManager.GetText("text_buy_success"), pDesc_ );
		
		if( CommonButton( rBuyBtn_, GUIManager.GetText("OK"), Btn.eA01, bIsPopupOn_, 0f, 0f ) )
		{
			SFXManager.shared.play( SFXKey.eMenuOK );
			
			// A completed level-up shop purchase sends the player back to the recent main scene
			// before this popup hides.
			if( LevelUpShopBuyPopupScene.shared != null && LevelUpShopBuyPopupScene.shared.bBuyCompleted_ )
			{
				SceneManager.shared.loadScene( SceneManager.shared.iRecentMainScene_ );
			}
			
			hide();
		}
	}
		
	void drawItem()
	{
  		drawItemImage(rItemBG_);
  		LabelShadow( rItemName_, pItem_.getColoredLevelName(0), pItemName_ );
  		pItem_.drawDataInfo( pStatName_, pStatValue_, pStatDiff_, rItemInfo_, GUIManager.GetY( 25f, Anchor.eUL ) );
	}
	
	void drawItemImage( Rect rItemBG )
	{
		// The image is inset 37 on each side of the 178-unit thumbnail: 37 + 104 + 37 = 178, so it
		// is centred.
		rItemImg_ = Ex.MoveRect( GUIManager.GetRectAResize( 37f, 37f, 104f, 104f, Anchor.eUL ), rItemBG );
		GUI.DrawTexture(rItemBG, pItemBG_);
		GUI.Box(rItemImg_, string.Empty, pItem_.pInvenImg_);
	}

	public override void update( float fTime )
	{
		base.update( fTime );
	}
}
