/// <summary>
/// Defines an achievement's kind, standard (0) or incremental (1), and its visibility state:
/// unlocked, revealed or hidden.
/// </summary>
public enum GPAchievementType {
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL,
}

public enum GPAchievementState {
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN,
}
