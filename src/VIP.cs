/*
 * Parses VIP grade rows from XML into VIPData and applies one of them to the player through VIP.
 * VIPData.init reads the grade, raises VIP.iMaxGrade_ to the highest grade seen, stores numeric
 * bonuses in PInt and PFloat wrappers, and lists gift and daily-reward items; its string methods
 * build localized descriptions. VIP.load takes a VIPData, turns its item lists into Item objects
 * filtered by character type, and recalculates player stats. updateGrade compares charged cash
 * against every grade, loads each grade passed and mails its gifts; on reaching the final grade it
 * also grants upgraded daily rewards and opens a popup.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// One VIP grade row: its charge thresholds, bonuses and reward lists, all filled by init.
/// </summary>
public class VIPData
{
    public VIPGrade					iGrade_;
    public int						iID_;
    /// <summary>
    /// Cash total from which this grade applies. updateGrade compares it with the player's charged
    /// cash.
    /// </summary>
    public PInt						iCurrCharge_;
    /// <summary>
    /// Cash total that leaves this grade. Reaching it lets updateGrade move the player on.
    /// </summary>
    public PInt						iNeedCharge_;
    public bool						bDisplay_;
    public bool						bVIPCloth_;
    public bool						bVIPPotion_;
    public PFloat					fClothDiscount_;
    public PFloat					fLuckBonus_;
    public PFloat					fSizeBonus_;
    public PFloat					fDlvBonus_;
    public List<ItemInfo>			pGiftInfos_ = new List<ItemInfo>();
    public List<ItemInfo>			pDailyRewardInfos_ = new List<ItemInfo>();
    public List<ItemInfo>			pUpgradedDailyRewardInfos_ = new List<ItemInfo>();
    public PInt						iHPMax_;
    public PFloat					fHPRegenSec_;
    public PFloat					fEnchantBonus_;
    public PInt						iMaxNetGift_;
    public PInt						iCurrNetGift_;
    public PInt						iInvenSlotsMax_;
    public PInt						iInvenSlotsDelta_;

    public VIPData()
    {
    }

    public void init(XmlNode pNode)
    {
        iID_ = XMLManager.iGetAttribute(pNode, "id");
        string sArea = XMLManager.sGetAttribute(pNode, "grade");
        iGrade_ = ParseVIPGrade(sArea);

        // Only ever raises the shared maximum. With the default of 5, a row of grade 3 leaves it
        // at 5.
        if ((int)iGrade_ > VIP.iMaxGrade_)
            VIP.iMaxGrade_ = (int)iGrade_;

        bDisplay_ = XMLManager.bGetAttribute(pNode, "display");
        bVIPCloth_ = XMLManager.bGetAttribute(pNode, "vipcloth");
        bVIPPotion_ = XMLManager.bGetAttribute(pNode, "vippotion");

        // Each wrapper is created with its own key, then randRefreshCount is called on it, then
        // its value is set from XML. The wrapper must exist before setValue is called on it.
        iCurrCharge_ = new PInt("vip_currcharge", 0, false);
        iNeedCharge_ = new PInt("vip_needcharge", 0, false);
        fLuckBonus_ = new PFloat("vip_luckbonus", 0f, false);
        fSizeBonus_ = new PFloat("vip_fizebonus", 0f, false);
        fDlvBonus_ = new PFloat("vip_dlvbonus", 0f, false);
        fClothDiscount_ = new PFloat("vip_clothdiscount", 0f, false);
        iHPMax_ = new PInt("vip_hpmax", 0, false);
        fHPRegenSec_ = new PFloat("vip_hpregen", 0f, false);
        fEnchantBonus_ = new PFloat("vip_enchant", 0f, false);
        iMaxNetGift_ = new PInt("vip_netbaggift", 0, false);
        iInvenSlotsMax_ = new PInt("vip_maxinven", 0, false);
        iCurrNetGift_ = new PInt("vip_currnetgift", 0, false);
        iInvenSlotsDelta_ = new PInt("vip_currinvenmax", 0, false);

        iCurrCharge_.randRefreshCount();
        iNeedCharge_.randRefreshCount();
        fLuckBonus_.randRefreshCount();
        fSizeBonus_.randRefreshCount();
        fDlvBonus_.randRefreshCount();
        fClothDiscount_.randRefreshCount();
        iHPMax_.randRefreshCount();
        fHPRegenSec_.randRefreshCount();
        fEnchantBonus_.randRefreshCount();
        iMaxNetGift_.randRefreshCount();
        iInvenSlotsMax_.randRefreshCount();
        iCurrNetGift_.randRefreshCount();
        iInvenSlotsDelta_.randRefreshCount();

        iCurrCharge_.setValue(XMLManager.iGetAttribute(pNode, "currcharge"));
        iNeedCharge_.setValue(XMLManager.iGetAttribute(pNode, "needcharge"));
        fLuckBonus_.setValue(XMLManager.fGetAttribute(pNode, "luckbonus"));
        fSizeBonus_.setValue(XMLManager.fGetAttribute(pNode, "sizebonus"));
        fDlvBonus_.setValue(XMLManager.fGetAttribute(pNode, "deliverybonus"));
        fClothDiscount_.setValue(XMLManager.fGetAttribute(pNode, "clothdiscount"));
        iHPMax_.setValue(XMLManager.iGetAttribute(pNode, "hpmax"));
        fHPRegenSec_.setValue(XMLManager.fGetAttribute(pNode, "hpregensec"));
        fEnchantBonus_.setValue(XMLManager.fGetAttribute(pNode, "enchantrate"));
        iMaxNetGift_.setValue(XMLManager.iGetAttribute(pNode, "maxnetgift"));
        iCurrNetGift_.setValue(XMLManager.iGetAttribute(pNode, "currnetgift"));
        iInvenSlotsMax_.setValue(XMLManager.iGetAttribute(pNode, "invenexpandmax"));
        iInvenSlotsDelta_.setValue(XMLManager.iGetAttribute(pNode, "invencurrmax"));

        // Gift entries are read attribute by attribute (gender, name, amount). A missing gifts
        // element leaves the list empty.
        XmlNode pGifts = pNode["gifts"];
        if (pGifts != null)
        {
            foreach (XmlNode pSubNode in pGifts)
            {
                string sGender = XMLManager.sGetAttribute(pSubNode, "gender");
                ItemGender iGender = ItemData.ParseItemGender(sGender);
                string sName = XMLManager.sGetAttribute(pSubNode, "name");
                int iAmount = XMLManager.iGetAttribute(pSubNode, "amount");
                ItemInfo pInfo = new ItemInfo();
                pInfo.init(sName, iAmount, iGender);
                pGiftInfos_.Add(pInfo);
            }
        }

        XmlNode pDailyRewards = pNode["dailyRewards"];
        if (pDailyRewards != null)
        {
            foreach (XmlNode pSubNode in pDailyRewards)
            {
                ItemInfo pInfo = new ItemInfo();
                // Daily rewards are built by ItemInfo.init from the whole node, unlike gifts and
                // upgraded rewards. VIP reads each entry's sMsg_ as a per-item mail message key.
                pInfo.init(pSubNode);
                pDailyRewardInfos_.Add(pInfo);
            }
        }

        XmlNode pUpgradedDailyRewards = pNode["upgradedDailyRewards"];
        if (pUpgradedDailyRewards != null)
        {
            foreach (XmlNode pSubNode in pUpgradedDailyRewards)
            {
                string sGender = XMLManager.sGetAttribute(pSubNode, "gender");
                ItemGender iGender = ItemData.ParseItemGender(sGender);
                string sName = XMLManager.sGetAttribute(pSubNode, "name");
                int iAmount = XMLManager.iGetAttribute(pSubNode, "amount");
                ItemInfo pInfo = new ItemInfo();
                pInfo.init(sName, iAmount, iGender);
                pUpgradedDailyRewardInfos_.Add(pInfo);
            }
        }
    }

    /// <summary>
    /// Returns the grade for the first digit from 0 to 5 found anywhere in the text. For example,
    /// "VIP_3" gives eVIP_3, but "VIP_10" contains "0" and so gives eVIP_0. Null, empty or
    /// digit-free text also gives eVIP_0.
    /// </summary>
    public static VIPGrade ParseVIPGrade(string sVIP)
    {
        if (sVIP == string.Empty || sVIP == null)
            return VIPGrade.eVIP_0;
        if (sVIP.Contains("0"))
            return VIPGrade.eVIP_0;
        if (sVIP.Contains("1"))
            return VIPGrade.eVIP_1;
        if (sVIP.Contains("2"))
            return VIPGrade.eVIP_2;
        if (sVIP.Contains("3"))
            return VIPGrade.eVIP_3;
        if (sVIP.Contains("4"))
            return VIPGrade.eVIP_4;
        if (sVIP.Contains("5"))
            return VIPGrade.eVIP_5;

        return VIPGrade.eVIP_0;
    }

    /// <summary>
    /// Grade 0 lists only the inventory expansion line. Every other grade joins ten lines with
    /// newlines, with no trailing newline.
    /// </summary>
    public string getAllLine()
    {
        string sResult = string.Empty;
        if (iGrade_ == VIPGrade.eVIP_0)
        {
            sResult = getLineString(VIPEffect.eInvenExpandMax);
        }
        else
        {
            sResult = getLineString(VIPEffect.eCloth) + "\n"
            + getLineString(VIPEffect.ePotion) + "\n"
            + getLineString(VIPEffect.eDiscount) + "\n"
            + getLineString(VIPEffect.eDlvBonus) + "\n"
            + getLineString(VIPEffect.eSizeBonus) + "\n"
            + getLineString(VIPEffect.eHPRegenBonus) + "\n"
            + getLineString(VIPEffect.eEnchantRate) + "\n"
            + getLineString(VIPEffect.eNetBagGift) + "\n"
            + getLineString(VIPEffect.eInvenExpandMax) + "\n"
            + getLineString(VIPEffect.eBait);
        }

        return sResult;
    }

    public string getLineString(VIPEffect iEffect)
    {
        string sResult = string.Empty;
        switch (iEffect)
        {
            case VIPEffect.eCloth:
                sResult = GUIManager.GetText("vip_cloth");
                break;
            case VIPEffect.ePotion:
                sResult = GUIManager.GetText("vip_potion");
                break;
            case VIPEffect.eDiscount:
                // Stored fractions are shown as percentages; Abs makes a negative discount of -0.1
                // display as 10.
                sResult = GUIManager.GetText("vip_discount", string.Empty + Mathf.Abs(fClothDiscount_.fRealValue * 100));
                break;
            case VIPEffect.eDlvBonus:
                // A fraction of 0.15 is shown as 15.
                sResult = GUIManager.GetText("vip_dlv_bonus", string.Empty + fDlvBonus_.fRealValue * 100);
                break;
            case VIPEffect.eSizeBonus:
                sResult = GUIManager.GetText("vip_size_bonus", string.Empty + fSizeBonus_.fRealValue * 100);
                break;
            case VIPEffect.eHPRegenBonus:
                // Unlike the percentage lines, this shows the absolute seconds value unscaled.
                sResult = GUIManager.GetText("vip_hpregen_bonus", string.Empty + Mathf.Abs(fHPRegenSec_.fRealValue));
                break;
            case VIPEffect.eEnchantRate:
                sResult = GUIManager.GetText("vip_enchant_rate", string.Empty + fEnchantBonus_.fRealValue * 100);
                break;
            case VIPEffect.eNetBagGift:
                sResult = GUIManager.GetText("vip_net_bag_gift", string.Empty + iMaxNetGift_.iRealValue);
                break;
            case VIPEffect.eInvenExpandMax:
                sResult = GUIManager.GetText("vip_inven_expand_max", string.Empty + iInvenSlotsMax_.iRealValue);
                break;
            case VIPEffect.eBait:
                sResult = GUIManager.GetText("vip_bait");
                break;
            // Logs and returns an empty string for any effect without a case.
            default:
                Log.Print("wrong vip effects");
                break;
        }

        return sResult;
    }

    public string getNextLevelString()
    {
        string sResult;

        sResult = GUIManager.GetText("vip_next_grade");
        // Builds "<next grade text> : charged/needed RMB". The needed part concatenates the
        // iNeedCharge_ wrapper object itself, not its iRealValue.
        string sTmp = sResult +
            " : " + PlayerManager.shared.iChargedCash_.iRealValue + "/" + iNeedCharge_ +
            " " + GUIManager.GetText("RMB");

        // Only eVIP_5 replaces the progress line with the max-grade text.
        if (iGrade_ == VIPGrade.eVIP_5)
        {
            sTmp = GUIManager.GetText("vip_max_grade");
        }

        return sTmp;
    }
}

/// <summary>
/// The player's active VIP state: the loaded VIPData plus the Item objects built from it for the
/// current character.
/// </summary>
public class VIP
{
    public static int                   iMaxGrade_ = 5;
    /// <summary>
    /// Name of the stat that counts net gifts already received. It is compared against
    /// iMaxNetGift_.
    /// </summary>
    public static string                sReceivedNetGiftStat_;
    public VIPData                      data;
    public List<Item>                   pGifts_ = new List<Item>();
    public List<Item>                   pDailyRewards_ = new List<Item>();
    public List<Item>                   pUpgradedDailyRewards_ = new List<Item>();
    /// <summary>
    /// Maps an item name to its mail message key. The first key seen for a name is kept, and load
    /// never clears the map, so entries from earlier grades stay.
    /// </summary>
    public Dictionary<string, string>   pMailMsgDic_ = new Dictionary<string, string>();

    public VIP()
    {
    }

    /// <summary>
    /// The item lists are rebuilt before calcStat, so the recalculated stats see the new data and
    /// rewards.
    /// </summary>
    public void load(VIPData pD)
    {
        data = pD;
        initGifts();
        initDailyRewards();
        PlayerManager.shared.calcStat();
    }

    public void initGifts()
    {
        pGifts_.Clear();

        foreach (ItemInfo pInfo in data.pGiftInfos_)
        {
            // An item name that does not resolve gives null and is skipped.
            Item pItem = Item.InitItemWithName(pInfo.sName_);
            if (pItem == null)
                continue;

            pItem.iCount_.setValue(pInfo.iCount_);

            // eMale entries are kept only for ePoong, eFemale only for eMyoung, and eNone for
            // every character. Any other gender value is dropped.
            if (pInfo.iGender_ == ItemGender.eMale && PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong)
                pGifts_.Add(pItem);
            else if (pInfo.iGender_ == ItemGender.eFemale && PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)
                pGifts_.Add(pItem);
            else if (pInfo.iGender_ == ItemGender.eNone)
                pGifts_.Add(pItem);
        }
    }

    public void initDailyRewards()
    {
        pDailyRewards_.Clear();

        foreach (ItemInfo pInfo in data.pDailyRewardInfos_)
        {
            // As in initGifts, an unknown item name is skipped here.
            Item pItem = Item.InitItemWithName(pInfo.sName_);
            if (pItem == null)
                continue;

            pItem.iCount_.setValue(pInfo.iCount_);

            if (pInfo.iGender_ == ItemGender.eMale && PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong)
            {
                pDailyRewards_.Add(pItem);
                // Same gender filter as initGifts. Each kept entry also registers its message key
                // under the item name, if that name is not already in the map.
                if (!pMailMsgDic_.ContainsKey(pInfo.sName_))
                    pMailMsgDic_.Add(pInfo.sName_, pInfo.sMsg_);
            }
            else if (pInfo.iGender_ == ItemGender.eFemale && PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)
            {
                pDailyRewards_.Add(pItem);
                if (!pMailMsgDic_.ContainsKey(pInfo.sName_))
                    pMailMsgDic_.Add(pInfo.sName_, pInfo.sMsg_);
            }
            else if (pInfo.iGender_ == ItemGender.eNone)
            {
                pDailyRewards_.Add(pItem);
                if (!pMailMsgDic_.ContainsKey(pInfo.sName_))
                    pMailMsgDic_.Add(pInfo.sName_, pInfo.sMsg_);
            }
        }

        // Upgraded rewards are rebuilt the same way and share the same message map.
        pUpgradedDailyRewards_.Clear();

        foreach (ItemInfo pInfo in data.pUpgradedDailyRewardInfos_)
        {
            Item pItem = Item.InitItemWithName(pInfo.sName_);
            if (pItem == null)
                continue;

            pItem.iCount_.setValue(pInfo.iCount_);

            if (pInfo.iGender_ == ItemGender.eMale && PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong)
            {
                pUpgradedDailyRewards_.Add(pItem);
                if (!pMailMsgDic_.ContainsKey(pInfo.sName_))
                    pMailMsgDic_.Add(pInfo.sName_, pInfo.sMsg_);
            }
            else if (pInfo.iGender_ == ItemGender.eFemale && PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)
            {
                pUpgradedDailyRewards_.Add(pItem);
                if (!pMailMsgDic_.ContainsKey(pInfo.sName_))
                    pMailMsgDic_.Add(pInfo.sName_, pInfo.sMsg_);
            }
            else if (pInfo.iGender_ == ItemGender.eNone)
            {
                pUpgradedDailyRewards_.Add(pItem);
                if (!pMailMsgDic_.ContainsKey(pInfo.sName_))
                    pMailMsgDic_.Add(pInfo.sName_, pInfo.sMsg_);
            }
        }
    }

    /// <summary>
    /// Does nothing at the maximum grade or while charged cash is below the current grade's need.
    /// Otherwise it walks every grade whose start is at or below the charge. A grade the player has
    /// passed through is loaded and its gifts mailed. The grade that contains the charge, or the
    /// max grade, also grants upgraded rewards, shows a popup and ends the loop. Example, with
    /// grades in ascending order: at grade 1 (100 to 500), grade 2 (500 to 1000) and grade 3 (1000
    /// to 2000), a charge of 1200 loads grade 2 with gifts, then grade 3 with gifts, rewards and
    /// popup.
    /// </summary>
    public void updateGrade()
    {
        int iCharged = PlayerManager.shared.iChargedCash_.iRealValue;

        if (data.iGrade_ >= (VIPGrade)iMaxGrade_)
            return;

        if (iCharged < data.iNeedCharge_.iRealValue)
            return;

        foreach (VIPData pData in DataManager.shared.pVIPDatas_.Values)
        {
            if (pData.iCurrCharge_.iRealValue <= iCharged)
            {
                // The player's charge falls inside this grade, or this is the top grade.
                if (pData.iNeedCharge_.iRealValue > iCharged || pData.iGrade_ == (VIPGrade)iMaxGrade_)
                {
                    load(pData);

                    // V.I.P grade를 올려준다.
                    getGift();
                    // Upgraded rewards go through the shared player's VIP instance, not
                    // necessarily this one.
                    PlayerManager.shared.pVIP_.getDailyReward(true);

                    SceneManager.shared.addPopupOnMainThread(SceneID.eVIPUpgradePopup, true);
                    break;
                }
                else if (pData.iCurrCharge_.iRealValue > PlayerManager.shared.pVIP_.data.iCurrCharge_.iRealValue)
                {
                    load(pData);
                    getGift();
                }
            }
        }
    }

    public bool canGetNetGift()
    {
        // True while the received-gift count is below this grade's maximum.
        return StatManager.shared.getStatValue(VIP.sReceivedNetGiftStat_) < data.iMaxNetGift_.iRealValue;
    }

    public bool canOpenByGift(int iSlot, int iOpenedAmt)
    {
        // Compares how far the slot is past those already opened with the gifts still left.
        // Example: max 3, received 1 leaves 2; slot 5 with 4 opened gives 1 < 2, true; slot 6
        // gives 2 < 2, false.
        return iSlot - iOpenedAmt < data.iMaxNetGift_.iRealValue - StatManager.shared.getStatValue(VIP.sReceivedNetGiftStat_);
    }

    public void useNetGift()
    {
        // Adds 1 to the received-gift stat that the two checks above read.
        StatManager.shared.updateValue(VIP.sReceivedNetGiftStat_, 1, true);
    }

    public bool canExpandInven(ContentTypeDepth2 iCTD2)
    {
        // An inventory category the player lacks can never be expanded.
        if (!PlayerManager.shared.pInventory_.ContainsKey(iCTD2))
            return false;

        // True while current space is below the grade's cap, so reaching the cap exactly returns
        // false.
        if (PlayerManager.shared.pInventory_[iCTD2].iCurrSpace_ < data.iInvenSlotsMax_.iRealValue)
            return true;

        return false;
    }

    public void getGift()
    {
        // Sends one mail per gift item to the player's own member ID. The subject includes the
        // localized grade name in brackets.
        foreach (Item pItem in pGifts_)
        {
            // 선물.
            List<string> sAccounts = new List<string>();
            sAccounts.Add(PlayerManager.shared.memberID);
            MailManager.shared.addMail("90002", PlayerManager.shared.memberID, GUIManager.GetText("vip_mail_getgift", "[" + GUIManager.GetText(data.iGrade_.ToString()) + "]"), pItem.data.sName_, pItem.iCount_.iRealValue);
        }
    }

    public void getDailyReward(bool bUpgardedReward = false)
    {
        // An empty upgraded list returns before any popup is opened. An empty normal list still
        // opens the popup.
        if (bUpgardedReward)
        {
            if (pUpgradedDailyRewards_.Count <= 0)
                return;
        }

        // The reward popup is requested before items and messages are passed to
        // GetRewardPopupScene.shared.
        SceneManager.shared.addPopupOnMainThread(SceneID.eGetRewardPopup, true);

        if (bUpgardedReward)
        {
            foreach (Item pItem in pUpgradedDailyRewards_)
            {
                GetRewardPopupScene.shared.putItemList(pItem);
                // Uses the default daily-reward message unless the item has its own key in
                // pMailMsgDic_. Both forms insert the bracketed grade name.
                string sMsg = GUIManager.GetText("vip_mail_getdailyreward", "[" + GUIManager.GetText(data.iGrade_.ToString()) + "]");
                if (pMailMsgDic_.ContainsKey(pItem.data.sName_))
                    sMsg = GUIManager.GetText(pMailMsgDic_[pItem.data.sName_], "[" + GUIManager.GetText(data.iGrade_.ToString()) + "]");
                GetRewardPopupScene.shared.putMailMessage(sMsg);
            }
        }
        else
        {
            foreach (Item pItem in pDailyRewards_)
            {
                GetRewardPopupScene.shared.putItemList(pItem);
                string sMsg = GUIManager.GetText("vip_mail_getdailyreward", "[" + GUIManager.GetText(data.iGrade_.ToString()) + "]");
                if (pMailMsgDic_.ContainsKey(pItem.data.sName_))
                    sMsg = GUIManager.GetText(pMailMsgDic_[pItem.data.sName_], "[" + GUIManager.GetText(data.iGrade_.ToString()) + "]");
                GetRewardPopupScene.shared.putMailMessage(sMsg);
            }
        }

        // Sends the collected items and messages only after every item has been queued, then
        // records one daily-reward stat.
        GetRewardPopupScene.shared.getItemMultiMailMsg();
        StatManager.shared.sendStatInfo("vip_daily_reward", 1);
    }

    /// <summary>
    /// Returns 1 at or above the max grade. Otherwise it returns the charge divided by this grade's
    /// need, clamped to 0..1. Example: 250 of 500 gives 0.5 and 700 of 500 gives 1. Only the loaded
    /// data's need is used, not data for iGrade.
    /// </summary>
    public float getNomalizedVIP(int iGrade, int iVIP)
    {
        if (iGrade >= iMaxGrade_)
            return 1;
        return Mathf.Clamp01((float)iVIP / (float)data.iNeedCharge_.iRealValue);
    }
}
