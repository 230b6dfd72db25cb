/*
 * A group completion reward for one fish size, with a progress state saved under sStatName_. Below
 * 1 means not yet earned, 1 means claimable, and 2 or more means claimed. setRewardAvailable only
 * raises a state below 1 to 1, and getItem grants the items and then stores 2.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class FishbookGroupReward : Reward
{
    public string sSetName_;
    public string sStatName_;
    public FishSize iTargetSize_ = FishSize.eBig;
    public int iState_;

    public override void init(XmlNode pN)
    {
        pKind_ = new List<string>();
        pAmount_ = new List<PInt>();

        // The size read here is replaced by the size that setData receives.
        iTargetSize_ = FishData.ParseFishSize(XMLManager.sGetAttribute(pN, "size", null));

        pKind_.Add(XMLManager.sGetAttribute(pN, "kind", null));
        PInt pPInt = new PInt("qramount", XMLManager.iGetAttribute(pN, "amount", 0), false);
        pPInt.randRefreshCount();
        pAmount_.Add(pPInt);
    }

    public void setData(string sSetName, FishSize iSize)
    {
        sSetName_ = sSetName;
        iTargetSize_ = iSize;
        // For set SetA and size eBig the key is fishbooksetreward_SetA_eBig, since the enum is
        // formatted by name.
        sStatName_ = "fishbooksetreward_" + sSetName_ + "_" + iTargetSize_;
        initRewards();
    }

    public void loadStat()
    {
        iState_ = StatManager.shared.getStatValue(sStatName_);
    }

    public bool canGetReward()
    {
        if (iState_ == 1)
        {
            return true;
        }

        return false;
    }

    public bool hasGotReward()
    {
        if (iState_ >= 2)
        {
            return true;
        }

        return false;
    }

    public void setRewardAvailable()
    {
        if (iState_ < 1)
        {
            iState_ = 1;
            StatManager.shared.updateValue(sStatName_, 1, true);
        }
    }

    public bool didAccomplished()
    {
        if (iState_ >= 1)
        {
            return true;
        }

        return false;
    }

    public override void getItem(string sRef)
    {
        base.getItem(sRef);
        iState_ = 2;
        StatManager.shared.updateValue(sStatName_, 2, true);
    }
}
