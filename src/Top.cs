/*
 * Worn top instance, with a typed accessor for its TopData.
 */
using UnityEngine;

public class Top : Wear 
{
	public Top():base(){}
	
	public TopData data{get{return (TopData)pContentData_;}set{pContentData_=value;}}
}
