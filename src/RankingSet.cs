using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rankings of one period, one set per ranking kind in pRankingInfos_; each kind's set holds
/// its entries in rank order and the player's score on that board.
/// </summary>
public class RankingSet
{
	public Dictionary<RankingKind, RankingSet> pRankingInfos_ = new Dictionary<RankingKind, RankingSet>();

	public List<RankingInfo> pRanking_ = new List<RankingInfo>();
	public int iMyScore_;
	public bool bNeedRefresh_;

	/// <summary>
	/// Starts an empty board for the kind, dropping any entries it had.
	/// </summary>
	public void initRankingInfo(RankingKind iKind)
	{
		if (pRankingInfos_.ContainsKey(iKind))
		{
			pRankingInfos_[iKind].releaseRankingSet();
		}

		pRankingInfos_[iKind] = new RankingSet();
	}

	/// <summary>
	/// Adds an entry and ranks the board again: highest score first, rank = position + 1. The
	/// player's own entry gives the board's score.
	/// </summary>
	public void addRankingInfo(RankingKind iKind, RankingInfo pInfo)
	{
		if (!pRankingInfos_.ContainsKey(iKind))
		{
			initRankingInfo(iKind);
		}

		RankingSet pSet = pRankingInfos_[iKind];
		pSet.pRanking_.Add(pInfo);
		pSet.bNeedRefresh_ = false;

		if (iKind == RankingKind.eCount)
			pSet.pRanking_.Sort(new RankingInfoSortByCount());
		else if (iKind == RankingKind.eKing)
			pSet.pRanking_.Sort(new RankingInfoSortByLength());
		else
			pSet.pRanking_.Sort(new RankingInfoSortByPoint());

		for (int i = 0; i < pSet.pRanking_.Count; i++)
		{
			pSet.pRanking_[i].iRank_ = i + 1;
		}

		if (pInfo.memberID == PlayerManager.shared.memberID)
		{
			pSet.iMyScore_ = pInfo.data.iScore_;
		}
	}

	public int getMyScore(RankingKind iKind)
	{
		if (!pRankingInfos_.ContainsKey(iKind))
			return 0;

		return pRankingInfos_[iKind].iMyScore_;
	}

	public List<RankingInfo> getRanking(RankingKind iKind)
	{
		return pRankingInfos_[iKind].pRanking_;
	}

	/// <summary>
	/// A board marked for refresh counts as missing until it is filled again.
	/// </summary>
	public bool hasRankingInfo(RankingKind iKind)
	{
		return pRankingInfos_.ContainsKey(iKind) && !pRankingInfos_[iKind].bNeedRefresh_;
	}

	public void needRefreshAll()
	{
		foreach (RankingSet pSet in pRankingInfos_.Values)
		{
			pSet.bNeedRefresh_ = true;
		}
	}

	/// <summary>
	/// Stops the photo loads of other members' entries and drops every board.
	/// </summary>
	public void releaseRankingSet()
	{
		foreach (RankingInfo pInfo in pRanking_)
		{
			if (pInfo.memberID != PlayerManager.shared.memberID)
				pInfo.data.person.stopRequest();
		}

		pRanking_.Clear();

		foreach (RankingSet pSet in pRankingInfos_.Values)
		{
			pSet.releaseRankingSet();
		}

		pRankingInfos_.Clear();
	}
}
