using UnityEngine;
using System.Xml;

/// <summary>
/// One dot of the route drawn on the lobby map.
/// </summary>
public class Route
{
	public int						iSeq_ = 0;
	public Vector3					vPos_ = Vector3.zero;
	public int						iLevel_ = 0;		// player level at which the dot is reached

	public void init(XmlNode pNode)
	{
		iSeq_ = XMLManager.iGetAttribute(pNode, "seq", 0);
		vPos_ = MapData.ParseVector(XMLManager.sGetAttribute(pNode, "pos"));
		iLevel_ = XMLManager.iGetAttribute(pNode, "level", 0);
	}
}
