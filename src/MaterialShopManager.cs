using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Offers a material after a catch: the shop whose level range holds the fish's level is picked,
/// fRate_ is the chance of an offer, and the offered item is drawn from that shop by weight and
/// sold at the shop's own amount and price.
/// </summary>
public class MaterialShopManager
{
	private float fRate_;
	private List<MaterialShop> pShops_ = new List<MaterialShop>();
	private MaterialShop pCurrShop_;

	public void init(XmlNode pN)
	{
		fRate_ = XMLManager.fGetAttribute(pN, "rate", 0f);

		pShops_.Clear();

		foreach (XmlNode pShopN in pN)
		{
			MaterialShop pShop = new MaterialShop();
			pShop.init(pShopN);
			pShops_.Add(pShop);
		}
	}

	/// <summary>
	/// True when a shop fits the fish's level and the chance roll hits; that shop is then the one
	/// recommend offers from.
	/// </summary>
	public bool checkMaterialShop(Fish pFish)
	{
		pCurrShop_ = null;

		int iLevel = (int)pFish.fLevel_;

		foreach (MaterialShop pShop in pShops_)
		{
			if (pShop.iMinlevel_ <= iLevel && iLevel <= pShop.iMaxlevel_ && pShop.pItems_.Count > 0)
			{
				pCurrShop_ = pShop;
				break;
			}
		}

		return pCurrShop_ != null && Random.value < fRate_;
	}

	/// <summary>
	/// Draws an item of the current shop from its rate slices and opens the buy popup with the
	/// shop's amount, price and currency.
	/// </summary>
	public void recommend()
	{
		float fRan = Random.Range(0f, pCurrShop_.fTotalRate_);
		MaterialShopItem pPick = null;

		foreach (MaterialShopItem pItem in pCurrShop_.pItems_.Values)
		{
			pPick = pItem;

			if (pItem.fMinRate_ <= fRan && fRan < pItem.fMaxRate_)
				break;
		}

		SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, true);
		ShopBuyPopupScene.shared.setItem(DataManager.shared.getItemDataByName(pPick.sName_), ShopKind.eMaterialShop);
		ShopBuyPopupScene.shared.overlappingItemInfo(pPick.iPrice_.iRealValue, pPick.iAmount_.iRealValue, pPick.bCash_);
	}
}
