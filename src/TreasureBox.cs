using UnityEngine;

//===============================================================
public class TreasureBox : Item
{
	public TreasureBoxData data{get{return (TreasureBoxData)pContentData_;}set{pContentData_=value;}}
	
	public void init(TreasureBoxData pData)
	{
		data = pData;
		base.init();
	}
	
	/// <summary>
	/// The boxes of a catch share one roll (1..99): this box drops when the roll falls in its slice
	/// of the grade's drop rates, which starts where the previous boxes' slices end.
	/// </summary>
	public bool canGetReward(FishGrade iGrade, float fCurRate, float fRand)
	{
		return fRand > fCurRate && fRand <= fCurRate + data.pRateDic_[iGrade];
	}
	
	/// <summary>
	/// Picks one content by weight and makes it as a new item.
	/// </summary>
	public Item getReward()
	{
		float fTotal = 0f;
		foreach(TreasureItemInfo pInfo in data.pDropItemInfos_) fTotal += pInfo.fRate_;
		
		float fRand = Random.Range(0f, fTotal);
		TreasureItemInfo pPicked = data.pDropItemInfos_[data.pDropItemInfos_.Count - 1];
		foreach(TreasureItemInfo pInfo in data.pDropItemInfos_)
		{
			if(fRand < pInfo.fRate_) { pPicked = pInfo; break; }
			fRand -= pInfo.fRate_;
		}
		
		Item pItem = Item.InitItemWithName(pPicked.sName_);
		pItem.iCount_.setValue(pPicked.iAmount_);
		return pItem;
	}
}
