using UnityEngine;

/// <summary>
/// The player's rally record for a day and rally. No competition server exists: the answer comes
/// from what the game holds, today's points of today's rally; other days have no record.
/// </summary>
public class CompetitionRequest
{
	public static void GetMyRank(int iDay, int iType)
	{
		int iPoint = 0;

		if (iDay == TimeManager.shared.iRallyDate_ && RallyManager.shared.pTodayRally_ != null && RallyManager.shared.pTodayRally_.iID_ == iType)
		{
			iPoint = StatManager.shared.getStatValue("competition_point");
		}

		// The player is the only entry known here, so any record is first place.
		RallyScene.shared.setMyRecord(iPoint > 0 ? 1 : 0, iPoint);
	}
}
