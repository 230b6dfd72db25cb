using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The prizes of one rally by rank range: each key is an inclusive range (x = first rank, y =
/// last rank) and its items are in the listed order.
/// </summary>
public class RallyReward
{
	public int iID_;

	public Dictionary<Vector2, Item[]> pListReward_ = new Dictionary<Vector2, Item[]>();

	private XmlNode pNode_;

	/// <summary>
	/// The rewards are read with the fishing data, after the item data, so the items can be made
	/// at once; initItmes makes them again from the same node.
	/// </summary>
	public void init(XmlNode pN)
	{
		pNode_ = pN;
		iID_ = XMLManager.iGetAttribute(pN, "id", 0);

		initItmes();
	}

	public void initItmes()
	{
		pListReward_.Clear();

		foreach (XmlNode pR in pNode_)
		{
			Vector2 vRange = new Vector2(XMLManager.iGetAttribute(pR, "from", 0), XMLManager.iGetAttribute(pR, "to", 0));

			string[] sItems = XMLManager.sGetAttribute(pR, "items", string.Empty).Split(',');
			string[] sAmounts = XMLManager.sGetAttribute(pR, "amounts", string.Empty).Split(',');

			Item[] pItems = new Item[sItems.Length];

			for (int i = 0; i < sItems.Length; i++)
			{
				pItems[i] = Item.InitItemWithName(sItems[i]);
				pItems[i].iCount_.setValue(int.Parse(sAmounts[i]));
			}

			pListReward_[vRange] = pItems;
		}
	}
}
