using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Lobby world map: the maps (CPMW_FISH maps) keyed by area kind, and the route dots that run up to
/// the player's progress.
/// </summary>
public class MapManager
{
	public static Dictionary<AreaKind, MapData>		pMapDatas_ = new Dictionary<AreaKind, MapData>();
	public static List<Route>						pRoutes_ = new List<Route>();
	public static MapData							pCurrMap_ = null;
	public static int								iRouteOn_ = 0;		// the highlighted dot
	public static int								iRouteLimit_ = 0;	// the last dot reached

	public static void ParseMapDatas(XmlDocument pDoc)
	{
		pMapDatas_.Clear();
		pRoutes_.Clear();
		pCurrMap_ = null;

		foreach(XmlNode pNode in pDoc["J9CPMW_FISH"]["maps"])
		{
			MapData pData = new MapData();
			pData.init(pNode);
			pMapDatas_.Add(pData.iKind_, pData);

			if(pCurrMap_ == null || pData.iMapID_ == 1)
				pCurrMap_ = pData;

			// the route dots leading to this map
			if(pNode["routes"] != null)
			{
				foreach(XmlNode pRouteNode in pNode["routes"])
				{
					Route pRoute = new Route();
					pRoute.init(pRouteNode);
					pRoutes_.Add(pRoute);
				}
			}
		}
	}

	public static void SetMap(MapData pMap)
	{
		pCurrMap_ = pMap;
	}

	public static void SetMap(AreaKind iKind)
	{
		SetMap(pMapDatas_[iKind]);
	}

	/// <summary>
	/// Opens the maps the player's level allows and finds the last route dot reached.
	/// </summary>
	public static void CalcRootLimit()
	{
		int iLevel = PlayerManager.shared.iLevel_.iRealValue;

		foreach(MapData pMD in pMapDatas_.Values)
			pMD.bOpened_ = pMD.bOpen_ && iLevel >= pMD.iMinLevel_;

		iRouteLimit_ = 0;
		foreach(Route pRoute in pRoutes_)
		{
			if(pRoute.iLevel_ <= iLevel && pRoute.iSeq_ > iRouteLimit_)
				iRouteLimit_ = pRoute.iSeq_;
		}
		iRouteOn_ = 0;
	}

	/// <summary>
	/// Counts the open quests of each map's (normal-level) areas.
	/// </summary>
	public static void UpdateQuestCount()
	{
		foreach(MapData pMD in pMapDatas_.Values)
			pMD.iQuestCount_ = 0;

		foreach(AreaData pAD in AreaManager.pAreaDatas_.Values)
		{
			if(pAD.iAreaLevel_ == AreaLevel.eHard || !pMapDatas_.ContainsKey(pAD.iKind_))
				continue;

			pAD.updateQuestCount();
			pMapDatas_[pAD.iKind_].iQuestCount_ += pAD.iQuestCount_;
		}
	}

	/// <summary>
	/// Moves the highlight one dot along the route, back to the first after the last reached.
	/// </summary>
	public static void updateRoute()
	{
		if(iRouteLimit_ <= 0) return;
		iRouteOn_ = iRouteOn_ % iRouteLimit_ + 1;
	}
}
