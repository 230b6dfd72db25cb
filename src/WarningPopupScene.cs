using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The notice popup for every WarningState. The caller sets the static state (and sReason_,
/// pPotionToEquip_ or pTreasureBoxToOpen_ when the state needs it) before adding the popup; the
/// text key is the state's name. States that ask for a decision get yes/no, the rest OK.
/// </summary>
public class WarningPopupScene : UIScene
{
	public static WarningPopupScene	shared = null;

	public static WarningState		iState_ = WarningState.eNotEnoughGold;
	public static string			sReason_ = null;
	public static Potion			pPotionToEquip_ = null;
	public static TreasureBox		pTreasureBoxToOpen_ = null;

	// filled by the caller right after the popup is added (e.g. the mail count)
	public List<string>				pParams_ = new List<string>();

	private WarningState			iMyState_;
	private GUIStyle				pDesc_;
	private Rect					rDesc_;
	private Rect					rOK_;
	private Rect					rYes_;
	private Rect					rNo_;

	public override void init(SceneID iID)
	{
		shared = this;
		base.init(iID);

		iMyState_ = iState_;

		SFXManager.shared.play(SFXKey.eMenuWarning);

		initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102f, 240f, 138f, GUIManager.GetText("text_notice"));

		pDesc_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleCenter, true);
		pDesc_.wordWrap = true;

		bAllowEscape_ = true;
	}

	public override void release()
	{
		base.release();
	}

	public override void setRects()
	{
		base.setRects();

		rDesc_	= Ex.MoveRect(GUIManager.GetRectAResize(50f, 10f, 530f, 220f, Anchor.eUL), rPopupBodyBG_);
		rOK_	= Ex.MoveRect(GUIManager.GetRectAResize(-266f, -118f, 532f, 94f, Anchor.eUL), rPopupBottomBG_, Anchor.eLC);
		rYes_	= Ex.MoveRect(GUIManager.GetRectAResize(49f, -118f, 262f, 94f, Anchor.eUL), rPopupBottomBG_, Anchor.eLL);
		rNo_	= Ex.MoveRect(GUIManager.GetRectAResize(4f, -118f, 262f, 94f, Anchor.eUL), rPopupBottomBG_, Anchor.eLC);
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
		// a request to retry or the quit notice must be answered
		if(iMyState_ == WarningState.eRedoRequest || iMyState_ == WarningState.eQuit)
		{
			drawPopupNoExit(true);
		}
		else if(drawPopup(true, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}

		LabelShadow(rDesc_, getMessage(), pDesc_);

		if(iMyState_ == WarningState.eTestFish)
		{
			drawTestFishButtons();
		}
		else if(isQuestion())
		{
			if(CommonButton(rYes_, GUIManager.GetText("text_yes"), Btn.eA01, bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				hide();
				confirm();
			}
			if(CommonButton(rNo_, GUIManager.GetText("text_no"), Btn.eA03, bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				hide();
			}
		}
		else
		{
			if(CommonButton(rOK_, GUIManager.GetText("OK"), Btn.eA02, bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				hide();
				confirm();
			}
		}
	}

	/// <summary>
	/// Built at draw time: some callers set sReason_ or pParams_ after adding the popup.
	/// </summary>
	string getMessage()
	{
		string sKey = iMyState_.ToString();

		switch(iMyState_)
		{
		case WarningState.eNotEnoughVIPGradeArea:
			return GUIManager.GetText(sKey, sReason_);
		case WarningState.eIAPFailed:
			return GUIManager.GetText(sKey) + "\n" + GUIManager.GetText(sReason_);
		case WarningState.eFirstBuyInventoryExpand:
			return GUIManager.GetText(sReason_);
		case WarningState.eVendingConfirm:
			return sReason_;
		case WarningState.eRemoveMailConfirm:
			return GUIManager.GetText(sKey, pParams_.Count > 0 ? pParams_[0] : "1");
		case WarningState.eTestFish:
			return GUIManager.GetText("fish" + PlayerManager.shared.iTargetFish_.ToString("000")) + " (" + ((FishSize)PlayerManager.shared.iTargetSize_).ToString() + ")";
		}
		return GUIManager.GetText(sKey);
	}

	/// <summary>
	/// States whose yes button does something that the player may decline.
	/// </summary>
	bool isQuestion()
	{
		switch(iMyState_)
		{
		case WarningState.eNotEnoughGold:
		case WarningState.eNotEnoughCash:
		case WarningState.eNotEnoughHP:
		case WarningState.eNoBaitBuyLast:
		case WarningState.eWillEquipQuestPotion:
		case WarningState.eWillEquipReleasePotion:
		case WarningState.eOpenTreasureBox:
		case WarningState.eRemoveMailConfirm:
		case WarningState.eVendingConfirm:
		case WarningState.eLockedFishWarning:
		case WarningState.eDifferentFishWarning:
			return true;
		}
		return false;
	}

	void confirm()
	{
		switch(iMyState_)
		{
		case WarningState.eNotEnoughGold:
			ShopCashPopupScene.iState_ = CashShopState.eGold;
			SceneManager.shared.addPopup(SceneID.eShopCashPopup, true);
			break;
		case WarningState.eNotEnoughCash:
			ShopCashPopupScene.iState_ = CashShopState.eCash;
			SceneManager.shared.addPopup(SceneID.eShopCashPopup, true);
			break;
		case WarningState.eNotEnoughHP:
			ShopCashPopupScene.iState_ = CashShopState.eHook;
			SceneManager.shared.addPopup(SceneID.eShopCashPopup, true);
			break;
		case WarningState.eNoBaitBuyLast:
			// the bait that just ran out
			SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, true);
			ShopBuyPopupScene.shared.setItem(CurrBait.shared.pBait_.data, ShopKind.eNormalShop);
			break;
		case WarningState.eWillEquipQuestPotion:
		case WarningState.eWillEquipReleasePotion:
			PlayerManager.shared.equipItem(pPotionToEquip_);
			break;
		case WarningState.eOpenTreasureBox:
			openTreasureBox();
			break;
		case WarningState.eRemoveMailConfirm:
			if(SceneManager.shared.hasAnyPopupID(SceneID.eMailPopup))
				MailPopupScene.shared.removeMail();
			else
				MailScene.shared.removeMail();
			break;
		case WarningState.eVendingConfirm:
			VendingScene.shared.startVending();
			break;
		case WarningState.eLockedFishWarning:
			NetScene.shared.releaseLocked();
			break;
		case WarningState.eDifferentFishWarning:
			if(SceneManager.shared.hasAnyPopupID(SceneID.eResultPopup))
				ResultPopupScene.shared.releaseFish();
			else
				NetScene.shared.releaseSelected();
			break;
		case WarningState.eRedoRequest:
			RequestManager.shared.redo();
			break;
		case WarningState.eQuit:
			Application.Quit();
			break;
		}
	}

	/// <summary>
	/// The box opens only with the keys it asks for; the keys and the box are taken when the
	/// reward is given (GetRewardPopupScene.getTreasure).
	/// </summary>
	void openTreasureBox()
	{
		TreasureBoxData pData = pTreasureBoxToOpen_.data;
		if(!string.IsNullOrEmpty(pData.sKeyName_) && PlayerManager.shared.getItemCountByName(pData.sKeyName_) < pData.iKeyAmount_.iRealValue)
		{
			iState_ = WarningState.eNotEnoughKey;
			SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
			return;
		}

		JewelBoxOpenPopupScene.iKind_ = ItemBoxKind.eTreasureBox;
		SceneManager.shared.addPopupOnMainThread(SceneID.eJewelBoxOpenPopup, true);
		JewelBoxOpenPopupScene.shared.setBox(pTreasureBoxToOpen_);
	}

	/// <summary>
	/// Debug: picks the fish and size the next catch is forced to.
	/// </summary>
	void drawTestFishButtons()
	{
		if(CommonButton(rYes_, "fish +1", Btn.eA01, bIsPopupOn_))
		{
			PlayerManager.shared.iTargetFish_++;
		}
		if(CommonButton(rNo_, "size +1", Btn.eA03, bIsPopupOn_))
		{
			// -1 (no forced size) .. eGiant
			PlayerManager.shared.iTargetSize_ = (PlayerManager.shared.iTargetSize_ + 2) % 6 - 1;
		}
	}
}
