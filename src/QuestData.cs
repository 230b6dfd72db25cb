using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Quest definition read from XML: its challenges, reward, prerequisites and dialog. The derived
/// quest data classes read their own attributes after (or instead of) these.
/// </summary>
public class QuestData
{
	public int iID_;
	public QuestKind iQuestKind_ = QuestKind.eMainQuest;
	public string sTitle_;
	public string sNPCName_;
	public Texture2D pNPCTex_;

	public int iLevelLimit_;
	public int iPrequest_;
	public List<int> pPrequestList_ = new List<int>();

	public bool bIsDailyQuest_;
	public bool bIsPostFacto_;
	public int iBtnKind_;

	public AreaKind iAreaKind_ = AreaKind.eKR;
	public AreaLevel iAreaLevel_ = AreaLevel.eNormal;

	public List<string> pDialogStart_ = new List<string>();
	public List<Challenge> pChallenge_ = new List<Challenge>();
	public Reward pReward_ = new Reward();

	public QuestData()
	{
	}

	public virtual void init(XmlNode pN)
	{
		iID_ = XMLManager.iGetAttribute(pN, "id", 0);
		iQuestKind_ = ParseQuestKind(pN);
		sTitle_ = XMLManager.sGetAttribute(pN, "title", null);
		sNPCName_ = XMLManager.sGetAttribute(pN, "npc", null);

		iLevelLimit_ = XMLManager.iGetAttribute(pN, "levellimit", 0);

		// "prequest" lists the quests to finish first, e.g. "3,5"; a single id goes to iPrequest_,
		// several go to pPrequestList_, which then must all be completed.
		iPrequest_ = 0;
		pPrequestList_ = new List<int>();
		string sPrequest = XMLManager.sGetAttribute(pN, "prequest", null);
		if (!string.IsNullOrEmpty(sPrequest))
		{
			string[] sIDs = sPrequest.Split(',');
			iPrequest_ = int.Parse(sIDs[0]);

			if (sIDs.Length > 1)
			{
				foreach (string s in sIDs)
				{
					pPrequestList_.Add(int.Parse(s));
				}
			}
		}

		bIsDailyQuest_ = XMLManager.bGetAttribute(pN, "daily", false);
		bIsPostFacto_ = XMLManager.bGetAttribute(pN, "postfacto", false);
		iBtnKind_ = XMLManager.iGetAttribute(pN, "btnkind", 0);

		iAreaKind_ = AreaData.ParseAreaKind(XMLManager.sGetAttribute(pN, "area", null));
		iAreaLevel_ = AreaData.ParseAreaLevel(XMLManager.sGetAttribute(pN, "arealevel", null));

		// Dialog pages are text keys, shown in order.
		pDialogStart_ = new List<string>();
		if (pN["dialog"] != null)
		{
			foreach (XmlNode pD in pN["dialog"])
			{
				pDialogStart_.Add(XMLManager.sGetAttribute(pD, "text", null));
			}
		}

		pChallenge_.Clear();
		if (pN["Challenges"] != null)
		{
			foreach (XmlNode eachin in pN["Challenges"])
			{
				Challenge newChallenge = new Challenge();
				newChallenge.init(eachin);
				pChallenge_.Add(newChallenge);
			}
		}

		pReward_ = new Reward();
		if (pN["rewards"] != null)
		{
			pReward_.init(pN["rewards"]);
		}
	}

	/// <summary>
	/// The kind follows the list the quest is read from: BingoQuests, HardmodeQuests or Quests.
	/// </summary>
	static QuestKind ParseQuestKind(XmlNode pN)
	{
		if (pN.ParentNode.Name == "BingoQuests")
			return QuestKind.eBingoQuest;

		if (pN.ParentNode.Name == "HardmodeQuests")
			return QuestKind.eHardmodeQuest;

		return QuestKind.eMainQuest;
	}

	public void loadNPCImages()
	{
		if (pNPCTex_ == null)
		{
			pNPCTex_ = GUIManager.GetTexture(sNPCName_, "questnpc");
		}
	}

	public void releaseNPCImages()
	{
		if (pNPCTex_ != null)
		{
			GUIManager.ReleaseTexture(ref pNPCTex_, "questnpc");
		}
	}
}
