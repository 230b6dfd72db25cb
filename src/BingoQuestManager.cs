/*
 * Builds and persists the daily bingo board. init loads settings, the quest pool and line rewards
 * from XML. refresh, optionally clearing saved progress, calls initBingoQuest, which restores the
 * board from two saved comma-separated stats. When a reset is asked for or the board is short, it
 * draws a new board by difficulty, orders it by the slot setting and saves it. Current counts come
 * from per-quest stats, and bRefreshed_ stops initBingoQuest from running twice until refresh
 * clears it.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class BingoQuestManager
{
    /// <summary>
    /// Every bingo quest loaded from XML, keyed by quest data id; pCurQuests_ holds the board in
    /// slot order.
    /// </summary>
    public Dictionary<int, BingoQuest> pQuestDatas_ = new Dictionary<int, BingoQuest>();
    public List<BingoQuest> pCurQuests_ = new List<BingoQuest>();
    public Dictionary<int,BingoQuestReward> pRewards_ = new Dictionary<int, BingoQuestReward>();
    public string sExcludedArea_;
    public List<string> pListExcludedArea_ = new List<string>();

    public bool bAvailable_;
    public int iMinLevel_ = 3;
    public int iMaxCount_;

    /// <summary>
    /// One difficulty per board slot, used by rearrangeWithSetting to order the board.
    /// </summary>
    public List<int> pSetting_ = new List<int>();

    public int iMaxCol_;
    public int iMaxRow_;
    /// <summary>
    /// How many quests to draw of difficulty 0, 1 and 2. selectCurQuests reads the first three
    /// entries, so the list needs at least three.
    /// </summary>
    public int[] pDifficulty_;
    public PInt iHPBonus_;

    public BingoQuestManager()
    {
    }

    public void init(XmlNode pN)
    {
        // The bonus is set before the availability check, so it is read even when bingo is
        // disabled.
        iHPBonus_ = new PInt("bingobonus", 1, false);
        iHPBonus_.randRefreshCount();
        iHPBonus_.setValue(XMLManager.iGetAttribute(pN["BingoQuests"], "slotbonusHP", 1));

        bAvailable_ = XMLManager.bGetAttribute(pN["BingoQuests"], "available", false);

        if (!bAvailable_)
        {
            return;
        }

        iMaxCol_ = XMLManager.iGetAttribute(pN["BingoQuests"], "column", 0);
        iMaxRow_ = XMLManager.iGetAttribute(pN["BingoQuests"], "row", 0);
        // Board size; for example, 3 columns by 3 rows gives 9 slots.
        iMaxCount_ = iMaxCol_ * iMaxRow_;
        iMinLevel_ = XMLManager.iGetAttribute(pN["BingoQuests"], "minlevel", 0);

        string str = XMLManager.sGetAttribute(pN["BingoQuests"], "setting", null);
        string[] strArr = str.Split(',');
        foreach (string s in strArr)
        {
            pSetting_.Add(int.Parse(s));
        }

        pQuestDatas_.Clear();

        foreach (XmlNode pQuestN in pN["BingoQuests"])
        {
            BingoQuest pQuest = new BingoQuest();
            pQuest.init(pQuestN);

            // Quests with a repeated id are dropped, keeping the first.
            if (!pQuestDatas_.ContainsKey(pQuest.data.iID_))
                pQuestDatas_.Add(pQuest.data.iID_, pQuest);
        }

        pRewards_.Clear();

        foreach (XmlNode pQuestN in pN["BingoQuestRewards"])
        {
            BingoQuestReward pR = new BingoQuestReward();
            pR.init(pQuestN);
            // Rewards are keyed by line count, so two rewards for the same line throw.
            pRewards_.Add(pR.iFilledLine_, pR);
        }

        string sD = XMLManager.sGetAttribute(pN["BingoQuests"], "difficulty", null);
        string[] sDs = sD.Split(',');
        pDifficulty_ = new int[sDs.Length];

        for (int i = 0; i < sDs.Length; i++)
        {
            pDifficulty_[i] = int.Parse(sDs[i]);
        }

        sExcludedArea_ = XMLManager.sGetAttribute(pN["BingoQuests"], "excluded_area", null);
        string[] sAreas = sExcludedArea_.Split(',');

        pListExcludedArea_.Clear();

        foreach(string s in sAreas)
        {
            pListExcludedArea_.Add(s);
        }
    }

    public bool bRefreshed_;

    /// <summary>
    /// A reset deletes each pool quest's saved state and count, using the id padded to three digits
    /// (id 7 gives bingostate_quest007). It then clears the three line reward stats and saves, so
    /// initBingoQuest draws a fresh board.
    /// </summary>
    public void refresh(bool bReset = false)
    {
        // Clearing the flag here is what lets initBingoQuest run again.
        bRefreshed_ = false;

        if (bReset)
        {            
            foreach (BingoQuest pQ in pQuestDatas_.Values)
            {
                if (StatManager.shared.pDicStats_.ContainsKey("bingostate_quest" + pQ.iID_.ToString("000")))
                    StatManager.shared.resetStatValue("bingostate_quest" + pQ.iID_.ToString("000"));

                if (StatManager.shared.pDicStats_.ContainsKey("challange1_quest" + pQ.iID_.ToString("000")))
                    StatManager.shared.resetStatValue("challange1_quest" + pQ.iID_.ToString("000"));
            }

            StatManager.shared.resetStatValue("bq_reward_01");
            StatManager.shared.resetStatValue("bq_reward_02");
            StatManager.shared.resetStatValue("bq_reward_03");

            StatManager.shared.saveStats(0);
        }

        initBingoQuest(bReset);
    }

    public void initBingoQuest(bool bReset = false)
    {
        if (PlayerManager.shared.iLevel_.iRealValue < iMinLevel_)
        {
            return;
        }

        if (bRefreshed_)
            return;

        getDailyBingoChallengeFromStat();

        // The saved board is kept unless a reset is asked for or it restored fewer quests than the
        // board holds.
        if (bReset || pCurQuests_.Count < iMaxCount_)
        {
            initCurBingoQuest();
        }

        foreach (BingoQuest q in pCurQuests_)
        {
            // Progress lives in stats, so each challenge takes its current count from them.
            q.data.pChallenge_[0].iCurCount_.setValue(StatManager.shared.getStatValue("challange1_quest" + q.iID_.ToString("000")));
        }            

        initRewards();

        bRefreshed_ = true;

        QuestManager.shared.initBingoQuestState();
    }

    private void initRewards()
    {
        foreach (BingoQuestReward pR in pRewards_.Values)
            pR.initRewards();
    }

    private void initCurBingoQuest()
    {
        selectCurQuests();

        string sKinds = string.Empty;
        // Both strings end with a comma (ids 12 and 5 give 12,5,), which
        // getDailyBingoChallengeFromStat relies on when it drops the last character.
        string sQuestIDs = string.Empty;

        foreach (BingoQuest q in pCurQuests_)
        {
            q.data.initChallenge();

            sKinds += q.data.pChallenge_[0].data.sKind_ + ",";
            sQuestIDs += q.data.iID_ + ",";
        }

        StatManager.shared.updateValue("bqsave_statkind", sKinds, true);
        StatManager.shared.updateValue("bqsave_questid", sQuestIDs, true);
    }


    /// <summary>
    /// Draws by difficulty first. Any remaining slots take the first unused quests in dictionary
    /// order, one per pass, until the board is full or the pool is used up.
    /// </summary>
    private void selectCurQuests()
    {
        pCurQuests_.Clear();

        selectQuestWithDifficulty(0, pDifficulty_[0]);
        selectQuestWithDifficulty(1, pDifficulty_[1]);
        selectQuestWithDifficulty(2, pDifficulty_[2]);

        if (pCurQuests_.Count < iMaxCount_)
        {
            int iQD = iMaxCount_ - pCurQuests_.Count;

            for (int i = 0; i < iQD; i++)
            {
                foreach (BingoQuest pQuest in pQuestDatas_.Values)
                {
                    if (!pCurQuests_.Contains(pQuest))
                    {
                        pCurQuests_.Add(pQuest);
                        break;
                    }
                }
            }
        }

        rearrangeWithSetting();
    }

    /// <summary>
    /// Picks up to iAmount random quests of one difficulty without repeats, removing each draw from
    /// the candidates, and stops once the board is full.
    /// </summary>
    private void selectQuestWithDifficulty(int iDiff, int iAmount)
    {
        List<BingoQuest> pTempList = new List<BingoQuest>();

        foreach (BingoQuest pQuest in pQuestDatas_.Values)
        {
            if (iDiff == pQuest.data.iDifficulty_)
            {
                pTempList.Add(pQuest);
            }
        }

        for (int i = 0; i < iAmount; i++)
        {
            if (pTempList.Count < 1)
                break;

            int iR = UnityEngine.Random.Range(0, pTempList.Count);

            if (pCurQuests_.Count >= iMaxCount_)
                break;

            if (!pCurQuests_.Contains(pTempList[iR]))
            {
                pCurQuests_.Add(pTempList[iR]);
            }

            pTempList.RemoveAt(iR);
            
            if (pTempList.Count < 1)
                break;
        }
    }

    /// <summary>
    /// For each slot setting, takes the first unused quest of that difficulty; setting 0,1,0 puts a
    /// difficulty 0 quest, then a 1, then another 0. Quests no setting claimed are appended at the
    /// end in their drawn order.
    /// </summary>
    private void rearrangeWithSetting()
    {
        List<BingoQuest> pTempList = new List<BingoQuest>();

        foreach (BingoQuest pQuest in pCurQuests_)
        {
            pTempList.Add(pQuest);
        }

        pCurQuests_.Clear();
        
        for (int i = 0; i < pSetting_.Count; i++)
        {
            foreach (BingoQuest pQuest in pTempList)
            {
                if (pSetting_[i] == pQuest.data.iDifficulty_)
                {
                    if (!pCurQuests_.Contains(pQuest))
                    {
                        pCurQuests_.Add(pQuest);
                        break;
                    }
                }
            }
        }

        if (pCurQuests_.Count < iMaxCount_)
        {
            foreach (BingoQuest pQuest in pTempList)
            {
                if (!pCurQuests_.Contains(pQuest))
                {
                    pCurQuests_.Add(pQuest);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the board from the saved id and kind lists, pairing them by position. Both strings
    /// are expected to end with a comma, since the last character is dropped before splitting. A
    /// repeated id throws when added to the map, and ids missing from the pool are skipped.
    /// </summary>
    public void getDailyBingoChallengeFromStat()
    {
        string sKinds = StatManager.shared.getStringValue("bqsave_statkind");
        string sQuestIDs = StatManager.shared.getStringValue("bqsave_questid");

        sQuestIDs = sQuestIDs.Remove(sQuestIDs.Length - 1);
        sKinds = sKinds.Remove(sKinds.Length - 1);

        string[] sKind = sKinds.Split(',');
        string[] sQuestId = sQuestIDs.Split(',');
        Dictionary<string, string> pR = new Dictionary<string, string>();

        for (int i = 0; i < sQuestIDs.Length; i++)
        {
            if (sQuestId.Length <= i || sKind.Length <= i)
                break;

            pR.Add(sQuestId[i], sKind[i]);
        }

        pCurQuests_.Clear();

        foreach (string s in pR.Keys)
        {
            int iID = 0;

            if (s == string.Empty || s == null)
                continue;

            iID = int.Parse(s);

            if (pQuestDatas_.ContainsKey(iID))
            {
                BingoQuest pQ = pQuestDatas_[iID];
                pQ.data.pChallenge_[0].data.sKind_ = pR[s];

                // Recovers fields the kind encodes. With three parts, the middle is a fish name
                // when it contains fish (other than fish000) and an item kind when it does not.
                // With two parts it is an item name, also parsed as an item kind.
                if (pR[s].Split('_').Length == 3)
                {
                    string sTmp = pR[s].Split('_')[1];
                    if (sTmp != "fish000" && sTmp.Contains("fish"))
                        pQ.data.sFishName_ = sTmp;
                    else if(!sTmp.Contains("fish"))
                        pQ.data.iItemKind_ = Content.ParseContentType(sTmp);
                }
                else if (pR[s].Split('_').Length == 2)
                {
                    string sTmp = pR[s].Split('_')[1];
                    pQ.data.sItemName_ = sTmp;
                    pQ.data.iItemKind_ = Content.ParseContentType(sTmp);
                }

                pQ.data.initText();
                // Sets the challenge target from the quest amount before the board is used.
                pQ.data.pChallenge_[0].data.iAmount_.setValue(pQ.data.iAmount_);

                pCurQuests_.Add(pQ);
            }
        }
    }
}
