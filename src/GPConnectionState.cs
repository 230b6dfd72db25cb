/// <summary>
/// Gives a connection state for the games service, ordered from unconfigured (0) up to connected
/// (3).
/// </summary>
public enum GPConnectionState {
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED,
}
