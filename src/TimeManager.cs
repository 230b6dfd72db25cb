/*
 * Keeps the game clock and the reset schedule. Initialize pairs DateTime.Now with the real-time
 * counter, and getCurrDateTime adds the real seconds elapsed since then, so every check below
 * reads time through that pair. After startTimeCheck, checkResetTime called each frame compares
 * the previous check time with today's daily reset and triggers PlayerManager's daily reset.
 * Static helpers find weekly and monthly reset moments and build display strings from GUIManager
 * texts.
 */
using UnityEngine;
using System;

public class TimeManager {
	public static TimeManager shared = null;
	
	public DateTime cStartUpTime_;
	public float fStartSeconds_ = 0f;
	
	public bool bTimeLoaded_ = false;
	
	public static DateTime tWeeklyResetTime_;	//Weekly Reset Time
	public static DateTime tMonthlyResetTime_;	//Monthly Reset Time
	public static DateTime tCompBaseTime_;		//Base time for competition time

	public int iRallyDate_;	//rally day count
	
	private TimeManager() {
		shared = this;
	}

	public static float deltaTime;
	
	private float fCheckTimer = 10.0f;
	private bool bWillCheckTime_ = false;
	
	public static int iResetHour = 6;
	public static int iResetMin = 0;
	public static int iResetWeeklyHour = 12;
	public static int iResetWeeklyMin = 0;
	public static DayOfWeek iResetDayOfWeek_ = DayOfWeek.Tuesday;
	public static int iResetDayOfMonth_ = 1;
	public DateTime pPrevDT_;
	
	public static void Initialize() {
		if(shared == null) {
			shared = new TimeManager();
		}
		// initServerTime must come first, because it sets cStartUpTime_ and fStartSeconds_, which
		// the rally-day count below reads through getCurrDateTime.
		shared.initServerTime();

		tCompBaseTime_ = new DateTime(2013, 1, 1, 6, 0, 0);
		// Today's rally day, counted as GetCompTime reads it (day 1 = the base date).
		shared.iRallyDate_ = (int)(shared.getCurrDateTime() - tCompBaseTime_).TotalDays + 1;
	}
	
	public static string GetCompTime(int i)
	{
		// The "u" format gives yyyy-MM-dd HH:mm:ssZ, so characters 5 to 9 are MM-dd; i = 1 yields
		// the month and day of tCompBaseTime_, and i = 2 the next day.
		return tCompBaseTime_.AddDays(i-1).ToString("u", System.Globalization.DateTimeFormatInfo.CurrentInfo).Substring(5, 5);
	}

	//Restart
	public static void ClearManager() {
		if(shared != null) {
			shared.clearManager();
		}
	}
	
	//Restart
	void clearManager()
	{
		// cStartUpTime_ stays, so until initServerTime runs again getCurrDateTime adds the whole
		// time since app start to it.
		bTimeLoaded_ = false;
		fStartSeconds_ = 0;
	}
	
	//Initialize the Server time
	private void initServerTime()
	{
		bTimeLoaded_ = true;
		updateServerTime(DateTime.Now, 1);
		LoadingManager.shared.setState(LoadingState.eInitSFX);
	}
	
	public void update() {
	}

	//Update Server time
	private void updateServerTime(DateTime pCurrTime, int iWeekCode)
	{
		cStartUpTime_ = pCurrTime;
		PlayerManager.shared.iWeekCode_ = iWeekCode;
		fStartSeconds_ = Time.realtimeSinceStartup;
	}
	
	//Parse time string (yyyyMMddHHmmss)
	public DateTime parseTime(string sTime)
	{
		// Expects at least 14 digits in yyyyMMddHHmmss order; a shorter string makes Substring
		// throw, and non-digits make int.Parse throw FormatException.
		int iYear = int.Parse (sTime.Substring (0, 4));
		int iMonth = int.Parse (sTime.Substring (4, 2));
		int iDay = int.Parse (sTime.Substring (6, 2));
		int iHour = int.Parse (sTime.Substring (8, 2));
		int iMin = int.Parse (sTime.Substring (10, 2));
		int iSec = int.Parse (sTime.Substring (12, 2));
		
		return new DateTime (iYear, iMonth, iDay, iHour, iMin, iSec);
	}
	
	public void startTimeCheck()
	{
		bWillCheckTime_ = true;
		pPrevDT_ = getCurrDateTime ();
	}
	
	public void checkResetTime()
	{
		if (!bWillCheckTime_) return;
		
		// Time.deltaTime is scaled, so the 10-second interval follows Time.timeScale, and nothing
		// happens until startTimeCheck sets the flag.
		fCheckTimer -= Time.deltaTime;
		if(fCheckTimer < 0f) {
			checkResetTimeNow(pPrevDT_);
		}
	}
	
	public void checkResetTimeNow(DateTime pPrev) {
		fCheckTimer = 10f;
		// The timer is re-armed first, and afterwards now is stored as the start of the next
		// window, so each crossing of the reset fires once.
		if (needToResetDailyDatas(pPrev)) {
			PlayerManager.shared.resetDailyDatas();
		}
		pPrevDT_ = getCurrDateTime ();
	}
	
	public void setPrevTime(DateTime pPrev) {
		fCheckTimer = 10f;
		pPrevDT_ = pPrev;
	}
	
	//Check if successfully Daily-Reset-Date-Time passed by
	public bool needToResetDailyDatas(DateTime pDT)
	{
		DateTime pCurrInTimeZone = getCurrDateTime();
		DateTime pClosest = new DateTime(pCurrInTimeZone.Year, pCurrInTimeZone.Month, pCurrInTimeZone.Day, iResetHour, iResetMin, 0);
		// True only if today's reset lies in [pDT, now). With reset 06:00, pDT 05:59:55 and now
		// 06:00:05 give true, and the next check from 06:00:05 gives false; a window from 23:00 to
		// 05:00 gives false.
		if(pDT <= pClosest && pClosest < pCurrInTimeZone) {
			return true;
		}
		return false;
	}

	//Check if successfully Weekly-Reset-Date-Time passed by
	public bool needToResetWeeklyDatas(DateTime pDT)
	{
		DateTime pCurrInTimeZone = getCurrDateTime();
		DateTime pClosest = GetWeeklyClosestDate(pCurrInTimeZone, iResetDayOfWeek_, iResetHour, iResetMin);
		if(pDT <= pClosest && pClosest < pCurrInTimeZone) {
			return true;
		}
		return false;
	}
	
	//Weekly Reset Time Setting
	public static void SetResetDayOfWeek(string sDayOfWeek)
	{
		iResetDayOfWeek_ = ParseDayOfWeek(sDayOfWeek);
	}
	
	//Parse Weekly-Reset-Day Type
	public static DayOfWeek ParseDayOfWeek(string sDayOfWeek)
	{
		if(sDayOfWeek == "sunday") return DayOfWeek.Sunday;
		else if(sDayOfWeek == "monday") return DayOfWeek.Monday;
		else if(sDayOfWeek == "tuesday") return DayOfWeek.Tuesday;
		else if(sDayOfWeek == "wednesday") return DayOfWeek.Wednesday;
		else if(sDayOfWeek == "thursday" || sDayOfWeek == "thusday") return DayOfWeek.Thursday;
		else if(sDayOfWeek == "friday") return DayOfWeek.Friday;
		else if(sDayOfWeek == "saturday") return DayOfWeek.Saturday;
		
		// An unknown name returns Tuesday and also writes Tuesday into iResetDayOfWeek_.
		return (iResetDayOfWeek_ = DayOfWeek.Tuesday);
	}
	
	//Get Reset-Time of This Week
	public static DateTime GetWeeklyClosestDate(DateTime pDT, DayOfWeek iDay, int iHour, int iMin)
	{
		// d counts days back to the most recent iDay, 0 to 6: Thursday (4) with Tuesday (2) gives
		// d = 2; on Tuesday itself d = 0, which is today's reset time even if it is still ahead.
		int d = ((int)pDT.DayOfWeek - (int)iDay);
		if(d < 0) d += 7;
		DateTime pRet = pDT.AddDays(-1 * d).Date;
		return new DateTime(pRet.Year, pRet.Month, pRet.Day, iHour, iMin, 0);
	}
	
	//Get Reset-Time of This Month
	public static DateTime GetMonthlyClosestDate(DateTime pDT, int iDay, int iHour, int iMin)
	{
		// Steps to day 1, then one month on, then one day back, so for any day of a 31-day month
		// it lands on day 31, returned at midnight.
		DateTime pRet = pDT.AddDays(1 - pDT.Day).AddMonths(1).AddDays(-1);
		return new DateTime(pRet.Year, pRet.Month, pRet.Day, 0, 0, 0);
	}
	
	//Get Reset-Time of Next Week
	public static DateTime GetNextWeeklyClosestDate(DateTime pDT, DayOfWeek iDay, int iHour, int iMin)
	{
		int d = ((int)pDT.DayOfWeek - (int)iDay);
		if(d < 0) d += 7;
		// Steps forward 7 - d days: Thursday with iDay Tuesday gives 5 days ahead, and on Tuesday
		// itself 7 days ahead.
		DateTime pRet = pDT.AddDays(7 - d).Date;
		return new DateTime(pRet.Year, pRet.Month, pRet.Day, iHour, iMin, 0);
	}
	
	public static string GetResetTimeSpan(RankingPeriod iPeriod = RankingPeriod.eWeekly)
	{
		if (iPeriod == RankingPeriod.eWeekly) {
			TimeSpan dateDiff = tWeeklyResetTime_.Subtract (shared.getCurrDateTime ().AddDays (-7));
			// 10080 minutes is one week. With the reset 2 days ahead the first difference is 9
			// days, so reset minus now (2 days) is used; with the reset 1 day past, 6 days is
			// shown.
			if (dateDiff.TotalMinutes >= 10080) {
				dateDiff = tWeeklyResetTime_.Subtract (shared.getCurrDateTime ().AddDays (0));
			}
			return dateDiff.Days + GUIManager.GetText ("day") + " " + dateDiff.Hours.ToString ("00") + GUIManager.GetText ("hour") + " " + dateDiff.Minutes.ToString ("00") + GUIManager.GetText ("minute");
		} else if (iPeriod == RankingPeriod.eMonthly) {
			TimeSpan dateDiff = tMonthlyResetTime_.Subtract (shared.getCurrDateTime ());
			return dateDiff.Days + GUIManager.GetText ("day") + " " + dateDiff.Hours.ToString ("00") + GUIManager.GetText ("hour") + " " + dateDiff.Minutes.ToString ("00") + GUIManager.GetText ("minute");
		}
		return null;
	}
	
	public int getRemainedSecondsWeekly(DayOfWeek iDay, int iHour, int iMin)
	{
		DateTime pCurrTime = shared.getCurrDateTime ();
		TimeSpan pSpan = GetNextWeeklyClosestDate (pCurrTime, iDay, iHour, iMin).Subtract(pCurrTime);
		// On the reset day before the reset time, the next-week date is a week past today's reset.
		if(pSpan.TotalDays > 7) pSpan = pSpan.Subtract(TimeSpan.FromDays(7));
		return (int)pSpan.TotalSeconds;
	}
	
	public int getRemainedSecondsDaily(int iHour, int iMin)
	{
		DateTime pCurrTime = shared.getCurrDateTime ();
		DateTime pClosest = new DateTime(pCurrTime.Year, pCurrTime.Month, pCurrTime.Day, iHour, iMin, 0);
		if(pClosest <= pCurrTime) {
			// A reset at or before now moves to tomorrow, so at 07:00 with reset 06:00 the result
			// is 82800 seconds.
			pClosest = pClosest.AddDays(1);
		}
		return (int)pClosest.Subtract (pCurrTime).TotalSeconds;
	}
	
	//Get Current time
	public DateTime getCurrDateTime()
	{
		return cStartUpTime_.Add(TimeSpan.FromSeconds(Time.realtimeSinceStartup - fStartSeconds_));
	}
	
	public float getSecondsPassed()
	{
		return Time.realtimeSinceStartup - fStartSeconds_;
	}

	public float getTimeSpanFromTime(string sTime) 
	{
		// Empty text, "0" or the getNoneTime string return float.MaxValue; other text must match
		// yyyyMMddHHmmss or ParseExact throws FormatException.
		if(string.IsNullOrEmpty(sTime) || sTime == getNoneTime() || sTime == "0") return float.MaxValue;
		
		return getTimeSpanFromTime(DateTime.ParseExact (sTime, "yyyyMMddHHmmss", null));
	}
	
	public float getTimeSpanFromTime(DateTime pTime) {
		return (float)(getCurrDateTime() - pTime).TotalSeconds;
	}
	
	public string getCurrTimeString()
	{
		return getCurrDateTime().ToString("yyyyMMddHHmmss");
	}
	
	public string getNoneTime()
	{
		return "20110101000000";
	}

	public string getRemainedTimeToString(DateTime pTime)
	{
		DateTime pCurrTime = getCurrDateTime();
		float fPassedTime = (float)pTime.Subtract(pCurrTime).TotalSeconds;
		if(fPassedTime > 0) {
			return getTimeToString((float)(pTime.Subtract(pCurrTime).TotalSeconds));
		} else {
			return GUIManager.GetText("text_item_fired");
		}
	}
	
	public string getTimeToString(float fTime)
	{
		int t = (int)fTime;
		
		//Under 1 minute: seconds
		if(t < 60) {
			return t + GUIManager.GetText("time_sec");
		} else {
		//60 seconds or more: minutes and up
			int m = t/60; //分
			int h = m/60; //時
			int d = h/24; //日
			
			m -= h*60;
			h -= d*24;
			
			string sRet = string.Empty;
			
			if(d > 0) {
				if(d > 0) sRet = sRet + d.ToString() + GUIManager.GetText("time_day") + " ";
				if(h > 0) sRet = sRet + h.ToString() + GUIManager.GetText("time_hour") + " ";
			}
			else {
				if(h > 0) sRet = sRet + h.ToString() + GUIManager.GetText("time_hour") + " ";
				if(m > 0) sRet = sRet + m.ToString() + GUIManager.GetText("time_minute");
			}
			
			return sRet;
		}
	}
}
