/*
 * Reads a glove's data from its XML node on top of the wear fields: the glove type, a stun bonus
 * and a texture name.
 */
using UnityEngine;
using System.Xml;

//===============================================================
public class GloveData : WearData
{
	public float							fStunBonus_ = 0f;
	public string							sTex_ = null;	// texture name under Item/Glove/tex_
	
	public GloveData():base(){}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType3_ = ContentTypeDepth3.eGlove;
		
		fStunBonus_ = XMLManager.fGetAttribute(pNode, "stunbonus", 0f);
		// Without a tex attribute, the texture name falls back to sPart_.
		sTex_ = XMLManager.sGetAttribute(pNode, "tex", sPart_);
	}
}
