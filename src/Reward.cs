using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// A list of reward items, one per kind with its amount; sName_, when set, is the stat that marks
/// the reward as taken.
/// </summary>
public class Reward
{
	public string sName_;
	public bool bGot_;

	public List<string> pKind_ = new List<string>();
	public List<PInt> pAmount_ = new List<PInt>();
	public List<Item> pItem_ = new List<Item>();

	public Reward()
	{
	}

	/// <summary>
	/// Each child node is one reward: its item name and amount.
	/// </summary>
	public virtual void init(XmlNode pN)
	{
		pKind_ = new List<string>();
		pAmount_ = new List<PInt>();

		sName_ = XMLManager.sGetAttribute(pN, "name", null);

		foreach (XmlNode pR in pN)
		{
			pKind_.Add(XMLManager.sGetAttribute(pR, "name", null));

			PInt pPInt = new PInt("qramount", XMLManager.iGetAttribute(pR, "amount", 0), false);
			pPInt.randRefreshCount();
			pAmount_.Add(pPInt);
		}
	}

	/// <summary>
	/// Builds the items from the kinds and amounts by position, and reads the taken flag from the
	/// stat when the reward has one.
	/// </summary>
	public virtual void initRewards()
	{
		pItem_ = new List<Item>();

		for (int i = 0; i < pKind_.Count && i < pAmount_.Count; i++)
		{
			Item pItem = Item.InitItemWithName(pKind_[i]);
			pItem.iCount_.setValue(pAmount_[i].iRealValue);
			pItem_.Add(pItem);
		}

		if (sName_ != null)
		{
			bGot_ = StatManager.shared.getStatValue(sName_) > 0;
		}
	}

	/// <summary>
	/// Pays every item: cash is summed and paid once, gold, hook and exp go to the player, the
	/// rest into the bag. sRef names the source in the logs.
	/// </summary>
	public virtual void getItem(string sRef)
	{
		int iCash = 0;

		foreach (Item pItem in pItem_)
		{
			if (pItem.data.sName_.Contains("cash"))
			{
				iCash += pItem.iCount_.iRealValue;
			}
			else if (pItem.data.sName_.Contains("gold"))
			{
				PlayerManager.shared.updateGold(pItem.iCount_.iRealValue, sRef, true, true);
			}
			else if (pItem.data.sName_.Contains("hook"))
			{
				PlayerManager.shared.getHP(pItem.iCount_.iRealValue, true);
			}
			else if (pItem.data.sName_.Contains("exp"))
			{
				PlayerManager.shared.updateExp(pItem.iCount_.iRealValue);
			}
			else
			{
				PlayerManager.shared.addChangeList(pItem, pItem.iCount_.iRealValue);
			}
		}

		PlayerManager.shared.addItem();

		// The cash is always set, even when 0, because didUpdateQuest applies the pending value.
		PlayerManager.shared.setUpdatingCash(iCash, sRef);

		Hashtable pHT = new Hashtable();
		pHT.Add("transactionid", string.Empty);
		pHT.Add("ref", sRef);

		PlayerManager.shared.didUpdateQuest(pHT);
	}

	public void loadImages()
	{
		foreach (Item pItem in pItem_)
		{
			pItem.data.loadInvenImg();
		}
	}

	public void releaseImages()
	{
		foreach (Item pItem in pItem_)
		{
			pItem.data.releaseInvenImg();
		}
	}
}
