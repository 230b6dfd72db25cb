using UnityEngine;
using System.Xml;

//===============================================================
// Key that opens treasure boxes.
public class KeyData : ItemData
{
	// Bundle sizes the shop sells keys in (the keys element's "bundle" list).
	public static PInt[]					pBundle_;
	
	public KeyData():base(){}
	
	public override int getViewBundle(int i) { return pBundle_[i].iViewValue; }
	public override int getRealBundle(int i) { return pBundle_[i].iRealValue; }
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eEtc;
		iType3_ = ContentTypeDepth3.eKey;
		bCountable_ = true;
		bBundle_ = true;
	}
	
	public override string getColoredLevelName(int iLevelInstance = 0)
	{
		return getColoredName();
	}
}
