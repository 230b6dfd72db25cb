using System.Collections;


public class CashInfo
{
    /// <summary>
    /// Cash Seq
    /// </summary>
    public int iSeq_;

    /// <summary>
    /// Cash Amount
    /// </summary>
    public int iAmount_;

    /// <summary>
    /// Cash product ID
    /// </summary>
    public string sProductID_ = string.Empty;

    /// <summary>
    /// Cash OrderID
    /// </summary>
    public string sOrderID_ = string.Empty;

    public CashInfo(Hashtable pT)
    {
        // Numbers must arrive boxed as double, or the unboxing cast throws; the fraction is
        // truncated, so 2.9 becomes 2.
        this.iSeq_ = (int)((double)pT["seq"]);
        // A missing key yields null here, and ToString then throws.
        this.sProductID_ = pT["product_id"].ToString();
        this.sOrderID_ = pT["order_id"].ToString();
        // This key is capitalized, unlike the other keys.
        this.iAmount_ = (int)((double)pT["Amount"]);
    }

    public CashInfo() { }

}
