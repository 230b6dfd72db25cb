/*
 * Countable, bundled stone record whose price getters use a fixed table of bundle sizes.
 */
using UnityEngine;
using System.Xml;
//===================================================
public class EStoneData : ItemData
{
	/// <summary>
	/// Indexes 0 to 6 give bundles of 1 to 60 and an index outside that range throws; with a price
	/// of 100, getRealPrice(3) returns 3000.
	/// </summary>
	public static PInt[]	pBundle_ = new PInt[] { new PInt("estonebundle0",	1), 
													new PInt("estonebundle1",	10),
													new PInt("estonebundle2",	20),
													new PInt("estonebundle3",	30),
													new PInt("estonebundle4",	40),
													new PInt("estonebundle5",	50),
													new PInt("estonebundle6",	60) };
	
	public override int getViewBundle(int i) { return pBundle_[i].iViewValue; }
	public override int getRealBundle(int i) { return pBundle_[i].iRealValue; }
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eEtc;
		iType3_ = ContentTypeDepth3.eEStone;
		
		bCountable_ = true;
		bBundle_ = true;
	}

	public override string getColoredLevelName(int iLevelInstance = 0)
	{	
		return getColoredName();
	}
}
