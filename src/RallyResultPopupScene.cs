/*
 * Shows the results of the most recent rally and mails the player any reward they earned. init
 * reads the stored period and type stats, picks the matching rally definition, passes pRankinInfo_
 * to CompetitionRequest.GetRallyResult and then at once runs loadData, which works on whatever the
 * list holds at that moment. giveReward finds the player's rank, mails the items for that rank and
 * ends in setLoadingFinish. setLoadingFinish enables the rank rows and the buttons, and overwrites
 * the stored period and type with today's rally values. draw and drawNotInteractable render the
 * same GUI inside an alpha-only transition.
 */
using UnityEngine;

public class RallyResultPopupScene : UIScene
{
	public static new RallyResultPopupScene shared;

	private bool bFinishLoading_;

	private Texture2D pBG_;

	private Rect rBG_;

	private Rect rTab_;

	private GUIStyle pTitleFish_;

	private Rect rTitleFish_;

	private GUIStyle pTitleResult_;

	private Rect rTitleResult_;

	private Texture2D pTrophy_;

	private Rect rTrophy_;

	private GUIStyle pName_;

	private GUIStyle pDest_;

	private int iCurDate_;

	private int iCurType_;

	private Rally pCurRally_;

	private System.Collections.Generic.List<Texture2D> pRankMark_ = new System.Collections.Generic.List<Texture2D>();

	private System.Collections.Generic.List<RankingInfo> pRankinInfo_ = new System.Collections.Generic.List<RankingInfo>();

	private Rect rConfirmBtn_;

	private Rect rResultConfirmBtn_;

	private GUIStyle pListBG_;

	private Rect rList_;

	public RallyResultPopupScene()
	{
	}

	public override void init(SceneID iID)
	{
		RallyResultPopupScene.shared = this;
		base.init(iID);
		this.fTransitionSpeed_ = 3f;
		this.pBG_ = base.getTexture("popup_result_bg");
		this.pTrophy_ = base.getTexture("img_trophy");
		this.pTitleFish_ = base.getFontStyle("Nanum", 26f, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft, true);
		this.pTitleResult_ = base.getFontStyle("Nanum", 50f, GUIManager.ColorFromHex("f9da49ff"), TextAnchor.UpperLeft, true);
		this.iCurDate_ = StatManager.shared.getStatValue("last_competition_period");
		this.iCurType_ = StatManager.shared.getStatValue("last_competition_type");
		// An unknown type falls back to the entry keyed by the dictionary's count. For example,
		// with five rallies it reads key 5.
		if (!RallyManager.shared.pRallys_.ContainsKey(this.iCurType_))
		{
			this.pCurRally_ = RallyManager.shared.pRallys_[RallyManager.shared.pRallys_.Count];
		}
		else
		{
			this.pCurRally_ = RallyManager.shared.pRallys_[this.iCurType_];
		}
		// The order sets the index: 0 is gold, 1 silver and 2 bronze. drawRankMark reads this list
		// at rank minus one.
		this.pRankMark_.Add(base.getTexture("ic_gold"));
		this.pRankMark_.Add(base.getTexture("ic_silver"));
		this.pRankMark_.Add(base.getTexture("ic_bronze"));
		this.pName_ = base.getFontStyle("Nanum", 26f, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleLeft, true);
		this.pDest_ = base.getFontStyle("Nanum", 26f, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleRight, true);
		this.pListBG_ = base.getTexStyle("popup_result_contents_bg");
		CompetitionRequest.GetRallyResult(this.iCurDate_, this.iCurType_, this.pRankinInfo_);
		this.loadData();
	}

	public override void setRects()
	{
		base.setRects();
		this.rBG_ = GUIManager.GetRectAResize(-320f, -568f, 640f, 1136f, Anchor.eMC);
		this.rTab_ = Ex.MoveRect(GUIManager.GetRectAResize(30f, 404f, 560f, 334f, Anchor.eUL), this.rBG_);
		this.rTrophy_ = Ex.MoveRect(GUIManager.GetRectAResize(20f, 0f, 98f, 168f, Anchor.eUL), this.rTab_);
		this.rTitleFish_ = Ex.MoveRect(GUIManager.GetRectAResize(124f, 48f, 560f, 26f, Anchor.eUL), this.rTab_);
		this.rTitleResult_ = Ex.MoveRect(GUIManager.GetRectAResize(124f, 80f, 560f, 58f, Anchor.eUL), this.rTab_);
		this.rList_ = Ex.MoveRect(GUIManager.GetRectAResize(54f, 168f, 532f, 330f, Anchor.eUL), this.rTab_);
		// The width and x set by the line above are replaced so the list sits 54 scaled units in
		// from each side of the background, whatever the 532 width said.
		this.rList_.width = this.rBG_.width - GUIManager.GetX(108f, Anchor.eUL);
		this.rList_.x = this.rBG_.x + GUIManager.GetX(54f, Anchor.eUL);
		// Both buttons sit 213 units up from the bottom edge of the background. This one is 54 in
		// from the left; the confirm button is offset by -316, which is 262 wide plus a 54 margin,
		// from the right.
		this.rResultConfirmBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(54f, -213f, 262f, 92f, Anchor.eUL), this.rBG_, Anchor.eLL);
		this.rConfirmBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(-316f, -213f, 262f, 92f, Anchor.eUL), this.rBG_, Anchor.eLR);
	}

	private void drawGUI()
	{
		this.drawBG();
		this.drawTitle();
		this.drawRankList();
		this.drawButtons();
	}

	private void drawBG()
	{
		GUI.DrawTexture(this.rBG_, this.pBG_);
	}

	private void drawTitle()
	{
		GUI.DrawTexture(this.rTrophy_, this.pTrophy_);
		// The fish key is period % 30 + 1, so it runs from 1 to 30. For example, period 47 gives
		// 17 + 1 = 18. With no entry for the key, only the fish line is skipped.
		if (this.pCurRally_.pRallyFish_.ContainsKey(this.iCurDate_ % 30 + 1))
		{
			UIScene.LabelShadow(this.rTitleFish_, GUIManager.GetText("rally_target_fish", new string[]
			{
				GUIManager.GetText(this.pCurRally_.pRallyFish_[this.iCurDate_ % 30 + 1].sFishName_)
			}), this.pTitleFish_);
		}
		UIScene.LabelShadow(this.rTitleResult_, GUIManager.GetText("rally_result"), this.pTitleResult_);
	}

	private void drawRankList()
	{
		GUI.Box(this.rList_, string.Empty, this.pListBG_);
		// The list background is drawn during loading too; only the rows wait for bFinishLoading_.
		if (!this.bFinishLoading_)
		{
			return;
		}
		for (int i = 0; i < this.pRankinInfo_.Count; i++)
		{
			// At most three rows are drawn. Row i starts 110 units lower than row 0.
			if (i > 2)
			{
				break;
			}
			Rect rect = Ex.MoveRect(GUIManager.GetRectAResize(3f, (float)(110 * i), 532f, 110f, Anchor.eUL), this.rList_);
			this.drawRankMark(rect, this.pRankinInfo_[i], 15f);
			this.drawPic(rect, 86, this.pRankinInfo_[i].memberID, 15f, this.pRankinInfo_[i]);
			this.drawRankingInfo(rect, this.pRankinInfo_[i], this.pRankinInfo_[i].getRallyDest(), 45f);
		}
	}

	public void drawRankingInfo(Rect rB, RankingInfo pR, string sDest, float fPy)
	{
		Rect position = Ex.MoveRect(GUIManager.GetRectAResize(175f, fPy, 180f, 26f, Anchor.eUL), rB);
		Rect position2 = Ex.AddRect(position, GUIManager.GetRectAResize(60f, 0f, 20f, 0f, Anchor.eUL));
		// Nicknames that appear among the admin IDs are looked up as text keys before truncation;
		// other nicknames are shown as they are.
		if (FriendManager.shared.pAdminIDs_.ContainsKey(pR.nickname))
		{
			GUI.Label(position2, Ex.TruncateNickNameShort(GUIManager.GetText(pR.nickname), this.pName_), this.pName_);
		}
		else
		{
			GUI.Label(position2, Ex.TruncateNickNameShort(pR.nickname, this.pName_), this.pName_);
		}
		Rect position3 = Ex.MoveRect(GUIManager.GetRectAResize(0f, 0f, 327f, 26f, Anchor.eUL), position);
		GUI.Label(position3, sDest, this.pDest_);
	}

	public void drawRankMark(Rect rBase, RankingInfo pR, float fPy)
	{
		int userRanking = pR.getUserRanking();
		Rect position = Ex.MoveRect(GUIManager.GetRectAResize(7f, fPy, 70f, 80f, Anchor.eUL), rBase);
		// Ranks outside 1 to 3 draw no mark, which keeps the index into pRankMark_ in range.
		if (userRanking > 0 && userRanking <= 3)
		{
			GUI.DrawTexture(position, this.pRankMark_[userRanking - 1]);
		}
	}

	public void drawPic(Rect rBase, int iLeft, string sMemberID, float fPy, RankingInfo pR = null)
	{
		Rect position = Ex.MoveRect(GUIManager.GetRectAResize(iLeft, fPy, 80f, 80f, Anchor.eUL), rBase);
		// Only the local player's photo comes from FriendManager; every other member uses
		// pR.photo, so callers must pass pR for them even though it defaults to null.
		if (sMemberID == PlayerManager.shared.memberID)
		{
			GUI.DrawTexture(position, FriendManager.shared.pPlayer.photo);
		}
		else
		{
			GUI.DrawTexture(position, pR.photo);
		}
	}

	private void drawButtons()
	{
		// Clicks are ignored until loading finishes. The result button loads the rally scene
		// before hiding this popup.
		if (UIScene.CommonButton(this.rResultConfirmBtn_, GUIManager.GetText("text_button_resultconfirm"), Btn.eA01, this.bIsPopupOn_, 0f, 0f) && this.bFinishLoading_)
		{
			SceneManager.shared.loadScene(SceneID.eRally);
			this.hide();
		}
		if (UIScene.CommonButton(this.rConfirmBtn_, GUIManager.GetText("text_button_confirm"), Btn.eA01, this.bIsPopupOn_, 0f, 0f) && this.bFinishLoading_)
		{
			this.hide();
		}
	}

	public void loadData()
	{
		this.giveReward();
	}

	private void giveReward()
	{
		RallyReward rallyReward = null;
		int iRank_ = 0;
		// The reward table is chosen only when the player's own entry is in the list. Otherwise
		// iRank_ stays 0.
		foreach (RankingInfo current in this.pRankinInfo_)
		{
			if (current.memberID == PlayerManager.shared.memberID && RallyManager.shared.pRallyRewards_.ContainsKey(this.iCurType_))
			{
				rallyReward = RallyManager.shared.pRallyRewards_[this.iCurType_];
				iRank_ = current.iRank_;
				break;
			}
		}
		Item[] array = null;
		if (rallyReward != null)
		{
			foreach (System.Collections.Generic.KeyValuePair<Vector2, Item[]> current2 in rallyReward.pListReward_)
			{
				// Ranges are inclusive on both ends, so rank 4 matches (4, 10). When ranges
				// overlap, the last match wins.
				if (current2.Key.x <= iRank_ && current2.Key.y >= iRank_)
				{
					array = current2.Value;
				}
			}
		}
		// With no reward, loading still finishes, so the rows and buttons still become active.
		if (array == null)
		{
			this.setLoadingFinish();
			Log.Print("you are not ranker?");
			return;
		}
		Item[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			Item item = array2[i];
			// Each reward item is sent as its own mail, with the fish name and rank in the
			// message. Nothing is mailed if the fish key from the period is missing.
			if (this.pCurRally_.pRallyFish_.ContainsKey(this.iCurDate_ % 30 + 1))
			{
				string sFishID_ = this.pCurRally_.pRallyFish_[this.iCurDate_ % 30 + 1].sFishName_;
				MailManager.shared.addMail("90002", PlayerManager.shared.memberID, GUIManager.GetText("mail_rallyreward", new string[]
				{
					GUIManager.GetText(sFishID_),
					iRank_.ToString()
				}), item.data.sName_, item.iCount_.iRealValue);
			}
		}
		this.setLoadingFinish();
	}

	private void setLoadingFinish()
	{
		this.bFinishLoading_ = true;
		this.bAllowEscape_ = true;
		// The stored period and type are replaced with the current rally date and today's rally
		// id. The next init reads these values.
		StatManager.shared.setStatValue("last_competition_period", TimeManager.shared.iRallyDate_, true);
		StatManager.shared.setStatValue("last_competition_type", RallyManager.shared.pTodayRally_.iID_, true);
	}

	public override void draw()
	{
		this.preProcess(TransitionKind.eAlphaOnly);
		base.draw();
		this.drawGUI();
		this.postProcess(TransitionKind.eAlphaOnly);
	}

	public override void drawNotInteractable()
	{
		this.preProcess(TransitionKind.eAlphaOnly);
		base.drawNotInteractable();
		this.drawGUI();
		this.postProcess(TransitionKind.eAlphaOnly);
	}
}
