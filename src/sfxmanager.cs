/*
 * Plays one-shot, looping, delayed, head-then-loop and randomly chosen sound effects from a table
 * of AudioClips indexed by SFXKey. SFXManager is a singleton that persists across scene loads; it
 * loads clips into that table in groups and turns each play request into a new SFXInfo. Each
 * SFXInfo creates a child GameObject with its own AudioSource under the manager and, except for
 * delay timers, starts it at once. Every frame the manager's Update calls update() on each pending
 * and playing entry, drops those that report they are finished, and starts delayed sounds when
 * their timers run out. The table must be filled before a key is played, and SFXManager.shared
 * must exist before any SFXInfo is built, because each entry parents itself under it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// One pending or sounding effect: it owns a GameObject with an AudioSource and counts fTime_ down
/// each frame so update() can tell the manager when to drop it.
/// </summary>
public class SFXInfo
{
	public SFXKey iKey_;
	public SFXKey[] pKeys_;
	public bool bRandom_;

	/// <summary>
	/// Countdown in seconds, decreased by update(); what happens once it drops below zero depends
	/// on bLoop_, bRandom_ and iLoopTail_.
	/// </summary>
	public float fTime_;
	public bool bLoop_;
	public Vector3 vPosition_;

	public GameObject pGameObject_;
	
	/// <summary>
	/// eSFXMAX means no tail; any other key is switched in, looping, once the head clip has
	/// finished.
	/// </summary>
	public SFXKey iLoopTail_ = SFXKey.eSFXMAX;

	public bool bDelay_ = true;

	public bool bWillReduceBGM_;

	/// <summary>
	/// Builds a timer entry for playWithDelay: the clip is assigned but never played, and fTime_ is
	/// set after initGameObject so the given delay replaces the clip length written there. Once the
	/// delay passes, the silent source is not playing, so update() destroys the object and returns
	/// true.
	/// </summary>
	public SFXInfo(SFXKey iKey, float fTime, bool bLoop, Vector3 vPosition, bool bDelay, bool bWillReduceBGM) {
		this.iKey_ = iKey;
		bRandom_ = false;
		bLoop_ = bLoop;
		vPosition_ = vPosition;

		pGameObject_ = null;

		bDelay_ = bDelay;
		initGameObject();
		fTime_ = fTime;
		bWillReduceBGM_ = bWillReduceBGM;
	}
	/// <summary>
	/// Starts one clip at once with the clip length from initGameObject as its countdown; when not
	/// looping, update() removes it after that time once the source stops, and when looping it
	/// stays until stop().
	/// </summary>
	public SFXInfo(SFXKey iKey, float fTime, bool bLoop, Vector3 vPosition, bool bWillReduceBGM) {
		this.iKey_ = iKey;
		bRandom_ = false;
		bLoop_ = bLoop;
		vPosition_ = vPosition;

		pGameObject_ = null;

		bDelay_ = false;
		initGameObject();
		pGameObject_.audio.Play();
		bWillReduceBGM_ = bWillReduceBGM;
	}

	/// <summary>
	/// Plays iHead once, then update() swaps in iLoopTail as a looping clip; the entry matches only
	/// the head key, so stopping it takes stop(iHead).
	/// </summary>
	public SFXInfo(SFXKey iHead, SFXKey iLoopTail, Vector3 vPosition, bool bWillReduceBGM) {
		this.iKey_ = iHead;
		this.iLoopTail_ = iLoopTail;
		bRandom_ = false;
		bLoop_ = false;
		vPosition_ = vPosition;

		pGameObject_ = null;

		bDelay_ = false;
		initGameObject();
		pGameObject_.audio.Play();
		bWillReduceBGM_ = bWillReduceBGM;
	}

	/// <summary>
	/// Plays one clip picked at random from pKeys; iKey_ is left unset, so lookups by key go
	/// through containsKey.
	/// </summary>
	public SFXInfo(SFXKey[] pKeys, float fTime, bool bLoop, Vector3 vPosition, bool bWillReduceBGM) {
		pKeys_ = pKeys;
		bRandom_ = true;
		bLoop_ = bLoop;
		vPosition_ = vPosition;

		pGameObject_ = null;

		bDelay_ = false;
		initGameObject();
		pGameObject_.audio.Play();
		bWillReduceBGM_ = bWillReduceBGM;
	}

	/// <summary>
	/// Reads bLoop_, bRandom_, vPosition_ and either iKey_ or pKeys_, which is why each constructor
	/// assigns them before calling it. The chosen key's slot in SFXManager.shared.pSFXs_ must hold
	/// a loaded clip, because its length is read right away.
	/// </summary>
	void initGameObject() {
		pGameObject_ = new GameObject();
		pGameObject_.transform.parent = SFXManager.shared.transform;
		pGameObject_.transform.position = vPosition_;
		pGameObject_.AddComponent<AudioSource>();
		pGameObject_.audio.loop = bLoop_;

		if (bRandom_) {
			randomClip();
		} else {
			pGameObject_.name = iKey_.ToString();
			pGameObject_.audio.clip = SFXManager.shared.pSFXs_[ (int)iKey_ ];

			fTime_ = pGameObject_.audio.clip.length;
		}
	}

	/// <summary>
	/// Zeroing the countdown and clearing bLoop_ sends the next update() down the non-looping path
	/// instead of keeping the entry alive as a loop; Unity's == reports the destroyed GameObject as
	/// null there.
	/// </summary>
	public void stop() {
		this.fTime_ = 0f;
		bLoop_ = false;
		if(pGameObject_ != null) {
			if (pGameObject_.audio != null && pGameObject_.audio.isPlaying) {
				pGameObject_.audio.Stop();
			}
			GameObject.Destroy(pGameObject_);
		}
	}

	/// <summary>
	/// The AudioSource never loops here, so each round can pick a new key. A looping set waits one
	/// clip length before update() picks again. A non-looping set gets 0, so the countdown is
	/// negative on the first update and removal waits only for the source to stop. Example: with
	/// three keys, Random.Range(0, 3) yields 0, 1 or 2.
	/// </summary>
	void randomClip() {
		pGameObject_.audio.loop = false;
		SFXKey iRandomKey = pKeys_[UnityEngine.Random.Range(0, pKeys_.Length)];
		pGameObject_.name = iRandomKey.ToString();
		pGameObject_.audio.clip = SFXManager.shared.pSFXs_[ (int)iRandomKey ];

		fTime_ = bLoop_ ? SFXManager.shared.pSFXs_[ (int)iRandomKey ].length : 0f;
	}

	/// <summary>
	/// Marking the entry as looping keeps later update() calls from finishing it; fTime_ is reset
	/// to the tail length, but a fixed entry reselects nothing when it runs out.
	/// </summary>
	void changeToLoopTail() {
		bLoop_ = true;
		pGameObject_.audio.loop = true;
		pGameObject_.name = iLoopTail_.ToString();
		pGameObject_.audio.clip = SFXManager.shared.pSFXs_[ (int)iLoopTail_ ];
		pGameObject_.audio.Play();

		fTime_ = SFXManager.shared.pSFXs_[ (int)iLoopTail_ ].length;
	}

	/// <summary>
	/// A fixed entry compares its single key; a random entry returns true if the key appears
	/// anywhere in pKeys_.
	/// </summary>
	public bool containsKey(SFXKey iKey) {
        if (!bRandom_) {
            return iKey_ == iKey;
        } else {
            foreach (SFXKey k in pKeys_) {
                if (k == iKey) {
                    return true;
                }
            }
            return false;
        }
    }

	/// <summary>
	/// Returns true when the entry is finished and should leave its list; the manager does the
	/// removal. Example: a 1.2 s one-shot at 60 fps goes negative after about 72 frames and is
	/// destroyed on the first frame after that when its source reports not playing.
	/// </summary>
	public bool update() {
		fTime_ -= Time.deltaTime;

		if (fTime_ < 0f) {
			// Looping entries are never finished here; a random set starts a fresh random clip
			// each time its countdown runs out, while a fixed loop relies on AudioSource.loop.
			if (bLoop_) {
				if (bRandom_) {
					this.randomClip();
					pGameObject_.audio.Play();
				}
				return false;
			} else {
				if (pGameObject_ == null) {
					return true;
				} else {
					if (pGameObject_.audio == null || !pGameObject_.audio.isPlaying) {
						// A head-then-tail entry is not finished when its head ends; it becomes a
						// looping tail instead.
						if (iLoopTail_ != SFXKey.eSFXMAX) {
							this.changeToLoopTail();
							return false;
						}
						GameObject.Destroy(pGameObject_);
						return true;
					}
				}
			}
		}

		return false;
	}
}


/// <summary>
/// Singleton that owns the clip table and the two entry lists and turns play requests into SFXInfo
/// entries.
/// </summary>
public class SFXManager : MonoBehaviour
{
	public static SFXManager shared;
	/// <summary>
	/// Indexed by (int)SFXKey; initSystemSounds allocates it with 53 slots, and releasing a group
	/// sets its slots to null while keeping the array.
	/// </summary>
	public AudioClip[] pSFXs_; 

	bool bOn_;
	
	/// <summary>
	/// Timer entries from playWithDelay; when one finishes, Update starts its key through
	/// play(iKey).
	/// </summary>
	List<SFXInfo> pDelayedSFXs_ = new List<SFXInfo>();
	/// <summary>
	/// Every sounding entry; isPlaying, stop and willRecudeBGM look only at this list.
	/// </summary>
	List<SFXInfo> pPlayedSFX_ = new List<SFXInfo>();

	List<GarbageData> pGs = new List<GarbageData>();
	/// <summary>
	/// Default position for sounds played without one; Start sets it to BGMManager.shared's
	/// transform, so the overloads that use it need Start to have run.
	/// </summary>
	public Transform pTransform_;
	
	/// <summary>
	/// The first instance becomes shared and survives scene loads; any later one destroys its own
	/// GameObject at once and returns before touching settings.
	/// </summary>
	void Awake()
	{
		if( shared == null )
		{
			shared = this;
			DontDestroyOnLoad( gameObject );
		}
		else
		{
			DestroyImmediate( gameObject );
			return;
		}

		useGUILayout = false;
	}

	/// <summary>
	/// Reads the on/off setting that setOn stores as "True" or "False". An unparsable value is
	/// reset to on and written back; a missing key means on, and nothing is written.
	/// </summary>
	void Start()
	{
		GarbageData.AllocGarbageList(ref pGs);

		if(PlayerPrefs.HasKey("SFXOn")) {
			if(!Boolean.TryParse(PlayerPrefs.GetString("SFXOn"), out bOn_)) {
				Log.Print("failed fo parse SFX ON");
				bOn_ = true;
				PlayerPrefs.SetString("SFXOn", bOn_.ToString());
				PlayerPrefs.Save();
			}
		} else {
			bOn_ = true;
		}
		
		pTransform_ = BGMManager.shared.transform;
	}

	/// <summary>
	/// Does nothing when no instance exists yet.
	/// </summary>
	public static void ClearManager()
	{
		if (shared != null) { shared.clearManager(); }
	}

	/// <summary>
	/// Clears both clip groups; releaseSounds also destroys the GameObjects of all entries.
	/// </summary>
	void clearManager()
	{
		releaseSounds();
		releaseFishingSounds();
	}

	/// <summary>
	/// Replaces the whole table with a fresh 53-slot array, dropping any clip already loaded, so it
	/// must run before initSounds and initFishingSounds fill their slots.
	/// </summary>
	public void initSystemSounds() 
	{
		pSFXs_ = new AudioClip[53];

		pSFXs_[(int)SFXKey.eMenuOK] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Menu_OK", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eMenuPopup] 		= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Menu_Popup", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eMenuWarning] 		= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Menu_Warning", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eMenuSelect] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Menu_Select", typeof(AudioClip)));
	}

	public void initSounds() 
	{
		pSFXs_[(int)SFXKey.eUseMoney] 			= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Use_Money", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eRewardMedium] 			= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Reward_Medium", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.ePaper] 				= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Paper", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eItemDrop] 			= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Item_Drop", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eItemGet] 			= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Item_Get", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eItemToken] 			= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Use_Token", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eSmithProgress] 		= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Smith_Progress", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eEnchantSuccess] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Enchant_Success", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eEnchantFailed] 		= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Enchant_Fail", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eEquip] 				= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Equip", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eItemRepair] 		= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Item_Repair", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eSellFish] 			= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Sell_Fish", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eBonusFish] 		= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Bonus_Fish", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eQuestActivated] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Quest_Activate1", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eQuestComplete] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Quest_Complete", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eLevelUp] 			= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_LevelUp", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eReleaseBuff]		 = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_ReleaseBuff", typeof(AudioClip)));

		// Through TimerManager, schedules "setState" with LoadingState.eInitBGM on the loading
		// manager's object after 0.1 seconds, once the general clips are set.
		TimerManager.Add(LoadingManager.shared.gameObject, "setState", 0.1f, LoadingState.eInitBGM);
	}

	/// <summary>
	/// Destroys the GameObjects of all delayed and playing entries and empties both lists, then
	/// nulls the menu and general slots; the fishing slots are left to releaseFishingSounds.
	/// </summary>
	public void releaseSounds() 
	{
		foreach (SFXInfo pInfo in pDelayedSFXs_) {
			GameObject.Destroy(pInfo.pGameObject_);
		}
		pDelayedSFXs_.Clear();

		foreach (SFXInfo pInfo in pPlayedSFX_) {
			GameObject.Destroy(pInfo.pGameObject_);
		}
		pPlayedSFX_.Clear();

		if (pSFXs_ != null) {
			pSFXs_[(int)SFXKey.eMenuOK] = null;
			pSFXs_[(int)SFXKey.eMenuPopup] = null;
			pSFXs_[(int)SFXKey.eMenuWarning] = null;
			pSFXs_[(int)SFXKey.eMenuSelect] = null;
			pSFXs_[(int)SFXKey.eUseMoney] = null;
			pSFXs_[(int)SFXKey.eRewardMedium] = null;
			pSFXs_[(int)SFXKey.ePaper] = null;
			pSFXs_[(int)SFXKey.eItemDrop] = null;
			pSFXs_[(int)SFXKey.eItemGet] = null;
			pSFXs_[(int)SFXKey.eItemToken] = null;
			pSFXs_[(int)SFXKey.eSmithProgress] = null;
			pSFXs_[(int)SFXKey.eEnchantSuccess] = null;
			pSFXs_[(int)SFXKey.eEnchantFailed] = null;
			pSFXs_[(int)SFXKey.eEquip] = null;
			pSFXs_[(int)SFXKey.eItemRepair] = null;
			pSFXs_[(int)SFXKey.eSellFish] = null;
			pSFXs_[(int)SFXKey.eBonusFish] = null;
			pSFXs_[(int)SFXKey.eQuestActivated] = null;
			pSFXs_[(int)SFXKey.eQuestComplete] = null;
			pSFXs_[(int)SFXKey.eLevelUp] = null;
			pSFXs_[(int)SFXKey.eReleaseBuff] = null;
		}
	}

	/// <summary>
	/// Loads the other groups first only when the table is null; slots emptied by releaseSounds in
	/// an existing array are not reloaded here. eTimer and eLandingTimer load the same resource.
	/// </summary>
	public void initFishingSounds() 
	{
		if (pSFXs_ == null) {
			this.initSystemSounds();
			this.initSounds();
		}

		pSFXs_[(int)SFXKey.eCastingSwing] 		= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Casting_Swing_1", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eCastingFly] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Casting_Fly_1", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eCastingSink] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Casting_Sink_1", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eCastingPoint] 		= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Casting_Point", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eBite] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Bite", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHookLevelChanged] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_HookLevel_Changed", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHookLevelNone] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_HookLevel_None", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHookLevelPerfect] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_HookLevel_Perfect", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHookingSuccess] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Hooking_Success", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHookingFailed] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Hooking_Fail", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eWinding] 				= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_Reeling_loop", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eRelease] 		= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_Release_Loop_1", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eBackOff] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_Release_Loop_2", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHighTensionWarning] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_HighTension_Warning_Loop", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHighTensionWarningLoop] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_HighTension_Warning_End", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eLowTension] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_LowTension_Warning", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHighTension1] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_HighTension_1", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHighTension2] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_HighTension_2", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHighTension3] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_HighTension_3", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHighTension4] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_HighTension_4", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHighTension5] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_HighTension_5", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eHighTension6] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fighting_HighTension_6", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eRageWarning] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Warning", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eCounterSuccess] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Counter_Success", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eCritical] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Critical", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eTimer] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Timer", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eLandingTimer] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Timer", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.ePullupSmall] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Pullup_Small", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.ePullupBig] = (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Pullup_Big", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eFishFlop] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fish_Splash_Small1", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eFishingCut] 		= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fishing_Cut", typeof(AudioClip)));
		pSFXs_[(int)SFXKey.eFishingFailed] 	= (AudioClip)(DataManager.GetResource("Sound/Effect/Effect_Fishing_Fail", typeof(AudioClip)));
	}

	/// <summary>
	/// Nulls only the fishing slots; the array and the other groups remain.
	/// </summary>
	public void releaseFishingSounds() 
	{
		if (pSFXs_ != null) {
			pSFXs_[(int)SFXKey.eCastingSwing] = null;
			pSFXs_[(int)SFXKey.eCastingFly] = null;
			pSFXs_[(int)SFXKey.eCastingSink] = null;
			pSFXs_[(int)SFXKey.eCastingPoint] = null;
			pSFXs_[(int)SFXKey.eBite] = null;
			pSFXs_[(int)SFXKey.eHookLevelChanged] = null;
			pSFXs_[(int)SFXKey.eHookLevelNone] = null;
			pSFXs_[(int)SFXKey.eHookLevelPerfect] = null;
			pSFXs_[(int)SFXKey.eHookingSuccess] = null;
			pSFXs_[(int)SFXKey.eHookingFailed] = null;
			pSFXs_[(int)SFXKey.eWinding] = null;
			pSFXs_[(int)SFXKey.eRelease] = null;
			pSFXs_[(int)SFXKey.eBackOff] = null;
			pSFXs_[(int)SFXKey.eHighTensionWarning] = null;
			pSFXs_[(int)SFXKey.eHighTensionWarningLoop] = null;
			pSFXs_[(int)SFXKey.eLowTension] = null;
			pSFXs_[(int)SFXKey.eHighTension1] = null;
			pSFXs_[(int)SFXKey.eHighTension2] = null;
			pSFXs_[(int)SFXKey.eHighTension3] = null;
			pSFXs_[(int)SFXKey.eHighTension4] = null;
			pSFXs_[(int)SFXKey.eHighTension5] = null;
			pSFXs_[(int)SFXKey.eHighTension6] = null;
			pSFXs_[(int)SFXKey.eRageWarning] = null;
			pSFXs_[(int)SFXKey.eCounterSuccess] = null;
			pSFXs_[(int)SFXKey.eCritical] = null;
			pSFXs_[(int)SFXKey.eTimer] = null;
			pSFXs_[(int)SFXKey.eLandingTimer] = null;
			pSFXs_[(int)SFXKey.ePullupSmall] = null;
			pSFXs_[(int)SFXKey.ePullupBig] = null;
			pSFXs_[(int)SFXKey.eFishFlop] = null;
			pSFXs_[(int)SFXKey.eFishingCut] = null;
			pSFXs_[(int)SFXKey.eFishingFailed] = null;
		}
	}

	/// <summary>
	/// Runs the timer list, then the playing list. Finished entries are collected first and removed
	/// afterwards, because a List cannot change while a foreach walks it. A fired timer's sound
	/// goes into pPlayedSFX_, which is not yet being iterated, and gets its first update() in the
	/// second loop of the same frame.
	/// </summary>
	public void Update()
	{
		ArrayList pRemovingList = new ArrayList();

		foreach (SFXInfo pInfo in pDelayedSFXs_) {
			if (pInfo.update()) {
				// Starts the sound through play(iKey): at pTransform_'s position, non-looping,
				// without the BGM flag, and only if sound is still on.
				this.play(pInfo.iKey_);
				pRemovingList.Add(pInfo);
			}
		}

		foreach (SFXInfo pInfo in pRemovingList) {
			pDelayedSFXs_.Remove(pInfo);
		}
		pRemovingList.Clear();

		foreach (SFXInfo pInfo in pPlayedSFX_) {
			if (pInfo.update()) {
				pRemovingList.Add(pInfo);
			}
		}

		foreach (SFXInfo pInfo in pRemovingList) {
			pPlayedSFX_.Remove(pInfo);
		}
		pRemovingList.Clear();
	}
	
	/// <summary>
	/// True while any entry in the playing list was started with BGM reduction; timer entries are
	/// not counted.
	/// </summary>
	public bool willRecudeBGM()
	{
		foreach (SFXInfo pSFX in pPlayedSFX_) {
			if (pSFX.bWillReduceBGM_) {
				return true;
			}
		}
		return false;
	}
	
	public void playWithReducingBGM(SFXKey iKey) 
	{
		this.play(iKey, pTransform_.position, false, true);
	}

	public void play(SFXKey iKey)
	{
		this.play(iKey, pTransform_.position, false, false);
	}
	
	public void play(SFXKey iKey, Vector3 vPos)
	{
		this.play(iKey, vPos, false, false);
	}
	
	public void play(SFXKey iKey, bool bLoop) 
	{
		this.play(iKey, pTransform_.position, bLoop, false);
	}
	
	/// <summary>
	/// Nothing happens while sound is off. A looping request is dropped if the key already has a
	/// playing entry, so loops do not stack, while one-shots can overlap.
	/// </summary>
	public void play(SFXKey iKey, Vector3 vPosition, bool bLoop, bool bWillReduceBGM)
	{
		if (bOn_) {
			if (bLoop) {
				if (this.isPlaying(iKey)) {
					return;
				}
			}
			SFXInfo pInfo = new SFXInfo(iKey, bLoop ? pSFXs_[(int)iKey].length : 0f, bLoop, vPosition, bWillReduceBGM);
			pPlayedSFX_.Add(pInfo);
		}
	}

	/// <summary>
	/// Checks only the playing list; a stopped entry stays there until a later Update removes it,
	/// so this can still return true in between.
	/// </summary>
	public bool isPlaying(SFXKey iKey)
	{
		foreach (SFXInfo pInfo in pPlayedSFX_) {
			if (pInfo.iKey_ == iKey || pInfo.containsKey(iKey)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// No duplicate check, so each call adds another head-then-tail entry.
	/// </summary>
	public void play(SFXKey iHead, SFXKey iLoopTail)
	{
		if (bOn_) {
			SFXInfo pInfo = new SFXInfo(iHead, iLoopTail, pTransform_.position, false);
			pPlayedSFX_.Add(pInfo);
		}
	}

	public void play(SFXKey[] pKeys)
	{
		this.play(pKeys, pTransform_.position, false);
	}
	
	public void play(SFXKey[] pKeys, Vector3 vPos)
	{
		this.play(pKeys, vPos, false);
	}
	
	public void play(SFXKey[] pKeys, bool bLoop) 
	{
		this.play(pKeys, pTransform_.position, bLoop);
	}
	
	/// <summary>
	/// Builds a random entry without BGM reduction; there is no duplicate check, even when looping.
	/// </summary>
	public void play(SFXKey[] pKeys, Vector3 vPosition, bool bLoop)
	{
		if (bOn_) {
			SFXInfo pInfo = new SFXInfo(pKeys, 0f, bLoop, vPosition, false);
			pPlayedSFX_.Add(pInfo);
		}
	}

	/// <summary>
	/// Stops every matching entry in the playing list; they stay listed until a later update()
	/// reports them finished, and pending delayed entries are not touched.
	/// </summary>
	public void stop(SFXKey iKey)
	{
		foreach (SFXInfo pInfo in pPlayedSFX_) {
			if (pInfo.iKey_ == iKey || pInfo.containsKey(iKey)) {
				pInfo.stop();
			}
		}
	}

	/// <summary>
	/// bLoop only gates the duplicate check; the timer entry is built non-looping, and Update later
	/// starts the key through play(iKey). Example: fTime 0.5 fires on the first frame the countdown
	/// falls below zero, about half a second later.
	/// </summary>
	public void playWithDelay(SFXKey iKey, float fTime, bool bLoop, bool bWillReduceBGM = false)
	{
		if (bOn_) {
			if (bLoop) {
				if (this.isPlaying(iKey)) {
					return;
				}
			}
			SFXInfo pInfo = new SFXInfo(iKey, fTime, false, pTransform_.position, true, bWillReduceBGM);
			pDelayedSFXs_.Add(pInfo);
		}
	}

	/// <summary>
	/// Stores the flag as "True" or "False", the form Start parses back. Entries already sounding
	/// keep playing; only later play calls are gated.
	/// </summary>
	public void setOn(bool bOn)
	{
		bOn_ = bOn;
		
		PlayerPrefs.SetString("SFXOn", bOn_.ToString());
		PlayerPrefs.Save();
	}

	public bool isOn()
	{
		return bOn_;
	}
}
