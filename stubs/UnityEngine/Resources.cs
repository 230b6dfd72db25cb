// Stand-in for the Unity engine: Resources (text assets from Assets/Resources under UnityPlayer.DataRoot; art as blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] pExtensions_ = { ".xml", ".txt", ".bytes", ".json", "" };
		static Dictionary<string, Object> pLoaded_ = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(TextAsset))
			{
				return LoadText(path);
			}
			if (systemTypeInstance == typeof(Object))
			{
				Object pText = LoadText(path);
				if (pText != null)
				{
					return pText;
				}
			}
			string sKey = systemTypeInstance.FullName + ":" + path;
			Object pAsset;
			if (!pLoaded_.TryGetValue(sKey, out pAsset) || !pAsset)
			{
				pAsset = CreatePlaceholder(path, systemTypeInstance);
				pLoaded_[sKey] = pAsset;
			}
			return pAsset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// The loaded placeholder assets and the live objects of that type.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> pList = new List<Object>();
			foreach (Object pAsset in pLoaded_.Values)
			{
				if (pAsset && type.IsInstanceOfType(pAsset))
				{
					pList.Add(pAsset);
				}
			}
			foreach (GameObject go in UnityPlayer.pObjects_)
			{
				if (type.IsInstanceOfType(go))
				{
					pList.Add(go);
				}
				foreach (Component c in go.pComponents_)
				{
					if (type.IsInstanceOfType(c))
					{
						pList.Add(c);
					}
				}
			}
			return pList.ToArray();
		}

		public static void UnloadUnusedAssets()
		{
		}

		static TextAsset LoadText(string path)
		{
			string sBase = UnityPlayer.DataRoot + "/Assets/Resources/" + path;
			foreach (string sExt in pExtensions_)
			{
				if (File.Exists(sBase + sExt))
				{
					TextAsset pText = new TextAsset();
					pText.sName_ = Path.GetFileName(path);
					pText.pBytes_ = File.ReadAllBytes(sBase + sExt);
					return pText;
				}
			}
			return null;
		}

		// A blank part of a model or effect: what models and effects carry, with nothing to show.
		static GameObject BlankNode(string sName)
		{
			GameObject pNode = new GameObject(sName, true);
			pNode.AddComponent<Renderer>();
			pNode.AddComponent<Animation>();
			pNode.AddComponent<ParticleSystem>();
			return pNode;
		}

		// A blank asset of the asked type named after its path; a prefab is a template GameObject.
		static Object CreatePlaceholder(string path, Type type)
		{
			Object pAsset;
			if (type == typeof(GameObject))
			{
				int iSlash = path.LastIndexOf('/');
				GameObject pPrefab = BlankNode(path.Substring(iSlash + 1));
				// The named parts of the model, one child path a line, from <path>.prefab.txt.
				string sFile = Path.Combine(UnityPlayer.DataRoot, "Assets", "Resources", path + ".prefab.txt");
				if (File.Exists(sFile))
				{
					foreach (string sLine in File.ReadAllLines(sFile))
					{
						Transform pParent = pPrefab.transform;
						foreach (string sPart in sLine.Trim().Split('/', StringSplitOptions.RemoveEmptyEntries))
						{
							Transform pChild = pParent.Find(sPart);
							if (pChild == null)
							{
								pChild = BlankNode(sPart).transform;
								pChild.parent = pParent;
							}
							pParent = pChild;
						}
					}
				}
				return pPrefab;
			}
			if (type == typeof(Object) || type == typeof(Texture) || type == typeof(Texture2D))
			{
				pAsset = new Texture2D(64, 64);
			}
			else
			{
				pAsset = (Object)Activator.CreateInstance(type, true);
			}
			pAsset.sName_ = path;
			return pAsset;
		}
	}
}
