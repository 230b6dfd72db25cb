/*
 * Tracks, per fish, how many have been caught toward a boss quest. BQFishData holds the name,
 * amount and stat name read from XML. BQFish keeps a protected local counter and mirrors every
 * change into the StatManager stat named by that data, so the counter and the saved stat move
 * together.
 */
using UnityEngine;
using System.Xml;

public class BQFish
{
    public BQFishData data;
    public PInt iGetFishAmount_;

    public BQFish()
    {

    }

    /// <summary>
    /// Must run before any other method. The counter starts at 0 and is only filled from the saved
    /// stat by getAmountFromStat.
    /// </summary>
    public void init(XmlNode pN)
    {
        data = new BQFishData();
        data.init(pN);

        iGetFishAmount_ = new PInt("bqfishgetamt", 0, false);
        iGetFishAmount_.randRefreshCount();
        iGetFishAmount_.setValue(0);
    }

    public void getAmountFromStat()
    {
        iGetFishAmount_.setValue(StatManager.shared.getStatValue(data.sStatName_));
    }

    public void reduceGetAmountStat(int amt)
    {
        iGetFishAmount_.updateValue(-amt);
        StatManager.shared.updateValue(data.sStatName_, -amt, true);
    }

    public void getFish(string sFishName, int iAmount)
    {
        if (sFishName == data.sName_)
        {
            StatManager.shared.updateValue(data.sStatName_, iAmount, true);
            iGetFishAmount_.updateValue(iAmount);
        }
    }
}

public class BQFishData
{
    public string sName_;
    public int iAmount_;
    public string sStatName_;
    public Texture2D pTex_;

    public BQFishData()
    {
    }

    public void init(XmlNode pN)
    {
        sName_ = XMLManager.sGetAttribute(pN, "name", null);
        iAmount_ = XMLManager.iGetAttribute(pN, "amount", 0);
        sStatName_ = XMLManager.sGetAttribute(pN, "statName", null);
    }

    public void loadImage()
    {
		pTex_ = GUIManager.GetTexture("inven_" + sName_, "bqfish");
    }

    public void releaseImage()
    {
    }
}
