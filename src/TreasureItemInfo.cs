using System.Xml;

//===============================================================
// One possible content of a treasure box: an item, its amount and its weight among the box's contents.
public class TreasureItemInfo
{
	public string							sName_ = null;
	public int								iAmount_ = 1;
	public float							fRate_ = 0f;
	
	public TreasureItemInfo(XmlNode pNode)
	{
		sName_ = XMLManager.sGetAttribute(pNode, "name");
		iAmount_ = XMLManager.iGetAttribute(pNode, "amount", 1);
		fRate_ = XMLManager.fGetAttribute(pNode, "rate", 0f);
	}
}
