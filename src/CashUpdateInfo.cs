/*
 * Serializable record of one cash update: the amount held in a PInt, plus reference, transaction
 * ID, present flag, gift name and charged cash.
 */
using System;

[Serializable]
public class CashUpdateInfo
{
    public PInt iCash_;
    public string sRef_;
    public string sTransactionID_;
    public bool bIsPresent_;
    public string sGiftName_;
    public int iChargedCash_;

    public CashUpdateInfo(int iCash, string sRef, string sTransactionID, bool bIsPresent, string sGiftName, int iChargedCash)
    {
        // Only the amount is wrapped in a PInt, under a fixed key string, and its refresh count is
        // randomized; the other arguments are stored as passed.
        iCash_ = new PInt("cashtoupdatehash", iCash);
        iCash_.randRefreshCount();
        sRef_ = sRef;
        sTransactionID_ = sTransactionID;
        bIsPresent_ = bIsPresent;
        sGiftName_ = sGiftName;
        iChargedCash_ = iChargedCash;
    }

};
