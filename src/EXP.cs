/*
 * Item instance whose data property and init take a TokenData record, set before the base init
 * builds the ID.
 */
using UnityEngine;

//================================================
public class EXP : Item
{
	public TokenData data { get{ return (TokenData)pContentData_; } set { pContentData_ = value; } } 
	
	public void init(TokenData pData)
	{
		data = pData;	
		init();
	}
}
