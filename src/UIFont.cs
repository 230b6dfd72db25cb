using UnityEngine;
using System.Xml;

/// <summary>
/// A font listed in guiResourceList.xml, reference counted like UITexture.
/// </summary>
public class UIFont
{
	public string					sID_ = null;
	public string					sPath_ = null;
	public Font						font = null;
	public int						iRefCount_ = 0;

	public UIFont(XmlNode pNode)
	{
		sID_ = XMLManager.sGetAttribute(pNode, "id");
		sPath_ = XMLManager.sGetAttribute(pNode, "path");
	}

	public void load()
	{
		if(font == null) loadFont();
		++iRefCount_;
	}

	/// <summary>
	/// Loads a font in use again from sPath_ (after the path changed).
	/// </summary>
	public void reload()
	{
		if(font != null) loadFont();
	}

	public void release()
	{
		--iRefCount_;
		if(iRefCount_ <= 0)
		{
			iRefCount_ = 0;
			font = null;
		}
	}

	void loadFont()
	{
		font = (Font)DataManager.GetResource(sPath_, typeof(Font));
		if(font != null) font.name = sID_;
	}
}
