/*
 * Countable token definition in the etc category, shown by its localized name without colour or
 * level decoration.
 */
using UnityEngine;
using System.Xml;

public class TokenData : ItemData
{
	public TokenData():base(){}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eEtc;
		iType3_ = ContentTypeDepth3.eToken;
		bCountable_ = true;
	}
	
		
	public override string getColoredLevelName (int iLevelInstance)
	{
		return GUIManager.GetText(sName_);
	}
	
	public override string getColoredName ()
	{
		return GUIManager.GetText(sName_);
	}
}
