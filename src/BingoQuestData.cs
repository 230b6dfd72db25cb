/*
 * Describes one bingo quest. init reads the XML attributes and builds a single challenge,
 * initChallenge rewrites that challenge's kind into an encoded target string, and initText turns
 * the kind into display text. The kind string is what BingoQuestManager saves and reads back, so
 * initChallenge's format and the manager's parsing must agree. initText reads only the first
 * challenge, so init has to run first.
 */
using UnityEngine;
using System.Xml;

public class BingoQuestData : QuestData
{
    public string sName_;
    public string sKind_;
    public string sText_;
    public FishSize iFishSize_;
    public FishGrade iFishGrade_;
    public string sFishName_;
    public ItemGrade iItemGrade_;
    public ContentTypeDepth3 iItemKind_ = ContentTypeDepth3.eBait;
    public string sItemName_ = string.Empty;
    public int iAmount_;
    public int iDifficulty_;
    public bool bIsSpecific_;
    public string sStat_ ;

    public BingoQuestData()
    {

    }

    public override void init(XmlNode pN)
    {
        base.init(pN);
        // Set after base.init, so bingo quests always count as daily.
        bIsDailyQuest_ = true;

        // When quest_id is present it replaces the id set by base.init, and the stat name below is
        // built from the final id; for example, id 12 gives queststate_quest12.
        if(pN.Attributes["quest_id"] != null)
            iID_ = XMLManager.iGetAttribute(pN, "quest_id", 1);

        sStat_ = "queststate_quest" + iID_;
        sName_ = XMLManager.sGetAttribute(pN, "name", null);
        sKind_ = XMLManager.sGetAttribute(pN, "kind", null);
        iFishSize_ = FishData.ParseFishSize(XMLManager.sGetAttribute(pN, "fishsize", null));
        iFishGrade_ = FishData.ParseFishGrade(XMLManager.sGetAttribute(pN, "fishgrade", null));
        iAmount_ = XMLManager.iGetAttribute(pN, "amount", 0);
        iDifficulty_ = XMLManager.iGetAttribute(pN, "difficulty", 0);
        bIsSpecific_ = XMLManager.bGetAttribute(pN, "specific", false);

        iItemGrade_ = ItemData.ParseItemGrade(XMLManager.sGetAttribute(pN, "itemgrade", null));
        iItemKind_ = Content.ParseContentType(XMLManager.sGetAttribute(pN, "itemkind", null));

        // Two attribute spellings are accepted and itemname wins. With neither present the name
        // stays empty, which initChallenge and initText treat like none.
        if (pN.Attributes["itemname"] != null)
        {
            sItemName_ = XMLManager.sGetAttribute(pN, "itemname", null);
        }
        else
        {
            sItemName_ = XMLManager.sGetAttribute(pN, "item_name", string.Empty);
        }

        // The challenge list is cleared first, so running init again never leaves more than one
        // challenge.
        pChallenge_.Clear();
        Challenge pChall = new Challenge();
        pChall.init(1, sName_, iAmount_, sKind_);
        pChallenge_.Add(pChall);
    }

    /// <summary>
    /// Resets every challenge from the quest fields, then encodes the target in the kind. Fish
    /// kinds end in the size enum value plus one: a size whose value is 2 gives fishget_..._3, and
    /// a non-specific quest with grade eNone becomes just fishget_3. Item kinds prefer an explicit
    /// item name, then kind plus grade when specific, then kind alone.
    /// </summary>
    public void initChallenge()
    {
        foreach (Challenge pChall in pChallenge_)
        {
            pChall.init(1, sName_, iAmount_, sKind_);

            if (pChall.data.sKind_.Contains("fishget"))
            {
                if (bIsSpecific_)
                {
                    // A specific fish quest picks its fish from the grade here, so sFishName_ is
                    // only set after initChallenge or after the manager reads it back from saved
                    // kinds.
                    sFishName_ = FishManager.getFishByGradeAndPlace(iFishGrade_).sName_;
                    pChall.data.sKind_ = "fishget_" + sFishName_ + "_" + (((int)iFishSize_) + 1);
                }
                else
                {
                    if (iFishGrade_ != FishGrade.eNone)
                        pChall.data.sKind_ = "fishget_" + iFishGrade_.ToString() + "_" + (((int)iFishSize_) + 1);
                    else
                        pChall.data.sKind_ = "fishget_" + (((int)iFishSize_) + 1);
                }
            }
            else if(pChall.data.sKind_.Contains("itembuy"))
            {
                if (sItemName_ != string.Empty && sItemName_ != "none")
                {
                    pChall.data.sKind_ = "itembuy_" + sItemName_;
                }
                else if (bIsSpecific_)
                {
                    pChall.data.sKind_ = "itembuy_" + iItemKind_.ToString() + "_" + iItemGrade_.ToString();
                }
                else
				{
                    pChall.data.sKind_ = "itembuy_" + iItemKind_.ToString();
				}
            }
        }

        initText();
    }

    /// <summary>
    /// Chooses a text key from the first challenge's kind and the quest's specific, grade and size
    /// fields. Order matters because each check is a substring test. A kind matching none of the
    /// tests leaves sText_ unchanged.
    /// </summary>
    public void initText()
    {
        if (pChallenge_[0].data.sKind_.Contains("fishget"))
        {
            if (bIsSpecific_)
            {
                // With a specific fish, a size other than eAll adds the size text as a second
                // argument. The fish name sits between the grade's cFishGradeW entry and cEnd.
                if (iFishSize_ != FishSize.eAll)
                {
                    sText_ = GUIManager.GetText("bq_fishget_all_specific", GUIManager.cFishGradeW[iFishGrade_] + GUIManager.GetText(sFishName_) + GUIManager.cEnd, GUIManager.GetText(iFishSize_.ToString()));
                }
                else
                {
                    sText_ = GUIManager.GetText("bq_fishget_kind_specific", GUIManager.cFishGradeW[iFishGrade_] + GUIManager.GetText(sFishName_) + GUIManager.cEnd);
                }
            }
            else
            {
                if (iFishGrade_ != FishGrade.eNone)
                {
                    if (iFishSize_ != FishSize.eAll)
                    {
                        sText_ = GUIManager.GetText("bq_fishget_grade_size_specific", GUIManager.GetText(iFishSize_.ToString()), GUIManager.cFishGradeW[iFishGrade_] + GUIManager.GetText("fishgrade_" + iFishGrade_.ToString()) + GUIManager.cEnd);
                    }
                    else
                    {
                        sText_ = GUIManager.GetText("bq_fishget_grade_specific", GUIManager.GetText("fishgrade_" + iFishGrade_.ToString()));
                    }
                }
                else
                {
                    if (iFishSize_ != FishSize.eAll)
                    {
                        sText_ = GUIManager.GetText("bq_fishget_size_specific", GUIManager.GetText(iFishSize_.ToString()));
                    }
                    else
                    {
                        sText_ = GUIManager.GetText("bq_fishget");
                    }
                }
            }
        }
        else if (pChallenge_[0].data.sKind_.Contains("fishdelivery"))
        {
            sText_ = GUIManager.GetText("bq_fishdelivery");
        }
        else if (pChallenge_[0].data.sKind_.Contains("releasebuff"))
        {
            sText_ = GUIManager.GetText("bq_fishrelease");
        }
        else if (pChallenge_[0].data.sKind_.Contains("itembuy"))
        {
            // Uses the same three-way item choice as initChallenge, so the text matches the
            // encoded kind.
            if (sItemName_ != "none" && sItemName_ != string.Empty)
            {
                sText_ = GUIManager.GetText("bq_itembuy", GUIManager.GetText(sItemName_));
            }
            else if (bIsSpecific_)
            {
                sText_ = GUIManager.GetText("bq_itembuy_grade_specific", GUIManager.GetText("grade_"+iItemGrade_.ToString()), GUIManager.GetText(iItemKind_.ToString()));
            }
            else
            {
                sText_ = GUIManager.GetText("bq_itembuy", GUIManager.GetText(iItemKind_.ToString()));
            }
        }
        else if (pChallenge_[0].data.sKind_.Contains("vending_count"))
        {
            sText_ = GUIManager.GetText("bq_vending");
        }
        else if (pChallenge_[0].data.sKind_.Contains("fishing_count"))
        {
            sText_ = GUIManager.GetText("bq_fishing");
        }
    }
}
