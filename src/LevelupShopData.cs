/*
 * Parses a level-up shop: the minimum level from "minlevel" and one LevelupShopItem per child
 * node, appended without clearing. init does not set fDiscountRate_, so it keeps its 0.5 default.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class LevelupShopData {
    
    public int                  iMinLevel_ = 1;
    public List<LevelupShopItem>    pItems_ = new List<LevelupShopItem>();
    public float                fDiscountRate_ = 0.5f;             // 구매 비율

    // constructor
    public LevelupShopData() {}

    // method
    public void init(XmlNode pNode)
    {
        iMinLevel_ = XMLManager.iGetAttribute(pNode, "minlevel", 0);

        foreach(XmlNode pN in pNode) {
            LevelupShopItem pItem = new LevelupShopItem(pN);
            pItems_.Add(pItem);
        }
    }

}
