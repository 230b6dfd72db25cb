using UnityEngine;
using System.Xml;

/// <summary>
/// One prize of a vending machine: the item, its amount, its weight in the draw, whether the
/// catalog shows it and which character it is for.
/// </summary>
public class VendingReward
{
	public ItemData pData_;
	public PInt iAmount_ = new PInt("vendingamount", 1, false);
	public float fRate_;
	public bool bView_ = true;
	public ItemGender iGender_ = ItemGender.eNone;

	public void init(XmlNode pN)
	{
		pData_ = DataManager.shared.getItemDataByName(XMLManager.sGetAttribute(pN, "name", string.Empty));

		iAmount_.randRefreshCount();
		iAmount_.setValue(XMLManager.iGetAttribute(pN, "amount", 1));

		fRate_ = XMLManager.fGetAttribute(pN, "rate", 0f);
		bView_ = XMLManager.bGetAttribute(pN, "view", true);
		iGender_ = ItemData.ParseItemGender(XMLManager.sGetAttribute(pN, "sex", null));
	}

	public Item getRewardItem()
	{
		Item pItem = Item.InitItemWithName(pData_.sName_);
		pItem.iCount_.setValue(iAmount_.iRealValue);

		return pItem;
	}
}
