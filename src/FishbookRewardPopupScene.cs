/*
 * Shows a reward popup in one of two modes: a fishbook group's set rewards laid out as a grid of
 * slots, or the single size reward of one fish. The fish mode relies on the static pFishData_ and
 * iSize_ being assigned before init, because init reads them and pays that reward at once.
 * setGroup switches to group mode and clears pFishData_. Each frame, drawGUI chooses the mode by
 * whether pGroup_ is set, and it closes the popup from either the outline or the confirm button.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishbookRewardPopupScene : UIScene
{
	// 데이터.
	public static FishbookRewardPopupScene shared;
	public FishbookGroup pGroup_;
	/// <summary>
	/// Static, so a caller can set it before the scene is created; init and drawFishReward read it,
	/// and setGroup resets it to null.
	/// </summary>
	public static FishData pFishData_;
	public static FishSize iSize_;
	
	/// <summary>
	/// Holds only the big, huge and giant marks, so sizes with no entry get no corner icon in
	/// drawReward.
	/// </summary>
	Dictionary<FishSize, Texture2D> pSetSizeMark_ = new Dictionary<FishSize, Texture2D>();
	
	// 디자인.
	GUIStyle pItemSlot_;
	Rect rItem_;
	Rect rItemSlot_;

	GUIStyle pItemName_;
	Rect rItemName_;
	Rect rRewardKind_;
	GUIStyle pCount_;
	Rect rButton_;
	
	GUIStyle pCheck_;

	public override void init (SceneID iID)
	{
		shared = this;
		base.init (iID);
		initPopup ("img_pop_top", "img_pop_body4", "img_pop_bottom", 102f, 360f, 138f, GUIManager.GetText("book_reward_text"));

		pItemSlot_ = getTexStyle ("thumbg_bingocomplete_item");
		
		pItemName_ = getFontStyle ("Nanum", 16, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleLeft, true);
		
		// Clearing first lets init run again on the same instance, where Add would otherwise throw
		// on the keys already present.
		pSetSizeMark_.Clear ();
		pSetSizeMark_.Add (FishSize.eBig, getTexture ("icon_fish_big"));
		pSetSizeMark_.Add (FishSize.eHuge, getTexture ("icon_fish_whopper"));
		pSetSizeMark_.Add (FishSize.eGiant, getTexture ("icon_fish_huge"));
		pCheck_ = getTexStyle ("slot_check_114x114");
		bAllowEscape_ = true;

		// Opened from a fish's size mark (FishbookPopupScene): that size's book reward is paid here, once.
		if (pFishData_ != null && pFishData_.pBookRewards_[iSize_].canGetReward ()) {
			pFishData_.pBookRewards_[iSize_].getItem ("fishbookreward_" + pFishData_.sName_);
			pFishData_.pBookRewards_[iSize_].loadImages ();
			FishbookManager.shared.refreshData ();
		}
	}
	public void setGroup (FishbookGroup pFG)
	{
		pGroup_ = pFG;
		pFishData_ = null;

		foreach (FishbookGroupReward fg in pGroup_.pSetRewards_.Values) {
			fg.loadImages ();
		}
	}
	public override void setRects ()
	{
		base.setRects ();

		rItemSlot_ = GUIManager.GetRectAResize (-240f, 65f, 80f, 80f, Anchor.eUL).MoveRect (rPopupBodyBG_, Anchor.eUC);
		rItem_ = GUIManager.GetRectAResize (4f, 4f, -8f, -8f, Anchor.eUL);
		
		rRewardKind_ = GUIManager.GetRectAResize (97f, 15f, 122f, 25f, Anchor.eUL);
		rItemName_ = GUIManager.GetRectAResize (97f, 40f, 122f, 25f, Anchor.eUL);

		rButton_ = GUIManager.GetRectAResize (49f, 24f, 630f, 94f, Anchor.eUL).MoveRect (rPopupBottomBG_);
		// The button keeps the 49-unit left offset, and its width shrinks by 98 scaled units,
		// which leaves a matching 49-unit margin on the right.
		rButton_.width = rPopupBottomBG_.width - GUIManager.GetX (98f, Anchor.eUL);
	}
	void drawOutline ()
	{
		if (drawPopup (true, bIsPopupOn_))
			hide();
	}

	void drawButton ()
	{
		if (UIScene.CommonButton (rButton_, GUIManager.GetText ("text_button_confirm"), Btn.eA01, bIsPopupOn_))
			hide ();
	}
	public void drawReward ()
	{
		Rect rItemSlot = rItemSlot_;
		int idx = 0;
		foreach (KeyValuePair<FishSize, FishbookGroupReward> fg in pGroup_.pSetRewards_) {
			// Only the first item of each set reward is shown in its slot.
			Item pI = fg.Value.pItem_ [0];
			GUI.Box (rItemSlot, "", pItemSlot_);
			GUI.Box (rItem_.AddRect(rItemSlot), "", pI.data.pInvenImg_);
			GUI.Label (rRewardKind_.MoveRect(rItemSlot), GUIManager.GetText("text_reward_" + fg.Key.ToString ()), pItemName_);

			// Cash rewards show the count before the name, and every other item shows the name
			// followed by "x" and the count.
			if (pI.data.iType2_ == ContentTypeDepth2.eCash)
				GUI.Label (rItemName_.MoveRect(rItemSlot), pI.iCount_.iRealValue + " " + GUIManager.GetText (pI.data.sName_), pItemName_);
			else
				GUI.Label (rItemName_.MoveRect(rItemSlot), GUIManager.GetText (pI.data.sName_) + " x " + pI.iCount_.iRealValue, pItemName_);

			if (pSetSizeMark_.ContainsKey (fg.Key)) {
				GUI.DrawTexture (GUIManager.GetRectAResize (-24f, -24f, 50f, 50f, Anchor.eUL).MoveRect (rItemSlot, Anchor.eUL), pSetSizeMark_ [fg.Key]);
			}
			if (fg.Value.hasGotReward ())
				GUI.Box (rItemSlot, "", pCheck_);

			// Slots fill two per row. After the 1st slot, x moves right by 250. After the 2nd, x
			// goes back to the start and y moves down by 150, so the 3rd slot sits below the 1st.
			idx++;
			if (idx % 2 == 0) {
				rItemSlot.x = rItemSlot_.x;
				rItemSlot.y += GUIManager.GetY (150f, Anchor.eUL);
			} else {
				rItemSlot.x += GUIManager.GetX (250f, Anchor.eUL);
			}
		}
	}
	// The fish's reward for its size, marked as taken.
	void drawFishReward ()
	{
		FishbookReward pR = pFishData_.pBookRewards_[iSize_];
		GUI.Box (rItemSlot_, "", pItemSlot_);
		GUI.Box (rItem_.AddRect(rItemSlot_), "", pR.pItem_[0].data.pInvenImg_);
		GUI.Label (rRewardKind_.MoveRect(rItemSlot_), GUIManager.GetText("text_reward_" + iSize_.ToString ()), pItemName_);
		GUI.Label (rItemName_.MoveRect(rItemSlot_), pR.sName_, pItemName_);
		GUI.DrawTexture (GUIManager.GetRectAResize (-24f, -24f, 50f, 50f, Anchor.eUL).MoveRect (rItemSlot_, Anchor.eUL), pSetSizeMark_ [iSize_]);
		if (pR.hasGotReward ())
			GUI.Box (rItemSlot_, "", pCheck_);
	}

	void drawGUI ()
	{
		drawOutline ();

		if (pGroup_ != null)
			drawReward ();
		else
			drawFishReward ();

		drawButton ();

	}

	public override void draw()
	{
		base.draw ();

		preProcess (TransitionKind.eAlphaScale);
		drawGUI ();
		postProcess (TransitionKind.eAlphaScale);
	}
	public override void drawNotInteractable()
	{
		base.drawNotInteractable ();

		preProcess (TransitionKind.eAlphaScale);
		drawGUI ();
		postProcess (TransitionKind.eAlphaScale);
	}
}
