using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The prizes of the lucky bag, each with its weight; opening a bag draws one.
/// </summary>
public class LuckyBagManager
{
	private List<string> pNames_ = new List<string>();
	private List<int> pAmounts_ = new List<int>();
	private List<float> pRates_ = new List<float>();
	private float fTotalRate_;

	public void init(XmlNode pN)
	{
		pNames_.Clear();
		pAmounts_.Clear();
		pRates_.Clear();
		fTotalRate_ = 0f;

		foreach (XmlNode pItem in pN)
		{
			pNames_.Add(XMLManager.sGetAttribute(pItem, "name", null));
			pAmounts_.Add(XMLManager.iGetAttribute(pItem, "amount", 1));
			pRates_.Add(XMLManager.fGetAttribute(pItem, "rate", 0f));

			fTotalRate_ += pRates_[pRates_.Count - 1];
		}
	}

	/// <summary>
	/// A weighted draw: rates 2, 3 and 5 give the prizes 20%, 30% and 50%.
	/// </summary>
	public Item getReward()
	{
		float fRan = Random.Range(0f, fTotalRate_);
		int iIndex = pRates_.Count - 1;
		float fSum = 0f;

		for (int i = 0; i < pRates_.Count; i++)
		{
			fSum += pRates_[i];

			if (fRan < fSum)
			{
				iIndex = i;
				break;
			}
		}

		Item pItem = Item.InitItemWithName(pNames_[iIndex]);
		pItem.iCount_.setValue(pAmounts_[iIndex]);

		return pItem;
	}
}
