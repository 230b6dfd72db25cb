/*
 * Token instance; init stores its TokenData before the base setup.
 */
using UnityEngine;
using System;

[Serializable]
public class Token : Item
{
	public Token():base(){}
	
	public TokenData data{get{return (TokenData)pContentData_;}set{pContentData_=value;}}
	
	public void init(TokenData pData)
	{
		data = pData;
		base.init();
	}
}
