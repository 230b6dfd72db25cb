/*
 * Keeps the single quest state for the game and lives across scene loads. initQuest builds the
 * main quests, daily areas and achievements from the quest XML, and builds the bingo and hard-mode
 * sets when their flags allow it. Saved stats then restore each quest's state and challenge counts
 * through the init*State and initQuestChallanges methods. At run time, SendInfo sends each game
 * action into the challenge counters. The set* methods move quests through available, received and
 * completed, writing each state to StatManager. checkClearedQuest refreshes the reward alert
 * flags, and the drawArrow methods draw animated tutorial arrows from OnGUI code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

[System.Serializable]
public class QuestManager :  MonoBehaviour
{
    // reward alert
    public bool bExistBingoReward_; // reward alert for bingo
    public bool bExistAchievementReward_; // reward alert for achievement
    public bool bExistMainReward_; // reward alert for main
    /// <summary>
    /// Set by checkClearedQuest whenever any of the alerts above, or a hard-mode quest with an
    /// ungot reward, is found; the per-kind flags alone do not cover hard mode.
    /// </summary>
    public bool bIsExistQuestReward_; // reward alert for all quest
    /// <summary>
    /// True while at least one non-daily main quest is available but neither received nor
    /// completed; kept by checkNewQuest.
    /// </summary>
    public bool bIsExistNewQuest_;

    public BingoQuestManager pBingo_;
    public HardmodeQuestManager pHardmode_;

    // quest variable
    public Dictionary<int, Quest> pQuests_ = new Dictionary<int, Quest>();
    public Dictionary<int, DailyArea> pDailyArea_ = new Dictionary<int, DailyArea>();
    public Dictionary<int, Achievement> pAchievements_ = new Dictionary<int, Achievement>();

    // bingo quest variable
    public static bool bIsActivating_; // flag of opening quest info popup

    // bingo quest reset schedule
    public PInt iBingoCash_ = new PInt("bingo_reset_cash", 5);

    // bingo quest info popup  variable
    Texture2D pArrow_;
    /// <summary>
    /// Each arrow texture is a horizontal strip of four animation frames, sampled a quarter-width
    /// at a time by the draw methods.
    /// </summary>
    Texture2D pArrowD_;
    Texture2D pArrowR_;
    Texture2D pArrowL_;
    /// <summary>
    /// Offsets from the upper-left anchor; the draw methods move them onto the target rect with
    /// MoveRect.
    /// </summary>
    Rect rArrow_;
    Rect rArrowD_;
    Rect rArrowR_;
    Rect rArrowL_;
    /// <summary>
    /// Number of finished bingo lines, recomputed from zero by detectCompletedBingo.
    /// </summary>
    public int iCompletedBingos_;

    /// <summary>
    /// Cache of every challenge kind used by the loaded quests, built lazily by checkQuestStat and
    /// emptied by clearManager.
    /// </summary>
    public List<string> pQuestStats_ = new List<string>();

    // Singletiton
    public static QuestManager shared;
    private void Awake()
    {
        // The first instance becomes the shared one and survives scene changes; any later copy is
        // destroyed at once and returns before touching settings.
        if (shared == null)
        {
            shared = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        // Turns off Unity's OnGUI layout pass for this component.
        useGUILayout = false;
    }

    // Use this for initialization
    void Start()
    {
        // Both resources must load as Texture2D; the cast throws if another type comes back.
        pArrow_ = (Texture2D)DataManager.GetResource("GUI/Tutorial/arrow_100x140", typeof(Texture2D));
        pArrowD_ = (Texture2D)DataManager.GetResource("GUI/Tutorial/arrow_d_100x140", typeof(Texture2D));

        pArrowR_ = (Texture2D)DataManager.GetResource("GUI/Tutorial/arrow_r_84x60", typeof(Texture2D));
        pArrowL_ = (Texture2D)DataManager.GetResource("GUI/Tutorial/arrow_l_84x60", typeof(Texture2D));

        rArrow_ = GUIManager.GetRectAResize(-50, -120, 100, 140, Anchor.eUL);
        rArrowD_ = GUIManager.GetRectAResize(-50, -20, 100, 140, Anchor.eUL);

        rArrowR_ = GUIManager.GetRectAResize(-10, -30, 84, 60, Anchor.eUL);
        rArrowL_ = GUIManager.GetRectAResize(-50, -30, 84, 60, Anchor.eUL);

        // Created here, not in initQuest, so pBingo_ exists even when bingo quests are off;
        // getQuestCountOfArea reads it without checking the flag.
        pBingo_ = new BingoQuestManager();
    }

    // Initailize quest data from doc. xml
    public void initQuest(XmlDocument pDoc)
    {
        Log.Print("init quest...");
        // The Quests section is required; the loop below reads it with no null check.
        XmlNode pQuestData = pDoc["J9CPMW_QUEST"]["Quests"];

        // initilize the current quest
        pQuests_.Clear();
        // Each child node becomes a QuestData and then a Quest under the same ID; a repeated ID
        // makes Dictionary.Add throw ArgumentException.
        foreach (XmlNode pQData in pQuestData)
        {
            QuestData pData = new QuestData();
            pData.init(pQData);

            Quest pQ = new Quest();
            pQ.init(pData.iID_);
            pQ.setQuest(pData);

            pQuests_.Add(pData.iID_, pQ);
        }

        XmlNode pDayData = pDoc["J9CPMW_QUEST"]["DailyArea"]; // daily area (public)
        // DailyArea and Achievements are optional; when a section is absent, its dictionary keeps
        // whatever an earlier call loaded.
        if (pDayData != null)
        {
            pDailyArea_.Clear();
            foreach (XmlNode pDArea in pDayData)
            {
                DailyArea pAreaData = new DailyArea();
                pAreaData.init(pDArea);
                pDailyArea_.Add(pAreaData.iLevel_, pAreaData);
            }
        }

        XmlNode pAchievementData = pDoc["J9CPMW_QUEST"]["Achievements"]; // achievements
        if (pAchievementData != null)
        {
            pAchievements_.Clear();
            foreach (XmlNode pAData in pAchievementData)
            {
                Achievement pAchievement = new Achievement();
                pAchievement.init(pAData);

                pAchievements_.Add(pAchievement.data.iID_, pAchievement);
            }
        }

        // Only ever turns the bingo flag on; if the section is missing, an earlier true value
        // stays in effect.
        if (pDoc["J9CPMW_QUEST"]["BingoQuests"] != null &&
            XMLManager.bGetAttribute(pDoc["J9CPMW_QUEST"]["BingoQuests"], "available", false))
        {
            DataManager.bBingoQuestAvailable_ = true;
        }

        if (DataManager.bBingoQuestAvailable_) // for bingo daily event & normal event
        {
            // get bingo landmark data
            pBingo_.init(pDoc["J9CPMW_QUEST"]);
            // The refresh count is randomized first, then the price is replaced from the XML when
            // the BingoQuests node exists.
            iBingoCash_.randRefreshCount();

            XmlNode pBingoData = pDoc["J9CPMW_QUEST"]["BingoQuests"];
            if (pBingoData != null)
            {
                iBingoCash_.setValue(XMLManager.iGetAttribute(pBingoData, "resetprice", 5));
            }
        }

        // hard mode quests (remove hard quest version : v64.2)
        pHardmode_ = new HardmodeQuestManager();
        // pHardmode_ is always replaced with a fresh manager, but it is filled only when the
        // global hard-mode flag is set at this point.
        if (pDoc["J9CPMW_QUEST"]["HardmodeQuests"] != null)
        {
            if (XMLManager.bGetAttribute(pDoc["J9CPMW_QUEST"]["HardmodeQuests"], "available", false))
            {
                DataManager.bHardmodeQuestAvailable_ = false;
            }
        }
            

        if (DataManager.bHardmodeQuestAvailable_) // for daily quest (current: hard mode)
        {
            // get hard mode quest data
            pHardmode_.init(pDoc["J9CPMW_QUEST"]);
        }
    }

    // Initailize achievement from stat data
    public void initAchievement()
    {
        // Runs after initQuest and after stats are loaded, since each achievement reads its
        // progress from stats before its rewards are built.
        foreach (Achievement ach in shared.pAchievements_.Values)
        {
            ach.loadDataFromStat();
            ach.data.pAchieveReward_.initRewards();
        }
    }

    // Clear quests - when a user switch the char
    public static void ClearManager()
    {
        // Does nothing when no instance exists yet, so it can be called before the manager is
        // created.
        if (shared != null)
        {
            shared.clearManager();
        }
    }

    private void clearManager()
    {
        // Only the overall and new-quest flags are reset here; daily areas, achievements, bingo
        // data and the per-kind reward flags are kept.
        bIsExistQuestReward_ = false;
        bIsExistNewQuest_ = false;

        pQuests_.Clear();

        pQuestStats_.Clear();
    }

    /// <summary>
    /// Appends without clearing, so kinds repeat when several challenges share one; calling it
    /// twice doubles entries but does not change Contains results.
    /// </summary>
    public void collectQuestStat()
    {
        foreach (Quest quest in pQuests_.Values)
        {
            foreach (Challenge c in quest.data.pChallenge_)
            {
                pQuestStats_.Add(c.data.sKind_);
            }
        }
        
        if (DataManager.bBingoQuestAvailable_)
        {
            foreach (BingoQuest quest in pBingo_.pQuestDatas_.Values)
            {
                foreach (Challenge c in quest.data.pChallenge_)
                {
                    pQuestStats_.Add(c.data.sKind_);
                }
            }
        }
        
        if (DataManager.bHardmodeQuestAvailable_)
        {
            foreach (HardmodeQuest quest in pHardmode_.pQuestDatas_.Values)
            {
                foreach (Challenge c in quest.data.pChallenge_)
                {
                    pQuestStats_.Add(c.data.sKind_);
                }
            }
        }
    }

    public bool checkQuestStat(string sStat)
    {
        // An empty list is the signal to build it; if no challenges exist at all, it is rebuilt on
        // every query and stays empty.
        if (pQuestStats_.Count == 0)
        {
            collectQuestStat(); 
        }
        
        return pQuestStats_.Contains(sStat);
    }

    // Update is called once per frame
    void Update()
    {
    }

    // Receiving a quest function
    public void ReceiveQuest(int iQuestID)
    {
        // Refreshes availability first, so a quest whose prerequisites were just met can be
        // received in the same call.
        CheckAvailable();

        // reject if there is no available quest
        if (pQuests_[iQuestID].isReceived_)
        {
            Log.Print("the quest is already received");
            return;
        }

        // reject where the state is un-available
        if (pQuests_[iQuestID].isAvailable_ == false)
        {
            Log.Print("the quest is un-available");
            return;
        }

        // reject where the state is already clear
        if (pQuests_[iQuestID].isCompleted_ == true)
        {
            Log.Print("the quest is already completed");
            return;
        }

        // Always true after the check above; the quest becomes received and its state stat is
        // written as 2.
        if (pQuests_[iQuestID].isCompleted_ == false)
        {
            setQuestReceived(pQuests_[iQuestID]);
            Log.Print("Received Quest = " + iQuestID);
        }
    }

    // Sending a quest function
    public void SendInfo(string sActionID, int iValue)
    {
        // Level-ups only move main quests whose first challenge is of kind "levelup"; bingo and
        // achievements never see this action.
        if (sActionID == "levelup")
        {
            foreach (int iID in pQuests_.Keys)
            {
                // Completed quests and quests not yet available are skipped; received quests are
                // still available, so they are updated.
                if (pQuests_[iID].isCompleted_ == false && pQuests_[iID].isAvailable_)
                {
                    if (pQuests_[iID].data.pChallenge_[0].data.sKind_ == "levelup")
                    {
                        CountLevelChecker(pQuests_[iID], sActionID, iValue);
                    }
                }
            }
        }
        else
        {
            foreach (int iID in pQuests_.Keys)
            {
                if (pQuests_[iID].isCompleted_ == false && pQuests_[iID].isAvailable_)
                {
                    updateQuestChallenge(pQuests_[iID], sActionID, iValue);
                }
            }

            if (DataManager.bBingoQuestAvailable_)
            {
                // Fish catches count toward bingo only outside the bingo manager's excluded areas;
                // other actions count everywhere.
                if (!sActionID.Contains("fishget") ||
                    sActionID.Contains("fishget") && !pBingo_.pListExcludedArea_.Contains(AreaManager.pCurrArea_.sName_))
                {
                    foreach (BingoQuest quest in pBingo_.pCurQuests_)
                    {
                        updateBingoChallenge(quest, sActionID, iValue);
                    }
                }
            }

            // Achievements get every non-levelup action, whether or not the bingo flag is set.
            foreach (Achievement ach in pAchievements_.Values)
            {
                updateAchievement(ach, sActionID, iValue);
            }
        }
    }

    /// <summary>
    /// Each challenge that matches the action and the current area and is not yet full is raised by
    /// iValue. Its progress goes to the stat named by its 1-based position and the zero-padded
    /// quest ID, e.g. challenge 2 of quest 7 gives "challange2_quest007".
    /// </summary>
    public void updateQuestChallenge(Quest pQuest, string sActionID, int iValue)
    {
        int iCount = 0;
        foreach (Challenge pC in pQuest.data.pChallenge_)
        {
            // Skipped challenges still advance iCount, so the stat number always matches the
            // challenge's position in the list.
            if (needUpdateQuest(pQuest, sActionID, pC) == false)
            {
                ++iCount;
                continue;
            }

            pC.iCurCount_.updateValue(iValue);
            StatManager.shared.updateValue("challange" + (iCount + 1) + "_quest" + (pQuest.iID_).ToString("000"), iValue, true);

            // Checked after each update, so the quest is caught clearing on the challenge that
            // filled it.
            if (isQuestClear(pQuest))
            {
                // The popup is queued only when no quest info popup is already open; the bool
                // passed depends on whether a result popup is showing.
                if (SceneManager.shared.hasPopupID(SceneID.eQuestInfoPopup) == false)
                {
                    QuestInfoPopupScene.pSelectedQuest_ = pQuest;

                    if (SceneManager.shared.hasPopupID(SceneID.eResultPopup))
                        SceneManager.shared.addPopupOnMainThread(SceneID.eQuestInfoPopup, false);
                    else 
                        SceneManager.shared.addPopupOnMainThread(SceneID.eQuestInfoPopup, true);
                    
                    QuestScene.iState_ = QuestState.eMain;

                    SceneManager.shared.addAutoPopupScene(SceneID.eQuest, false);
                }

                // A cleared quest is marked received but not completed; completing it and paying
                // rewards happen later in setQuestCompleted.
                pQuest.isReceived_ = true;
            }

            ++iCount;
        }
    }

    public void updateBingoChallenge(BingoQuest pQuest, string sActionID, int iValue)
    {
        int iCount = 0;
        foreach (Challenge pC in pQuest.data.pChallenge_)
        {
            // 수정 20150303 뒤에 조건문 넣기 (이렇게 해야 된다고 합니다...)
            if (pC.data.sKind_ != sActionID || pC.iCurCount_.iRealValue >= pC.data.iAmount_.iRealValue)
                continue;

            pC.iCurCount_.updateValue(iValue);
            // Unlike main quests, the quest ID in this stat name is not zero-padded, e.g. quest 7
            // gives "_quest7".
            StatManager.shared.updateValue("challange" + (iCount + 1) + "_quest" + (pQuest.iID_), iValue, true);

            if (isQuestClear(pQuest))
            {
                if (SceneManager.shared.hasPopupID(SceneID.eQuestInfoPopup) == false)
                {
                    QuestScene.iState_ = QuestState.eDailyBingo;
                    SceneManager.shared.addAutoPopupScene(SceneID.eQuest, false);

                    // Refreshes the reward alerts, including the bingo line count, right after a
                    // bingo cell clears.
                    shared.checkClearedQuest();
                }

                pQuest.isReceived_ = true;
            }

            ++iCount;
        }
    }

    public void updateAchievement(Achievement pQuest, string sActionID, int iValue)
    {
        // 20160113 prevent to get achievement in checking treasure
        if (PlayerManager.shared.isTreasureTutorial())
            return;
            
        foreach (Challenge pC in pQuest.data.pChallenge_)
        {
            // 수정 20150305 뒤에 조건문 넣기 (이렇게 해야 된다고 합니다...)
            if (pC.data.sKind_ != sActionID || pC.iCurCount_.iRealValue >= pC.data.iAmount_.iRealValue)
                continue;

            // Only the first matching, unfilled challenge counts, and the achievement's own
            // updateCount applies the value once per action.
            pQuest.updateCount(iValue);
            break;
        }
    }

    public void updateHardmodeChallenge(HardmodeQuest pQuest, string sActionID, int iValue)
    {
        int iCount = 0;
        foreach (Challenge pC in pQuest.data.pChallenge_)
        {
            // 수정 20150303 뒤에 조건문 넣기 (이렇게 해야 된다고 합니다...)
            if (pC.data.sKind_ != sActionID || pC.iCurCount_.iRealValue >= pC.data.iAmount_.iRealValue)
                continue;

            // Progress counts only while the player is in an area with the same difficulty level
            // as the quest.
            if (pQuest.data.iAreaLevel_ != AreaManager.pCurrArea_.iAreaLevel_)
                continue;

            pC.iCurCount_.updateValue(iValue);
            StatManager.shared.updateValue("challange" + (iCount + 1) + "_quest" + (pQuest.iID_), iValue, true);

            if (isQuestClear(pQuest))
            {
                // Unlike main and bingo quests, no popup is queued here; the alert flags are
                // refreshed instead.
                pQuest.isReceived_ = true;
                shared.checkClearedQuest();
            }

            ++iCount;
        }
    }

    // To following updateQuestChallenge
    bool needUpdateQuest(Quest pQuest, string sActionID, Challenge pC)
    {
        // All three checks are evaluated every time; the challenge is updated only when all hold.
        bool bKindMatch = (pC.data.sKind_ == sActionID);
        bool bNotFilled = (pC.iCurCount_.iRealValue < pC.data.iAmount_.iRealValue);
        bool bProperArea = isProperArea(pQuest, pC);

        return (bProperArea && bKindMatch && bNotFilled);
    }

    // To following needUpdateQuest
    bool isProperArea(Quest pQuest, Challenge pC)
    {
        // These two place IDs match every area.
        if (pC.data.sPlaceID_ == "kr_00" || pC.data.sPlaceID_ == "ms_00")
            return true;

        if (AreaManager.pCurrArea_.sName_ == pC.data.sPlaceID_)
            return true;

        // Otherwise the challenge matches any area of the same kind as its place ID, except when
        // that kind is eSpecial, which needs the exact name above.
        if (AreaData.ParseAreaKind(pC.data.sPlaceID_) == AreaManager.pCurrArea_.iKind_)
        {
            if (AreaData.ParseAreaKind(pC.data.sPlaceID_) != AreaKind.eSpecial)
                return true;
            else
                return false;
        }
        else
            return false;
    }

    /// <summary>
    /// Moves each "levelup" challenge toward the player's current level. It passes the gap between
    /// the level and the stored count; e.g. level 12 with a count of 10 passes 2, and the same gap
    /// goes to the stat.
    /// </summary>
    public void CountLevelChecker(Quest pQuest, string sActionID, int iValue)
    {
        int iCount = 0;

        foreach (Challenge pC in pQuest.data.pChallenge_)
        {
            if (pC.data.sKind_ == sActionID)
            {
                int iTmp = PlayerManager.shared.iLevel_.iRealValue - pC.iCurCount_.iRealValue;
                pC.iCurCount_.updateValue(iTmp);
                StatManager.shared.updateValue("challange" + (iCount + 1) + "_quest" + (pQuest.iID_).ToString("000"), iTmp, true);

                if (isQuestClear(pQuest))
                {
                    // Daily quests never open the info popup, though they are still marked
                    // received when cleared.
                    if (SceneManager.shared.hasPopupID(SceneID.eQuestInfoPopup) == false && pQuest.data.bIsDailyQuest_ == false)
                    {
                        QuestInfoPopupScene.pSelectedQuest_ = pQuest;

                        if (SceneManager.shared.hasPopupID(SceneID.eResultPopup))
                            SceneManager.shared.addPopupOnMainThread(SceneID.eQuestInfoPopup, false);
                        else
                            SceneManager.shared.addPopupOnMainThread(SceneID.eQuestInfoPopup, true);

                    }

                    pQuest.isReceived_ = true;
                }
            }
            ++iCount;
        }
    }

    // Checking an available quest function
    public void CheckAvailable()
    {
        foreach (Quest item in pQuests_.Values)
        {
            // Only quests that are neither completed nor received are checked; already-available
            // ones are checked again and pass through setQuestAvailable again.
            if (item.isCompleted_ || item.isReceived_)
                continue;

            // A prerequisite list takes priority over the single prerequisite field: every listed
            // quest must be completed and the level limit met.
            if (item.data.pPrequestList_.Count > 0)
            {
                bool bResult = true;

                foreach (int iPrequest in item.data.pPrequestList_)
                {
                    // Each listed ID must exist in pQuests_, or the lookup throws.
                    if (PlayerManager.shared.isEnoughLevelFor(item.data.iLevelLimit_) &&
                        pQuests_[iPrequest].isCompleted_)
                        continue;
                    else
                    {
                        bResult = false;
                        break;
                    }
                }

                if (bResult)
                    this.setQuestAvailable(item);
                continue;
            }

            // A single prerequisite of 0 means none, so only the level limit applies; negative
            // values never unlock the quest.
            if (item.data.iPrequest_ == 0)
            {
                if (PlayerManager.shared.isEnoughLevelFor(item.data.iLevelLimit_))
                {
                    this.setQuestAvailable(item);
                }
            }
            else if (item.data.iPrequest_ > 0 &&
                PlayerManager.shared.isEnoughLevelFor(item.data.iLevelLimit_) &&
                pQuests_[item.data.iPrequest_].isCompleted_)
            {
                setQuestAvailable(item);
            }
        }
    }

    public void ResetQuestState()
    {
        string tmpText = string.Empty;

        foreach (Quest quest in pQuests_.Values)
        {
            tmpText += quest.iID_ + "," + false.ToString() + "," + false.ToString() + "," + false.ToString();

            for (int i = 0; i < quest.data.pChallenge_.Count; i++)
                tmpText += "," + 0;

            tmpText += "@";
        }

        tmpText = tmpText.Substring(0, tmpText.Length - 1);
    }

    /// <summary>
    /// Received quests are included too, since receiving a quest keeps isAvailable_ true.
    /// </summary>
    public List<int> GetAvailabeQuestIDList()
    {
        List<int> pList = new List<int>();

        foreach (Quest pQuest in pQuests_.Values)
        {
            if (pQuest.isAvailable_)
                pList.Add(pQuest.iID_);
        }

        return pList;
    }

    public bool isCurrQuest(int iID)
    {
        // Unknown IDs give false rather than throwing; received but unfinished quests count as
        // current.
        if (pQuests_.ContainsKey(iID) &&
            pQuests_[iID].isAvailable_ &&
            pQuests_[iID].isCompleted_ == false)
            return true;

        return false;
    }

    public bool didCompleteChallenge(int iQuestID, int iChallengeID)
    {
        // Throws KeyNotFoundException for an ID not in pQuests_.
        return pQuests_[iQuestID].didCompleteChallenge(iChallengeID);
    }

    // Get non-complete available quests list
    public List<Quest> getNonCompleteAvailableQuestList()
    {
        List<Quest> pList = new List<Quest>();

        foreach (Quest pQuest in pQuests_.Values)
        {
            // Clearance is judged by challenge counts, not isCompleted_, so a cleared but
            // unclaimed quest is left out.
            if (pQuest.isAvailable_ && !isQuestClear(pQuest))
                pList.Add(pQuest);
        }

        return pList;
    }

    // Get non-complete available challanges list
    public List<Challenge> getNonCompleteAvailableChallangeList()
    {
        List<Challenge> pChalList = new List<Challenge>();

        foreach (Quest pQuest in getNonCompleteAvailableQuestList())
        {
            for (int i = 0; i < pQuest.data.pChallenge_.Count; ++i)
            {
                // Within those quests, only challenges still short of their amount are kept.
                if (pQuest.data.pChallenge_[i].data.iAmount_.iRealValue >
                    pQuest.data.pChallenge_[i].iCurCount_.iRealValue)
                    pChalList.Add(pQuest.data.pChallenge_[i]);
            }
        }

        return pChalList;
    }

    public float getCurrQuestFishBonus(string sFishname)
    {
        List<Challenge> pList = getNonCompleteAvailableChallangeList();
        // Bonuses add onto a base of 1.0; e.g. two open challenges on the same fish with bonuses
        // 0.2 and 0.3 give 1.5.
        float fBonus = 1.0f;

        foreach (Challenge pC in pList)
        {
            if (pC.data.sTarget_ == sFishname)
            {
                fBonus += pC.data.fBonus_.fRealValue;
            }
        }

        return fBonus;
    }

    /// <summary>
    /// Looks at available, unfinished main quests whether received or not; isQuestTarget below
    /// needs received fishget challenges.
    /// </summary>
    public bool isQuestFish(string sFishname)
    {
        List<Challenge> pList = getNonCompleteAvailableChallangeList();
        foreach (Challenge pC in pList)
        {
            if (pC.data.sTarget_ == sFishname)
                return true;
        }

        return false;
    }

    public int getQuestCountOfArea(string sArea)
    {
        int iCount = 0;

        foreach (Quest pQuest in pQuests_.Values)
        {
            if (pQuest.isAvailable_ && !isQuestClear(pQuest))
            {
                // A quest counts once however many of its challenges name the area, because of the
                // break.
                foreach (Challenge pChallenge in pQuest.data.pChallenge_)
                {
                    if (pChallenge.data.sPlaceID_ == sArea)
                    {
                        ++iCount;
                        break;
                    }
                }
            }
        }

        // Current bingo quests are counted in the same way, with the same rules as main quests.
        foreach (BingoQuest pQuest in pBingo_.pCurQuests_)
        {
            if (pQuest.isAvailable_ && !isQuestClear(pQuest))
            {
                foreach (Challenge pChallenge in pQuest.data.pChallenge_)
                {
                    if (pChallenge.data.sPlaceID_ == sArea)
                    {
                        ++iCount;
                        break;
                    }
                }
            }
        }
        
        return iCount;
    }

    public List<int> GetReceivedQuestIDList()
    {
        List<int> pList = new List<int>();

        foreach (Quest pQuest in pQuests_.Values)
        {
            if (pQuest.isReceived_)
                pList.Add(pQuest.iID_);
        }

        return pList;
    }

    public void checkNewQuest() // 사용하는 곳이 너무 많다 / keep eyes on glow effect
    {
        foreach (Quest pQuest in pQuests_.Values)
        {
            // Daily quests never set the new-quest flag; the first match stops the search.
            if (pQuest.isAvailable_ && !pQuest.isReceived_ &&
                !pQuest.isCompleted_ && !pQuest.data.bIsDailyQuest_)
            {
                bIsExistNewQuest_ = true;
                return;
            }
        }

        bIsExistNewQuest_ = false;
    }

    public string GetTitleString(Quest pQuest)
    {
        return GUIManager.GetText(pQuest.data.sTitle_);
    }

    /// <summary>
    /// Strings come back in challenge order, each resolved through GUIManager.GetText.
    /// </summary>
    public List<string> GetChallangeString(Quest pQuest)
    {
        List<string> pList = new List<string>();

        foreach (Challenge c in pQuest.data.pChallenge_)
        {
            pList.Add(GUIManager.GetText(c.data.sText_));
        }

        return pList;
    }

    // 미션 카운트바등 현재 상태를 저장한 스탯변수로 셋팅해주는 함수들 int::State (0:"", 1: Available, 2:Received, 3:Completed)
    public void initQuestState()
    {
        foreach (Quest quest in pQuests_.Values)
        {
            // Each quest's flags are replaced according to its saved state stat.
            getQuestStateFromStat(quest);
        }
    }

    public void initBingoQuestState()
    {
        // Runs only over the current bingo board and is skipped if no bingo manager exists.
        if (pBingo_ != null)
        {
            foreach (BingoQuest bingo in pBingo_.pCurQuests_)
            {
                getQuestStateFromStat(bingo);
            }
        }
    }

    public void initHardmodeQuestState()
    {
        if (pHardmode_ != null)
        {
            foreach (HardmodeQuest hard in pHardmode_.pCurQuests_)
            {
                getQuestStateFromStat(hard);
            }
        }
    }

    public void initBossQuests()
    {
        foreach (BossQuest q in DataManager.shared.pBossQuestDatas_.Values)
        {
            q.getAmountFromStat();
        }
    }

    public void getQuestStateFromStat(Quest pQuest)
    {
        // Daily quests keep their state under a different prefix; the ID is padded to three
        // digits, e.g. quest 7 reads "queststate_quest007".
        string sState = "queststate_quest";

        if (pQuest.data.bIsDailyQuest_)
            sState = "bingostate_quest";
        
        // The stat is read again in each branch; any value outside 0 to 3 leaves the quest's flags
        // as they were.
        if (StatManager.shared.getStatValue(sState + pQuest.iID_.ToString("000")) == 0)
        {
            pQuest.isAvailable_ = false;
            pQuest.isCompleted_ = false;
            pQuest.isReceived_ = false;
        }
        else if (StatManager.shared.getStatValue(sState + pQuest.iID_.ToString("000")) == 1)
        {
            pQuest.isAvailable_ = true;
            pQuest.isCompleted_ = false;
            pQuest.isReceived_ = false;
        }
        else if (StatManager.shared.getStatValue(sState + pQuest.iID_.ToString("000")) == 2)
        {
            pQuest.isAvailable_ = true;
            pQuest.isCompleted_ = false;
            pQuest.isReceived_ = true;
        }
        else if (StatManager.shared.getStatValue(sState + pQuest.iID_.ToString("000")) == 3)
        {
            pQuest.isAvailable_ = false;
            pQuest.isCompleted_ = true;
            pQuest.isReceived_ = false;
        }
    }

    /// <summary>
    /// Restores each challenge count from "challange{n}_quest{ID:000}", where n starts at 1 because
    /// i is raised before use.
    /// </summary>
    public void initQuestChallanges()
    {
        foreach (Quest quest in pQuests_.Values)
        {
            int i = 0;

            foreach (Challenge challange in quest.data.pChallenge_)
            {
                ++i;
                challange.iCurCount_.setValue(StatManager.shared.getStatValue("challange" + i + "_quest" + quest.iID_.ToString("000")));
            }

            // For level-up quests, a saved count above the player's current level is lowered to
            // that level.
            if ((quest.data.pChallenge_[0].data.sKind_).Contains("levelup"))
            {
                if (PlayerManager.shared.iLevel_.iRealValue < StatManager.shared.getStatValue("challange1_quest" + quest.iID_.ToString("000")))
                {
                    quest.data.pChallenge_[0].iCurCount_.setValue(PlayerManager.shared.iLevel_.iRealValue);
                }
            }
        }
    }

    // State changing functions
    public void setQuestAvailable(Quest pQuest)
    {
        // Reset to the available state whatever flags the quest had before.
        pQuest.isAvailable_ = true;
        pQuest.isReceived_ = false;
        pQuest.isCompleted_ = false;

        // The stat is written, and the quest-start event sent, only when the saved state is still
        // 0, so each happens once per quest.
        if (StatManager.shared.getStatValue("queststate_quest" + pQuest.iID_.ToString("000")) == 0)
        {
            StatManager.shared.updateValue("queststate_quest" + pQuest.iID_.ToString("000"), 1, true);
            PluginManager.shared.TDQuestStart(("quest_" + pQuest.iID_.ToString("000")));
        }

        // Post-facto quests take their progress from the global stat named by each challenge's
        // kind, capped at the amount; e.g. amount 10 with a stat of 14 gives 10.
        if (pQuest.data.bIsPostFacto_)
        {
            int iIndex = 0;
            foreach (Challenge pChallenge in pQuest.data.pChallenge_)
            {
                pChallenge.iCurCount_.setValue(StatManager.shared.getStatValue(pChallenge.data.sKind_));

                if (pChallenge.iCurCount_.iRealValue > pChallenge.data.iAmount_.iRealValue)
                {
                    pChallenge.iCurCount_.setValue(pChallenge.data.iAmount_.iRealValue);
                }

                // Only positive counts are sent, and the stat number follows challenge position
                // starting at 1.
                if ((pChallenge.iCurCount_.iRealValue > 0))
                    StatManager.shared.sendStatInfo("challange" + (iIndex + 1) + "_quest" + pQuest.iID_.ToString("000"),
                                                    pChallenge.iCurCount_.iRealValue);
                ++iIndex;
            }
        }
    }

    public void setQuestReceived(Quest pQuest)
    {
        pQuest.isAvailable_ = true;
        pQuest.isReceived_ = true;
        pQuest.isCompleted_ = false;

        // State code 2 is saved so getQuestStateFromStat restores the received state later.
        StatManager.shared.updateValue("queststate_quest" + pQuest.iID_.ToString("000"), 2, true);
    }

    public void setQuestCompleted(Quest pQuest)
    {
        // Marks the quest completed first, then pays out the reward items before saving the state
        // stat.
        pQuest.isAvailable_ = false;
        pQuest.isReceived_ = false;
        pQuest.isCompleted_ = true;

        PluginManager.shared.TDQuestEnd(("quest_" + pQuest.iID_.ToString("000")));

        PInt cash = new PInt("cash", 0);

        // Reward items are sorted by substring of their name in this order: hook, cash, gold, exp;
        // a name containing two of these goes to the first match.
        if (pQuest.data.pReward_.pItem_.Count > 0)
        {
            foreach (Item item in pQuest.data.pReward_.pItem_)
            {
                // item이 null일때의 예외처리.
                if (item == null || item.data == null)
                {
                    // A null item or item data ends the loop, so later items are not given, though
                    // items already queued are still added below.
                    Log.Print("reward item is null");
                    break;
                }

                if (item.data.sName_.Contains("hook"))
                {
                    PlayerManager.shared.getHP(item.iCount_.iRealValue, true);
                    continue;
                }
                else if (item.data.sName_.Contains("cash"))
                {
                    // Cash is held back and paid once after the loop through setUpdatingCash.
                    cash.setValue(item.iCount_.iRealValue);
                    continue;
                }
                else if (item.data.sName_.Contains("gold"))
                {
                    PlayerManager.shared.updateGold(item.iCount_.iRealValue, "quest_" + pQuest.data.iID_, true);
                    continue;
                }
                else if (item.data.sName_.Contains("exp"))
                {
                    PlayerManager.shared.updateExp(item.iCount_.iRealValue);
                    continue;
                }
                else
                {
                    // 만약 강화 품목일 때, 강화등급을 입혀줌.
                    if (item.data.iType3_ == ContentTypeDepth3.eRod)
                    {
                        ((Gear)item).fEnchantedLevel_.setValue(3);
                        ((Gear)item).loadEnchantData();
                    }

                    // Ordinary items are queued in the player's change list; the addItem call
                    // after the loop adds them.
                    PlayerManager.shared.addChangeList(item, item.iCount_.iRealValue);
                }
            }

            // empty temp inventory //get all quests reward push bug
            PlayerManager.shared.addItem();
        }

        // Called even when the quest has no cash reward, in which case the amount is 0.
        PlayerManager.shared.setUpdatingCash(cash.iRealValue, "quest_" + pQuest.iID_ + "reward_" + cash.ToString());

        // State code 3 marks the quest completed across sessions.
        StatManager.shared.updateValue("queststate_quest" + pQuest.iID_.ToString("000"), 3, true);

        // Hard-mode daily quests also flag their named reward in stats and mark the reward got,
        // which removes them from the hard-mode alert in checkClearedQuest.
        if (pQuest.data.bIsDailyQuest_ && pQuest.data.iAreaLevel_ == AreaLevel.eHard)
        {
            if (((HardmodeQuest)pQuest).data.pReward_.sName_ != null)
            {
                StatManager.shared.updateValue(((HardmodeQuest)pQuest).data.pReward_.sName_, 1, true);
            }

            pQuest.data.pReward_.bGot_ = true;
        }

        Hashtable pht = new Hashtable();
        pht.Add("transactionid", string.Empty); // dummy value
        pht.Add("ref", "quest" + pQuest.iID_.ToString("000"));

        PlayerManager.shared.didUpdateQuest(pht);

        // Rechecks availability so quests that needed this one as a prerequisite unlock at once.
        CheckAvailable();

        bIsActivating_ = false;
    }

    /// <summary>
    /// Fills every challenge to its amount, adds each count to a stat bundle and saves the bundle
    /// in one updateStatBundle call. It then takes the cash price from the player. Quest state is
    /// not changed here; the quest stays cleared but not completed until setQuestCompleted runs.
    /// </summary>
    public void cashComplete(Quest pQuest, PInt iCash)
    {
        int i = 0;
        foreach (Challenge c in pQuest.data.pChallenge_)
        {
            c.iCurCount_.setValue(c.data.iAmount_.iRealValue);
            StatManager.shared.addStatBundle("challange" + (i + 1) + "_quest" + pQuest.iID_.ToString("000"), c.data.iAmount_.iRealValue);

            ++i;
        }

        StatManager.shared.updateStatBundle(true);

        PlayerManager.shared.updateCash(-iCash.iRealValue, "QstCmplt_" + pQuest.data.iID_);

        // TD event logging
        int price = iCash.iRealValue;
        PluginManager.shared.TDBuyItem("QstCmplt_" + pQuest.data.iID_, 1, price);

        bIsActivating_ = false;
    }

    public void setBingoQuestCompleted(Quest pQuest, int iIndex)
    {
        // Bingo cells save their completed state under the bingo prefix with code 3.
        pQuest.isAvailable_ = false;
        pQuest.isReceived_ = false;
        pQuest.isCompleted_ = true;

        PluginManager.shared.TDQuestEnd(("quest_" + pQuest.iID_.ToString("000")));

        SFXManager.shared.play(SFXKey.eUseMoney);

        StatManager.shared.updateValue("bingostate_quest" + pQuest.iID_.ToString("000"), 3, true);
    }

    // Check quest clear function
    public bool isQuestClear(Quest pQuest)
    {
        // Clear when no challenge's amount exceeds its count; a quest with no challenges counts as
        // clear.
        bool isClear = true;

        foreach (Challenge pC in pQuest.data.pChallenge_)
        {
            if (pC.data.iAmount_.iRealValue > pC.iCurCount_.iRealValue)
            {
                return false;
            }
        }

        return isClear;
    }

    /// <summary>
    /// Counts finished bingo lines using only the first challenge of each cell. On a 5x5 board with
    /// 25 cells, column i uses cells i*5 to i*5+4 and row i uses i, i+5, and so on up to i+20. The
    /// main diagonal steps by 6 through 0, 6, 12, 18 and 24. The other diagonal starts at 20 and
    /// steps by 4 through 16, 12, 8 and 4.
    /// </summary>
    public void detectCompletedBingo()
    {
        iCompletedBingos_ = 0;

        // The count stays 0 when bingo is off, the board has no columns, or fewer cells than one
        // row are loaded.
        if (DataManager.bBingoQuestAvailable_ == false)
            return;

        if (pBingo_.iMaxCol_ == 0)
            return;

        if (pBingo_.pCurQuests_.Count < pBingo_.iMaxCol_)
            return;

        // detect for each vertical
        for (int i = 0; i < pBingo_.iMaxCol_; ++i) // for vertical
        {
            bool temp = true;

            for (int j = 0; j < pBingo_.iMaxRow_; ++j)
            {
                int iIndex = i * pBingo_.iMaxCol_ + j;

                if (!pBingo_.pCurQuests_[iIndex].didCompleteChallenge(0))
                {
                    temp = false;
                    break;
                }
            }

            // Each full line adds one, so one cell can count toward up to four lines.
            if (temp)
                ++iCompletedBingos_;

            bool temp2 = true;

            for (int j = 0; j < pBingo_.iMaxRow_; ++j) // for horizontal
            {
                int iIndex = i + j * pBingo_.iMaxCol_;

                if (!pBingo_.pCurQuests_[iIndex].didCompleteChallenge(0))
                {
                    temp2 = false;
                    break;
                }
            }

            if (temp2)
                ++iCompletedBingos_;
        }

        bool temp3 = true;
        bool temp4 = true;

        for (int i = 0; i < pBingo_.iMaxCount_; i = i + pBingo_.iMaxRow_ + 1)
        {
            if (!pBingo_.pCurQuests_[i].didCompleteChallenge(0))
            {
                temp3 = false;
                break;
            }
        }

        for (int i = pBingo_.iMaxCount_ - 1 - pBingo_.iMaxCol_ + 1; i > 0; i = i - (pBingo_.iMaxRow_ - 1))
        {
            if (!pBingo_.pCurQuests_[i].didCompleteChallenge(0))
            {
                temp4 = false;
                break;
            }
        }


        if(temp3)
            ++iCompletedBingos_;

        if (temp4)
            ++iCompletedBingos_;
    }

    // for update quest reward alert
    public void checkClearedQuest()
    {
        // Every alert flag is cleared first and then set again only by what the checks below find.
        bIsExistQuestReward_ = false;
        bExistMainReward_ = false;
        bExistBingoReward_ = false;
        bExistAchievementReward_ = false;

        // for main quest
        foreach (Quest pQuest in pQuests_.Values)
        {
            // A main quest shows a reward when its challenges are filled but it has not yet been
            // completed.
            if (!pQuest.isCompleted_ && isQuestClear(pQuest))
            {
                bExistMainReward_ = true;
                bIsExistQuestReward_ = true;

                break;
            }
        }

        // for quest bingo
        if (DataManager.bBingoQuestAvailable_)
        {
            foreach (BingoQuest pQuest in pBingo_.pCurQuests_)
            {
                if (!pQuest.isCompleted_ && isQuestClear(pQuest))
                {
                    bExistBingoReward_ = true;
                    bIsExistQuestReward_ = true;

                    break;
                }
            }
        }

        // for daily events       
        if (DataManager.bHardmodeQuestAvailable_)
        {
            foreach (HardmodeQuest pQuest in pHardmode_.pCurQuests_)
            {
                // A cleared hard-mode quest raises only the overall flag, and only until its
                // reward is marked got.
                if (isQuestClear(pQuest) && !pQuest.data.pReward_.bGot_)
                {
                    bIsExistQuestReward_ = true;
                    break;
                }
            }
        }

        // for bingo quest reward
        if (DataManager.bBingoQuestAvailable_)
        {
            // The line count is refreshed here so the reward thresholds below compare against the
            // current board.
            detectCompletedBingo();

            foreach (BingoQuestReward pReward in pBingo_.pRewards_.Values)
            {
                // A line reward is claimable once enough lines are done; e.g. a reward needing 2
                // lines qualifies when 2 or more are complete.
                if (!pReward.bGot_ && pReward.iFilledLine_ <= iCompletedBingos_)
                {
                    bExistBingoReward_ = true;
                    bIsExistQuestReward_ = true;
                    
                    break;
                }
            }
        }

        // achievement reward
        foreach (Achievement pQuest in pAchievements_.Values)
        {
            if (pQuest.bCanGetReward_)
            {
                bIsExistQuestReward_ = true;
                bExistAchievementReward_ = true;

                break;
            }
        }
    }

    public bool isQuestTarget(string sKey)
    {
        foreach (Quest pQuest in pQuests_.Values)
        {
            // Only received, unfinished main quests count, and only their "fishget" challenges
            // aimed at this key.
            if (pQuest.isCompleted_ == false && pQuest.isReceived_)
            {
                foreach (Challenge pC in pQuest.data.pChallenge_)
                {
                    if (pC.data.sKind_ == "fishget" && pC.data.sTarget_ == sKey)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Sums, over all challenges, the coin cost minus the step times the current count; e.g. cost
    /// 100, step 5 and count 4 give 80 for that challenge. Nothing in this method keeps a term from
    /// going below zero.
    /// </summary>
    public int calcImmediateComplete(Quest pQuest)
    {
        PInt iResultCash = new PInt("compcash", 0);

        foreach (Challenge pC in pQuest.data.pChallenge_)
        {
            iResultCash.updateValue(pC.data.iCoinCost_.iRealValue - (pC.data.iCoinStep_.iRealValue * pC.iCurCount_.iRealValue));
        }

        return iResultCash.iRealValue;
    }

    public void drawArrow(Rect rRect)
    {
        // Cycles through the four frames at about seven frames per second; e.g. 1.0 s after load
        // gives 7 mod 4 = 3, sampling the strip from x = 0.75.
        int iIndex = (int)(Time.timeSinceLevelLoad * 7) % 4;

        // Like every GUI call, this only works from inside OnGUI; the arrow is centered above the
        // target rect.
        GUI.DrawTextureWithTexCoords(rArrow_.MoveRect(rRect, Anchor.eUC), pArrow_, new Rect((iIndex * 0.25f), 0.0f, 0.25f, 1.0f));
    }

    public void drawArrowFromRight(Rect rRect)
    {
        int iIndex = (int)(Time.timeSinceLevelLoad * 7) % 4;

        // The arrow is anchored to the middle-right of the target rect.
        GUI.DrawTextureWithTexCoords(rArrowR_.MoveRect(rRect, Anchor.eMR), pArrowR_, new Rect((iIndex * 0.25f), 0.0f, 0.25f, 1.0f));
    }

    public void drawArrowFromLeft(Rect rRect)
    {
        int iIndex = (int)(Time.timeSinceLevelLoad * 7) % 4;

        // The arrow is anchored to the middle-left of the target rect.
        GUI.DrawTextureWithTexCoords(rArrowL_.MoveRect(rRect, Anchor.eML), pArrowL_, new Rect((iIndex * 0.25f), 0.0f, 0.25f, 1.0f));
    }

    public void drawArrowFromDown(Rect rRect)
    {
        int iIndex = (int)(Time.timeSinceLevelLoad * 7) % 4;

        // The arrow is centered below the target rect.
        GUI.DrawTextureWithTexCoords(rArrowD_.MoveRect(rRect, Anchor.eLC), pArrowD_, new Rect((iIndex * 0.25f), 0.0f, 0.25f, 1.0f));
    }
}
