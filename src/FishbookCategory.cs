/*
 * Defines a fishbook category. FishbookCategoryData holds the XML attributes and cover texture,
 * and FishbookCategory owns the category's FishbookSets keyed by area. ParseDexData builds both
 * from one node. refresh reloads every set and totals its fish counts before recounting rewards,
 * and release frees the textures.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class FishbookCategoryData
{
    // Data from XML
    public bool bShowCategory_;
    public bool bShowEmblem_;
    public int iID_;
    public string sTex_;
    public Texture2D pTex_;
    public string sName_;
    public AreaKind iKind_;

    public void init(System.Xml.XmlNode pN)
    {
        iID_ = XMLManager.iGetAttribute(pN, "id", 0);
        bShowCategory_ = XMLManager.bGetAttribute(pN, "showcategory", false);
        bShowEmblem_ = XMLManager.bGetAttribute(pN, "showemblem", false);
        sTex_ = XMLManager.sGetAttribute(pN, "img", null);
        sName_ = XMLManager.sGetAttribute(pN, "name", null);
        iKind_ = AreaData.ParseAreaKind(XMLManager.sGetAttribute(pN, "kind", null));
    }

    public void loadTexture()
    {
        // releasetexture frees this texture under the same fishbookcategory group name.
        pTex_ = GUIManager.GetTexture(sTex_, "fishbookcategory");
    }

    public void releasetexture()
    {
        GUIManager.ReleaseTexture(ref pTex_, "fishbookcategory");
    }

}

public class FishbookCategory
{
    public Dictionary<string, FishbookSet> pFishbookSet = new Dictionary<string, FishbookSet>();
    // Data from XML
    public int iSetAmount_;

    // Referenced from First Initialization
    public FishbookCategoryData data;

    // Data from Player Input
    public bool bHaveReward_;

    public int iAllFishes_;
    public int iCurrFishes_;

    public int iRewardCount_;

    public void ParseDexData(XmlNode pNode)
    {
        data = new FishbookCategoryData();
        data.init(pNode);

        // Every child node becomes a set keyed by its area attribute; when two share an area, the
        // first is kept and the later one is only logged.
        foreach (XmlNode pChild in pNode)
        {
            FishbookSet pNewSet = new FishbookSet();
            pNewSet.init(pChild);

            if (!pFishbookSet.ContainsKey(pNewSet.sArea_))
            {
                pFishbookSet.Add(pNewSet.sArea_, pNewSet);
            }
            else
            {
                Log.Print("fishbook has same dex id.........error");
            }
        }

        iSetAmount_ = pFishbookSet.Count;
    }

    /// <summary>
    /// Matches on sName_, which FishbookSet.load fills from localized text; returns null when no
    /// set matches.
    /// </summary>
    private FishbookSet getFishbookSetByName(string sName)
    {
        foreach (FishbookSet pSet in pFishbookSet.Values)
        {
            if (pSet.sName_ == sName)
            {
                return pSet;
            }
        }

        return null;
    }

    public void loadTexture()
    {
        data.loadTexture();
    }

    public void refresh()
    {
        iAllFishes_ = 0;
        iCurrFishes_ = 0;

        foreach (FishbookSet pSet in pFishbookSet.Values)
        {
            pSet.load();
            iAllFishes_ += pSet.iMaxFishKind_;
            // Only normal-size catches count toward iCurrFishes_. Two sets with 5 and 3 kinds,
            // with 4 and 1 caught at normal size, give 8 and 5.
            iCurrFishes_ += pSet.pFishGotInfo_[FishSize.eNormal];
        }

        checkReward();
    }

    public void release()
    {
        data.releasetexture();

        foreach (FishbookSet pSet in pFishbookSet.Values)
        {
            pSet.releaseMainFish();
        }
    }

    public void checkReward()
    {
        // Adds one for each set with a claimable set reward and one for each member with any
        // pending reward. A set with both plus two such members adds 3.
        iRewardCount_ = 0;

        foreach (FishbookSet pSet in pFishbookSet.Values)
        {
            if (pSet.bCanGetSetReward_)
            {
                iRewardCount_ += 1;
            }

            if (pSet.bCanGetMemberReward_)
            {
                foreach (FishbookMember pMember in pSet.pFishs_)
                {
                    if (pMember.canGetAnyReward())
                    {
                        iRewardCount_ += 1;
                    }
                }
            }
        }
    }
}
