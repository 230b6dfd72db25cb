/*
 * An owned bait; data casts the shared content field to BaitData.
 */
using UnityEngine;

//===============================================================
public class Bait : Item
{
	public BaitData data{get{return (BaitData)pContentData_;}set{pContentData_=value;}}
	
	public void init(BaitData pData)
	{
		data = pData;
		base.init();
	}
}
