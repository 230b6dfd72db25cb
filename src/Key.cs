/*
 * An Item whose data is the KeyData given to init, stored before base.init runs.
 */
using UnityEngine;

//===============================================================
public class Key : Item
{
	public KeyData data{get{return (KeyData)pContentData_;}set{pContentData_=value;}}
	
	public void init(KeyData pData)
	{
		data = pData;
		base.init();
	}
}
