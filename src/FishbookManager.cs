/*
 * Keeps one persistent manager that builds the fish book from XML. ParseDexData fills the area
 * categories and the emblem list, and creates a text style for each emblem and size, which
 * drawEmblem uses every GUI frame. The equipped emblem and its size live in pEmblem_ and
 * iEmblemSize_. initEmblem restores them from stats and setEmblem writes them back, and each then
 * recalculates the player's stats. refreshData recomputes the new-emblem and reward flags from the
 * categories and emblems, so it has to run after parsing and again whenever capture progress
 * changes. clearManager releases the styles and empties the style and category tables.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;

public class FishbookManager : MonoBehaviour {

	public static FishbookManager shared;

	/// <summary>
	/// Keyed by emblem iID_, then by size, and filled by ParseDexData, so an emblem ID that appears
	/// twice makes Dictionary.Add throw.
	/// </summary>
	public Dictionary<int, Dictionary<FishSize, GUIStyle>> pEmblemText_ = new Dictionary<int, Dictionary<FishSize, GUIStyle>>();
	public GUIStyle pEmblemIcon_;

	public GUIStyle pEmblemSelectText_; //이름 없는 엠블렘

	public Dictionary<AreaKind,FishbookCategory> pCategorys_ = new Dictionary<AreaKind, FishbookCategory>();
	public List<Emblem> pEmblems_ = new List<Emblem>();
	public Emblem pEmblem_;
	/// <summary>
	/// Size of the equipped emblem, cast to FishSize when used. Its iRealValue goes to the book
	/// scene and its iViewValue picks the text style.
	/// </summary>
	public PInt iEmblemSize_;

	private GUIStyle pNew_;

	/// <summary>
	/// Set by refreshData when any category or set has a reward to claim.
	/// </summary>
	public bool bHaveReward_;
	public bool bHaveNewEmblem_;
	/// <summary>
	/// Set only by checkEquippableEmblem. When it holds, drawEmblem shows "New" on the emblem
	/// selection button.
	/// </summary>
	public bool bHaveEquippableEmblem_;

	private List<GarbageData> pGs = new List<GarbageData>();

	/// <summary>
	/// Keeps the first instance as shared across scene loads and destroys any later copy at once.
	/// The return stops a duplicate from touching useGUILayout.
	/// </summary>
	private void Awake() {
		if(shared == null) {
			shared = this;
			DontDestroyOnLoad(gameObject);
		} else {
			DestroyImmediate(gameObject);
			return;
		}
		useGUILayout = false;
	}

	public void ParseDexData(XmlNode pNode) {

		XmlNode pSetsNode = pNode["FishbookSet"];

		// Each child of FishbookSet yields one category, and each child of that same node yields
		// one emblem.
		foreach(XmlNode pSetNode in pSetsNode) {
			FishbookCategory pCategory = new FishbookCategory();
			pCategory.ParseDexData(pSetNode);
			// A repeated category kind is logged and dropped, but the emblems under it are still
			// added.
			if(!pCategorys_.ContainsKey(pCategory.data.iKind_)) {
				pCategorys_.Add(pCategory.data.iKind_, pCategory);
			} else {
				Log.Print("fishbook category error : you are trying add same key");
			}

			foreach(XmlNode pEmblemNode in pSetNode) {
				Emblem pEmblem = new Emblem();
				pEmblem.init(pEmblemNode);
				pEmblems_.Add(pEmblem);
			}
		}

		// Recreated after the XML is read, so every parse resets the equipped size to 0.
		iEmblemSize_ = new PInt("emblemsize", 0, false);
		iEmblemSize_.randRefreshCount();

		pEmblemIcon_ = new GUIStyle();
		pEmblemIcon_.normal.background = GUIManager.GetTexture("img_emblem_none_170x134", "FishbookManager");

		foreach(Emblem pEmblem in pEmblems_) {
			Dictionary<FishSize, GUIStyle> pEmblemSizeText = new Dictionary<FishSize, GUIStyle>();

			// Builds one style for each FishSize value from eNormal up to 4. A size that matches
			// no colour branch below keeps the default text colour.
			for(FishSize i = FishSize.eNormal; (int)i < 5; ++i) {
				GUIStyle pStyle = new GUIStyle();
				// Names of at most 5 characters use the 40 font and longer ones the 28 font.
				// drawEmblem repeats this choice every frame.
				if(pEmblem.sNameForBook_.Length <= 5) { //고기록에 기재된 이름의 길이가 짧은경우
					pStyle.font = GUIManager.GetFont("Emblem_Font_40", string.Empty);
				} else { //고기록에 기재된 이름의 길이가 긴경우
					pStyle.font = GUIManager.GetFont("Emblem_Font_28", string.Empty);
				}
				
				pStyle.alignment = TextAnchor.MiddleCenter;
				if(i == FishSize.eNormal) {
					pStyle.normal.textColor = GUIManager.ColorFromHex("f6f6f6");
				} else if(i == FishSize.eBig) {
					pStyle.normal.textColor = GUIManager.ColorFromHex("91ff32");
				} else if(i == FishSize.eHuge) {
					pStyle.normal.textColor = GUIManager.ColorFromHex("3ebfff");
				} else if(i == FishSize.eGiant) {
					pStyle.normal.textColor = GUIManager.ColorFromHex("b533ff");
				}
				pEmblemSizeText.Add(i, pStyle);
			}
			pEmblemText_.Add(pEmblem.iID_, pEmblemSizeText);
		}

		pEmblemSelectText_ = new GUIStyle();
		pEmblemSelectText_.font = GUIManager.GetFont("Nanum", "FishbookManager");
		pEmblemSelectText_.fontSize = GUIManager.GetFontSize(20);
		pEmblemSelectText_.normal.textColor = Color.white;
		pEmblemSelectText_.alignment = TextAnchor.MiddleCenter;

		pNew_ = new GUIStyle();
		pNew_.normal.background = GUIManager.GetTexture("img_alert", "FishbookManager");
		pNew_.font = GUIManager.GetFont("Nanum", "FishbookManager");
		pNew_.fontSize = GUIManager.GetFontSize(20);
		pNew_.normal.textColor = GUIManager.ColorFromHex("e6ebf2");
		pNew_.alignment = TextAnchor.MiddleCenter;
		pNew_.padding = new RectOffset(0, 1, 1, 0);
	}

	/// <summary>
	/// Loads the category textures first, then recomputes the flags through the shared instance.
	/// </summary>
	public void loadDex() {
		foreach(FishbookCategory pCategory in pCategorys_.Values) {
			pCategory.loadTexture();
		}
		shared.refreshData();
	}

	public void releaseDex() {
		foreach(FishbookCategory pCategory in pCategorys_.Values) {
			pCategory.release();
		}
	}
	/// <summary>
	/// Restores the equipped emblem from stats only when none is set. If the stored area matches no
	/// emblem ID, pEmblem_ stays null and the size is left alone, but calcStat still runs.
	/// </summary>
	public void initEmblem() {
		if(pEmblem_ == null) {
			int emblemSet = StatManager.shared.getStatValue("selected_emblem_area");
			pEmblem_ = this.getSetWithEmblemArea(emblemSet);
			if(pEmblem_ != null) {
				int emblemSize = StatManager.shared.getStatValue("selected_emblem_size");
				iEmblemSize_.setValue(emblemSize);
			}
		}
		PlayerManager.shared.calcStat();
	}

	/// <summary>
	/// Linear search that returns the first emblem whose iID_ matches, or null.
	/// </summary>
	public Emblem getSetWithEmblemArea(int iEmblemArea) {
		foreach(Emblem pEmblemSet in pEmblems_) {
			if(pEmblemSet.iID_ == iEmblemArea) {
				return pEmblemSet;
			}
		}
		return null;
	}

	/// <summary>
	/// Passing null unequips, writing the size and both stats as 0. Either way the values are saved
	/// to stats, then the player and the flags are recalculated.
	/// </summary>
	public void setEmblem(Emblem pEmblemArea, FishSize iEmblemSize) {
		pEmblem_ = pEmblemArea;
		if(pEmblem_ != null) {
			iEmblemSize_.setValue((int)iEmblemSize);
			StatManager.shared.setStatValue("selected_emblem_area", pEmblem_.iID_, true);
			StatManager.shared.setStatValue("selected_emblem_size", (int)iEmblemSize, true);
		} else { //초기화
			iEmblemSize_.setValue(0);
			StatManager.shared.setStatValue("selected_emblem_area", 0, true);
			StatManager.shared.setStatValue("selected_emblem_size", 0, true);
		}
		PlayerManager.shared.calcStat();
		refreshData();
	}

	/// <summary>
	/// True only when the emblem's category and area set both exist and the count of fish got at
	/// this size reaches the set's iMaxFishKind_. For example, 7 of 8 fails and 8 of 8 passes.
	/// </summary>
	public bool canEquipEmblem(Emblem pEm, FishSize iSize) {
		if(pEm == null) {
			return false;
		}
		if(!pCategorys_.ContainsKey(pEm.iKind_)) {
			return false;
		}
		if(!pCategorys_[pEm.iKind_].pFishbookSet.ContainsKey(pEm.sAreaName_)) {
			return false;
		}
		if(pCategorys_[pEm.iKind_].pFishbookSet[pEm.sAreaName_].pFishGotInfo_[iSize] < pCategorys_[pEm.iKind_].pFishbookSet[pEm.sAreaName_].iMaxFishKind_) { //해당 에리어에 iSize 만큼 모두 촬영하지 못하였으면
			return false;
		}
		return true;
	}

	/// <summary>
	/// With an emblem equipped, the button opens the book on that emblem and size, and the name is
	/// drawn in that size's style. With none, the button opens the emblem page and a prompt is
	/// shown. Either way, the N badge appears while bHaveNewEmblem_ is set.
	/// </summary>
	public void drawEmblem(Rect rEmblemRect, bool bIsPopupOn) {
		if(pEmblem_ != null) { //엠블렘 보여주기
			if(UIScene.ScalingButton(rEmblemRect, string.Empty, pEmblemIcon_, bIsPopupOn)) {
				FishbookScene.iState_ = FishbookState.eEmblem;
				FishbookScene.pSelectedEmblem_ = pEmblem_;
				FishbookScene.iSelectedSize_ = (FishSize)iEmblemSize_.iRealValue;
				SceneManager.shared.loadSceneOnMainThread(SceneID.eFishbook);
			}
			if(pEmblem_.sNameForBook_.Length <= 5) {//고기록에 기재된 이름의 길이가 짧은경우
				// The font on the shared style is reassigned every frame, keyed by the size's view
				// value.
				pEmblemText_[pEmblem_.iID_][(FishSize)iEmblemSize_.iViewValue].font = GUIManager.GetFont("Emblem_Font_40", "FishbookManager");
			} else { //고기록에 기재된 이름의 길이가 긴경우
				pEmblemText_[pEmblem_.iID_][(FishSize)iEmblemSize_.iViewValue].font = GUIManager.GetFont("Emblem_Font_28", "FishbookManager");
			}
			UIScene.LabelStroked(rEmblemRect, GUIManager.GetText(pEmblem_.sNameForBook_), pEmblemText_[pEmblem_.iID_][(FishSize)iEmblemSize_.iViewValue], Color.gray, 2);
		} else { //엠블렘 선택하기
			if(UIScene.ScalingButton(rEmblemRect, string.Empty, pEmblemIcon_, bIsPopupOn)) {
				FishbookScene.iState_ = FishbookState.eEmblem;
				SceneManager.shared.loadSceneOnMainThread(SceneID.eFishbook);
			}
			if(bHaveEquippableEmblem_) {
				UIScene.LabelStroked(rEmblemRect, "New", pEmblemSelectText_, Color.gray, 2);
			} else {
				UIScene.LabelStroked(rEmblemRect, GUIManager.GetText("fishbook_eEmblem"), pEmblemSelectText_, Color.gray, 2);
			}
		}

		if(bHaveNewEmblem_) {
			// The badge rect is laid out from the upper-left, then moved to the upper-right corner
			// of the emblem rect.
			GUI.Label(GUIManager.GetRectAResize(-30, -5, 35, 34, Anchor.eUL).MoveRect(rEmblemRect, Anchor.eUR), "N", pNew_);
		}
	}

	/// <summary>
	/// Both flags are cleared first. During the treasure tutorial they therefore stay false, and
	/// the have_emblem report and the category refresh are skipped as well.
	/// </summary>
	public void refreshData() {
		bHaveNewEmblem_ = false;
		bHaveReward_ = false;
		if(PlayerManager.shared.isTreasureTutorial()) { //신규 유저에게는 NEW 표시가 나타나지 않게 처리
			return;
		}
		foreach(Emblem pEmblem in pEmblems_) {
			// Checks sizes 1 to 4. The inner break only leaves the size loop, so the outer check
			// is what stops the emblem loop.
			for(int i = 1; i < 5; ++i) {
				if(pEmblem.isNewEmblem((FishSize)i)) {
					bHaveNewEmblem_ = true;
					break;
				}
			}
			if(bHaveNewEmblem_) {
				break;
			}
		}

		// Counts every equippable emblem-and-size pair and reports any increase over the stored
		// have_emblem value, one call per step. With 3 stored and 5 counted, sendStatInfo runs
		// twice. A drop in the count sends nothing.
		int iHaveEmblemCount = 0;
		int iPrevHaveEmblem = StatManager.shared.getStatValue("have_emblem");
		foreach(Emblem pEm in pEmblems_) {
			for(int i = 1; i < 5; ++i) {
				if(canEquipEmblem(pEm, (FishSize)i)) {
					++iHaveEmblemCount;
				}
			}
		}
		if(iHaveEmblemCount > iPrevHaveEmblem) {
			for(int i = 0; i < iHaveEmblemCount - iPrevHaveEmblem; ++i) {
				StatManager.shared.sendStatInfo("have_emblem");
			}
		}

		// Each category is refreshed before its reward flags are read. The break only ends the set
		// loop, so every category is still refreshed.
		foreach(FishbookCategory pCategory in pCategorys_.Values) {
			pCategory.refresh();
			if(pCategory.bHaveReward_) {
				bHaveReward_ = true;
			}
			foreach(FishbookSet pSet in pCategory.pFishbookSet.Values) {
				if(pSet.bCanGetSetReward_ || pSet.bCanGetMemberReward_) {
					bHaveReward_ = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Checks normal size only and stops at the first emblem that can be equipped.
	/// </summary>
	public void checkEquippableEmblem() {
		bHaveEquippableEmblem_ = false;
		foreach(Emblem pEm in pEmblems_) {
			if(canEquipEmblem(pEm, FishSize.eNormal)) {
				bHaveEquippableEmblem_ = true;
				break;
			}
		}
	}

	void Start() {
		GarbageData.AllocGarbageList(ref pGs);
	}

	/// <summary>
	/// Static entry point that does nothing when no instance exists.
	/// </summary>
	public static void ClearManager() {
		if(shared != null) {
			shared.clearManager();
		}
	}

	void clearManager() {
		if(pNew_ != null) {
			GUIManager.ReleaseGUIStyle(ref pNew_, "FishbookManager");
		}

		if(pEmblemSelectText_ != null) {
			GUIManager.ReleaseGUIStyle(ref pEmblemSelectText_, "FishbookManager");
		}

		if(pEmblemIcon_ != null) {
			GUIManager.ReleaseGUIStyle(ref pEmblemIcon_, "FishbookManager");
		}
		pEmblem_ = null;

		foreach(Dictionary<FishSize, GUIStyle> pEmblemSizeText in pEmblemText_.Values) {
			foreach(GUIStyle pGUIStyleForEmblemText in pEmblemSizeText.Values) {
				// Copied to a local because a foreach variable cannot be passed by ref. The
				// dictionary is cleared after the loop.
				GUIStyle pStyle = pGUIStyleForEmblemText;
				GUIManager.ReleaseGUIStyle(ref pStyle, "FishbookManager");
			}
		}
		pEmblemText_.Clear();

		pCategorys_.Clear();
	}
	void Update() {
	}
	/// <summary>
	/// Picks the bait whose name has a second underscore-separated part that parses to the given
	/// id; if several match, the last one wins. It then sets the current area and draws a fish
	/// using the player's release values and luk scaled by 0.01. The fish is sized and added to the
	/// player.
	/// </summary>
	public void GetRandomFish(string sArea, string sBait)
	{
		int baitId = int.Parse(sBait);
		int areaId = int.Parse(sArea);
		Bait pBait = new Bait();
		foreach(BaitData bd in DataManager.shared.pBaitDatas_.Values)
		{
			if(int.Parse(bd.sName_.Split('_')[1]) == baitId)
			{
				pBait.data = bd;
			}
		}
		AreaManager.SetArea(areaId);
		Fish fish = FishManager.GetFish(AreaManager.pCurrArea_, pBait.data, PlayerManager.shared.sReleasedFish_, PlayerManager.shared.iReleaseBuff_.iRealValue, PlayerManager.shared.fReleaseAdv_.fRealValue, (PlayerManager.shared.luk * 0.01f), true);
		fish.setSize();
		PlayerManager.shared.addFish(fish);
	}

	/// <summary>
	/// Refreshes the categories without recomputing this manager's flags, unlike refreshData.
	/// </summary>
	public void updateFishbookSet() {
		foreach(FishbookCategory pCategory in pCategorys_.Values) {
			pCategory.refresh();
		}
	}

	/// <summary>
	/// Loads the book image for each member of the set. releaseSetFishes undoes this member by
	/// member.
	/// </summary>
	public void loadSetFishes(FishbookSet pSet) {
		foreach(FishbookMember pMember in pSet.pFishs_) {
			pMember.pFishData_.loadBookImage();
		}
	}

	public void releaseSetFishes(FishbookSet pSet) {
		foreach(FishbookMember pMember in pSet.pFishs_) {
			pMember.pFishData_.releaseBookImage();
		}
	}

	/// <summary>
	/// Matches on category kind, then on a set whose sArea_ equals the area name. Returns null if
	/// either is missing.
	/// </summary>
	public FishbookSet getFishbookSet(AreaData pAD) {
		if(pCategorys_.ContainsKey(pAD.iKind_)) {
			FishbookCategory pCate = pCategorys_[pAD.iKind_];
			foreach(FishbookSet pSet in pCate.pFishbookSet.Values) {
				if(pSet.sArea_ == pAD.sName_) {
					return pSet;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// True when any single size has all of the set's fish kinds. Only whether some size matches
	/// affects the result.
	/// </summary>
	public bool didCompleteArea(AreaData pAD) {
		FishbookSet pSet = this.getFishbookSet(pAD);
		if(pSet.pFishGotInfo_[FishSize.eGiant] == pSet.iMaxFishKind_) {
			return true;
		} else if(pSet.pFishGotInfo_[FishSize.eHuge] == pSet.iMaxFishKind_) {
			return true;
		} else if(pSet.pFishGotInfo_[FishSize.eBig] == pSet.iMaxFishKind_) {
			return true;
		} else if(pSet.pFishGotInfo_[FishSize.eNormal] == pSet.iMaxFishKind_) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Looks only in the current area's set. The first group containing the fish decides the
	/// answer, so later groups with the same fish are never checked.
	/// </summary>
	public bool hasNewReward(string sFishName, FishSize iSize) {
		foreach(FishbookGroup pGroup in pCategorys_[AreaManager.pCurrArea_.iKind_].pFishbookSet[AreaManager.pCurrArea_.sName_].pGroups_.Values) {
			if(!pGroup.pFishs_.ContainsKey(sFishName)) {
				continue;
			}
			if(pGroup.pSetRewards_.ContainsKey(iSize)) {
				if(pGroup.pSetRewards_[iSize].canGetReward()) {
					return true;
				}
			}
			return false;
		}
		return false;
	}
}
