using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	public static SceneManager	shared;
	public Texture2D			pEmptyTex_;
	public UIScene				pCurrScene_;

	public GUISkin				pBasicSkin_;
	public GUISkin				pLightSkin_;
	public GUISkin				pDarkSkin_;
	public GUISkin				pLightPopupSkin_;
	public GUISkin				pDarkPopupSkin_;

	bool						bFirstSceneLoaded_;
	public Texture2D			pIndicator_;
	public Texture2D			pCurtain_;
	public bool					bIsSceneLoading_;

	public bool					bNeedCover_;
	public Texture2D			pBlack_;

	float						fTime_;
	int							iAngle;

	public List<UIScene>    pPopups_             = new List<UIScene>();
	public List<UIScene>    pRemovePopups_       = new List<UIScene>();
	public List<UIScene>	pWarningPopups_      = new List<UIScene>();
	public List<UIScene>	pRemoveWarningPopups_= new List<UIScene>();

	public Dictionary<SceneID, List<string>> pBundleNames_ = new Dictionary<SceneID, List<string>>();
	public ArrayList			pPrevScenes_		= new ArrayList();
	public ArrayList			pRemovePrevs_		= new ArrayList();

	public SceneID				iNextScene_   		= SceneID.eNone;
	public SceneID 				iPrevScene_         = SceneID.eNone;

	public List<SceneID>		pPopupIDs_			= new List<SceneID>();
	public List<SceneID>		pWarningPopupIDs_	= new List<SceneID>();

	public SceneID				iRecentMainScene_	= SceneID.eTitle;

	private List<GarbageData>	pGs					= new List<GarbageData>();
	
#region UNITY_FUNCTION
	void Awake()
	{
		if (shared == null)
		{
			shared = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
			DestroyObject(gameObject);

		bIsSceneLoading_= false;
#if UNITY_EDITOR
		TouchCheck.Initiate();
#endif
		GUIManager.OnLanguageChanged += new GUIManager.LanguageChangeDelegate(this.onLanguageChanged);

		iNextScene_ = SceneID.eNone;
	}

	void Start()
	{
#if UNITY_EDITOR
		TouchCheck.shared.pTouchRenderer_.sortingLayerName = "Default";
		TouchCheck.shared.pTouchRenderer_.sortingOrder     = 32767;
#endif

		GarbageData.AllocGarbageList(ref pGs);

		pIndicator_		= (Texture2D)DataManager.GetResource("GUI/Common/loading_02_1frame", typeof(Texture2D));
		pCurtain_		= (Texture2D)DataManager.GetResource("UI/pop/img_popup_bg", typeof(Texture2D));
		pBlack_ 		= (Texture2D)DataManager.GetResource("GUI/new/fishingLoading/fishingloading_black_bg", typeof(Texture2D));

		pEmptyTex_      = new Texture2D(Screen.width, Screen.height);

		pBasicSkin_     = (GUISkin)DataManager.GetResource("Skin/BasicSkin", typeof(GUISkin));
		pLightSkin_     = (GUISkin)DataManager.GetResource("Skin/LightSkin", typeof(GUISkin));
		pDarkSkin_     	= (GUISkin)DataManager.GetResource("Skin/DarkSkin" , typeof(GUISkin));
		pLightPopupSkin_= (GUISkin)DataManager.GetResource("Skin/LightPopupSkin" , typeof(GUISkin));
		pDarkPopupSkin_ = (GUISkin)DataManager.GetResource("Skin/DarkPopupSkin" , typeof(GUISkin));
	}

	public static void ClearManager()
	{
		if (shared != null)
			shared.clearManager();
	}
	
	void clearManager()
	{
#if UNITY_EDITOR
		Destroy(TouchCheck.shared.gameObject);
#endif
		// popups
		foreach (UIScene pPopup in pPopups_)
		{
			pPopup.release();
			Destroy(pPopup.gameObject);
		}
		pPopups_.Clear();

		foreach (UIScene pPopup in pRemovePopups_)
		{
			pPopup.release();
			Destroy(pPopup.gameObject);
		}
		pRemovePopups_.Clear();

		foreach (UIScene pPopup in pWarningPopups_)
		{
			pPopup.release();
			Destroy(pPopup.gameObject);
		}
		pWarningPopups_.Clear();

		foreach (UIScene pPopup in pRemoveWarningPopups_)
		{
			pPopup.release();
			Destroy(pPopup.gameObject);
		}
		pRemoveWarningPopups_.Clear();

		// bundles
		foreach (List<string> sBundleNames in pBundleNames_.Values)
			sBundleNames.Clear();
		pBundleNames_.Clear();

		// current scene
		pCurrScene_.hide();
		Destroy(pCurrScene_.gameObject);

		// previous scene
		foreach (UIScene pPrevScene in pPrevScenes_)
		{
			pPrevScene.release();
			Destroy(pPrevScene.gameObject);
		}
		pPrevScenes_.Clear();

		foreach (UIScene pPrevScene in pRemovePrevs_)
		{
			pPrevScene.release();
			Destroy(pPrevScene.gameObject);
		}
		pRemovePrevs_.Clear();

		bFirstSceneLoaded_= false;
		bIsSceneLoading_= false;
		
		bNeedCover_ = false;

		iNextScene_     = SceneID.eNone;

		pPopupIDs_.Clear();
		pWarningPopupIDs_.Clear();

		iRecentMainScene_	= SceneID.eTitle;
	}
#endregion
	public void loadFistScene()
	{
		if (bFirstSceneLoaded_ == false)
		{
			GUIManager.shared.updateScreenInfo();
			bFirstSceneLoaded_ = true;
			loadScene(SceneID.eLoading);
		}
	}

	public void onLanguageChanged()
	{
		foreach (UIScene pPopups in pPopups_)
			pPopups.onLanguageChanged();

		pCurrScene_.onLanguageChanged();
	}

	public SceneID getCurrSceneID()
	{
		if (pCurrScene_ != null)
		{
			return pCurrScene_.iID_;
		}

		return SceneID.eNone;
	}

	bool hasBundle(SceneID iID)
	{
		return pBundleNames_.ContainsKey(iID);
	}

	public void loadScene(SceneID iID)
	{
		if (pCurrScene_ != null) {
			pCurrScene_.bDidCompleteInit_	= false;
			pCurrScene_.bAllowEscape_		= false;

			if (pCurrScene_.iID_ == iID)
			{
				Log.Print ("same scene (" + iID.ToString () + ")");
				return;
			}
		}

		if (hasBundle(iID))
		{
			Log.Print("has bundle for : " + iID.ToString());
			DataManager.shared.startLocalDownloadUpdates(pBundleNames_[iID]);

			iNextScene_ = iID;
		}
		else
			StartCoroutine(loadSceneCoroutine(iID));
	}

	IEnumerator loadSceneCoroutine(SceneID iID)
	{
		bIsSceneLoading_ = true;

		yield return new WaitForSeconds(0.0f);

		loadSceneNow(iID);
	}

	public void loadSceneOnMainThread(SceneID iID)
	{
		if (pCurrScene_ != null && pCurrScene_.iID_ == iID) {
			Log.Print ("same scene (" + iID.ToString () + ")");
			return;
		}

		if (hasBundle(iID))
		{
			Log.Print("loadScene : " + iID.ToString());
			DataManager.shared.startLocalDownloadUpdates(pBundleNames_[iID]);

			iNextScene_ = iID;
		}
		else
			loadSceneNow(iID);
	}

	void loadSceneNow(SceneID iID)
	{
		bIsSceneLoading_ = true;

		if (pCurrScene_ != null)
		{
			iPrevScene_ = pCurrScene_.iID_;
			pCurrScene_.hide();
			pPrevScenes_.Add(pCurrScene_);
			pCurrScene_.willRelease();
			pCurrScene_ = null;
		}

		GameObject sceneObj = new GameObject();
		sceneObj.transform.parent = this.transform;

		string sID = iID.ToString();
		sID = sID.Substring(1) + "Scene";
		pCurrScene_ = sceneObj.AddComponent(sID) as UIScene;
		if (pCurrScene_ == null)
		{
			Log.Print ("no scene : " + iID.ToString());
			Debug.Break();
		}

		if (iID == SceneID.eTitle || iID == SceneID.eLobby || iID == SceneID.eFishing)
			iRecentMainScene_ = iID;

		pCurrScene_.init(iID);
		sceneObj.name = pCurrScene_.iID_.ToString();

		bIsSceneLoading_ = false;
	}

	public void addPopup(SceneID iID, bool bIsWarning = false)
	{
        if (hasBundle(iID))
        {
            DataManager.shared.startLocalDownloadUpdates(pBundleNames_[iID]);

			if (bIsWarning)
				pWarningPopupIDs_.Add(iID);
			else
				pPopupIDs_.Add(iID);
        }
        else
		    StartCoroutine(addPopupCoroutine(iID, bIsWarning));
	}
	
	IEnumerator addPopupCoroutine(SceneID iID, bool bIsWarning)
	{
		bIsSceneLoading_ = true;

		yield return new WaitForSeconds(0.0f);

		addPopupNow(iID, bIsWarning);
	}

	public void addPopupOnMainThread(SceneID iID, bool bIsWarning = false)
    {
        if (hasBundle(iID))
        {
            DataManager.shared.startLocalDownloadUpdates(pBundleNames_[iID]);

			if (bIsWarning)
				pWarningPopupIDs_.Add(iID);
			else
				pPopupIDs_.Add(iID);
        }
        else
            addPopupNow(iID, bIsWarning);
    }

	public void addAutoPopupScene(SceneID iID, bool bIsWarning = false)
	{
		switch(iID){
		case SceneID.eQuest:
			if (shared.hasAnyPopupID(SceneID.eQuest))
				break;
			if(shared.pCurrScene_.iID_ == SceneID.eQuest)
				break;

			shared.addPopupOnMainThread(SceneID.eQuest, false);
			QuestScene.shared.initQuestScene( true );
			break;
		case SceneID.eMail:
			if (shared.hasAnyPopupID(SceneID.eQuest))
				break;
			if(shared.pCurrScene_.iID_ == SceneID.eQuest)
				break;
			if (shared.hasAnyPopupID(SceneID.eMail))
				break;
			if(shared.pCurrScene_.iID_ == SceneID.eMail)
				break;

			if(shared.pCurrScene_.iID_ == SceneID.eInventory)
				break;
			
			shared.addPopupOnMainThread(SceneID.eMail, false);
			MailScene.shared.initMailScene( true );
			break;
		case SceneID.eFishbook:
			if (shared.hasAnyPopupID(SceneID.eQuest))
				break;
			if(shared.pCurrScene_.iID_ == SceneID.eQuest)
				break;
			if (shared.hasAnyPopupID(SceneID.eMail))
				break;
			if(shared.pCurrScene_.iID_ == SceneID.eMail)
				break;
			if (shared.hasAnyPopupID(SceneID.eFishbook))
				break;
			if(shared.pCurrScene_.iID_ == SceneID.eFishbook)
				break;

			shared.addPopupOnMainThread(SceneID.eFishbook, false);
			FishbookScene.shared.initFishbookScene( true );
			break;

		}
	}

	void addPopupNow(SceneID iID, bool bIsWarning = false)
	{
		bIsSceneLoading_ = true;

		GameObject sceneObj = new GameObject();
		sceneObj.transform.parent = this.transform;

		string sID = iID.ToString();
		sID = sID.Substring(1) + "Scene";
		UIScene pPopup = sceneObj.AddComponent(sID) as UIScene;
		if (pPopup == null)
		{
			Log.Print ("no popup : " + iID.ToString());
			Debug.Break();
		}
		pPopup.bIsPopup_ = true;
		pPopup.init(iID);
		sceneObj.name = pPopup.iID_.ToString();

		if(bIsWarning)
			pWarningPopups_.Add (pPopup);
		else
			pPopups_.Add(pPopup);

		bIsSceneLoading_ = false;
	}

	public void clearAllPopup()
	{
		foreach(UIScene pNormalPopup in pPopups_)
		{
			pRemovePopups_.Add(pNormalPopup);
		}

		foreach(UIScene pWarningPopup in pWarningPopups_)
		{
			pRemoveWarningPopups_.Add(pWarningPopup);
		}
	}

	public void removePopup(UIScene pPopup)
	{
		if (pPopups_.Contains(pPopup))
			pRemovePopups_.Add(pPopup);

		if (pWarningPopups_.Contains(pPopup))
			pRemoveWarningPopups_.Add(pPopup);
	}

	public void removeScene(UIScene pScene)
	{

	}

	public void hideAllPopup()
	{
		foreach (UIScene pPopup in pPopups_)
			pPopup.hide();

		foreach (UIScene pPopup in pWarningPopups_)
			pPopup.hide();
	}

	public bool hasPopupID(SceneID iID)
	{
		for (int i = 0; i < pPopups_.Count; ++i)
		{
			if (pPopups_[i].iID_ == iID)
				return true;
		}

		return false;
	}

	public bool hasWarningPopupID(SceneID iID)
	{
		for (int i = 0; i < pWarningPopups_.Count; ++i)
		{
			if(pWarningPopups_[i].iID_ == iID)
				return true;
		}

		return false;
	}

	public bool hasAnyPopupID(SceneID iID)
	{
		if(hasPopupID(iID)) return true;
		if(hasWarningPopupID(iID))	return true;

		return false;
	}

	public bool canChangeScene()
	{
		if(hasAnyPopupID(SceneID.eShopBuyPopup)) return false;
		if(hasAnyPopupID(SceneID.eEnchantPopup)) return false;
		if(hasAnyPopupID(SceneID.eShopCashPopup)) return false;
		if(hasAnyPopupID(SceneID.eVending)) return false;

		if(shared.pCurrScene_.iID_ == SceneID.eFishing)
		{
			if(FishingManager.shared != null)
			{
				if(FishingManager.shared.iState_ == FishingState.eClear	||
				   FishingManager.shared.iState_ == FishingState.eEnter	||
				   FishingManager.shared.iState_ == FishingState.eStandby)
					return true;
			}
			
			return false;
		}
	
		return true;
	}
	
	void Update()
	{
		if(!bFirstSceneLoaded_ && Application.loadedLevelName == "CPMW")
		{
			loadFistScene();
			return;
		}

		bool bNeedUnloadUnusedAssets = false;

		float fTime = Time.deltaTime;
		if (fTime > 0.05f) fTime = 0.05f;

		foreach (UIScene pPrevScene in pPrevScenes_)
		{
			pPrevScene.update(fTime);

			if (pPrevScene.bNeedToRelease_)
				pRemovePrevs_.Add(pPrevScene);
		}

		if (pRemovePrevs_.Count > 0)
		{
			foreach (UIScene pPrevScene in pRemovePrevs_)
			{
				pPrevScene.release();
				Destroy(pPrevScene.gameObject);
				pPrevScenes_.Remove(pPrevScene);

				if (hasBundle(pPrevScene.iID_))
					DataManager.shared.removeAssetbundleForKeys(pBundleNames_[pPrevScene.iID_]);

				bNeedUnloadUnusedAssets = true;
			}
			
			pRemovePrevs_.Clear();
		}

		if (pCurrScene_ != null)
			pCurrScene_.update(fTime);

		if (pPopups_.Count > 0)
			pPopups_[0].update(fTime);

		if (pWarningPopups_.Count > 0) {
			for(int i = 0; i < pWarningPopups_.Count; ++i)
				pWarningPopups_[i].update(fTime);
		}

		if(pRemovePopups_.Count > 0)
		{
			foreach (UIScene pPopup in pRemovePopups_)
			{
				pPopup.release();
				Destroy(pPopup.gameObject);
				pPopups_.Remove (pPopup);

				if (hasBundle(pPopup.iID_))
					DataManager.shared.removeAssetbundleForKeys(pBundleNames_[pPopup.iID_]);

				bNeedUnloadUnusedAssets = true;
			}
		}
		pRemovePopups_.Clear();

		if(pRemoveWarningPopups_.Count > 0)
		{
			foreach (UIScene pPopup in pRemoveWarningPopups_)
			{
				pPopup.release();
				Destroy(pPopup.gameObject);
				pWarningPopups_.Remove(pPopup);

				if (hasBundle(pPopup.iID_))
					DataManager.shared.removeAssetbundleForKeys(pBundleNames_[pPopup.iID_]);

				bNeedUnloadUnusedAssets = true;
			}

			pRemoveWarningPopups_.Clear();
		}

		if (bNeedUnloadUnusedAssets)
			Resources.UnloadUnusedAssets();
		
		if (DataManager.shared.didLocalDownloadComplete()) {
			if (iNextScene_ != SceneID.eNone) {
				loadSceneNow(iNextScene_);
				iNextScene_ = SceneID.eNone;
			}

			if (pPopupIDs_.Count > 0) {
				addPopupNow(pPopupIDs_[0]);
				pPopupIDs_.RemoveAt(0);
			}

			if (pWarningPopupIDs_.Count > 0) {
				addPopupNow(pWarningPopupIDs_[0], true);
				pWarningPopupIDs_.RemoveAt(0);
			}
		}

		bNeedCover_ = false;
		if(!RequestManager.shared.bRestart_)
		{
			if(!RequestManager.shared.isRedoWait())
			{
				if(!hasWarningPopup() && (bIsSceneLoading_ || RequestManager.shared.needCover() || DataManager.pBundlesLocalRequests_.Count > 0))
				{
					bNeedCover_ = true;
				}
				else if(QuestManager.bIsActivating_)
				{
					bNeedCover_ = true;
				}
				else if(PluginManager.bOnPayment_)
				{
					bNeedCover_ = true;
				}
			}
		}

		fTime_ += Time.deltaTime * 12.0f;
		iAngle = (int)fTime_ * 30;
		if (fTime_ > 12.0f) fTime_ -= 12.0f;
	}
	
	void OnGUI()
	{
		foreach (UIScene pPrevScene in pPrevScenes_)
			pPrevScene.drawNotInteractable();

		if (pWarningPopups_.Count > 0) {
			if (pCurrScene_ != null)
				pCurrScene_.drawNotInteractable();

			if (pPopups_.Count > 0)
				pPopups_[0].drawNotInteractable();

			for(int i = 0; i < pWarningPopups_.Count - 1; ++i)
				pWarningPopups_[i].drawNotInteractable();

			if (bNeedCover_)
				pWarningPopups_[pWarningPopups_.Count - 1].drawNotInteractable();
			else
				pWarningPopups_[pWarningPopups_.Count - 1].draw();
		} else if (pPopups_.Count > 0) {
			if (pCurrScene_ != null)
				pCurrScene_.drawNotInteractable();

			if (bNeedCover_)
				pPopups_[0].drawNotInteractable();
			else
				pPopups_[0].draw();
		} else {
			if (pCurrScene_ != null) {
				if (bNeedCover_)
					pCurrScene_.drawNotInteractable();
				else
					pCurrScene_.draw();
			}
		}

		if(DataManager.pBundlesLocalRequests_.Count > 0)
		{
			GUIUtility.RotateAroundPivot(iAngle, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
			GUI.DrawTexture(GUIManager.GetRectAResize(-32.0f, -32.0f, 64.0f, 64.0f, Anchor.eMC), pIndicator_);
		}
		else if (bNeedCover_)
			drawCover();
	}
	
	public void drawCover()
	{
		if(shared.getCurrSceneID() != SceneID.eLoading && shared.getCurrSceneID() != SceneID.eNone)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height) , pCurtain_);
		drawIndicator();
		
	}
	
	public void drawIndicator()
	{
		Matrix4x4 mOld = GUI.matrix;
		
		GUIUtility.RotateAroundPivot(iAngle, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		GUI.DrawTexture(GUIManager.GetRectAResize(-32.0f, -32.0f, 64.0f, 64.0f, Anchor.eMC), pIndicator_);
		
		GUI.matrix = mOld;
	}

#region USEFUL
	public bool hasAnyPopup()
	{
		return( pWarningPopups_.Count > 0 || pPopups_.Count > 0 );
	}

	public bool hasWarningPopup()
	{
		return pWarningPopups_.Count > 0;
	}

    static public SceneID ParseID(string sID)
    {
        SceneID[] iList = (SceneID[])Enum.GetValues(typeof(SceneID));
        for (int i = 0; i < iList.Length; i++)
        {
            if (sID == iList[i].ToString())
                return iList[i];
        }

        return SceneID.eLoading;
    }
#endregion
}
