using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Boot driver. Each state's step runs once from Update; the step (or the loader it starts)
/// hands on to the next state through setState, directly or by TimerManager's
/// SendMessage("setState", LoadingState).
/// </summary>
public class LoadingManager : MonoBehaviour
{
	public static LoadingManager shared;
	// PlayerPrefs key of the stored login choice (LoadingScene)
	public static string sLogin360_ = "login_360";

	public LoadingState iState_ = LoadingState.eInit;
	public float fLogoTimer_ = 0f;
	public float fLogoTime_ = 1f;
	public string sLoadingText_ = string.Empty;
	public bool bDidStartKakaoLogin_ = false;

	bool bStateStarted_ = false;

	void Awake()
	{
		if (shared != null) {
			Destroy(gameObject);
			return;
		}
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	public void setState(LoadingState iState)
	{
		iState_ = iState;
		bStateStarted_ = false;

		// The gauge follows the data steps after the login.
		if (iState_ > LoadingState.eLocalLogin)
			LoadingScene.SetLoadingProgress((float)(iState_ - LoadingState.eLocalLogin) / (float)(LoadingState.eInitPlayerInfo2 - LoadingState.eLocalLogin));
	}

	void Update()
	{
		switch (iState_) {
		case LoadingState.eInit:
			// Waits for the loading scene; the menu sounds are needed from the first popup.
			if (LoadingScene.shared != null) {
				SFXManager.shared.initSystemSounds();
				setState(LoadingState.eTelecomLogo);
			}
			return;

		case LoadingState.eTelecomLogo:
			fLogoTimer_ += Time.deltaTime;
			if (fLogoTimer_ >= fLogoTime_) {
				fLogoTimer_ = fLogoTime_;
				setState(LoadingState.eLoadVersion);
			}
			return;

		case LoadingState.eInitPlayerInfo2:
			// The last step waits for the gauge to fill.
			if (bStateStarted_ && LoadingScene.shared.bLoadingEnd_)
				setState(LoadingState.eGameStart);
			break;
		}

		if (bStateStarted_)
			return;
		bStateStarted_ = true;

		runState();
	}

	void runState()
	{
		switch (iState_) {
		case LoadingState.eLoadVersion:
			DataManager.shared.loadVersion();
			break;

		case LoadingState.eSelectLogin:
			if (TermsViewPopupScene.DidAgreed()) {
				setState(LoadingState.eLocalLogin);
			} else {
				TermsViewPopupScene.bNeedCheck_ = true;
				SceneManager.shared.addPopupOnMainThread(SceneID.eTermsViewPopup, false);
			}
			break;

		case LoadingState.eLocalLogin:
			PlayerManager.shared.setLocalID();
			break;

		case LoadingState.eInitTime:
			TimeManager.Initialize();
			break;

		case LoadingState.eInitSFX:
			SFXManager.shared.initSounds();
			break;

		case LoadingState.eInitBGM:
			BGMManager.shared.initSounds();
			break;

		case LoadingState.eGetCharacterData:
			DataManager.shared.loadCharacterData();
			break;

		case LoadingState.eGetTextData:
			DataManager.shared.loadTextData();
			break;

		case LoadingState.eGetItemData:
			DataManager.shared.loadItemData();
			break;

		case LoadingState.eGetItemData2:
			DataManager.shared.parseItemData2();
			break;

		case LoadingState.eGetItemData3:
			DataManager.shared.parseItemData3();
			break;

		case LoadingState.eGetItemData4:
			DataManager.shared.parseItemData4();
			break;

		case LoadingState.eGetFishingData:
			DataManager.shared.loadFishingData();
			break;

		case LoadingState.eGetFishData:
			DataManager.shared.loadFishData();
			break;

		case LoadingState.eGetStatData:
			DataManager.shared.loadStatData();
			break;

		case LoadingState.eGetQuestData:
			DataManager.shared.loadQuestData();
			break;

		case LoadingState.eLoadPlayerInfo:
			PlayerManager.shared.loadAllInfo();
			break;

		case LoadingState.eLoadCharacterData:
			PlayerManager.shared.loadTextures();
			// A new player gets the character from SelectCharacterScene, which loads it.
			if (PlayerManager.shared.bSetCharacter_)
				CharacterManager.shared.load();
			setState(LoadingState.eInitPlayerInfo);
			break;

		case LoadingState.eInitPlayerInfo:
			QuestManager.shared.initQuestState();
			QuestManager.shared.CheckAvailable();
			QuestManager.shared.initQuestChallanges();
			QuestManager.shared.checkClearedQuest();
			QuestManager.shared.checkNewQuest();
			QuestManager.shared.initAchievement();
			QuestManager.shared.initBossQuests();
			FishbookManager.shared.updateFishbookSet();
			FishbookManager.shared.initEmblem();
			FishbookManager.shared.refreshData();
			TimeManager.shared.startTimeCheck();
			// A daily reset passed since the player was last saved is done now.
			TimeManager.shared.checkResetTimeNow(PlayerManager.shared.tLastHPUpdate_);
			RallyManager.shared.findTodayRallyInfo();
			PlayerManager.shared.checkFirstBuyItems();
			setState(LoadingState.eInitPlayerInfo2);
			break;

		case LoadingState.eInitPlayerInfo2:
			LoadingScene.SetLoadingProgress(1f);
			break;

		case LoadingState.eGameStart:
			// From here on the game is ready to fish.
			FishingManager.shared.setReadyToPrepare();
			if (PlayerManager.shared.bSetCharacter_)
				SceneManager.shared.loadScene(SceneID.eTitle);
			else
				SceneManager.shared.loadScene(SceneID.eSelectCharacter);
			break;
		}
	}
}
