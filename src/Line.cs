using UnityEngine;
using System.Collections.Generic;

//===============================================================
// The fishing line holds the tension of a fight: winding raises it, letting go lowers it.
// Tension runs from 0 to fTensionMax_; at the maximum the line snaps, and a line left slack
// too long lets the fish go. The tension grade (0 slack .. 3 near snapping) scales the damage
// and the stun gauge the player gets (Fish, FishingManager.vStunGaugePerTick_).
[System.Serializable]
public class Line : Gear
{
	// Tension functions (CPMW_FISHING functions/tension), in tension units per second.
	public static float						fTensionMax_ = 100f;
	public static float						fTensionUpFirst_ = 0f;		// tension a fight (re)starts with
	public static float						fTensionUpAdd_ = 0f;
	public static float						fTensionUpMulti_ = 0f;		// per point of fish STR over player STR
	public static float						fTensionUpMin_ = 0f;
	public static float						fTensionUpMax_ = 0f;
	public static float						fTensionDownMulti_ = 0f;	// per unit of tension held
	public static float						fTensionDownMin_ = 0f;
	public static float						fTensionDownMax_ = 0f;
	public static float						fTensionDownPenalty_ = 0f;	// tension at or below which the line is slack
	public static float						fTensionDownPenaltyTime_ = 0f;	// seconds of slack before the fish escapes
	public static float						fCounterNoDownTime_ = 0f;	// seconds tension holds after a counter or stun
	public static Vector2					vFixTermRange_;				// seconds between two fixes
	public static Vector2					vFixTimeRange_;				// seconds a fix holds the tension still
	// Per fish type (power, agi, balanced, boss): rate factors at tension grade 0..3 (x..w).
	public static Vector4[]					pTensionUpMulti_ = null;
	public static Vector4[]					pTensionDownMulti_ = null;
	
	public List<float>						fTensionGrade_ = new List<float>();
	public int								iTensionGrade_ = 1;
	
	private float							fTension_ = 0f;
	private float							fFixTermTimer_ = 0f;
	private float							fFixTimer_ = 0f;
	private float							fCounterNoDownTimer_ = 0f;
	private float							fSlackTimer_ = 0f;
	
	public LineData data{get{return (LineData)pContentData_;}set{pContentData_=value;}}
	
	public void init(LineData pData)
	{
		data = pData;
		fTensionGrade_ = new List<float>(pData.fTensionGrade_);
		base.init();
		adjustEnchant();
	}
	
	public float criticalRate { get { return data.fCritical_.fRealValue; } }
	
	// Seconds this line adds to the fishing time.
	public float fishingTime { get { return LineData.GetFishingTime(fLevel_); } }
	
	public int tensionGrade { get { return iTensionGrade_; } }
	
	#region state
	// Called when the fishing scene starts.
	public void prepare()
	{
		resetTensionChange();
		cancelCounterNoDownTime();
	}
	
	/// <summary>
	/// Back to the starting tension with no fix and no slack time running (fight start, rage start).
	/// </summary>
	public void resetTensionChange()
	{
		fTension_ = fTensionUpFirst_;
		fFixTimer_ = 0f;
		fFixTermTimer_ = Random.Range(vFixTermRange_.x, vFixTermRange_.y);
		fSlackTimer_ = 0f;
		refreshGrade();
	}
	
	/// <summary>
	/// After a tension tip: the fight goes on from the starting tension.
	/// </summary>
	public void releaseTensionChange()
	{
		fTension_ = fTensionUpFirst_;
		fSlackTimer_ = 0f;
		refreshGrade();
	}
	
	/// <summary>
	/// A counter or stun eases the line into the lower good range.
	/// </summary>
	public void releaseTension()
	{
		fTension_ = (fTensionGrade_[0] + fTensionGrade_[1]) * 0.5f * fTensionMax_;
		fSlackTimer_ = 0f;
		refreshGrade();
	}
	
	public void setCounterNoDownTime() { fCounterNoDownTimer_ = fCounterNoDownTime_; }
	public void cancelCounterNoDownTime() { fCounterNoDownTimer_ = 0f; }
	#endregion
	
	#region tension
	public float getNormalizedTension() { return Mathf.Clamp01(fTension_ / fTensionMax_); }
	
	public float getLineTension() { return getNormalizedTension(); }
	
	/// <summary>
	/// Rod bend: none at the bottom of grade 2, full at the top of it.
	/// </summary>
	public float getBending()
	{
		return Mathf.Clamp01((getNormalizedTension() - fTensionGrade_[1]) / (fTensionGrade_[2] - fTensionGrade_[1]));
	}
	
	// A push on the line, such as a rage (negative values take it back).
	public void updateTensionForce(float fForce) { addTension(fForce); }
	
	public void updateTension(float fTension) { addTension(fTension); }
	
	void addTension(float fDelta)
	{
		fTension_ = Mathf.Clamp(fTension_ + fDelta, 0f, fTensionMax_);
		if(PlayerManager.shared.willClampTutorialTension()) clampForTutorial();
	}
	
	// The treasure tutorial can neither snap the line nor let it go slack.
	void clampForTutorial()
	{
		fTension_ = Mathf.Clamp(fTension_, fTensionDownPenalty_ + 0.01f * fTensionMax_, 0.95f * fTensionMax_);
	}
	
	float getGradeMulti(Vector4[] pMultis)
	{
		if(pMultis == null || Ex.IsContentNull(CurrBait.shared.pFish_)) return 1f;
		return pMultis[(int)CurrBait.shared.pFish_.data.iFishType_][iTensionGrade_];
	}
	
	/// <summary>
	/// Per frame of a fight: winding pulls the tension up against the fish, letting go lets it
	/// fall; a fix holds it, and so does the pause after a counter or stun.
	/// </summary>
	public void update(float fDeltaTime)
	{
		if(fFixTimer_ > 0f) return;
		
		if(CurrRod.shared.isWinding)
		{
			float fFishSTR = Ex.IsContentNull(CurrBait.shared.pFish_) ? 0f : CurrBait.shared.pFish_.str;
			float fUp = Mathf.Clamp(fTensionUpAdd_ + fTensionUpMulti_ * (fFishSTR - PlayerManager.shared.str), fTensionUpMin_, fTensionUpMax_);
			addTension(fUp * getGradeMulti(pTensionUpMulti_) * fDeltaTime);
		}
		else if(fCounterNoDownTimer_ <= 0f)
		{
			float fDown = Mathf.Clamp(fTensionDownMulti_ * fTension_, fTensionDownMin_, fTensionDownMax_);
			addTension(-fDown * getGradeMulti(pTensionDownMulti_) * fDeltaTime);
		}
	}
	
	public void updateCounterStunned(float fDeltaTime)
	{
		fCounterNoDownTimer_ -= fDeltaTime;
	}
	
	/// <summary>
	/// Now and then the fish holds the line still for a while.
	/// </summary>
	public void checkFix(float fDeltaTime)
	{
		if(vFixTermRange_.y <= 0f) return;
		
		if(fFixTimer_ > 0f)
		{
			fFixTimer_ -= fDeltaTime;
			return;
		}
		
		fFixTermTimer_ -= fDeltaTime;
		if(fFixTermTimer_ <= 0f)
		{
			fFixTimer_ = Random.Range(vFixTimeRange_.x, vFixTimeRange_.y);
			fFixTermTimer_ = Random.Range(vFixTermRange_.x, vFixTermRange_.y);
		}
	}
	
	/// <summary>
	/// A line left slack longer than fTensionDownPenaltyTime_ lets the fish go.
	/// </summary>
	public void updatePenalty(float fDeltaTime)
	{
		if(fTensionDownPenaltyTime_ <= 0f) return;
		
		if(fTension_ <= fTensionDownPenalty_)
		{
			fSlackTimer_ += fDeltaTime;
			if(fSlackTimer_ > fTensionDownPenaltyTime_)
			{
				fSlackTimer_ = 0f;
				CurrBait.shared.pFish_.hideCounterEffects();
				FailedPopupScene.iCause_ = CauseOfFailure.eTensionLow;
				FishingManager.shared.setState(FishingState.eRunaway);
			}
		}
		else
		{
			fSlackTimer_ = 0f;
		}
	}
	
	void refreshGrade()
	{
		float fT = getNormalizedTension();
		if(fT < fTensionGrade_[0]) iTensionGrade_ = 0;
		else if(fT < fTensionGrade_[1]) iTensionGrade_ = 1;
		else if(fT < fTensionGrade_[2]) iTensionGrade_ = 2;
		else iTensionGrade_ = 3;
	}
	
	/// <summary>
	/// Per fishing tick: grade, warnings, the first-time tips, and the snap at full tension.
	/// </summary>
	public void tickUpdate()
	{
		refreshGrade();
		
		if(fTension_ >= fTensionMax_)
		{
			CurrBait.shared.pFish_.hideCounterEffects();
			FailedPopupScene.iCause_ = CauseOfFailure.eTensionHigh;
			FishingManager.shared.setState(FishingState.eLineSnapped);
			return;
		}
		
		updateWarning("tension_high", SFXKey.eHighTensionWarning, iTensionGrade_ == 3);
		updateWarning("tension_low", SFXKey.eLowTension, iTensionGrade_ == 0);
		
		if(FishingManager.shared.iState_ == FishingState.eFighting
			&& !FishingManager.shared.isTutorialNow() && !PlayerManager.shared.isTreasureTutorial())
		{
			if(iTensionGrade_ == 3 && !ConfigManager.shared.bShownTensionHighTip_)
			{
				TutorialTensionHighPopupScene.iPrevState_ = FishingState.eFighting;
				FishingManager.shared.setState(FishingState.eTensionTutorial);
				SceneManager.shared.addPopupOnMainThread(SceneID.eTutorialTensionHighPopup, false);
			}
			else if(iTensionGrade_ == 0 && !ConfigManager.shared.bShownTensionLowTip_)
			{
				TutorialTensionLowPopupScene.iPrevState_ = FishingState.eFighting;
				FishingManager.shared.setState(FishingState.eTensionTutorial);
				SceneManager.shared.addPopupOnMainThread(SceneID.eTutorialTensionLowPopup, false);
			}
		}
	}
	
	void updateWarning(string sEffect, SFXKey iSound, bool bOn)
	{
		if(bOn)
		{
			if(!EffectManager.shared.isShowingEffect(sEffect)) EffectManager.shared.showEffect(sEffect);
			if(!SFXManager.shared.isPlaying(iSound)) SFXManager.shared.play(iSound, true);
		}
		else
		{
			if(EffectManager.shared.isShowingEffect(sEffect)) EffectManager.shared.hideEffect(sEffect);
			if(SFXManager.shared.isPlaying(iSound)) SFXManager.shared.stop(iSound);
		}
	}
	#endregion
}
