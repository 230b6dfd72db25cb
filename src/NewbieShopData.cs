using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The newbie shop offer for a level range; every child node becomes one offered item, and the
/// shop screens show the first.
/// </summary>
public class NewbieShopData
{
	public int iMinLevel_;
	public int iMaxLevel_;
	public List<LevelupShopItem> pTargetItem_ = new List<LevelupShopItem>();

	public NewbieShopData() {}

	public void init(XmlNode pNode)
	{
		iMinLevel_ = XMLManager.iGetAttribute(pNode, "minlevel", 0);
		iMaxLevel_ = XMLManager.iGetAttribute(pNode, "maxlevel", 0);

		foreach (XmlNode pN in pNode)
		{
			pTargetItem_.Add(new LevelupShopItem(pN));
		}
	}
}
