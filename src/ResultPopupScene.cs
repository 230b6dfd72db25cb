/*
 * Shows the result popup for the fish on the current bait and runs the steps that follow the
 * catch. init reads that fish, builds its texts, and records ranking and boss-quest progress. It
 * also notes whether drop items or a material shop offer are pending. update advances fTime_,
 * which reveals the drawing step by step, and starts the gold reward for new or record catches.
 * From four seconds on, update calls checkPopups every frame, and the two bottom buttons stay
 * disabled at least until checkPopups reaches its last step.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultPopupScene : UIScene
{
	Fish pFish_;
	/// <summary>
	/// Seconds since init, summed from the update argument, plus 2 s for each frame with a touch
	/// after 0.3 s. drawUI and drawFishInfo compare it against fixed thresholds to reveal each
	/// element.
	/// </summary>
	float fTime_;
	
	Texture2D pBG_;
	Rect rBG_;

	Texture2D pResult_;
	Rect rResult_;
	
	Texture2D pStamp_;
	Rect rStamp_;

	GUIStyle pFishName_;
	Rect rFishName_;

	Texture2D pEffect_;
	Rect rEffect_;
	
	GUIStyle pFishInfoBG_;
	Rect rFishInfoBG_;
	
	GUIStyle pInfoDesc_;
	Rect rInfoDesc_;

	GUIStyle pRelease_;
	GUIStyle pNet_;
	
	Rect rRelease_;
	Rect rNet_;

	string sPoint_;
	string sExp_;
	
	string sLength_, sWeight_;

	/// <summary>
	/// Coin sprites of the gold burst: addGoldEffect adds ten, and updateGoldEffect removes each
	/// one once its update reports that its one-second life is over.
	/// </summary>
	List<GoldRect> pGoldRects_ = new List<GoldRect>();
	Texture2D pGold_;
	GUIStyle pGoldText_;
	
	Texture2D pIndicator_;
	Texture2D pCurtain_;
	
	/// <summary>
	/// Set only when checkPopups reaches its final branch; until then both bottom buttons are
	/// disabled.
	/// </summary>
	bool bCheckPopupCompleted_;
	/// <summary>
	/// Whether the catch carries drop items; checkPopups clears it as it opens the reward popup, so
	/// that popup is opened once.
	/// </summary>
	bool bHaveDropItems_;
	bool bNeedOpenMaterialShop_;
	
	/// <summary>
	/// Guards the one-time stats and fishbook-completion work in checkPopups, which runs every
	/// frame after four seconds.
	/// </summary>
	bool bQuestComplete_;

	bool bGoldRewardAdded_;

	public static int iMyCompRank_;
	
	float fGoldTextTime_;
	string sGoldText_;
	Rect cGoldTextRect_;
	float fGoldTextVelY_;
	
	Rect rGradeStamp_;
	Dictionary<FishGrade, Texture2D> pGradeStamp_ = new Dictionary<FishGrade, Texture2D>();

	Rect rFish_;
	
	/// <summary>
	/// Quest 9 tutorial flags from checkTutorial: whether the right fish was caught, and whether it
	/// reached eBig. The release arrow shows only while the fish is smaller than eBig.
	/// </summary>
	bool bQuest9_1_;
	bool bSize9_1_;
	
	public static ResultPopupScene shared = null;
	
	public override void init(SceneID iID)
	{
		// 씬 정보 갱신
		pFish_ = CurrBait.shared.pFish_;
		
		shared = this;
		
		base.init(iID);
		
		Rain.SetActive(false);
		Snow.SetActive(false);
		
		fTime_ = 0;
		
		// BG Loading
		CharacterManager.shared.showBG();
		
		// Textures Loading
		pBG_ = getTexture("result_bg_micro");
		pEffect_ = getTexture("result_line");

		// A new catch takes precedence over a new record; setRects picks the matching banner
		// height in the same order.
		if (pFish_.bIsNew_)
			pResult_ = getTexture("img_ingame_firstget");
		else if (pFish_.bIsNewRecord_)
			pResult_ = getTexture("img_ingame_newrecord");
		else
			pResult_ = getTexture("img_ingame_result");
		
		// A size stamp exists only for eBig, eHuge or eGiant in normal or hard areas, with the _h
		// textures used in hard areas. A null stamp makes drawUI skip both the stamp and the
		// emblem effects.
		if (AreaManager.pCurrArea_.iAreaLevel_ == AreaLevel.eNormal)
		{
			if (pFish_.iFishSize_ == FishSize.eBig)
				pStamp_ = getTexture("stamp_eBig");
			else if (pFish_.iFishSize_ == FishSize.eHuge)
				pStamp_ = getTexture("stamp_eHuge");
			else if (pFish_.iFishSize_ == FishSize.eGiant)
				pStamp_ = getTexture("stamp_eGiant");
			else
				pStamp_ = null;
		}
		else if (AreaManager.pCurrArea_.iAreaLevel_ == AreaLevel.eHard)
		{
			if (pFish_.iFishSize_ == FishSize.eBig)
				pStamp_ = getTexture("stamp_eBig_h");
			else if (pFish_.iFishSize_ == FishSize.eHuge)
				pStamp_ = getTexture("stamp_eHuge_h");
			else if (pFish_.iFishSize_ == FishSize.eGiant)
				pStamp_ = getTexture("stamp_eGiant_h");
			else
				pStamp_ = null;
		}
		else
		{
			pStamp_ = null;
		}

		// Styles Loading
		pFishName_ = getFontStyle("Nanum", 56, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleRight, true);
		
		pFishInfoBG_ = getTexStyle("result_bonusbg");
		
		rBG_ = GUIManager.GetRectAResize(0, -724, 680, 724, Anchor.eLL);
		rBG_.width = Screen.width;
		
		pInfoDesc_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleRight, true);

		pRelease_ = getStyle("btn_ingame_fail", new RectOffset(10, 10, 0, 0), "Nanum", 30, Color.white, TextAnchor.MiddleCenter);
		pNet_ = getStyle("btn_ingame_orange", new RectOffset(10, 10, 0, 0), "Nanum", 30, Color.white, TextAnchor.MiddleCenter);
		
		pGold_ = getTexture("img_luckydraw_ico_gold");

		pGoldText_ = getFontStyle("Nanum", 40, Color.white, TextAnchor.MiddleRight, true);
		
		// Desc Loading
		sPoint_ = GUIManager.cGold + pFish_.point.ToString("#,##0") + GUIManager.cEnd + " <color=#fe3000>Point" + GUIManager.cEnd;

        // Base exp raised by the player's percentage bonus: 100 exp with a bonus of 20 gives 100 ×
        // 1.2 = 120.
        float fResultExp = pFish_.iEXP_.iViewValue * (1 + PlayerManager.shared.fBonusExpAdv_.fRealValue * 0.01f);
		// A positive area bonus is shown on a second line computed from the already boosted value,
		// so 10 percent of 120 adds + 12.
		if (AreaManager.pCurrArea_.getExpBonus() > 0)
        {
            float fExpBonusValue = fResultExp * (AreaManager.pCurrArea_.getExpBonus() * 0.01f);
            sExp_ = GUIManager.cGold + fResultExp.ToString("#,##0") + GUIManager.cEnd + "\n+ " +
                         GUIManager.cGold + fExpBonusValue.ToString("#,##0") + GUIManager.cEnd + " <color=#89f200>Exp" + GUIManager.cEnd;
        }
        else
        {
			sExp_ = GUIManager.cGold + fResultExp.ToString("#,##0") + GUIManager.cEnd + " <color=#89f200>Exp" + GUIManager.cEnd;
        }

		sLength_ = pFish_.fLength_.ToString("#,##0.##") + " <color=#00d7fe>cm" + GUIManager.cEnd;
		// Weight is scaled by 0.001 and labeled kg, so 2500 shows as 2.5 kg; the format drops a
		// zero fraction.
		sWeight_ = (pFish_.fWeight_ * 0.001f).ToString("#,##0.##") + " <color=#00d7fe>kg" + GUIManager.cEnd;
		
		pIndicator_ = getTexture("loading_02_1frame");
		pCurtain_ = getTexture("curtain");
		
		sGoldText_ = "+" + GUIManager.cGold + pFish_.iCatchNewGold_.ToString("###,##0") + GUIManager.GetText("gold") + GUIManager.cEnd;
		
		// checkMaterialShop reads the flag that checkDropItem sets, so this order must stay.
		checkDropItem();
		checkMaterialShop();
		checkTutorial();
		
		checkBossQuest();
		if (!PlayerManager.shared.isTreasureTutorial())
		{
			// set my ranking
			RankingManager.shared.needRefreshAll();
			// Fish point goes to score slots 0, 3 and 6, and a count of one goes to slots 1, 4 and
			// 7. refresh comes before sendRanking, which iterates pScores_.
			RankingManager.shared.setScore(0, (int)pFish_.point);
			RankingManager.shared.setScore(1, 1);
			RankingManager.shared.setScore(3, (int)pFish_.point);
			RankingManager.shared.setScore(4, 1);
			RankingManager.shared.setScore(6, (int)pFish_.point);
			RankingManager.shared.setScore(7, 1);
			RankingManager.shared.refresh();
			
			sendRanking();

			// Today's rally fish caught in rally time scores for the rally.
			if (RallyManager.shared.isRallyTime() && RallyManager.shared.isRallyFish(pFish_.data))
				RallyManager.shared.addCompPoint((int)pFish_.point);
		}
		
		// Every FishGrade has its stamp for drawUI.
		// Add would throw if init ran twice on this instance.
		pGradeStamp_.Add(FishGrade.eNormal, getTexture("result_fishgrade_c_normal"));
		pGradeStamp_.Add(FishGrade.eHard, getTexture("result_fishgrade_b_hard"));
		pGradeStamp_.Add(FishGrade.eSemiBoss, getTexture("result_fishgrade_a_semiboss"));
		pGradeStamp_.Add(FishGrade.eBoss, getTexture("result_fishgrade_s_boss"));
		pGradeStamp_.Add(FishGrade.eRare, getTexture("result_fishgrade_ss_rare"));
		pGradeStamp_.Add(FishGrade.eEvent, getTexture("result_fishgrade_ev_event"));
		
		bAllowEscape_ = true;
	}
	
	/// <summary>
	/// Banner heights differ per texture; the effect line is widened to the full screen width, like
	/// the background in init.
	/// </summary>
	public override void setRects()
	{
		base.setRects();

		if (pFish_.bIsNew_)
			rResult_ = GUIManager.GetRectAResize(20, 60, 400, 82, Anchor.eUL);
		else if (pFish_.bIsNewRecord_)
			rResult_ = GUIManager.GetRectAResize(20, 60, 400, 78, Anchor.eUL);
		else
			rResult_ = GUIManager.GetRectAResize(20, 60, 400, 125, Anchor.eUL);
		
		rStamp_ = GUIManager.GetRectAResize(-272, -605, 227, 227, Anchor.eLR);
		rGradeStamp_ = GUIManager.GetRectAResize(-118, -475, 103, 84, Anchor.eLR);
		
		rFishName_ = GUIManager.GetRectAResize(-700, -367, 674, 42, Anchor.eLR);

		rEffect_ = GUIManager.GetRectAResize(0, 0, 640, 400, Anchor.eUL);
		rEffect_.width = Screen.width;
		
		rFishInfoBG_ = GUIManager.GetRectAResize(-450, -310, 422, 186, Anchor.eLR);
		
		rInfoDesc_ = GUIManager.GetRectAResize(-500, -310, 460, 30, Anchor.eLR);
		
		rRelease_ = GUIManager.GetRectAResize(20, -104, 294, 84, Anchor.eLL);
		// The release button fills the left half minus a margin. The net button copies it and
		// starts just right of center, so both buttons share size and height.
		rRelease_.width = Screen.width * 0.5f - GUIManager.GetX(23, Anchor.eUL);
		
		rNet_ = rRelease_;
		rNet_.x = Screen.width * 0.5f + GUIManager.GetX(3, Anchor.eUL);
		
		rFish_.x = GUIManager.GetX(0, Anchor.eUL);
		rFish_.y = GUIManager.GetX(200, Anchor.eUL);
		rFish_.width = Screen.width;
		rFish_.height = Screen.height - GUIManager.GetY(500, Anchor.eUL);
	}
	
	// Stand-in for the ranking server: the catch goes to the player's local boards.
	private void sendRanking()
	{
		foreach (KeyValuePair<int, int> pScore in RankingManager.shared.pScores_)
			RankingManager.shared.updateRank(pScore.Key, pScore.Value);
		// Also submits the point and fish name once per period below eMax, to index period × 3 +
		// eKing; period 1, for example, uses 3 + eKing.
		for (int iPeriod = 0; iPeriod < (int)RankingPeriod.eMax; iPeriod++)
			RankingManager.shared.updateRank(iPeriod * 3 + (int)RankingKind.eKing, (int)pFish_.point, pFish_.data.sName_);
	}
	
	/// <summary>
	/// Undoes init: restores rain and snow, hides any emblem effect that drawUI started, and
	/// refreshes fishbook data after the base release.
	/// </summary>
	public override void release()
	{
		Rain.SetActive(true);
		Snow.SetActive(true);

		EffectManager.shared.hideEffect("effect_emblem_bronze");
		EffectManager.shared.hideEffect("effect_emblem_silver");
		EffectManager.shared.hideEffect("effect_emblem_gold");
		
		base.release();
		
		FishbookManager.shared.refreshData();
	}
	
	private void checkBossQuest()
	{
		foreach (BossQuest data in DataManager.shared.pBossQuestDatas_.Values)
		{
			data.getFish(pFish_.data.sName_, 1);
		}
	}
	
	private void checkDropItem()
	{
		bHaveDropItems_ = pFish_.bhaveDropItems_;
	}
	
	private void checkMaterialShop()
	{
		if (bHaveDropItems_)
		{
			// 드랍 아이템이 있으면 상점 오픈하지 않음
			bNeedOpenMaterialShop_ = false;
		}
		else
		{
			bNeedOpenMaterialShop_ = PlayerManager.shared.pMaterialShopMgr_.checkMaterialShop(pFish_);
		}
	}
	
	public override void draw()
	{
		// base.draw runs with bIsPopup_ cleared, and the flag is set again before this popup's own
		// UI is drawn.
		bIsPopup_ = false;
		
		base.draw();
		
		bIsPopup_ = true;
		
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
	
	private void drawUI()
	{	
		// draw bg
		GUI.DrawTexture(rBG_, pBG_);
		GUI.DrawTexture(rEffect_, pEffect_);
		GUI.DrawTexture(rResult_, pResult_);

		drawFishInfo();
		
		// stamp
		if (fTime_ > 0.4f && pStamp_ != null)
		{
			Matrix4x4 tempMatrix = GUI.matrix;
			// The stamp slams in: scale 4 at 0.4 s, 4 − 0.1 × 15 = 2.5 at 0.5 s, and clamped to 1
			// from 0.6 s on.
			float fScale = Mathf.Max(1, 4 - (fTime_ - 0.4f) * 15);

			GUIUtility.ScaleAroundPivot(new Vector2(fScale, fScale), rStamp_.center);

			GUI.DrawTexture(rStamp_, pStamp_);
			
			// Each frame the matching emblem effect is started unless it is already showing;
			// release hides all three.
			if (pFish_.iFishSize_ == FishSize.eBig)
			{
				if (!EffectManager.shared.isShowingEffect("effect_emblem_bronze"))
				    EffectManager.shared.showEffect("effect_emblem_bronze");
			}
			else if (pFish_.iFishSize_ == FishSize.eHuge)
			{
				if (!EffectManager.shared.isShowingEffect("effect_emblem_silver"))
				    EffectManager.shared.showEffect("effect_emblem_silver");
			}
			else if (pFish_.iFishSize_ == FishSize.eGiant)
			{
				if (!EffectManager.shared.isShowingEffect("effect_emblem_gold"))
				    EffectManager.shared.showEffect("effect_emblem_gold");
			}
			
			GUI.matrix = tempMatrix;
        }
		
		if (fTime_ > 0.6f)
		{
			GUI.DrawTexture(rGradeStamp_, pGradeStamp_[pFish_.data.iFishGrade_]);
		}
		
		drawGoldEffect();
		
		drawBottomBtn();
	}
	
	private void drawFishInfo()
	{
		// draw Fish Info BG
		GUI.Box(rFishInfoBG_, string.Empty, pFishInfoBG_);
		
		// draw fish Name
		if (fTime_ > 0.2f)
			LabelShadow(rFishName_, GUIManager.cFishGradeB[pFish_.data.iFishGrade_] +
							GUIManager.GetText(pFish_.data.sName_) + GUIManager.cEnd, pFishName_);

		// draw info desc
		Rect rTemp = rInfoDesc_;
		
		// rTemp steps down by 5, 40, 45 and 52 scaled units whether or not a row is visible yet.
		// Each row therefore keeps a fixed place while the rows appear at 0.8, 1.0, 1.2 and 1.4 s.
		rTemp.y += GUIManager.GetY(5, Anchor.eUL);
		if (fTime_ > 0.8f)
        	LabelShadow(rTemp, sLength_, pInfoDesc_);
		rTemp.y += GUIManager.GetY(40, Anchor.eUL);
		
		if (fTime_ > 1.0f)
        	LabelShadow(rTemp, sWeight_, pInfoDesc_);
		rTemp.y += GUIManager.GetY(45, Anchor.eUL);

		if (fTime_ > 1.2f)
		{
			Matrix4x4 tempMatrix = GUI.matrix;
			// The exp and point rows shrink from scale 4 to 1 over 0.2 s around their row center,
			// like the stamp.
			float fScale = Mathf.Max(1, 4f - (fTime_ - 1.2f) * 15);
			
			GUIUtility.ScaleAroundPivot(new Vector2(fScale, fScale), rTemp.center);				
        	LabelShadow(rTemp, sExp_, pInfoDesc_);
			GUI.matrix = tempMatrix;
		}
		
		rTemp.y += GUIManager.GetY(52, Anchor.eUL);

		if (fTime_ > 1.4f)
		{
			Matrix4x4 tempMatrix = GUI.matrix;
			float fScale = Mathf.Max(1, 4 - (fTime_ - 1.4f) * 15);
			
			GUIUtility.ScaleAroundPivot(new Vector2(fScale, fScale), rTemp.center);
        	LabelShadow(rTemp, sPoint_, pInfoDesc_);
			GUI.matrix = tempMatrix;
		}
	}

	private void drawNextTarget()
	{
		
	}

	private void drawIndicator()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), pCurtain_);

        Matrix4x4 tempMatrix = GUI.matrix;
        GUIUtility.RotateAroundPivot(iAngle, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		
        GUI.DrawTexture(GUIManager.GetRectAResize(-32, -32, 64, 64, Anchor.eMC), pIndicator_);
        
		GUI.matrix = tempMatrix;
	}
	
	private void drawBottomBtn()
	{
		// True only after 1 s, with no popup open, and once checkPopups has finished; both buttons
		// are disabled while it is false.
		bool bLockCond = fTime_ > 1.0f && !bIsPopupOn_ && bCheckPopupCompleted_;
		
		Color originalColor = GUI.color;
		// In the treasure tutorial, release is dimmed and disabled while an arrow points at the
		// net button.
		if (PlayerManager.shared.isTreasureTutorial())
			GUI.color *= GUIManager.cDarkDisabledBtn_;
		
		if (ButtonShadow(rRelease_, GUIManager.GetText("text_button_release"), pRelease_, !bLockCond || PlayerManager.shared.isTreasureTutorial()))
		{
			// checkPopups returns true only when a warning popup is present, and the click then
			// does nothing further.
			if (checkPopups())
				return;
			
			// When PlayerManager reports a difference from the released fish, a warning popup
			// opens instead of an immediate release.
			if (PlayerManager.shared.isDiffWithReleasedFish(CurrBait.shared.pFish_))
			{
				WarningPopupScene.iState_ = WarningState.eDifferentFishWarning;
				SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
			}
			else
			{
				releaseFish();
			}
		}
		
		GUI.color = originalColor;
		
		if (bQuest9_1_ && !bSize9_1_)
		{
			QuestManager.shared.drawArrow(rRelease_);
		}
		
		if (ButtonShadow(rNet_, GUIManager.GetText("text_button_tokeepnet"), pNet_, !bLockCond))
		{
			if (checkPopups())
				return;
			
			toNet();
		}
		
		
		if (QuestManager.shared.isCurrQuest(2) && AreaManager.IsCurrArea("kr_01"))
		{
			QuestManager.shared.drawArrow(rNet_);
		}
		
		if (PlayerManager.shared.isTreasureTutorial())
		{
			QuestManager.shared.drawArrow(rNet_);
		}
	}
	
	private void checkTutorial()
	{
		bQuest9_1_ = false;
		bSize9_1_ = false;
		
		// The flags are set only for fish008 caught in kr_01 during quest 9, after its first two
		// challenges are done.
		if (QuestManager.shared.isCurrQuest(9) && AreaManager.IsCurrArea("kr_01") &&
			QuestManager.shared.didCompleteChallenge(9, 0) && QuestManager.shared.didCompleteChallenge(9, 1) &&
			pFish_.data.sName_ == "fish008")
		{
			bQuest9_1_ = true;
			bSize9_1_ = pFish_.iFishSize_ >= FishSize.eBig;
		}
	}
	
	int iAngle;
	float fAngleTime_;
	public override void update(float fTime)
	{
		base.update(fTime);
		
		fTime_ += fTime;
		
		fAngleTime_ += Time.deltaTime * 12;
		// fAngleTime_ gains 12 per second; truncating it and multiplying by 30 gives 30-degree
		// steps, so 5.7 gives 150. Subtracting 12 wraps it after a full turn.
		iAngle = ((int)fAngleTime_) * 30;
		
		if (fAngleTime_ > 12)
		{
			fAngleTime_ -= 12;
		}
		
		// Each frame with a touch after 0.3 s adds 2 s, so a single such frame passes every reveal
		// threshold, the last of which is 1.4 s.
		if (fTime_ > 0.3f)
		{
			if (InputManager.GetTouchCount() > 0)
			{
				fTime_ += 2f;
			}
		}

		// From four seconds on, checkPopups runs every frame. Its flags let the drop-item step and
		// the shop step each happen once, one per call, before the final branch.
		if (fTime_ > 4)
		{
			checkPopups();
		}

		if (pFish_.bIsNew_ || pFish_.bIsNewRecord_)
		{
			// Grants the new-catch gold once, at 1 s; addGoldEffect sets bGoldRewardAdded_, which
			// closes this branch.
			if (!bGoldRewardAdded_ && fTime_ > 1)
			{
				addGoldEffect();
				PlayerManager.shared.updateGold(pFish_.iCatchNewGold_.iRealValue, string.Empty, false, true);
			}
		}

		if (bGoldRewardAdded_)
		{
			updateGoldEffect();
		}
		
		// The fish turns only on the frame a single touch begins inside rFish_, and only after the
		// camera zoom is done. It turns by half the horizontal drag delta, with the sign flipped.
		if (!bIsPopupOn_ && CharacterManager.shared.bZoomInDone_ && InputManager.GetTouchCount() == 1)
		{
		    if (InputManager.GetTouchPhase(0) == TouchPhase.Began)
			{
		        Vector3 vPos = InputManager.GetTouchScreenPosition(0);
				if (rFish_.Contains(vPos))
				{
					Vector3 vDiff = InputManager.GetCommonDelta();
					CurrBait.shared.rotateAroundY(-vDiff.x * 0.5f);
				}
			}
		}
	}

	void addGoldEffect()
	{
		fGoldTextTime_ = 0;
		
		bGoldRewardAdded_ = true;
		// Ten coins start from one rect right of the middle; each coin picks its own random
		// sideways push in its constructor.
		int iCount = 10;
		
		for (int i = 0; i < iCount; i++)
		{
			pGoldRects_.Add(new GoldRect(GUIManager.GetRectAResize(-150, 233, 50, 50, Anchor.eMR)));
		}

		cGoldTextRect_ = GUIManager.GetRectAResize(-520, 193, 500, 40, Anchor.eMR);
		
		fGoldTextVelY_ = GUIManager.GetY(300, Anchor.eUL);
		
		SFXManager.shared.play(SFXKey.eUseMoney);
	}
	
	void updateGoldEffect()
	{
		fGoldTextTime_ += Time.deltaTime;
		
		// Iterates a copy, because removing from pGoldRects_ inside a foreach over that same list
		// would throw.
		List<GoldRect> pTemp = new List<GoldRect>(pGoldRects_);
		foreach (GoldRect rect in pTemp)
		{
			if (rect.update())
			{
				pGoldRects_.Remove(rect);
			}
		}
		pTemp.Clear();
		
		// Speed decays toward zero at rate 2 per second. Because y shrinks, the rect rises, and
		// the text slows to a stop.
		fGoldTextVelY_ += (0 - fGoldTextVelY_) * Time.deltaTime * 2;
		cGoldTextRect_.y -= fGoldTextVelY_ * Time.deltaTime;
	}
	
	void drawGoldEffect()
	{
		if (bGoldRewardAdded_)
		{
			// The text shows for 3 s: alpha rises over the first 0.2 s, stays full, then falls
			// from 1 at 2 s to 0 at 3 s. Coins keep drawing while any remain.
			if (fGoldTextTime_ <= 3.0f)
			{
				Color tempColor = GUI.color;
				if (fGoldTextTime_ < 0.2f)
				{
					GUI.color *= new Color(1, 1, 1, fGoldTextTime_ * 5f);
				}
				else if (fGoldTextTime_ > 2)
				{
					GUI.color *= new Color(1, 1, 1, 3f - fGoldTextTime_);
				}
				LabelStroked(cGoldTextRect_, sGoldText_, pGoldText_, Color.black, 1);
				GUI.color = tempColor;
			}
			
			foreach (GoldRect rect in pGoldRects_)
			{
				rect.draw(pGold_);
			}
		}
	}

	public void releaseFish()
	{
		StatManager.shared.sendStatInfo("releasebuff", CurrBait.shared.pFish_, 1);
		
		PlayerManager.shared.getBuff(CurrBait.shared.pFish_.data.sName_, 1);

		FishingManager.shared.setState(FishingState.eStandby);
		
		hide();
	}
	
	private void toNet()
	{
		PlayerManager.shared.addFish(CurrBait.shared.pFish_);
		FishingManager.shared.setState(FishingState.eStandby);
		
		// Each keep advances the treasure tutorial count by one, 0 to 1 to 2 to 3, and queues the
		// matching tutorial-step popup; other counts queue no popup.
		if (PlayerManager.shared.isTreasureTutorialFishingCount(0))
		{
			PlayerManager.shared.iTreasureTutorialFishingCount_ = 1;
			TreasureTutorialPopupScene.iTargetStep_ = TreasureTutorialStep.eSecondFishing;
			SceneManager.shared.addPopupOnMainThread(SceneID.eTreasureTutorialPopup, true);
		}
		else if (PlayerManager.shared.isTreasureTutorialFishingCount(1))
		{
			PlayerManager.shared.iTreasureTutorialFishingCount_ = 2;
			TreasureTutorialPopupScene.iTargetStep_ = TreasureTutorialStep.eWillEnchant;
			SceneManager.shared.addPopupOnMainThread(SceneID.eTreasureTutorialPopup, true);
		}
		else if (PlayerManager.shared.isTreasureTutorialFishingCount(2))
		{
			PlayerManager.shared.iTreasureTutorialFishingCount_ = 3;
			TreasureTutorialPopupScene.iTargetStep_ = TreasureTutorialStep.eTutorialReward;
			SceneManager.shared.addPopupOnMainThread(SceneID.eTreasureTutorialPopup, true);
		}
		
		hide();
	}
	
	/// <summary>
	/// Returns true and does nothing only when a warning popup is present. Otherwise it does one
	/// step per call: the drop-item reward popup, else the material shop recommendation outside the
	/// tutorial, else the final step that sets bCheckPopupCompleted_.
	/// </summary>
	private bool checkPopups()
	{
		if (SceneManager.shared.hasWarningPopup() == false)
		{
			if (bHaveDropItems_)
			{
				bHaveDropItems_ = false;
				
				// Hard fish get the dropped item shown directly; other fish get it as a treasure
				// box.
				if (pFish_.data.iFishLevel_ == FishLevel.eHard)
				{
					SceneManager.shared.addPopupOnMainThread(SceneID.eGetRewardPopup, true);
					GetRewardPopupScene.shared.getDroppedItem(pFish_.pDropItem_);
					GetRewardPopupScene.shared.setRects();
				}
				else
				{
					SceneManager.shared.addPopupOnMainThread(SceneID.eGetRewardPopup, true);
					GetRewardPopupScene.shared.getTreasureBox(pFish_.pDropItem_);
					GetRewardPopupScene.shared.setRects();
				}
			}
			else if (!PlayerManager.shared.isTreasureTutorial() && bNeedOpenMaterialShop_)
			{
				bNeedOpenMaterialShop_ = false;
				
				PlayerManager.shared.pMaterialShopMgr_.recommend();
			}
			else
			{
				if (LevelUpPopupScene.bNeedToShowLevelUp_)
				{
					LevelUpPopupScene.bNeedToShowLevelUp_ = false;
					SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpPopup, false);
				}
				
				if (bQuestComplete_ == false)
				{
					if (CurrBait.shared.pFish_.iFishSize_ >= FishSize.eBig)
					{
						StatManager.shared.sendStatInfo("fishachv_" + CurrBait.shared.pFish_.iFishSize_, 1);
					}
					
					StatManager.shared.sendStatInfo("fishget", CurrBait.shared.pFish_, 1);
					StatManager.shared.sendStatInfo("fishing_count");
					
					// The first check runs before updateFishbookSet and the second runs after it,
					// so FinishArea fires only when that update completes the area.
					bool bCompleted = FishbookManager.shared.didCompleteArea(AreaManager.pCurrArea_);
					FishbookManager.shared.updateFishbookSet();
					bool bOldCompleted = FishbookManager.shared.didCompleteArea(AreaManager.pCurrArea_);
					if (bCompleted == false && bOldCompleted == true)
					{
						PluginManager.shared.FinishArea(AreaManager.pCurrArea_.iAreaID_);
					}
					
					bQuestComplete_ = true;
				}

				// Skill counts go into the stat bundle and are reset to zero below, so later calls
				// of this branch add nothing more.
				if (FishingManager.shared.iCounterSuccess_ != 0) StatManager.shared.addStatBundle("skill_counter", FishingManager.shared.iCounterSuccess_);
				if (FishingManager.shared.iRageCancelSucess_ != 0) StatManager.shared.addStatBundle("skill_warning", FishingManager.shared.iRageCancelSucess_);
				if (FishingManager.shared.iStunSuccess_ != 0) StatManager.shared.addStatBundle("skill_stun", FishingManager.shared.iStunSuccess_);
				StatManager.shared.updateStatBundle(true);

				if (FishbookManager.shared.hasNewReward(pFish_.data.sName_, pFish_.iFishSize_))
				{
					// Preselects the fishbook category, set and group that hold this fish before
					// the fishbook auto popup; each step is skipped when its lookup misses.
					if (FishbookManager.shared.pCategorys_.ContainsKey(AreaManager.pCurrArea_.iKind_) == true)
					{
						FishbookScene.pSelectedCategory_ = FishbookManager.shared.pCategorys_[AreaManager.pCurrArea_.iKind_];
					}

					if (FishbookScene.pSelectedCategory_ != null &&
					    FishbookScene.pSelectedCategory_.pFishbookSet.ContainsKey(AreaManager.pCurrArea_.sName_) == true)
					{
						FishbookScene.pSelectedSet_ = FishbookScene.pSelectedCategory_.pFishbookSet[AreaManager.pCurrArea_.sName_];
					}
					
					if (FishbookScene.pSelectedSet_ != null)
					{
						foreach (var data in FishbookScene.pSelectedSet_.pGroups_.Values)
						{
							if (data.pFishs_.ContainsKey(pFish_.data.sName_))
							{
								FishbookScene.pSelectedGroup_ = data;
								break;
							}
						}
					}
					
					if (PlayerManager.shared.isTreasureTutorial() == false)
						SceneManager.shared.addAutoPopupScene(SceneID.eFishbook, false);
				}
				
				FishingManager.shared.iCounterSuccess_ = 0;
				FishingManager.shared.iRageCancelSucess_ = 0;
				FishingManager.shared.iStunSuccess_ = 0;
				
				bCheckPopupCompleted_ = true;
			}

			return false;
		}
		else
			return true;
	}
}
