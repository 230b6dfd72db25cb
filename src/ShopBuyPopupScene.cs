/*
 * Shows the buy popup for one shop item and carries out the purchase. After init, a caller runs
 * setItem, and for the material shop also overlappingItemInfo; setItem sizes the popup by item
 * kind, lays out the rects and works out the tutorial flags. Each frame, draw picks the package,
 * set or plain layout, and all three share drawItemInfo and drawBottom. The bottom shows either a
 * price and a buy button, or a source label and an OK button. Buying either hands the item to the
 * confirm popup or calls one of the buy methods, which charge gold or cash, grant the goods, log
 * the sale and hide. iBundle_, chosen with the radio buttons, feeds the prices, counts and
 * charges.
 */
using UnityEngine;

public class ShopBuyPopupScene : UIScene
{
	/// <summary>
	/// Assigned in init to the instance being initialized; confirm, warning and other scenes reach
	/// this popup through it.
	/// </summary>
	static public ShopBuyPopupScene shared;
	/// <summary>
	/// The shop the popup was opened from. It selects the title, the extra height, the price source
	/// and which buy method runs.
	/// </summary>
	public ShopKind	iKind_;
	/// <summary>
	/// The item on display. setItem sets it, release clears it, and both draw paths skip all item
	/// drawing while Ex.IsDataNull reports it empty.
	/// </summary>
	public ItemData	pItem_;
	public Friend 	pSelectedFriend_;
	/// <summary>
	/// Material-shop price set by overlappingItemInfo. In that shop it replaces the item's own
	/// price for display, for the affordability check and for the charge in buyMaterial.
	/// </summary>
	private PInt	iOverlappedPrice_ 	= new PInt("overlappedItemPrice", 0);
	/// <summary>
	/// Material-shop quantity set by overlappingItemInfo. It is shown as "x N" on the thumbnail,
	/// passed to the confirm popup and used as the mailed count.
	/// </summary>
	private PInt	iOverlappedCount_ 	= new PInt("overlappedItemCount", 0);
	
	// members
	private int				iBundle_;
	
	// textures
	private Texture2D		pItemBG_;
	/// <summary>
	/// Tag badges drawn over the thumbnail by drawItemImage; which ones appear depends on the bits
	/// of pItem_.iTag_.
	/// </summary>
	private Texture2D		pTagNew_;
	private Texture2D		pTagHot_;
	private Texture2D		pTagSale_;
	private Texture2D		pTagBonus_;
	private Texture2D		pTagLimit_;
	private Texture2D		pTagSet_;
	private GUIStyle		pLimited_;
	
	/// <summary>
	/// rItemImg_ and rItemTag_ are rebuilt from the background rect on every drawItemImage call.
	/// rItemTag_ is then moved upward as each tag is drawn, so it is only valid within that call.
	/// </summary>
	private Rect			rItemBG_;
	private Rect 			rItemImg_;
	private Rect			rItemTag_;
	private Rect			rLimitedTextTag_;
	
	private GUIStyle		pItemName_;
	private GUIStyle		pStatName_;
	private GUIStyle		pStatNameStrong_;
	private Rect			rItemName_;
	private Rect			rItemInfo_;
	
	private GUIStyle		pRecommendMsg_;
	private Rect			rRecommendMsg_;
	
	/// <summary>
	/// Filled by setItem only for IAP items. drawPrice compares it with getOriginalTierPrice to
	/// decide whether to show the sale layout.
	/// </summary>
	private string			sIAPPrice_;
	private GUIStyle		pIAPPrice_;
	private Rect			rIAPPrice_;
	
	private GUIStyle		pPriceText_;
	private GUIStyle		pPriceNotice_;
	private Texture2D		pCoinIcon_;
	private Texture2D		pCashIcon_;
	private GUIStyle		pPrice_;
	private GUIStyle		pOriginalPrice_;
	private GUIStyle		pCount_;
	private Rect			rCount_;
	private Rect			rPriceText_;
	private Rect			rPriceNotice_;
	private Rect			rIcon_;
	private Rect			rPrice_;
	private Rect			rOriginalPrice_;
	private Rect			rBuyBtn_;
	
	private GUIStyle		pSetBG_;
	private GUIStyle		pSetTitle_;
	private GUIStyle		pSetStat_;
	private GUIStyle		pSetValue_;
	private Rect			rSetBG_;
	private Rect			rSetLine_;
	/// <summary>
	/// Content height returned by the last set or package info draw. It is fed to the next frame's
	/// beginScrollView, so the scroll range follows the content one frame late.
	/// </summary>
	private float			fScrollHeight_;
	/// <summary>
	/// Three vertical spacings, scaled with GUIManager.GetY, passed as one vector to the set and
	/// package info drawers.
	/// </summary>
	private Vector3			vSetOffsetY_;
	
	private GUIStyle		pRadioBtn_;
	private Texture2D		pRadioSelected_;
	private GUIStyle		pBundle_;
	private Rect			rRadio_;
	private Rect			rBundle_;
	/// <summary>
	/// Horizontal step between the three bundle radio options, applied after each option in
	/// drawBundleSelect.
	/// </summary>
	private float			fBundleOffset_;
	
	private Texture2D		pX_;
	private Texture2D		pArrow_;
	private Rect			rArrow_;
	
	/// <summary>
	/// True when the overlapped price is paid in cash and false for gold. It picks the icon, the
	/// affordability check and the currency charged.
	/// </summary>
	private bool			bOverlappedCash_;
	
	// tutorial
	private bool			bIsQuest6_0_		= false;
	/// <summary>
	/// Tutorial flags computed by checkTutorial. While any is true and no other popup is on top, an
	/// arrow points at the buy button. Quests 9 and 10 also send extra stats after buyItem.
	/// </summary>
	private bool			bIsQuest6_1_		= false;
	private bool			bIsQuest9_			= false;
	private bool			bIsQuest10_			= false;
	private bool			bIsQuest13_			= false;
	private bool			bIsQuest14_			= false;
	
	// font
	private GUIStyle		pStatValue_;
	private GUIStyle		pStatDiff_;
	
	//===========================================================
	// init
	public override void init(SceneID iID)
	{
		// shared is assigned before base.init, so the static reference already points at this
		// instance while the base initialization runs.
		shared 				= this;
		base.init(iID);
		
		// members
		iBundle_ 			= 0;
		
		// textures
		pItemBG_ 			= getTexture("shop_thumbg_nm");
		pTagNew_ 			= getTexture("lb_new");
		pTagHot_ 			= getTexture("lb_hot");
		pTagSale_ 			= getTexture("lb_sale");
		pTagBonus_ 			= getTexture("icon_shop_bonus");
		pTagLimit_ 			= getTexture("icon_shop_limited");
		pTagSet_ 			= getTexture("lb_set");
		pLimited_ 			= getFontStyle("Nanum", 14, Color.white, TextAnchor.MiddleCenter, true);
		
		pItemName_ 			= getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft, true);
		pRecommendMsg_ 		= getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleLeft, true);
		pStatName_ 			= getFontStyle("Nanum", 20, Color.white, TextAnchor.MiddleLeft, true);
		pStatName_.wordWrap = true;
		pStatNameStrong_ 	= getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleLeft, true);
		pStatNameStrong_.wordWrap = true;
		
		pPriceText_ 		= getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleLeft, true);
		// Puts the notice text 10 scaled units to the right of the measured width of the buy-cost
		// label. setRects recomputes the same value after it resets rPriceNotice_.
		rPriceNotice_.x 	= pPriceText_.CalcSize(new GUIContent(GUIManager.GetText("text_buycost"))).x + rPriceText_.x + GUIManager.GetX(10);
		pIAPPrice_ 			= getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleRight, true);
		pPriceNotice_ 		= getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleLeft, true);
		pCoinIcon_ 			= getTexture("ic_coin");
		pCashIcon_ 			= getTexture("ic_money");
		pPrice_ 			= getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleRight, true);
		pOriginalPrice_ 	= getFontStyle("Nanum", 24, new Color(0.7f, 0.7f, 0.7f, 1.0f), TextAnchor.MiddleCenter, true);
		
		pSetBG_ 			= getTexStyle("img_set_bg", new RectOffset(10, 10, 10, 10));
		pSetTitle_ 			= getFontStyle("Nanum", 28, GUIManager.ColorFromHex("ffd92a"), TextAnchor.UpperLeft, true);
		pSetStat_ 			= getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperLeft, true);
		pSetValue_ 			= getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperRight, true);
		
		pCount_				= getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleRight, true);
		
		pRadioBtn_			= getTexStyle("img_radiobox_off");
		pRadioSelected_		= getTexture("img_radiobox_on");
		pBundle_			= getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleLeft, true);
		
		pX_					= getTexture("img_shop_x");
		pArrow_				= getTexture("img_shop_arrow2");
		
		// 팝업 몸체
		Rect rScrollVisible = GUIManager.GetRectAResize(49, 208, 532, 392);
		// The scroll view "set" gets a visible rect and a 532x392 content rect here; setRects
		// later moves it onto rSetBG_.
		Rect rScrollUnvisible = GUIManager.GetRectAResize(0, 0, 532, 392);
		addScrollView("set", rScrollVisible, rScrollUnvisible, SceneManager.shared.pDarkSkin_, ScrollViewType.eVerticalAdv);
		// Spacings of 38, 36 and 57 units in x, y and z, each scaled vertically.
		vSetOffsetY_ = new Vector3(GUIManager.GetY(38), GUIManager.GetY(36), GUIManager.GetY(57));
		
		pStatValue_				= getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleRight, true);
		pStatDiff_				= getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleLeft, true);

		iOverlappedPrice_.randRefreshCount();
		iOverlappedCount_.randRefreshCount();
		// A freshly initialized popup prices material purchases in gold until overlappingItemInfo
		// says otherwise.
		bOverlappedCash_ = false;
		
		// Marks the scene as able to close on escape and as fully initialized.
		bAllowEscape_ = true;
		bDidCompleteInit_ = true;
	}

	public override void release()
	{
		// Frees the inventory image that setItem loaded, so setItem must have run before release
		// because pItem_ is used directly.
		pItem_.releaseInvenImg();
		pItem_				= null;
		
		base.release();
	}

	//=====================================================
	// rects
	public override void setRects()
	{
		// Base rects run first so the popup body and bottom rects used as anchors below are
		// current.
		base.setRects();

		rRecommendMsg_		= GUIManager.GetRectAResize( 50, 200, 500, 60).MoveRect(rPopupBodyBG_, Anchor.eUL);		
		// Count label placed 100 units left of and 45 units up from the lower-right corner of the
		// thumbnail background rect.
		rCount_				= GUIManager.GetRectAResize(-100, -45, 85, 30).MoveRect(rItemBG_, Anchor.eLR);
		
		rItemBG_ 			= GUIManager.GetRectAResize( 44, 15, 178, 178).MoveRect(rPopupBodyBG_, Anchor.eUL);
		rItemName_ 			= GUIManager.GetRectAResize(230, 24, 200, 28).MoveRect(rPopupBodyBG_, Anchor.eUL);
		rItemInfo_ 			= GUIManager.GetRectAResize(230, 64, 100, 24).MoveRect(rPopupBodyBG_, Anchor.eUL);
		// Width runs from x 230 to 49 units short of the body's right edge, since 230 + 49 = 279.
		rItemInfo_.width 	= rPopupBodyBG_.width - GUIManager.GetX(279);
		
		rPriceText_ 		= GUIManager.GetRectAResize( 50, 20, 100, 30).MoveRect(rPopupBottomBG_, Anchor.eUL);
		rPriceNotice_ 		= GUIManager.GetRectAResize(162, 25, 200, 20).MoveRect(rPopupBottomBG_, Anchor.eUL);
		// Same placement as in init, skipped while the style is still unassigned because CalcSize
		// needs it.
		if(null != pPriceText_)
			rPriceNotice_.x = pPriceText_.CalcSize(new GUIContent(GUIManager.GetText("text_buycost"))).x + rPriceText_.x + GUIManager.GetX(10);
		rIAPPrice_			= GUIManager.GetRectAResize(-150, 20, 100, 30).MoveRect(rPopupBottomBG_, Anchor.eUR);
		rIcon_				= GUIManager.GetRectAResize(0, 8, 60, 54).MoveRect(rPopupBottomBG_, Anchor.eUL);
		rPrice_				= GUIManager.GetRectAResize(-150, 20, 100, 30).MoveRect(rPopupBottomBG_, Anchor.eUR);
		rOriginalPrice_		= GUIManager.GetRectAResize(-150, 20, 100, 30).MoveRect(rPopupBottomBG_, Anchor.eUR);
		// x -266 with width 532 centres the buy button horizontally on the bottom's lower-centre
		// anchor, 118 units up.
		rBuyBtn_			= GUIManager.GetRectAResize(-266, -118, 532, 94).MoveRect(rPopupBottomBG_, Anchor.eLC);
		
		// Set and package panel anchored to the body's lower-left corner. It starts 412 units up
		// and is 392 high, which leaves a 20-unit gap at the bottom.
		rSetBG_ 			= GUIManager.GetRectAResize( 49, -412, 532, 392).MoveRect(rPopupBodyBG_, Anchor.eLL);
		// No MoveRect here because these coordinates are used inside the scroll view's own space.
		rSetLine_ 			= GUIManager.GetRectAResize( 29, 26, 488, 28);
		
		// Radio buttons and bundle labels share a row 78 units above the body's bottom edge.
		rRadio_				= GUIManager.GetRectAResize(44, -78, 60, 60).MoveRect(rPopupBodyBG_, Anchor.eLL);
		rBundle_			= GUIManager.GetRectAResize(104, -78, 200, 60).MoveRect(rPopupBodyBG_, Anchor.eLL);
		// Options repeat every 194 units, so the three options start at x 44, 238 and 432.
		fBundleOffset_		= GUIManager.GetX(194);
		
		// Only the arrow's y and size are taken from this rect; drawPrice recomputes its x from
		// the measured price text each frame.
		rArrow_				= GUIManager.GetRectAResize(-35, 0, 30, 30).MoveRect(rOriginalPrice_, Anchor.eUC);
		
		// Scroll view viewport follows rSetBG_, and its content rect keeps the panel's full
		// 532x392 size.
		setScrollViewRect("set", rSetBG_, GUIManager.GetRectAResize( 0, 0, 532, 392));
	}
	
	
	//===========================================================
	// tutorial
	private void checkTutorial()
	{
		// Each flag needs the normal shop, one specific item name, the matching current quest and
		// a set challenge state. Quest 6 is split: challenge 0 pending points at reel_04, then
		// challenge 0 done with challenge 1 pending points at bait_02. Quest 14 checks no
		// challenge.
		bIsQuest6_0_	= QuestManager.shared.isCurrQuest(6) && !QuestManager.shared.didCompleteChallenge(6,0) 	&& pItem_.sName_ == "reel_04" 	&& iKind_ == ShopKind.eNormalShop;
		bIsQuest6_1_	= QuestManager.shared.isCurrQuest(6) && QuestManager.shared.didCompleteChallenge(6,0) && !QuestManager.shared.didCompleteChallenge(6,1) 	&& pItem_.sName_ == "bait_02" 	&& iKind_ == ShopKind.eNormalShop;
		bIsQuest9_		= QuestManager.shared.isCurrQuest(9) && QuestManager.shared.didCompleteChallenge(9,0) && !QuestManager.shared.didCompleteChallenge(9,1) 	&& pItem_.sName_ == "potion_07" && iKind_ == ShopKind.eNormalShop;
		bIsQuest10_		= QuestManager.shared.isCurrQuest(10) && !QuestManager.shared.didCompleteChallenge(10,0) 	&& pItem_.sName_ == "potion_04" && iKind_ == ShopKind.eNormalShop;
		bIsQuest13_		= QuestManager.shared.isCurrQuest(13) && !QuestManager.shared.didCompleteChallenge(13,0) 	&& pItem_.sName_ == "bait_03" 	&& iKind_ == ShopKind.eNormalShop;
		bIsQuest14_		= QuestManager.shared.isCurrQuest(14) && pItem_.sName_ == "ship_01" 						&& iKind_ == ShopKind.eNormalShop;
	}

	//===========================================================
	// etc
	public void setItem(ItemData pD, ShopKind iKind)
	{
		// Kind is stored before the title and height are chosen, and checkTutorial at the end
		// reads both fields set here.
		iKind_				= iKind;
		pItem_ 				= pD;					// 캐시 포함 아이템 정보
		pItem_.loadInvenImg();						// 아이템 텍스처
		
		// Only IAP items cache a tier price string; other items compute their prices in drawPrice.
		if(pItem_.bIAP_)							// IAP 아이템의 경우
			sIAPPrice_ = pItem_.getTierPrice();
		
		string sTitle		= GUIManager.GetText("text_buy_item");
		if(ShopKind.eRecommendItemShop == iKind)
			sTitle			= GUIManager.GetText("recommend_item");
		
		// Height is 622 for sets and packages, 269 for bundles and 193 otherwise, plus 80 for the
		// recommend message. For example, a bundled item in the recommend shop gets 269 + 80 =
		// 349.
		float fPopupHeight	= 0.0f;
		if(pItem_.isSet() || ContentTypeDepth3.ePackage == pItem_.iType3_)
			fPopupHeight	= 622.0f;
		else if(pItem_.bBundle_)
			fPopupHeight	= 269.0f;
		else
			fPopupHeight	= 193.0f;
		
		if(ShopKind.eRecommendItemShop == iKind)
			fPopupHeight	+= 80;
		
		// initPopup changes the popup size, so setRects must run right after it to re-anchor every
		// rect to the new body.
		initPopup("img_pop_top", "img_pop_body2", "img_pop_bottom", 102, fPopupHeight, 188, sTitle, 0.0f);
		setRects();
		
		// 튜토리얼
		checkTutorial();
	}

	//===========================================================
	// 보여줘야할 아이템 정보 세팅
	public void overlappingItemInfo(int iPrice, int iCount, bool bCash)
	{
		// For the material shop this must follow setItem. setItem does not reset these values, so
		// they carry over from the previous material item.
		iOverlappedPrice_.setValue(iPrice);
		iOverlappedCount_.setValue(iCount);
		bOverlappedCash_ = bCash;
	}
	
	//===========================================================
	// update
	public override void update(float fTime)
	{
		base.update(fTime);
	}
	
	//===========================================================
	// draw
	public override void draw()
	{
		// preProcess and postProcess bracket the item drawing with the alpha-scale transition.
		base.draw();
		
		preProcess(TransitionKind.eAlphaScale);
		
		// While an IAP purchase is pending, bIsPopupOn_ is forced on. Every button here takes it
		// as its disabled flag, so input is blocked.
		if(PlayerManager.shared.bPurchaseIAP_)
			bIsPopupOn_ = true;
		
		// Packages are checked first; otherwise sets get the scrolling stat panel, and everything
		// else uses the plain layout.
		if(!Ex.IsDataNull(pItem_))
		{
			if(ContentTypeDepth3.ePackage == pItem_.iType3_)
				drawPackageUI();
			else if(pItem_.isSet())
				drawSetUI();
			else
				drawUI();
		}
		
		postProcess(TransitionKind.eAlphaScale);
		
		// The cover is drawn after postProcess so it lies over the finished popup while the IAP
		// purchase runs.
		if(PlayerManager.shared.bPurchaseIAP_)
			SceneManager.shared.drawCover();
	}
	
	public override void drawNotInteractable()
	{
		// Same layout choice as draw but with no IAP blocking or cover, for frames when the popup
		// cannot take input.
		base.drawNotInteractable();
		preProcess(TransitionKind.eAlphaScale);
		
		if(!Ex.IsDataNull(pItem_))
		{
			if(ContentTypeDepth3.ePackage == pItem_.iType3_)
				drawPackageUI();
			else if(pItem_.isSet())
				drawSetUI();
			else
				drawUI();
		}
		
		postProcess(TransitionKind.eAlphaScale);
	}
	
	//==================================================================================================
	private void drawPackageUI()
	{
		// The escape key press is passed together with bIsPopupOn_. When drawPopup reports true,
		// the close sound plays and the popup hides.
		if(drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
		
		drawItemInfo();
		drawPackageInfo();
		drawBottom(); 
	}
	
	private void drawSetUI()
	{
		if(drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
		
		drawItemInfo();
		drawSetInfo();
		drawBottom();
	}
	
	private void drawUI()
	{
		if(drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
		
		drawItemInfo();
		drawBottom();
	}
	
	private void drawItemInfo()
	{
		// Thumbnail first, then name, stats, optional recommend text, bundle choice and first-buy
		// note, all placed relative to rItemInfo_ and the thumbnail.
		drawItemImage(rItemBG_);
		
		// The overlapped count only matters in the material shop, where it replaces the item's
		// bundle.
		if(ShopKind.eMaterialShop == iKind_)
			UIScene.LabelStroked(rCount_, "x"+iOverlappedCount_, pCount_);
		
		UIScene.LabelShadow(rItemName_, pItem_.getColoredLevelName(), pItemName_);
		// Stats are drawn from the top of rItemInfo_ with a 25-unit line step.
		pItem_.drawDataInfo(pStatName_, pStatValue_, pStatDiff_, rItemInfo_, GUIManager.GetY(25));
		
		if(ShopKind.eRecommendItemShop == iKind_)
		{
			UIScene.LabelShadow(rRecommendMsg_, GUIManager.GetText("recommend_item_msg"), pRecommendMsg_);	
		}
		
		// Bundle choice appears only for bundled items sold in the shop; items from other sources
		// show no radio buttons.
		if(pItem_.bBundle_)
		{
			if(pItem_.sGetFrom_ == "eShop")
			{
				drawBundleSelect();
			}
		}
		
		// Cash items with a first-gift flag show a first-purchase note while the reward can still
		// be claimed.
		if(ContentTypeDepth3.eCash == pItem_.iType3_ && ((CashData)pItem_).bFirstGift_)
		{
			if(((CashData)pItem_).canGetFirstBuyReward())
			{
				// Names containing "_04" append "_w" or "_m" depending on the character type;
				// every key drops "_sale". For example, "cash_04_sale" with eMyoung gives
				// "info_firstbuy_cash_04_w".
				if(pItem_.sName_.Contains("_04"))
				{
					if(CharacterType.eMyoung == PlayerManager.shared.pCharacter_.iCharacterType_)
					{
						// AddRect shifts the label 20 units below rItemInfo_.
						GUI.Label(GUIManager.GetRectAResize(0,20,0,0).AddRect(rItemInfo_), GUIManager.GetText("info_firstbuy_"+pItem_.sName_.Replace("_sale", "")+"_w"), pStatNameStrong_);
					}
					else
					{
						GUI.Label(GUIManager.GetRectAResize(0,20,0,0).AddRect(rItemInfo_), GUIManager.GetText("info_firstbuy_"+pItem_.sName_.Replace("_sale", "")+"_m"), pStatNameStrong_);
					}
				}	
				else
				{
					GUI.Label(GUIManager.GetRectAResize(0,20,0,0).AddRect(rItemInfo_), GUIManager.GetText("info_firstbuy_"+pItem_.sName_.Replace("_sale", "")), pStatNameStrong_);
				}
			}	
		}
	}
	
	private void drawBundleSelect()
	{
		// Local copies are shifted per option, so the stored rects stay at the first option's
		// position.
		Rect rRadio 	= rRadio_;
		Rect rBundle	= rBundle_;
		
		// Exactly three bundle indexes, 0 to 2, matching the bundle tables indexed with iBundle_
		// in the buy methods.
		for(int i=0; i<3; i++)
		{
			// An option the player cannot afford is disabled and shown in red, but an already
			// selected index is left unchanged.
			bool bEnoughMoney 		= PlayerManager.shared.haveEnoughMoneyFor(pItem_, i);
			if(UIScene.Button(rRadio, "", pRadioBtn_, bIsPopupOn_ || (!bEnoughMoney)))
			{
				SFXManager.shared.play(SFXKey.eMenuSelect);
				iBundle_ 			= i;
			}
			
			
			// Selected mark is drawn over the radio background after the button.
			if(iBundle_ == i)
				GUI.DrawTexture(rRadio, pRadioSelected_);
			
			string sBundleCount		= "x "+pItem_.getViewBundle(i).ToString()+GUIManager.GetText("text_count_bait");	

			if (!bEnoughMoney)
				sBundleCount 		= GUIManager.cRed + sBundleCount + GUIManager.cEnd;
				
			UIScene.LabelShadow(rBundle, sBundleCount, pBundle_);
			
			// Moves the next option fOriginalPrice_-independent by fBundleOffset_ to the right.
			rRadio.x			+= fBundleOffset_;
			rBundle.x			+= fBundleOffset_;
		}
	}

	//===========================================================
	// 아이템 이미지
	private void drawItemImage(Rect rItemBG)
	{
		// Image and tag rects are derived from the given background rect, so the same call works
		// for any thumbnail position.
		rItemImg_ 			= GUIManager.GetRectAResize(37, 37, 104, 104).MoveRect(rItemBG);
		rItemTag_ 			= GUIManager.GetRectAResize(17, 107, 44, 21).MoveRect(rItemBG);
		
		GUI.DrawTexture(rItemBG, pItemBG_);
		GUI.Box(rItemImg_, "", pItem_.pInvenImg_);
		
		// The set tag sits lowest; each drawn tag lifts rItemTag_ by one tag height so the next
		// one stacks above it.
		if(pItem_.isSet())
		{
			GUI.DrawTexture(rItemTag_, pTagSet_);
			rItemTag_.y			-= rItemTag_.height;
		}
		
		// An iTag_ of exactly 1 draws no tags. Otherwise each bit is tested separately: 8, 4 and
		// 16 stack in that order, 16 without lifting further.
		if(1 != pItem_.iTag_)
		{
			if(8 == (pItem_.iTag_ & 8)) // sale
			{
				GUI.DrawTexture(rItemTag_, pTagSale_);
				rItemTag_.y			-= rItemTag_.height;
			}
			
			if(4 == (pItem_.iTag_ & 4)) // hot
			{
				GUI.DrawTexture(rItemTag_, pTagHot_);
				rItemTag_.y			-= rItemTag_.height;
			}
			
			if(16 == (pItem_.iTag_ & 16)) // new
			{
				GUI.DrawTexture(rItemTag_, pTagNew_);
			}
			
			// Limited and bonus overlays cover the whole background rect. The bonus overlay is
			// drawn only when the limited bit 32 is absent.
			if(32 == (pItem_.iTag_ & 32)) // limited
			{
				GUI.DrawTexture(rItemBG, pTagLimit_);
	
				// The end-time label is drawn only for a 14-character string. Characters 4–5, 6–7
				// and 8–9 are parsed as integers, so a string with "03", "07", "15" at those
				// positions shows "~3.7" plus the day text, then "15" plus the hour text.
				if(14 == pItem_.sSaleLimitTime_.Length)
				{
					rLimitedTextTag_ 	= GUIManager.GetRectAResize(79, 69, 92, 18).MoveRect(rItemBG);
					GUI.Label(rLimitedTextTag_, "~"+int.Parse(pItem_.sSaleLimitTime_.Substring(4,2)) + "."+int.Parse(pItem_.sSaleLimitTime_.Substring(6,2)) + GUIManager.GetText("time_day") +" "+int.Parse(pItem_.sSaleLimitTime_.Substring(8,2))+GUIManager.GetText("time_hour2"), pLimited_);
				}
			}
			else if(2 == (pItem_.iTag_ & 2)) // best reward
			{
				GUI.DrawTexture(rItemBG, pTagBonus_);
			}	
		}
	}
	
	private void drawPackageInfo()
	{
		// Panel background is drawn outside the scroll view so it stays fixed while the content
		// scrolls.
		GUI.Box(rSetBG_, "", pSetBG_);
		
		beginScrollView("set", fScrollHeight_, bIsPopupOn_);
		
		// The cast relies on draw choosing this path only when iType3_ is ePackage. The returned
		// height sizes the next frame's scroll range.
		fScrollHeight_		= ((PackageData)pItem_).drawPackageInfo(pSetTitle_, pSetStat_, pSetValue_, rSetLine_, vSetOffsetY_);	
		
		endScrollView("set");
	}
	
	private void drawSetInfo()
	{
		GUI.Box(rSetBG_, "", pSetBG_);
		
		beginScrollView("set", fScrollHeight_, bIsPopupOn_);
		
		// Set stats come from pSetData_, and the returned content height is kept for the next
		// beginScrollView.
		fScrollHeight_ 		=	pItem_.pSetData_.drawSetInfo(pSetTitle_, pSetStat_, pSetValue_,  rSetLine_, vSetOffsetY_);	
		
		endScrollView("set");
	}	
	
	private void drawBottom()
	{
		// Only items whose source is "eShop" get a price and buy button; other sources show where
		// the item comes from and an OK button.
		if(pItem_.sGetFrom_ == "eShop")
		{
			drawPrice();
			drawBuyBottom();
		}
		
		else
		{
			drawOtherBottom();
		}
	}
	
	//===========================================================
	// ShopBuyPopupScene 하단
	private void drawBuyBottom()
	{
		UIScene.LabelShadow(rPriceText_, GUIManager.GetText("text_buycost"), pPriceText_);
		
		// The checks below run in a fixed order and the first failure sets the notice. The
		// material shop checks only the overlapped price in its currency; other items are checked
		// in turn for a cash limit, VIP, an owned ship, level, money for the bundle and the daily
		// limit.
		bool bNotEnoughGold		= false;
		bool bNotEnoughCash		= false;
		bool bNotEnoughVIP		= false;
		bool bNotBuyAble   	    = false;
		string sNotAble			= "";
		
		if(ShopKind.eMaterialShop == iKind_) // 섞여있는 아이템 구매
		{
			if(bOverlappedCash_)
			{
				if(!PlayerManager.shared.haveEnoughCashFor(iOverlappedPrice_.iRealValue))
				{
					bNotEnoughCash	= true;
					sNotAble 	= GUIManager.GetText("text_buy_item_dialog_notenough_cash");
				}
			}
			else
			{
				if(!PlayerManager.shared.haveEnoughGoldFor(iOverlappedPrice_.iRealValue))
				{
					bNotEnoughGold	= true;
					sNotAble 	= GUIManager.GetText("text_buy_item_dialog_notenough_gold");
				}
			}
		}
		
		else if(ContentTypeDepth3.eCash == pItem_.iType3_ && !((CashData)pItem_).canBuyMore()) // 캐시 종류
		{
			// A cash item that canBuyMore rejects is shown as already purchased, and the buy
			// button is disabled.
			bNotBuyAble		= true;
			sNotAble		= GUIManager.GetText("text_purchased");
		}
		
		else if(!PlayerManager.shared.isEnoughVIPFor(pItem_))
		{
			// A VIP shortage leaves the button enabled so that pressing it can open the VIP
			// warning.
			sNotAble = GUIManager.GetText("text_buy_item_dialog_notenough_vip");
			bNotEnoughVIP = true;
		}			
		
		else if(ContentTypeDepth2.eShip == pItem_.iType2_ && StatManager.shared.getStatValue("haveship_"+pItem_.sName_) > 0) // 이미 가지고 있는 배
		{
			// The ship is owned when the "haveship_" stat is above zero, which buyItem sets after
			// a ship purchase.
			bNotBuyAble		= true;
			sNotAble		= GUIManager.GetText("text_already_have");
		}	
		else if(!PlayerManager.shared.isEnoughLevelFor(pItem_))
		{
			bNotBuyAble		= true;
			sNotAble		= GUIManager.GetText("text_buy_item_dialog_notenough_level");
		}
		else if(!PlayerManager.shared.haveEnoughMoneyFor(pItem_, iBundle_))
		{
			if(pItem_.bCash_)
			{
				bNotEnoughCash		= true;
				sNotAble			= GUIManager.GetText("text_buy_item_dialog_notenough_cash");
			}
			else
			{
				bNotEnoughGold		= true;
				sNotAble			= GUIManager.GetText("text_buy_item_dialog_notenough_gold");
			}
		}
		else if(!pItem_.canBuyMoreToday(iBundle_))
		{
			bNotBuyAble 	= true;
			sNotAble		= GUIManager.GetText("text_buy_item_cant_buy_more_today");
		}
		
		UIScene.LabelShadow(rPriceNotice_, sNotAble, pPriceNotice_);
		
		// Outside the material shop this depends on canBuy(0) and bNotBuyAble only. Gold, cash and
		// VIP shortages reach the warning branches below only when canBuy(0) is false.
		bool bBuyAble			= pItem_.canBuy(0) && (!bNotBuyAble);
		
		// In the material shop, affordability of the overlapped price fully decides buyability.
		if(ShopKind.eMaterialShop == iKind_)
		{
			bBuyAble = (!bNotEnoughGold && !bNotEnoughCash && !bNotBuyAble);
		}
		
		// GUI.color is saved, darkened only for not-buyable states, and restored after the button.
		Color cTemp				= GUI.color;
		if(bNotBuyAble)
			GUI.color			*= GUIManager.cDarkDisabledBtn_;
		
		// The button is disabled while another popup is on top or for not-buyable states; money
		// and VIP shortages keep it pressable so a warning can be shown.
		if(UIScene.CommonButton(rBuyBtn_, GUIManager.GetText("buy"), Btn.eA02, bIsPopupOn_ || bNotBuyAble))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			
			// With confirmation on, the item, bundle and any overlapped values go to the confirm
			// popup instead of being bought here.
			if(DataManager.bBuyConfirm_)	// 구매 여부를 물어본다.
			{
				if(bBuyAble)
				{
					SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyConfirmPopup, true);
					// Confirm popup is added first so its shared instance exists before setItem is
					// called on it.
					ShopBuyConfirmPopupScene.shared.setItem(pItem_, iBundle_);
					if(ShopKind.eMaterialShop == iKind_)
						ShopBuyConfirmPopupScene.shared.overlappingItemInfo(iOverlappedPrice_.iRealValue, iOverlappedCount_.iRealValue, bOverlappedCash_);
					
					// The confirm type separates wearables from other items.
					if(ContentTypeDepth2.eWear == pItem_.iType2_)
						ShopBuyConfirmPopupScene.shared.iType_		= ConfirmType.eWear;
					else
						ShopBuyConfirmPopupScene.shared.iType_		= ConfirmType.eItem;
				}
				else if(bNotEnoughGold)
				{
					// The warning scene reads the static state, so it is set before the popup is
					// added.
					WarningPopupScene.iState_ = WarningState.eNotEnoughGold;
					SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
				}
				else if(bNotEnoughCash)
				{
					WarningPopupScene.iState_ = WarningState.eNotEnoughCash;
					SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
				}
				else if(bNotEnoughVIP)
				{
					WarningPopupScene.iState_ = WarningState.eNotEnoughVIPGrade;
					SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
				}	
			}
			else
			{
				// Without confirmation, the buy method is picked in order: recommend shop,
				// material shop, wearable, then everything else.
				if(bBuyAble) 
				{
					if(ShopKind.eRecommendItemShop == iKind_)
					{
						buyRecommendedItem(pItem_);
					}
					else if(ShopKind.eMaterialShop == iKind_)
					{
						buyMaterial(pItem_);
					}
					else if(ContentTypeDepth2.eWear == pItem_.iType2_) 
					{
						buyWear((WearData)pItem_);
					}
					else
					{
						buyItem(pItem_);
					}	
				}
				else if(bNotEnoughGold)
				{
					WarningPopupScene.iState_ = WarningState.eNotEnoughGold;
					SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
				}
				else if(bNotEnoughCash)
				{
					WarningPopupScene.iState_ = WarningState.eNotEnoughCash;
					SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
				}
				else if(bNotEnoughVIP)
				{
					WarningPopupScene.iState_ = WarningState.eNotEnoughVIPGrade;
					SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
				}
			}
		}
		GUI.color				= cTemp;
		
		// 튜토리얼
		if(bIsQuest6_0_ || bIsQuest6_1_ || bIsQuest9_ || bIsQuest10_ || bIsQuest13_ || bIsQuest14_)
		{
			// Tutorial arrow is hidden while another popup covers this one.
			if(!bIsPopupOn_)
				QuestManager.shared.drawArrow(rBuyBtn_);
		}
	}
	
	private void drawOtherBottom()
	{
		// Label text key comes from the source, e.g. sGetFrom_ "eQuest" gives key
		// "text_from_eQuest".
		UIScene.LabelShadow(rPriceText_, GUIManager.GetText("text_from_"+pItem_.sGetFrom_), pPriceText_);

		// Items not sold in the shop only offer an OK button that closes the popup.
		if(UIScene.CommonButton(rBuyBtn_, GUIManager.GetText("OK"), Btn.eA02, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
	}

	private void drawPrice()
	{
		// Material shop shows the overlapped price with a coin or cash icon chosen by
		// bOverlappedCash_.
		if(ShopKind.eMaterialShop == iKind_)
		{
			// "###,##0" groups thousands and always keeps one digit: 12345 gives "12,345" and 0
			// gives "0".
			string sPrice = iOverlappedPrice_.ToString("###,##0");
			UIScene.LabelShadow(rPrice_, sPrice, pPrice_);
			// Price text is right-aligned, so the icon's x is the rect's right edge minus the
			// measured text width minus the icon width, placing it just left of the digits.
			rIcon_.x			= rPrice_.x+rPrice_.width-pPrice_.CalcSize(new GUIContent(sPrice)).x-rIcon_.width;
			GUI.DrawTexture(rIcon_, bOverlappedCash_ ? pCashIcon_ : pCoinIcon_ );
		}
		else if(ContentTypeDepth3.eCash == pItem_.iType3_)	// 캐시는 무조건 Real Value로
		{
			// Cash items always show their tier price string and no icon.
			UIScene.LabelShadow(rPrice_, ((CashData)pItem_).getTierPrice(), pPrice_);
		}
		else if(pItem_.bIAP_)	// IAP 가격
		{
			// Differing original and current tier strings mean a sale layout; equal strings show
			// one price.
			string sOriginalPrice			= pItem_.getOriginalTierPrice();
			string sCurrentPrice			= sIAPPrice_;
			
			// Sale layout reads right to left: current price, arrow, then the original price sized
			// to its text with the cross texture over it.
			if(sOriginalPrice != sCurrentPrice) // 세일
			{
				UIScene.LabelShadow(rPrice_, sCurrentPrice, pPrice_);
				
				Rect rArrow		= rArrow_;
				// Arrow is placed flush left of the measured current price.
				rArrow.x		= rPrice_.x+rPrice_.width-pPrice_.CalcSize(new GUIContent(sCurrentPrice)).x-rArrow.width;
				GUI.DrawTexture(rArrow, pArrow_);
				Vector2 vSize 	= pOriginalPrice_.CalcSize(new GUIContent(sOriginalPrice));
				Rect rOriginal	= rOriginalPrice_;
				rOriginal.x		= rArrow.x-vSize.x;
				rOriginal.width	= vSize.x;
				UIScene.LabelShadow(rOriginal, sOriginalPrice, pOriginalPrice_);
				// Cross texture is drawn over the original price to strike it out.
				GUI.DrawTexture(rOriginal, pX_);
			}
			else
			{
				UIScene.LabelShadow(rIAPPrice_, sIAPPrice_, pIAPPrice_);
			}
		}
		else if(ContentTypeDepth3.ePackage == pItem_.iType3_ || pItem_.isQuestSale())
		{
			// The main slot shows getViewPrice(0), and the struck-out slot shows
			// getOriginalPrice(0).
			float fOriginalPrice 	= pItem_.getViewPrice(0);
			float fPrice			= pItem_.getOriginalPrice(0);
			string sOriginalPrice 	= fOriginalPrice.ToString("###,##0");
			
			UIScene.LabelShadow(rPrice_, sOriginalPrice, pPrice_);
			
			Rect rArrow		= rArrow_;
			// Arrow goes left of the main price, the struck-out price left of the arrow, and the
			// currency icon left of that.
			rArrow.x		= rPrice_.x+rPrice_.width-pPrice_.CalcSize(new GUIContent(sOriginalPrice)).x-rArrow.width;
			GUI.DrawTexture(rArrow, pArrow_);
			Vector2 vSize 	= pOriginalPrice_.CalcSize(new GUIContent(fPrice.ToString("###,##0")));
			Rect rOriginal	= rOriginalPrice_;
			rOriginal.x		= rArrow.x-vSize.x;
			rOriginal.width	= vSize.x;
			UIScene.LabelShadow(rOriginal, fPrice.ToString("###,##0"), pOriginalPrice_);
			GUI.DrawTexture(rOriginal, pX_);
			// Here the icon follows the struck-out price rather than the main one.
			rIcon_.x				= rOriginal.x-rIcon_.width;
			GUI.DrawTexture(rIcon_, pItem_.bCash_ ? pCashIcon_ : pCoinIcon_ );
		}
		else	
		{
			// Plain items price the currently selected bundle, so the figure changes as the radio
			// selection changes.
			string sPrice 			= pItem_.getViewPrice(iBundle_).ToString("###,##0");
			
			UIScene.LabelShadow(rPrice_, sPrice, pPrice_);
			// Same right-aligned icon placement as the material-shop branch.
			rIcon_.x			= rPrice_.x+rPrice_.width-pPrice_.CalcSize(new GUIContent(sPrice)).x-rIcon_.width;
			GUI.DrawTexture(rIcon_, pItem_.bCash_ ? pCashIcon_ : pCoinIcon_ );
		}
	}
	
	//==================================
	// 추천이템 구매
	public void buyRecommendedItem(ItemData pData)
	{
		// The recommended count is the bundle that the price is multiplied by (getRealBundle);
		// items without bundles count as one.
		int iCount 				= 1;
		
		// Packages count as one; stones and potions take their count from the static bundle tables
		// at iBundle_. Every other type asks the item for its real bundle.
		switch(pData.iType3_)
		{
		case ContentTypeDepth3.ePackage :
			iCount = 1;
			break;
		case ContentTypeDepth3.eEStone :
			iCount = EStoneData.pBundle_[iBundle_].iRealValue;
			break;
		case ContentTypeDepth3.ePotion :
			iCount = PotionData.pBundle_[iBundle_].iRealValue;
			break;
		default:
			iCount = pData.getRealBundle(iBundle_);
			break;
		}
	
		// 돈을 낸다.
		if(pData.bIAP_)
			PlayerManager.shared.purchaseIAP(pData.sName_, "");
		else
		{
			// Non-IAP purchases are charged the real price of the selected bundle, then delivered
			// by mail instead of into the bag.
			if(!pData.bCash_)
				PlayerManager.shared.updateGold(-pData.getRealPrice(iBundle_), pData.sName_);
			else
				PlayerManager.shared.updateCash(-pData.getRealPrice(iBundle_), pData.sName_);
			// Mail subject is the localized name, " X " and the count, e.g. a bait name with count
			// 20 gives "<name> X 20".
			MailManager.shared.addMail("99996", PlayerManager.shared.memberID, GUIManager.GetText(pData.sName_) + " X " + iCount, pData.sName_, iCount);
			StatManager.shared.sendStatInfo("itembuy", pData);
			hide();
		}		
	}	
	
	//==================================
	// 소재 구매
	public void buyMaterial(ItemData pData)
	{
		// Material purchases use only the overlapped count, price and currency, not the item's
		// bundle or price.
		int iCount 				= iOverlappedCount_.iRealValue;
		if(!bOverlappedCash_)
			PlayerManager.shared.updateGold(-iOverlappedPrice_.iRealValue, pData.sName_);
		else
			PlayerManager.shared.updateCash(-iOverlappedPrice_.iRealValue, pData.sName_);
		
		// Goods arrive by mail, so no bag space check is made.
		MailManager.shared.addMail("99996", PlayerManager.shared.memberID, GUIManager.GetText(pData.sName_) + " X " + iCount, pData.sName_, iCount);
		StatManager.shared.sendStatInfo("itembuy", pData);		
		hide();
	}

	//==================================
	// 기타 아이템 구매
	public void buyItem(ItemData	pData)
	{
		// Cash-category items are handled here and always return before the per-type switch below.
		if(pData.iType2_ == ContentTypeDepth2.eCash)
		{
			CashData kData 			= (CashData)pData;
			
			// Real-money cash goes through IAP. Gold and hook types convert cash into gold or HP
			// in this method.
			if(kData.iCashType_ == CashType.eCash)
			{
				PlayerManager.shared.purchaseIAP(pData.sName_, "");
			}
			else if(kData.iCashType_ == CashType.eGold)
			{
				// A zero or negative price returns without charging, granting or hiding, leaving
				// the popup open.
				if(pData.getRealPrice(0) <= 0)
					return;

				PlayerManager.shared.updateGold(kData.iAmount_.iRealValue, pData.sName_);
				PlayerManager.shared.updateCash(-pData.getRealPrice(0), pData.sName_);
				StatManager.shared.updateValue("buycash_" + pData.sName_, 1);
				TDLog(pData, kData.iAmount_.iRealValue);
				hide();
				SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuySuccessPopup, true);
				ShopBuySuccessPopupScene.shared.setItem(pData);
			}	
			else if(kData.iCashType_ == CashType.eHook)
			{
				if(pData.getRealPrice(0) <= 0)
					return;	

				// HP granted is the base amount plus the bonus amount.
				PlayerManager.shared.getHP(kData.iAmount_.iRealValue+kData.iBonusAmount_.iRealValue, true);
				PlayerManager.shared.updateCash(-pData.getRealPrice(0), pData.sName_);
				StatManager.shared.updateValue("buycash_" + pData.sName_, 1);
				
				// The hookmax items also recalculate stats and then refill HP to the new maximum.
				if(kData.sName_.Contains("cash_hookmax"))
				{
					PlayerManager.shared.calcStat();
					PlayerManager.shared.setHPFull();
				}
				
				TDLog(pData, kData.iAmount_.iRealValue+kData.iBonusAmount_.iRealValue);
				hide();
				SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuySuccessPopup, true);
				ShopBuySuccessPopupScene.shared.setItem(pData);
			}
			
			// Any other cash type does nothing and leaves the popup open.
			return;
		}
		
		// Non-cash IAP items only start the store purchase; granting is left to the IAP flow.
		if(pData.bIAP_)
		{
			PlayerManager.shared.purchaseIAP(pData.sName_, "");
			return;
		}
		
		// Holds the granted item for the shared follow-up after the switch. It stays null for
		// ships, packages, full bags and types not listed.
		Item pI					= null;
		
		switch(pData.iType3_)
		{
		// Each bag item case follows the same steps: build it, check bag space, queue it in the
		// change list, commit with addItem, charge, log and hide. A full bag does nothing and
		// leaves the popup open.
		case ContentTypeDepth3.eRod		:
			Rod pR				= new Rod();
			pR.init((RodData)pData);															// rod init
			// A new rod starts at its data's full durability.
			pR.fDurability_.setValue(pR.data.fDurability_.fRealValue);							// rod durability fill
			
			if(PlayerManager.shared.doesBagHaveSpaceFor(pData.sName_, 1))	// 구입하고자 하는 아이템을 가방에 넣을 수 있는지
			{
				PlayerManager.shared.addChangeList(pR);// 정상적으로 바구니가 비어있을 경우.
				PlayerManager.shared.addItem();
				if(!pData.bCash_)
					PlayerManager.shared.updateGold(-pR.data.getRealPrice(0), pR.data.sName_);
				else
					PlayerManager.shared.updateCash(-pR.data.getRealPrice(0), pR.data.sName_);
				
				pI = pR;
				TDLog(pData, 1);
				hide();
			}
			break;
			
		case ContentTypeDepth3.eReel	:
			Reel pR2			= new Reel();
			pR2.init((ReelData)pData);
			pR2.fDurability_.setValue(pR2.data.fDurability_.fRealValue);
			
			if(PlayerManager.shared.doesBagHaveSpaceFor(pData.sName_, 1))
			{
				PlayerManager.shared.addChangeList(pR2);
				PlayerManager.shared.addItem();

				if(!pData.bCash_)
					PlayerManager.shared.updateGold(-pR2.data.getRealPrice(0), pR2.data.sName_);
				else
					PlayerManager.shared.updateCash(-pR2.data.getRealPrice(0), pR2.data.sName_);

				pI = pR2;
				TDLog(pData, 1);
				hide();
			}
			break;
	
		case ContentTypeDepth3.eLine	:
			Line pR3			= new Line();
			pR3.init((LineData)pData);
			pR3.fDurability_.setValue(pR3.data.fDurability_.fRealValue);
			
			if(PlayerManager.shared.doesBagHaveSpaceFor(pData.sName_, 1))
			{
				PlayerManager.shared.addChangeList(pR3);
				PlayerManager.shared.addItem();

				if(!pData.bCash_)
					PlayerManager.shared.updateGold(-pR3.data.getRealPrice(0), pR3.data.sName_);
				else
					PlayerManager.shared.updateCash(-pR3.data.getRealPrice(0), pR3.data.sName_);

				pI = pR3;
				TDLog(pData, 1);
				hide();
			}
			break;

		// Stackable items check space with the bundle's iRealValue but queue and count the item
		// with iViewValue, and they are charged for the selected bundle.
		case ContentTypeDepth3.eBait	:
			Bait pR5			= new Bait();;
			pR5.init((BaitData)pData);

			if(PlayerManager.shared.doesBagHaveSpaceFor(pData.sName_, BaitData.pBundle_[iBundle_].iRealValue))
			{
				PlayerManager.shared.addChangeList(pR5, BaitData.pBundle_[iBundle_].iViewValue);
				PlayerManager.shared.addItem();
				pR5.iCount_.setValue(BaitData.pBundle_[iBundle_].iViewValue);
				if(!pData.bCash_)
					PlayerManager.shared.updateGold(-pR5.data.getRealPrice(iBundle_), pR5.data.sName_);
				else
					PlayerManager.shared.updateCash(-pR5.data.getRealPrice(iBundle_), pR5.data.sName_);

				pI = pR5;
				TDLog(pData, BaitData.pBundle_[iBundle_].iRealValue, iBundle_);

				hide();
				StatManager.shared.sendStatInfo("itembuy", (Item)pR5, BaitData.pBundle_[iBundle_].iViewValue);
			}
			break;

		case ContentTypeDepth3.eEStone	:
			EStone pR6			= new EStone();
			pR6.init((EStoneData)pData);
			
			if(PlayerManager.shared.doesBagHaveSpaceFor(pData.sName_, EStoneData.pBundle_[iBundle_].iRealValue))
			{
				if(pData.sName_ == "estone_02")		// 강화석 II 인 경우 1로 바꿔서 지급한다.
				{
					// The substitute stone takes its data from the estone_01 entry and receives
					// the bundle's view count. The charge below still uses the estone_02 price.
					EStoneData	kData		= DataManager.shared.pEStoneDatas_["estone_01"] as EStoneData;
					EStone		kEStone		= new EStone();
					kEStone.iCount_.setValue(EStoneData.pBundle_[iBundle_].iViewValue);
					
					kEStone.init(kData);
					pI		= kEStone;
					
					PlayerManager.shared.addChangeList(kEStone, EStoneData.pBundle_[iBundle_].iViewValue);
				}
				else
				{
					pI = pR6;
					PlayerManager.shared.addChangeList(pR6, EStoneData.pBundle_[iBundle_].iViewValue);
				}
				
				PlayerManager.shared.addItem();
				
				if(!pData.bCash_)
					PlayerManager.shared.updateGold(-pR6.data.getRealPrice(iBundle_), pR6.data.sName_);
				else
					PlayerManager.shared.updateCash(-pR6.data.getRealPrice(iBundle_), pR6.data.sName_);
				
				TDLog(pData, EStoneData.pBundle_[iBundle_].iRealValue, iBundle_);
				hide();
			}
			break;
	
		case ContentTypeDepth3.ePotion	:
			Potion pR7			= new Potion();
			pR7.init((PotionData)pData);
			
			if(PlayerManager.shared.doesBagHaveSpaceFor(pData.sName_, PotionData.pBundle_[iBundle_].iRealValue))
			{
				PlayerManager.shared.addChangeList(pR7, PotionData.pBundle_[iBundle_].iViewValue);
				PlayerManager.shared.addItem();
				pR7.iCount_.setValue(PotionData.pBundle_[iBundle_].iViewValue);
				
				if(!pData.bCash_)
					PlayerManager.shared.updateGold(-pR7.data.getRealPrice(iBundle_), pR7.data.sName_);
				else
					PlayerManager.shared.updateCash(-pR7.data.getRealPrice(iBundle_), pR7.data.sName_);
				
				pI = pR7;
				TDLog(pData, PotionData.pBundle_[iBundle_].iRealValue, iBundle_);
				hide();
			}
			break;

		case ContentTypeDepth3.eKey:
			Key	kKey		= new Key();
			kKey.init((KeyData)pData);
				
			if(PlayerManager.shared.doesBagHaveSpaceFor(pData.sName_, KeyData.pBundle_[iBundle_].iRealValue))
			{
				PlayerManager.shared.addChangeList(kKey, KeyData.pBundle_[iBundle_].iViewValue);
				PlayerManager.shared.addItem();
				kKey.iCount_.setValue(KeyData.pBundle_[iBundle_].iViewValue);
					
				if(!pData.bCash_)
					PlayerManager.shared.updateGold(-kKey.data.getRealPrice(iBundle_), kKey.data.sName_);
				else
					PlayerManager.shared.updateCash(-kKey.data.getRealPrice(iBundle_), kKey.data.sName_);
					
				TDLog(pData, KeyData.pBundle_[iBundle_].iRealValue, iBundle_);
				pI = kKey;
				hide();
			}
			break;
				
		case ContentTypeDepth3.eBlueprint:
			Blueprint pR8	= new Blueprint();
			pR8.init((BlueprintData)pData);
			
			if(PlayerManager.shared.doesBagHaveSpaceFor(pData.sName_, 1))
			{
				PlayerManager.shared.addChangeList(pR8, 1);
				PlayerManager.shared.addItem();
				
				if(!pData.bCash_)
					PlayerManager.shared.updateGold(-pR8.data.getRealPrice(0), pR8.data.sName_);
				else
					PlayerManager.shared.updateCash(-pR8.data.getRealPrice(0), pR8.data.sName_);
				
				pI = pR8;
				TDLog(pData, 1);
				hide();
			}
			break;
			
		// Ships skip the bag and are charged right away. The "haveship_" stat then blocks a second
		// purchase in drawBuyBottom.
		case ContentTypeDepth3.eShip:							// 즉시 지급
			if(!pData.bCash_)
				PlayerManager.shared.updateGold(-pData.getRealPrice(0), pData.sName_);
			else
				PlayerManager.shared.updateCash(-pData.getRealPrice(0), pData.sName_);

			StatManager.shared.updateValue("haveship_"+pData.sName_, 1);
			StatManager.shared.sendStatInfo("itemget_"+pData.sName_);
			// Refreshes area info only when the area select popup exists, so the ship's effect
			// shows there.
			if(null != AreaSelectPopupScene.shared)
				AreaSelectPopupScene.shared.refreshAreaInfo();
			TDLog(pData, 1);
			hide();
			break;
		
		case ContentTypeDepth3.ePackage:
			PackageData	pPackage	= (PackageData)pData;
			
			// Space is checked once for all package contents, so a package is granted whole or not
			// at all.
			if(PlayerManager.shared.doesBagHaveSpaceForAllPackageItems(pPackage))				// 정상적으로 바구니가 비어있을 경우.
			{
				foreach(PackageItem pItem in pPackage.pItems_)
				{
					// Entries are sorted by substring in this order: cash, gold, hook, then real
					// items. A name containing both "cash" and "gold" is granted as cash.
					if(pItem.sItem_.Contains("cash"))											// 캐시 아이템일 때
					{
						PlayerManager.shared.updateCash(pItem.iCount_, "shop_"+pPackage.sName_+"_"+pPackage.sName_);
					}
					else if(pItem.sItem_.Contains("gold"))
					{
						PlayerManager.shared.updateGold(pItem.iCount_, "shop_"+pPackage.sName_+"_"+pPackage.sName_);	
					}
					else if(pItem.sItem_.Contains("hook"))
					{
						PlayerManager.shared.getHP(pItem.iCount_, true);
					}
					else if(!Ex.IsDataNull(pItem.pItem_))
					{
						// Real items are built by name, given the entry count and queued, and all
						// of them are committed by the single addItem below.
						Item pNewItem 			= Item.InitItemWithName(pItem.sItem_);
						pNewItem.iCount_.setValue(pItem.iCount_);
						PlayerManager.shared.addChangeList(pNewItem, pItem.iCount_);
						
						StatManager.shared.sendStatInfo("itemget", pNewItem, pNewItem.iCount_.iViewValue);
					}	
				}
				
				PlayerManager.shared.addItem();
				
				// The package price is charged only after every entry has been granted.
				if(!pPackage.bCash_)
					PlayerManager.shared.updateGold(-pData.getRealPrice(0), pData.sName_);
				else
					PlayerManager.shared.updateCash(-pData.getRealPrice(0), pData.sName_);

				StatManager.shared.sendStatInfo("itembuy", (ItemData)pPackage);
				TDLog(pData, 1);
				hide();
			}
			break;
		}
		
		// Runs only when a bag item was granted. It offers the equip popup, sends stats and quest
		// purchase stats, and records today's bought amount.
		if(!Ex.IsContentNull(pI))
		{
			if(PlayerManager.shared.willShowEquipPopup(pI))
			{
				SceneManager.shared.addPopupOnMainThread(SceneID.eEquipPopup, true);
				EquipPopupScene.shared.setItem(pI);
			}
			
			StatManager.shared.sendStatInfo("itemget", pI, pI.iCount_.iViewValue);
			
			// Quest stats use the flags computed when the popup was set up, not live quest state.
			if(bIsQuest9_)
			{
				StatManager.shared.sendStatInfo("questbuy_potion_07", pI.iCount_.iViewValue);
			}
			if(bIsQuest10_)
			{
				StatManager.shared.sendStatInfo("questbuy_potion_04", pI.iCount_.iViewValue);
			}
			// reel_04 sends its quest stat whenever it is on quest sale, regardless of the
			// tutorial flags.
			if("reel_04" == pData.sName_ && pData.isQuestSale())
			{
				StatManager.shared.sendStatInfo("questbuy_reel_04", pI.iCount_.iViewValue);
			}
			
			// Today's purchase counter uses the real count, which canBuyMoreToday in drawBuyBottom
			// checks against the limit.
			pI.data.updateBoughtAmountToday(pI.iCount_.iRealValue);
		}
	}
	
	//==================================
	// 의상 구입
	public void buyWear(WearData pWD)
	{
		Wear pWear 	= null;
		// Builds the concrete wear object for one of the five slot types.
		switch(pWD.iType3_)
		{
		case ContentTypeDepth3.eTop:
			Top pTop = new Top();
			pTop.init(pWD);
			pWear = pTop;
			break;
		case ContentTypeDepth3.eBottom:
			Bottom pBottom = new Bottom();
			pBottom.init(pWD);
			pWear = pBottom;
			break;
		case ContentTypeDepth3.eHat:
			Hat pHat = new Hat();
			pHat.init(pWD);
			pWear = pHat;
			break;
		case ContentTypeDepth3.eGlove:
			Glove pGlove = new Glove();
			pGlove.init(pWD);
			pWear = pGlove;
			break;
		case ContentTypeDepth3.eShoe:
			Shoe pShoe = new Shoe();
			pShoe.init(pWD);
			pWear = pShoe;
			break;
		}
		
		// A new wear item starts at its data's full durability.
		pWear.fDurability_.setValue(pWear.data.fDurability_.fRealValue);
		
		// Only when the bag has space are the item logged, committed, charged and the popup
		// hidden; otherwise it stays open.
		if((!Ex.IsContentNull(pWear)) && PlayerManager.shared.doesBagHaveSpaceFor(pWD.sName_, 1))
		{
			TDLog(pWD, 1);
			PlayerManager.shared.addChangeList(pWear, 1);
			PlayerManager.shared.addItem();
			if(!pWD.bCash_)
				PlayerManager.shared.updateGold(-pWD.getRealPrice(0), pWD.sName_);
			else
				PlayerManager.shared.updateCash(-pWD.getRealPrice(0), pWD.sName_);

			hide();
			
			// Unlike buyItem, wear purchases always open the equip popup.
			SceneManager.shared.addPopupOnMainThread(SceneID.eEquipPopup, true);
			EquipPopupScene.shared.setItem(pWear);
			
			StatManager.shared.sendStatInfo("itemget", (Item)pWear, 1);
		}
		
		// Clears the shop's selection for this wear data whenever a shop scene exists, whether or
		// not the purchase went through.
		if(null != ShopScene.shared)
		{
			ShopScene.shared.deselected(pWear.data);
		}
	}
	
	//============================================================================
	private void TDLog(ItemData pItem, int iCount)
	{
		// Cash purchases are logged with the count and the base real price; gold purchases are
		// logged as gold spent with the same price.
		if(pItem.bCash_)
			PluginManager.shared.TDBuyItem(pItem.sName_, iCount, pItem.getRealPrice(0));
		else
			PluginManager.shared.UseGold(pItem.getRealPrice(0), "Buy", pItem.sName_);
	}
	
	/// <summary>
	/// Same as the two-argument version but priced at the given bundle index, as used for stackable
	/// items.
	/// </summary>
	private void TDLog(ItemData pItem, int iCount, int iBundle)
	{
		if(pItem.bCash_)
			PluginManager.shared.TDBuyItem(pItem.sName_, iCount, pItem.getRealPrice(iBundle));
		else
			PluginManager.shared.UseGold(pItem.getRealPrice(iBundle), "Buy", pItem.sName_);
	}
}
