/*
 * Shows a daily attendance popup: a horizontally scrolled row of reward slots, one per attendance
 * reward row, where today's slot pulses until its reward is claimed. init caches the player's
 * attendance data, may reset a broken streak through resetDayCheck, decides whether today's reward
 * is already out of reach, and loads every reward, which release frees again. Every update calls
 * payToken, which checks in for the day once and mails today's reward unless there is no row for
 * today or hasGotReward already reports it. The claim button then opens the reward popup via
 * openMailBox, after which the button only confirms and hides the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardScene : UIScene
{
	/// <summary>
	/// Assigned in init so other code can reach the live scene through the class.
	/// </summary>
	public static DailyRewardScene	shared = null;

	GUIStyle pTitle_ = null;
	Rect rTitle_ = new Rect();

	GUIStyle pDaySlot_ = null;
	/// <summary>
	/// Border styles keyed by a reward's colour name; a slot whose sColor_ is not one of the three
	/// keys is drawn with no border.
	/// </summary>
	Dictionary<string, GUIStyle> pDaySlotLine_ = new Dictionary<string, GUIStyle>();
	GUIStyle pChainText_ = null;
	GUIStyle pChainCount_ = null;
	Rect rStandardSlot_ = new Rect();
	Rect rDaySlot_ = new Rect();
	Rect rChainText_ = new Rect();
	Rect rChainCount_ = new Rect();
	Rect rDayItem_ = new Rect();
	GUIStyle pDayName_ = null;
	Rect rDayName_ = new Rect();

	GUIStyle pCompleteSlot_ = null;
	GUIStyle pComplete_ = null;

	GUIStyle pCount_ = null;
	Rect rCount_ = new Rect();

	Rect rButton_ = new Rect();

	GUIStyle pTip_ = null;
	Rect rTip_ = new Rect();

	Rect rScrollRect_ = new Rect();
	Rect rScrollArea_ = new Rect();

	/// <summary>
	/// True when today's reward was claimed before the scene opened or today has no reward row; it
	/// stops the pulse and turns the claim button into a confirm button.
	/// </summary>
	bool bAlreadyGotReward_		= false;
	/// <summary>
	/// The scroll jump needs the checked count, which is only known after the slot loop, so it is
	/// applied once, on the first drawDaySlot.
	/// </summary>
	bool bFirstFindChain_ 		= true;

	DailyAttendance				pDA_ = null;

	Tooltip						pToolTip_ = null;
	
	bool						bMailBoxOpened_ 	= false;
	/// <summary>
	/// Set right after the first payToken call, so dailyCheck can only do work on that first call.
	/// </summary>
	bool						bPaidToken_			= false;

	public override void init (SceneID iID)
	{
		shared	= this;

		base.init (iID);

		/* cache */
		pDA_ = PlayerManager.shared.pDailyAttendance_;


		initPopup("img_pop_top","img_pop_body2","img_pop_bottom",102f,360,165,GUIManager.GetText("daycheck_title"));

		pTitle_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffe610ff"), TextAnchor.MiddleLeft, true);

		pDaySlot_ = getTexStyle("img_event_itembg3" ,new RectOffset(10,25,0,0));
		pDaySlotLine_.Add("green",getTexStyle("img_event_border_green" ,new RectOffset(10,25,0,0)));
		pDaySlotLine_.Add("blue",getTexStyle("img_event_border_blue" ,new RectOffset(10,25,0,0)));
		pDaySlotLine_.Add("purple",getTexStyle("img_event_border_purple" ,new RectOffset(10,25,0,0)));

		pChainText_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffe610ff"), TextAnchor.MiddleCenter, true);
		pChainCount_ = getFontStyle("Nanum", 66, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter, true);

		pCompleteSlot_ = getTexStyle("img_event_itembg4", new RectOffset(10,25,0,0));
		pComplete_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffe610ff"), TextAnchor.MiddleCenter, true);

		pDayName_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("b7d0f0ff"), TextAnchor.UpperCenter, true);

		pCount_ = getFontStyle("Nanum",20 , GUIManager.ColorFromHex("ffffffff"), TextAnchor.LowerRight, true);

		pTip_ = getFontStyle("Nanum", 21, GUIManager.ColorFromHex("ffe610ff"), TextAnchor.MiddleCenter, true);

		
		// Runs before the claimed-state checks below because it can reset the attendance data they
		// read.
		resetDayCheck();

		{
			if ( pDA_.hasGotReward(pDA_.iCurDayIndex_) )
			{
				bAlreadyGotReward_ = true;

			}
		}

		// With no reward row for today nothing can be claimed, so the scene behaves as if it was
		// already taken and shows the confirm button.
		if (pDA_.pDicRowReward_.ContainsKey(pDA_.iCurDayIndex_) == false)
		{
			bAlreadyGotReward_ = true;
		}

		foreach (DailyAttendanceReward reward in pDA_.pDicRowReward_.Values)
		{
			reward.load();
		}

		rScrollRect_ = GUIManager.GetRectAResize(40,187,125,150, Anchor.eUL).MoveRect(rPopupBodyBG_);
		rScrollRect_.width = rPopupBodyBG_.width - GUIManager.GetX(80,Anchor.eUL);

		rScrollArea_ = GUIManager.GetRectAResize(0,0,125,145, Anchor.eUL);
		// Each slot takes 135 units (a 125-wide slot plus a 10-unit gap), so 7 rows give an area
		// 945 units wide before scaling.
		rScrollArea_.width =  pDA_.pDicRowReward_.Count * GUIManager.GetX(135,Anchor.eUL);

		addScrollView("dailyreward", rScrollRect_, rScrollArea_, SceneManager.shared.pDarkPopupSkin_, ScrollViewType.eHorizontalAdv);

		// Starts the description just right of the measured popup title text, 15 units past its
		// end.
		rTitle_.x = pPopupTitle_.CalcSize(new GUIContent(sPopupTitle_)).x + rPopupTitle_.x + GUIManager.GetX(15, Anchor.eUL);
		rTitle_.height = rPopupTitle_.height;

		bDidCompleteInit_ 	= true;

		pToolTip_ = new Tooltip();
		pToolTip_.init();
	}

	public override void setRects()
	{
		base.setRects();

		rTitle_ 			= GUIManager.GetRectAResize(0,0,200,50,Anchor.eUL).MoveRect(rPopupTitle_);
		rStandardSlot_ 		= GUIManager.GetRectAResize(-62.5f,15,108,108,Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eUC);

		rChainText_ 		= GUIManager.GetRectAResize(0,15,108,24,Anchor.eUL).MoveRect(rStandardSlot_);
		rChainCount_ 		= GUIManager.GetRectAResize(0,80,108,28,Anchor.eUL).MoveRect(rStandardSlot_);

		rDaySlot_ 			= GUIManager.GetRectAResize(0,0,125,108,Anchor.eUL);
		rDayItem_ 			= GUIManager.GetRectAResize(10,10,88,88,Anchor.eUL);
		rDayName_ 			= GUIManager.GetRectAResize(-10,118,138,20,Anchor.eUL);
		// The negative offsets, moved with the eLR anchor in drawDaySlot, put the count label
		// inside the slot's lower-right corner.
		rCount_ 			= GUIManager.GetRectAResize(-95,-27,70,20,Anchor.eUL);

		rTip_ 				= GUIManager.GetRectAResize(49,8,532,28,Anchor.eUL).MoveRect(rPopupBottomBG_);
		rButton_ 			= GUIManager.GetRectAResize(49,-118,532,94,Anchor.eUL).MoveRect(rPopupBottomBG_,Anchor.eLL);
	}

	public override void release()
	{
		base.release();

		foreach (DailyAttendanceReward reward in pDA_.pDicRowReward_.Values)
		{
			reward.release();
		}

		pToolTip_.release();
	}

	void drawGUI()
	{
		drawOutLine();
		drawBody();
		drawDaySlot();
		drawButton();
	}

	void drawOutLine()
	{
		drawPopupNoExit(true);
	}

	void drawBody()
	{

		LabelShadow(rTitle_, GUIManager.GetText("daycheck_desc"), pTitle_);

	}

	void drawDaySlot()
	{
		// Shown streak is the zero-based index plus one, so index 0 reads as day 1.
		int iDayCount 			= pDA_.iCurDayIndex_ + 1;
		int iCheckedCount 		= 0;

		beginScrollView("dailyreward", pDA_.pDicRowReward_.Count * GUIManager.GetX(135, Anchor.eUL), bIsPopupOn_);
		// Works on a copy so stepping x per slot leaves the rDaySlot_ template unchanged.
		var rDaySlot = new Rect(rDaySlot_);
		foreach(var rewardData in pDA_.pDicRowReward_.Values)
		{
			Color beforeColor = GUI.color;
			if(pDA_.iCurDayIndex_ == rewardData.iDay_ && !bMailBoxOpened_ && !bAlreadyGotReward_)
			{
				//오늘 출석체크한 칸
				GUI.Box(rDaySlot, string.Empty, pDaySlot_);
				if(pDaySlotLine_.ContainsKey(rewardData.sColor_))
					GUI.Box(rDaySlot, string.Empty, pDaySlotLine_[rewardData.sColor_]);
				// Alpha swings between 0.15 and 1.05: sin gives -1..1, plus 1 gives 0..2, times
				// 0.45 plus 0.15; one cycle lasts 2π/5, about 1.26 seconds.
				GUI.color = new Color(1f,1f,1f, (Mathf.Sin(Time.realtimeSinceStartup*5) + 1) * 0.45f + 0.15f);
				GUI.Box(rDaySlot, string.Empty, pCompleteSlot_);
				GUI.color = beforeColor;;
			}
			else if(pDA_.hasGotReward(rewardData.iDay_))
			{
				//이전에 출석체크한 칸
				GUI.Box(rDaySlot, string.Empty, pCompleteSlot_);
				// Halves the alpha of the item and count drawn next for this slot; the colour is
				// put back after the checked label.
				GUI.color *= new Color(1f,1f,1f, 0.5f);
				++iCheckedCount;
			}
			else
			{
				//아직 출석을 하지않은칸
				GUI.Box(rDaySlot, string.Empty, pDaySlot_);
				if(pDaySlotLine_.ContainsKey(rewardData.sColor_))
					GUI.Box(rDaySlot, string.Empty, pDaySlotLine_[rewardData.sColor_]);
			}
			var rDayItem = rDayItem_.MoveRect(rDaySlot);
			if (!pDA_.pDayCheck_[rewardData.iDay_])
			{
				if (Button(rDayItem, string.Empty, rewardData.pItem_.data.pInvenImg_, bIsPopupOn_))
				{
					// The tooltip is kept between the slot template's left edge and 20 units short
					// of the scroll area's right edge.
					pToolTip_.setItemTooltip(rewardData.pItem_.data, rDayItem.x + GUIManager.GetX(41,Anchor.eUL), rDayItem.y + GUIManager.GetY(95,Anchor.eUL), rDaySlot_.x + GUIManager.GetX(0,Anchor.eUL), rDaySlot_.x + rScrollArea_.width - GUIManager.GetX(20,Anchor.eUL), true);
				}
				LabelStroked(rCount_.MoveRect(rDaySlot, Anchor.eLR), "x" + rewardData.iAmount_, pCount_, Color.black, 1);
			}
			else
			{
				if (Button(rDayItem, string.Empty, rewardData.pItem_.data.pInvenImg_, bIsPopupOn_))
				{
					pToolTip_.setItemTooltip(rewardData.pItem_.data, rDayItem.x + GUIManager.GetX(41,Anchor.eUL), rDayItem.y + GUIManager.GetY(95,Anchor.eUL), rDaySlot_.x + GUIManager.GetX(0,Anchor.eUL), rDaySlot_.x + rScrollArea_.width - GUIManager.GetX(20,Anchor.eUL), true);
				}
				LabelStroked(rCount_.MoveRect(rDaySlot, Anchor.eLR), "x" + rewardData.iAmount_, pCount_, Color.black, 1);
			}
			//체크됨글자
			if(pDA_.iCurDayIndex_ == rewardData.iDay_ && !bMailBoxOpened_ && !bAlreadyGotReward_)
			{
				GUI.color = beforeColor;
			}
			else if(pDA_.hasGotReward(rewardData.iDay_))
			{
				LabelShadow(rDayItem_.MoveRect(rDaySlot), GUIManager.GetText("daycheck_checked"), pComplete_);
				GUI.color = beforeColor;
			}
			if(rewardData.iDay_ == 0)
			{
				LabelShadow(rDayName_.MoveRect(rDaySlot), GUIManager.GetText("daycheck_1day"), pDayName_);
			}
			else
			{
				// Later days pass the index plus one, so index 4 reads as day 5.
				LabelShadow(rDayName_.MoveRect(rDaySlot), GUIManager.GetText("daycheck_nday", (rewardData.iDay_+1).ToString()), pDayName_);
			}

			rDaySlot.x += GUIManager.GetX(135, Anchor.eUL);
		}
		// Drawn before the scroll view ends, so the tooltip uses the same scrolled coordinates as
		// the slots.
		pToolTip_.drawTooltip(bIsPopupOn_);
		endScrollView("dailyreward");
		if(bFirstFindChain_)
		{
			bFirstFindChain_ = false;
			//5칸째 보일수있도록 2칸정도 밀어준다
			getScroll("dailyreward").vPos_.x = Mathf.Max(0,(iCheckedCount - 1.6f) * GUIManager.GetX(135, Anchor.eUL));
		}

		LabelShadow(rChainText_, GUIManager.GetText("daycheck_state"), pChainText_);
		LabelShadow(rChainCount_, iDayCount.ToString() + GUIManager.GetText("day_count"), pChainCount_);
	}

	void resetDayCheck()
	{
		// A streak breaks when yesterday is unchecked; index 0 is skipped so index -1 is never
		// read.
		if (pDA_.iCurDayIndex_ > 0 &&
		    pDA_.pDayCheck_[pDA_.iCurDayIndex_ - 1] == false)
		{
			pDA_.reset();

			// Reads iCurDayIndex_ again after reset, which may have changed it.
			pDA_.pDayCheck_[pDA_.iCurDayIndex_] = false;
		}
	}

	void drawButton()
	{
		LabelShadow(rTip_, GUIManager.GetText("daycheck_tip"), pTip_);

			// The claim button shows only while the reward popup has not been opened and today's
			// reward is still claimable.
			if (bMailBoxOpened_ == false && bAlreadyGotReward_ == false)
			{
				if(CommonButton(rButton_, GUIManager.GetText("daycheck_get"), Btn.eA02, bIsPopupOn_ ))
				{
					SFXManager.shared.play(SFXKey.eMenuOK);

					// openMailBox indexes the reward rows directly, so it runs only when today has
					// a row.
					if (pDA_.pDicRowReward_.ContainsKey(pDA_.iCurDayIndex_))
					{
						openMailBox();
					}

					bAllowEscape_ = true;
				}
			}
			else if(CommonButton(rButton_,GUIManager.GetText("text_button_confirm"), Btn.eA01, bIsPopupOn_ ))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);

				hide();
			}
	}

	void dailyCheck()
	{
		// Skips until init has finished, after the first payToken, or when today is already
		// checked.
		if(bDidCompleteInit_ == false || bPaidToken_ || pDA_.pDayCheck_[pDA_.iCurDayIndex_])
			return;
		pDA_.dailyCheck(-1);
	}

	void payToken()
	{
		dailyCheck();
		bPaidToken_ = true;
		{
			// Stops before mailing when today has no reward row or its reward was already taken.
			if (pDA_.pDicRowReward_.ContainsKey(pDA_.iCurDayIndex_) == false)
			{
				return;
			}
			
			if (pDA_.hasGotReward(pDA_.iCurDayIndex_))
			{
				return;
			}
			
			Item pRewardItem = Item.InitItemWithName(pDA_.pDicRowReward_[pDA_.iCurDayIndex_].sName_);

			pRewardItem.iCount_.setValue(pDA_.pDicRowReward_[pDA_.iCurDayIndex_].iAmount_);

			string strMessage = GUIManager.GetText("dayreward_mail_msg");
					
			MailManager.shared.addMailWithNoAutoPopup("90003", PlayerManager.shared.memberID,
			                                          strMessage, pRewardItem.data.sName_,
			                                          pRewardItem.iCount_.iRealValue);

			// Records the claim after the mail is queued, so later update calls stop at the
			// hasGotReward check if it now reports the day.
			pDA_.getReward();
		}
	}
	
	void openMailBox()
	{
		bMailBoxOpened_ = true;
		// Builds a separate item only for the popup's display; the mail itself is queued by
		// payToken.
		Item pRewardItem = Item.InitItemWithName( pDA_.pDicRowReward_[pDA_.iCurDayIndex_].sName_ );
		pRewardItem.iCount_.setValue( pDA_.pDicRowReward_[pDA_.iCurDayIndex_].iAmount_ );
		// The popup is added first and then filled through its shared instance; setRects is called
		// last, after its contents are set.
		SceneManager.shared.addPopupOnMainThread( SceneID.eGetRewardPopup, true );
		GetRewardPopupScene.shared.putItemList(pRewardItem);
		GetRewardPopupScene.shared.setMailMsssage(GUIManager.GetText("dayreward_mail_msg"));
		GetRewardPopupScene.shared.getDailyReward();
		GetRewardPopupScene.shared.setRects();
	}
	
	public override void draw()
	{
		base.draw();

		preProcess(TransitionKind.eAlphaScale);

		drawGUI();

		postProcess(TransitionKind.eAlphaScale);
	}

	public override void drawNotInteractable ()
	{
		base.drawNotInteractable ();

		preProcess(TransitionKind.eAlphaScale);

		postProcess(TransitionKind.eAlphaScale);

		// Unlike draw, drawGUI runs here after postProcess, outside the transition.
		drawGUI();
	}

	public override void update (float fTime)
	{
		base.update (fTime);		
		
		// Called every frame; its guards keep repeat calls from checking in or mailing twice.
		payToken();

		if(pToolTip_ != null)
			pToolTip_.update();
	}
}
