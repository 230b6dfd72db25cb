/*
 * Holds one quest challenge. ChallengeData stores its kind, text, target amount and coin values,
 * and Challenge pairs it with a protected current count. Either init overload replaces both the
 * data and the count, so any progress is lost and must be restored afterwards, as
 * BingoQuestManager does from stats.
 */
using System.Xml;

public class ChallengeData
{
    #region variables
    public int iID_;
    public string sKind_;
    public string sPlaceID_;
    public string sText_;
    public string sTarget_;

    public int iStep_;
    public PInt iAmount_ = new PInt("qcamounthash", 0, false);
    public PInt iCoinCost_ = new PInt("qcoinhash", 0, false);
    public PInt iCoinStep_ = new PInt("qstephash", 0, false);
    public PFloat fBonus_ = new PFloat("qcbonushash", 1f, false);
    #endregion

    #region main functions
    public ChallengeData()
    {
    }

    /// <summary>
    /// Every protected value is reset before reading, so missing attributes give 0. Bonus also
    /// becomes 0 when absent, replacing the 1 it was constructed with.
    /// </summary>
    public void init(XmlNode pN)
    {
        iAmount_.randRefreshCount();
        iAmount_.setValue(0);

        iCoinCost_.randRefreshCount();
        iCoinCost_.setValue(0);

        iCoinStep_.randRefreshCount();
        iCoinStep_.setValue(0);

        fBonus_.randRefreshCount();        

        iID_ = XMLManager.iGetAttribute(pN, "id", 0);

        sText_ = XMLManager.sGetAttribute(pN, "text", null);
        iAmount_.setValue(XMLManager.iGetAttribute(pN, "amount", 0));
        iCoinCost_.setValue(XMLManager.iGetAttribute(pN, "coinCost", 0));
        iCoinStep_.setValue(XMLManager.iGetAttribute(pN, "coinStep", 0));
        sKind_ = XMLManager.sGetAttribute(pN, "kind", null);
        sPlaceID_ = XMLManager.sGetAttribute(pN, "place", null);
        sTarget_ = XMLManager.sGetAttribute(pN, "target", null);
        fBonus_.setValue(XMLManager.fGetAttribute(pN, "bonus", 0f));
    }
    #endregion
}

public class Challenge
{
    #region variables
    public ChallengeData data;
    public PInt iCurCount_;
    #endregion
    #region main functions
    public Challenge()
    {
        data = new ChallengeData();
        iCurCount_ = new PInt("qvhash", 0, false);
    }

    public void init(XmlNode pN)
    {
        data = new ChallengeData();
        data.init(pN);

        iCurCount_ = new PInt("qvhash", 0, false);
        iCurCount_.randRefreshCount();
    }

    /// <summary>
    /// Builds a challenge without XML; coin values stay 0 and bonus keeps the value given at
    /// construction.
    /// </summary>
    public void init(int id, string text, int amt, string kind)
    {
        data = new ChallengeData();
        data.iID_ = id;
        data.sText_ = text;
        data.iAmount_.setValue(amt);
        data.sKind_ = kind;

        iCurCount_ = new PInt("qvhash", 0, false);
        iCurCount_.randRefreshCount();
    }
    #endregion
}
