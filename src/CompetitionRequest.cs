using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stand-in for the competition server: the player's rally record for a day and rally comes
/// from what the game holds, the points of the rally the player last fished in (stats
/// competition_day, competition_type, competition_point); other days have no record.
/// </summary>
public class CompetitionRequest
{
	static int GetMyPoint(int iDay, int iType)
	{
		if (iDay == StatManager.shared.getStatValue("competition_day") && iType == StatManager.shared.getStatValue("competition_type"))
			return StatManager.shared.getStatValue("competition_point");
		return 0;
	}

	public static void GetMyRank(int iDay, int iType)
	{
		int iPoint = GetMyPoint(iDay, iType);

		// The player is the only entry known here, so any record is first place.
		RallyScene.shared.setMyRecord(iPoint > 0 ? 1 : 0, iPoint);
	}

	// The ranking of a finished rally: the player's row, when the player has a record.
	public static void GetRallyResult(int iDay, int iType, List<RankingInfo> pRanking)
	{
		int iPoint = GetMyPoint(iDay, iType);
		if (iPoint <= 0)
			return;

		RankingInfo pMine = new RankingInfo();
		pMine.data = new RankingInfoData();
		pMine.data.iScore_ = iPoint;
		pMine.iRank_ = 1;
		pRanking.Add(pMine);
	}
}
