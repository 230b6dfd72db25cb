/*
 * Countable treasure box definition: a fish-level range, drop items, a drop rate per fish grade, a
 * key name and amount, and a large image loaded by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class TreasureBoxData : ItemData
{
	public int iMinFishLevel_;
	public int iMaxFishLevel_;
	public List<TreasureItemInfo> pDropItemInfos_ = new List<TreasureItemInfo>();

	public Dictionary<FishGrade, float> pRateDic_ = new Dictionary<FishGrade, float>();

	public string sKeyName_;
	public PInt iKeyAmount_;

	public Texture2D pBigImg_;

	#region 초기화
	public TreasureBoxData() : base() { }

	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eEtc;
		iType3_ = ContentTypeDepth3.eTreasureBox;
		bCountable_ = true;

		iMinFishLevel_ = XMLManager.iGetAttribute(pNode, "minfishlevel", 0);
		iMaxFishLevel_ = XMLManager.iGetAttribute(pNode, "maxfishlevel", 0);

		// Both lists are cleared before refilling, so a repeated init adds no duplicates. The
		// FishDropItems and DropRates child elements must both exist.
		pDropItemInfos_.Clear();
		foreach (XmlNode XN in pNode["FishDropItems"])
		{
			TreasureItemInfo tii = new TreasureItemInfo(XN);
			pDropItemInfos_.Add(tii);
		}

		pRateDic_.Clear();
		foreach (XmlNode XN in pNode["DropRates"])
		{
			FishGrade fishgrade = FishData.ParseFishGrade(XMLManager.sGetAttribute(XN, "grade", null));
			// The first rate listed for a grade wins; later duplicates are ignored.
			if (!pRateDic_.ContainsKey(fishgrade))
				pRateDic_.Add(fishgrade, XMLManager.fGetAttribute(XN, "rate", 0f));
		}

		pBigImg_ = GUIManager.GetTexture(sName_, "treasurebox_bigimg");

		sKeyName_ = XMLManager.sGetAttribute(pNode, "keyname", null);
		// The starting 1 is overwritten at once by keyamount, which defaults to 0.
		iKeyAmount_ = new PInt("treasureboxkeyamount", 1, false);
		iKeyAmount_.setValue(XMLManager.iGetAttribute(pNode, "keyamount", 0));
        iKeyAmount_.randRefreshCount();
    }
	#endregion

	public override string getColoredLevelName (int iLevelInstance)
	{
		return getColoredName();
	}
}
