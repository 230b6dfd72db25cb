/*
 * Tracks, for one fish, which sizes have been caught and which per-size rewards were claimed,
 * copied from StatManager by loadStats. The query methods read only these cached dictionaries, so
 * they return false for every size until loadStats has run.
 */
using System.Collections.Generic;

public class FishbookMember
{
    // Data from XML
    public FishData pFishData_;

    // Data from Player Input...	
    public Dictionary<FishSize, int> pHaveGotReward_ = new Dictionary<FishSize, int>();
    // 생선 획득 여부
    
    public Dictionary<FishSize, int> pHaveGotFish_ = new Dictionary<FishSize, int>();

    /// <summary>
    /// Clearing first lets a reload avoid throwing on Add. Rewards are tracked only for big, huge
    /// and giant, while catches also include normal. They are read from fishbookreward_ and
    /// fishget_ keys with the suffixes _3, _4, _5 and _0.
    /// </summary>
    public void loadStats()
    {
        pHaveGotReward_.Clear();
        pHaveGotFish_.Clear();

        pHaveGotReward_.Add(FishSize.eBig, StatManager.shared.getStatValue("fishbookreward_" + pFishData_.sName_ + "_3"));
        pHaveGotReward_.Add(FishSize.eHuge, StatManager.shared.getStatValue("fishbookreward_" + pFishData_.sName_ + "_4"));
        pHaveGotReward_.Add(FishSize.eGiant, StatManager.shared.getStatValue("fishbookreward_" + pFishData_.sName_ + "_5"));

        pHaveGotFish_.Add(FishSize.eNormal, StatManager.shared.getStatValue("fishget_" + pFishData_.sName_ + "_0"));
        pHaveGotFish_.Add(FishSize.eBig, StatManager.shared.getStatValue("fishget_" + pFishData_.sName_ + "_3"));
        pHaveGotFish_.Add(FishSize.eHuge, StatManager.shared.getStatValue("fishget_" + pFishData_.sName_ + "_4"));
        pHaveGotFish_.Add(FishSize.eGiant, StatManager.shared.getStatValue("fishget_" + pFishData_.sName_ + "_5"));
    }

    public bool haveGotReward(FishSize iSize)
    {
        if (!pHaveGotReward_.ContainsKey(iSize))
        {
            return false;
        }

        if (pHaveGotReward_[iSize] > 0)
        {
            return true;
        }

        return false;
    }

    public bool haveGotFish(FishSize iSize)
    {
        if (!pHaveGotFish_.ContainsKey(iSize))
        {
            return false;
        }

        if (pHaveGotFish_[iSize] > 0)
        {
            return true;
        }

        return false;
    }

    public bool canGetAnyReward()
    {
        bool bAvailable = false;

        // Only sizes in the reward dictionary are checked, so a normal-size catch never makes a
        // reward available. A size qualifies when its reward stat is 0 and its catch stat is
        // positive.
        foreach(KeyValuePair<FishSize, int> kV in pHaveGotReward_){
            if(!pHaveGotFish_.ContainsKey(kV.Key)){
                continue;
            }

            if(kV.Value == 0 && pHaveGotFish_[kV.Key] > 0){
                bAvailable = true;
                break;
            }
        }

        return bAvailable;
    }

    public bool canGetReward(FishSize iSize)
    {
        bool bAvailable = false;

        // A size without a reward entry, such as normal, returns false.
        if(pHaveGotReward_.ContainsKey(iSize)){
            bAvailable = (pHaveGotReward_[iSize] == 0 && pHaveGotFish_[iSize] > 0);
        }
        
        return bAvailable;
    }

    public void init(string sName)
    {
        pFishData_ = FishManager.pFishDatas_[sName];
    }
}
