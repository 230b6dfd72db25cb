using UnityEngine;
using System.Xml;

/// <summary>
/// A GUI texture listed in guiResourceList.xml, loaded on the first use and dropped after the last
/// release. The loaded texture carries the id as its name, which is how GUIManager releases it.
/// </summary>
public class UITexture
{
	public string					sID_ = null;
	public string					sPath_ = null;
	public Texture2D				texture = null;
	public int						iRefCount_ = 0;

	public UITexture(XmlNode pNode)
	{
		sID_ = XMLManager.sGetAttribute(pNode, "id");
		sPath_ = XMLManager.sGetAttribute(pNode, "path");
	}

	public void load()
	{
		if(texture == null)
		{
			texture = (Texture2D)DataManager.GetResource(sPath_, typeof(Texture2D));
			if(texture != null) texture.name = sID_;
		}
		++iRefCount_;
	}

	public void release()
	{
		--iRefCount_;
		if(iRefCount_ <= 0)
		{
			iRefCount_ = 0;
			texture = null;
		}
	}
}
