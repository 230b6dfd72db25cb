/*
 * Countable material record that reads its material kind from XML and shows its name without a
 * level tag.
 */
using UnityEngine;
using System.Xml;

//==================================================
public class EMaterialData : ItemData
{
	public EMaterialKind					iEMaterialKind_ = EMaterialKind.eBone;
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eEtc;
		iType3_ = ContentTypeDepth3.eEMaterial;
		
		iEMaterialKind_ = ParseEMaterialKind(XMLManager.sGetAttribute(pNode, "material_kind"));
		
		bCountable_ = true;
	}
	
	public static EMaterialKind ParseEMaterialKind(string sKind)
	{
		// Null or empty input logs and gives eBone; the match is case-sensitive, "bone" is checked
		// first, and any other text also logs and falls back to eBone.
		if(sKind == null || sKind == string.Empty) { Log.Print("wrong input of ematerial kind"); return EMaterialKind.eBone; }
		
		if(sKind.Contains("bone"))
			return EMaterialKind.eBone;
		if(sKind.Contains("pearl"))
			return EMaterialKind.ePearl;
		
		Log.Print("wrong ematerial kind ........");
		return EMaterialKind.eBone;
	}
	
	public override string getColoredLevelName(int iLevelInstance = 0)
	{	
		return getColoredName();
	}
}
