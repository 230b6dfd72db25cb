/*
 * Parses one material shop: its id, a "min,max" level range and its items keyed by id, each with a
 * slice of a cumulative rate range.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class MaterialShop  {

    public int iID_ = 0;
    public int iMinlevel_ = 0;
    public int iMaxlevel_ = 0;
    public float fTotalRate_ = 0;
    public Dictionary<int, MaterialShopItem> pItems_ = new Dictionary<int, MaterialShopItem>();

    // constructor
    public MaterialShop() {
    }

    // method
    public void init(XmlNode pN) 
    {
        iID_ = XMLManager.iGetAttribute(pN, "id", 0);
        string sLevel = XMLManager.sGetAttribute(pN, "level", null);
        string[] sSplit = sLevel.Split(',');
        // Without a comma, the level range keeps its previous values; a part TryParse cannot read
        // becomes 0.
        if (sSplit.Length > 1)
        {
            int.TryParse(sSplit[0], out iMinlevel_);
            int.TryParse(sSplit[1], out iMaxlevel_);
        }

        fTotalRate_ = 0;
        pItems_.Clear();
        foreach(XmlNode pNode in pN) {
            MaterialShopItem msi = new MaterialShopItem();
            msi.init(pNode);
            pItems_.Add(msi.iID_, msi);

            // Each item takes the next slice of the running total: rates 0.2 and 0.5 give [0, 0.2]
            // and [0.2, 0.7], with fTotalRate_ ending at 0.7. A repeated id makes Dictionary.Add
            // throw.
            msi.fMinRate_ = fTotalRate_;
            fTotalRate_ += msi.fRate_;            
            msi.fMaxRate_ = fTotalRate_;
        }
    }

}
