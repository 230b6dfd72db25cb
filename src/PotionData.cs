/*
 * Reads potion definitions from XML, turning the free-text "kind" attribute into a PotionType.
 * Prices are then computed from the real or view price values, with the discounted price used when
 * a discount is set. A quest-sale rule can make two named potions free while their quest is in a
 * given state. Bundle sizes come from a static table that all potions share, indexed by bundle.
 */
using System.Xml;
using UnityEngine;

public enum PotionType {
    eStun = 0,
    eTime,
    eStr,
    eQuest,
    eRelease
}
public class PotionData : ItemData {

    public PotionType iPotionType_;
    public float fEffect_;
    public float fCoolingTime_;

    /// <summary>
    /// Shared by every potion and read by index, so it must be filled before any bundle price is
    /// asked for.
    /// </summary>
    public static PInt[] pBundle_;

    public PotionData() { }

    public override int getViewBundle(int i) {
        return pBundle_[i].iViewValue;
    }
    
    public override int getRealBundle(int i) {
        return pBundle_[i].iRealValue;
    }

    public override void init(XmlNode pNode) {
        base.init(pNode);

        bCountable_ = true;
        bBundle_ = true;

        iType2_ = ContentTypeDepth2.eEtc;
        iType3_ = ContentTypeDepth3.ePotion;

        // ParsePotionType calls ToLower on its argument, so the "kind" attribute has to be
        // present.
        iPotionType_ = ParsePotionType(XMLManager.sGetAttribute(pNode, "kind", null));

        fCoolingTime_ = XMLManager.fGetAttribute(pNode, "coolingtime", 0f);

        fEffect_ = XMLManager.fGetAttribute(pNode, "effect", 0f);
    }

    /// <summary>
    /// Case-insensitive substring checks run in a fixed order, and the first match wins. "strtime"
    /// becomes eTime because "time" is checked before "str", and unmatched text falls back to
    /// eStun.
    /// </summary>
    public static PotionType ParsePotionType(string sType) {
        if (sType.ToLower().Contains("stun"))
            return PotionType.eStun;

        if (sType.ToLower().Contains("time"))
            return PotionType.eTime;

        if (sType.ToLower().Contains("str"))
            return PotionType.eStr;

        if (sType.ToLower().Contains("quest"))
            return PotionType.eQuest;

        if (sType.ToLower().Contains("release"))
            return PotionType.eRelease;

        return PotionType.eStun;
    }

    public override string getColoredLevelName(int iLevelInstance = 0) {
        return getColoredName();
    }

    public override bool isQuestSale() {
        // Free only during quest 9 with challenge 0 done and challenge 1 not done, and only while
        // the stat "questbuy_potion_07" is at most 0.
        if (sName_ == "potion_07") {
            if (QuestManager.shared.isCurrQuest(9) && QuestManager.shared.didCompleteChallenge(9, 0) && !QuestManager.shared.didCompleteChallenge(9, 1)) {
                return StatManager.shared.getStatValue("questbuy_potion_07") <= 0;
            }
        } else if(sName_ == "potion_04") {
            // Free only during quest 10 before challenge 0 is done, while "questbuy_potion_04" is
            // at most 0.
            if (QuestManager.shared.isCurrQuest(10) && !QuestManager.shared.didCompleteChallenge(10, 0)) {
                return StatManager.shared.getStatValue("questbuy_potion_04") <= 0;
            }
        }

        return false;
    }

    public override int getUnitPrice() {
        if (isQuestSale())
            return 0;

        if (bDiscount_)
            return (int)fDiscountedPrice_.fRealValue;
        return (int)fPrice_.fRealValue;
    }

    public override int getUnitPrice(int iCount) {
        if (isQuestSale())
            return 0;

        // The result is multiplied before truncation, so a price of 12.5 × 3 gives 37.
        if(bDiscount_)
            return (int)(fDiscountedPrice_.fRealValue * iCount);
        return (int)(fPrice_.fRealValue * iCount);
    }

    public override int getViewPrice(int iBundle = 0) {
        // The quest sale zeroes only bundle index 0; larger bundles keep their normal price.
        if (isQuestSale() && iBundle == 0)
            return 0;

        if (bDiscount_)
            return (int)(fDiscountedPrice_.fViewValue * getViewBundle(iBundle));
        return (int)(fPrice_.fViewValue * getViewBundle(iBundle));
    }

    public override int getRealPrice(int iBundle = 0) {
        if (isQuestSale() && iBundle == 0)
            return 0;

        if (bDiscount_)
            return (int)(fDiscountedPrice_.fRealValue * getRealBundle(iBundle));
        return (int)(fPrice_.fRealValue * getRealBundle(iBundle));
    }

    /// <summary>
    /// The original price ignores both the discount and the quest sale.
    /// </summary>
    public override int getOriginalPrice(int iBundle = 0) {
        return (int)(fPrice_.fRealValue * getRealBundle(iBundle));
    }
	
}
