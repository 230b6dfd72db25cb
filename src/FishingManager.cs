/*
 * Runs one fishing session as a state machine that lives across scene loads. The session starts
 * only after three outside signals arrive and the gate flag is set. After that, update() does the
 * per-frame work for the current FishingState, and setState() runs the entry work for a new state:
 * effects, sounds, character poses and popups. Every failure goes to eRunaway, and the reason is
 * written to FailedPopupScene first. Outside tutorial states, a fixed tick drives the bait and rod
 * and limits how often damage numbers appear. parseFishingDatas must fill pHookDatas_ and the
 * other tuning values before any cast reaches eHooking.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

public class FishingManager : MonoBehaviour
{
#region Singletone.
	/// <summary>
	/// Set by the first Awake that finds it empty; other components reach the manager through this.
	/// </summary>
	public static FishingManager	shared;
#endregion
#region Public Members.
	/// <summary>
	/// Several checks compare this by enum order (eCasting..eTensionTutorial,
	/// eEnter..eTensionTutorial), so reordering FishingState members changes pausing and isFishing.
	/// </summary>
	public FishingState			iState_;	//Game State.
	/// <summary>
	/// Tick accumulator used in update; reset to zero when entering eHooking, eFighting and
	/// eFightingTutorial.
	/// </summary>
	public float				fTimer_; //timer.
	/// <summary>
	/// Base fishing time in seconds; parseFishingDatas replaces it with the XML "time" value.
	/// </summary>
	public float				fInitFishingTime_ = 60.0f;
	/// <summary>
	/// initTime sets this and fFishingTime_ together; only fFishingTime_ counts down, in
	/// updateTime.
	/// </summary>
	public float				fTotalFishingTime_ = 60.0f;
	public float				fFishingTime_ = 60.0f;//current fishing Time.
	/// <summary>
	/// Pause budget copied into fPauseTime_ each time the state enters eStandby.
	/// </summary>
	public float				fInitPauseTime_ = 60.0f;
	/// <summary>
	/// Drained by Update while paused and by updatePausedTime.
	/// </summary>
	public float				fPauseTime_ = 60.0f;
	/// <summary>
	/// Cleared when a pause begins and set once updatePausedTime has subtracted time.
	/// </summary>
	public bool					bUpdatePausedTime_;
	
	/// <summary>
	/// Floating damage numbers; advanced every non-tutorial frame and emptied on eStandby and by
	/// clearManager.
	/// </summary>
	public Creep				pDamageEffects_		= new Creep();
	
	/// <summary>
	/// Picks which ending routine update runs in eSuccess; set when entering eSuccess.
	/// </summary>
	public CharacterState		iEnding_			= CharacterState.eEnding1;
#endregion
#region Private Members.
	//Preparing.
	private bool				bNeedToPrepare_;
	/// <summary>
	/// Together with bNeedToPrepare_ and bFishingSceneLoaded_, this must be true before update
	/// calls prepareFishing.
	/// </summary>
	private bool				bReadyToPrepare_;
	/// <summary>
	/// True from prepareFishing until finishingFishing; while false, update does nothing but check
	/// the gate.
	/// </summary>
	private bool				bPrepared_;
	/// <summary>
	/// Cleared by finishingFishing, so the next session must report its scene load again.
	/// </summary>
	private bool				bFishingSceneLoaded_;
	
	//GC
	private List<GarbageData>	pGs					= new List<GarbageData>();
#endregion
#region Public Members.
	//Hooking.
	public List<List<HookPattern>> pHookDatas_;
	/// <summary>
	/// Set by hookSuccessProcess; while false in eHooking, the pattern keeps advancing and taps are
	/// read.
	/// </summary>
	public bool					bHookSuccess_;
	/// <summary>
	/// Pattern picked from pHookDatas_ on entering eHooking.
	/// </summary>
	public HookPattern			pHookData_;
	/// <summary>
	/// Current pattern value. 0 turns a tap into a miss. Any other value is a hit and is used as
	/// iHookState_ - 1 into fHookingMulti_, so hits must be 1..5.
	/// </summary>
	public int					iHookState_;
	
	//damage.
	public float[]				pHookOffset_;
	
	/// <summary>
	/// Cycle length for normal damage numbers, read from the XML tick "damage" attribute.
	/// </summary>
	public int					iDamageShowTick_;
	/// <summary>
	/// Counts down once per tick and wraps to iDamageShowTick_ - 1. With a length of 3 it runs
	/// 2,1,0,2,…, so addDamageEffect accepts numbers during one tick in three. With a length of 0
	/// it stays at -1 and never reaches 0.
	/// </summary>
	public int					iCurrDamageShowTick_;
	
	//Ending.
	private bool				bResultPopupAdded_;
	/// <summary>
	/// Ending phase flags; all are reset on entering eSuccess.
	/// </summary>
	public bool					bCut1Played_;
	public bool					bCut2Played_;
	/// <summary>
	/// Time spent in the current ending phase; reset on entering eSuccess and after the first cut.
	/// </summary>
	private float				fEndingTimer_;
	
	//wheel.
	public int					iCounterSuccess_;
	public int					iCounterFailed_;
	
	/// <summary>
	/// These and iCounterSuccess_ are zeroed on entering eStandby.
	/// </summary>
	public int					iRageCancelSucess_;
	public int					iRageCancelFailed_;
	public int					iStunSuccess_;
	
	/// <summary>
	/// Last looping line sound started; eSFXMAX means none, so the next updateLineSound starts a
	/// loop.
	/// </summary>
	private SFXKey				iPrevLineSound_		= SFXKey.eSFXMAX;
#endregion
#region Wheel
	/// <summary>
	/// Filled from the XML counter attributes in the order up, side, down, side.
	/// </summary>
	public int[]				iCounterCondition_	= new int[]{5, 15, 5, 15};
	
	/// <summary>
	/// Warning length before rage; copied into fCurrWillRageTime_ only for the eStrUp and eDefence
	/// rage kinds.
	/// </summary>
	public float				fWillRageTime_		= 2.0f;	//Will enter Rage to Rage.
	/// <summary>
	/// Counts down in eWillRage; when it drops below zero the state becomes eRage.
	/// </summary>
	public float				fCurrWillRageTime_	= 2.0f;

	/// <summary>
	/// Read from the XML casting "dist" vector.
	/// </summary>
	public Vector2				vCastingDistance_;
#endregion


#region Landing
	//landing.
	public float				fLandingTime_		= 5.0f;
	/// <summary>
	/// The landing values here are overwritten from the XML landing node.
	/// </summary>
	public float				fLandingGaugeDelta_	= 2.0f;
	public float				fLandingFishHP_		= 10.0f;
	public float				fLandingLineLength_	= 5.0f;
	public float				fLandingWindingMove_= 0.5f;
	public float				fLandingReleaseMove_= 0.1f;
	/// <summary>
	/// Stored as a fraction: XML "hpmin" is a percentage times 0.01, so 10 becomes 0.1.
	/// </summary>
	public float				fHPMin_				= 0.1f;
	

	//result.
	public float				fMinDist_			= 10.0f;
	
	//user config.
	public int					iCounterMinLevel_	= 4;
	/// <summary>
	/// Read from the XML rage "minlevel"; the counter minimum comes from the counter node.
	/// </summary>
	public int					iRageMinLevel_		= 6;
	
	/// <summary>
	/// Read from the XML stun node, like the stun values below.
	/// </summary>
	public Vector4				vStunGaugePerTick_	= new Vector4(0,0,0,0.1f);
	public float				fStunDamageMulti_	= 3.0f;
	public float				fStunTime_			= 2.5f;
	public float				fTentionMultiOnStun_= 0.5f;
	public float				fDamageMultiOnStun_	= 2.0f;

#endregion
	
	/// <summary>
	/// While true, Update skips all game logic and only drains fPauseTime_.
	/// </summary>
	public bool					bPaused_;
	

	/// <summary>
	/// Keeps one manager across scenes: the first instance survives loads, and any later copy is
	/// destroyed at once.
	/// </summary>
	private void Awake()
	{
		if(shared == null)
		{
			shared = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	void Start()
	{
		// Fills pGs through GarbageData before any fishing starts.
		GarbageData.AllocGarbageList(ref pGs);
		pHookOffset_		= new float[6]{-537, -473, -332, -150, -60, 20}; //NEW
		
		// eInit does nothing in update or setState; the session waits for the preparation gate.
		iState_ = FishingState.eInit;
	}
	
	/// <summary>
	/// Static entry that does nothing when no manager exists yet.
	/// </summary>
	static public void ClearManager()
	{
		if(shared != null)
		{
			shared.clearManager();
		}
	}
	
	/// <summary>
	/// After this runs, pHookDatas_ is null, so parseFishingDatas must run again before the next
	/// eHooking.
	/// </summary>
	void clearManager()
	{
		pDamageEffects_.clear();

		if(pHookDatas_ != null)
		{
			foreach(List<HookPattern> l in pHookDatas_)
			{
				l.Clear();
			}
			pHookDatas_.Clear();
			pHookDatas_ = null;
		}

		iState_				= FishingState.eInit;
	}
	
	/// <summary>
	/// One of the three preparation signals that update checks while not prepared.
	/// </summary>
	public void setNeedToPrepare()
	{
		bNeedToPrepare_ = true;
	}
	
	public void setReadyToPrepare()
	{
		bReadyToPrepare_ = true;
	}
	
	public void setFishingSceneLoaded()
	{
		bFishingSceneLoaded_ = true;
	}
	
	/// <summary>
	/// Called only from update once every gate flag is set; a second call is logged and ignored.
	/// </summary>
	private void prepareFishing()
	{
		if(bPrepared_ == true)
		{
			Log.Print("try to prepare more than once!!!!!");
			return;
		}
		
		// Falls back to area 1 when no area is selected, so the eStandby entry can read the area's
		// BGM and ambient sound.
		if(Ex.IsDataNull(AreaManager.pCurrArea_) == true)
		{
			AreaManager.SetArea(1);
		}
		
		// Enters eEnter through setState so its entry actions (camera, rod, character pose) run.
		setState(FishingState.eEnter);
		bPrepared_ = true;
	}


	
	//Wheel
	public float				fTick_				= 0.2f;
	/// <summary>
	/// Hooking wait range, read from the XML hooking "waiting" pair.
	/// </summary>
	public float				fMinHookingTime_	= 3.0f;
	public float				fMaxHookingTime_	= 10.0f;
	
	/// <summary>
	/// Adds the player's time bonus and, when a line is equipped, its fishing time. For example, 60
	/// + 5 + 10 gives 75 seconds. Called on entering eHooking.
	/// </summary>
	public void initTime()
	{
		if(Ex.IsContentNull(PlayerManager.shared.pLine_) == false)
		{
			fFishingTime_ = fTotalFishingTime_ = fInitFishingTime_
			+ PlayerManager.shared.fTimeAdv_.fRealValue
			+ PlayerManager.shared.pLine_.fishingTime;
		}
		else
		{
			fFishingTime_ = fTotalFishingTime_ = fInitFishingTime_
			+ PlayerManager.shared.fTimeAdv_.fRealValue;
		}
	}
	
	//Wheel.
	public float[]				fHookingMulti_; //hooking result line hp multiply.	

	//Finished.
	private void finishingFishing()
	{
		// A session can only be finished once per preparation; extra calls are logged and ignored.
		if(bPrepared_ == false)
		{
			Log.Print("aleardy finished!!!!!");
			return;
		}
		
		// Assigned directly rather than through setState, so no eStandby entry actions run here.
		iState_ = FishingState.eStandby;
		
		// Clearing these closes the preparation gate; bReadyToPrepare_ stays set for the next
		// session.
		bNeedToPrepare_ = false;
		bPrepared_ = false;
		
		PlayerManager.shared.cancelRetryFish();

		CharacterManager.shared.setState(CharacterState.eHidden);
		bFishingSceneLoaded_ = false;
	}
	
	/// <summary>
	/// Finishes the session, hides effects, clears the area, releases fishing sounds and unloads
	/// unused assets before loading the lobby level.
	/// </summary>
	public void backToLobby()
	{
		finishingFishing();
		
		EffectManager.shared.hideAllEffect();

		AreaManager.ClearEnvironment();
		
		SFXManager.shared.releaseFishingSounds();
		
		Resources.UnloadUnusedAssets();
		
		Application.LoadLevel("CPMW");

		// For areas that need downloading, also drops that area's and the common fishing asset
		// bundles.
		if(AreaManager.pCurrArea_.bNeedDown_ == true)
		{
			DataManager.shared.removeAssetbundleForKey("fishing_" + AreaManager.pCurrArea_.sName_);
			DataManager.shared.removeAssetbundleForKey("fishing_common");
		}
	}
	
	//wheel.

	public void cancelCasting()
	{
		// Re-runs the full eStandby entry, which resets the rod, bait, camera and round counters.
		setState(FishingState.eStandby);
	}
	
	public void showHookNow()
	{
		// The effect name depends on the character: "_myoung" for eMyoung and "_poong" for any
		// other type.
		string sName = "hook_now" + ((PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)?"_myoung":"_poong");
		// Shows the effect only if it is not already showing, so calling this every frame does not
		// restart it.
		if(EffectManager.shared.isShowingEffect(sName) == false)
		{
			EffectManager.shared.showEffect(sName);
		}
	}
	
	public void hideHookNow()
	{
		string sName = "hook_now" + ((PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)?"_myoung":"_poong");
		if(EffectManager.shared.isShowingEffect(sName) == true)
		{
			EffectManager.shared.hideEffect(sName);
		}
	}

	/// <summary>
	/// Drives the game with TimeManager.deltaTime; while paused, only the pause budget moves.
	/// </summary>
	void Update()
	{
		if(bPaused_ == true)
		{
			fPauseTime_ -= TimeManager.deltaTime;
			return;
		}
		
		update(TimeManager.deltaTime);
	}
	
	/// <summary>
	/// Public so other code can step the session with its own delta.
	/// </summary>
	public void update(float fDeltaTime)
	{
		//Preparing.
		if(bPrepared_ == false)
		{
			// All three signals must be present; update returns after this check even when it
			// prepares, so state work begins on the next frame.
			if(bNeedToPrepare_ == true && bReadyToPrepare_ == true && bFishingSceneLoaded_ == true)
			{
				prepareFishing();
			}
			
			return;
		}
		
		// Set by tutorial states: those frames skip the tick, bait and rod updates and the damage
		// effects.
		bool	bNoWheel = false;
		switch(iState_)
		{
			case FishingState.eInit:
			{
				break;
			}
			case FishingState.eEnter:
			{
				break;
			}
			case FishingState.eStandby:
			{
				break;
			}
			case FishingState.eCasting:
			{
				break;
			}
			case FishingState.eFlying:
			{
				break;
			}
			case FishingState.eWaiting:
			{
				break;
			}
			case FishingState.eHookingTutorial:
			{
				bNoWheel = true;
				break;
			}
			case FishingState.eHooking:
			{
				// Advances the hook pattern until the player hooks. A false return means the
				// pattern ran out, which counts as a hooking timeout and leads to runaway.
				if(bHookSuccess_ == false)
				{
					if(pHookData_.update(fDeltaTime, false) == false)
					{
						hideHookNow();
						SFXManager.shared.play(SFXKey.eHookingFailed);
						FailedPopupScene.iCause_ = CauseOfFailure.eHookingTimeout;
						setState(FishingState.eRunaway);
					}

					// Read even after a timeout switched states; it only feeds the tap check
					// below, which requires eHooking.
					iHookState_ = pHookData_.pPatterns_[pHookData_.iCurr_];
				}

				// Only a touch that began this frame counts. The state check stops a tap from
				// acting in the same frame a timeout ended hooking.
				if(bHookSuccess_ == false && iState_ == FishingState.eHooking && InputManager.GetTouchCount() > 0
					&& InputManager.GetTouchPhase(0) == TouchPhase.Began)
				{
					// During treasure tutorial hooking, taps are ignored unless the pattern shows
					// 5.
					if(PlayerManager.shared.isTreasureTutorialHooking() == false || iHookState_ == 5)
					{
						hideHookNow();
						// A hit on 0 is a miss and ends in runaway with cause eHookingNone.
						if(iHookState_ == 0)
						{
							SFXManager.shared.play(SFXKey.eHookingFailed);
							FailedPopupScene.iCause_ = CauseOfFailure.eHookingNone;
							setState(FishingState.eRunaway);
						}
						else
						{
							hookSuccessProcess();
						}
					}
				}

				break;
			}
			case FishingState.eFightingTutorial:
			{
				bNoWheel = true;
				
				break;
			}
			case FishingState.ePotionTutorial:
			{
				bNoWheel = true;
				
				break;
			}
			case FishingState.eTensionTutorial:
			{
				bNoWheel = true;
				
				break;
			}
			case FishingState.eFighting:
			{
				// Combat states all advance potion cooldowns, the line sound and the fishing
				// clock; running out of time cuts the line and ends in runaway.
				PlayerManager.shared.updatePotionCoolingTime();
				
				updateLineSound();
				
				if(updateTime(fDeltaTime) == false)
				{
					SFXManager.shared.play(SFXKey.eFishingCut);
					FailedPopupScene.iCause_ = CauseOfFailure.eFishingTimeout;
					setState(FishingState.eRunaway);
				}

				break;
			}
			case FishingState.eCounterTutorial:
			{
				bNoWheel = true;
				break;
			}
			case FishingState.eCounterStunned:
			{
				PlayerManager.shared.updatePotionCoolingTime();

				updateLineSound();
						
				if(updateTime(fDeltaTime) == false)
				{
					SFXManager.shared.play(SFXKey.eFishingCut);
					FailedPopupScene.iCause_ = CauseOfFailure.eFishingTimeout;
					setState(FishingState.eRunaway);
				}

				break;
			}
			case FishingState.eStunTutorial:
			{
				bNoWheel = true;
				break;
			}
			case FishingState.eStunned:
			{
				PlayerManager.shared.updatePotionCoolingTime();
				
				updateLineSound();
						
				if(updateTime(fDeltaTime) == false)
				{
					SFXManager.shared.play(SFXKey.eFishingCut);
					FailedPopupScene.iCause_ = CauseOfFailure.eFishingTimeout;
					setState(FishingState.eRunaway);
				}

				break;
			}
			case FishingState.eRageTutorial:
			{
				bNoWheel = true;
				break;
			}
			case FishingState.eWillRage:
			{
				PlayerManager.shared.updatePotionCoolingTime();

				updateLineSound();
				
				// For example, a 2.0 s warning at 60 fps enters eRage after about 120 frames. The
				// clock below still runs in that same frame.
				fCurrWillRageTime_ -= fDeltaTime;
				if(fCurrWillRageTime_ < 0)
				{
					setState(FishingState.eRage);
				}
				
				if(updateTime(fDeltaTime) == false)
				{
					SFXManager.shared.play(SFXKey.eFishingCut);
					FailedPopupScene.iCause_ = CauseOfFailure.eFishingTimeout;
					setState(FishingState.eRunaway);
				}

				break;
			}
			case FishingState.eRage:
			{
				PlayerManager.shared.updatePotionCoolingTime();

				updateLineSound();
				
				if(updateTime(fDeltaTime) == false)
				{
					SFXManager.shared.play(SFXKey.eFishingCut);
					FailedPopupScene.iCause_ = CauseOfFailure.eFishingTimeout;
					setState(FishingState.eRunaway);
				}
				break;
			}
			case FishingState.eBackOff:
			{
				// Back-off only changes the line sound when the player stops winding.
				PlayerManager.shared.updatePotionCoolingTime();
				
				setBackOffLineSound();
				
				if(updateTime(fDeltaTime) == false)
				{
					SFXManager.shared.play(SFXKey.eFishingCut);
					FailedPopupScene.iCause_ = CauseOfFailure.eFishingTimeout;
					setState(FishingState.eRunaway);
				}

				break;
			}
			case FishingState.eLandingTutorial:
			{
				bNoWheel = true;
				break;
			}
			case FishingState.eLanding:
			{
				// Landing stops line sounds each frame and does not run the fishing clock.
				PlayerManager.shared.updatePotionCoolingTime();
				
				stopLineSounds();
				
				break;
			}
			case FishingState.eFightingTutorialEnding:
			{
				bNoWheel = true;
				break;
			}
			case FishingState.eSuccess:
			{
				// The ending waits for the fish download that the eSuccess entry may have started.
				if(DataManager.shared.didLocalDownloadComplete() == true)
				{
					if(iEnding_ == CharacterState.eEnding1)
						processEnding1(fDeltaTime);
					else if(iEnding_ == CharacterState.eEnding2)
						processEnding2(fDeltaTime);
				}
				
				break;
			}
			case FishingState.eRunaway:
			{
				break;
			}
			case FishingState.eLineSnapped:
			{
				break;
			}
			default:
			{
				break;
			}
		}
		
		if(bNoWheel == true)
		{
			return;
		}
		// At most one tick runs per frame. With fTick_ 0.2 and a 0.25 s frame, the accumulator
		// drops to 0.05 after one tick.
		fTimer_ += fDeltaTime;
		if(fTimer_ > fTick_)
		{
			fTimer_ -= fTick_;
			
			//update Bait / Gear
			CurrBait.shared.tickUpdate();
			CurrRod.shared.tickUpdate();

			iCurrDamageShowTick_--;
			if(iCurrDamageShowTick_ < 0)
				iCurrDamageShowTick_ = iDamageShowTick_ - 1;
		}
		
		// Damage numbers move every non-tutorial frame, not only on ticks.
		pDamageEffects_.update(fDeltaTime);

	}
	
	/// <summary>
	/// First phase: after 2 s, plays the ending cut, stops the reel, sets the success pose and
	/// result BGM, then resets the timer. Next, after 2 more s, adds the result popup once. Last,
	/// while the character is not zoomed in and the timer is past 1 s, calls zoomIn.
	/// </summary>
	private void processEnding1(float fDeltaTime)
	{
		if(bCut1Played_ == false)
		{
			fEndingTimer_ += fDeltaTime;
			if(fEndingTimer_ > 2.0f)
			{
				CharacterManager.shared.setState(iEnding_);
				CurrRod.shared.stopReelAni();
				CurrBait.shared.separatePongEffect();
				CurrBait.shared.setSuccess(iEnding_);
				// Hard fish get the second result track; all others get the first. Neither loops.
				if(CurrBait.shared.pFish_.bHard_ == true)
						BGMManager.shared.playBGM(BGMKey.eResult2, false);
					else
						BGMManager.shared.playBGM(BGMKey.eResult1, false);
				bCut1Played_ = true;
				fEndingTimer_ = 0.0f;
			}
		}
		else
		{
			if(bResultPopupAdded_ == false)
			{
				fEndingTimer_ += fDeltaTime;
				if(fEndingTimer_ > 2.0f)
				{
					SceneManager.shared.addPopup(SceneID.eResultPopup, false);
					bResultPopupAdded_ = true;
				}
			}
			else
			{
				if(CharacterManager.shared.bZoomIn_ == false)
				{
					fEndingTimer_ += fDeltaTime;
					if(fEndingTimer_ > 1.0f)
					{
						CharacterManager.shared.zoomIn();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same cut and popup timing as processEnding1, with no zoom step.
	/// </summary>
	private void processEnding2(float fDeltaTime)
	{
		if(bCut2Played_ == false)
		{
			fEndingTimer_ += fDeltaTime;
			if(fEndingTimer_ > 2.0f)
			{
				CharacterManager.shared.setState(iEnding_);
				CurrRod.shared.stopReelAni();
				CurrBait.shared.separatePongEffect();
				CurrBait.shared.setSuccess(iEnding_);
				if(CurrBait.shared.pFish_.bHard_ == true)
						BGMManager.shared.playBGM(BGMKey.eResult2, false);
					else
						BGMManager.shared.playBGM(BGMKey.eResult1, false);
				bCut1Played_ = true;
				fEndingTimer_ = 0.0f;
			}
		}
		else
		{
			if(bResultPopupAdded_ == false)
			{
				fEndingTimer_ += fDeltaTime;
				if(fEndingTimer_ > 2.0f)
				{
					SceneManager.shared.addPopup(SceneID.eResultPopup, false);
					bResultPopupAdded_ = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs on a successful tap. It plays feedback, sets the fish's HP from the hook grade, picks
	/// the fighting BGM and then chooses the next state.
	/// </summary>
	private void hookSuccessProcess()
	{
		// Outside the treasure tutorial, marks the hooking tip as shown.
		if(PlayerManager.shared.isTreasureTutorial() == false)
		{
			ConfigManager.shared.setHookingTipShown();
		}

		SFXManager.shared.play(SFXKey.eHookingSuccess);

		bHookSuccess_ = true;
		
		// Effects are named by hook state, such as "hooked_r_3"; states above 1 add an "_adv"
		// effect, and states 4 and up send a "hook_perfect" stat.
		EffectManager.shared.showEffect("hooked_r_" + iHookState_.ToString());
		
		if(iHookState_ > 1)
		{
			EffectManager.shared.showEffect("hooked_r_" + iHookState_.ToString() + "_adv");
		}

		if(iHookState_ >= 4)
		{
			StatManager.shared.sendStatInfo("hook_perfect", 1);
		}
		
		InputManager.Vibrate();
		
		// The hook state maps to a multiplier: state 3 uses fHookingMulti_[2].
		CurrBait.shared.pFish_.initHP(fHookingMulti_[iHookState_ - 1]);
		
		if(CurrBait.shared.pFish_.bHard_ == true)
				BGMManager.shared.playBGM(BGMKey.eFighting2, true);
			else
				BGMManager.shared.playBGM(BGMKey.eFighting1, true);
		
		BGMManager.shared.stopAmbientNow();

		// The first treasure-tutorial catch goes to the fighting tutorial. Quest 3 or 4 shows a
		// potion tip once, if that potion exists and can be used. Otherwise fighting starts.
		if(PlayerManager.shared.isTreasureTutorialFishingCount(0) == true)
		{
			FishingScene.shared.fTutorialGoalTimer_ = 1.0f;
			setState(FishingState.eFightingTutorial);
			SceneManager.shared.addPopupOnMainThread(SceneID.eTutorialFightingPopup, false);
			ConfigManager.shared.setFightingTipShown();
		}
		else if(QuestManager.shared.isCurrQuest(3) == true
			&& Ex.IsContentNull(PlayerManager.shared.pStrPotion_) == false
			&& PlayerManager.shared.pStrPotion_.canUse() == true
			&& ConfigManager.shared.bShownStrPotionTip_ == false)
		{
			setState(FishingState.ePotionTutorial);
			SceneManager.shared.addPopupOnMainThread(SceneID.eTutorialPotionPopup, false);
			TutorialPotionPopupScene.iPotionType_ = PotionType.eStr;
		}
		else if(QuestManager.shared.isCurrQuest(4) == true
			&& Ex.IsContentNull(PlayerManager.shared.pStunPotion_) == false
			&& PlayerManager.shared.pStunPotion_.canUse() == true
			&& ConfigManager.shared.bShownStunPotionTip_ == false)
		{
			setState(FishingState.ePotionTutorial);
			SceneManager.shared.addPopupOnMainThread(SceneID.eTutorialPotionPopup, false);
			TutorialPotionPopupScene.iPotionType_ = PotionType.eStun;
		}
		else
		{
			setState(FishingState.eFighting);
		}
	}

	/// <summary>
	/// Loops the winding sound while winding and the release sound otherwise. iPrevLineSound_ makes
	/// each switch happen once, instead of restarting the loop every frame.
	/// </summary>
	private void updateLineSound()
	{
		if(CurrRod.shared.isWinding == true
			&& iPrevLineSound_ != SFXKey.eWinding)
		{
			iPrevLineSound_ = SFXKey.eWinding;
			SFXManager.shared.stop(SFXKey.eRelease);
			SFXManager.shared.stop(SFXKey.eBackOff);
			SFXManager.shared.play(SFXKey.eWinding, true);
		}
		
		if(CurrRod.shared.isWinding == false
			&& iPrevLineSound_ != SFXKey.eRelease)
		{
			iPrevLineSound_ = SFXKey.eRelease;
			SFXManager.shared.stop(SFXKey.eWinding);
			SFXManager.shared.stop(SFXKey.eBackOff);
			SFXManager.shared.play(SFXKey.eRelease, true);
		}
	}
	
	/// <summary>
	/// Back-off replaces the release loop only while not winding; while winding, the previous loop
	/// keeps playing.
	/// </summary>
	private void setBackOffLineSound()
	{
		if(CurrRod.shared.isWinding == false
			&& iPrevLineSound_ != SFXKey.eBackOff)
		{
			iPrevLineSound_ = SFXKey.eBackOff;
			SFXManager.shared.stop(SFXKey.eWinding);
			SFXManager.shared.stop(SFXKey.eRelease);
			SFXManager.shared.play(SFXKey.eBackOff, true);
		}
	}
	
	private void stopLineSounds()
	{
		// Resetting to eSFXMAX lets the next updateLineSound start a loop again; the tension
		// sounds are stopped here too.
		iPrevLineSound_ = SFXKey.eSFXMAX;
		SFXManager.shared.stop(SFXKey.eWinding);
		SFXManager.shared.stop(SFXKey.eRelease);
		SFXManager.shared.stop(SFXKey.eBackOff);
		SFXManager.shared.stop(SFXKey.eLowTension);
		SFXManager.shared.stop(SFXKey.eHighTension1);
		SFXManager.shared.stop(SFXKey.eHighTensionWarning);
	}

	/// <summary>
	/// Returns false once the clock goes negative; exactly 0 still counts as time left.
	/// </summary>
	private bool updateTime(float fDeltaTime)
	{
		// The counter and stun tutorials freeze the fishing clock.
		if(PlayerManager.shared.isTutorialCounterNow() == true
			|| PlayerManager.shared.isTutorialStunNow() == true)
		{
			return true;
		}
		
		fFishingTime_ -= fDeltaTime;
		// The check on the effect makes the warning start once below 10 seconds. It replaces the
		// landing timer loop with the general timer loop.
		if(fFishingTime_ < 10 && EffectManager.shared.isShowingEffect("time_warning") == false)
		{
			SFXManager.shared.stop(SFXKey.eLandingTimer);
			SFXManager.shared.play(SFXKey.eTimer, true);
			EffectManager.shared.showEffect("time_warning");
		}
		
		return (fFishingTime_ >= 0);
	}
	
	/// <summary>
	/// Counts pause time only while paused and in a state from eCasting through eTensionTutorial.
	/// </summary>
	public void updatePausedTime(float fPauseTime)
	{
		if(bPaused_ == true && iState_ >= FishingState.eCasting && iState_ <= FishingState.eTensionTutorial)
		{
			fPauseTime_ -= fPauseTime;
			bUpdatePausedTime_ = true;
		}
	}

	/// <summary>
	/// True for states from eEnter to eTensionTutorial in enum order.
	/// </summary>
	public bool isFishing()
	{
		return (iState_ >= FishingState.eEnter && iState_ <= FishingState.eTensionTutorial);
	}
	
	public bool isEnding()
	{
		return (iState_ == FishingState.eSuccess);
	}

	/// <summary>
	/// The new state is stored before any entry work, so code called below sees the new iState_.
	/// </summary>
	public void setState(FishingState iState)
	{
		FishingState	iPrevState		= iState_;
		iState_ = iState;
		
		
		Log.Print("set fishingstate : " + iState.ToString());
		// Leaving eTensionTutorial skips every entry action, including the new state's case below.
		if(iPrevState == FishingState.eTensionTutorial)
		{
			return;
		}

		// The stun visual is cleared for every state other than eStunned.
		if(iState_ != FishingState.eStunned)
		{
			CurrBait.shared.stopStunnedEffect();
		}
		
		if(iState_ != FishingState.eRage)
		{
			CurrBait.shared.setNormalEffect();
			// Leaving eRage or eWillRage also resets the fish's rage and removes the rage warnings
			// and their sound.
			if(iPrevState == FishingState.eRage
				|| iPrevState == FishingState.eWillRage)
			{
				CurrBait.shared.pFish_.resetRage();
				EffectManager.shared.hideEffect("rage_warning");
				EffectManager.shared.hideEffect("rage2_warning");
				EffectManager.shared.hideEffect("rage4_warning");
				SFXManager.shared.stop(SFXKey.eRageWarning);
			}
		}
		
		switch(iState_)
		{
			case FishingState.eInit:
			{
				break;
			}
			case FishingState.eEnter:
			{
				bPaused_ = false;

				CameraManager.shared.setHeadup();
				CurrRod.shared.setReady();
				CurrRod.shared.stopReelAni();
				
				CharacterManager.shared.setState(CharacterState.eFishingEnter);
				
				break;
			}
			case FishingState.eStandby:
			{
				// eStandby resets a round: it hides effects, re-prepares the bait, rod and camera,
				// restarts the area music, zeroes the round counters and refills the pause budget.
				bPaused_ = false;

				DataManager.shared.checkEventItemRemove();
				FishingScene.shared.initQuestInfo();
				
				EffectManager.shared.hideAllEffect();
				
				CurrBait.shared.prepare();
				CurrRod.shared.prepare();
				CameraManager.shared.prepare();

				pDamageEffects_.clear();
				
				CurrRod.shared.stopReelAni();
				
				BGMManager.shared.playBGM(AreaManager.pCurrArea_.iBGM_, true);
				BGMManager.shared.playAmbientNow(AreaManager.pCurrArea_.iAmbient_);
				
				iCounterSuccess_		= 0;
				iStunSuccess_			= 0;
				
				iRageCancelSucess_		= 0;
				iRageCancelFailed_		= 0;
				
				fPauseTime_ = fInitPauseTime_;
				
				stopLineSounds();
				
				CharacterManager.shared.setState(CharacterState.eFishingIdle);
				
				break;
			}
			case FishingState.eCasting:
			{
				if(FishingScene.shared != null)
				{
					// Cleared only when a fishing scene exists.
					FishingScene.shared.sFightingInfo_ = string.Empty;
				}
				
				EffectManager.shared.showEffect("move_left");
				EffectManager.shared.showEffect("move_right");
				
				CurrRod.shared.prepare();
				
				CharacterManager.shared.setState(CharacterState.eFishingCasting);
				
				break;
			}
			case FishingState.eFlying:
			{
				CharacterManager.shared.setState(CharacterState.eFishingThrow);
				
				PlayerManager.shared.cast();
				
				EffectManager.shared.hideEffect("move_left");
				EffectManager.shared.hideEffect("move_right");
				EffectManager.shared.hideEffect("casting_down");
				EffectManager.shared.hideEffect("casting_up");
				
				CurrBait.shared.showFlyingEffect();
				
				SFXManager.shared.play(SFXKey.eCastingFly, true);
				
				break;
			}
			case FishingState.eWaiting:
			{
				CharacterManager.shared.setState(CharacterState.eGearOnly);
				
				SFXManager.shared.stop(SFXKey.eCastingFly);

				// Shown only when a release buff is active and the released fish is known. The
				// buff value selects the size label, so a value of 2 reads pSizeView_[1].
				if(PlayerManager.shared.iReleaseBuff_.iRealValue > 0 && FishManager.pFishDatas_.ContainsKey(PlayerManager.shared.sReleasedFish_) == true)
				{
					int iSize = (int)FishManager.pSizeView_[PlayerManager.shared.iReleaseBuff_.iRealValue - 1];
					FishingScene.shared.addEffectString(GUIManager.GetText("text_releasebuff_text_effect", GUIManager.GetText(PlayerManager.shared.sReleasedFish_), iSize.ToString()));
				}
				InputManager.Vibrate();
				
				break;
			}
			case FishingState.eHookingTutorial:
			{
				SceneManager.shared.addPopupOnMainThread(SceneID.eTutorialHookingPopup, false);
				break;
			}
			case FishingState.eHooking:
			{
				bHookSuccess_ = false;
				
				fTimer_ = 0.0f;
				// The index is drawn from the fish's grade list, with the maximum excluded. Each
				// grade that GetHookingLevel can return needs at least one pattern, or the lookup
				// below fails.
				int iIndex = UnityEngine.Random.Range(0, pHookDatas_[FishManager.GetHookingLevel(CurrBait.shared.pFish_)].Count);
				
 				if(PlayerManager.shared.isTreasureTutorialHooking() == true)
				{
 					// The treasure tutorial always uses the first pattern of grade 100, so the XML
 					// needs a grade-100 pattern.
 					pHookData_ = pHookDatas_[100][0];
				}
				else
				{
 					pHookData_ = pHookDatas_[FishManager.GetHookingLevel(CurrBait.shared.pFish_)][iIndex];
				}
				
				pHookData_.init();
				iHookState_ = pHookData_.iCurr_;
				
				// The fishing clock starts again at each hook attempt.
				initTime();
				
				break;
			}
			case FishingState.eFightingTutorial:
			{
				CharacterManager.shared.showLine();
				fTimer_ = 0.0f;
				CurrRod.shared.pLine_.resetTensionChange();
				CurrRod.shared.pLine_.cancelCounterNoDownTime();
				
				CurrBait.shared.hideAll();

				break;
			}
			case FishingState.ePotionTutorial:
			{
				break;
			}
			case FishingState.eTensionTutorial:
			{
				break;
			}
			case FishingState.eFighting:
			{
				CharacterManager.shared.showLine();
				fTimer_ = 0.0f;
				CurrRod.shared.pLine_.resetTensionChange();
				CurrRod.shared.pLine_.cancelCounterNoDownTime();
				
				CurrBait.shared.hideAll();

				break;
			}
			case FishingState.eCounterTutorial:
			{
				break;
			}
			case FishingState.eCounterStunned:
			{
				EffectManager.shared.showEffect("flash");
				break;
			}
			case FishingState.eStunTutorial:
			{
				break;
			}
			case FishingState.eStunned:
			{
				EffectManager.shared.hideEffect("counter_down");
				EffectManager.shared.showEffect("flash");
				
				CurrBait.shared.playStunnedEffect();
				break;
			}
			case FishingState.eRageTutorial:
			{
				break;
			}
			case FishingState.eWillRage:
			{
				SFXManager.shared.play(SFXKey.eRageWarning, true);
				InputManager.Vibrate();
				
				// eStrUp and eDefence use the configured warning time, while eTensionUp and eDash
				// use 2 s. Other kinds keep the old countdown and get no rage effect.
				if(CurrBait.shared.pFish_.iRageKind_ == RageKind.eStrUp)
				{
					fCurrWillRageTime_ = fWillRageTime_;
					
					CurrBait.shared.setRageEffect();
				}
				else if(CurrBait.shared.pFish_.iRageKind_ == RageKind.eTensionUp)
				{
					fCurrWillRageTime_ = 2.0f;
					
					CurrBait.shared.setRageEffect();
				}
				else if(CurrBait.shared.pFish_.iRageKind_ == RageKind.eDefence)
				{
					fCurrWillRageTime_ = fWillRageTime_;
					
					CurrBait.shared.setRageEffect();
				}
				else if(CurrBait.shared.pFish_.iRageKind_ == RageKind.eDash)
				{
					fCurrWillRageTime_ = 2.0f;
					
					CurrBait.shared.setRageEffect();
				}

				break;
			}
			case FishingState.eRage:
			{
				CurrBait.shared.pFish_.startRage();
				
				CurrRod.shared.pLine_.resetTensionChange();

				break;
			}
			case FishingState.eBackOff:
			{
				break;
			}
			case FishingState.eLandingTutorial:
			{
				break;
			}
			case FishingState.eLanding:
			{
				// Does not start the landing loop if the low-time timer loop is already playing.
				if(SFXManager.shared.isPlaying(SFXKey.eTimer) == false)
				{
					SFXManager.shared.play(SFXKey.eLandingTimer, true);
				}

				CurrRod.shared.stopReelAni();
				
				break;
			}
			case FishingState.eFightingTutorialEnding:
			{
				break;
			}
			case FishingState.eSuccess:
			{
				BGMManager.shared.stopBGM();
				BGMManager.shared.stopAmbientNow();
				SFXManager.shared.stop(SFXKey.eTimer);
				SFXManager.shared.stop(SFXKey.eLandingTimer);
				SFXManager.shared.stop(SFXKey.eRageWarning);
				stopLineSounds();

				CurrBait.shared.stopStunnedEffect();
				
				EffectManager.shared.hideAllEffect();
				
				FishingScene.shared.initResultState();
				
				// Resets the ending phases read by processEnding1 and processEnding2.
				fEndingTimer_ = 0.0f;
				bResultPopupAdded_ = false;
				bCut1Played_ = false;
				bCut2Played_ = false;
				
				if(CurrBait.shared.pFish_.fLength_ <= 40.0f)
					iEnding_ = CharacterState.eEnding1;
				else
					iEnding_ = CharacterState.eEnding1;
					
				CharacterManager.shared.initZoomIn();
				CurrBait.shared.prepareSuccess(iEnding_);
				
				// Fish whose data needs downloading start a local download, named "p" plus the
				// image name; update holds the ending until it completes.
				if(CurrBait.shared.pFish_.data.bNeedDown_ == true)
				{
					DataManager.shared.startLocalDownloadUpdate("p" + CurrBait.shared.pFish_.data.sImg_);
				}
				
				PlayerManager.shared.updateStunGauge(-1);
				PlayerManager.shared.resetPotionAdv();
				cancelTutorials();
				break;
			}
			case FishingState.eRunaway:
			{
				// Runaway and line-snapped do the same cleanup: they stop the music and loops,
				// show the bare hook, clear effects, open the failed popup and cancel tutorials.
				BGMManager.shared.stopBGM();
				BGMManager.shared.stopAmbientNow();
				SFXManager.shared.stop(SFXKey.eRageWarning);
				SFXManager.shared.stop(SFXKey.eTimer);
				SFXManager.shared.stop(SFXKey.eLandingTimer);
				
				stopLineSounds();
				
				CurrBait.shared.showHook();
				CurrBait.shared.stopStunnedEffect();
				
				EffectManager.shared.hideAllEffect();
				
				SceneManager.shared.addPopup(SceneID.eFailedPopup, false);
				
				CurrRod.shared.stopReelAni();
				
				PlayerManager.shared.updateStunGauge(-1);
				PlayerManager.shared.resetPotionAdv();
				cancelTutorials();
				break;
			}
			case FishingState.eLineSnapped:
			{
				BGMManager.shared.stopBGM();
				BGMManager.shared.stopAmbientNow();
				SFXManager.shared.stop(SFXKey.eRageWarning);
				SFXManager.shared.stop(SFXKey.eTimer);
				SFXManager.shared.stop(SFXKey.eLandingTimer);
				
				stopLineSounds();
				
				CurrBait.shared.showHook();
				CurrBait.shared.stopStunnedEffect();
				
				EffectManager.shared.hideAllEffect();

				SceneManager.shared.addPopup(SceneID.eFailedPopup, false);

				CurrRod.shared.stopReelAni();
				
				PlayerManager.shared.updateStunGauge(-1);
				PlayerManager.shared.resetPotionAdv();
				cancelTutorials();
				break;
			}
			default:
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// These only raise start flags that the matching tutorial popups read.
	/// </summary>
	public void startWillRageForTutorial()
	{
		TutorialRagePopupScene.bStart_ = true;
	}
	
	public void startWillRage2ForTutorial()
	{
		TutorialRage2PopupScene.bStart_ = true;
	}
	
	public void startWillRage3ForTutorial()
	{
		TutorialRage3PopupScene.bStart_ = true;
	}
	
	public void startWillRage4ForTutorial()
	{
		TutorialRage4PopupScene.bStart_ = true;
	}
	
	/// <summary>
	/// Normal hits show a number only on ticks where the throttle counter is 0.
	/// </summary>
	public void addDamageEffect(float fDamage)
	{
		if(iCurrDamageShowTick_ == 0)
		{
			Vector3 v = CurrBait.shared.vScreenPos_;
			// Flips y from Unity's bottom-origin screen space. With a height of 1080, y 300
			// becomes 780.
			v.y = Screen.height - v.y;
			
			pDamageEffects_.add(new DamageEffect(fDamage, v, DamageType.eNormal));
		}
	}
	
	/// <summary>
	/// Critical and skill numbers skip the throttle and show every time.
	/// </summary>
	public void addCriticalDamageEffect(float fDamage)
	{
		Vector3 v = CurrBait.shared.vScreenPos_;
		v.y = Screen.height - v.y;
		
		pDamageEffects_.add(new DamageEffect(fDamage, v, DamageType.eCritical));
	}

	public void addSkillDamageEffect(float fDamage)
	{
		Vector3 v = CurrBait.shared.vScreenPos_;
		v.y = Screen.height - v.y;
		
		pDamageEffects_.add(new DamageEffect(fDamage, v, DamageType.eSkill));
	}
	
	//parsing.
	public void parseFishingDatas(XmlNode pNode)
	{
		// Reads the fishing config. It fills this manager's fields and static tuning on Fish,
		// Line, FishManager, TimeManager, RankingManager and RallyManager.
		XmlNode	pFishing		= pNode["J9CPMW_FISHING"];
		
		XmlNode	pTick			= pFishing["tick"];
		fTick_					= XMLManager.fGetAttribute(pTick, "tick", 0);
		iDamageShowTick_		= XMLManager.iGetAttribute(pTick, "damage", 0);
		
		int	iDailyResetTime		= XMLManager.iGetAttribute(pFishing["reset"], "dailyresettime", 0);
		// The daily reset is packed as HHMM: 430 gives hour 4 and minute 30.
		TimeManager.iResetHour 	= iDailyResetTime / 100;
		TimeManager.iResetMin 	= iDailyResetTime % 100;
		TimeManager.SetResetDayOfWeek( XMLManager.sGetAttribute(pFishing["reset"], "weeklyresetday", null));
		TimeManager.iResetWeeklyHour = XMLManager.iGetAttribute(pFishing["reset"], "weeklyresettime",0);
		TimeManager.iResetWeeklyMin = XMLManager.iGetAttribute(pFishing["reset"], "weeklyresetmin",0);
		
		
		// Computes the next weekly reset from the current time; the monthly reset reuses the
		// weekly hour and minute.
		TimeManager.tWeeklyResetTime_ = 
		TimeManager.GetWeeklyClosestDate(TimeManager.shared.getCurrDateTime(), TimeManager.iResetDayOfWeek_, TimeManager.iResetWeeklyHour, TimeManager.iResetWeeklyMin);
		
		TimeManager.tMonthlyResetTime_ = 
		TimeManager.GetMonthlyClosestDate(TimeManager.shared.getCurrDateTime(), TimeManager.iResetDayOfMonth_, TimeManager.iResetWeeklyHour, TimeManager.iResetWeeklyMin);
		
		XmlNode	pTime			= pFishing["time"];
		fInitFishingTime_		= XMLManager.fGetAttribute(pTime, "time", 0);
		fInitPauseTime_		= XMLManager.fGetAttribute(pTime, "fishingpausetime", 0);
		string	sAlarm	= XMLManager.sGetAttribute(pTime, "rankingresetalarm", "12:05");
		// Alarm times are "HH:MM" and are applied only when the split gives exactly two parts;
		// otherwise the previous values stay.
		string[] pAlarms = sAlarm.Split(':');
		if(pAlarms.Length == 2)
		{
			RankingManager.iResetAlarmHour_ = int.Parse(pAlarms[0]);
			RankingManager.iResetAlarmMin_ = int.Parse(pAlarms[1]);
		}
		
		RankingManager.iResetAlarmDay_ = TimeManager.ParseDayOfWeek( XMLManager.sGetAttribute(pTime, "rankingresetalarmday", "tuesday"));
		
		sAlarm	= XMLManager.sGetAttribute(pTime, "competitionstartalarm", "20:45");
		pAlarms = sAlarm.Split(':');
		if(pAlarms.Length == 2)
		{
			RallyManager.iAlarmHour_ = int.Parse(pAlarms[0]);
			RallyManager.iAlarmMin_ = int.Parse(pAlarms[1]);
		}
		
		XmlNode	pCasting		= pFishing["casting"];
		vCastingDistance_		= XMLManager.v2GetAttribute(pCasting, "dist");
		
		XmlNode	pHooking		= pFishing["hooking"];
		
		string	sTemp			= XMLManager.sGetAttribute(pHooking, "waiting", null);
		string[]
				pTokens_		= sTemp.Split(',');
		fMinHookingTime_		= float.Parse(pTokens_[0], CultureInfo.InvariantCulture);
		fMaxHookingTime_		= float.Parse(pTokens_[1], CultureInfo.InvariantCulture);
		
		sTemp					= XMLManager.sGetAttribute(pHooking, "multi", null);
		pTokens_				= sTemp.Split(',');
		// Exactly five multipliers are read, one for each hook state 1..5.
		fHookingMulti_			= new float[5];
		for(int i=0; i<5; ++i)
		{
			fHookingMulti_[i]	= float.Parse(pTokens_[i], CultureInfo.InvariantCulture); //NEW
		}

		// FishManager is initialized before pHookingTable_ is filled, so the table exists when the
		// grades are written.
		FishManager.Initialize();
		XmlNode	pLevels			= pHooking["levels"];
		foreach(XmlNode p in pLevels)
		{
			int iGrade			= XMLManager.iGetAttribute(p, "grade", 0);
			sTemp				= XMLManager.sGetAttribute(p, "levels", null);
			
			pTokens_			= sTemp.Split(',');
			for(int i=0; i<5; ++i)
			{
				FishManager.pHookingTable_[iGrade][i] = int.Parse(pTokens_[i]);
			}
		}
		
		int		iMaxGrade			= 0;
		XmlNode pPatterns			= pHooking["patterns"];
		foreach(XmlNode p in pPatterns)
		{
			// The first pass finds the highest grade to size the outer list. Grades 1, 2 and 100
			// give 101 lists, most of them empty.
			iMaxGrade				= Mathf.Max(iMaxGrade, int.Parse(XMLManager.sGetAttribute(p, "grade", null)));
		}
		
		pHookDatas_	= new List<List<HookPattern>>();
		for(int i=0; i<iMaxGrade+1; ++i)
		{
			pHookDatas_.Add(new List<HookPattern>());
		}
		
		foreach(XmlNode p in pPatterns)
		{
			HookPattern		pPattern	= new HookPattern();
			// These attributes are read directly, so each pattern node must have id, grade and
			// time.
			pPattern.iID_				= int.Parse(p.Attributes["id"].Value);
			pPattern.iGrade_			= int.Parse(p.Attributes["grade"].Value);
			pPattern.parsePattern(p.Attributes["time"].Value);
			
			pHookDatas_[pPattern.iGrade_].Add(pPattern);
		}

		XmlNode	pCounter		= pFishing["counter"];
		iCounterCondition_[0]	= XMLManager.iGetAttribute(pCounter, "up", 0);
		iCounterCondition_[1]	= XMLManager.iGetAttribute(pCounter, "side", 0);
		iCounterCondition_[2]	= XMLManager.iGetAttribute(pCounter, "down", 0);
		iCounterCondition_[3]	= XMLManager.iGetAttribute(pCounter, "side", 0);
		
		iCounterMinLevel_		= XMLManager.iGetAttribute(pCounter, "counterminlevel", 0);
		
		//rage2
		XmlNode	pRage2			= pFishing["rage2"];
		Fish.fRage2DamageC_		= XMLManager.fGetAttribute(pRage2, "damagemulti", 0);
		
		//rage4
		XmlNode	pRage4			= pFishing["rage4"];
		Fish.fRage4DamageC_		= XMLManager.fGetAttribute(pRage4, "damagemulti", 0);
		Fish.fRage4Step1Sec_	= XMLManager.fGetAttribute(pRage4, "first_step", 3.0f);
		Fish.fRage4Step2Sec_	= XMLManager.fGetAttribute(pRage4, "second_step", 0.3f);
		
		XmlNode	pCritical		= pFishing["critical"];
		Fish.fCriticalRatePerLevel_ = XMLManager.fGetAttribute(pCritical, "rateperlevel", 0);
		Fish.fCriticalDamageC_		= XMLManager.fGetAttribute(pCritical, "damagemulti", 0);

		XmlNode	pLanding			= pFishing["landing"];
		fLandingTime_ 				= XMLManager.fGetAttribute(pLanding, "landingtime", 0);
		fLandingGaugeDelta_			= XMLManager.fGetAttribute(pLanding, "gaugespd", 0);
		fLandingFishHP_				= XMLManager.fGetAttribute(pLanding, "fishhp", 0);
		fLandingLineLength_			= XMLManager.fGetAttribute(pLanding, "line", 0);
		fLandingWindingMove_		= XMLManager.fGetAttribute(pLanding, "winding", 0);
		fLandingReleaseMove_		= XMLManager.fGetAttribute(pLanding, "release", 0);
		
		fHPMin_						= XMLManager.fGetAttribute(pLanding, "hpmin", 10.0f) * 0.01f;
		
		fMinDist_					= XMLManager.fGetAttribute(pLanding, "mindist", 10);
		
		XmlNode	pFunctions			= pFishing["functions"];
		
		//rage
		XmlNode	pRage				= pFunctions["rage"];
		fWillRageTime_				= XMLManager.fGetAttribute(pRage, "warningtime", 0);
		iRageMinLevel_				= XMLManager.iGetAttribute(pRage, "minlevel", 0);

		//Dmg
		XmlNode	pDmg				= pFunctions["dmg"];
		Fish.fMinDmgMulti_			= XMLManager.fGetAttribute(pDmg, "mindmg", 0);
		Fish.fMaxDmgMulti_			= XMLManager.fGetAttribute(pDmg, "maxdmg", 0);

		Fish.fMinDamageC_			= XMLManager.fGetAttribute(pDmg, "mindmgc", 0);
		Fish.fMaxDamageC_			= XMLManager.fGetAttribute(pDmg, "maxdmgc", 0);
		
		Fish.fRage3MinDamageC_		= XMLManager.fGetAttribute(pDmg, "rage3mindmgc", 0);
		Fish.fRage3MaxDamageC_		= XMLManager.fGetAttribute(pDmg, "rage3maxdmgc", 0);
		
		// Each child of the dmg node sets the multipliers and additions for the status given by
		// its "status" attribute.
		foreach(XmlNode p in pDmg)
		{
			int		temp				= XMLManager.iGetAttribute(p, "status", 0);
			Fish.pMinDmgMulti_[temp]	= XMLManager.fGetAttribute(p["multi"], "min", 0);
			Fish.pBaseDmgMulti_[temp]	= XMLManager.fGetAttribute(p["multi"], "normal", 0);
			Fish.pMaxDmgMulti_[temp]	= XMLManager.fGetAttribute(p["multi"], "max", 0);
			
			Fish.pMinDmgAdd_[temp]		= XMLManager.fGetAttribute(p["add"], "min", 0);
			Fish.pBaseDmgAdd_[temp]		= XMLManager.fGetAttribute(p["add"], "normal", 0);
			Fish.pMaxDmgAdd_[temp]		= XMLManager.fGetAttribute(p["add"], "max", 0);
		}
		
		XmlNode	pSpeed						= pFunctions["speed"];
		
		XmlNode	pDirection					= pFunctions["direction"];
		
		Fish.fDirChangeAdd_					= XMLManager.fGetAttribute(pDirection["change"], "add", 0);
		Fish.fDirChangeMulti_				= XMLManager.fGetAttribute(pDirection["change"], "multi", 0);
		Fish.fDirChangeMin_					= XMLManager.fGetAttribute(pDirection["change"], "min", 0);
		Fish.fDirChangeMax_					= XMLManager.fGetAttribute(pDirection["change"], "max", 0);

		Fish.fDirFixAdd_					= XMLManager.fGetAttribute(pDirection["fix"], "add", 0);
		Fish.fDirFixMulti_					= XMLManager.fGetAttribute(pDirection["fix"], "multi", 0);
		Fish.fDirFixMin_					= XMLManager.fGetAttribute(pDirection["fix"], "min", 0);
		Fish.fDirFixMax_					= XMLManager.fGetAttribute(pDirection["fix"], "max", 0);
		
		XmlNode	pSpeedRelease				= pSpeed["release"];
		Fish.fSpdReleaseAdd_				= XMLManager.fGetAttribute(pSpeedRelease, "add", 0);
		Fish.fSpdReleaseMulti_				= XMLManager.fGetAttribute(pSpeedRelease, "multi", 0);
		Fish.fSpdReleaseMin_				= XMLManager.fGetAttribute(pSpeedRelease, "min", 0);
		Fish.fSpdReleaseMax_				= XMLManager.fGetAttribute(pSpeedRelease, "max", 0);
		
		XmlNode	pSpeedWinding				= pSpeed["winding"];
		Fish.fSpdWindingAdd_				= XMLManager.fGetAttribute(pSpeedWinding, "add", 0);
		Fish.fSpdWindingMulti_				= XMLManager.fGetAttribute(pSpeedWinding, "multi", 0);
		Fish.fSpdWindingMin_				= XMLManager.fGetAttribute(pSpeedWinding, "min", 0);
		Fish.fSpdWindingMax_				= XMLManager.fGetAttribute(pSpeedWinding, "max", 0);
		
		//tension.
		XmlNode		pTension				= pFunctions["tension"];
		XmlNode		pTensionUp				= pTension["up"];
		XmlNode		pTensionDown			= pTension["down"];
		
		Line.fTensionUpAdd_					= XMLManager.fGetAttribute(pTensionUp, "add", 0);
		Line.fTensionUpMulti_				= XMLManager.fGetAttribute(pTensionUp, "multi", 0);
		Line.fTensionUpFirst_				= XMLManager.fGetAttribute(pTensionUp, "first", 0);
		Line.fTensionUpMin_					= XMLManager.fGetAttribute(pTensionUp, "min", 0);
		Line.fTensionUpMax_					= XMLManager.fGetAttribute(pTensionUp, "max", 0);

		Line.fTensionDownMulti_				= XMLManager.fGetAttribute(pTensionDown, "multi", 0);
		Line.fTensionDownMin_				= XMLManager.fGetAttribute(pTensionDown, "min", 0);
		Line.fTensionDownMax_				= XMLManager.fGetAttribute(pTensionDown, "max", 0);
		Line.fTensionDownPenalty_			= XMLManager.fGetAttribute(pTensionDown, "penalty", 0);
		Line.fTensionDownPenaltyTime_		= XMLManager.fGetAttribute(pTensionDown, "penaltytime", 0);
		
		Line.fTensionMax_					= XMLManager.fGetAttribute(pTension, "max", 0);
		
		Line.vFixTermRange_					= XMLManager.v2GetAttribute(pTension, "fixterm");
		Line.vFixTimeRange_					= XMLManager.v2GetAttribute(pTension, "fixtime"); //NEW
		
		Line.fCounterNoDownTime_			= XMLManager.fGetAttribute(pTension, "counternodowntime", 0);
		
		//counter dmg
		XmlNode 	pCounterDmg				= pFunctions["counterdmg"];
		Fish.fCounterDmgMinMulti_			= XMLManager.fGetAttribute(pCounterDmg, "minmulti", 0);
		Fish.fCounterDmgMaxMulti_			= XMLManager.fGetAttribute(pCounterDmg, "maxmulti", 0);
		
		//stun
		XmlNode		pStun					= pFunctions["stun"];
		vStunGaugePerTick_					= XMLManager.v4GetAttribute(pStun, "gaugepertick");
		fStunDamageMulti_					= XMLManager.fGetAttribute(pStun, "dmgmulti", 0);
		fStunTime_							= XMLManager.fGetAttribute(pStun, "time", 0);
		fTentionMultiOnStun_				= XMLManager.fGetAttribute(pStun, "tensionmultionstun", 0);
		fDamageMultiOnStun_					= XMLManager.fGetAttribute(pStun, "dmgmultionstun", 0);
		
		//retry costs.
		XmlNode 	pRetryCosts				= pFishing["retryinfos"];
		// Builds a 6 x 5 cost table with every entry 0, then overwrites the rows that the XML
		// lists. Grades must be 0..5, and each "costs" list needs at least five values.
		FishManager.pRetryCosts_						= new PInt[6][];
		for(int i=0; i<6; ++i)
		{
			FishManager.pRetryCosts_[i]	= new PInt[5];
			for(int j=0; j<5; ++j)
			{
				FishManager.pRetryCosts_[i][j] = new PInt("rcosthash", 0, false);
				FishManager.pRetryCosts_[i][j].randRefreshCount();
			}
		}
		
		foreach(XmlNode p in pRetryCosts)
		{
			int iGrade			= XMLManager.iGetAttribute(p, "grade", 0);
			sTemp				= XMLManager.sGetAttribute(p, "costs", null);
			
			pTokens_			= sTemp.Split(',');
			for(int i=0; i<5; ++i)
			{
				FishManager.pRetryCosts_[iGrade][i].setValue(int.Parse(pTokens_[i]));
			}
		}
	}

	/// <summary>
	/// Opens the pause popup only when the app goes to the background while not already paused. The
	/// popup must not be open, the state must be from casting through the tension tutorial, and no
	/// tutorial may be running.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(pause == true && bPaused_ == false)
		{
			if(SceneManager.shared.hasPopupID(SceneID.eFishingPausePopup) == false
				&& iState_ >= FishingState.eCasting && iState_ <= FishingState.eTensionTutorial
				&& isTutorialNow() == false && PlayerManager.shared.isTreasureTutorial() == false)
			{
				bPaused_ = true;
				bUpdatePausedTime_ = false;
				SceneManager.shared.addPopupOnMainThread(SceneID.eFishingPausePopup, true);
			}
		}
	}
	
	/// <summary>
	/// Lists the tutorial states explicitly, because they are not contiguous in the enum.
	/// </summary>
	public bool isTutorialNow()
	{
		return (iState_ == FishingState.eHookingTutorial
			|| iState_ == FishingState.eFightingTutorial
			|| iState_ == FishingState.eTensionTutorial
			|| iState_ == FishingState.eCounterTutorial
			|| iState_ == FishingState.eStunTutorial
			|| iState_ == FishingState.eRageTutorial
			|| iState_ == FishingState.eLandingTutorial
			|| iState_ == FishingState.ePotionTutorial
			|| iState_ == FishingState.eFightingTutorialEnding
			);
	}
	
	/// <summary>
	/// Called on success, runaway and line snap so no tutorial popup stays pending after a session
	/// ends.
	/// </summary>
	public void cancelTutorials()
	{
		TutorialHookingPopupScene.Cancel();
		
		TutorialFightingPopupScene.Cancel();
		TutorialTensionLowPopupScene.Cancel();
		TutorialTensionHighPopupScene.Cancel();

		TutorialRagePopupScene.Cancel();
		TutorialRage2PopupScene.Cancel();
		TutorialRage4PopupScene.Cancel();
		
		TutorialStunPopupScene.Cancel();
		TutorialCounterPopupScene.Cancel();
		
		TutorialLandingPopupScene.Cancel();
		TutorialPotionPopupScene.Cancel();
	}
}
