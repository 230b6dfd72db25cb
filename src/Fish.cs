/*
 * Simulates one hooked fish during a fishing fight. Creation rolls its level, size bucket, length,
 * weight, stats, rewards and candidate treasure boxes. The fishing state machine then calls the
 * update methods, which take a frame delta, and the tick methods, which take none, for whichever
 * state it is in. Direction and strength are re-rolled together when the fish settles on its
 * target angle and a change roll succeeds; counters and stuns come from swipes read through
 * InputManager. Every hit goes through gotDamage, which can start type-specific penalties and
 * calls gotFish at zero HP, and most transitions are made by calling
 * FishingManager.shared.setState. init builds pSTRIndexTable_, which setSTR needs, so it must run
 * before any fighting update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.SerializableAttribute]
public class Fish : Content
{
	/// <summary>
	/// Maximum HP, rolled in setStat from the stat table's HP range. The default of 1 keeps
	/// normalizedHP and normalizedBackHP defined before setStat runs.
	/// </summary>
	public float	fFullHP_			= 1.0f;
	public static PFloat[]	pExpGradeMulti_;
	public static PFloat[]	pExpSizeMulti_;
	public static PFloat[]	pGoldGradeMulti_;
	public static PFloat[]	pGoldSizeMulti_;
	/// <summary>
	/// Size bucket chosen by the caller through setSize(FishSize); setLevel, setSize and setStat
	/// all index their tables with it, so it must be set first.
	/// </summary>
	public FishSize			iFishSize_;
	/// <summary>
	/// Index into the size detail table for this size bucket, chosen by weighted roll in setSize or
	/// derived from fLength_ in setFishDetailSize; point uses it as the second index of
	/// FishManager.pSizePoint_.
	/// </summary>
	public int				iFishDetailSize_;
	public int				iAreaID_;

	public bool				bIsNew_;
	public bool				bIsNewRecord_;

	public bool				bhaveDropItems_;

	/// <summary>
	/// Rolled level from setLevel. setStat truncates it to an int to pick the stat row, so it must
	/// stay within the stat table's range for this fish type.
	/// </summary>
	public float			fLevel_;
	public float			fLength_;
	public float			fWeight_;

	/// <summary>
	/// The three reward values are filled in setStat from FishData; getInfo scales the delivery
	/// reward by the player's gold bonus percentage before reporting it.
	/// </summary>
	public PInt				iEXP_ = new PInt( "exphash", 0 ); // 경험치.
	public PInt				iDeliveryReward_ = new PInt( "deliveryhash", 0 ); // 도감보상.
	public PInt				iCatchNewGold_ = new PInt( "catchhash", 0 ); // 신규도감보상.
	public Item				pDropItem_;
	public float			fDropItemBonus_ = 1.0f; // 서버로 보낼 상자시세보너스는 1이상이어야 한다.

	/// <summary>
	/// Current HP. fBackHP_ trails behind it to show a delayed damage bar, and fBackHPTimer_ is the
	/// delay before the trailing starts; gotDamage re-arms that delay to 0.3 seconds.
	/// </summary>
	public float 			fHP_				= 1.0f;
	public float 			fBackHP_			= 0.0f;
	public float			fBackHPTimer_		= 0.3f;
	public float			fDef_				= 0.0f;

	/// <summary>
	/// Four strength values from the stat row. setSTR picks among x, y and z by index 0 to 2, w is
	/// the rage-1 strength, and x is restored after a counter or stun.
	/// </summary>
	public Vector4			vSTRs_;
	/// <summary>
	/// Midpoint of vSTRs_.x and vSTRs_.w; isStrong compares the current strength against it.
	/// </summary>
	public float			fSTRHalf_;
	public int				iSTR_;
	public float			fSTR_				= 0.0f;
	/// <summary>
	/// Indices that setSTR may pick next. It always holds the indices that were not picked last
	/// time, so two rolls in a row never give the same strength slot.
	/// </summary>
	public List<int>		pSTRIndexTable_;
	public float			fSTRDelta_			= 0.1f; // 규정치보다 크면 유저의 초당 데미지량은 0.1 Damage/sec 이상이어야 한다.

	public float			fAGI_				= 0.0f;

	public int				iLocked_			= 0;

	public bool				bHard_;								// 보스존 물고기 체크용.

	public RageKind			iRageKind_;
	public float			fCriticalRate_ = 0.0f; // 물고기가 크리티컬 나오는 확률 = 기본 클리 + x와 낚싯대 클리 + x... 단 음수면 0취급.

	/// <summary>
	/// Penalty state. Each flag has a countdown that the matching update method reduces by frame
	/// time; cancelTypePenalty clears all three flags when a rage starts.
	/// </summary>
	public float			fTensionChangePenaltyTimer_ = 0.0f;
	public int				iSTRChangeCurrCount_ = 0;
	public float			fSTRChangeTimer_;
	public float			fTensionUpPenaltyTimer_ = 0.0f;
	public bool				bTensionChangePenalty_;
	public bool				bSTRChangePenalty_;
	public bool				bTensionUpPenalty_;

	/// <summary>
	/// fRageOccurTimer_ counts up during fighting until it passes the rolled fRageOccurTime_, which
	/// lets willRage fire. fRageTimer_ counts down how long the current rage lasts.
	/// </summary>
	public float			fRageOccurTime_		= 10.0f;
	public float			fRageOccurTimer_	= 0.0f;
	public float			fRageTimer_			= 0.0f;

	/// <summary>
	/// fCurrAngle_ moves toward fTargetAngle_ at fAngularSpeed_ degrees per second. vDirection_ is
	/// the resulting heading, and iDirFixTick_ counts the ticks the fish holds a settled heading
	/// before it may turn again.
	/// </summary>
	public float			fCurrAngle_			= 0.0f;
	public float			fTargetAngle_		= 0.0f;
	public float			fAngularSpeed_		= 0.0f;
	public float			fBackOffAngularSpeed_= 0.0f;
	public Vector3			vDirection_			= Vector3.forward;
	public int 				iDirFixTick_		= 10;

	/// <summary>
	/// fSpeed_ is signed: updateSpeed makes it negative while reeling, which pulls the fish closer.
	/// fTargetDist_ and fBackOffSpeed_ are used only by the scripted moves set through
	/// setMoveTarget.
	/// </summary>
	public float			fCurrDist_			= 0.0f;
	public float			fTargetDist_		= 0.0f;
	public float 			fSpeed_				= 10.0f;
	public float 			fBackOffSpeed_		= 0.0f;

	/// <summary>
	/// iWillCounterDir_ is the direction whose condition currently holds. iCounterDir_ becomes that
	/// same direction once it has held long enough, and only then does a swipe count as a counter.
	/// </summary>
	public CounterDir		iCounterDir_		= CounterDir.eNone;
	public CounterDir		iWillCounterDir_	= CounterDir.eNone;
	public int				iCounterCheckTick_	= 0;
	/// <summary>
	/// Number of ticks that tickCheckCounterStunned waits before it returns to fighting. It also
	/// sizes the scripted move time that gotCounterDamage passes to setMoveTarget.
	/// </summary>
	private int				iCounterStunnedTick_ = 20; // 20tick = 2sec
	private int				iCurrCounterStunnedTick_ = 0;

	/// <summary>
	/// Landing minigame state. initLanding refills fLandingHP_ to 100 and sets fLandingDamage_, and
	/// each tap in checkLanding subtracts fLandingDamage_ until the gauge drops below zero.
	/// </summary>
	public float			fLandingTimer_		= 0.0f;
	public float			fLandingHP_			= 100.0f;
	public float			fLandingDamage_		= 10.0f;

	/// <summary>
	/// The back-off lasts until iCurrBackOffTick_ exceeds this value; checkStateChange and
	/// checkLanding reset the counter to 0 before they enter the back-off state.
	/// </summary>
	public int				iBackOffTick_		= 20;	// 20tick = 2sec
	public int 				iCurrBackOffTick_	= 0;	// 20tick = 2sec

	/// <summary>
	/// fCurrStunnedTime_ counts down during a stun; fStunnedTime_ is the full length that is
	/// restored when the stun starts or ends, taken from FishingManager in init.
	/// </summary>
	public float			fCurrStunnedTime_ 	= 2.5f;
	public float			fStunnedTime_ 		= 2.5f;

	private float			fCounterDamage_;
	private float			fStunDamage_;

	/// <summary>
	/// Results of the last damage roll, kept as fields: fDamage_ is the final per-tick damage,
	/// fDmgC is the side coefficient and fBaseDmg is the value before the tension-grade scaling.
	/// </summary>
	public float			fDamage_			= 0.0f;
	public float			fDmgC;
	public float			fBaseDmg;

	/// <summary>
	/// Only stores the data. The fish cannot fight until setSize(FishSize) and then init have been
	/// called.
	/// </summary>
	public Fish( FishData pData )
	{
		data = pData;
	}

	// 데미지 계산.
	public static float 	fMinDmgMulti_		= 0.1f;
	/// <summary>
	/// Maximum damage per tick as a fraction of full HP, before the tension-grade multiplier;
	/// getNormalDamage uses it as the upper clamp.
	/// </summary>
	public static float 	fMaxDmgMulti_		= 0.0333f;		// 3.33% of fish full hp

	/// <summary>
	/// The six arrays are indexed by the line's tensionGrade, so they must keep exactly one entry
	/// for each of the 4 grades. See getNormalDamage for how min, base and max combine.
	/// </summary>
	public static float[] 	pMinDmgMulti_		= { 0.0f, 0.0f, 1.0f, 1.5f };	// progress with 4 tension grade.
	public static float[] 	pBaseDmgMulti_		= { 0.1f, 0.2f, 1.0f, 1.5f };	// progress with 4 tension grade.
	public static float[] 	pMaxDmgMulti_		= { 0.1f, 0.2f, 1.0f, 1.5f };	// progress with 4 tension grade.

	public static float[] 	pMinDmgAdd_			= { 1.0f, 1.0f, 0.0f, 0.0f };	// progress with 4 tension grade.
	public static float[] 	pBaseDmgAdd_		= { 0.0f, 0.0f, 0.0f, 0.0f };	// progress with 4 tension grade.
	public static float[] 	pMaxDmgAdd_			= { 0.0f, 0.0f, 0.0f, 0.0f };	// progress with 4 tension grade.

	// 방향 변경 계산.
	// 0.5 + ( agi - playerAgi ) * 0.01 = change rate.
	public static float 	fDirChangeAdd_		= 0.5f;
	/// <summary>
	/// The chance is clamped to [0.1, 0.9]. For example agi 60 against player agi 5 gives 0.5 +
	/// 0.55 = 1.05, which clamps to 0.9.
	/// </summary>
	public static float 	fDirChangeMulti_		= 0.01f;
	public static float 	fDirChangeMin_		= 0.1f;
	public static float 	fDirChangeMax_		= 0.9f;

	// 방향 고정틱 계산.
	// formula -> 10 + (agi - playerAgi) * 0.1 = dirFixTick
	// ex> playerAgi = 5, fish agi = 45~55;
	// dirFixTick = 14 ~ 15.
	public static float 	fDirFixAdd_			= 10.0f;
	public static float 	fDirFixMulti_		= 0.1f;
	/// <summary>
	/// The clamp keeps the result in [5, 20] ticks before dirFixTick truncates it to an int.
	/// </summary>
	public static float 	fDirFixMin_			= 5.0f;
	public static float 	fDirFixMax_			= 20.0f;

	// 거리변경 계산. (감아올리는 중이 아닐 때)
	// formula -> 1 + ( agi - windingSpeed ) * 0.01 = currDistChangeRate.
	public static float 	fSpdReleaseAdd_		= 1.0f;
	/// <summary>
	/// When not reeling, the fish moves outward at 1 + 0.01 * (agi - windingSpeed), clamped to
	/// [0.2, 2]. For example agi 50 against winding speed 20 gives 1.3.
	/// </summary>
	public static float 	fSpdReleaseMulti_	= 0.01f;
	public static float 	fSpdReleaseMin_		= 0.2f;
	public static float 	fSpdReleaseMax_		= 2.0f;

	// 거리변경 계산. (감아올리는 중일 때)
	public static float 	fSpdWindingAdd_		= 2.0f;
	/// <summary>
	/// While reeling, the speed is 2 + 0.01 * (windingSpeed - agi), clamped to [0.5, 4] and then
	/// negated. For example winding speed 20 against agi 50 gives 1.7, so fSpeed_ is -1.7.
	/// </summary>
	public static float 	fSpdWindingMulti_	= 0.01f;
	public static float 	fSpdWindingMin_		= 0.5f;
	public static float 	fSpdWindingMax_		= 4.0f;

	public static float 	fCounterDmgMinMulti_ = 0.1f;
	/// <summary>
	/// gotCounterDamage caps counter damage at full HP times fCounterDmgMaxMulti_.
	/// </summary>
	public static float 	fCounterDmgMaxMulti_ = 0.1f;

	// rage damage.
	public static float		fMinDamageC_		= 0.7f;
	/// <summary>
	/// Side coefficients for normal damage: holding the touch on the side the fish is turning
	/// toward gives the max coefficient, otherwise the min. The rage-3 pair applies the same rule
	/// with the sides swapped.
	/// </summary>
	public static float		fMaxDamageC_		= 1.0f;
	public static float		fRage3MinDamageC_	= 0.0f;
	public static float		fRage3MaxDamageC_	= 1.0f;
	public static float		fRage2DamageC_		= 0.9f;
	public static float		fRage4DamageC_		= 0.9f;
	/// <summary>
	/// During rage 4, checkRagedTime pushes tension once the rage timer falls to fRage4Step2Sec_;
	/// checkRage also seeds FishingScene's rage-4 timer with the sum of both steps.
	/// </summary>
	public static float		fRage4Step1Sec_		= 0.0f;
	public static float		fRage4Step2Sec_		= 0.0f;
	
	// critical damage.
	public static float		fCriticalRatePerLevel_		= 1.0f; // 레벨별 크리티컬 확률.
	/// <summary>
	/// Multiplier applied to a tick's damage when isCritical succeeds in computeDamage.
	/// </summary>
	public static float		fCriticalDamageC_			= 1.5f; // 크리티컬 계수. 

	// Parsing
	public FishData data
	{
		get
		{
			return (FishData)pContentData_;
		}
		set
		{
			pContentData_ = value;
		}
	}

	public float normalizedHP
	{
		get
		{
			// HP as a fraction of full HP, 0 to 1 once gotDamage has clamped it.
			return fHP_ / fFullHP_;
		}
	}
	
	public float normalizedBackHP
	{
		get
		{
			return fBackHP_ / fFullHP_;
		}
	}

	public float str
	{
		get
		{
			return fSTR_;
		}
	}

	public float strHalf
	{
		get
		{
			return fSTRHalf_;
		}
	}

	public bool isStrong
	{
		get
		{
			// True at the midpoint or above. The midpoint lies between the lowest roll slot and
			// the rage strength.
			return ( fSTR_ >= fSTRHalf_ );
		}
	}

	public float agi
	{
		get
		{
			return fAGI_;
		}
	}

	public float def
	{
		get
		{
			return fDef_;
		}
	}

	public float point
	{
		get
		{
			// Treasure-island fish use the rolled level, others use the data's base level. For
			// example level 10 with grade point 3 and size point 2 gives (int)(10 * 5) = 50,
			// returned as a float.
			if( data.bTreasureIsland_ ) return (int)( fLevel_ * ( FishManager.pGradePoint_[(int)data.iFishGrade_] + FishManager.pSizePoint_[(int)iFishSize_][iFishDetailSize_] ) );
			return (int)( data.fLevel_ * ( FishManager.pGradePoint_[(int)data.iFishGrade_] + FishManager.pSizePoint_[(int)iFishSize_][iFishDetailSize_] ) );
		}
	}

	public bool isCritical
	{
		get
		{
			// fCriticalRate_ is a percentage. Each read rolls again, which is why computeDamage
			// reads it once per tick and keeps the result.
			return ( Random.Range( 0.0f, 100.0f ) <= fCriticalRate_ );
		}
	}

	public Hashtable getInfo()
	{
		Hashtable tempHashTable = new Hashtable();
		
		tempHashTable.Add( "sName", data.sName_ );
		// Delivery reward scaled by the player's gold bonus percentage and rounded. For example
		// reward 100 with bonus 20 gives round(100 * 1.2) = 120.
		tempHashTable.Add( "iGold", Mathf.RoundToInt( iDeliveryReward_.iRealValue * ( 1 + PlayerManager.shared.fBonusGoldAdv_.fRealValue * 0.01f ) ) );
		tempHashTable.Add( "fLength", fLength_);
		tempHashTable.Add( "fWeight", fWeight_);
		tempHashTable.Add( "iSizeType", iFishSize_);
		tempHashTable.Add( "iPoint", point );

		return tempHashTable;
	}

	/// <summary>
	/// isRage1 to isRage4 map to eStrUp, eTensionUp, eDefence and eDash, in that order.
	/// </summary>
	bool isRage1
	{
		get
		{
			return ( iRageKind_ == RageKind.eStrUp );
		}
	}

	bool isRage2
	{
		get
		{
			return ( iRageKind_ == RageKind.eTensionUp );
		}
	}

	bool isRage3
	{
		get
		{
			return ( iRageKind_ == RageKind.eDefence );
		}
	}

	bool isRage4
	{
		get
		{
			return ( iRageKind_ == RageKind.eDash );
		}
	}

	public bool willRage
	{
		get
		{
			// No rage in the treasure tutorial, below the rage minimum level, or outside
			// eFighting; otherwise it fires only once the occur timer has passed the rolled occur
			// time.
			if( PlayerManager.shared.isTreasureTutorial() ) return false;
			if( PlayerManager.shared.isEnoughLevelFor( FishingManager.shared.iRageMinLevel_ ) == false ) return false;
			if( FishingManager.shared.iState_ != FishingState.eFighting ) return false;
			return ( fRageOccurTimer_ > fRageOccurTime_ );
		}
	}

	public RageKind pickRageKind()
	{
		// Weighted pick over the four rates, with w weighting eDash. For example x = y = z = w = 1
		// gives a total of 4, and a roll of 2.5 passes x + y = 2 but not 3, so the result is
		// eDefence.
		float fMaxRate = data.vRageRate_.w + data.vRageRate_.x + data.vRageRate_.y + data.vRageRate_.z;
		float fRate = Random.Range( 0.0f, fMaxRate );
		
		if( fRate <= data.vRageRate_.x ) return RageKind.eStrUp;
		if( fRate <= ( data.vRageRate_.x + data.vRageRate_.y ) ) return RageKind.eTensionUp;
		if( fRate <= ( data.vRageRate_.x + data.vRageRate_.y + data.vRageRate_.z ) ) return RageKind.eDefence;
		return RageKind.eDash;
	}

	public float angularSpeed
	{
		get
		{
			return fAngularSpeed_;
		}
	}

	public bool willChangeDir
	{
		get
		{
			// A turn is rolled only once the fish has reached its target angle. The chance rises
			// 1% for each point of fish agility above the player's, within [0.1, 0.9].
			return ( Mathf.Approximately( fTargetAngle_, fCurrAngle_ ) )
					&& ( Random.value <= Mathf.Clamp( fDirChangeAdd_ + fDirChangeMulti_ * ( agi - PlayerManager.shared.agi ), fDirChangeMin_, fDirChangeMax_ ) );
		}
	}

	public int dirFixTick
	{
		get
		{
			// The cast truncates. For example agi 50 against player agi 5 gives 10 + 4.5 = 14.5,
			// which becomes 14 ticks.
			int temp = (int)Mathf.Clamp( fDirFixAdd_ + fDirFixMulti_ * ( agi - PlayerManager.shared.agi ), fDirFixMin_, fDirFixMax_ );
			return temp;
		}
	}

	public float speed
	{
		get
		{
			return fSpeed_;
		}
	}

	public bool isBackOffCondition
	{
		get
		{
			// Back-off triggers when the fish is close enough to land but still has more than 5%
			// HP. checkStateChange tests landing first, so a weakened close fish is landed
			// instead.
			return ( fHP_ > ( fFullHP_ * 0.05f )
			         && fCurrDist_ <= FishingManager.shared.fLandingLineLength_ );
		}
	}

	public bool isRunawayDistanceCondition
	{
		get
		{
			// The fish escapes once it is farther than the reel's whole line.
			return ( fCurrDist_ > CurrRod.shared.pReel_.maxLineLength );
		}
	}

	public bool isCounterUpCondition
	{
		get
		{
			// In the treasure tutorial the level gate is skipped, and no counter arms while the
			// stun popup is up. Elsewhere an up counter needs fighting state, more than 90% of the
			// line out, and the counter level.
			if( PlayerManager.shared.isTreasureTutorial() )
			{
				if( PlayerManager.shared.isTutorialStunNow() ) return false; // 스턴 팝업 중에는 카운터 볼 필요가 없으니까....
				return ( ( FishingManager.shared.iState_ == FishingState.eFighting ) && fCurrDist_ > CurrRod.shared.pReel_.maxLineLength * 0.9f );
			}
			return ( ( FishingManager.shared.iState_ == FishingState.eFighting )
					 && ( fCurrDist_ > CurrRod.shared.pReel_.maxLineLength * 0.9f )
			         && ( PlayerManager.shared.isEnoughLevelFor( FishingManager.shared.iCounterMinLevel_ ) ) );
		}
	}

	public bool isCounterRightCondition
	{
		get
		{
			if( PlayerManager.shared.isTreasureTutorial() )
			{
				if( PlayerManager.shared.isTutorialStunNow() ) return false; // 스턴 팝업 중에는 카운터 볼 필요가 없으니까....

				// A right counter needs the fish at least this fish type's counter angle to the
				// right of the fishing facing angle. The left check mirrors it with the negated
				// angle.
				return ( ( FishingManager.shared.iState_ == FishingState.eFighting )
				         && ( fCurrAngle_ - CurrRod.shared.fFishingFacingAngle_ >= FishManager.fCounterAngle_[ (int)data.iFishType_ ] ) ); // 오른쪽 카운터
			}
			return ( ( FishingManager.shared.iState_ == FishingState.eFighting )
					&& ( fCurrAngle_ - CurrRod.shared.fFishingFacingAngle_ >= FishManager.fCounterAngle_[ (int)data.iFishType_ ] ) // 오른쪽 카운터
					&& ( PlayerManager.shared.isEnoughLevelFor( FishingManager.shared.iCounterMinLevel_ ) ) );
		}
	}

	public bool isCounterDownCondition
	{
		get
		{
			// Constant false, so tickCheckCounterDir never arms eDown and drops it back to eNone
			// whenever it is set.
			return false;
		}
	}

	public bool isCounterLeftCondition
	{
		get
		{
			if( PlayerManager.shared.isTreasureTutorial() )
			{
				if( PlayerManager.shared.isTutorialStunNow() ) return false; // 스턴 팝업 중에는 카운터 볼 필요가 없으니까....

				return ( ( FishingManager.shared.iState_ == FishingState.eFighting )
				         && ( fCurrAngle_ - CurrRod.shared.fFishingFacingAngle_ <= -FishManager.fCounterAngle_[ (int)data.iFishType_ ] ) ); // 왼쪽 카운터
			}
			return ( ( FishingManager.shared.iState_ == FishingState.eFighting )
					&& ( fCurrAngle_ - CurrRod.shared.fFishingFacingAngle_ <= -FishManager.fCounterAngle_[ (int)data.iFishType_ ] ) // 왼쪽 카운터
					&& ( PlayerManager.shared.isEnoughLevelFor( FishingManager.shared.iCounterMinLevel_ ) ) );
		}
	}

	public bool isLandingCondition
	{
		get
		{
			// Landing needs HP at or below FishingManager's landing HP fraction and a distance
			// within the landing line length. It is never possible in the treasure tutorial.
			if( PlayerManager.shared.isTreasureTutorial() ) return false;

			return ( fHP_ <= ( fFullHP_ * FishingManager.shared.fLandingFishHP_ )
			        && fCurrDist_ <= FishingManager.shared.fLandingLineLength_ );
		}
	}

	#region Create

	public void setSize( FishSize iFishSize )
	{
		iFishSize_ = iFishSize;
	}

	public void setLevel()
	{
		if( data == null ) {
			Log.Print( "fish data is null!!!!!!!!" );
			return;
		}

		// Fish listed in any boss-quest setting take the boss level for their size and skip the
		// other rules below.
		foreach( BossFishSettings bossFishSettings in FishManager.pBQFishes_.Values )
		{
			if( bossFishSettings.pFishes_.Contains( data.sName_ ) )
			{
				fLevel_ = FishManager.GetBossFishLevel( bossFishSettings, iFishSize_ );
				return;
			}
		}

		if( PlayerManager.shared.isTreasureTutorial() )
		{
			fLevel_ = PlayerManager.shared.getTreasureTutorialFishLevel();
		}
		else if( data.bTreasureIsland_ )
		{
			// Treasure-island levels follow the player: player level plus a grade and size offset.
			fLevel_ = PlayerManager.shared.iLevel_.iRealValue + FishManager.pTreasureLevelTable_[(int)data.iFishGrade_][(int)iFishSize_];
		}
		else
		{
			// Regular fish use their base level plus a grade and size offset.
			fLevel_ = data.fLevel_ + FishManager.pLevelTable_[(int)data.iFishGrade_][(int)iFishSize_];
		}
	}

	// data fish size must be created before.
	public void setSize()
	{
		// pSize holds cumulative weights with the total in its last entry. With {30, 70, 100}, a
		// roll of 50 first fits at index 1.
		Vector2				pLength			= data.pLengthes_[ (int)iFishSize_ ];
		Vector2				pWeight			= data.pWeights_[ (int)iFishSize_ ];
		float[]				pSize			= FishManager.pDicSizeDetail_[ iFishSize_.ToString() ];

		int					iTemp			= pSize.Length;
		float 				fTemp			= Random.Range( 0.0f, pSize[ iTemp - 1 ] ); // 마지막 데이타에 전체 토탈 값이 들어가 있다.

		iFishDetailSize_ = 0;

		for( int i=0; i<iTemp; ++i )
		{
			if( fTemp <= pSize[ i ] )
			{
				iFishDetailSize_ = i;
				break;
			}
		}

		Vector2				vRange			= new Vector2 ();
		// Length and weight come from the matching equal slice of the size's range. With 3
		// entries, index 1 and a length of 20 to 50, the roll lies in [30, 40].
		vRange.x = pLength.x + ( pLength.y - pLength.x ) * ( (float)iFishDetailSize_ / iTemp );
		vRange.y = pLength.x + ( pLength.y - pLength.x ) * ( (float)( iFishDetailSize_ + 1 ) / iTemp );
		fLength_ = Random.Range( vRange.x, vRange.y );

		vRange.x = pWeight.x + ( pWeight.y - pWeight.x ) * ( (float)iFishDetailSize_ / iTemp );
		vRange.y = pWeight.x + ( pWeight.y - pWeight.x ) * ( (float)( iFishDetailSize_ + 1 ) / iTemp );
		fWeight_ = Random.Range( vRange.x, vRange.y );
	}

	// for fishbook fish.
	public void setFishDetailSize()
	{
		if( data == null ) return;
		
		Vector2				pLength			= data.pLengthes_[ (int)iFishSize_ ];
		float[]				pSize			= FishManager.pDicSizeDetail_[ iFishSize_.ToString() ];
		
		int					iTemp			= pSize.Length;
		
		// Finds the reverse of setSize: which equal slice of the length range fLength_ falls in. A
		// length above every slice leaves iFishDetailSize_ unchanged.
		float vRange = (pLength.y - pLength.x) * (1f / iTemp);
		float range = pLength.x + vRange;

		for( int i=0; i<iTemp; ++i )
		{
			if( fLength_ <= range )
			{
				iFishDetailSize_ = i;
				break;
			}
			range += vRange;
		}
	}

	public void setStat()
	{
		if( data == null ) return;

		// Row chosen by fish type and truncated level, so setLevel must run first.
		FishStat			pStat			= FishManager.pStatTable_[ (int)data.iFishType_ ][ (int)fLevel_ ];

		vSTRs_ = pStat.strs;

		// Agility and full HP are rolled inside the row's ranges, so two fish with the same level
		// can differ.
		fSTRHalf_ = ( pStat.strs.x + pStat.strs.w ) * 0.5f;
		fAGI_ = Random.Range( pStat.agiRange.x, pStat.agiRange.y );
		fFullHP_ = Random.Range( pStat.hpRange.x, pStat.hpRange.y );
		fDef_ = pStat.def;

		if( data.bTreasureIsland_ )
		{
			// Treasure-island experience always uses the normal size with the rolled level;
			// delivery reward and new-catch gold still use the real size.
			iEXP_.setValue( data.getExp( FishSize.eNormal, fLevel_ ) );
			iDeliveryReward_.setValue( (int)data.getDeliveryReward( iFishSize_, fLevel_ ) );
			iCatchNewGold_.setValue( data.getCatchNewGold( iFishSize_ ) );
		}
		else
		{
			iEXP_.setValue( data.getExp( iFishSize_ ) );
			iDeliveryReward_.setValue( (int)data.getDeliveryReward( iFishSize_ ) );
			iCatchNewGold_.setValue( data.getCatchNewGold( iFishSize_ ) );
		}

		fDropItemBonus_ = 1.0f;
	}

	/// <summary>
	/// Builds an effect name from "bite_", then a random "new1_"/"new2_" for new fish or a size
	/// part, then a grade colour. For example a giant boss that is not new gives
	/// "bite_giant_purple".
	/// </summary>
	public string getHookingEffectName()
	{
		string temp = "bite_";

		if( PlayerManager.shared.isNewFish( this ) )
		{
			int iType = Random.Range( 0.0f, 1.0f ) > 0.5f ? 0 : 1;
			if( iType == 0 ) {
				temp += "new1_";
			} else if( iType == 1 ) {
				temp += "new2_";
			}
		}
		else
		{
			if( iFishSize_ == FishSize.eBig )
			{
				temp += "big_";
			}
			else if( iFishSize_ == FishSize.eHuge )
			{
				temp += "huge_";
			}
			else if( iFishSize_ == FishSize.eGiant )
			{
				temp += "giant_";
			}
			else
			{
				temp += "normal_";
			}
		}

		if( data.iFishGrade_ == FishGrade.eBoss )
		{
			temp += "purple";
		}
		else if( ( data.iFishGrade_ == FishGrade.eSemiBoss ) || ( data.iFishGrade_ == FishGrade.eRare ) )
		{
			temp += "red";
		}
		else
		{
			temp += "yellow";
		}

		return temp;
	}

	/// <summary>
	/// Rolls level, size and stats only. HP, angles and pSTRIndexTable_ are not set up, so a fish
	/// made this way is not ready for fighting updates.
	/// </summary>
	public void initFishbookFish() // minmaxhp로 hp가 정해짐. 아쿠아리움에 놓을 물고기.
	{
		setLevel();
		setSize();
		setStat();
	}

	public void init( float fDist )
	{
		// The order matters: setSize needs iFishSize_, and setStat needs fLevel_ from setLevel.
		setLevel();

		setSize();

		setStat();

		// 초기 데이터 생성.
		bIsNew_ = false;
		bIsNewRecord_ = false;

		bhaveDropItems_ = false;

		// All three slots are open before the first roll. setSTR then leaves only the two it did
		// not pick.
		pSTRIndexTable_ = new List<int>();
		pSTRIndexTable_.Add( 0 );
		pSTRIndexTable_.Add( 1 );
		pSTRIndexTable_.Add( 2 );
		setSTR();

		// Both bars start full so no damage trail shows at the start.
		fBackHP_ = fFullHP_;
		fHP_ = fFullHP_;
		fBackHPTimer_ = 0.3f;
		fTargetAngle_ = CurrRod.shared.fFacingAngle_;
		fCurrAngle_ = CurrRod.shared.fFacingAngle_;
		fAngularSpeed_ = 0.0f;
		vDirection_ = Vector3.forward;
		// Sets a fresh target angle straight away, so the fish starts turning from the rod's
		// facing angle.
		changeDir();

		fCurrDist_ = fDist;
		fTargetDist_ = fDist;
		fSpeed_ = 0.0f;
		iCounterDir_ = CounterDir.eNone;
		iWillCounterDir_ = CounterDir.eNone;
		fStunnedTime_ = FishingManager.shared.fStunTime_;

		fRageOccurTime_ = Random.Range( data.vRageOccurTimeRange_.x, data.vRageOccurTimeRange_.y );
		fRageOccurTimer_ = 0.0f;
		fRageTimer_ = 0.0f;

		fTensionChangePenaltyTimer_ = 0.0f;
		iSTRChangeCurrCount_ = 0;
		fSTRChangeTimer_ = 0.0f;
		fTensionUpPenaltyTimer_ = 0.0f;
		bTensionChangePenalty_ = false;
		bSTRChangePenalty_ = false;
		bTensionUpPenalty_ = false;

		// A fish is hard when its level is at least the player's and its size enum value is at
		// least 2.
		bHard_ = ( ( PlayerManager.shared.iLevel_.iRealValue <= fLevel_ ) && ( (int)iFishSize_ >= 2 ) );

		fCriticalRate_ = 0.0f; // 물고기가 크리티컬 나오는 확률 = 기본 클리 + x와 낚싯대 클리 + x... 단 음수면 0취급.

		// Each equipped piece adds its critical rate with negatives treated as 0; the player's
		// advantage bonus below is added as it is.
		if( Ex.IsContentNull( PlayerManager.shared.pRod_ ) == false )
		{
			fCriticalRate_ += Mathf.Max( 0.0f, PlayerManager.shared.pRod_.criticalRate );
		}

		if( Ex.IsContentNull( PlayerManager.shared.pReel_ ) == false )
		{
			fCriticalRate_ += Mathf.Max( 0.0f, PlayerManager.shared.pReel_.criticalRate );
		}

		if( Ex.IsContentNull( PlayerManager.shared.pLine_ ) == false )
		{
			fCriticalRate_ += Mathf.Max( 0.0f, PlayerManager.shared.pLine_.criticalRate );
		}

		fCriticalRate_ += PlayerManager.shared.fCriticalAdv_.fRealValue;

		// The drop box candidates are chosen now, so gotFish only has to roll among them.
		setTreasureBox();
	}

	public void initHP( float fHPAdvantage )
	{
		// Starts the fight at part HP, such as 0.8 for 80%. fBackHP_ is left at full, so the
		// trailing bar then catches up.
		fHP_ = fFullHP_ * fHPAdvantage;
	}
	#endregion

	#region Update
	/// <summary>
	/// The tick order is strength, direction (which may re-roll strength), counter readiness, edge
	/// indicators, and finally damage, which uses that tick's strength and angle.
	/// </summary>
	public void tickUpdateFighting()
	{
		tickUpdateSTR();
		tickUpdateDir();
		tickCheckCounter();
		tickCheckScreenPos();
		computeDamage();
	}

	public void tickUpdateCounterStunned()
	{
		tickCheckCounterStunned();
		computeDamage();
	}

	public void tickUpdateStunned()
	{
		computeStunnedDamage();
	}

	public void tickUpdateWillRage()
	{
		tickUpdateDir();
		computeDamage();
	}

	public void tickUpdateRage()
	{
		tickUpdateSTR();
		tickUpdateDir();
		tickCheckScreenPos();
		computeDamage();
	}

	public void tickUpdateBackOff()
	{
		tickCheckBackOff();
	}

	public void tickUpdateLanding()
	{
		tickUpdateLandingGauge();
		tickUpdateLandingDistance();
	}

	private void tickCheckCounterStunned()
	{
		// The counter is incremented before the test with >, so the stun lasts
		// iCounterStunnedTick_ + 1 ticks before fighting resumes.
		iCurrCounterStunnedTick_++;
		
		if( iCurrCounterStunnedTick_ > iCounterStunnedTick_ )
		{
			iCurrCounterStunnedTick_ = 0;
			FishingManager.shared.setState( FishingState.eFighting );
		}
	}

	private void tickCheckBackOff()
	{
		iCurrBackOffTick_++;
		
		if( iCurrBackOffTick_ > iBackOffTick_ )
		{
			iCurrBackOffTick_ = 0;
			// Rage 1, 2 and 4 resume the rage state after the back-off; rage 3 and no rage return
			// to fighting.
			if( isRage1 || isRage2 || isRage4 )
			{
				FishingManager.shared.setState( FishingState.eRage );
			}
			else
			{
				FishingManager.shared.setState( FishingState.eFighting );
			}
		}
	}

	public void tickUpdateSTR()
	{
		if( isRage1 )
		{
			// During rage 1 the strength is pinned to the rage value every tick.
			fSTR_ = vSTRs_.w;
		}
	}

	private void tickUpdateDir()
	{
		// Rage 2 freezes direction logic, so the fish neither turns nor re-rolls strength.
		if( isRage2 )
		{
			return;
		}

		// While the hold count runs, nothing changes. Once it reaches 0 a turn is rolled on every
		// tick until one succeeds, and updateDir re-arms the count on arrival.
		if( iDirFixTick_ > 0 )
		{
			iDirFixTick_--;
		}
		else
		{
			if( willChangeDir )
			{
				changeDir();
				changeSTR();
			}
		}
	}

	private void tickUpdateLandingGauge()
	{
		if( PlayerManager.shared.isTreasureTutorial() ) return;

		// The gauge moves by FishingManager's per-tick delta and stays within 0 to 100.
		fLandingHP_ = Mathf.Clamp( fLandingHP_ + FishingManager.shared.fLandingGaugeDelta_, 0.0f, 100.0f );
	}

	private void tickUpdateLandingDistance()
	{
		// During landing the fish drifts away by a fixed amount each tick; taps in checkLanding
		// pull it back.
		fCurrDist_ += FishingManager.shared.fLandingReleaseMove_;
	}

	private void tickCheckScreenPos()
	{
		// Shows the left or right edge arrow while the bait is off that side of the screen, and
		// hides it otherwise; the show and hide calls are made only on a change.
		if( CurrBait.shared.vScreenPos_.x < 0 )
		{
			if( EffectManager.shared.isShowingEffect( "fish_left" ) == false )
			{
				EffectManager.shared.showEffect( "fish_left" );
			}
		}
		else
		{
			if( EffectManager.shared.isShowingEffect( "fish_left" ) )
			{
				EffectManager.shared.hideEffect( "fish_left" );
			}
		}

		if( CurrBait.shared.vScreenPos_.x > Screen.width )
		{
			if( EffectManager.shared.isShowingEffect( "fish_right" ) == false )
			{
				EffectManager.shared.showEffect( "fish_right" );
			}
		}
		else
		{
			if( EffectManager.shared.isShowingEffect( "fish_right" ) )
			{
				EffectManager.shared.hideEffect( "fish_right" );
			}
		}
	}
	#endregion

	#region update move
	public void updateFighting( float fDeltaTime )
	{
		// 낚시 튜토리얼 중에는 물고기 무빙 처리 하지 않음
		if( ( PlayerManager.shared.isTutorialCounterNow() == false ) && ( PlayerManager.shared.isTutorialStunNow() == false ) )
		{
			updateDir( fDeltaTime );
			updateSpeed();
			updateDistance( fDeltaTime );
		}

		// Movement comes first so the input, rage and state checks see this frame's distance.
		updateFarEffect();
		checkCounterInput();
		checkStunInput();
		checkRage( fDeltaTime );
		checkStateChange();
		updateHPBack();
		updateTensionChangePenalty( fDeltaTime );
		updateSTRChangePenalty( fDeltaTime );
		updateTensionUpPenalty( fDeltaTime );
	}

	public void updateCounterStunned( float fDeltaTime )
	{
		updateToTargetDistance( fDeltaTime );
		updateToTargetAngle( fDeltaTime );
		updateFarEffect();
		updateHPBack();
		updateTensionUpPenalty( fDeltaTime );
	}

	public void updateStunned( float fDeltaTime )
	{
		updateSpeed();
		updateDistance( fDeltaTime );

		updateFarEffect();
		updateHPBack();
		checkStunnedTime( fDeltaTime );
	}

	public void updateWillRage( float fDeltaTime )
	{
		updateDir( fDeltaTime );

		updateSpeed();
		updateDistance( fDeltaTime );

		updateFarEffect();
		checkStunInput();
		checkStateChange();
		updateHPBack();
		updateTensionChangePenalty( fDeltaTime );
		updateSTRChangePenalty( fDeltaTime );
		updateTensionUpPenalty( fDeltaTime );
	}

	public void updateRage( float fDeltaTime )
	{
		// Rage 2 keeps the fish still, and rage 4 only turns it; the other rages move it as in
		// normal fighting.
		if( iRageKind_ == RageKind.eStrUp )
		{
			updateDir( fDeltaTime );
			updateSpeed();
			updateDistance( fDeltaTime );
		}
		else if( iRageKind_ == RageKind.eTensionUp )
		{
		}
		else if( iRageKind_ == RageKind.eDefence )
		{
			updateDir( fDeltaTime );
			updateSpeed();
			updateDistance( fDeltaTime );
		}
		else if( iRageKind_ == RageKind.eDash )
		{
			updateDir( fDeltaTime );
		}

		checkRagedTime( fDeltaTime );
		updateFarEffect();
		checkStunInput();
		checkStateChange();
		updateHPBack();
	}

	public void updateBackOff( float fDeltaTime )
	{
		updateToTargetDistance( fDeltaTime );
		updateToTargetAngle( fDeltaTime );
		updateHPBack();
	}

	public void updateLanding( float fDeltaTime )
	{
		updateDir( fDeltaTime );
		checkLanding();
		updateHPBack();
	}

	public void updateSuccess( float fDeltaTime )
	{
		updateToTargetDistance( fDeltaTime );
		updateToTargetAngle( fDeltaTime );
		updateHPBack();
	}

	public void updateRunaway()
	{
	}

	public void updateLineSnapped()
	{
	}
	#endregion

	#region check timer
	private void checkStunnedTime( float fDeltaTime )
	{
		// When the stun runs out, the time is refilled for the next stun before fighting resumes.
		fCurrStunnedTime_ -= fDeltaTime;
		if( fCurrStunnedTime_ < 0.0f )
		{
			fCurrStunnedTime_ = fStunnedTime_;
			FishingManager.shared.setState( FishingState.eFighting );
		}
	}

	private void checkRage( float fDeltaTime )
	{
		// The occur timer only advances through the updateFighting path, so rage cannot build up
		// during stuns or back-offs.
		fRageOccurTimer_ += fDeltaTime;

		if( willRage )
		{
			iRageKind_ = pickRageKind();

			hideCounterEffects();

			// For each rage kind, the first occurrence with its tip still enabled and outside
			// tutorials shows a popup and plays the warning. The effect call is given the manager
			// object and a method name to call afterwards.
			if( ( iRageKind_ == RageKind.eStrUp ) && ConfigManager.shared.bShowRageTip_ && FishingManager.shared.isTutorialNow() == false )
			{
				FishingManager.shared.setState( FishingState.eRageTutorial );
				SceneManager.shared.addPopupOnMainThread( SceneID.eTutorialRagePopup, false );
				EffectManager.shared.showEffect( "rage_warning", FishingManager.shared.gameObject, "startWillRageForTutorial" );
			}
			else if( ( iRageKind_ == RageKind.eTensionUp ) && ConfigManager.shared.bShowRage2Tip_ && FishingManager.shared.isTutorialNow() == false )
			{
				FishingManager.shared.setState( FishingState.eRageTutorial );
				SceneManager.shared.addPopupOnMainThread( SceneID.eTutorialRage2Popup, false );
				EffectManager.shared.showEffect( "rage2_warning", FishingManager.shared.gameObject, "startWillRage2ForTutorial" );
			}
			else if( ( iRageKind_ == RageKind.eDefence ) && ConfigManager.shared.bShowRage3Tip_ && FishingManager.shared.isTutorialNow() == false )
			{
				FishingManager.shared.setState( FishingState.eRageTutorial );
				SceneManager.shared.addPopupOnMainThread( SceneID.eTutorialRage3Popup, false );
				EffectManager.shared.showEffect( "rage3_warning", FishingManager.shared.gameObject, "startWillRage3ForTutorial" );
			}
			else if( ( iRageKind_ == RageKind.eDash ) && ConfigManager.shared.bShowRage4Tip_ && FishingManager.shared.isTutorialNow() == false )
			{
				FishingManager.shared.setState( FishingState.eRageTutorial );
				SceneManager.shared.addPopupOnMainThread( SceneID.eTutorialRage4Popup, false );
				EffectManager.shared.showEffect( "rage4_warning", FishingManager.shared.gameObject, "startWillRage4ForTutorial" );
			}
			else
			{
				// The normal route enters the warning state; some kinds also start FishingScene
				// timers for their indicators.
				FishingManager.shared.setState( FishingState.eWillRage );

				if( iRageKind_ == RageKind.eStrUp )
				{
					EffectManager.shared.showEffect( "rage_warning" );
				}
				else if( iRageKind_ == RageKind.eTensionUp )
				{
					FishingScene.shared.fRage2Timer_ = 3.0f;
					EffectManager.shared.showEffect( "rage2_warning" );
				}
				else if( iRageKind_ == RageKind.eDefence )
				{
					EffectManager.shared.showEffect( "rage3_warning" );
				}
				else if( iRageKind_ == RageKind.eDash )
				{
					FishingScene.shared.fRage4Timer_ = fRage4Step1Sec_ + fRage4Step2Sec_;
					EffectManager.shared.showEffect( "rage4_warning" );
				}
			}
		}
	}

	/// <summary>
	/// Makes sure the first rage-4 tension push happens once per rage; it is cleared when the rage
	/// ends.
	/// </summary>
	bool bRage4FirstStepEnd_ = false;

	private void checkRagedTime( float fDeltaTime )
	{
		// Example: fRage4Time_ 5 with step 2 at 2 seconds pushes tension up when 2 seconds are
		// left, then pulls the same amount back when the timer reaches 0.
		fRageTimer_ -= fDeltaTime;

		if( ( fRageTimer_ <= fRage4Step2Sec_ )
		    && isRage4
		    && ( bRage4FirstStepEnd_ == false ) ) {
			CurrRod.shared.pLine_.updateTensionForce( data.fRage4Tension_ );
			CurrBait.shared.playRage4TensionUpEffect();
			bRage4FirstStepEnd_ = true;
		}

		// On expiry, rage 2 adds its tension and rage 4 reverses its earlier push; then fighting
		// resumes.
		if( fRageTimer_ <= 0.0f )
		{
			if( isRage2 ) {
				CurrRod.shared.pLine_.updateTensionForce( data.fRage2Tension_ );
				CurrBait.shared.playRage2TensionUpEffect();
			} else if( isRage4 ) {
				CurrRod.shared.pLine_.updateTensionForce( -data.fRage4Tension_ );
				CurrBait.shared.playRage4TensionUpEffect();
			}
			FishingManager.shared.setState( FishingState.eFighting );
			bRage4FirstStepEnd_ = false;
		}
	}

	public void startRage()
	{
		// A new occur time is rolled so the next rage starts from zero.
		fRageOccurTime_ = Random.Range( data.vRageOccurTimeRange_.x, data.vRageOccurTimeRange_.y );
		fRageOccurTimer_ = 0.0f;

		// Rage 1 and rage 3 roll their length from a range; rage 2 and rage 4 use fixed lengths
		// from the data.
		if( iRageKind_ == RageKind.eStrUp )
		{
			fRageTimer_ = Random.Range( data.vRageTimeRange_.x, data.vRageTimeRange_.y );
		}
		else if( iRageKind_ == RageKind.eTensionUp )
		{
			fRageTimer_ = data.fRage2Time_;
		}
		else if( iRageKind_ == RageKind.eDefence )
		{
			fRageTimer_ = Random.Range( data.vRageTimeRange_.x, data.vRageTimeRange_.y );
		}
		else if( iRageKind_ == RageKind.eDash )
		{
			fRageTimer_ = data.fRage4Time_;
		}

		// Starting a rage clears every pending type penalty.
		cancelTypePenalty();
	}

	public void resetRage()
	{
		// Clears the kind, the rage timers and the FishingScene indicator timers, and rolls a new
		// occur time.
		fRageOccurTime_ = Random.Range( data.vRageOccurTimeRange_.x, data.vRageOccurTimeRange_.y );
		fRageOccurTimer_ = 0.0f;
		fRageTimer_ = 0.0f;

		iRageKind_ = RageKind.eNone;

		if( FishingScene.shared != null )
		{
			FishingScene.shared.fRage2Timer_ = 0.0f;
		}

		if( FishingScene.shared != null )
		{
			FishingScene.shared.fRage4Timer_ = 0.0f;
		}
	}
	#endregion

	#region update
	private void updateDir( float fDeltaTime )
	{
		// Read before the move, so the hold count is re-armed only on the frame the fish arrives
		// at its target angle.
		bool bIsSameDir = Mathf.Approximately( fTargetAngle_, fCurrAngle_ );

		if( isRage4 ) {
			// Rage-4 dashes turn three times as fast, and the first treasure-tutorial fishing
			// turns twice as fast.
			fCurrAngle_ = Mathf.MoveTowards( fCurrAngle_, fTargetAngle_, angularSpeed * 3.0f * fDeltaTime );
		} else {
			if( PlayerManager.shared.isTreasureTutorialFishingCount(0) )
			{
				fCurrAngle_ = Mathf.MoveTowards( fCurrAngle_, fTargetAngle_, angularSpeed * 2 * fDeltaTime );
			}
			else
			{
				fCurrAngle_ = Mathf.MoveTowards( fCurrAngle_, fTargetAngle_, angularSpeed * fDeltaTime );
			}
		}

		// Rotates forward around the up axis by the current angle, in degrees.
		vDirection_ = Quaternion.AngleAxis( fCurrAngle_, Vector3.up ) * Vector3.forward;

		if( ( bIsSameDir == false )
		    && Mathf.Approximately( fTargetAngle_, fCurrAngle_ ) )
		{
			iDirFixTick_ = dirFixTick;
		}
	}

	private void changeDir()
	{
		// In the first treasure-tutorial fishing the turns are scripted: left until the left
		// counter is done, then right at top speed until the right counter is done, and random
		// after that.
		if( PlayerManager.shared.isTreasureTutorialFishingCount(0) )
		{
			if( PlayerManager.shared.bTreasureTutorialDidLeftCounter_ == false )
			{
				fTargetAngle_ = CurrRod.shared.fFishingFacingAngle_ - FishManager.fAngle_[ (int)data.iFishType_ ];
				fAngularSpeed_ = ( data.vSpeedRange_.x + data.vSpeedRange_.y ) * 0.5f;
				return;
			}

			if( PlayerManager.shared.bTreasureTutorialDidRightCounter_ == false )
			{
				fTargetAngle_ = CurrRod.shared.fFishingFacingAngle_ + FishManager.fAngle_[ (int)data.iFishType_ ];
				fAngularSpeed_ = data.vSpeedRange_.y;
				return;
			}
		}

		// Random target within this fish type's angle on either side of the fishing facing angle,
		// with a random angular speed from the data range.
		fTargetAngle_ = CurrRod.shared.fFishingFacingAngle_ + Random.Range( -FishManager.fAngle_[ (int)data.iFishType_ ], FishManager.fAngle_[ (int)data.iFishType_ ] );
		fAngularSpeed_ = Random.Range( data.vSpeedRange_.x, data.vSpeedRange_.y );
	}

	private void changeSTR()
	{
		// Strength stays as it is while the STR-change penalty re-rolls it on its own timer, and
		// during rage 2 or rage 4.
		if( bSTRChangePenalty_ )
		{
			return;
		}

		if( isRage1 )
		{
			fSTR_ = vSTRs_.w;
		}
		else
		{
			if( isRage2 )
			{
				return;
			}

			if( isRage4 )
			{
				return;
			}

			setSTR();
		}
	}

	private void setSTR()
	{
		// Int Random.Range excludes its upper bound, so every listed index can be picked. For
		// example the table {0, 1, 2} with pick 1 gives vSTRs_.y and leaves {0, 2}.
		int					iTemp			= pSTRIndexTable_[ Random.Range( 0, pSTRIndexTable_.Count ) ];
		
		fSTR_ = vSTRs_[ iTemp ];

		pSTRIndexTable_.Clear();
		for( int i=0; i<3; ++i )
		{
			if( i == iTemp ) continue;

			pSTRIndexTable_.Add( i );
		}
	}
	
	private void updateSpeed()
	{
		// Reeling pulls the fish in faster the more the reel's winding speed exceeds the fish's
		// agility; otherwise the fish swims out.
		if( CurrRod.shared.isWinding )
		{
			fSpeed_ = -Mathf.Clamp( fSpdWindingAdd_ + fSpdWindingMulti_ * ( CurrRod.shared.pReel_.windingSpeed - agi ), fSpdWindingMin_, fSpdWindingMax_ );
		}
		else
		{
			fSpeed_ =  Mathf.Clamp( fSpdReleaseAdd_ + fSpdReleaseMulti_ * ( agi - CurrRod.shared.pReel_.windingSpeed ), fSpdReleaseMin_, fSpdReleaseMax_ );
		}
	}

	private void updateDistance( float fDeltaTime )
	{
		// Above the HP minimum fraction the fish cannot be pulled closer than fMinDist_; below it
		// that floor is lifted so it can reach landing range.
		if( fHP_ >= ( FishingManager.shared.fHPMin_ * fFullHP_ ) )
		{
			fCurrDist_ = Mathf.Max( FishingManager.shared.fMinDist_, fCurrDist_ + speed * fDeltaTime );
		}
		else
		{
			fCurrDist_ += speed * fDeltaTime;
		}


		// While the tutorial tension clamp is on, the fish stays within 88% of the line so it
		// cannot escape.
		if( PlayerManager.shared.willClampTutorialTension() ) {
			fCurrDist_ = Mathf.Min( fCurrDist_, CurrRod.shared.pReel_.maxLineLength * 0.88f );
		}
	}

	private void updateToTargetDistance( float fDeltaTime )
	{
		fCurrDist_ = Mathf.MoveTowards( fCurrDist_, fTargetDist_, fBackOffSpeed_ * fDeltaTime );
	}

	private void updateToTargetAngle( float fDeltaTime )
	{
		fCurrAngle_ = Mathf.MoveTowards( fCurrAngle_, fTargetAngle_, fBackOffAngularSpeed_ * fDeltaTime );
		vDirection_ = Quaternion.AngleAxis( fCurrAngle_, Vector3.up ) * Vector3.forward;
	}

	public void setMoveTarget( float fDist, float fAngle, float fTime )
	{
		fTargetDist_ = fDist;
		fTargetAngle_ = fAngle;

		// Speeds are 20% faster than needed, so the fish arrives a little before fTime. For
		// example going from 30 to 40 over 2 seconds gives 6 per second, arriving at about 1.67
		// seconds.
		fBackOffSpeed_ = Mathf.Abs( ( fTargetDist_ - fCurrDist_ ) / fTime ) * 1.2f;
		fBackOffAngularSpeed_ = Mathf.Abs( ( fTargetAngle_ - fCurrAngle_ ) / fTime ) * 1.2f;
	}

	private void updateTensionChangePenalty( float fDeltaTime )
	{
		if( bTensionChangePenalty_ )
		{
			// The tension-change penalty just expires after its time. Only its flag is kept here;
			// other code reads it.
			fTensionChangePenaltyTimer_ -= fDeltaTime;
			if( fTensionChangePenaltyTimer_ < 0 )
			{
				bTensionChangePenalty_ = false;
			}
		}
	}

	private void updateSTRChangePenalty( float fDeltaTime )
	{
		if( bSTRChangePenalty_ )
		{
			// Each expiry counts one interval and restarts the timer; the penalty ends when the
			// count reaches FishManager.iSTRChangeCount_.
			fSTRChangeTimer_ -= fDeltaTime;
			if( fSTRChangeTimer_ < 0 )
			{
				iSTRChangeCurrCount_++;
				fSTRChangeTimer_ = FishManager.fSTRChangeTime_;

				// During the STR penalty, STR is re-rolled each time the timer expires, up to
				// iSTRChangeCount_ - 1 re-rolls, one interval apart.
				if( iSTRChangeCurrCount_ < FishManager.iSTRChangeCount_ )
				{
					setSTR();
				}
				else
				{
					bSTRChangePenalty_ = false;
				}
			}
		}
	}

	private void updateTensionUpPenalty( float fDeltaTime )
	{
		if( bTensionUpPenalty_ )
		{
			fTensionUpPenaltyTimer_ -= fDeltaTime;
			if( fTensionUpPenaltyTimer_ < 0 )
			{
				// penalty finish. revert tension grade.
				CurrRod.shared.pLine_.updateTension( FishManager.fTensionUpPenalty_ );
				bTensionUpPenalty_ = false;
			}
		}
	}

	private void cancelTypePenalty()
	{
		// 맹렬 들어가면 페널티 다 없어짐.
		bTensionChangePenalty_ = false;
		bSTRChangePenalty_ = false;
		bTensionUpPenalty_ = false;
	}
	#endregion

	#region Counter
	public void tickCheckCounter()
	{
		tickCheckCounterDir();
		tickCheckCounterTick();
	}

	public void setWillCounterDir( CounterDir iDir )
	{
		// Switching direction restarts the readiness count and disarms any armed counter, which
		// also hides its prompts.
		if( iWillCounterDir_ != iDir ) // 1tick부터 다시 시작한다.
		{
			iWillCounterDir_ = iDir;
			iCounterCheckTick_ = 0;
			iCounterDir_ = CounterDir.eNone;
			hideCounterEffects();
		}
	}

	private void tickCheckCounterDir()
	{
		// An active direction is dropped once its condition fails; from eNone the first condition
		// that holds is taken, checked in the order up, right, down, left.
		switch( iWillCounterDir_ )
		{
		case CounterDir.eUP:
			if( isCounterUpCondition == false )
			{
				setWillCounterDir( CounterDir.eNone );
			}
			break;
		case CounterDir.eRight:
			if( isCounterRightCondition == false )
			{
				setWillCounterDir( CounterDir.eNone );
			}
			break;
		case CounterDir.eDown:
			if( isCounterDownCondition == false )
			{
				setWillCounterDir( CounterDir.eNone );
			}
			break;
		case CounterDir.eLeft:
			if( isCounterLeftCondition == false )
			{
				setWillCounterDir( CounterDir.eNone );
			}
			break;
		case CounterDir.eNone: // 혹시 모를 쌩뚱 맞은 체크....
			if( isCounterUpCondition )
			{
				setWillCounterDir( CounterDir.eUP );
			}
			else if( isCounterRightCondition )
			{
				setWillCounterDir( CounterDir.eRight );
			}
			else if( isCounterDownCondition )
			{
				setWillCounterDir( CounterDir.eDown );
			}
			else if( isCounterLeftCondition )
			{
				setWillCounterDir( CounterDir.eLeft );
			}
			else
			{
				setWillCounterDir( CounterDir.eNone );
			}
			break;
		default:
			break;
		}
	}

	private void tickCheckCounterTick()
	{
		// A direction arms only after its condition has held for more than FishingManager's
		// per-direction tick threshold. Arming shows the prompt and, the first time outside
		// tutorials, opens the counter tip popup in its own state.
		if( iCounterDir_ == CounterDir.eNone )
		{
			switch( iWillCounterDir_ )
			{
			case CounterDir.eUP:
				iCounterCheckTick_++;
				if( iCounterCheckTick_ > FishingManager.shared.iCounterCondition_[ 0 ] )
				{
					iCounterDir_ = iWillCounterDir_;
					EffectManager.shared.showEffect( "counter" );
					EffectManager.shared.showEffect( "counter_up" );

					if( ConfigManager.shared.bShowCounterTip_ && FishingManager.shared.isTutorialNow() == false && PlayerManager.shared.isTreasureTutorial() == false )
					{
						TutorialCounterPopupScene.iCounterDir_ = iCounterDir_;
						TutorialCounterPopupScene.iPrevState_ = FishingManager.shared.iState_;
						FishingManager.shared.setState( FishingState.eCounterTutorial );
						SceneManager.shared.addPopupOnMainThread( SceneID.eTutorialCounterPopup, false );
					}
				}
				break;
			case CounterDir.eRight:
				iCounterCheckTick_++;
				if( iCounterCheckTick_ > FishingManager.shared.iCounterCondition_[ 1 ] )
				{
					iCounterDir_ = iWillCounterDir_;
					EffectManager.shared.showEffect( "counter" );
					EffectManager.shared.showEffect( "counter_right" );

					if( ConfigManager.shared.bShowCounterTip_ && FishingManager.shared.isTutorialNow() == false && PlayerManager.shared.isTreasureTutorial() == false )
					{
						TutorialCounterPopupScene.iCounterDir_ = iCounterDir_;
						TutorialCounterPopupScene.iPrevState_ = FishingManager.shared.iState_;
						FishingManager.shared.setState( FishingState.eCounterTutorial );
						SceneManager.shared.addPopupOnMainThread( SceneID.eTutorialCounterPopup, false );
					}
				}
				break;
			case CounterDir.eDown:
				iCounterCheckTick_++;
				if( iCounterCheckTick_ > FishingManager.shared.iCounterCondition_[ 2 ] )
				{
					iCounterDir_ = iWillCounterDir_;
					EffectManager.shared.showEffect( "counter" );
					EffectManager.shared.showEffect( "counter_down" );
				}
				break;
			case CounterDir.eLeft:
				iCounterCheckTick_++;
				if( iCounterCheckTick_ > FishingManager.shared.iCounterCondition_[ 3 ] )
				{
					iCounterDir_ = iWillCounterDir_;
					EffectManager.shared.showEffect( "counter" );
					EffectManager.shared.showEffect( "counter_left" );

					if( ConfigManager.shared.bShowCounterTip_ && FishingManager.shared.isTutorialNow() == false && PlayerManager.shared.isTreasureTutorial() == false )
					{
						TutorialCounterPopupScene.iCounterDir_ = iCounterDir_;
						TutorialCounterPopupScene.iPrevState_ = FishingManager.shared.iState_;
						FishingManager.shared.setState( FishingState.eCounterTutorial );
						SceneManager.shared.addPopupOnMainThread( SceneID.eTutorialCounterPopup, false );
					}
				}
				break;
			default:
				break;
			}
		}
	}
	#endregion

	#region Input
	private void checkCounterInput()
	{
		// An armed counter is performed by a swipe longer than 30 whose main axis points the
		// opposite way: up needs y < 0, right needs x < 0, and left needs x > 0.
		if( ( iCounterDir_ != CounterDir.eNone ) && InputManager.GetTouchCount() > 0 ) // eNone if == counter performed.
		{
			Vector3 vTemp = InputManager.GetCommonDelta();

			switch( iCounterDir_ )
			{
			case CounterDir.eUP:
				if( ( vTemp.magnitude > 30 ) && ( ( Mathf.Abs ( vTemp.x ) < Mathf.Abs( vTemp.y ) ) && ( vTemp.y < 0 ) ) )
				{
					gotCounterDamage();
				}
				break;
			case CounterDir.eRight:
				if( ( vTemp.magnitude > 30 ) && ( ( Mathf.Abs ( vTemp.x ) > Mathf.Abs( vTemp.y ) ) && ( vTemp.x < 0 ) ) )
				{
					gotCounterDamage();
					CurrRod.shared.setToLeftCountered();
				}
				break;
			case CounterDir.eDown:
				if( ( vTemp.magnitude > 30 ) && ( ( Mathf.Abs ( vTemp.x ) < Mathf.Abs( vTemp.y ) ) && ( vTemp.y > 0 ) ) )
				{
					gotCounterDamage();
				}
				break;
			case CounterDir.eLeft:
				if( ( vTemp.magnitude > 30 ) && ( ( Mathf.Abs ( vTemp.x ) > Mathf.Abs( vTemp.y ) ) && ( vTemp.x > 0 ) ) )
				{
					gotCounterDamage();
					CurrRod.shared.setToRightCountered();
				}
				break;
			default:
				break;
			}
		}
	}

	private void checkStunInput()
	{
		// A full stun gauge turns any touch into a stun attempt; doStun decides whether the swipe
		// counts.
		if( PlayerManager.shared.fStunGauge_.fRealValue >= 1.0f )
		{
			if( InputManager.GetTouchCount() > 0 )
			{
				doStun();
			}
		}
	}

	private void doStun()
	{
		Vector3 vTemp = InputManager.GetCommonDelta();
		
		// Needs a swipe longer than 60, mainly along y with y > 0, and sideways movement less than
		// half the vertical. For example (20, 80) has length about 82 and ratio 0.25, so it stuns.
		if( ( vTemp.magnitude > 60.0f ) // 데드존
		    && ( Mathf.Abs( vTemp.x ) < Mathf.Abs( vTemp.y ) )
		    && ( vTemp.y > 0.0f )
		    && ( ( Mathf.Abs( vTemp.x ) / Mathf.Abs( vTemp.y ) ) < 0.5f ) ) // 정확히 위에서 아래로 당기지 않아도 됨.
		{
			FishingManager.shared.iStunSuccess_++;
			gotStunDamage();
		}
	}
	#endregion

	#region Landing
	private void initLanding()
	{
		fLandingHP_ = 100.0f;
		// Weaker fish need fewer taps. For example full HP 1000 and HP 100 give 10 per tap, so 11
		// taps bring 100 below zero, not counting gauge changes made by tickUpdateLandingGauge.
		fLandingDamage_ = fFullHP_ / fHP_;
		fLandingTimer_ = FishingManager.shared.fLandingTime_;
	}

	private void checkLanding()
	{
		// Counts down with the global TimeManager delta rather than a parameter.
		fLandingTimer_ -= TimeManager.deltaTime;

		if( fLandingTimer_ < 0.0f )
		{
			iCurrBackOffTick_ = 0;
			// On timeout the fish backs off to 80% of the line, facing the rod, over the back-off
			// tick length.
			setMoveTarget( CurrRod.shared.pReel_.maxLineLength * 0.8f, CurrRod.shared.fFacingAngle_, iBackOffTick_ * FishingManager.shared.fTick_ );
			SFXManager.shared.stop( SFXKey.eLandingTimer );
			FishingManager.shared.setState( FishingState.eBackOff );
		}
		else
		{
			if( InputManager.GetTouchCount() > 0 )
			{
				// Only a new touch counts as a tap. Each tap reels the fish in, with a floor of 4,
				// and drains the gauge.
				if( InputManager.GetTouchPhase(0) == TouchPhase.Began )
				{
					fCurrDist_ -= FishingManager.shared.fLandingWindingMove_;
					fCurrDist_ = Mathf.Max( fCurrDist_, 4.0f );

					fLandingHP_ -= fLandingDamage_;

					if( fLandingHP_ < 0.0f )
					{
						if( PlayerManager.shared.isTreasureTutorial() == false )
						{
							ConfigManager.shared.setLandingTipShown();
						}

						CurrRod.shared.playReelAni();
						gotFish();
					}
				}
			}
		}
	}
	#endregion

	#region Effect
	private void updateFarEffect()
	{
		// The far warning shows while more than 90% of the line is out, the same threshold the up
		// counter uses.
		if( fCurrDist_ > CurrRod.shared.pReel_.maxLineLength * 0.9f )
		{
			if( EffectManager.shared.isShowingEffect( "tension_far" ) == false )
			{
				EffectManager.shared.showEffect( "tension_far" );
			}
		}
		else
		{
			if( EffectManager.shared.isShowingEffect( "tension_far" ) )
			{
				EffectManager.shared.hideEffect( "tension_far" );
			}
		}
	}
	#endregion

	#region Check State
	private void checkStateChange()
	{
		// The checks run in the order landing, then back-off, then runaway, so at most one
		// transition happens per call.
		if( isLandingCondition )
		{
			hideCounterEffects();

			if( ConfigManager.shared.bShowLandingTip_ && FishingManager.shared.isTutorialNow() == false
				&& PlayerManager.shared.isTreasureTutorial() == false )
			{
				initLanding();
				FishingManager.shared.setState( FishingState.eLandingTutorial );
				SceneManager.shared.addPopupOnMainThread( SceneID.eTutorialLandingPopup, false );
			}
			else
			{
				initLanding();
				FishingManager.shared.setState( FishingState.eLanding );
			}

			// Set whenever landing starts, inside the tutorial or not.
			PlayerManager.shared.iTreasureTutorialLandingCount_ = 1;
		}
		else if( isBackOffCondition )
		{
			iCurrBackOffTick_ = 0;
			setMoveTarget( CurrRod.shared.pReel_.maxLineLength * 0.8f, CurrRod.shared.fFacingAngle_, iBackOffTick_ * FishingManager.shared.fTick_ );
			hideCounterEffects();
			FishingManager.shared.setState( FishingState.eBackOff );
		}
		else if( isRunawayDistanceCondition )
		{
			hideCounterEffects();
			FailedPopupScene.iCause_ = CauseOfFailure.eLineRelease;
			FishingManager.shared.setState( FishingState.eRunaway );
		}
	}
	#endregion

	#region attack
	private void updateHPBack()
	{
		// After the delay, the trailing bar closes a quarter of the gap per call, at least 7. For
		// example back 500 and HP 400 gives a step of 25. The step does not scale with frame time.
		if( fBackHPTimer_ > 0.0f )
		{
			fBackHPTimer_ -= TimeManager.deltaTime;
		}
		else
		{
			fBackHP_ = Mathf.MoveTowards( fBackHP_, fHP_, Mathf.Max( (fBackHP_ - fHP_ ) * 0.25f, 7.0f ) );
		}
	}

	private void computeDamage()
	{
		// Damage is off during the counter and stun tutorials, and also whenever the player is not
		// reeling.
		if( PlayerManager.shared.isTutorialCounterNow() || PlayerManager.shared.isTutorialStunNow() )
		{
			fDamage_ = 0.0f;
			return;
		}

		if( CurrRod.shared.isWinding )
		{
			fDamage_ = getNormalDamage( true, true );

			// Rolled once so the damage multiplier, the sound and the damage type all agree.
			bool			bCritical		= isCritical;

			if( bCritical == true )
			{
				fDamage_ *= fCriticalDamageC_;
			}

			if( isRage2 )
			{
				fDamage_ *= fRage2DamageC_;
			}

			if( isRage4 )
			{
				fDamage_ *= fRage4DamageC_;
			}

			if( bCritical )
			{
				SFXManager.shared.play( SFXKey.eCritical );
			}

			// Each reeling tick fills the stun gauge by an amount set by the current tension
			// grade.
			PlayerManager.shared.getStunGauge( FishingManager.shared.vStunGaugePerTick_[ (int)CurrRod.shared.pLine_.tensionGrade ] );
			if( bCritical )
			{
				gotDamage( fDamage_, DamageType.eCritical );
			}
			else
			{
				gotDamage( fDamage_, DamageType.eNormal );
			}
		}
		else
		{
			fDamage_ = 0.0f;
		}
	}

	private void computeStunnedDamage()
	{
		if( CurrRod.shared.isWinding )
		{
			// Passing false uses the max side coefficient, so where the touch is does not matter
			// during a stun.
			fDamage_ = getNormalDamage( false, false ); // sight 무시로 인한 false
			
			fDamage_ *= FishingManager.shared.fDamageMultiOnStun_;
			PlayerManager.shared.getStunGauge( FishingManager.shared.vStunGaugePerTick_[ (int)CurrRod.shared.pLine_.tensionGrade ] );
			gotDamage( fDamage_, DamageType.eNormal );
		}
		else
		{
			fDamage_ = 0.0f;
		}
	}

	private float getNormalDamage( bool bCheckAngleDiff, bool bChechRage3 )
	{
		// The sign of the remaining turn tells which way the fish is heading; the touch x compared
		// with the screen middle tells which side the player holds.
		float			fTargetAngleDiff	= fTargetAngle_ - fCurrAngle_;

		float			fInputX			= InputManager.GetTouchScreenPosition( 0 ).x;

		// Rage 3 swaps the rewarded side, and its min coefficient defaults to 0, so holding the
		// usual side deals nothing before the clamp.
		if( bChechRage3 && isRage3 ) // 민첩 방해.
		{
			if( fTargetAngleDiff > 0.0f )
			{
				if( fInputX > ( Screen.width / 2 ) )
				{
					fDmgC = fRage3MaxDamageC_;
				}
				else
				{
					fDmgC = fRage3MinDamageC_;
				}
			}
			else if( fTargetAngleDiff < 0.0f )
			{
				if( fInputX > ( Screen.width / 2 ) )
				{
					fDmgC = fRage3MinDamageC_;
				}
				else
				{
					fDmgC = fRage3MaxDamageC_;
				}
			}
			else
			{
				fDmgC = fRage3MinDamageC_;
			}
			
			if( bCheckAngleDiff == false )
			{
				fDmgC = fMaxDamageC_;
			}
		}
		else // 일반 상황.
		{
			if( fTargetAngleDiff > 0.0f )
			{
				if( fInputX < ( Screen.width / 2 ) )
				{
					fDmgC = fMaxDamageC_;
				}
				else
				{
					fDmgC = fMinDamageC_;
				}
			}
			else if( fTargetAngleDiff < 0.0f )
			{
				if( fInputX < ( Screen.width / 2 ) )
				{
					fDmgC = fMinDamageC_;
				}
				else
				{
					fDmgC = fMaxDamageC_;
				}
			}
			else
			{
				fDmgC = fMinDamageC_;
			}

			// When the angle check is off, the normal max coefficient is used in both branches.
			if( bCheckAngleDiff == false )
			{
				fDmgC = fMaxDamageC_;
			}
		}

		// Example: coefficient 1, rod atk 50, player str 10 and def 20 give base 40. At grade 2
		// with full HP 1000 the result is clamp(40, 5, 33.3) = 33.3; at grade 0 it is clamp(4, 1,
		// 3.33) = 3.33.
		fBaseDmg = fDmgC * ( CurrRod.shared.pRod_.atk + PlayerManager.shared.str ) - def;

		int iTemp = CurrRod.shared.pLine_.tensionGrade;

		return Mathf.Clamp( fBaseDmg * pBaseDmgMulti_[ iTemp ] + pBaseDmgAdd_[ iTemp ],
		                   CurrRod.shared.pRod_.atk * fMinDmgMulti_ * pMinDmgMulti_[ iTemp ] + pMinDmgAdd_[ iTemp ],
		                   fFullHP_ * fMaxDmgMulti_ * pMaxDmgMulti_[ iTemp ] + pMaxDmgAdd_[ iTemp ] );
	}

	private void gotCounterDamage()
	{
		if( PlayerManager.shared.isTreasureTutorial() )
		{
			// Records tutorial progress so that changeDir stops scripting that side.
			if( iCounterDir_ == CounterDir.eLeft )
			{
				PlayerManager.shared.bTreasureTutorialDidLeftCounter_ = true;
			}
			else if( iCounterDir_ == CounterDir.eRight )
			{
				PlayerManager.shared.bTreasureTutorialDidRightCounter_ = true;
			}
		}

		{
			// Example: atk 50, agi 10, counter atk 20 and def 20 give 1.3 * 60 + 20 - 20 = 78;
			// with full HP 1000 the cap is 100, so 78 stands.
			fCounterDamage_ = 1.3f * ( CurrRod.shared.pRod_.atk + PlayerManager.shared.agi ) + CurrRod.shared.pRod_.counterAtk - def;
			fCounterDamage_ = Mathf.Min( fCounterDamage_, fFullHP_ * fCounterDmgMaxMulti_ );
		}

		gotDamage( fCounterDamage_, DamageType.eSkill );
		fSTR_ = vSTRs_.x;

		// An up counter pushes the fish back to 80% of the line; side counters keep the distance
		// and turn it back to the rod. Each path also sets FishingScene's counter info code.
		if( iCounterDir_ == CounterDir.eUP )
		{
			setMoveTarget( CurrRod.shared.pReel_.maxLineLength * 0.8f, CurrRod.shared.fFacingAngle_, iCounterStunnedTick_ * FishingManager.shared.fTick_ );

			if( FishingScene.shared != null )
			{
				FishingScene.shared.iCounterInfo_ = 5;
			}
		}
		else
		{
			setMoveTarget( fCurrDist_, CurrRod.shared.fFacingAngle_, iCounterStunnedTick_ * FishingManager.shared.fTick_ );
			if( FishingScene.shared != null )
			{
				if( iCounterDir_ == CounterDir.eLeft )
				{
					FishingScene.shared.iCounterInfo_ = 3;
				}
				else if( iCounterDir_ == CounterDir.eRight )
				{
					FishingScene.shared.iCounterInfo_ = 4;
				}
				else
				{
					FishingScene.shared.iCounterInfo_ = 3;
				}
			}
		}

		// Disarms the counter so a second swipe cannot repeat it.
		iCounterDir_ = CounterDir.eNone;

		// For balanced and boss fish, a counter starts the tension-up penalty unless one is
		// already running.
		if( ( data.iFishType_ == FishType.eBalanced ) || ( data.iFishType_ == FishType.eBoss ) )
		{
			if( bTensionUpPenalty_ == false )
			{
				fTensionUpPenaltyTimer_ = FishManager.fTensionUpPenaltyTime_;
				bTensionUpPenalty_ = true;
			}
		}

		iCurrCounterStunnedTick_ = 0;

		hideCounterEffects();
		hideTensionEffects();
		CurrRod.shared.pLine_.setCounterNoDownTime();
		CurrRod.shared.pLine_.releaseTension();

		// 카운터는 물고기가 죽어도 실행되게.
		FishingManager.shared.iCounterSuccess_++;
		// If the hit killed the fish, gotFish has already switched state, so the counter-stun
		// state is not entered.
		if( fHP_ > 0.0f )
		{
			FishingManager.shared.setState( FishingState.eCounterStunned );
		}

		EffectManager.shared.showEffect( "counter_text" );
		SFXManager.shared.play( SFXKey.eCounterSuccess );

		if( PlayerManager.shared.isTreasureTutorial() == false )
		{
			ConfigManager.shared.setCounterTipShown();
		}
	}

	private void gotStunDamage()
	{
		{
			// Stun damage is a side-independent normal hit scaled by FishingManager's stun
			// multiplier; the gauge is emptied after use.
			fStunDamage_ = getNormalDamage( false, false ) * FishingManager.shared.fStunDamageMulti_;
		}
		
		gotDamage( fStunDamage_, DamageType.eSkill );
		PlayerManager.shared.fStunGauge_.setValue( 0.0f );
		fSTR_ = vSTRs_.x;
		fCurrStunnedTime_ = fStunnedTime_;
		
		hideCounterEffects();
		hideTensionEffects();
		
		if( FishingScene.shared != null )
		{
			FishingScene.shared.showStunEffect();
		}
		
		CurrRod.shared.pLine_.setCounterNoDownTime();
		CurrRod.shared.pLine_.releaseTension();
		
		// 카운터는 물고기가 죽어도 실행되게.
		if( fHP_ > 0.0f )
		{
			FishingManager.shared.setState( FishingState.eStunned );
		}
		
		EffectManager.shared.showEffect( "stun_text" );
		SFXManager.shared.play( SFXKey.eCounterSuccess );
		
		if( FishingScene.shared != null )
		{
			FishingScene.shared.iCounterInfo_ = 6;
		}
	}

	public void gotDamage( float fDamage, DamageType iDamageType )
	{
		// Negative damage is logged and pauses the editor. It is then ignored, because only
		// positive damage is applied.
		if( fDamage < 0.0f )
		{
			// 마이너스 데미지는 절대 발생하면 안되는 일입니다.
			Log.Print( "error occured : minus damage" );
			Debug.Break();
		}

		if( fDamage > 0.0f )
		{
			// The trail delay is re-armed only when the two bars almost match, so hits in a row do
			// not keep delaying a trail that is already moving.
			if( Mathf.Abs( fBackHP_ - fHP_ ) < 0.1f ) { // 이펙트 겹침 방지.
				fBackHPTimer_ = 0.3f;
			}

			// Read before subtracting, so the weakness penalty starts only on the hit that crosses
			// 50% HP.
			bool bTensionChangeTrigger = fHP_ > fFullHP_ * 0.5f;

			// Development builds add FishManager's debug bonus to every hit.
			if( PluginManager.Target == TARGET.eDEV )
			{
				fDamage += FishManager.fBonusDebug_;
			}
			fHP_ -= fDamage;

			if( bTensionChangeTrigger && fHP_ <= ( fFullHP_ * 0.5f ) )
			{
				// 50%아래로 내려가면 해당하는 약점을 드러냄.
				if( ( data.iFishType_ == FishType.eBalanced ) || ( data.iFishType_ == FishType.eBoss ) )
				{
					fTensionChangePenaltyTimer_ = FishManager.fTensionChangePenaltyTime_;
					bTensionChangePenalty_ = true;
				}
				else if( ( data.iFishType_ == FishType.eAgi ) || ( data.iFishType_ == FishType.eBoss ) )
				{
					fSTRChangeTimer_ = FishManager.fSTRChangeTime_;
					iSTRChangeCurrCount_ = 0;
					bSTRChangePenalty_ = true;
				}
			}

			// Add effect...
			if( iDamageType == DamageType.eNormal ) {
				FishingManager.shared.addDamageEffect( fDamage );
			} else if( iDamageType == DamageType.eCritical ) {
				FishingManager.shared.addCriticalDamageEffect( fDamage );
			} else {
				FishingManager.shared.addSkillDamageEffect( fDamage );
			}

			// gotFish runs before the clamp, so it can still see a negative fHP_.
			if( fHP_ <= 0.0f )
			{
				gotFish();
			}

			// HP stays within 0 to full HP after every hit.
			fHP_ = Mathf.Clamp( fHP_, 0.0f, fFullHP_ );
		}
	}

	public void setTreasureBox()
	{
		// 얻을 수 있는 상자를 찾아 나열함.
		pTreasureBoxes_.Clear();
		foreach( TreasureBoxData treasureBoxData in DataManager.shared.pTreasureBoxDatas_.Values )
		{
			if( ( data.fLevel_ >= treasureBoxData.iMinFishLevel_ ) &&
			   ( data.fLevel_ <= treasureBoxData.iMaxFishLevel_ ) )
			{
				TreasureBox treasureBox			= new TreasureBox ();

				treasureBox.init( treasureBoxData );
				pTreasureBoxes_.Add( treasureBox );
			}
		}
	}

	public List<TreasureBox> pTreasureBoxes_		= new List<TreasureBox>();

	public void gotFish()
	{
		// The first treasure-tutorial catch ends the fight tutorial with a popup in place of a
		// normal success.
		if( ( PlayerManager.shared.isTreasureTutorialFishingCount(0)
		     && ( TutorialFightingPopupScene.iState_ != TutorialFightingState.eMax ) ) )
		{
			FishingManager.shared.setState( FishingState.eFightingTutorialEnding );
			TutorialFightingPopupScene.iState_ = TutorialFightingState.eFirstSuccess;
			SceneManager.shared.addPopupOnMainThread( SceneID.eTutorialFightingPopup, false );
			return;
		}

		FishingManager.shared.setState( FishingState.eSuccess );

		// Catching the released fish again at big, huge or giant size calls useBuff with 1, 3 or
		// 5.
		if( PlayerManager.shared.sReleasedFish_ == data.sName_ )
		{
			// 증서 측정 확인.
			if( iFishSize_ == FishSize.eBig )
			{
				PlayerManager.shared.useBuff( 1 );
			}
			else if( iFishSize_ == FishSize.eHuge )
			{
				PlayerManager.shared.useBuff( 3 );
			}
			else if( iFishSize_ == FishSize.eGiant )
			{
				PlayerManager.shared.useBuff( 5 );
			}
		}

		// A record is checked only for fish already caught before.
		bIsNew_ = PlayerManager.shared.isNewFish( this );
		if( bIsNew_ == false ) {
			bIsNewRecord_ = PlayerManager.shared.isNewRecord( this );
		}

		if( PlayerManager.shared.isTreasureTutorial() )
		{
			// The tutorial hands out its fixed box only on its third fishing count; other tutorial
			// catches drop nothing.
			if( PlayerManager.shared.isTreasureTutorialFishingCount(2) )
			{
				TreasureBoxData treasureBoxData = DataManager.shared.pTreasureBoxDatas_[ PlayerManager.shared.sTreasureBox_ ];
				pDropItem_ = new TreasureBox();
				((TreasureBox)pDropItem_).init( treasureBoxData );
			}
			else
			{
				pDropItem_ = null;
			}
		}
		else
		{
			// 서랍 누적 확률을 더해줌.
			float fGetTreasureRate = UnityEngine.Random.Range( 1, 100 );
			float fCurRewardRate = 0;

			foreach( var pTreasureBox in pTreasureBoxes_ )
			{
				if( pTreasureBox.canGetReward( data.iFishGrade_, fCurRewardRate, fGetTreasureRate ) )
				{
					pDropItem_ = pTreasureBox;
					break;
				}

				fCurRewardRate += pTreasureBox.data.pRateDic_[ data.iFishGrade_ ];
			}
		}

		if( Ex.IsContentNull( pDropItem_ ) == false )
		{
			bhaveDropItems_ = true;
		}

		// PlayerManager receives the fish after the drop and the new or record flags are set.
		PlayerManager.shared.gotFish( this );
	}

	/// <summary>
	/// Hides the counter prompts and the edge arrows together.
	/// </summary>
	public void hideCounterEffects()
	{
		EffectManager.shared.hideEffect( "counter" );
		EffectManager.shared.hideEffect( "fish_left" );
		EffectManager.shared.hideEffect( "fish_right" );
		EffectManager.shared.hideEffect( "counter_left" );
		EffectManager.shared.hideEffect( "counter_right" );
		EffectManager.shared.hideEffect( "counter_up" );
		EffectManager.shared.hideEffect( "counter_down" );
	}

	public void restoreCounterEffect()
	{
		if( iCounterDir_ == CounterDir.eUP )
		{
			EffectManager.shared.showEffect( "counter_up" );
		}
	}

	/// <summary>
	/// Hides the three tension warnings together when a counter or stun releases the line.
	/// </summary>
	public void hideTensionEffects()
	{
		EffectManager.shared.hideEffect( "tension_far" );
		EffectManager.shared.hideEffect( "tension_low" );
		EffectManager.shared.hideEffect( "tension_high" );
	}
	#endregion
}
