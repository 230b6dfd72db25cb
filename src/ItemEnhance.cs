/*
 * Holds enchant tables read from XML and checks and applies the enchanting of a gear. Each
 * EnchantData covers one item grade, gear level range and enchant level range, with one
 * EnchantDetailData per enchant level giving the stat bonus, success rate, instant cost and
 * materials. Enchant finds the matching table for a gear, after swapping its grade through any
 * EnchantGradeReplacement. It then checks eligibility, gold and materials in that order before
 * queueing the materials for removal.
 */
using System.Collections.Generic;
using System.Xml;


public class EnchantData
{
	public ItemGrade							iGrade_;
	public int									iMinGearLevel_;
	public int									iMaxGearLevel_;

	public int									iMinReinLevel;
	public int									iMaxReinLevel;

	/// <summary>
	/// Keyed by the float enchant level; a duplicate level in the XML makes Dictionary.Add throw.
	/// </summary>
	public Dictionary<float, EnchantDetailData>	pDetail_ = new Dictionary<float, EnchantDetailData>();

	public EnchantData()
	{
	}

	public void init( XmlNode pNode)
	{
		iGrade_			= ItemData.ParseItemGrade(XMLManager.sGetAttribute(pNode, "grade"));
		iMinGearLevel_	= XMLManager.iGetAttribute(pNode, "minlevel");
		iMaxGearLevel_	= XMLManager.iGetAttribute(pNode, "maxlevel");
		iMinReinLevel	= XMLManager.iGetAttribute(pNode, "minenchant");
		iMaxReinLevel	= XMLManager.iGetAttribute(pNode, "maxenchant");
		
		foreach(XmlNode pDetailNode in pNode)
		{
			EnchantDetailData pDetailData = new EnchantDetailData();
			pDetailData.init(pDetailNode);
			pDetail_.Add(pDetailData.fEnchantedLevel_, pDetailData);
		}
	}

	public bool hasNextELevel(float fEnchantedLevel)
	{
		// A next level exists only if an entry sits exactly one above the current key.
		if ( pDetail_.ContainsKey(fEnchantedLevel+1) )
			return true;

		return false;
	}

	public bool hasPrevELevel(float fEnchantedLevel)
	{
		if(pDetail_.ContainsKey(fEnchantedLevel-1))
			return true;
		return false;
	}

	public float getNextStatFromGear(Gear pGear)
	{
		// Returns -1 when no higher entry exists; otherwise the bonus is the next level's stat
		// plus the gear's awakened level.
		if ( !hasNextELevel(pGear.fEnchantedLevel_.fRealValue))
		{
			Log.Print("this gear can't be enchanted");
			return -1;
		}
		return this.pDetail_[pGear.fEnchantedLevel_.fRealValue + 1].fStatToAdd_ + pGear.getAwakenedLevel();
	}

	public float getPrevStatFromStat(Gear pGear)
	{
		if ( !hasPrevELevel(pGear.fEnchantedLevel_.fRealValue) )
		{
			Log.Print("this gear hasn't be enchanted");
			return -1;
		}
		return this.pDetail_[pGear.fEnchantedLevel_.fRealValue-1].fStatToAdd_ + pGear.getAwakenedLevel();
	}

	public float getStatFromELevel( Gear pGear, float fELevel )
	{
		return pDetail_[fELevel].fStatToAdd_ + pGear.getAwakenedLevel();
	}
	public float getStatFromGear(Gear pGear)
	{
		return pDetail_[pGear.fEnchantedLevel_.fRealValue].fStatToAdd_ + pGear.getAwakenedLevel();
	}
}

public class EnchantDetailData
{
	public int						iID_;
	public float					fEnchantedLevel_;
	public float					fStatToAdd_;

	public PFloat					fRateSuc_;
	public PInt						iCoinCost_;
	public PInt						iInstantCost_;

	public List<Item>				pMaterials_ = new List<Item>();
	
	public EnchantDetailData() 
	{
	}

	public void init(XmlNode pNode)
	{
		iID_				= XMLManager.iGetAttribute(pNode, "id");
		fEnchantedLevel_	= XMLManager.fGetAttribute(pNode, "enchantlevel");
		fStatToAdd_			= XMLManager.fGetAttribute(pNode, "leveltoadd");
		
		fRateSuc_				= new PFloat("enchant_rate", 0.0f, false);
		// Coin cost is not read from the XML; it stays zero here, and getCoinCost computes the
		// price instead.
		iCoinCost_				= new PInt("enchant_coin_cost", 0, false);
		iInstantCost_			= new PInt("enchant_instant_cost", 0, false);
		
		// random count refresh
		fRateSuc_.randRefreshCount();
		iCoinCost_.randRefreshCount();
		iInstantCost_.randRefreshCount();
		
		fRateSuc_.setValue(XMLManager.fGetAttribute(pNode, "ratesuc"));
		iInstantCost_.setValue(XMLManager.iGetAttribute(pNode, "instantcost"));
		
		initMaterials(pNode["Materials"]);
	}

	public int getCoinCost( int iMinLevel )
	{
		// The cost grows by 10 percent per gear level above 1, plus 22 per level, then is
		// multiplied by the enchant level plus one and rounded up; a level 1 gear at enchant level
		// 2 costs 100 × 3 = 300.
		float fWantedBraveFactor = UnityEngine.Mathf.Pow(1.1f
		                          , (float) ( iMinLevel - 1 ));
		float fBaseCost = 100f * fWantedBraveFactor;
		
		float fPlusCost = 22 * ( iMinLevel - 1 );
		
		int iReturnValue = UnityEngine.Mathf.CeilToInt( ( fBaseCost + fPlusCost ) * ( fEnchantedLevel_ + 1 ));
		return iReturnValue;
	}

	public void initMaterials(XmlNode pNode)
	{
		pMaterials_.Clear ();
		// A missing Materials node leaves the list empty, so the enchant needs no materials.
		if ( pNode != null )
		{
			foreach(XmlNode pM in pNode)
			{
				Item pItem = Item.InitItemWithName(XMLManager.sGetAttribute(pM, "name"));
				pItem.iCount_.setValue(XMLManager.iGetAttribute(pM, "amount"));
				pMaterials_.Add (pItem);
			}
		}
	}
	
	public void loadMaterials()
	{
		foreach(Item pItem in pMaterials_)
		{
			pItem.data.loadInvenImg();
		}
	}
}

public class Enchant
{
	protected EnchantData				pEnchantData_ = null;
	private Gear						pGear_ = null;
	
	public void initFromGear(Gear pGear)
	{
		pGear_ = pGear;
		// Looks up the table for the gear's current enchant level; data stays null when none
		// matches.
		init( getEnchantData(pGear_) );
	}

	public void init(EnchantData pD)
	{
		this.data = pD;
	}

	public void enchant()
	{
		if ( data == null )
		{
			Log.Print("enchant data is not exist");
			return;
		}
		
		// Only queues each material with its required count and lets subtractItem remove them;
		// gold and the gear's level are not changed here.
		foreach(Item pI in getDetailData().pMaterials_)
		{
			PlayerManager.shared.addChangeList(pI, pI.iCount_.iRealValue);
		}
		
		PlayerManager.shared.subtractItem();
	}
	public bool canEnchant()
	{
		return canEnchant(pGear_);
	}
	public bool canEnchant(Gear pGear)
	{
		// The checks run in this order, and the first failure logs and returns false.
		if(!isEnchantableGear(pGear))
		{
			Log.Print("not enchantable gear");
			return false;
		}
		
		if(!hasEnoughMoney(pGear))
		{
			Log.Print("dont have money");
			return false;
		}
		if(!hasEnoughMaterials())
		{
			Log.Print("dont have material");
			return false;
		}
		return true;
	}
	
	public bool isEnchantableGear()
	{
		return isEnchantableGear(pGear_);
	}
	
	public bool isEnchantableGear(Gear pGear)
	{
		EnchantData dbgData;
		EnchantData pData;
		// The gear needs a table for both its current and its next enchant level, so a gear with
		// no table beyond its level is refused.
		dbgData = getEnchantData(pGear, 0);
		pData = getEnchantData(pGear, 1);
		
		if(dbgData == null || pData == null)
			return false;
		
		return true;
		
	}
	
	public bool hasEnoughMoney()
	{
		return hasEnoughMoney(pGear_);
	}
	
	public bool hasEnoughMoney(Gear pGear)
	{
		// The price comes from the detail entry for the gear's current level and its minimum
		// level, read from data set by initFromGear or init.
		if(PlayerManager.shared.iGold_.iRealValue
		   >= data.pDetail_[pGear.fEnchantedLevel_.fRealValue].getCoinCost(pGear.getMinLevel()) )
			return true;
		return false;
	}
	
	public bool hasEnoughMaterials()
	{
		foreach(Item pI in getDetailData().pMaterials_)
		{
			if (PlayerManager.shared.getItemCountByName (pI.data.sName_) < pI.iCount_.iRealValue)
				return false;
		}
		
		return true;
	}
	
	public EnchantData getEnchantData(Gear pGear, int fAddLev=0)
	{
		ItemGrade eItemGrade = pGear.data.iGrade_;
		
		// Only one replacement step is applied; the replaced grade is not looked up again.
		if(DataManager.shared.pEnchantGradeReplacementDatas_.ContainsKey(eItemGrade))
			eItemGrade = DataManager.shared.pEnchantGradeReplacementDatas_[eItemGrade].iToGrade_;
		
		int iMinLevel = pGear.data.iMinLevel_;
		
		EnchantData pReturnValue = new EnchantData();
		foreach(EnchantData pData in DataManager.shared.pEnchantDatas_)
		{
			if ( pData.iGrade_ != eItemGrade)
				continue;
			
			if ( pData.iMinGearLevel_ > pGear.data.iMinLevel_ ||
			    pData.iMaxGearLevel_ < pGear.data.iMinLevel_ )
				continue;
			
			// Returns the first table in list order whose grade, gear level range and enchant
			// level range all fit the gear's level plus fAddLev; if none fits, returns null.
			if ( pData.iMinReinLevel <= pGear.fEnchantedLevel_.fRealValue +fAddLev &&
			    pData.iMaxReinLevel >= pGear.fEnchantedLevel_.fRealValue + fAddLev)
			{
				pReturnValue = pData;
				return pReturnValue; // gear has one enchant data
			}
		}
		
		Log.Print("enchant data is not exist : "
		          + pGear.data.sName_
		          + " "
		          + iMinLevel
		          + " "
		          + eItemGrade.ToString()
		          );
		return null;
	}
	
	public EnchantData data
	{
		get { return pEnchantData_; }
		set { pEnchantData_ = value; }
	}
	
	public EnchantDetailData getDetailData()
	{
		return getDetailData(pGear_);
	}
	
	public EnchantDetailData getPrevDetailData()
	{
		return getDetailData(pGear_, -1);
	}
	
	public EnchantDetailData getDetailData(Gear pGear, int fAddLev=0)
	{
		if ( data.pDetail_.ContainsKey(pGear.fEnchantedLevel_.fRealValue+fAddLev) )
			return data.pDetail_[pGear.fEnchantedLevel_.fRealValue+fAddLev];

		// A missing level falls back to the entry for level 0.
		Log.Print("wrong gear to enchant");
		return data.pDetail_[0];
	}
}

public class EnchantGradeReplacement
{
	public int iID_;
	public ItemGrade iFromGrade_;
	public ItemGrade iToGrade_;

	public EnchantGradeReplacement()
	{
	}

	public void init(XmlNode pNode)
	{
		iID_ = XMLManager.iGetAttribute(pNode, "id");
		iFromGrade_ = ItemData.ParseItemGrade(XMLManager.sGetAttribute(pNode, "from"));
		iToGrade_ = ItemData.ParseItemGrade(XMLManager.sGetAttribute(pNode, "to"));
	}
}
