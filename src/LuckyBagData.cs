using UnityEngine;
using System.Xml;

//===============================================================
// Lucky bag; what it gives is drawn by the LuckyBagManager.
public class LuckyBagData : ItemData
{
	public LuckyBagData():base(){}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eEtc;
		iType3_ = ContentTypeDepth3.eLuckyBag;
		bCountable_ = true;
	}
	
	public override string getColoredLevelName(int iLevelInstance = 0)
	{
		return getColoredName();
	}
}
