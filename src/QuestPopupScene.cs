/*
 * A popup that works in one of two modes, chosen by the static iState_, for the quest in
 * pSelectedQuest_; both must be set before init runs. In reward mode, init marks the quest
 * completed and refreshes the quest lists and any open quest scenes. The popup then shows the
 * reward items in a row with a confirm button. In immediate-complete mode it shows a cash cost and
 * a button that spends cash to finish the quest. Reward icons are loaded in init and released in
 * release.
 */
using UnityEngine;

public class QuestPopupScene : UIScene 
{
	public static QuestPopupScene 	shared;
	/// <summary>
	/// Static so callers can set it before the scene exists. init, setRects, the draw methods and
	/// release all read it.
	/// </summary>
	public static QuestPopupState 	iState_;
	public static Quest 			pSelectedQuest_;

	GUIStyle 						pTitle_;
	Rect 							rTitle_;
	GUIStyle 						pItemSlot_;
	Rect 							rItem_;
	Rect							rItemSlot_;
	GUIStyle 						pItemName_;
	Rect 							rItemName_;
	GUIStyle						pCount_;
	Rect							rCount_;
	GUIStyle 						pDesc_;
	Rect 							rDesc_;
	Rect 							rButton_;

	// immediately_complete
	PInt							iComplete_;

	/// <summary>
	/// Set only by finishQuest, for the quest with ID 1. It makes the reward confirm button draw
	/// the quest manager's arrow.
	/// </summary>
	bool 							bDrawArrow_ = false;

	public bool						bEndInitilize_;
	
	public QuestPopupScene ()
	{
	}
	
	public override void init (SceneID iID)
	{		
		shared = this;
		base.init (iID);
		// Any state other than eReward gets the immediate-complete title.
		if( iState_ == QuestPopupState.eReward)
		{			
			initPopup ("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 330, 138, GUIManager.GetText ("text_get_reward"), 0);
		}
		else
		{
			initPopup ("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 330, 138, GUIManager.GetText ("text_immediate_title"), 0);
		}
		
		pTitle_ 		= getFontStyle ("Nanum", 28, GUIManager.ColorFromHex ("67aaffff"), TextAnchor.MiddleCenter, true);
		pItemSlot_ 		= getTexStyle ("thumbg_bingocomplete_item");
		pItemName_ 		= getFontStyle ("Nanum", (18), GUIManager.ColorFromHex ("ffffffff"), TextAnchor.MiddleCenter, true);
		pCount_ = getFontStyle ("Nanum", (16), Color.white, TextAnchor.MiddleRight, true);		
		pDesc_ 			= getFontStyle ("Nanum", 34, Color.white, TextAnchor.MiddleCenter, true);		

		bAllowEscape_ = true;
		bEndInitilize_ = true;

		// finish
		if( iState_ == QuestPopupState.eReward)
		{			
			// The quest is completed while the popup initializes, before anything is drawn, so
			// opening the reward popup is itself the completion.
			finishQuest();
		}
		else if( iState_ == QuestPopupState.eImmediateComplete)
		{
			// The cost shown in the text is captured here once. The button recomputes the cost
			// when it is clicked.
			iComplete_ = new PInt( "immediate_complete", 0, false );
			
			iComplete_.randRefreshCount();
			
			iComplete_.setValue( pSelectedQuest_.getCashToComplete() );

			rDesc_ = rPopupBodyBG_;
		}

		foreach(Item p in pSelectedQuest_.data.pReward_.pItem_)
		{
			// Null items and items with null data are skipped, so no icon is loaded for them.
			if( p != null)
			{
				if( p.data != null)
				{
					p.data.loadInvenImg();
				}
			}
		}
	}
	
	public override void setRects ()
	{
		base.setRects ();
		
		rTitle_ 		= Ex.MoveRect (GUIManager.GetRectAResize (-200, 95, 400, 28, Anchor.eUL), rPopupBodyBG_, Anchor.eUC);
		// Slots are 82 wide and 122 apart, so this offset centers the row. For example, with 3
		// items the offset is -41 - 2*61 = -163, the slots start at -163, -41 and 81, and the row
		// ends at 163.
		rItemSlot_ 		= Ex.MoveRect (GUIManager.GetRectAResize (-41 - (pSelectedQuest_.data.pReward_.pItem_.Count - 1) * 61, 140, 82, 82, Anchor.eUL), rPopupBodyBG_, Anchor.eUC);
		rItem_ 			= GUIManager.GetRectAResize (4, 4, -8, -8, Anchor.eUL);
		rItemName_ 		= GUIManager.GetRectAResize (-20, 92, 122, 22, Anchor.eUL);
		rCount_ = GUIManager.GetRectAResize (-66, -21, 61, 16, Anchor.eUL);
		rButton_		= Ex.MoveRect (GUIManager.GetRectAResize (49, 24, 630, 94, Anchor.eUL), rPopupBottomBG_);
		// The width is the bottom background's width minus 98 scaled units, which leaves a 49-unit
		// margin on each side.
		rButton_.width	= rPopupBottomBG_.width - GUIManager.GetX(98, Anchor.eUL);
		
		rDesc_ 			= Ex.MoveRect (GUIManager.GetRectAResize (-265, -17, 530, 34, Anchor.eUL), rPopupBodyBG_, Anchor.eMC);
	}

	public override void release ()
	{
		base.release ();

		foreach(Item p in pSelectedQuest_.data.pReward_.pItem_)
		{
			p.data.releaseInvenImg();
		}
	}

	void drawOutline()
	{
		// Main BG.
		if ( drawPopup ( true, bIsPopupOn_ ) == true)
		{
			hide();
		}
	}
	
	void drawGUI ()
	{
		switch (iState_)
		{
		case QuestPopupState.eReward:
			drawReward();
			break;
		case QuestPopupState.eImmediateComplete:
			drawImmediateComplete();
			break;
		}
	}

	void drawButton()
	{
		switch (iState_)
		{
		case QuestPopupState.eReward:		
			if( CommonButton(rButton_, GUIManager.GetText ("text_button_confirm"), Btn.eA01, bIsPopupOn_))
			{
				hide();
			}
			if(bDrawArrow_ == true)
				QuestManager.shared.drawArrow ( rButton_ );

			break;
		case QuestPopupState.eImmediateComplete:		
			if( CommonButton(rButton_, GUIManager.GetText ("text_immediate_title") , Btn.eA01, bIsPopupOn_))
			{
				// If the player lacks the cash, the click does nothing and the popup stays open.
				PInt iCash = new PInt( "completecash", QuestManager.shared.calcImmediateComplete(pSelectedQuest_), false);
				
				if( PlayerManager.shared.haveEnoughCashFor(iCash.iRealValue) ==  true )
				{
					completeQuest( iCash );				
				}				
			}
			break;
		}
	}

	public void drawReward()
	{
		//outline
		drawOutline();
	
		GUI.Label (rTitle_, GUIManager.GetText ("quest_reward_text"), pTitle_);
		
		Rect rTemp = new Rect (rItemSlot_);
		
		foreach (Item pRewardItem in pSelectedQuest_.data.pReward_.pItem_) {
			
			GUI.Box (rTemp, string.Empty, pItemSlot_);
			
			GUI.Box (Ex.AddRect (rItem_, rTemp), string.Empty, pRewardItem.data.pInvenImg_);
			
			GUI.Label (Ex.MoveRect (rItemName_, rTemp), GUIManager.GetText (pRewardItem.data.sName_), pItemName_);	
			LabelStroked(Ex.MoveRect (rCount_, rTemp, Anchor.eLR), "x" + pRewardItem.iCount_.iRealValue, pCount_, Color.black, 1.0f);

			// The step is 122 units: an 82-unit slot plus a 40-unit gap, which matches the
			// centering in setRects.
			rTemp.x += GUIManager.GetX (122, Anchor.eUL);
		}
			
		//버튼
		drawButton();
				
	}

	// 완료 수락을 클릭
	public void finishQuest()
	{
		SFXManager.shared.play (SFXKey.eMenuOK);
		
		QuestManager.shared.setQuestCompleted (pSelectedQuest_);

		if(pSelectedQuest_.iID_ == 1)
		{
			bDrawArrow_ = true;
		}
		
		// These checks run after setQuestCompleted, so they already see this quest as done.
		QuestManager.shared.checkClearedQuest ();
		QuestManager.shared.checkNewQuest ();
		QuestManager.shared.CheckAvailable ();

		// 돌아간다.
		if( FishingScene.shared != null)
			FishingScene.shared.initQuestInfo ();

		if( QuestInfoPopupScene.shared != null)
			QuestInfoPopupScene.shared.hide();

		if( QuestScene.shared != null)			
			QuestScene.shared.loadCurQuest ();
	}

	public void drawImmediateComplete()
	{
		//outline
		drawOutline();

		
		LabelShadow(rDesc_, GUIManager.GetText("text_immediate_content", iComplete_.iRealValue.ToString ()), pDesc_);
		
		// 버튼
		drawButton();
	}

	public void completeQuest( PInt iCash )
	{
		QuestManager.shared.cashComplete (pSelectedQuest_, iCash);
		
		hide ();
	}

	public override void draw ()
	{
		base.draw ();

		// The GUI is drawn between preProcess and postProcess so the alpha-scale transition
		// applies to it. The non-interactable path below does the same.
		preProcess (TransitionKind.eAlphaScale);
		
		drawGUI ();
		
		postProcess (TransitionKind.eAlphaScale);
	}

	public override void drawNotInteractable ()
	{
		base.drawNotInteractable ();
		
		preProcess (TransitionKind.eAlphaScale);		
		drawGUI ();		
		postProcess (TransitionKind.eAlphaScale);
	}
}
