/*
 * Builds a price from an XML node, reading its gold and cash attributes into two PInt fields.
 */
using System.Xml;

public class Cost
{
    public PInt iGold_;
    public PInt iCash_;

    public Cost(XmlNode pNode)
    {
        iGold_ = new PInt("costgoldhash", 0);
        iGold_.randRefreshCount();
        iCash_ = new PInt("costcashhash", 0);
        iCash_.randRefreshCount();

        // Each PInt starts at 0 with a randomized refresh count before the attribute value is set.
        iGold_.setValue(XMLManager.iGetAttribute(pNode, "gold"));
        iCash_.setValue(XMLManager.iGetAttribute(pNode, "cash"));

    }
};
