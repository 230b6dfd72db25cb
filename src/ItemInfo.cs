using UnityEngine;
using System.Xml;

//===============================================================
// An item name and count handed out as a reward, for one gender or both (eNone).
public class ItemInfo
{
	public string							sName_ = null;
	public int								iCount_ = 0;
	public ItemGender						iGender_ = ItemGender.eNone;
	public string							sMsg_ = null;
	
	public void init(string sName, int iCount, ItemGender iGender)
	{
		sName_ = sName;
		iCount_ = iCount;
		iGender_ = iGender;
	}
	
	public void init(XmlNode pNode)
	{
		init(XMLManager.sGetAttribute(pNode, "name"),
			XMLManager.iGetAttribute(pNode, "amount", 0),
			ItemData.ParseItemGender(XMLManager.sGetAttribute(pNode, "gender", "c")));
		sMsg_ = XMLManager.sGetAttribute(pNode, "msg", string.Empty);
	}
}
