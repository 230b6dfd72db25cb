/*
 * Item instance bound to an EMaterialData; init sets the data before the base init builds the ID.
 */
using UnityEngine;

//====================================================
public class EMaterial : Item
{
	public EMaterialData data { get{ return (EMaterialData)pContentData_; } set { pContentData_ = value; } } 
	
	public void init(EMaterialData pData)
	{
		data = pData;	
		init();
	}
}
