/*
 * Shows a shop screen for the first entry of the player's newbie shop target list: a background
 * with an NPC and greeting text, the item's slot and name, a scrolling stat and package panel, its
 * price and a buy button. init loads textures, styles and text, sets up the scroll view and lays
 * out the price through setPrice, which reads rects produced by setRects. draw and
 * drawNotInteractable both run drawGUI every frame. Leaving through the title or through the
 * shared player and bottom bars opens a notice popup instead of changing scene, and buying opens a
 * buy popup that is handed the shop entry.
 */
using UnityEngine;

public class LevelupNewbieShopScene : UIScene
{
    public static LevelupNewbieShopScene shared;

    LevelupShopItem         pLVSItem_;
    ItemData                pItem_;
    ScrollView              pScroll_;

    Texture2D               pBodyBG_;
    Texture2D               pNPC_;
    GUIStyle                pTitle_;
    GUIStyle                pSub_;
    GUIStyle                pBottomBG_;

    Rect                    rBodyBG_;
    Rect                    rNPC_;
    Rect                    rTitle_;
    Rect                    rSub_;
    Rect                    rBottomBG_;

    string                  sOriginalPrice_;
    string                  sDiscountedPrice_;
    string                  sIAPPrice_;

    GUIStyle                pIAPPrice_;
    Rect                    rIAPPrice_;

    GUIStyle                pCost_;
    GUIStyle                pCostAfter_;
    Texture2D               pCashIcon_;
    Rect                    rPriceRect_;
    Rect                    rCostIconBefore_;
    Rect                    rCostBefore_;
    Rect                    rCostIconAfter_;
    Rect                    rCostAfter_;
    Rect                    rDiscountArrow_;
    Texture2D               pX_;
    GUIStyle                pArrow_;
    Rect                    rX_;
    Rect                    rArrow_;

    Rect                    rItemPriceIcon_;
    Rect                    rItemPrice_;
    Rect                    rItemOriginalPrice_;
    Rect                    rLimitedTextTag_;

    Texture2D               pItemBG_;
    Texture2D               pItemSlot_;
    Texture2D               pTagEqiupped_;
    GUIStyle                pItemCount_;
    Rect                    rItemSlot_;
    Rect                    rItemBG_;
    Rect                    rItemImg_;
    Rect                    rItemCount_;

    GUIStyle                pItemName_;
    Rect                    rItemName_;

    GUIStyle                pStatName_;
    GUIStyle                pStatValue_;
    GUIStyle                pStatDiff_;
    Rect                    rItemInfo_;
    Rect                    rDesc_;
    Vector3                 vOffset_;

    Rect                    rBuyBtn_;

    string                  sTitle_;
    string                  sSub_;

    Rect                    rScrollRect_;
    Rect                    rScrollArea_;

    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        // Only index 0 of pTargetItem_ is shown; its ItemData loads an inventory image here, which
        // release frees again.
        pLVSItem_ = PlayerManager.shared.pNewbieShop_.data.pTargetItem_[0];
        pItem_ = pLVSItem_.pItem_;
        pItem_.loadInvenImg();

        pBodyBG_                = getTexture("img_special_bg");
        pNPC_                   = getTexture("specialnpc");
        pTitle_                 = getFontStyle("Nanum", 44, Color.white, TextAnchor.UpperLeft, true);

        // The item name "package_13" switches the scene to a variant: larger sub text here,
        // different sub text with no title below, wider line spacing in drawBody and a different
        // button label in drawBuyBottom.
        if (pItem_.sName_ == "package_13")
        {
            pSub_ = getFontStyle("Nanum", 26, Color.white, TextAnchor.UpperLeft, true);
        }
        else
        {
            pSub_ = getFontStyle("Nanum", 18, Color.white, TextAnchor.UpperLeft, true);
        }

        pBottomBG_              = getTexStyle("img_specialitem_bg", new RectOffset(0, 0, 3, 0));

        pIAPPrice_              = getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleCenter, true);
        pCost_                  = getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleLeft, true);
        pCostAfter_             = getFontStyle("Nanum", 32, Color.white, TextAnchor.MiddleLeft, true);
        pCashIcon_              = getTexture("ic_money_s");
        pArrow_                 = getTexStyle("img_shop_arrow2", new RectOffset(10, 17, 0, 0));
        pX_                     = getTexture("img_shop_x");

        if (pItem_.sName_ == "package_13")
        {
            // In this variant sTitle_ stays null, and drawBody never draws the title in that case.
            sSub_ = GUIManager.GetText("text_treasure_tutorial_shop_sub");
        }
        else
        {
            sTitle_ = GUIManager.GetText("text_levelupshop_title");
            sSub_ = GUIManager.GetText("newbieshop_talk");
        }

        pItemSlot_              = getTexture("shop_thumbg_nm");
        pItemBG_                = getTexture("img_pop_bg2_noline");
        pItemName_              = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft, true);
        pStatName_              = getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperLeft, true);
        pStatValue_             = getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperRight, true);
        pStatDiff_              = getFontStyle("Nanum", 24, Color.white, TextAnchor.UpperLeft, true);

        bAllowEscape_ = true;
        bDidCompleteInit_ = true;

        // The scroll viewport sits at rItemInfo_ and is sized from rItemBG_, so these rects must
        // already hold values from setRects when this runs; the width leaves GetX(175) of the item
        // background uncovered.
        rScrollRect_.x       = rItemInfo_.x;
        rScrollRect_.y       = rItemInfo_.y;
        rScrollRect_.width   = rItemBG_.width - GUIManager.GetX(175);
        rScrollRect_.height  = GUIManager.GetY(140);

        // Height 100 is only a starting value; drawItems replaces it every frame with the measured
        // content height.
        rScrollArea_         = GUIManager.GetRectAResize(0, 0, 500, 100, Anchor.eUL);
        rScrollArea_.width   = rScrollRect_.width - GUIManager.GetX(10);

        // setPrice has to run after pCost_ and pCostAfter_ are created, because it measures price
        // text with them.
        setPrice();
        addScrollView("newbieshop", rScrollRect_, rScrollArea_, SceneManager.shared.pDarkPopupSkin_, ScrollViewType.eVerticalAdv);
    }

    public override void release()
    {
        // Releases the inventory image loaded in init before the base release.
        pItem_.releaseInvenImg();
        base.release();
    }

    public override void setRects()
    {
        base.setRects();

        // The body and bottom backgrounds are stretched to the full screen width, so only their
        // height and position follow the scaled layout.
        rBodyBG_                = GUIManager.GetRectAResize(0, 200, 0, 427, Anchor.eUL);
        rBodyBG_.width = Screen.width;
        rNPC_                   = GUIManager.GetRectAResize(-320, 200, 277, 427, Anchor.eUC);
        rTitle_                 = GUIManager.GetRectAResize(-36, 288, 400, 427, Anchor.eUC);
        rSub_                   = GUIManager.GetRectAResize(-36, 393, 400, 427, Anchor.eUC);

        rBottomBG_              = GUIManager.GetRectAResize(0, -509, 277, 427, Anchor.eLL);
        rBottomBG_.width = Screen.width;

        // The item rects are placed relative to rBottomBG_, so they must be computed after it;
        // subtracting GetX(58) from the width, with a left offset of 29, leaves an equal margin on
        // both sides.
        rItemBG_                = Ex.MoveRect(GUIManager.GetRectAResize(29, 19, 600, 208, Anchor.eUL), rBottomBG_, Anchor.eUL);
        rItemBG_.width = rBottomBG_.width - GUIManager.GetX(58);
        rItemSlot_              = Ex.MoveRect(GUIManager.GetRectAResize(44, 34, 178, 178, Anchor.eUL), rBottomBG_, Anchor.eUL);
        // An offset of -52,-52 with a size of 104, anchored on the slot's middle centre, centres
        // the item image in the slot.
        rItemImg_               = Ex.MoveRect(GUIManager.GetRectAResize(-52, -52, 104, 104, Anchor.eUL), rItemSlot_, Anchor.eMC);
        rItemName_              = Ex.MoveRect(GUIManager.GetRectAResize(238, 45, 200, 28, Anchor.eUL), rBottomBG_, Anchor.eUL);
        rItemInfo_              = Ex.MoveRect(GUIManager.GetRectAResize(238, 80, 500, 28, Anchor.eUL), rBottomBG_, Anchor.eUL);
        rItemInfo_.width = rItemBG_.width - GUIManager.GetX(250);
        // rDesc_ starts at the origin because it is used inside the scroll view; it is GetX(10)
        // narrower than the item info area.
        rDesc_                  = GUIManager.GetRectAResize(0, 0, 100, 24, Anchor.eUL);
        rDesc_.width = rItemInfo_.width - GUIManager.GetX(10);

        rPriceRect_             = Ex.MoveRect(GUIManager.GetRectAResize(-215, 245, 400, 50, Anchor.eUL), rBottomBG_, Anchor.eUC);

        rBuyBtn_                = Ex.MoveRect(GUIManager.GetRectAResize(-200, -130, 400, 74, Anchor.eUL), rBottomBG_, Anchor.eLC);
    }

    /// <summary>
    /// Fills the price strings and rects for one of three layouts: an IAP item with a discounted
    /// tier price, an IAP item at full price, or a non-IAP item priced in game currency. drawItems
    /// chooses its branch with the same two tests.
    /// </summary>
    void setPrice()
    {
        if (pItem_.bIAP_)
        {
            sOriginalPrice_ = pItem_.getOriginalTierPrice();
            sDiscountedPrice_ = pItem_.getTierPrice();

            // The comparison is on the formatted strings, so the discount layout appears whenever
            // the two tier prices differ as text.
            if (sOriginalPrice_ != sDiscountedPrice_)
            {
                rArrow_ = Ex.MoveRect(GUIManager.GetRectAResize(-17, 245, 36, 36, Anchor.eUL), rBottomBG_, Anchor.eUC);

                float fBeforeWidth = pCost_.CalcSize(new GUIContent(sOriginalPrice_)).x;
                float fAfterWidth = pCostAfter_.CalcSize(new GUIContent(sDiscountedPrice_)).x;

                // 이전 가격
                rCostBefore_.width      = fBeforeWidth;
                rCostBefore_.height     = GUIManager.GetY(24, Anchor.eUL);
                // The old price ends GetX(5) left of the arrow and the new one starts GetX(5)
                // right of it. Both widths come from measured text, so the pair stays close to the
                // arrow for any price length.
                rCostBefore_.x          = rArrow_.x - rCostBefore_.width - GUIManager.GetX(5, Anchor.eUL);
                rCostBefore_.y          = rArrow_.y + GUIManager.GetY(6, Anchor.eUL);

                // X 표시
                rX_                     = rCostBefore_;

                // 할인된 가격
                rCostAfter_.x           = rArrow_.x + rArrow_.width + GUIManager.GetX(5, Anchor.eUL);
                rCostAfter_.y           = rArrow_.y + GUIManager.GetY(2, Anchor.eUL);
                rCostAfter_.width       = fAfterWidth;
                rCostAfter_.height      = GUIManager.GetY(32, Anchor.eUL);
            }
            else
            {   
                // A price with no discount is drawn once, centred in a 400-wide rect.
                sIAPPrice_ = pItem_.getTierPrice();
                rIAPPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(-200, 245, 400, 50, Anchor.eUL), rBottomBG_, Anchor.eUC);
            }
        }
        else
        {
            // updateOriginalPrice runs before fOriginalPrice_ is read, so the shown original price
            // is refreshed on every setPrice call.
            pLVSItem_.updateOriginalPrice();

            sOriginalPrice_ = pLVSItem_.fOriginalPrice_.ToString();
            sDiscountedPrice_ = pLVSItem_.fPrice_.ToString();

            float fBeforeWidth = pCost_.CalcSize(new GUIContent(sOriginalPrice_)).x;
            float fAfterWidth = pCostAfter_.CalcSize(new GUIContent(sDiscountedPrice_)).x;
            float fSpaceGap = GUIManager.GetX(200, Anchor.eUL);

            float fAllWidth = fBeforeWidth + fAfterWidth + fSpaceGap;
            rCostIconBefore_        = Ex.MoveRect(GUIManager.GetRectAResize(-fSpaceGap/2, 0, 40, 39, Anchor.eUL), rPriceRect_, Anchor.eUC);
            rCostBefore_            = Ex.MoveRect(GUIManager.GetRectAResize(50, 0, 0, 39, Anchor.eUL), rCostIconBefore_, Anchor.eUL);
            rX_                     = Ex.MoveRect(GUIManager.GetRectAResize(-40, 0, 80, 40, Anchor.eUL), rCostBefore_, Anchor.eUC);
            rCostAfter_             = Ex.MoveRect(GUIManager.GetRectAResize(50, 0, 0, 39, Anchor.eUL), rPriceRect_, Anchor.eUL);
            // With measured widths of 60 and 80 and a gap of 200, fAllWidth is 340. The new price
            // then starts 260 right of the first icon and ends 340 right of it.
            rCostAfter_.x           = rCostIconBefore_.x + fAllWidth - fAfterWidth;
            // The second cash icon is anchored on the upper right of the new price, so it sits
            // just to the left of that text.
            rCostIconAfter_         = Ex.MoveRect(GUIManager.GetRectAResize(-60, -10, 50, 49, Anchor.eUL), rCostAfter_, Anchor.eUR);
        }
    }

    void drawGUI()
    {
        // Body and items are drawn inside the transition opened here and closed by postTransform.
        // The title and buy button are drawn after that, and the player and bottom bars after
        // postTransparency.
        preProcess(TransitionKind.eAlphaScale);

        drawBody();
        drawItems();

        postTransform();

        // Closing through the title does not leave at once: it plays the OK sound and opens the
        // notice popup in its will-close mode.
        if (PlayerManager.shared.drawTitle(GUIManager.GetText("text_levelupshop"), bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);

            LevelUpShopNoticePopupScene.iType_ = LevelUpShopNoticeType.eWillClose;
            SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopNoticePopup, true);
        }

        drawBuyBottom();

        // transparency not affected
        postTransparency();

        SceneID iChangeSceneID = PlayerManager.shared.drawPlayerInfoUI(bIsPopupOn_, false);

        // A result other than eNone is a requested scene change. Instead of switching, the notice
        // popup is opened and the target is stored through LevelUpShopNoticePopupScene.shared
        // after the popup has been requested.
        if (iChangeSceneID != SceneID.eNone)
        {
            LevelUpShopNoticePopupScene.iType_ = LevelUpShopNoticeType.eWillClose;
            SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopNoticePopup, true);

            LevelUpShopNoticePopupScene.shared.iTargetSceneID_ = iChangeSceneID;
        }

        // The bottom bar's scene requests are routed through the notice popup in the same way.
        iChangeSceneID = PlayerManager.shared.drawBottomNoSceneChange(bIsPopupOn_);
        if (iChangeSceneID != SceneID.eNone)
        {
            LevelUpShopNoticePopupScene.iType_ = LevelUpShopNoticeType.eWillClose;
            SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopNoticePopup, true);

            LevelUpShopNoticePopupScene.shared.iTargetSceneID_ = iChangeSceneID;

        }
    }

    void drawBody()
    {
        GUI.DrawTexture(rBodyBG_, pBodyBG_);
        GUI.DrawTexture(rNPC_, pNPC_);

        if (pItem_.sName_ == "package_13")
        {
            LabelShadowMultiLine(rSub_, sSub_, pSub_, 36f);
        }
        else
        {
            LabelShadow(rTitle_, sTitle_, pTitle_);
            LabelShadowMultiLine(rSub_, sSub_, pSub_, 24f);
        }
    }

    void drawItems()
    {
        GUI.Box(rBottomBG_, string.Empty, pBottomBG_);
        GUI.DrawTexture(rItemBG_, pItemBG_);
        GUI.DrawTexture(rItemSlot_, pItemSlot_);
        GUI.Box(rItemImg_, string.Empty, pItem_.pInvenImg_);

        string s = GUIManager.GetText(pItem_.getColoredLevelName());
        LabelShadow(rItemName_, s, pItemName_);

        // The scroll view uses the height measured in the previous frame, so a change in content
        // size takes effect one frame later.
        beginScrollView("newbieshop", rScrollArea_.height, bIsPopupOn_);

        // Content height is measured while drawing: the item stats plus a GetY(30) gap, then the
        // package info drawn starting at that height. The value drawPackageInfo returns becomes
        // the scroll area height.
        float fh = pItem_.drawDataInfo(pStatName_, pStatValue_, pStatDiff_, rDesc_, GUIManager.GetY(32)) + GUIManager.GetY(30);
        fh = (pItem_ as PackageData).drawPackageInfo(pStatName_, pStatDiff_, pStatValue_, Ex.AddRect(rDesc_, GUIManager.GetRectAResize(0, fh, 0, 0, Anchor.eUL)), new Vector3(GUIManager.GetY(38), GUIManager.GetY(36), GUIManager.GetY(57)));
        rScrollArea_.height = fh;

        endScrollView("newbieshop");

        if (pItem_.bIAP_)
        {
            if (sOriginalPrice_ != sDiscountedPrice_)
            {
                LabelShadow(rCostBefore_, sOriginalPrice_, pCost_);
                GUI.DrawTexture(rX_, pX_);
                GUI.Box(rArrow_, string.Empty, pArrow_);

                LabelShadow(rCostAfter_, sDiscountedPrice_, pCostAfter_);
            }
            else
            {
                LabelShadow(rIAPPrice_, sIAPPrice_, pIAPPrice_);
            }
        }
        else
        {
            GUI.DrawTexture(rCostIconBefore_, pCashIcon_);
            LabelShadow(rCostBefore_, sOriginalPrice_, pCost_);
            GUI.DrawTexture(rX_, pX_);
            Vector2 tempVec = pCost_.CalcSize(new GUIContent(pItem_.fPrice_.ToString()));
            // The arrow box starts GetX(20) after the measured price text and ends GetX(20) before
            // the second cash icon, so it fills the space between them.
            GUI.Box(new Rect(rCostBefore_.x + tempVec.x + GUIManager.GetX(20), rCostBefore_.y + GUIManager.GetY(3), rCostIconAfter_.x - tempVec.x - GUIManager.GetX(40) - rCostBefore_.x, GUIManager.GetY(35)) , string.Empty, pArrow_);
            GUI.DrawTexture(rCostIconAfter_, pCashIcon_);
            LabelShadow(rCostAfter_, sDiscountedPrice_, pCostAfter_);
            
        }
    }

    void drawBuyBottom()
    {
        string text = "text_button_buy";
        // The "package_13" variant relabels the button, but clicking still runs buyItem.
        if (pItem_.sName_ == "package_13")
        {
            text = "text_button_select_goshop";
        }

        if (CommonButton(rBuyBtn_, GUIManager.GetText(text), Btn.eB02, bIsPopupOn_))
        {
            buyItem();
        }
    }

    void buyItem()
    {
        // The buy popup is requested first, and then the whole shop entry, not just its ItemData,
        // is passed through LevelUpShopBuyPopupScene.shared.
        SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopBuyPopup, true);
        LevelUpShopBuyPopupScene.shared.setItem(pLVSItem_);
    }

    public override void draw()
    {
        base.draw();

        // The same GUI is drawn whether the scene is interactable or not.
        drawGUI();
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();

        drawGUI();
    }

    public override void update(float fTime)
    {
        base.update(fTime);
    }
}
