/*
 * Represents one area's fishbook page: its member fish, the shared FishbookGroups it links to, and
 * its per-size catch counts. init parses the XML once. load reloads member stats and groups and
 * recomputes both reward flags. updateFishGetInfo refreshes pFishGotInfo_ and iMaxFishKind_, which
 * FishbookCategory.refresh sums. loadMainFish and releaseMainFish use the same fishbookset texture
 * group.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class FishbookSet
{
    public AreaKind iKind_;
    public string sOriginalName_;
    public string sName_;
    public string sMainFish_;
    public int iID_;
    public int iMaxFishKind_;
    public int iCurFishKind_;
    public bool bCanGetSetReward_;
    public bool bCanGetMemberReward_;

    public Texture2D pMainFish_;

    // Fish Kinds such as FishKor01, FishKor02
    public List<FishbookMember> pFishs_ = new List<FishbookMember>();

    public Dictionary<string, FishbookGroup> pGroups_ = new Dictionary<string, FishbookGroup>();


    
    public string sArea_ = string.Empty;
    public Dictionary<FishSize, int> pFishGotInfo_ = new Dictionary<FishSize, int>();

    public bool bShowFishbook_ = true;

    public void init(XmlNode pN)
    {
        iID_ = XMLManager.iGetAttribute(pN, "id", 0);
        sArea_ = XMLManager.sGetAttribute(pN, "area", null);
        iKind_ = AreaData.ParseAreaKind(XMLManager.sGetAttribute(pN, "kind", null)); 
        sOriginalName_ = XMLManager.sGetAttribute(pN, "name", null);
        bShowFishbook_ = XMLManager.bGetAttribute(pN, "showfishbook", true);
        sMainFish_ = XMLManager.sGetAttribute(pN, "mainfish", null);
        pFishs_.Clear();

        // Members come from the comma-separated fish attribute and are kept in a list, so a
        // repeated name gives two members.
        if (XMLManager.sGetAttribute(pN, "fish", null) != string.Empty && XMLManager.sGetAttribute(pN, "fish", null) != null)
        {
            string[] pArrNames = XMLManager.sGetAttribute(pN, "fish", null).Split(',');
            initFishbookMember(pArrNames);
        }

        pGroups_.Clear();

        // Group names missing from DataManager's table are skipped. Found groups are the same
        // objects held there; each is loaded at once and keyed by its own name, so two entries
        // with the same group name throw.
        if (XMLManager.sGetAttribute(pN, "group", null) != string.Empty && XMLManager.sGetAttribute(pN, "group", null) != null)
        {
            string[] pArrNames = XMLManager.sGetAttribute(pN, "group", null).Split(',');
            initFishbookGroup(pArrNames);
        }

        iMaxFishKind_ = pFishs_.Count;

        // These Add calls run on every init and the dictionary is never cleared, so init works
        // only once per instance; updateFishGetInfo later resets the counts.
        pFishGotInfo_.Add(FishSize.eNormal, 0);
        pFishGotInfo_.Add(FishSize.eBig, 0);
        pFishGotInfo_.Add(FishSize.eHuge, 0);
        pFishGotInfo_.Add(FishSize.eGiant, 0);
    }

    public void initFishbookMember(string[] pArrKind)
    {
        foreach (string sKind in pArrKind)
        {
            FishbookMember fish = new FishbookMember();
            fish.init(sKind);
            pFishs_.Add(fish);
        }
    }

    public void initFishbookGroup(string[] pArrKind)
    {
        foreach (string sKind in pArrKind)
        {
            if (DataManager.shared.pFishGroups_.ContainsKey(sKind))
            {
                FishbookGroup fish = DataManager.shared.pFishGroups_[sKind];
                fish.load();
                pGroups_.Add(fish.sName_, fish);
            }
        }
    }

    public void load()
    {
        // Each flag starts false and ORs in every member or group, so it ends true when at least
        // one of them has a pending reward.
        bCanGetMemberReward_ = false;
        foreach (FishbookMember pFish in pFishs_)
        {
            pFish.loadStats();
            bCanGetMemberReward_ |= pFish.canGetAnyReward();
        }

        sName_ = GUIManager.GetText(sOriginalName_);

        updateFishGetInfo();

        bCanGetSetReward_ = false;
        foreach (FishbookGroup pGroup in pGroups_.Values)
        {
            pGroup.load();
            bCanGetSetReward_ |= pGroup.bCanGetSetReward_;
        }
    }

    public void loadMainFish()
    {
        pMainFish_ = GUIManager.GetTexture("inven_" + sMainFish_, "fishbookset");
    }

    public void releaseMainFish()
    {
        GUIManager.ReleaseTexture(ref pMainFish_, "fishbookset");
    }

    public void updateFishGetInfo()
    {
        // Counts are zeroed before the loop, so repeated calls do not accumulate. Three members,
        // two caught at normal size and one at big, give normal 2, big 1, huge 0 and giant 0.
        iMaxFishKind_ = pFishs_.Count;
        pFishGotInfo_[FishSize.eNormal] = 0;
        pFishGotInfo_[FishSize.eBig] = 0;
        pFishGotInfo_[FishSize.eHuge] = 0;
        pFishGotInfo_[FishSize.eGiant] = 0;

        foreach (FishbookMember pFish in pFishs_)
        {
            // 어종 획득 여부
            // 노말
            if (pFish.haveGotFish(FishSize.eNormal))
            {
                pFishGotInfo_[FishSize.eNormal] += 1;
            }

            // 빅
            if (pFish.haveGotFish(FishSize.eBig))
            {
                pFishGotInfo_[FishSize.eBig] += 1;
            }

            // 허지
            if (pFish.haveGotFish(FishSize.eHuge))
            {
                pFishGotInfo_[FishSize.eHuge] += 1;
            }

            // 자이언트
            if (pFish.haveGotFish(FishSize.eGiant))
            {
                pFishGotInfo_[FishSize.eGiant] += 1;
            }
        }
    }
}
