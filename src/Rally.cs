using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// A rally (fishing competition) for a level range, with its target fish for each of the 30 rally
/// days (keys 1 to 30, from the rally date % 30 + 1).
/// </summary>
public class Rally
{
	public int iID_;
	public string sName_;
	public int iMinLevel_;
	public int iMaxLevel_;

	public Dictionary<int, RankingInfoData> pRallyFish_ = new Dictionary<int, RankingInfoData>();

	public void init(XmlNode pN)
	{
		iID_ = XMLManager.iGetAttribute(pN, "id", 0);
		sName_ = XMLManager.sGetAttribute(pN, "name", null);
		iMinLevel_ = XMLManager.iGetAttribute(pN, "minlevel", 0);
		iMaxLevel_ = XMLManager.iGetAttribute(pN, "maxlevel", 0);

		pRallyFish_.Clear();

		foreach (XmlNode pF in pN)
		{
			RankingInfoData pFish = new RankingInfoData();
			pFish.sFishName_ = XMLManager.sGetAttribute(pF, "fish", null);

			pRallyFish_[XMLManager.iGetAttribute(pF, "day", 0)] = pFish;
		}
	}
}
