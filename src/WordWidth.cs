/*
 * Pairs a string with its length and pixel width, either measured once through GUIStyle.CalcSize
 * or supplied by the caller.
 */
using UnityEngine;

[System.Serializable]
public class WordWidth
{
	public string	sStr_;
	public float	fWidth_;
	public	int		iLength_;
	
	public WordWidth(string sStr, GUIStyle pStyle)
	{
		sStr_		= sStr;
		iLength_	= sStr.Length;
		fWidth_		= pStyle.CalcSize(new GUIContent(sStr_)).x;
	}
	
	public WordWidth(string sStr, float fWidth)
	{
		sStr_		= sStr;
		iLength_	= sStr.Length;
		fWidth_		= fWidth;
	}
}
