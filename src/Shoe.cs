/*
 * Worn shoe instance, with a typed accessor for its ShoeData.
 */
using UnityEngine;

public class Shoe : Wear 
{
	public Shoe():base(){}
	
	public ShoeData data{get{return (ShoeData)pContentData_;}set{pContentData_=value;}}
}
