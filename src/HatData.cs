/*
 * Reads a hat's data from XML on top of the wear fields: the hat type and a release bonus, 0 by
 * default.
 */
using UnityEngine;
using System.Xml;

//===============================================================
public class HatData : WearData
{
	public float							fReleaseBonus_ = 0f;
	
	public HatData():base(){}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType3_ = ContentTypeDepth3.eHat;
		
		fReleaseBonus_ = XMLManager.fGetAttribute(pNode, "releasebonus", 0f);
	}
}
