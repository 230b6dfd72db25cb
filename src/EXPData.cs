/*
 * Countable experience record with its own second-tier type, whose name getters return plain
 * translated text.
 */
using UnityEngine;
using System.Xml;

//================================================
public class EXPData : ItemData
{
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eEXP;
		iType3_ = ContentTypeDepth3.eEXP;
		
		bCountable_ = true;
	}
	
	public override string getColoredLevelName(int iLevelInstance = 0)
	{	
		// The level argument is ignored, so no level tag is shown.
		return GUIManager.GetText(sName_);
	}

	public override string getColoredName()
	{
		return GUIManager.GetText(sName_);
	}
}
