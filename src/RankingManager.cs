/*
 * Keeps ranking sets per period, each holding lists per kind, plus the player's own RankingInfo,
 * in a single shared instance that survives scene loads. A topnid packs period and kind as period
 * * 3 + kind, and the helpers split it back. updateRank writes scores to StatManager under keys
 * that change each week or month. requestRanking reads them back, fills the matching set and
 * notifies RankingScene at once. initMyInfo must run before requestRanking, which writes into
 * myInfo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RankingManager : MonoBehaviour
{
	public static RankingManager shared;

	public Dictionary<RankingPeriod,RankingSet> pRankingSet_ = new Dictionary<RankingPeriod, RankingSet>();

	public Dictionary<int,int> pScores_ = new Dictionary<int, int>();

	public RankingInfo myInfo;
	public int iMyRankCount_;
	public int iMyRankPoint_;
	public int iMyRankLength_;
	
	public int iLastRankedWeek_;

	public static DayOfWeek iResetAlarmDay_ = DayOfWeek.Tuesday;
	public static int iResetAlarmHour_ = 12;
	public static int iResetAlarmMin_ = 5;

	public DateTime tCachedAllRank_;

	#region garbage
	List<GarbageData> pGs = new List<GarbageData>();
	#endregion

	public Dictionary<int,float> pRequested_ = new Dictionary<int, float> ();

	// Use this for initialization
	void Awake()
	{
		// Same single-instance rule as the other managers: any later copy is destroyed at once.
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
	}

	public static void ClearManager()
	{
		// Does nothing when no instance exists yet.
		if (shared != null) {
		
			shared.clearManager();
		}
	}

	public void setLastWeekCode( int i )
	{
		iLastRankedWeek_ = i;

		// The field is set directly, and the stat is passed through updateValue.
		StatManager.shared.updateValue( "lastranked_week" , i, true );
	}

	void clearManager()
	{
		// Each set is released before the dictionary is emptied; the person request is stopped
		// only if initMyInfo has run.
		foreach(RankingSet p in pRankingSet_.Values )
		{
			p.releaseRankingSet();
		}
		pRankingSet_.Clear();

		if ( myInfo != null )
			myInfo.data.person.stopRequest ();

		pScores_.Clear ();

		iLastRankedWeek_ = 0;
	}

	public void initMyInfo()
	{
		RankingInfoData pInfo = new RankingInfoData();
		
		pInfo.initMyRank();
		
		myInfo = new RankingInfo();
		myInfo.setData( pInfo );

		// person is taken from FriendManager.shared.pPlayer, so FriendManager must be set up
		// before this call.
		myInfo.data.person = FriendManager.shared.pPlayer.data.person;

	}

	void Update()
	{
		// Only keys 0 through 8 count down, by TimeManager.deltaTime each frame; entries stay in
		// the dictionary and keep falling below zero.
		for (int i=0; i<9; i++) {
			if(pRequested_.ContainsKey(i)){
				pRequested_[i] -= TimeManager.deltaTime;
			}
		}
	}

	#region ranking Info
	public void needRefreshAll()
	{
		foreach (var pSet in pRankingSet_.Values )
		{
			pSet.needRefreshAll ();
		}

	}

	public void refresh()
	{
	}
	
	public int getMyScore( RankingPeriod iPeriod, RankingKind iKind )
	{
		// A period with no set yet is logged and reads as score 0.
		if ( !pRankingSet_.ContainsKey( iPeriod ) ){

			Log.Print ("no period");
			return 0;
		}

		return pRankingSet_[iPeriod].getMyScore(iKind);
	
	}

	public List<RankingInfo> getRankInfo( RankingPeriod iPeriod, RankingKind iKind )
	{
		// Returns null rather than an empty list when the period or kind has nothing.
		if (!hasRankingInfo ( iPeriod, iKind )) {

			return null;
		}

		return pRankingSet_[iPeriod].getRanking( iKind );
	}

	public void initRankingInfo( RankingPeriod iPeriod, RankingKind iKind )
	{
		// Creates the period's set on first use, so callers need not call addNewRankingSet
		// themselves.
		if ( !pRankingSet_.ContainsKey( iPeriod ) ) {

			addNewRankingSet( iPeriod );
		}

		pRankingSet_[iPeriod].initRankingInfo(  iKind );
	}
	
	public void putRankingInfo( RankingPeriod iPeriod, RankingKind iKind, RankingInfo pInfo  )
	{
		if ( !pRankingSet_.ContainsKey( iPeriod ) ) {
			
			addNewRankingSet( iPeriod );
		}

		pRankingSet_[iPeriod].addRankingInfo( iKind, pInfo );
	}


	public void addNewRankingSet( RankingPeriod iPeriod  )
	{
		RankingSet pNew = new RankingSet();
		// An existing set for the period is kept, and the newly built one is then not stored.
		if ( !pRankingSet_.ContainsKey( iPeriod ) )	
			pRankingSet_.Add( iPeriod, pNew );
	}

	public bool hasRankingInfo( RankingPeriod iPeriod, RankingKind iKind )
	{
		if ( !pRankingSet_.ContainsKey( iPeriod ) ) {
			
			return false;
		}
		
		if (!pRankingSet_[iPeriod].hasRankingInfo ( iKind )) {
			
			return false;
		}

		return true;
	}

	#endregion

	public RankingPeriod getPeriodByTopnid( int iID )
	{
		// Example: topnid 5 gives period 5 / 3 = 1 and kind 5 % 3 = 2; requestRanking builds the
		// same number back as 1 * 3 + 2.
		int i = iID / 3;
		return (RankingPeriod)i;
	}

	public RankingKind getKindByTopnid( int iID )
	{
		return (RankingKind)(iID%3);
	}

	public void setScore( int iTopnid , int iScore )
	{
		// Inserts or overwrites, so pScores_ holds one score per topnid.
		if (pScores_.ContainsKey (iTopnid)) {

			pScores_[iTopnid] = iScore;
		} else {

			pScores_.Add (iTopnid, iScore);
		}
	}

	// No ranking server: the player's boards are stats "rankscore_<topnid>_<period code>", so a
	// new week or month starts from zero.
	string getScoreKey( int iTopnid )
	{
		DateTime tNow = TimeManager.shared.getCurrDateTime();
		string sCode = "0";
		// Weekly keys carry the date of the closest weekly reset as yyyyMMdd, and monthly keys the
		// current yyyyMM, so a new period code gives a fresh stat. Any other period uses 0, and
		// its key never changes.
		if ( getPeriodByTopnid( iTopnid ) == RankingPeriod.eWeekly )
			sCode = TimeManager.GetWeeklyClosestDate( tNow, TimeManager.iResetDayOfWeek_, TimeManager.iResetWeeklyHour, TimeManager.iResetWeeklyMin ).ToString( "yyyyMMdd" );
		else if ( getPeriodByTopnid( iTopnid ) == RankingPeriod.eMonthly )
			sCode = tNow.ToString( "yyyyMM" );
		return "rankscore_" + iTopnid + "_" + sCode;
	}

	// Stand-in for the ranking server: adds a catch to the player's local board; the length-king
	// board keeps the best catch and its fish.
	public void updateRank( int iTopnid, int iMyScore, string sFishName = null )
	{
		string sKey = getScoreKey( iTopnid );
		// Non-king kinds add up on every call. The king kind writes only on a strictly higher
		// score, so a tie keeps the earlier fish.
		if ( getKindByTopnid( iTopnid ) != RankingKind.eKing )
		{
			StatManager.shared.updateValue( sKey, iMyScore, true );
		}
		else if ( iMyScore > StatManager.shared.getStatValue( sKey ) )
		{
			StatManager.shared.setStatValue( sKey, iMyScore, true );
			StatManager.shared.updateValue( sKey + "_fish", sFishName, true );
		}
	}


	#region request WWW
	
	// Stand-in for the ranking server: answers at once from the player's local board.
	public void requestRanking( RankingPeriod iPeriod, RankingKind iKind )
	{
		// Same packing as the topnid helpers: period * 3 + kind.
		int iTopnid = (int)iPeriod * 3 + (int)iKind;
		RankingInfoData pData = new RankingInfoData();
		pData.initMyRank();
		pData.iScore_ = StatManager.shared.getStatValue( getScoreKey( iTopnid ) );
		if ( iKind == RankingKind.eKing && pData.iScore_ > 0 )
			pData.sFishName_ = StatManager.shared.getStringValue( getScoreKey( iTopnid ) + "_fish" );
		// myInfo is reset on every request: its fish comes from this board, and its rank stays 0
		// unless a positive score is found.
		myInfo.data.sFishName_ = pData.sFishName_;
		myInfo.iRank_ = 0;

		// The kind is set up before anything is added, so a zero score leaves it with no entry for
		// the player.
		initRankingInfo( iPeriod, iKind );
		if ( pData.iScore_ > 0 )
		{
			RankingInfo pInfo = new RankingInfo();
			pInfo.setData( pData );
			putRankingInfo( iPeriod, iKind, pInfo );
			// Copies whatever rank pInfo holds once putRankingInfo has added it.
			myInfo.iRank_ = pInfo.iRank_;
		}

		// RankingScene is notified within this same call, before the method returns.
		RankingScene.shared.didGotRanking( iPeriod, iKind );
	}
	#endregion


}
