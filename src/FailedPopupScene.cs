/*
 * Runs the screen shown after a failed fishing attempt. init cancels any pending retry, takes the
 * fish from CurrBait and decides which follow-up offer applies: recommend, material shop or retry.
 * It also builds the speech text, picks the cause image and a random tip, logs stats and sets the
 * failure animation. update accumulates fTime_, which staggers drawUI: speech at once, the title
 * after 0.2 s, rain after 0.5 s and buttons after 2.5 s. After 2.5 s, update also opens follow-up
 * popups, at most one per frame. A touch after 1 s adds 10 s so the timed stages finish at once.
 */
using UnityEngine;
using System.Collections;

public class FailedPopupScene : UIScene
{
	public static FailedPopupScene		shared;

	/// <summary>
	/// Set by other code before this scene opens. init and setRects read it to choose the texture,
	/// the reason key and the rect height.
	/// </summary>
	public static CauseOfFailure		iCause_ = CauseOfFailure.eFishingTimeout;

	/// <summary>
	/// Seconds since init; the 10-second skip in update can push it past the real elapsed time.
	/// </summary>
	private float						fTime_ = 0;

	private Fish						pFish_;
	private Texture2D 					pFailed_;
	private Rect 						rFailed_;
	private Texture2D 					pCauseOfFailure_;
	private Rect 						rCOFRect_;
	private GUIStyle 					pBalloon_;
	private GUIStyle 					pSpeech_;
	private Rect 						rBalloon_;
	private Rect 						rSpeech_;
	private Texture2D					pRain_;
	private Rect 						rRain_;
	private Texture2D 					pNPCBG_;
	private Texture2D 					pNPC_;
	private Rect 						rNPCBG_;
	private Rect 						rNPC_;
	private GUIStyle 					pPlayerName_;
	private GUIStyle 					pTip_;
	private Rect 						rPlayerName_;
	private Rect 						rTip_;
	private Rect 						rEnchant_;
	private Rect 						rShop_;
	private Rect 						rReplay_;
	private string 						sFailedReason_;
	/// <summary>
	/// The head bone; drawUI places the speech balloon next to it every frame.
	/// </summary>
	private Transform					pHead_;

	public bool 						bCanRetry_;
	public bool 						bCanRecommend_;
	/// <summary>
	/// These keep recommend, material shop and retry from each being opened more than once.
	/// </summary>
	private bool						bRetryPopupAdded_;
	private bool						bRecommendPopupAdded_;
	private bool						bNeedOpenMaterialShop_;
	private bool						bMaterialShopPopupAdded_;


	private string						sText_ = string.Empty;
	/// <summary>
	/// The title and cause text slide down from -50 to 0 while fading in from 0.
	/// </summary>
	private float						fTextOffsetY_ = -50;
	private float						fTextAlpha_ = 0;

	/// <summary>
	/// The rain starts at 0.6 alpha and eases toward 0.7.
	/// </summary>
	private float 						fRainOffsetY_ = -50f;
	private float 						fRainAlpha_ = 0.6f;

	public override void init(SceneID iID)
	{
		shared = this;

		base.init(iID);

		fTime_ = 0;

		SFXManager.shared.play(SFXKey.eFishingFailed);

		PlayerManager.shared.cancelRetryFish();

		pFish_ = CurrBait.shared.pFish_;

		checkRetryPopup();
		// The recommend check must come before checkMaterialShop, which is skipped when a
		// recommendation is possible.
		checkRecommendItem();
		checkMaterialShop();

		bRetryPopupAdded_ = false;
		bRecommendPopupAdded_ = false;
		bMaterialShopPopupAdded_ = false;

		sText_ = GUIManager.GetText("text_failed_fishing") + "\n";
		// The fish name is coloured by grade.
		if (pFish_.data.iFishGrade_ == FishGrade.eNormal)
			{ sText_ += "<color=#000000ff>"; }
		else if (pFish_.data.iFishGrade_ == FishGrade.eHard)
			{ sText_ += GUIManager.cAdvanced; }
		else if (pFish_.data.iFishGrade_ == FishGrade.eSemiBoss)
			{ sText_ += "<color=#00c6ffff>"; }
		else if (pFish_.data.iFishGrade_ == FishGrade.eBoss)
			{ sText_ += "<color=#b933ffff>"; }
		else if (pFish_.data.iFishGrade_ == FishGrade.eRare)
			{ sText_ += "<color=#ff8a00ff>"; }
		else if (pFish_.data.iFishGrade_ == FishGrade.eEvent)
			{ sText_ += GUIManager.cEventFish; }
		sText_ += GUIManager.GetText(pFish_.data.sName_);
		sText_ += "</color>";

		pFailed_ = getTexture("img_ingame_fishfail_title");

		Hashtable pHash = pFish_.getInfo();

		// Hooking causes use 92-high images and the others 42-high, matching the rect heights in
		// setRects. Each cause also adds its reason key to the fish info hash.
		if (iCause_ == CauseOfFailure.eHookingTimeout)
		{
			pCauseOfFailure_ = getTexture("fail_text_cham_notouch_622x92");                                             
			pHash.Add("sFailedReason", "hook_timeover");
		}
		else if (iCause_ == CauseOfFailure.eHookingNone)
		{
			pCauseOfFailure_ = getTexture("fail_text_cham_none_touch_622x92");                                             
			pHash.Add("sFailedReason", "hook_none");
		}
		else if (iCause_ == CauseOfFailure.eTensionHigh)
		{
			pCauseOfFailure_ = getTexture("fail_text_tenshion_max_622x42");
			pHash.Add("sFailedReason", "tension_high");
		}
		else if (iCause_ == CauseOfFailure.eTensionLow)
		{
			pCauseOfFailure_ = getTexture("fail_text_tenshion_min_622x42");                                             
			pHash.Add("sFailedReason", "tension_low");
		}
		else if (iCause_ == CauseOfFailure.eLineRelease)
		{
			pCauseOfFailure_ = getTexture("fail_text_line_max_622x42");                                             
			pHash.Add("sFailedReason", "line_release");
		}
		else if (iCause_ == CauseOfFailure.eFishingTimeout)
		{
			pCauseOfFailure_ = getTexture("fail_text_time_622x42");
			pHash.Add("sFailedReason", "time_out");
		}
		else
		{
			pCauseOfFailure_ = getTexture("fail_text_time_622x42");
			pHash.Add("sFailedReason", "etc");
		}

		if (FishingScene.shared != null)
		{
			pHash.Add("sFightingInfo", FishingScene.shared.sFightingInfo_);
			// Cleared after copying so a later failure does not report this fight again.
			FishingScene.shared.sFightingInfo_ = string.Empty;
		}

		StatManager.shared.updateValue("failed_fishing", 1, true);

		pBalloon_ = getTexStyle("img_ingame_failalert_bg", new RectOffset(20, 10, 0, 0));
		pSpeech_ = getFontStyle("Nanum", 18, GUIManager.ColorFromHex("333333"), TextAnchor.MiddleCenter, true);

		pRain_ = getTexture("img_ingame_fishfail_rain");
		pNPCBG_ = getTexture("img_ingame_fishfail_npcbg_big");
		pNPC_ = getTexture("img_ingame_fishfail_npc");
		pPlayerName_ = getFontStyle("Nanum", 36, GUIManager.ColorFromHex("ffdd20"), TextAnchor.UpperLeft, true);
		pTip_ = getFontStyle("Nanum", 20, Color.white, TextAnchor.UpperLeft, true);
		pTip_.wordWrap = true;

		// The stronger failure animation plays when the fish level is at least the player's real
		// level and its size is big or above.
		if (pFish_.fLevel_ >= PlayerManager.shared.iLevel_.iRealValue && pFish_.iFishSize_ >= FishSize.eBig)
			{ CharacterManager.shared.setState(CharacterState.eFailed2); }
		else
			{ CharacterManager.shared.setState(CharacterState.eFailed1); }

		pHead_ = Ex.FindChild(CharacterManager.shared.pCharacter_.transform, "Bip01 HeadNub");

		// The text keyed by the cause name holds '$'-separated variants. The integer Random.Range
		// excludes its upper bound, so the index always falls inside the array.
		string[] sCOFs = GUIManager.GetText("text_" + iCause_.ToString()).Split('$');
		int iIndex = Random.Range(0, sCOFs.Length);
		if (PlayerManager.shared.isTreasureTutorial())
			{ sFailedReason_ = GUIManager.GetText("treasure_tutorial_fishing_failed"); }
		else
			{ sFailedReason_ = sCOFs[iIndex]; }

		bAllowEscape_ = true;

		StatManager.shared.sendStatInfo("fishing_count");
	}

	public override void setRects()
	{
		base.setRects();

		if (iCause_ == CauseOfFailure.eHookingTimeout || iCause_ == CauseOfFailure.eHookingNone)
			{ rCOFRect_ = GUIManager.GetRectAResize(-311, 230, 622, 92, Anchor.eUC); }
		else
			{ rCOFRect_ = GUIManager.GetRectAResize(-311, 230, 622, 42, Anchor.eUC); }

		rFailed_ = GUIManager.GetRectAResize(-230, 60, 460, 166, Anchor.eUC);

		rBalloon_ = GUIManager.GetRectAResize(0, 0, 240, 68, Anchor.eUL);
		// The speech rect is the balloon rect made 30 narrower; drawUI shifts it 20 to the right
		// of the balloon.
		rSpeech_ = rBalloon_;
		rSpeech_.width = rSpeech_.width - GUIManager.GetX(30, Anchor.eUL);

		rRain_ = new Rect(0,0,Screen.width,Screen.height);
		rNPCBG_ = GUIManager.GetRectAResize(0, -324, 640, 324, Anchor.eLL);
		// Both backdrop widths are stretched to the full screen.
		rNPCBG_.width = Screen.width;
		rNPC_ = GUIManager.GetRectAResize(-320, -324, 310, 324, Anchor.eLC);
		rTip_ = GUIManager.GetRectAResize(-8, -220, 298, 36, Anchor.eLC);
		rPlayerName_ = GUIManager.GetRectAResize(-8, -265, 298, 36, Anchor.eLC);
		// The single tutorial button spans both buttons below it: shop covers -8 to 136, retry 146
		// to 290, so together -8 to 290, which is a width of 298.
		rEnchant_ = GUIManager.GetRectAResize(-8, -114, 298, 84, Anchor.eLC);
		rShop_ = GUIManager.GetRectAResize(-8, -114, 144, 84, Anchor.eLC);
		rReplay_ = GUIManager.GetRectAResize(146, -114, 144, 84, Anchor.eLC);
	}

	public override void release()
	{
		base.release();
	}

	public override void draw()
	{
		bIsPopup_ = false;
		base.draw();
		bIsPopup_ = true;

		drawUI();
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable();

		drawUI();
	}

	private void checkRetryPopup()
	{
		bCanRetry_ = PlayerManager.shared.canRetryLastFish(pFish_);
	}

	private void checkRecommendItem()
	{
		if (!PlayerManager.shared.isTreasureTutorial())
			{ bCanRecommend_ = PlayerManager.shared.pRecommendedItemMgr_.checkRecommendRate(); }
	}

	private void checkMaterialShop()
	{
		// The material shop is offered only when no recommendation is pending.
		if (bCanRecommend_)
		{
			bNeedOpenMaterialShop_ = false;
			return;
		}

		bNeedOpenMaterialShop_ = PlayerManager.shared.pMaterialShopMgr_.checkMaterialShop(pFish_);
	}

	private void drawUI()
	{
		preProcess(TransitionKind.eAlphaScale);

		if (fTime_ > 0.5f)
		{
			// Eases toward 0 by a fraction of the remaining distance each frame. At 60 fps the
			// first step moves -50 by 50 × 2/60 ≈ 1.67, to about -48.3.
			fRainOffsetY_ += (0 - fRainOffsetY_) * Time.deltaTime * 2;
			fRainAlpha_ += (0.7f - fRainAlpha_) * Time.deltaTime;

			Rect rRain = rRain_;
			rRain.y += fRainOffsetY_;

			Color pOldColor = GUI.color;
			// GUI.color is multiplied and then restored so later drawing is not faded.
			GUI.color *= new Color(1,1,1,fRainAlpha_);
			GUI.DrawTexture(rRain, pRain_);
			GUI.color = pOldColor;
		}

		if (fTime_ > 0.2f)
		{
			fTextOffsetY_ += (0 - fTextOffsetY_) * Time.deltaTime * 2;
			fTextAlpha_ += (1 - fTextAlpha_) * Time.deltaTime;

			Rect rFailed = rFailed_;
			rFailed.y += fTextOffsetY_;
			Rect rCOFRect = rCOFRect_;
			rCOFRect.y += fTextOffsetY_;

			Color pOldColor = GUI.color;
			GUI.color *= new Color(1,1,1,fTextAlpha_);
			GUI.DrawTexture(rFailed, pFailed_);
			GUI.DrawTexture(rCOFRect, pCauseOfFailure_);
			GUI.color = pOldColor;
		}

		Vector3 tempV = CameraManager.shared.camera.WorldToScreenPoint(pHead_.position);
		// WorldToScreenPoint measures y from the bottom, while GUI measures y from the top, so y
		// is flipped here. The balloon then sits 70 to the right of the head.
		tempV.y = Screen.height - tempV.y;
		rBalloon_.x = tempV.x + GUIManager.GetX(70, Anchor.eUL);
		rBalloon_.y = tempV.y;
		rSpeech_.x = rBalloon_.x + GUIManager.GetX(20, Anchor.eUL);
		rSpeech_.y = tempV.y;

		if (fTime_ > 0)
		{
			GUI.Box(rBalloon_, string.Empty, pBalloon_);
			GUI.Label(rSpeech_, sText_, pSpeech_);
		}

		GUI.DrawTexture(rNPCBG_, pNPCBG_);
		GUI.DrawTexture(rNPC_, pNPC_);

		LabelShadow(rPlayerName_, GUIManager.GetText("text_sir", PlayerManager.shared.sNickname_), pPlayerName_);
		LabelShadow(rTip_, sFailedReason_, pTip_);

		if (fTime_ > 2.5f)
		{
			// At treasure tutorial fishing count 1 there is one wide button, which moves the count
			// to 2. Otherwise the shop button opens the inventory in enchant mode, and retry
			// simply returns to standby.
			if (PlayerManager.shared.isTreasureTutorialFishingCount(1))
			{
				if (CommonButton(rEnchant_, GUIManager.GetText("do_reinforce"), Btn.eB01, bIsPopupOn_))
				{
					PlayerManager.shared.iTreasureTutorialFishingCount_ = 2;
					SFXManager.shared.play(SFXKey.eMenuOK);
					hide();
					FishingManager.shared.setState(FishingState.eStandby);
				}

				if (PlayerManager.shared.isTreasureTutorial())
					{ QuestManager.shared.drawArrow(rEnchant_); }
			}
			else
			{
				if (CommonButton(rShop_, GUIManager.GetText("do_reinforce"), Btn.eB02, bIsPopupOn_))
				{
					SFXManager.shared.play(SFXKey.eMenuOK);
					hide();
					FishingManager.shared.setState(FishingState.eStandby);
					InventoryScene.bLoadEnchantScene_ = true;
					SceneManager.shared.loadSceneOnMainThread(SceneID.eInventory);
				}

				if (CommonButton(rReplay_, GUIManager.GetText("text_retry"), Btn.eB01, bIsPopupOn_))
				{
					SFXManager.shared.play(SFXKey.eMenuOK);
					hide();
					FishingManager.shared.setState(FishingState.eStandby);
				}
			}
		}

		postProcess(TransitionKind.eAlphaScale);
	}

	public override void update(float fTime)
	{
		base.update(fTime);
		fTime_ += fTime;

		// Adding 10 jumps past every timed stage in drawUI and the 2.5 s gate below.
		if (fTime_ > 1 &&
			InputManager.GetTouchCount() > 0)
		{
			fTime_ = fTime_ + 10;
		}

		// The else-if chain opens at most one popup per frame. The recommend and material shop
		// flags are cleared after use, so a retry popup can follow on later frames.
		if (fTime_ > 2.5f &&
			!PlayerManager.shared.isTreasureTutorial() &&
			!SceneManager.shared.hasWarningPopup())
		{
			if (bCanRecommend_)
			{
				if (!bRecommendPopupAdded_)
				{
					PlayerManager.shared.pRecommendedItemMgr_.recommend();
					bRecommendPopupAdded_ = true;
				}
				bCanRecommend_ = false;
			}
			else if (bNeedOpenMaterialShop_)
			{
				if (!bMaterialShopPopupAdded_)
				{
					PlayerManager.shared.pMaterialShopMgr_.recommend();
					bMaterialShopPopupAdded_ = true;
				}
				bNeedOpenMaterialShop_ = false;
			}
			else if (bCanRetry_ &&
				!bRetryPopupAdded_ &&
				AreaManager.pCurrArea_.iID_ != 12)		//학교에서는 팝업 안 뜬다
			{
				SceneManager.shared.addPopupOnMainThread(SceneID.eRetryPopup, true);
				bRetryPopupAdded_ = true;
			}
		}
	}
}
