/*
 * Shows a treasure-box tutorial popup whose content, layout and button depend on which tutorial
 * step it was opened for. A caller sets the static iTargetStep_ and then adds the popup. init
 * copies that step into iStep_ and loads the textures, styles and texts for that step, and
 * setRects builds the matching rectangles. draw and drawNotInteractable both wrap drawGUI in the
 * same alpha-scale transition. drawGUI draws the frame, then the body for the step, then
 * drawBottom, whose button moves the tutorial on, for example by reopening this same popup at the
 * shop step. release frees the item images that init loaded.
 */
using UnityEngine;

/// <summary>
/// 보물상자게임 튜토리얼 처음 시작 팝업
/// </summary>
public class TreasureTutorialPopupScene : UIScene
{
    /// <summary>
    /// Visible viewport of the "notice" scroll view, handed to addScrollView in init.
    /// </summary>
    Rect rScrollRect_ = new Rect(0, 0, 0, 0);
    /// <summary>
    /// Content size of the "notice" scroll view. Only its height matters after init, and some step
    /// bodies rewrite it while drawing.
    /// </summary>
    Rect rScrollArea_ = new Rect(0, 0, 0, 0);
    /// <summary>
    /// Looked up as "treasure_tutorial_" plus the step's enum name, so each step has its own text
    /// key.
    /// </summary>
    string sNoticeText_ = string.Empty;

    Texture2D pNPC_ = null;
    GUIStyle pNPCBG_ = null;
    Rect rNPC_;
    Rect rNPCBG_;

    GUIStyle pContentBG_ = null;
    Rect rContentBG_;

    /// <summary>
    /// Dark 24pt style for the notice text, shared by the reward body and the default body.
    /// </summary>
    GUIStyle pNociceText_ = null;
    Rect rNoticeText_;

    Rect rButton_;

    // from END
    GUIStyle pRewardTitle_ = null;
    /// <summary>
    /// Kept relative: it is moved into rContentBG_ only at draw time, not in setRects.
    /// </summary>
    Rect rRewardTitle_;

    Texture2D pRewardSlot_ = null;
    /// <summary>
    /// Absolute slot rectangle. The reward image, count and name are all placed relative to it.
    /// </summary>
    Rect rRewardItemSlot_;

    GUIStyle pCount_ = null;
    Rect rCount_;

    GUIStyle pRewardName_ = null;
    /// <summary>
    /// An offset rather than a position: it is added to rRewardItemSlot_ to put the name under the
    /// slot.
    /// </summary>
    Rect rRewardName_;
    /// <summary>
    /// Data for the "key_02" reward. Its inventory image is loaded in init and freed in release for
    /// the reward step.
    /// </summary>
    ItemData pReward_ = null;

    // from BIG_TITLE
    GUIStyle pTitle_ = null, pSub_ = null;
    Rect rTitle_, rSub_;
    /// <summary>
    /// Title and subtitle texts, used only by the did-open-box and shop steps.
    /// </summary>
    string sTitle_, sSub_;

    // from SHOP
    string sOriginalPrice_, sDiscountedPrice_;

    /// <summary>
    /// For IAP items, sOriginalPrice_ is overwritten with the original tier price, and a discount
    /// is detected by the two strings differing.
    /// </summary>
    string sIAPPrice_;
    GUIStyle pIAPPrice_;
    Rect rIAPPrice_;

    GUIStyle pCost_;
    GUIStyle pCostAfter_;

    Texture2D pCashIcon_;
    /// <summary>
    /// Anchor row for the non-IAP price layout. Its upper-centre point places the "before" cash
    /// icon.
    /// </summary>
    Rect rPriceRect_;

    Rect rCostIconBefore_, rCostBefore_;
    Rect rCostIconAfter_, rCostAfter_;
    Rect rDiscountArrow_;
    Texture2D pX_;
    GUIStyle pArrow_;
    /// <summary>
    /// Cross drawn over the old price. In the IAP discount case it is an exact copy of
    /// rCostBefore_, so it covers that label.
    /// </summary>
    Rect rX_;

    /// <summary>
    /// Arrow between the old and new IAP prices. It is also the origin from which rIAPPrice_ and
    /// rCostBefore_ are positioned.
    /// </summary>
    Rect rArrow_;

    Rect rItemPriceIcon_;
    Rect rItemPrice_;
    Rect rItemOriginalPrice_;
    Rect rLimitedTextTag_;

    Texture2D pItemBG_;
    Texture2D pItemSlot_;
    Texture2D pTagEqiupped_;
    GUIStyle pItemCount_;
    Rect rItemSlot_;
    Rect rItemBG_, rItemImg_, rItemCount_;

    GUIStyle pItemName_;

    Rect rItemName_;

    GUIStyle pStatName_;
    GUIStyle pStatValue_;
    GUIStyle pStatDiff_;
    Rect rItemInfo_;
    Rect rDesc_;
    Vector3 vOffset_;

    /// <summary>
    /// First target item of the newbie shop. It is handed to the buy popup when the shop button is
    /// pressed.
    /// </summary>
    LevelupShopItem pLVSItem_;
    ItemData pItem_;

    /// <summary>
    /// Input for the next instance: set before adding eTreasureTutorialPopup and read only once, in
    /// init.
    /// </summary>
    public static TreasureTutorialStep iTargetStep_;
    /// <summary>
    /// Snapshot of iTargetStep_, so a later change to the static (as drawBottom does at the
    /// did-open-box step) does not alter a popup already on screen.
    /// </summary>
    TreasureTutorialStep iStep_;

    /// <summary>
    /// Branches on the step to size the popup body and load that step's assets. It then builds the
    /// shared notice text and scroll view that every step registers.
    /// </summary>
    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        // Every later branch in setRects, drawGUI, drawBottom and release reads this copy, not the
        // static.
        iStep_ = iTargetStep_;

        if (iStep_ == TreasureTutorialStep.eTutorialReward)
        {
            // The body height passed here differs per step (827, 787, 612 or 685) to fit each
            // step's content.
            initPopup("img_pop_top", "img_pop_body", "img_pop_bottom"
                , 102f, 827f, 138f
                , GUIManager.GetText("treasure_tutorial_title"), 0f);

            pNPC_ = getTexture("npc_001_full");
            // Reward shown is "key_02", the same name the reward button later grants through
            // Item.InitItemWithName.
            pReward_ = DataManager.shared.getItemDataByName("key_02");
            pReward_.loadInvenImg();
            
            // Reward
            pRewardTitle_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("67aaffff")
                , TextAnchor.UpperCenter, true);
            pRewardSlot_ = getTexture("thumbg_bingocomplete_item");
            pRewardName_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("ffffffff")
                , TextAnchor.UpperCenter, true);
            pCount_ = getFontStyle("Nanum", 16, Color.white
                , TextAnchor.MiddleRight, true);
        }
        else if (iStep_ == TreasureTutorialStep.eTutorialDidOpenBox)
        {
            // Runs when the did-open-box popup opens, not when its button is pressed. Clearing the
            // tutorial flag and recording the stat therefore happen even if the popup is only
            // shown.
            endTreasureTutorial();
            initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102f, 787f, 138f, GUIManager.GetText("treasure_tutorial_title"), 0f);

            pNPC_ = getTexture("npc_001_full");

            // Keys are built from the enum member name, for example
            // "treasure_tutorial_eTutorialDidOpenBox_title" and "..._desc".
            sTitle_ = GUIManager.GetText("treasure_tutorial_" + iStep_.ToString() + "_title");
            sSub_ = GUIManager.GetText("treasure_tutorial_" + iStep_.ToString() + "_desc");

            pTitle_ = getFontStyle("Nanum", 44, Color.black, TextAnchor.UpperLeft, true);
            pSub_ = getFontStyle("Nanum", 18, Color.black, TextAnchor.UpperLeft, true);
        }
        else if (iStep_ == TreasureTutorialStep.eTutorialShop)
        {
            // Index 0 means the newbie shop must hold at least one target item when this step
            // opens.
            pLVSItem_ = PlayerManager.shared.pNewbieShop_.data.pTargetItem_[0];
            pItem_ = pLVSItem_.pItem_;
            pItem_.loadInvenImg();
            initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102f, 612f, 138f, GUIManager.GetText("treasure_tutorial_title"), 0f);

            pTitle_ = getFontStyle("Nanum", 26, Color.white, TextAnchor.UpperLeft, true);
            pSub_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.UpperLeft, true);

            sTitle_ = GUIManager.GetText("text_treasure_tutorial_shop_title");
            sSub_ = GUIManager.GetText("text_treasure_tutorial_shop_sub");

            pNPC_ = getTexture("specialnpc");
            pNPCBG_ = getTexStyle("img_special_bg");

            pCost_ = getFontStyle("Nanum", 24, Color.white
                , TextAnchor.MiddleLeft, true);
            pCostAfter_ = getFontStyle("Nanum", 32, Color.white
                , TextAnchor.MiddleLeft, true);

            pCashIcon_ = getTexture("ic_money_s");
            pArrow_ = getTexStyle("img_shop_arrow2", new RectOffset(10, 17, 0, 0));      
            pX_ = getTexture("img_shop_x");

            pItemSlot_ = getTexture("shop_thumbg_nm");
            pItemBG_ = getTexture("img_pop_bg2_noline");
            pItemName_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft, true);
            pStatName_ = getFontStyle("Nanum", 19, Color.white, TextAnchor.UpperLeft, true);
            pStatValue_ = getFontStyle("Nanum", 19, Color.white, TextAnchor.UpperRight, true);
            pStatDiff_ = getFontStyle("Nanum", 19, Color.white, TextAnchor.UpperLeft, true);

            // Refreshes fOriginalPrice_ before it is turned into the display string below.
            pLVSItem_.updateOriginalPrice();
            sOriginalPrice_ = pLVSItem_.fOriginalPrice_.ToString();
            sDiscountedPrice_ = pLVSItem_.fPrice_.ToString();

            // IAP items show store tier price strings instead of the numeric shop prices read
            // above.
            if (pItem_.bIAP_)
            {
                sIAPPrice_ = pItem_.getTierPrice();
                sOriginalPrice_ = pItem_.getOriginalTierPrice();

                // Comparison is on formatted strings, so a discount counts only when the displayed
                // tier prices differ.
                if (sIAPPrice_ != sOriginalPrice_) // 할인 되었는가.
                {
                    pCost_.alignment = TextAnchor.MiddleRight;
                    pIAPPrice_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleLeft, true);
                    // The arrow is 35 wide and starts 17.5 left of the body's upper centre, so it
                    // is centred horizontally.
                    rArrow_ = GUIManager.GetRectAResize(-17.5f, 559f, 35, 35, Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eUC);
                    rIAPPrice_ = GUIManager.GetRectAResize(45f, -10, 100, 50, Anchor.eUL).MoveRect(rArrow_, Anchor.eUL);
                    rCostBefore_ = GUIManager.GetRectAResize(-110f, -10, 100, 50, Anchor.eUL).MoveRect(rArrow_, Anchor.eUL);
                    // Fits the old-price label to its measured text so it ends 10 scaled units
                    // left of the arrow. For example, with the arrow at x=300, a text width of 80
                    // and GetX(10)=10, x=210 and the label spans 210 to 290.
                    var size = pCost_.CalcSize(new GUIContent(sOriginalPrice_));
                    rCostBefore_.width = size.x;
                    rCostBefore_.x = rArrow_.x - rCostBefore_.width - GUIManager.GetX(10f, Anchor.eUL);
                    rX_ = rCostBefore_;
                }
                else
                {
                    // With no discount, a single price is centred in a 400-wide rect starting 200
                    // left of the body's upper centre.
                    pIAPPrice_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleCenter, true);
                    rIAPPrice_ = GUIManager.GetRectAResize(-200f, 552, 400, 50, Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eUC);
                }
            }
            else
            {
                var size = pCost_.CalcSize(new GUIContent(sOriginalPrice_));
                var size1 = pCostAfter_.CalcSize(new GUIContent(sDiscountedPrice_));
                var arrowSize = GUIManager.GetX(200, Anchor.eUL);
                var width = size.x + size1.x + arrowSize;

                // The row starts half the gap left of rPriceRect_'s upper centre.
                rCostIconBefore_ = GUIManager.GetRectAResize(
                    -arrowSize / 2, 0, 40, 39, Anchor.eUL).MoveRect(rPriceRect_, Anchor.eUC);
                rCostBefore_ = GUIManager.GetRectAResize(50, 0, 0, 39, Anchor.eUL).MoveRect(rCostIconBefore_, Anchor.eUL);
                rX_ = GUIManager.GetRectAResize(-40, 0, 80, 40, Anchor.eUL).MoveRect(rCostBefore_, Anchor.eUC);
                // Only the y and height are kept from this rect; x is replaced on the next line by
                // the computed row position.
                rCostAfter_ = GUIManager.GetRectAResize(50, 0, 0, 39, Anchor.eUL).MoveRect(rPriceRect_, Anchor.eUL);
                rCostAfter_.x = rCostIconBefore_.x + width - size1.x;
                rCostIconAfter_ = GUIManager.GetRectAResize(-60, -10, 50, 49, Anchor.eUL).MoveRect(rCostAfter_, Anchor.eUR);
            }
        }
        else
        {
            initPopup("img_pop_top", "img_pop_body", "img_pop_bottom"
                , 102f, 685f, 138f
                , GUIManager.GetText("treasure_tutorial_title"), 0f);

            pNPC_ = getTexture("img_news_npc");
            pNPCBG_ = getTexStyle("img_news_bg", new RectOffset(40, 40, 0, 0));
        }

        // Content panel style used by the reward, did-open-box and default bodies. The shop body
        // never draws it.
        pContentBG_ = getTexStyle("img_contents_bg", new RectOffset(10, 10, 10, 10));

        pNociceText_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("333333ff")
            , TextAnchor.UpperLeft, true);

        // Built for every step, but only the reward body and the default body draw sNoticeText_.
        sNoticeText_ = GUIManager.GetText("treasure_tutorial_" + iStep_.ToString());
        // Measures the laid-out text once so the scroll view starts with a matching content
        // height.
        rScrollArea_.height = LabelMultiLine(rNoticeText_, sNoticeText_, pNociceText_, 34f);

        // Registers the scroll view under "notice", the key each draw body passes to
        // beginScrollView and endScrollView.
        addScrollView("notice", rScrollRect_, rScrollArea_
                        , SceneManager.shared.pLightSkin_
                        , ScrollViewType.eVerticalAdv);
    }

    /// <summary>
    /// Assigned at the start of init, so the current instance can be reached through this static.
    /// </summary>
    public static TreasureTutorialPopupScene shared = null;

    /// <summary>
    /// Builds absolute rectangles for the current step, mostly offset from rPopupTopBG_,
    /// rPopupBodyBG_ or rPopupBottomBG_. base.setRects runs first because those base rects come
    /// from it.
    /// </summary>
    public override void setRects()
    {
        base.setRects();
        if (iStep_ == TreasureTutorialStep.eTutorialReward)
        {
            // Starts from the body rect, insets it 46 from the left and 5 from the top, narrows it
            // by 95, then fixes the height at a scaled 321.
            rNPC_ = Ex.AddRect(GUIManager.GetRectAResize(46f, 5f, -95f, 0, Anchor.eUL), rPopupBodyBG_);
            rNPC_.height = GUIManager.GetY(321f, Anchor.eUL);
            rContentBG_ = GUIManager.GetRectAResize(49f, 429, 532f, 266f, Anchor.eUL).MoveRect(rPopupTopBG_);
            rRewardTitle_ = GUIManager.GetRectAResize(0f, 300, 532, 28, Anchor.eUL);
            rRewardItemSlot_ = GUIManager.GetRectAResize(219, 341, 94, 94, Anchor.eUL).MoveRect(rContentBG_);
            rRewardName_ = GUIManager.GetRectAResize(-10, 102, 20, 0, Anchor.eUL);
            rCount_ = GUIManager.GetRectAResize(-66f, -21, 61, 16, Anchor.eUL);
            // The height is 319-8-55=256, the same as the scroll area height on the next line.
            rScrollRect_ = GUIManager.GetRectAResize(0f, 5f, 532f - 7f, 319 - 8f - 55f, Anchor.eUL).MoveRect(rContentBG_);
            rScrollArea_ = GUIManager.GetRectAResize(0f, 0, 525, 256, Anchor.eUL);
        }
        else if (iStep_ == TreasureTutorialStep.eTutorialDidOpenBox)
        {
            rNPC_ = Ex.AddRect(GUIManager.GetRectAResize(46f, 5f, -95f, 0, Anchor.eUL), rPopupBodyBG_);
            rNPC_.height = GUIManager.GetY(321f, Anchor.eUL);
            rContentBG_ = GUIManager.GetRectAResize(49f, 429, 532f, 329f, Anchor.eUL).MoveRect(rPopupTopBG_);
            rTitle_ = GUIManager.GetRectAResize(10, 10, 480, 427, Anchor.eUL);
            rSub_ = GUIManager.GetRectAResize(10, 100, 480, 427, Anchor.eUL);
            rScrollRect_ = GUIManager.GetRectAResize(0f, 5f, 532f - 7f, 319f, Anchor.eUL).MoveRect(rContentBG_);
            rScrollArea_ = GUIManager.GetRectAResize(0f, 0, 525, 319, Anchor.eUL);
        }
        else if (iStep_ == TreasureTutorialStep.eTutorialShop)
        {
            // The NPC background and the item panel start 280 left of the body's upper centre and
            // are 560 wide, so both are centred.
            rNPCBG_ = GUIManager.GetRectAResize(-280f, 5f, 560f, 321f, Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eUC);
            rNPC_ = GUIManager.GetRectAResize(-280, 5, 208, 321f, Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eUC);
            rTitle_ = GUIManager.GetRectAResize(-36f, 88f, 400, 427, Anchor.eUL).MoveRect(rNPCBG_, Anchor.eUC);
            rSub_ = GUIManager.GetRectAResize(-36f, 193f, 400, 427, Anchor.eUL).MoveRect(rNPCBG_, Anchor.eUC);
            rItemBG_ = GUIManager.GetRectAResize(-280, 336, 560, 206, Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eUC);
            rItemSlot_ = GUIManager.GetRectAResize(25, 15, 178, 178, Anchor.eUL).MoveRect(rItemBG_, Anchor.eUL);
            rItemImg_ = GUIManager.GetRectAResize(-52, -52, 104, 104, Anchor.eUL).MoveRect(rItemSlot_, Anchor.eMC);
            rItemName_ = GUIManager.GetRectAResize(219, 26, 200, 28, Anchor.eUL).MoveRect(rItemBG_, Anchor.eUL);
            rItemInfo_ = GUIManager.GetRectAResize(219, 61, 500, 28, Anchor.eUL).MoveRect(rItemBG_, Anchor.eUL);
            // Widths are derived from the item panel rather than fixed, so the stats column keeps
            // a 250-unit margin on its left.
            rItemInfo_.width = rItemBG_.width - GUIManager.GetX(250, Anchor.eUL);
            rDesc_ = GUIManager.GetRectAResize(0, 0, 100, 24, Anchor.eUL);
            rDesc_.width = rItemInfo_.width - GUIManager.GetX(10, Anchor.eUL);
            rPriceRect_ = GUIManager.GetRectAResize(-215, 552, 400, 50, Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eUC);
            // The shop scroll view takes rItemInfo_'s position but gets its own width and a fixed
            // 140 height. Its content is 10 narrower than the viewport.
            rScrollRect_ = rItemInfo_;
            rScrollRect_.width = rItemBG_.width - GUIManager.GetX(219, Anchor.eUL);
            rScrollRect_.height = GUIManager.GetY(140f, Anchor.eUL);
            rScrollArea_ = GUIManager.GetRectAResize(0, 0, 500, 100, Anchor.eUL);
            rScrollArea_.width = rScrollRect_.width - GUIManager.GetX(10, Anchor.eUL);
        }
        else
        {
            rNPCBG_ = GUIManager.GetRectAResize(-315, 0, 630, 342, Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eUC);
            rNPC_ = GUIManager.GetRectAResize(-150, 0, 300, 342, Anchor.eUL).MoveRect(rPopupBodyBG_, Anchor.eUC);
            rContentBG_ = GUIManager.GetRectAResize(49f, 327, 532f, 329f, Anchor.eUL).MoveRect(rPopupBodyBG_);
            rScrollRect_ = GUIManager.GetRectAResize(0, 5f, 532f - 7, 319f, Anchor.eUL).MoveRect(rContentBG_);
            rScrollArea_ = GUIManager.GetRectAResize(0, 0, 525, 319, Anchor.eUL);
        }

        // Relative to the scroll content, not the screen, and shared by every step that draws the
        // notice text.
        rNoticeText_ = GUIManager.GetRectAResize(10f, 10f, 505f, 236f, Anchor.eUL);
        // The button sits 50 right of and 118 above the bottom bar's lower-left corner.
        rButton_ = GUIManager.GetRectAResize(50f, -118f, 530, 94, Anchor.eUL).MoveRect(rPopupBottomBG_, Anchor.eLL);
    }

    /// <summary>
    /// Frees only the item images that init loaded for this step. The shop step also re-initialises
    /// TitleScene data, so TitleScene.shared must exist at that point.
    /// </summary>
    public override void release()
    {
        base.release();
        if (iStep_ == TreasureTutorialStep.eTutorialReward)
        {
            pReward_.releaseInvenImg();
        }
        else if (iStep_ == TreasureTutorialStep.eTutorialShop)
        {
            pItem_.releaseInvenImg();
            TitleScene.shared.initDatas();
        }
    }

    public override void update(float fTime)
    {
        base.update(fTime);
    }

    /// <summary>
    /// Identical to drawNotInteractable apart from the base call, so the popup looks the same
    /// whether or not it takes input.
    /// </summary>
    public override void draw()
    {
        base.draw();
        preProcess(TransitionKind.eAlphaScale);
        drawGUI();
        postProcess(TransitionKind.eAlphaScale);
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();
        preProcess(TransitionKind.eAlphaScale);
        drawGUI();
        postProcess(TransitionKind.eAlphaScale);
    }

    /// <summary>
    /// Only the shop step has an exit control. On exit it opens the level-up shop notice in "will
    /// close" mode, pointed back at the title scene. iType_ is a static set before the notice is
    /// added, while iTargetSceneID_ is set on its shared instance afterwards.
    /// </summary>
    void drawGUI()
    {
        if (iStep_ == TreasureTutorialStep.eTutorialShop)
        {
            if (drawPopup(true, bIsPopupOn_))
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                LevelUpShopNoticePopupScene.iType_ = LevelUpShopNoticeType.eWillClose;
                SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopNoticePopup, true);
                LevelUpShopNoticePopupScene.shared.iTargetSceneID_ = SceneID.eTitle;
            }
        }
        else
        {
            // Other steps have no exit, so the bottom button is the only way forward.
            drawPopupNoExit(true);
        }

        if (iStep_ == TreasureTutorialStep.eTutorialReward)
        {
            drawTutorialEndBody();
        }
        else if (iStep_ == TreasureTutorialStep.eTutorialDidOpenBox)
        {
            drawTutorialDidOpenBox();
        }
        else if (iStep_ == TreasureTutorialStep.eTutorialShop)
        {
            drawTutorialShopBody();
        }
        else
        {
            drawBody();
        }

        drawBottom();
    }

    // End
    void drawTutorialEndBody()
    {
        GUI.DrawTexture(rNPC_, pNPC_);
        GUI.Box(rContentBG_, string.Empty, pContentBG_);

        // Uses the height measured in init. This body never changes it while drawing.
        beginScrollView("notice", rScrollArea_.height, bIsPopupOn_);
        LabelMultiLine(rNoticeText_, sNoticeText_, pNociceText_, 34f);
        endScrollView("notice");

        // Reward
        LabelShadow(rRewardTitle_.MoveRect(rContentBG_), GUIManager.GetText("quest_reward_text"), pRewardTitle_);
        GUI.DrawTexture(rRewardItemSlot_, pRewardSlot_);
        // The image is inset by 4 on each side, so a 94-unit slot holds an 86-unit image.
        GUI.Box(rRewardItemSlot_.AddRect(GUIManager.GetRectAResize(4, 4f, -8, -8, Anchor.eUL))
            , string.Empty, pReward_.pInvenImg_);
        // "x1" is fixed text, matching the single key that the reward button grants.
        LabelShadow(rCount_.MoveRect(rRewardItemSlot_, Anchor.eLR), "x1", pCount_);
        // Adds the offset rect: the name starts 10 left of the slot, 102 below its top, and is 20
        // wider.
        LabelShadow(rRewardItemSlot_.AddRect(rRewardName_), GUIManager.GetText(pReward_.sName_), pRewardName_);
    }

    void drawTutorialShopBody()
    {
        GUI.Box(rNPCBG_, string.Empty, pNPCBG_);
        GUI.DrawTexture(rNPC_, pNPC_);

        // Notice
        LabelShadow(rTitle_, sTitle_, pTitle_);
        LabelShadowMultiLine(rSub_, sSub_, pSub_, 24, 1, string.Empty);

        // Item
        GUI.DrawTexture(rItemBG_, pItemBG_);
        GUI.DrawTexture(rItemSlot_, pItemSlot_);
        GUI.Box(rItemImg_, string.Empty, pItem_.pInvenImg_);        
        string itemName = GUIManager.GetText(pItem_.getColoredLevelName(0));
        LabelShadow(rItemName_, itemName, pItemName_);

        beginScrollView("notice", rScrollArea_.height, bIsPopupOn_);
        // drawDataInfo returns the height it used. The package info starts 24 scaled units below
        // that height.
        float fHeight = pItem_.drawDataInfo(pStatName_, pStatValue_, pStatDiff_, rDesc_
                            , GUIManager.GetY(25, Anchor.eUL));
        float fPackHeight = fHeight + GUIManager.GetY(24, Anchor.eUL);
        // The double cast through object means the shop item must actually be a PackageData, or
        // the cast throws an InvalidCastException.
        fPackHeight = ((PackageData)(object)pItem_).drawPackageInfo(pStatName_, pStatDiff_, pStatValue_, rDesc_.AddRect(
            GUIManager.GetRectAResize(0, fPackHeight, 0, 0, Anchor.eUL)), new Vector3(
            GUIManager.GetY(30, Anchor.eUL), GUIManager.GetY(28, Anchor.eUL), GUIManager.GetY(45, Anchor.eUL)));
        // Set after beginScrollView has already read the old value, so the content height takes
        // effect on the next frame.
        rScrollArea_.height = fPackHeight;
        endScrollView("notice");

        // 구입 금액
        if (pItem_.bIAP_)
        {
            // Same string comparison as in init, so the layout chosen there matches what is drawn.
            if (sIAPPrice_ != sOriginalPrice_) // 할인 되었는가.
            {
                LabelShadow(rCostBefore_, sOriginalPrice_, pCost_);
                GUI.DrawTexture(rX_, pX_);
                GUI.Box(rArrow_, string.Empty, pArrow_);
                LabelShadow(rIAPPrice_, sIAPPrice_, pIAPPrice_);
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
            // The arrow starts 20 past the measured price text and ends 20 before the after-icon.
            // With a price x of 100, a text width of 50 and the icon at x=400, it spans 170 to
            // 380, a width of 210.
            Vector2 size = pCost_.CalcSize(new GUIContent(pItem_.fPrice_.ToString()));
            GUI.Box(new Rect(rCostBefore_.x + size.x + GUIManager.GetX(20, Anchor.eUL), rCostBefore_.y + GUIManager.GetY(3, Anchor.eUL)
                , rCostIconAfter_.x - size.x - GUIManager.GetX(40, Anchor.eUL) - rCostBefore_.x, GUIManager.GetY(35, Anchor.eUL))
                , string.Empty, pArrow_);
            GUI.DrawTexture(rCostIconAfter_, pCashIcon_);
            LabelShadow(rCostAfter_, sDiscountedPrice_, pCostAfter_);
        }
    }

    void drawTutorialDidOpenBox()
    {
        GUI.DrawTexture(rNPC_, pNPC_);
        GUI.Box(rContentBG_, string.Empty, pContentBG_);

        beginScrollView("notice", rScrollArea_.height, bIsPopupOn_);
        LabelShadow(rTitle_, sTitle_, pTitle_);
        // Content height is the subtitle's top plus its measured height, applied on the following
        // frame.
        rScrollArea_.height = rSub_.y + LabelMultiLine(rSub_, sSub_, pSub_, 24f);
        endScrollView("notice");
    }

    void drawBody()
    {
        GUI.Box(rNPCBG_, string.Empty, pNPCBG_);
        GUI.DrawTexture(rNPC_, pNPC_);

        GUI.Box(rContentBG_, string.Empty, pContentBG_);

        beginScrollView("notice", rScrollArea_.height, bIsPopupOn_);
        LabelMultiLine(rNoticeText_, sNoticeText_, pNociceText_, 34f);
        endScrollView("notice");
    }

    /// <summary>
    /// Draws the single bottom button for the current step and runs that step's transition when it
    /// is pressed. Steps not listed get no button.
    /// </summary>
    void drawBottom()
    {
        if (iStep_ == TreasureTutorialStep.eFirstFishing)
        {
            if (CommonButton(rButton_, GUIManager.GetText("text_button_tutorial")
                  , Btn.eA01, bIsPopupOn_, 0f, 0f))
            {
                SFXManager.shared.play(SFXKey.eMenuOK);

                // Enters the tutorial fishing run: resets player data in tutorial mode and sets
                // the flag. It then selects the fishing map and area, unloads assets and opens the
                // fishing loading popup before hiding.
                PlayerManager.shared.initPlayerData(true);
                PlayerManager.shared.bTreasureTutorial_ = true;
                MapManager.SetMap(MapManager.pMapDatas_[AreaKind.ePT]);
                AreaManager.SetArea("ms_16"); // 낚시맵
                Resources.UnloadUnusedAssets();
                SceneManager.shared.addPopupOnMainThread(SceneID.eFishingLoading, false);

                hide();
            }
        }
        else if (iStep_ == TreasureTutorialStep.eSecondFishing)
        {
            if (CommonButton(rButton_, GUIManager.GetText("OK")
                  , Btn.eA01, bIsPopupOn_, 0f, 0f))
            {
                SFXManager.shared.play(SFXKey.eMenuOK);

                hide();
            }
        }
        else if (iStep_ == TreasureTutorialStep.eThirdFishing)
        {
            if (CommonButton(rButton_, GUIManager.GetText("OK")
                  , Btn.eA01, bIsPopupOn_, 0f, 0f))
            {
                SFXManager.shared.play(SFXKey.eMenuOK);

                hide();
            }
        }
        else if (iStep_ == TreasureTutorialStep.eWillEnchant)
        {
            if (CommonButton(rButton_, GUIManager.GetText("OK")
                  , Btn.eA01, bIsPopupOn_, 0f, 0f))
            {
                SFXManager.shared.play(SFXKey.eMenuOK);

                hide();
                // The inventory tab is set before loadScene, so the inventory opens on gear.
                InventoryScene.iState_ = ContentTypeDepth2.eGear;
                SceneManager.shared.loadScene(SceneID.eInventory);
            }
        }
        else if (iStep_ == TreasureTutorialStep.eTutorialReward)
        {
            if (CommonButton(rButton_, GUIManager.GetText("text_button_reward")
                  , Btn.eA02, bIsPopupOn_, 0f, 0f))
            {
                SFXManager.shared.play(SFXKey.eMenuOK);

                hide();

                // Resets player data to normal mode and selects the regular starting map and area
                // before granting the rewards.
                PlayerManager.shared.initPlayerData(false);
                MapManager.SetMap(AreaKind.eKR);
                AreaManager.SetArea("kr_01");
                // The box type comes from the player's sTreasureBox_ key, which must be present in
                // pTreasureBoxDatas_.
                var box = DataManager.shared.pTreasureBoxDatas_[PlayerManager.shared.sTreasureBox_];

                TreasureBox item = new TreasureBox();
                item.init(box);
                item.iCount_.setValue(1);
                // The box is queued with addChangeList, and addItem then applies the queued
                // change.
                PlayerManager.shared.addChangeList(item, 1);
                PlayerManager.shared.addItem();
                // The reward popup is added first and then filled through its shared instance: one
                // key_02, then getItem, then setRects.
                SceneManager.shared.addPopupOnMainThread(SceneID.eGetRewardPopup, true);
                Item reward = Item.InitItemWithName("key_02");
                reward.iCount_.setValue(1);
                GetRewardPopupScene.shared.putItemList(reward);
                GetRewardPopupScene.shared.getItem(false, false);
                GetRewardPopupScene.shared.setRects();
            }
        }
        else if (iStep_ == TreasureTutorialStep.eTutorialDidOpenBox)
        {
            if (CommonButton(rButton_, GUIManager.GetText("OK")
                  , Btn.eA01, bIsPopupOn_, 0f, 0f))
            {
                SFXManager.shared.play(SFXKey.eMenuOK);

                hide();
                // Sets the static for the next instance and reopens this same popup, so the new
                // one reads the shop step in init.
                iTargetStep_ = TreasureTutorialStep.eTutorialShop;
                SceneManager.shared.addPopupOnMainThread(SceneID.eTreasureTutorialPopup, true);
            }
        }
        else if (iStep_ == TreasureTutorialStep.eTutorialShop)
        {

            if (CommonButton(rButton_, GUIManager.GetText("text_button_select_goshop")
                          , Btn.eA02, bIsPopupOn_, 0f, 0f))
            {
                SFXManager.shared.play(SFXKey.eMenuOK);

                hide();
                SceneManager.shared.addPopupOnMainThread(SceneID.eLevelUpShopBuyPopup, true);
                // The item is passed after the buy popup is added, through its shared instance.
                LevelUpShopBuyPopupScene.shared.setItem(pLVSItem_);
            }
        }
    }

    /// <summary>
    /// Marks the tutorial finished: clears the tutorial flag, stores the "treasure_tutorial_shown"
    /// stat as 1 and sets the "agreed_terms" preference to 1.
    /// </summary>
    void endTreasureTutorial()
    {
        PlayerManager.shared.bTreasureTutorial_ = false;
        StatManager.shared.updateValue("treasure_tutorial_shown", 1, true);
        PlayerPrefs.SetInt("agreed_terms", 1);
    }
}
