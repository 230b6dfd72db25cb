using UnityEngine;
using System;
using System.Xml;

//===============================================================
[Serializable]
public class GearData : ItemData
{
	public PFloat							fCritical_ = new PFloat("critical", 0f, false);
	public float							fLevel_ = 0f;
	
	public GearData() : base() {}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType2_ = ContentTypeDepth2.eGear;
		
		// The gear level drives its stats; it defaults to the level needed to use it.
		fLevel_ = XMLManager.fGetAttribute(pNode, "level", (float)iMinLevel_);
		fCritical_.setValue(XMLManager.fGetAttribute(pNode, "critical", 0f));
	}
	
	/// <summary>
	/// Level of the bare gear, before enchanting and awakening.
	/// </summary>
	public float getBaseGearLevel() { return fLevel_; }
}
