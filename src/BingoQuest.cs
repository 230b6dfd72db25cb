/*
 * Wraps a bingo quest whose id comes from the node's id attribute and whose data is a
 * BingoQuestData stored in the base quest's data slot; both flags start false.
 */
using UnityEngine;
using System.Xml;

public class BingoQuest : Quest
{
    public BingoQuest(int iID = 0)
    {
        isCompleted_ = false;
        isAvailable_ = false;
    }

    public BingoQuestData data
    {
        get { return (BingoQuestData)pQuestData_; }
        set { pQuestData_ = value; }
    }

    public void init(XmlNode pN)
    {
        iID_ = XMLManager.iGetAttribute(pN, "id", 0);

        isCompleted_ = false;
        isAvailable_ = false;
        
        data = new BingoQuestData();
        data.init(pN);
    }
}
