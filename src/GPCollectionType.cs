/// <summary>
/// An unset value is 0, which reads as GLOBAL.
/// </summary>
public enum GPCollectionType {
	GLOBAL,    // The public collection.
	FRIENDS    // A collection for the player's social friends.
}
