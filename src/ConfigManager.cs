/*
 * Keeps the game's persisted settings: the water visual quality, a per-tip "show" preference and
 * "already shown" flag for each tutorial tip, and a local notification switch. Awake keeps one
 * instance alive across scene loads. loadConfig needs StatManager.shared to be set: it reads
 * quality from PlayerPrefs or picks it from screen size, reads the tip flags from StatManager
 * stats, and marks each tip the player turned off as already shown. The setters update a field and
 * write its key back, and applyQuality pushes the quality to water, rain, snow and bait effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigManager : MonoBehaviour {
	/// <summary>
	/// The live instance, set by the first Awake; later copies destroy themselves instead of
	/// replacing it.
	/// </summary>
	public static ConfigManager shared;
	/// <summary>
	/// The eHigh default is overwritten by loadQuality when loadConfig runs.
	/// </summary>
	public VisualQuality iQuality_ = VisualQuality.eHigh;
	/// <summary>
	/// Player preferences per tip, loaded from the "show_*" stat keys and written back by the
	/// setShow* methods.
	/// </summary>
	public bool bShowHookingTip_ = true;
	public bool bShowFightingTip_ = true;
	public bool bShowTensionLowTip_ = true;
	public bool bShowTensionHighTip_ = true;
	public bool bShowRageTip_ = true;
	public bool bShowRage2Tip_ = true;
	public bool bShowRage3Tip_ = true;
	public bool bShowRage4Tip_ = true;
	public bool bShowCounterTip_ = true;
	public bool bShowStunTip_ = true;
	public bool bShowLandingTip_ = true;

	public bool bShowStunPotionTip_ = true;
	public bool bShowTimePotionTip_ = true;
	public bool bShowStrPotionTip_ = true;
	public bool bShowQuestPotionTip_ = true;
	public bool bShowReleasePotionTip_ = true;
	public bool bAlarmEnabled_ = true;

	/// <summary>
	/// True once a tip has been displayed, loaded from the "shown_*" stat keys; loadConfig also
	/// forces one true when its matching show preference is off.
	/// </summary>
	public bool bShownHookingTip_ = false;
	public bool bShownFightingTip_ = false;
	public bool bShownTensionLowTip_ = false;
	public bool bShownTensionHighTip_ = false;
	public bool bShownRageTip_ = false;
	public bool bShownRage2Tip_ = false;
	public bool bShownRage3Tip_ = false;
	public bool bShownRage4Tip_ = false;
	public bool bShownCounterTip_ = false;
	public bool bShownStunTip_ = false;
	public bool bShownLandingTip_ = false;
	public bool bShownMailTip_ = false;
	public bool bShownStunPotionTip_ = false;
	public bool bShownTimePotionTip_ = false;
	public bool bShownStrPotionTip_ = false;
	public bool bShownQuestPotionTip_ = false;
	public bool bShownReleasePotionTip_ = false;
	/// <summary>
	/// Has no initializer, so it reads false until loadConfig sets it, unlike the other show flags.
	/// </summary>
	public bool bShowMailTip_;
	public bool bShownTipConfigPopup_ = false;

	/// <summary>
	/// Filled in Start by GarbageData.AllocGarbageList, which receives the list by reference.
	/// </summary>
	List<GarbageData> pGs = new List<GarbageData>();

	/// <summary>
	/// The first instance claims shared and survives scene changes; any later duplicate is
	/// destroyed at once and returns before setting useGUILayout.
	/// </summary>
	void Awake() {
		if (shared == null) {
			shared = this;
			DontDestroyOnLoad(gameObject);
		} else {
			DestroyImmediate(gameObject);
			return;
		}
		// Turning off useGUILayout skips Unity's GUI layout pass for this behaviour.
		useGUILayout = false;
	}

	void Start() {
		GarbageData.AllocGarbageList(ref pGs);
	}

	/// <summary>
	/// Does nothing when no instance has been set yet.
	/// </summary>
	public static void ClearManager() {
		if (shared != null) {
			shared.clearManager();
		}
	}

	private void clearManager() {
	}

	/// <summary>
	/// A saved "waterquality" value wins; otherwise the device grade picks it: 0 gives eLow, 1
	/// gives eMedium, anything else eHigh. The result is applied at once but not saved, so the
	/// screen check runs again on the next load until setQuality stores a choice.
	/// </summary>
	private void loadQuality() {
		int iGrade = getDeviceGrade();
		if (PlayerPrefs.HasKey("waterquality")) {
			iQuality_ = (VisualQuality)PlayerPrefs.GetInt("waterquality");
		} else {
			iQuality_ = VisualQuality.eLow;
			if (iGrade == 0) {
				iQuality_ = VisualQuality.eLow;
			} else if (iGrade == 1) {
				iQuality_ = VisualQuality.eMedium;
			} else {
				iQuality_ = VisualQuality.eHigh;
			}
		}
		applyQuality();
	}

	/// <summary>
	/// Any nonzero stat reads as true; StatManager.shared must already be set.
	/// </summary>
	static bool StatToBool(string sKey) {
		return ToBool(StatManager.shared.getStatValue(sKey));
	}
	/// <summary>
	/// A missing key reads as true, so on a fresh install the alarm starts enabled.
	/// </summary>
	static bool PrefToBool(string sKey) {
		if (PlayerPrefs.HasKey(sKey)) {
			return ToBool(PlayerPrefs.GetInt(sKey));
		} else {
			return true;
		}
	}
	static bool ToBool(int iValue) {
		return iValue != 0;
	}
	static int ToInt(bool bValue) {
		return (bValue) ? 1 : 0;
	}
	/// <summary>
	/// Quality is loaded first, then the shown flags, then the show flags; the final block must
	/// come after both because it overrides shown flags from show flags.
	/// </summary>
	public void loadConfig(){
		loadQuality();
		bShownHookingTip_ = StatToBool("shown_hooking");
		bShownFightingTip_ = StatToBool("shown_fighting");
		bShownTensionLowTip_ = StatToBool("shown_tensionlow");
		bShownTensionHighTip_ = StatToBool("shown_tensionhigh");
		bShownRageTip_ = StatToBool("shown_rage");
		bShownRage2Tip_ = StatToBool("shown_rage2");
		bShownRage3Tip_ = StatToBool("shown_rage3");
		bShownRage4Tip_ = StatToBool("shown_rage4");
		bShownCounterTip_ = StatToBool("shown_counter");
		bShownStunTip_ = StatToBool("shown_stun");
		bShownLandingTip_ = StatToBool("shown_landing");
		bShownMailTip_ = StatToBool("shown_mail");
		bShownStunPotionTip_ = StatToBool("shown_stunpotion");
		bShownTimePotionTip_ = StatToBool("shown_timepotion");
		bShownStrPotionTip_ = StatToBool("shown_strpotion");
		bShownQuestPotionTip_ = StatToBool("shown_questpotion");
		bShownReleasePotionTip_ = StatToBool("shown_releasepotion");
		bShownTipConfigPopup_ = StatToBool("shown_tipconfigpopup");

		bShowHookingTip_ = StatToBool("show_hooking");
		bShowFightingTip_ = StatToBool("show_fighting");
		bShowTensionLowTip_ = StatToBool("show_tensionlow");
		bShowTensionHighTip_ = StatToBool("show_tensionhigh");
		bShowRageTip_ = StatToBool("show_rage");
		bShowRage2Tip_ = StatToBool("show_rage2");
		bShowRage3Tip_ = StatToBool("show_rage3");
		bShowRage4Tip_ = StatToBool("show_rage4");
		bShowCounterTip_ = StatToBool("show_counter");
		bShowStunTip_ = StatToBool("show_stun");
		bShowLandingTip_ = StatToBool("show_landing");
		bShowMailTip_ = StatToBool("show_mail");
		bShowStunPotionTip_ = StatToBool("show_stunpotion");
		bShowTimePotionTip_ = StatToBool("show_timepotion");
		bShowStrPotionTip_ = StatToBool("show_strpotion");
		bShowQuestPotionTip_ = StatToBool("show_questpotion");
		bShowReleasePotionTip_ = StatToBool("show_releasepotion");
		bAlarmEnabled_ = PrefToBool("localnoti");
		// Writing the value back stores "localnoti" right away, so a first run with no key saves
		// 1.
		setAlarmEnabled(bAlarmEnabled_);

		// A tip the player turned off is treated as already shown in memory only; the "shown_*"
		// stats are not changed, so turning the tip back on brings back its stored shown state on
		// the next loadConfig.
		if (!bShowHookingTip_) { bShownHookingTip_ = true; }
		if (!bShowFightingTip_) { bShownFightingTip_ = true; }
		if (!bShowTensionLowTip_) { bShownTensionLowTip_ = true; }
		if (!bShowTensionHighTip_) { bShownTensionHighTip_ = true; }
		if (!bShowRageTip_) { bShownRageTip_ = true; }
		if (!bShowRage2Tip_) { bShownRage2Tip_ = true; }
		if (!bShowRage3Tip_) { bShownRage3Tip_ = true; }
		if (!bShowRage4Tip_) { bShownRage4Tip_ = true; }
		if (!bShowCounterTip_) { bShownCounterTip_ = true; }
		if (!bShowStunTip_) {
			bShownStunTip_ = true;
		}
		if (!bShowLandingTip_) {
			bShownLandingTip_ = true;
		}
		if (!bShowMailTip_) {
			bShownMailTip_ = true;
		}
		if (!bShowStunPotionTip_) {
			bShownStunPotionTip_ = true;
		}
		if (!bShowTimePotionTip_) {
			bShownTimePotionTip_ = true;
		}
		if (!bShowStrPotionTip_) {
			bShownStrPotionTip_ = true;
		}
		if (!bShowQuestPotionTip_) {
			bShownQuestPotionTip_ = true;
		}
		if (!bShowReleasePotionTip_) {
			bShownReleasePotionTip_ = true;
		}
	}

	/// <summary>
	/// Returns true at most once per stored state: the first call after any listed tip was shown
	/// marks the popup as shown and saves it, so every later call returns false. Tension and potion
	/// tips are not in the list, so showing only those never triggers it. Since loadConfig marks
	/// disabled tips as shown, turning off, say, the hooking tip is also enough to trigger it.
	/// </summary>
	public bool willShowTipConfigPopup() {
		if (!bShownTipConfigPopup_) {
			if (bShownHookingTip_ ||
				bShownFightingTip_ ||
				bShownRageTip_ ||
				bShownRage2Tip_ ||
				bShownRage3Tip_ ||
				bShownRage4Tip_ ||
				bShownCounterTip_ ||
				bShownStunTip_ ||
				bShownLandingTip_ ||
				bShownMailTip_) {
				setTipConfigPopupShow();
				return true;
			}
		}
		return false;
	}
	public void setTipConfigPopupShow() {
		bShownTipConfigPopup_ = true;
		// Persists 1 under "shown_tipconfigpopup", the key loadConfig reads back.
		StatManager.shared.updateValue("shown_tipconfigpopup", 1, true);
	}

	/// <summary>
	/// Each set*TipShown method sets its flag in memory and writes 1 to the matching "shown_*"
	/// stat, so the tip stays marked across runs.
	/// </summary>
	public void setHookingTipShown() {
		bShownHookingTip_ = true;
		StatManager.shared.updateValue("shown_hooking", 1, true);
	}

	public void setFightingTipShown() {
		bShownFightingTip_ = true;
		StatManager.shared.updateValue("shown_fighting", 1, true);
	}
	public void setTensionLowTipShown() {
		bShownTensionLowTip_ = true;
		StatManager.shared.updateValue("shown_tensionlow", 1, true);
	}
	public void setTensionHighTipShown() {
		bShownTensionHighTip_ = true;
		StatManager.shared.updateValue("shown_tensionhigh", 1, true);
	}
	public void setRageTipShown() {
		bShownRageTip_ = true;
		StatManager.shared.updateValue("shown_rage", 1, true);
	}
	public void setRage2TipShown() {
		bShownRage2Tip_ = true;
		StatManager.shared.updateValue("shown_rage2", 1, true);
	}
	public void setRage3TipShown() {
		bShownRage3Tip_ = true;
		StatManager.shared.updateValue("shown_rage3", 1, true);
	}
	public void setRage4TipShown() {
		bShownRage4Tip_ = true;
		StatManager.shared.updateValue("shown_rage4", 1, true);
	}
	public void setCounterTipShown() {
		bShownCounterTip_ = true;
		StatManager.shared.updateValue("shown_counter", 1, true);
	}
	public void setStunTipShown() {
		bShownStunTip_ = true;
		StatManager.shared.updateValue("shown_stun", 1, true);
	}
	public void setLandingTipShown() {
		bShownLandingTip_ = true;
		StatManager.shared.updateValue("shown_landing", 1, true);
	}
	public void setMailTipShown() {
		bShownMailTip_ = true;
		StatManager.shared.updateValue("shown_mail", 1, true);
	}
	/// <summary>
	/// Routes a potion type to its own setter; any PotionType besides these five changes nothing.
	/// </summary>
	public void setPotionTipShown(PotionType iType) {
		if (iType == PotionType.eStun) {
			setStunPotionTipShown();
		} else if (iType == PotionType.eTime) {
			setTimePotionTipShown();
		} else if (iType == PotionType.eStr) {
			setStrPotionTipShown();
		} else if (iType == PotionType.eQuest) {
			setQuestPotionTipShown();
		} else if (iType == PotionType.eRelease) {
			setReleasePotionTipShown();
		}
	}
	public void setStunPotionTipShown() {
		bShownStunPotionTip_ = true;
		StatManager.shared.updateValue("shown_stunpotion", 1, true);
	}
	public void setTimePotionTipShown() {
		bShownTimePotionTip_ = true;
		StatManager.shared.updateValue("shown_timepotion", 1, true);
	}
	public void setStrPotionTipShown() {
		bShownStrPotionTip_ = true;
		StatManager.shared.updateValue("shown_strpotion", 1, true);
	}
	public void setQuestPotionTipShown() {
		bShownQuestPotionTip_ = true;
		StatManager.shared.updateValue("shown_questpotion", 1, true);
	}
	public void setReleasePotionTipShown() {
		bShownReleasePotionTip_ = true;
		StatManager.shared.updateValue("shown_releasepotion", 1, true);
	}

	/// <summary>
	/// Each setShow* method stores the preference as 1 or 0 under its "show_*" key; it does not
	/// touch the matching shown flag, which only follows a disabled preference on the next
	/// loadConfig.
	/// </summary>
	public void setShowHookingTip(bool bShow) {
		bShowHookingTip_ = bShow;
		StatManager.shared.updateValue("show_hooking", ToInt(bShow), true);
	}
	public void setShowFightingTip(bool bShow) {
		bShowFightingTip_ = bShow;
		StatManager.shared.updateValue("show_fighting", ToInt(bShow), true);
	}
	public void setShowTensionLowTip(bool bShow) {
		bShowTensionLowTip_ = bShow;
		StatManager.shared.updateValue("show_tensionlow", ToInt(bShow), true);
	}
	public void setShowTensionHighTip(bool bShow) {
		bShowTensionHighTip_ = bShow;
		StatManager.shared.updateValue("show_tensionhigh", ToInt(bShow), true);
	}
	public void setShowRageTip(bool bShow) {
		bShowRageTip_ = bShow;
		StatManager.shared.updateValue("show_rage", ToInt(bShow), true);
	}
	public void setShowRage2Tip(bool bShow) {
		bShowRage2Tip_ = bShow;
		StatManager.shared.updateValue("show_rage2", ToInt(bShow), true);
	}
	public void setShowRage3Tip(bool bShow) {
		bShowRage3Tip_ = bShow;
		StatManager.shared.updateValue("show_rage3", ToInt(bShow), true);
	}
	public void setShowRage4Tip(bool bShow) {
		bShowRage4Tip_ = bShow;
		StatManager.shared.updateValue("show_rage4", ToInt(bShow), true);
	}
	public void setShowCounterTip(bool bShow) {
		bShowCounterTip_ = bShow;
		StatManager.shared.updateValue("show_counter", ToInt(bShow), true);
	}
	public void setShowStunTip(bool bShow) {
		bShowStunTip_ = bShow;
		StatManager.shared.updateValue("show_stun", ToInt(bShow), true);
	}
	public void setShowLandingTip(bool bShow) {
		bShowLandingTip_ = bShow;
		StatManager.shared.updateValue("show_landing", ToInt(bShow), true);
	}
	public void setShowMailTip(bool bShow) {
		bShowMailTip_ = bShow;
		StatManager.shared.updateValue("show_mail", ToInt(bShow), true);
	}
	public void setShowStunPotionTip(bool bShow) {
		bShowStunPotionTip_ = bShow;
		StatManager.shared.updateValue("show_stunpotion", ToInt(bShow), true);
	}
	public void setShowTimePotionTip(bool bShow) {
		bShowTimePotionTip_ = bShow;
		StatManager.shared.updateValue("show_timepotion", ToInt(bShow), true);
	}
	public void setShowStrPotionTip(bool bShow) {
		bShowStrPotionTip_ = bShow;
		StatManager.shared.updateValue("show_strpotion", ToInt(bShow), true);
	}
	public void setShowQuestPotionTip(bool bShow) {
		bShowQuestPotionTip_ = bShow;
		StatManager.shared.updateValue("show_questpotion", ToInt(bShow), true);
	}
	public void setShowReleasePotionTip(bool bShow) {
		bShowReleasePotionTip_ = bShow;
		StatManager.shared.updateValue("show_releasepotion", ToInt(bShow), true);
	}

	/// <summary>
	/// Stored in PlayerPrefs rather than StatManager, and Save flushes it to disk immediately.
	/// </summary>
	public void setAlarmEnabled(bool bEnabled){
		bAlarmEnabled_ = bEnabled;
		PlayerPrefs.SetInt("localnoti", (bAlarmEnabled_==true)?1:0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Both screen sides must fit within 480 by 800 for grade 0. Screen size follows the current
	/// orientation, so an 800x480 landscape screen has width 800 &gt; 480 and gets 2, as does
	/// 480x854. Grade 1 is never returned, so eMedium is reached only through a saved value or
	/// setQuality.
	/// </summary>
	int getDeviceGrade() {
		if (Screen.width <= 480 && Screen.height <= 800) {
			return 0;
		}
		return 2;
	}

	/// <summary>
	/// Saves the enum as an int under "waterquality", which loadQuality prefers on later runs, then
	/// applies it.
	/// </summary>
	public void setQuality(VisualQuality iQuality) {
		iQuality_ = iQuality;
		PlayerPrefs.SetInt("waterquality", (int)iQuality_);
		PlayerPrefs.Save();
		applyQuality();
	}

	/// <summary>
	/// Maps quality to a water mode; any value outside the three cases leaves the water mode as it
	/// was. Rain and snow are updated only when their instances exist, while bait effects go
	/// through a static call.
	/// </summary>
	void applyQuality() {
		switch (iQuality_) {
		case VisualQuality.eLow: Water.SetWaterMode(Water.WaterMode.Simple); break;
		case VisualQuality.eMedium: Water.SetWaterMode(Water.WaterMode.Reflective); break;
		case VisualQuality.eHigh: Water.SetWaterMode(Water.WaterMode.Refractive); break;
		default: break;
		}
		if (Rain.shared != null) {
			Rain.shared.applyParticleCount();
		}
		if (Snow.shared != null) {
			Snow.shared.applyParticleCount();
		}
		CurrBait.ApplyEffectRate();
	}

	void Update() {
	}
}
