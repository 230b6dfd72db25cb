/*
 * Bottom definition: wear data plus a long-trousers flag and a strength bonus, which default to
 * true and 0 when omitted.
 */
using UnityEngine;
using System.Xml;

//===============================================================
public class BottomData : WearData
{
	public bool								bLong_ = true;	// long trousers
	public float							fSTRBonus_ = 0f;
	
	public BottomData():base(){}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType3_ = ContentTypeDepth3.eBottom;
		
		bLong_ = XMLManager.bGetAttribute(pNode, "long", true);
		fSTRBonus_ = XMLManager.fGetAttribute(pNode, "strbonus", 0f);
	}
}
