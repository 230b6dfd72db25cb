/*
 * Shows an achievement guide popup. For achievement ID 7 or 6 it plays a looping mock
 * fishing-fight demo; for any other ID it shows one still image. init picks the mode and the body
 * height, and setRects lays out a 75%-scaled copy of the fight HUD inside the guide background.
 * update advances the timers that updateStunCounter turns into finger motion, simulated damage and
 * effect swaps, and draw renders the HUD and the finger from that state. The demo reads tension
 * and fight state from TutorialFightingPopupScene statics and the fishing time from
 * FishingManager.
 */
using UnityEngine;

public class ArchieveGuidePopupScene : UIScene
{
	public static ArchieveGuidePopupScene shared;
	/// <summary>
	/// Must be assigned before init runs. Its data.iID_ picks the guide mode, and data.sName_ gives
	/// the title key and the image name.
	/// </summary>
	public static Achievement pArchieve_;

	ArchieveGuideState		iState_ = ArchieveGuideState.Image;

	// 텍스쳐
	Texture2D				pGuideBG_;
	Texture2D				pGuideImg_;

	// 이미지 영역
	Rect					rGuideBG_;
	Rect					rGuideImg_;
	Rect					rButtonFull_;

	// - 스턴
	Texture2D				pStunGaugeBG_;
	Texture2D				pStunGauge_;

	Rect					rStunGaugeBG_;
	Rect					rStunGauge_;

	// - 텐션
	Texture2D				pTensionGauge_;
	Texture2D[]				pTensionPoint_;

	Rect					rTensionGauge_;
	Rect					rTensionPointBG_;
	Rect					rTensionPoint_;

	// - 거리
	Texture2D				pDistancePoint_;
	Texture2D				pTexDistNumber_;
	Texture2D				pLineReel_;
	Texture2D				pLineReelBG_;

	Rect					rLineReel_;
	Rect					rDistancePoint_;
	Rect					rLineReelBG_;
	Rect					rDistNumber_;

	// - clock
	Texture2D				pHPBG_;
	Texture2D				pHPGauge_;
	Texture2D				pHPBackGauge_;

	// - reel
	Texture2D				pReelCircleBlue_;
	Texture2D				pReelHandle_;
	Texture2D				pReelClock_;
	Texture2D				pReelCounterClock_;
	/// <summary>
	/// Rotation in degrees applied around the reel center in drawFishingTime.
	/// </summary>
	float					fReelAngle_;
	Texture2D				pFishingTime_;

	Rect					rReelBG_;
	Rect					rHPBG_;
	Rect					rHPGuageBG_;
	Rect					rHPBackGuageBG_;
	Rect					rFishingTime_;

	/// <summary>
	/// Digit-strip sizes for the distance number; setRects replaces these with smaller scaled
	/// values.
	/// </summary>
	Vector2					vOriginalTexSize_ 		= new Vector2(554f, 70f);
	Vector2					vDrawSize_ 				= new Vector2(48f,  70f);
	Vector2					vPostFixSize_			= new Vector2(74f,  70f);


	/// <summary>
	/// Current hand-animation segment in pTimes_ and pOffsets_. It starts at 1 because each segment
	/// lerps from entry iCurr_-1 to entry iCurr_.
	/// </summary>
	int						iCurr_ 					= 1;

	// 손가락
	Texture					pHandOn_;
	Rect					rHandRect_;

	Texture2D				pAchStunText_;
	Texture2D				pAchCounterText_;
	Rect					rAchStunText_;
	Rect					rAchCounterText_;

	// 앵귤러 애니메이션
	float					fTimer_					= 0;
	/// <summary>
	/// Seconds spent in the current hand segment; leftover time carries over into the next segment.
	/// </summary>
	float					fHandTimer_				= 0;
	float					fOffset_				= 0;
	/// <summary>
	/// HP fractions from 0 to 1; the back bar trails the current bar to show recent damage.
	/// </summary>
	float					fCurrHP_				= 1;
	float					fBackHP_				= 1;
	float[]					pTimes_;
	float[]					pOffsets_;
	/// <summary>
	/// Set when the last hand segment ends, so drawHand starts fading the finger out.
	/// </summary>
	bool					bHandFade_				= false;
	float					fAlpha_					= 0;
	/// <summary>
	/// Stun bar fill from 0 to 1; drawStunGauge scales both the width and the texture coordinates
	/// by it.
	/// </summary>
	float					fCurrGauge_				= 0;

	public override void init(SceneID iID)
	{
		base.init(iID);

		// ID 7 is the stun demo, whose gauge starts full and drains. ID 6 is the counter demo,
		// whose gauge starts empty and stays empty because showDamage only lowers it while it is
		// above zero. Any other ID uses the short 378-high body and a still image.
		if(pArchieve_.data.iID_ == 7)
		{
			// 철벽
			initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 827, 138, GUIManager.GetText(pArchieve_.data.sName_), 0);
			iState_ = ArchieveGuideState.Stun;

			EffectManager.shared.showEffect("counter_down_guide");
			fCurrGauge_ = 1;
		}
		else if(pArchieve_.data.iID_ == 6)
		{
			// 카운터
			initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 827, 138, GUIManager.GetText(pArchieve_.data.sName_), 0);
			iState_ = ArchieveGuideState.Counter;

			EffectManager.shared.showEffect("counter_left_guide");
			fCurrGauge_ = 0;
		}
		else
		{
			// 나머지 전부
			initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 378, 138, GUIManager.GetText(pArchieve_.data.sName_), 0);
			iState_ = ArchieveGuideState.Image;
			// The texture name is built from the achievement name, so each image-mode achievement
			// needs a matching img_ texture.
			pGuideImg_ = getTexture("img_"+pArchieve_.data.sName_);
		}

		pGuideBG_ = getTexture("challenge_background");
		pStunGaugeBG_ = getTexture("stun_gauge_bg");
		pStunGauge_ = getTexture("stun_gauge_bar");
		pTensionGauge_ = getTexture("tension_heavy_470x24");
		// Indexed by TutorialFightingPopupScene.iTensionGrade_ in drawTension, so that grade must
		// stay within 0 to 3.
		pTensionPoint_ = new Texture2D[4];
		pTensionPoint_[0] = getTexture("point_blue_48x48");
		pTensionPoint_[1] = getTexture("point_white_48x48");
		pTensionPoint_[2] = getTexture("point_yellow_48x48");
		pTensionPoint_[3] = getTexture("point_red_48x48");

		pDistancePoint_ = getTexture("fighting_Distance_22x22");
		pTexDistNumber_ = getTexture("distance_70x48");
		pLineReel_ = getTexture("reel_line_432x10");
		pLineReelBG_ = getTexture("fighting_2_4_84x48");

		pHPBG_ = getTexture("fighting_676x142");
		pHPGauge_ = getTexture("fishhp_gauge_496x34");
		pHPBackGauge_ = getTexture("fishhp_gauge_back_496x34");

		pFishingTime_ = getTexture("text_time_tenshion_50x50");

		pReelCircleBlue_ = getTexture("fighting_reel_eff_146x146");
		pReelHandle_ = getTexture("fighting_handle_146x146");
		pReelClock_ = getTexture("fighting_red_146x146");
		pReelCounterClock_ = getTexture("fighting_blue_146x146");

		pHandOn_	= getTexture("finger_aniarea_2_210x282");

		pAchStunText_ = getTexture("achtext_stun");
		pAchCounterText_ = getTexture("achtext_counter");

		bAllowEscape_ = true;

		fHandTimer_ = 0;
		// Entry 0 is only a lerp start, and each later entry is a 0.5 s segment. With offsets 0,
		// 0, 340, 340 the finger rests for 0.5 s, slides 340 units in 0.5 s, then holds for 0.5 s
		// before fading.
		pTimes_ 	= new float[]{0, 0.5f, 0.5f, 0.5f};
		pOffsets_ 	= new float[]{0, 0,    340f,   340f};

		iCurr_ 		= 1;
		fOffset_ 	= 0;
	}

	public override void release()
	{
		base.release();
		// Hides whichever effect pair this mode may have left showing; image mode starts no
		// effects.
		if(iState_ == ArchieveGuideState.Stun)
		{
			EffectManager.shared.hideEffect("counter_down_guide");
			EffectManager.shared.hideEffect("stun_text_guide");
		}
		else if(iState_ == ArchieveGuideState.Counter)
		{
			EffectManager.shared.hideEffect("counter_left_guide");
			EffectManager.shared.hideEffect("counter_text_guide");
		}
	}

	public override void setRects()
	{
		base.setRects();

		// pop up 사이즈 고정
		rButtonFull_ = Ex.MoveRect(GUIManager.GetRectAResize(50, -118, 530, 94, Anchor.eUL), rPopupBottomBG_, Anchor.eLL);

		// The background uses the tall 827 body height and the image the short 378 one, matching
		// the two body heights chosen in init.
		rGuideBG_ = Ex.MoveRect(GUIManager.GetRectAResize(49+0, 0, 532, 827, Anchor.eUL), rPopupBodyBG_);
		rGuideImg_ = Ex.MoveRect(GUIManager.GetRectAResize(49+0, 0, 532, 378, Anchor.eUL), rPopupBodyBG_);

		rStunGaugeBG_ = GUIManager.GetRectAResize(-162, 117, 417.6f, 43.2f, Anchor.eUL);
		rStunGauge_ = GUIManager.GetRectAResize(-108, 132.75f, 346.32f, 10.08f, Anchor.eUL);
		rTensionGauge_ = GUIManager.GetRectAResize(-144, 96.3f, 423, 21.6f, Anchor.eUL);

		rTensionPointBG_ = GUIManager.GetRectAResize(310, 77.4f, 64.8f, 64.8f, Anchor.eUL);
		rTensionPoint_ = GUIManager.GetRectAResize(257.4f, 88.2f, 43.2f, 43.2f, Anchor.eUL);
		rLineReel_ = GUIManager.GetRectAResize(-140.4f, 54.9f, 0, 9, Anchor.eUL);
		rDistancePoint_ = GUIManager.GetRectAResize(-149.4f, 53.1f, 19.8f, 19.8f, Anchor.eUL);
		rLineReelBG_ = GUIManager.GetRectAResize(-131.4f, 54.9f, 75.6f, 43.2f, Anchor.eUL);
		rDistNumber_ = GUIManager.GetRectAResize(-108.9f, 63.9f, 90, 18, Anchor.eUL);

		vOriginalTexSize_ 		= new Vector2(498.6f, 63f);
		vDrawSize_ 				= new Vector2(43.2f, 63f);
		vPostFixSize_			= new Vector2(66.6f, 63f);

		// Digit sizes shrink by the same 0.75 as the HUD, so a draw width of 43.2 becomes 32.4.
		vOriginalTexSize_ 		*= 0.75f;
		vDrawSize_ 				*= 0.75f;
		vPostFixSize_			*= 0.75f;

		rReelBG_ = GUIManager.GetRectAResize(-306, 0, 131.4f, 131.4f, Anchor.eUL);
		rHPBG_ = GUIManager.GetRectAResize(-304.2f, 0, 608.4f, 127.8f, Anchor.eUL);
		rHPGuageBG_ = GUIManager.GetRectAResize(-153f, 17.1f, 446.4f, 30.6f, Anchor.eUL);
		rHPBackGuageBG_ = rHPGuageBG_;
		rFishingTime_ = GUIManager.GetRectAResize(-306, 43.20f, 131.4f, 45, Anchor.eUL);

		// 중앙 정렬
		rHPBG_ = Ex.MoveRect(rHPBG_, rGuideBG_, Anchor.eUC);

		// Moving by one eighth of the width and height and then scaling the size by 0.75 shrinks
		// the frame around its own center. At a width of 608.4 it moves right 76.05 and becomes
		// 456.3 wide, leaving 76.05 on each side.
		float fRelX  = rHPBG_.width * 0.125f;
		float fRelY  = rHPBG_.height * 0.125f;

		// Unscaled copy kept as the reference for rectTransform. The shrink must come before the
		// calls below, because rectTransform places each rect relative to the already shrunken
		// rHPBG_.
		Rect rBaseRect = rHPBG_;

		rHPBG_.x += fRelX;
		rHPBG_.y += fRelY;
		rHPBG_.size *= 0.75f;

		rStunGaugeBG_ 	= rectTransform(rStunGaugeBG_, fRelX, fRelY, rBaseRect);
		rStunGauge_ 	= rectTransform(rStunGauge_, fRelX, fRelY, rBaseRect);
		rTensionGauge_ 	= rectTransform(rTensionGauge_, fRelX, fRelY, rBaseRect);

		rTensionPointBG_ 	= rectTransform(rTensionPointBG_, fRelX, fRelY, rBaseRect);
		rTensionPoint_ 	= rectTransform(rTensionPoint_, fRelX, fRelY, rBaseRect);
		rLineReel_ 	= rectTransform(rLineReel_, fRelX, fRelY, rBaseRect);
		rDistancePoint_ 	= rectTransform(rDistancePoint_, fRelX, fRelY, rBaseRect);
		rLineReelBG_ 	= rectTransform(rLineReelBG_, fRelX, fRelY, rBaseRect);
		rDistNumber_ 	= rectTransform(rDistNumber_, fRelX, fRelY, rBaseRect);
		rReelBG_ 	= rectTransform(rReelBG_, fRelX, fRelY, rBaseRect);
		rHPGuageBG_ 	= rectTransform(rHPGuageBG_, fRelX, fRelY, rBaseRect);
		rHPBackGuageBG_ 	= rectTransform(rHPBackGuageBG_, fRelX, fRelY, rBaseRect);
		rFishingTime_ 	= rectTransform(rFishingTime_, fRelX, fRelY, rBaseRect);

		rHandRect_ = GUIManager.GetRectAResize(30, 68, 210, 282, Anchor.eMC);
		rAchStunText_ = GUIManager.GetRectAResize(-250, -87, 500, 72, Anchor.eUL);
		rAchCounterText_ = GUIManager.GetRectAResize(-250, -87, 500, 72, Anchor.eUL);
	}

	public override void update(float fTime)
	{
		// Returns before base.update, so while fishing is paused neither the scene nor the demo
		// timers advance.
		if(FishingManager.shared.bPaused_)
			return;

		base.update(fTime);

		// The timers use Time.deltaTime, not the fTime argument.
		fTimer_ += Time.deltaTime;
		fHandTimer_ += Time.deltaTime;

		if(iState_ == ArchieveGuideState.Stun || iState_ == ArchieveGuideState.Counter)
		{
			updateStunCounter();
		}
	}

	/// <summary>
	/// Simulates one frame of damage. Current HP snaps to 0.8, and the back bar drops 0.01 per call
	/// until it falls below 0.8, about 21 calls from 1. The stun gauge drains 0.025 per call,
	/// emptying from 1 in about 40 calls.
	/// </summary>
	void showDamage()
	{
		fCurrHP_ = 0.8f;

		// back gauge
		if(fBackHP_ >= fCurrHP_)
			fBackHP_ -= 0.01f;

		if(fCurrGauge_ > 0)
			fCurrGauge_ -= 0.025f;
	}

	/// <summary>
	/// Runs one demo cycle. In the first 2 seconds it steps the finger through the segments and,
	/// after the last one, starts the fade and swaps the arrow effect for the text effect; damage
	/// shows only while that text effect is up. From 2 seconds on it keeps showing damage until the
	/// text effect ends, then resets and restarts the arrow effect and the gauge.
	/// </summary>
	void updateStunCounter()
	{
		if(fTimer_ < 2.0f)
		{
			if(fHandTimer_ >= pTimes_[iCurr_])
			{
				// 보낼 타임을 벗어남
				fHandTimer_ -= pTimes_[iCurr_];

				// 교체
				if(iCurr_ >= pTimes_.Length-1)
				{
					// On the last segment iCurr_ stays at 3, and drawHand plays out the fade.
					bHandFade_ = true;

					if(iState_ == ArchieveGuideState.Counter)
					{
						EffectManager.shared.hideEffect("counter_left_guide");
						EffectManager.shared.showEffect("counter_text_guide");
					}
					else if(iState_ == ArchieveGuideState.Stun)
					{
						EffectManager.shared.hideEffect("counter_down_guide");
						EffectManager.shared.showEffect("stun_text_guide");
					}
				}
				else
				{
					iCurr_++;
				}
			}
			// 누르면서 HP 감소
			else if(EffectManager.shared.isShowingEffect("counter_text_guide") || EffectManager.shared.isShowingEffect("stun_text_guide"))
			{
				showDamage();
			}
		}
		// 대기 하면서
		else if(fTimer_ >= 2.0f)
		{
			if(iState_ == ArchieveGuideState.Counter)
			{
				// 감소
				showDamage();

				// The text effect no longer showing marks the end of the cycle.
				if(!EffectManager.shared.isShowingEffect("counter_text_guide"))
				{
					EffectManager.shared.hideEffect("counter_text_guide");
					EffectManager.shared.showEffect("counter_left_guide");
					initAnimParam();
					fCurrGauge_ = 0;
				}
			}
			else if(iState_ == ArchieveGuideState.Stun)
			{
				// 감소
				showDamage();

				if(!EffectManager.shared.isShowingEffect("stun_text_guide"))
				{
					EffectManager.shared.hideEffect("stun_text_guide");
					EffectManager.shared.showEffect("counter_down_guide");
					initAnimParam();
					fCurrGauge_ = 1;
				}
			}
		}

		// Mathf.Lerp clamps the factor to 0..1, so any overshoot holds the end offset. At iCurr_ 2
		// with fHandTimer_ 0.25, fScala is 0.5 and the offset is 170, halfway from 0 to 340.
		float fScala = fHandTimer_ / pTimes_[iCurr_];
		fOffset_ = Mathf.Lerp(pOffsets_[iCurr_-1], pOffsets_[iCurr_], fScala);
	}

	/// <summary>
	/// Resets the timers, the hand state and both HP bars for a new cycle. The caller sets the stun
	/// gauge, because its start value depends on the mode.
	/// </summary>
	void initAnimParam()
	{
		fTimer_ 					= 0;
		fHandTimer_ 				= 0;
		fOffset_					= 0;
		iCurr_ 						= 1;
		bHandFade_ 					= false;
		fAlpha_						= 0;

		fCurrHP_ 					= 1;
		fBackHP_ 					= 1;
	}

	/// <summary>
	/// Maps a full-size HUD rect into the 75% HUD. It aligns the rect to the guide background's
	/// upper center as rBaseRect was, scales its offset from rBaseRect by 0.75, adds that to the
	/// shrunken rHPBG_ origin and scales its size by 0.75. A rect 100 units right of rBaseRect ends
	/// 75 units right of rHPBG_.
	/// </summary>
	Rect rectTransform(Rect rOrigin, float fX, float fY, Rect rBase)
	{
		rOrigin = Ex.MoveRect(rOrigin, rGuideBG_, Anchor.eUC);
		float fRelX  = rOrigin.x - rBase.x;
		fRelX *= 0.75f;

		float fRelY  = rOrigin.y - rBase.y;
		fRelY *= 0.75f;

		rOrigin.x = rHPBG_.x + fRelX;
		rOrigin.y = rHPBG_.y + fRelY;
		rOrigin.size *= 0.75f;

		return rOrigin;
	}

	void drawOutline()
	{
		// A true result from drawPopup is handled as the back button and closes the popup.
		if(drawPopup(true, bIsPopupOn_))
		{
			// 백버튼
			hide();
		}
	}

	public void drawGUI()
	{
		drawOutline();

		if(UIScene.CommonButton(rButtonFull_, GUIManager.GetText("text_button_confirm"), Btn.eA01, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}

		// The background and HP frame are drawn first so the HUD parts draw over them.
		if(iState_ == ArchieveGuideState.Stun || iState_ == ArchieveGuideState.Counter)
		{
			GUI.DrawTexture(rGuideBG_, pGuideBG_);
			GUI.DrawTexture(rHPBG_, pHPBG_);

			drawTension();
			drawDistance();
			drawStunGauge();
			drawReel();
			drawFishingTime();
			drawHP();
		}

		if(iState_ == ArchieveGuideState.Stun || iState_ == ArchieveGuideState.Counter)
		{
			drawHand();
		}
		else
		{
			GUI.DrawTexture(rGuideImg_, pGuideImg_);
		}

	}

	void drawHand()
	{
		if(iState_ == ArchieveGuideState.Stun)
		{
			GUI.DrawTexture(Ex.MoveRect(rAchStunText_, rPopupBodyBG_, Anchor.eLC), pAchStunText_);
		}
		else
		{
			GUI.DrawTexture(Ex.MoveRect(rAchStunText_, rPopupBodyBG_, Anchor.eLC), pAchCounterText_);
		}

		// The finger appears only in the first 2 seconds of a cycle.
		if(fTimer_ < 2.0f)
		{

			// GUI.color is saved and restored so the fade tint does not carry into later drawing.
			Color oldColor = GUI.color;

			if(bHandFade_)
			{
				// Alpha rises 0.05 per call, so the finger is fully transparent after 20 calls;
				// this counts calls, not seconds.
				fAlpha_ += 0.05f;
				GUI.color = new Color(1, 1, 1, 1-fAlpha_);
			}

			if(iState_ == ArchieveGuideState.Stun)
			{
				// As the offset grows the stun finger moves up the screen, its y going from 158 to
				// -182 units around the screen middle.
				rHandRect_.y = Screen.height * 0.5f + GUIManager.GetY(158-Mathf.Max(fOffset_, 0), Anchor.eUL);
			}
			else
			{
				// The counter finger moves right instead, its x going from -270 to 70.
				rHandRect_ = GUIManager.GetRectAResize(-270+Mathf.Max(fOffset_, 0), -25, 190, 320, Anchor.eMC);
			}

			GUI.DrawTexture(rHandRect_, pHandOn_);
			GUI.color = oldColor;
		}
	}

	/// <summary>
	/// The interactive and non-interactive paths run the same drawGUI between preProcess and
	/// postProcess.
	/// </summary>
	public override void draw()
	{
		base.draw();

		preProcess();
		drawGUI();
		postProcess();
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable();

		preProcess();
		drawGUI();
		postProcess();
	}

	void drawStunGauge()
	{
		GUI.DrawTexture(rStunGaugeBG_, pStunGaugeBG_);

		Rect r = rStunGauge_;
		// Width and texture coordinates both scale by fCurrGauge_, so the bar is cropped rather
		// than squashed. At 0.5 it shows the left half of the texture at half width.
		GUI.DrawTextureWithTexCoords(new Rect(r.x, r.y, r.width * fCurrGauge_, r.height),
						pStunGauge_,
						new Rect(0, 0, fCurrGauge_, 1));
	}

	void drawTension()
	{
		// 장력 바
		GUI.DrawTexture(rTensionGauge_, pTensionGauge_);

		// 장력 포인트
		rTensionPoint_.x = Screen.width * 0.5f + GUIManager.GetX(-165.6f + (TutorialFightingPopupScene.fTension_ * 0.01f)*423, Anchor.eUL);
		// The x set above scales fTension_ by 0.01 across the 423-unit bar starting at -165.6, so
		// 50 gives 45.9; the grade picks the point colour.
		GUI.DrawTexture(rTensionPoint_, pTensionPoint_[TutorialFightingPopupScene.iTensionGrade_]);
	}

	void drawDistance()
	{
		// 낚시줄 길이
		float fLength = 226.8f;
		// The line length is fixed, so the end icon, the reel background and the number are all
		// placed at fixed offsets from it.
		rLineReel_.width = GUIManager.GetX(fLength, Anchor.eUL);

		// 낚시줄 끝 아이콘
		rDistancePoint_.x = Screen.width * 0.5f + GUIManager.GetX(-112.05f+fLength, Anchor.eUL);

		// 낚시줄 끝에 숫자
		rLineReelBG_.x = Screen.width * 0.5f + GUIManager.GetX(-98.55f + fLength, Anchor.eUL);
		rDistNumber_.x = Screen.width * 0.5f + GUIManager.GetX(-98.55f + fLength + 45*0.5f, Anchor.eUL);

		GUI.DrawTextureWithTexCoords(rLineReel_, pLineReel_, new Rect(0, 0, 1, 1));
		GUI.DrawTexture(rDistancePoint_, pDistancePoint_);
		GUI.DrawTexture(rLineReelBG_, pLineReelBG_);

		// Draws the constant 10 with the distance digit strip and the 0.75-scaled sizes from
		// setRects.
		GUIManager.DrawDecimalPostfix(rDistNumber_, TextAlignment.Left, 10, pTexDistNumber_, vOriginalTexSize_, vDrawSize_, vPostFixSize_, 2.7f);
	}

	void drawHP()
	{
		// The back bar is drawn first so the current bar covers it and only the lagging part
		// shows. Each width is 446.4 × 0.75 × HP, 267.84 at 0.8, with texture coordinates cropped
		// to match.
		float fHP = fBackHP_;
		rHPBackGuageBG_.width = GUIManager.GetX(446.4f * fHP * 0.75f, Anchor.eUL);
		GUI.DrawTextureWithTexCoords(rHPBackGuageBG_, pHPBackGauge_, new Rect(0, 0, fHP, 1));

		fHP = fCurrHP_;
		rHPGuageBG_.width = GUIManager.GetX(446.4f * fHP * 0.75f, Anchor.eUL);
		GUI.DrawTextureWithTexCoords(rHPGuageBG_, pHPGauge_, new Rect(0, 0, fHP, 1));
	}

	void drawReel()
	{
		GUI.DrawTexture(rReelBG_, pReelCircleBlue_);
	}

	void drawFishingTime()
	{
		// 회전 핸들
		Matrix4x4 matOrigin = GUI.matrix;

		// 핸들이동
		GUIUtility.RotateAroundPivot(fReelAngle_, rReelBG_.center);
		// The handle and ring are drawn under the rotation. The red ring is used in the tutorial's
		// eTimeLine2 or eStun state, and the blue one otherwise.
		GUI.DrawTexture(rReelBG_, pReelHandle_);
		GUI.DrawTexture(rReelBG_, TutorialFightingPopupScene.iState_ ==
		TutorialFightingState.eTimeLine2 ||
		TutorialFightingPopupScene.iState_ == TutorialFightingState.eStun ? pReelClock_ : pReelCounterClock_);
		// Restoring the saved matrix keeps the rotation off the time digits, which show the
		// fishing time truncated to an int.
		GUI.matrix = matOrigin;

		// 시간 텍스트
		GUIManager.DrawDecimal(rFishingTime_, TextAlignment.Center, (int)(FishingManager.shared.fFishingTime_), pFishingTime_, new Vector2(50, 50), 17);
	}
}
