using UnityEngine;

/// <summary>
/// A ranking entry: its record, its rank and the texts shown for each ranking kind.
/// </summary>
public class RankingInfo
{
	public RankingInfoData data;
	public int iRank_;

	public string memberID
	{
		get { return data.person.sMemberID_; }
	}

	public string nickname
	{
		get { return data.person.sNickName_; }
	}

	public Texture2D photo
	{
		get { return data.person.photo; }
	}

	public void setData(RankingInfoData pData)
	{
		data = pData;
	}

	public int getUserRanking()
	{
		return iRank_;
	}

	/// <summary>
	/// Zero or negative scores mean no record.
	/// </summary>
	public string getRallyDest()
	{
		if (data.iScore_ <= 0)
		{
			return GUIManager.GetText("text_no_record");
		}

		return data.iScore_ + GUIManager.GetText("text_rank_point");
	}

	/// <summary>
	/// The best catch: its fish and points.
	/// </summary>
	public string getHighPointDest()
	{
		if (data.iScore_ <= 0)
		{
			return GUIManager.GetText("text_no_record");
		}

		if (string.IsNullOrEmpty(data.sFishName_))
		{
			return data.iScore_ + GUIManager.GetText("text_rank_point");
		}

		return GUIManager.GetText(data.sFishName_) + " " + data.iScore_ + GUIManager.GetText("text_rank_point");
	}

	public string getCountDest()
	{
		if (data.iScore_ <= 0)
		{
			return GUIManager.GetText("text_no_record");
		}

		return data.iScore_ + GUIManager.GetText("text_rank_count");
	}

	public string getTotalPointDest()
	{
		if (data.iScore_ <= 0)
		{
			return GUIManager.GetText("text_no_record");
		}

		return data.iScore_ + GUIManager.GetText("text_rank_point");
	}
}
