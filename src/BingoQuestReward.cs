/*
 * A line reward for the bingo board. It reads its id, stat name and number of filled lines from
 * XML, marks itself got when its stat is above zero, and on getItem grants each kind with the
 * amount at the same index.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class BingoQuestReward : Reward {

    public int iID_;
    public string sName_;
    public int iFilledLine_;
    public bool bGot_;

    public BingoQuestReward()
    {

    }

    public override void init(XmlNode pN)
    {
        base.init(pN);
        
        iID_ = XMLManager.iGetAttribute(pN, "id", 0);
        sName_ = XMLManager.sGetAttribute(pN, "name", string.Empty);
        iFilledLine_ = XMLManager.iGetAttribute(pN, "line", 1);
    }

    public override void initRewards()
    {
        base.initRewards();

        int iI = StatManager.shared.getStatValue(sName_);

        if (iI > 0)
            bGot_ = true;
        else
            bGot_ = false;
    }

    public override void getItem(string sRef)
    {
        int i = 0;
        int cash = 0;

        // Kinds are paired with amounts by index, and the loop stops when amounts run out. A cash
        // entry is only recorded here and granted once after the loop, so with several cash
        // entries the last one counts; zero is passed when there is none.
        foreach (string s in pKind_)
        {
            if (pAmount_.Count > i)
            {
                if (s == "cash")
                {
                    cash = pAmount_[i].iRealValue;
                }
                else if (s == "gold")
                {
                    PlayerManager.shared.updateGold(pAmount_[i].iRealValue, "bingoquest_" + iFilledLine_, true, true);
                }
                else if (s == "hook")
                {
                    PlayerManager.shared.getHP(pAmount_[i].iRealValue, true);
                }
                else
                {
                    Item pItem = Item.InitItemWithName(pKind_[i]);
                    pItem.iCount_.setValue(pAmount_[i].iRealValue);
                    PlayerManager.shared.addChangeList(pItem, pItem.iCount_.iRealValue);
                    PlayerManager.shared.addItem();
                }
            }
            else
                break;

            i++;
        }

        PlayerManager.shared.setUpdatingCash(cash, "bingoquestreward" + cash);

        Hashtable pHT = new Hashtable();
        pHT.Add("transactionid", string.Empty);
        pHT.Add("ref", "bingoquest_" + iFilledLine_);

        PlayerManager.shared.didUpdateQuest(pHT);

        QuestManager.shared.CheckAvailable();
    }
}
