/*
 * Item instance bound to an EStoneData; data is set before the base init builds the ID.
 */
using UnityEngine;

//================================================
public class EStone : Item
{
	public EStoneData data { get{ return (EStoneData)pContentData_; } set { pContentData_ = value; } } 
	
	public void init(EStoneData pData)
	{
		data = pData;	
		init();
	}
}
