/*
 * Blueprint definition: a countable item of etc type with no level, so its level name is just its
 * colored name.
 */
using UnityEngine;
using System.Xml;

//===============================================================
// Blueprint needed to awaken gear.
public class BlueprintData : ItemData
{
	public BlueprintData():base(){}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eEtc;
		iType3_ = ContentTypeDepth3.eBlueprint;
		bCountable_ = true;
	}
	
	public override string getColoredLevelName(int iLevelInstance = 0)
	{
		return getColoredName();
	}
}
