/*
 * Drives the player's fishing rod through a cast and a fight, once prepare() has copied the
 * equipped gear and rig transforms and set bPrepared_. Each frame that is not paused, update()
 * branches on FishingManager's state: it reads touches to aim and charge a cast, launches the
 * bait, and sets target line tension, bend and rod angles from the line or tutorial values. Shared
 * steps then ease the current angles, bend and effect color toward those targets and apply them,
 * while LateUpdate eases the tension passed to CharacterManager. OnGUI starts casting from a
 * full-screen tap, and tickUpdate forwards ticks to the line while fighting.
 */
using UnityEngine;
using System;
using System.Linq;

public class CurrRod : MonoBehaviour {

	/// <summary>
	/// Fields
	/// </summary>
	public static CurrRod shared;

	/// <summary>
	/// The inspector value is replaced in init() by the transform's start position, and prepare()
	/// moves the transform back to it.
	/// </summary>
	public Vector3 vPosition_ = new Vector3(0f, 0f, -38f);

	public Rod pRod_;
	public Reel pReel_;
	public Line pLine_;

	/// <summary>
	/// Base rotation captured in init(); every rod pose in updateRotation is built as an offset
	/// from it.
	/// </summary>
	public Quaternion qInit_;
	private Quaternion qTarget_;

	/// <summary>
	/// Taken from CharacterManager's rod and reel in prepare(); the reel helpers check for null, so
	/// they may run before prepare() without effect.
	/// </summary>
	public Animation pRodAni_;
	public Animation pReelAni_;

	public Transform pRodStart_;
	public Transform pRodEnd_;
	public Transform pRod01_;

	/// <summary>
	/// Distance from rod start to rod end at prepare time, used to scale the rod direction in
	/// updateBending.
	/// </summary>
	public float fRodLength_;

	/// <summary>
	/// fTargetFacingAngle_ is the yaw asked for by horizontal drags, and fFacingAngle_ eases toward
	/// it, clamped to ±12 degrees in updateFacing.
	/// </summary>
	public float fFishingFacingAngle_;
	public float fTargetFacingAngle_;
	public float fFacingAngle_;	

	/// <summary>
	/// Cast charge kept in 0..1; fTargetCastingForce_ is driven by drags, fCastingForce_ follows
	/// it, and fCastingAni_ follows the force to pose the throw animation.
	/// </summary>
	public float fCastingForce_;	
	public float fCastingAni_;
	public float fTargetCastingForce_;
	
	public Vector3 vRodForceDir_;
	
	/// <summary>
	/// Ground-level point 2 units ahead of the rod, rotated by the facing angle while casting; cast
	/// targets and fCastingDistance_ are measured from it.
	/// </summary>
	public Vector3 vDistanceStart_;
	public float fCastingDistance_;
	
	/// <summary>
	/// fLineTension_ is the per-state target; fCurrLineTension_ is the smoothed value LateUpdate
	/// sends to CharacterManager.
	/// </summary>
	public float fLineTension_;
	public float fCurrLineTension_;
	public float fTargetBending_;
	public float fCurrBending_;
	/// <summary>
	/// Pitch, yaw and roll offsets in degrees, applied about right, up and forward in that order on
	/// top of qInit_.
	/// </summary>
	public Vector3 vTargetAngle_;
	public Vector3 vCurrAngle_;
	
	public Light pMainLight_;

	/// <summary>
	/// Timer and random threshold that pace the bite pulses shown during hooking.
	/// </summary>
	public float fHookingUITimer_;
	public float fHookingUIRandomTarget_;

	public Color cCurrEffectColor_ = Color.black;
	public Color cTargetEffectColor_ = Color.black;

	/// <summary>
	/// Becomes true once the flying rod pose reaches its forward limit, which switches the line end
	/// to kinematic.
	/// </summary>
	public bool bThrown_;

	public float fThrowPoseTimer_;
	
	public bool bPrepared_;
	
	/// <summary>
	/// Last touch position and per-frame drag delta while casting.
	/// </summary>
	public Vector2 vPos_ = Vector2.zero;
	public Vector2 vDelta_ = Vector2.zero;
	
	/// <summary>
	/// Position where the current upward flick began; Vector2.zero means no upward drag has started
	/// since the last downward one.
	/// </summary>
	public Vector2 vUpStart_ = Vector2.zero;

	public float fAniSpeed;
	public float fRodAngle_;
	public float fRodFacingAngle_;

	/// <summary>
	/// Rod direction scaled to the rod length and the vector from the rod tip to the bait, both
	/// rebuilt every frame in updateBending.
	/// </summary>
	public Vector3 vRodDir_ = Vector3.up;
	public Vector3 vToBait_ = Vector3.forward;

	// Functions
	/// <summary>
	/// Check is Wind or Release
	/// </summary>
	/// <returns>Bool</returns>
	public bool isWinding
	{
		// Any touch on screen counts as winding.
		get
		{
			return InputManager.GetTouchCount() > 0;	
		}
	}
	public float windingSpeed
	{
		// While winding this reports the reel's releaseSpeed value; with no touch it is zero.
		get
		{
			return isWinding? pReel_.releaseSpeed: 0f;
		}
	}
	public float releaseSpeed
	{
		// The mirror of windingSpeed: the reel's releaseSpeed only while no touch is held.
		get
		{
			return isWinding? 0f: pReel_.releaseSpeed;
		}
	}

	void Awake() {
		shared = this;
	}

	void Start() {
		// Tells the manager the scene is loaded before this rod records its start pose.
		FishingManager.shared.setFishingSceneLoaded();

		init();
	}

	void init() {
		// The start point sits 2 units in front of the rod and is flattened to ground height so
		// distances ignore height.
		vDistanceStart_ = transform.position + new Vector3(0f, 0f, 2f);
		vDistanceStart_.y = 0f;

		vPosition_ = transform.position;
		qInit_ = transform.rotation;
		qTarget_ = transform.rotation;

		// Requires an object named MainLight in the scene; without it this line throws.
		pMainLight_ = GameObject.Find("MainLight").light;
	}
	
	/// <summary>
	/// Copies the equipped gear and rig transforms, resets all casting and bending state and places
	/// the fish group; update and LateUpdate do nothing until this has run to the end.
	/// </summary>
	public void prepare() {	
		bPrepared_ = false;
		// Without all three gear items the method leaves bPrepared_ false, so the rod stays idle.
		if(Ex.IsContentNull(PlayerManager.shared.pRod_) ||
		   Ex.IsContentNull(PlayerManager.shared.pReel_) ||
		   Ex.IsContentNull(PlayerManager.shared.pLine_)) 
		{
			Log.Print("gears not ready");
			return;	
		}
		pRodAni_ = CharacterManager.shared.pRod_.animation;
		// The bend clip is frozen at speed zero so that updateBending can pose it purely through
		// normalizedTime.
		pRodAni_["bend"].normalizedSpeed = 0f;
		pRodAni_["bend"].speed = 0f;
		pRodAni_["bend"].weight = 1f;
		pRodAni_["bend"].wrapMode = WrapMode.Once;
		
		pReelAni_ = CharacterManager.shared.pReel_.animation;
		
		stopReelAni();

		if(!Ex.IsContentNull(PlayerManager.shared.pRod_)) {
			pRod_ = PlayerManager.shared.pRod_;	
		}
		
		if(!Ex.IsContentNull(PlayerManager.shared.pReel_)) {
			pReel_ = PlayerManager.shared.pReel_;
		}
		
		if(!Ex.IsContentNull(PlayerManager.shared.pLine_)) {
			pLine_ = PlayerManager.shared.pLine_;
			pLine_.prepare();

			CharacterManager.shared.showLine();
		}

		pRodStart_ = CharacterManager.shared.pRodStart_;
		pRod01_ = CharacterManager.shared.pRod01_;
		pRodEnd_ = CharacterManager.shared.pRodEnd_;

		// Measured once here, so the rig must already be in its rest shape when prepare runs.
		fRodLength_ = (pRodEnd_.position - pRodStart_.position).magnitude;

		vTargetAngle_ = new Vector3(180f, 0f, 0f);
		vCurrAngle_ = vTargetAngle_;

		fHookingUITimer_ = 0f;
		fHookingUIRandomTarget_ = UnityEngine.Random.Range(0.3f, 1f);

		fTargetBending_ = 0f;
		fCurrBending_ = 0f;

		fFishingFacingAngle_ = 0f;
		fTargetFacingAngle_ = 0f;
		fFacingAngle_ = 0f;

		vDistanceStart_ = transform.position + new Vector3(0f, 0f, 2f);		
		
		vDistanceStart_.y = 0f;
		vRodForceDir_ = -Vector3.forward;

		fCastingDistance_ = 0f;

		fCastingForce_ = 0f;
		fCastingAni_ = 0f;
		fTargetCastingForce_ = 0f;

		fCastingDistance_ = 0f;

		// Resets the visible line to a short length with its end and middle non-kinematic before a
		// new cast.
		CharacterManager.shared.fLineLength_ = 0.5f;
		CharacterManager.shared.setLineEndKinematic(false);
		CharacterManager.shared.setLineMiddleKinematic(false);

		transform.position = vPosition_;

		stopReelAni();
		FishGroup.shared.turnOn();

		float fMinDistance = Mathf.Min(pRod_.castingPower, pReel_.maxLineLength * FishingManager.shared.vCastingDistance_.x);
		float fMaxDistance = Mathf.Min(pRod_.castingPower, pReel_.maxLineLength * FishingManager.shared.vCastingDistance_.y);
		FishGroup.shared.updateSize();
		// The fish group is placed at a random distance inside the same range as a cast and offset
		// sideways by up to 12 units.
		FishGroup.shared.setPosition(UnityEngine.Random.Range(fMinDistance, fMaxDistance), UnityEngine.Random.Range(-12f, 12f));

		bPrepared_ = true;
	}

	public void setReady() {
		// A pitch of -170 degrees tilts the rod far back; eEnter copies this target straight into
		// the current angles.
		vTargetAngle_ = new Vector3(-170f, 0f, 0f);
	}

	void Update() {	
		// While paused, update is skipped entirely, so no smoothing advances.
		if(FishingManager.shared.bPaused_) {
			return;
		}
		update(TimeManager.deltaTime);
	}
	/// <summary>
	/// Public so it can be stepped with an explicit delta; each state sets targets first, then the
	/// shared rotation, bend and color steps run for every state.
	/// </summary>
	public void update(float fDeltaTime) {
		if(!bPrepared_) {
			return;
		}
		switch(FishingManager.shared.iState_) {
		case FishingState.eInit:
			vTargetAngle_ = new Vector3(0f, 0f, 0f);
			vCurrAngle_ = vTargetAngle_;
			break;
		case FishingState.eEnter:
			vCurrAngle_ = vTargetAngle_;
			break;
		case FishingState.eStandby: 
			setEffectColor(Color.black);
			fLineTension_ = 0f;
			fTargetBending_ = 0f;
			vTargetAngle_ = Vector3.zero;
			break;
		case FishingState.eCasting: 
			// During the tutorial casting demo the rod ignores input and keeps its current casting
			// values.
			if(!PlayerManager.shared.isTutorialCastingDemo()) {
				fLineTension_ = 0.7f;
				fTargetBending_ = 0f;
				
				updateFacing(fDeltaTime);
				
				vDistanceStart_ = transform.position + Quaternion.AngleAxis(fFacingAngle_, Vector3.up) * new Vector3(0f, 0f, 2f);
		
				// Eases the force toward its target at rate 10 per second and clamps it to 0..1.
				fCastingForce_ += (fTargetCastingForce_ - fCastingForce_) * fDeltaTime * 10f;
				fCastingForce_ = Mathf.Clamp01(fCastingForce_);
				
				if(CharacterManager.shared.iState_ != CharacterState.eFishingThrow) {
					// The throw animation is posed from the charge: ani 0.3 shows the clip at 0.6,
					// and ani 0.5 or more pins it at the end.
					CharacterManager.shared.setThrowAniTime(Mathf.Min(1f, fCastingAni_ * 2f));
				}
				CharacterManager.shared.setRotation(new Vector3(0f, fFacingAngle_, 0f) + CharacterManager.vLookFishing_);

				// A fresh touch cancels a throw pose in progress and seeds vPos_ so the first drag
				// delta starts at the press point.
				if(InputManager.GetTouchCount() == 1 && 
				   InputManager.GetTouchPhase(0) == TouchPhase.Began) {
					
					if(CharacterManager.shared.iState_ == CharacterState.eFishingThrow) {
						CharacterManager.shared.setThrowAniTime(0f);	
						fTargetCastingForce_ = 0f;
						fCastingAni_ = fCastingForce_ = 0f;
					}
					
					vPos_ = InputManager.GetTouchPosition(0);
					vDelta_ = Vector2.zero;
				}
				
				if(InputManager.GetTouchCount() > 0) {
					if(InputManager.GetTouchPhase(0) == TouchPhase.Moved ||
					   InputManager.GetTouchPhase(0) == TouchPhase.Stationary) {
						Vector2 vCurrPos = InputManager.GetTouchPosition(0);
						vDelta_ = vCurrPos - vPos_;
						vPos_ = vCurrPos;
						
						// Vertical drags tilt and charge the rod; mostly horizontal drags turn the
						// facing instead.
						if(Mathf.Abs(vDelta_.y) > Mathf.Abs(vDelta_.x)) {
							if(vDelta_.y < 0f) {
								// Dragging down pulls the rod back, 3 degrees per pixel, and
								// forgets any flick start so a flick must begin after the last
								// downward move.
								vTargetAngle_.x += vDelta_.y * 3f;
								
								vUpStart_ = Vector2.zero;
							}
							else if(vDelta_.y > 0f) {
								if(vUpStart_ == Vector2.zero) {
									vUpStart_ = vCurrPos;
								}
							}
							
							vTargetAngle_.x = Mathf.Clamp(vTargetAngle_.x, -180f, 0f);
							
							if(vDelta_.y < 30f) { // movement ignored as a shake motion
								// A downward delta is negative, so it raises the charge: a 40
								// pixel drag down adds 0.1, while small upward moves lower it.
								fTargetCastingForce_ -= vDelta_.y / 400f;
								fTargetCastingForce_ = Mathf.Clamp01(fTargetCastingForce_);
							}
						}
						else {
							// Each pixel of sideways drag turns 0.07 degrees, so 100 pixels asks
							// for 7 degrees before updateFacing clamps it to ±12.
							fTargetFacingAngle_ += vDelta_.x * 0.07f;
							fFishingFacingAngle_ = fTargetFacingAngle_;
						}
					}
				}
				
				// A release casts only if the smoothed force has passed 0.1; weaker releases leave
				// the rod in casting.
				if(InputManager.GetTouchCount() > 0 && InputManager.GetTouchPhase(0) == TouchPhase.Ended && fCastingForce_ > 0.1f) {					
					Vector2 vLastPos = InputManager.GetTouchPosition(0);
					Vector2 vDeltaFlip = vLastPos - vUpStart_;
					
					// Every qualifying release counts toward the tutorial and restarts its goal
					// timer, whether or not a flick follows.
					PlayerManager.shared.iTutorialCastingCount_++;
					FishingScene.shared.fTutorialGoalTimer_ = 1f;
					
					// In the casting tutorial a release only plays the throw pose; the real cast
					// below needs an upward flick.
					if(PlayerManager.shared.isTutorialCastingNow()){
						fThrowPoseTimer_ = 0f;
						CharacterManager.shared.setState(CharacterState.eFishingThrow);	
					}
					else if(vUpStart_ != Vector2.zero && vDeltaFlip.y > 50f && Mathf.Abs(vDeltaFlip.y) > Mathf.Abs(vDeltaFlip.x)) {
						if(pReel_ == null) {
							pReel_ = PlayerManager.shared.pReel_;
						}
						float fMinDistance = Mathf.Min(pRod_.castingPower, pReel_.maxLineLength * FishingManager.shared.vCastingDistance_.x);
						float fMaxDistance = Mathf.Min(pRod_.castingPower, pReel_.maxLineLength * FishingManager.shared.vCastingDistance_.y);

						// Interpolates across the range by the charge; with a range of 10 to 30
						// and force 0.5 the bait flies 20 units.
						float fCastingDist = fMinDistance + (fMaxDistance - fMinDistance) * fCastingForce_;	
						
						// A set treasure tutorial step forces a fixed 20 unit cast regardless of
						// charge.
						if(PlayerManager.shared.isTreasureTutorialFishingCount(0)) {
							fCastingDist = 20f;
						}

						// Forward is turned by the facing angle, scaled by distance and offset
						// from the start point, then put at water height.
						Vector3 vDest = Quaternion.AngleAxis(fFacingAngle_, Vector3.up) * new Vector3(0f, 0f, 1f);
						vDest *= fCastingDist;
						vDest += vDistanceStart_;
						vDest.y = 0f;

						// Cleared so the flying state re-arms the kinematic switch for this throw.
						bThrown_ = false;
						CurrBait.shared.flyTo(vDest, fCastingDist);
						fFishingFacingAngle_ = fTargetFacingAngle_;
						
						FishingManager.shared.setState(FishingState.eFlying);		

						SFXManager.shared.play(SFXKey.eCastingSwing);
					}		
				}
				
				// Tutorial throw pose: the rod swings forward at 1000 degrees per second up to 20
				// degrees for 0.8 seconds, then the character returns to casting with the charge
				// reset.
				if(PlayerManager.shared.isTutorialCastingNow() && 
				   CharacterManager.shared.iState_ == CharacterState.eFishingThrow &&
				   fThrowPoseTimer_ < 0.8f) {
					fThrowPoseTimer_ += fDeltaTime;	
					vTargetAngle_.x += fDeltaTime * 1000f;
					if(vTargetAngle_.x > 20f) {
						vTargetAngle_.x = 20f;
					}
					vCurrAngle_ = vTargetAngle_;

					if(fThrowPoseTimer_ >= 0.8f) {
						fThrowPoseTimer_ = 0f;
						CharacterManager.shared.setState(CharacterState.eFishingCasting);
						CharacterManager.shared.setThrowAniTime(0f);	
						fTargetCastingForce_ = 0f;
						fCastingAni_ = fCastingForce_ = 0f;
					}
				}
				else if(InputManager.GetTouchCount() <= 0) {
					vPos_ = Vector2.zero;
					vDelta_ = Vector2.zero;
					
					fCastingAni_ += (fCastingForce_ - fCastingAni_) * fDeltaTime * 10f;
					fTargetCastingForce_ += (0f - fTargetCastingForce_) * fDeltaTime * 5f;
					vTargetAngle_ += (Vector3.zero - vTargetAngle_) * fDeltaTime * 5f;
				}
				else {
					// While held, the throw animation advances at least 1.5 units per second even
					// when the force is not rising.
					fCastingAni_ += Mathf.Max(0.3f, fCastingForce_ - fCastingAni_) * fDeltaTime * 5f;
				}
				
				updateCastingDistance();
				CharacterManager.shared.setLineEndTargetPosition();
			}
			break;
		case FishingState.eFlying: 
			fLineTension_ = 0.5f;
			fTargetBending_ = 0f;
			
			// Swings the rod forward at 1000 degrees per second; reaching the 20 degree stop marks
			// the throw as done once and makes the line end kinematic.
			vTargetAngle_.x += fDeltaTime * 1000f;
			if(vTargetAngle_.x > 20f) {
				vTargetAngle_.x = 20f;
				if(!bThrown_) {
					bThrown_ = true;
					CharacterManager.shared.setLineEndKinematic(true);
				}
			}
			
			vCurrAngle_ = vTargetAngle_;			
			
			updateCastingDistance();
			// Until the swing finishes, the line end follows its target position; afterwards the
			// line is simulated normally.
			if(!bThrown_) {
				CharacterManager.shared.setLineEndTargetPosition();
			}
			else {
				CharacterManager.shared.updateLine();
			}
			break;
		case FishingState.eWaiting: 
			fLineTension_ = 0.8f;
			fTargetBending_ = 0f;
			
			// While waiting, tension is 0.8 and the rod aims at the bait, taking input into
			// account.
			updateRodRotation();
			updateCastingDistance();
			CharacterManager.shared.updateLine();
			break;
		case FishingState.eHookingTutorial: break;
		case FishingState.eHooking: 
			// Hooking ignores touches for aiming and lets the bite pulses drive tension and bend.
			updateUIBiting(fDeltaTime);
			updateRodRotation(false);
			CharacterManager.shared.updateLine();
			break;
		case FishingState.eFightingTutorial: 
			// Fighting tension starts at 0.9 and adds a tenth of the tutorial's tension; bend
			// comes straight from the tutorial.
			fLineTension_ = 0.9f + TutorialFightingPopupScene.fTension_ * 0.1f;
			fTargetBending_ = TutorialFightingPopupScene.fBending_;
			
			updateRodForceForTutorial();
			updateRodRotationForTutorial();
			updateReelAniForTutorial();
			CharacterManager.shared.updateLine();
			break;
		case FishingState.ePotionTutorial: break;
		case FishingState.eTensionTutorial: break;
		case FishingState.eFighting: 
			// Same scheme as the tutorial but from the real line: 0.9 plus a tenth of its tension.
			fLineTension_ = 0.9f + pLine_.getLineTension() * 0.1f;
			fTargetBending_ = pLine_.getBending();
			
			updateRodForce();
			updateRodRotation();
			
			// Only eFighting and eRage run the line's penalty and fix checks; the stunned states
			// run updateCounterStunned instead, and eWillRage runs neither.
			pLine_.updatePenalty(fDeltaTime);
			pLine_.checkFix(fDeltaTime);
			pLine_.update(fDeltaTime);
			
			updateReelAni();
			updateFacing(fDeltaTime);
			
			CharacterManager.shared.updateLine();			
			break;
		case FishingState.eCounterTutorial: break;
		case FishingState.eCounterStunned: 
			fLineTension_ = 0.9f + pLine_.getLineTension() * 0.1f;
			fTargetBending_ = pLine_.getBending();
			
			updateRodForce();
			updateRodRotation();

			pLine_.updateCounterStunned(fDeltaTime);
			pLine_.update(fDeltaTime);				
			
			updateReelAni();
			updateFacing(fDeltaTime);
			
			CharacterManager.shared.updateLine();	
			break;
		case FishingState.eStunTutorial: break;
		case FishingState.eStunned: 
			fLineTension_ = 0.9f + pLine_.getLineTension() * 0.1f;
			fTargetBending_ = pLine_.getBending();
			
			updateRodForce();
			updateRodRotation();
			
			pLine_.updateCounterStunned(fDeltaTime);
			pLine_.update(fDeltaTime);
			
			updateReelAni();
			updateFacing(fDeltaTime);
			
			CharacterManager.shared.updateLine();
			break;
		case FishingState.eRageTutorial: break;
		case FishingState.eWillRage: 
			fLineTension_ = 0.9f + pLine_.getLineTension() * 0.1f;
			fTargetBending_ = pLine_.getBending();
			
			updateRodForce();
			updateRodRotation();
			
			pLine_.update(fDeltaTime);
			
			updateReelAni();
			updateFacing(fDeltaTime);
			
			CharacterManager.shared.updateLine();			
			break;
		case FishingState.eRage: 
			fLineTension_ = 0.9f + pLine_.getLineTension() * 0.1f;
			fTargetBending_ = pLine_.getBending();
			
			updateRodForce();
			updateRodRotation();
			
			pLine_.updatePenalty(fDeltaTime);
			pLine_.checkFix(fDeltaTime);
			pLine_.update(fDeltaTime);
			
			updateReelAni();
			updateFacing(fDeltaTime);
			
			CharacterManager.shared.updateLine();	
			
			break;
		case FishingState.eBackOff: 
			fLineTension_ = 1f;
			fTargetBending_ = 1f;
			// Backing off clears the rod force, fully tenses and bends the line and plays the reel
			// backwards.
			vRodForceDir_ = Vector3.zero;
			
			updateRodRotation();
			
			pLine_.update(fDeltaTime);
			
			releaseReelAni();
			
			CharacterManager.shared.updateLine();			
			break;
		case FishingState.eLandingTutorial: break;
		case FishingState.eLanding: 
			fLineTension_ = 1f;
			fTargetBending_ = 1f;
			updateFacing(fDeltaTime);
			CharacterManager.shared.updateLine();	
			updateRodRotation();
			break;
		case FishingState.eFightingTutorialEnding: 
			fLineTension_ = 0.9f + TutorialFightingPopupScene.fTension_ * 0.1f;
			fTargetBending_ = TutorialFightingPopupScene.fBending_;
			
			updateRodForceForTutorial();
			updateRodRotationForTutorial();
			updateReelAniForTutorial();
			CharacterManager.shared.updateLine();
			break;
		case FishingState.eSuccess: 
			if(FishingManager.shared.iEnding_ == CharacterState.eEnding1) {
				if(FishingManager.shared.bCut1Played_) {
					fLineTension_ = 1f;
				}
				else {
					fLineTension_ = 1f;
				}
			}	
			else if(FishingManager.shared.iEnding_ == CharacterState.eEnding2) {
				if(FishingManager.shared.bCut2Played_) {
					fLineTension_ = 1f;
				}
				else {
					fLineTension_ = 1f;
				}
			}
			else {
				fLineTension_ = 1f;
			}
			
			fTargetBending_ = 0f;
			// On success the rod tilts back to -100 degrees and the facing returns to center while
			// the ending line update runs.
			vTargetAngle_ = new Vector3(-100f, 0f, 0f);
			
			fTargetFacingAngle_ = 0f;
			fFishingFacingAngle_ = 0f;
			
			updateFacing(fDeltaTime);
			
			CharacterManager.shared.updateLineForEnding();
			break;
		case FishingState.eRunaway: 
			// Runaway and snapped lines drop tension and bend to zero and turn the facing back to
			// center.
			fLineTension_ = 0f;
			fTargetBending_ = 0f;
			fTargetFacingAngle_ = 0f;
			fFishingFacingAngle_ = 0f;			
			updateFacing(fDeltaTime);
			break;
		case FishingState.eLineSnapped: 
			fLineTension_ = 0f;
			fTargetBending_ = 0f;
			fTargetFacingAngle_ = 0f;
			fFishingFacingAngle_ = 0f;			
			updateFacing(fDeltaTime);
			break;
		default: break;
		}
		
		// These run for every state, including the ones whose case does nothing.
		updateRotation(fDeltaTime);
		
		updateBending(fDeltaTime);
		updateEffectColor(fDeltaTime);
	}
	void LateUpdate() {
		if(!bPrepared_) {
			return;
		}
		// Eases the shown tension toward the state's target at rate 1 per second, after update has
		// set the target for this frame.
		fCurrLineTension_ += (fLineTension_ - fCurrLineTension_) * TimeManager.deltaTime;
		
		CharacterManager.shared.setTension(fCurrLineTension_);
	}
	
	void OnGUI () {
		// Only eEnter and eStandby react here; every other state draws nothing.
		switch(FishingManager.shared.iState_) {
		case FishingState.eInit: break;
		case FishingState.eEnter: 
			if(FishingScene.shared != null &&
			   SceneManager.shared.getCurrSceneID() == SceneID.eFishing && 
			   !SceneManager.shared.hasAnyPopup()) {
				// An invisible full-screen button catches the tap; the cover check comes first so
				// the button is only drawn without a cover, and the tutorial and canCast checks
				// run only after a press.
				GUI.depth = 100;
				if(!SceneManager.shared.bNeedCover_ &&
				   GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GUIStyle.none) &&
				   !PlayerManager.shared.willTreasureTutorialEnchant() && 
				   !PlayerManager.shared.willTreasureTutorialOpenReward() && 
				   PlayerManager.shared.canCast()
				   ) {
					FishingManager.shared.setState(FishingState.eCasting);
					
					// Seeds the drag origin with the tap position so the first casting frame
					// measures from it.
					vPos_ = InputManager.GetTouchPosition(0);
					vDelta_ = Vector2.zero;
				}
			}
			break;
		case FishingState.eStandby: 
			if(FishingScene.shared != null &&
			   SceneManager.shared.getCurrSceneID() == SceneID.eFishing && 
			   !SceneManager.shared.hasAnyPopup()) {
				GUI.depth = 100;
				if(!SceneManager.shared.bNeedCover_ &&
				   GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GUIStyle.none) &&
				   !PlayerManager.shared.willTreasureTutorialEnchant() && 
				   !PlayerManager.shared.willTreasureTutorialOpenReward() && 
				   PlayerManager.shared.canCast()
				   ) {
					FishingManager.shared.setState(FishingState.eCasting);
					
					vPos_ = InputManager.GetTouchPosition(0);
					vDelta_ = Vector2.zero;
				}
			}
			break;
		case FishingState.eCasting: break;
		case FishingState.eFlying: break;
		case FishingState.eWaiting: break;
		case FishingState.eHookingTutorial: break;
		case FishingState.eHooking: break;
		case FishingState.eFightingTutorial: break;
		case FishingState.ePotionTutorial: break;
		case FishingState.eTensionTutorial: break;
		case FishingState.eFighting: break;
		case FishingState.eCounterTutorial: break;
		case FishingState.eCounterStunned: break;
		case FishingState.eStunTutorial: break;
		case FishingState.eStunned: break;
		case FishingState.eRageTutorial: break;
		case FishingState.eWillRage: break;
		case FishingState.eRage: break;
		case FishingState.eBackOff: break;
		case FishingState.eLandingTutorial: break;
		case FishingState.eLanding: break;
		case FishingState.eFightingTutorialEnding: break;
		case FishingState.eSuccess: break;
		case FishingState.eRunaway: break;
		case FishingState.eLineSnapped: break;
		default: break;
		}
	}
	
	private void updateFacing(float fDeltaTime) {
		// Clamps the requested yaw to ±12 degrees and eases the actual facing toward it at rate 10
		// per second.
		fTargetFacingAngle_ = Mathf.Clamp(fTargetFacingAngle_, -12f, 12f);
		fFacingAngle_ += (fTargetFacingAngle_ - fFacingAngle_) * fDeltaTime * 10f;
	}
	
	/// <summary>
	/// Accumulates time and, once past the random threshold, spikes tension to 0.6 to 0.8, picks a
	/// new 0.5 to 3 second wait and signals a bite to the scene.
	/// </summary>
	private void updateUIBiting(float fDeltaTime) {
		fHookingUITimer_ += fDeltaTime;
		if(fHookingUITimer_ > fHookingUIRandomTarget_) {
			fHookingUITimer_ = 0f;
			fHookingUIRandomTarget_ = UnityEngine.Random.Range(0.5f, 3f);
			
			fLineTension_ = UnityEngine.Random.Range(0.6f, 0.8f);
			
			FishingScene.shared.setBiting();
		}
		// Between pulses tension relaxes toward 0.5 at rate 1 per second, and bend follows tension
		// exactly.
		fLineTension_ += (0.5f - fLineTension_) * fDeltaTime;
		
		fTargetBending_ = fLineTension_;
	}
	
	/// <summary>
	/// Eases bend toward its target, then scales it by how sharply the line leaves the rod tip
	/// before posing the bend clip.
	/// </summary>
	private void updateBending(float fDeltaTime) {
		fCurrBending_ += (fTargetBending_ - fCurrBending_) * fDeltaTime;
		
		vRodDir_ = pRod01_.position - pRodStart_.position;
		vRodDir_.Normalize();
		vRodDir_ *= fRodLength_;
		
		vToBait_ = CurrBait.shared.transform.position - (pRodStart_.position + vRodDir_);
		fRodAngle_ = Vector3.Angle(-vRodDir_, vToBait_);
		// The angle between the reversed rod and the line maps to a 0..1 factor: line straight
		// along the rod (180 degrees) gives 0, a right angle gives 1, sharper angles clamp to 1.
		fRodAngle_ = (180f - fRodAngle_) / 90f;
		fRodAngle_ = Mathf.Clamp01(fRodAngle_);
		
		pRodAni_["bend"].normalizedTime = fCurrBending_ * fRodAngle_;
		pRodAni_["bend"].enabled = true;
	}
	
	private void updateReelAni() {
		// Plays the reel clip forward while touched and backward otherwise.
		if(shared.isWinding) {
			pReelAni_["reel"].speed = 1f;
		}
		else {
			pReelAni_["reel"].speed = -1f;
		}
	}
	
	private void updateReelAniForTutorial() {	
		// In the tutorial the reel turns only during the stun step and stands still otherwise.
		if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eStun) {
			pReelAni_["reel"].speed = 1f;
		}
		else {
			pReelAni_["reel"].speed = 0f;
		}
	}
	
	public void playReelAni() {
		if(pReelAni_ != null) {
			pReelAni_["reel"].speed = 1f;
		}
	}
	public void stopReelAni() {
		if(pReelAni_ != null) {
			pReelAni_["reel"].speed = 0f;
		}
	}
	public void releaseReelAni() {
		if(pReelAni_ != null) {
			pReelAni_["reel"].speed = -1f;
		}
	}

	/// <summary>
	/// Ground-plane distance from the start point to the bait, ignoring height.
	/// </summary>
	private void updateCastingDistance() {
		Vector3 vPos = CurrBait.shared.transform.position;
		vPos.y = 0f;
		fCastingDistance_ = Vector3.Distance(vDistanceStart_, vPos);
	}
	
	private void updateRodForce() {
		if(isWinding) {			
			// While winding, the force points from the bait toward the rod tip on the ground
			// plane, turned against the rod's current yaw and normalized; releasing clears it.
			Vector3 vForceDir = pRodEnd_.position - CurrBait.shared.transform.position;
			vForceDir *= 0.1f;
			vForceDir.y = 0f;
			vRodForceDir_ = Quaternion.AngleAxis(-vCurrAngle_.y, Vector3.up) * vForceDir.normalized;
			vRodForceDir_.Normalize();
		}
		else {
			vRodForceDir_ = Vector3.zero;
		}
	}
	
	/// <summary>
	/// The timeline steps leave the force as it was; the tension and stun steps aim it like
	/// updateRodForce, and any other step clears it.
	/// </summary>
	private void updateRodForceForTutorial() {		
		if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine2 ||
		   TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine1) {
		}
		else if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow1) {
			Vector3 vForceDir = pRodEnd_.position - CurrBait.shared.transform.position;
			vForceDir *= 0.1f;
			vForceDir.y = 0f;
			vRodForceDir_ = Quaternion.AngleAxis(-vCurrAngle_.y, Vector3.up) * vForceDir.normalized;
			vRodForceDir_.Normalize();
		}
		else if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow2) {
			Vector3 vForceDir = pRodEnd_.position - CurrBait.shared.transform.position;
			vForceDir *= 0.1f;
			vForceDir.y = 0f;
			vRodForceDir_ = Quaternion.AngleAxis(-vCurrAngle_.y, Vector3.up) * vForceDir.normalized;
			vRodForceDir_.Normalize();
		}
		else if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow3) {
			Vector3 vForceDir = pRodEnd_.position - CurrBait.shared.transform.position;
			vForceDir *= 0.1f;
			vForceDir.y = 0f;
			vRodForceDir_ = Quaternion.AngleAxis(-vCurrAngle_.y, Vector3.up) * vForceDir.normalized;
			vRodForceDir_.Normalize();
		}
		else if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionRed) {
			Vector3 vForceDir = pRodEnd_.position - CurrBait.shared.transform.position;
			vForceDir *= 0.1f;
			vForceDir.y = 0f;
			vRodForceDir_ = Quaternion.AngleAxis(-vCurrAngle_.y, Vector3.up) * vForceDir.normalized;
			vRodForceDir_.Normalize();
		}
		else if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionWhite) {
			Vector3 vForceDir = pRodEnd_.position - CurrBait.shared.transform.position;
			vForceDir *= 0.1f;
			vForceDir.y = 0f;
			vRodForceDir_ = Quaternion.AngleAxis(-vCurrAngle_.y, Vector3.up) * vForceDir.normalized;
			vRodForceDir_.Normalize();
		}
		else if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eStun) {
			Vector3 vForceDir = pRodEnd_.position - CurrBait.shared.transform.position;
			vForceDir *= 0.1f;
			vForceDir.y = 0f;
			vRodForceDir_ = Quaternion.AngleAxis(-vCurrAngle_.y, Vector3.up) * vForceDir.normalized;
			vRodForceDir_.Normalize();
		}
		else {
			vRodForceDir_ = Vector3.zero;
		}
	}
	
	public void setToRightCountered() {
		// Sets the current yaw directly, so the rod snaps to the side and updateRotation then
		// eases it back toward its target.
		vCurrAngle_.y = 40f;
	}
	public void setToLeftCountered() {
		vCurrAngle_.y = -40f;
	}
	
	/// <summary>
	/// When interaction is on, a touch is held and a fish is on, the pitch and yaw follow the touch
	/// and fish strength; otherwise the rod leans forward 10 degrees and yaws toward the bait.
	/// </summary>
	public void updateRodRotation(bool bInteract = true) {
		if(bInteract && isWinding && !Ex.IsContentNull(CurrBait.shared.pFish_)) {
			float fHalfStrength = CurrBait.shared.pFish_.strHalf;
			if(FishingManager.shared.iState_ == FishingState.eFighting || 
			   FishingManager.shared.iState_ == FishingState.eRage) {
				if(CurrBait.shared.pFish_.isStrong) {
					// Maps strength between strHalf and vSTRs_.w to 0..1; e.g. half 50, top 100,
					// current 75 gives 0.5 and a pitch of -45 degrees.
					float fNorm = (CurrBait.shared.pFish_.str - fHalfStrength) / (CurrBait.shared.pFish_.vSTRs_.w - fHalfStrength);					
					vTargetAngle_.x = Mathf.Lerp(-70f, -20f, fNorm);					
					// The 1/20 second slot count decides the shake: one slot in three adds and the
					// other two subtract, scaled by the line's normalized tension.
					if(((int)(Time.timeSinceLevelLoad * 20f)) % 3 == 0) {
						vCurrAngle_.x += 2f * pLine_.getNormalizedTension();
					}
					else {
						vCurrAngle_.x -= 2f * pLine_.getNormalizedTension();
					}
					
					Vector3 vTouch = InputManager.GetTouchPosition(0);
					// Touch x is mapped to -1..1 across the screen; at width 1000 a touch at 750
					// gives 0.5, a 20 degree yaw.
					float fXPos = (vTouch.x - Screen.width * 0.5f) / (Screen.width * 0.5f);
					fXPos = Mathf.Clamp(fXPos, -1f, 1f);
					
					Vector3 vCameraToBait = CurrBait.shared.transform.position - pRodStart_.position;
					vCameraToBait.y = 0f;
					vCameraToBait.Normalize();
					float fAngle = Vector3.Angle(vCameraToBait, new Vector3(0f, 0f, 1f)) * Mathf.Sign(CurrBait.shared.transform.position.x) - fFacingAngle_;
					// Stronger fish pull the yaw from the touch-only angle toward a mix that is
					// three quarters the bait's bearing.
					vTargetAngle_.y = Mathf.Lerp(fXPos * 40f, Mathf.Lerp(fXPos * 40f, fAngle, 0.75f), fNorm);
				}
				else {
					vTargetAngle_.x = -70f;
					
					Vector3 vTouch = InputManager.GetTouchPosition(0);
					float fXPos = (vTouch.x - Screen.width * 0.5f) / (Screen.width * 0.5f);
					fXPos = Mathf.Clamp(fXPos, -1f, 1f);
					vTargetAngle_.y = fXPos * 40f;
				}
			}
			else {
				vTargetAngle_.x = -70f;
				
				Vector3 vTouch = InputManager.GetTouchPosition(0);
				float fXPos = (vTouch.x - Screen.width * 0.5f) / (Screen.width * 0.5f);
				fXPos = Mathf.Clamp(fXPos, -1f, 1f);
				vTargetAngle_.y = fXPos * 40f;
			}

			// Projects the bait onto the plane through the rod facing along forward, then measures
			// the signed angle from the rod reference's down direction to it; the sign comes from
			// the cross product along forward.
			Plane flattenPlane = new Plane(transform.forward, this.transform.position);
			Vector3 vBaitPlanarPosition = CurrBait.shared.transform.position - Vector3.Project(CurrBait.shared.transform.position - this.transform.position, flattenPlane.normal);
			Vector3 vDesired = -RodTransformRef.shared.transform.up; 
			int zAxisRotateSign = -(int)Mathf.Sign(Vector3.Dot(transform.forward, Vector3.Cross(vBaitPlanarPosition - this.transform.position, vDesired)));
			fRodFacingAngle_ = Vector3.Angle(vBaitPlanarPosition - this.transform.position, vDesired) * zAxisRotateSign;
			
			vTargetAngle_.z = fRodFacingAngle_;
		}
		else {
			vTargetAngle_.x = 10f;
			Vector3 vCameraToBait = CurrBait.shared.transform.position - pRodStart_.position;
			vCameraToBait.y = 0f;
			vCameraToBait.Normalize();
			float fAngle = Vector3.Angle(vCameraToBait, new Vector3(0f, 0f, 1f));
			vTargetAngle_.y = fAngle * Mathf.Sign(CurrBait.shared.transform.position.x) - fFacingAngle_;

			Plane flattenPlane = new Plane(transform.forward, this.transform.position);
			Vector3 vBaitPlanarPosition = CurrBait.shared.transform.position - Vector3.Project(CurrBait.shared.transform.position - this.transform.position, flattenPlane.normal);
			Vector3 vDesired = -RodTransformRef.shared.transform.up; 
			int zAxisRotateSign = -(int)Mathf.Sign(Vector3.Dot(transform.forward, Vector3.Cross(vBaitPlanarPosition - this.transform.position, vDesired)));
			fRodFacingAngle_ = Vector3.Angle(vBaitPlanarPosition - this.transform.position, vDesired) * zAxisRotateSign;

			vTargetAngle_.z = fRodFacingAngle_;
		}
	}
	/// <summary>
	/// Uses a fixed touch ratio of -0.3, a 12 degree yaw, during the tension and stun steps; the
	/// timeline steps leave the targets unchanged.
	/// </summary>
	public void updateRodRotationForTutorial() {
		if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine2 ||
		   TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine1) {
		}
		else if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow1 ||
				TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow2 ||
				TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow3 ||
				TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionRed ||
				TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionWhite ||
				TutorialFightingPopupScene.iState_ == TutorialFightingState.eStun) {
			vTargetAngle_.x = -70f;

			float fXRatio = -0.3f;
			fXRatio = Mathf.Clamp(fXRatio, -1f, 1f);

			vTargetAngle_.y = fXRatio * 40f;

			Plane flattenPlane = new Plane(transform.forward, this.transform.position);
			Vector3 vBaitPlanarPosition = CurrBait.shared.transform.position - Vector3.Project(CurrBait.shared.transform.position - this.transform.position, flattenPlane.normal);
			Vector3 vDesired = -RodTransformRef.shared.transform.up; 
			int zAxisRotateSign = -(int)Mathf.Sign(Vector3.Dot(transform.forward, Vector3.Cross(vBaitPlanarPosition - this.transform.position, vDesired)));
			fRodFacingAngle_ = Vector3.Angle(vBaitPlanarPosition - this.transform.position, vDesired) * zAxisRotateSign;
			
			vTargetAngle_.z = fRodFacingAngle_;
		}
		else {
			vTargetAngle_.x = 10f;
			Vector3 vCameraToBait = CurrBait.shared.transform.position - pRodStart_.position;
			vCameraToBait.y = 0f;
			vCameraToBait.Normalize();
			float fAngle = Vector3.Angle(vCameraToBait, new Vector3(0f, 0f, 1f));
			vTargetAngle_.y = fAngle * Mathf.Sign(CurrBait.shared.transform.position.x) - fFacingAngle_;
			
			Plane flattenPlane = new Plane(transform.forward, this.transform.position);
			Vector3 vBaitPlanarPosition = CurrBait.shared.transform.position - Vector3.Project(CurrBait.shared.transform.position - this.transform.position, flattenPlane.normal);
			Vector3 vDesired = -RodTransformRef.shared.transform.up; 
			int zAxisRotateSign = -(int)Mathf.Sign(Vector3.Dot(transform.forward, Vector3.Cross(vBaitPlanarPosition - this.transform.position, vDesired)));
			fRodFacingAngle_ = Vector3.Angle(vBaitPlanarPosition - this.transform.position, vDesired) * zAxisRotateSign;
			
			vTargetAngle_.z = fRodFacingAngle_;
		}
	}
	
	/// <summary>
	/// Eases the current angles toward their targets, builds the rod pose from them and applies it
	/// except in the pre-cast and flight states.
	/// </summary>
	private void updateRotation(float fDeltaTime) {
		if(FishingManager.shared.iState_ == FishingState.eCasting) {
		}
		else if(FishingManager.shared.iState_ == FishingState.eFlying) {
		}
		else {
			if(FishingManager.shared.iState_ == FishingState.eFightingTutorial) {
				if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine2 ||
				   TutorialFightingPopupScene.iState_ == TutorialFightingState.eTimeLine1) {
				}
				else if(TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow1 ||
						TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow2 ||
						TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionYellow3 ||
						TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionRed ||
						TutorialFightingPopupScene.iState_ == TutorialFightingState.eTensionWhite ||
						TutorialFightingPopupScene.iState_ == TutorialFightingState.eStun) {
					// While winding, every axis eases at rate 10 per second; roll always snaps to
					// its target.
					vCurrAngle_ += (vTargetAngle_ - vCurrAngle_) * fDeltaTime * 10f;
					vCurrAngle_.z = vTargetAngle_.z;
				}
				else {
					// Without a touch the axes ease at different rates: pitch 2, yaw 5 and roll 10
					// per second.
					vCurrAngle_ += Vector3.Scale(vTargetAngle_ - vCurrAngle_, new Vector3(2f, 5f, 10f)) * fDeltaTime;
					vCurrAngle_.z = vTargetAngle_.z;
				}
			}
			else {
				if(isWinding) {
					vCurrAngle_ += (vTargetAngle_ - vCurrAngle_) * fDeltaTime * 10f;
					vCurrAngle_.z = vTargetAngle_.z;
				}
				else {
					vCurrAngle_ += Vector3.Scale(vTargetAngle_ - vCurrAngle_, new Vector3(2f, 5f, 10f)) * fDeltaTime;
					vCurrAngle_.z = vTargetAngle_.z;
				}
			}
		}

		// Pitch is applied first, then yaw, then roll, all relative to the starting rotation.
		qTarget_ = qInit_ * Quaternion.AngleAxis(vCurrAngle_.x, Vector3.right) * Quaternion.AngleAxis(vCurrAngle_.y, Vector3.up) * Quaternion.AngleAxis(vCurrAngle_.z, Vector3.forward);

		if(FishingManager.shared.iState_  == FishingState.eEnter ||
		   FishingManager.shared.iState_  == FishingState.eStandby ||
		   FishingManager.shared.iState_  == FishingState.eCasting ||
		   FishingManager.shared.iState_  == FishingState.eFlying
		   ) { 
			
		}
		else {		
			// The facing yaw is applied in world space before the rod pose; in eEnter, eStandby,
			// eCasting and eFlying the transform keeps its rotation.
			transform.rotation = Quaternion.AngleAxis(fFacingAngle_, Vector3.up) * qTarget_;
		}
	}
	

	
	public void setEffectColor(Color cColor) {
		cTargetEffectColor_ = cColor;
	}
	public void updateEffectColor(float fDeltaTime) {
		// Requires prepare() to have set the line; tension grades outside 0 to 3 keep the previous
		// target color.
		int iTension = pLine_.tensionGrade;
		
		// Success and grades 0 and 1 show translucent black, grade 2 translucent white and grade 3
		// translucent yellow.
		if(FishingManager.shared.iState_ == FishingState.eSuccess) {
			setEffectColor(new Color(0f, 0f, 0f, 0.5f));
		}
		else {
			if(iTension == 0) {
				setEffectColor(new Color(0f, 0f, 0f, 0.5f));
			}
			else if(iTension == 1) {
				setEffectColor(new Color(0f, 0f, 0f, 0.5f));
			}
			else if(iTension == 2) {
				setEffectColor(new Color(1f, 1f, 1f, 0.5f));  
			}
			else if(iTension == 3) {
				setEffectColor(new Color(1f, 1f, 0f, 0.5f));  
			}		
		}
		
		// The color eases toward its target at rate 10 per second before being passed to the rod
		// effect.
		cCurrEffectColor_ += (cTargetEffectColor_ - cCurrEffectColor_) * fDeltaTime * 10f;
		CharacterManager.shared.setRodEffectColor(cCurrEffectColor_);
	}

	/// <summary>
	/// Forwards the tick to the line only in eFighting, eCounterStunned, eStunned, eWillRage and
	/// eRage.
	/// </summary>
	public void tickUpdate() {
		switch(FishingManager.shared.iState_) {
		case FishingState.eInit: break;
		case FishingState.eEnter: break;
		case FishingState.eStandby: break;
		case FishingState.eCasting: break;
		case FishingState.eFlying: break;
		case FishingState.eWaiting: break;
		case FishingState.eHookingTutorial: break;
		case FishingState.eHooking: break;
		case FishingState.eFightingTutorial: break;
		case FishingState.ePotionTutorial: break;
		case FishingState.eTensionTutorial: break;
		case FishingState.eFighting: 
			pLine_.tickUpdate();		
			break;
		case FishingState.eCounterTutorial: break;
		case FishingState.eCounterStunned: 
			pLine_.tickUpdate();		
			break;
		case FishingState.eStunTutorial: break;
		case FishingState.eStunned: 
			pLine_.tickUpdate();		
			break;
		case FishingState.eRageTutorial: break;
		case FishingState.eWillRage: 
			pLine_.tickUpdate();		
			break;
		case FishingState.eRage: 
				pLine_.tickUpdate();
			break;
		case FishingState.eBackOff: break;
		case FishingState.eLandingTutorial: break;
		case FishingState.eLanding: break;
		case FishingState.eFightingTutorialEnding: break;
		case FishingState.eSuccess: break;
		case FishingState.eRunaway: break;
		case FishingState.eLineSnapped: break;
		default: break;
		}
	}
	
	private void OnDrawGizmos () {
	}
}
