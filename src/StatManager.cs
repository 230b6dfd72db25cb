using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The player's named counters (tips, quest states, tutorial flags, catches, purchases...).
/// CPMW_STAT.xml defines stats with their group and default; other stats are made on first
/// write, their group taken from the longest matching prefix. Each group is saved as one record
/// "eStat<group>" (a JSON object name → number or text). Group 0 is reset daily.
/// sendStatInfo counts an action and passes it to the quests (QuestManager.SendInfo).
/// </summary>
public class StatManager : MonoBehaviour
{
	public static StatManager shared;

	public Dictionary<string, Stat> pDicStats_ = new Dictionary<string, Stat>();

	// Defined stats: default values; prefixes of undefined stats: group.
	Dictionary<string, string> pDefaults_ = new Dictionary<string, string>();
	Dictionary<string, int> pPrefixGroups_ = new Dictionary<string, int>();
	// Stats, and prefixes of stats, whose new value replaces the stored one instead of adding to it.
	List<string> pSetStats_ = new List<string>();
	List<string> pSetPrefixes_ = new List<string>();
	List<int> pGroups_ = new List<int>();

	// Values queued by addStatBundle, written together by updateStatBundle.
	Hashtable pBundle_ = new Hashtable();

	const int iDefaultGroup_ = 1;

	void Awake()
	{
		if (shared != null) {
			Destroy(gameObject);
			return;
		}
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	#region Data
	public void loadStatData(XmlDocument pDoc)
	{
		pDicStats_.Clear();
		pDefaults_.Clear();
		pPrefixGroups_.Clear();
		pSetStats_.Clear();
		pSetPrefixes_.Clear();
		pGroups_.Clear();
		pGroups_.Add(0);
		pGroups_.Add(iDefaultGroup_);

		XmlNode pRoot = pDoc.DocumentElement;

		XmlNode pStats = pRoot["Stats"];
		if (pStats != null) {
			foreach (XmlNode pNode in pStats) {
				string sName = XMLManager.sGetAttribute(pNode, "name", null);
				int iGroup = XMLManager.iGetAttribute(pNode, "group", iDefaultGroup_);
				string sValue = XMLManager.sGetAttribute(pNode, "value", "0");

				addGroup(iGroup);
				pDefaults_.Add(sName, sValue);

				Stat pStat = new Stat(sName, iGroup);
				pStat.setValue(sValue);
				pDicStats_.Add(sName, pStat);

				if (XMLManager.sGetAttribute(pNode, "update", "add") == "set")
					pSetStats_.Add(sName);
			}
		}

		XmlNode pPrefixes = pRoot["Prefixes"];
		if (pPrefixes != null) {
			foreach (XmlNode pNode in pPrefixes) {
				int iGroup = XMLManager.iGetAttribute(pNode, "group", iDefaultGroup_);
				addGroup(iGroup);
				pPrefixGroups_.Add(XMLManager.sGetAttribute(pNode, "name", null), iGroup);

				if (XMLManager.sGetAttribute(pNode, "update", "add") == "set")
					pSetPrefixes_.Add(XMLManager.sGetAttribute(pNode, "name", null));
			}
		}
	}

	void addGroup(int iGroup)
	{
		if (!pGroups_.Contains(iGroup))
			pGroups_.Add(iGroup);
	}

	int getGroup(string sName)
	{
		int iGroup = iDefaultGroup_;
		int iLength = 0;
		foreach (KeyValuePair<string, int> pPrefix in pPrefixGroups_) {
			if (sName.StartsWith(pPrefix.Key) && pPrefix.Key.Length > iLength) {
				iGroup = pPrefix.Value;
				iLength = pPrefix.Key.Length;
			}
		}
		return iGroup;
	}

	Stat getStat(string sName)
	{
		Stat pStat;
		if (!pDicStats_.TryGetValue(sName, out pStat)) {
			pStat = new Stat(sName, getGroup(sName));
			pDicStats_.Add(sName, pStat);
		}
		return pStat;
	}

	bool isSetStat(string sName)
	{
		if (pSetStats_.Contains(sName))
			return true;
		foreach (string sPrefix in pSetPrefixes_) {
			if (sName.StartsWith(sPrefix))
				return true;
		}
		return false;
	}
	#endregion

	#region Save / Load
	// Back to the defaults (a new player), saved.
	public void reset()
	{
		resetValues();

		foreach (int iGroup in pGroups_)
			saveStats(iGroup);
	}

	void resetValues()
	{
		pBundle_.Clear();

		List<string> pNames = new List<string>(pDicStats_.Keys);
		foreach (string sName in pNames) {
			if (pDefaults_.ContainsKey(sName))
				pDicStats_[sName].setValue(pDefaults_[sName]);
			else
				pDicStats_.Remove(sName);
		}
	}

	public void loadAllStats()
	{
		resetValues();

		foreach (int iGroup in pGroups_) {
			string sRecord = RecordManager.shared.load(RecordKey.eStat.ToString() + iGroup);
			if (string.IsNullOrEmpty(sRecord))
				continue;

			Hashtable pStats = (Hashtable)Procurios.Public.JSON.JsonDecode(sRecord);

			foreach (DictionaryEntry pEntry in pStats) {
				Stat pStat = getStat((string)pEntry.Key);
				pStat.iGroup_ = iGroup;
				if (pEntry.Value is string)
					pStat.setValue((string)pEntry.Value);
				else
					pStat.setValue((int)(double)pEntry.Value);
			}
		}
	}

	public void saveStats(int iGroup)
	{
		Hashtable pStats = new Hashtable();
		foreach (Stat pStat in pDicStats_.Values) {
			if (pStat.iGroup_ != iGroup)
				continue;

			if (pStat.isText())
				pStats.Add(pStat.sName_, pStat.sValue_);
			else
				pStats.Add(pStat.sName_, pStat.iValue_.iRealValue);
		}

		RecordManager.shared.save(RecordKey.eStat.ToString() + iGroup, Procurios.Public.JSON.JsonEncode(pStats));
	}
	#endregion

	#region Values
	public int getStatValue(string sName)
	{
		Stat pStat;
		if (pDicStats_.TryGetValue(sName, out pStat))
			return pStat.iValue_.iRealValue;
		return 0;
	}

	public string getStringValue(string sName)
	{
		Stat pStat;
		if (pDicStats_.TryGetValue(sName, out pStat))
			return pStat.sValue_;
		return "0";
	}

	public void setStatValue(string sName, int iValue, bool bSave)
	{
		Stat pStat = getStat(sName);
		pStat.setValue(iValue);

		if (bSave)
			saveStats(pStat.iGroup_);
	}

	// Back to 0; the caller saves (saveStats).
	public void resetStatValue(string sName)
	{
		getStat(sName).setValue(0);
	}

	// Sets iValue for the stats marked update="set", adds it to the others.
	public void updateValue(string sName, int iValue, bool bSave = true)
	{
		Stat pStat = getStat(sName);
		pStat.setValue(isSetStat(sName) ? iValue : pStat.iValue_.iRealValue + iValue);

		if (bSave)
			saveStats(pStat.iGroup_);
	}

	public void updateValue(string sName, string sValue, bool bSave)
	{
		Stat pStat = getStat(sName);
		pStat.setValue(sValue);

		if (bSave)
			saveStats(pStat.iGroup_);
	}

	public void addStatBundle(string sName, string sValue)
	{
		pBundle_[sName] = sValue;
	}

	public void addStatBundle(string sName, int iValue)
	{
		pBundle_[sName] = iValue;
	}

	// Sets every queued value at once.
	public void updateStatBundle(bool bSave)
	{
		List<int> pGroups = new List<int>();
		foreach (DictionaryEntry pEntry in pBundle_) {
			Stat pStat = getStat((string)pEntry.Key);
			if (pEntry.Value is string)
				pStat.setValue((string)pEntry.Value);
			else
				pStat.setValue((int)pEntry.Value);

			if (!pGroups.Contains(pStat.iGroup_))
				pGroups.Add(pStat.iGroup_);
		}
		pBundle_.Clear();

		if (bSave) {
			foreach (int iGroup in pGroups)
				saveStats(iGroup);
		}
	}
	#endregion

	#region Actions
	public void sendStatInfo(string sName)
	{
		sendStatInfo(sName, 1);
	}

	public void sendStatInfo(string sName, int iValue)
	{
		updateValue(sName, iValue, true);

		QuestManager.shared.SendInfo(sName, iValue);
	}

	public void sendStatInfo(string sName, ItemData pData)
	{
		sendStatInfo(sName, pData, 1);
	}

	// The action counts for the item, for its kind and grade, and for its kind.
	public void sendStatInfo(string sName, ItemData pData, int iValue)
	{
		sendStatInfo(sName, iValue);
		sendStatInfo(sName + "_" + pData.sName_, iValue);
		sendStatInfo(sName + "_" + pData.iType3_.ToString() + "_" + pData.iGrade_.ToString(), iValue);
		sendStatInfo(sName + "_" + pData.iType3_.ToString(), iValue);
	}

	public void sendStatInfo(string sName, Item pItem, int iValue)
	{
		sendStatInfo(sName, pItem.data, iValue);
	}

	public void sendStatInfo(string sName, Gear pGear, int iValue)
	{
		sendStatInfo(sName, (ItemData)pGear.data, iValue);
	}

	public void sendStatInfo(string sName, Fish pFish)
	{
		sendStatInfo(sName, pFish, 1);
	}

	// The action counts for the fish; a catch ("fishget") also counts by size ("_1".."_5",
	// "_0" = any size) and grade, and keeps the longest length (fishsize_<fish>, cm × 100).
	public void sendStatInfo(string sName, Fish pFish, int iValue)
	{
		sendStatInfo(sName, iValue);
		sendStatInfo(sName + "_" + pFish.data.sName_, iValue);

		if (sName != "fishget")
			return;

		string sSize = ((int)pFish.iFishSize_ + 1).ToString();
		string sGrade = pFish.data.iFishGrade_.ToString();

		sendStatInfo(sName + "_0", iValue);
		sendStatInfo(sName + "_" + sSize, iValue);
		sendStatInfo(sName + "_" + sGrade + "_0", iValue);
		sendStatInfo(sName + "_" + sGrade + "_" + sSize, iValue);
		sendStatInfo(sName + "_" + pFish.data.sName_ + "_0", iValue);
		sendStatInfo(sName + "_" + pFish.data.sName_ + "_" + sSize, iValue);

		int iLength = (int)Mathf.Floor(pFish.fLength_ * 100);
		if (getStatValue("fishsize_" + pFish.data.sName_) < iLength)
			setStatValue("fishsize_" + pFish.data.sName_, iLength, true);
	}
	#endregion
}
