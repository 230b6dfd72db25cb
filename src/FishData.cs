/*
 * Holds one fish species' definition, filled from an XML node by init and then read by scoring,
 * reward and display code. init parses the grade, type and level enums, then turns the comma lists
 * for length and weight into size buckets. It also reads the rage, speed, habitat, bait and ending
 * settings, and builds one fishbook reward per target size. The point, exp and gold methods
 * combine these fields with static tables in FishManager, Fish and PlayerManager. Array fields
 * such as pLengthes_ and sHabitat_ stay null until init runs, and the load and release methods for
 * rewards and the book texture are meant to be called in pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class FishData: ContentData
{
	/// <summary>
	/// Copy of the sHabitat_ entries, appended to by init.
	/// </summary>
	public List<string> pListHabitat_ = new List<string>();
	public FishGrade iFishGrade_;
	public FishType iFishType_;
	public FishLevel iFishLevel_;
	public bool bNeedDown_;
	public float fLevel_;
	/// <summary>
	/// One (lower, upper) range per size bucket, with the index equal to the FishSize value;
	/// getFishSize depends on this order.
	/// </summary>
	public Vector2[] pLengthes_;
	public Vector2[] pWeights_;
	public Vector2 vRageOccurTimeRange_;
	public Vector2 vRageTimeRange_;
	/// <summary>
	/// The initializers on the rage and cutoff fields only hold until init, which reads each
	/// attribute again with its own fallback.
	/// </summary>
	public Vector4 vRageRate_ = Vector4.one;
	public float fRage2Tension_ = 30f;
	public float fRage2Time_ = 3f;
	public float fRage4Tension_ = -50f;
	public float fRage4Time_ = 3f;
	public Vector2 vSpeedRange_;
	public string[] sFavorBait_;
	public string[] sHabitat_;
	public string sHabitatInfo_;
    public string sFavorBaitInfo_;
	public float fCutOff_ = 0.3f;
	public int iMaxLengthCashe_;
	public float fHardDropRate_;
    public bool bTreasureIsland_ = false;
	public Vector3 vEnding1Angle_ = new Vector3(0, 0, -90);
	public Vector3 vEnding1Offset_ = new Vector3(0, 0, -90);
	public string sEnding1LineEnd_ = "self";  
	
	public Dictionary<string, PInt> pDropItems_;
	public Dictionary<FishSize, FishbookReward> pBookRewards_ = new Dictionary<FishSize, FishbookReward>();
	public Texture2D pBookTex_;
	public bool bCanGetAnyReward_;
	
	public FishData()
	{
	}
	
	/// <summary>
	/// The score for the smallest size, truncated to int. Example with a grade point of 5 and
	/// pSizePoint_[0][0] of 2: an fLevel_ of 10 gives 10*(5+2)=70.
	/// </summary>
	public float minpoint
	{
		get{
            // On the treasure island, the player's view level plus a per-grade table offset
            // replaces fLevel_ as the level factor.
            if (bTreasureIsland_)
            {
                return (int)((PlayerManager.shared.iLevel_.iViewValue + FishManager.pTreasureLevelTable_[(int)iFishGrade_][0]) * (FishManager.pGradePoint_[(int)iFishGrade_] + FishManager.pSizePoint_[0][0]));
            }
            return (int)(fLevel_ * (FishManager.pGradePoint_[(int)iFishGrade_] + FishManager.pSizePoint_[0][0]));
		}
	}
	
	/// <summary>
	/// Same formula as minpoint, using column 4 of the treasure table and pSizePoint_[4][4] for the
	/// largest size.
	/// </summary>
	public float maxpoint
	{
		get{
            if (bTreasureIsland_)
            {
                return (int)((PlayerManager.shared.iLevel_.iViewValue + FishManager.pTreasureLevelTable_[(int)iFishGrade_][4]) * (FishManager.pGradePoint_[(int)iFishGrade_] + FishManager.pSizePoint_[4][4]));
            }
            return (int)(fLevel_ * (FishManager.pGradePoint_[(int)iFishGrade_] + FishManager.pSizePoint_[4][4]));
		}
	}
	
	public override void init (XmlNode pNode)
	{	
		base.init(pNode);
		iType1_ = ContentTypeDepth1.eFish;
		iType2_ = ContentTypeDepth2.eFish;
		iType3_ = ContentTypeDepth3.eFish;
		iFishGrade_ = ParseFishGrade(XMLManager.sGetAttribute(pNode, "grade"));
		iFishType_ = ParseFishType(XMLManager.sGetAttribute(pNode, "type"));
		iFishLevel_ = ParseFishLevel(XMLManager.sGetAttribute(pNode, "fishlevel"));
		bNeedDown_ = XMLManager.bGetAttribute(pNode, "needdown", false);
		fLevel_ = XMLManager.fGetAttribute(pNode, "level");
        bTreasureIsland_ = XMLManager.bGetAttribute(pNode, "treasureisland", false);

		// Adjacent values share a boundary, so "10,20,30" gives the ranges (10,20) and (20,30); n
		// values make n-1 ranges. Parsing uses the invariant culture, so '.' is the decimal mark
		// on any device locale, and a token that is not a number throws FormatException.
		string[] t = XMLManager.sGetAttribute(pNode, "length").Split(",".ToCharArray());
		pLengthes_ = new Vector2[t.Length - 1];
		for (int i = 0; i < t.Length - 1; i++)
		{
			pLengthes_[i] = new Vector2(float.Parse(t[i], CultureInfo.InvariantCulture), float.Parse(t[i + 1], CultureInfo.InvariantCulture));
		}
		
		string[] s = XMLManager.sGetAttribute(pNode, "weight").Split(",".ToCharArray());
		pWeights_ = new Vector2[s.Length - 1];
		for (int i = 0; i < s.Length - 1; ++i)
		{
			pWeights_[i] = new Vector2(float.Parse(s[i], CultureInfo.InvariantCulture), float.Parse(s[i+1], CultureInfo.InvariantCulture));
		}
		
		vRageOccurTimeRange_ = XMLManager.v2GetAttribute(pNode, "rageoccur");
		vRageTimeRange_ = XMLManager.v2GetAttribute(pNode, "ragetime");
       // A four-part ragerate wins; otherwise the two rage1or2 values fill x and y, and z and w
       // are zero.
       if (pNode.Attributes["ragerate"] != null)
        {
            vRageRate_ = XMLManager.v4GetAttribute(pNode, "ragerate");
        }
        else
        {
            Vector2 t2 = XMLManager.v2GetAttribute(pNode, "rage1or2");
            vRageRate_ = new Vector4(t2.x, t2.y, 0, 0);
        }
        fRage2Tension_ = XMLManager.fGetAttribute(pNode, "rage2tension");
        fRage4Tension_ = XMLManager.fGetAttribute(pNode, "rage4tension", -50.0f);
        fRage2Time_ = XMLManager.fGetAttribute(pNode, "rage2time");
        // rage2time is read first because it is the fallback for rage4time.
        fRage4Time_ = XMLManager.fGetAttribute(pNode, "rage4time", fRage2Time_);
		vSpeedRange_ = XMLManager.v2GetAttribute(pNode, "spd");
		sHabitat_ = XMLManager.sGetAttribute(pNode, "habitat").Split(",".ToCharArray());
		foreach (string sHabitat in sHabitat_)
		{
			pListHabitat_.Add(sHabitat);
		}
		
		sFavorBait_ = XMLManager.sGetAttribute(pNode, "favorbait").Split(",".ToCharArray());
		
		fCutOff_ = XMLManager.fGetAttribute(pNode, "cutoff", 0.3f);
		vEnding1Angle_ = XMLManager.v3GetAttribute(pNode, "ending1angle");
		vEnding1Offset_ = XMLManager.v3GetAttribute(pNode, "ending1offset");
		sEnding1LineEnd_ = XMLManager.sGetAttribute(pNode, "ending1lineend");
		
		fHardDropRate_ = XMLManager.fGetAttribute(pNode, "harddroprate");
		
		// Clearing first lets init run again without stale entries; Add throws if two rewards
		// target the same size.
		pBookRewards_.Clear();
		if (pNode["bookrewards"] != null)
		{
			foreach (XmlNode pRewardNode in pNode["bookrewards"])
			{
				FishbookReward pReward = new FishbookReward();
				pReward.init(pRewardNode);
				// Gives the reward a link back to this fish.
				pReward.setFishData(this);
				pBookRewards_.Add(pReward.iTargetSize_, pReward);
			}
		}
	}
	
	/// <summary>
	/// Matching is by substring after lowercasing, so "semiboss" must be checked before "boss",
	/// which it contains. Unknown text maps to eNormal, and a null argument throws on ToLower.
	/// </summary>
	public static FishGrade ParseFishGrade(string sGrade)
	{
		sGrade = sGrade.ToLower();
		if(sGrade.Contains("normal"))
		{
			return FishGrade.eNormal;
		}
		else if (sGrade.Contains("hard")) {
			return FishGrade.eHard;
		}
		else if (sGrade.Contains("rare")) {
			return FishGrade.eRare;
		}
		else if (sGrade.Contains("semiboss")) {
			return FishGrade.eSemiBoss;
		}
		else if (sGrade.Contains("boss")) {
			return FishGrade.eBoss;
		}
		else if (sGrade.Contains("event")) {
			return FishGrade.eEvent;
		}
		else
		{
			return FishGrade.eNormal;
		}
	}
	
	/// <summary>
	/// Null or empty input is logged and maps to eBaby. Other unmatched text also maps to eBaby,
	/// with no log.
	/// </summary>
	public static FishSize ParseFishSize(string sSize)
	{
		if (string.IsNullOrEmpty(sSize)) {
			Log.Print("size is wrong");
			return FishSize.eBaby;	
		}
		
		sSize = sSize.ToLower();
		if(sSize.Contains("baby"))
		{
			return FishSize.eBaby;
		}
		else if (sSize.Contains("normal")) {
			return FishSize.eNormal;
		}
		else if (sSize.Contains("big")) {
			return FishSize.eBig;
		}
		else if (sSize.Contains("huge")) {
			return FishSize.eHuge;
		}
		else if (sSize.Contains("giant")) {
			return FishSize.eGiant;
		}
		else
		{
			return FishSize.eBaby;
		}		
	}

	
	/// <summary>
	/// Exact, case-sensitive comparison; anything unmatched, null included, maps to eBalanced.
	/// </summary>
	public static FishType ParseFishType(string sType)
	{
		if (sType == "power")
		{
			return FishType.ePower;
		}
		else if (sType == "agi")
		{
			return FishType.eAgi;
		}
		else if (sType == "balanced")
		{
			return FishType.eBalanced;
		}
		else if (sType == "boss")
		{
			return FishType.eBoss;
		}
		else
		{
			return FishType.eBalanced;	
		}
	}
	
	
	/// <summary>
	/// Exact, case-sensitive comparison; anything unmatched maps to eNormal.
	/// </summary>
	public static FishLevel ParseFishLevel(string sLevel)
	{
		if (sLevel == "normal")
		{
			return FishLevel.eNormal;
		}
		else if (sLevel == "hard")
		{
			return FishLevel.eHard;
		}
		else
		{
			return FishLevel.eNormal;
	    }
	}
	
	/// <summary>
	/// Returns the first bucket that contains the length, so a value on a shared boundary goes to
	/// the lower bucket. With (10,20),(20,30), a length of 20 gives index 0. A length outside every
	/// range gives eNormal.
	/// </summary>
	public FishSize getFishSize(float fLength)
	{
		for (int i = 0; i < pLengthes_.Length; i++)
		{
			if (pLengthes_[i].x <= fLength && fLength <= pLengthes_[i].y)
				return (FishSize) i;
		}
		return FishSize.eNormal;
	}
	
	/// <summary>
	/// The W variants colour the name from cFishGradeW and the others from cFishGradeB, both keyed
	/// by grade.
	/// </summary>
	public override string getColoredNameW()
	{
		return GUIManager.cFishGradeW[iFishGrade_] + GUIManager.GetText(sName_) + GUIManager.cEnd;
	}
    /// <summary>
    /// A positive iLevelInstance overrides iMinLevel_. Zero or a negative value shows iMinLevel_.
    /// </summary>
    public override string getColoredLevelNameW(int iLevelInstance = 0)
	{
        int lvl = iMinLevel_;
        if(iLevelInstance > 0)
        {
            lvl = iLevelInstance;
        }

        return GUIManager.cBlack + "Lv." + lvl + GUIManager.cEnd + " " + GUIManager.cFishGradeW[iFishGrade_] + GUIManager.GetText(sName_) + GUIManager.cEnd;
	}

    public override string getColoredLevelName(int iLevelInstance = 0)
	{
        int lvl = iMinLevel_;
        if (iLevelInstance > 0)
        {
            lvl = iLevelInstance;
        }
        return GUIManager.cWhite + "Lv." + lvl + GUIManager.cEnd + " " + GUIManager.cFishGradeB[iFishGrade_] + GUIManager.GetText(sName_) + GUIManager.cEnd;
	}
	public override string getColoredName()
	{
		return GUIManager.cFishGradeB[iFishGrade_] + GUIManager.GetText(sName_) + GUIManager.cEnd;
	}
	
	/// <summary>
	/// fLevel_ is truncated to an int row of this type's stat table. Base exp is multiplied by the
	/// grade and size multipliers, and the product is truncated.
	/// </summary>
	public int getExp(FishSize iSize)
	{
		FishStat pStat = FishManager.pStatTable_[(int)iFishType_][(int)fLevel_];
		return (int) (pStat.exp.fRealValue*Fish.pExpGradeMulti_[(int)iFishGrade_].fRealValue*Fish.pExpSizeMulti_[(int)iSize].fRealValue);
	}

    /// <summary>
    /// Same as the other overload, but takes the level to look up instead of using fLevel_.
    /// </summary>
    public int getExp(FishSize iSize, float fLevel)
    {
        FishStat pStat = FishManager.pStatTable_[(int)iFishType_][(int)fLevel];
        return (int)(pStat.exp.fRealValue * Fish.pExpGradeMulti_[(int)iFishGrade_].fRealValue * Fish.pExpSizeMulti_[(int)iSize].fRealValue);
    }

    /// <summary>
    /// The VIP bonus is a fraction added on top of the truncated base. Example: 100 gold with a
    /// bonus of 0.2 adds (int)20, giving 120.
    /// </summary>
    public int getDeliveryReward(FishSize iSize)
	{
		FishStat pStat = FishManager.pStatTable_[(int)iFishType_][(int)fLevel_];
		int money = (int) (pStat.gold.fRealValue*Fish.pGoldGradeMulti_[(int)iFishGrade_].fRealValue*Fish.pGoldSizeMulti_[(int)iSize].fRealValue);
        if (PlayerManager.shared.pVIP_ != null && PlayerManager.shared.pVIP_.data.fDlvBonus_.fRealValue > 0)
        {
            money += (int)(money * PlayerManager.shared.pVIP_.data.fDlvBonus_.fRealValue);
        }
		return money;
	}

    /// <summary>
    /// Same as the other overload, but takes the level to look up instead of using fLevel_.
    /// </summary>
    public int getDeliveryReward(FishSize iSize, float fLevel)
    {
        FishStat pStat = FishManager.pStatTable_[(int)iFishType_][(int)fLevel];
        int money = (int)(pStat.gold.fRealValue * Fish.pGoldGradeMulti_[(int)iFishGrade_].fRealValue * Fish.pGoldSizeMulti_[(int)iSize].fRealValue);
        if (PlayerManager.shared.pVIP_ != null && PlayerManager.shared.pVIP_.data.fDlvBonus_.fRealValue > 0)
        {
            money += (int)(money * PlayerManager.shared.pVIP_.data.fDlvBonus_.fRealValue);
        }
        return money;
    }

    /// <summary>
    /// Looks up a fixed amount by grade and size, with no level or VIP factor.
    /// </summary>
    public int getCatchNewGold(FishSize iSize)
    {
        return FishManager.pCatchNewGold_[(int)iFishGrade_][(int)iSize].iRealValue;
    }

	/// <summary>
	/// True when, for any of the stat suffixes 3, 4 or 5, the fishget stat is positive while the
	/// matching fishbookreward stat is still zero.
	/// </summary>
	public bool haveAnyFishbookReward()
	{
		return ( (StatManager.shared.getStatValue("fishget_" + sName_ + "_3") > 0 && StatManager.shared.getStatValue("fishbookreward_" + sName_ + "_3") == 0)
			|| (StatManager.shared.getStatValue("fishget_" + sName_ + "_4") > 0 && StatManager.shared.getStatValue("fishbookreward_" + sName_ + "_4") == 0)
			|| (StatManager.shared.getStatValue("fishget_" + sName_ + "_5") > 0 && StatManager.shared.getStatValue("fishbookreward_" + sName_ + "_5") == 0) );
	}

    /// <summary>
    /// Joins up to four localized habitat names with ", " and then strips the trailing separator.
    /// If a fifth name exists, temp jumps from 4 to 6 to mark the overflow, and "text_else" is
    /// appended. With exactly four names the loop ends at 4, so nothing is appended.
    /// </summary>
    public string loadHabitatInfo()
    {
        int temp = 0;
        sHabitatInfo_ = string.Empty;
        foreach (string habitat in sHabitat_)
        {
            if (temp == 4)
            {
                temp = temp + 2;
                break;
            }
            sHabitatInfo_ = sHabitatInfo_ + GUIManager.GetText(habitat) + ", ";
            temp++;
        }

        sHabitatInfo_ = sHabitatInfo_.Remove(sHabitatInfo_.Length - 2);

        if (temp == 6)
        {
            sHabitatInfo_ = sHabitatInfo_ + " " + GUIManager.GetText("text_else");
        }
        return sHabitatInfo_;
    }

    
    /// <summary>
    /// Same rule as loadHabitatInfo applied to favourite baits: up to four names, plus the
    /// localized "text_else" when more exist.
    /// </summary>
    public string loadFavorBaitInfo()
    {
        int temp = 0;
        sFavorBaitInfo_ = string.Empty;
        foreach (string favorbait in sFavorBait_)
        {
            if (temp == 4)
            {
                temp = temp + 2;
                break;
            }
            sFavorBaitInfo_ = sFavorBaitInfo_ + GUIManager.GetText(favorbait) + ", ";
            temp++;
        }

        sFavorBaitInfo_ = sFavorBaitInfo_.Remove(sFavorBaitInfo_.Length - 2);

        if (temp == 6)
        {
            sFavorBaitInfo_ = sFavorBaitInfo_ + " " + GUIManager.GetText("text_else");
        }
        return sFavorBaitInfo_;
    }




	/// <summary>
	/// Loads the images of every fishbook reward; releaseRewards undoes this.
	/// </summary>
	public void loadRewards()
	{
		foreach (FishbookReward r in pBookRewards_.Values)
		{
			r.loadImages();
		}
	}
	
	public void releaseRewards()
	{
		foreach (FishbookReward r in pBookRewards_.Values)
		{
			r.releaseImages();
		}
	}
	
	/// <summary>
	/// Returns null when there is no reward for the size, the entry is null or it has no items;
	/// otherwise returns the first item.
	/// </summary>
	public Item getBookReward(FishSize iSize)
	{
		FishbookReward pReward;
		if (!pBookRewards_.TryGetValue(iSize, out pReward) || pReward == null || pReward.pItem_.Count == 0)
			return null;
		return pReward.pItem_[0];
	}
	
	public bool canGetAnyReward()
	{
		foreach (FishbookReward r in pBookRewards_.Values)
			if (r.canGetReward()) 
				return true;
		return false;
	}
	
	/// <summary>
	/// Stores the result of canGetAnyReward in bCanGetAnyReward_.
	/// </summary>
	public void refreshRewards()
	{
		bCanGetAnyReward_ = canGetAnyReward();		
	}
	
	/// <summary>
	/// Loads "book_" plus sImg_ into the "bookimage" texture group; releaseBookImage frees it from
	/// the same group.
	/// </summary>
	public void loadBookImage()
	{
		pBookTex_ = GUIManager.GetTexture("book_" + sImg_, "bookimage");
	}
	
	public void releaseBookImage()
	{
		// Only releases when a texture is loaded, so calling this before loadBookImage does
		// nothing.
		if (pBookTex_ != null)
		{
			GUIManager.ReleaseTexture(ref pBookTex_, "bookimage");
		}
	}
}
