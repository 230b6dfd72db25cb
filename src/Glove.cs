/*
 * Glove item whose data property reads its content data as GloveData.
 */
using UnityEngine;

//===============================================================
public class Glove : Wear
{
	public Glove():base(){}
	
	public GloveData data{get{return (GloveData)pContentData_;}set{pContentData_=value;}}
}
