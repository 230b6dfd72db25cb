/*
 * Holds rally settings loaded by initData in a single shared instance that survives scene loads.
 * findTodayRallyInfo picks the rally for the player's level. The point, result and fish checks all
 * read pTodayRally_, so findTodayRallyInfo must run first. Points live in StatManager stats keyed
 * by rally day. The daily time window comes from the static start hour, minute and duration
 * fields, which the string helpers and isRallyTime share.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RallyManager : MonoBehaviour
{
	public static RallyManager shared;

	public Dictionary<int,Rally> pRallys_ = new Dictionary<int, Rally> ();

	public Dictionary<int,RallyReward> pRallyRewards_ = new Dictionary<int, RallyReward> ();

	public Rally pTodayRally_;

	public static int iCurRallyPoint_;

	public static int iStartMin_;
	public static int iStartTime_ = 21;
	public static int iDuring_ = 1;
	public static int iAlarmHour_ = 20;
	public static int iAlarmMin_ = 45;

	public static float fRallyFishBonus_ = 2;

	public PInt iParticipateReward_;

	#region garbage
	List<GarbageData> pGs = new List<GarbageData>();
	#endregion

	// Use this for initialization
	void Awake()
	{
		// The first instance becomes shared and survives scene loads; any later copy is destroyed
		// at once and returns before useGUILayout is touched.
		if (shared == null) {
			shared = this;
			DontDestroyOnLoad(this.gameObject);
		} else {
			DestroyImmediate(this.gameObject);
			return;
		}
	
		useGUILayout = false;
	}
	
	void Start()
	{
		GarbageData.AllocGarbageList(ref pGs);

		iParticipateReward_ = new PInt ("comrewardhash", 10, false);
		iParticipateReward_.randRefreshCount ();
	}

	void Update()
	{
		
	}

	void clearManager()
	{
		iCurRallyPoint_ = 0;
	}
	
	#region init from xml
	public void initData(System.Xml.XmlNode pCompData)
	{
		// These replace the static defaults of start hour 21 and duration 1 for the whole program,
		// since the fields are static.
		iStartTime_ = XMLManager.iGetAttribute ( pCompData, "starttime", 0 ); 
		iStartMin_ = XMLManager.iGetAttribute ( pCompData, "startmin", 0 ); 
		iDuring_ = XMLManager.iGetAttribute ( pCompData, "during", 0 ); 
		// iParticipateReward_ is created in Start, so initData must be called after Start has run.
		iParticipateReward_.setValue(XMLManager.iGetAttribute ( pCompData, "participateReward", 0 ));

		// Each child node becomes a Rally keyed by its iID_; Add throws if two nodes share an ID.
		foreach (System.Xml.XmlNode pRally in pCompData ) {
			Rally pNewRally = new Rally();
			pNewRally.init(pRally);
			pRallys_.Add( pNewRally.iID_ , pNewRally );
		}
	}

	#endregion


	#region comp domain
	public void getRallyPoint()
	{
		iCurRallyPoint_ = StatManager.shared.getStatValue("competition_point");
	}

	// The points belong to the rally of day "competition_day"; a new rally day starts from zero.
	public void addCompPoint( int i )
	{
		// A stored day other than the current rally day resets the points and records today's
		// rally as both current and last, which hasRallyResult reads later; pTodayRally_ must
		// already be set here.
		if ( StatManager.shared.getStatValue( "competition_day" ) != TimeManager.shared.iRallyDate_ )
		{
			iCurRallyPoint_ = 0;
			StatManager.shared.setStatValue( "competition_point", 0, false );
			StatManager.shared.setStatValue( "competition_type", pTodayRally_.iID_, false );
			StatManager.shared.setStatValue( "competition_day", TimeManager.shared.iRallyDate_, false );
			// The rally the result popup reports next (as RallyResultPopupScene stores it).
			StatManager.shared.setStatValue( "last_competition_type", pTodayRally_.iID_, false );
			StatManager.shared.setStatValue( "last_competition_period", TimeManager.shared.iRallyDate_, true );
		}
		iCurRallyPoint_ += i;
		StatManager.shared.updateValue( "competition_point" , i, true );
	}

	// A rally the player scored in is over and its result not shown yet.
	public bool hasRallyResult()
	{
		// Example: points earned on rally day 10, now day 11: the last period 10 differs from 11,
		// equals competition_day 10, and the points are positive, so the result is true. The first
		// addCompPoint on day 11 moves both stats to 11, and the result turns false.
		int iDay = StatManager.shared.getStatValue( "last_competition_period" );
		return iDay != TimeManager.shared.iRallyDate_
			&& iDay == StatManager.shared.getStatValue( "competition_day" )
			&& StatManager.shared.getStatValue( "competition_point" ) > 0;
	}
	#endregion

	public void findTodayRallyInfo()
	{
		int iLevel = PlayerManager.shared.iLevel_.iRealValue;

		// Players below level 5 always get the rally with ID 1, and the level ranges are not
		// checked.
		if( iLevel < 5 ) {
			pTodayRally_ = pRallys_[1];
			return;
		}

		// Takes the first rally in dictionary order whose inclusive level range contains the
		// level.
		foreach ( Rally pRally in pRallys_.Values ) {
			if( pRally.iMinLevel_ <= iLevel && pRally.iMaxLevel_ >= iLevel ){
				pTodayRally_ = pRally;
				break;
			}
		}

		// With no match, it falls back to the rally whose ID equals the rally count, so with IDs 1
		// to 4 that is rally 4.
		if (pTodayRally_ == null) {
			pTodayRally_ = pRallys_ [pRallys_.Count];
		}
	}

	public void initRewardItems()
	{
		foreach ( RallyReward pRally in pRallyRewards_.Values ) {
			pRally.initItmes();
		}	
	}

	public static string GetStartTimeStr()
	{
		return RallyManager.iStartTime_.ToString ( "00" )+ ":" + RallyManager.iStartMin_.ToString("00");
	}

	public static string GetEndTimeStr()
	{
		// The hour is a plain sum with no wrap, so start 21:00 and duration 1 give 22:00.
		int hour = RallyManager.iStartTime_ + RallyManager.iDuring_;
		int min = RallyManager.iStartMin_;
		
		return hour.ToString ( "00" )+ ":" + min.ToString("00");
	}

	public bool isRallyTime()
	{
		DateTime dt = TimeManager.shared.getCurrDateTime();

		// Hour and minute are both checked against the start time and the duration in hours.
		int iNowMin = dt.TimeOfDay.Hours * 60 + dt.TimeOfDay.Minutes;
		// Example: start 21:00 with duration 1 gives minutes 1260 up to but not including 1320, so
		// 21:59 counts and 22:00 does not. A window running past midnight never matches the early
		// hours, because the current minute stays below 1440.
		int iStart = RallyManager.iStartTime_ * 60 + RallyManager.iStartMin_;
		return ( iNowMin >= iStart && iNowMin < iStart + RallyManager.iDuring_ * 60 );
	}

	

	public bool isRallyFish( FishData pFish ){
		
		// Today's fish is picked by rally date: date 45 gives index 45 % 30 + 1 = 16, so for
		// non-negative dates the index cycles through 1 to 30.
		return ( pFish.sName_ == pTodayRally_.pRallyFish_[ TimeManager.shared.iRallyDate_ % 30 + 1 ].sFishName_ );
	}

	public string getRallyStartTime( )
	{
		return RallyManager.iStartTime_.ToString ( "00" )+ ":" + RallyManager.iStartMin_.ToString("00");

	}	
	
	public string getRallyEndTime( )
	{
		return (RallyManager.iStartTime_+RallyManager.iDuring_).ToString ( "00" )+ ":" + RallyManager.iStartMin_.ToString("00");
	}

	public string getRallyTime( )
	{
		return getRallyStartTime() + " ~ " + getRallyEndTime();
	}
}
