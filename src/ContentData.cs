/*
 * Holds the static definition of an item read from an XML node: type tiers, name, prices kept in
 * PFloat wrappers, level limit, image and store product fields. init(XmlNode) fills these and
 * resets the flags that subclasses set again after calling it. The price getters choose the
 * discounted or list price by bDiscount_ and multiply by a bundle size that subclasses can
 * override. Inventory images are loaded and freed by a reference count, and the draw helpers lay
 * out one stat row at a time inside a Rect.
 */
using UnityEngine;
using System;
using System.Xml;

//=================================================================
[Serializable]
public class ContentData
{
	public ContentTypeDepth1				iType1_ = ContentTypeDepth1.eArea;
	public ContentTypeDepth2				iType2_ = ContentTypeDepth2.eArea;
	/// <summary>
	/// All three tiers default to eArea, while isNull looks for eNone in the third tier, so a
	/// freshly built record does not count as null.
	/// </summary>
	public ContentTypeDepth3				iType3_ = ContentTypeDepth3.eArea;
	
	/// <summary>
	/// Shared by every record; the draw helpers draw it as the row bullet.
	/// </summary>
	public static Texture2D					pDot_ = null;

	public static Texture2D					pCashIcon_ = null;
	public static Texture2D					pGoldIcon_ = null;

	public int								iID_ = 0;
	public string							sName_ = null;
	public bool								bCash_ = false;
	public bool								bCashBackup_ = false; // 캐시템 전환 백업 데이터(추석, 금가루 이벤트)
	public bool								bGoldCashBoth_ = false; // 무료에서 유료로 유료에서 무료로 변경되었을시 true
	public bool								bDiscount_ = false;
	public DateTime							pDiscountBegin_;
	public DateTime							pDiscountEnd_;
	
	public PFloat							fPrice_ = new PFloat("pricehash", 0f);
	public PFloat							fPrice2nd_ = new PFloat("pricehash2", 0f);
	/// <summary>
	/// This is the price used whenever bDiscount_ is true; init seeds it with the list price.
	/// </summary>
	public PFloat							fDiscountedPrice_ = new PFloat("pricehash", 0f);
	
	public int								iMinLevel_ = 0;
	public bool								bBundle_ = false;
	public bool								bCountable_ = false;

	public string							sImg_ = null;
	public GUIStyle							pInvenImg_ = null;
	public int								iInvenImgRef_ = 0;

	//IAP 아이템인지 확인
	public bool								bIAP_ = false;
	public string							sProductID_ = null;
	public string							s360ProductID_ = null;
	public string						    sTelecomProductID_ = null;
	public string						    sUnicomProductID_ = null;
	public string						    sMobileProductID_ = null;
	public string						    sChannelProductID_ = null;
	public float							fCashPrice_ = 0f;
	public float							fOriginalCashPrice_ = 0f;
	public string							sCashCurrency_ = null;
				

	/// <summary>
	/// Bundle sizes are 1 here, so the bundle index has no effect unless a subclass such as
	/// EStoneData maps it to a table.
	/// </summary>
	public virtual int getViewBundle(int i = 0) { return 1; }
	public virtual int getRealBundle(int i = 0) { return 1; }
	/// <summary>
	/// Drops the one-character prefix of the third-tier enum name, so eRod gives "Rod".
	/// </summary>
	public string getType() { string sT = iType3_.ToString(); return sT.Substring(1, sT.Length-1); }

	public virtual int getUnitPrice()// 단일
	{		
		if(bDiscount_) return (int)fDiscountedPrice_.fRealValue;
		else		   return (int)fPrice_.fRealValue;
	}	
	/// <summary>
	/// Multiplies before truncating, so a price of 2.5 with a count of 3 gives 7 rather than 6.
	/// </summary>
	public virtual int getUnitPrice(int iCount)// 개수 * 단일 가격
	{		
		if(bDiscount_) return (int)(fDiscountedPrice_.fRealValue * iCount);
		else		   return (int)(fPrice_.fRealValue * iCount);
	}	
	/// <summary>
	/// Uses the view side of the PFloat with the view bundle, where getRealPrice uses the real
	/// sides; both truncate after multiplying.
	/// </summary>
	public virtual int getViewPrice(int iBundle=0) 
	{
		if(bDiscount_) return (int)(fDiscountedPrice_.fViewValue * getViewBundle(iBundle));
		else		   return (int)(fPrice_.fViewValue * getViewBundle(iBundle));
	}
	public virtual int getRealPrice(int iBundle=0)
	{	
		if(bDiscount_) return (int)(fDiscountedPrice_.fRealValue * getRealBundle(iBundle));
		else		   return (int)(fPrice_.fRealValue * getRealBundle(iBundle));
	}

	/// <summary>
	/// Ignores bDiscount_, so it gives the list price times the real bundle size.
	/// </summary>
	public virtual int getOriginalPrice(int iBundle = 0) { return (int)(fPrice_.fRealValue * getRealBundle(iBundle)); }

	public virtual int getOriginalUnitPrice() { return (int)fPrice_.fRealValue; }

	public virtual string 	getTierPrice()
	{
		Currency c = DataManager.shared.pCurrencyTypes_[sCashCurrency_];
		
		// The format adds group separators and keeps at most two decimals, so 1234.5 becomes
		// "1,234.5"; the currency's position decides whether the unit text goes after or before
		// it.
		if( c.iPos_ == CurrencyPos.eTail ) return fCashPrice_.ToString("###,##0.##") + GUIManager.GetText(c.sUnit_);
		else                               return GUIManager.GetText(c.sUnit_) + fCashPrice_.ToString("###,##0.##");
	}

	public virtual string getOriginalTierPrice()
	{
		Currency c = DataManager.shared.pCurrencyTypes_[sCashCurrency_];
		
		if( c.iPos_ == CurrencyPos.eTail ) return fOriginalCashPrice_.ToString("###,##0.##") + GUIManager.GetText(c.sUnit_);
		else                               return GUIManager.GetText(c.sUnit_) + fOriginalCashPrice_.ToString("###,##0.##");
	}

	public ContentData copy()
	{
		// MemberwiseClone shares every reference field with the source; only fPrice_ gets a fresh
		// PFloat holding the same real value, and the image style and its count are cleared so the
		// copy loads its own.
		ContentData pCopyed        = (ContentData)MemberwiseClone();
		pCopyed.fPrice_ = new PFloat("pricehash", 0f);
		pCopyed.fPrice_.randRefreshCount();
		pCopyed.fPrice_.setValue(fPrice_.fRealValue);
		pCopyed.pInvenImg_         = null;
		pCopyed.iInvenImgRef_      = 0;
				
		return pCopyed;
	}
	
	public static ContentTypeDepth2 ParseType2(string sType)
	{
		ContentTypeDepth2 iType2 = ContentTypeDepth2.eArea;
		
		// Null input logs and returns eEtc, the same result as an unrecognized string.
		if(sType == null) { Log.Print("type 2 is null : " + sType); return ContentTypeDepth2.eEtc; }

		string sT = sType.ToLower();
		// Checks run in this order on the lowercased text and the first substring hit wins, so
		// "shipgear" gives eGear.
		if     (sT.Contains("gear"))     iType2 = ContentTypeDepth2.eGear;
		else if(sT.Contains("wear"))     iType2 = ContentTypeDepth2.eWear;
		else if(sT.Contains("bait"))     iType2 = ContentTypeDepth2.eBait;
		else if(sT.Contains("etc"))      iType2 = ContentTypeDepth2.eEtc;
		else if(sT.Contains("ship"))     iType2 = ContentTypeDepth2.eShip;
		else if(sT.Contains("fish"))     iType2 = ContentTypeDepth2.eFish;
		else if(sT.Contains("jewel"))    iType2 = ContentTypeDepth2.eJewel;
		else iType2 = ContentTypeDepth2.eEtc;
		
		return iType2;
	}
	public static ContentTypeDepth3 ParseType3(string sType)
	{
		ContentTypeDepth3 iType3 = ContentTypeDepth3.eArea; 
		
		// Null input and unmatched text both give eArea.
		if(sType == null) { Log.Print("type 3 is null : " + sType); return ContentTypeDepth3.eArea; }
		
		string sT = sType.ToLower();
		// The first substring hit wins in this order, so "potionline" gives eLine.
		if     (sT.Contains("rod"))    iType3 = ContentTypeDepth3.eRod;
		else if(sT.Contains("reel"))   iType3 = ContentTypeDepth3.eReel;
		else if(sT.Contains("line"))   iType3 = ContentTypeDepth3.eLine;
		else if(sT.Contains("top"))    iType3 = ContentTypeDepth3.eTop;
		else if(sT.Contains("bottom")) iType3 = ContentTypeDepth3.eBottom;
		else if(sT.Contains("hat"))    iType3 = ContentTypeDepth3.eHat;
		else if(sT.Contains("glove"))  iType3 = ContentTypeDepth3.eGlove;
		else if(sT.Contains("shoe"))   iType3 = ContentTypeDepth3.eShoe;
		else if(sT.Contains("estone")) iType3 = ContentTypeDepth3.eEStone;
		else if(sT.Contains("potion")) iType3 = ContentTypeDepth3.ePotion;
		else if(sT.Contains("cash"))   iType3 = ContentTypeDepth3.eCash;
		else iType3 = ContentTypeDepth3.eArea;
		
		return iType3;
	}
	
	public virtual void init(XmlNode pNode)
	{
		iID_ = XMLManager.iGetAttribute(pNode, "id", 0);
		sName_ = XMLManager.sGetAttribute(pNode, "name");
		bCash_ = bCashBackup_ = XMLManager.bGetAttribute(pNode, "cash");
		fPrice_.randRefreshCount();
		fPrice_.setValue(XMLManager.fGetAttribute(pNode, "price", 0f));
		// The discounted price starts equal to the list price's view value, so turning on
		// bDiscount_ alone changes nothing until this price is set again.
		fDiscountedPrice_.setValue(fPrice_.fViewValue);
		bGoldCashBoth_ = XMLManager.bGetAttribute(pNode, "goldcashboth", false);
		//2nd 가격 초기화
		fPrice2nd_.randRefreshCount();
		fPrice2nd_.setValue(XMLManager.fGetAttribute(pNode, "price2nd", 0f));
		iMinLevel_ = XMLManager.iGetAttribute(pNode, "minlevel", 0);
		// The image key falls back to the item name when the node has no img attribute.
		sImg_ = XMLManager.sGetAttribute(pNode, "img", sName_);
		// These flags are reset here; subclasses such as EStoneData set bCountable_ and bBundle_
		// after calling base.init.
		bCountable_ = false;
		bBundle_ = false;
		iInvenImgRef_ = 0;
		bIAP_ = false;
	}

	public virtual void loadInvenImg()
	{
		// Each call is matched by one releaseInvenImg; the style is only freed when the count
		// returns to zero.
		++iInvenImgRef_;

		if(pInvenImg_ == null) pInvenImg_ = new GUIStyle();

		// The texture is fetched once, under "inven_" plus the image key, and reused while the
		// style holds it.
		if(pInvenImg_.normal.background == null) 
		{
			pInvenImg_.normal.background = GUIManager.GetTexture("inven_"+sImg_, sName_);
		}
	}

	public virtual void releaseInvenImg()
	{
		--iInvenImgRef_;
		// Extra releases are clamped so the count never stays below zero.
		if(iInvenImgRef_ <= 0)
		{
			iInvenImgRef_ = 0;

			GUIManager.ReleaseGUIStyle(ref pInvenImg_, sName_);
		}

	}
	
	
	public virtual string getColoredNameW()
	{
		return GUIManager.GetText(sName_);
	}
	public virtual string getColoredLevelNameW(int iLevelInstance = 0)
	{
		int iMinLevel = iMinLevel_;
		// A positive instance level overrides the record's minimum, so iMinLevel_ 5 with
		// iLevelInstance 12 shows "Lv.12"; zero or less keeps 5.
		if(iLevelInstance > 0) iMinLevel = iLevelInstance;
		return GUIManager.cBlack+"Lv."+iMinLevel+GUIManager.cEnd+" "+GUIManager.GetText(sName_);
	}
	public virtual string getColoredLevelName(int iLevelInstance = 0)
	{
		int iMinLevel = iMinLevel_;
		if(iLevelInstance > 0) iMinLevel = iLevelInstance;
		return GUIManager.cWhite+"Lv."+iMinLevel+GUIManager.cEnd+" "+GUIManager.GetText(sName_);
	}

	public virtual string getColoredName()
	{
		return GUIManager.GetText(sName_);
	}

	public virtual bool isNull()
	{
		return (iType1_ == ContentTypeDepth1.eArea && iType2_ == ContentTypeDepth2.eArea && iType3_ == ContentTypeDepth3.eNone);
	}
	
	public virtual float drawDataInfo(GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, float fOffsetY) { return 0f; }
	
	#region [[ DRAW FUNCTION ]]
	public void drawDataValueCompare(string sStat, float fValue, float fPlayerValue, GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, bool bDrawDot = true, string sFormat = "###,##0.#")
	{
		if(bDrawDot)
		{
			// A 10 by 24 dot is placed at the row's middle-left, then the row is narrowed by its
			// width so the text starts after it.
			Rect temp = Ex.MoveRect(GUIManager.GetRectAResize(0, -12, 10, 24, Anchor.eUL), rLine, Anchor.eML);
			GUI.DrawTexture(temp, pDot_);
			rLine.x += temp.width;
			rLine.width -= temp.width;	
		}
		
		UIScene.LabelShadow(rLine, sStat, pStat);
		// Reserves four font sizes of width on the right for the difference text.
		rLine.width -= (pDiff.fontSize*4); 
		UIScene.LabelShadow(rLine, Ex.RoundF1(fValue).ToString(sFormat), pValue);
		// Moves the row to start just past the value area plus a 3-unit gap, where the difference
		// label goes.
		rLine.x += rLine.width + GUIManager.GetX(3, Anchor.eUL);
	
		// For 12.3 against 10 the label is "(+2.3)" in the greater color; a negative difference
		// uses the lower color and zero shows "( - )".
		float fDiff = Ex.RoundF1(fValue - fPlayerValue);
		string sDiff = string.Empty;
		if(fDiff > 0) sDiff = GUIManager.cGreater + "(+" + fDiff.ToString(sFormat) + ")" + GUIManager.cEnd;
		else if(fDiff < 0) sDiff = GUIManager.cLower + "(" + fDiff.ToString(sFormat) + ")" + GUIManager.cEnd;
		else sDiff = "( - )";
		UIScene.LabelShadow(rLine, sDiff, pDiff);
	}
	
	public void drawDataValueComparePlanB(string sStat, float fValue, float fPlayerValue, GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, bool bDrawDot = true, string sFormat = "###,##0.#")
	{
		if(bDrawDot)
		{
			Rect temp = Ex.MoveRect(GUIManager.GetRectAResize(0, -12, 10, 24, Anchor.eUL), rLine, Anchor.eML);
			GUI.DrawTexture(temp, pDot_);
			rLine.x += temp.width;
			rLine.width -= temp.width;	
		}
		
		UIScene.LabelShadow(rLine, sStat, pStat);
		rLine.width -= (pDiff.fontSize*4); 
		// Shows the player's current value followed by the arrow text; the new value goes in the
		// difference area.
		UIScene.LabelShadow(rLine, Ex.RoundF1(fPlayerValue).ToString(sFormat) + " " + GUIManager.GetText("text_arrow") + " ", pValue);
		rLine.x += rLine.width + GUIManager.GetX(3, Anchor.eUL);
	
		float fDiff = Ex.RoundF1(fValue - fPlayerValue);
		string sDiff = string.Empty;
		// The new value is colored by the direction of change: 12.3 against 10 uses the greater
		// color, a drop uses the lower color, and no change is left uncolored.
		if(fDiff > 0) sDiff = GUIManager.cGreater + Ex.RoundF1(fValue).ToString(sFormat) + GUIManager.cEnd;
		else if(fDiff < 0) sDiff = GUIManager.cLower + Ex.RoundF1(fValue).ToString(sFormat) + GUIManager.cEnd;
		else sDiff = Ex.RoundF1(fValue).ToString(sFormat);
		UIScene.LabelShadow(rLine, sDiff, pDiff);
	}
	
	public void drawDataInfoLine(string sStat, GUIStyle pStat, Rect rLine, bool bDrawDot = true)
	{
		if(bDrawDot)
		{
			Rect temp = Ex.MoveRect(GUIManager.GetRectAResize(0, -12, 10, 24, Anchor.eUL), rLine, Anchor.eML);
			GUI.DrawTexture(temp, pDot_);
			rLine.x += temp.width;
			rLine.width -= temp.width;
		}
		
		UIScene.LabelShadow(rLine, sStat, pStat);
	}
	#endregion
}
