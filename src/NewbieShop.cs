using UnityEngine;

/// <summary>
/// Wraps one NewbieShopData, in the same way as LevelupShop.
/// </summary>
public class NewbieShop
{
	protected NewbieShopData pData_;

	public NewbieShop() {}

	public NewbieShopData data
	{
		get { return pData_; }
		set { pData_ = value; }
	}

	public void init(NewbieShopData pNSD)
	{
		data = pNSD;
	}
}
