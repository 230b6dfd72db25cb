using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

//===============================================================
[System.Serializable]
public class LineData : GearData
{
	public Color							cColor_ = Color.white;
	
	// Bounds of tension grades 1, 2 and 3 as parts of the maximum tension: below the first the
	// line is slack (grade 0), from the third on it is close to snapping (grade 3).
	public List<float>						fTensionGrade_ = new List<float>();
	
	public LineData():base(){}
	
	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType3_ = ContentTypeDepth3.eLine;
		
		cColor_ = XMLManager.cGetAttribute(pNode, "color", Color.white);
		
		fTensionGrade_.Clear();
		foreach(string sGrade in XMLManager.sGetAttribute(pNode, "tensiongrade", "0.15,0.4,0.8").Split(','))
			fTensionGrade_.Add(float.Parse(sGrade, CultureInfo.InvariantCulture));
	}
	
	/// <summary>
	/// Seconds a line adds to the fishing time: half a second per level, rounded.
	/// </summary>
	public static float GetFishingTime(float fLevel)
	{
		return Mathf.Round(fLevel * 0.5f);
	}
}
