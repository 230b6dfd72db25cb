/*
 * Uncountable ship definition, shown by its plain localized name and described by the multi-line
 * text under ex_ plus its name.
 */
using UnityEngine;
using System.Xml;

public class ShipData : ItemData
{

	public ShipData():base(){}
	
	public override void init (XmlNode pNode)
	{
		base.init (pNode);
		iType2_ = ContentTypeDepth2.eShip;
		iType3_ = ContentTypeDepth3.eShip;
		bCountable_ = false;
	}
	
	
	public override string getColoredLevelName (int iLevelInstance)
	{
		return GUIManager.GetText(sName_);
	}
	
	public override string getColoredName ()
	{
		return GUIManager.GetText(sName_);
	}
	
	public override bool canBuy (int iBundle)
	{
		// Buying requires the ship to be on sale, enough level and money for the bundle, and a
		// haveship_ stat that is not positive.
		return bSale_ && PlayerManager.shared.isEnoughLevelFor((ItemData)this) && PlayerManager.shared.haveEnoughMoneyFor(this, iBundle) && StatManager.shared.getStatValue("haveship_"+sName_) <= 0;
	}
	
	public override float drawDataInfo (GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, float fOffsetY)
	{
		return UIScene.LabelShadowMultiLineWithKey(rLine, "ex_"+sName_, pStat, 25f, 1.0f);
	}
}
