using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Daily hard-mode quests: one quest of each group is drawn for the day, the drawn ids are kept
/// in a stat so the same quests come back on later loads, and refresh draws a new set.
/// </summary>
public class HardmodeQuestManager
{
	public Dictionary<string, HardmodeQuest> pQuestDatas_ = new Dictionary<string, HardmodeQuest>();
	public List<HardmodeQuest> pCurQuests_ = new List<HardmodeQuest>();

	public int iMinLevel_ = 30;

	public HardmodeQuestManager()
	{
	}

	public void init(XmlElement pN)
	{
		iMinLevel_ = XMLManager.iGetAttribute(pN["HardmodeQuests"], "minlevel", 30);

		pQuestDatas_.Clear();

		foreach (XmlNode pQuestN in pN["HardmodeQuests"])
		{
			HardmodeQuest pQuest = new HardmodeQuest();
			pQuest.init(pQuestN);

			// Duplicate ids keep the first definition.
			if (!pQuestDatas_.ContainsKey(pQuest.iID_.ToString()))
				pQuestDatas_.Add(pQuest.iID_.ToString(), pQuest);
		}
	}

	/// <summary>
	/// Clears the saved state, progress and reward flags of the day's quests and draws new ones.
	/// </summary>
	public void refresh()
	{
		foreach (HardmodeQuest pQ in pQuestDatas_.Values)
		{
			StatManager.shared.resetStatValue("bingostate_quest" + pQ.iID_.ToString("000"));
			StatManager.shared.resetStatValue("challange1_quest" + pQ.iID_);

			if (pQ.data.pReward_.sName_ != null)
				StatManager.shared.resetStatValue(pQ.data.pReward_.sName_);
		}

		StatManager.shared.updateValue("hmsave_questid", string.Empty, true);

		initHardmodeQuest();
	}

	/// <summary>
	/// Restores the saved quests, or draws new ones when none are saved, then restores their
	/// progress, reward flags and states from the stats.
	/// </summary>
	public void initHardmodeQuest()
	{
		getQuestsFromStat();

		if (pCurQuests_.Count == 0)
		{
			selectCurQuests();
		}

		foreach (HardmodeQuest pQ in pCurQuests_)
		{
			pQ.data.pChallenge_[0].iCurCount_.setValue(StatManager.shared.getStatValue("challange1_quest" + pQ.iID_));
			pQ.data.pReward_.initRewards();
		}

		QuestManager.shared.initHardmodeQuestState();
	}

	/// <summary>
	/// Draws one quest of each group at random and saves the ids as a trailing-comma list.
	/// </summary>
	private void selectCurQuests()
	{
		pCurQuests_.Clear();

		Dictionary<int, List<HardmodeQuest>> pGroups = new Dictionary<int, List<HardmodeQuest>>();

		foreach (HardmodeQuest pQ in pQuestDatas_.Values)
		{
			if (!pGroups.ContainsKey(pQ.data.iGroup_))
				pGroups.Add(pQ.data.iGroup_, new List<HardmodeQuest>());

			pGroups[pQ.data.iGroup_].Add(pQ);
		}

		string sQuestIDs = string.Empty;

		foreach (List<HardmodeQuest> pList in pGroups.Values)
		{
			HardmodeQuest pQ = pList[UnityEngine.Random.Range(0, pList.Count)];

			// initChallenge is where a specific fish is picked.
			pQ.data.initChallenge();
			pCurQuests_.Add(pQ);

			sQuestIDs += pQ.iID_ + ",";
		}

		StatManager.shared.updateValue("hmsave_questid", sQuestIDs, true);
	}

	private void getQuestsFromStat()
	{
		pCurQuests_.Clear();

		string sQuestIDs = StatManager.shared.getStringValue("hmsave_questid");

		if (string.IsNullOrEmpty(sQuestIDs))
			return;

		foreach (string s in sQuestIDs.Split(','))
		{
			if (pQuestDatas_.ContainsKey(s))
			{
				HardmodeQuest pQ = pQuestDatas_[s];
				pQ.data.initChallenge();
				pCurQuests_.Add(pQ);
			}
		}
	}
}
