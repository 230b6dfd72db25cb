/// <summary>
/// Static integer IDs for local notification kinds, numbered consecutively from 820912.
/// </summary>
public class LocalNotificationID
{
	public static int HPFull = 820912;

	public static int PlayGame = 820913;

	public static int RankingReset = 820914;

	public static int CompetitionStart = 820915;
};
