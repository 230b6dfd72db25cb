/*
 * Parses an achievement definition from XML: id, name and step total from attributes, one
 * Challenge per child of Challenges with its step attribute, and a Reward from the rewards
 * element.
 */
using UnityEngine;
using System.Xml;

public class AchievementData : QuestData {
	public string sName_;
	public int iTotalStep_;

	public Reward pAchieveReward_;


	public override void init(System.Xml.XmlNode pN)
	{
		bIsDailyQuest_ = true;
		iID_ = XMLManager.iGetAttribute(pN, "id", 0);
		sName_ = XMLManager.sGetAttribute(pN, "name", null);
		iTotalStep_ = XMLManager.iGetAttribute(pN, "totalstep", 0);

		initChallenges(pN);
		initRewards(pN);
	}
	

	void initChallenges(XmlNode pN)
	{
		foreach(XmlNode eachin in pN["Challenges"])
		{
			Challenge newChallenge = new Challenge();
			newChallenge.init(eachin);
			newChallenge.data.iStep_= XMLManager.iGetAttribute(eachin, "step", 0);
			pChallenge_.Add(newChallenge);
		}
	}

	void initRewards(XmlNode pN)
	{
		pAchieveReward_ = new Reward();
		pAchieveReward_.init (pN["rewards"]);
	}
}
