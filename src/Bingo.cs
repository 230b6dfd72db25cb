/*
 * Tracks a repeating cycle of iMaxDays_ attendance slots. init restores the start date and
 * per-slot check flags from saved strings, works out today's slot from the days elapsed, and
 * restarts the cycle at today's midnight when that slot is out of range. dailyCheck marks a slot
 * and saves through PlayerManager. Claimed rewards are counted in the da_reward_count stat, and
 * per-day rewards load from XML separately for each gender.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

[Serializable]
public class DailyAttendance
{
	#region variable. 

	public DateTime pStartDate_;
	public DateTime pToday_;
	public int iSpanDays_ = 0;
	public bool[] pDayCheck_ = null;
	public bool[] pDayRewardAvailable_ = null;
	public int iCurDayIndex_ = 0;
	/// <summary>
	/// Static, so every instance shares it; parseRewards overwrites it from the days attribute, but
	/// existing arrays keep their size until initArray runs again.
	/// </summary>
	public static int iMaxDays_ = 7;
	public static int iMax2NDRewards_ = 2;
	
	public Dictionary<int, DailyAttendanceReward> pDicRowRewardMan_ = new Dictionary<int, DailyAttendanceReward>();
	public Dictionary<int, DailyAttendanceReward> pDicRowRewardWoman_ = new Dictionary<int, DailyAttendanceReward>();
	public Dictionary<int, DailyAttendanceReward> pDicRowReward_ = new Dictionary<int, DailyAttendanceReward>();
	#endregion

	public DailyAttendance()
	{
		initArray();
	}
	
	public void parseRewards( XmlNode pBingo)
	{
		iMaxDays_ = XMLManager.iGetAttribute(pBingo, "days");

		foreach(XmlNode pNode in pBingo["bingorewards_man"])
		{
			DailyAttendanceReward pReward = new DailyAttendanceReward(pNode);
			// Rewards are keyed by their day attribute; a later node repeating a day is skipped,
			// so the first one in the XML wins.
			if ( pDicRowRewardMan_.ContainsKey (pReward.iDay_))
			{
				continue;
			}
			pDicRowRewardMan_.Add (pReward.iDay_, pReward);
		}
		foreach(XmlNode pNode in pBingo["bingorewards_woman"])
		{
			DailyAttendanceReward pReward = new DailyAttendanceReward(pNode);
			if ( pDicRowRewardWoman_.ContainsKey (pReward.iDay_))
			{
				continue;
			}
			pDicRowRewardWoman_.Add (pReward.iDay_, pReward);
		}
	}
	
	// day count 
	public void init (string sStartDate, string sDayCheck)
	{
		// Runs only while PlayerManager's bIsGetBingoDate flag is clear; the flag is set before
		// any parsing, so later calls return at once.
		if (!PlayerManager.shared.bIsGetBingoDate)
		{
			PlayerManager.shared.bIsGetBingoDate = true;
		} else {
			return;
		}
		initArray ();
		
		pStartDate_ = System.DateTime.ParseExact(sStartDate, "yyyyMMddHHmmss", null);
		
		// e.g. 0,0,2,0,0,0,0 -> a day containing 2 is checked
		string[] Dates = sDayCheck.Split (',');
		for (int i = 0 ; i < Dates.Length ; i++)
		{
			// Any entry containing 2 counts as checked, so "0,2,0" checks only slot 1; the string
			// must not hold more entries than iMaxDays_.
			if (Dates [i].Contains("2"))
			{
				pDayCheck_ [i] = true;
			} else {
				pDayCheck_ [i] = false;
			}
		}
		
		initDayCountFactor ();
		
		checkDayReward ();
		
		if (PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong)
		{
			pDicRowReward_ = pDicRowRewardMan_;
		}
		else
		{
			pDicRowReward_ = pDicRowRewardWoman_;
		}
	}
	
	public void initDayCountFactor()
	{
		pToday_ = TimeManager.shared.getCurrDateTime();
		// TimeSpan.Days truncates, so a start three days and five hours back gives 3, and a start
		// under a day ahead gives 0.
		iSpanDays_ = (pToday_ - pStartDate_).Days;

			iCurDayIndex_ = iSpanDays_;
			// A slot at or past iMaxDays_, or a start more than a day in the future, restarts the
			// cycle.
			if (iCurDayIndex_ >= iMaxDays_ || iCurDayIndex_ < 0)
			{
				reset();
				iCurDayIndex_ = 0;
			}
	}

	private void initArray()
	{
		pDayCheck_ = new bool[iMaxDays_];
		pDayRewardAvailable_ = new bool[iMaxDays_];

		for (int i = 0 ; i < iMaxDays_ ; i ++)
		{
			pDayCheck_[i] = false;
		}
		
		for (int i = 0 ; i < iMaxDays_ ; i ++)
		{
			pDayRewardAvailable_[i] = false;
		}
	}
	
	public void reset()
	{
		if (TimeManager.shared != null)
		{
			pStartDate_ = TimeManager.shared.getCurrDateTime();
			// Strips the time of day so the cycle starts at today's midnight and the following
			// initDayCountFactor yields span 0 and slot 0.
			pStartDate_ = pStartDate_ - new TimeSpan(pStartDate_.Hour, pStartDate_.Minute, pStartDate_.Second);

			pToday_ = pStartDate_;
			initArray();
			initDayCountFactor();

			PlayerManager.shared.saveBingoInfo();
		}
	}
	
	public void dailyCheck(int i=-1)
	{		
		if(i==-1)
			i = iCurDayIndex_;
		Log.Print ("============ day check : " + i);
		pDayCheck_[i] = true;
		PlayerManager.shared.saveBingoInfo ();
		
		checkDayReward ();
	}

	public bool hasGotAllReward()
	{

		if (StatManager.shared.getStatValue("da_reward_count") >= iMaxDays_)
		{
			return true;
		}
		
		return false;
	}

	public bool hasGotReward(int iDayIndex)
	{
		if (StatManager.shared.getStatValue("da_reward_count") > iDayIndex)
			return true;
		
		return false;
	}
	
	public void getReward()
	{
		// The stat holds the number of claimed days, so claiming slot 2 sets it to 3, and
		// hasGotReward then reports true for slots 0 to 2.
		StatManager.shared.updateValue("da_reward_count", iCurDayIndex_ + 1, true);
	}
	
	public void updateToday()
	{
		pToday_ = TimeManager.shared.getCurrDateTime();
	}
	
	public void checkDayReward()
	{
		if(!pDayCheck_[iCurDayIndex_] && iSpanDays_ <= 6)
		{
			pDayRewardAvailable_[iCurDayIndex_] = true;
		}
	}

	public void release()
	{
		pDicRowRewardMan_.Clear();
		pDicRowRewardWoman_.Clear();
	}

	public string getAttendance()
	{
		string temp = string.Empty;
		for (int i = 0 ; i < pDayCheck_.Length; i ++)
		{
			if (!pDayCheck_[i])
			{
				temp = temp + "0,";
			}
			else
			{
				temp = temp + "2,";
			}
		}
		// Drops the trailing comma, so flags false, true, false give "0,2,0", the format init
		// parses.
		temp = temp.Remove(temp.Length-1);
		
		return temp;
	}

	public string getStartDate()
	{
		return pStartDate_.ToString("yyyyMMddHHmmss");
	}
}

public class DailyAttendanceReward
{
	public int 		iID_;
	public string	sName_;
	public int 		iDay_;
	public string	sColor_;
	public int 		iAmount_ = 1;

	public Item		pItem_ = null;
	
	public DailyAttendanceReward (XmlNode pNode)
	{
		this.iID_		= XMLManager.iGetAttribute(pNode, "id");
		this.iDay_		= XMLManager.iGetAttribute(pNode, "day");
		this.sName_		= XMLManager.sGetAttribute(pNode, "name");
		this.iAmount_	= XMLManager.iGetAttribute(pNode, "amount");
		this.sColor_	= XMLManager.sGetAttribute(pNode, "color");
	}

	public void load()
	{
		pItem_ = Item.InitItemWithName(sName_);

		if ( pItem_ != null )
			pItem_.data.loadInvenImg();
	}

	public void release()
	{
		if ( pItem_ != null )
			pItem_.data.releaseInvenImg();
	}
}
