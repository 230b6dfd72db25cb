/*
 * Fishing-rod gear instance holding three protected stats (casting power, attack and counter
 * attack), each derived from the gear level by RodData's static formulas. init stores the RodData,
 * runs the base setup, then calls adjustEnchant, which rebuilds the stats from the level. The atk
 * and counterAtk properties add PlayerManager's player-wide bonuses, while castingPower and
 * criticalRate come straight from the rod. drawInfo lays out the item panel row by row and returns
 * the y just below it. It compares this rod against an awaken or enchant preview, against the
 * equipped rod, or against zeros.
 */
using UnityEngine;

public class Rod : Gear 
{
	/// <summary>
	/// The stat holders start at 0 and carry real values only after init has run adjustEnchant.
	/// </summary>
	public PFloat rodAtk = new PFloat("atk", 0f, false);
	public PFloat rodCounterAtk = new PFloat("counteratk", 0f, false);
	public PFloat rodCastingPower = new PFloat("castingpower", 0f, false);// 강화 됨 .
	
	public RodData data{get{return (RodData)pContentData_;}set{pContentData_=value;}}

	/// <summary>
	/// The data is stored before base.init so that the base setup and later property reads see this
	/// rod's RodData.
	/// </summary>
	public void init(RodData pData)
	{
		data = pData;
		base.init();
                adjustEnchant();
	}
		
	/// <summary>
	/// Only atk and counterAtk include the shared player bonuses; drawInfo compares the raw per-rod
	/// holders instead.
	/// </summary>
	public float atk{get{return rodAtk.fRealValue + PlayerManager.shared.fAtkAdv_.fRealValue;}}
	public float counterAtk{get{return rodCounterAtk.fRealValue + PlayerManager.shared.fCounterAtkAdv_.fRealValue;}}
	
	public float castingPower{get{return rodCastingPower.fRealValue;}}
	
	public float criticalRate { get { return data.fCritical_.fRealValue; } }
	 
	/// <summary>
	/// The base step runs first, then all three stats are rebuilt from fLevel_ and randRefreshCount
	/// is called on each. For example, level 21 gives attack 100, counter attack 49 and casting
	/// power 38.
	/// </summary>
	public override void adjustEnchant()
	{
		base.adjustEnchant();
		rodAtk.setValue(RodData.GetAtk(fLevel_));
		rodCounterAtk.setValue(RodData.GetCounteratk(fLevel_));
		rodCastingPower.setValue(RodData.GetCastingPower(fLevel_));

                rodAtk.randRefreshCount();
                rodCounterAtk.randRefreshCount();
                rodCastingPower.randRefreshCount();
	}
	        

	public override float drawInfo(GUIStyle pTitle, GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, Vector3 vOffset, float fELevelBonus = -1.0f, float fALevelBonus = -1.0f)
	{
		// Only the plain view, with both bonuses left at their negative default, draws the set
		// block and the item-info title.
		if(fELevelBonus < 0.0f && fALevelBonus < 0.0f)
		{
			if(data.isSet())
			{
				// drawSetInfo returns a y one row step below its last row, so that step is taken
				// back and the section gap vOffset.z is added. Throughout, vOffset.x is the gap
				// after a title and vOffset.y is the row step.
				rLine.y = data.pSetData_.drawSetInfo(pTitle, pStat, pValue, rLine, vOffset);
				rLine.y +=( -vOffset.y + vOffset.z);
			
			}
			UIScene.LabelShadow(rLine, GUIManager.GetText("text_iteminfo"), pTitle);
			rLine.y += vOffset.x;
		}
		
		float fCast = 0.0f;
		float fAtk = 0.0f;
		float fCtrAtk = 0.0f;
		float fCri = 0.0f;
		#region 강화레벨 확인
		// Awaken preview is checked first, so it wins when both bonuses are given.
		if(fALevelBonus >= 0.0f) 
		{			
			AwakenData pAwakenData = pAwaken_.getNextStepData();
			// The preview level is the enchant-derived level plus how much more the next awaken
			// step adds than the current one. For example, 20 with a next step of 5 against a
			// current 3 gives 22, and GetAtk(22) is 112.2.
			float fLevelNext = pEnchant_.data.getStatFromELevel(this, fELevelBonus);
			if(pAwakenData != null)
				fLevelNext += (float)(pAwakenData.iStatToAdd_.iRealValue - pAwaken_.data.iStatToAdd_.iRealValue);
			fCast = RodData.GetCastingPower(fLevelNext);
			fAtk = RodData.GetAtk(fLevelNext);
			fCtrAtk = RodData.GetCounteratk(fLevelNext);
			fCri = data.getCriticalRate();
			
			data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_rod_cast"), fCast, rodCastingPower.fViewValue, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			rLine.y+=vOffset.y;
			data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_rod_atk"), fAtk, rodAtk.fViewValue, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			rLine.y+=vOffset.y;
			data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_rod_ctr"), fCtrAtk, rodCounterAtk.fViewValue, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			rLine.y+=vOffset.y;		
                        // The critical row appears only when either rate is positive, but the line
                        // advances anyway, so the panel height does not change.
                        if(fCri > 0.0f || criticalRate > 0.0f)
			{
				data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_critical"), fCri, criticalRate, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			}
			rLine.y+=vOffset.y;
		}
		else if(fELevelBonus >= 0.0f)
		{
			// In enchant preview the rate starts from the equipped rod's, or 0 if none is
			// equipped. It is replaced by this rod's rate only for enchantable gear.
			if(!Ex.IsContentNull(PlayerManager.shared.pRod_))
			{
				fCri = PlayerManager.shared.pRod_.data.getCriticalRate();
			}
			else
			{
				fCri = 0.0f;
			}
			
			if(pEnchant_.isEnchantableGear())
			{
				float fEnchantedLevelStat = 0.0f;
				fEnchantedLevelStat = pEnchant_.data.getStatFromELevel(this, fELevelBonus);
				
				fCast = RodData.GetCastingPower(fEnchantedLevelStat);
				fAtk = RodData.GetAtk(fEnchantedLevelStat);
				fCtrAtk = RodData.GetCounteratk(fEnchantedLevelStat);
				fCri = data.getCriticalRate();
				
				data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_rod_cast"), fCast, rodCastingPower.fViewValue, pStat, pValue, pDiff, rLine, false, "###,##0.#");
				rLine.y+=vOffset.y;
				data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_rod_atk"), fAtk, rodAtk.fViewValue, pStat, pValue, pDiff, rLine, false, "###,##0.#");
				rLine.y+=vOffset.y;
				data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_rod_ctr"), fCtrAtk, rodCounterAtk.fViewValue, pStat, pValue, pDiff, rLine, false, "###,##0.#");
				rLine.y+=vOffset.y;		
                                if(fCri > 0.0f || criticalRate > 0.0f)
				{
					data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_critical"), fCri, criticalRate, pStat, pValue, pDiff, rLine, false, "###,##0.#");
				}
				rLine.y+=vOffset.y;
			}
			else
			{
				// Gear that cannot be enchanted shows each current value against itself, so no
				// change is shown. Its critical row uses the equipped rod's rate.
				data.drawDataValueCompare(GUIManager.GetText("text_shop_rod_cast"), rodCastingPower.fViewValue, rodCastingPower.fViewValue, pStat, pValue, pDiff, rLine, false, "###,##0.#");
				rLine.y+=vOffset.y;
				data.drawDataValueCompare(GUIManager.GetText("text_shop_rod_atk"), rodAtk.fViewValue, rodAtk.fViewValue, pStat, pValue, pDiff, rLine, false, "###,##0.#");
				rLine.y+=vOffset.y;
				data.drawDataValueCompare(GUIManager.GetText("text_shop_rod_ctr"), rodCounterAtk.fViewValue, rodCounterAtk.fViewValue, pStat, pValue, pDiff, rLine, false, "###,##0.#");
				rLine.y+=vOffset.y;		
                                if(fCri > 0.0f || criticalRate > 0.0f)
				{
					data.drawDataValueCompare(GUIManager.GetText("text_shop_critical"), fCri, fCri, pStat, pValue, pDiff, rLine, false, "###,##0.#");
				}
				rLine.y+=vOffset.y;
			}
		}
		#endregion
		#region 장착하지 않은 아이템 default 값
		else if(!Ex.IsContentNull(PlayerManager.shared.pRod_))
		{
			fCast = PlayerManager.shared.pRod_.rodCastingPower.fViewValue;
			
			fAtk = PlayerManager.shared.pRod_.rodAtk.fViewValue;
		
			fCtrAtk = PlayerManager.shared.pRod_.rodCounterAtk.fViewValue;
			
			fCri = PlayerManager.shared.pRod_.criticalRate;
			
			data.drawDataValueCompare(GUIManager.GetText("text_shop_rod_cast"), rodCastingPower.fViewValue, fCast, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			rLine.y+=vOffset.y;
			data.drawDataValueCompare(GUIManager.GetText("text_shop_rod_atk"), rodAtk.fViewValue, fAtk, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			rLine.y+=vOffset.y;
			data.drawDataValueCompare(GUIManager.GetText("text_shop_rod_ctr"), rodCounterAtk.fViewValue, fCtrAtk, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			rLine.y+=vOffset.y;		
			if(fCri > 0.0f || criticalRate > 0.0f)
			{
				data.drawDataValueCompare(GUIManager.GetText("text_shop_critical"), criticalRate, fCri, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			}
			rLine.y+=vOffset.y;
		}
        else
		{
			// With no rod equipped, every stat is compared with 0.
			fCast = 0.0f;
			fAtk = 0.0f;
			fCtrAtk = 0.0f;
			fCri = 0.0f;
			
			data.drawDataValueCompare(GUIManager.GetText("text_shop_rod_cast"), rodCastingPower.fViewValue, fCast, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			rLine.y+=vOffset.y;
			data.drawDataValueCompare(GUIManager.GetText("text_shop_rod_atk"), rodAtk.fViewValue, fAtk, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			rLine.y+=vOffset.y;
			data.drawDataValueCompare(GUIManager.GetText("text_shop_rod_ctr"), rodCounterAtk.fViewValue, fCtrAtk, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			rLine.y+=vOffset.y;		
			if(fCri > 0.0f || criticalRate > 0.0f)
			{
				data.drawDataValueCompare(GUIManager.GetText("text_shop_critical"), criticalRate, fCri, pStat, pValue, pDiff, rLine, false, "###,##0.#");
			}
			rLine.y+=vOffset.y;
		}
		#endregion	
		
		return rLine.y;
	}
}
