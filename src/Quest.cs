using UnityEngine;
using System.Xml;

/// <summary>
/// A quest and its progress flags; the definition lives in pQuestData_, which the derived quests
/// expose under their own typed data.
/// </summary>
public class Quest
{
	public int iID_;

	public bool isAvailable_;
	public bool isCompleted_;
	public bool isReceived_;

	public QuestData pQuestData_;

	public QuestData data
	{
		get { return pQuestData_; }
		set { pQuestData_ = value; }
	}

	public void init(int iID)
	{
		iID_ = iID;

		isAvailable_ = false;
		isCompleted_ = false;
		isReceived_ = false;
	}

	public void setQuest(QuestData pData)
	{
		pQuestData_ = pData;
	}

	/// <summary>
	/// A challenge is done once its count reaches its amount.
	/// </summary>
	public bool didCompleteChallenge(int iIndex)
	{
		Challenge pC = pQuestData_.pChallenge_[iIndex];

		return pC.iCurCount_.iRealValue >= pC.data.iAmount_.iRealValue;
	}

	public int getCashToComplete()
	{
		return QuestManager.shared.calcImmediateComplete(this);
	}
}
