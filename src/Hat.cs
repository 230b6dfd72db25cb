/*
 * Hat item whose data property reads its content data as HatData.
 */
using UnityEngine;

//===============================================================
public class Hat : Wear
{
	public Hat():base(){}
	
	public HatData data{get{return (HatData)pContentData_;}set{pContentData_=value;}}
}
