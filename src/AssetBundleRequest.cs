using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// Download of one asset bundle (or of every bundle of a package) from the CDN into the cache, and
/// the local load of a cached bundle. Not Unity's AssetBundleRequest.
/// </summary>
public class AssetBundleRequest
{
	public string					key = null;
	public string					path = null;		// remote URL, or the cached file for a local load
	public string					localPath = null;
	public string					version = null;
	public bool						isPackage = false;
	public int						tryCount = 0;
	public WWW						request = null;

	private string					sCDNPath_ = null;

	// the bundles of a package: key, remote path, local path, version
	private List<string[]>			pFiles_ = new List<string[]>();
	private int						iCurrFile_ = 0;

	/// <summary>
	/// Collects the bundles of a package node, expanding "name[1~3]" keys like DataManager.parseVersion.
	/// </summary>
	public void collectFileInfos(XmlNode pPackage)
	{
		pFiles_.Clear();
		foreach(XmlNode pData in pPackage)
		{
			string sKey = XMLManager.sGetAttribute(pData, "key");
			string sPath = XMLManager.sGetAttribute(pData, "path");
			string sVersion = XMLManager.sGetAttribute(pData, "version");
			string sFormat = XMLManager.sGetAttribute(pData, "format", "0#");

			if(sKey.Contains("[") && sKey.Contains("]") && sKey.Contains("~"))
			{
				string[] sRange = sKey.Substring(sKey.IndexOf("[") + 1, sKey.IndexOf("]") - sKey.IndexOf("[") - 1).Split('~');
				string sBase = sKey.Substring(0, sKey.IndexOf("["));
				List<string> pExceptions = new List<string>();
				string sExceptions = XMLManager.sGetAttribute(pData, "exceptions");
				if(!string.IsNullOrEmpty(sExceptions)) pExceptions.AddRange(sExceptions.Split(','));

				for(int i = int.Parse(sRange[0]); i <= int.Parse(sRange[1]); i++)
				{
					if(pExceptions.Contains(i.ToString())) continue;
					addFile(sBase + i.ToString(sFormat), sPath.Replace("~", i.ToString(sFormat)), sVersion);
				}
			}
			else
			{
				addFile(sKey, sPath, sVersion);
			}
		}
		iCurrFile_ = 0;
	}

	void addFile(string sKey, string sPath, string sVersion)
	{
		string sLocal = PluginManager.GetCachePath() + "/updates/" + Path.GetFileName(sPath);
		pFiles_.Add(new string[] { sKey, sPath, sLocal, sVersion });
		DataManager.pBunblePathDic_[sKey] = sLocal;
	}

	/// <summary>
	/// Asks the server for the CDN address of the file; the answer comes back to DataManager.gotCDN.
	/// With the backup URL in use the file is taken from there at once.
	/// </summary>
	public void requestCDN()
	{
		string sFile = Path.GetFileName(getRemotePath());
		if(DataManager.bUseBackup_)
		{
			setCDNPath(DataManager.sBackupResourceURL_ + sFile);
			start();
			return;
		}

		Dictionary<string, string> pForm = new Dictionary<string, string>();
		pForm.Add("sFileName", sFile);
		Hashtable pParams = new Hashtable();
		pParams.Add("key", key);
		RequestManager.shared.addRequest(RequestManager.sJ9Url + RequestManager.sCDN, pForm, DataManager.shared.gameObject, "gotCDN", pParams);
	}

	public void setCDNPath(string sPath)
	{
		sCDNPath_ = sPath;
	}

	public void start()
	{
		clear();
		++tryCount;
		request = new WWW(string.IsNullOrEmpty(sCDNPath_) ? getRemotePath() : sCDNPath_);
	}

	/// <summary>
	/// True when the last file has arrived; a package saves each finished bundle and starts the next.
	/// </summary>
	public bool isDone()
	{
		if(request == null || !request.isDone) return false;

		if(isPackage && iCurrFile_ < pFiles_.Count - 1)
		{
			saveFile(pFiles_[iCurrFile_][2], pFiles_[iCurrFile_][0], pFiles_[iCurrFile_][3]);
			++iCurrFile_;
			sCDNPath_ = null;
			start();
			return false;
		}
		return true;
	}

	public float getProgress()
	{
		float fProgress = (request == null) ? 0f : request.progress;
		if(isPackage && pFiles_.Count > 0)
			return (iCurrFile_ + fProgress) / pFiles_.Count;
		return fProgress;
	}

	public void save()
	{
		if(isPackage && pFiles_.Count > 0)
			saveFile(pFiles_[iCurrFile_][2], pFiles_[iCurrFile_][0], pFiles_[iCurrFile_][3]);
		else
			saveFile(localPath, key, version);
		clear();
	}

	void saveFile(string sLocalPath, string sKey, string sVersion)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(sLocalPath));
		File.WriteAllBytes(sLocalPath, request.bytes);
		PlayerPrefs.SetString(sKey + "_version", sVersion);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Loads the cached bundle at path.
	/// </summary>
	public void startLocal()
	{
		clear();
		++tryCount;
		request = new WWW("file://" + path);
	}

	public bool isLocalDone()
	{
		return request != null && request.isDone;
	}

	public void clear()
	{
		if(request != null)
		{
			request.Dispose();
			request = null;
		}
	}

	string getRemotePath()
	{
		if(isPackage && pFiles_.Count > 0) return pFiles_[iCurrFile_][1];
		return path;
	}
}
