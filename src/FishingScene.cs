/*
 * Draws and animates the fishing screen as a UIScene, reading most of its data from shared
 * singletons such as PlayerManager, CurrRod, CurrBait, FishingManager and the tutorial popup
 * scenes rather than receiving it as arguments. init loads the textures and styles, setRects turns
 * design coordinates into screen rects, update advances timers and eased values per frame, and
 * draw and drawNotInteractable choose which UI layers to paint by switching on
 * FishingManager.shared.iState_. Touch effects are requested through willAddTouchEffect and
 * willAddStrongTouchEffect from both update and the draw helpers, then created by checkTouchEffect
 * in the next update. While fighting, updateFishingInfoStack appends one entry per 0.2 s tick to
 * sFightingInfo_.
 */
#pragma warning disable 0219
using UnityEngine;
using System;
using System.Collections.Generic;



public class FishingScene : UIScene {
	public static bool bDidSetAmbient_ = false;
	/// <summary>
	/// Rotation in degrees applied to the hook float in drawHookUI; setBiting seeds it with a
	/// random value in [-1, 1] and update then eases it toward fHooUIAngleMove_ during the hooking
	/// states.
	/// </summary>
	public float fHooUIAngle_ = 0f;
	/// <summary>
	/// Swing target for the float, cos(t * 5) * 0.5, so it oscillates between -0.5 and 0.5 degrees.
	/// </summary>
	public float fHooUIAngleMove_ = 0f;
	/// <summary>
	/// Extra vertical offset added to the float's y in drawHookUI; setBiting sets it to 20..30 and
	/// update decays it toward 0 by 10 * deltaTime of the gap per frame.
	/// </summary>
	public float fHooUIOffset_ = 0f;
	/// <summary>
	/// Target y for the float: FishingManager's hook offset for the current hook grade plus a bob
	/// of up to ±20 units from cos(t * 10) * 20.
	/// </summary>
	public float fFloatTargetY_ = 0f;
	/// <summary>
	/// Eased float y that chases fFloatTargetY_ by 15 * deltaTime of the remaining gap per frame,
	/// so the float lags and smooths the bob.
	/// </summary>
	public float fFloatY_ = 0f;

	#region Member Variables
	//-- UI. -------------------------------------------------
	private Vector2 vOriginalTexSize_ = new Vector2(554f, 70f);
	/// <summary>
	/// Source size, glyph size and postfix size handed to GUIManager.DrawDecimalPostfix for the
	/// distance number; setRects overwrites all three with values scaled by 0.9 (554 * 0.9 = 498.6,
	/// 48 * 0.9 = 43.2, 74 * 0.9 = 66.6, 70 * 0.9 = 63).
	/// </summary>
	private Vector2 vDrawSize_ = new Vector2(48f, 70f);
	private Vector2 vPostFixSize_ = new Vector2(74f, 70f);

	private Texture2D 	pTopMenuBG_;
	private Texture2D 	pTopMenuLine_;
	private Rect 		rTopMenuBG_;
	private Rect 		rTopMenuLine_;
	private Rect 		rTopMenuBtn_;
	
	/// <summary>
	/// Horizontal step between the top-bar slots and divider lines, 128 design units scaled by
	/// GUIManager.GetX; drawInfoBtns adds it once per slot.
	/// </summary>
	private float 		fTopMenuOffset_;
	
	private GUIStyle 	pReleaseBuffBtn_;
	private GUIStyle 	pReleaseBuffText_;
	private GUIStyle 	pNoReleaseBuffBtn_;
	private Rect 		rReleaseBuffText_;
	
	private Texture2D 	pNoBait_;
	private Texture2D 	pBuyBait_;
	private Texture2D 	pCurrBait_;
	private GUIStyle 	pBaitCount_;
	private Rect 		rCurrBait_;
	private Rect 		rBaitCount_;
	
	private GUIStyle 	pNeedToRepairBtn_;
	private GUIStyle 	pShouldRepairBtn_;

	private GUIStyle 	pQuestBG_;
	private Texture2D 	pQuestDot_;
	private GUIStyle 	pQuestArea_;
	private GUIStyle 	pQuestDesc_;
	private Rect rQuestBG_;
	private Rect rQuestDot_;
	private Rect rQuestArea_;
	private Rect rQuestDesc_;

	private GUIStyle 	pTutorialText_;
	private Rect 		rTutorialGoal_;
	/// <summary>
	/// Countdown in seconds decremented by update; while above zero drawTutorialGoal overlays a
	/// growing, fading copy of the goal text and drawTutorialHookingGoal keeps the hooking goal
	/// visible. A value of -1 means no animation is running.
	/// </summary>
	public float fTutorialGoalTimer_ = -1f;

	private GUIStyle 	pPotionBG_;
	private Rect 		rPotionBG_;
	/// <summary>
	/// Vertical step between the four potion slots on the right edge; both drawRightStandby and
	/// drawRightFighting add it after every slot, even an empty one, so slot positions stay fixed.
	/// </summary>
	private float 		fPotionOffset_;
	private GUIStyle 	pPotionCount_;
	private GUIStyle 	pPotionTime_;
	private GUIStyle 	pPotionEffect_;
	
	private Texture2D 	pGuide01_;
	private Texture2D 	pGuide03_;
	private Rect rGuide01_;
	private Rect rGuide02_;
	
	
	private GUIStyle 	pBottomBG_;
	private Texture2D	pBottomBGLine_;
	private GUIStyle 	pQuest_;
	private GUIStyle	pInventory_;
	private GUIStyle	pShop_;
	private GUIStyle	pFishbook_;
	private GUIStyle	pNet_;
	private GUIStyle	pBack_;
	private Rect 		rBottomBG_;
	private Rect 		rBottomBGLine_;
	private Rect 		rBottomBtn_;
	
	/// <summary>
	/// Width of one bottom-bar slot, Screen.width / 6, because drawBottom lays out six buttons.
	/// </summary>
	private float 		fBottomOffset_;
	
	private GUIStyle 	pNewBadge_;
	private GUIStyle	pRewardBadge_;
	private Rect		rBadge_;
	
	private GUIStyle 	pTestFish_;
	
	private GUIStyle 	pBackBG_;
	private Texture2D 	pBackIcon_;
	private Rect rBackIcon_;
	
	/// <summary>
	/// Reel textures: the blue or red circle shows whether the fish pulls against the rod, and the
	/// handle plus one of the clock or counter-clock overlays is rotated by fReelAngle_.
	/// </summary>
	private Texture2D 	pReelCircleBlue_, pReelCircleRed_, pReelHandle_, pReelClock_, pReelCounterClock_;
	private Texture2D   pHPBG_, pHPGauge_, pHPBackGauge_;
	private Rect rReelBG_, rHPBG_, rHPGuageBG_, rHPBackGuageBG_;
	private Rect rLineReel_, rDistancePoint_, rLineReelBG_, rDistNumber_;
	
	//-- Effect. ---------------------------------------------
	private Texture2D 	pHookingEffectGreat_;
	/// <summary>
	/// Sprite sheets animated in drawHookUI for hook grades 4 and 5.
	/// </summary>
	private Texture2D	pHookingEffectPerfect_;
	private Texture2D 	pBackOff_;
	private Rect rHookingEffectGreat_;
	private Rect rHookingEffectPerfect_;
	private Rect rBackOff_;
	
	private Texture2D 	pDistancePoint_;
	private Texture2D 	pTexDistNumber_;
	private Texture2D 	pTexDistWaitingBG_;
	private Texture2D 	pLineReel_, pLineReelBG_;
	/// <summary>
	/// Grade labels for the hooking screen, indexed 0..4 by hook state minus one; the "on" texture
	/// marks the current grade.
	/// </summary>
	private Texture2D[] pTexHookOn_, pTexHookOff_;
	private Rect rTexDistNumberFighting_;
	private Rect rTexDistNumberWaiting_;
	private Rect rTexDistWaitingBG_;
	
	/// <summary>
	/// Damage number textures kept public so that code outside this class can read them.
	/// </summary>
	public Texture2D 		pDamageWhite_, pDamageYellow_, pDamageRed_, pDamageCriticalBG_;
	
	private Texture2D 	pHookBG_;
	private Texture2D 	pHookWater_;
	private Texture2D 	pHookFloat_;
	private Rect rHookBG_;
	private Rect rHookWater_;
	private Rect rHookFloat_;
	
	private Texture2D   pFishingTime_;
	private Rect rFishingTime_;
	
	private Texture2D	pTensionGauge_;
	private Rect rTensionGauge_;
	/// <summary>
	/// Last normalized line tension (0..1) read in drawFightingUI or drawBackOffUI; it sets the x
	/// position of the tension marker along the 423-unit gauge.
	/// </summary>
	private float		fTension_ = 0.5f;
	
	/// <summary>
	/// Tension marker, its ring background, the stun gauge background and bar, and the rage mark;
	/// their x positions are recomputed every draw from live values.
	/// </summary>
	private Rect rTensionPointBG_, rTensionPoint_, cStunGaugeBGRect_, cStunGaugeRect_, cMarkRect_;
	private Rect rBeginnerTensionGuide_;
	private GUIStyle pBeginnerTensionGuide_;
	private Texture2D[] pTensionPoint_, pTensionLowPointBG_, pTensionHighPointBG_;
	private Texture2D  pLandingBG_, pLandingGauge_, pLandingTime_;

	private Texture2D pStunGaugeBG_, pStunGauge_;
	/// <summary>
	/// Prebuilt rich-text label for the retry fish, built by setRetryFishName and shown by
	/// drawStanbyUI with a localized suffix.
	/// </summary>
	private string sRetryFish_ = string.Empty;
	private GUIStyle pRetryStyle_; 
	private Rect rRetry_;
	
	private Rect rPlayerInfoBG_;
	
	
	//-- Stroke. ---------------------------------------------
	private Color[] 	cStrokeColors_;
	/// <summary>
	/// Current colour of the tutorial goal text outline, interpolated by updateHandCasting across
	/// cStrokeColors_.
	/// </summary>
	public Color 		cStrokeColor_;
	/// <summary>
	/// Index of the current colour segment in cStrokeColors_; it wraps to 0 after the last entry.
	/// </summary>
	private int 		iStrokeColor_;
	/// <summary>
	/// Progress in seconds through the current colour segment; it resets to 0 once it passes 1.
	/// </summary>
	private float 		fStrokeColor_;
	/// <summary>
	/// Reel handle rotation in degrees; update advances it forward while winding and backward
	/// otherwise, at a rate scaled by the reel's release speed.
	/// </summary>
	private float 		fReelAngle_;

	/// <summary>
	/// Seconds spent in eSuccess; drawScalingFightingUI uses it to fade and enlarge the fighting UI
	/// during the first second, and initResultState resets it.
	/// </summary>
	private float 		fResultStateTime_;
	
	//-- Time. -----------------------------------------------
	public bool 		bIsStanByPhase_;
	/// <summary>
	/// Total scene time from update; draw treats the first fStandByTime_ seconds as popup time and
	/// blocks input.
	/// </summary>
	public float 		fTime_;
	public float 		fStandByTime_ = 1.5f;
	/// <summary>
	/// Sum of the 0.2 s ticks counted while in eFighting, advanced in step with
	/// updateFishingInfoStack.
	/// </summary>
	public float 		fFightingTime_;
	
	//-- Stun. -----------------------------------------------
	private float 		fCurrStunGauge_;
	/// <summary>
	/// Strength of the one-shot stun flash; showStunEffect sets it to 1 and update eases it back to
	/// 0.
	/// </summary>
	public float 		fStunEffectTime_ = 0f;
	/// <summary>
	/// Strength of the repeating pulse shown while the player's stun gauge is full; update drops it
	/// toward 0 and snaps it back to 1.
	/// </summary>
	public float 		fStunFullEffectTime_ = 0f;
	
	//-- Rage. -----------------------------------------------
	private Texture2D 	pRage2Mark_, pRage4Mark_;
	/// <summary>
	/// Rage warning countdowns; update only decrements them, and drawFightingUI draws the matching
	/// mark while a timer is above zero.
	/// </summary>
	public float 		fRage2Timer_ = 0f;
	public float 		fRage4Timer_ = 0f;
	
	//-- Text. -----------------------------------------------
	private Creep 		pEffectStrings_ = new Creep();

	/// <summary>
	/// Quest lines for the quest box: initQuestInfo fills it with raw keys, convertQuestInfo turns
	/// them into display text, and drawQuestInfo draws one row per entry.
	/// </summary>
	public List<string> pListText_ = new List<string>();
	
	//-- Tutorial. -------------------------------------------
	private Texture2D			pHandOn_;
	private Texture2D			pHandOff_;
	private Texture2D			pHandOffCasting_;

	private Rect rHandRect_;
	private Texture2D			pX_;
	private Rect rX_;
	private GUIStyle 			pHookingAdv_;
	private Rect rHookingAdv_;
	//--

	private float 		fHandOffsetX_ = 0f;
	/// <summary>
	/// Design-unit offsets of the casting demo hand, animated by updateHandCasting and applied in
	/// drawHandCasting.
	/// </summary>
	private float 		fHandOffsetY_ = 0f;
	/// <summary>
	/// Position in the 2-second casting demo loop; crossing 2 s counts one demonstration and
	/// restarts the loop.
	/// </summary>
	private float 		fHandTime_ = 0f;
	/// <summary>
	/// Seconds left on the player info tooltip; it starts at 5 and fades out during the last
	/// second.
	/// </summary>
	private float 		fMoreInfoTimer_ = 0f;
	
	//-- Effect. ---------------------------------------------
	private Texture2D 	pTouchEffect_;
	
	/// <summary>
	/// Per-tick fighting log appended by updateFishingInfoStack: a potion letter, a counter number,
	/// "1" for a touched tick or "0" for an idle tick.
	/// </summary>
	public string 		sFightingInfo_ = string.Empty;
	/// <summary>
	/// Live touch ripple effects, updated in update and drawn by draw, drawNotInteractable and the
	/// fighting tutorial.
	/// </summary>
	public Creep pTouchEffects_ = new Creep();
	//-- NPC. ------------------------------------------------
	private Rect rNextBtn_;
	
	private Texture2D 	pNPCBG_;
	private Rect rNPCBG_;
	
	private Texture2D 	pNPC_;
	private Rect rNPC_;
	
	private GUIStyle    pNotice_;
	private Rect rNotice_;
	
	//-- Hand. -----------------------------------------------
	private int			iHandTouchOn_ = 1;
	//--
	private float		fStackCheckTime_ = 0f;
	
	//-- Hand Counter. ---------------------------------------
	private float 		fHandCounterTime_ = 0f;
	/// <summary>
	/// Keyframe durations for the counter-tutorial hand: segment k lerps from
	/// pHandCounterOffsets_[k-1] to pHandCounterOffsets_[k] over pHandCounterTimes_[k] seconds, and
	/// index 0 only supplies the starting offset.
	/// </summary>
	private float 		fHandCounterOffset_ = 0f;
	private float[]		pHandCounterTimes_ = {0f, 0.3f, 0.2f, 0.3f};
	/// <summary>
	/// With these values the hand holds at 0 for 0.3 s, slides to 340 in 0.2 s, holds at 340 for
	/// 0.3 s, then the segment index wraps to 1 and the offset jumps back to 0, an 0.8 s loop.
	/// </summary>
	private float[] 	pHandCounterOffsets_ = {0f, 0f, 340f, 340f};
	/// <summary>
	/// Current segment index, kept in 1..Length-1 so that index - 1 is always a valid start
	/// keyframe.
	/// </summary>
	private int 		iHandCounterCurr_ = 1;
	
	//-- Hand Stun. ------------------------------------------
	private float 		fHandStunTime_ = 0f;
	/// <summary>
	/// Offset produced by updateHandStun using the same keyframe scheme as the counter hand;
	/// drawHandStun subtracts it from the hand's y.
	/// </summary>
	private float 		fHandStunOffset_ = 0f;
	private float[]		pHandStunTimes_ = {0f, 0.3f, 0.2f, 0.3f};
	private float[] 	pHandStunOffsets_ = {0f, 0f, 340f, 340f};
	private int 		iHandStunCurr_ = 1;
	
	//-- Counter. --------------------------------------------
	public int iCounterInfo_ = 0;
	
	/// <summary>
	/// Set to 1 by update on any touch during eFighting; updateFishingInfoStack writes "1" for the
	/// tick and clears it.
	/// </summary>
	public int iDamageToFish_ = 0;
	
	//-- Potion. ---------------------------------------------
	private string sPotionUsedInfo_ = string.Empty;
	
	//-- Effect Request. -------------------------------------
	private bool 		bWillAddTouchEffect_ = false;
	/// <summary>
	/// Public touch colour; no code in this class reads it.
	/// </summary>
	public Color		cTouchColor_ = Color.white;
	
	/// <summary>
	/// Pending requests for touch effects: only one of each kind is held, so a later request in the
	/// same frame replaces the stored position, colour and acceleration.
	/// </summary>
	private bool 		bWillAddStrongTouchEffect_ = false;
	
	private Vector2		vTouchEffectPos_;
	private Vector2		vTouchEffectPosStrong_;
	private float 		fTouchEffectAccel_;
	private Color		cTouchEffectColor_;
	#endregion
	
	public FishingScene() : base() {
		
		
	}
	
	/// <summary>
	/// Static handle to the most recently initialised instance, assigned at the start of init.
	/// </summary>
	public static FishingScene shared = null;
	/// <summary>
	/// Prepares the scene: resets stun and rage display state, activates the world objects, sets
	/// the character's state, starts area music, loads every texture and style, and builds the
	/// retry label and quest list.
	/// </summary>
	public override void init(SceneID iID) {
		// Assigned before base.init runs, so the static handle already points at this instance
		// while the base class initialises.
		shared = this;
		base.init (iID);

		fStunEffectTime_ = 0f;
		fStunFullEffectTime_ = 0f;
		// Starts the smoothed stun gauge at the player's current value so it does not animate up
		// from zero on entry.
		fCurrStunGauge_ = PlayerManager.shared.fStunGauge_.fViewValue;
		
		FishingManager.shared.setNeedToPrepare();
		
		LightManager.shared.setFishingLight();
		
		CameraManager.SetActive(true);
		Water.SetActive(true);
		AreaManager.SetActive(true);
		Rain.SetActive(true);
		Snow.SetActive(true);
		
		// The enter animation is chosen only when fishing is in eEnter or eInit; any other state
		// puts the character straight into idle.
		if (FishingManager.shared.iState_ == FishingState.eEnter || FishingManager.shared.iState_ == FishingState.eInit) {
			CharacterManager.shared.setState(CharacterState.eFishingEnter);
		} else {
			CharacterManager.shared.setState(CharacterState.eFishingIdle);
		}
		
		BGMManager.shared.playBGM(AreaManager.pCurrArea_.iBGM_, true);
		BGMManager.shared.playAmbientNow(AreaManager.pCurrArea_.iAmbient_);
		
		//-- Texture. --------------------------------------------
		pTopMenuBG_ = getTexture("img_topmenu_bg");
		// Texture and style names are resource keys resolved by the base scene helpers; their
		// meaning comes from the assets, not from this code.
		pTopMenuLine_ = getTexture("img_topmenu_line");
		pReleaseBuffBtn_ = getTexStyle("img_topmenu_buff");
		pReleaseBuffText_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("5ddbfa"), TextAnchor.MiddleCenter, true);
		pNoReleaseBuffBtn_ = getTexStyle("img_topmenu_no_buff");
		pNoBait_ = getTexture("img_topmenu_no_bait");
		pBuyBait_ = getTexture("img_topmenu_buy_bait");
		pBaitCount_ = getFontStyle("Nanum", 16, Color.white, TextAnchor.LowerCenter, true);
		pBaitCount_.wordWrap = true;
		
		pShouldRepairBtn_ = getTexStyle("img_topmenu_repairred");
		pNeedToRepairBtn_ = getTexStyle("img_topmenu_repairorange");

		pQuestBG_ = getTexStyle("img_quest_bg", new RectOffset(10, 10, 10, 10));
		pQuestDot_= getTexture("ic_dot");
		pQuestArea_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleLeft, true);
		pQuestDesc_ = getFontStyle("Nanum", 18, Color.white, TextAnchor.MiddleLeft, true);
		
		pPotionBG_ = getTexStyle("btn_item_bg");
		pPotionCount_ = getFontStyle("Nanum", 18, Color.white, TextAnchor.LowerRight, true);
		pPotionCount_.padding = GUIManager.GetRectOffsetA(0, 5, 0, 5);
		pPotionTime_ = getStyle("btn_item_bg", "Nanum", 46, GUIManager.ColorFromHex("cccccc"), TextAnchor.MiddleCenter);
		pPotionEffect_ = getFontStyle("Nanum", 40, Color.white, TextAnchor.MiddleCenter, true);
		
		pGuide01_ = getTexture("img_ingame_info1");
		pGuide03_ = getTexture("img_ingame_info3");
		
		pBottomBG_ = getTexStyle("img_undermenu_bg", new RectOffset(3, 3, 0, 0));
		pBottomBGLine_ = getTexture("img_undermenu_line");
		pQuest_ = getTexStyle("img_undermenu_quest");
		pInventory_ = getTexStyle("img_undermenu_inven");
		pShop_ = getTexStyle("img_undermenu_shop");
		pFishbook_ = getTexStyle("img_undermenu_fishbook");
		pNet_ = getTexStyle("img_undermenu_mesh");
		pBack_ = getTexStyle("img_undermenu_back");
		
		pNewBadge_ = getStyle("img_alert_pop", "Nanum", 20, Color.white, TextAnchor.MiddleCenter);
		pRewardBadge_ = getTexStyle("img_alert_pop_gift");
		
		pBackBG_ = getTexStyle("btn_ingame_back_bg", new RectOffset(10, 10, 0, 0));
		pBackIcon_ = getTexture("btn_ingame_back");
		pTestFish_ = getFontStyle("Nanum", 16, Color.white, TextAnchor.MiddleLeft, true);

		pTutorialText_ = getFontStyle("Nanum", 32, Color.white, TextAnchor.MiddleCenter, true);
		
		pHookingEffectGreat_ = getTexture("float_water_great_207x141");
		pHookingEffectPerfect_ = getTexture("float_water_perfect_238x196");
		pBackOff_ = getTexture("text_fish_run");
		
		pReelCircleBlue_ = getTexture("fighting_reel_eff_146x146");
		pReelCircleRed_ = getTexture("fighting_reel_red_146x146");
		
		pReelHandle_ = getTexture("fighting_handle_146x146");
		pReelClock_ = getTexture("fighting_red_146x146");
		pReelCounterClock_ = getTexture("fighting_blue_146x146");

		pHPBG_ = getTexture("fighting_676x142");
		pHPGauge_ = getTexture("fishhp_gauge_496x34");
		pHPBackGauge_ = getTexture("fishhp_gauge_back_496x34");
		
		pDistancePoint_ = getTexture("fighting_Distance_22x22");
		pTexDistNumber_ = getTexture("distance_70x48");
		pTexDistWaitingBG_ = getTexture("distance_top_246x50");
		pLineReel_ = getTexture("reel_line_432x10");
		pLineReelBG_ = getTexture("fighting_2_4_84x48");
		
		pHookBG_ = getTexture("float_water_bg_740x645");
		pHookWater_ = getTexture("float_water_740x629");
		pHookFloat_ = getTexture("float_145x965");

		// Order matters: drawHookUI indexes these arrays with iState - 1, so entry 0 is the lowest
		// grade and entry 4 the highest; only entry 4 of the "on" set has a larger size.
		pTexHookOn_ = new Texture2D[5];
		pTexHookOn_[0] = getTexture("float_text_BAD_on_216x48");
		pTexHookOn_[1] = getTexture("float_text_SOSO_on_216x48");
		pTexHookOn_[2] = getTexture("float_text_GOOD_on_216x48");
		pTexHookOn_[3] = getTexture("float_text_GREAT_on_216x48");
		pTexHookOn_[4] = getTexture("float_text_PERFECT_on_260x58");
		
		pTexHookOff_ = new Texture2D[5];
		pTexHookOff_[0] = getTexture("float_text_BAD_off_216x48");
		pTexHookOff_[1] = getTexture("float_text_SOSO_off_216x48");
		pTexHookOff_[2] = getTexture("float_text_GOOD_off_216x48");
		pTexHookOff_[3] = getTexture("float_text_GREAT_off_216x48");
		pTexHookOff_[4] = getTexture("float_text_PERFECT_off_216x48");
		
		pFishingTime_ = getTexture("text_time_tenshion_50x50");
		
		pTensionGauge_ = getTexture("tension_heavy_470x24");
		
		// Marker textures indexed by the line's tension grade 0..3 in drawFightingUI,
		// drawBackOffUI and drawTension.
		pTensionPoint_ = new Texture2D[4];
		pTensionPoint_[0] = getTexture("point_blue_48x48");
		pTensionPoint_[1] = getTexture("point_white_48x48");
		pTensionPoint_[2] = getTexture("point_yellow_48x48");
		pTensionPoint_[3] = getTexture("point_red_48x48");
		
		// Layers for the low and high tension rings: entries 0 and 1 are rotated in opposite
		// directions, entry 2 is drawn unrotated on top.
		pTensionLowPointBG_ = new Texture2D[3];
		pTensionLowPointBG_[0] = getTexture("tension_yellow_line_2_72x72");
		pTensionLowPointBG_[1] = getTexture("tension_yellow_line_1_72x72");
		pTensionLowPointBG_[2] = getTexture("tension_yellow_bg_72x72");
		
		pTensionHighPointBG_ = new Texture2D[3];
		pTensionHighPointBG_[0] = getTexture("tension_red_line_2_72x72");
		pTensionHighPointBG_[1] = getTexture("tension_red_line_1_72x72");
		pTensionHighPointBG_[2] = getTexture("tension_red_bg_72x72");
	
		pLandingBG_ = getTexture("landing_556x122");
		pLandingGauge_ = getTexture("landing_gauge_456x30");
		pLandingTime_ = getTexture("landing_num_38x42");
		
		pStunGaugeBG_ = getTexture("stun_gauge_bg");
		pStunGauge_ = getTexture("stun_gauge_bar");
		
		pDamageWhite_ = getTexture("text_damage_white_76x82");
		pDamageYellow_ = getTexture("text_damage_yellow_76x82");
		pDamageRed_ = getTexture("text_damage_76x82");
		pDamageCriticalBG_ = getTexture("text_damage_critical_bg");
		
		pRetryStyle_ = getFontStyle("Nanum", 32, Color.white, TextAnchor.MiddleCenter, true);

		pBeginnerTensionGuide_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleCenter, true);
		
		// The rage marks are drawn by drawRage2 and drawRage4; clearing both timers here means no
		// mark shows when the scene opens.
		pRage2Mark_ = getTexture("danger_scale_20x50");
		pRage4Mark_ = getTexture("danger_scale_20x50");
		fRage2Timer_ = 0f;
		fRage4Timer_ = 0f;
		
		pHandOn_ = getTexture("finger_800_2_210x282");
		pHandOff_ = getTexture("finger_800_1_210x282");
		pHandOffCasting_ = getTexture("finger_800_1_210x282_casting");

		pX_ = getTexture("img_x");
		
		pHookingAdv_ = getFontStyle("Nanum", 32, Color.white, TextAnchor.MiddleCenter, true);

		// The keyframe arrays are reset to their initial values and both hand animations restart
		// from segment 1, so an init on a reused instance starts the hands from the beginning.
		fHandCounterTime_ = 0f;
		pHandCounterTimes_[0] = 0f; pHandCounterTimes_[1] = 0.3f; pHandCounterTimes_[2] = 0.2f; pHandCounterTimes_[3] = 0.3f;
		pHandCounterOffsets_[0] = 0f; pHandCounterOffsets_[1] = 0f; pHandCounterOffsets_[2] = 340f; pHandCounterOffsets_[3] = 340f;
		iHandCounterCurr_ = 1;
		fHandCounterOffset_ = 0f;
		fHandStunTime_ = 0f;
		pHandStunTimes_[0] = 0f; pHandStunTimes_[1] = 0.3f; pHandStunTimes_[2] = 0.2f; pHandStunTimes_[3] = 0.3f;
		pHandStunOffsets_[0] = 0f; pHandStunOffsets_[1] = 0f; pHandStunOffsets_[2] = 340f; pHandStunOffsets_[3] = 340f;
		iHandStunCurr_ = 1;
		fHandStunOffset_ = 0f;
		
		// Outline colour cycle used by updateHandCasting: red to red for 1 s, red to yellow for 1
		// s, then yellow back to red for 1 s.
		cStrokeColors_ = new Color[3];
		cStrokeColors_[0] = Color.red;
		cStrokeColors_[1] = Color.red;
		cStrokeColors_[2] = Color.yellow;
		cStrokeColor_ = cStrokeColors_[0];
		
		pTouchEffect_ = getTexture("touch");
		
		pNPCBG_ = getTexture("img_ingame_fishfail_npcbg_big");
		pNPC_ = getTexture("img_news_npc");
		
		pNotice_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.UpperLeft, true);
		// The retry label is built only when the player has a retry fish; otherwise sRetryFish_
		// keeps its previous value, and drawStanbyUI shows it only under the same check.
		if (!Ex.IsContentNull(PlayerManager.shared.pRetryFish_)) {
			setRetryFishName(PlayerManager.shared.pRetryFish_);
		}

		// Builds the quest box text now, because drawQuestInfo only reads pListText_ and rQuestBG_
		// and never rebuilds them.
		initQuestInfo();
		
		bAllowEscape_ = true;
	}
	
	/// <summary>
	/// Runs before release: hides water, area, rain and snow, turns off the bait's fish group
	/// effects when a bait exists, then asks Unity to unload assets no longer referenced.
	/// </summary>
	public override void willRelease() {
		base.willRelease();
		Water.SetActive(false);
		AreaManager.SetActive(false);
		Rain.SetActive(false);
		Snow.SetActive(false);
		
		if (CurrBait.shared != null) {
			CurrBait.shared.turnOffFishGroupEffects();
		}
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Clears both effect containers and deactivates the camera, water and area objects before the
	/// base class releases the scene.
	/// </summary>
	public override void release() {
		pEffectStrings_.clear();
		pTouchEffects_.clear();

		CameraManager.SetActive(false);
		Water.SetActive(false);
		AreaManager.SetActive(false);
		
		base.release();
	}

	
	
	
	
	
	
	#region Setters
	/// <summary>
	/// Converts design coordinates into screen rects through GUIManager.GetRectAResize and an
	/// anchor; several rects are stretched to Screen.width or later moved per frame by the draw
	/// methods.
	/// </summary>
	public override void setRects() {
		base.setRects();
		//-- Top. ------------------------------------------------
		rTopMenuBG_ = GUIManager.GetRectAResize(0, 138, 640f, 100f, Anchor.eUL);
		// The background bar is stretched to the full screen width regardless of its design width
		// of 640.
		rTopMenuBG_.width = Screen.width;
		
		rTopMenuLine_ = GUIManager.GetRectAResize(-321f, 138f, 2f, 98f, Anchor.eUC);
		
		rTopMenuBtn_ = GUIManager.GetRectAResize(-318f, 139f, 126f, 98f, Anchor.eUC);
		fTopMenuOffset_ = GUIManager.GetX(128, Anchor.eUL);
		
		rReleaseBuffText_ = GUIManager.GetRectAResize(-318f, 210f, 126f, 16f, Anchor.eUC);
		
		rCurrBait_ = GUIManager.GetRectAResize(-163f, 143f, 70f, 70f, Anchor.eUC);
		rBaitCount_ = GUIManager.GetRectAResize(-192f, 211f, 128f, 16, Anchor.eUC);
		//--

		//-- Quest Info. -----------------------------------------
		rQuestBG_ = GUIManager.GetRectAResize(10f, 280f, 224f, 174f, Anchor.eUL);
		// Ex.MoveRect places these rects relative to rQuestBG_, so they follow the quest box; its
		// width is changed later by convertQuestInfo.
		rQuestDot_ = Ex.MoveRect(GUIManager.GetRectAResize(12f, 18f, 7f, 10f, Anchor.eUL), rQuestBG_);
		rQuestArea_ = Ex.MoveRect(GUIManager.GetRectAResize(25f, 11f, 200f, 24f, Anchor.eUL), rQuestBG_);
		rQuestDesc_ = Ex.MoveRect(GUIManager.GetRectAResize(12f, 54f, 200f, 18f, Anchor.eUL), rQuestBG_);
		//--

		//-- Potion. ---------------------------------------------
		rPotionBG_ = GUIManager.GetRectAResize(-92f, 280f, 82f, 82f, Anchor.eUR);
		// A vertical step converted through GetY, used as the spacing between potion slots.
		fPotionOffset_ = GUIManager.GetY(92, Anchor.eUL);
	
		//-- Guide. ----------------------------------------------
		rGuide01_ = GUIManager.GetRectAResize(-250f, 673f, 500f, 120f, Anchor.eUC);
		rGuide02_ = GUIManager.GetRectAResize(-250f, 680f, 500f, 150f, Anchor.eUC);

		
		//-- Bottom. ---------------------------------------------
		rBottomBG_ = GUIManager.GetRectAResize(0, -121f, 640f, 121f, Anchor.eLL);
		rBottomBG_.width = Screen.width;

		// Six equal bottom slots; for example a 1080-pixel-wide screen gives 180 pixels per slot.
		fBottomOffset_ = Screen.width / 6f;

		rBottomBGLine_ = GUIManager.GetRectAResize(0, -119f, 2f, 119f, Anchor.eLL);
		rBottomBGLine_.x = fBottomOffset_;

		rBottomBtn_ = GUIManager.GetRectAResize(0, -121f, 105f, 121f, Anchor.eLL);
		// Centres the button inside its slot: with a 180-pixel slot and a 105-pixel button the x
		// offset is (180 - 105) / 2 = 37.5.
		rBottomBtn_.x = (fBottomOffset_ - rBottomBtn_.width) * 0.5f;
		
		rBadge_ = GUIManager.GetRectAResize(-46f, 14f, 35f, 34f, Anchor.eUL);
		
		rBackIcon_ = GUIManager.GetRectAResize(-104f, -124f, 94f, 94f, Anchor.eLR);
		//--

		rPlayerInfoBG_ = GUIManager.GetRectAResize(244f, 280f, 302f, 200f, Anchor.eUL);
		
		//-- Fighting. -------------------------------------------
		rReelBG_ = GUIManager.GetRectAResize(-306f, 0f, 131.4f, 131.4f, Anchor.eUC);
		rHPBG_ = GUIManager.GetRectAResize(-304.2f, 0f, 608.4f, 127.8f, Anchor.eUC);
		rHPGuageBG_ = GUIManager.GetRectAResize(-153f, 17.1f, 446.4f, 30.6f, Anchor.eUC);
		// Shares its origin with the front HP gauge; both widths are set every frame from the
		// fish's HP ratios.
		rHPBackGuageBG_ = rHPGuageBG_;
		
		rTutorialGoal_ = GUIManager.GetRectAResize(-300f, 165f, 600f, 60f, Anchor.eUC);
		// The tutorial goal banner spans the full screen width, ignoring the design x and width
		// passed above.
		rTutorialGoal_.x = 0f;
		rTutorialGoal_.width = Screen.width;
		
		// Starts with zero width; the distance drawing code resizes it every frame to 432 *
		// distance ratio.
		rLineReel_ = GUIManager.GetRectAResize(-140.4f, 54.9f, 0f, 9f, Anchor.eUC);
		rDistancePoint_ = GUIManager.GetRectAResize(-149.4f, 53.1f, 19.8f, 19.8f, Anchor.eUC);
		rLineReelBG_ = GUIManager.GetRectAResize(-131.4f, 54.9f, 75.6f, 43.2f, Anchor.eUC);
		rDistNumber_ = GUIManager.GetRectAResize(-108.9f, 63.9f, 90f, 18f, Anchor.eUC);
		
		//-- Tension. --------------------------------------------
		vOriginalTexSize_ = new Vector2(498.6f, 63f);
		vDrawSize_ = new Vector2(43.2f, 63f);
		vPostFixSize_ = new Vector2(66.6f, 63f);
		//--
		
		//--
		rHookingEffectGreat_ = GUIManager.GetRectAResize(-103f, -130f, 207f, 141f, Anchor.eMC);
		rHookingEffectPerfect_ = GUIManager.GetRectAResize(-103f, -185f, 238f, 196f, Anchor.eMC);
		rBackOff_ = GUIManager.GetRectAResize(-179f, 300f, 358f, 50f, Anchor.eUC);
		
		//-- Hook. -----------------------------------------------
		rHookBG_ = GUIManager.GetRectAResize(-370f, -645f, 740f, 645f, Anchor.eMC);
		rHookWater_ = GUIManager.GetRectAResize(-370f, 0f, 740f, 629f, Anchor.eMC);
		//--
		
		//--
		rTexDistNumberFighting_ = GUIManager.GetRectAResize(-150f, 70f, 300f, 70f, Anchor.eUC);
		rTexDistNumberWaiting_ = GUIManager.GetRectAResize(-123f, 4f, 246f, 42f, Anchor.eUC);
		rTexDistWaitingBG_ = GUIManager.GetRectAResize(-123f, 0f, 246f, 50f, Anchor.eUC);
		
		//--
		rFishingTime_ = GUIManager.GetRectAResize(-306f, 43.2f, 131.4f, 45f, Anchor.eUC);
		
		//--
		rTensionGauge_ = GUIManager.GetRectAResize(-144f, 96.3f, 423f, 21.6f, Anchor.eUC);
		
		//-- Tension. --------------------------------------------
		rTensionPointBG_ = GUIManager.GetRectAResize(310f, 77.4f, 64.8f, 64.8f, Anchor.eUC);
		// The tension ring background is 64.8 units wide and the marker 43.2; offsetting x by
		// (64.8 - 43.2) / 2 = 10.8 keeps both centred on the same point, which is why the draw
		// code uses -176.4 and -165.6.
		rTensionPoint_ = GUIManager.GetRectAResize(257.4f, 88.2f, 43.2f, 43.2f, Anchor.eUC);
		cStunGaugeBGRect_ = GUIManager.GetRectAResize(-162f, 117f, 417.6f, 43.2f, Anchor.eUC);
		cStunGaugeRect_ = GUIManager.GetRectAResize(-108f, 132.75f, 346.32f, 10.08f, Anchor.eUC);
		cMarkRect_ = GUIManager.GetRectAResize(270f, 86.4f, 18f, 45f, Anchor.eUC);
		//--

		rBeginnerTensionGuide_ = GUIManager.GetRectAResize(-270, 171f, 540f, 45f, Anchor.eUC);
		//--
		
		rRetry_ = GUIManager.GetRectAResize(-340f, -300f, 800f, 50f, Anchor.eLC);
		
		
		//-- Tutorial. -------------------------------------------
		rHandRect_ = GUIManager.GetRectAResize(+70f, +118f, 380f, 646f, Anchor.eMC);
		// The X mark is positioned relative to the centre of the tutorial hand rect.
		rX_ = Ex.MoveRect(GUIManager.GetRectAResize(-170f, -200f, 256f, 256f, Anchor.eUL), rHandRect_, Anchor.eMC);
		
		rHookingAdv_ = GUIManager.GetRectAResize(-300f, -200f, 600f, 200f, Anchor.eLC);
		
		//-- NPC. ------------------------------------------------
		rNextBtn_ = GUIManager.GetRectAResize(-170, -76f, 286f, 66f, Anchor.eLC);
		
		rNPCBG_ = GUIManager.GetRectAResize(0, -224, 640, 224, Anchor.eLL);
		rNPCBG_.width = Screen.width;
		rNPC_ = GUIManager.GetRectAResize(100, -300, 270, 300, Anchor.eLC);
		rNotice_ = GUIManager.GetRectAResize(-300, -180, 360, 200, Anchor.eLC);
		//--
	}
	/// <summary>
	/// Called when a fish bites: gives the float a random tilt of up to ±1 degree and a 20..30-unit
	/// dip that update then eases back to rest.
	/// </summary>
	public void setBiting() {
		fHooUIAngle_ = UnityEngine.Random.Range(-1f, 1f);
		fHooUIOffset_ = UnityEngine.Random.Range(20f, 30f);
		
	}
	#endregion
	
	#region Updaters
	/// <summary>
	/// Per-frame logic: skipped entirely while fishing is paused, otherwise it advances timers,
	/// eases the stun displays, runs tutorial hand animations, processes touch effects and then
	/// advances state-specific values such as the reel angle.
	/// </summary>
	public override void update(float fTime) {
		// Returning before base.update freezes every timer and animation in this scene while
		// paused.
		if (FishingManager.shared.bPaused_) {
			return;
		}
		
		base.update(fTime);
		
		fTime_ += fTime;
		
		// Uses Time.deltaTime rather than the fTime argument; a tick fires once at least 0.2 s has
		// accumulated and the state is eFighting, and fFightingTime_ gains the accumulated time.
		fStackCheckTime_ += Time.deltaTime;
		if (fStackCheckTime_ >= 0.2f && FishingManager.shared.iState_ == FishingState.eFighting) {
			updateFishingInfoStack();
			fFightingTime_ += fStackCheckTime_;
			fStackCheckTime_ = 0f;
		}

		// Any touch during eFighting flags the current tick as touched for updateFishingInfoStack.
		if (FishingManager.shared.iState_ == FishingState.eFighting && InputManager.GetTouchCount() > 0) {
			iDamageToFish_ = 1;
		}
		
		// Countdowns only run while positive and may end slightly below zero; the draw code tests
		// > 0, so that is treated as finished.
		if (fTutorialGoalTimer_ > 0f) {
			fTutorialGoalTimer_ -= (float)fTime;
		}
		
		if (fMoreInfoTimer_ > 0f) {
			fMoreInfoTimer_ -= (float)fTime;
		}
		
		//-- Rage. -----------------------------------------------
		if (fRage2Timer_ > 0f) {
			fRage2Timer_ -= (float)fTime;
		}
		
		if (fRage4Timer_ > 0f) {
			fRage4Timer_ -= (float)fTime;
		}
		
		//-- Stun Effect. ----------------------------------------
		if (fStunEffectTime_ > 0f) {
			// Eases toward 0 by 3 * deltaTime of the remaining value per frame, snapping to 0 once
			// within 0.05; for example 1.0 with deltaTime 0.016 becomes 1 - 1 * 0.048 = 0.952.
			float fStandBy = 0f - fStunEffectTime_;
			
			if (fStandBy < -0.05f) {
				fStunEffectTime_ += fStandBy * Time.deltaTime * 3f;
			} else {
				fStunEffectTime_ = 0f;
			}
		}
		// While the gauge is full this yields a repeating pulse: from 0 it snaps to 1, then decays
		// at rate 5 until it is within 0.05 of zero and snaps back to 1.
		if (PlayerManager.shared.fStunGauge_.fViewValue >= 1f) {
			float fStandBy = 0f - fStunFullEffectTime_;
			
			if (fStandBy < -0.05f) {
				fStunFullEffectTime_ += fStandBy * Time.deltaTime * 5f;
			} else {
				fStunFullEffectTime_ = 1f;
			}
		}
		//--

		if (PlayerManager.shared.isTutorialStunNow()) {
			updateHandStun();
		} else if (PlayerManager.shared.isTutorialCounterNow()) {
			updateHandCounter();
		}
		
		
		// Moves the displayed stun gauge 10 * deltaTime of the gap toward the real value and snaps
		// once within 0.05; for example a jump from 0 to 1 with deltaTime 0.02 advances the
		// display to 0.2 on the first frame.
		float fDiff = PlayerManager.shared.fStunGauge_.fViewValue - fCurrStunGauge_;
		if(Mathf.Abs(fDiff) > 0.05f) {
			fCurrStunGauge_ += fDiff * Time.deltaTime * 10f;
		} else {
			fCurrStunGauge_ = PlayerManager.shared.fStunGauge_.fViewValue;
		}
		//--
		
		//-- Touch Effect. ---------------------------------------
		if (InputManager.GetTouchCount() > 0) {
			// A held touch requests a normal ripple every frame, and releasing the touch adds a
			// blue strong ripple with acceleration 2.
			willAddTouchEffect(InputManager.GetTouchScreenPosition(0));
			
			if (InputManager.GetTouchPhase(0) == TouchPhase.Ended){
				willAddStrongTouchEffect(InputManager.GetTouchScreenPosition(0),Color.blue,2f);
			}
		}
		// Turns the pending requests, including those made by the draw helpers since the last
		// update, into effect objects before the containers update.
		checkTouchEffect();
		//--
		
		pEffectStrings_.update((float)fTime);
		
		pTouchEffects_.update((float)fTime);
		
		// State-specific updates; states with an empty case need nothing beyond the shared updates
		// above.
		switch(FishingManager.shared.iState_) {
			//--
		case FishingState.eEnter: {
			checkBaitTexture();
			
			break;
		}
			
			//--
		case FishingState.eStandby: {
			checkBaitTexture();
			
			break;
		}
			
			//--
		case FishingState.eCasting: {
			if (PlayerManager.shared.isTreasureTutorial()) {
				updateHandCasting(fTime);
			}
			
			break;
		}
			
			//--
		case FishingState.eFlying: {
			break;
		}
			
			//--
		case FishingState.eWaiting: {
			// While waiting, the handle turns only while the rod is winding, at 100 *
			// releaseSpeedView degrees per second.
			if (CurrRod.shared.isWinding) {
				fReelAngle_ += CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;	
			}
			
			break;
		}
			
		//--
		case FishingState.eHookingTutorial: {
			// Tutorial hooking uses the tutorial popup's current step, not the real hook state, to
			// pick the float's target depth.
			fHooUIAngleMove_ = Mathf.Cos(Time.timeSinceLevelLoad * 5f) * 0.5f;
			fHooUIAngle_ += (fHooUIAngleMove_ - fHooUIAngle_) * Time.deltaTime * 5f;
			fFloatTargetY_ = FishingManager.shared.pHookOffset_[TutorialHookingPopupScene.iCurrState_] + (Mathf.Cos(Time.timeSinceLevelLoad * 10f) * 20f);
			fFloatY_ += (fFloatTargetY_ - fFloatY_) * Time.deltaTime * 15f;
			fHooUIOffset_ += (0f - fHooUIOffset_) * Time.deltaTime * 10f;
			break;
		}
			
		//--
		case FishingState.eHooking: {
			// Same easing as the tutorial case but driven by the live hook state; the float
			// swings, bobs and settles its bite offset toward 0.
			fHooUIAngleMove_ = Mathf.Cos(Time.timeSinceLevelLoad * 5f) * 0.5f;
			fHooUIAngle_ += (fHooUIAngleMove_ - fHooUIAngle_) * Time.deltaTime * 5f;
			fFloatTargetY_ = FishingManager.shared.pHookOffset_[FishingManager.shared.iHookState_] + (Mathf.Cos(Time.timeSinceLevelLoad * 10f) * 20f);
			fFloatY_ += (fFloatTargetY_ - fFloatY_) * Time.deltaTime * 15f;
			fHooUIOffset_ += (0f - fHooUIOffset_) * Time.deltaTime * 10f;
			break;
		}
			
		case FishingState.eFightingTutorial: {
				// During these fighting tutorial steps the reel turns forward regardless of the
				// rod's winding state.
				if (TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow1 ||
				    TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow2 ||
				    TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow3 ||
				    TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionRed ||
				    TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionWhite ||
				    TutorialFightingPopupScene.iState_ == TutorialFightingState.eStun) {
					fReelAngle_ += CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;
				}
			break;
		}
		
		//--
		case FishingState.ePotionTutorial: {
			break;
		}
			
			//--
		case FishingState.eTensionTutorial: {

			break;
		}
			
			//--
		case FishingState.eFighting: {
			// In eFighting the handle spins back at 180 degrees per second per unit of release
			// speed when not winding, faster than the 100 used by the other fighting states.
			if (CurrRod.shared.isWinding) {
				fReelAngle_ += CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;	
			} else {
				fReelAngle_ -= CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 180f;
			}
			break;
		}
			
			//--
		case FishingState.eCounterTutorial: {
			break;
		}
			
			//--
		case FishingState.eCounterStunned: {
			if (CurrRod.shared.isWinding) {
				fReelAngle_ += CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;	
			} else {
				fReelAngle_ -= CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;	
			}
			
			break;
		}
			
			//--
		case FishingState.eStunTutorial: {
			break;
		}
			
			//--
		case FishingState.eStunned: {
			if (CurrRod.shared.isWinding) {
				fReelAngle_ += CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;	
			} else {
				fReelAngle_ -= CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;
			}
			
			break;
		}
			
			//--
		case FishingState.eRageTutorial: {
			break;
		}
			
			//--
		case FishingState.eWillRage: {
			if (CurrRod.shared.isWinding) {
				fReelAngle_ += CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;	
			} else {
				fReelAngle_ -= CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;	
			}
			
			break;
		}
			
			//--
		case FishingState.eRage: {
			if (CurrRod.shared.isWinding) {
				fReelAngle_ += CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;	
			} else {
				fReelAngle_ -= CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;	
			}
			
			break;
		}
			
			//--
		case FishingState.eBackOff: {
			// During back-off the handle only spins backwards.
			fReelAngle_ -= CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;
			break;
		}
			
			//--
		case FishingState.eLandingTutorial: {
			break;
		}
			
			//--
		case FishingState.eLanding: {
			break;
		}
		
		case FishingState.eFightingTutorialEnding: {
			// Time-line steps of the tutorial ending leave the reel still; tension and stun steps
			// turn it forward.
			if (TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine2 || TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine1) {
				
			} else if (TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow1 ||
			    TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow2 ||
			    TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow3 ||
			    TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionRed ||
			    TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionWhite ||
			    TutorialFightingPopupScene.iState_ == TutorialFightingState.eStun) {
				fReelAngle_ += CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 100f;	
			} else if (TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine1)  {
				fReelAngle_ -= CurrRod.shared.pReel_.releaseSpeedView * Time.deltaTime * 180f;
			}
				break;
		}
			
			//--
		case FishingState.eSuccess: {
			// Accumulates only in eSuccess, so initResultState must reset it before a new result
			// animation.
			fResultStateTime_ += Time.deltaTime;
			break;
		}
			
			//--
		case FishingState.eRunaway: {
			break;
		}
			
			//--
		case FishingState.eLineSnapped: {
			break;
		}
			
		//--
		default: {
			break;
		}
			
		}
	}
	
	/// <summary>
	/// Keeps pCurrBait_ matched to the equipped bait: releases it when no bait is set, and reloads
	/// it when the loaded texture's name differs from "inven_" plus the bait's data name, so a
	/// reload happens only after the bait changes.
	/// </summary>
	private void checkBaitTexture() {
		if (Ex.IsContentNull(CurrBait.shared.pBait_)) {
			if (pCurrBait_ != null) {
				releaseResource(ref pCurrBait_);
			}
		} else if (pCurrBait_ == null || pCurrBait_.name != ("inven_" + CurrBait.shared.pBait_.data.sName_)) {
			// The previous texture is released before the new one is loaded so two bait textures
			// are never held at once.
			if (pCurrBait_ != null) {
				releaseResource(ref pCurrBait_);
			}
			pCurrBait_ = getTexture("inven_" + CurrBait.shared.pBait_.data.sName_);
		}
	}
	#endregion
	
	#region Drawers
	/// <summary>
	/// Interactive pass: draws touch effects first, then the UI for the current fishing state, then
	/// effect strings on top.
	/// </summary>
	public override void draw() {
		base.draw();

		bIsPopupOn_ = false;
		// For the first fStandByTime_ seconds (1.5 by default) of scene time the scene counts as
		// covered by a popup, and every button below receives that flag.
		bIsPopupOn_ = fTime_ <= fStandByTime_;

		if (bIsPopupOn_) {
			// An invisible full-screen button drawn before everything else takes clicks during
			// that window, so later controls do not react to them.
			if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GUIStyle.none)) {
				
			}
		}
		
		//-- Touch Effect. ---------------------------------------
		pTouchEffects_.draw();
		//--

		switch(FishingManager.shared.iState_) {
			
			//--
		case FishingState.eInit: {
			
			break;
		}
			
			//--
		case FishingState.eEnter: {
			drawEnterUI();
			drawRightStandby(bIsPopupOn_);
			
			break;
		}
			
			//--
		case FishingState.eStandby: {
			drawStanbyUI();
			drawRightStandby(bIsPopupOn_);
			
			break;
		}
			
			//--
		case FishingState.eCasting: {
			drawCastingUI();
			drawRightStandby(bIsPopupOn_);
			
			break;
		}
			
			//--
		case FishingState.eFlying: {
			drawFlyingUI();
			
			break;
		}
			
			//--
		case FishingState.eWaiting: {
			drawWaitingUI();
			
			break;
		}
			
		//--
		case FishingState.eHookingTutorial: {
			break;
		}
			
			//--
		case FishingState.eHooking: {
			// The hook grades are shown only until the hook succeeds.
			if (!FishingManager.shared.bHookSuccess_) {
				drawHookUI(FishingManager.shared.iHookState_);
			}
			
			break;
		}
			
			case FishingState.eFightingTutorial: {
			drawTutorialHookingGoal();
			drawRightFighting();
			break;
		}
		//--
		case FishingState.ePotionTutorial: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eTensionTutorial: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eFighting: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eCounterTutorial: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eCounterStunned: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eStunTutorial: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eStunned: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eRageTutorial: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eWillRage: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eRage: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eBackOff: {
			drawBackOffUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eLandingTutorial: {
			drawLandingUIForTutorial();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eLanding: {
			drawLandingUI();
			drawRightFighting();
			break;
		}
		case FishingState.eFightingTutorialEnding: {
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eSuccess: {
			break;
		}
			
			//--
		case FishingState.eRunaway: {
			break;
		}
			
			//--
		case FishingState.eLineSnapped: {
			break;
		}
			
		//--
		default: {
			break;
		}
			
		}
		
		
		// Drawn last so the stacked effect strings appear above the state UI.
		pEffectStrings_.draw();
		
		
	}
	
	/// <summary>
	/// Non-interactive pass mirroring draw's state switch without the start-up click blocker; it
	/// also draws the shrinking-out fighting UI in eSuccess, and draws effect strings before touch
	/// effects.
	/// </summary>
	public override void drawNotInteractable() {
		base.drawNotInteractable();
		
		switch(FishingManager.shared.iState_) {
			
			//--
		case FishingState.eInit: {
			
			break;
		}
			
			//--
		case FishingState.eEnter: {
			drawEnterUI();
			drawRightStandby(bIsPopupOn_);
			
			break;
		}
			
			//--
		case FishingState.eStandby: {
			drawStanbyUI();
			drawRightStandby(bIsPopupOn_);

			break;
		}
			
			//--
		case FishingState.eCasting: {
			drawCastingUI();
			drawRightStandby(bIsPopupOn_);
			break;
		}
			
			//--
		case FishingState.eFlying: {
			drawFlyingUI();
			
			break;
		}
			
			//--
		case FishingState.eWaiting: {
			drawWaitingUI();
			
			break;
		}
			
		//--
		case FishingState.eHookingTutorial: {
			break;
		}
			
			//--
		case FishingState.eHooking: {
			if (!FishingManager.shared.bHookSuccess_) {
				drawHookUI(FishingManager.shared.iHookState_);
			}
			
			break;
		}
			
		case FishingState.eFightingTutorial: {
			drawTutorialHookingGoal();
			drawRightFighting();
			break;
		}
			
		//--
		case FishingState.ePotionTutorial: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eTensionTutorial: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eFighting: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eCounterTutorial: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eCounterStunned: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eStunTutorial: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eStunned: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eRageTutorial: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eWillRage: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eRage: {
			drawFightingUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eBackOff: {
			drawBackOffUI();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eLandingTutorial: {
			drawLandingUIForTutorial();
			drawRightFighting();
			break;
		}
			
			//--
		case FishingState.eLanding: {
			drawLandingUI();
			drawRightFighting();
			break;
		}
		
		case FishingState.eFightingTutorialEnding: {
			drawRightFighting();
			break;
		}
			//--
		case FishingState.eSuccess: {
			// Only this pass draws the result animation, driven by fResultStateTime_ from update.
			drawScalingFightingUI();
			break;
		}
			
			//--
		case FishingState.eRunaway: {
			break;
		}
			
			//--
		case FishingState.eLineSnapped: {
			break;
		}
			
		//--
		default: {
			break;
		}
			
		}
		
		pEffectStrings_.draw();

		pTouchEffects_.draw();
	}
	
	/// <summary>
	/// Draws the pre-cast layout: player info with its toggleable tooltip, quest box, top and
	/// bottom menus when no popup is up, and the first guide image with the tutorial hand unless a
	/// treasure tutorial enchant or reward step is pending.
	/// </summary>
	private void drawEnterUI() {
		//-- Player. ---------------------------------------------
		SceneID iBtn = PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_, true);
		
		// The more-info button toggles the tooltip: pressing while it shows closes it, otherwise
		// it opens for 5 seconds.
		if (iBtn == SceneID.ePlayerInfoMoreToolTip) {
			if (fMoreInfoTimer_ > 0f) {
				fMoreInfoTimer_ = 0f;
			} else {
				fMoreInfoTimer_ = 5f;
			}
		}
		
		if (fMoreInfoTimer_ > 0f) {
			Color o = GUI.color;
			
			// During the last second the tooltip's alpha equals the remaining time, so 0.4 s left
			// draws it at 40% opacity.
			if (fMoreInfoTimer_ < 1f) {
				GUI.color *= new Color(1f, 1f, 1f, fMoreInfoTimer_);
			}
			
			PlayerManager.shared.drawPlayerInfoMore(rPlayerInfoBG_);
			
			GUI.color = o;
			
			if (UIScene.Button(rPlayerInfoBG_, string.Empty, GUIStyle.none, bIsPopupOn_)) {
				fMoreInfoTimer_ = 0f;
			}
		}
		//--
		
		
		//-- Quest Info. -----------------------------------------    
		if(!bIsPopupOn_) {
			// The quest box is skipped in the area whose iID_ is 12.
			if(AreaManager.pCurrArea_.iID_ != 12) {
				drawQuestInfo();
			}
			
			drawInfoBtns();
			drawBottom();

		}
		//--
		
		if (PlayerManager.shared.willTreasureTutorialEnchant() || PlayerManager.shared.willTreasureTutorialOpenReward()) {
			
		} else {
			if (!bIsPopupOn_) {
				GUI.DrawTexture(rGuide01_, pGuide01_);
				if (PlayerManager.shared.isTreasureTutorial()) {
					//-- Hand. -----------------------------------------------
					drawHandTouch();
					//--
				}
			}
		}
	}
	
	/// <summary>
	/// Same layout as drawEnterUI, plus the retry fish label when the player has a retry fish.
	/// </summary>
	private void drawStanbyUI() {
		//-- Player. ---------------------------------------------
		SceneID iBtn = PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_, true);
		
		if (iBtn == SceneID.ePlayerInfoMoreToolTip) {
			if (fMoreInfoTimer_ > 0f) {
				fMoreInfoTimer_ = 0f;
			} else {
				fMoreInfoTimer_ = 5f;
			}
		}
		
		if (fMoreInfoTimer_ > 0f) {
			Color o = GUI.color;
			
			if (fMoreInfoTimer_ < 1f) {
				GUI.color *= new Color(1f, 1f, 1f, fMoreInfoTimer_);
			}
			
			PlayerManager.shared.drawPlayerInfoMore(rPlayerInfoBG_);
			
			GUI.color = o;
			
			if (UIScene.Button(rPlayerInfoBG_, string.Empty, GUIStyle.none, bIsPopupOn_)) {
				fMoreInfoTimer_ = 0f;
			}
		}
		//--
		
		
		//-- Quest Info. -----------------------------------------
		if(!bIsPopupOn_) {
			if(AreaManager.pCurrArea_.iID_ != 12) {
				drawQuestInfo();
			}
			
			drawInfoBtns();
			drawBottom();

		}
		//--
		
		//--
		if (!Ex.IsContentNull(PlayerManager.shared.pRetryFish_)) {
			// sRetryFish_ already carries an opening colour tag and closing tag, so the localized
			// suffix is appended outside the coloured part.
			UIScene.LabelShadow(rRetry_, sRetryFish_ + GUIManager.GetText("text_can_retry"), pRetryStyle_);
		}
		
		if (PlayerManager.shared.willTreasureTutorialEnchant() || PlayerManager.shared.willTreasureTutorialOpenReward()) {
			
		} else {
			if (!bIsPopupOn_) {
				GUI.DrawTexture(rGuide01_, pGuide01_);
				if (PlayerManager.shared.isTreasureTutorial()) {
					//-- Hand. -----------------------------------------------
					drawHandTouch();
					//--
				}
			}
		}
	}
	
	/// <summary>
	/// Blinks the tutorial hand between pressed and released every third of a second and fires
	/// touch ripples only on the frame it switches to pressed.
	/// </summary>
	private void drawHandTouch() {
		int iLast = iHandTouchOn_;
		
		// floor(time * 3) % 2 flips phase every 1/3 s; for example t = 1.0 gives 3 % 2 = 1
		// (released) and t = 1.34 gives 4 % 2 = 0 (pressed).
		iHandTouchOn_ = ((int)((Time.timeSinceLevelLoad) * 3)) % 2;
		if (iHandTouchOn_ == 0) {
			GUI.DrawTexture(rHandRect_, pHandOn_);	
		} else {
			GUI.DrawTexture(rHandRect_, pHandOff_);
		}
		
		//-- Touch Effect. ---------------------------------------
		if (iLast != iHandTouchOn_ && iHandTouchOn_ == 0) {
			// The ripple is placed at the fingertip, 110 and 70 design units from the hand rect's
			// top-left corner.
			willAddTouchEffect(new Vector2(rHandRect_.x + GUIManager.GetX(110f, Anchor.eUL), rHandRect_.y + GUIManager.GetX(70f, Anchor.eUL)));
			willAddStrongTouchEffect(new Vector2(rHandRect_.x + GUIManager.GetX(110f, Anchor.eUL), rHandRect_.y + GUIManager.GetX(70f, Anchor.eUL)), Color.blue,2);
		}
		//--
	}
	
	/// <summary>
	/// Draws the casting demo hand at the offsets animated by updateHandCasting; it shows the
	/// pressed hand and requests a ripple from 0.2 s to 1.6 s of the 2-second loop, otherwise the
	/// released casting hand.
	/// </summary>
	private void drawHandCasting() {
		// The hand appears outside the first tutorial fishing count, or during demo steps 4 and 5.
		if (!PlayerManager.shared.isTreasureTutorialFishingCount(0) || PlayerManager.shared.isTutorialCastingDemoStep(4) || PlayerManager.shared.isTutorialCastingDemoStep(5)) {
			//--
			Rect rRect = GUIManager.GetRectAResize(0f + fHandOffsetX_, -68f + fHandOffsetY_, 380f, 646f, Anchor.eMC);
			
			if (fHandTime_ > 1.6f || fHandTime_ < 0.2f) {
				GUI.DrawTexture(rRect, pHandOffCasting_);	
			} else {
				willAddTouchEffect(new Vector2(rRect.x + GUIManager.GetX(110f, Anchor.eUL), rRect.y + GUIManager.GetX(70f, Anchor.eUL)));
				GUI.DrawTexture(rRect, pHandOn_);	
			}
		}
	}
	
	/// <summary>
	/// Advances the outline colour cycle and, when the casting demo hand is active, steps it
	/// through a 2-second swipe loop while showing and hiding the casting_down and casting_up
	/// effects.
	/// </summary>
	private void updateHandCasting(float fTime){
		
		//-- Stroke. ---------------------------------------------
		fStrokeColor_ += fTime;
		
		// Only one segment can advance per call, and the leftover time is dropped, so the cycle
		// restarts each segment from exactly 0.
		if (fStrokeColor_ > 1f) {
			fStrokeColor_ = 0f;
			iStrokeColor_ += 1;
			
			if (iStrokeColor_ >= cStrokeColors_.Length) {
				iStrokeColor_ = 0;
			}
		}
		
		Color cStart = cStrokeColors_[iStrokeColor_];
		// The end colour is the next entry, wrapping to entry 0 after the last one.
		Color cEnd = cStrokeColors_[(iStrokeColor_ >= cStrokeColors_.Length - 1) ? 0 : iStrokeColor_ + 1];
		cStrokeColor_ = Color.Lerp(cStart, cEnd, fStrokeColor_);

		
		if (!PlayerManager.shared.isTreasureTutorialFishingCount(0) || PlayerManager.shared.isTutorialCastingDemoStep(4) || PlayerManager.shared.isTutorialCastingDemoStep(5)) {
			//--
			if (fHandTime_ < 1.6f && fHandTime_ + fTime >= 1.6f) {
				// The ripple fires once, on the frame fHandTime_ crosses 1.6 s, at the fingertip
				// position of the hand rect.
				Rect rRect = GUIManager.GetRectAResize(0f + fHandOffsetX_, -158f + fHandOffsetY_, 380f, 646f, Anchor.eMC);
				Vector2 vFingerPos = new Vector2(rRect.x + GUIManager.GetX(110f, Anchor.eUL), rRect.y + GUIManager.GetX(70f, Anchor.eUL));
				willAddTouchEffect(vFingerPos);
				
				willAddStrongTouchEffect(vFingerPos,Color.blue,2f);
			}
			
			// The loop: 0..0.5 s hold at (-200, 0); 0.5..1 s move to (-100, 300); 1..1.5 s hold;
			// 1.5..1.7 s return to (0, 0); then hold until 2 s.
			fHandTime_ += fTime;
			
			if (fHandTime_ >= 2f) {
				// Completed demonstrations are counted here; drawCastingUI keeps its button locked
				// at step 4 until the count reaches 3.
				PlayerManager.shared.iTutorialCastingDemoCount_ += 1;
				
				fHandTime_ = 0f;
				fHandOffsetX_ = 0f;
				fHandOffsetY_ = 0f;
				
				if (EffectManager.shared.isShowingEffect("casting_up")) {
					EffectManager.shared.resetEffect("casting_up");
					EffectManager.shared.hideEffect("casting_up");
				}
			} else if (fHandTime_ >= 1.7f) {
				fHandOffsetX_ = 0f;
				fHandOffsetY_ = 0f;
			} else if (fHandTime_ >= 1.5f) {
				// The factor (fHandTime_ - 1.5) * 5 reaches 1 at 1.7 s; at 1.6 s it is 0.5,
				// putting the hand at (-50, 150).
				fHandOffsetX_ = Mathf.Lerp(-100f, 0f, ((fHandTime_ - 1.5f) * 5f));
				fHandOffsetY_ = Mathf.Lerp(300f, 0f, ((fHandTime_ - 1.5f) * 5f));
			} else if (fHandTime_ >= 1f) {
				fHandOffsetX_ = -100f;
				fHandOffsetY_ = 300f;
				
				if (EffectManager.shared.isShowingEffect("casting_down")) {
					EffectManager.shared.resetEffect("casting_down");
					EffectManager.shared.hideEffect("casting_down");
				}
				
				if (!EffectManager.shared.isShowingEffect("casting_up")) {
					EffectManager.shared.resetEffect("casting_up");
					EffectManager.shared.showEffect("casting_up");
				}
			} else if (fHandTime_ >= 0.5f) {
				// The factor (fHandTime_ - 0.5) * 2 runs 0..1 over 0.5..1 s; at 0.75 s the hand is
				// at (-150, 150).
				fHandOffsetX_ = Mathf.Lerp(-200f, -100f, ((fHandTime_ - 0.5f) * 2f));
				fHandOffsetY_ = Mathf.Lerp(0f, 300f, ((fHandTime_ - 0.5f) * 2f));
			} else if (fHandTime_ >= 0f) {
				fHandOffsetX_ = -200f;
				fHandOffsetY_ = 0f;
				
				if (!EffectManager.shared.isShowingEffect("casting_down")) {
					EffectManager.shared.resetEffect("casting_down");
					EffectManager.shared.showEffect("casting_down");
				}
				
				if (EffectManager.shared.isShowingEffect("casting_up")) {
					EffectManager.shared.resetEffect("casting_up");
					EffectManager.shared.hideEffect("casting_up");
				}
			}
	   }
	}
	
	/// <summary>
	/// Picks the fighting tutorial hand: stun hand, then counter hand, then during the first
	/// tutorial fishing a hand that releases at tension grade 3; otherwise it releases once
	/// normalized tension reaches 0.95 and presses below that.
	/// </summary>
	private void drawHandFighting() {
		if (PlayerManager.shared.isTutorialStunNow()) {
			drawHandStun();
		} else if (PlayerManager.shared.isTutorialCounterNow()) {
			drawHandCounter();
		} else if (PlayerManager.shared.isTreasureTutorialFishingCount(0)) {
			if (CurrRod.shared.pLine_.tensionGrade == 3) {
				GUI.DrawTexture(rHandRect_, pHandOff_);
			}
			else {
				//-- Touch Effect. ---------------------------------------
				willAddTouchEffect(new Vector2(rHandRect_.x + GUIManager.GetX(110f, Anchor.eUL), rHandRect_.y + GUIManager.GetX(70f, Anchor.eUL)));
				//--
				
				GUI.DrawTexture(rHandRect_, pHandOn_);
			}
		}
		else if(CurrRod.shared.pLine_.getNormalizedTension() >= 0.95f) {
			GUI.DrawTexture(rHandRect_, pHandOff_);
		} else {
			//-- Touch Effect. ---------------------------------------
			willAddTouchEffect(new Vector2(rHandRect_.x + GUIManager.GetX(110f, Anchor.eUL), rHandRect_.y + GUIManager.GetX(70f, Anchor.eUL)));
			//--
			
			GUI.DrawTexture(rHandRect_, pHandOn_);
		}
	}
	
	/// <summary>
	/// Slides the pressed hand horizontally by fHandCounterOffset_ in the fish's counter direction:
	/// from -270 toward the right for eLeft and from +70 toward the left for eRight; other
	/// directions keep rHandRect_.
	/// </summary>
	private void drawHandCounter() {
		Rect rRect = rHandRect_;
		
		if (CurrBait.shared.pFish_.iCounterDir_ == CounterDir.eLeft) {
			// Mathf.Max clamps negative offsets to 0 so the hand never moves past its start
			// position.
			rRect = GUIManager.GetRectAResize(-270f + Mathf.Max(fHandCounterOffset_, 0f), 158f, 380f, 646f, Anchor.eMC);
		} else if (CurrBait.shared.pFish_.iCounterDir_ == CounterDir.eRight) {
			rRect = GUIManager.GetRectAResize(+70f - Mathf.Max(fHandCounterOffset_, 0f), 158f, 380f, 646f, Anchor.eMC);
		}
		
		willAddTouchEffect(new Vector2(rRect.x + GUIManager.GetX(110f, Anchor.eUL), rRect.y + GUIManager.GetX(70f, Anchor.eUL)));
		GUI.DrawTexture(rRect, pHandOn_);
	}
	
	/// <summary>
	/// Slides the pressed hand upward by the stun offset: its y is the screen centre plus 158 -
	/// offset design units, so offset 340 places it 182 units above centre.
	/// </summary>
	private void drawHandStun() {
		Rect rRect = rHandRect_;
		
		rRect.y = Screen.height * 0.5f + GUIManager.GetY(158f - Mathf.Max(fHandStunOffset_, 0f), Anchor.eUL);
		willAddTouchEffect(new Vector2(rRect.x + GUIManager.GetX(110f, Anchor.eUL), rRect.y + GUIManager.GetX(70f, Anchor.eUL)));
		GUI.DrawTexture(rRect, pHandOn_);
	}
	
	/// <summary>
	/// Advances the counter hand keyframes with deltaTime, carrying leftover time into the next
	/// segment and wrapping the index back to 1 after the last keyframe.
	/// </summary>
	private void updateHandCounter() {
		fHandCounterTime_ += Time.deltaTime;
	
		if (fHandCounterTime_ >= pHandCounterTimes_[iHandCounterCurr_]) {
			// Subtracting rather than zeroing keeps the overshoot, so frame-rate jitter does not
			// stretch the loop.
			fHandCounterTime_ -= pHandCounterTimes_[iHandCounterCurr_];
			
			iHandCounterCurr_++;
			
			if (iHandCounterCurr_ >= pHandCounterTimes_.Length) {
				iHandCounterCurr_ = 1;
			}
		}
		
		// For example in segment 2 (0.2 s) with 0.1 s elapsed the rate is 0.5, giving an offset of
		// lerp(0, 340, 0.5) = 170.
		float fRate = fHandCounterTime_ / pHandCounterTimes_[iHandCounterCurr_];
		fHandCounterOffset_ = Mathf.Lerp(pHandCounterOffsets_[iHandCounterCurr_ - 1], pHandCounterOffsets_[iHandCounterCurr_], fRate);
	}
	
	/// <summary>
	/// Same keyframe stepping as updateHandCounter for the stun hand; it also shows the
	/// counter_down effect during eFighting when that effect is not already visible.
	/// </summary>
	private void updateHandStun() {
		fHandStunTime_ += Time.deltaTime;
	
		if (fHandStunTime_ >= pHandStunTimes_[iHandStunCurr_]) {
			fHandStunTime_ -= pHandStunTimes_[iHandStunCurr_];
			
			iHandStunCurr_++;
			
			if (iHandStunCurr_ >= pHandStunTimes_.Length) {
				iHandStunCurr_ = 1;
			}
		}
		
		float fRate = fHandStunTime_ / pHandStunTimes_[iHandStunCurr_];
		fHandStunOffset_ = Mathf.Lerp(pHandStunOffsets_[iHandStunCurr_ - 1], pHandStunOffsets_[iHandStunCurr_], fRate);
		
		if (!EffectManager.shared.isShowingEffect("counter_down") && FishingManager.shared.iState_ == FishingState.eFighting) {
			EffectManager.shared.showEffect("counter_down");
		}
	}
	
	/// <summary>
	/// Draws the four potion slots in the pre-fight layout, top to bottom stun, time, strength and
	/// the fourth slot: an owned potion opens its item info popup, and a used-up potion with known
	/// data shows x0 and opens the shop buy popup.
	/// </summary>
	private void drawRightStandby(bool bIsPopupOn) {
		Rect rPotionBG_Standby = rPotionBG_;
		
		if (!Ex.IsContentNull(PlayerManager.shared.pStunPotion_)) {
			// The tutorial check runs only after a click, because && short-circuits when the
			// button is not pressed.
			if (UIScene.Button(rPotionBG_Standby, string.Empty, pPotionBG_, bIsPopupOn) && PlayerManager.shared.checkTreasureTutorial()) {
				InventoryItemInfoPopupScene.pItem_ = PlayerManager.shared.pStunPotion_;
				SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryItemInfoPopup, true);
			}
			
			if (PlayerManager.shared.pStunPotion_.data.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Standby, string.Empty, PlayerManager.shared.pStunPotion_.data.pInvenImg_);
			}
			
			UIScene.LabelStroked(rPotionBG_Standby, "x" + PlayerManager.shared.pStunPotion_.iCount_, pPotionCount_);
		} else if (!Ex.IsDataNull(PlayerManager.shared.pLastStunPotion_)) {
			if (PlayerManager.shared.pLastStunPotion_.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Standby, string.Empty, PlayerManager.shared.pLastStunPotion_.pInvenImg_);
			}
			
			if (UIScene.Button(rPotionBG_Standby, string.Empty, pPotionBG_, bIsPopupOn) && PlayerManager.shared.checkTreasureTutorial()) {
				//--
				SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, true);
				// setItem is called right after requesting the popup, through ShopBuyPopupScene's
				// static shared handle.
				ShopBuyPopupScene.shared.setItem(PlayerManager.shared.pLastStunPotion_,ShopKind.eNormalShop);
				//--
			}
			
			UIScene.LabelStroked(rPotionBG_Standby, "x0", pPotionCount_);
		}
		
		// The slot position advances even when the slot above drew nothing, so each potion type
		// keeps its own row.
		rPotionBG_Standby.y += fPotionOffset_;
		if (!Ex.IsContentNull(PlayerManager.shared.pTimePotion_)) {
			if (UIScene.Button(rPotionBG_Standby, string.Empty, pPotionBG_, bIsPopupOn) && PlayerManager.shared.checkTreasureTutorial()) {
				InventoryItemInfoPopupScene.pItem_ = PlayerManager.shared.pTimePotion_;
				SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryItemInfoPopup, true);
			}
			
			if (PlayerManager.shared.pTimePotion_.data.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Standby, string.Empty, PlayerManager.shared.pTimePotion_.data.pInvenImg_);
			}

			UIScene.LabelStroked(rPotionBG_Standby, "x" + PlayerManager.shared.pTimePotion_.iCount_, pPotionCount_);
		} else if (!Ex.IsDataNull(PlayerManager.shared.pLastTimePotion_)) {
			if (PlayerManager.shared.pLastTimePotion_.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Standby, string.Empty, PlayerManager.shared.pLastTimePotion_.pInvenImg_);
			}
			
			if (UIScene.Button(rPotionBG_Standby, string.Empty, pPotionBG_, bIsPopupOn) && PlayerManager.shared.checkTreasureTutorial()) {
				//--
				SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, true);
				ShopBuyPopupScene.shared.setItem(PlayerManager.shared.pLastTimePotion_,ShopKind.eNormalShop);
				//--
			}
			
			UIScene.LabelStroked(rPotionBG_Standby, "x0", pPotionCount_);
		}
		
		rPotionBG_Standby.y += fPotionOffset_;
		if (!Ex.IsContentNull(PlayerManager.shared.pStrPotion_)) {
			if (UIScene.Button(rPotionBG_Standby, string.Empty, pPotionBG_, bIsPopupOn) && PlayerManager.shared.checkTreasureTutorial()) {
				InventoryItemInfoPopupScene.pItem_ = PlayerManager.shared.pStrPotion_;
				SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryItemInfoPopup, true);
			}
			
			if (PlayerManager.shared.pStrPotion_.data.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Standby, string.Empty, PlayerManager.shared.pStrPotion_.data.pInvenImg_);
			}
			
			UIScene.LabelStroked(rPotionBG_Standby, "x" + PlayerManager.shared.pStrPotion_.iCount_, pPotionCount_);
			
			if (PlayerManager.shared.isStrPostionEffectOn()) {
				GUI.Box(rPotionBG_Standby, "ON", pPotionTime_);
			}
		} else if (!Ex.IsDataNull(PlayerManager.shared.pLastStrPotion_)) {
			if (PlayerManager.shared.pLastStrPotion_.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Standby, string.Empty, PlayerManager.shared.pLastStrPotion_.pInvenImg_);
			}
			
			if (UIScene.Button(rPotionBG_Standby, string.Empty, pPotionBG_, bIsPopupOn) && PlayerManager.shared.checkTreasureTutorial()) {
				//--
				SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, true);
				ShopBuyPopupScene.shared.setItem(PlayerManager.shared.pLastStrPotion_,ShopKind.eNormalShop);
				//--
			}
			
			UIScene.LabelStroked(rPotionBG_Standby, "x0", pPotionCount_);

			if (PlayerManager.shared.isStrPostionEffectOn()) {
				GUI.Box(rPotionBG_Standby, "ON", pPotionTime_);
			}
		}
		
		rPotionBG_Standby.y += fPotionOffset_;
		if (!Ex.IsContentNull(PlayerManager.shared.p4thPotion_)) {
			Potion p4thPotion_ = PlayerManager.shared.p4thPotion_;
			// True only when quest 9 is current, its challenges 0 and 1 are done, this potion is
			// named "potion_07", its release effect is off and no popup is up; any failed
			// condition yields false.
			bool bShowArrow = QuestManager.shared.isCurrQuest(9) && QuestManager.shared.didCompleteChallenge(9,0) ? QuestManager.shared.didCompleteChallenge(9,1) ? p4thPotion_.data.sName_ == "potion_07" ? PlayerManager.shared.isReleasePostionEffectOn() ? false : !bIsPopupOn_ : false : false : false;
			// Also true when quest 10 is current with challenge 0 done, this potion is named
			// "potion_04", its quest effect is off and no popup is up.
			bShowArrow |= QuestManager.shared.isCurrQuest(10) && QuestManager.shared.didCompleteChallenge(10,0) && p4thPotion_.data.sName_ == "potion_04" ? PlayerManager.shared.isQuestPostionEffectOn() ? false : !bIsPopupOn_ : false;
			
			if (UIScene.Button(rPotionBG_Standby, string.Empty, pPotionBG_, bIsPopupOn) && PlayerManager.shared.checkTreasureTutorial()) {
				InventoryItemInfoPopupScene.pItem_ = p4thPotion_;
				SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryItemInfoPopup, true);
			}
			
			if (p4thPotion_.data.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Standby, string.Empty, p4thPotion_.data.pInvenImg_);
			}
			
			UIScene.LabelStroked(rPotionBG_Standby, "x" + p4thPotion_.iCount_, pPotionCount_);
			
			if (p4thPotion_.data.iPotionType_ == PotionType.eQuest && PlayerManager.shared.isQuestPostionEffectOn()) {
				GUI.Box(rPotionBG_Standby, "ON", pPotionTime_);
			} else if (p4thPotion_.data.iPotionType_ == PotionType.eRelease && PlayerManager.shared.isReleasePostionEffectOn()) {
				GUI.Box(rPotionBG_Standby, "ON", pPotionTime_);
			}
			
			// The arrow is drawn after the icon and count so it sits on top of the slot.
			if (bShowArrow) {
				QuestManager.shared.drawArrowFromLeft(rPotionBG_Standby);
			}
		} else if (!Ex.IsDataNull(PlayerManager.shared.pLast4thPotion_)) {
			PotionData p4thPotionData_ = PlayerManager.shared.pLast4thPotion_;

			if (p4thPotionData_.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Standby, string.Empty, p4thPotionData_.pInvenImg_);
			}
			
			
			if (UIScene.Button(rPotionBG_Standby, string.Empty, pPotionBG_, bIsPopupOn) && PlayerManager.shared.checkTreasureTutorial()) {
				//--
				SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, true);
				//--
				
				ShopBuyPopupScene.shared.setItem(PlayerManager.shared.pLast4thPotion_,ShopKind.eNormalShop);
			}
			
			UIScene.LabelStroked(rPotionBG_Standby, "x0", pPotionCount_);
			
			if (p4thPotionData_.iPotionType_ == PotionType.eQuest && PlayerManager.shared.isQuestPostionEffectOn()) {
				GUI.Box(rPotionBG_Standby, "ON", pPotionTime_);
			} else if (p4thPotionData_.iPotionType_ == PotionType.eRelease && PlayerManager.shared.isReleasePostionEffectOn()) {
				GUI.Box(rPotionBG_Standby, "ON", pPotionTime_);
			}
		}
	}
	
	
	/// <summary>
	/// Draws the four potion slots during a fight: tapping a usable stun, time or strength potion
	/// plays a sound, uses it and records a letter for the fighting log; the fourth slot has no
	/// button here.
	/// </summary>
	public void drawRightFighting() {
		Rect rPotionBG_Fight = rPotionBG_;
		
		if (!Ex.IsContentNull(PlayerManager.shared.pStunPotion_)) {
			// Usability is read before the button, so the quest arrow further down reflects the
			// state at the start of this draw.
			bool isUsable = PlayerManager.shared.pStunPotion_.canUse();
			
			if (UIScene.Button(rPotionBG_Fight, string.Empty, pPotionBG_, bIsPopupOn_) && isUsable && PlayerManager.shared.checkTreasureTutorial()) {
				SFXManager.shared.play(SFXKey.eItemToken);
				
				PlayerManager.shared.pStunPotion_.use();
				
				// The letter is picked up and cleared by the next updateFishingInfoStack tick.
				sPotionUsedInfo_ = "s";
			}
			
			//--
			if (!Ex.IsContentNull(PlayerManager.shared.pStunPotion_)) {
				// Checked again after a possible use, so the icon and count are drawn only if the
				// potion is still present.
				if (PlayerManager.shared.pStunPotion_.data.pInvenImg_ != null) {
					GUI.Box(rPotionBG_Fight, string.Empty, PlayerManager.shared.pStunPotion_.data.pInvenImg_);
				}
				
				UIScene.LabelStroked(rPotionBG_Fight, "x" + PlayerManager.shared.pStunPotion_.iCount_, pPotionCount_);
				
				if (PlayerManager.shared.pStunPotion_.isEffectOn() && PlayerManager.shared.pStunPotion_.currCoolingTime > 0f) {
					// The remaining cooldown is truncated toward zero, so 4.7 seconds shows as
					// "4".
					GUI.Box(rPotionBG_Fight, ((int)PlayerManager.shared.pStunPotion_.currCoolingTime).ToString(), pPotionTime_);
				}
				
				if (QuestManager.shared.isCurrQuest(4) && isUsable) {
					QuestManager.shared.drawArrowFromLeft(rPotionBG_Fight);
				}
			}
			//--
		} else if (!Ex.IsDataNull(PlayerManager.shared.pLastStunPotion_)) {
			if (PlayerManager.shared.pLastStunPotion_.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Fight, string.Empty, PlayerManager.shared.pLastStunPotion_.pInvenImg_);
			}
			
			GUI.Box(rPotionBG_Fight, string.Empty, pPotionBG_);
			
			UIScene.LabelStroked(rPotionBG_Fight, "x0", pPotionCount_);
		}
		rPotionBG_Fight.y += fPotionOffset_;
		
		if (!Ex.IsContentNull(PlayerManager.shared.pTimePotion_)) {
			if (UIScene.Button(rPotionBG_Fight, string.Empty, pPotionBG_, bIsPopupOn_) && PlayerManager.shared.pTimePotion_.canUse() && PlayerManager.shared.checkTreasureTutorial()) {
				SFXManager.shared.play(SFXKey.eItemToken);
				
				PlayerManager.shared.pTimePotion_.use();
				
				sPotionUsedInfo_ = "t";
			}
			
			//--
			if (!Ex.IsContentNull(PlayerManager.shared.pTimePotion_)) {
				if (PlayerManager.shared.pTimePotion_.data.pInvenImg_ != null) {
					GUI.Box(rPotionBG_Fight, string.Empty, PlayerManager.shared.pTimePotion_.data.pInvenImg_);
				}
				
				UIScene.LabelStroked(rPotionBG_Fight, "x" + PlayerManager.shared.pTimePotion_.iCount_, pPotionCount_);
				
				// Unlike the stun slot, this shows the cooldown whenever the effect is on,
				// including a value of 0.
				if (PlayerManager.shared.pTimePotion_.isEffectOn()) {
					GUI.Box(rPotionBG_Fight, ((int)PlayerManager.shared.pTimePotion_.currCoolingTime).ToString(), pPotionTime_);
				}
			}
			//--
		} else if (!Ex.IsDataNull(PlayerManager.shared.pLastTimePotion_)) {
			if (PlayerManager.shared.pLastTimePotion_.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Fight, string.Empty, PlayerManager.shared.pLastTimePotion_.pInvenImg_);
			}
			
			GUI.Box(rPotionBG_Fight, string.Empty, pPotionBG_);
			
			UIScene.LabelStroked(rPotionBG_Fight, "x0", pPotionCount_);
		}
		rPotionBG_Fight.y += fPotionOffset_;
		
		if (!Ex.IsContentNull(PlayerManager.shared.pStrPotion_)) {
			bool isUsable = PlayerManager.shared.pStrPotion_.canUse();
			
			if (UIScene.Button(rPotionBG_Fight, string.Empty, pPotionBG_, bIsPopupOn_) && isUsable && PlayerManager.shared.checkTreasureTutorial()) {
				SFXManager.shared.play(SFXKey.eItemToken);
				
				PlayerManager.shared.pStrPotion_.use();

				sPotionUsedInfo_ = "p";
			}
			
			//--
			if (!Ex.IsContentNull(PlayerManager.shared.pStrPotion_)) {
				if (PlayerManager.shared.pStrPotion_.data.pInvenImg_ != null) {
					GUI.Box(rPotionBG_Fight, string.Empty, PlayerManager.shared.pStrPotion_.data.pInvenImg_);
				}

				UIScene.LabelStroked(rPotionBG_Fight, "x" + PlayerManager.shared.pStrPotion_.iCount_, pPotionCount_);
				
				if (PlayerManager.shared.isStrPostionEffectOn()) {
					GUI.Box(rPotionBG_Fight, "ON", pPotionTime_);
				}
				
				if (QuestManager.shared.isCurrQuest(3) && isUsable) {
					QuestManager.shared.drawArrowFromLeft(rPotionBG_Fight);
				}
			}
			//--
		} else if (!Ex.IsDataNull(PlayerManager.shared.pLastStrPotion_)) {
			if (PlayerManager.shared.pLastStrPotion_.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Fight, string.Empty, PlayerManager.shared.pLastStrPotion_.pInvenImg_);
			}
			
			GUI.Box(rPotionBG_Fight, string.Empty, pPotionBG_);
			
			UIScene.LabelStroked(rPotionBG_Fight, "x0", pPotionCount_);

			if (PlayerManager.shared.isStrPostionEffectOn()) {
				GUI.Box(rPotionBG_Fight, "ON", pPotionTime_);
			}
		}
		rPotionBG_Fight.y += fPotionOffset_;
		if (!Ex.IsContentNull(PlayerManager.shared.p4thPotion_)) {
			Potion p4thPotion_ = PlayerManager.shared.p4thPotion_;

			// The fourth slot is drawn as plain boxes, so it cannot be used from the fighting
			// screen.
			GUI.Box(rPotionBG_Fight, string.Empty, pPotionBG_);
			
			if (p4thPotion_.data.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Fight, string.Empty, p4thPotion_.data.pInvenImg_);
			}
			
			UIScene.LabelStroked(rPotionBG_Fight, "x" + p4thPotion_.iCount_, pPotionCount_);
			
			if (p4thPotion_.data.iPotionType_ == PotionType.eQuest && PlayerManager.shared.isQuestPostionEffectOn()) {
				GUI.Box(rPotionBG_Fight, "ON", pPotionTime_);
			} else if (p4thPotion_.data.iPotionType_ == PotionType.eRelease && PlayerManager.shared.isReleasePostionEffectOn()) {
				GUI.Box(rPotionBG_Fight, "ON", pPotionTime_);
			} else {
				// When neither effect is on, an empty pPotionTime_ box is still drawn over the
				// slot.
				GUI.Box(rPotionBG_Fight, string.Empty, pPotionTime_);
			}
		} else if (!Ex.IsDataNull(PlayerManager.shared.pLast4thPotion_)) {
			PotionData p4thPotionData_ = PlayerManager.shared.pLast4thPotion_;
			
			if (p4thPotionData_.pInvenImg_ != null) {
				GUI.Box(rPotionBG_Fight, string.Empty, p4thPotionData_.pInvenImg_);
			}
			
			GUI.Box(rPotionBG_Fight, string.Empty, pPotionBG_);
			
			UIScene.LabelStroked(rPotionBG_Fight, "x0", pPotionCount_);

			if (p4thPotionData_.iPotionType_ == PotionType.eQuest && PlayerManager.shared.isQuestPostionEffectOn()) {
				GUI.Box(rPotionBG_Fight, "ON", pPotionTime_);
			} else if (p4thPotionData_.iPotionType_ == PotionType.eRelease && PlayerManager.shared.isReleasePostionEffectOn()) {
				GUI.Box(rPotionBG_Fight, "ON", pPotionTime_);
			} else {
				GUI.Box(rPotionBG_Fight, string.Empty, pPotionTime_);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the quest box lines: for incomplete, available quests it adds each challenge whose
	/// place matches the current area, converts the raw keys into display text, then appends
	/// hard-mode daily quest lines that are already localized.
	/// </summary>
	public void initQuestInfo() {
		// Cleared first so repeated calls do not duplicate lines.
		pListText_.Clear();
		
		var iter = QuestManager.shared.pQuests_.GetEnumerator();
		while( iter.MoveNext() ) {
			Quest cValue = iter.Current.Value;
			
			if (cValue.isCompleted_ || !cValue.isAvailable_) {
				continue;
			}
			
			int i = 0;
			foreach (Challenge pChall in cValue.data.pChallenge_) {
				// Challenges whose kind contains "area" are not shown in the box.
				if (pChall.data.sKind_.Contains("area")) {
					continue;
				}
				
				// The amount is joined with a leading "_" so it becomes the last underscore field
				// for convertQuestInfo; a count of 7 against an amount of 5 is capped to "_(5/5)".
				string sAmount = "_(" + Mathf.Min(pChall.iCurCount_.iRealValue, pChall.data.iAmount_.iRealValue) + "/" + pChall.data.iAmount_.iRealValue + ")";
				// A place matches by the area's exact name or by a region name covering area IDs:
				// "west" 2..4, "south" 5..7, "east" 8..11, "ms" 13..16.
				if(pChall.data.sPlaceID_ ==AreaManager.pCurrArea_.sName_) {
				   pListText_.Add(pChall.data.sKind_+sAmount);
				} else if ((pChall.data.sPlaceID_ == "west") && 
				            (AreaManager.pCurrArea_.iAreaID_ == 2 ||
				     	     AreaManager.pCurrArea_.iAreaID_ == 3 ||
				     	     AreaManager.pCurrArea_.iAreaID_ == 4)) {
				 	pListText_.Add(pChall.data.sKind_+sAmount);
				} else if ((pChall.data.sPlaceID_ == "south") && 
				            (AreaManager.pCurrArea_.iAreaID_ == 5 ||
				     	     AreaManager.pCurrArea_.iAreaID_ == 6 ||
				     	     AreaManager.pCurrArea_.iAreaID_ == 7)) {
				 	pListText_.Add(pChall.data.sKind_+sAmount);
				} else if ((pChall.data.sPlaceID_ == "east") && 
				            (AreaManager.pCurrArea_.iAreaID_ == 8 ||
				     	     AreaManager.pCurrArea_.iAreaID_ == 9 ||
				     	     AreaManager.pCurrArea_.iAreaID_ == 10 || 
				     	     AreaManager.pCurrArea_.iAreaID_ == 11)) {
				 	pListText_.Add(pChall.data.sKind_+sAmount);
				} else if ((pChall.data.sPlaceID_ == "ms") && 
				            (AreaManager.pCurrArea_.iAreaID_ == 13 ||
				     	     AreaManager.pCurrArea_.iAreaID_ == 14 ||
				     	     AreaManager.pCurrArea_.iAreaID_ == 15 || 
				     	     AreaManager.pCurrArea_.iAreaID_ == 16)) {
				 	pListText_.Add(pChall.data.sKind_+sAmount);
				} 
				
				i += 1;
			}
		}
		
		
		convertQuestInfo();
		
		// Hard-mode lines are added after convertQuestInfo, so they are not split on underscores.
		if (AreaManager.pCurrArea_.iAreaLevel_ == AreaLevel.eHard) {
			if (DataManager.bHardmodeQuestAvailable_) {
				var iter2 = QuestManager.shared.pHardmode_.pCurQuests_.GetEnumerator();
				while( iter2.MoveNext() ) {
					HardmodeQuest cValue = iter2.Current;			
					// Only the first challenge is checked, and quests whose count already reached
					// the amount are skipped.
					if(cValue.data.pChallenge_[0].iCurCount_.iRealValue >= cValue.data.pChallenge_[0].data.iAmount_.iRealValue) {
						continue;
					}
					
					if (cValue.data.bIsDailyQuest_ && cValue.data.iAreaLevel_ == AreaLevel.eHard) {
						string sAmount = " (" + Mathf.Min(cValue.data.pChallenge_[0].iCurCount_.iRealValue, cValue.data.pChallenge_[0].data.iAmount_.iRealValue) + "/" + cValue.data.pChallenge_[0].data.iAmount_.iRealValue + ")";
						string sHardText = GUIManager.GetText(cValue.data.sFishingText_ ) + sAmount;
						pListText_.Add(sHardText);
						// Widens the box to fit the line plus 24 units of padding; Max keeps the
						// width from convertQuestInfo if it is larger.
						rQuestBG_.width = Mathf.Max(rQuestBG_.width, GUIManager.GetX(24f, Anchor.eUL) + pQuestDesc_.CalcSize(new GUIContent(sHardText)).x);
					}
					
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// Replaces each raw quest line with localized text by splitting on '_' and choosing a format
	/// from the field count, then sizes rQuestBG_ to 24 units plus the widest line, with at least
	/// 200 units of text width.
	/// </summary>
	private void convertQuestInfo() {
		float fWidth = GUIManager.GetX(200f, Anchor.eUL);
		
		for (int i = 0; i < pListText_.Count; i++) {
			string[] sSplited = pListText_[i].Split('_');
			
			string newText = string.Empty;
			
			// Keys containing "skill" with three fields use the first two fields rejoined as one
			// text key and keep the third as the amount.
			if (pListText_[i].Contains("skill")) {
				if (sSplited.Length == 3) {
					newText = GUIManager.GetText(sSplited[0] + "_" + sSplited[1]) + " " + sSplited[2];
				}
			} else if (sSplited.Length == 2) {
				// Two fields: localized key plus amount, for example "k_(1/3)" becomes the text
				// for "k" followed by " (1/3)".
				newText = GUIManager.GetText(sSplited[0]) + " " + sSplited[1];
			} else if (sSplited.Length == 3) {
				// Three fields: size code 3, 4 or 5 maps to the big, huge or giant word; other
				// codes are localized directly. For example "k_4_(1/3)" gives the huge word, a
				// space, the text for "k", then " (1/3)".
				if (sSplited[1] == "3") {
					newText = GUIManager.GetText("eBig") + " " + GUIManager.GetText(sSplited[0]);
				} else if (sSplited[1] == "4") {
					newText = GUIManager.GetText("eHuge") + " " + GUIManager.GetText(sSplited[0]);
				} else if (sSplited[1] == "5") {
					newText = GUIManager.GetText("eGiant") + " " + GUIManager.GetText(sSplited[0]);
				} else {
					newText = GUIManager.GetText(sSplited[1]) + " " + GUIManager.GetText(sSplited[0]);
				}
				
				newText = newText + " " + sSplited[2];
			} else if (sSplited.Length == 4) {
				// Four fields: the name is the second field and the size code the third; "0" adds
				// no size word, and codes other than 0, 3, 4 or 5 leave only the amount.
				if (sSplited[2] == "0") {
					newText = GUIManager.GetText(sSplited[1]);
				} else if (sSplited[2] == "3") {
					newText = GUIManager.GetText("eBig") + " " + GUIManager.GetText(sSplited[1]);
				} else if (sSplited[2] == "4") {
					newText = GUIManager.GetText("eHuge") + " " + GUIManager.GetText(sSplited[1]);
				} else if (sSplited[2] == "5") {
					newText = GUIManager.GetText("eGiant") + " " + GUIManager.GetText(sSplited[1]);
				}
				
				newText = newText + " " + sSplited[3];
			}
			
			// Lines with any other field count become empty strings but still take a row in the
			// box.
			pListText_[i] = newText;
			
			fWidth = Mathf.Max(fWidth, pQuestDesc_.CalcSize(new GUIContent(newText)).x);
		}
		
		rQuestBG_.width = GUIManager.GetX(24f, Anchor.eUL) + fWidth;
	}
	
	/// <summary>
	/// Draws the quest box sized to the number of lines, with the area name (plus a hard-mode tag)
	/// as its title and one label per quest line.
	/// </summary>
	private void drawQuestInfo() {
		rQuestBG_.height = GUIManager.GetY(46, Anchor.eUL);

		if(pListText_.Count > 0) {
			rQuestBG_.height += GUIManager.GetY(8 + 18 * pListText_.Count + 9 * (pListText_.Count - 1) + 11, Anchor.eUL);
		}
		
		GUI.Box(rQuestBG_, string.Empty, pQuestBG_);
		
		GUI.DrawTexture(rQuestDot_, pQuestDot_);
		
		UIScene.LabelShadow(rQuestArea_, GUIManager.GetText(AreaManager.pCurrArea_.sName_) + ((AreaManager.pCurrArea_.iAreaLevel_ == AreaLevel.eHard) ? " (" + GUIManager.GetText("hard_mode") + ")" : string.Empty), pQuestArea_);
		Rect rText = rQuestDesc_;
		foreach (string sText in pListText_) {
			UIScene.LabelShadow(rText, sText, pQuestDesc_);
			// Rows are 27 units apart, the 18-unit text height plus the 9-unit gap used in the
			// height formula.
			rText.y += GUIManager.GetY(27f, Anchor.eUL);
		}
	}
	
	/// <summary>
	/// Draws the top bar: six divider lines, then slots at fTopMenuOffset_ steps for the release
	/// buff, bait, repair and, after one empty slot, the fishbook emblem.
	/// </summary>
	private void drawInfoBtns() {
		GUI.DrawTexture(rTopMenuBG_, pTopMenuBG_);
		
		//--
		Rect rLine = rTopMenuLine_;
		for (int i = 0; i < 6; i++) {
			GUI.DrawTexture(rLine, pTopMenuLine_);
			rLine.x += fTopMenuOffset_;
		}
		
		//--
		Rect rBtn = rTopMenuBtn_;
		// The buff label appears only with a positive buff and a released fish name that is
		// neither empty nor "none"; both buttons lead to the net scene.
		if (PlayerManager.shared.iReleaseBuff_.iViewValue > 0 && !string.IsNullOrEmpty(PlayerManager.shared.sReleasedFish_) && PlayerManager.shared.sReleasedFish_ != "none") {
			string sText = GUIManager.GetText(PlayerManager.shared.sReleasedFish_) + "+" + PlayerManager.shared.iReleaseBuff_.ToString();
			
			if (UIScene.ScalingButton(rBtn, string.Empty, pReleaseBuffBtn_, bIsPopupOn_) && PlayerManager.shared.checkTreasureTutorial()) {
				SFXManager.shared.play(SFXKey.eMenuOK);
				
				SceneManager.shared.loadScene(SceneID.eNet);
			}

			GUI.Label(rReleaseBuffText_, sText, pReleaseBuffText_);
		} else {
			if (UIScene.ScalingButton(rBtn, string.Empty, pNoReleaseBuffBtn_, bIsPopupOn_) && PlayerManager.shared.checkTreasureTutorial()) {
				SFXManager.shared.play(SFXKey.eMenuOK);
				
				SceneManager.shared.loadScene(SceneID.eNet);
			}
		}
		
		if (QuestManager.shared.isCurrQuest(9) && !QuestManager.shared.didCompleteChallenge(9, 0) && PlayerManager.shared.haveFish ("fish008")) {
			QuestManager.shared.drawArrowFromDown(rBtn);
		}
		
		
		//--
		rBtn.x += fTopMenuOffset_;
		// Without an equipped bait, tapping opens the buy popup for the current bait data if
		// CurrBait holds one, else the bait inventory if any bait is owned, else the bait shop.
		if (!PlayerManager.shared.isBaitEquipped()) {
			if (UIScene.ScalingButton(rBtn, string.Empty, GUIStyle.none, bIsPopupOn_) && PlayerManager.shared.checkTreasureTutorial()) {
				SFXManager.shared.play(SFXKey.eMenuOK);
				
				if (!Ex.IsContentNull(CurrBait.shared.pBait_)) {
					SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, false);
					BaitData inBaitData = DataManager.shared.pBaitDatas_[CurrBait.shared.pBait_.data.sName_];
					ShopBuyPopupScene.shared.setItem(inBaitData,ShopKind.eNormalShop);
				} else if (PlayerManager.shared.pInventory_[ContentTypeDepth2.eBait].pItemList_.Count > 0) {
					InventoryScene.iState_ = ContentTypeDepth2.eBait;
					SceneManager.shared.loadScene(SceneID.eInventory);
				} else {
					hide();
					
					ShopScene.iState_ = ShopState.eBait;
					SceneManager.shared.loadScene(SceneID.eShop);
				}
			}
			
			if (!Ex.IsContentNull(CurrBait.shared.pBait_)) {
				if (pCurrBait_ != null) {
					GUI.DrawTexture(rCurrBait_, pCurrBait_);

					// A bait with a count of zero shows the buy-bait image instead of its name and
					// count.
					if (CurrBait.shared.pBait_.iCount_.iViewValue > 0) {
						UIScene.LabelStroked(rBaitCount_, GUIManager.GetText(CurrBait.shared.pBait_.data.sName_) + "\nx" + CurrBait.shared.pBait_.iCount_, pBaitCount_);
					} else {
						GUI.DrawTexture(rBtn, pBuyBait_);
					}
				}
			} else {
				GUI.DrawTexture(rBtn, pNoBait_);
			}
		} else {
			if (UIScene.ScalingButton(rBtn, string.Empty, GUIStyle.none, bIsPopupOn_) && PlayerManager.shared.checkTreasureTutorial()) {
				SFXManager.shared.play(SFXKey.eMenuOK);
				
				if (PlayerManager.shared.pInventory_[ContentTypeDepth2.eBait].pItemList_.Count > 0) {
					InventoryScene.iState_ = ContentTypeDepth2.eBait;
					SceneManager.shared.loadScene(SceneID.eInventory);
				} else {
					hide();
					
					ShopScene.iState_ = ShopState.eBait;
					SceneManager.shared.loadScene(SceneID.eShop);
				}
			}
			
			if (pCurrBait_ != null) {
				GUI.DrawTexture(rCurrBait_, pCurrBait_);
				
				UIScene.LabelStroked(rBaitCount_, GUIManager.GetText(CurrBait.shared.pBait_.data.sName_) + "\nx" + CurrBait.shared.pBait_.iCount_, pBaitCount_);
			}
		}
		
		//--
		rBtn.x += fTopMenuOffset_;
		// The red "should repair" button takes priority over the orange "need to repair" one; when
		// neither applies the slot stays empty.
		if (PlayerManager.shared.shouldRepairGears() || PlayerManager.shared.shouldRepairWears()) {
			if (UIScene.ScalingButton(rBtn, string.Empty, pShouldRepairBtn_, bIsPopupOn_) && PlayerManager.shared.checkTreasureTutorial()) {
				SFXManager.shared.play(SFXKey.eMenuOK);
				SceneManager.shared.addPopup(SceneID.eInventoryAllRepairPopup, false);
			}
		} else if (PlayerManager.shared.needToRepairGears() || PlayerManager.shared.needToRepairWears()) {
			if (UIScene.ScalingButton(rBtn, string.Empty, pNeedToRepairBtn_, bIsPopupOn_) && PlayerManager.shared.checkTreasureTutorial()) {
				SFXManager.shared.play(SFXKey.eMenuOK);
				SceneManager.shared.addPopup(SceneID.eInventoryAllRepairPopup, false);
			}
		}
		
		//--
		rBtn.x += fTopMenuOffset_;
		// Advances two slots, leaving one empty, before the emblem.
		rBtn.x += fTopMenuOffset_;
		
		// The emblem rect, 108 x 85 design units, is centred in the fifth slot.
		FishbookManager.shared.drawEmblem(Ex.MoveRect(GUIManager.GetRectAResize(-54f, -43f, 108f, 85f, Anchor.eUL), rBtn, Anchor.eMC), bIsPopupOn_);
	}
	
	/// <summary>
	/// Draws the six-slot bottom bar with quest, inventory, shop, fishbook, net and back buttons,
	/// their badges and quest arrows; nothing is drawn while any popup is open or the scene alpha
	/// is below 1.
	/// </summary>
	private void drawBottom() {
		if (SceneManager.shared.hasAnyPopup() || fAlpha_ < 1f) {
			return;
		}
		
		GUI.Box(rBottomBG_, string.Empty, pBottomBG_);
		
		//--
		Rect rLine = rBottomBGLine_;
		Rect rBtn = rBottomBtn_;
		
		// initQuestScene is called through QuestScene's shared handle right after the load is
		// requested.
		if (UIScene.ScalingButton(rBtn, string.Empty, pQuest_, bIsPopupOn_) && PlayerManager.shared.checkTreasureTutorial()) {
			SFXManager.shared.play(SFXKey.eMenuOK);
			
			QuestScene.iState_ = QuestState.eMain;
			SceneManager.shared.loadSceneOnMainThread(SceneID.eQuest);
			
			QuestScene.shared.initQuestScene(false);
		}
		
		// The reward badge takes precedence over the "N" badge on the quest button.
		if (QuestManager.shared.bIsExistQuestReward_) {
			GUI.Box (Ex.MoveRect(rBadge_, rBtn, Anchor.eUR), string.Empty, pRewardBadge_);
		} else if(QuestManager.shared.bIsExistNewQuest_){
			GUI.Box(Ex.MoveRect(rBadge_, rBtn, Anchor.eUR), "N", pNewBadge_);
		}
		
		//--
		GUI.DrawTexture(rLine, pBottomBGLine_);

		rBtn.x += fBottomOffset_;
		rLine.x += fBottomOffset_;
		
		if (UIScene.ScalingButton(rBtn, string.Empty, pInventory_, bIsPopupOn_)) {
			// The inventory opens even when checkTreasureTutorial would refuse, provided a
			// treasure tutorial enchant or reward step is pending.
			if (PlayerManager.shared.willTreasureTutorialEnchant() || PlayerManager.shared.willTreasureTutorialOpenReward() || PlayerManager.shared.checkTreasureTutorial()) {
				SFXManager.shared.play(SFXKey.eMenuOK);
				
				InventoryScene.iState_ = ContentTypeDepth2.eGear;
				SceneManager.shared.loadScene(SceneID.eInventory);
			}
		}
		//--
		GUI.DrawTexture(rLine, pBottomBGLine_);
		if (QuestManager.shared.isCurrQuest(5) || PlayerManager.shared.willTreasureTutorialEnchant() || PlayerManager.shared.willTreasureTutorialOpenReward()) {
			QuestManager.shared.drawArrow(rBtn);
		}
		
		if (QuestManager.shared.isCurrQuest(7) && PlayerManager.shared.haveItemWithName("line_03") && !PlayerManager.shared.isEquippedItemWithName("line_03")) {
			QuestManager.shared.drawArrow(rBtn);
		}
		
		if (QuestManager.shared.isCurrQuest(12) && !QuestManager.shared.isCurrQuest(13) && !QuestManager.shared.isCurrQuest(14)) {
			QuestManager.shared.drawArrow(rBtn);
		}
		//--
		
		rBtn.x += fBottomOffset_;
		rLine.x += fBottomOffset_;
		
		if (UIScene.ScalingButton(rBtn, string.Empty, pShop_, bIsPopupOn_) && PlayerManager.shared.checkTreasureTutorial()) {
			SFXManager.shared.play(SFXKey.eMenuOK);
			
			SceneManager.shared.loadScene(SceneID.eShop);
		}
		//--
		GUI.DrawTexture(rLine, pBottomBGLine_);
		if (QuestManager.shared.isCurrQuest(6)) {
			QuestManager.shared.drawArrow(rBtn);
		}
		
		if (QuestManager.shared.isCurrQuest(9) && QuestManager.shared.didCompleteChallenge(9,0) && !QuestManager.shared.didCompleteChallenge(9,1)) {
			QuestManager.shared.drawArrow(rBtn);
		}
		
		if (QuestManager.shared.isCurrQuest(10) && !QuestManager.shared.didCompleteChallenge(10,0)) {
			QuestManager.shared.drawArrow(rBtn);
		}
		if (QuestManager.shared.isCurrQuest(13) && !QuestManager.shared.didCompleteChallenge(13,0)) {
			QuestManager.shared.drawArrow(rBtn);
		}
		//--
		
		rBtn.x += fBottomOffset_;
		rLine.x += fBottomOffset_;
		
		if (UIScene.Button(rBtn, string.Empty, pFishbook_, bIsPopupOn_) && PlayerManager.shared.checkTreasureTutorial()) {
			SFXManager.shared.play(SFXKey.eMenuOK);
			
			//--
			if (FishbookManager.shared.pCategorys_.ContainsKey(AreaManager.pCurrArea_.iKind_)) {
				// If the area's kind has no category, FishbookScene keeps whatever category and
				// set it already held.
				FishbookScene.pSelectedCategory_ = FishbookManager.shared.pCategorys_[AreaManager.pCurrArea_.iKind_];
			}
			
			if (FishbookScene.pSelectedCategory_ != null && FishbookScene.pSelectedCategory_.pFishbookSet.ContainsKey(AreaManager.pCurrArea_.sName_)) {
				FishbookScene.pSelectedSet_ = FishbookScene.pSelectedCategory_.pFishbookSet[AreaManager.pCurrArea_.sName_];
			}
			
			FishbookScene.iState_ = FishbookState.eBook;
			SceneManager.shared.loadSceneOnMainThread(SceneID.eFishbook);
			//--
			
			FishbookScene.shared.setKind(CategoryKind.eGroup);
			
		}
		
		// Both fishbook badges can be drawn in the same spot; the "N" badge is drawn second and
		// ends up on top.
		if (FishbookManager.shared.bHaveReward_) {
			GUI.Box (Ex.MoveRect(rBadge_, rBtn, Anchor.eUR), string.Empty, pRewardBadge_);
		}
		
		if (FishbookManager.shared.bHaveNewEmblem_) {
			GUI.Box(Ex.MoveRect(rBadge_, rBtn, Anchor.eUR), "N", pNewBadge_);
		}
		//--
		GUI.DrawTexture(rLine, pBottomBGLine_);
		
		rBtn.x += fBottomOffset_;
		rLine.x += fBottomOffset_;
		
		if (UIScene.Button(rBtn, string.Empty, pNet_, bIsPopupOn_) && PlayerManager.shared.checkTreasureTutorial()) {
			SFXManager.shared.play(SFXKey.eMenuOK);
			
			SceneManager.shared.loadScene(SceneID.eNet);
		}
		//--
		GUI.DrawTexture(rLine, pBottomBGLine_);
		if (QuestManager.shared.isCurrQuest(2) && AreaManager.IsCurrArea("kr_01") && QuestManager.shared.didCompleteChallenge(2,0) && !QuestManager.shared.didCompleteChallenge(2,1)) {
			QuestManager.shared.drawArrow(rBtn);
		}
		//--
		
		rBtn.x += fBottomOffset_;
		rLine.x += fBottomOffset_;
		
		if (UIScene.Button(rBtn, string.Empty, pBack_, bIsPopupOn_) && PlayerManager.shared.checkTreasureTutorial()) {
			SFXManager.shared.play(SFXKey.eMenuOK);

			// During casting, back cancels the cast; otherwise it asks for confirmation through
			// the exit popup.
			if (FishingManager.shared.iState_ == FishingState.eCasting) {
				FishingManager.shared.cancelCasting();
			} else {
				SceneManager.shared.addPopup(SceneID.eFishingExitPopup, false);	
			}
		}
		if (QuestManager.shared.isCurrQuest(14) && AreaManager.pCurrArea_.iAreaID_ != 2) {
			QuestManager.shared.drawArrow(rBtn);
		}
		
		//--
		if (DataManager.bDebug_ && UIScene.Button(GUIManager.GetRectAResize(10, -400f, 226f, 126f, Anchor.eLL),
		                                          GUIManager.GetText("fish" + PlayerManager.shared.iTargetFish_.ToString("000")) + "(" + ((FishSize)PlayerManager.shared.iTargetSize_).ToString() + ")",
		                                          pTestFish_, bIsPopupOn_)) {
			// Debug-only button labelled with the current target fish and size; it opens the
			// warning popup in its test-fish state.
			WarningPopupScene.iState_ = WarningState.eTestFish;
			SceneManager.shared.addPopup(SceneID.eWarningPopup, false);
		}
	}
	
	/// <summary>
	/// Draws the lower-right back button when no popup is up; a press plays the menu sound and
	/// cancels casting only in eCasting.
	/// </summary>
	private void drawBackBtn() {
		if(!bIsPopupOn_) {
			if (UIScene.ScalingButton(rBackIcon_, string.Empty, pBackBG_, bIsPopupOn_)) {
				SFXManager.shared.play(SFXKey.eMenuOK);
				
				if (FishingManager.shared.iState_ == FishingState.eCasting) {
					FishingManager.shared.cancelCasting();
				}
			}
			GUI.DrawTexture(rBackIcon_, pBackIcon_);
		}
	}
	
	
	
	
	
	/// <summary>
	/// Casting layout: the guide image after the first tutorial fishing, the demo hand during the
	/// treasure tutorial, and during the first tutorial fishing the NPC demo text, Next button and
	/// goal banner; otherwise the back button.
	/// </summary>
	private void drawCastingUI() {
		if (!bIsPopupOn_) {
			if (!PlayerManager.shared.isTreasureTutorialFishingCount(0)) {
				GUI.DrawTexture(rGuide02_, pGuide03_);
			}
		}
		
		if (PlayerManager.shared.isTreasureTutorial()) {
			//-- Hand. -----------------------------------------------
			drawHandCasting();
			//--
		}
		
		if (PlayerManager.shared.isTreasureTutorialFishingCount(0)) {
			//--
			if (PlayerManager.shared.isTutorialCastingDemo()) {
				GUI.DrawTexture(rNPCBG_, pNPCBG_);
				GUI.DrawTexture(rNPC_, pNPC_);
				UIScene.LabelShadow(rNotice_, GUIManager.GetText("tutorial_casting_" + PlayerManager.shared.iTutorialCastingDemoStep_.ToString("00")), pNotice_);
				
				// At demo step 4 the button stays locked until three demonstrations have played,
				// counted by updateHandCasting.
				bool bLock = PlayerManager.shared.isTutorialCastingDemoStep(4) && PlayerManager.shared.iTutorialCastingDemoCount_ < 3;
				
				string sText = GUIManager.GetText("text_treasure_tutorial_next");
				if (PlayerManager.shared.isTutorialCastingDemoStep(4)) {
					sText = GUIManager.GetText("text_treasure_tutorial_try");
					
					// Shows the remaining tries, for example a count of 1 appends "(2)".
					if (PlayerManager.shared.iTutorialCastingDemoCount_ < 3) {
						sText = sText + "(" + (3 - PlayerManager.shared.iTutorialCastingDemoCount_) + ")";
					}
				}
				
				if (UIScene.CommonButton(rNextBtn_, sText, (bLock ? Btn.eNone : Btn.eOK), bIsPopupOn_ || bLock, 0f, 0f)) {
					SFXManager.shared.play(SFXKey.eMenuOK);
					
					PlayerManager.shared.iTutorialCastingDemoStep_++;
				}
			}
			
			if (PlayerManager.shared.isTutorialCastingNow()) {
				string sGoal = GUIManager.GetText("tutorial_casting_goal") + " (" + PlayerManager.shared.iTutorialCastingCount_ + "/3)";
				
				drawTutorialGoal(sGoal);
			}
		} else {
			drawBackBtn();
		}
	}
	
	/// <summary>
	/// Draws the hooking screen: background, the float rotated by fHooUIAngle_, water drawn over
	/// it, five grade labels with iState - 1 highlighted, an animated splash for grades 4 and 5,
	/// and the hooking goal.
	/// </summary>
	public void drawHookUI (int iState, bool bHookingTutorial = false) {
		GUI.DrawTexture(rHookBG_, pHookBG_);
		// The rotation is applied to GUI.matrix, so the previous matrix is saved and restored to
		// keep it from affecting later draws.
		Matrix4x4 mat = GUI.matrix;
			rHookFloat_ = GUIManager.GetRectAResize(-72.5f, fFloatY_ + fHooUIOffset_, 145f, 965f, Anchor.eMC);
			GUIUtility.RotateAroundPivot(fHooUIAngle_, rHookFloat_.center);
			GUI.DrawTexture(rHookFloat_, pHookFloat_);
		GUI.matrix = mat;
		
		GUI.DrawTexture(rHookWater_, pHookWater_);
		
		// Labels sit 90 units apart starting at y = -320; an iState outside 1..5 highlights none
		// of them.
		for (int i = 0; i < 5; i++) {
			if ((iState - 1) == i) {
				// The highest grade uses its larger 260 x 58 texture, shifted 22 units left and 5
				// up to stay centred on the row.
				if (i == 4) {
					GUI.DrawTexture(GUIManager.GetRectAResize(78f, -320f + 90f * i - 5f, 260f, 58f, Anchor.eMC), pTexHookOn_[i]);
				} else {
					GUI.DrawTexture(GUIManager.GetRectAResize(100f, -320f + 90f * i, 216f, 48f, Anchor.eMC), pTexHookOn_[i]);
				}
			} else {
				GUI.DrawTexture(GUIManager.GetRectAResize(100f, -320f + 90f * i, 216f, 48f, Anchor.eMC), pTexHookOff_[i]);
			}
		}
		
		if (iState == 4) {
			// Ten frames at 30 frames per second, looping every third of a second.
			int iHookingEffectCurr = (int)((Time.timeSinceLevelLoad * 30.0) % 10.0);
			
			// Frames are 207 x 141 pixels in a 1024 x 512 sheet, four per row, with rows counted
			// from the top because texture coordinates start at the bottom; frame 5 is column 1,
			// row 1, at v = 1 - 2 * 141 / 512.
			Rect rTemp = new Rect((iHookingEffectCurr % 4) * 207f / 1024f, 1.0f - ((iHookingEffectCurr / 4 + 1) * 141f / 512f), 207f / 1024f, 141f / 512f);
			
			GUI.DrawTextureWithTexCoords(rHookingEffectGreat_, pHookingEffectGreat_, rTemp);
		}
		
		if (iState == 5) {
			// Thirteen frames of 238 x 196 in a 1024 x 1024 sheet, using the same row and column
			// layout.
			int iHookingEffectCurr = (int)((Time.timeSinceLevelLoad * 30.0) % 13.0);
			
			Rect rTemp = new Rect((iHookingEffectCurr % 4) * 238f / 1024f, 1.0f - ((iHookingEffectCurr / 4 + 1) * 196f / 1024f), 238f / 1024f, 196f / 1024f);
			GUI.DrawTextureWithTexCoords(rHookingEffectPerfect_, pHookingEffectPerfect_, rTemp);
			
			if (PlayerManager.shared.isTreasureTutorialHooking() && !bHookingTutorial) {
				//-- Hand. ---------------------------------------------
				drawHandTouch();
				//--
			}
		}

		drawTutorialHookingGoal(bHookingTutorial);
	}
		
	/// <summary>
	/// During the treasure tutorial's hooking step it shows the advice text after the first
	/// fishing, and during the first fishing it shows the hooking goal while hooking or while the
	/// goal animation timer runs.
	/// </summary>
	private void drawTutorialHookingGoal(bool bHookingTutorial = false ) {
		if (PlayerManager.shared.isTreasureTutorialHooking() && !bHookingTutorial) {
			if (!PlayerManager.shared.isTreasureTutorialFishingCount(0)) {
				UIScene.LabelShadow(rHookingAdv_, GUIManager.GetText("treasure_tutorial_hooking_adv"), pHookingAdv_);
			}
			
			if (PlayerManager.shared.isTreasureTutorialFishingCount(0)) {
				if (FishingManager.shared.iState_ == FishingState.eHooking || fTutorialGoalTimer_ > 0f) {
					string sGoal = GUIManager.GetText("tutorial_hooking_goal");
					drawTutorialGoal(sGoal);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the casting distance while the bait flies, plus the casting goal with a count out of 3
	/// during the first tutorial fishing.
	/// </summary>
	private void drawFlyingUI() {
		GUIManager.DrawDecimalPostfix(rTexDistNumberFighting_, TextAlignment.Center, unchecked((int)CurrRod.shared.fCastingDistance_), pTexDistNumber_, new Vector2(554, 70), new Vector2(48, 70), new Vector2(74, 70), 3f);
		if (PlayerManager.shared.isTreasureTutorialFishingCount(0)) {
			string sGoal = GUIManager.GetText("tutorial_casting_goal") + " (" + PlayerManager.shared.iTutorialCastingCount_ + "/3)";
			
			drawTutorialGoal(sGoal);
		}

	
	}
	
	/// <summary>
	/// Draws the goal banner on the curtain texture with the text outlined twice, black at 2 then
	/// cStrokeColor_ at 1, plus a growing, fading copy while fTutorialGoalTimer_ runs.
	/// </summary>
	private void drawTutorialGoal(string sText) {
		GUI.DrawTexture(rTutorialGoal_, SceneManager.shared.pCurtain_);
		UIScene.LabelStroked(rTutorialGoal_, sText, pTutorialText_, Color.black, 2f);
		UIScene.LabelStroked(rTutorialGoal_, sText, pTutorialText_, cStrokeColor_, 1f);
		if (fTutorialGoalTimer_ > 0f) {
			Color o = GUI.color;
			Matrix4x4 mat = GUI.matrix;
			// Alpha is timer^5 and scale is 2 - timer, so a timer of 1 gives a full-size opaque
			// copy and 0.5 gives a 1.5x copy at about 3% opacity.
			GUI.color *= new Color(1f, 1f, 1f, Mathf.Pow(fTutorialGoalTimer_, 5f));
			
			float fScale = 1f - fTutorialGoalTimer_ + 1f;
			GUIUtility.ScaleAroundPivot(new Vector2(fScale, fScale), rTutorialGoal_.center);
			
			UIScene.LabelStroked(rTutorialGoal_, sText, pTutorialText_, Color.black, 2f);
			UIScene.LabelStroked(rTutorialGoal_, sText, pTutorialText_, cStrokeColor_, 1f);
			
			GUI.color = o;
			GUI.matrix = mat;
		}
		
	}
	
	
	/// <summary>
	/// Shows the cast distance while waiting for a bite, and a back button that cancels the cast
	/// only while nothing is hooked, no popup is up and the treasure tutorial is not running.
	/// </summary>
	private void drawWaitingUI() {
		GUI.DrawTexture(rTexDistWaitingBG_, pTexDistWaitingBG_);
		
		GUIManager.DrawDecimalPostfix(rTexDistNumberWaiting_, TextAlignment.Center, unchecked((int)CurrRod.shared.fCastingDistance_), pTexDistNumber_, new Vector2(554, 70), new Vector2(48, 70), new Vector2(74, 70), 3f);
		
		if (!CurrBait.shared.bHooked_ && !bIsPopupOn_ && !PlayerManager.shared.isTreasureTutorial()) {
			//--
			if (UIScene.ScalingButton(rBackIcon_, string.Empty, pBackBG_, bIsPopupOn_)) {
				SFXManager.shared.play(SFXKey.eMenuOK);
				
				FishingManager.shared.cancelCasting();
			}
			GUI.DrawTexture(rBackIcon_, pBackIcon_);
			//--
		}
	}
	
	
	/// <summary>
	/// Draws the fighting HUD for a tutorial step; the full-screen curtain is drawn partway
	/// through, so the parts drawn after it stay bright and the rest is dimmed.
	/// </summary>
	public void drawFightingTutorialUI (TutorialFightingState iState) {
		GUI.DrawTexture(rHPBG_, pHPBG_);
		
		switch(iState) {
		// The HP step draws the other parts first, then the curtain, then the tutorial HP gauge on
		// top.
		case TutorialFightingState.eHP:
		{
			drawTension();
			drawDistance();
			drawStunGauge();
			drawReel();
			drawFishingTime();
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), SceneManager.shared.pCurtain_);
			drawHPTutorial();
		}
			break;
		// Tension steps keep the tension gauge above the curtain, and the later ones also draw
		// touch effects above it.
		case TutorialFightingState.eTensionYellow1:
		{
			drawReel();
			drawFishingTime();
			drawStunGauge();
			drawDistance();
			drawHPTutorial();
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), SceneManager.shared.pCurtain_);
			drawTension();
		}
		break;
		case TutorialFightingState.eTensionYellow2:
		
		case TutorialFightingState.eTensionYellow3:
			
		case TutorialFightingState.eTensionRed:
			
		case TutorialFightingState.eTensionWhite:
		{
			drawReel();
			drawFishingTime();
			drawStunGauge();
			drawDistance();
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), SceneManager.shared.pCurtain_);
			drawHPTutorial();
			drawTension();
			
			//-- Draw Touch Effects. ---------------------------------
			pTouchEffects_.draw();
			//--
		}
		break;
		// Time-line steps leave the reel, fishing time and distance above the curtain.
		case TutorialFightingState.eTimeLine1:
		{
			drawStunGauge();
			drawHP();
			drawTension();
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), SceneManager.shared.pCurtain_);
		drawReel();
		drawFishingTime();
		drawDistance();
		}
		break;
		case TutorialFightingState.eTimeLine2:
		{
			drawStunGauge();
			drawHP();
			drawTension();
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), SceneManager.shared.pCurtain_);
		drawReel();
		drawFishingTime();
		drawDistance();
		}
		break;
		// The stun step leaves only the stun gauge above the curtain.
		case TutorialFightingState.eStun:
		{
			drawReel();
			drawFishingTime();
			drawTension();
			drawHP();
			drawDistance();
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), SceneManager.shared.pCurtain_);
		drawStunGauge();
		}
		break;
		// Any other step draws every part without a curtain, using the live HP instead of the
		// tutorial values.
		default:
		{
		drawHP();
		drawTension();
		drawDistance();
		drawStunGauge();
		drawReel();
		drawFishingTime();
			}
		break;
		}
	}
	//-- Stun. -----------------------------------------------
	private void drawStunGauge() {
		// The fill rate comes from the tutorial popup; cropping the texture coordinates by the
		// same rate keeps the bar texture from stretching.
		GUI.DrawTexture(cStunGaugeBGRect_, pStunGaugeBG_);
		
		Rect rect = cStunGaugeRect_;
		float fFillRate = TutorialFightingPopupScene.fCurrStun_;
		GUI.DrawTextureWithTexCoords(new Rect(rect.x, rect.y, rect.width * fFillRate, rect.height), pStunGauge_, new Rect(0, 0, fFillRate, 1));
	}
	//--
	private void drawTension() {	
		GUI.DrawTexture(rTensionGauge_, pTensionGauge_);
		// The tutorial tension is a percentage, so 50 places the marker at -165.6 + 423 * 0.5 =
		// 45.9 units from the screen centre.
		rTensionPoint_.x = Screen.width * 0.5f + GUIManager.GetX(-165.6f + 423f * (TutorialFightingPopupScene.fTension_ * 0.01f), Anchor.eUL);  
		GUI.DrawTexture(rTensionPoint_, pTensionPoint_[TutorialFightingPopupScene.iTensionGrade_]);
	}
	//--
	private void drawDistance() {	
		// The ratio is capped at 1; a distance of 30 on a 120-unit line gives 0.25, a 108-unit
		// line and a distance point at -149.4 + 108 = -41.4.
		float fDistRate = Mathf.Min(1f, CurrBait.shared.pFish_.fCurrDist_ / CurrRod.shared.pReel_.maxLineLengthView);
		// During the first tutorial fishing the time-line steps use the tutorial popup's scripted
		// distance instead of the fish's.
		if(PlayerManager.shared.isTreasureTutorialFishingCount(0)) {
			if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine1 ||
				TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine2) {
				fDistRate = Mathf.Min(1f, TutorialFightingPopupScene.fDistance_ / CurrRod.shared.pReel_.maxLineLengthView);
			}
		}
		float fLineWidth = 432f * fDistRate;
		rLineReel_.width = GUIManager.GetX(fLineWidth, Anchor.eUL);
		rDistancePoint_.x = Screen.width * 0.5f + GUIManager.GetX(-149.4f + fLineWidth, Anchor.eUL);
		rLineReelBG_.x = Screen.width * 0.5f + GUIManager.GetX(-131.4f + fLineWidth, Anchor.eUL);
		rDistNumber_.x = Screen.width * 0.5f + GUIManager.GetX(-131.4f + fLineWidth + 22.5f, Anchor.eUL);
		
		GUI.DrawTextureWithTexCoords(rLineReel_, pLineReel_, new Rect(0, 0, fDistRate, 1));
		GUI.DrawTexture(rDistancePoint_, pDistancePoint_);		
		GUI.DrawTexture(rLineReelBG_, pLineReelBG_);
		if(PlayerManager.shared.isTreasureTutorialFishingCount(0)) {
				if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine1 ||
					TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine2) {
			GUIManager.DrawDecimalPostfix(rDistNumber_, TextAlignment.Left, unchecked((int)(TutorialFightingPopupScene.fDistance_)), pTexDistNumber_, vOriginalTexSize_, vDrawSize_, vPostFixSize_, 2.7f);
			}else {
		
		GUIManager.DrawDecimalPostfix(rDistNumber_, TextAlignment.Left, unchecked((int)(CurrBait.shared.pFish_.fCurrDist_)), pTexDistNumber_, vOriginalTexSize_, vDrawSize_, vPostFixSize_, 2.7f);
			}
		} else {
	
		GUIManager.DrawDecimalPostfix(rDistNumber_, TextAlignment.Left, unchecked((int)(CurrBait.shared.pFish_.fCurrDist_)), pTexDistNumber_, vOriginalTexSize_, vDrawSize_, vPostFixSize_, 2.7f);
		}
	}
	//--  
	private void drawHP() {
		// The back gauge is drawn first, so the front HP bar covers it and only the difference
		// shows.
		if (CurrBait.shared.pFish_ != null){		
			float fHPBackRate = CurrBait.shared.pFish_.normalizedBackHP;
			
			rHPBackGuageBG_.width = GUIManager.GetX(446.4f * fHPBackRate, Anchor.eUL);
			
			GUI.DrawTextureWithTexCoords(rHPBackGuageBG_, pHPBackGauge_, new Rect(0, 0, fHPBackRate, 1));
			
			float fHPRate = CurrBait.shared.pFish_.normalizedHP;
			
			rHPGuageBG_.width = GUIManager.GetX(446.4f * fHPRate, Anchor.eUL);
			
			GUI.DrawTextureWithTexCoords(rHPGuageBG_, pHPGauge_, new Rect(0, 0, fHPRate, 1));
		}
	}
	//--
	private void drawHPTutorial() {
		// Uses the tutorial popup's HP values but still requires a current fish.
		if (CurrBait.shared.pFish_ != null){		
			float fHPBackRate = TutorialFightingPopupScene.fBackHP_;
			
			rHPBackGuageBG_.width = GUIManager.GetX(446.4f * fHPBackRate, Anchor.eUL);
			
			GUI.DrawTextureWithTexCoords(rHPBackGuageBG_, pHPBackGauge_, new Rect(0, 0, fHPBackRate, 1));
			
			float fHPRate = TutorialFightingPopupScene.fHP_;
			
			rHPGuageBG_.width = GUIManager.GetX(446.4f * fHPRate, Anchor.eUL);
			
			GUI.DrawTextureWithTexCoords(rHPGuageBG_, pHPGauge_, new Rect(0, 0, fHPRate, 1));
		}
	}
	//--
	private void drawReel() {
		// In these tutorial steps the circle turns red when the fish's direction is within 30
		// degrees of the opposite of the rod's force; zero vectors are excluded so no direction is
		// inferred from them.
		if (TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine2 ||
				TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine1 ||
					TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow1 ||
						TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow2 ||
							TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow3 ||
								TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionRed ||
									TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionWhite ||
										TutorialFightingPopupScene.iState_ == TutorialFightingState.eStun) {
			if (CurrRod.shared.vRodForceDir_ != Vector3.zero && CurrBait.shared.pFish_.vDirection_ != Vector3.zero && Vector3.Angle(-CurrRod.shared.vRodForceDir_, CurrBait.shared.pFish_.vDirection_) < 30f) {
				GUI.DrawTexture(rReelBG_, pReelCircleRed_);
			} else {
				GUI.DrawTexture(rReelBG_, pReelCircleBlue_);
			}			
		} else {
			GUI.DrawTexture(rReelBG_, pReelCircleBlue_);
		}
		}
	//--
	private void drawFishingTime() {
		// The handle is rotated by fReelAngle_ about the reel centre, and the matrix is restored
		// before the time digits are drawn.
		Matrix4x4 mat = GUI.matrix;
			GUIUtility.RotateAroundPivot(fReelAngle_, rReelBG_.center);
			GUI.DrawTexture(rReelBG_, pReelHandle_);
			GUI.DrawTexture(rReelBG_, (TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine2 ||
				TutorialFightingPopupScene.iState_ == TutorialFightingState.eStun) ? pReelClock_ : pReelCounterClock_);
		GUI.matrix = mat;
		
		GUIManager.DrawDecimal(rFishingTime_, TextAlignment.Center, (int)(FishingManager.shared.fFishingTime_), pFishingTime_, new Vector2(50f, 50f), 17f);
	}
	//--
	private void drawFightingUI(bool bScaling = false) {
		// Live fighting HUD: HP, line distance, reel, fishing time, tension, stun gauge, rage
		// marks, damage numbers and the tutorial hand. With bScaling set, the rotating and pulsing
		// layers are skipped so only static parts are drawn under the caller's scale.
		GUI.DrawTexture(rHPBG_, pHPBG_);
		
		//-- Distance & HP. --------------------------------------
		if (CurrBait.shared.pFish_ != null) {
			float fHPBackRate = CurrBait.shared.pFish_.normalizedBackHP;
			
			rHPBackGuageBG_.width = GUIManager.GetX(446.4f * fHPBackRate, Anchor.eUL);
			
			GUI.DrawTextureWithTexCoords(rHPBackGuageBG_, pHPBackGauge_, new Rect(0, 0, fHPBackRate, 1));
			
			float fHPRate = CurrBait.shared.pFish_.normalizedHP;
			
			rHPGuageBG_.width = GUIManager.GetX(446.4f * fHPRate, Anchor.eUL);
			
			GUI.DrawTextureWithTexCoords(rHPGuageBG_, pHPGauge_, new Rect(0, 0, fHPRate, 1));
		}
		
		// The distance drawing here is the same calculation as drawDistance, using the live fish
		// distance.
		float fDistRate = Mathf.Min(1f, CurrBait.shared.pFish_.fCurrDist_ / CurrRod.shared.pReel_.maxLineLengthView);
		
		float fLineWidth = 432f * fDistRate;
		rLineReel_.width = GUIManager.GetX(fLineWidth, Anchor.eUL);
		rDistancePoint_.x = Screen.width * 0.5f + GUIManager.GetX(-149.4f + fLineWidth, Anchor.eUL);
		rLineReelBG_.x = Screen.width * 0.5f + GUIManager.GetX(-131.4f + fLineWidth, Anchor.eUL);
		rDistNumber_.x = Screen.width * 0.5f + GUIManager.GetX(-131.4f + fLineWidth + 22.5f, Anchor.eUL);
		
		GUI.DrawTextureWithTexCoords(rLineReel_, pLineReel_, new Rect(0, 0, fDistRate, 1));
		GUI.DrawTexture(rDistancePoint_, pDistancePoint_);		
		GUI.DrawTexture(rLineReelBG_, pLineReelBG_);
		
		GUIManager.DrawDecimalPostfix(rDistNumber_, TextAlignment.Left, unchecked((int)(CurrBait.shared.pFish_.fCurrDist_)), pTexDistNumber_, vOriginalTexSize_, vDrawSize_, vPostFixSize_, 2.7f);
		//--
		
		//--
		if (CurrRod.shared.isWinding) {
			// The red circle is used only while winding.
			if (CurrRod.shared.vRodForceDir_ != Vector3.zero && CurrBait.shared.pFish_.vDirection_ != Vector3.zero && Vector3.Angle(-CurrRod.shared.vRodForceDir_, CurrBait.shared.pFish_.vDirection_) < 30f) {
				GUI.DrawTexture(rReelBG_, pReelCircleRed_);
			} else {
				GUI.DrawTexture(rReelBG_, pReelCircleBlue_);
			}
		} else {
			GUI.DrawTexture(rReelBG_, pReelCircleBlue_);
		}
		
		Matrix4x4 mat = GUI.matrix;
		if (!bScaling) {
			GUIUtility.RotateAroundPivot(fReelAngle_, rReelBG_.center);
			
			GUI.DrawTexture(rReelBG_, pReelHandle_);
			GUI.DrawTexture(rReelBG_, CurrRod.shared.isWinding ? pReelClock_ : pReelCounterClock_);
		}
		GUI.matrix = mat;
		
		GUIManager.DrawDecimal(rFishingTime_, TextAlignment.Center, (int)FishingManager.shared.fFishingTime_, pFishingTime_, new Vector2(50f, 50f), 17f);
		
		
		//-- Tension. --------------------------------------------
		GUI.DrawTexture(rTensionGauge_, pTensionGauge_);
		
		if (CurrRod.shared != null && CurrRod.shared.pLine_ != null) {
			// Normalized tension runs 0..1 across the 423-unit gauge, so 0.5 puts the ring at
			// -176.4 + 211.5 = 35.1 units from centre.
			fTension_ = CurrRod.shared.pLine_.getNormalizedTension();
			
			rTensionPointBG_.x = Screen.width * 0.5f + GUIManager.GetX(-176.4f + 423f * fTension_, Anchor.eUL);
			
			// Grade 0 shows the yellow low ring and grade 3 the red high ring; grades 1 and 2 show
			// only the marker.
			if (CurrRod.shared.pLine_.iTensionGrade_ == 0) {
				mat = GUI.matrix;
				if (!bScaling) {
				// The two ring layers spin in opposite directions at 100 and 66.6 degrees per
				// second; restoring the matrix between them keeps the rotations from compounding.
				GUIUtility.RotateAroundPivot(Time.timeSinceLevelLoad * -100f, rTensionPointBG_.center);
				GUI.DrawTexture(rTensionPointBG_, pTensionLowPointBG_[0]);
				}
				GUI.matrix = mat;
				
				if (!bScaling) {
				GUIUtility.RotateAroundPivot(Time.timeSinceLevelLoad * 66.6f, rTensionPointBG_.center);
				GUI.DrawTexture(rTensionPointBG_, pTensionLowPointBG_[1]);
				}
				GUI.matrix = mat;
				
				GUI.DrawTexture(rTensionPointBG_, pTensionLowPointBG_[2]);
			} else if (CurrRod.shared.pLine_.iTensionGrade_ == 3) {
				mat = GUI.matrix;
				if (!bScaling) {
				GUIUtility.RotateAroundPivot(Time.timeSinceLevelLoad * -100f, rTensionPointBG_.center);
				GUI.DrawTexture(rTensionPointBG_, pTensionHighPointBG_[0]);
				}
				GUI.matrix = mat;
				
				if (!bScaling) {
				GUIUtility.RotateAroundPivot(Time.timeSinceLevelLoad * 66.6f, rTensionPointBG_.center);
				GUI.DrawTexture(rTensionPointBG_, pTensionHighPointBG_[1]);
				}
				GUI.matrix = mat;
				
				GUI.DrawTexture(rTensionPointBG_, pTensionHighPointBG_[2]);
			}
			
			rTensionPoint_.x = Screen.width * 0.5f + GUIManager.GetX(-165.6f + 423f * fTension_, Anchor.eUL);
			GUI.DrawTexture(rTensionPoint_, pTensionPoint_[CurrRod.shared.pLine_.iTensionGrade_]);
		}
		//--
		
		//-- Beginner Challenge. ---------------------------------
		if (PlayerManager.shared.iLevel_.iViewValue <= 4) {
			// Players at level 4 or below see the fighting hint.
			UIScene.LabelShadow(rBeginnerTensionGuide_, GUIManager.GetText("ex_fighting"), pBeginnerTensionGuide_, GUIManager.cGrayShadow_, 1f);
		}
		//--
		
		//-- Stun. -----------------------------------------------
		if (CurrBait.shared.pFish_.fCurrStunnedTime_ < CurrBait.shared.pFish_.fStunnedTime_) {
			// While the fish is stunned the gauge shows the fish's stun progress; otherwise it
			// shows the player's smoothed stun gauge.
			GUI.DrawTexture(cStunGaugeBGRect_, pStunGaugeBG_);
			
			float fFillRate = CurrBait.shared.pFish_.fCurrStunnedTime_ / CurrBait.shared.pFish_.fStunnedTime_;

			Rect rect = cStunGaugeRect_;
			GUI.DrawTextureWithTexCoords(new Rect(rect.x, rect.y, rect.width * fFillRate, rect.height), pStunGauge_, new Rect(0, 0, fFillRate, 1));

			if (fStunEffectTime_ > 0f) {
				mat = GUI.matrix;
				if (!bScaling) {
				Color o = GUI.color;
				GUI.color *= new Color(1f, 1f, 1f, fStunEffectTime_);
				
				// As fStunEffectTime_ falls from 1 to 0 the flash copy widens to 1.25x and
				// stretches to 2x height while fading.
				GUIUtility.ScaleAroundPivot(new Vector2(1f + (1f - fStunEffectTime_) * 0.25f, 1f + (1f - fStunEffectTime_) * 1f), rect.center);
				GUI.DrawTexture(rect, pStunGauge_);
				
				GUI.color = o;
				}
				GUI.matrix = mat;
			}
		} else {
			GUI.DrawTexture(cStunGaugeBGRect_, pStunGaugeBG_);
			
			Rect rect = cStunGaugeRect_;
			// The player's gauge uses the smoothed value from update rather than the raw gauge.
			float fFillRate = fCurrStunGauge_;
			GUI.DrawTextureWithTexCoords(new Rect(rect.x, rect.y, rect.width * fFillRate, rect.height), pStunGauge_, new Rect(0, 0, fFillRate, 1));
			
			mat = GUI.matrix;
			if (!bScaling) {
			Color o = GUI.color;
			
			if (PlayerManager.shared.fStunGauge_.fViewValue >= 1f) {
				GUI.color *= new Color(1f, 1f, 1f, fStunFullEffectTime_);
				
				// The full-gauge pulse grows to 1.2x width and 1.8x height as fStunFullEffectTime_
				// drops toward 0.
				GUIUtility.ScaleAroundPivot(new Vector2(1f + (1f - fStunFullEffectTime_) * 0.2f, 1f + (1f - fStunFullEffectTime_) * 0.8f), rect.center);
				GUI.DrawTexture(rect, pStunGauge_);
			}
			
			GUI.color = o;
			}
			GUI.matrix = mat;
		}
		
		if (fRage2Timer_ > 0f) {
			drawRage2();
		}
		
		if (fRage4Timer_ > 0f) {
			drawRage4();
		}
		//--
		
		//-- Damage. ---------------------------------------------
		Color o2 = GUI.color;

		// GUI.depth is set before the damage effects are drawn.
		GUI.depth = 4;
		FishingManager.shared.pDamageEffects_.draw();

		GUI.color = o2;
		// The fighting hand is drawn last so it covers the rest of the HUD.
		if (PlayerManager.shared.willShowTutorialFightingHand()) {
			drawHandFighting();
		}
	}
	
	//-- Rage. -----------------------------------------------
	private void drawRage2() {
		// The mark sits at -170 + 470 * (1 - fRage2Tension_ / 100) units from centre; a value of
		// 30 gives -170 + 329 = 159.
		float fRate = 1f - CurrBait.shared.pFish_.data.fRage2Tension_ * 0.01f;
		cMarkRect_.x = Screen.width * 0.5f + GUIManager.GetX(-170f + 470f * fRate, Anchor.eUL);
		
		GUI.DrawTexture(cMarkRect_, pRage2Mark_);
		
		// Scale runs from 1 to 2 every half second of the timer while alpha 2 - scale falls from 1
		// to 0; a timer of 1.2 gives 1.2 % 0.5 = 0.2, scale 1.6 and alpha 0.4.
		float fScale = 1f + (0.5f - fRage2Timer_ % 0.5f) * 2f;
		
		Color o = GUI.color;
		GUI.color *= new Color(1f, 1f, 1f, 2f - fScale);
		
		Matrix4x4 mat = GUI.matrix;
		GUIUtility.ScaleAroundPivot(new Vector2(fScale, fScale), cMarkRect_.center);
		GUI.DrawTexture(cMarkRect_, pRage2Mark_);
		GUI.matrix = mat;
		
		GUI.color = o;
	}
	
	/// <summary>
	/// Same pulsing mark as drawRage2, but placed from the negated rage 4 tension.
	/// </summary>
	private void drawRage4() {
		float fRate = -CurrBait.shared.pFish_.data.fRage4Tension_ * 0.01f;
		// Offset is -170 + 470 * (-fRage4Tension_ / 100); a value of 20 gives -170 - 94 = -264
		// units from centre.
		cMarkRect_.x = Screen.width * 0.5f - GUIManager.GetX(170f, Anchor.eUL) + GUIManager.GetX(470f * fRate, Anchor.eUL);
		
		GUI.DrawTexture(cMarkRect_, pRage4Mark_);
		
		float fScale = 1f + (0.5f - fRage4Timer_ % 0.5f) * 2f;
		
		Color o = GUI.color;
		GUI.color *= new Color(1f, 1f, 1f, 2f - fScale);
		
		Matrix4x4 mat = GUI.matrix;
		GUIUtility.ScaleAroundPivot(new Vector2(fScale, fScale), cMarkRect_.center);
		GUI.DrawTexture(cMarkRect_, pRage4Mark_);
		GUI.matrix = mat;
		
		GUI.color = o;
	}
	
	//-- Scaling. --------------------------------------------
	private void drawScalingFightingUI() {
		// During the first second of the result the fighting UI fades from opaque to transparent
		// while growing from 1x to 2x around the screen centre.
		if (fResultStateTime_ <= 1f) {
			GUI.color *= new Color(1f, 1f, 1f, 1f - fResultStateTime_);
			
			Matrix4x4 mat = GUI.matrix;
			float fRealScale = 1f + fResultStateTime_;
			
			GUIUtility.ScaleAroundPivot(new Vector2(fRealScale, fRealScale), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
			drawFightingUI(true);
			
			GUI.matrix = mat;
		}
	}
	//--
	
	private void drawBackOffUI() {
		// Back-off variant of the fighting HUD without stun, rage or hand layers, with a blue reel
		// circle, smaller time digits, a large distance readout and the fish-run text.
		GUI.DrawTexture(rHPBG_, pHPBG_);
		
		//-- Distance & HP. --------------------------------------
		if (CurrBait.shared.pFish_ != null) {
			float fHPBackRate = CurrBait.shared.pFish_.normalizedBackHP;
			
			rHPBackGuageBG_.width = GUIManager.GetX(446.4f * fHPBackRate, Anchor.eUL);
			
			GUI.DrawTextureWithTexCoords(rHPBackGuageBG_, pHPBackGauge_, new Rect(0, 0, fHPBackRate, 1));
			
			float fHPRate = CurrBait.shared.pFish_.normalizedHP;
			
			rHPGuageBG_.width = GUIManager.GetX(446.4f * fHPRate, Anchor.eUL);
			
			GUI.DrawTextureWithTexCoords(rHPGuageBG_, pHPGauge_, new Rect(0, 0, fHPRate, 1));
		}
		
		float fDistRate = Mathf.Min(1f, CurrBait.shared.pFish_.fCurrDist_ / CurrRod.shared.pReel_.maxLineLengthView);
		
		float fLineWidth = 432f * fDistRate;
		rLineReel_.width = GUIManager.GetX(fLineWidth, Anchor.eUL);
		rDistancePoint_.x = Screen.width * 0.5f + GUIManager.GetX(-149.4f + fLineWidth, Anchor.eUL);
		rLineReelBG_.x = Screen.width * 0.5f + GUIManager.GetX(-131.4f + fLineWidth, Anchor.eUL);
		rDistNumber_.x = Screen.width * 0.5f + GUIManager.GetX(-131.4f + fLineWidth + 22.5f, Anchor.eUL);
		
		GUI.DrawTextureWithTexCoords(rLineReel_, pLineReel_, new Rect(0, 0, fDistRate, 1));
		GUI.DrawTexture(rDistancePoint_, pDistancePoint_);		
		GUI.DrawTexture(rLineReelBG_, pLineReelBG_);
		
		GUIManager.DrawDecimalPostfix(rDistNumber_, TextAlignment.Left, unchecked((int)(CurrBait.shared.pFish_.fCurrDist_)), pTexDistNumber_, vOriginalTexSize_, vDrawSize_, vPostFixSize_, 2.7f);
		//--
		
		//--
		GUI.DrawTexture(rReelBG_, pReelCircleBlue_);
		
		Matrix4x4 mat = GUI.matrix;
		GUIUtility.RotateAroundPivot(fReelAngle_, rReelBG_.center);
		
		GUI.DrawTexture(rReelBG_, pReelHandle_);
		GUI.DrawTexture(rReelBG_, CurrRod.shared.isWinding ? pReelClock_ : pReelCounterClock_);
		
		GUI.matrix = mat;
		
		// Smaller digits than in the fighting layout: 45 x 45 with a 10.8 spacing argument.
		GUIManager.DrawDecimal(rFishingTime_, TextAlignment.Center, (int)FishingManager.shared.fFishingTime_, pFishingTime_, new Vector2(45f, 45f), 10.8f);
		
		
		//-- Tension. --------------------------------------------
		GUI.DrawTexture(rTensionGauge_, pTensionGauge_);
		
		if (CurrRod.shared != null && CurrRod.shared.pLine_ != null) {
			fTension_ = CurrRod.shared.pLine_.getNormalizedTension();
			
			rTensionPointBG_.x = Screen.width * 0.5f + GUIManager.GetX(-176.4f + 423f * fTension_, Anchor.eUL);
			
			if (CurrRod.shared.pLine_.iTensionGrade_ == 0) {
				mat = GUI.matrix;
				GUIUtility.RotateAroundPivot(Time.timeSinceLevelLoad * -100f, rTensionPointBG_.center);
				GUI.DrawTexture(rTensionPointBG_, pTensionLowPointBG_[0]);
				GUI.matrix = mat;
				
				GUIUtility.RotateAroundPivot(Time.timeSinceLevelLoad * 66.6f, rTensionPointBG_.center);
				GUI.DrawTexture(rTensionPointBG_, pTensionLowPointBG_[1]);
				GUI.matrix = mat;
				
				GUI.DrawTexture(rTensionPointBG_, pTensionLowPointBG_[2]);
			} else if (CurrRod.shared.pLine_.iTensionGrade_ == 3) {
				mat = GUI.matrix;
				GUIUtility.RotateAroundPivot(Time.timeSinceLevelLoad * -100f, rTensionPointBG_.center);
				GUI.DrawTexture(rTensionPointBG_, pTensionHighPointBG_[0]);
				GUI.matrix = mat;
				
				GUIUtility.RotateAroundPivot(Time.timeSinceLevelLoad * 66.6f, rTensionPointBG_.center);
				GUI.DrawTexture(rTensionPointBG_, pTensionHighPointBG_[1]);
				GUI.matrix = mat;
				
				GUI.DrawTexture(rTensionPointBG_, pTensionHighPointBG_[2]);
			}
			
			rTensionPoint_.x = Screen.width * 0.5f + GUIManager.GetX(-165.6f + 423f * fTension_, Anchor.eUL);
			GUI.DrawTexture(rTensionPoint_, pTensionPoint_[CurrRod.shared.pLine_.iTensionGrade_]);
		}
		//--
		
		//-- Damage. ---------------------------------------------
		Color o2 = GUI.color;

		GUI.depth = 4;
		FishingManager.shared.pDamageEffects_.draw();
		
		GUI.color = o2;
		//--

		GUIManager.DrawDecimalPostfix(GUIManager.GetRectAResize(-150, 200f, 300f, 70f, Anchor.eUC), TextAlignment.Center, unchecked((int)CurrBait.shared.pFish_.fCurrDist_), pTexDistNumber_, new Vector2(554, 70), new Vector2(48, 70), new Vector2(74, 70), 3f);
		// The fish-run text is drawn after the large distance number, so it appears on top of it.
		GUI.DrawTexture(rBackOff_, pBackOff_);
	}
	
	/// <summary>
	/// Landing gauge and countdown: the gauge width follows the fish's landing HP percentage and
	/// the timer is shown as ones, a decimal point, tenths and hundredths.
	/// </summary>
	public void drawLandingUI() {
		GUI.DrawTexture(GUIManager.GetRectAResize(-278f, -61f, 556, 122, Anchor.eMC), pLandingBG_);
		
		if (CurrBait.shared != null && CurrBait.shared.pFish_ != null){
			// fLandingHP_ is a percentage, so 75 gives a 456 * 0.75 = 342-unit bar with its
			// texture cropped to match.
			float fHPRate = CurrBait.shared.pFish_.fLandingHP_ * 0.01f;
			
			Rect rect = GUIManager.GetRectAResize(-222f, 26f, 456f * fHPRate, 30f, Anchor.eMC);
			GUI.DrawTextureWithTexCoords(rect, pLandingGauge_, new Rect(0, 0, fHPRate, 1));
			
			//--
			float fTimer = Mathf.Clamp(CurrBait.shared.pFish_.fLandingTimer_, 0f, FishingManager.shared.fLandingTime_);
			
			// The timer is clamped to [0, landing time]; 2.5 s yields digits 2, 5 and 0, and only
			// the ones digit of whole seconds is shown.
			int iTimeRatio0 = (int)(fTimer % 10f),
			iTimeRatio1 = (int)((fTimer * 10f) % 10f),
			iTimeRatio2 = (int)((fTimer * 100f) % 10f);
			
			// The digit strip holds 11 equal frames; frames 0..9 are digits and frame 10, drawn at
			// x = -22, is the separator.
			float fHalf = 1f / 11f;
			
			GUI.DrawTextureWithTexCoords(GUIManager.GetRectAResize(-60f, -26f, 38f, 42f, Anchor.eMC), pLandingTime_, new Rect(fHalf * iTimeRatio0, 0f, fHalf, 1));
			GUI.DrawTextureWithTexCoords(GUIManager.GetRectAResize(-22f, -26f, 38f, 42f, Anchor.eMC), pLandingTime_, new Rect(fHalf * 10, 0f, fHalf, 1));
			GUI.DrawTextureWithTexCoords(GUIManager.GetRectAResize(-12f, -26f, 38f, 42f, Anchor.eMC), pLandingTime_, new Rect(fHalf * iTimeRatio1, 0f, fHalf, 1));
			GUI.DrawTextureWithTexCoords(GUIManager.GetRectAResize(+24f, -26f, 38f, 42f, Anchor.eMC), pLandingTime_, new Rect(fHalf * iTimeRatio2, 0f, fHalf, 1));
		}
	}
	
	/// <summary>
	/// Same landing display driven by the tutorial popup's HP and timer, without requiring a
	/// current fish.
	/// </summary>
	public void drawLandingUIForTutorial() {
		GUI.DrawTexture(GUIManager.GetRectAResize(-278f, -61f, 556, 122, Anchor.eMC), pLandingBG_);
		
			float fHPRate = TutorialLandingPopupScene.fLandingHP_ * 0.01f;
			
			Rect rect = GUIManager.GetRectAResize(-222f, 26f, 456f * fHPRate, 30f, Anchor.eMC);
			GUI.DrawTextureWithTexCoords(rect, pLandingGauge_, new Rect(0, 0, fHPRate, 1));
			
			//--
			float fTimer = Mathf.Clamp(TutorialLandingPopupScene.fLandingTimer_, 0f, FishingManager.shared.fLandingTime_);
			
			int iTimeRatio0 = (int)(fTimer % 10f),
			iTimeRatio1 = (int)((fTimer * 10f) % 10f),
			iTimeRatio2 = (int)((fTimer * 100f) % 10f);
			
			float fHalf = 1f / 11f;
			
			GUI.DrawTextureWithTexCoords(GUIManager.GetRectAResize(-60f, -26f, 38f, 42f, Anchor.eMC), pLandingTime_, new Rect(fHalf * iTimeRatio0, 0f, fHalf, 1));
			GUI.DrawTextureWithTexCoords(GUIManager.GetRectAResize(-22f, -26f, 38f, 42f, Anchor.eMC), pLandingTime_, new Rect(fHalf * 10, 0f, fHalf, 1));
			GUI.DrawTextureWithTexCoords(GUIManager.GetRectAResize(-12f, -26f, 38f, 42f, Anchor.eMC), pLandingTime_, new Rect(fHalf * iTimeRatio1, 0f, fHalf, 1));
			GUI.DrawTextureWithTexCoords(GUIManager.GetRectAResize(+24f, -26f, 38f, 42f, Anchor.eMC), pLandingTime_, new Rect(fHalf * iTimeRatio2, 0f, fHalf, 1));
	}
	
	/// <summary>
	/// Adds a floating text line, placing it below the last one still in the list if that line ends
	/// lower than the default position.
	/// </summary>
	public void addEffectString(string sStr) {
		Rect rRect = GUIManager.GetRectAResize(-350, -200, 700, 50, Anchor.eMC);
		
		if (pEffectStrings_.count > 0) {
			EffectString pLastString = (EffectString)pEffectStrings_.last;
			
			// The new line starts at the last line's bottom edge, so consecutive lines stack
			// without overlapping.
			rRect.y = Mathf.Max(rRect.y, pLastString.cRect_.y + pLastString.cRect_.height);
		}
		
		pEffectStrings_.add(new EffectString(sStr, rRect, pPotionEffect_));
	}
	
	/// <summary>
	/// Must be called before entering eSuccess, because update only accumulates fResultStateTime_
	/// and the result animation stops after 1 second.
	/// </summary>
	public void initResultState() {
		fResultStateTime_ = 0f;
	}
	#endregion
	
	/// <summary>
	/// Colour tags depend on fish grade.
	/// </summary>
	public void setRetryFishName(Fish pFish) {
		// Builds the label as the localized size, a space, an opening colour tag chosen by fish
		// grade, the localized fish name and a closing tag.
		sRetryFish_ = GUIManager.GetText(pFish.iFishSize_.ToString()) + " ";
		
		if (pFish.data.iFishGrade_ == FishGrade.eNormal) {
			sRetryFish_ += "<color=#ffffffff>";
		} else if (pFish.data.iFishGrade_ == FishGrade.eHard) {
			sRetryFish_ += "<color=#96ffffff>";
		} else if (pFish.data.iFishGrade_ == FishGrade.eSemiBoss) {
			sRetryFish_ += "<color=#00c6ffff>";
		} else if (pFish.data.iFishGrade_ == FishGrade.eBoss) {
			sRetryFish_ += "<color=#b933ffff>";
		} else if (pFish.data.iFishGrade_ == FishGrade.eRare) {
			sRetryFish_ += "<color=#ff8a00ff>";
		} else if (pFish.data.iFishGrade_ == FishGrade.eEvent) {
			// Event fish use the tag string supplied by GUIManager.
			sRetryFish_ += GUIManager.cEventFish;
		}
		
		sRetryFish_ += GUIManager.GetText(pFish.data.sName_);
		sRetryFish_ += "</color>";
	}
	
	public void showStunEffect() {
		// Starts the stun flash at full strength; update eases it back to 0 at rate 3.
		fStunEffectTime_ = 1f;
	}
	/// <summary>
	/// Appends one entry to sFightingInfo_ per 0.2 s tick, by priority: the used potion's letter,
	/// then the counter value, then "1" if the screen was touched, otherwise "0". Only the chosen
	/// source is cleared, so a lower-priority flag is written on a later tick; a potion use and a
	/// touch in one tick give "s" now and "1" next.
	/// </summary>
	public void updateFishingInfoStack()
	{
	    if (sPotionUsedInfo_ != string.Empty)
		{
		    sFightingInfo_ += sPotionUsedInfo_;
			sPotionUsedInfo_ = string.Empty;
	    }
		else if (iCounterInfo_ != (int)0)
		{
		// The counter value is appended as its decimal text, so values of 10 or more add more than
		// one character.
		sFightingInfo_ += iCounterInfo_;
		iCounterInfo_ = (int)0;
		
		}
		else if (iDamageToFish_ != (int)0)
		{
		    sFightingInfo_ += "1";
			iDamageToFish_ = (int)0;
		}
		else{
		sFightingInfo_ += "0";
		}
		
		
		
	}
	
	/// <summary>
	/// Stores a strong ripple request; a second call before the next update replaces the position,
	/// colour and acceleration.
	/// </summary>
	public void willAddStrongTouchEffect(Vector2 vPos, Color cColor,float fAccel) {
		bWillAddStrongTouchEffect_ = true;
		vTouchEffectPosStrong_ = vPos;
		cTouchEffectColor_ = cColor;
		fTouchEffectAccel_ = fAccel;
	}
	/// <summary>
	/// Stores a normal ripple request; only the last position given before the next update is used.
	/// </summary>
	public void willAddTouchEffect(Vector2 vPos) {
		bWillAddTouchEffect_ = true;
		vTouchEffectPos_ = vPos;
	}
	
	/// <summary>
	/// Called once per update: creates at most one ripple of each kind from the pending requests
	/// and clears the flags.
	/// </summary>
	private void checkTouchEffect() {
		if (bWillAddTouchEffect_) {
			addTouchEffect(vTouchEffectPos_);
			bWillAddTouchEffect_ = false;
		}
		
		if (bWillAddStrongTouchEffect_) {
			addTouchEffect(vTouchEffectPosStrong_, cTouchEffectColor_, fTouchEffectAccel_);					
			bWillAddStrongTouchEffect_ = false;
		}
	}
	
	/// <summary>
	/// Default ripple using the shared touch texture.
	/// </summary>
	private void addTouchEffect(Vector2 vPos) {
		pTouchEffects_.add(new TouchEffect(vPos, pTouchEffect_));
	}
	
	/// <summary>
	/// Coloured ripple whose motion is scaled by fAccel; the drawing code passes 2 with blue.
	/// </summary>
	private void addTouchEffect(Vector2 vPos, Color cColor, float fAccel) {
		pTouchEffects_.add(new TouchEffect(vPos, pTouchEffect_, cColor, fAccel));
	}
	
	/// <summary>
	/// Removes all live touch ripples; pending requests are left untouched.
	/// </summary>
	public void clearTouchEffect() {
		pTouchEffects_.clear();
	}
}
