/*
 * An inventory item whose content is a WearData; init stores the data, then runs the base item
 * setup.
 */
using UnityEngine;

//===============================================================
[System.Serializable]
public class Wear : Item
{
	public Wear() : base() {}
	
	public WearData data { get { return (WearData)pContentData_; } set { pContentData_ = value; } }
	
	public void init(WearData pData)
	{
		data = pData;
		base.init();
	}
}
