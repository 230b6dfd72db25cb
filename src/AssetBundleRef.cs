using UnityEngine;

/// <summary>
/// A loaded asset bundle and the number of users holding it; DataManager unloads it at zero.
/// </summary>
public class AssetBundleRef
{
	public AssetBundle				bundle = null;
	public string					key = null;
	public int						refCount = 0;

	public AssetBundleRef(AssetBundle pBundle, string sKey)
	{
		bundle = pBundle;
		key = sKey;
		refCount = 1;
	}
}
