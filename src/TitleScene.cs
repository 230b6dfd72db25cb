/*
 * Runs the main lobby screen shown after login. init loads GUI styles and textures, points the VIP
 * carousel at the player's own grade, starts eligible quests, prepares the speech balloon and
 * wires PageScroll events to next, previous and refreshRects. Each frame, update advances a chain
 * of one-time automatic popups guarded by static flags and lets a one-finger drag rotate the
 * character. draw and drawNotInteractable both render the same UI through drawUI: player info, the
 * VIP box and carousel, shortcut buttons, an editable balloon that is filtered and saved when it
 * loses focus, the first-buy button and, in debug mode, cheat buttons.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class TitleScene : UIScene
{
	/// <summary>
	/// Holds the balloon text being shown or edited; initBalloon fills it only while it is still
	/// empty, so calling initDatas again keeps any edit in progress.
	/// </summary>
	private string			sBalloonText_ = string.Empty;

	/// <summary>
	/// The four static flags are checked in update in this order: treasure tutorial, daily check,
	/// competition, tutorial quest. Because they are static they outlive this instance, so each
	/// step runs at most once per process even when the scene is re-entered.
	/// </summary>
	public static bool		bEventShown_;			// 출석로그인 체크
	public static bool		bDailyCheck_;			// 출석로그인 또는 재접속 체크
	public static bool		bCompetitionShown_;
	public static bool		bTreasureTutorialShown_;

	public static bool		bTutorialShown_;

	private Rect			rPlayerInfoBG_;
	private Rect			rEmblem_;
	private Rect			rFirstBuyEvent_;
	private Rect			rFirstBuyEffect_;
	private GUIStyle		pFirstBuyEvent_;
	private Texture2D		pFirstBuyEffect_;

	// shortcut menu
	private GUIStyle		pShortcutBtn_;
	private Texture2D		pVending_;
	private Texture2D		pReinforcement_;
	private Texture2D		pShop_;
	private Rect			rVending_;
	private Rect			rReinforcement_;
	private Rect			rShop_;

	private Texture2D		pBalloonBG_;
	private GUIStyle		pBalloonText_;
	private Rect			rBalloon_;
	private Rect			rBalloonText_;

	private Rect			rCharacter_;

	private GUIStyle		pVipGrade_;
	private Texture2D		pCrown_;
	private Rect			rCrown_;
	private Rect			rVipGrade_;
	private string			sVIPGrade_;

	private GUIStyle		pVIPBoxUpperBG_;
	private GUIStyle		pMyGrade_;
	private GUIStyle		pVIPGaugeBG_;
	private GUIStyle		pVIPGauge_;
	private GUIStyle		pVIPValue_;

	private Rect			rVIPBoxUpperBG_;
	private Rect			rMyGrade_;
	private Rect			rVIPGaugeBG_;
	private Rect			rVIPGauge_;

	private GUIStyle		pVIPInfoBG_;
	private GUIStyle		pVIPInfoDesc_;

	private Rect			rVIPInfoBG_;
	private Rect			rVIPInfoDesc_;

	// for carousel
	private GUIStyle		pVIPPageBG_;
	private Texture2D		pVIPPage_;

	private VIPData			pSelectedVIP_;

	private PageScroll		pPageScroll_;
	#region SHORTCUT
	/// <summary>
	/// Per-instance flag that is set only after the tutorial-quest step, so a new TitleScene walks
	/// the chain again; steps whose static flags are already true do nothing.
	/// </summary>
	private bool			bAutoPopupsFinished_;
	#endregion

	/// <summary>
	/// Rotation in degrees for the first-buy glow, raised by 0.2 on every drawUI call and never
	/// reset.
	/// </summary>
	private float fAngle_ = 0f;

	/// <summary>
	/// True once the balloon text field has had keyboard focus; drawBalloon uses it to save exactly
	/// once, when focus leaves or a popup opens.
	/// </summary>
	private bool bFocused_ = false;

	/// <summary>
	/// Set in init to the most recently initialised title scene.
	/// </summary>
	public static TitleScene shared = null;

	public TitleScene() : base()
	{}

	public override void init(SceneID iID)
	{
		// Assigned before base.init so that anything reached during init can already use shared.
		shared = this;
		base.init(iID);

		BGMManager.shared.playBGM(BGMKey.eMain);

		DataManager.shared.checkEventItemRemove();

		CharacterManager.shared.setState(CharacterState.eStandWithGear);
		CharacterManager.shared.toTitle();

		// TitleHUD
		pShortcutBtn_ = getTexStyle(GUIKey.btn_shortcut_bg.ToString(), new RectOffset(10, 10, 0, 0));
		pVending_ = getTexture(GUIKey.btn_shortcut_choose.ToString());
		pReinforcement_ = getTexture(GUIKey.btn_shortcut_reinforce.ToString());
		pShop_ = getTexture(GUIKey.btn_shortcut_shop.ToString());
		
		pBalloonBG_ = getTexture(GUIKey.img_useralert_bg.ToString());
		pBalloonText_ = getFontStyle("Nanum", 20f, GUIManager.ColorFromHex("0d161d"), TextAnchor.MiddleCenter, true);

		pVipGrade_ = getFontStyle("Nanum", 26f, Color.white, TextAnchor.MiddleLeft, true);
		pCrown_ = getTexture(GUIKey.crown_100x80.ToString());
		pVIPBoxUpperBG_ = getTexStyle(GUIKey.img_pop_bg2.ToString(), new RectOffset(0, 0, 3, 3));
		pMyGrade_ = getFontStyle("Nanum", 22f, Color.white, TextAnchor.MiddleLeft, true);
		pVIPGaugeBG_ = getTexStyle(GUIKey.img_scroll_level_bg.ToString(), new RectOffset(12, 12, 0, 0));
		pVIPGauge_ = getTexStyle(GUIKey.img_scroll_level_gage.ToString(), new RectOffset(12, 12, 0, 0));
		pVIPValue_ = getFontStyle("Nanum", 18f, Color.white, TextAnchor.MiddleCenter, true);

		pFirstBuyEvent_ = getTexStyle(GUIKey.btn_firstbuy.ToString());
		pFirstBuyEffect_ = getTexture(GUIKey.frame_O_eff.ToString());

		pVIPInfoBG_ = getTexStyle(GUIKey.vip_infobg.ToString(), new RectOffset(0, 0, 3, 3));
		pVIPInfoDesc_ = getFontStyle("Nanum", 18f, Color.white, TextAnchor.UpperCenter, true);

		pVIPPageBG_ = getTexStyle(GUIKey.thum_bannernum_bg.ToString());
		pVIPPage_ = getTexture(GUIKey.thum_bannernum.ToString());

		// setVIPInfo measures text with pVipGrade_, so it must run after that style is loaded
		// above.
		setVIPInfo(PlayerManager.shared.pVIP_.data.iGrade_);

		initDatas();

		PlayerPrefs.Save();
        bAllowEscape_ = true;

		FishbookManager.shared.checkEquippableEmblem();

		// Rect is a value type, so PageScroll gets the panel rect as it is at this moment.
		pPageScroll_ = new PageScroll(rVIPInfoBG_);
		pPageScroll_.OnNextPage += next;
		pPageScroll_.OnPrevPage += previous;
		pPageScroll_.OnRefreshRect += refreshRects;

		// Saves player info, including any balloon text written back by initBalloon during
		// initDatas.
		PlayerManager.shared.savePlayerInfo();

		// give 360 reward
		if( PluginManager.b360Logined_ && PlayerManager.shared.pInfo360_.canGetRweard() )
		{
			PlayerManager.shared.pInfo360_.getReward();

			// 360 reward
			StatManager.shared.setStatValue("first360login", 1, true);
		}
	}

	/// <summary>
	/// Starts eligible quests, then prepares the balloon text.
	/// </summary>
	public void initDatas()
	{
		initQuests();
		initBalloon();
	}

	public override void setRects()
	{
		base.setRects();

		rPlayerInfoBG_ = GUIManager.GetRectAResize(20f, 210f, 302f, 200f, Anchor.eUL); // 왼쪽 가로 꽉~~차게

		// shortcut
		rVending_ = GUIManager.GetRectAResize(20f, 800f, 94f, 94f, Anchor.eUL);
		rReinforcement_ = GUIManager.GetRectAResize(124f, 800f, 94f, 94f, Anchor.eUL);
		rShop_ = GUIManager.GetRectAResize(228f, 800f, 94f, 94f, Anchor.eUL);

		rBalloon_ = GUIManager.GetRectAResize(0f, 210f, 276f, 60f, Anchor.eUL);
		// Centres the 276-wide balloon in the space to the right of the 322-wide left column: the
		// column's right edge, plus half the remaining width, minus half the balloon (138). If
		// GetX returned its input and the screen were 1280 wide: 322 + 958 × 0.5 − 138 = 663.
		rBalloon_.x = GUIManager.GetX(322f, Anchor.eUL) + (Screen.width - GUIManager.GetX(322f, Anchor.eUL)) * 0.5f - GUIManager.GetX(138f, Anchor.eUL);
		rBalloonText_ = GUIManager.GetRectAResize(0f, 210f, 276f, 51f, Anchor.eUL);
		rBalloonText_.x = rBalloon_.x;

		rEmblem_ = GUIManager.GetRectAResize(343f, 266f, 108f, 85f, Anchor.eUL);
		// The emblem sits 14 units left of the balloon, and the first-buy button sits 8 units
		// right of the emblem, so both follow the balloon's computed x.
		rEmblem_.x = rBalloon_.x - GUIManager.GetX(14f, Anchor.eUL);

		rFirstBuyEvent_ = GUIManager.GetRectAResize(351f, 360f, 82f, 85f, Anchor.eUL);
		rFirstBuyEvent_.x = rEmblem_.x + GUIManager.GetX(8f, Anchor.eUL);
		rFirstBuyEffect_ = rFirstBuyEvent_.AddRect(GUIManager.GetRectAResize(-25f, -25f, 50f, 50f, Anchor.eUL));

		rCharacter_ = GUIManager.GetRectAResize(-50f, -350f, 400f, 800f, Anchor.eMC);

		rVIPBoxUpperBG_ = GUIManager.GetRectAResize(22f, 422f, 302f, 75f, Anchor.eUL);
		rMyGrade_ = GUIManager.GetRectAResize(32f, 432f, 300f, 30f, Anchor.eUL);

		rVIPGaugeBG_ = GUIManager.GetRectAResize(5f, 30f, 184f, 27f, Anchor.eUL).MoveRect(rMyGrade_);
		// The gauge is positioned relative to rMyGrade_ but its width is tied to the upper box, 30
		// units narrower. rVIPGauge_ starts as a copy, and drawVipBox overwrites its width every
		// frame.
		rVIPGaugeBG_.width = rVIPBoxUpperBG_.width - GUIManager.GetX(30f, Anchor.eUL);
		rVIPGauge_ = rVIPGaugeBG_;

		rVIPInfoBG_ = GUIManager.GetRectAResize(22f, 497f, 302f, 290f, Anchor.eUL);
		rVIPInfoDesc_ = GUIManager.GetRectAResize(5f, 50f, 292f, 265f, Anchor.eUL);
	}

	/// <summary>
	/// Steps forward through six grades with wrap-around: grade 5 gives 6 % 6 = 0.
	/// </summary>
	private void next()
	{
		int index = (int)(pSelectedVIP_.iGrade_ + 1);
		index %= 6;
		setVIPInfo((VIPGrade)index);
	}

	private void previous()
	{
		// Adds 6 before subtracting so the value never goes negative: grade 0 gives (0 + 6 − 1) %
		// 6 = 5.
		int index = (int)(pSelectedVIP_.iGrade_ + 6);
		index -= 1;
		index %= 6;
		setVIPInfo((VIPGrade)index);
	}

	private void refreshRects()
	{
		// Called through OnRefreshRect; shifts the description horizontally by the scroller's
		// offsets while the same 292×265 size is kept.
		rVIPInfoDesc_ = GUIManager.GetRectAResize(5f - pPageScroll_.fAllPosition_ + pPageScroll_.fMoveX_, 50f, 292f, 265f, Anchor.eUL);
	}

	private void setVIPInfo(VIPGrade iGrade)
	{
		// Looks up the carousel entry by grade; every other VIP field here comes from
		// pSelectedVIP_.
		pSelectedVIP_ = DataManager.shared.pVIPDatas_[iGrade];

		sVIPGrade_ = GUIManager.GetText(pSelectedVIP_.iGrade_.ToString());
		float fTextWidth = pVipGrade_.CalcSize(new GUIContent(sVIPGrade_)).x;

		// Centres the crown and grade label as one group under the panel's top centre. The crown
		// starts at −(50 + textWidth)/2 and the label 50 units to its right; with textWidth 100
		// the crown is at −75 and the label spans −25 to 75.
		rCrown_ = GUIManager.GetRectAResize(-(50f + fTextWidth) / 2f, 5f, 42f, 34f, Anchor.eUL).MoveRect(rVIPInfoBG_, Anchor.eUC);
		rVipGrade_ = GUIManager.GetRectAResize(50f, 0f, 42f, 34f, Anchor.eUL).MoveRect(rCrown_);
	}

	// 최근 오픈한 퀘스트 확인
	private void initQuests()
	{
		// 빙고 퀘스트 추가
		if (PlayerManager.shared.iLevel_.iRealValue >= QuestManager.shared.pBingo_.iMinLevel_ &&    // 낚시 에너지 오픈 레벨(잠금해제 레벨)보다 높고
			DataManager.bBingoQuestAvailable_ == true)                                               // 빙고 퀘스트에 해당 캐릭터가 있으면 빙고 퀘스트 실행
		{
			// Bingo starts only when the player's level reaches the bingo minimum and the data
			// flag allows it; hard mode below follows the same rule with its own minimum.
			QuestManager.shared.pBingo_.initBingoQuest(false);
		}

		// 일일 퀘스트 추가
		if (PlayerManager.shared.iLevel_.iRealValue >= QuestManager.shared.pHardmode_.iMinLevel_ &&
			DataManager.bHardmodeQuestAvailable_ == true)
		{
			QuestManager.shared.pHardmode_.initHardmodeQuest();
		}
	}

	/// <summary>
	/// Fills the balloon text from the player's saved line only when it is still empty.
	/// </summary>
	private void initBalloon()
	{
		if (sBalloonText_ == string.Empty)
		{
			// The stored value may still be the placeholder key; it is replaced with its localized
			// text and written back to PlayerManager.
			if (PlayerManager.shared.sPlayerSaid_ == "text_balloon_basemsg")
				PlayerManager.shared.sPlayerSaid_ = GUIManager.GetText("text_balloon_basemsg");
			sBalloonText_ = PlayerManager.shared.sPlayerSaid_;

			// 금지어 체크 - 기존에 금지어가 표시 될 경우 변경
			sBalloonText_ = GUIManager.ChangeForbiddenWord(sBalloonText_);
		}
	}

	public override void update(float fTime)
	{
		base.update(fTime);

		// The scroller is told whether a popup is open, so it can react to that state each frame.
		pPageScroll_.pageScroll();
		pPageScroll_.update(bIsPopupOn_);

		#region SHORTCUT
		// At most one step of the chain runs per frame, and each step waits until no popup is
		// open, so the automatic popups appear one after another.
		if (!bAutoPopupsFinished_)
		{
			// The treasure tutorial also waits while a PageTip warning popup is pending.
			if (!bTreasureTutorialShown_)
			{
				if (!SceneManager.shared.hasAnyPopup()
					&& !SceneManager.shared.hasWarningPopupID(SceneID.ePageTipPopup))
				{
					showTreasureTutorialPopup();
				}
			}
			else if (!bDailyCheck_)
			{
				if (!SceneManager.shared.hasAnyPopup())
				{
					showBingoPopup();
				}
			}
			else if (!bCompetitionShown_)
			{
				if (!SceneManager.shared.hasAnyPopup())
				{
					// The result of the last rally the player scored in, once it is over.
					if (RallyManager.shared.hasRallyResult())
						SceneManager.shared.addPopupOnMainThread(SceneID.eRallyResultPopup);
					// The flag is set whether or not a rally result exists, so this check happens
					// once.
					bCompetitionShown_ = true;
				}
			}
			else if (!bTutorialShown_)
			{
				// The last step also waits for any pending QuestInfo warning popup, and it is the
				// only step that ends the chain.
				if (!SceneManager.shared.hasAnyPopup()
					&& !SceneManager.shared.hasWarningPopupID(SceneID.eQuestInfoPopup))
				{
					showTutorialQuestPopup();

					bAutoPopupsFinished_ = true;
				}
			}
		}
		
		// Rotation needs exactly one finger in the Moved phase and no open popup. It is applied
		// only when the touch is inside the character rect: a 40-pixel drag to the right gives −20
		// degrees.
		if ( !bIsPopupOn_ && InputManager.GetTouchCount() == 1 && InputManager.GetTouchPhase(0) == TouchPhase.Moved )
		{
			Vector3 vTouchPos = InputManager.GetTouchScreenPosition(0);

			if ( rCharacter_.Contains(vTouchPos) )
			{
				Vector3 vDelta = InputManager.GetCommonDelta();
				CharacterManager.shared.rotateAroundY(-vDelta.x * 0.5f);
			}
		}
		#endregion
	}

	#region SHORTCUT
	private void showTutorialQuestPopup()
	{
		Log.Print("tutorial checking...");

		if (!bTutorialShown_)
		{
			// Fetches quest 1, but the popup opens only while that quest is current; the flag is
			// set either way, so the check runs once.
			Quest pQuest = QuestManager.shared.pQuests_[1];
			if (QuestManager.shared.isCurrQuest(1))
			{
				QuestInfoPopupScene.pSelectedQuest_ = pQuest;
				SceneManager.shared.addPopupOnMainThread(SceneID.eQuestInfoPopup);
			}

			bTutorialShown_ = true;
		}
	}

	private void showTreasureTutorialPopup()
	{
		Log.Print("treasure tutorial checking...");

		if (!bTreasureTutorialShown_)
		{
			// The popup opens only when the stat "treasure_tutorial_shown" is still 0, and it
			// starts at the first-fishing step. The static flag is set regardless.
			if (StatManager.shared.getStatValue("treasure_tutorial_shown") == 0)
			{
				PluginManager.shared.TDSetLevel(1);
				TreasureTutorialPopupScene.iTargetStep_ = TreasureTutorialStep.eFirstFishing;
				SceneManager.shared.addPopupOnMainThread(SceneID.eTreasureTutorialPopup);
			}

			bTreasureTutorialShown_ = true;
		}

	}

	/// <summary>
	/// Despite its name, this step grants the VIP daily reward when it has not been collected and
	/// the list is not empty, then opens the daily reward popup in one of two cases. The first is
	/// when today's attendance is unchecked and not every reward has been collected. The second is
	/// when today's attendance is checked but today's reward is still pending.
	/// </summary>
	private void showBingoPopup()
	{
		Log.Print ("check bingo...");

		if( bDailyCheck_ == false )
		{
			// 중첩 방지
			bDailyCheck_ = true;

			if (!PlayerManager.shared.didGotDailyReawrd ()
			    && PlayerManager.shared.pVIP_.pDailyRewards_.Count > 0)
					PlayerManager.shared.pVIP_.getDailyReward(false);

			// 출석 체크
			if (PlayerManager.shared.pDailyAttendance_.pDayCheck_ [PlayerManager.shared.pDailyAttendance_.iCurDayIndex_] == false)
			{    // 출석 할때마다. 7회 모두 완료시 보상 X
				if ( !PlayerManager.shared.pDailyAttendance_.hasGotAllReward() )
				{    // 출석룰렛 보상 UI Scene으로 유도
					SceneManager.shared.addPopupOnMainThread(SceneID.eDailyReward, false);
				}
			}
			else
			{
				// 오늘 아직 데일리 누적 보상을 받지 않았으면 지금 받도록 한다
				if (!PlayerManager.shared.pDailyAttendance_.hasGotReward(PlayerManager.shared.pDailyAttendance_.iCurDayIndex_))
				{
					SceneManager.shared.addPopupOnMainThread(SceneID.eDailyReward, false);
				}
			}
		}
	}
	#endregion

	public override void release()
	{
		// Undoes any drag rotation before the base class releases the scene, so the character does
		// not carry that rotation into other scenes.
		CharacterManager.shared.resetYRotation();

		base.release();
	}

	public override void draw()
	{
		base.draw();

		drawUI();
	}

	/// <summary>
	/// Renders the same UI as draw, so the title stays visible in both paths.
	/// </summary>
	public override void drawNotInteractable()
	{
		base.drawNotInteractable();

		drawUI();
	}

	void drawUI()
	{
		fAngle_ += 0.2f;

		// Everything up to postTransform and postTransparency is drawn inside the alpha-scale
		// transition; the player info bar, bottom bar and quest arrows are drawn after it.
		preProcess(TransitionKind.eAlphaScale);

		// player info
		PlayerManager.shared.drawPlayerInfoMore(rPlayerInfoBG_);

		drawVipBox();

		// shortcut menu
		drawShortcutBtns();

		// balloon
		drawBalloon();

		// title emblem
		FishbookManager.shared.drawEmblem(rEmblem_, bIsPopupOn_);

		// first buy
		if(PlayerManager.shared.pFirstBuyItems_.Count > 0)
		{
			// Rotates the GUI matrix around the glow's centre and then applies the opposite angle,
			// so controls drawn afterwards are not rotated.
			GUIUtility.RotateAroundPivot(fAngle_, rFirstBuyEffect_.center);
			GUI.DrawTexture(rFirstBuyEffect_, pFirstBuyEffect_);
			GUIUtility.RotateAroundPivot(-fAngle_, rFirstBuyEffect_.center);

			if( ScalingButton(rFirstBuyEvent_, string.Empty, pFirstBuyEvent_, bIsPopupOn_) )
			{
				SFXManager.shared.play( SFXKey.eMenuOK );
				SceneManager.shared.addPopupOnMainThread(SceneID.eFirstBuyPopup);
			}
		}
		
		if (DataManager.bDebug_)
			drawCheat();

		postTransform();
		postTransparency();

		// 위의 2개만 반투명 처리 하고싶음
		PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_);
		PlayerManager.shared.drawBottom(bIsPopupOn_);

		// 1번 퀘스트기간 하이아리 낚시가이드
		if (QuestManager.shared.isCurrQuest (1) && !bIsPopupOn_) 
			QuestManager.shared.drawArrow (PlayerManager.shared.rFishingBtn_);

		// 14번 퀘스트기간 하이아리 낚시가이드
		if (QuestManager.shared.isCurrQuest (14) && !bIsPopupOn_) 
			QuestManager.shared.drawArrow (PlayerManager.shared.rFishingBtn_);
	}

	void drawBalloon()
	{
		GUI.DrawTexture(rBalloon_, pBalloonBG_);

		// The control name is set just before TextField so that the focus checks below can
		// recognise this field.
		GUI.SetNextControlName("say_balloon");

		if (!bIsPopupOn_)
		{
			// 말풍선
			string text = GUI.TextField(rBalloonText_, sBalloonText_, pBalloonText_);

			// Newlines and tabs are removed from both the stored and the edited text, so the
			// comparison below ignores them and the text stays on one line.
			sBalloonText_ = sBalloonText_.Replace("\n", string.Empty);
			sBalloonText_ = sBalloonText_.Replace("\t", string.Empty);
			text = text.Replace("\n", string.Empty);
			text = text.Replace("\t", string.Empty);

			if (text != sBalloonText_)
			{
				// Edited text is first cut to the field width minus a 10-unit margin. It is then
				// stripped of every character outside ASCII letters, digits, one CJK ideograph
				// range, space, hyphen and the listed punctuation. Forbidden words are replaced,
				// and the result is capped at 27 characters.
				string tmpText = text.TruncateStringByWidth(pBalloonText_, rBalloonText_.width - GUIManager.GetX(10f, Anchor.eUL));

				sBalloonText_ = tmpText;
				
				// 특수문자 제거
				sBalloonText_ = Regex.Replace(sBalloonText_, @"[^a-zA-Z0-9一-龥/!/@/#/$/%/^/&/*/./,/?/+/_/=\[\]\{\}\<\>""'/:/;/ -]", string.Empty);
				
				// 금지어 체크 - 보내기 전에 금지어가 입력 될 경우 변경
				sBalloonText_ = GUIManager.ChangeForbiddenWord(sBalloonText_);

				// ***** 주의 : 실제 저장될 메세지의 글의 길이는 27자까지만 허용
				if (sBalloonText_.Length > 27)
					sBalloonText_ = sBalloonText_.Substring(0, 27);
			}

			if (GUI.GetNameOfFocusedControl() == "say_balloon")
				bFocused_ = true;
		}
		else
		{
			// While a popup is open, the text is shown read-only. If the field had focus, it is
			// saved once here.
			GUI.Box(rBalloonText_, sBalloonText_, pBalloonText_);

			if (bFocused_)
			{
				bFocused_ = false;
				saveBalloonText();
			}
		}

		// Saves once when focus moves to another control. A 30-character entry is stored as its
		// first 27 characters.
		if (GUI.GetNameOfFocusedControl() != "say_balloon" && bFocused_)
		{
			bFocused_ = false;
			saveBalloonText();
		}
	}

	void saveBalloonText()
	{
		// 특수문자 제거
		sBalloonText_ = Regex.Replace(sBalloonText_, @"[^a-zA-Z0-9一-龥/!/@/#/$/%/^/&/*/./,/?/+/_/=\[\]\{\}\<\>""'/:/;/ -]", string.Empty);
		
		// 금지어 체크 - 보내기 전에 금지어가 입력 될 경우 변경
		sBalloonText_ = GUIManager.ChangeForbiddenWord(sBalloonText_);

		// ***** 주의 : 실제 저장될 메세지의 글의 길이는 27자까지만 허용
		if (sBalloonText_.Length > 27)
			sBalloonText_ = sBalloonText_.Substring(0, 27);

		PlayerManager.shared.sPlayerSaid_ = sBalloonText_;
		
		PlayerManager.shared.savePlayerInfo();
	}
	
	void drawVipBox()
	{	
		if( Button(rVIPBoxUpperBG_, string.Empty, pVIPBoxUpperBG_, bIsPopupOn_) )
			SceneManager.shared.loadScene(SceneID.eVIPInfoPopup);

		// Shows the player's own grade, while the carousel below can show any selected grade.
		LabelShadow(rMyGrade_, GUIManager.GetText("my_vip_grade", "[ " + GUIManager.GetText(PlayerManager.shared.pVIP_.data.iGrade_.ToString()) + " ]"), pMyGrade_);
		
		// VIP 게이지 뼈대
		GUI.Box(rVIPGaugeBG_, string.Empty, pVIPGaugeBG_);
		
		// VIP 게이지
		float fNomalizedVIP = PlayerManager.shared.pVIP_.getNomalizedVIP((int)PlayerManager.shared.pVIP_.data.iGrade_, PlayerManager.shared.iChargedCash_.iRealValue);
		if( fNomalizedVIP > 0 )
		{
			// The fill keeps at least 24 units, the two 12-unit borders of the gauge style, and
			// scales the rest. With a 272-wide background and a ratio of 0.5: 248 × 0.5 + 24 =
			// 148. Nothing is drawn at a ratio of 0.
			rVIPGauge_.width = Mathf.Max((rVIPGaugeBG_.width - 24f) * fNomalizedVIP + 24f, 24f);
			GUI.Box(rVIPGauge_, string.Empty, pVIPGauge_);
		}

		string text;
		// "MAX" appears only when the ratio is exactly 1; otherwise the label shows charged cash
		// against the current grade's requirement.
		if( fNomalizedVIP == 1f )
			text = "MAX";
		else
			text = PlayerManager.shared.iChargedCash_.iViewValue + " / " + PlayerManager.shared.pVIP_.data.iNeedCharge_;
		LabelShadow(rVIPGaugeBG_, text, pVIPValue_);

		GUI.Box(rVIPInfoBG_, string.Empty, pVIPInfoBG_);

		// Clicking the info panel, via a rect derived from it with AddRect and a −80 height,
		// advances to the next grade with the same wrap as next.
		if( Button(rVIPInfoBG_.AddRect(GUIManager.GetRectAResize(0f, 0, 0f, -80f, Anchor.eUL)), string.Empty, GUIStyle.none, bIsPopupOn_) )
		{
			int index = (int)(pSelectedVIP_.iGrade_ + 1);
			index %= 6;
			setVIPInfo((VIPGrade)index);
		}

		#region SHORTCUT
		GUI.DrawTexture(rCrown_, pCrown_);
		GUI.Label(rVipGrade_, GUIManager.GetText(sVIPGrade_), pVipGrade_);

		// The description label is drawn between the scroller's preProcess and postProcess so that
		// the scroll offset applies to it.
		pPageScroll_.preProcess();
		GUI.Label(rVIPInfoDesc_, pSelectedVIP_.getAllLine(), pVIPInfoDesc_);
		pPageScroll_.postProcess();
		#endregion

		// for carousel 
		if( DataManager.shared.pVIPDatas_.Count > 0 )
		{
			// The dot row is shifted left by half of 29 times the number of VIP entries, measured
			// from the panel's left-centre, and then six dots are drawn 29 units apart.
			Rect rBase = GUIManager.GetRectAResize(-29 * DataManager.shared.pVIPDatas_.Count * 0.5f, -35f, 29f, 29f, Anchor.eUL).MoveRect(rVIPInfoBG_, Anchor.eLC);
			float fSpacing = GUIManager.GetX(29f, Anchor.eUL);

			for( int i = 0; i < 6; ++i )
			{
				if( Button(rBase, string.Empty, pVIPPageBG_, bIsPopupOn_) )
					setVIPInfo((VIPGrade)i);
				
				// The selected grade's dot gets an extra overlay texture; clicking any dot jumps
				// straight to that grade.
				if( i == (int)pSelectedVIP_.iGrade_ )
					GUI.DrawTexture(rBase, pVIPPage_);

				rBase.x += fSpacing;
			}
		}
	}

	void drawShortcutBtns()
	{
		// shortcut menu
		if( ScalingButton(rVending_, string.Empty, pShortcutBtn_, bIsPopupOn_) )
		{
			SFXManager.shared.play( SFXKey.eMenuOK );
			SceneManager.shared.loadScene(SceneID.eVending);
		}
		GUI.DrawTexture(rVending_, pVending_);

		if( ScalingButton(rReinforcement_, string.Empty, pShortcutBtn_, bIsPopupOn_) )
		{
			SFXManager.shared.play( SFXKey.eMenuOK );
			// The flag is set before the inventory scene loads so that it can be read when that
			// scene opens.
			InventoryScene.bLoadEnchantScene_ = true;
			SceneManager.shared.loadScene(SceneID.eInventory);
		}
		GUI.DrawTexture(rReinforcement_, pReinforcement_);

		if( ScalingButton(rShop_, string.Empty, pShortcutBtn_, bIsPopupOn_) )
		{
			SFXManager.shared.play( SFXKey.eMenuOK );
			SceneManager.shared.loadScene(SceneID.eShop);
		}
		GUI.DrawTexture(rShop_, pShop_);
	}

	void drawCheat()
	{
		if (Button(GUIManager.GetRectAResize(-120f, 300f, 100f, 50f, Anchor.eUR), "get exp", bIsPopupOn_))
		{
			// Grants half the experience target for the next level, capped at 180000: a target of
			// 500000 gives 250000, which is reduced to 180000.
			int iExp = PlayerManager.shared.pCharacter_.getTargetEXP (PlayerManager.shared.iLevel_.iViewValue + 1);
			int iTempExp = iExp / 2;

			iTempExp = Mathf.Min (180000, iTempExp);

			PlayerManager.shared.updateExp (iTempExp, true);
		}

		if (Button(GUIManager.GetRectAResize(-120f, 480f, 100f, 50f, Anchor.eUR), "dayreset", bIsPopupOn_))
		{
			PlayerManager.shared.resetDailyDatas();
		}

		if (Button(GUIManager.GetRectAResize(-120f, 660f, 100f, 50f, Anchor.eUR), "noti", bIsPopupOn_))
		{
			PluginManager.ScheduleLocalNotification(LocalNotificationID.HPFull, 1, "asdf", 0);
		}

		if (Button(GUIManager.GetRectAResize(-120f, 720f, 100f, 50f, Anchor.eUR), "Buy Complete", bIsPopupOn_))
		{
			PluginManager.shared.TDChargeComplete("cash01");
		}

		if (Button(GUIManager.GetRectAResize(-120f, 780f, 100f, 50f, Anchor.eUR), "Attendance", bIsPopupOn_))
		{
			SceneManager.shared.addPopupOnMainThread(SceneID.eDailyReward);
		}

		if (Button(GUIManager.GetRectAResize(-240f, 840f, 100f, 50f, Anchor.eUR), "Reset All", bIsPopupOn_))
		{
			Debug.Log("reset all");
			// Deletes every PlayerPrefs key, saves the empty store and quits the application.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			Application.Quit();
		}
	}
}
