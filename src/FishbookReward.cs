/*
 * A per-fish reward for one target size, tied to a fish by setFishData, which must run before
 * getItem or the checks. Its claim is stored in the fishbookreward_ stat keyed by the fish and the
 * size's numeric value plus one. canGetReward needs the fishget_ stat with that same suffix to be
 * positive and the reward unclaimed.
 */
using System.Xml;
using System.Collections.Generic;

// Fishbook 보상
public class FishbookReward : Reward
{
    public bool bInitilized_;
    public FishData pSelectedFishData_;
    public string sName_;
    public FishSize iTargetSize_ = FishSize.eBig;

    public override void init(XmlNode pN)
    {
        pKind_ = new List<string>();
        pAmount_ = new List<PInt>();

        iTargetSize_ = FishData.ParseFishSize(XMLManager.sGetAttribute(pN, "size", null));

        pKind_.Add(XMLManager.sGetAttribute(pN, "kind", null));
        PInt pPInt = new PInt("qramount", XMLManager.iGetAttribute(pN, "amount", 0), false);
        pPInt.randRefreshCount();
        pAmount_.Add(pPInt);
    }

    public void setFishData(FishData pD)
    {
        pSelectedFishData_ = pD;
    }

    public override void initRewards()
    {
        base.initRewards();

        // The label uses the first item only: money reads as amount then name, as in 100 Gold, and
        // other items as name x amount, as in Bait x 3.
        if (pItem_[0].data.bMoney_)
        {
            sName_ = pItem_[0].iCount_.iRealValue + " " + GUIManager.GetText(pItem_[0].data.sName_);
        }
        else
        {
            sName_ = GUIManager.GetText(pItem_[0].data.sName_) + " x " + pItem_[0].iCount_.iRealValue;
        }

        bInitilized_ = true;
    }

    public override void getItem(string sRef)
    {
        base.getItem(sRef);
        StatManager.shared.updateValue("fishbookreward_" + pSelectedFishData_.sName_ + "_" + ((int)iTargetSize_ + 1), 1, true);
    }

    public bool hasGotReward()
    {
        return StatManager.shared.getStatValue("fishbookreward_" + pSelectedFishData_.sName_ + "_" + ((int)iTargetSize_ + 1)) > 0;
    }

    public bool canGetReward()
    {
        return (StatManager.shared.getStatValue("fishget_" + pSelectedFishData_.sName_ + "_" + ((int)iTargetSize_ + 1)) > 0 && !hasGotReward());
    }
}
