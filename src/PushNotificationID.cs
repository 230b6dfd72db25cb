/// <summary>
/// Static integer IDs for push notification kinds; GotFriendRequest has no initializer, so it is 0.
/// </summary>
public class PushNotificationID
{
	public static int GotGift = 1;

	public static int GotGiftRequest = 2;

	public static int GotFriendRequest;
}
