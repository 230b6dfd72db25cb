/*
 * Bait definitions read from XML: countable items sold in bundle sizes from one static table.
 */
using UnityEngine;
using System.Xml;

//===============================================================
public class BaitData : ItemData
{
	// Bundle sizes the shop sells baits in (the baits element's "bundle" list).
	public static PInt[]					pBundle_;
	
	public BaitData():base(){}
	
	/// <summary>
	/// Both lookups read the table shared by all baits, so it must be filled first and i kept in
	/// range.
	/// </summary>
	public override int getViewBundle(int i) { return pBundle_[i].iViewValue; }
	public override int getRealBundle(int i) { return pBundle_[i].iRealValue; }
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eBait;
		iType3_ = ContentTypeDepth3.eBait;
		bCountable_ = true;
		bBundle_ = true;
	}
	
	public override string getColoredLevelName(int iLevelInstance = 0)
	{
		return getColoredName();
	}
}
