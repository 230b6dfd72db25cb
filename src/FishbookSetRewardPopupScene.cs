/*
 * Shows the reward for completing a fishbook set at one fish size. setFishGroup claims the reward
 * when it is claimable and stores the first reward item. Every draw then shows a congratulation
 * title, the item in its slot and a confirm button. setFishGroup must run before the first draw,
 * because drawReward reads pRewardItem_ without a check. The interactable and non-interactable
 * draw paths render the same layout inside the alpha-scale transition, and the close control or
 * the confirm button hides the popup.
 */
using UnityEngine;

public class FishbookSetRewardPopupScene : UIScene
{
	public static FishbookSetRewardPopupScene shared;

	public FishbookGroup pFishbookGroup_;
	public FishSize iSize_;
	public Item pRewardItem_;

	GUIStyle pTitle_;
	Rect rTitle_;

	GUIStyle pItemSlot_;
	Rect rItem_;
	Rect rItemSlot_;

	GUIStyle pItemName_;
	Rect rItemName_;

	GUIStyle pCount_;
	Rect rCount_;

	Rect rButton_;

	public override void init( SceneID iID )
	{
		shared = this;
		base.init( iID );

		initPopup( "img_pop_top", "img_pop_body", "img_pop_bottom", 102, 330, 138, GUIManager.GetText( "fishset_rewardget" ), 0 );

		pTitle_ = getFontStyle( "Nanum", 28, GUIManager.ColorFromHex( "67aaffff" ), TextAnchor.MiddleCenter, true );

		pItemSlot_ = getTexStyle( "thumbg_bingocomplete_item" );

		pItemName_ = getFontStyle( "Nanum", 18, GUIManager.ColorFromHex( "ffffffff" ), TextAnchor.MiddleCenter, true );

		pCount_ = getFontStyle( "Nanum", 16, Color.white, TextAnchor.MiddleRight, true );
		bAllowEscape_ = true;
	}

	public override void setRects()
	{
		base.setRects();

		rTitle_ = Ex.MoveRect( GUIManager.GetRectAResize( -200f, 95, 400f, 28, Anchor.eUL ), rPopupBodyBG_, Anchor.eUC );

		rItem_ = GUIManager.GetRectAResize( 4, 4, -8, -8, Anchor.eUL );

		rItemName_ = GUIManager.GetRectAResize( -20, 90, 122, 22, Anchor.eUL );

		rCount_ = GUIManager.GetRectAResize( -66, -21, 61, 16, Anchor.eUL );

		rButton_ = Ex.MoveRect( GUIManager.GetRectAResize( 49, 24, 630, 94, Anchor.eUL ), rPopupBottomBG_ );
		// The button starts 49 scaled units in from the left of the bottom section, and its width
		// is cut by 98, which leaves the same 49-unit margin on the right.
		rButton_.width = rPopupBottomBG_.width - GUIManager.GetX( 98 );
	}

	public void setFishGroup( FishbookGroup pFG, FishSize iSize )
	{
		pFishbookGroup_ = pFG;
		iSize_ = iSize;

		FishbookGroupReward pGroupReward = pFG.pSetRewards_[iSize];
		// The claim happens only when canGetReward allows it, so opening the popup for a set that
		// was already claimed shows the reward without claiming it again.
		if ( pGroupReward.canGetReward() )
		{
			pFG.getReward( iSize );
			// The book's reward marks are refreshed once the reward is taken.
			FishbookManager.shared.refreshData();
		}

		rItemSlot_ = Ex.MoveRect( GUIManager.GetRectAResize( -41, 140, 82, 82, Anchor.eUL ), rPopupBodyBG_, Anchor.eUC );
		pRewardItem_ = pFishbookGroup_.pSetRewards_[iSize_].pItem_[0];
	}

	void drawOutline()
	{
		if ( drawPopup( true, bIsPopupOn_ ) )
		{
			hide();
		}
	}

	void drawButton()
	{
		if ( CommonButton( rButton_, GUIManager.GetText( "text_button_confirm" ), Btn.eA01 ) )
		{
			hide();
		}
	}

	public void drawReward()
	{
		GUI.Label( rTitle_, GUIManager.GetText( "text_congratulation" ), pTitle_ );

		Rect rItemSlot = new Rect( rItemSlot_ );
		GUI.Box( rItemSlot, string.Empty, pItemSlot_ );
		
		// While the inventory image is not loaded, only the title and the empty slot are drawn and
		// a load is requested; the item, its name and its count appear on a later frame once
		// pInvenImg_ is set.
		if ( pRewardItem_.data.pInvenImg_ != null )
		{
			GUI.Box( Ex.AddRect( rItem_, rItemSlot ), string.Empty, pRewardItem_.data.pInvenImg_ );
		
			// Cash rewards put the amount before the name, so an amount of 100 reads as "100 "
			// followed by the name text. Other items show the name alone, plus an "x" count at the
			// slot's lower right when they are countable.
			if ( pRewardItem_.data.iType2_ == ContentTypeDepth2.eCash )
			{
				GUI.Label( Ex.MoveRect( rItemName_, rItemSlot ), pRewardItem_.iCount_.iRealValue + " " + GUIManager.GetText( pRewardItem_.data.sName_ ), pItemName_ );
			}
			else
			{
				GUI.Label( Ex.MoveRect( rItemName_, rItemSlot ), GUIManager.GetText( pRewardItem_.data.sName_ ), pItemName_ );

				if ( pRewardItem_.data.bCountable_ )
				{
					LabelStroked( Ex.MoveRect( rCount_, rItemSlot, Anchor.eLR ), "x" + pRewardItem_.iCount_.iRealValue, pCount_, Color.black );
				}
			}
		}
		else
		{
			pRewardItem_.data.loadInvenImg();
		}
	}

	void drawGUI()
	{
		drawOutline();
		
		drawReward();

		drawButton();
	}

	public override void draw()
	{
		base.draw();

		preProcess( TransitionKind.eAlphaScale );

		drawGUI();

		postProcess( TransitionKind.eAlphaScale );
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable();

		preProcess( TransitionKind.eAlphaScale );

		drawGUI();

		postProcess( TransitionKind.eAlphaScale );
	}
}
