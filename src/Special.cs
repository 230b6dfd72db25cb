/*
 * Special item instance; init stores its SpecialData, then runs the base setup.
 */
using UnityEngine;
 
public class Special : Item
{
	public Special():base(){}
	
	public SpecialData data{get{return (SpecialData)pContentData_;}set{pContentData_=value;}}
	
	public void init(SpecialData pData)
	{
		data = pData;
		base.init();
	}
}
