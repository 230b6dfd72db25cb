/*
 * Reads a bundle-of-items shop entry from XML, then draws it as an itemized list and prices it as
 * the sum of its contents. Each child element of the entry becomes a PackageItem, and that
 * constructor looks up its ItemData by name at once, so the item lookups happen while init parses
 * the XML. drawPackageInfo and both price overrides then read those resolved entries. Each item's
 * price comes from that item's own getUnitPrice for its count.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class PackageData : ItemData {

    public List<PackageItem> pItems_ = new List<PackageItem>();
    /// <summary>
    /// Set from the "sex" attribute in init; eNone covers both the "c" value and unrecognized
    /// values.
    /// </summary>
    public ItemGender iGender_ = ItemGender.eNone;

    public PackageData() { }

    public override void init(XmlNode pNode) {
        base.init(pNode);

        iType2_ = ContentTypeDepth2.ePackage;
        iType3_ = ContentTypeDepth3.ePackage;

        string sItem = string.Empty;
        int iCount = 1;

        // A missing attribute defaults to "c" (eNone). The checks run in the order c, m, f on
        // substrings, so a value such as "cm" resolves to eNone.
        string sSex = XMLManager.sGetAttribute(pNode, "sex", "c");
        if (sSex.Contains("c"))
            iGender_ = ItemGender.eNone;
        else if (sSex.Contains("m"))
            iGender_ = ItemGender.eMale;
        else if (sSex.Contains("f"))
            iGender_ = ItemGender.eFemale;
        else
            iGender_ = ItemGender.eNone;

        foreach (XmlNode pChild in pNode) {
            // A child without "name" gets a null name, and one without "amount" gets a count of 0.
            sItem   = XMLManager.sGetAttribute(pChild, "name", null);
            iCount  = XMLManager.iGetAttribute(pChild, "amount", 0);

            pItems_.Add(new PackageItem(sItem, iCount));
        }
        
        bIAP_ = XMLManager.bGetAttribute(pNode, "iap", false);
        sProductID_ = XMLManager.sGetAttribute(pNode, "channelproductid", null);
        sTelecomProductID_ = XMLManager.sGetAttribute(pNode, "channelproductid", null);
        sUnicomProductID_ = XMLManager.sGetAttribute(pNode, "unicomproductid", null);
        sMobileProductID_ = XMLManager.sGetAttribute(pNode, "mobileproductid", null);
        sChannelProductID_ = XMLManager.sGetAttribute(pNode, "channelproductid", null);
        fCashPrice_ = XMLManager.fGetAttribute(pNode, "googleprice", 0f);
        fOriginalCashPrice_ = XMLManager.fGetAttribute(pNode, "googleoriginalprice", 0f);
        // Cash prices default to 0 and the currency defaults to "KRW" when the attributes are
        // absent.
        sCashCurrency_ = XMLManager.sGetAttribute(pNode, "googlecurrency", "KRW");
    }

    /// <summary>
    /// vSetOffsetY carries three spacings: x after the title, y between item rows, and z after the
    /// list. The return value is the y at which the caller should continue drawing.
    /// </summary>
    public float drawPackageInfo(
        GUIStyle pSetTitle, GUIStyle pSetStat, GUIStyle pSetValue,
        Rect rSetLine, Vector3 vSetOffsetY
    ) {
        UIScene.LabelShadow(rSetLine, "[" + GUIManager.GetText("text_package_items") + "]", pSetTitle);
        rSetLine.y += vSetOffsetY.x;

        string sName = string.Empty;

        Rect rIcon = rSetLine;
        rIcon.width = rIcon.height;

        foreach (PackageItem pPackageItem in pItems_) {
            sName = " - " + GUIManager.GetText(pPackageItem.pItem_.getColoredName()) + "x" + pPackageItem.iCount_;

            UIScene.LabelShadow(rSetLine, sName, pSetStat);

            string sPrice = pPackageItem.pItem_.getUnitPrice(pPackageItem.iCount_).ToString("###,##0");

            UIScene.LabelShadow(rSetLine, sPrice, pSetValue);

            // Puts the icon just left of where price text of this width ends at the line's right
            // edge, with a 3-unit scaled gap. For example, x 100, width 400, text width 60, gap 3
            // and icon width 20 give 100+400-60-3-20 = 417.
            rIcon.x = rSetLine.x + rSetLine.width - pSetValue.CalcSize(new GUIContent(sPrice)).x - GUIManager.GetX(3f, Anchor.eUL) - rIcon.width;
            rIcon.y = rSetLine.y;

            GUI.DrawTexture(rIcon, pPackageItem.pItem_.bCash_ ? ContentData.pCashIcon_ : ContentData.pGoldIcon_);

            rSetLine.y += vSetOffsetY.y;
        }

        // Replaces the last row step with the z gap. With title spacing 30, two rows of 20 and z
        // of 10, y goes 0→30→50→70, then 50, then 60. With an empty list, y ends at x - y + z.
        rSetLine.y -= vSetOffsetY.y;

        rSetLine.y += vSetOffsetY.z;

        return rSetLine.y;
    }

    /// <summary>
    /// Sums each item's getUnitPrice for its count. For example, items worth 100×3 and 50×2 total
    /// 400.
    /// </summary>
    public override int getOriginalPrice(int iBundle = 0)
    {
        int iPrice = 0;

        foreach (PackageItem pPackageItem in pItems_)
        {
            iPrice += pPackageItem.pItem_.getUnitPrice(pPackageItem.iCount_);
        }

        return iPrice;
    }

    public override int getOriginalUnitPrice()
    {
        int iPrice = 0;

        foreach (PackageItem p in pItems_)
        {
            iPrice += p.pItem_.getUnitPrice(p.iCount_);
        }

        return iPrice;
    }
}

/// <summary>
/// Pairs an item name and count with the ItemData found for that name when the object is built.
/// </summary>
public class PackageItem {

    public string sItem_;
    public ItemData pItem_;
    public int iCount_;

    public PackageItem(string sItem, int iCount) {
        sItem_ = sItem;
        iCount_ = iCount;

        pItem_ = DataManager.shared.getItemDataByName(sItem_);
    }
}
