/*
 * Loads fish settings from an XML document into static tables and dictionaries, then uses them to
 * pick fish species and roll fish sizes. Initialize allocates the per-size weight arrays with
 * defaults and builds the hooking table, and it must run before ParseFishDatas, which writes XML
 * values into those arrays by index. ParseFishDatas also fills the species, boss, stat, level,
 * point, gold and drop-bonus data. GetFish picks a species for an area and bait, rolls a size from
 * cumulative weights, then applies level caps and potion, quest and target overrides in that
 * order. pBingoFishes_ carries the names already handed out by getFishByGradeAndPlace across
 * calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;

public class FishManager
{
	/// <summary>
	/// Per-size weights used when the player is not in a fishing group; GetFish indexes all of
	/// these size arrays by FishSize, 0 to 4.
	/// </summary>
	public static float[] pSizeOutBase_;
	/// <summary>
	/// Per-size weights used instead of pSizeOutBase_ when the player is in a fishing group.
	/// </summary>
	public static float[] pSizeBase_;
	/// <summary>
	/// Per-size change applied once for each release-buff stack when the caught species is the
	/// buffed one.
	/// </summary>
	public static float[] pSizeAdd_;
	public static float[] pSizeView_;
	public static float[] pSizeGetFishProbMulti ;
	/// <summary>
	/// Hooking level indexed as [grade][size]: six grade rows by five size columns, so grade 2 with
	/// size 3 gives 5.
	/// </summary>
	public static int[][] pHookingTable_;
	/// <summary>
	/// Stat rows per archetype (0 power, 1 agi, 2 balanced, 3 boss), each indexed by the level
	/// attribute of its XML children.
	/// </summary>
	public static FishStat[][] pStatTable_;
	public static float[] fAngle_, fCounterAngle_;
	public static int[][] pLevelTable_, pTreasureLevelTable_;
	public static float[] pGradePoint_;
	public static float[][] pSizePoint_;
	public static PInt[][] pCatchNewGold_;
	public static PInt[][] pRetryCosts_;

	public static Dictionary<string, FishData> pFishDatas_ = new Dictionary<string, FishData>();
	public static Dictionary<string, float[]> pDicSizeDetail_ = new Dictionary<string, float[]>();
	public static Dictionary<int, BossFishSettings> pBQFishes_ = new Dictionary<int, BossFishSettings>();
	public static float fBonusDebug_ = 10000f;

	/// <summary>
	/// These tension and strength settings keep their defaults until ParseFishDatas overwrites
	/// them, using 0 for any attribute that is absent.
	/// </summary>
	public static float fTensionChangePenaltyTime_ = 3f, fTensionChangePenalty_ = 1f;

	public static int iSTRChangeCount_ = 3;
	public static float fSTRChangeTime_ = 1f;

	public static float fTensionUpPenaltyTime_ = 3f, fTensionUpPenalty_ = 10f;
	public static PInt iDeliveryCount_ = new PInt("deleiverymax", 18, false);
	public static List<BonusDate> pDropRateBonuses_ = new List<BonusDate>();

	public FishManager()
	{
	}

	/// <summary>
	/// Makes Initialize run once; later calls return early and keep any values ParseFishDatas has
	/// written.
	/// </summary>
	static bool bInitialized_ = false;

	public static void Initialize()
	{
		if(bInitialized_)
		{
			return;
		}

		bInitialized_ = true;

		pSizeOutBase_ 				= new float[]{  200f,    100f,   10f,  1f,   0f };
		pSizeBase_ 					= new float[]{  120f,    200f,   50f, 10f,   1f };
		pSizeAdd_ 					= new float[]{  -40f,    -30f,   20f,  20f, 11f };
		pSizeView_ 					= new float[]{    10f,  20f,  30f,  40f, 50f };
		pSizeGetFishProbMulti 		= new float[]{    1f,    1f,   1f,   1f,  1f };
		pHookingTable_ = new int[6][];
		pHookingTable_[0] = new int[]{ 1, 1, 2, 3, 4 };
		pHookingTable_[1] = new int[]{ 1, 2, 3, 4, 5 };
		pHookingTable_[2] = new int[]{ 2, 3, 4, 5, 6 };
		pHookingTable_[3] = new int[]{ 3, 4, 5, 6, 7 };
		pHookingTable_[4] = new int[]{ 2, 3, 4, 5, 6 };
		pHookingTable_[5] = new int[]{ 2, 3, 4, 5, 6 };
	}

	/// <summary>
	/// Empties species, size details and drop bonuses so a second ParseFishDatas does not hit
	/// duplicate size-detail keys or pile up bonuses; the boss table, pBingoFishes_ and the arrays
	/// are left alone.
	/// </summary>
	public static void ClearManager()
	{
		pFishDatas_.Clear();
		pDicSizeDetail_.Clear();
		pDropRateBonuses_.Clear();
	}

	public static int GetHookingLevel(Fish pFish )
	{
		// The enum values become the row and column indices, so both must stay within the table's
		// six by five range.
		return pHookingTable_[(int)pFish.data.iFishGrade_][(int)pFish.iFishSize_];	
	}

	public static void ParseFishDatas(XmlDocument pNode)
	{
		XmlNode pFishNode_ = pNode["J9CPMW_FISH"]["fishes"];

		// The boss table is rebuilt on every parse, and a repeated boss ID makes Dictionary.Add
		// throw.
		pBQFishes_.Clear();
		XmlNode pBQNode_ = pNode["J9CPMW_FISH"]["BossFishes"];
		if(pBQNode_ != null)
		{
			foreach(XmlNode pN in pBQNode_)
			{
				BossFishSettings pBQF_ = new BossFishSettings();
				pBQF_.init(pN);
				pBQFishes_.Add(pBQF_.iID_, pBQF_);
			}
		}

		foreach(XmlNode pN in pFishNode_)
		{
			FishData pFD_ = new FishData();
			pFD_.init(pN);
			// If two species share a name, the first one parsed is kept and later ones are
			// dropped.
			if(!pFishDatas_.ContainsKey(pFD_.sName_))
			pFishDatas_.Add(pFD_.sName_, pFD_);
		}

		// All four per-archetype arrays, including the Line tension multipliers, use the same
		// index order that the loop below assigns.
		pStatTable_ = new FishStat[4][];
		fAngle_ = new float[4];
		fCounterAngle_ = new float[4];

		Line.pTensionUpMulti_ = new Vector4[4];
		Line.pTensionDownMulti_ = new Vector4[4];

		for(int ii = 0; ii < 4; ii++)
		{
			XmlNode pStats_;
			if(ii == 0)
			{
				pStats_ = pNode["J9CPMW_FISH"]["fishstats"]["power"];                
			}
			else if(ii == 1)
			{
				pStats_ = pNode["J9CPMW_FISH"]["fishstats"]["agi"];
			}
			else if(ii == 2)
			{
				pStats_ = pNode["J9CPMW_FISH"]["fishstats"]["balanced"];
			}
			else
			{
				pStats_ = pNode["J9CPMW_FISH"]["fishstats"]["boss"];
			}

			fAngle_[ii]	 		= XMLManager.fGetAttribute(pStats_, "angle", 0.0f);
			fCounterAngle_[ii] 	= XMLManager.fGetAttribute(pStats_, "counter", 0.0f);

			Line.pTensionUpMulti_[ii]		= XMLManager.v4GetAttribute(pStats_, "tensionupmulti");
			Line.pTensionDownMulti_[ii]		= XMLManager.v4GetAttribute(pStats_, "tensiondownmulti");

			// The count plus one leaves room for levels numbered from 0 up to the child count; a
			// level above that throws IndexOutOfRangeException.
			pStatTable_[ii] = new FishStat[pStats_.ChildNodes.Count + 1];
			foreach(XmlNode pN in pStats_)
			{
				int iLevel 		= XMLManager.iGetAttribute(pN, "level", 0);
				pStatTable_[ii][iLevel] = new FishStat(pN);
			}
		}

		fTensionChangePenaltyTime_	= XMLManager.fGetAttribute(pNode["J9CPMW_FISH"]["fishstats"]["power"], "tensionchangetime", 0.0f);
		fTensionChangePenalty_		= XMLManager.fGetAttribute(pNode["J9CPMW_FISH"]["fishstats"]["power"], "tensionchange", 0.0f);
		iSTRChangeCount_			= XMLManager.iGetAttribute(pNode["J9CPMW_FISH"]["fishstats"]["agi"], "strchangecount", 0);
		fSTRChangeTime_				= XMLManager.fGetAttribute(pNode["J9CPMW_FISH"]["fishstats"]["agi"], "strchangetime", 0.0f);
		fTensionUpPenaltyTime_		= XMLManager.fGetAttribute(pNode["J9CPMW_FISH"]["fishstats"]["balanced"], "tensionuptime", 0.0f);
		fTensionUpPenalty_			= XMLManager.fGetAttribute(pNode["J9CPMW_FISH"]["fishstats"]["balanced"], "tensionup", 0.0f);

		// These four attributes are required, because Split runs straight on the returned string.
		string[] sTempExpGrade = XMLManager.sGetAttribute(pNode["J9CPMW_FISH"]["fishstats"], "expgrademulti", null).Split(new char[]{','});
		string[] sTempExpSize = XMLManager.sGetAttribute(pNode["J9CPMW_FISH"]["fishstats"], "expsizemulti", null).Split(new char[]{','});
		string[] sTempGoldGrade = XMLManager.sGetAttribute(pNode["J9CPMW_FISH"]["fishstats"], "goldgrademulti", null).Split(new char[]{','});
		string[] sTempGoldSize = XMLManager.sGetAttribute(pNode["J9CPMW_FISH"]["fishstats"], "goldsizemulti", null).Split(new char[]{','});

		// Grade arrays hold six entries and size arrays five, so the XML lists must not have more
		// values than that.
		Fish.pExpGradeMulti_ = new PFloat[6];
		Fish.pExpSizeMulti_ = new PFloat[5];

		for(int ii = 0; ii < sTempExpGrade.Length; ++ii)
		{
			Fish.pExpGradeMulti_[ii] = new PFloat("expgmhash", float.Parse(sTempExpGrade[ii], CultureInfo.InvariantCulture), false);
			Fish.pExpGradeMulti_[ii].randRefreshCount();
		}
		for(int ii = 0; ii < sTempExpSize.Length; ++ii)
		{
			Fish.pExpSizeMulti_[ii] = new PFloat("expsmhash", float.Parse(sTempExpSize[ii], CultureInfo.InvariantCulture), false);
			Fish.pExpSizeMulti_[ii].randRefreshCount();
		}

		Fish.pGoldGradeMulti_ = new PFloat[6];
		Fish.pGoldSizeMulti_ = new PFloat[5];
		for(int ii = 0; ii < sTempGoldGrade.Length; ++ii)
		{
			Fish.pGoldGradeMulti_[ii] = new PFloat("goldgmhash", float.Parse(sTempGoldGrade[ii], CultureInfo.InvariantCulture), false);
			Fish.pGoldGradeMulti_[ii].randRefreshCount();
		}
		for(int ii = 0; ii < sTempGoldSize.Length; ++ii)
		{
			Fish.pGoldSizeMulti_[ii] = new PFloat("goldsmhash", float.Parse(sTempGoldSize[ii], CultureInfo.InvariantCulture), false);
			Fish.pGoldSizeMulti_[ii].randRefreshCount();
		}

		pLevelTable_ = new int[6][];
		XmlNode pLevelNode_ = pNode["J9CPMW_FISH"]["fishlevels"]["base"];
		foreach(XmlNode pN in pLevelNode_)
		{
			int iGrade = (int)FishData.ParseFishGrade(XMLManager.sGetAttribute(pN, "grade", null));
			string[] sTemp = XMLManager.sGetAttribute(pN, "levels", null).Split(new char[]{','});
			pLevelTable_[iGrade] = new int[6];
			// Only the first five comma values are read, and the sixth slot of each row stays 0.
			for(int jj = 0; jj < 5; jj++)
			{
				pLevelTable_[iGrade][jj] = int.Parse(sTemp[jj]);
			}
		}

		pTreasureLevelTable_ = new int[6][];
		XmlNode pTreasureLevelNode_ = pNode["J9CPMW_FISH"]["fishlevels"]["treasureisland"];
		foreach(XmlNode pN in pTreasureLevelNode_)
		{
			int iGrade = (int)FishData.ParseFishGrade(XMLManager.sGetAttribute(pN, "grade", null));
			string[] sTemp = XMLManager.sGetAttribute(pN, "levels", null).Split(new char[]{','});
			pTreasureLevelTable_[iGrade] = new int[6];
			for(int jj = 0; jj < 5; jj++)
			{
				pTreasureLevelTable_[iGrade][jj] = int.Parse(sTemp[jj]);
			}
		}

		XmlNode pReleaseBuffNode_ = pNode["J9CPMW_FISH"]["releasebuff"];
		string[] sNotBaseTemp = XMLManager.sGetAttribute(pReleaseBuffNode_, "notbase", null).Split(new char[]{','});
		string[] sBaseTemp = XMLManager.sGetAttribute(pReleaseBuffNode_, "base", null).Split(new char[]{','});
		string[] sAddTemp = XMLManager.sGetAttribute(pReleaseBuffNode_, "add", null).Split(new char[]{','});
		string[] sViewTemp = XMLManager.sGetAttribute(pReleaseBuffNode_, "view", null).Split(new char[]{','});
		string[] sProbTemp = XMLManager.sGetAttribute(pReleaseBuffNode_, "appearprob", null).Split(new char[]{','});
		// The loop runs over the length of the base list, so the other four lists need at least as
		// many entries, and none can have more than five because the arrays came from Initialize.
		for(int ii = 0; ii < sBaseTemp.Length; ii++)
		{
			pSizeOutBase_[ii] 				= float.Parse(sNotBaseTemp[ii], CultureInfo.InvariantCulture);	
			pSizeBase_[ii] = float.Parse(sBaseTemp[ii], CultureInfo.InvariantCulture);
			pSizeAdd_[ii] = float.Parse(sAddTemp[ii], CultureInfo.InvariantCulture);
			pSizeView_[ii] = float.Parse(sViewTemp[ii], CultureInfo.InvariantCulture);
			pSizeGetFishProbMulti[ii] = float.Parse(sProbTemp[ii], CultureInfo.InvariantCulture);
		}

		iDeliveryCount_.setValue(XMLManager.iGetAttribute(pNode["J9CPMW_FISH"]["delivery"], "max", 0));

		XmlNode pPointNode_ = pNode["J9CPMW_FISH"]["Points"];
		string[] sGradePointTemp = XMLManager.sGetAttribute(pPointNode_, "grade", null).Split(new char[]{','});
		pGradePoint_ = new float[6];
		for(int ii = 0; ii < 6; ++ii)
		{
			// If fewer than six grade points are given, the remaining grades keep 0.
			if(sGradePointTemp.Length > ii)
			{
				pGradePoint_[ii] = float.Parse(sGradePointTemp[ii], CultureInfo.InvariantCulture);
			}
		}

		pSizePoint_ = new float[5][];
		foreach(XmlNode pN in pPointNode_)
		{
			// Each child node fills the size row it names, and rows for sizes not listed stay
			// null.
			int iSize = (int)FishData.ParseFishSize(XMLManager.sGetAttribute(pN, "size", null));
			string[] sTemp = XMLManager.sGetAttribute(pN, "point", null).Split(new char[]{','});
			pSizePoint_[iSize] = new float[5];
			for(int jj = 0; jj < 5; jj++)
			{
				pSizePoint_[iSize][jj] = float.Parse(sTemp[jj], CultureInfo.InvariantCulture);
			}
		}

		XmlNode pSizeDetailNode_ = pNode["J9CPMW_FISH"]["SizeDetails"];
		foreach(XmlNode pN in pSizeDetailNode_)
		{
			// The probabilities are stored as running totals: "10,20,70" becomes [10, 30, 100],
			// ready for a cumulative roll.
			string[] sTemp = XMLManager.sGetAttribute(pN, "prob", null).Split(new char[]{','});
			float[] temp = new float[sTemp.Length];
			temp[0] = float.Parse(sTemp[0], CultureInfo.InvariantCulture);
			for(int ii = 1; ii < temp.Length; ii++)
			{
				temp[ii] = float.Parse(sTemp[ii ], CultureInfo.InvariantCulture) + temp[ii - 1]; 
			}
			// A repeated size key throws, which is why ClearManager empties this dictionary.
			pDicSizeDetail_.Add(XMLManager.sGetAttribute(pN, "size", null), temp);
		}

		XmlNode pCatchGold_ = pNode["J9CPMW_FISH"]["CatchNewGolds"];
		// Every grade row gets five slots up front, but a slot stays null unless the XML supplies
		// a value for it.
		pCatchNewGold_ = new PInt[6][];
		for(int ii = 0; ii < 6; ++ii)
		{
			pCatchNewGold_[ii] = new PInt[5];
		}
		foreach(XmlNode pN in pCatchGold_)
		{
			int iGrade = (int)FishData.ParseFishGrade(XMLManager.sGetAttribute(pN, "grade", null));
			string[] sTemp = XMLManager.sGetAttribute(pN, "gold", null).Split(new char[]{','});
			for(int jj = 0; jj < sTemp.Length; jj++)
			{
				pCatchNewGold_[iGrade][jj] = new PInt("crgoldhash", int.Parse(sTemp[jj]), false);
				pCatchNewGold_[iGrade][jj].randRefreshCount();
			}
		}

		XmlNode pDropRateNode_ = pNode["J9CPMW_FISH"]["HardDropRateBonus"];
		if(pDropRateNode_ != null)
		{
			// The node is optional, and its entries are added in XML order, which
			// GetHardDropRateBonus depends on.
			foreach(XmlNode pN in pDropRateNode_)
			{
				BonusDate pDropRateBonus_ = new BonusDate(pN);
				pDropRateBonuses_.Add(pDropRateBonus_);
			}
		}
		
	}

	/// <summary>
	/// Returns null for an unknown species name instead of throwing.
	/// </summary>
	public static FishData GetFishData(string sFishKind)
	{
		if(pFishDatas_.ContainsKey(sFishKind))
		{
			return pFishDatas_[sFishKind];
		}
		else
		{
			return null;
		}
	}

	public static FishData getFishByGradeAndLevel( FishGrade iG, FishData pEx = null , FishData pEx2 = null)
	{
		List<FishData> pFishes = new List<FishData>();
		int iLevel = PlayerManager.shared.iLevel_.iRealValue;

		foreach(FishData pFD in pFishDatas_.Values)
		{
			// Keeps fish of the requested grade whose level is from 3 below to 2 above the
			// player's: at player level 10 that means fish levels 7 through 12.
			if( pFD.iFishGrade_ == iG && iLevel - 3<= pFD.fLevel_ && iLevel+2 >= pFD.fLevel_  )
			{
				// Leaves out up to two given species by name, so a caller can ask for a fish that
				// differs from ones it already holds.
				if(pEx != null && pEx2 != null )
				{
					if(pEx.sName_ != pFD.sName_ && pEx2.sName_ != pFD.sName_ )
					{
						pFishes.Add(pFD);
					}
				}
				else if(pEx != null )
				{
					if(pEx.sName_ != pFD.sName_)
					{
						pFishes.Add(pFD);
					}
				}
				else if(pEx2 != null )
				{
					if( pEx2.sName_ != pFD.sName_)
					{
						pFishes.Add(pFD);
					}	
				}
				else
				{
					pFishes.Add(pFD);
				}

		
			}
		}		
		
		int iRand = UnityEngine.Random.Range(0, pFishes.Count);

		if(pFishes.Count != 0 )
		{
			return pFishes[iRand];	
		}

		return null;
	}

	public static FishData getFishByGradeAndPlace(FishGrade iG)
	{
		List<FishData> pFishes = new List<FishData>();
		int iLevel = PlayerManager.shared.iLevel_.iRealValue;

		string sArea = string.Empty;

		// The area comes from the daily-area entry for the player's level, with a fixed area key
		// used when no entry exists.
		if( QuestManager.shared.pDailyArea_.ContainsKey(iLevel) )
		{
			sArea = QuestManager.shared.pDailyArea_[iLevel].sAreaName_;
		}
		else
		{
			sArea = "kr_03";
		}

		foreach(FishData pFD in pFishDatas_.Values)
		{
			if( pFD.iFishGrade_ != iG  )
			{
				continue;
			}

			if(!pFD.pListHabitat_.Contains(sArea))
			{
				continue;
			}

			// Species already handed out are skipped so that repeated calls return different fish.
			if(pBingoFishes_.Contains(pFD.sName_))
			{
				continue;
			}
			if(QuestManager.shared.pDailyArea_.ContainsKey(iLevel) && QuestManager.shared.pDailyArea_[iLevel].sExcludedFish_.Contains(pFD.sName_))
			{
				continue;
			}

			pFishes.Add(pFD);	
		}		

		// If the filters leave nothing, the search runs again on grade and habitat alone, ignoring
		// both the handed-out list and the area's excluded fish.
		if(pFishes.Count == 0)
		{
			foreach(FishData pFD in pFishDatas_.Values)
			{
				if( pFD.iFishGrade_ != iG  )
				{
					continue;
				}

				if(!pFD.pListHabitat_.Contains(sArea))
				{
					continue;
				}

				pFishes.Add(pFD);	
			}	
		}

		int iRand = UnityEngine.Random.Range(0, pFishes.Count);

		if(pFishes.Count != 0 )
		{
			// The chosen name is recorded, and ClearManager does not reset this list.
			pBingoFishes_.Add(pFishes[iRand].sName_);
			return pFishes[iRand];	
		}

		
		
		// When no species of that grade lives in the area, a fixed species key is returned, and
		// KeyNotFoundException is thrown if that key is not loaded.
		return pFishDatas_["fish001"];
	}

	public static List<string> pBingoFishes_  = new List<string>(); 

	public static Fish GetFish(AreaData pArea, BaitData pBait, string sReleaseBuffFish, int iReleaseBuff, float fReleasebuffBonus, float fLuck, bool bInFishingGroup)
	{	
		
		// The area chooses the species from the bait name, with luck passed in as a 1 + fLuck
		// multiplier.
		FishData pFD 	= pArea.getFishData(pBait.sName_, 1f + fLuck);
		Fish pFish 		= new Fish(pFD);
		pFish.iAreaID_ 	= pArea.iAreaID_;

		Log.Print(pFish.data.sName_);

		float[] temp 		= new float[5];
		FishSize iGetSize 	= FishSize.eNormal;
		float[] fSize;
		if(bInFishingGroup)
		{
			fSize = pSizeBase_;			
		}
		else
		{
			fSize = pSizeOutBase_;
		}
		
		// For the buffed species, sizes 0 and 1 get base plus add times the buff count, floored at
		// 0. Sizes 2 and up also scale the add by 1 + fLuck and receive the bonus after the floor.
		// With the Initialize defaults in a group, one stack and zero luck and bonus, the weights
		// are [80,170,70,30,12], giving totals [80,250,320,350,362].
		if(pFish.data.sName_ == sReleaseBuffFish)
		{
			float mm = 1f;
			float mmm = 1f;
			for(int ii = 0; ii < 5; ii++)
			{	
				if(ii >= 2)
				{
					mm 		= 1f + fLuck;
					mmm 	= fReleasebuffBonus + PlayerManager.shared.pVIP_.data.fSizeBonus_.fRealValue * 100f;
				}
				else
				{
					mm = 1f;
					mmm = 0;
				}

				temp[ii] 	= Mathf.Max(0, fSize[ii] + pSizeAdd_[ii] * iReleaseBuff * mm) + (mmm); 
			}
			for(int ii = 1; ii < 5; ii++)	
			{
				temp[ii] = temp[ii - 1] + temp[ii]; 
			}
			// Unity's float Range includes both ends, and the first total at or above the roll
			// decides the size; with the totals above, a roll of 300 picks size 2. If every weight
			// is 0, the roll is 0 and size 0 is chosen.
			float iRand = UnityEngine.Random.Range(0, temp[4]);
			for(int ii = 0; ii < 5; ii++)
			{
				if(iRand <= temp[ii])
				{
					iGetSize = (FishSize)ii;
					break;	
				}
			}
		}
		else
		{
			// For any other species, only sizes 2 and up get the release bonus plus the VIP size
			// bonus, and the floor at 0 is applied after that.
			float mm = 1f;
			for(int ii = 0; ii < 5; ii++)
			{	
				if(ii >= 2)
				{
					mm = fReleasebuffBonus + PlayerManager.shared.pVIP_.data.fSizeBonus_.fRealValue * 100f;
				}
				else
				{
					mm = 0;
				}

				temp[ii] 	= Mathf.Max(0, fSize[ii] + mm); 
			}
			for(int ii = 1; ii < 5; ii++)	
			{
				temp[ii] = temp[ii - 1] + temp[ii]; 
			}
			float iRand = UnityEngine.Random.Range(0, temp[4]);
			for(int ii = 0; ii < 5; ii++)
			{
				if(iRand <= temp[ii])
				{
					iGetSize = (FishSize)ii;
					break;	
				}
			}
		}

		// level 3 ~ 상위 사이즈는 get이 안되게 한다.
		int iLevel = PlayerManager.shared.iLevel_.iRealValue;
		// Comparisons use FishSize enum order, so players at level 5 or below cannot receive sizes
		// above the caps.
		if(iLevel <= 3 )
		{
			if(iGetSize > FishSize.eNormal)
			{
				iGetSize = FishSize.eNormal;				
			}
		}
		else if(iLevel <= 5 )
		{
			if(iGetSize > FishSize.eBig)
			{
				iGetSize = FishSize.eBig;
			}
		}


		if(PlayerManager.shared.isReleasePostionEffectOn() )
		{
			// The integer roll is 0 to 99. If it is at or below the potion advantage the size
			// becomes eGiant; otherwise any size at or below eNormal is raised to eBig.
			if(UnityEngine.Random.Range(0, 100 ) <= PlayerManager.shared.fReleasePotionAdv_.fRealValue)
			{
				iGetSize = FishSize.eGiant;
			}
			else if( iGetSize <= FishSize.eNormal )
			{
				iGetSize = FishSize.eBig;	
			}	
			// Quest 9 then forces eBig, overriding even a giant roll from the potion.
			if(QuestManager.shared.isCurrQuest(9))
			{
				iGetSize = FishSize.eBig;
			}
		}


		// Quest 8 is checked after the potion, so it forces eNormal in every case.
		if(QuestManager.shared.isCurrQuest(8))
		{
			iGetSize = FishSize.eNormal;	
		}

		// The target override runs last and wins over all earlier rules. The name is built
		// zero-padded, so iTargetFish_ 7 gives "fish007", and only target sizes 0 to 4 apply.
		if(pFish.data.sName_ == "fish" + PlayerManager.shared.iTargetFish_.ToString("000") && PlayerManager.shared.iTargetSize_ >=0 && PlayerManager.shared.iTargetSize_ < 5   )
		{
			iGetSize = (FishSize)PlayerManager.shared.iTargetSize_;
		}

		pFish.setSize(iGetSize);
		return pFish;
	}

	public static GameObject GetFishPrefab(string sName)
	{
		// The path is "Fishset/p" followed by the name, so "fish010" loads "Fishset/pfish010"; a
		// fixed prefab is loaded when that fails.
		GameObject pObject_ = (GameObject)DataManager.GetResource("Fishset/p" + sName, typeof(GameObject));

		if(pObject_ == null)
		{
			Log.Print("failed to load Fish Prefab : " + sName);

			pObject_ = (GameObject)DataManager.GetResource("Fishset/pfish002", typeof(GameObject));
		}



		return pObject_;
	}

	/// <summary>
	/// The boss's relative level is added to the player's level, plus 1, 2 or 3 for eBig, eHuge or
	/// eGiant and nothing for other sizes: at player level 20 with relative -2 and eHuge, the
	/// result is 20.
	/// </summary>
	public static float GetBossFishLevel(BossFishSettings pBF, FishSize iSize)
	{
		int iLevel =  PlayerManager.shared.iLevel_.iRealValue;
		int iNewLevel = pBF.iRelativeLevel_ + iLevel;
		if(iSize == FishSize.eBig)
		{
			iNewLevel += 1;
		}
		else if(iSize == FishSize.eHuge)
		{
			iNewLevel += 2;
		}
		else if(iSize == FishSize.eGiant)
		{
			iNewLevel += 3;
		}
		return iNewLevel;
	}

	public static float GetHardDropRateBonus()
	{
		DateTime date = TimeManager.shared.getCurrDateTime();

		float bonusPercent = 0;

		// The first bonus in list order with a positive rate for the current date wins. Otherwise
		// the last entry's non-positive rate is returned, or 0 when the list is empty.
		foreach(BonusDate bonus in pDropRateBonuses_)
		{
			bonusPercent = bonus.getBonusRate(date);
			if(bonusPercent > 0)
			{
				return bonusPercent;
			}
		}
		return bonusPercent;
	}
}
