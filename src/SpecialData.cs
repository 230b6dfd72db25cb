/*
 * Countable special item definition whose effect and use attributes are mapped to enum values.
 */
using UnityEngine;
using System.Xml;

public class SpecialData : ItemData
{
	public SpecialEffectType iJewelEffectType_;//보석효과 
	public SpecialUseType iJewelUseType_;//보석 아이템이 영향을 미치는 대상
	
	public SpecialData():base(){}
    
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eEtc;
		iType3_ = ContentTypeDepth3.eSpecial;
		
		iJewelEffectType_ = ParseEffectType(XMLManager.sGetAttribute(pNode, "effect", null));
		iJewelUseType_ = ParseUseType(XMLManager.sGetAttribute(pNode, "use", null));
                bCountable_ = true;
       	}
	
	/// <summary>
	/// Only protect and success are recognised; anything else, including null, falls back to
	/// eProtect.
	/// </summary>
	public static SpecialEffectType ParseEffectType(string sType)
	{
		if (  sType == "protect" )
			return SpecialEffectType.eProtect;
		
		if (sType == "success")
			return SpecialEffectType.eSuccess;
		
		return SpecialEffectType.eProtect;
	}
	
	/// <summary>
	/// Only reinforce and compose are recognised; any other text, including null, gives eReinforce.
	/// </summary>
	public static SpecialUseType ParseUseType(string sType)
	{
		if (sType == "reinforce")
			return SpecialUseType.eReinforce;
		
		if ( sType == "compose" )
			return SpecialUseType.eCompose;
		
		return SpecialUseType.eReinforce;
	}
}
