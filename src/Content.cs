/*
 * Wraps a shared ContentData record as one owned instance: the data property points at the record,
 * init stamps a unique ID made from the record's name, and the name getters forward to the record
 * using this instance's minimum level. Subclasses narrow data to their own record type and
 * override the draw hooks.
 */
using UnityEngine;

//===============================================================
[System.Serializable]
public class Content
{
	protected ContentData				pContentData_;
	
	public string						sUniqueID_;
	
	public ContentData data { get{ return pContentData_; } set { pContentData_ = value; } } 
	
	public virtual int getMinLevel(){ return data.iMinLevel_; }
	public virtual string getColoredNameW() { return data.getColoredNameW(); }				
	public virtual string getColoredLevelNameW(){ return data.getColoredLevelNameW(getMinLevel()); }
	public virtual string getColoredLevelName(){ return data.getColoredLevelName(getMinLevel()); }
	public virtual string getColoredName(){ return data.getColoredName(); }
	
	public virtual void init()
	{	
		// Without data no ID is made, so sUniqueID_ keeps whatever it held before.
		if(data != null) sUniqueID_ = PlayerManager.shared.createUniqueID(data.sName_);
	}
	
	public static ContentTypeDepth3 ParseContentType(string sKind)
	{
		// Matches only the exact enum member name, such as "eRod"; anything else, including "rod",
		// falls back to eBait.
		foreach(var v in System.Enum.GetValues(typeof(ContentTypeDepth3))) { if(sKind == v.ToString()) return (ContentTypeDepth3)v; } return ContentTypeDepth3.eBait;
	}
	
	/// <summary>
	/// The base draw hooks draw nothing and report zero height.
	/// </summary>
	public virtual float  drawInfo (GUIStyle pTitle, GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, Vector3 vOffset, float fELevelBonus=-1f, float fALevelBonus=-1f) { return 0f; }
	public virtual float drawInfo2(GUIStyle pGrade, GUIStyle pStat, ref Rect cLineRect , float fOffsetY) { return 0f; }
}
