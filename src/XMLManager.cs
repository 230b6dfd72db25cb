/*
 * Loads XML documents from a URL, from Resources on mobile, or from the project's Assets/Resources
 * folder on other platforms, and saves them back on Windows. Static helpers read typed values from
 * element text or attributes with a default, and others add, update and remove attributes and
 * child elements. Each parser sets XmlResolver to null so no external resources are fetched while
 * loading. The MonoBehaviour part is a scene-persistent singleton that runs the download
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;

//XML load management (parsing to from xml to unity object)
public class XMLManager : MonoBehaviour {
	public static XMLManager shared;

	public delegate void XMLLoadedFucn(XmlDocument pRoot);

	//Parsing garbage data collector
	List<GarbageData> pGs = new List<GarbageData>();

	void Awake()
	{
		if (shared == null) 
		{
			shared = this;
			DontDestroyOnLoad(gameObject);
		}
		else 
		{
			// A second instance destroys itself at once and returns, so shared keeps pointing at
			// the first.
			DestroyImmediate(gameObject);
			return;
		}
		useGUILayout = false;
	}

	void Start () {
		//Preparing Collector
		GarbageData.AllocGarbageList(ref pGs);
	}

	public static void ClearManager()
	{
		if(shared != null) {
			shared.clearManager();
		}
	}
	
	void clearManager()
	{
	}
	
	//Load from foreign file
	public void loadDataFromWeb(string sPath, XMLLoadedFucn pRet)
	{
		StartCoroutine(loadDataFromWebCoroutine(sPath, pRet));
	}

	IEnumerator loadDataFromWebCoroutine(string sPath, XMLLoadedFucn pRet)
	{
		WWW pWWW = new WWW(sPath);
		// Resumes on a later frame once the request finishes, so pRet is called from the coroutine
		// and not from loadDataFromWeb.
		yield return pWWW;
		
		XmlDocument pRoot_ = new XmlDocument();
		pRoot_.XmlResolver = null;
		// A 404 or an empty body reports null. Other errors with a body reach LoadXml, and
		// malformed text also reports null.
		if((pWWW.error != null && pWWW.error.Contains ("404 Not Found")) || string.IsNullOrEmpty(pWWW.text)) {
			pRet.Invoke(null);
		} else {
			try {
				pRoot_.LoadXml (pWWW.text);
			} catch (XmlException) {
				pRoot_ = null;
			}
			pRet.Invoke(pRoot_);
		}
	}
	
	//Load XML file from inner disk
	public static XmlDocument LoadData(string sPath, string sFileName)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// Resources paths carry no file extension, so it is stripped; a missing asset returns
			// null, while malformed text throws XmlException to the caller.
			TextAsset pText = (TextAsset)DataManager.GetResource(sPath + "/" + Path.GetFileNameWithoutExtension (sFileName), typeof(TextAsset));
			if(pText == null) {
				return null;
			}
			XmlDocument pPlayerSettings = new XmlDocument();
			pPlayerSettings.XmlResolver = null;
			pPlayerSettings.LoadXml(pText.ToString());
			return pPlayerSettings;
		} else {
		//PC && IPad
			string sFilePath = Path.GetFullPath ("Assets/Resources/" + sPath + "/" + sFileName);
			if (string.IsNullOrEmpty (sFileName) || !File.Exists (sFilePath)) 
			{
				Log.Print("File does not exist : " + sFilePath);
				return null;
			}
			
			XmlTextReader pReader = new XmlTextReader (sFilePath);
			pReader.XmlResolver = null;
			XmlDocument pPlayerSettings = new XmlDocument();
			pPlayerSettings.Load(pReader);
			pReader.Close();
			
			return pPlayerSettings;
		}
	}
	
	//Save XML file current date on to disk
	public static bool SaveData(XmlDocument pRoot, string sPath, string sFileName)
	{
		// On any other platform nothing is written and true is returned; only an existing file is
		// overwritten, and a new one is never created.
		if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
			if(pRoot == null) {
				Log.Print ("xml root did not loaded");
				return false;
			}
			
			string sFilePath = Path.GetFullPath ("Assets/Resources/" + sPath + "/" + sFileName);
			if (string.IsNullOrEmpty (sFileName) || !File.Exists (sFilePath))
			{
				Log.Print("File does not exist : " + sFilePath);
				return false;
			}
			
			pRoot.Save (sFilePath);
			Log.Print ("saved : " + sFilePath);
		}
		return true;
	}
	
	//Save XML file current date on to disk with Designated `Encoding type
	public static bool SaveData(XmlDocument pRoot, string sPath, string sFileName, Encoding iEncoding)
	{
		if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
			if(pRoot == null) {
				Log.Print ("xml root did not loaded");
				return false;
			}
			
			string sFilePath = Path.GetFullPath ("Assets/Resources/" + sPath + "/" + sFileName);
			if (string.IsNullOrEmpty (sFileName) || !File.Exists (sFilePath))
			{
				Log.Print("File does not exist : " + sFilePath);
				return false;
			}
			
			// Unlike the first overload, this writes with the given encoding and indented
			// formatting through an XmlTextWriter.
			XmlTextWriter write = new XmlTextWriter (sFilePath, iEncoding);
			write.Formatting = Formatting.Indented;
			pRoot.WriteTo(write);
			write.Flush ();
			write.Close ();
			Log.Print ("saved : " + sFilePath);
		}
		return true;
	}
	
	//XML node parse by type
	//bool
	public static bool bGetData(XmlNode pNode, bool bDefault = true)
	{
		// Empty text gives bDefault without a log, and text bool.TryParse rejects (anything but
		// true or false, case ignored) logs and gives bDefault.
		if(!string.IsNullOrEmpty (pNode.InnerText)) {
			bool bRet = true;
			if(bool.TryParse (pNode.InnerText, out bRet)) {
				return bRet;
			} else {
				Log.Print ("parse failed bool : " + pNode.Name);
			}
		}
		return bDefault;
	}
	
	//Int
	public static int iGetData(XmlNode pNode, int iDefault = 0)
	{
		if(!string.IsNullOrEmpty (pNode.InnerText)) {
			int iRet = 0;
			// int.TryParse here uses the current culture, and values outside the int range fail
			// and fall back to iDefault.
			if(int.TryParse (pNode.InnerText, out iRet)) {
				return iRet;
			} else {
				Log.Print ("parse failed int : " + pNode.Name);
			}
		}
		return iDefault;
	}
	
	//String
	public static string sGetData(XmlNode pNode, string sDefault = null)
	{
		// Empty text counts as absent and yields sDefault.
		if(!string.IsNullOrEmpty (pNode.InnerText)) {
			return pNode.InnerText;
		}
		return sDefault;
	}
	
	//bool
	public static bool bGetAttribute(XmlNode pNode, string sName, bool bDefault = false)
	{
		// A null node logs and returns the default, while a missing attribute returns the default
		// without logging.
		if(pNode == null) {
			Log.Print ("node is null : " + sName);
			return bDefault;
		}
		
		if(pNode.Attributes[sName] != null) {
			bool bRet = true;
			if(bool.TryParse (pNode.Attributes[sName].Value, out bRet)) {
				return bRet;
			} else {
				Log.Print ("parse failed bool : " + sName);
			}
		}
		return bDefault;
	}
	
	//int
	public static int iGetAttribute(XmlNode pNode, string sName, int iDefault = 0)
	{
		if(pNode == null) {
			Log.Print ("node is null : " + sName);
			return iDefault;
		}
		
		if(pNode.Attributes[sName] != null) {
			int iRet = 0;
			if(int.TryParse (pNode.Attributes[sName].Value, out iRet)) {
				return iRet;
			} else {
				Log.Print ("parse failed int : " + sName);
			}
		}
		return iDefault;
	}
	
	//float
	public static float fGetAttribute(XmlNode pNode, string sName, float fDefault = 0f)
	{
		if(pNode == null) {
			Log.Print ("node is null : " + sName);
			return fDefault;
		}
		
		if(pNode.Attributes[sName] != null) {
			// AllowThousands lets commas pass as group separators, so "1,000.5" reads as 1000.5
			// instead of failing.
			float fRet = 0;
			// float.TryParse uses the invariant culture, so the decimal separator does not depend
			// on the device locale.
			if(float.TryParse (pNode.Attributes[sName].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fRet)) {
				return fRet;
			} else {
				Log.Print ("parse failed float : " + sName);
			}
		}
		return fDefault;
	}
	
	//Rect
	public static Rect rGetAttribute(XmlNode pNode, string sName)
	{
		// Unlike the typed getters above, these Rect, Color, Anchor and vector readers dereference
		// pNode, so it must not be null.
		if(pNode.Attributes[sName] != null) {
			return GUIManager.ParseRect (pNode.Attributes[sName].Value);
		}
		
		return new Rect(0,0,0,0);
	}
	
	//Color
	public static Color cGetAttribute(XmlNode pNode, string sName)
	{
		// A missing attribute gives white, and the overload below lets the caller choose the
		// default.
		if(pNode.Attributes[sName] != null) {
			return GUIManager.ParseColor (pNode.Attributes[sName].Value);
		}
		
		return Color.white;
	}
	
	//Color
	public static Color cGetAttribute(XmlNode pNode, string sName, Color cDefault)
	{
		if(pNode.Attributes[sName] != null) {
			return GUIManager.ParseColor (pNode.Attributes[sName].Value);
		}
		
		return cDefault;
	}
	
	//Anchor
	public static Anchor aGetAttribute(XmlNode pNode, string sName, Anchor iDefault = Anchor.eUL)
	{
		if(pNode.Attributes[sName] != null) {
			return GUIManager.ParseAnchor (pNode.Attributes[sName].Value);
		}
		
		return iDefault;
	}
	
	//String
	public static string sGetAttribute(XmlNode pNode, string sName, string sDefault = null)
	{
		// A null node and a missing attribute both return sDefault, with no log.
		if(pNode != null && pNode.Attributes[sName] != null) {
			return pNode.Attributes[sName].Value;
		}
		
		return sDefault;
	}
	
	//Vector2
	public static Vector2 v2GetAttribute(XmlNode pNode, string sName)
	{
		if(pNode.Attributes[sName] != null) {
			// Needs at least two comma-separated numbers in invariant format; extra parts are
			// ignored, and fewer parts or bad text throw.
			string[] sV = pNode.Attributes[sName].Value.Split (new char[] {','});
			return new Vector2 (float.Parse (sV[0], CultureInfo.InvariantCulture), float.Parse (sV[1], CultureInfo.InvariantCulture));
		}
		
		return Vector2.zero;
	}
	
	//Vector3
	public static Vector3 v3GetAttribute(XmlNode pNode, string sName)
	{
		if(pNode.Attributes[sName] != null) {
			string[] sV = pNode.Attributes[sName].Value.Split (new char[] {','});
			// Needs three parts, under the same rules as the Vector2 reader.
			return new Vector3 (float.Parse (sV[0], CultureInfo.InvariantCulture), float.Parse (sV[1], CultureInfo.InvariantCulture), float.Parse (sV[2], CultureInfo.InvariantCulture));
		}
		
		return Vector3.zero;
	}
	
	//Vector4
	public static Vector4 v4GetAttribute(XmlNode pNode, string sName)
	{
		if(pNode.Attributes[sName] != null) {
			string[] sV = pNode.Attributes[sName].Value.Split (new char[] {','});
			
			// Example: "1,2,3" gives (1, 2, 3, 0); one or two parts give Vector4.zero instead of
			// throwing, and parts beyond four are ignored.
			if(sV.Length >= 4) {
				return new Vector4 (float.Parse (sV[0], CultureInfo.InvariantCulture), float.Parse (sV[1], CultureInfo.InvariantCulture), float.Parse (sV[2], CultureInfo.InvariantCulture), float.Parse (sV[3], CultureInfo.InvariantCulture));
			} else if(sV.Length == 3) {
				return new Vector4 (float.Parse (sV[0], CultureInfo.InvariantCulture), float.Parse (sV[1], CultureInfo.InvariantCulture), float.Parse (sV[2], CultureInfo.InvariantCulture), 0);
			} else {
				return Vector4.zero;
			}
		}
		
		return Vector4.zero;
	}
	
	//Attribute adding
	public static void AddAttribute(XmlNode pNode, string sName, string sValue)
	{
		// pNode.OwnerDocument must be set, so pNode cannot be the XmlDocument itself; Append
		// replaces any attribute of the same name.
		XmlAttribute pAttr = pNode.OwnerDocument.CreateAttribute(sName);
		pAttr.Value = sValue;
		pNode.Attributes.Append(pAttr);
	}
	
	//Attribute updating(modifying)
	public static void UpdateAttribute(XmlNode pNode, string sName, string sValue)
	{
		// A null value removes the attribute; otherwise the value is overwritten or a new
		// attribute is added.
		if(sValue == null) {
			RemoveAttribute(pNode, sName);
		}
		else if(pNode.Attributes[sName] != null) {
			pNode.Attributes[sName].Value = sValue;
		} else {
			AddAttribute (pNode, sName, sValue);
		}
	}
	
	public static void UpdateAttribute(XmlNode pNode, string sName, Texture2D pTex)
	{
		if(pTex == null) {
			RemoveAttribute(pNode, sName);
		}
		else if(pNode.Attributes[sName] != null) {
			// Only the texture's name is stored, not the asset itself.
			pNode.Attributes[sName].Value = pTex.name;
		} else {
			AddAttribute (pNode, sName, pTex.name);
		}
	}

	public static void UpdateAttribute(XmlNode pNode, string sName, Font pFont)
	{
		if(pFont == null) {
			RemoveAttribute(pNode, sName);
		}
		else if(pNode.Attributes[sName] != null) {
			// As with textures, a font is stored by its name.
			pNode.Attributes[sName].Value = pFont.name;
		} else {
			AddAttribute (pNode, sName, pFont.name);
		}
	}

	//Attribute deleting
	public static void RemoveAttribute(XmlNode pNode, string sName)
	{
		// RemoveNamedItem returns null without error when the attribute is absent.
		pNode.Attributes.RemoveNamedItem (sName);
	}
	
	//Add Child width `Name`
	public static XmlNode AddChildNode(string sName, XmlNode pNode)
	{
		// The new element has no namespace and is appended as the last child, and it is returned
		// so callers can add attributes to it.
		XmlNode pChild = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, sName, null);
		pNode.AppendChild (pChild);
		return pChild;
	}
}
