/*
 * Shows a popup that enlarges one inventory bag, chosen through the static iKind_ before the popup
 * opens. init decides the mode. An expandable bag gets its cash cost and step size. A fish net
 * with a VIP net gift available becomes a free expansion. Any other case queues a "bag full"
 * warning and closes without loading. Drawing switches on iState_ between the expansion offer and
 * a not-enough-VIP view with links to VIP info. The expand button re-checks grade and cash in
 * expandBag, which grows the bag, charges cash unless free and reloads the inventory and net
 * scenes.
 */
using UnityEngine;

public class InventoryExpandPopupScene : UIScene
{
	public static InventoryExpandPopupScene shared;
	public bool			bWanring_ = false;
	
	/// <summary>
	/// Static and reset to eNormal by each init. drawExpandBtn can switch it to the not-enough-VIP
	/// view at runtime.
	/// </summary>
	public static ExpandState		iState_;
	
	Cost		pCost_;
	/// <summary>
	/// Stays 2 when the bag cannot expand, such as on the free net path, and otherwise becomes the
	/// bag's step size.
	/// </summary>
	int			iExpandingSpace_ = 2;
	bool		bFreeExpandNet_ = false;
	
	GUIStyle	pDesc_ = null;
	GUIStyle	pVIPTip_ = null;
	GUIStyle	pPriceText_ = null;
	GUIStyle    pPriceTextR_ = null;
	GUIStyle	pPriceNotice_ = null;
	Texture2D	pCashIcon_ = null;
	GUIStyle	pPrice_ = null;
	
	Rect		rDesc_ = new Rect();
	Rect		rVIPTip_ = new Rect();
	Rect        rPriceText_ = new Rect();
	Rect		rPriceNotice_ = new Rect();
	Rect		rIcon_ = new Rect();
	Rect		rPrice_ = new Rect();
	Rect		rBuyBtn21_ = new Rect();
	Rect        rBuyBtn22_ = new Rect();

	bool 		bEnoughVIPGrade_= false;
	bool		bLoaded_ = false;
	
	public static ContentTypeDepth2 	iKind_ = ContentTypeDepth2.eGear;
	public override void init (SceneID iID)
	{
		shared = this;
		base.init (iID);
		iState_ = ExpandState.eNormal;
		// A free expansion applies only to the fish net and only when the VIP net gift can be
		// claimed.
		bFreeExpandNet_ = iKind_ == ContentTypeDepth2.eFish && PlayerManager.shared.pVIP_.canGetNetGift();
		if(PlayerManager.shared.pInventory_[iKind_].canExpand())
		{
			// When the bag cannot expand, pCost_ stays unset. drawBottom and expandBag do not read
			// pCost_ on the free-net path.
			pCost_ = PlayerManager.shared.pInventory_[iKind_].getExpandCost(PlayerManager.shared.pVIP_.data);
			iExpandingSpace_ = PlayerManager.shared.pInventory_[iKind_].iExtendStep_;	
		}
		else
		{
			if(!bFreeExpandNet_)
			{
				// Kinds not listed here leave the warning state as it was.
				if(iKind_ == ContentTypeDepth2.eFish)
					WarningPopupScene.iState_ = WarningState.eFullFishnet;
				else if(iKind_ == ContentTypeDepth2.eGear)
					WarningPopupScene.iState_ = WarningState.eFullGearBag;
				else if(iKind_ == ContentTypeDepth2.eWear)
					WarningPopupScene.iState_ = WarningState.eFullWearBag;
				else if(iKind_ == ContentTypeDepth2.eBait)
					WarningPopupScene.iState_ = WarningState.eFullBaitBag;
				else if(iKind_ == ContentTypeDepth2.eEtc)
					WarningPopupScene.iState_ = WarningState.eFullEtcBag;
				
				SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
				// Returning before bLoaded_ is set keeps drawGUI from drawing anything for this
				// closed popup.
				hide();
				return;
			}
		}
		
		initPopup("img_pop_top", "img_pop_body2", "img_pop_bottom",  102, 269, 188, GUIManager.GetText("text_expand_" + iKind_.ToString()), 0);
		pDesc_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleCenter, true);
		pVIPTip_ = getFontStyle("Nanum", 20, Color.red, TextAnchor.MiddleCenter, true);
		pPriceText_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleLeft, true);
		pPriceTextR_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleLeft, true);
		pPriceNotice_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleLeft, true);
		pCashIcon_ = getTexture("ic_money");
		pPrice_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleRight, true);
		
		// The fish net never takes the paid path. Without the free gift it always opens in the
		// not-enough-VIP view.
		bEnoughVIPGrade_ = PlayerManager.shared.pInventory_[iKind_].isEnoughGradeToExpand ();
		if(iKind_ == ContentTypeDepth2.eFish && !bFreeExpandNet_)
		{
			bEnoughVIPGrade_ = false;
				iState_ = ExpandState.eNotEnoughVip;
		}
		
		bLoaded_ = true;
		
		bAllowEscape_ = true;
	}
	
	public override void setRects()
	{
		base.setRects();
		rDesc_ = Ex.MoveRect(GUIManager.GetRectAResize(10, 50, 582, 94, Anchor.eUL), rPopupBodyBG_, Anchor.eUL);
		rVIPTip_ = Ex.MoveRect(GUIManager.GetRectAResize(50, 193, 532, 60, Anchor.eUL), rPopupBodyBG_, Anchor.eUL);
		rPriceText_ = Ex.MoveRect(GUIManager.GetRectAResize(50, 20, 100, 30, Anchor.eUL), rPopupBottomBG_, Anchor.eUL);
		rPriceNotice_ = Ex.MoveRect(GUIManager.GetRectAResize(175, 25, 200, 20, Anchor.eUL), rPopupBottomBG_, Anchor.eUL);

		rIcon_ = Ex.MoveRect(GUIManager.GetRectAResize(0,8, 60, 54, Anchor.eUL), rPopupBottomBG_, Anchor.eUL);
		rPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(-150, 20, 100, 30, Anchor.eUL), rPopupBottomBG_, Anchor.eUR);
		
		rBuyBtn21_ = Ex.MoveRect(GUIManager.GetRectAResize(-266, -118, 260, 94, Anchor.eUL), rPopupBottomBG_, Anchor.eLC);
		rBuyBtn22_ = Ex.MoveRect(GUIManager.GetRectAResize(6, -118, 260, 94, Anchor.eUL), rPopupBottomBG_, Anchor.eLC);
	}
	/// <summary>
	/// Turns the description into a "bag full" notice with the expand text appended, under a
	/// different title.
	/// </summary>
	public void setInvenFullWarning()
	{
		bWanring_ = true;
		sPopupTitle_ = GUIManager.GetText("info_desk");
	}
	void drawOutline()
	{
		// Passes true to drawPopup on the frame Escape is pressed as well as when the popup is
		// active.
		if(drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
	}
	void drawGUI()
	{
		// Set only at the end of a successful init.
		if(!bLoaded_)
			return;
		
		drawOutline();
		if(iState_ != ExpandState.eNotEnoughVip)
		{
			drawDesc();
		}
		else
		{
			drawNotEnoughVIP();
		}
		drawBottom();
	}
	
	void drawDesc()
	{
		string sDescKey = GUIManager.GetText("text_expand_desc_" + iKind_.ToString(), iExpandingSpace_.ToString());
		if(bWanring_)
			sDescKey = GUIManager.GetText("text_expand_fullmsg", GUIManager.GetText("bag_" + iKind_.ToString())) + "\n" + sDescKey;
		LabelShadowMultiLine(rDesc_, sDescKey, pDesc_, 36, 1, string.Empty );
	}
	void drawNotEnoughVIP()
	{
		LabelShadow(rDesc_, GUIManager.GetText(WarningState.eNotEnoughVIPGrade.ToString()), pDesc_);
	}
	
	void drawBottom()
	{
		
		string sNotice = string.Empty;
		bool bEnoughMoney = true;
		
		// pCost_ is read only off the free path. After init that means the bag could expand, so
		// pCost_ was assigned.
		if(!bFreeExpandNet_ && !PlayerManager.shared.haveEnoughCashFor(pCost_.iCash_.iRealValue))
		{
			sNotice = GUIManager.GetText("text_buy_item_dialog_notenough_cash");
			bEnoughMoney = false;
		}
	
		string sPriceText = string.Empty;
		if(iState_ == ExpandState.eNotEnoughVip)
		{	
			
			if(iKind_ == ContentTypeDepth2.eFish)
			{
				LabelShadow(rVIPTip_, GUIManager.GetText("vip_net_expand_tip"), pVIPTip_ );
				drawNetChargeBtn();
			}
			else
			{
				LabelShadow(rVIPTip_, GUIManager.GetText("vip_inven_expand_tip"), pVIPTip_ );
				drawChargeBtn();
			}
			
			LabelShadow(rPriceText_, GUIManager.GetText("cant_expand"), pPriceTextR_);
		}
		
		else 
		{
			if (bFreeExpandNet_)
			{
				LabelShadow(rPriceText_, GUIManager.GetText("text_expand_cost"), pPriceText_);
				string sPrice = GUIManager.GetText("free_cost");
				LabelShadow(rPrice_, sPrice, pPrice_ );
				drawExpandBtn(bEnoughMoney);
			}
			else
			{
				LabelShadow(rPriceText_, GUIManager.GetText("text_expand_cost"), pPriceText_);
				string sPrice = pCost_.iCash_.ToString("###,##0");
				LabelShadow (rPriceNotice_, sNotice, pPriceNotice_ );
                
				//  아이콘 최신화 
				rIcon_.x = rPrice_.x +  rPrice_.width -  pPrice_.CalcSize(new GUIContent(sPrice)).x - rIcon_.width;
				GUI.DrawTexture(rIcon_, pCashIcon_);
				LabelShadow(rPrice_, sPrice, pPrice_ );
				drawExpandBtn(bEnoughMoney);
			}
		
		}
		
	}
	void drawExpandBtn(bool bEnoughMoney)
	{
		// The left button leaves for the net scene on the free path, or otherwise for the
		// inventory tab of this kind.
		if(bFreeExpandNet_)
		{
			if(CommonButton(rBuyBtn21_, GUIManager.GetText("text_bag_tokeepnet"),Btn.eA01, bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				hide();
				SceneManager.shared.hideAllPopup();
				
				SceneManager.shared.loadSceneOnMainThread(SceneID.eNet);
			}
		}
		else
		{
			if(CommonButton(rBuyBtn21_, GUIManager.GetText("text_bag_toinven"),Btn.eA01, bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				hide();
				SceneManager.shared.hideAllPopup();
				
				InventoryScene.iState_ = iKind_;
				SceneManager.shared.loadSceneOnMainThread(SceneID.eInventory);
			}
		}
		string sExBtnText = GUIManager.GetText("text_expand");
		if(bFreeExpandNet_)
			sExBtnText = GUIManager.GetText("text_expand_net");
		if(CommonButton(rBuyBtn22_, sExBtnText, Btn.eA02, bIsPopupOn_))
		{
			// Without the VIP grade, the first press only switches to the not-enough-VIP view and
			// charges nothing.
			if(!bEnoughVIPGrade_)
			{
					iState_ = ExpandState.eNotEnoughVip;
			}
			else
			{
				if(bEnoughMoney)
				{
					SFXManager.shared.play(SFXKey.eMenuOK);
					expandBag();
					hide();
				}
				else
				{
					// A cash shortfall opens a warning and leaves this popup open.
					WarningPopupScene.iState_ = WarningState.eNotEnoughCash;
					SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
				}
			}
		}
	}
	
	/// <summary>
	/// Buttons for the not-enough-VIP view of ordinary bags: one goes to the inventory scene and
	/// the other opens VIP info, closing every popup first.
	/// </summary>
	void drawChargeBtn()
	{
		if(CommonButton(rBuyBtn21_, GUIManager.GetText("button_lack_vip_inven_move"),Btn.eA01, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
			SceneManager.shared.hideAllPopup();
			SceneManager.shared.loadSceneOnMainThread(SceneID.eInventory);
		}
		if(CommonButton(rBuyBtn22_ ,GUIManager.GetText("button_lack_vip_inven_info"), Btn.eA02, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
			SceneManager.shared.hideAllPopup();
			SceneManager.shared.addPopupOnMainThread(SceneID.eVIPInfoPopup, true);
		}
	}
	
	/// <summary>
	/// Fish-net version of the same two buttons, moving to the net scene instead of the inventory
	/// scene.
	/// </summary>
	void drawNetChargeBtn()
	{
		if(CommonButton(rBuyBtn21_, GUIManager.GetText("button_lack_vip_net_move"),Btn.eA01, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
			SceneManager.shared.hideAllPopup();
			SceneManager.shared.loadSceneOnMainThread(SceneID.eNet);
		}
		if(CommonButton(rBuyBtn22_ ,GUIManager.GetText("button_lack_vip_net_info"), Btn.eA02, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
			SceneManager.shared.hideAllPopup();
			SceneManager.shared.addPopupOnMainThread(SceneID.eVIPInfoPopup, true);
		}
	}
	
	public override void draw ()
	{
		base.draw ();
		preProcess( TransitionKind.eAlphaScale );
		drawGUI();
		postProcess( TransitionKind.eAlphaScale );
	}
	public override void drawNotInteractable ()
	{
		base.drawNotInteractable ();
		preProcess( TransitionKind.eAlphaScale );
		drawGUI();
		postProcess( TransitionKind.eAlphaScale );		
	}
	void expandBag()
	{
		// Re-checks cash and VIP grade at purchase time, and neither check blocks the free path on
		// cash.
		bool bEnoughMoney = bFreeExpandNet_ || PlayerManager.shared.haveEnoughCashFor(pCost_.iCash_.iRealValue);
		if(!bEnoughMoney && !bFreeExpandNet_)
		{
			WarningPopupScene.iState_ = WarningState.eNotEnoughCash;
			SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
			return;
		}
			
		if(!bEnoughVIPGrade_)
		{
			WarningPopupScene.iState_ = WarningState.eNotEnoughVIPGrade;
			SceneManager.shared.addPopup(SceneID.eWarningPopup, true);
			return;
		}
		// This string is both the cash-log origin and the item name reported to the plugin.
		string sItemOrigin = "extand" + iKind_;
		// The bag grows before the cash is deducted, and no cash is taken on the free path.
		PlayerManager.shared.pInventory_[iKind_].expand();
		if(!bFreeExpandNet_)
		{
			PlayerManager.shared.updateCash(-pCost_.iCash_.iRealValue, sItemOrigin, string.Empty, false, string.Empty, 0);
			int iAmount = pCost_.iCash_.iRealValue;
			PluginManager.shared.TDBuyItem(sItemOrigin, 1, iAmount);
		}
		
		// Both scenes reload so whichever is shown next reflects the new capacity.
		InventoryScene.ReloadItems();
		NetScene.ReloadItems();
	}
}
