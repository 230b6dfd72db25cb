/*
 * Reads one world-map entry from an XML node: init fills the fields from attributes, and
 * ParseVector turns the "properlevel" text into numbers.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

/// <summary>
/// A map button of the lobby world map; it holds the areas of its kind.
/// </summary>
public class MapData
{
	public int						iMapID_ = 0;
	public AreaKind					iKind_ = AreaKind.eKR;
	public string					sName_ = null;
	public Vector2					vBtn_ = Vector2.zero;
	public Vector3					vProperLevel_ = Vector3.zero;	// min, max player level
	public bool						bOpen_ = true;
	public int						iMinLevel_ = 0;
	/// <summary>
	/// Not read from XML: MapManager.CalcRootLimit sets it from bOpen_ and the player's level
	/// against iMinLevel_.
	/// </summary>
	public bool						bOpened_ = false;
	public bool						bShow_ = true;
	/// <summary>
	/// Filled by MapManager.UpdateQuestCount from the map's non-hard areas.
	/// </summary>
	public int						iQuestCount_ = 0;

	public void init(XmlNode pNode)
	{
		iMapID_ = XMLManager.iGetAttribute(pNode, "id", 0);
		iKind_ = AreaData.ParseAreaKind(XMLManager.sGetAttribute(pNode, "kind"));
		sName_ = XMLManager.sGetAttribute(pNode, "name");
		vBtn_ = XMLManager.v2GetAttribute(pNode, "btn");
		vProperLevel_ = ParseVector(XMLManager.sGetAttribute(pNode, "properlevel"));
		bOpen_ = XMLManager.bGetAttribute(pNode, "open", true);
		iMinLevel_ = XMLManager.iGetAttribute(pNode, "minlevel", 0);
		bShow_ = XMLManager.bGetAttribute(pNode, "show", true);
	}

	/// <summary>
	/// "x,y" or "x,y,z".
	/// </summary>
	public static Vector3 ParseVector(string sValue)
	{
		string[] sV = sValue.Split(',');
		// InvariantCulture keeps the dot as the decimal mark on any device locale; "10,20" gives
		// (10, 20, 0), and text with fewer than two parts throws.
		return new Vector3(float.Parse(sV[0], CultureInfo.InvariantCulture), float.Parse(sV[1], CultureInfo.InvariantCulture), sV.Length > 2 ? float.Parse(sV[2], CultureInfo.InvariantCulture) : 0f);
	}
}
