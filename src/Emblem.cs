/*
 * Holds one emblem's definition and its per-fish-size stat bonuses parsed from XML, and reads or
 * writes its equip state through StatManager. init fills nine parallel dictionaries keyed by fish
 * size, and getAdvString turns the entries for one size into a display line. opened,
 * haveEquippedEmblem and isNewEmblem share the stat key that getEquipStat builds from the name and
 * size. pDicEmblemNew_ is a separate in-memory flag, set by getNewEmblem and cleared by
 * confirmNewEmblem.
 */
using System.Collections.Generic;

public class Emblem
{
    public int iID_;
    public bool bShowEmblem_;
    public AreaKind iKind_;
    public string sName_;
    public string sNameForBook_;
    public string sAreaName_;
    public Dictionary<FishSize, PFloat> fBonusStr_ = new Dictionary<FishSize, PFloat>();
    public Dictionary<FishSize, PFloat> fBonusAgi_ = new Dictionary<FishSize, PFloat>();
    public Dictionary<FishSize, PFloat> fBonusLuck_ = new Dictionary<FishSize, PFloat>();
    public Dictionary<FishSize, PFloat> fBonusTime_ = new Dictionary<FishSize, PFloat>();
    public Dictionary<FishSize, PFloat> fBonusCritical_ = new Dictionary<FishSize, PFloat>();
    public Dictionary<FishSize, PFloat> fBonusRelease_ = new Dictionary<FishSize, PFloat>();
    public Dictionary<FishSize, PFloat> fRegenBonus_ = new Dictionary<FishSize, PFloat>();
    public Dictionary<FishSize, PFloat> fGoldBonus_ = new Dictionary<FishSize, PFloat>();
    public Dictionary<FishSize, PFloat> fExpBonus_ = new Dictionary<FishSize, PFloat>();

    public Dictionary<FishSize, bool> pDicEmblemNew_ = new Dictionary<FishSize, bool>();

    public void init(System.Xml.XmlNode pN)
    {
        bShowEmblem_ = XMLManager.bGetAttribute(pN, "showemblem", true);
        iKind_ = AreaData.ParseAreaKind(XMLManager.sGetAttribute(pN, "kind", null));
        iID_ = XMLManager.iGetAttribute(pN, "id", 0);
        sName_ = XMLManager.sGetAttribute(pN, "name", null);
        sAreaName_ = XMLManager.sGetAttribute(pN, "area", null);
        // A localized name of 4 or 5 characters breaks after the second character, and one of 6
        // characters breaks after the third. For example, ABCDE becomes AB, newline, CDE, and
        // ABCDEF becomes ABC, newline, DEF. Names of any other length are left as they are.
        sNameForBook_ = GUIManager.GetText(sName_);

        if (sNameForBook_.Length == 4 || sNameForBook_.Length == 5)
        {
            sNameForBook_ = sNameForBook_.Substring(0, 2) + "\n" + sNameForBook_.Substring(2, sNameForBook_.Length - 2);
        }
        else if (sNameForBook_.Length == 6)
        {
            sNameForBook_ = sNameForBook_.Substring(0, 3) + "\n" + sNameForBook_.Substring(3, sNameForBook_.Length - 3);
        }

        FishSize iSize = FishSize.eNormal;

        // Without an emblem_bonus element, every bonus dictionary stays empty and getAdvString
        // returns an empty string for any size.
        if (pN["emblem_bonus"] != null)
        {
            foreach (System.Xml.XmlNode pIN in pN["emblem_bonus"])
            {
                // A missing size attribute reads as 0 and is cast to FishSize. Each child adds to
                // all nine dictionaries with Add, so two children with the same size throw.
                iSize = (FishSize)XMLManager.iGetAttribute(pIN, "size", 0);

                PFloat pStr = new PFloat("bonusstr", XMLManager.fGetAttribute(pIN, "str", 0f), false);
                pStr.randRefreshCount();

                PFloat pAgi = new PFloat("bonusagi", XMLManager.fGetAttribute(pIN, "agi", 0f), false);
                pAgi.randRefreshCount();

                PFloat pLuck = new PFloat("bonusluck", XMLManager.fGetAttribute(pIN, "luck", 0f), false);
                pLuck.randRefreshCount();

                PFloat pTime = new PFloat("bonustime", XMLManager.fGetAttribute(pIN, "time", 0f), false);
                pTime.randRefreshCount();

                PFloat pCritical = new PFloat("bonuscritical", XMLManager.fGetAttribute(pIN, "critical", 0f), false);
                pCritical.randRefreshCount();

                PFloat pRelease = new PFloat("releasebuff", XMLManager.fGetAttribute(pIN, "releasebuff", 0f), false);
                pRelease.randRefreshCount();

                PFloat pRegenBonus = new PFloat("regenbonus", XMLManager.fGetAttribute(pIN, "regenbonus", 0f), false);
                pRegenBonus.randRefreshCount();

                PFloat pGoldBonus = new PFloat("goldbonus", XMLManager.fGetAttribute(pIN, "goldbonus", 0f), false);
                pGoldBonus.randRefreshCount();

                PFloat pExpBonus = new PFloat("expbonus", XMLManager.fGetAttribute(pIN, "expbonus", 0f), false);
                pExpBonus.randRefreshCount();

                fBonusStr_.Add(iSize, pStr);
                fBonusAgi_.Add(iSize, pAgi);
                fBonusLuck_.Add(iSize, pLuck);
                fBonusTime_.Add(iSize, pTime);
                fBonusCritical_.Add(iSize, pCritical);
                fBonusRelease_.Add(iSize, pRelease);
                fRegenBonus_.Add(iSize, pRegenBonus);
                fGoldBonus_.Add(iSize, pGoldBonus);
                fExpBonus_.Add(iSize, pExpBonus);
            }
        }
    }

    public void getNewEmblem(FishSize iSize)
    {
        // The indexer adds the key if it is absent, so these flags need no prior setup.
        pDicEmblemNew_[iSize] = true;
    }

    public void confirmNewEmblem(FishSize iSize)
    {
        pDicEmblemNew_[iSize] = false;
    }

    /// <summary>
    /// Each bonus with a positive view value adds its localized label, a plus sign and its value,
    /// followed by a space. Luck, critical, gold and experience also get a percent sign. Gold and
    /// experience print fRealValue, and regen is formatted through its own text key. Missing sizes
    /// are skipped, and the result keeps a trailing space.
    /// </summary>
    public string getAdvString(FishSize iSize)
    {
        string pAdv = string.Empty;

        if (fBonusStr_.ContainsKey(iSize) && fBonusStr_[iSize].fViewValue > 0)
        {
            pAdv += GUIManager.GetText("text_strength") + "+" + fBonusStr_[iSize].ToString() + " ";
        }

        if (fBonusAgi_.ContainsKey(iSize) && fBonusAgi_[iSize].fViewValue > 0)
        {
            pAdv += GUIManager.GetText("text_agi") + "+" + fBonusAgi_[iSize].ToString() + " ";
        }

        if (fBonusLuck_.ContainsKey(iSize) && fBonusLuck_[iSize].fViewValue > 0)
        {
            pAdv += GUIManager.GetText("text_luck") + "+" + fBonusLuck_[iSize].ToString() + "% ";
        }

        if (fBonusTime_.ContainsKey(iSize) && fBonusTime_[iSize].fViewValue > 0)
        {
            pAdv += GUIManager.GetText("text_fightingtime") + "+" + fBonusTime_[iSize].ToString() + " ";
        }

        if (fBonusRelease_.ContainsKey(iSize) && fBonusRelease_[iSize].fViewValue > 0)
        {
            pAdv += GUIManager.GetText("text_releasebonus") + "+" + fBonusRelease_[iSize].ToString() + " ";
        }

        if (fRegenBonus_.ContainsKey(iSize) && fRegenBonus_[iSize].fViewValue > 0)
        {
            pAdv += GUIManager.GetText("vip_hpregen_bonus", fRegenBonus_[iSize].ToString()) + " ";
        }

        if (fGoldBonus_.ContainsKey(iSize) && fGoldBonus_[iSize].fViewValue > 0)
        {
            pAdv += GUIManager.GetText("gold_bonus") + "+" + fGoldBonus_[iSize].fRealValue + "% ";
        }

        if (fExpBonus_.ContainsKey(iSize) && fExpBonus_[iSize].fViewValue > 0)
        {
            pAdv += GUIManager.GetText("exp_bonus") + "+" + fExpBonus_[iSize].fRealValue + "% ";
        }

        if (fBonusCritical_.ContainsKey(iSize) && fBonusCritical_[iSize].fViewValue > 0)
        {
            pAdv += GUIManager.GetText("text_shop_critical") + "+" + fBonusCritical_[iSize].ToString() + "% ";
        }

        return pAdv;
    }

    public void opened(FishSize iSize)
    {
        // Writes 1 to the equip stat for every numeric FishSize value from 0 up to the given size.
        // For a size whose value is 2, the stats for 0, 1 and 2 are all set.
        for (int i = 0; i <= (int)iSize; i++)
        {
            StatManager.shared.updateValue(getEquipStat(this.sName_, (FishSize)i), 1, true);
        }

        FishbookManager.shared.refreshData();
    }

    /// <summary>
    /// Only a stat value of exactly 1 counts as equipped; 0 or any other value reads as not
    /// equipped.
    /// </summary>
    public bool haveEquippedEmblem(FishSize iSize)
    {
        // 장착여부
        if (StatManager.shared.getStatValue(getEquipStat(this.sName_, iSize)) == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A size is new when its equip stat is not 1 and FishbookManager reports the emblem as
    /// equippable at that size; pDicEmblemNew_ plays no part here.
    /// </summary>
    public bool isNewEmblem(FishSize iSize)
    {
        // 장착되지 않았으며 장착가능
        if (!haveEquippedEmblem(iSize) && FishbookManager.shared.canEquipEmblem(this, iSize))
        {
            return true;
        }

        return false;
    }

    public string getEquipStat(string sName, FishSize iSize)
    {
        return "equip_emblem_" + sName + "_" + iSize.ToString();
    }
}
