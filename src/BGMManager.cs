/*
 * Plays one music track and one ambient loop, each loaded by key on demand and released when
 * replaced. The first instance becomes the shared one and survives scene loads. Start creates both
 * AudioSources and restores the on/off flag and volumes from PlayerPrefs. initSounds must then
 * fill the clip tables before any play call. Switching music while a track plays stores a pending
 * key and sets a fade flag; Update fades the old track out, releases it and starts the pending
 * one. Between switches, Update eases the volume toward the set level, or a fifth of it when the
 * effects manager asks for that.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// Each value indexes pBGMs_ directly. eNone must stay last, because its value sets the table
/// length and the ParseBGM loop bound. A new key also needs a slot filled in initSounds.
/// </summary>
public enum BGMKey
{
	eMain,
	eFighting1,
	eFighting2,
	eResult1,
	eResult2,

	eNormalRiverFlow,
	eFastRiverFlow,

	eSeaWavePower1Beach1,
	eSeaWavePower1Beach2,
	eSeaWavePower2Beach1,
	eSeaWavePower1Breakwater1,
	eSeaWavePower1Breakwater2,
	eSeaWavePower2Breakwater1,
	eSeaWavePower1Rocks1,
	eSeaWavePower2Rocks1,

	eNone,
}

/// <summary>
/// Same layout rule as BGMKey, for pAmbients_.
/// </summary>
public enum AmbientKey
{
	eBug1,
	eBug2,
	eBug3,

	eWind,

	eNone,
}

public class BGMManager : MonoBehaviour
{										 
	public static BGMManager shared = null;

	BGMClip[] pBGMs_ = null;
	BGMClip[] pAmbients_ = null;

	/// <summary>
	/// Key that Update starts once the fade ends; eNone means the fade only stops the music.
	/// </summary>
	BGMKey iNeedToPlayBGM_ = BGMKey.eNone;
	/// <summary>
	/// While true, didLoadBGM reports false and setBGMVolume leaves the live volume alone.
	/// </summary>
	private bool bNeedToFadeoutBGM_ = false;

	BGMKey iCurrBGM_ = BGMKey.eNone;
	AmbientKey iCurrAmbient_ = AmbientKey.eNone;

	/// <summary>
	/// When false, the play methods return without doing anything.
	/// </summary>
	bool bOn_ = false;

	public float fBGMVolume_ = 1.0f;
	public float fAmbientVolume_ = 1.0f;

	AudioSource pBGM_ = null;
	AudioSource pAmbient_ = null;

	List<GarbageData> pGs = new List<GarbageData>();

	void Awake()
	{
		if(shared == null)
		{
			shared = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// A later copy removes itself at once, so shared keeps pointing at the first instance.
			DestroyImmediate(gameObject);
			return;
		}

		useGUILayout = false;
	}

	void Start()
	{
		GarbageData.AllocGarbageList(ref pGs);

		pBGM_ = gameObject.AddComponent<AudioSource>();
		pBGM_.loop = true;

		GameObject pAmbient = new GameObject("Ambient");
		pAmbient.transform.parent = transform;
		pAmbient.transform.localPosition = Vector3.zero;
		pAmbient_ = pAmbient.AddComponent<AudioSource>();
		pAmbient_.loop = true;

		if(PlayerPrefs.HasKey("BGMOn") == true)
		{
			// A stored string that does not parse as a bool is replaced by true and written back.
			if(bool.TryParse(PlayerPrefs.GetString("BGMOn"), out bOn_) == false)
			{
				Log.Print("failed fo parse BGM ON");
				bOn_ = true;
				PlayerPrefs.SetString("BGMOn", bOn_.ToString());
				PlayerPrefs.Save();
			}
		}
		else
		{
			bOn_ = true;
		}

		// Both volumes start from the stored values, or full when none is stored, and are written to prefs each time this runs.
		setBGMVolume(PlayerPrefs.GetFloat("BGMVolume", 1.0f));
		setAmbientVolume(PlayerPrefs.GetFloat("AmbientVolume", 1.0f));

		// When off, both sources are silenced and stopped after the stored volumes have been
		// applied.
		if(bOn_ == false)
		{
			pBGM_.volume = 0.0f;
			pAmbient_.volume = 0.0f;

			pBGM_.Stop();
			pAmbient_.Stop();
		}
	}

	public static void ClearManager()
	{
		if(shared != null)
		{
			shared.clearManager();
		}
	}

	/// <summary>
	/// Releases every clip and drops both tables, so initSounds must run again before anything
	/// plays. It then rereads the on/off flag from prefs.
	/// </summary>
	void clearManager()
	{
		pBGM_.Stop();
		pBGM_.clip = null;

		pAmbient_.Stop();
		pAmbient_.clip = null;

		if(pBGMs_ != null)
		{
			foreach(var pBGM in pBGMs_)
			{
				pBGM.release();	
			}
		}

		pBGMs_ = null;

		if(pAmbients_ != null)
		{
			foreach(var pBGM in pAmbients_)
			{
				pBGM.release();
			}
		}

		pAmbients_ = null;

		if(PlayerPrefs.HasKey("BGMOn") == true)
		{
			if(bool.TryParse(PlayerPrefs.GetString("BGMOn"), out bOn_) == false)
			{
				Log.Print("failed fo parse BGM ON");
				bOn_ = true;
				PlayerPrefs.SetString("BGMOn", bOn_.ToString());
				PlayerPrefs.Save();
			}
		}
		else
		{
			bOn_ = true;
		}
	}

	public void initSounds()
	{
		// Length is eNone's value: 14 slots here, and 4 for ambients below.
		pBGMs_ = new BGMClip[(int)BGMKey.eNone];

		pBGMs_[(int)BGMKey.eMain] = new BGMClip("Sound/BGM/BGM_Main_2");

		pBGMs_[(int)BGMKey.eFighting1] = new BGMClip("Sound/BGM/BGM_Fighting_1");
		pBGMs_[(int)BGMKey.eFighting2] = new BGMClip("Sound/BGM/BGM_Fighting_2");

		pBGMs_[(int)BGMKey.eResult1] = new BGMClip("Sound/BGM/BGM_Result_1");
		pBGMs_[(int)BGMKey.eResult2] = new BGMClip("Sound/BGM/BGM_Result_2");

		pBGMs_[(int)BGMKey.eNormalRiverFlow] = new BGMClip("Sound/Ambient/Ambient_River_RiverFlow_Normal2");
		pBGMs_[(int)BGMKey.eFastRiverFlow] = new BGMClip("Sound/Ambient/Ambient_River_RiverFlow_Fast2");

		pBGMs_[(int)BGMKey.eSeaWavePower1Beach1] = new BGMClip("Sound/Ambient/Ambient_Sea_Wave_Power1_Beach1");
		pBGMs_[(int)BGMKey.eSeaWavePower1Beach2] = new BGMClip("Sound/Ambient/Ambient_Sea_Wave_Power1_Beach2");
		pBGMs_[(int)BGMKey.eSeaWavePower2Beach1] = new BGMClip("Sound/Ambient/Ambient_Sea_Wave_Power2_Beach1");
		pBGMs_[(int)BGMKey.eSeaWavePower1Breakwater1] = new BGMClip("Sound/Ambient/Ambient_Sea_Wave_Power1_Breakwater1");
		pBGMs_[(int)BGMKey.eSeaWavePower1Breakwater2] = new BGMClip("Sound/Ambient/Ambient_Sea_Wave_Power1_Breakwater2");
		pBGMs_[(int)BGMKey.eSeaWavePower2Breakwater1] = new BGMClip("Sound/Ambient/Ambient_Sea_Wave_Power2_Breakwater1");
		pBGMs_[(int)BGMKey.eSeaWavePower1Rocks1] = new BGMClip("Sound/Ambient/Ambient_Sea_Wave_Power1_Rocks1");
		pBGMs_[(int)BGMKey.eSeaWavePower2Rocks1] = new BGMClip("Sound/Ambient/Ambient_Sea_Wave_Power2_Rocks1");

		pAmbients_ = new BGMClip[(int)AmbientKey.eNone];

		pAmbients_[(int)AmbientKey.eBug1] = new BGMClip("Sound/Ambient/Ambient_Etc_Bug1");
		pAmbients_[(int)AmbientKey.eBug2] = new BGMClip("Sound/Ambient/Ambient_Etc_Bug2");
		pAmbients_[(int)AmbientKey.eBug3] = new BGMClip("Sound/Ambient/Ambient_Etc_Bug3");

		pAmbients_[(int)AmbientKey.eWind] = new BGMClip("Sound/Ambient/Ambient_Weather_Wind_Strong");
		
		// Once the tables exist, queues setState with eGetCharacterData on the loading manager's
		// object after 0.1.
		TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eGetCharacterData);
	}

	/// <summary>
	/// Reads false while a fade or switch is pending, and true once Update has finished it.
	/// </summary>
	public bool didLoadBGM()
	{
		return bNeedToFadeoutBGM_ == false;
	}

	void Update()
	{
		if(bNeedToFadeoutBGM_ == true)
		{
			if(pBGM_.volume > 0.1f)
			{
				// At 3 per second, a track at volume 1 falls below 0.1 in about 0.3 s.
				pBGM_.volume -= Time.deltaTime * 3.0f;
			}
			else
			{
				stopBGMNow();
				if(iNeedToPlayBGM_!=BGMKey.eNone)
				{
					playBGMNow(iNeedToPlayBGM_);
				}
				bNeedToFadeoutBGM_ = false;
			}
		}
		else
		{
			if(bOn_ == true && pBGM_.isPlaying == true)
			{
				if(SFXManager.shared.willRecudeBGM() == true)
				{
					// Each frame closes deltaTime*5 of the gap to the target. At 60 fps with
					// fBGMVolume_ 1, volume 1 moves toward 0.2 by 0.8/12, to about 0.933.
					pBGM_.volume += ((fBGMVolume_ * 0.2f) - pBGM_.volume)*Time.deltaTime * 5;
				}
				else
				{
					pBGM_.volume += (fBGMVolume_ - pBGM_.volume)*Time.deltaTime * 5;
				}
			}
		}
	}

	public void playBGM(BGMKey iKey, bool bLoop = true)
	{
		if(bOn_ == false)
		{
			return;
		}

		pBGM_.loop = bLoop;

		if(pBGM_.isPlaying == true)
		{
			// Asking for the track already playing cancels any pending switch, and Update then
			// raises the volume back up.
			if(iCurrBGM_ == iKey)
			{
				bNeedToFadeoutBGM_ = false;
				iNeedToPlayBGM_ = BGMKey.eNone;
				return;
			}

			// A second request during a fade just replaces the pending key.
			bNeedToFadeoutBGM_ = true;
			iNeedToPlayBGM_ = iKey;
		}
		else
		{
			// With nothing playing, the track starts at once at the full set volume, with no
			// fade-in.
			playBGMNow(iKey);
		}
	}

	void playBGMNow(BGMKey iKey)
	{
		if(bOn_ == false)
		{
			return;
		}

		if(iKey != BGMKey.eNone)
		{
			iCurrBGM_ = iKey;
			pBGMs_[(int)iCurrBGM_].load();

			pBGM_.clip = pBGMs_[(int)iCurrBGM_].pAudioClip_;
			pBGM_.volume = fBGMVolume_;
			pBGM_.Play();
		}
	}

	/// <summary>
	/// Fades out through Update, then stops with nothing queued.
	/// </summary>
	public void stopBGM()
	{
		bNeedToFadeoutBGM_ = true;
		iNeedToPlayBGM_ = BGMKey.eNone;
	}

	void stopBGMNow()
	{
		if(iCurrBGM_ != BGMKey.eNone)
		{
			pBGMs_[(int)iCurrBGM_].release();
		}

		pBGM_.Stop();
		iCurrBGM_ = BGMKey.eNone;
	}

	public void playAmbientNow(AmbientKey iKey)
	{
		if(bOn_ == false)
		{
			return;
		}

		// 같은사운드를 플레이하면 향후에 문제가 있어 하… 이거 꼭 체크해두었슴둥
		if(iCurrAmbient_ == iKey)
		{
			return;
		}

		// Passing eNone stops the current loop and starts nothing.
		stopAmbientNow();

		if(iKey != AmbientKey.eNone)
		{
			iCurrAmbient_ = iKey;
			pAmbients_[(int)iCurrAmbient_].load();

			pAmbient_.clip = pAmbients_[(int)iCurrAmbient_].pAudioClip_;
			pAmbient_.volume = fAmbientVolume_;
			pAmbient_.Play();
		}
	}

	public void stopAmbientNow()
	{
		// Releasing the clip depends on iCurrAmbient_ naming the loop that is playing.
		if(pAmbient_.isPlaying == true)
		{
			pAmbient_.Stop();
			pAmbients_[(int)iCurrAmbient_].release();
			iCurrAmbient_ = AmbientKey.eNone;
		}
	}

	/// <summary>
	/// The choice is saved at once. Turning on while no music plays starts the current area's music
	/// and ambient in the fishing scene, and the main theme elsewhere. Turning off fades the music
	/// out but stops the ambient immediately.
	/// </summary>
	public void setOn(bool bOn)
	{
		bOn_ = bOn;
		PlayerPrefs.SetString("BGMOn", bOn_.ToString());
		PlayerPrefs.Save();

		if(bOn_ == true)
		{
			if(pBGM_.isPlaying == false)
			{
				if(SceneManager.shared.getCurrSceneID() == SceneID.eFishing &&
					AreaManager.pCurrArea_ != null)
				{
					playBGMNow(AreaManager.pCurrArea_.iBGM_);
					playAmbientNow(AreaManager.pCurrArea_.iAmbient_);
				}
				else
				{
					playBGMNow(BGMKey.eMain);
				}
			}
		}
		else
		{
			stopBGM();
			stopAmbientNow();
		}
	}

	public bool isOn()
	{
		return bOn_;
	}

	public void checkPlayerMusicPlaying()
	{
	}

	/// <summary>
	/// Matches enum member names exactly and case-sensitively, so "eFighting1" gives eFighting1.
	/// "none" or any unmatched string gives eNone, and only unmatched strings other than "none" are
	/// logged.
	/// </summary>
	public static BGMKey ParseBGM(string sKey)
	{
		for(int e = 0; e < (int)BGMKey.eNone; ++e) 
		{
			BGMKey iKey = (BGMKey)e;

			if(iKey.ToString() == sKey)
			{
				return iKey;
			}
		}
 
		if(sKey != "none")
		{
			Log.Print("BGM KEY IS WRONG : " + sKey);
		}

		return BGMKey.eNone;
	}

	public static AmbientKey ParseAmbient(string sKey)
	{
		for(int e = 0; e < (int)AmbientKey.eNone; ++e) 
		{
			AmbientKey iKey = (AmbientKey)e;

			if(iKey.ToString() == sKey)
			{
				return iKey;
			}
		}
 
		if(sKey != "none")
		{
			Log.Print("Ambient KEY IS WRONG : " + sKey);
		}

		return AmbientKey.eNone;
	}

	public void setBGMVolume(float fVolume)
	{
		fBGMVolume_ = fVolume;
		PlayerPrefs.SetFloat("BGMVolume", fBGMVolume_);
		PlayerPrefs.Save();

		// During a fade the live volume is left alone; the next playBGMNow applies the new level.
		if(bNeedToFadeoutBGM_ == false && pBGM_.isPlaying == true)
		{
			pBGM_.volume = fBGMVolume_;
		}
	}

	public void setAmbientVolume(float fVolume)
	{
		fAmbientVolume_ = fVolume;
		PlayerPrefs.SetFloat("AmbientVolume", fAmbientVolume_);
		PlayerPrefs.Save();

		pAmbient_.volume = fAmbientVolume_;
	}
}

/// <summary>
/// Pairs a resource path with the clip loaded from it; the clip is null until load runs.
/// </summary>
public class BGMClip
{
	public AudioClip pAudioClip_ = null;

	public string sPath_;

	public BGMClip(string sPath)
	{
		sPath_ = sPath;
	}

	public void load()
	{
		// Because release runs first, pAudioClip_ is always null at the check below, so every load
		// fetches the clip again.
		release();

		if(pAudioClip_ == null)
		{
			pAudioClip_ = (AudioClip)DataManager.GetResource(sPath_, typeof(AudioClip));
		}
	}

	public void release()
	{
		if(pAudioClip_ != null)
		{
			// Clearing the field before Resources.UnloadUnusedAssets lets the clip count as unused
			// if nothing else refers to it. The unload call is skipped when no clip was held.
			pAudioClip_ = null;

			Resources.UnloadUnusedAssets();
		}
	}
}
