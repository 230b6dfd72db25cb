using UnityEngine;

/// <summary>
/// One ranking record: the member, the score and, for catches and rally days, the fish. No
/// ranking server exists, so a record given no member is the player's own.
/// </summary>
public class RankingInfoData
{
	private PersonData pPerson_;

	public int iScore_;
	public int iFishCount_;
	public string sFishName_;

	public PersonData person
	{
		get
		{
			if (pPerson_ == null)
				return FriendManager.shared.pPlayer.data.person;

			return pPerson_;
		}
		set { pPerson_ = value; }
	}

	/// <summary>
	/// The player's record starts empty; scores come in as the player fishes.
	/// </summary>
	public void initMyRank()
	{
		pPerson_ = null;
		iScore_ = 0;
		iFishCount_ = 0;
		sFishName_ = string.Empty;
	}
}
