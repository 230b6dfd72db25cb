using UnityEngine;
using System.Xml;

/// <summary>
/// One offer of the level-up and newbie shops: an item, its bundle amount and its shop price;
/// the original price is the item's own unit price, shown struck through beside it.
/// </summary>
public class LevelupShopItem
{
	public ItemData pItem_;
	public PInt iAmount_ = new PInt("lvshopamount", 1, false);
	public PFloat fPrice_ = new PFloat("lvshopprice", 0f, false);
	public PFloat fOriginalPrice_ = new PFloat("lvshoporiginal", 0f, false);
	public ItemGender iGender_ = ItemGender.eNone;

	public LevelupShopItem(XmlNode pN)
	{
		pItem_ = DataManager.shared.getItemDataByName(XMLManager.sGetAttribute(pN, "name", string.Empty));

		iAmount_.randRefreshCount();
		iAmount_.setValue(XMLManager.iGetAttribute(pN, "amount", 1));

		fPrice_.randRefreshCount();
		fPrice_.setValue(XMLManager.fGetAttribute(pN, "price", 0f));

		fOriginalPrice_.randRefreshCount();

		iGender_ = ItemData.ParseItemGender(XMLManager.sGetAttribute(pN, "sex", null));
	}

	public void updateOriginalPrice()
	{
		fOriginalPrice_.setValue(pItem_.getOriginalUnitPrice());
	}

	/// <summary>
	/// The cost is counted as buyItem pays it: baits, stones and potions cost the price times the
	/// amount, other items the price once.
	/// </summary>
	public bool canBuy()
	{
		int iCost = (int)fPrice_.fRealValue;

		if (pItem_.iType3_ == ContentTypeDepth3.eBait ||
			pItem_.iType3_ == ContentTypeDepth3.eEStone ||
			pItem_.iType3_ == ContentTypeDepth3.ePotion)
		{
			iCost = (int)(fPrice_.fRealValue * iAmount_.iRealValue);
		}

		if (pItem_.bCash_)
			return PlayerManager.shared.haveEnoughCashFor(iCost);

		return PlayerManager.shared.haveEnoughGoldFor(iCost);
	}
}
