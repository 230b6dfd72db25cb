/// <summary>
/// Gives the time window for a leaderboard, with TODAY at 0, WEEK at 1 and ALL_TIME at 2.
/// </summary>
public enum GPBoardTimeSpan
{
	TODAY,
	WEEK,
	ALL_TIME,
	
}
