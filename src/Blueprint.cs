/*
 * An owned blueprint; data casts the shared content field to BlueprintData.
 */
using UnityEngine;

//===============================================================
public class Blueprint : Item
{
	public BlueprintData data{get{return (BlueprintData)pContentData_;}set{pContentData_=value;}}
	
	public void init(BlueprintData pData)
	{
		data = pData;
		base.init();
	}
}
