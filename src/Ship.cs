/*
 * Owned ship instance; init stores its ShipData before the base setup.
 */
using UnityEngine;
using System;

[Serializable]
public class Ship : Item 
{
	public Ship():base(){}
	
	public ShipData data{get{return (ShipData)pContentData_;}set{pContentData_=value;}}

	public void init(ShipData pData)
	{
		data = pData;
		base.init();
	}
}
