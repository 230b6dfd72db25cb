using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Recommends a shop item after a failed catch: each failure adds fRate_ to the chance, and when
/// the roll hits, an item the player's level allows is drawn by weight and offered.
/// </summary>
public class RecommendedItemManager
{
	private float fRate_;
	private List<RecommendedItem> pItems_ = new List<RecommendedItem>();

	public void init(XmlNode pN)
	{
		fRate_ = XMLManager.fGetAttribute(pN, "rate", 0f);

		pItems_.Clear();

		foreach (XmlNode pItemN in pN)
		{
			RecommendedItem pItem = new RecommendedItem();
			pItem.init(pItemN);
			pItems_.Add(pItem);
		}
	}

	/// <summary>
	/// Raises the chance by fRate_ and rolls it; a hit starts the chance again from 0.
	/// </summary>
	public bool checkRecommendRate()
	{
		RecommendedItem.fCurrRate_ += fRate_;

		if (Random.value < RecommendedItem.fCurrRate_)
		{
			RecommendedItem.fCurrRate_ = 0f;
			return true;
		}

		return false;
	}

	/// <summary>
	/// A weighted draw among the listed items the player's level allows; null when none does.
	/// </summary>
	public ItemData getRecommendedItem()
	{
		List<RecommendedItem> pList = new List<RecommendedItem>();
		float fTotal = 0f;

		foreach (RecommendedItem pItem in pItems_)
		{
			ItemData pData = DataManager.shared.getItemDataByName(pItem.sName_);

			if (pData != null && PlayerManager.shared.isEnoughLevelFor(pData))
			{
				pList.Add(pItem);
				fTotal += pItem.fRate_;
			}
		}

		if (pList.Count == 0)
			return null;

		float fRan = Random.Range(0f, fTotal);
		float fSum = 0f;

		foreach (RecommendedItem pItem in pList)
		{
			fSum += pItem.fRate_;

			if (fRan < fSum)
				return DataManager.shared.getItemDataByName(pItem.sName_);
		}

		return DataManager.shared.getItemDataByName(pList[pList.Count - 1].sName_);
	}

	/// <summary>
	/// Opens the buy popup on a recommended item.
	/// </summary>
	public void recommend()
	{
		ItemData pItem = getRecommendedItem();

		if (pItem == null)
			return;

		SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, true);
		ShopBuyPopupScene.shared.setItem(pItem, ShopKind.eRecommendItemShop);
	}
}
