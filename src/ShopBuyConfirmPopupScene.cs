/*
 * A shop confirmation popup that shows one item's thumbnail, name, tags and price, then sends the
 * purchase or coupon exchange back to the scene that opened it. setItem or setCouponItem loads the
 * item and builds the layout. update scrolls a long name, and draw or drawNotInteractable paint
 * everything through drawUI. The buy or exchange button calls confirmItem, which chooses the
 * handler from iType_ and, for plain purchases, from ShopBuyPopupScene.shared.iKind_, then hides
 * the popup. The static shared field lets other scenes reach the instance, for example to push
 * material-shop price and count through overlappingItemInfo.
 */
using UnityEngine;

public class ShopBuyConfirmPopupScene : UIScene
{
	public static ShopBuyConfirmPopupScene shared;
	/// <summary>
	/// Neither setItem nor setCouponItem assigns this field. drawUI, drawItemInfo and confirmItem
	/// branch on whatever value it holds when they run.
	/// </summary>
	public ConfirmType 		iType_;
	public ItemData			pItem_;
	public Coupon			pCoupon_;

	/// <summary>
	/// Bundle index handed to getViewPrice when the normal price is drawn. init resets it to 0, and
	/// setItem overwrites it.
	/// </summary>
	int						iBundle_;
	/// <summary>
	/// Number of coupons the exchange needs, read in setCouponItem and shown as "x N" next to the
	/// coupon icon.
	/// </summary>
	int						iNeedCount_;
	/// <summary>
	/// Name scroll speed in scaled units per second. A frame adds at most 0.02 * 50 = 1 unit.
	/// </summary>
	float 					fSpeed_ = 50f;
	/// <summary>
	/// Material-shop price and count filled by overlappingItemInfo. In the material shop these
	/// replace the item's own price when drawing.
	/// </summary>
	PInt					iOverlappedPrice_ = new PInt("overlappedItemPrice", 0, false);
	PInt					iOverlappedCount_ = new PInt("overlappedItemCount", 0, false);

	Texture2D				pItemBG_;
	Texture2D				pTagNew_;
	Texture2D				pTagHot_;
	Texture2D				pTagSale_;
	Texture2D				pTagBonus_;
	Texture2D				pTagLimit_;
	Texture2D				pTagSet_;
	GUIStyle				pLimited_;
	Rect					rItemBG_;
	Rect					rItemImg_;
	Rect					rItemTag_;
	Rect					rLimitedTextTag_;

	GUIStyle				pItemNameL_;
	GUIStyle				pItemNameC_;
	Rect					rItemName_;
	Rect					rItemNameClip_;
	
	string					sIAPPrice_;
	GUIStyle				pIAPPrice_;
	Rect					rIAPPrice_;

	GUIStyle				pPriceText_;
	Texture2D				pCoinIcon_;
	Texture2D				pCashIcon_;
	GUIStyle				pPrice_;
	Rect					rPriceText_;
	Rect					rIcon_;
	Rect					rPrice_;
	Rect					rBuyBtn_;
	GUIStyle				pItemOriginalPrice_;
	Rect					rItemOriginalPrice_;
	Texture2D				pX_;
	Texture2D				pArrow_;
	Rect					rArrow_;
	Rect					rX_;
	
	/// <summary>
	/// Marquee state: fOffset_ runs from 0 up to fWidth_, which is one text width plus a gap, and
	/// then wraps.
	/// </summary>
	bool					bScrollName_ = false;
	float					fOffset_ = 0f;
	float					fWidth_ = 0f;
	/// <summary>
	/// Quest flags recomputed by checkTutorial. If any of them is true, drawBottom points the quest
	/// arrow at the buy button.
	/// </summary>
	bool					bIsQuest6_0_ = false;
	bool					bIsQuest6_1_ = false;
	bool					bIsQuest9_ = false;
	bool					bIsQuest10_ = false;
	bool					bIsQuest13_ = false;
	bool					bIsQuest14_ = false;

	GUIStyle				pCount_;
	Rect					rCount_		= new Rect();
	
	bool					bOverlappedCash_;

	public override void init( SceneID iID )
	{
		// shared is assigned before base.init, so the instance is reachable during the rest of
		// initialisation.
		shared = this;
		base.init(iID);

		iBundle_		= 0;

		pItemBG_		= getTexture("shop_thumbg_nm");
		pTagNew_		= getTexture("lb_new");
		pTagHot_		= getTexture("lb_hot");
		pTagSale_		= getTexture("lb_sale");
		pTagBonus_		= getTexture("icon_shop_bonus");
		pTagLimit_		= getTexture("icon_shop_limited");
		pTagSet_		= getTexture("lb_set");
		pLimited_		= getFontStyle("Nanum", 14f, Color.white, TextAnchor.MiddleCenter, true);

		pItemNameL_		= getFontStyle("Nanum", 18f, Color.white,	TextAnchor.MiddleLeft, true);
		pItemNameC_		= getFontStyle("Nanum", 18f, Color.white,	TextAnchor.MiddleCenter, true);
		pIAPPrice_		= getFontStyle("Nanum", 22f, Color.white,	TextAnchor.MiddleRight, true);
		pPriceText_		= getFontStyle("Nanum", 30f, Color.white, TextAnchor.MiddleCenter, true);

		pCoinIcon_		= getTexture("ic_coin_s");
		pCashIcon_		= getTexture("ic_money_s");
		pPrice_			= getFontStyle("Nanum", 22f, Color.white, TextAnchor.MiddleRight, true);
		pItemOriginalPrice_ = getFontStyle("Nanum", 18f, new Color(0.7f, 0.7f, 0.7f), TextAnchor.MiddleRight, true);
		pX_				= getTexture("img_shop_x");
		pArrow_			= getTexture("img_shop_arrow2");
		pCount_			= getFontStyle("Nanum", 22f, Color.white, TextAnchor.MiddleRight, true);

		// Both stored values are refreshed on every init, and the cash flag is cleared.
		// Material-shop data from an earlier opening is not reused unchanged.
		iOverlappedPrice_.randRefreshCount();
		iOverlappedCount_.randRefreshCount();
		bOverlappedCash_ = false;
		
		bAllowEscape_	= true;
		bDidCompleteInit_ = true;
	}

	/// <summary>
	/// Releases the inventory image that setItem or setCouponItem loaded. It expects pItem_ to have
	/// been set by one of them first.
	/// </summary>
	public override void release()
	{
		pItem_.releaseInvenImg();
		
		base.release();
	}
	
	/// <summary>
	/// Used for the material shop. drawItemInfo shows iPrice with a cash or coin icon chosen by
	/// bCash, and shows iCount as "x" followed by the count.
	/// </summary>
	public void overlappingItemInfo(int iPrice, int iCount, bool bCash)
	{
		iOverlappedPrice_.setValue(iPrice);
		iOverlappedCount_.setValue(iCount);
		bOverlappedCash_	= bCash;
	}

	/// <summary>
	/// Positions are laid out relative to the popup body, the bottom area and rItemBG_. rItemBG_
	/// must be computed first because several later rects are placed inside it. rPrice_ and
	/// rIAPPrice_ use the same geometry.
	/// </summary>
	public override void setRects()
	{
		base.setRects();

		rItemBG_ 			= Ex.MoveRect(GUIManager.GetRectAResize(-89f, 15f, 178f, 178f, Anchor.eUL),
															rPopupBodyBG_, Anchor.eUC);

		rItemNameClip_		= Ex.MoveRect(GUIManager.GetRectAResize(20f, 22f, 138f, 20f, Anchor.eUL),
															rItemBG_);
		rItemName_			= GUIManager.GetRectAResize(0f, 0f, 158f, 20f, Anchor.eUL);

		rIAPPrice_			= Ex.MoveRect(GUIManager.GetRectAResize(12f, 128f, 150f, 39f, Anchor.eUL),
															rItemBG_);

		rPriceText_			= Ex.MoveRect(GUIManager.GetRectAResize(-200f, 20f, 400f, 30f, Anchor.eUL),
															rPopupBottomBG_, Anchor.eUC);
		rIcon_				= Ex.MoveRect(GUIManager.GetRectAResize(17f, 128f, 40f, 39f, Anchor.eUL),
															rItemBG_);
		rPrice_				= Ex.MoveRect(GUIManager.GetRectAResize(12f, 128f, 150f, 39f, Anchor.eUL),
															rItemBG_);
		rBuyBtn_			= Ex.MoveRect(GUIManager.GetRectAResize(-266f, -118f, 532f, 94f, Anchor.eUL),
															rPopupBottomBG_, Anchor.eLC);
		rCount_				= Ex.MoveRect(GUIManager.GetRectAResize(12f, 90f, 150f, 25f, Anchor.eUL),
															rItemBG_);
		rArrow_				= GUIManager.GetRectAResize(0f, 0f, 22f, 22f, Anchor.eUL);
		rX_					= GUIManager.GetRectAResize(0f, 0f, 18f, 18f, Anchor.eUL);
	}
	
	/// <summary>
	/// Each flag needs the named quest to be current, a particular set of challenges to be complete
	/// or incomplete, and this exact item name. Quest 14 only checks the quest and the name.
	/// </summary>
	void checkTutorial()
	{
		bIsQuest6_0_ = (QuestManager.shared.isCurrQuest(6) && 
						!QuestManager.shared.didCompleteChallenge(6, 0) && 
						pItem_.sName_ == "reel_04") ? true : false;
		
		bIsQuest6_1_ = (QuestManager.shared.isCurrQuest(6) && 
						QuestManager.shared.didCompleteChallenge(6, 0) && 
						!QuestManager.shared.didCompleteChallenge(6, 1) && 
						pItem_.sName_ == "bait_02") ? true : false;
		
		bIsQuest9_ = (QuestManager.shared.isCurrQuest(9) && 
						QuestManager.shared.didCompleteChallenge(9, 0) && 
						!QuestManager.shared.didCompleteChallenge(9, 1) && 
						pItem_.sName_ == "potion_07") ? true : false;

		bIsQuest10_ = (QuestManager.shared.isCurrQuest(10) && 
						!QuestManager.shared.didCompleteChallenge(10, 0) && 
						pItem_.sName_ == "potion_04") ? true : false;
		
		bIsQuest13_ =	(QuestManager.shared.isCurrQuest(13) && 
						!QuestManager.shared.didCompleteChallenge(13, 0) && 
						pItem_.sName_ == "bait_03") ? true : false;

		bIsQuest14_ =	(QuestManager.shared.isCurrQuest(14) && 
						pItem_.sName_ == "ship_01") ? true : false;
	}

	/// <summary>
	/// The order matters here. The image loads first, then the popup frame is built, then the
	/// marquee decision is made, then setRects runs, and checkTutorial reads pItem_ last.
	/// </summary>
	public void setItem( ItemData pD, int iBundle = 0 )
	{
		pItem_		= pD;
		iBundle_	= iBundle;
		pItem_.loadInvenImg();

		// The IAP price text is cached once here. drawItemInfo does not query it again each frame.
		if( pItem_.bIAP_ )
			sIAPPrice_ = pItem_.getTierPrice();

		initPopup(
			"img_pop_top", "img_pop_body", "img_pop_bottom", 102f, 193f, 188f,
			GUIManager.GetText("text_buy_item"),
			0f);

		// Scrolling is switched on when the left-aligned name is wider than 138 scaled units, the
		// width of the clip area.
		bScrollName_ = pItemNameL_.CalcSize(new GUIContent(pItem_.getColoredLevelName(0))).x > GUIManager.GetX(138f, Anchor.eUL);
		fOffset_ = 0f;

		if (bScrollName_)
		{
			// Example: a 200-unit name inside a 138-unit clip gives fWidth_ = 200 + 20 = 220. The
			// second copy of the name then starts 20 units after the first one ends.
			fWidth_ =  Mathf.Max(pItemNameL_.CalcSize(new GUIContent(pItem_.getColoredLevelName(0))).x, rItemNameClip_.width) + GUIManager.GetX(20f, Anchor.eUL);
		}
		setRects();

		checkTutorial();
	}

	/// <summary>
	/// Coupon path. The needed count comes from the coupon's wear entry keyed by the item name, and
	/// the item's sale schedule is refreshed before layout. sIAPPrice_ is not set here.
	/// </summary>
	public void setCouponItem( ItemData pD, Coupon pCoupon )
	{
		pItem_		= pD;
		pCoupon_	= pCoupon;
		pItem_.loadInvenImg();

		iNeedCount_	= pCoupon_.data.pWears_[pItem_.sName_].iRealValue;

		initPopup(
			"img_pop_top", "img_pop_body", "img_pop_bottom", 102f, 193f, 188f,
			GUIManager.GetText("text_exchange"),
			0f);
		
		ItemSaleSchedule pSchedule = DataManager.shared.getSaleSchedule();

		pItem_.updateSchedule(pSchedule);

		bScrollName_ = pItemNameL_.CalcSize(new GUIContent(pItem_.getColoredLevelName(0))).x > GUIManager.GetX(138f, Anchor.eUL);
		fOffset_ = 0f;

		if (bScrollName_)
		{
			fWidth_ =  Mathf.Max(pItemNameL_.CalcSize(new GUIContent(pItem_.getColoredLevelName(0))).x, rItemNameClip_.width) + GUIManager.GetX(20f, Anchor.eUL);
		}
		setRects();

		checkTutorial();
 	}

	public void setCoupon( Coupon pCoupon ) { }

	public override void update( float fTime )
	{
		base.update(fTime);

		if (bScrollName_)
		{
			// The frame time is capped at 0.02 s, so a long frame does not make the name jump.
			// Subtracting fWidth_ instead of resetting to 0 keeps any overshoot, so the loop stays
			// smooth.
			fOffset_ = fOffset_ + Mathf.Min(fTime, 0.02f) * fSpeed_;
			if (fOffset_ > fWidth_)
				fOffset_ = fOffset_ - fWidth_;
		}
	}

	public override void draw()
	{
		base.draw();

		// Both draw paths wrap the same drawUI call in the alpha-scale transition, and skip it
		// when the item check fails.
		preProcess(TransitionKind.eAlphaScale);

		if( !Ex.IsDataNull(pItem_) )
		{
			drawUI();
		}

		postProcess(TransitionKind.eAlphaScale);
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable();

		preProcess(TransitionKind.eAlphaScale);

		if( !Ex.IsDataNull(pItem_) )
		{
			drawUI();
		}

		postProcess(TransitionKind.eAlphaScale);
	}

	void drawUI()
	{
		// Plays the confirm sound and hides the popup when drawPopup returns true. Its second
		// argument also becomes true on an Escape key press in this frame.
		if( drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)) )
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}

		drawItemInfo();

		if( iType_ == ConfirmType.eCoupon )
		{
			drawCouponBottom();
		}
		else
		{
			drawBottom();
		}
	}

	void drawItemInfo()
	{
		rItemImg_			= Ex.MoveRect(	GUIManager.GetRectAResize(37f, 37f, 104f, 104f, Anchor.eUL), rItemBG_);
		rItemTag_			= Ex.MoveRect(	GUIManager.GetRectAResize(17f, 107f, 44f, 21f, Anchor.eUL), rItemBG_);

		GUI.DrawTexture(rItemBG_, pItemBG_);

		GUI.Box(rItemImg_, "", pItem_.pInvenImg_);

		// rItemName_ is reset each frame because the marquee code below moves its x by the offset
		// and the copy width.
		rItemName_			= GUIManager.GetRectAResize(0f, 0f, 158f, 20f, Anchor.eUL);

		if( ShopBuyPopupScene.shared != null && ShopBuyPopupScene.shared.iKind_ == ShopKind.eMaterialShop )
		{
			LabelStroked(rCount_, "x" + iOverlappedCount_, pCount_);
		}

		if( bScrollName_ )
		{
			// The group clips to the name area. Two copies are drawn fWidth_ apart, so when the
			// first scrolls out, the second fills in, and the wrap in update lines up with the
			// restart.
			GUI.BeginGroup(rItemNameClip_);
			rItemName_.x -= fOffset_;
			LabelShadow(rItemName_, pItem_.getColoredLevelName(0), pItemNameL_);
			rItemName_.x += fWidth_;
			LabelShadow(rItemName_, pItem_.getColoredLevelName(0), pItemNameL_);
			GUI.EndGroup();
		}
		else
		{
			LabelShadow(rItemNameClip_, pItem_.getColoredLevelName(0), pItemNameC_);
		}

		// Tags stack upward from the same starting rect. Each drawn tag moves the next one up by
		// one tag height, and the "new" tag is the last in the stack, so it does not move it.
		if( pItem_.isSet() )
		{
			GUI.DrawTexture(rItemTag_, pTagSet_);
			rItemTag_.y -= rItemTag_.height;
		}

		// iTag_ is read as bit flags: 8 sale, 4 hot, 16 new, 32 limited, 2 bonus. A value of
		// exactly 1 skips every tag. Limited and bonus are exclusive, and either one covers the
		// whole thumbnail.
		if( pItem_.iTag_ != 1 )
		{
			if( (pItem_.iTag_ & 8) == 8 )
			{
				GUI.DrawTexture(rItemTag_, pTagSale_);
				rItemTag_.y -= rItemTag_.height;
			}

			if( (pItem_.iTag_ & 4) == 4 )
			{
				GUI.DrawTexture(rItemTag_, pTagHot_);
				rItemTag_.y -= rItemTag_.height;
			}

			if( (pItem_.iTag_ & 16) == 16 )
			{
				GUI.DrawTexture(rItemTag_, pTagNew_);
			}
			
			if( (pItem_.iTag_ & 32) == 32 )
			{
				GUI.DrawTexture(rItemBG_, pTagLimit_);
				// The 14-character sale limit string is cut at character pairs 4–5, 6–7 and 8–9,
				// parsed as integers and shown as "~a.b<day> c<hour>". int.Parse needs those
				// positions to be digits.
				if( pItem_.sSaleLimitTime_.Length == 14 )
				{
					rLimitedTextTag_ = Ex.MoveRect(GUIManager.GetRectAResize(79f, 69f, 92f, 18f, Anchor.eUL), rItemBG_);
					GUI.Label(rLimitedTextTag_, "~" + 
												int.Parse(pItem_.sSaleLimitTime_.Substring(4, 2)) + "."+ 
												int.Parse(pItem_.sSaleLimitTime_.Substring(6, 2)) + GUIManager.GetText("time_day") + " " + 
												int.Parse(pItem_.sSaleLimitTime_.Substring(8, 2)) + GUIManager.GetText("time_hour2"), 
												pLimited_);
				}
			}
			else if( (pItem_.iTag_ & 2) == 2 )
			{
				GUI.DrawTexture(rItemBG_, pTagBonus_);
			}
		}

		// Price Icon & Price
		if( ShopBuyPopupScene.shared != null && ShopBuyPopupScene.shared.iKind_ == ShopKind.eMaterialShop )
		{
			// Example: 1234567 formats as "1,234,567" and 0 as "0". The "0" placeholder guarantees
			// at least one digit.
			string sOverlappedPrice = iOverlappedPrice_.ToString("###,##0");

			LabelShadow(rPrice_, sOverlappedPrice, pPrice_);
			GUI.DrawTexture(rIcon_, bOverlappedCash_ ? pCashIcon_ : pCoinIcon_);
		}
		else
		{
			if( iType_ == ConfirmType.eCoupon )
			{
				LabelShadow(rPrice_, "x "+iNeedCount_.ToString(), pPrice_);
				GUI.Box(rIcon_, "", pCoupon_.data.pInvenImg_);
			}
			else
			{
				if (pItem_.iType3_ == ContentTypeDepth3.eCash)
				{
					LabelShadow(rPrice_, ((CashData)pItem_).getTierPrice(), pPrice_);
				}
				else if (pItem_.bIAP_)
				{
					LabelShadow(rIAPPrice_, sIAPPrice_, pIAPPrice_);

					string sOriginalPrice = pItem_.getOriginalTierPrice();

					// The strike-through appears only when the current tier price text differs
					// from the original one.
					if(sIAPPrice_ != sOriginalPrice)
					{
						rArrow_.y			= rPrice_.y+GUIManager.GetY(9f, Anchor.eUL);
						// The price is right-aligned, so the arrow sits just left of the price
						// text: the rect's right edge minus the text width minus the arrow width.
						// The original price is then placed right-aligned against the arrow, and
						// the X image is stretched across its width.
						rArrow_.x			= rPrice_.x+rPrice_.width-pIAPPrice_.CalcSize(new GUIContent(sIAPPrice_)).x-rArrow_.width;
						GUI.DrawTexture(rArrow_, pArrow_);

						rItemOriginalPrice_	= rPrice_;

						rItemOriginalPrice_.width	= pItemOriginalPrice_.CalcSize(new GUIContent(sOriginalPrice)).x;
						rItemOriginalPrice_.x		= rArrow_.x - rItemOriginalPrice_.width;

						LabelShadow(rItemOriginalPrice_, sOriginalPrice, pItemOriginalPrice_);

						rX_.x		= rItemOriginalPrice_.x;
						rX_.y		= rItemOriginalPrice_.y+GUIManager.GetY(10.5f, Anchor.eUL);
						rX_.width	= rItemOriginalPrice_.width;

						GUI.DrawTexture(rX_, pX_);
					}
				}
				else
				{
					string price = pItem_.getViewPrice(iBundle_).ToString("###,##0");

					LabelShadow(rPrice_, price, pPrice_);
					GUI.DrawTexture(rIcon_, pItem_.bCash_ ? pCashIcon_ : pCoinIcon_);

					// Packages and quest-sale items show the discount layout. The arrow position
					// is measured from the bundle-0 view price, and the struck price comes from
					// getOriginalPrice(0).
					if( pItem_.iType3_ == ContentTypeDepth3.ePackage || pItem_.isQuestSale())
					{
						rArrow_.y				= rPrice_.y+GUIManager.GetY(9f, Anchor.eUL);
						rArrow_.x				= rPrice_.x+rPrice_.width-pPrice_.CalcSize(new GUIContent(pItem_.getViewPrice(0).ToString("###,##0"))).x-rArrow_.width;

						GUI.DrawTexture(rArrow_, pArrow_);

						rItemOriginalPrice_				= rPrice_;
						string originalPrice             = pItem_.getOriginalPrice(0).ToString("###,##0");
						rItemOriginalPrice_.width		= pItemOriginalPrice_.CalcSize(new GUIContent(originalPrice)).x;
						rItemOriginalPrice_.x			= rArrow_.x - rItemOriginalPrice_.width;

						LabelShadow(rItemOriginalPrice_, originalPrice, pItemOriginalPrice_);

						rX_.x					= rItemOriginalPrice_.x;
						rX_.y					= rItemOriginalPrice_.y+GUIManager.GetY(10.5f, Anchor.eUL);
						rX_.width				= rItemOriginalPrice_.width;

						GUI.DrawTexture(rX_, pX_);
					}
				}
			}
		}
	}

	void drawBottom()
	{

		LabelShadow(rPriceText_, GUIManager.GetText("text_buy_item_dialog"), pPriceText_);

		if( CommonButton(rBuyBtn_, GUIManager.GetText("buy"), Btn.eA02, bIsPopupOn_, 0f, 0f) )
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			confirmItem();
		}

		// The quest arrow is drawn only while no nested popup is open. The coupon bottom never
		// draws it.
		if (bIsQuest6_0_ || bIsQuest6_1_ || bIsQuest9_ || bIsQuest10_ || bIsQuest13_ || bIsQuest14_)
		{
			if(!bIsPopupOn_)
            	QuestManager.shared.drawArrow(rBuyBtn_);
		}
	}

	void drawCouponBottom()
	{
		LabelShadow( rPriceText_, GUIManager.GetText("text_exchange_item_dialog"), pPriceText_ );

		if( CommonButton( rBuyBtn_, GUIManager.GetText("text_exchange"), Btn.eA02, bIsPopupOn_, 0f, 0f) )
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			confirmItem();
		}
	}

	void confirmItem()
	{
		// default(ConfirmType) is the enum's zero value. The purchase is sent to the shop handler
		// that matches ShopBuyPopupScene's current kind.
		if( iType_ == default(ConfirmType) )
		{
			if ( ShopBuyPopupScene.shared != null )
			{
				if ( ShopBuyPopupScene.shared.iKind_ == ShopKind.eRecommendItemShop )
				{
					ShopBuyPopupScene.shared.buyRecommendedItem(pItem_);
				}
				else if(ShopBuyPopupScene.shared.iKind_ == ShopKind.eMaterialShop)
				{
					ShopBuyPopupScene.shared.buyMaterial(pItem_);
				}
				else
				{
					ShopBuyPopupScene.shared.buyItem(pItem_);
				}
			}
		}
		else if( iType_ == ConfirmType.eWear )
		{
			if( ShopBuyPopupScene.shared != null )
			{
				// The wear path casts pItem_ to WearData, so the item must be of that type when
				// iType_ is eWear.
				ShopBuyPopupScene.shared.buyWear((WearData)pItem_);
			}
		}
		else if( iType_ == ConfirmType.eCoupon )
		{
			if( CouponExchangePopupScene.shared != null )
			{
				CouponExchangePopupScene.shared.exchangeSelectedWear();
			}
		}

		// hide runs after every branch, including when the target scene is null and nothing was
		// bought.
		hide();
	}

}
