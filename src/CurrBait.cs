/*
 * Drives the bait or float object across one fishing round, reading FishingManager.shared.iState_
 * every frame to decide where it sits and which particle effects fire. Casting moves it along a
 * parabola from vInitPos_ to vTarget_, which flyTo sets up. Waiting bobs the float until a random
 * delay runs out, then hooks the fish. Fighting states let the Fish object update itself and place
 * the bait at rod position plus the fish's direction times its current distance. On success it
 * spawns a model of the fish hanging from the character's hand with a line drawn to its mouth, and
 * prepare resets everything for the next cast.
 */
using UnityEngine;

public class CurrBait : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts and this class's own hooking code reach the most recently
    /// awakened instance through it.
    /// </summary>
    public static CurrBait shared;

    /// <summary>
    /// Copied from PlayerManager in Start. In the code shown it is only read for the log line
    /// there.
    /// </summary>
    public Bait pBait_;

    /// <summary>
    /// Assigned from PlayerManager.shared.getFish() when the bait lands. Every fighting, tick and
    /// success path reads it without a null check.
    /// </summary>
    public Fish pFish_;
    /// <summary>
    /// The child named "Float". Its renderer is the visible bobber, and its local y is animated
    /// while waiting.
    /// </summary>
    public GameObject pFloat_;
    /// <summary>
    /// Peak height of the casting arc. flyTo overwrites it with 0.3 times the cast distance.
    /// </summary>
    public float fMaxHeight_ = 10;

    /// <summary>
    /// The fish model shown on success. It is created by showFish and destroyed by showFish,
    /// showHook and hideFish, which also drop pLine_ with it.
    /// </summary>
    public GameObject pFloppingFish_;

    /// <summary>
    /// Quality-based multiplier on the burst sizes of the pong and spray particles, set by
    /// ApplyEffectRate. For example, 70 * 0.5 emits 35 particles on low quality.
    /// </summary>
    public static float fEffectRate_ = 1;

    /// <summary>
    /// vInitPos_ is where every cast starts and where prepare returns the bait. vTarget_ is the
    /// landing point, and vScreenPos_ is refreshed at the end of each update.
    /// </summary>
    public Vector3
        vScreenPos_,
        vInitPos_,
        vVel_,
        vAcc_,
        vTarget_;
    /// <summary>
    /// fFlyingTime_ counts up from zero during the eFlying state until it reaches
    /// fFlyingTotalTime_.
    /// </summary>
    public float
        fFlyingTotalTime_,
        fFlyingTime_;

    /// <summary>
    /// fTimer_ counts time spent waiting, and the fish bites once it passes fWaitingTime_, which is
    /// drawn at random on landing.
    /// </summary>
    private float fTimer_;
    private float fWaitingTime_;

    public GameObject pWaveEffect_, pSprayEffect_, pPongEffect_, pStunnedEffect_;
    public GameObject pOnFishGroupIconEffect_, pOnFishGroupLightEffect_;
    public GameObject pOnFishGroupGreenEffect1_, pOnFishGroupGreenEffect2_;
    public Transform pFishLineEnd_;

    /// <summary>
    /// True from the bite until showHook clears it. While set, the float sinks, and the bite block
    /// cannot run a second time.
    /// </summary>
    public bool bHooked_;
    public LineRenderer pLine_;
    /// <summary>
    /// Local offset of the fish-group icon and light effects. While the icon has particles during
    /// waiting, it eases toward y = 0.5.
    /// </summary>
    public Vector3 vFishGroupEffectLocal_ = new Vector3(0, -0.5f, 0);

    /// <summary>
    /// Emission periods in seconds for the wave and spray effects, rewritten by each state in
    /// update. A value of 0 stops the periodic emission, and the matching timer then stays
    /// unchanged.
    /// </summary>
    public float fWaveTime_, fSprayTime_;
    private float fWaveTimer_, fSprayTimer_;

    /// <summary>
    /// Registers this instance as shared before any Start runs, so other objects can use it from
    /// their own Start.
    /// </summary>
    void Awake()
    {
        shared = this;
    }
    // Use this for initialization
    void Start()
    {
        pFloat_ = transform.FindChild("Float").gameObject;
        pFloat_.renderer.enabled = false;

        vInitPos_ = transform.position;

        pWaveEffect_ = (GameObject)Instantiate((GameObject)DataManager.GetResource("Effect/circle_wave", typeof(GameObject)));
        pWaveEffect_.transform.parent = transform;
        pWaveEffect_.transform.localPosition = new Vector3(0, 0.01f, 0);

        pSprayEffect_ = (GameObject)Instantiate((GameObject)DataManager.GetResource("Effect/spray_fighting", typeof(GameObject)));
        pSprayEffect_.transform.parent = transform;
        pSprayEffect_.transform.localPosition = new Vector3(0, 0.01f, 0);

        pPongEffect_ = (GameObject)Instantiate((GameObject)DataManager.GetResource("Effect/spray_casting", typeof(GameObject)));
        pPongEffect_.transform.parent = transform;
        pPongEffect_.transform.localPosition = new Vector3(0, 0.01f, 0);

        GameObject pTemp = (GameObject)Instantiate((GameObject)DataManager.GetResource("Effect/stunned_star_rotation", typeof(GameObject)));
        pTemp.transform.parent = transform;
        pTemp.transform.localPosition = new Vector3(0, 0.01f, 0);
        // Only the first child of the stunned prefab holds the particle system that
        // playStunnedEffect and stopStunnedEffect control, and it starts stopped.
        pStunnedEffect_ = pTemp.transform.GetChild(0).gameObject;
        stopStunnedEffect();

        pOnFishGroupIconEffect_ = (GameObject)Instantiate((GameObject)DataManager.GetResource("Effect/FishGourp_casting_icon", typeof(GameObject)));
        pOnFishGroupIconEffect_.transform.parent = transform;
        pOnFishGroupIconEffect_.transform.localPosition = vFishGroupEffectLocal_;

        pOnFishGroupLightEffect_ = (GameObject)Instantiate((GameObject)DataManager.GetResource("Effect/FishGourp_casting_light", typeof(GameObject)));
        pOnFishGroupLightEffect_.transform.parent = transform;
        pOnFishGroupLightEffect_.transform.localPosition = vFishGroupEffectLocal_;

        pOnFishGroupGreenEffect1_ = (GameObject)Instantiate((GameObject)DataManager.GetResource("Effect/FishGroup_casting_water1", typeof(GameObject)));
        pOnFishGroupGreenEffect1_.transform.parent = transform;
        pOnFishGroupGreenEffect1_.transform.localPosition = new Vector3(0, 0.1f, 0);
        // The green water effects are stopped and cleared at once so they show nothing until
        // emitOnFishGroup plays them.
        pOnFishGroupGreenEffect1_.particleSystem.Stop();
        pOnFishGroupGreenEffect1_.particleSystem.Clear();

        pOnFishGroupGreenEffect2_ = (GameObject)Instantiate((GameObject)DataManager.GetResource("Effect/FishGroup_casting_water2", typeof(GameObject)));
        pOnFishGroupGreenEffect2_.transform.parent = transform;
        pOnFishGroupGreenEffect2_.transform.localPosition = new Vector3(0, 0.1f, 0);
        pOnFishGroupGreenEffect2_.particleSystem.Stop();
        pOnFishGroupGreenEffect2_.particleSystem.Clear();

        pBait_ = PlayerManager.shared.pBait_;

        // The character's line ends at this transform while casting and waiting. setSuccess moves
        // it to the hand, and prepare and prepareSuccess set it back.
        CharacterManager.shared.pLineEndTarget_ = transform;

        if (pBait_ != null && pBait_.data != null)
            Log.Print("curr bait : " + pBait_.data.sName_);
    }

    /// <summary>
    /// Maps the configured quality to the particle multiplier: low 0.5, medium 0.7, high 1.0. Any
    /// other value leaves the previous rate unchanged.
    /// </summary>
    public static void ApplyEffectRate()
    {
        VisualQuality quality = ConfigManager.shared.iQuality_;

        if (quality == VisualQuality.eLow)
        {
            fEffectRate_ = 0.5f;
        }
        else if (quality == VisualQuality.eMedium)
        {
            fEffectRate_ = 0.7f;
        }
        else if (quality == VisualQuality.eHigh)
        {
            fEffectRate_ = 1.0f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(FishingManager.shared.bPaused_ == true)
        { 
            return;
        }

        update(TimeManager.deltaTime);
    }

    /// <summary>
    /// Public so a caller can step the bait with its own delta. The switch sets the wave and spray
    /// periods and the position for the current state, and the emitters below then use those
    /// periods.
    /// </summary>
    public void update(float fDeltaTime)
    {
        switch (FishingManager.shared.iState_)
        {
            // Before and during the cast, the bait rests at its current position passed through
            // Water.getRealPosition, with no periodic effects.
            case FishingState.eInit:
                fWaveTime_ = 0;
                fSprayTime_ = 0;
                setPosition(Water.getRealPosition(transform.position));
                break;
            case FishingState.eEnter:
                fWaveTime_ = 0;
                fSprayTime_ = 0;
                setPosition(Water.getRealPosition(transform.position));
                break;
            case FishingState.eStandby:
                fWaveTime_ = 0;
                fSprayTime_ = 0;
                setPosition(Water.getRealPosition(transform.position));
                break;
            case FishingState.eCasting:
                fWaveTime_ = 0;
                fSprayTime_ = 0;
                setPosition(Water.getRealPosition(transform.position));

                break;
            case FishingState.eFlying:
                fWaveTime_ = 0;
                fSprayTime_ = 0;

                // The flight only advances once the rod reports the throw as released. Until then
                // the bait stays where flyTo or Start left it.
                if (CurrRod.shared.bThrown_ == true)
                {
                    fFlyingTime_ += fDeltaTime;

                    // Landing: the bait snaps exactly to the target and a fresh random bite delay
                    // is drawn. It then splashes, shows the float, picks the fish and moves the
                    // round to eWaiting.
                    if (fFlyingTime_ >= fFlyingTotalTime_)
                    {
                        setPosition(vTarget_);

                        fFlyingTime_ = 0;

                        fWaitingTime_ = Random.Range(FishingManager.shared.fMinHookingTime_, FishingManager.shared.fMaxHookingTime_);
                        fTimer_ = 0;

                        pWaveEffect_.particleSystem.Emit(1);
                        pPongEffect_.particleSystem.Emit((int)(70 * fEffectRate_));

                        showFloat();

                        pFish_ = PlayerManager.shared.getFish();
                        
                        SFXManager.shared.play(SFXKey.eCastingSink);

                        // A landing inside a fish group plays a delayed sound and schedules
                        // emitOnFishGroup after 1. turnOffFishGroupEffects cancels that call by
                        // the same object and name.
                        if (FishGroup.shared.isInFishGroup(vTarget_) == true)
                        {
                            SFXManager.shared.playWithDelay(SFXKey.eCastingPoint, 1, false, false);
                            TimerManager.Add(gameObject, "emitOnFishGroup", 1, null);
                            StatManager.shared.sendStatInfo("throw_in_hole", 1);
                        }

                        FishingManager.shared.setState(FishingState.eWaiting);
                    }
                    else
                    {
                        // Parabolic arc: height is (1 - (2r - 1)^2) times fMaxHeight_. It is 0 at
                        // r = 0 and r = 1 and peaks at r = 0.5. For example, r = 0.25 gives 0.75
                        // of the peak, added on top of a straight lerp from start to target.
                        float fRate = Mathf.Clamp(fFlyingTime_ / fFlyingTotalTime_ * 1, 0, 1);
                        float fHeight = (-(fRate * 2 - 1) * (fRate * 2 - 1) + 1) * fMaxHeight_;
                        setPosition(Vector3.Lerp(vInitPos_, vTarget_, fRate) + new Vector3(0, fHeight, 0));
                    }
                }

                break;
            case FishingState.eWaiting:
                fTimer_ += fDeltaTime;


                // Raises the fish-group icon and light only while the icon still has live
                // particles, so a cleared effect keeps its offset.
                if(pOnFishGroupIconEffect_.particleSystem.particleCount > 0)
                {
                    vFishGroupEffectLocal_.y += ( 0.5f - vFishGroupEffectLocal_.y ) * fDeltaTime * 5;
                    pOnFishGroupIconEffect_.transform.localPosition = vFishGroupEffectLocal_;
                    pOnFishGroupLightEffect_.transform.localPosition = vFishGroupEffectLocal_;
                }


                fWaveTime_ = 0.5f;
                fSprayTime_ = 0;

                setPosition(Water.getRealPosition(transform.position));

                // Idle bobbing target of ±0.05 around the float's origin. The float starts at y =
                // -1 from showFloat and eases up to it.
                float fTarget = Mathf.Cos(Time.timeSinceLevelLoad) * 0.05f;

                // Exponential easing: each frame closes deltaTime * 10 of the gap when hooked and
                // deltaTime * 5 otherwise. The sinking to -0.5 on a bite is therefore twice as
                // fast as the idle bob.
                if (bHooked_ == true)
                {
                    fTarget = -0.5f;

                    pFloat_.transform.localPosition = new Vector3(0, pFloat_.transform.localPosition.y + (fTarget - pFloat_.transform.localPosition.y) * fDeltaTime * 10, 0);
                }
                else
                {
                    pFloat_.transform.localPosition = new Vector3(0, pFloat_.transform.localPosition.y + (fTarget - pFloat_.transform.localPosition.y) * fDeltaTime * 5, 0);
                }

                // The bite fires once, when the random wait has elapsed. bHooked_ blocks any
                // repeat until showHook resets it.
                if (fTimer_ > fWaitingTime_ && bHooked_ == false)
                {
                    bHooked_ = true;


                    Vector3 v1 = transform.position;
                    Vector3 v2 = CurrRod.shared.transform.position;
                    // Heights are zeroed so the fish is initialised with the horizontal distance
                    // between bait and rod only.
                    v1.y = v2.y = 0;
                    float fDistance = Vector3.Distance(v1, v2);

                    shared.pFish_.init(fDistance);
                    
                    pWaveEffect_.particleSystem.Emit(5);
                    pPongEffect_.particleSystem.Emit((int)(30 * fEffectRate_));


                    // Passes this object and the name setHooked to the hooking effect, and
                    // setHooked moves the round into eHooking or its tutorial.
                    EffectManager.shared.showEffect(pFish_.getHookingEffectName(), gameObject, "setHooked");
                    CameraManager.shared.setDistance(1);

                    CharacterManager.shared.hideLine();
                    InputManager.Vibrate();
                    turnOffFishGroupEffects();

                    SFXManager.shared.play(SFXKey.eBite);
                }

                break;
            case FishingState.eHookingTutorial:
                break;
            case FishingState.eHooking:
                fWaveTime_ = 0;

                break;
            case FishingState.eFightingTutorial:
                // The fighting tutorial holds the bait at a fixed distance from the rod along the
                // fish's direction, instead of the fish's live distance.
                setPosition(Water.getRealPosition(CurrRod.shared.transform.position + pFish_.vDirection_ * TutorialFightingPopupScene.fDistance_));
                fWaveTime_ = 0.3f;
                fSprayTime_ = 0.3f;
                break;
            case FishingState.ePotionTutorial:
                break;
            case FishingState.eTensionTutorial:
                break;
            case FishingState.eFighting:
                // In each fighting state the fish advances its own state first. The bait then
                // follows rod position plus direction times the fish's current distance, projected
                // onto the water. Calmer states emit every 0.3 s; rage, back-off and landing emit
                // every 0.15 s.
                pFish_.updateFighting(fDeltaTime);
                setPosition(Water.getRealPosition(CurrRod.shared.transform.position + pFish_.vDirection_ * pFish_.fCurrDist_));

                fWaveTime_ = 0.3f;
                fSprayTime_ = 0.3f;

                break;
            case FishingState.eCounterTutorial:
                break;
            case FishingState.eCounterStunned:
                pFish_.updateCounterStunned(fDeltaTime);
                setPosition(Water.getRealPosition(CurrRod.shared.transform.position + pFish_.vDirection_ * pFish_.fCurrDist_));

                fWaveTime_ = 0.3f;
                fSprayTime_ = 0.3f;

                break;
            case FishingState.eStunTutorial:
                break;
            case FishingState.eStunned:
                pFish_.updateStunned(fDeltaTime);
                setPosition(Water.getRealPosition(CurrRod.shared.transform.position + pFish_.vDirection_ * pFish_.fCurrDist_));

                fWaveTime_ = 0.3f;
                fSprayTime_ = 0.3f;

                break;
            case FishingState.eRageTutorial:
                break;
            case FishingState.eWillRage:
                pFish_.updateWillRage(fDeltaTime);
                setPosition(Water.getRealPosition(CurrRod.shared.transform.position + pFish_.vDirection_ * pFish_.fCurrDist_));

                fWaveTime_ = 0.3f;
                fSprayTime_ = 0.3f;

                break;
            case FishingState.eRage:
                pFish_.updateRage(fDeltaTime);
                setPosition(Water.getRealPosition(CurrRod.shared.transform.position + pFish_.vDirection_ * pFish_.fCurrDist_));

                fWaveTime_ = 0.15f;
                fSprayTime_ = 0.15f;

                break;
            case FishingState.eBackOff:
                pFish_.updateBackOff(fDeltaTime);
                setPosition(Water.getRealPosition(CurrRod.shared.transform.position + pFish_.vDirection_ * pFish_.fCurrDist_));

                
                fWaveTime_ = 0.15f;
                fSprayTime_ = 0.15f;

                break;
            case FishingState.eLandingTutorial:
                break;
            case FishingState.eLanding:
                pFish_.updateLanding(fDeltaTime);
                setPosition(Water.getRealPosition(CurrRod.shared.transform.position + pFish_.vDirection_ * pFish_.fCurrDist_));
                
                fWaveTime_ = 0.15f;
                fSprayTime_ = 0.15f;

                break;
            case FishingState.eFightingTutorialEnding:
                fWaveTime_ = 0.3f;
                fSprayTime_ = 0.3f;

                break;
            case FishingState.eSuccess:
                // Until the first success cut has played, the fish keeps swimming and the bait
                // follows it. After that, the held fish model tracks the hand each frame.
                if (FishingManager.shared.bCut1Played_ == false)
                {
                    pFish_.updateSuccess(fDeltaTime);
                    setPosition(Water.getRealPosition(CurrRod.shared.transform.position + pFish_.vDirection_ * pFish_.fCurrDist_));

                    fWaveTime_ = 0.2f;
                    fSprayTime_ = 0;
                }
                else
                {
                    fWaveTime_ = 0;
                    fSprayTime_ = 0;

                    if(FishingManager.shared.iEnding_ == CharacterState.eEnding1)
                    {
                        if(pFloppingFish_ != null)
                        {
                            // Hangs the model 0.2 below the hand, plus the per-fish ending offset
                            // and vOffset_. It then reapplies rotation, stretches the line from
                            // hand to mouth and rescales.
                            pFloppingFish_.transform.position = pHand_.position + new Vector3(0, -0.2f, 0) + pFish_.data.vEnding1Offset_ + vOffset_;
                            updateRotation();

                            pLine_.SetPosition(0, pHand_.position);
                            pLine_.SetPosition(1, pFishLineEnd_.position);

                            setScale(FishingManager.shared.iEnding_);
                        }
                    }
                    else if (FishingManager.shared.iEnding_ == CharacterState.eEnding2)
                    {
                        if (pFloppingFish_ != null)
                        {
                            pFloppingFish_.transform.position = pHand_.position + new Vector3(0, -0.2f, 0) + pFish_.data.vEnding1Offset_ + vOffset_;
                            updateRotation();

                            pLine_.SetPosition(0, pHand_.position);
                            pLine_.SetPosition(1, pFishLineEnd_.position);

                            setScale(FishingManager.shared.iEnding_);
                        }
                    }
                }

                break;
            case FishingState.eRunaway:
                fWaveTime_ = 0;
                fSprayTime_ = 0;
                break;
            case FishingState.eLineSnapped:
                fWaveTime_ = 0;
                fSprayTime_ = 0;
                break;
            default:
                break;
        }


        // Countdown emitter: when the timer drops below zero, one period is added back and a wave
        // fires. A period of 0.3 s gives about three waves a second. Strong fish get double-size,
        // double-count waves.
        if (fWaveTime_ > 0)
        {
            fWaveTimer_ -= fDeltaTime;

            if (fWaveTimer_ < 0)
            {
                fWaveTimer_ += fWaveTime_;

                // Before a fish exists, for example during waiting, the small single wave is used.
                if (Ex.IsContentNull(pFish_) == false)
                {
                    if (pFish_.isStrong == true)
                    {
                        pWaveEffect_.particleSystem.startSize = 1;
                        pWaveEffect_.particleSystem.Emit(2);
                    }
                    else
                    {
                        pWaveEffect_.particleSystem.startSize = 0.5f;
                        pWaveEffect_.particleSystem.Emit(1);
                    }
                }
                else
                {
                    pWaveEffect_.particleSystem.startSize = 0.5f;
                    pWaveEffect_.particleSystem.Emit(1);
                }
            }
        }

        // Same countdown scheme for spray. Its count scales with fEffectRate_, 50 or 30 times the
        // rate depending on fish strength.
        if (fSprayTime_ > 0)
        {
            fSprayTimer_ -= fDeltaTime;

            if (fSprayTimer_ < 0)
            {
                fSprayTimer_ += fSprayTime_;

                
                if (pFish_.isStrong == true)
                {
                    pSprayEffect_.particleSystem.startSize = 1.2f;
                    pSprayEffect_.particleSystem.Emit((int)(50 * fEffectRate_));
                }
                else
                {
                    pSprayEffect_.particleSystem.startSize = 1;
                    pSprayEffect_.particleSystem.Emit((int)(30 * fEffectRate_));
                }
            }
        }

        // Cached screen position of the bait from the scene camera, refreshed after the move each
        // frame.
        vScreenPos_ = CameraManager.shared.camera.WorldToScreenPoint(transform.position);
    }

    public void playStunnedEffect()
    {
        pStunnedEffect_.particleSystem.Play();
    }
    public void stopStunnedEffect()
    {
        pStunnedEffect_.particleSystem.Stop();
    }

    /// <summary>
    /// Both rage tension-up effects fire the same pong burst of 70 times the effect rate.
    /// </summary>
    public void playRage2TensionUpEffect()
    {
        pPongEffect_.particleSystem.Emit((int)(70 * fEffectRate_));
    }
    public void playRage4TensionUpEffect()
    {
        pPongEffect_.particleSystem.Emit((int)(70 * fEffectRate_));
    }

    /// <summary>
    /// Tints the spray by the fish's rage kind and makes it larger and moving. A kind not listed
    /// keeps the previous colour but still gets the new speed and size. setNormalEffect restores
    /// white, still, 0.3-size spray.
    /// </summary>
    public void setRageEffect()
    {
        if(pFish_.iRageKind_ == RageKind.eStrUp)
        {
            pSprayEffect_.particleSystem.startColor = new Color(1, 0.2f, 0.2f, 163.0f / 255);
        }
        else if (pFish_.iRageKind_ == RageKind.eTensionUp)
        {
            pSprayEffect_.particleSystem.startColor = new Color(1, 0.2f, 1, 163.0f / 255);
        }
        else if (pFish_.iRageKind_ == RageKind.eDefence)
        {
            pSprayEffect_.particleSystem.startColor = new Color(0.2f, 0.2f, 1, 163.0f / 255);
        }
        else if (pFish_.iRageKind_ == RageKind.eDash)
        {
            pSprayEffect_.particleSystem.startColor = new Color(0.55f, 1, 0, 163.0f / 255);
        }

        pSprayEffect_.particleSystem.startSpeed = 0.5f;
        pSprayEffect_.particleSystem.startSize = 0.5f;
    }

    public void setNormalEffect()
    {
        pSprayEffect_.particleSystem.startColor = new Color(1, 1, 1, 163.0f / 255);
        pSprayEffect_.particleSystem.startSpeed = 0;
        pSprayEffect_.particleSystem.startSize = 0.3f;
    }

    /// <summary>
    /// Piecewise linear scale from fish length. The first 10–80 units are at fScale1_, 80–120 at
    /// fScale2_ and 120–170 at fScale3_, with the ends clamped. For length 100: 80*0.012 + 20*0.006
    /// = 1.08. Length 150 gives 0.96 + 0.24 + 0.06 = 1.26, and length 5 is clamped to 10, giving
    /// 0.12.
    /// </summary>
    void setScale(CharacterState iEnding)
    {
        float fValue;

        fValue = Mathf.Clamp(fLength_, 10, 80);
        float fScale = fValue * fScale1_;

        if (fLength_ > 80)
        {
            fScale += (Mathf.Clamp(fLength_, 80, 120) - 80) * fScale2_;
        }

        if (fLength_ > 120)
        {
            fScale += (Mathf.Clamp(fLength_, 120, 170) - 120) * fScale3_;
        }

        pFloppingFish_.transform.localScale = new Vector3(fScale, fScale, fScale);
    }

    /// <summary>
    /// Forwards the discrete tick to the fish in the fighting, stun, rage, back-off and landing
    /// states. Every other state ignores it.
    /// </summary>
    public void tickUpdate()
    {
        switch(FishingManager.shared.iState_)
        {
            case FishingState.eInit:
                break;
            case FishingState.eEnter:
                break;
            case FishingState.eStandby:
                break;
            case FishingState.eCasting:
                break;
            case FishingState.eFlying:
                break;
            case FishingState.eWaiting:
                break;
            case FishingState.eHookingTutorial:
                break;
            case FishingState.eHooking:
                break;
            case FishingState.eFightingTutorial:
                break;
            case FishingState.ePotionTutorial:
                break;
            case FishingState.eTensionTutorial:
                break;
            case FishingState.eFighting:
                pFish_.tickUpdateFighting();
                break;
            case FishingState.eCounterTutorial:
                break;
            case FishingState.eCounterStunned:
                pFish_.tickUpdateCounterStunned();
                break;
            case FishingState.eStunTutorial:
                break;
            case FishingState.eStunned:
                pFish_.tickUpdateStunned();
                break;
            case FishingState.eRageTutorial:
                break;
            case FishingState.eWillRage:
                pFish_.tickUpdateWillRage();
                break;
            case FishingState.eRage:
                pFish_.tickUpdateRage();
                break;
            case FishingState.eBackOff:
                pFish_.tickUpdateBackOff();
                break;
            case FishingState.eLandingTutorial:
                break;
            case FishingState.eLanding:
                pFish_.tickUpdateLanding();
                break;
            case FishingState.eFightingTutorialEnding:
                break;
            case FishingState.eSuccess:
                break;
            case FishingState.eRunaway:
                break;
            case FishingState.eLineSnapped:
                break;
            default:
                break;
        }
    }

    
    /// <summary>
    /// Called back after the hooking effect. It enters the hooking tutorial when PlayerManager
    /// reports the treasure tutorial fishing count at 0, and normal hooking otherwise.
    /// </summary>
    public void setHooked()
    {
        if (PlayerManager.shared.isTreasureTutorialFishingCount(0) == true)
        {
            FishingManager.shared.setState(FishingState.eHookingTutorial);
        }
        else
        {
            FishingManager.shared.setState(FishingState.eHooking);
        }
    }

    /// <summary>
    /// Resets for a new cast. The bait is detached and returned to its start, the pong effect is
    /// re-attached and the fish-group effects are reset to offset zero and turned off. The held
    /// fish is removed and the line is pointed back here.
    /// </summary>
    public void prepare()
    {
        transform.parent = null;
        transform.position = vInitPos_;
        
        

        // Undoes separatePongEffect, which leaves the pong effect detached in the world.
        pPongEffect_.transform.parent = transform;
        pPongEffect_.transform.localPosition = new Vector3(0, 0.01f, 0);

        vFishGroupEffectLocal_ = Vector3.zero;
        pOnFishGroupIconEffect_.transform.localPosition = vFishGroupEffectLocal_;
        pOnFishGroupLightEffect_.transform.localPosition = vFishGroupEffectLocal_;

        turnOffFishGroupEffects();

        hideFish();
        showHook();

        CharacterManager.shared.pLineEndTarget_ = transform;
    }

    /// <summary>
    /// Sets up a cast. Flight time is sqrt(0.3 * distance) and peak height is 0.3 * distance; for a
    /// distance of 30 that is a 3 s flight and a 9-unit peak. The bait restarts at vInitPos_, and
    /// update moves it once the rod has thrown.
    /// </summary>
    public void flyTo(Vector3 vTarget, float fDistance)
    {
        fFlyingTotalTime_ = Mathf.Pow(fDistance * 0.3f, 0.5f);
        fMaxHeight_ = (fDistance * 0.3f);
        fFlyingTime_ = 0.0f;

        vTarget_ = vTarget;
        transform.position = vInitPos_;
    }


    /// <summary>
    /// Scheduled one unit after a fish-group landing. It shows the icon, light and green water
    /// effects, then turns the FishGroup marker off.
    /// </summary>
    public void emitOnFishGroup()
    {
        pOnFishGroupIconEffect_.particleSystem.Emit(1);
        pOnFishGroupLightEffect_.particleSystem.Emit(3);

        pOnFishGroupGreenEffect1_.particleSystem.Emit(1);
        pOnFishGroupGreenEffect2_.particleSystem.Emit(1);

        pOnFishGroupGreenEffect1_.particleSystem.Play();
        pOnFishGroupGreenEffect2_.particleSystem.Play();


        EffectManager.shared.showEffect("inner_fishgroup");

        FishGroup.shared.turnOff();

    }

    /// <summary>
    /// Clears every fish-group effect and cancels a still-pending emitOnFishGroup call, so a bite
    /// before the delay runs out shows nothing late.
    /// </summary>
    public void turnOffFishGroupEffects()
    {
        pOnFishGroupIconEffect_.particleSystem.Clear();
        pOnFishGroupLightEffect_.particleSystem.Clear();

        pOnFishGroupGreenEffect1_.particleSystem.Stop();
        pOnFishGroupGreenEffect2_.particleSystem.Stop();

        pOnFishGroupGreenEffect1_.particleSystem.Clear();
        pOnFishGroupGreenEffect2_.particleSystem.Clear();

        FishGroup.shared.turnOff();

        TimerManager.Cancel(gameObject, "emitOnFishGroup");
    }

    /// <summary>
    /// Returns to the pre-cast look: hook effect on, float and flying effect off. It also clears
    /// the hooked flag and destroys any held fish model.
    /// </summary>
    public void showHook()
    {
        bHooked_ = false;

        pFloat_.renderer.enabled = false;

        CharacterManager.shared.pHookEffect_.transform.particleSystem.Play();
        CharacterManager.shared.pFlyingEffect_.transform.particleSystem.Stop();

        if (pFloppingFish_ != null)
        {
            Destroy(pFloppingFish_);
            pFloppingFish_ = null;
            pLine_ = null;
        }
    }

    /// <summary>
    /// showFlyingEffect, showFloat and hideAll switch between the hook, flying and float visuals,
    /// each turning the other two off.
    /// </summary>
    public void showFlyingEffect()
    {
        pFloat_.renderer.enabled = false;

        CharacterManager.shared.pHookEffect_.transform.particleSystem.Stop();
        CharacterManager.shared.pFlyingEffect_.transform.particleSystem.Play();
    }

    public void showFloat()
    {
        pFloat_.renderer.enabled = true;
        pFloat_.transform.localPosition = new Vector3(0, -1, 0);

        CharacterManager.shared.pHookEffect_.transform.particleSystem.Stop();
        CharacterManager.shared.pFlyingEffect_.transform.particleSystem.Stop();
    }

    /// <summary>
    /// Replaces any existing fish model with a new one from the fish's image key, parented to the
    /// bait and tilted -20° on z. Its "Mouth" child becomes the line end.
    /// </summary>
    void showFish()
    {
        pFloat_.renderer.enabled = false;

        CharacterManager.shared.pHookEffect_.transform.particleSystem.Stop();
        CharacterManager.shared.pFlyingEffect_.transform.particleSystem.Stop();

        if (pFloppingFish_ != null)
        {
            Destroy(pFloppingFish_);
            pFloppingFish_ = null;
            pLine_ = null;
        }

        pFloppingFish_ = (GameObject)Instantiate(FishManager.GetFishPrefab(pFish_.data.sImg_));
        pFloppingFish_.SetActive(true);
        pFloppingFish_.transform.parent = transform;
        pFloppingFish_.transform.localPosition = Vector3.zero;
        pFloppingFish_.transform.localRotation = Quaternion.Euler(0, 0, -20);
        pFloppingFish_.name = pFish_.data.sName_;

        pFishLineEnd_ = Ex.FindChild(pFloppingFish_.transform, "Mouth");

        Renderer _renderer = pFloppingFish_.GetComponentInChildren<Renderer>();

        if (_renderer != null)
        {
            // Swaps in the character's fish shader with a fixed shininess and the fish's own alpha
            // cutoff, but only when the prefab has a renderer.
            _renderer.material.shader = CharacterManager.shared.pFishShader_;
            _renderer.material.SetFloat("_Shininess", 0.4f);
            _renderer.material.SetFloat("_Cutoff", pFish_.data.fCutOff_);
        }

        // Pull-up sound by length: 80 or more plays the big sound, 30 up to 80 the small one, and
        // below 30 nothing.
        if (pFish_.fLength_ >= 80)
        {
            SFXManager.shared.play(SFXKey.ePullupBig);
        }
        else if (pFish_.fLength_ >= 30)
        {
            SFXManager.shared.play(SFXKey.ePullupSmall);
        }
    }

    /// <summary>
    /// Destroys the held model. For fish whose data sets bNeedDown_, it also removes the asset
    /// bundle keyed by "p" plus the image name.
    /// </summary>
    void hideFish()
    {
        if (pFloppingFish_ != null)
        {
            Destroy(pFloppingFish_);
            pFloppingFish_ = null;
            pLine_ = null;

            if (Ex.IsContentNull(pFish_) == false && pFish_.data.bNeedDown_ == true)
            {
                DataManager.shared.removeAssetbundleForKey("p" + pFish_.data.sImg_);
            }
        }
    }

    public void hideAll()
    {
        pFloat_.renderer.enabled = false;

        CharacterManager.shared.pHookEffect_.transform.particleSystem.Stop();
        CharacterManager.shared.pFlyingEffect_.transform.particleSystem.Stop();
    }

    public void setPosition(Vector3 vTarget)
    {
        transform.position = vTarget;
    }

    /// <summary>
    /// Builds the success pose. The bait moves to a fixed world point and the fish model is created
    /// with the ending angle and a FloppingFish component. A thin two-point world-space line is
    /// drawn from the character's finger bone to the fish, and the model is scaled by length. Both
    /// ending branches run these steps.
    /// </summary>
    public void setSuccess(CharacterState iEnding)
    {
        Log.Print("setSuccess");

        if (iEnding == CharacterState.eEnding1)
        {
            pPongEffect_.particleSystem.Emit((int)(50 * fEffectRate_));

            transform.position = new Vector3(2, 2, -38);

            showFish();
            vTargetAngle_ = pFish_.data.vEnding1Angle_;
            fLength_ = pFish_.fLength_;

            resetYRotation();

            FloppingFish pFlopping = pFloppingFish_.AddComponent<FloppingFish>();
            pFlopping.sAni_ = pFish_.data.sImg_;

            pHand_ = CharacterManager.shared.getTransform("Bip01 L Finger12");

            pFloppingFish_.transform.localPosition = new Vector3(0, 1, 0);
            pFloppingFish_.transform.localRotation = Quaternion.Euler(0, 0, -90);

            pLine_ = pFloppingFish_.AddComponent<LineRenderer>();
            pLine_.material = (Material)DataManager.GetResource("Item/Line/line", typeof(Material));
            pLine_.castShadows = false;
            pLine_.receiveShadows = false;


            pLine_.useWorldSpace = true;
            pLine_.useLightProbes = false;

            pLine_.SetWidth(0.002f, 0.002f);
            pLine_.SetVertexCount(2);

            pLine_.material.color = CharacterManager.shared.pEquipLine_.cColor_;

            CharacterManager.shared.pLineEndTarget_ = pHand_;

            pLine_.SetPosition(0, pHand_.position);
            // The first line end is a point 0.05 along the fish's right axis. From the next
            // success update on it is redrawn to the mouth transform.
            pLine_.SetPosition(1, pFloppingFish_.transform.position + pFloppingFish_.transform.right * 0.05f);

            setScale(iEnding);
        }
        else if (iEnding == CharacterState.eEnding2)
        {
            pPongEffect_.particleSystem.Emit((int)(50 * fEffectRate_));

            transform.position = new Vector3(2, 2, -38);

            showFish();
            vTargetAngle_ = pFish_.data.vEnding1Angle_;
            fLength_ = pFish_.fLength_;

            resetYRotation();

            FloppingFish pFlopping = pFloppingFish_.AddComponent<FloppingFish>();
            pFlopping.sAni_ = pFish_.data.sImg_;

            pHand_ = CharacterManager.shared.getTransform("Bip01 L Finger12");

            pFloppingFish_.transform.localPosition = new Vector3(0, 1, 0);
            pFloppingFish_.transform.localRotation = Quaternion.Euler(0, 0, -90);

            pLine_ = pFloppingFish_.AddComponent<LineRenderer>();
            pLine_.material = (Material)DataManager.GetResource("Item/Line/line", typeof(Material));
            pLine_.castShadows = false;
            pLine_.receiveShadows = false;


            pLine_.useWorldSpace = true;
            pLine_.useLightProbes = false;

            pLine_.SetWidth(0.002f, 0.002f);
            pLine_.SetVertexCount(2);

            pLine_.material.color = CharacterManager.shared.pEquipLine_.cColor_;

            CharacterManager.shared.pLineEndTarget_ = pHand_;

            pLine_.SetPosition(0, pHand_.position);
            pLine_.SetPosition(1, pFloppingFish_.transform.position + pFloppingFish_.transform.right * 0.05f);

            setScale(iEnding);
        }
        
    }

    /// <summary>
    /// Detaches the pong effect at the bait's current world position, so later moves of the bait
    /// leave it behind.
    /// </summary>
    public void separatePongEffect()
    {
        pPongEffect_.transform.parent = null;
        pPongEffect_.transform.position = transform.position;
    }

    /// <summary>
    /// Sends the fish toward a fixed move target with the given values and keeps the line attached
    /// to the bait, not the hand, for either ending.
    /// </summary>
    public void prepareSuccess(CharacterState iEnding)
    {
        if (iEnding == CharacterState.eEnding1)
        {
            pFish_.setMoveTarget(5, 10, 2.0f);
            CharacterManager.shared.pLineEndTarget_ = transform;
        }
        else if (iEnding == CharacterState.eEnding2)
        {
            pFish_.setMoveTarget(5, 10, 2.0f);
            CharacterManager.shared.pLineEndTarget_ = transform;
        }
    }

    /// <summary>
    /// fRotationY_ accumulates yaw on top of vTargetAngle_. updateRotation applies the sum only
    /// when a fish model exists.
    /// </summary>
    public void rotateAroundY(float fY)
    {
        fRotationY_ += fY;
        updateRotation();
    }

    public void resetYRotation()
    {
        fRotationY_ = 0;
        updateRotation();
    }

    public void updateRotation()
    {
        if (pFloppingFish_ != null)
        {
            pFloppingFish_.transform.rotation = Quaternion.Euler(vTargetAngle_ + new Vector3(0, fRotationY_, 0));
        }
    }

    /// <summary>
    /// vOffset_ is an extra displacement added to the held fish's position in the success update.
    /// </summary>
    public Vector3 vOffset_ = Vector3.zero;
    public Vector3 vTargetAngle_ = new Vector3(0, 0, -90);

    /// <summary>
    /// Length used by setScale, copied from the fish in setSuccess.
    /// </summary>
    public float fLength_ = 8;
    public Transform pHand_;
    public float fRotationY_;

    /// <summary>
    /// Scale per unit of length for each band that setScale uses.
    /// </summary>
    public float fScale1_ = 0.012f;
    public float fScale2_ = 0.006f;
    public float fScale3_ = 0.002f;
}
