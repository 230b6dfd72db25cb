/*
 * Describes a hard mode quest, built like a bingo quest but limited to fish catching. init reads
 * the quest, area and text fields and builds one challenge, and initChallenge encodes the fish
 * target into the challenge kind. initText then writes the display text into that challenge rather
 * than into the quest. HardmodeQuest wraps the data in the base quest's data slot.
 */
using UnityEngine;
using System.Xml;

public class HardmodeQuestData : QuestData
{
    public string sName_;
    public string sKind_;
    public string sText_;
    public string sFishingText_;
    public FishSize iFishSize_;
    public FishGrade iFishGrade_;
    public string sFishName_;
    public int iAmount_;
    public int iGroup_;
    public bool bIsSpecific_;
    public string sStat_;

    public HardmodeQuestData()
    {

    }

    public override void init(XmlNode pN)
    {
        base.init(pN);

        // quest_id overrides the id from base.init, and the stat name is built from the result; id
        // 4 gives queststate_quest4.
        if (pN.Attributes["quest_id"] != null)
            iID_ = XMLManager.iGetAttribute(pN, "quest_id", 1);

        sStat_ = "queststate_quest" + iID_;
        sName_ = XMLManager.sGetAttribute(pN, "name", null);
        sTitle_ = sName_;
        sKind_ = XMLManager.sGetAttribute(pN, "kind", null);
        iFishSize_ = FishData.ParseFishSize(XMLManager.sGetAttribute(pN, "fishsize", null));
        iFishGrade_ = FishData.ParseFishGrade(XMLManager.sGetAttribute(pN, "fishgrade", null));
        iAmount_ = XMLManager.iGetAttribute(pN, "amount", 0);
        iGroup_ = XMLManager.iGetAttribute(pN, "group", 0);
        bIsSpecific_ = XMLManager.bGetAttribute(pN, "specific", false);

        iAreaLevel_ = AreaData.ParseAreaLevel(XMLManager.sGetAttribute(pN, "arealevel", null));
        iAreaKind_ = AreaData.ParseAreaKind(XMLManager.sGetAttribute(pN, "marea", null));
        sFishingText_ = XMLManager.sGetAttribute(pN, "fishing_area_text", null);
        // Marked daily after base.init, so this setting always wins.
        bIsDailyQuest_ = true;

        pChallenge_.Clear();
        Challenge pChall = new Challenge();
        pChall.init(1, sName_, iAmount_, sKind_);
        pChallenge_.Add(pChall);

        // Replaced with a new one-entry list on every init, so running init again never stacks
        // dialogs.
        pDialogStart_ = new System.Collections.Generic.List<string>();
        pDialogStart_.Add(XMLManager.sGetAttribute(pN, "dialog", null));
    }

    /// <summary>
    /// Resets the challenge from the quest fields. For fish kinds it then appends the target: the
    /// chosen fish or grade, then the size enum value plus one, so size value 0 gives a _1 suffix.
    /// Kinds without fishget keep the XML kind unchanged.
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
                    // Specific quests pick their fish from the grade here, so sFishName_ is unset
                    // before this runs and initText must follow it.
                    sFishName_ = FishManager.getFishByGradeAndPlace(iFishGrade_).sName_;
                    pChall.data.sKind_ = "fishget_" + sFishName_ + "_" + (((int)iFishSize_) + 1);
                }
                else
                {
                    if (iFishGrade_ != FishGrade.eNone)
                    {
                        pChall.data.sKind_ = "fishget_" + iFishGrade_.ToString() + "_" + (((int)iFishSize_) + 1);
                    }
                    else
                    {
                        pChall.data.sKind_ = "fishget_" + (((int)iFishSize_) + 1);
                    }
                }
            }
        }

        initText();
    }

    /// <summary>
    /// Only fish kinds get text here. Other kinds keep the challenge text set by init, which is the
    /// quest name.
    /// </summary>
    public void initText()
    {
        if (pChallenge_[0].data.sKind_.Contains("fishget"))
        {
            if (bIsSpecific_)
            {
                // A specific fish with a size other than eAll adds the size text. The fish name
                // sits between the grade's cFishGradeW entry and cEnd.
                if (iFishSize_ != FishSize.eAll)
                {
                    pChallenge_[0].data.sText_ = GUIManager.GetText("hm_fishget_all_specific", GUIManager.cFishGradeW[iFishGrade_] + GUIManager.GetText(sFishName_) 
                        + GUIManager.cEnd, GUIManager.GetText(iFishSize_.ToString()));
                }
                else
                {
                    pChallenge_[0].data.sText_ = GUIManager.GetText("hm_fishget_kind_specific", GUIManager.cFishGradeW[iFishGrade_] + GUIManager.GetText(sFishName_)
                        + GUIManager.cEnd);
                }
            }
            else
            {
                // Without a specific fish, the key is chosen from whether a grade and a size are
                // set, giving four cases in all.
                if (iFishGrade_ != FishGrade.eNone)
                {
                    if (iFishSize_ != FishSize.eAll)
                    {
                        pChallenge_[0].data.sText_ = GUIManager.GetText("hm_fishget_grade_size_specific", GUIManager.GetText(iFishSize_.ToString()), GUIManager.cFishGradeW[iFishGrade_] 
                            + GUIManager.GetText("fishgrade_" + iFishGrade_.ToString()) + GUIManager.cEnd);
                    }
                    else
                    {
                        pChallenge_[0].data.sText_ = GUIManager.GetText("hm_fishget_grade_specific", GUIManager.GetText("fishgrade_" + iFishGrade_.ToString()));
                    }
                }
                else
                {
                    if (iFishSize_ != FishSize.eAll)
                    {
                        pChallenge_[0].data.sText_ = GUIManager.GetText("hm_fishget_size_specific", GUIManager.GetText(iFishSize_.ToString()));
                    }
                    else
                    {
                        pChallenge_[0].data.sText_ = GUIManager.GetText("hm_fishget");
                    }
                }
            }
        }
    }
}

public class HardmodeQuest : Quest
{
    public HardmodeQuest(int iID = 0)
    {
        isCompleted_ = false;
        isAvailable_ = false;
    }

    public HardmodeQuestData data
    {
        get { return (HardmodeQuestData)pQuestData_; }
        set { pQuestData_ = value; }
    }

    /// <summary>
    /// The outer id comes from the id attribute, while the data id may be replaced by quest_id.
    /// </summary>
    public void init(XmlNode pN)
    {
        iID_ = XMLManager.iGetAttribute(pN, "id", 0);

        isCompleted_ = false;
        isAvailable_ = false;

        data = new HardmodeQuestData();
        data.init(pN);
    }
}
