/*
 * Wraps one LevelupShopData. init stores it, and load then asks each listed shop item to load its
 * inventory image, so init must run first.
 */
using UnityEngine;

public class LevelupShop {
    
    protected LevelupShopData pData_;

    // constructor
    public LevelupShop() {
        
    }

    // property;
    public LevelupShopData data {
        get { return pData_; }
        set { pData_ = value; }
    }

    // method
    public void init(LevelupShopData pLSD) {
        data = pLSD;
    }

    public void load()
    {
        foreach (LevelupShopItem pItem in data.pItems_)
        {
            pItem.pItem_.loadInvenImg();
        }
    }
}
