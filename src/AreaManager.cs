/*
 * Holds every area parsed from the fishing XML, keyed by name, and tracks one current area.
 * ParseAreaDatas fills the dictionary and selects area ID 1, and the SetArea overloads change the
 * current area. ApplyEnvironment spawns the current area's prefabs, saves the scene's render
 * settings and replaces them with the area's lighting, fog and water values. ClearEnvironment
 * destroys those objects and restores the saved settings, so the two calls work as a pair. All
 * state is static and shared by every caller.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class AreaManager
{
    public static AreaData                      pCurrArea_;
    public static Dictionary<string, AreaData>  pAreaDatas_ = new Dictionary<string, AreaData>();
    public static float                         fFishGroupSize_ = 10.0f;
    public static float                         fFishGroupRadius_ = 5.0f;
    /// <summary>
    /// Holds a fraction, not a percentage; ParseAreaDatas scales the XML value by 0.01.
    /// </summary>
    public static float                         fFishGroupAdvantage_ = 0.01f; //확률;
    public static bool                          bNewWater_ = false;
    //used by env
    public static List<GameObject>              pActiveObjs_ = new List<GameObject>();
    /// <summary>
    /// These six fields keep the render settings that ApplyEnvironment reads just before it
    /// overwrites them. ClearEnvironment writes them back.
    /// </summary>
    public static Color                         cAmbientLight;
    public static bool                          bFog;
    public static Color                         cFogColor;
    public static FogMode                       iFogMode;
    public static float                         fFogDensity;
    public static Vector2                       vFogRange;

    /// <summary>
    /// Empties only the area dictionary. pCurrArea_ and any spawned environment objects stay as
    /// they are.
    /// </summary>
    public static void ClearManager()
    {
        pAreaDatas_.Clear();
    }

    public static void ParseAreaDatas(XmlDocument pNode)
    {
        XmlNode pAreas = pNode["J9CPMW_FISH"]["areas"];
        // The XML value is doubled before it is stored, so an attribute of 5 gives a group size of
        // 10.
        fFishGroupSize_ = XMLManager.fGetAttribute(pAreas, "fishgroupsize") * 2;
        fFishGroupRadius_ = XMLManager.fGetAttribute(pAreas, "fishgroupradius");
        // Converts the XML percentage to a fraction, e.g. 3 becomes 0.03.
        fFishGroupAdvantage_ = XMLManager.fGetAttribute(pAreas, "fishgroupadvantage") * 0.01f;
        bNewWater_ = XMLManager.bGetAttribute(pAreas, "newwater");

        // Each child node of the areas element becomes its own AreaData.
        foreach (XmlNode pSubNode in pAreas)
        {
            AreaData pData = new AreaData();
            pData.init(pSubNode);
            // Dictionary.Add throws on a repeated name, so each area name must be unique. This
            // also means a second parse without ClearManager fails on the first name it has
            // already seen.
            pAreaDatas_.Add(pData.sName_, pData);
        }

        // Always starts on the area with ID 1. If no area has that ID, pCurrArea_ keeps its
        // previous value.
        SetArea(1);
    }

    public static void SetArea(int i)
    {
        // Linear search by ID. If several areas share an ID, the first one in dictionary order is
        // used.
        foreach (AreaData pData in pAreaDatas_.Values)
        {
            if (pData.iAreaID_ == i)
            {
                SetArea(pData);
                break;
            }
        }
    }
    public static AreaData GetArea(int i)
    {
        foreach (AreaData pData in pAreaDatas_.Values)
        {
            if (pData.iAreaID_ == i)
            {
                return pData;
            }
        }
        return null;
    }
    public static AreaData GetAreaByName(string sName)
    {
        foreach (AreaData pData in pAreaDatas_.Values)
        {
            if (pData.sName_ == sName)
            {
                return pData;
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the dictionary indexer, so an unknown name throws KeyNotFoundException instead of being
    /// ignored.
    /// </summary>
    public static void SetArea(string sName)
    {
        SetArea(pAreaDatas_[sName]);
    }

    public static void SetArea(AreaData pData)
    {
        pCurrArea_ = pData;
		// Refreshes the fishing light only when both singletons exist. Outside the fishing scene
		// only pCurrArea_ changes.
		if(FishingScene.shared != null && LightManager.shared != null)
			LightManager.shared.setFishingLight();
    }

    public static bool IsCurrArea(string sName)
    {
        return (pCurrArea_ != null && pCurrArea_.sName_ == sName);
    }

    public static void ApplyEnvironment()
    {
        if (pCurrArea_ == null)
            return;

        // Each prefab is loaded from Fishing/<area name>/<object name>.
        foreach (string sObj in pCurrArea_.pObjs_)
        {
            GameObject pPrefab = (GameObject)DataManager.GetResource("Fishing/" + pCurrArea_.sName_ + "/" + sObj, typeof(GameObject));
			Log.Print("Fishing/"+pCurrArea_.sName_+"/"+sObj+".prefab");
            GameObject pNewObj = (GameObject)Object.Instantiate(pPrefab);
            if (pNewObj == null)
                continue;

			pNewObj.name = sObj;
            // Spawned objects survive scene loads. They are tracked in pActiveObjs_ so that
            // ClearEnvironment or SetActive can reach them later.
            Object.DontDestroyOnLoad(pNewObj);

            pActiveObjs_.Add(pNewObj);
        }

        // The current settings must be saved before the area values are written below, or
        // ClearEnvironment would have nothing to restore. Calling ApplyEnvironment twice without
        // ClearEnvironment in between would save the first area's values as the "original" ones.
        cAmbientLight = RenderSettings.ambientLight;
        bFog = RenderSettings.fog;
        cFogColor = RenderSettings.fogColor;
        iFogMode = RenderSettings.fogMode;
        fFogDensity = RenderSettings.fogDensity;
        vFogRange.x = RenderSettings.fogStartDistance;
        vFogRange.y = RenderSettings.fogEndDistance;

        RenderSettings.ambientLight = pCurrArea_.cAmbientLight_;
        RenderSettings.fog = pCurrArea_.bFog_;
        RenderSettings.fogColor = pCurrArea_.cFogColor_;
        RenderSettings.fogMode = pCurrArea_.iFogMode_;
        RenderSettings.fogDensity = pCurrArea_.fFogDensity_;
        RenderSettings.fogStartDistance = pCurrArea_.vFogRange_.x;
        RenderSettings.fogEndDistance = pCurrArea_.vFogRange_.y;

        // Water

        GameObject pWaterObj = GameObject.Find("Water");
        // Needs an active GameObject named Water with a Water component on it or a child.
        // Otherwise GameObject.Find returns null and the next access throws.
        Water pWater = pWaterObj.GetComponentInChildren<Water>();

        Water.shared = pWater;
        Water.shared.cLitColor_ = pCurrArea_.cLitColor_;
        Water.shared.vLitPos_ = pCurrArea_.vLitPos_;
        Water.shared.fAtten_ = pCurrArea_.fLitAtten_;

        // Renderer.material gives this renderer its own material instance, so the changes below do
        // not touch the shared material asset.
        Material pMat = pWaterObj.GetComponent<Renderer>().material;

        pMat.SetFloat("_WaveScale", pCurrArea_.fWaveScale_);					// 수면의 노멀맵의 크기
        pMat.SetFloat("_ReflDistort", pCurrArea_.fReflDistort_);				// 수면의 반사에 관한 왜곡치
        pMat.SetFloat("_RefrDistort", pCurrArea_.fRefrDistort_);				// 수중의 굴절에 관한 왜곡치
        pMat.SetColor("_RefrColor", pCurrArea_.cRefrColor_);					// 수중의 색

        // Water textures are loaded by name from Fishing/WaterTexture/.
        Texture2D pTexNormal = (Texture2D)DataManager.GetResource("Fishing/WaterTexture/" + pCurrArea_.sNormalTex_, typeof(Texture2D));
        pMat.SetTexture("_BumpMap", (Texture)pTexNormal);						// 노멀맵

        pMat.SetFloat("_WaveReverse", pCurrArea_.fWaveReverse_);				// 노멀맵의 map가 좌우 어긋남

        Texture2D pTexNormal2 = (Texture2D)DataManager.GetResource("Fishing/WaterTexture/" + pCurrArea_.sNormalTex2_, typeof(Texture2D));
        pMat.SetTexture("_BumpMap2", (Texture)pTexNormal2);						// 노멀맵

        pMat.SetVector("WaveSpeed", pCurrArea_.vWaveSpeed_);					// 노멀맵의 움직임 속도 (x,y)는 U, V 방향을 가리킨다.

        Texture2D pTexRefl = (Texture2D)DataManager.GetResource("Fishing/WaterTexture/" + pCurrArea_.sReflTex_, typeof(Texture2D));
        pMat.SetTexture("_ReflectiveColor", (Texture)pTexRefl);

        pMat.SetColor("_HorizonColor", pCurrArea_.cHorizonColor_);				// 반사 컬러
    }

    public static void ClearEnvironment()
    {
        // The null check skips objects already destroyed elsewhere, since Unity compares destroyed
        // objects equal to null.
        foreach (GameObject pObj in pActiveObjs_)
        {
            if (pObj != null)
                Object.DestroyImmediate(pObj);
        }
        pActiveObjs_.Clear();

        // Restores the values captured in ApplyEnvironment. If ApplyEnvironment never ran, these
        // fields still hold their defaults.
        RenderSettings.ambientLight = cAmbientLight;
        RenderSettings.fog = bFog;
        RenderSettings.fogColor = cFogColor;
        RenderSettings.fogMode = iFogMode;
        RenderSettings.fogDensity = fFogDensity;
        RenderSettings.fogStartDistance = vFogRange.x;
        RenderSettings.fogEndDistance = vFogRange.y;
    }

    /// <summary>
    /// Shows or hides all spawned environment objects without destroying them.
    /// </summary>
    public static void SetActive(bool bActive)
    {
        foreach (GameObject pObj in pActiveObjs_)
        {
            if (pObj != null)
                pObj.SetActive(bActive);
        }
    }
}
