/*
 * Gear set definition built from one XML node. It groups member item data by slot, reads eight
 * bonus stats into protected holders, and precomputes localized text for each positive bonus. The
 * constructor then links every member item back to the set, so DataManager's item tables must
 * already be loaded. drawSetInfo draws the member list, highlighting equipped pieces, then a
 * two-column bonus grid that turns white only when the complete set is worn.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public class SetData
{
	public string sSetName_;

	public PFloat atk;	//공격력
	public PFloat counter;	//반격력
	public PFloat windingSpeed;	//감기속도	
	public PFloat windingForce;	//감기힘	
	public PFloat time;	//시간	
	public PFloat bonusGold;	//보너스 골드
	public PFloat bonusExp;	//보너스 경험치
	public PFloat luck;		//행운

	//RoD,1]REEL,2]LINE,3]TOP,4]BOTTOM,5]HAT,6]SHOE,7]GLOVE
	public Dictionary<ContentTypeDepth3, List<ItemData>> pItems_ = new Dictionary<ContentTypeDepth3, List<ItemData>>();

	/// <summary>
	/// Maps each localized stat label to its formatted value. Only bonuses above zero get an entry,
	/// and two labels translating to the same text would make Add throw.
	/// </summary>
	Dictionary<string, string> pStatView_ = new Dictionary<string, string>();	// 출력되는 스탯 	<stat , value>


	public SetData(XmlNode pNode)
	{
		// All eight slot lists exist from the start, so lookups by slot never miss and empty slots
		// are skipped when drawing.
		pItems_.Add(ContentTypeDepth3.eRod, new List<ItemData>());
		pItems_.Add(ContentTypeDepth3.eReel, new List<ItemData>());
		pItems_.Add(ContentTypeDepth3.eLine, new List<ItemData>());
		pItems_.Add(ContentTypeDepth3.eTop, new List<ItemData>());
		pItems_.Add(ContentTypeDepth3.eBottom, new List<ItemData>());
		pItems_.Add(ContentTypeDepth3.eHat, new List<ItemData>());
		pItems_.Add(ContentTypeDepth3.eShoe, new List<ItemData>());
		pItems_.Add(ContentTypeDepth3.eGlove, new List<ItemData>());

		sSetName_ = XMLManager.sGetAttribute(pNode, "name", null);   

		
		string[] arrItems = XMLManager.sGetAttribute(pNode, "items", null).Split(',');
		for (int i = 0; i < arrItems.Length; i++)
		{
			// After spaces are stripped, the slot is chosen by the first keyword found, tested in
			// the order rod, reel, line, top, bottom, hat, shoe, glove. A name with none of these
			// keywords is ignored; a matched name must exist in its data table.
			string sItem = arrItems[i].Replace(" ", string.Empty);
			if (sItem.Contains("rod"))
				pItems_[ContentTypeDepth3.eRod].Add((ItemData)DataManager.shared.pRodDatas_[sItem]);
			else if (sItem.Contains("reel"))
				pItems_[ContentTypeDepth3.eReel].Add((ItemData)DataManager.shared.pReelDatas_[sItem]);
			else if (sItem.Contains("line"))
				pItems_[ContentTypeDepth3.eLine].Add((ItemData)DataManager.shared.pLineDatas_[sItem]);
			else if (sItem.Contains("top"))
				pItems_[ContentTypeDepth3.eTop].Add((ItemData)DataManager.shared.pTopDatas_[sItem]);
			else if (sItem.Contains("bottom"))
				pItems_[ContentTypeDepth3.eBottom].Add((ItemData)DataManager.shared.pBottomDatas_[sItem]);
			else if (sItem.Contains("hat"))
				pItems_[ContentTypeDepth3.eHat].Add((ItemData)DataManager.shared.pHatDatas_[sItem]);
			else if (sItem.Contains("shoe"))
				pItems_[ContentTypeDepth3.eShoe].Add((ItemData)DataManager.shared.pShoeDatas_[sItem]);
			else if (sItem.Contains("glove"))
				pItems_[ContentTypeDepth3.eGlove].Add((ItemData)DataManager.shared.pGloveDatas_[sItem]);
		}

		atk = new PFloat("atkhash", XMLManager.fGetAttribute(pNode, "atk", 0f), false);
		counter = new PFloat("counterhash", XMLManager.fGetAttribute(pNode, "counter", 0f), false);
		// windingSpeed reads the windingforce attribute and windingForce reads str, matching the
		// display keys used for them below.
		windingSpeed = new PFloat("windingspeedhash", XMLManager.fGetAttribute(pNode, "windingforce", 0f), false);
		windingForce = new PFloat("windingforcehash", XMLManager.fGetAttribute(pNode, "str", 0f), false);
		time = new PFloat("timehash", XMLManager.fGetAttribute(pNode, "time", 0f), false);
		bonusGold = new PFloat("bonusgoldhash", XMLManager.fGetAttribute(pNode, "bonusgold", 0f), false);
		bonusExp = new PFloat("bonusexphash", XMLManager.fGetAttribute(pNode, "bonusexp", 0f), false);
		luck = new PFloat("luckhash", XMLManager.fGetAttribute(pNode, "luck", 0f), false);
        atk.randRefreshCount();
        counter.randRefreshCount();
        windingSpeed.randRefreshCount();
        windingForce.randRefreshCount();
        time.randRefreshCount();
        bonusGold.randRefreshCount();
        bonusExp.randRefreshCount();
        luck.randRefreshCount();
		
		// Values are shown whole, grouped and with a plus sign, so 1234 shows as +1,234. Time adds
		// a seconds suffix, and gold, exp and luck add a percent sign.
		if(atk.fViewValue > 0f)
			pStatView_.Add(GUIManager.GetText("text_set_atk"), "+" + atk.ToString("###,##0"));
		if(counter.fViewValue > 0f)
			pStatView_.Add(GUIManager.GetText("text_set_counter"), "+" + counter.ToString("###,##0"));
		if(windingSpeed.fViewValue > 0f)
			pStatView_.Add(GUIManager.GetText("text_set_windingforce"), "+" + windingSpeed.ToString("###,##0"));
		if(windingForce.fViewValue > 0f)
			pStatView_.Add(GUIManager.GetText("text_set_str"), "+" + windingForce.ToString("###,##0"));
		if(time.fViewValue > 0f)
			pStatView_.Add(GUIManager.GetText("text_set_time"), "+" + time.ToString("###,##0")+GUIManager.GetText("time_second"));
		if(bonusGold.fViewValue > 0f)
			pStatView_.Add(GUIManager.GetText("text_set_bonusgold") , "+" + bonusGold.ToString("###,##0") + "%");
		if(bonusExp.fViewValue > 0f)
			pStatView_.Add(GUIManager.GetText("text_set_bonusexp"), "+" + bonusExp.ToString("###,##0")+"%");
		if(luck.fViewValue > 0f)
			pStatView_.Add(GUIManager.GetText("text_set_luck"), "+" + luck.ToString("###,##0")+"%");
		
		// This runs last so items link to a set whose name and stats are already filled.
		connectSetWithItemData();
	}
	
	public void connectSetWithItemData()
	{
		foreach(KeyValuePair<ContentTypeDepth3, List<ItemData>> pDepth3 in pItems_)
		{
			foreach(ItemData pItem in pDepth3.Value)
			{
				pItem.connectSetData(this);
			}
		}
	}


	/// <summary>
	/// Returns true only when all eight slot lists are empty.
	/// </summary>
	public bool isEmtpy()
	{
		foreach (List<ItemData> list in pItems_.Values)
		{
			if (list.Count > 0)
				return false;
		}
		return true;
	}


	#region 세트 정보를 그려 줌 
	public float drawSetInfo(GUIStyle pSetTitle, GUIStyle pSetStat, GUIStyle pSetValue, Rect rSetLine, Vector3 vSetOffsetY)
	{
		UIScene.LabelShadow(rSetLine, GUIManager.GetText(sSetName_), pSetTitle);
		rSetLine.y += vSetOffsetY.x;
				
		bool bStat = false;
		ItemData outItem = null;
		string color;
		string sItemName = string.Empty;
		
		//세트낚이름만
		foreach (KeyValuePair<ContentTypeDepth3, List<ItemData>> pDepth3 in pItems_)
		{
			// Each non-empty slot gets one row: its first equipped item, otherwise its first item.
			// The row is white if equipped and grey if not.
			if (pDepth3.Value.Count <= 0)
				continue;
			
			bStat = false;
			
			outItem = (ItemData)pDepth3.Value[0];
			//장착중이면
			foreach(ItemData pItem in pDepth3.Value)
			{
				if (PlayerManager.shared.isEquippedItemWithName(pItem.sName_, pDepth3.Key))
				{
					outItem = pItem;
					bStat = true;
					break;
				}
			}

			if(bStat)
				color = "<color=#ffffff>";
			else
				color = "<color=#696e75>";
			
			sItemName = color + " - " + GUIManager.GetText(outItem.sName_);

			// Items whose source is not eShop get a bracketed label, looked up under text_from_
			// followed by the source.
			if(outItem.sGetFrom_ != "eShop")
			{
				sItemName +=  " (" + GUIManager.GetText("text_from_" + outItem.sGetFrom_) + ")";
			}
			sItemName += "</color>";
			
			UIScene.LabelShadow(rSetLine, sItemName, pSetStat);
			rSetLine.y += vSetOffsetY.y;

		}
		// The last row step is taken back and replaced by the section gap vOffset.z.
		rSetLine.y -= vSetOffsetY.y;
		rSetLine.y += vSetOffsetY.z;
		#region 세트 정보
		UIScene.LabelShadow(rSetLine, GUIManager.GetText("text_set_adv"), pSetTitle);
		rSetLine.y += vSetOffsetY.x;

		//능력
		Rect rLeft = rSetLine;
		// Each column is 45% of the width, and the right column starts at the midpoint. Entries
		// alternate left then right, so three bonuses put two on the left.
		rLeft.width *= 0.45f;
		Rect rRight = rLeft;
		rRight.x += rSetLine.width * 0.5f;
				
		bool bLeft = true;
		string statcolor = "<color=#696e75>";

		if (PlayerManager.shared.equipCompleteSet(pItems_))
			statcolor = "<color=#ffffff>";

		foreach (KeyValuePair<string, string> pKV in pStatView_)
		{
			Rect rColumn = bLeft ? rLeft : rRight;
			UIScene.LabelShadow(rColumn, statcolor + pKV.Key + "</color>", pSetStat);
			UIScene.LabelShadow(rColumn, statcolor + pKV.Value + "</color>", pSetValue);
			if (bLeft)
				rLeft.y += vSetOffsetY.y;
			else
				rRight.y += vSetOffsetY.y;
			bLeft = !bLeft;
		}
		#endregion
		// The left column is never shorter than the right, so its y lies below the whole grid.
		return rLeft.y;
	}
	#endregion
}
