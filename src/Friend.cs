using UnityEngine;

/// <summary>
/// A member the player knows (the player, a game friend, a 360 friend or an admin). Its data is
/// the friend itself: the person (id, nickname, photo) and whether the friend plays the game.
/// </summary>
public class Friend
{
	public PersonData person;
	public bool bGameFriend_;

	public Friend data
	{
		get { return this; }
	}

	public string memberID
	{
		get { return person.sMemberID_; }
	}

	public string nickname
	{
		get { return person.sNickName_; }
	}

	public Texture2D photo
	{
		get { return person.photo; }
	}

	/// <summary>
	/// The hashed id and the device flag belong to the platform's friend list and are not kept.
	/// </summary>
	public void init(string sMemberID, string sNickName, string sHashedMemberID, string sPhotoURL, bool bSupportedDevice, bool bMessageBlocked)
	{
		person = new PersonData(sMemberID, sNickName, sPhotoURL, bMessageBlocked);
	}
}
