/*
 * An Item backed by LuckyBagData; init stores that data and then calls base.init.
 */
using UnityEngine;

//===============================================================
public class LuckyBag : Item
{
	public LuckyBagData data{get{return (LuckyBagData)pContentData_;}set{pContentData_=value;}}
	
	public void init(LuckyBagData pData)
	{
		data = pData;
		base.init();
	}
}
