/*
 * A worn bottom; data casts the shared content field to BottomData.
 */
using UnityEngine;

//===============================================================
public class Bottom : Wear
{
	public Bottom():base(){}
	
	public BottomData data{get{return (BottomData)pContentData_;}set{pContentData_=value;}}
}
