/*
 * Shows a horizontally scrolling shop popup of level-up items and in-game currency bundles,
 * arranged as a two-row grid of slots. init loads the player's level-up shop and filters its items
 * by the character's gender, an item being present, and a cash price cap. It then loads their
 * inventory images, which cleanDatas releases again on refresh or release. update hit-tests
 * touches against the same slot grid that drawItems lays out, so a touched item's long name
 * scrolls as a marquee. Tapping a slot opens a buy popup, and leaving through the title, player
 * info or bottom bar first opens a notice popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelUpShopPopupScene : UIScene
{
    public static LevelUpShopPopupScene shared;

    private LevelupShop pShop_;
    private LevelupShopItem pSelectedItem_;
    private ScrollView pScroll_;

    private List<LevelupShopItem> pDatas_ = new List<LevelupShopItem>();
    /// <summary>
    /// Per listed item, whether its name is wider than the name clip and must be drawn as a
    /// scrolling marquee instead of a centred label.
    /// </summary>
    private Dictionary<LevelupShopItem, bool> pScrollName_ = new Dictionary<LevelupShopItem, bool>();
    
    private Texture2D pBodyBG_;
    private Texture2D pNPC_;
    
    private GUIStyle pTitle_;
    private GUIStyle pSub_;
    
    private GUIStyle pBottomBG_;
    
    private Rect rBodyBG_;
    private Rect rNPC_;
    
    private Rect rTitle_;
    private Rect rSub_;
    
    private Rect rBottomBG_;

    private SceneID iNextScene_ = SceneID.eNone;
    private ItemGender iSex_ = ItemGender.eFemale;
    
    private Texture2D pItemBG_;
    private Texture2D pItemBGSelected_;
    
    private GUIStyle pItemNameL_;
    private GUIStyle pItemNameC_;
    private GUIStyle pItemPrice_;
    private GUIStyle pItemOriginalPrice_;
    private GUIStyle pBundle_;
    
    private Texture2D pGoldIcon_;
    private Texture2D pCashIcon_;
    
    private Texture2D pTagNew_;
    private Texture2D pTagHot_;
    private Texture2D pTagSale_;
    private Texture2D pTagBonus_;
    private Texture2D pTagLimit_;
    private Texture2D pTagSet_;

    private GUIStyle pLimited_;
    
    /// <summary>
    /// Marquee speed: fOffset_ grows by fSpeed_ for each unit of fTime passed to update.
    /// </summary>
    private float fSpeed_ = 50;
    private Rect rItemBG_;
    private Rect rItemImg_;
    private Rect rItemName_;
    private Rect rItemNameClip_;
    private Rect rItemPriceIcon_;
    private Rect rItemPrice_;
    private Rect rItemOriginalPrice_;
    private Rect rItemTag_;
    private Rect rBundle_;
    private Rect rLimitedTextTag_;
    
    /// <summary>
    /// Item whose name is currently scrolling; fOffset_ is its scroll position and fWidth_ is the
    /// distance after which the offset wraps back.
    /// </summary>
    private LevelupShopItem pTouched_;
    private float fOffset_;
    private float fWidth_;
    
    private string sTitle_;
    private string sSub_;
    
    private Texture2D pX_;
    private Texture2D pArrow_;
    
    private Rect rArrow_;
    private Rect rX_;

    private GUIStyle pCount_;
 
    private Rect rCount_;
    private Rect rProductIcon_;
    
    private Rect rProductIcon21_;
    private Rect rProductIcon22_;
    
    private Dictionary<CashType, Texture2D> pProductIcons_ = new Dictionary<CashType, Texture2D>();
    
    private GUIStyle pPlus_;
    private GUIStyle pCount21_;
    private GUIStyle pCount22_;
    
    private Rect rPlus_;
    private Rect rCount21_;
    private Rect rCount22_;
    
    private Texture2D pMoneyIcon_;
    private GUIStyle pPrice_;
    private Rect rPrice_;

    public override void init(SceneID iID)
    {
        // Set before base.init so other code can reach this scene through the static shared
        // reference from the start of initialisation.
        shared = this;

        base.init(iID);

        // Records the player's current level under the "levelupshop" stat; release writes 0 back
        // under the same key.
        StatManager.shared.updateValue("levelupshop", PlayerManager.shared.iLevel_.iRealValue, true);
        
        pShop_ = PlayerManager.shared.pLevelupShop_;


        pShop_.load();
        DataManager.shared.checkEventItemRemove();

        // Maps the character type to the gender used to filter items; any other character type
        // keeps the field's default of eFemale.
        if(PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)
        {
            iSex_ = ItemGender.eFemale;
        }
        else if(PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong)
        {
            iSex_ = ItemGender.eMale;
        }

        pBodyBG_ = getTexture("img_special_bg");
        pNPC_ = getTexture("specialnpc");
        
        pTitle_ = getFontStyle("Nanum", 44, Color.white, TextAnchor.UpperLeft);
        pSub_ = getFontStyle("Nanum", 18, Color.white, TextAnchor.UpperLeft);

        pBottomBG_ = getTexStyle("img_specialitem_bg", new RectOffset(0, 0, 3, 0));

        pItemBG_ = getTexture("shop_thumbg_nm");
        pItemBGSelected_ = getTexture("shop_thumbg_selected");

        pItemNameL_ = getFontStyle("Nanum", 18, Color.white, TextAnchor.MiddleLeft);
        pItemNameC_ = getFontStyle("Nanum", 18, Color.white, TextAnchor.MiddleCenter);
        pItemPrice_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleRight);
        pItemOriginalPrice_ = getFontStyle("Nanum", 18, Color.gray, TextAnchor.MiddleLeft);
        pBundle_ = getFontStyle("Nanum", 16, Color.white, TextAnchor.MiddleRight);

        pGoldIcon_ = getTexture("ic_coin_s");
        pCashIcon_ = getTexture("ic_money_s");

        pTagNew_ = getTexture("lb_new");
        pTagHot_ = getTexture("lb_hot");
        pTagSale_ = getTexture("lb_sale");
        pTagBonus_ = getTexture("icon_shop_bonus");
        pTagLimit_ = getTexture("icon_shop_limited");
        pTagSet_ = getTexture("lb_set");

        pLimited_ = getFontStyle("Nanum", 14, Color.white, TextAnchor.MiddleCenter);

        // Scroll viewport anchored to the lower left, then stretched so it reaches the right edge
        // of the screen whatever its x.
        Rect rRect = GUIManager.GetRectAResize(15, -492, 0, 371, Anchor.eLL);
        
        rRect.width = Screen.width - rRect.x;

        // Initial content size only; drawItems passes the real content width to beginScrollView
        // every frame.
        Rect rContent = GUIManager.GetRectAResize(0, 0, 640, 356, Anchor.eUL);

        pScroll_ = addScrollView("levelupshop", rRect, rContent, SceneManager.shared.pBasicSkin_, ScrollViewType.eHorizontal);
        
        sTitle_ = GUIManager.GetText("text_levelupshop_title");
        sSub_ = GUIManager.GetText("text_levelupshop_sub");
        
        pX_ = getTexture("img_shop_x");
        pArrow_ = getTexture("img_shop_arrow2");
        
        pProductIcons_.Add(CashType.eHook, getTexture("ic_niddle2"));
        pProductIcons_.Add(CashType.eGold, getTexture("ic_coin2"));
        pProductIcons_.Add(CashType.eCash, getTexture("ic_money2"));

        pMoneyIcon_ = getTexture("ic_money");
        
        pPrice_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleRight);
        
        pPlus_ = getFontStyle("Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter);
        pCount_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffd92aff"), TextAnchor.UpperCenter);
        pCount21_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ffd92aff"), TextAnchor.UpperCenter);
        pCount22_ = getFontStyle("Nanum", 16, GUIManager.ColorFromHex("ffd92aff"), TextAnchor.UpperCenter);
        
        // Must run after pItemNameL_ is created, because getItems measures every item name with
        // that style.
        getItems();

        bAllowEscape_ = true;
        bDidCompleteInit_ = true;
        iNextScene_ = SceneID.eNone;
    }

    public override void release()
    {
        // Releases the inventory images loaded by getItems before the scene goes away.
        cleanShop();

        StatManager.shared.updateValue("levelupshop", 0, true);
        
        // Loads the next scene only when iNextScene_ holds something other than eNone.
        if (iNextScene_ != SceneID.eNone)
            SceneManager.shared.loadSceneOnMainThread(iNextScene_);
        
        base.release();
    }

    public override void setRects()
    {
        base.setRects();

        rBodyBG_ = GUIManager.GetRectAResize(0, 200, 0, 427, Anchor.eUL);
        rBodyBG_.width = Screen.width;
        
        rNPC_ = GUIManager.GetRectAResize(-320, 200, 277, 427, Anchor.eUC);
        
        rTitle_ = GUIManager.GetRectAResize(-36, 288, 400, 427, Anchor.eUC);
        rSub_ = GUIManager.GetRectAResize(-36, 393, 400, 427, Anchor.eUC);
        
        rBottomBG_ = GUIManager.GetRectAResize(0, -509, 277, 427, Anchor.eLL);
        rBottomBG_.width = Screen.width;

        #region ITEM SLOT
        rProductIcon_ = GUIManager.GetRectAResize(36, 14, 98, 76, Anchor.eUL);

        rProductIcon21_ = GUIManager.GetRectAResize(14, 30, 78, 48, Anchor.eUL);
        rProductIcon22_ = GUIManager.GetRectAResize(106, 53, 49, 38, Anchor.eUL);

        // Negative offsets used together with the eLR anchor in drawCashSlot, placing the price
        // relative to the slot's lower right.
        rPrice_ = GUIManager.GetRectAResize(-158, -48, 138, 40, Anchor.eUL);

        rPlus_ = GUIManager.GetRectAResize(75, 53, 40, 38, Anchor.eUL);

        rCount_ = GUIManager.GetRectAResize(0, 90, 170, 24, Anchor.eUL);
        rCount21_ = GUIManager.GetRectAResize(14, 78, 78, 20, Anchor.eUL);
        rCount22_ = GUIManager.GetRectAResize(106, 91, 49, 20, Anchor.eUL);

        // Only the sizes of these two matter here; drawItemSlot overwrites their positions for
        // every slot.
        rArrow_ = GUIManager.GetRectAResize(0, 0, 22, 22, Anchor.eUL);
        rX_ = GUIManager.GetRectAResize(0, 0, 18, 18, Anchor.eUL);
        #endregion
    }
    
    private void getItems()
    {
        // Clears the previous list and releases its images, so calling this again does not add
        // duplicate keys to pScrollName_.
        cleanShop();

        foreach(LevelupShopItem pData in pShop_.data.pItems_)
        {
            // Items with gender eNone are shown to both genders; others only when they match
            // iSex_.
            if (pData.iGender_ != ItemGender.eNone && pData.iGender_ != iSex_)
                continue;

            if (pData.pItem_ == null)
                continue;

            // Cash bundles whose fCashPrice_ is above 30 are left out of this shop.
            if (pData.pItem_.iType3_ == ContentTypeDepth3.eCash)
            {
                if (((CashData)pData.pItem_).fCashPrice_ > 30)
                    continue;
            }


            // Loaded here and released in cleanDatas, so every item in pDatas_ owns a loaded image
            // while listed.
            pData.pItem_.loadInvenImg();

            pData.updateOriginalPrice();

            pDatas_.Add(pData);
        }

        foreach(LevelupShopItem pData in pDatas_)
        {
            // A name needs scrolling when its width in the left-aligned style exceeds the 138-unit
            // clip width, scaled by GetX.
            bool bScroll = pItemNameL_.CalcSize(new GUIContent(pData.pItem_.getColoredLevelName())).x > GUIManager.GetX(138, Anchor.eUL);

            pScrollName_.Add(pData, bScroll);
        }

        // The first listed item starts selected; with an empty list pSelectedItem_ stays null from
        // cleanShop.
        if (pDatas_.Count > 0)
            pSelectedItem_ = pDatas_[0];
    }

    private void cleanShop()
    {
        pSelectedItem_ = null;

        cleanDatas();
    }

    private void cleanDatas()
    {
        // Pairs with loadInvenImg in getItems; runs before Clear so no listed item keeps its image
        // loaded.
        foreach (LevelupShopItem pData in pDatas_)
        {
            pData.pItem_.releaseInvenImg();
        }

        pDatas_.Clear();
        pScrollName_.Clear();
    }
    
    public override void update(float fTime)
    {
        base.update(fTime);

        checkTouched(fTime, pScroll_);
    }

    private void checkTouched(float fTime, ScrollView pScroll)
    {
        // Advances the marquee and wraps it by subtracting fWidth_. Example: fWidth_ 200 and
        // fOffset_ 195, then +10 gives 205, wrapping to 5.
        if(pTouched_ != null)
        {
            fOffset_ += fTime * fSpeed_;

            if (fOffset_ > fWidth_)
                fOffset_ -= fWidth_;
        }

        // Only a single touch is hit-tested; multi-touch never changes the scrolling item.
        if (InputManager.GetTouchCount() == 1)
        {
            int i = 0;

            foreach (LevelupShopItem pData in pDatas_)
            {
                // Same grid formula as drawItems, which must stay in step or touches would hit the
                // wrong slot. Slot i sits in column i/2 and row i%2, so i = 3 is at (178, 178)
                // before scaling.
                rItemBG_ = GUIManager.GetRectAResize(((178) * Mathf.FloorToInt((i / 2))), (178) * (i % 2), 178, 178, Anchor.eUL);

                if (isTouched(rItemBG_, pScroll))
                {
                    setTouchedItem(pData);
                    
                    // Stops at the first slot hit, so at most one item becomes the scrolling one
                    // per update.
                    break;
                }

                i++;
            }
        }
    }

    private void setTouchedItem(LevelupShopItem pItem)
    {
        // Touching the item that is already scrolling does nothing, so its marquee keeps running
        // instead of restarting at offset 0.
        if(pTouched_ != pItem)
        {
            pTouched_ = pItem;

            fOffset_ = 0;

            // The wrap distance is the larger of the name width and the clip width plus a 20-unit
            // gap. rItemNameClip_ is the clip of the last slot drawn, and all slots share that
            // width.
            if(pTouched_ != null && !Ex.IsDataNull(pTouched_.pItem_))
                fWidth_ = Mathf.Max(pItemNameL_.CalcSize(new GUIContent(pTouched_.pItem_.getColoredLevelName())).x, rItemNameClip_.width) + GUIManager.GetX(20, Anchor.eUL);
            else
                fWidth_ = 0;
        }
    }
    
    private bool isTouched(Rect rButtonRect, ScrollView pScroll)
    {
        if (InputManager.GetTouchCount() == 1)
        {
            // Moves the content-space slot rect into screen space by the scroll view's rect, then
            // back by the current scroll position.
            Rect rTouch = Ex.MoveRect(Ex.MoveRect(rButtonRect, pScroll.rRect_), -pScroll.vPos_);

            Vector2 vTouch = InputManager.GetTouchScreenPosition(0);

            // The touch must also lie inside the viewport, so slots scrolled out of view cannot be
            // hit.
            return pScroll.rRect_.Contains(vTouch) && rTouch.Contains(vTouch);
        }

        return false;
    }
    
    public override void draw()
    {
        base.draw();

        // While an in-app purchase is running, the popup flag blocks interaction with every
        // control drawn below, and a cover is drawn over the scene afterwards.
        if (PlayerManager.shared.bPurchaseIAP_)
        {
            bIsPopupOn_ = true;
        }

        drawUI();

        if (PlayerManager.shared.bPurchaseIAP_)
        {
            SceneManager.shared.drawCover();
        }
    }

    /// <summary>
    /// The same UI is drawn when the scene is not interactable, so it stays visible under other
    /// popups.
    /// </summary>
    public override void drawNotInteractable()
    {
        base.drawNotInteractable();

        drawUI();
    }

    private void drawUI()
    {
        preProcess(TransitionKind.eAlphaScale);

        drawBody();
        drawItems();

        postTransform();

        // Closing through the title does not leave directly; it opens the notice popup in
        // eWillClose mode.
        if (PlayerManager.shared.drawTitle(GUIManager.GetText("text_levelupshop"), bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            LevelUpShopNoticePopupScene.iType_ = LevelUpShopNoticeType.eWillClose;
            SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopNoticePopup, true);
        }
        
        postTransparency();

        {
            // Navigation chosen in the player info bar is routed through the notice popup. The
            // requested scene is stored on the popup's shared instance after the popup is added.
            SceneID iSceneID = PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_, false);
            
            if (iSceneID != SceneID.eNone)
            {
                LevelUpShopNoticePopupScene.iType_ = LevelUpShopNoticeType.eWillClose;
                SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopNoticePopup, true);
                LevelUpShopNoticePopupScene.shared.iTargetSceneID_ = iSceneID;
            }
        }

        {
            // Same handling for the bottom bar, which draws without changing scenes itself.
            SceneID iSceneID = PlayerManager.shared.drawBottomNoSceneChange(bIsPopupOn_);
            if (iSceneID != SceneID.eNone)
            {
                LevelUpShopNoticePopupScene.iType_ = LevelUpShopNoticeType.eWillClose;
                SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopNoticePopup, true);
                LevelUpShopNoticePopupScene.shared.iTargetSceneID_ = iSceneID;
            }
        }

    }
    
    private void drawBody()
    {
        GUI.DrawTexture(rBodyBG_, pBodyBG_);
        GUI.DrawTexture(rNPC_, pNPC_);

        LabelShadow(rTitle_, sTitle_, pTitle_);
        LabelShadowMultiLine(rSub_, sSub_, pSub_, 24, 1);
    }

    private void drawItems()
    {
        GUI.Box(rBottomBG_, string.Empty, pBottomBG_);

        // Content width is one 178-unit column for every two items, rounded up. For example, 5
        // items give 3 columns, so 534 units scaled by GetX.
        beginScrollView("levelupshop", GUIManager.GetX(178, Anchor.eUL) * Mathf.CeilToInt(pDatas_.Count * 0.5f), bIsPopupOn_);
        
        int i = 0;

        ItemData pItemData;
        
        foreach (LevelupShopItem pData in pDatas_)
        {
            pItemData = pData.pItem_;

            rItemBG_ = GUIManager.GetRectAResize(((178) * Mathf.FloorToInt((i / 2))), (178) * (i % 2), 178, 178, Anchor.eUL);

            // Name clip area inside the slot; rItemName_ below is relative to this clip and is
            // rebuilt every iteration, so the marquee shifts never build up across slots or
            // frames.
            rItemNameClip_ = Ex.MoveRect(GUIManager.GetRectAResize(20, 22, 138, 20, Anchor.eUL), rItemBG_);
            rItemName_ = GUIManager.GetRectAResize(0, 0, 158, 20, Anchor.eUL);

            rItemImg_ = Ex.MoveRect(GUIManager.GetRectAResize(37, 37, 104, 104, Anchor.eUL), rItemBG_);
            rItemPriceIcon_ = Ex.MoveRect(GUIManager.GetRectAResize(17, 128, 40, 39, Anchor.eUL), rItemBG_);
            rItemPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(12, 128, 150, 39, Anchor.eUL), rItemBG_);
            rItemOriginalPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(12, 103, 150, 39, Anchor.eUL), rItemBG_);

            rItemTag_ = Ex.MoveRect(GUIManager.GetRectAResize(17, 107, 44, 21, Anchor.eUL), rItemBG_);

            // Cash bundles and regular items share the slot rects set above but draw different
            // contents.
            if (pItemData.iType3_ == ContentTypeDepth3.eCash)
                drawCashSlot(pData, i);
            else
                drawItemSlot(pData, i);

            i++;
        }

        endScrollView("levelupshop");
    }

    private void drawCashSlot(LevelupShopItem pLevelupShopItem, int i)
    {
        ItemData pItemData = pLevelupShopItem.pItem_;

        CashData pCashData = (CashData)pItemData;

        // Tapping a cash slot opens the normal shop's buy popup with this bundle and clears the
        // first-gift flag; it does not change pSelectedItem_.
        if(Button(rItemBG_, string.Empty, GUIStyle.none, bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuSelect);
            SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, true);
            PlayerManager.shared.bWillGiveFirstGift_ = false;
            ShopBuyPopupScene.shared.setItem(pCashData, ShopKind.eNormalShop);
        }

        //draw slot image
        if (pLevelupShopItem == pSelectedItem_)
            GUI.DrawTexture(rItemBG_, pItemBGSelected_);
        else
            GUI.DrawTexture(rItemBG_, pItemBG_);


        // Without a bonus, one large icon and amount fill the slot. With a bonus, a smaller main
        // icon, a "+" and the bonus icon share it. The dictionary indexer throws if iCashType_ is
        // not one of the three types added in init.
        if (!pCashData.haveBonus())
        {

            GUI.DrawTexture(Ex.MoveRect(rProductIcon_, rItemBG_), pProductIcons_[pCashData.iCashType_]);
            // "###,##0" adds thousands separators and keeps at least one digit. For example, 12345
            // becomes "12,345" and 0 becomes "0".
            LabelShadow(Ex.MoveRect(rCount_, rItemBG_), "x" + pCashData.iAmount_.ToString("###,##0"), pCount_);
        }
        else if (pCashData.haveBonus())
        {
            GUI.DrawTexture(Ex.MoveRect(rProductIcon21_, rItemBG_), pProductIcons_[pCashData.iCashType_]);
            LabelShadow(Ex.MoveRect(rCount21_, rItemBG_), "x" + pCashData.iAmount_.ToString("###,##0"), pCount21_);

            LabelShadow(Ex.MoveRect(rPlus_, rItemBG_), "+", pPlus_);

            if (pCashData.iBonusType_ == CashType.eCash)
                GUI.DrawTexture(Ex.MoveRect(rProductIcon22_, rItemBG_), pProductIcons_[CashType.eCash]);
            else if (pCashData.iBonusType_ == CashType.eGold)
                GUI.DrawTexture(Ex.MoveRect(rProductIcon22_, rItemBG_), pProductIcons_[CashType.eGold]);
            else if (pCashData.iBonusType_ == CashType.eHook)
                GUI.DrawTexture(Ex.MoveRect(rProductIcon22_, rItemBG_), pProductIcons_[CashType.eHook]);

            LabelShadow(Ex.MoveRect(rCount22_, rItemBG_), "x" + pCashData.iBonusAmount_.ToString("###,##0"), pCount22_);
        }


        // Bundles that can no longer be bought show the purchased text. Otherwise a cash-priced
        // bundle shows the money icon and getViewPrice(0), and any other bundle shows the string
        // from getTierPrice.
        if (!pCashData.canBuyMore())
            GUI.Label(Ex.MoveRect(rPrice_, rItemBG_, Anchor.eLR), GUIManager.GetText("text_purchased"), pPrice_);
        else if (pCashData.bCash_)
        {

            GUI.DrawTexture(Ex.MoveRect(rItemPriceIcon_, rItemBG_, Anchor.eLL), pMoneyIcon_);
            GUI.Label(Ex.MoveRect(rPrice_, rItemBG_, Anchor.eLR), pCashData.getViewPrice(0).ToString("###,##0"), pPrice_);
        }
        else
            GUI.Label(Ex.MoveRect(rPrice_, rItemBG_, Anchor.eLR), pCashData.getTierPrice(), pPrice_);
    }

    private void drawItemSlot(LevelupShopItem pLevelupShopItem, int i)
    {
        ItemData pData = pLevelupShopItem.pItem_;

        if (Button(rItemBG_, string.Empty, GUIStyle.none, bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuSelect);
            // Selecting also starts the name marquee for this slot and opens the level-up buy
            // popup immediately.
            pSelectedItem_ = pLevelupShopItem;
            setTouchedItem(pSelectedItem_);
            buyItem(pSelectedItem_);
        }

        //draw slot image

        if (pLevelupShopItem == pSelectedItem_)
            GUI.DrawTexture(rItemBG_, pItemBGSelected_);
        else
            GUI.DrawTexture(rItemBG_, pItemBG_);

        // Long names are drawn inside a clipping group. For the scrolling item the name is drawn
        // twice, fWidth_ apart and shifted left by fOffset_, so the text appears to loop
        // continuously.
        if (pScrollName_[pLevelupShopItem])
        {
            GUI.BeginGroup(rItemNameClip_);
            if (pLevelupShopItem == pTouched_) rItemName_.x -= fOffset_;
            LabelShadow(rItemName_, pData.getColoredLevelName(), pItemNameL_);
            if (pLevelupShopItem == pTouched_)
            {
                rItemName_.x += fWidth_;
                LabelShadow(rItemName_, pData.getColoredLevelName(), pItemNameL_);
            }
            GUI.EndGroup();
        }
        else
            LabelShadow(rItemNameClip_, pData.getColoredLevelName(), pItemNameC_);

        GUI.Box(rItemImg_, string.Empty, pData.pInvenImg_);

        // Each drawn tag moves rItemTag_ up by its own height, stacking set, sale, hot and new
        // labels upward from the slot's lower left.
        if(pData.isSet())
        {
            GUI.DrawTexture(rItemTag_, pTagSet_);
            rItemTag_.y -= rItemTag_.height;
        }

        if (pData.iTag_ != (int)ItemTags._NONE)
        {
            if ((pData.iTag_ & (int)ItemTags._SALE) == (int)ItemTags._SALE)
            {
                GUI.DrawTexture(rItemTag_, pTagSale_);
                rItemTag_.y -= rItemTag_.height;
            }

            if ((pData.iTag_ & (int)ItemTags._HOT) == (int)ItemTags._HOT)
            {
                GUI.DrawTexture(rItemTag_, pTagHot_);
                rItemTag_.y -= rItemTag_.height;
            }

            if ((pData.iTag_ & (int)ItemTags._NEW) == (int)ItemTags._NEW)
            {
                GUI.DrawTexture(rItemTag_, pTagNew_);
            }

            // The limited and bonus overlays cover the whole slot and exclude each other; limited
            // takes precedence.
            if ((pData.iTag_ & (int)ItemTags._LIMITED) == (int)ItemTags._LIMITED)
            {
                GUI.DrawTexture(rItemBG_, pTagLimit_);

                // Only a 14-character sale limit string is shown. The two-character fields at
                // offsets 4, 6 and 8 are parsed as ints, which drops leading zeros ("03" becomes
                // 3), and are joined with the day and hour texts.
                if (pData.sSaleLimitTime_.Length == 14)
                {
                    rLimitedTextTag_ = Ex.MoveRect(GUIManager.GetRectAResize(79, 69, 92, 18, Anchor.eUL), rItemBG_);
                    
                    GUI.Label(rLimitedTextTag_, "~" + int.Parse(pData.sSaleLimitTime_.Substring(4, 2)) + "." + int.Parse(pData.sSaleLimitTime_.Substring(6, 2)) + GUIManager.GetText("time_day") + " " + int.Parse(pData.sSaleLimitTime_.Substring(8, 2)) + GUIManager.GetText("time_hour2"), pLimited_);
                }
            }
            else if ((pData.iTag_ & (int)ItemTags._BONUS) == (int)ItemTags._BONUS)
            {
                GUI.DrawTexture(rItemBG_, pTagBonus_);
            }
        }

        if (pData.bCash_)
            GUI.DrawTexture(rItemPriceIcon_, pCashIcon_);
        else
            GUI.DrawTexture(rItemPriceIcon_, pGoldIcon_);

        // The bundle count is shown only for amounts above 1.
        if(pLevelupShopItem.iAmount_.iViewValue > 1)
        {
            rBundle_ = Ex.MoveRect(GUIManager.GetRectAResize(12, 45, 150, 18, Anchor.eUL), rItemBG_);
            LabelStroked(rBundle_, "x" + pLevelupShopItem.iAmount_.ToString(), pBundle_, Color.black, 1);
        }

        // Both prices are totals for the whole bundle. For example, a price of 100 with an amount
        // of 3 is shown as "300".
        string sCost = (pLevelupShopItem.fPrice_.fViewValue * pLevelupShopItem.iAmount_.iViewValue).ToString("###,##0");

        string sOriginalCost = (pLevelupShopItem.fOriginalPrice_.fViewValue * pLevelupShopItem.iAmount_.iViewValue).ToString("###,##0");

        LabelShadow(rItemPrice_, sCost, pItemPrice_);

        rArrow_.y = rItemPrice_.y + GUIManager.GetY(9, Anchor.eUL);

        // The arrow sits just left of the right-aligned sale price, because the price text's width
        // is subtracted from the price rect's right edge.
        rArrow_.x = rItemPrice_.x + rItemPrice_.width - pItemPrice_.CalcSize(new GUIContent(sCost)).x - rArrow_.width;

        GUI.DrawTexture(rArrow_, pArrow_);

        // The original price reuses the sale price row, is sized to its own text, and ends exactly
        // at the arrow's left edge.
        rItemOriginalPrice_ = rItemPrice_;
        rItemOriginalPrice_.width = pItemOriginalPrice_.CalcSize(new GUIContent(sOriginalCost)).x;
        rItemOriginalPrice_.x = rArrow_.x - rItemOriginalPrice_.width;

        LabelShadow(rItemOriginalPrice_, sOriginalCost, pItemOriginalPrice_);

        // The X image is stretched across the full width of the original price, drawn over it.
        rX_.x = rItemOriginalPrice_.x;
        rX_.y = rItemOriginalPrice_.y + GUIManager.GetY(10.5f, Anchor.eUL);
        rX_.width = rItemOriginalPrice_.width;

        GUI.DrawTexture(rX_, pX_);
    }

    private void buyItem(LevelupShopItem pData)
    {
        // The popup is added first, and the item is then passed to the buy popup's shared
        // instance.
        SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopBuyPopup, true);
        LevelUpShopBuyPopupScene.shared.setItem(pData);
    }
}
