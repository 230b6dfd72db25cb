/*
 * Represents a named group of fish with completion rewards per fish size, whose states are kept in
 * StatManager. init parses the member list and rewards from XML. load pulls member and reward
 * stats, then refresh recomputes the flags. refresh promotes a size's reward to available when
 * every member has that size, then sets bCanGetSetReward_ and bCanGetMemberReward_. getReward
 * claims one size and refreshes again.
 */
using System.Collections.Generic;
using System.Xml;

public class FishbookGroup
{
    public int iID_;
    public string sName_;
    public AreaKind iKind_;
    // Fish Kinds such as FishKor01, FishKor02
    public Dictionary<FishSize, FishbookGroupReward> pSetRewards_ = new Dictionary<FishSize, FishbookGroupReward>();
    public Dictionary<string, FishbookMember> pFishs_ = new Dictionary<string,FishbookMember>();

    public bool bCanGetSetReward_;
    public bool bCanGetMemberReward_;
    public int iMaxFishKind_;
    public int iCurFishKind_;

    public void init(XmlNode pNode)
    {
        iID_ = XMLManager.iGetAttribute(pNode, "id", 0);
        sName_ = XMLManager.sGetAttribute(pNode, "name", null);
        iKind_ = AreaData.ParseAreaKind(XMLManager.sGetAttribute(pNode, "kind", null));

        pFishs_.Clear();

        // The fish attribute is a comma-separated list of fish names; Split keeps any spaces, so
        // names must match exactly.
        if(XMLManager.sGetAttribute(pNode, "fish", null) != string.Empty && XMLManager.sGetAttribute(pNode, "fish", null) != null){
            string[] pArrNames = XMLManager.sGetAttribute(pNode, "fish", null).Split(',');
            initFishbookMember(pArrNames);
        }
        
        FishSize iFishSize = FishSize.eNormal;
        pSetRewards_.Clear();
                
        if (pNode["rewards"] != null)
        {
            foreach (XmlNode pItemNode in pNode["rewards"])
            {
                iFishSize = FishData.ParseFishSize(XMLManager.sGetAttribute(pItemNode, "size", null));

                FishbookGroupReward pReward = new FishbookGroupReward();
                pReward.init(pItemNode);
                pReward.setData(sName_, iFishSize);
                
                // Rewards are keyed by their size attribute, so two reward nodes with the same
                // size throw on Add.
                pSetRewards_.Add(iFishSize, pReward);
            }
        }
    }

    /// <summary>
    /// Member stats and reward states are loaded first because refresh reads both of them.
    /// </summary>
    public void load()
    {
        foreach (FishbookMember pFish in pFishs_.Values)
        {
            pFish.loadStats();
        }

        initReward();
        refresh();
    }

    public void initFishbookMember(string[] pArrKind)
    {
        foreach (string sKind in pArrKind)
        {
            FishbookMember fish = new FishbookMember();
            fish.init(sKind);
            // Members are keyed by their fish data name, so listing the same fish twice throws.
            pFishs_.Add(fish.pFishData_.sName_, fish);
        }
    }

    /// <summary>
    /// The flag is false unless rewards exist for all four sizes: normal, big, huge and giant. If
    /// they all exist, it is true when any of them is in the claimable state 1.
    /// </summary>
    public void setRewardAvailableInfo()
    {
        if (!pSetRewards_.ContainsKey(FishSize.eNormal))
        {
            bCanGetSetReward_ = false;
            return;
        }

        if (!pSetRewards_.ContainsKey(FishSize.eBig))
        {
            bCanGetSetReward_ = false;
            return;
        }

        if (!pSetRewards_.ContainsKey(FishSize.eHuge))
        {
            bCanGetSetReward_ = false;
            return;
        }

        if (!pSetRewards_.ContainsKey(FishSize.eGiant))
        {
            bCanGetSetReward_ = false;
            return;
        }

        bCanGetSetReward_ = (pSetRewards_[FishSize.eNormal].canGetReward() || pSetRewards_[FishSize.eBig].canGetReward() || pSetRewards_[FishSize.eHuge].canGetReward() || pSetRewards_[FishSize.eGiant].canGetReward());
    }

    public void refresh()
    {
        updateFishGetInfo();
        setRewardAvailableInfo();
        setMemberRewardInfo();
    }

    public void updateFishGetInfo()
    {
        // With no members, iMaxFishKind_ is 0 and every count matches it, so each present reward
        // still below state 1 becomes available.
        iMaxFishKind_ = pFishs_.Count;
        iCurFishKind_ = 0;

        int iBigGetCount = 0;
        int iHugeGetCount = 0;
        int iGiantGetCount = 0;

        foreach (FishbookMember pFish in pFishs_.Values)
        {
            // 어종 획득 여부
            // 노말
            if (pFish.haveGotFish(FishSize.eNormal))
            {
                iCurFishKind_ += 1;
            }

            // 빅
            if (pFish.haveGotFish(FishSize.eBig))
            {
                iBigGetCount += 1;
            }

            // 허지
            if (pFish.haveGotFish(FishSize.eHuge))
            {
                iHugeGetCount += 1;
            }

            // 자이언트
            if (pFish.haveGotFish(FishSize.eGiant))
            {
                iGiantGetCount += 1;
            }
        }

        // 컴플리트 카운트를 현재 크기로 컨트롤할 경우 대상 크기 보상이 부족한 경우 활성화가 안되는 문제
        // 그에 따라 따로 컴플리트 처리
        if (iCurFishKind_ == iMaxFishKind_ && pSetRewards_.ContainsKey(FishSize.eNormal) && pSetRewards_[FishSize.eNormal].iState_ < 1)
        {
            pSetRewards_[FishSize.eNormal].setRewardAvailable();
        }

        // With 3 members where all 3 have a big catch but only 2 a huge one, only the big reward
        // is promoted.
        if (iBigGetCount == iMaxFishKind_ && pSetRewards_.ContainsKey(FishSize.eBig) && pSetRewards_[FishSize.eBig].iState_ < 1)
        {
            pSetRewards_[FishSize.eBig].setRewardAvailable();
        }

        if (iHugeGetCount == iMaxFishKind_ && pSetRewards_.ContainsKey(FishSize.eHuge) && pSetRewards_[FishSize.eHuge].iState_ < 1)
        {
            pSetRewards_[FishSize.eHuge].setRewardAvailable();
        }

        if (iGiantGetCount == iMaxFishKind_ && pSetRewards_.ContainsKey(FishSize.eGiant) && pSetRewards_[FishSize.eGiant].iState_ < 1)
        {
            pSetRewards_[FishSize.eGiant].setRewardAvailable();
        }
    }

    public void setMemberRewardInfo()
    {
        // The flag becomes true as soon as one member has a caught size whose reward is unclaimed.
        bCanGetMemberReward_ = false;

        foreach (FishbookMember pFish in pFishs_.Values)
        {
            if (pFish.canGetAnyReward())
            {
                bCanGetMemberReward_ = true;
                break;
            }
        }
    }

    public void getReward(FishSize iSize)
    {
        // Claiming needs state 1; otherwise nothing is granted, but the flags are still
        // recomputed.
        if (pSetRewards_.ContainsKey(iSize) && pSetRewards_[iSize].canGetReward())
        {
            pSetRewards_[iSize].getItem("fishsetreward_" + sName_);
        }

        refresh();
    }

    public void initReward()
    {
        // Reads each reward's saved state and loads its images; refresh depends on these states.
        foreach (System.Collections.Generic.KeyValuePair<FishSize, FishbookGroupReward> kV in pSetRewards_) 
        {
            kV.Value.loadStat();
            kV.Value.loadImages();
        }
    }
}
