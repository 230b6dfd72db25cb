/*
 * Parses one fishing area from its XML node and answers questions about it: its hard-level twin,
 * which baits fit, and which fish bites. init copies attributes into fields, resolving kind,
 * level, music and fog mode through the static parsers. It also fills pFishes_ from the
 * already-loaded fish table by habitat name. getFishData then draws from pFishes_, using
 * pGradeRates_ as weights. The hard-level methods look the twin area up by name on each call, so
 * they depend on the area list being loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

/// <summary>
/// One fishing area (CPMW_FISH areas). The fish of an area are the fishes whose habitat names it,
/// so the fishes must be parsed first.
/// </summary>
public class AreaData : ContentData
{
	/// <summary>
	/// Set from the base id in init, so after parsing it equals iID_.
	/// </summary>
	public int								iAreaID_ = 0;
	public AreaKind							iKind_ = AreaKind.eKR;
	public AreaLevel						iAreaLevel_ = AreaLevel.eNormal;
	public string							sHardLevelArea_ = null;		// name of the hard-level area
	/// <summary>
	/// Defaults to false here, but init makes it true when the attribute is absent.
	/// </summary>
	public bool								bAvailable_ = false;
	public bool								bOpen_ = true;
	public bool								bNeedDown_ = false;
	public PInt								iHPCost_ = new PInt("hpcost", 1, false);
	public VIPGrade							iMinVipGrade_ = VIPGrade.eVIP_0;
	public string							sNeedBoatName_ = null;
	public string							sMainFish_ = null;
	public int								iExpBonus_ = 0;				// percent
	public int								iQuestCount_ = 0;
	public List<string>						pBaits_ = new List<string>();	// right baits; empty = any
	/// <summary>
	/// Weights indexed by (int)FishGrade, not percentages, so they need not sum to 100; getFishData
	/// gives any grade past the array's end a weight of 0.
	/// </summary>
	public float[]							pGradeRates_ = new float[] { 100f, 40f, 10f, 3f, 5f, 5f };
	/// <summary>
	/// Keyed by fish name and rebuilt by init from the fish table.
	/// </summary>
	public Dictionary<string, FishData>		pFishes_ = new Dictionary<string, FishData>();
	public List<string>						pObjs_ = new List<string>();
	public BGMKey							iBGM_ = BGMKey.eMain;
	public AmbientKey						iAmbient_ = AmbientKey.eNone;

	// environment
	public bool								bFog_ = false;
	public FogMode							iFogMode_ = FogMode.Linear;
	public Color							cFogColor_ = Color.white;
	public float							fFogDensity_ = 0f;
	public Vector3							vFogRange_ = Vector3.zero;
	public Color							cAmbientLight_ = Color.white;
	public Color							cHorizonColor_ = Color.white;
	public Color							cRefrColor_ = Color.white;
	public Color							cLitColor_ = Color.white;
	public Vector3							vLitPos_ = Vector3.zero;
	public float							fLitAtten_ = 0f;
	public float							fReflDistort_ = 0f;
	public float							fRefrDistort_ = 0f;
	public float							fWaveScale_ = 0f;
	public float							fWaveReverse_ = 0f;
	public Vector4							vWaveSpeed_ = Vector4.zero;
	public string							sNormalTex_ = null;
	public string							sNormalTex2_ = null;
	public string							sReflTex_ = null;

	public AreaData() : base() {}

	public override void init(XmlNode pNode)
	{
		base.init(pNode);
		iType1_ = ContentTypeDepth1.eArea;
		iType2_ = ContentTypeDepth2.eArea;
		iType3_ = ContentTypeDepth3.eArea;

		iAreaID_ = iID_;
		// With no kind attribute the area's own name is parsed instead, so the kind comes from the
		// name's prefix.
		iKind_ = ParseAreaKind(XMLManager.sGetAttribute(pNode, "kind", sName_));
		iAreaLevel_ = ParseAreaLevel(XMLManager.sGetAttribute(pNode, "level", null));
		sHardLevelArea_ = XMLManager.sGetAttribute(pNode, "hardarea", null);
		bAvailable_ = XMLManager.bGetAttribute(pNode, "available", true);
		bOpen_ = XMLManager.bGetAttribute(pNode, "open", true);
		bNeedDown_ = XMLManager.bGetAttribute(pNode, "needdown", false);
		iHPCost_.setValue(XMLManager.iGetAttribute(pNode, "hpcost", 1));
		iHPCost_.randRefreshCount();
		iMinVipGrade_ = VIPData.ParseVIPGrade(XMLManager.sGetAttribute(pNode, "minvipgrade", null));
		sNeedBoatName_ = XMLManager.sGetAttribute(pNode, "needboat", null);
		sMainFish_ = XMLManager.sGetAttribute(pNode, "mainfish", null);
		iExpBonus_ = XMLManager.iGetAttribute(pNode, "expbonus", 0);
		iBGM_ = BGMManager.ParseBGM(XMLManager.sGetAttribute(pNode, "bgm", "eMain"));
		iAmbient_ = BGMManager.ParseAmbient(XMLManager.sGetAttribute(pNode, "ambient", "none"));

		// Cleared first so a second init replaces the list instead of appending to it. Entries are
		// kept as written, spaces included, and isRightBait matches them exactly.
		pBaits_.Clear();
		string sBaits = XMLManager.sGetAttribute(pNode, "baits", null);
		if(!string.IsNullOrEmpty(sBaits))
			pBaits_.AddRange(sBaits.Split(','));

		string sRates = XMLManager.sGetAttribute(pNode, "graderates", null);
		// Only the listed entries are overwritten and the rest keep their current values: "80,20"
		// turns the defaults into {80, 20, 10, 3, 5, 5}. Extra entries are ignored, and a
		// non-number throws on parse.
		if(sRates != null)
		{
			string[] sR = sRates.Split(',');
			for(int i = 0; i < sR.Length && i < pGradeRates_.Length; i++)
				pGradeRates_[i] = float.Parse(sR[i], CultureInfo.InvariantCulture);
		}

		pObjs_.Clear();
		string sObjs = XMLManager.sGetAttribute(pNode, "objs", null);
		if(!string.IsNullOrEmpty(sObjs))
			pObjs_.AddRange(sObjs.Split(','));

		// fishes living here
		pFishes_.Clear();
		foreach(FishData pFD in FishManager.pFishDatas_.Values)
		{
			// A fish belongs here only if its habitat list holds this area's name exactly.
			if(pFD.pListHabitat_.Contains(sName_))
				pFishes_.Add(pFD.sName_, pFD);
		}

		// environment
		bFog_ = XMLManager.bGetAttribute(pNode, "fog", false);
		iFogMode_ = ParseFogMode(XMLManager.sGetAttribute(pNode, "fogmode", "linear"));
		cFogColor_ = XMLManager.cGetAttribute(pNode, "fogcolor");
		fFogDensity_ = XMLManager.fGetAttribute(pNode, "fogdensity");
		vFogRange_ = XMLManager.v3GetAttribute(pNode, "fogrange");
		cAmbientLight_ = XMLManager.cGetAttribute(pNode, "ambientlight");
		cHorizonColor_ = XMLManager.cGetAttribute(pNode, "horizoncolor");
		cRefrColor_ = XMLManager.cGetAttribute(pNode, "refrcolor");
		cLitColor_ = XMLManager.cGetAttribute(pNode, "litcolor");
		vLitPos_ = XMLManager.v3GetAttribute(pNode, "litpos");
		fLitAtten_ = XMLManager.fGetAttribute(pNode, "litatten");
		fReflDistort_ = XMLManager.fGetAttribute(pNode, "refldistort");
		fRefrDistort_ = XMLManager.fGetAttribute(pNode, "refrdistort");
		fWaveScale_ = XMLManager.fGetAttribute(pNode, "wavescale");
		fWaveReverse_ = XMLManager.fGetAttribute(pNode, "wavereverse");
		vWaveSpeed_ = XMLManager.v4GetAttribute(pNode, "wavespeed");
		sNormalTex_ = XMLManager.sGetAttribute(pNode, "normaltex", null);
		sNormalTex2_ = XMLManager.sGetAttribute(pNode, "normaltex2", null);
		sReflTex_ = XMLManager.sGetAttribute(pNode, "refltex", null);
	}

	public bool haveHardLevel()
	{
		return getHardLevelAreaData() != null;
	}

	public AreaData getHardLevelAreaData()
	{
		// The name is resolved on every call, so the result follows the current area list.
		if(string.IsNullOrEmpty(sHardLevelArea_)) return null;
		return AreaManager.GetAreaByName(sHardLevelArea_);
	}

	public bool canEnterHardLevel(int iPlayerLevel)
	{
		AreaData pHard = getHardLevelAreaData();
		// The twin must exist, be open and allow the level: a level-20 player facing a hard area
		// with minimum level 25 gets false.
		return pHard != null && pHard.bOpen_ && iPlayerLevel >= pHard.iMinLevel_;
	}

	public int getExpBonus()
	{
		return iExpBonus_;
	}

	public void updateQuestCount()
	{
		// Cached count that stays unchanged until this is called again.
		iQuestCount_ = QuestManager.shared.getQuestCountOfArea(sName_);
	}

	/// <summary>
	/// Any bait is right when the area lists none.
	/// </summary>
	public bool isRightBait(string sBait)
	{
		return pBaits_.Count == 0 || pBaits_.Contains(sBait);
	}

	/// <summary>
	/// Draws a fish among the area fishes that like the bait, weighted by grade; every grade above
	/// normal is multiplied by fLuck. With no fish for the bait, any fish of the area is drawn.
	/// </summary>
	public FishData getFishData(string sBait, float fLuck)
	{
		// Precondition: the area holds at least one fish, so the candidate list is never empty.
		List<FishData> pCandidates = new List<FishData>();
		foreach(FishData pFD in pFishes_.Values)
		{
			if(Array.IndexOf(pFD.sFavorBait_, sBait) >= 0) pCandidates.Add(pFD);
		}
		if(pCandidates.Count == 0) pCandidates.AddRange(pFishes_.Values);

		float fTotal = 0f;
		float[] pWeights = new float[pCandidates.Count];
		for(int i = 0; i < pCandidates.Count; i++)
		{
			int iGrade = (int)pCandidates[i].iFishGrade_;
			float fW = (iGrade < pGradeRates_.Length) ? pGradeRates_[iGrade] : 0f;
			// Luck scales only the non-normal grades, so a luck above 1 shifts the draw toward
			// rarer fish.
			if(pCandidates[i].iFishGrade_ != FishGrade.eNormal) fW *= fLuck;
			pWeights[i] = fW;
			fTotal += fW;
		}

		// Example: weights 100 and 80 (40 × luck 2) give a total of 180. A draw of 150 passes the
		// first weight (150 > 100), leaves 50, and picks the second.
		float fRand = UnityEngine.Random.Range(0f, fTotal);
		for(int i = 0; i < pCandidates.Count; i++)
		{
			// Zero weights are skipped even when fRand is 0, so with an all-zero total the loop
			// falls through to the last candidate.
			if(fRand <= pWeights[i] && pWeights[i] > 0f) return pCandidates[i];
			fRand -= pWeights[i];
		}
		return pCandidates[pCandidates.Count - 1];
	}

	/// <summary>
	/// "kr_01", "kr" or "KR" give eKR: the longest AreaKind name (without the 'e') that starts the
	/// string wins; anything else is eETC.
	/// </summary>
	public static AreaKind ParseAreaKind(string sKind)
	{
		AreaKind iKind = AreaKind.eETC;
		if(string.IsNullOrEmpty(sKind)) return iKind;

		string sT = sKind.ToLower();
		int iLength = 0;
		// Every name is checked and a longer match replaces a shorter one, so the order of the
		// enum values doesn't matter.
		foreach(AreaKind iK in Enum.GetValues(typeof(AreaKind)))
		{
			string sName = iK.ToString().Substring(1).ToLower();
			if(sName.Length > iLength && sT.StartsWith(sName))
			{
				iKind = iK;
				iLength = sName.Length;
			}
		}
		return iKind;
	}

	public static AreaLevel ParseAreaLevel(string sLevel)
	{
		// Matching ignores case and surrounding text, so "Hard" and "superhard" both give eHard,
		// while null gives eNormal.
		if(sLevel != null && sLevel.ToLower().Contains("hard")) return AreaLevel.eHard;
		return AreaLevel.eNormal;
	}

	public static FogMode ParseFogMode(string sMode)
	{
		// Only these exact names are recognized, in any case; anything else falls back to Linear.
		string sT = sMode.ToLower();
		if(sT == "exponentialsquared") return FogMode.ExponentialSquared;
		if(sT == "exponential") return FogMode.Exponential;
		return FogMode.Linear;
	}
}
