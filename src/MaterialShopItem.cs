/*
 * Holds one material shop entry parsed from XML: id, name, rate, cash flag, and amount and price
 * stored as PInt values.
 */
using UnityEngine;
using System.Xml;

public class MaterialShopItem {

    public int iID_;
    public string sName_;
    public float fRate_;
    public float fMinRate_;
    public float fMaxRate_;
    public bool bCash_;

    public PInt iAmount_ = new PInt("materialShopAmount", 1, false);
    public PInt iPrice_ = new PInt("materialShopPrice", 0, false);

    // constructor
    public MaterialShopItem() {
    }

    // method
    public void init(XmlNode pN)
    {
        iID_ = XMLManager.iGetAttribute(pN, "id", 0);
        sName_ = XMLManager.sGetAttribute(pN, "name", null);
        fRate_ = XMLManager.fGetAttribute(pN, "rate", 0);
        bCash_ = XMLManager.bGetAttribute(pN, "cash", false);

        // randRefreshCount runs on both values before setValue stores the parsed numbers. An
        // absent amount attribute gives 0, replacing the constructor's 1.
        iAmount_.randRefreshCount();
        iPrice_.randRefreshCount();

        iAmount_.setValue(XMLManager.iGetAttribute(pN, "amount", 0));
        iPrice_.setValue(XMLManager.iGetAttribute(pN, "price", 0));
    }

}
