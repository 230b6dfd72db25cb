using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the items the player just got. The caller adds the popup, then calls one get* method,
/// which hands the items over at once (into the bag, or by mail when the bag is full or the
/// reward comes by mail), then setRects. Only the OK button closes it.
/// </summary>
public class GetRewardPopupScene : UIScene
{
	public static GetRewardPopupScene shared = null;

	private const int			iMaxColumns_ = 4;

	private List<Item>			pItems_ = new List<Item>();
	private List<string>		pMailMsgs_ = new List<string>();
	private string				sMailMsg_ = null;
	private bool				bByMail_ = false;		// shows the "sent to the mailbox" line

	private Texture2D			pItemBG_;
	private GUIStyle			pItemName_;
	private GUIStyle			pDesc_;
	private Rect				rItemBG_;
	private Rect				rItemImg_;
	private Rect				rItemName_;
	private Rect				rDesc_;
	private Rect				rOK_;

	public override void init(SceneID iID)
	{
		shared = this;
		base.init(iID);

		SFXManager.shared.play(SFXKey.eRewardMedium);

		pItemBG_ = getTexture("thumbg_inven");
		pItemName_ = getFontStyle("Nanum", 20, Color.white, TextAnchor.UpperCenter, true);
		pItemName_.wordWrap = true;
		pDesc_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleCenter, true);
		pDesc_.wordWrap = true;

		initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102f, 300f, 138f, GUIManager.GetText("text_get_reward"));
	}

	public override void release()
	{
		base.release();

		foreach(Item pItem in pItems_)
			pItem.data.releaseInvenImg();
		pItems_.Clear();
	}

	public override void setRects()
	{
		base.setRects();

		rItemBG_	= GUIManager.GetRectAResize(0f, 20f, 120f, 120f, Anchor.eUL);
		rItemImg_	= GUIManager.GetRectAResize(8f, 28f, 104f, 104f, Anchor.eUL);
		rItemName_	= GUIManager.GetRectAResize(-10f, 145f, 140f, 60f, Anchor.eUL);
		rDesc_		= Ex.MoveRect(GUIManager.GetRectAResize(50f, -80f, 530f, 70f, Anchor.eUL), rPopupBodyBG_, Anchor.eLL);
		rOK_		= Ex.MoveRect(GUIManager.GetRectAResize(-266f, -118f, 532f, 94f, Anchor.eUL), rPopupBottomBG_, Anchor.eLC);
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
		drawPopupNoExit(true);

		// items in one centred row
		int iCount = Mathf.Min(pItems_.Count, iMaxColumns_);
		float fStep = GUIManager.GetX(140f, Anchor.eUL);
		float fLeft = rPopupBodyBG_.x + (rPopupBodyBG_.width - fStep * iCount) * 0.5f + GUIManager.GetX(10f, Anchor.eUL);
		for(int i = 0; i < iCount; i++)
		{
			Rect rBase = new Rect(fLeft + fStep * i, rPopupBodyBG_.y, 0f, 0f);
			GUI.DrawTexture(Ex.MoveRect(rItemBG_, rBase), pItemBG_);
			GUI.Box(Ex.MoveRect(rItemImg_, rBase), string.Empty, pItems_[i].data.pInvenImg_);
			LabelShadow(Ex.MoveRect(rItemName_, rBase), pItems_[i].data.getColoredName() + " x" + pItems_[i].iCount_.iViewValue, pItemName_);
		}

		if(bByMail_)
			LabelShadow(rDesc_, string.IsNullOrEmpty(sMailMsg_) ? GUIManager.GetText("text_reward_sent_mail") : sMailMsg_, pDesc_);

		if(CommonButton(rOK_, GUIManager.GetText("OK"), Btn.eA02, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
	}

	//-----------------------------------------------------------------
	// items to show
	public void putItemList(Item pItem)
	{
		pItem.data.loadInvenImg();
		pItems_.Add(pItem);
	}

	// the message of the item put last (mailed by getItemMultiMailMsg)
	public void putMailMessage(string sMsg)
	{
		pMailMsgs_.Add(sMsg);
	}

	public void setMailMsssage(string sMsg)
	{
		sMailMsg_ = sMsg;
	}

	//-----------------------------------------------------------------
	// hand-over

	/// <summary>
	/// The listed items go into the bag (its one caller gives neither mail nor auto popup).
	/// </summary>
	public void getItem(bool bByMail, bool bAutoPopup)
	{
		foreach(Item pItem in pItems_)
			giveItem(pItem, "getreward");
		bByMail_ = bByMail;
	}

	/// <summary>
	/// The daily reward was already mailed; this only says so.
	/// </summary>
	public void getDailyReward()
	{
		bByMail_ = true;
	}

	/// <summary>
	/// Mails each listed item with the message put after it.
	/// </summary>
	public void getItemMultiMailMsg()
	{
		for(int i = 0; i < pItems_.Count; i++)
		{
			string sMsg = (i < pMailMsgs_.Count) ? pMailMsgs_[i] : sMailMsg_;
			MailManager.shared.addMailWithNoAutoPopup("90002", PlayerManager.shared.memberID, sMsg, pItems_[i].data.sName_, pItems_[i].iCount_.iRealValue);
		}
		bByMail_ = true;
	}

	// an item dropped by a fish or drawn from a lucky bag
	public void getDroppedItem(Item pItem)
	{
		putItemList(pItem);
		giveItem(pItem, "dropitem");
	}

	// a treasure box dropped by a fish
	public void getTreasureBox(Item pBox)
	{
		putItemList(pBox);
		giveItem(pBox, "treasurebox");
	}

	public void getIslandReward(Item pItem)
	{
		putItemList(pItem);
		giveItem(pItem, "islandreward");
	}

	/// <summary>
	/// Opening a treasure box uses up the box and its keys.
	/// </summary>
	public void getTreasure(Item pReward, TreasureBox pBox)
	{
		if(!string.IsNullOrEmpty(pBox.data.sKeyName_) && pBox.data.iKeyAmount_.iRealValue > 0)
		{
			Item pKey = PlayerManager.shared.getItemWithName(pBox.data.sKeyName_);
			PlayerManager.shared.addChangeList(pKey, pBox.data.iKeyAmount_.iRealValue);
		}
		PlayerManager.shared.addChangeList(pBox, 1);
		PlayerManager.shared.subtractItem();

		// The treasure tutorial's reward box is opened (as EnchantPopupScene marks its enchant).
		if(PlayerManager.shared.willTreasureTutorialOpenReward())
			PlayerManager.shared.bTreasureTutorialDidOpenReward_ = true;

		putItemList(pReward);
		giveItem(pReward, "treasurereward");
	}

	public void getBingoReward(BingoQuestReward pReward)
	{
		foreach(Item pItem in pReward.pItem_)
			putItemList(pItem);

		pReward.getItem("bingoquest_" + pReward.iFilledLine_);
		pReward.bGot_ = true;
		StatManager.shared.updateValue(pReward.sName_, 1, true);
	}

	/// <summary>
	/// iAmount complete sets of the boss quest's fishes, each worth its reward.
	/// </summary>
	public void getBossReward(BossQuest pQuest, int iAmount)
	{
		Item pShown = Item.InitItemWithName(pQuest.pReward_.data.sName_);
		pShown.iCount_.setValue(pQuest.pReward_.iCount_.iRealValue * iAmount);
		putItemList(pShown);

		pQuest.getReward();
	}

	/// <summary>
	/// Money, hooks and EXP go to the player; other items into the bag, or by mail when it is full.
	/// </summary>
	void giveItem(Item pItem, string sRef)
	{
		string sName = pItem.data.sName_;
		int iCount = pItem.iCount_.iRealValue;

		if(sName.Contains("cash"))
		{
			PlayerManager.shared.updateCash(iCount, sRef);
		}
		else if(sName.Contains("gold"))
		{
			PlayerManager.shared.updateGold(iCount, sRef, true, true);
		}
		else if(sName.Contains("hook"))
		{
			PlayerManager.shared.getHP(iCount, true);
		}
		else if(sName.Contains("exp"))
		{
			PlayerManager.shared.updateExp(iCount);
		}
		else if(PlayerManager.shared.doesBagHaveSpaceFor(sName, iCount, false))
		{
			PlayerManager.shared.addChangeList(pItem, iCount);
			PlayerManager.shared.addItem();
		}
		else
		{
			MailManager.shared.addMailWithNoAutoPopup("90002", PlayerManager.shared.memberID, GUIManager.GetText("text_reward_bag_full"), sName, iCount);
			bByMail_ = true;
		}
	}
}
