/*
 * A boss quest pays its reward in whole sets of fish. Each child XML node is a BQFish, and the
 * number of sets is the smallest caught count across them, capped at 100. getFish and getReward
 * update the counters and stats, then refresh recomputes whether every fish stat is above zero
 * along with the min and max counts. initItems must run before getReward or loadImages, as both
 * use pReward_.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class BossQuest
{
    public int iID_;
    public string sReward_;
    public PInt iAmount_;
    public string sStatName_;
	public string sQuestName_;
    public Item pReward_;
    public Dictionary<string, BQFish> pDicFish_ = new Dictionary<string, BQFish>();
    public bool bCanGetReward_;
	public int iMaxGetAmount_;
	public int iMinGetAmount_;

    public BossQuest()
    {

    }

    public void init(XmlNode pN)
    {
        iID_ = XMLManager.iGetAttribute(pN, "id", 0);
        sReward_ = XMLManager.sGetAttribute(pN, "reward", null);
        iAmount_ = new PInt("bqrewardamt", 0, false);
        iAmount_.randRefreshCount();
        iAmount_.setValue(XMLManager.iGetAttribute(pN, "amount", 0));
		sQuestName_ = XMLManager.sGetAttribute(pN, "name", null);
        sStatName_ = XMLManager.sGetAttribute(pN, "statName", null);

        pDicFish_.Clear();

        foreach (XmlNode pFN in pN)
        {
            BQFish pF = new BQFish();
            pF.init(pFN);
            // Fish are keyed by name, so a repeated name throws.
            pDicFish_.Add(pF.data.sName_, pF);
        }

        refresh();
    }

    public void initItems()
    {
        pReward_ = Item.InitItemWithName(sReward_);
        pReward_.iCount_.setValue(iAmount_.iRealValue);
    }

    public void getAmountFromStat()
    {
        foreach (BQFish pF in pDicFish_.Values)
        {
            pF.getAmountFromStat();
        }
    }

    public void refresh()
    {
        canGetReward();
		getCountForRewardAvailable();
    }

    /// <summary>
    /// True when there are no fish; false as soon as any fish's saved stat is zero or below.
    /// </summary>
    public bool canGetReward()
    {
        bCanGetReward_ = true;

        foreach (BQFish pF in pDicFish_.Values)
        {
            if (StatManager.shared.getStatValue(pF.data.sStatName_) <= 0)
            {
                bCanGetReward_ = false;
                break;
            }
        }

        return bCanGetReward_;
    }

	/// <summary>
	/// Seeds min and max from the first fish so both start at a real value; with no fish both stay
	/// 0.
	/// </summary>
	public void getCountForRewardAvailable()
	{
		iMinGetAmount_ = 0;
		iMaxGetAmount_ = 0;

		foreach (BQFish pF in pDicFish_.Values)
		{
			iMinGetAmount_ = pF.iGetFishAmount_.iRealValue;
			iMaxGetAmount_ = pF.iGetFishAmount_.iRealValue;
			break;
		}

		foreach (BQFish pF in pDicFish_.Values)
		{
			iMinGetAmount_ = Mathf.Min(iMinGetAmount_, pF.iGetFishAmount_.iRealValue);
			iMaxGetAmount_ = Mathf.Max(iMaxGetAmount_, pF.iGetFishAmount_.iRealValue);
		}

		iMinGetAmount_ = Mathf.Min(100, iMinGetAmount_);
	}

    /// <summary>
    /// Pays the reward count times the set count, then takes the set count from each fish. For
    /// example, count 5 with fish counts 3 and 7 pays 15, leaving fish counts 0 and 4.
    /// </summary>
    public void getReward()
    {
        if (pReward_.data.sName_.Contains("cash"))
            PlayerManager.shared.updateCash(pReward_.iCount_.iRealValue * iMinGetAmount_, "bossquest", string.Empty, false, string.Empty, 0);
        else if (pReward_.data.sName_.Contains("hook"))
            PlayerManager.shared.getHP(pReward_.iCount_.iRealValue * iMinGetAmount_, true);
        else
        {
            PlayerManager.shared.addChangeList(pReward_, pReward_.iCount_.iRealValue * iMinGetAmount_);
            PlayerManager.shared.addItem();
        }

        foreach (BQFish pF in pDicFish_.Values)
        {
            pF.reduceGetAmountStat(iMinGetAmount_);
        }

        // The reward item is rebuilt so its count is back to the XML amount.
        initItems();

        refresh();
    }

    public void getFish(string sFishName, int iAmount)
    {
        foreach (BQFish pF in pDicFish_.Values)
        {
            pF.getFish(sFishName, iAmount);
        }

        refresh();
    }

    public void loadImages()
    {
		foreach(BQFish pF in pDicFish_.Values)
		{
			pF.data.loadImage();
		}
        pReward_.data.loadInvenImg();
    }

    public void releaseImages()
    {
    }
}
