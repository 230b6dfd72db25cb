// Stand-in for the Unity engine: PlayerPrefs (in memory; saved as the Android preferences file UnityPlayer.PrefsFile).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> pValues_ = new Dictionary<string, object>();

		public static void SetInt(string key, int value)
		{
			pValues_[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			pValues_[key] = value;
		}

		public static void SetString(string key, string value)
		{
			pValues_[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object pValue;
			return pValues_.TryGetValue(key, out pValue) && pValue is int ? (int)pValue : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object pValue;
			return pValues_.TryGetValue(key, out pValue) && pValue is float ? (float)pValue : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object pValue;
			return pValues_.TryGetValue(key, out pValue) && pValue is string ? (string)pValue : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return pValues_.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			pValues_.Remove(key);
		}

		public static void DeleteAll()
		{
			pValues_.Clear();
		}

		// Writes the preferences file the way Android does.
		public static void Save()
		{
			string sFile = UnityPlayer.PrefsFile;
			// In this stub nothing is written while PrefsFile is null, whereas Unity's Save always
			// writes the preferences to disk.
			if (sFile == null)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			sb.Append("<?xml version='1.0' encoding='utf-8' standalone='yes' ?>\n<map>\n");
			List<string> pKeys = new List<string>(pValues_.Keys);
			pKeys.Sort(System.StringComparer.Ordinal);
			foreach (string sKey in pKeys)
			{
				object pValue = pValues_[sKey];
				string sName = SecurityElement.Escape(sKey);
				if (pValue is int)
				{
					sb.Append("    <int name=\"" + sName + "\" value=\"" + ((int)pValue).ToString(CultureInfo.InvariantCulture) + "\" />\n");
				}
				else if (pValue is float)
				{
					sb.Append("    <float name=\"" + sName + "\" value=\"" + ((float)pValue).ToString("R", CultureInfo.InvariantCulture) + "\" />\n");
				}
				else
				{
					sb.Append("    <string name=\"" + sName + "\">" + SecurityElement.Escape((string)pValue) + "</string>\n");
				}
			}
			sb.Append("</map>\n");
			string sDir = Path.GetDirectoryName(sFile);
			if (!string.IsNullOrEmpty(sDir))
			{
				Directory.CreateDirectory(sDir);
			}
			File.WriteAllText(sFile, sb.ToString(), new UTF8Encoding(false));
		}

		// Reads UnityPlayer.PrefsFile when it is set (Boot).
		internal static void Load()
		{
			pValues_.Clear();
			string sFile = UnityPlayer.PrefsFile;
			if (sFile == null || !File.Exists(sFile))
			{
				return;
			}
			XmlDocument pDoc = new XmlDocument();
			pDoc.XmlResolver = null;
			pDoc.Load(sFile);
			foreach (XmlNode pNode in pDoc.DocumentElement.ChildNodes)
			{
				XmlElement e = pNode as XmlElement;
				if (e == null)
				{
					continue;
				}
				string sKey = e.GetAttribute("name");
				switch (e.Name)
				{
				case "int":
					pValues_[sKey] = int.Parse(e.GetAttribute("value"), CultureInfo.InvariantCulture);
					break;
				case "float":
					pValues_[sKey] = float.Parse(e.GetAttribute("value"), CultureInfo.InvariantCulture);
					break;
				case "string":
					pValues_[sKey] = e.InnerText;
					break;
				}
			}
		}
	}
}
