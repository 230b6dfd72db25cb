/*
 * Shows a level-up popup: the new level drawn as digit sprites on a rotating emblem, up to three
 * items unlocked at the player's current level, the items that unlock at the next level, and the
 * name of any area that opens at the shown level. init calls loadItems first, which reads the
 * static iLevel_ and the player data to fill the item lists, vending tables, digit array and area
 * list. setRects lays out every rect, and both draw paths render through drawGUI. update
 * accumulates fTime_, which staggers the lock-to-unlock icons, the title switch and the buttons.
 * release frees the item images and picks which shop popup scene loads next.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpPopupScene : UIScene
{
	/// <summary>
	/// Level shown by the digit sprites. loadItems also uses it to pick the vending tables and
	/// areas, so it must be set before init runs.
	/// </summary>
	public static int iLevel_ = 1;
	public static LevelUpPopupScene shared;
	public float fTime_;
	public static bool bNeedToShowLevelUp_;
	/// <summary>
	/// Set by the first drawEmblem after init, so the level-up sound plays once per showing.
	/// </summary>
	public bool bDidShownActually_;

	/// <summary>
	/// Written by collectItems as items are found; it holds whatever the last collectItems call
	/// left.
	/// </summary>
	public LvUpPopupShopBtnDest eDest;
	/// <summary>
	/// Rebuilt on every loadItems call; isAvailableVendingItem searches all of its values.
	/// </summary>
	public Dictionary<VendingKind, Vending> pTargetVendings_ = new Dictionary<VendingKind, Vending>(); 
	public List<ItemData> pUnlockedItems_ = new List<ItemData>();
	public List<ItemData> pNextUnlocks_ = new List<ItemData>();
	public List<AreaData> pAreas_ = new List<AreaData>();

	GUIStyle			pTopBG_;
	Rect				rTopBG_;
	GUIStyle			pBodyBG_;
	Rect				rBodyBG_;

	GUIStyle			pNewArea_;
	GUIStyle			pItemSlot_;
	Rect				rItemSlot_;
	Rect				rItem_;

	GUIStyle			pItemName_;
	Rect				rItemName_;
	Rect				rItemSlot2_;
	Rect				rItem2_;
	GUIStyle			pItemName2_;
	Rect				rItemName2_;
	
	Texture2D			pLock_;
	Rect				rLock_;
	Texture2D			pUnlock_;
	Rect				rUnlock_;
	Texture2D			pNextLevel_;
	Rect				rNextLevel_;
	
	Rect				rButton_;

	Texture2D			pEmblem_;
	Rect				rEmblem_;
	Texture2D			pEmblemEffect1_;
	Texture2D			pEmblemEffect2_;
	Rect				rEmblemEffect_;
	Texture2D			pLevelText_;
	Rect				rLevelText_;
	Texture2D			pLevelNum_;
	Rect				rUnlockSlots_;
	Rect				rLockedSlots_;
	GUIStyle			pNoUnlockedItems_;
	Rect				rNoUnlockedItems_;
	GUIStyle			pNoNextlevelItems_;
	Rect				rNoNextlevelItems_;

	/// <summary>
	/// Decimal digits of iLevel_, most significant first; for example, 23 gives {2, 3}.
	/// </summary>
	int[]				pLevelNums_;


	public override void init(SceneID iID)
	{
		shared = this;
		loadItems();			//super init 보다 먼저 호출되어야

		base.init(iID);
		// Flags are reset here so a reused instance plays the sound and accepts confirm again.
		bNeedToShowLevelUp_ = false;
		bDidShownActually_ = false;
		bIsHiding_ = false;
		pTopBG_ = getTexStyle("img_event_bg", new RectOffset(10, 10, 10, 0));
		pBodyBG_ = getTexStyle("img_event_bg2", new RectOffset(10, 10, 0, 10));

		pNewArea_ = getFontStyle("Nanum", 32, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);
		pItemSlot_ = getTexStyle("img_event_itembg", new RectOffset(10, 10, 10, 10));

		pItemName_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleCenter, true);
		pItemName2_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleCenter, true);

		pNoUnlockedItems_ = getFontStyle("Nanum", 30, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleCenter, true);
		pNoNextlevelItems_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("333333ff"), TextAnchor.MiddleCenter, true);

		pLock_ = getTexture("levelup_icon_lock_12x18");
		pUnlock_ = getTexture("levelup_icon_unlock_18");
		pNextLevel_ = getTexture("levelup__text_nextlevel_124x28");

		pEmblem_ = getTexture("levelup_454x254");
		pEmblemEffect1_ = getTexture("img_levelup_effect_1");
		pEmblemEffect2_ = getTexture("img_levelup_effect_2");
		
		pLevelText_ = getTexture("levelup_text_82x34");
		pLevelNum_ = getTexture("levelup_text_number_66x80");
	}
		
	public override void setRects()
	{
		base.setRects();
		// A 584x922 popup frame centred on screen; the background, emblem and button rects are
		// offset from it.
		Rect r = GUIManager.GetRectAResize(-292, -461, 584, 922, Anchor.eMC);

		rEmblem_ = GUIManager.GetRectAResize(-227, 140, 454, 254, Anchor.eUL).MoveRect(r, Anchor.eUC);
		rEmblemEffect_ = GUIManager.GetRectAResize(-350, -83, 700, 700, Anchor.eUL).MoveRect(r, Anchor.eUC);
		rLevelText_ = GUIManager.GetRectAResize(184, 22, 82, 34, Anchor.eUL).MoveRect(rEmblem_);

		rTopBG_ = GUIManager.GetRectAResize(0, 420, 584, 97, Anchor.eUL).MoveRect(r);
		rBodyBG_ = GUIManager.GetRectAResize(0, 517, 584, 301, Anchor.eUL).MoveRect(r);

		rItemSlot_ = GUIManager.GetRectAResize(0, 0, 122, 122, Anchor.eUL);
		rItem_ = GUIManager.GetRectAResize(10, 10, -20, -20, Anchor.eUL).AddRect(rItemSlot_);
		rItemName_ = GUIManager.GetRectAResize(-10, 130, 142, 22, Anchor.eUL).MoveRect(rItemSlot_);

		rItemSlot2_ = GUIManager.GetRectAResize(0, 0, 62, 62, Anchor.eUL);
		rItem2_ = GUIManager.GetRectAResize(6, 6, -12, -12, Anchor.eUL).AddRect(rItemSlot2_);
		rItemName2_ = GUIManager.GetRectAResize(-10, 66, 82, 16, Anchor.eUL).MoveRect(rItemSlot2_);

		rUnlock_ = GUIManager.GetRectAResize(-28, -23, 18, 18, Anchor.eUL);
		rLock_ = GUIManager.GetRectAResize(-17, -23, 12, 18, Anchor.eUL);
		
		// An x of 231 centres one 122-wide slot in the 584-wide body, since (584-122)/2 = 231;
		// drawBody shifts it left when there are more items.
		rUnlockSlots_ = GUIManager.GetRectAResize(231, 20, 122, 122, Anchor.eUL).MoveRect(rBodyBG_);
		rNextLevel_ = GUIManager.GetRectAResize(-62, 180, 124, 28, Anchor.eUL).MoveRect(rBodyBG_, Anchor.eUC);
		// 261 = (584-62)/2 centres one small next-level slot; drawBody shifts it by the item
		// count.
		rLockedSlots_ = GUIManager.GetRectAResize(261, 213, 62, 62, Anchor.eUL).MoveRect(rBodyBG_);
		
		rButton_ = GUIManager.GetRectAResize(0, 828, 584, 95, Anchor.eUL).MoveRect(r);

		rNoUnlockedItems_ = GUIManager.GetRectAResize(-200, 20, 400, 122, Anchor.eUL).MoveRect(rBodyBG_, Anchor.eUC);
		rNoNextlevelItems_ = GUIManager.GetRectAResize(-200, 213, 400, 62, Anchor.eUL).MoveRect(rBodyBG_, Anchor.eUC);
	}

	void drawGUI()
	{
		drawTop();
		drawBody();
		drawEmblem();
		drawButtons();
	}

	void drawEmblem()
	{
		if( false == bDidShownActually_ )
		{
			SFXManager.shared.playWithReducingBGM(SFXKey.eLevelUp);
			bDidShownActually_ = true;
		}

		// RotateAroundPivot alters GUI.matrix, so the matrix is saved and restored before the
		// emblem is drawn; this keeps the emblem itself unrotated. The effects spin 30 degrees per
		// second, but only after the scale-in finishes and while not hiding.
		Matrix4x4 tmp = GUI.matrix;
		if( false == bIsHiding_ && bDidCompleteInit_ )
		{
			GUIUtility.RotateAroundPivot(Time.timeSinceLevelLoad*30,  rEmblemEffect_.center);
			GUI.DrawTexture(rEmblemEffect_, pEmblemEffect1_);
			GUI.DrawTexture(rEmblemEffect_, pEmblemEffect2_);
		}
		GUI.matrix = tmp;
		GUI.DrawTexture(rEmblem_, pEmblem_);
		GUI.DrawTexture(rLevelText_, pLevelText_);
		if( pLevelNums_ != null )
		{
			// Digits advance 55 units even though each glyph is 66 wide. The start x is -7 minus
			// half the total advance, centred on the emblem's top centre; for level 23, z = 110,
			// so the start is -62.
			float fWidth = GUIManager.GetX(55, Anchor.eUL);
			float z = pLevelNums_.Length * 55;
			Rect r = GUIManager.GetRectAResize(-7 - z * 0.5f, 60, 66, 80, Anchor.eUL).MoveRect(rEmblem_, Anchor.eUC);

			// Per-level left nudges: 10 by 8, 11 by 6, 12–19 by 10, 20 and above except 21 by 2;
			// 21 and single-digit levels get no shift.
			if( iLevel_ == 10 ) r.x -= GUIManager.GetX(8, Anchor.eUL);
			else if( iLevel_ == 11 ) r.x -= GUIManager.GetX(6, Anchor.eUL);
			else if( iLevel_ == 21 ) r.x -= GUIManager.GetX(0, Anchor.eUL);
			else if( iLevel_ >= 12 && iLevel_ <= 19 ) r.x -= GUIManager.GetX(10, Anchor.eUL);
			else if( iLevel_ >= 20 && iLevel_ != 21 ) r.x -= GUIManager.GetX(2, Anchor.eUL);

			for(int i = 0; i < pLevelNums_.Length; i++)
			{
				// Each digit selects its tenth of the strip horizontally; for example, digit 3
				// samples u from 0.3 to 0.4.
				GUI.DrawTextureWithTexCoords(r, pLevelNum_, new Rect(0.1f * pLevelNums_[i], 0, 0.1f, 1));
				r.x += fWidth;
			}
		}
	}

	void drawTop()
	{
		GUI.Box(rTopBG_, string.Empty, pTopBG_);

		// Once 1.5 seconds have passed and an area opens at iLevel_, the area message replaces the
		// generic title; the last area in the list is named.
		if( pAreas_.Count > 0 && fTime_ > 1.5f )
		{
			string sNewArea = GUIManager.GetText("text_new_place_opened", GUIManager.GetText(pAreas_[pAreas_.Count - 1].sName_));
			LabelShadow(rTopBG_, sNewArea, pNewArea_);
		}
		else
		{
			LabelShadow(rTopBG_, GUIManager.GetText("levelup_title"), pNewArea_);
		}
	}

	void drawBody()
	{
		int iCount = 0;
		GUI.Box(rBodyBG_, string.Empty, pBodyBG_);

		Rect r = rUnlockSlots_;
		// Shifts left 79 per extra item, capped at two extras, which is half the 158 pitch. With
		// three items the slots sit at -158, 0 and +158 around the centre.
		r.x -= Mathf.Min(2, pUnlockedItems_.Count - 1) * GUIManager.GetX(79, Anchor.eUL);

		if( 0 < pUnlockedItems_.Count )
		{
			foreach(ItemData p in pUnlockedItems_)
			{
				string n = GUIManager.GetText(p.sName_);
				GUI.Box(rItemSlot_.MoveRect(r), string.Empty, pItemSlot_);
				GUI.Box(rItem_.MoveRect(r), string.Empty, p.pInvenImg_);
				GUI.Label(rItemName_.MoveRect(r), n, pItemName_);

				// Item i keeps its lock icon until fTime_ reaches 0.5*i, so the first unlocks at
				// once, the second at 0.5 s and the third at 1.0 s.
				if( fTime_ < 0.5f * iCount )
					GUI.DrawTexture(rLock_.MoveRect(r, Anchor.eLR), pLock_);
				else GUI.DrawTexture(rUnlock_.MoveRect(r, Anchor.eLR), pUnlock_);

				r.x += GUIManager.GetX(158, Anchor.eUL);
				// Only the first three are drawn, though loadItems may collect up to five.
				if( ++iCount == 3 ) break;
			}
		}
		else
		{
			GUI.Label(rNoUnlockedItems_, GUIManager.GetText("noitem_buy_nextlevel"), pNoUnlockedItems_);
		}

		r = rLockedSlots_;
		// The 51 shift is half the 102 pitch, so any count stays centred; this row draws every
		// next-level item.
		r.x -= (pNextUnlocks_.Count-1) * GUIManager.GetX(51, Anchor.eUL);
		iCount = 0;
		GUI.DrawTexture(rNextLevel_, pNextLevel_);

		if( 0 < pNextUnlocks_.Count )
		{
			foreach(ItemData p in pNextUnlocks_)
			{
				string n = GUIManager.GetText(p.sName_);
				GUI.Box(rItemSlot2_.MoveRect(r), string.Empty, pItemSlot_);
				GUI.Box(rItem2_.MoveRect(r), string.Empty, p.pInvenImg_);
				GUI.Label(rItemName2_.MoveRect(r), n, pItemName2_);

				GUI.DrawTexture(rLock_.MoveRect(r, Anchor.eLR), pLock_);

				r.x += GUIManager.GetX(102, Anchor.eUL);
				++iCount;
			}
		}
		else
		{
			GUI.Label(rNoNextlevelItems_, GUIManager.GetText("noitem_buy_nextlevel"), pNoNextlevelItems_);
		}
	}

	void drawButtons()
	{
		// Confirm appears only after 0.5 s per collected item; for example, three items wait 1.5
		// s, and five wait 2.5 s even though only three are animated.
		if( fTime_ > 0.5f * pUnlockedItems_.Count )
		{
			// Escape also confirms. The bIsHiding_ guard stops the sound, hide and quest refresh
			// from repeating on later frames.
			if( CommonButton(rButton_, GUIManager.GetText("text_button_confirm"), Btn.eA01, bIsPopupOn_) || Input.GetKeyDown(KeyCode.Escape) )
			{
				if( false == bIsHiding_ )
				{
					SFXManager.shared.play(SFXKey.eMenuOK);
					hide();
					QuestManager.shared.CheckAvailable();
					if( null != QuestScene.shared ) QuestScene.shared.loadCurQuest();

					bIsHiding_ = true;
				}
			}
		}

		// After 2 seconds an invisible button over the same rect also closes the popup, with the
		// same hide and quest refresh.
		if( fTime_ > 2 && GUI.Button(rButton_, string.Empty, GUIStyle.none) )
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
			QuestManager.shared.CheckAvailable();
			if( null != QuestScene.shared ) QuestScene.shared.loadCurQuest();
		}
	}

	bool isUnlockedItem(ItemData pItem, int iLevel)
	{
		// Min level must equal iLevel exactly. The item must be on sale, or come from a vending
		// machine that lists it in one of the target tables.
		return ( pItem.iMinLevel_ == iLevel && ( pItem.bSale_ || ( pItem.sGetFrom_ == "eVending" && isAvailableVendingItem(pItem) ) ) );
	}

	bool isUnlockedWear(WearData pItem, WearGender iWearGender, int iLevel)
	{
		return ( pItem.iMinLevel_ == iLevel && pItem.iWearSex_ == iWearGender 
			&& ( pItem.bSale_ || ( pItem.sGetFrom_ == "eVending" && isAvailableVendingItem(pItem) ) ) );
	}

	bool isAvailableVendingItem(ItemData pData)
	{
		// Returns on the first table that lists the item's name.
		foreach(Vending pVending in pTargetVendings_.Values)
		{
			if( pVending.isAvailableVendingItem(pData.sName_ ) )
				return true;
		}
		return false;
	}

	void loadItems()
	{
		pUnlockedItems_.Clear();
		pNextUnlocks_.Clear();
		pAreas_.Clear();

		// A fresh dictionary is built each time, holding the material and wear tables for iLevel_.
		pTargetVendings_ = new Dictionary<VendingKind, Vending>();
		pTargetVendings_.Add(VendingKind.eEMaterial, DataManager.shared.getVendingTable(iLevel_, VendingKind.eEMaterial));
		pTargetVendings_.Add(VendingKind.eWear, DataManager.shared.getVendingTable(iLevel_, VendingKind.eWear));

		string sLevel = iLevel_.ToString();
		pLevelNums_ = new int[sLevel.Length];
		for(int i = 0, n = sLevel.Length; i < n; i++)
		{
			// Each character of the decimal string becomes one digit; for example, "10" gives 1
			// then 0.
			pLevelNums_[i] = int.Parse(sLevel.Substring(i, 1));
		}
			
		// Each collectItems pass takes at most one new item per category, and Contains skips items
		// already taken. Three passes therefore gather up to three items per category, within the
		// five-item cap per list.
		for(int i = 0; i < 3; i++)
		{
			// The item lists use the player's real level, while the digits, vending tables and
			// areas use iLevel_.
			collectItems(PlayerManager.shared.iLevel_.iRealValue, pUnlockedItems_);
			collectItems(PlayerManager.shared.iLevel_.iRealValue+1, pNextUnlocks_);
		}

		foreach(AreaData p in AreaManager.pAreaDatas_.Values)
		{
			// Collects every area whose min level equals iLevel_.
			if( p.iMinLevel_ == iLevel_ ) pAreas_.Add(p);
		}
	}

	void collectItems(int iLevel, List<ItemData> pList)
	{
		// Female is the default; only ePoong switches to male wear, and any other character type
		// keeps female.
		WearGender iWearGender = WearGender.eFemale;
		if( PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung ) iWearGender = WearGender.eFemale;
		else if( PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong ) iWearGender = WearGender.eMale;

		foreach(RodData pItem in DataManager.shared.pRodDatas_.Values)
		{
			// The five-item cap is checked per candidate; break stops this category after one
			// addition per call.
			if( pList.Count < 5 && isUnlockedItem(pItem, iLevel) && false == pList.Contains(pItem) ) //장비
			{
				pItem.loadInvenImg(); pList.Add(pItem);
				eDest = LvUpPopupShopBtnDest.eGoToolShop;
				break;
			}
		}

		foreach(ReelData pItem in DataManager.shared.pReelDatas_.Values)
		{
			if( pList.Count < 5 && isUnlockedItem(pItem, iLevel) && false == pList.Contains(pItem) ) //장비
			{
				pItem.loadInvenImg(); pList.Add(pItem);
				eDest = LvUpPopupShopBtnDest.eGoToolShop;
				break;
			}
		}

		foreach(LineData pItem in DataManager.shared.pLineDatas_.Values)
		{
			if( pList.Count < 5 && isUnlockedItem(pItem, iLevel) && false == pList.Contains(pItem) ) //장비
			{
				pItem.loadInvenImg(); pList.Add(pItem);
				eDest = LvUpPopupShopBtnDest.eGoToolShop;
				break;
			}
		}

		foreach(BaitData pItem in DataManager.shared.pBaitDatas_.Values)
		{
			if( pList.Count < 5 && isUnlockedItem(pItem, iLevel) && false == pList.Contains(pItem) ) //장비
			{
				pItem.loadInvenImg(); pList.Add(pItem);
				eDest = LvUpPopupShopBtnDest.eGoToolShop;
				break;
			}
		}

		foreach(TopData pItem in DataManager.shared.pTopDatas_.Values)
		{
			if( pList.Count < 5 && isUnlockedWear(pItem, iWearGender, iLevel) && false == pList.Contains(pItem) ) //장비
			{
				pItem.loadInvenImg(); pList.Add(pItem);
				// A wear item found after a tool item switches the destination to eGoSelectShop;
				// otherwise it becomes eGoClothShop.
				if( eDest == LvUpPopupShopBtnDest.eGoToolShop )
					eDest = LvUpPopupShopBtnDest.eGoSelectShop;
				else eDest = LvUpPopupShopBtnDest.eGoClothShop;
				break;
			}
		}

		foreach(BottomData pItem in DataManager.shared.pBottomDatas_.Values)
		{
			if( pList.Count < 5 && isUnlockedWear(pItem, iWearGender, iLevel) && false == pList.Contains(pItem) ) //장비
			{
				pItem.loadInvenImg(); pList.Add(pItem);
				if( eDest == LvUpPopupShopBtnDest.eGoToolShop )
					eDest = LvUpPopupShopBtnDest.eGoSelectShop;
				else eDest = LvUpPopupShopBtnDest.eGoClothShop;
				break;
			}
		}

		foreach(HatData pItem in DataManager.shared.pHatDatas_.Values)
		{
			if( pList.Count < 5 && isUnlockedWear(pItem, iWearGender, iLevel) && false == pList.Contains(pItem) ) //장비
			{
				pItem.loadInvenImg(); pList.Add(pItem);
				if( eDest == LvUpPopupShopBtnDest.eGoToolShop )
					eDest = LvUpPopupShopBtnDest.eGoSelectShop;
				else eDest = LvUpPopupShopBtnDest.eGoClothShop;
				break;
			}
		}


		foreach(GloveData pItem in DataManager.shared.pGloveDatas_.Values)
		{
			if( pList.Count < 5 && isUnlockedWear(pItem, iWearGender, iLevel) && false == pList.Contains(pItem) ) //장비
			{
				pItem.loadInvenImg(); pList.Add(pItem);
				if( eDest == LvUpPopupShopBtnDest.eGoToolShop )
					eDest = LvUpPopupShopBtnDest.eGoSelectShop;
				else eDest = LvUpPopupShopBtnDest.eGoClothShop;
				break;
			}
		}

		foreach(ShoeData pItem in DataManager.shared.pShoeDatas_.Values)
		{
			if( pList.Count < 5 && isUnlockedWear(pItem, iWearGender, iLevel) && false == pList.Contains(pItem) ) //장비
			{
				pItem.loadInvenImg(); pList.Add(pItem);
				if( eDest == LvUpPopupShopBtnDest.eGoToolShop )
					eDest = LvUpPopupShopBtnDest.eGoSelectShop;
				else eDest = LvUpPopupShopBtnDest.eGoClothShop;
				break;
			}
		}
	}

	public override void release()
	{
		// Frees the images that collectItems loaded with loadInvenImg.
		foreach(ItemData p in pUnlockedItems_)
		{
			p.releaseInvenImg();
		}
		foreach(ItemData p in pNextUnlocks_)
		{
			p.releaseInvenImg();
		}
		pUnlockedItems_.Clear();
		pNextUnlocks_.Clear();
		pAreas_.Clear();

		int iLevel = PlayerManager.shared.iLevel_.iRealValue;

		// Inside the newbie shop's level window, with neither package stat above zero, level 7
		// loads eLevelupNewbieShop and level 8 loads eLevelUpShopPopup. Below both shops' minimum
		// levels, no scene is loaded.
		if( iLevel >= PlayerManager.shared.pNewbieShop_.data.iMinLevel_ && PlayerManager.shared.iLevel_.iRealValue <= PlayerManager.shared.pNewbieShop_.data.iMaxLevel_ )
		{
			if( StatManager.shared.getStatValue("iapbuy_package_01") <= 0 && StatManager.shared.getStatValue("iapbuy_package_13") <= 0 )
			{
				if( iLevel == 10 || iLevel % 2 == 1 ) //조건을 10lvup, 홀수 lvup 만 하라고 합니다. (2018-07-05)
				{
					SceneManager.shared.loadScene(SceneID.eLevelupNewbieShop);
				}
				else
				{
					SceneManager.shared.loadScene(SceneID.eLevelUpShopPopup);
				}
			}
			else //팝업 상품을 구매했다면, 일반 상점 팝업으로 넘어간다.
			{
				SceneManager.shared.loadScene(SceneID.eLevelUpShopPopup);
			}
		}
		else if( iLevel >= PlayerManager.shared.pLevelupShop_.data.iMinLevel_ )
		{
			SceneManager.shared.loadScene(SceneID.eLevelUpShopPopup);
		}

		// Base release runs only after the next scene has been requested.
		base.release();
	}

	public override void update (float fTime)
	{
		base.update (fTime);
		fTime_ += fTime;

		// A touch that ends after 0.25 s adds 10 seconds to fTime_, skipping every staged delay at
		// once: unlock icons, area title and both buttons.
		if( 0.25f < fTime_ && 0 < InputManager.GetTouchCount() && TouchPhase.Ended == InputManager.GetTouchPhase(0) ) fTime_ += 10;
	}

	public override void draw ()
	{
		base.draw();
		// Marks init complete once the scale-in reaches full size, which enables the rotating
		// emblem effects.
		if( false == bDidCompleteInit_ && 1 <= fScale_ ) bDidCompleteInit_ = true;

		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}

	/// <summary>
	/// Uses the same drawing path as draw but never sets bDidCompleteInit_.
	/// </summary>
	public override void drawNotInteractable ()
	{
		base.drawNotInteractable ();

		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}

}
