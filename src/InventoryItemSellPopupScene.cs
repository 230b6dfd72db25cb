/*
 * Shows a popup that sells one inventory item for gold and lets the player pick how many of a
 * countable item to sell. A caller passes the item to setTarget, which sets the count range and
 * the starting count. On each frame, draw or drawNotInteractable runs drawGUI, which draws nothing
 * until an item is set. The slider, the plus and minus buttons, the sell-amount label and
 * getSellPrice all read and write iCurrCount_, so the price shown follows the chosen count.
 * Pressing sell runs sellItem, which pays out, removes the item and reloads the inventory, and
 * then the popup hides.
 */
using UnityEngine;

public class InventoryItemSellPopupScene : UIScene
{
    public static InventoryItemSellPopupScene shared;
    /// <summary>
    /// Number of units to sell. For countable items, setTarget sets it to the full stack, and then
    /// the slider and the buttons move it.
    /// </summary>
    private PInt iCurrCount_ = new PInt("sellcounthash", 1, false);
    /// <summary>
    /// These are the inclusive bounds for iCurrCount_. For countable items, setTarget sets them to
    /// 1 and to the stack size.
    /// </summary>
    private PInt iMinCount_ = new PInt("sellminhash", 1, false);
    private PInt iMaxCount_ = new PInt("sellmaxhash", 1, false);
    private Item pItem_;
    private string sItemGrade_;
    private Texture2D pItemBG_;
    private Texture2D pTagEqiupped_;
    private Texture2D pTagSet_;
    private GUIStyle pItemCount_;
    private Rect rItemBG_;
    private Rect rItemImg_;
    private Rect rItemCount_;
    private Rect rItemTag_;
    private GUIStyle pItemName_;
    private GUIStyle pItemDesc_;
    private Rect rItemName_;
    private Rect rItemGrade_;
    private Rect rSellAmount_;
    private GUIStyle pPriceText_;
    private Texture2D pIcon_;
    private GUIStyle pPrice_;
    private Rect rPriceText_;
    private Rect rIcon_;
    private Rect rPrice_;
    private Rect rButton_;
    private GUIStyle pSliderBG_;
    private Rect rSliderBG_;
    private Rect rSliderArea_;
    private GUIStyle pSliderGauge_;
    private GUIStyle pPlus_;
    private Rect rPlus_;
    private GUIStyle pMinus_;
    private Rect rMinus_;
    private GUIStyle pThumb_;
    private Rect rThumb_;

    public override void init(SceneID iID)
    {
        shared = this;
        base.init(iID);
        SFXManager.shared.play(SFXKey.eMenuPopup);
        this.initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102f, 210f, 188f, GUIManager.GetText("text_sell"), 0f);
        this.pItemBG_ = this.getTexture("shop_thumbg_nm");
        this.pTagEqiupped_ = this.getTexture("thumbg_inven_equip2");
        this.pTagSet_ = this.getTexture("lb_set");
        this.pItemCount_ = this.getFontStyle("Nanum", 20f, Color.white, TextAnchor.MiddleRight, true);
        this.pItemName_ = this.getFontStyle("Nanum", 28f, Color.white, TextAnchor.MiddleLeft, true);
        this.pItemDesc_ = this.getFontStyle("Nanum", 22f, Color.white, TextAnchor.MiddleLeft, true);
        this.pPriceText_ = this.getFontStyle("Nanum", 30f, Color.white, TextAnchor.MiddleLeft, true);
        this.pIcon_ = this.getTexture("ic_coin");
        this.pPrice_ = this.getFontStyle("Nanum", 30f, Color.white, TextAnchor.MiddleRight, true);
        this.pSliderBG_ = this.getTexStyle("img_gage_off", new RectOffset(10, 10, 0, 0));
        this.pSliderGauge_ = this.getTexStyle("img_gage_on", new RectOffset(10, 10, 0, 0));
        this.pPlus_ = this.getTexStyle("btn_plus_inven");
        this.pMinus_ = this.getTexStyle("btn_minus_inven");
        this.pThumb_ = this.getTexStyle("img_gage_button", new RectOffset(10, 10, 0, 0));
        this.bAllowEscape_ = true;
    }

    public override void setRects()
    {
        base.setRects();
        // The thumbnail frame is placed in the body background first, because the image and tag
        // rects below are placed relative to its result.
        this.rItemBG_ = Ex.MoveRect(GUIManager.GetRectAResize(44f, 15f, 178f, 178f, Anchor.eUL), this.rPopupBodyBG_, Anchor.eUL);
        this.rItemImg_ = Ex.MoveRect(GUIManager.GetRectAResize(37f, 37f, 104f, 104f, Anchor.eUL), this.rItemBG_);
        this.rItemTag_ = Ex.MoveRect(GUIManager.GetRectAResize(17f, 107f, 44f, 21f, Anchor.eUL), this.rItemBG_);
        this.rItemName_ = Ex.MoveRect(GUIManager.GetRectAResize(238f, 24f, 200f, 28f, Anchor.eUL), this.rPopupBodyBG_, Anchor.eUL);
        this.rItemGrade_ = Ex.MoveRect(GUIManager.GetRectAResize(238f, 70f, 200f, 22f, Anchor.eUL), this.rPopupBodyBG_, Anchor.eUL);
        this.rSellAmount_ = Ex.MoveRect(GUIManager.GetRectAResize(238f, 100f, 200f, 22f, Anchor.eUL), this.rPopupBodyBG_, Anchor.eUL);
        // In the price row, the caption sits at the left and the amount is right-aligned.
        // drawPrice overwrites rIcon_.x on every frame.
        this.rPriceText_ = Ex.MoveRect(GUIManager.GetRectAResize(50f, 20f, 100f, 30f, Anchor.eUL), this.rPopupBottomBG_, Anchor.eUL);
        this.rIcon_ = Ex.MoveRect(GUIManager.GetRectAResize(0f, 8f, 60f, 54f, Anchor.eUL), this.rPopupBottomBG_, Anchor.eUL);
        this.rPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(-150f, 20f, 100f, 30f, Anchor.eUL), this.rPopupBottomBG_, Anchor.eUR);
        this.rButton_ = Ex.MoveRect(GUIManager.GetRectAResize(-266f, -118f, 532f, 94f, Anchor.eUL), this.rPopupBottomBG_, Anchor.eLC);
        // The gauge background is 10 units wider on each side than rSliderArea_, which is the span
        // the thumb centre travels. Those margins match the 10-unit RectOffset borders given to
        // the slider styles in init.
        this.rSliderBG_ = Ex.MoveRect(GUIManager.GetRectAResize(283f, 157f, 244f, 18f, Anchor.eUL), this.rPopupBodyBG_, Anchor.eUL);
        this.rSliderArea_ = Ex.MoveRect(GUIManager.GetRectAResize(293f, 157f, 224f, 18f, Anchor.eUL), this.rPopupBodyBG_, Anchor.eUL);
        this.rMinus_ = Ex.MoveRect(GUIManager.GetRectAResize(229f, 144f, 44f, 44f, Anchor.eUL), this.rPopupBodyBG_);
        this.rPlus_ = Ex.MoveRect(GUIManager.GetRectAResize(543f, 144f, 44f, 44f, Anchor.eUL), this.rPopupBodyBG_);
        this.rThumb_ = Ex.MoveRect(GUIManager.GetRectAResize(293f, 144f, 44f, 44f, Anchor.eUL), this.rPopupBodyBG_);
    }

    /// <summary>
    /// Loads an item into the popup and must run before anything is drawn. For a countable item,
    /// the range becomes 1 to the stack size and the count starts at the maximum, so a stack of 12
    /// opens with 12 selected. A non-countable item leaves the counts as they are. The count label
    /// rect is built from rItemBG_, so it depends on setRects having run. For equipped items the
    /// label sits 30 units higher (-65 instead of -35).
    /// </summary>
    public void setTarget(Item pItem)
    {
        this.pItem_ = pItem;
        if (this.pItem_.data.bCountable_)
        {
            this.iMinCount_.setValue(1);
            this.iMinCount_.randRefreshCount();
            this.iMaxCount_.setValue(this.pItem_.iCount_.iRealValue);
            this.iMaxCount_.randRefreshCount();
            this.iCurrCount_.setValue(this.iMaxCount_.iRealValue);
            this.iCurrCount_.randRefreshCount();
        }
        if (PlayerManager.shared.isEquippedItem(this.pItem_))
        {
            this.rItemCount_ = Ex.MoveRect(GUIManager.GetRectAResize(-115f, -65f, 100f, 20f, Anchor.eUL), this.rItemBG_, Anchor.eLR);
        }
        else
        {
            this.rItemCount_ = Ex.MoveRect(GUIManager.GetRectAResize(-115f, -35f, 100f, 20f, Anchor.eUL), this.rItemBG_, Anchor.eLR);
        }
        this.sItemGrade_ = GUIManager.GetText("grade_text") + " : " + GUIManager.GetText("grade_" + this.pItem_.data.iGrade_);
    }

    /// <summary>
    /// When drawPopup returns true, the popup closes, and ShopCashPopupScene is hidden too if an
    /// instance exists.
    /// </summary>
    private void drawOutline()
    {
        bool flag = this.drawPopup(true, this.bIsPopupOn_);
        if (flag)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            if (ShopCashPopupScene.shared != null)
            {
                ShopCashPopupScene.shared.hide();
            }
            this.hide();
        }
    }

    private void drawSellBottom()
    {
        UIScene.LabelShadow(this.rPriceText_, GUIManager.GetText("text_sellcost"), this.pPriceText_);
        this.drawPrice();
        bool flag = UIScene.CommonButton(this.rButton_, GUIManager.GetText("text_button_sell"), Btn.eA02, this.bIsPopupOn_, 0f, 0f);
        if (flag)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            this.sellItem();
            this.hide();
        }
    }

    private void drawPrice()
    {
        // The price is recomputed on every frame from the current count and grouped by thousands.
        // For example, 1234567 is shown as 1,234,567.
        string text = this.getSellPrice(this.pItem_).ToString("###,##0");
        UIScene.LabelShadow(this.rPrice_, text, this.pPrice_);
        // Puts the coin just left of the right-aligned text. Its x is the right edge of rPrice_
        // minus the text width minus the icon width. For example, rPrice_ x 400 and width 100,
        // with text 60 wide and an icon 60 wide, gives 380.
        this.rIcon_.x = this.rPrice_.x + this.rPrice_.width - this.pPrice_.CalcSize(new GUIContent(text)).x - this.rIcon_.width;
        GUI.DrawTexture(this.rIcon_, this.pIcon_);
    }

    private void drawItem()
    {
        GUI.DrawTexture(this.rItemBG_, this.pItemBG_);
        if (this.pItem_.data.pInvenImg_ != null)
        {
            GUI.Box(this.rItemImg_, string.Empty, this.pItem_.data.pInvenImg_);
        }
        if (PlayerManager.shared.isEquippedItem(this.pItem_))
        {
            GUI.DrawTexture(this.rItemBG_, this.pTagEqiupped_);
        }
        if (this.pItem_.data.isSet())
        {
            GUI.DrawTexture(this.rItemTag_, this.pTagSet_);
        }
        if (this.pItem_.data.bCountable_)
        {
            UIScene.LabelStroked(this.rItemCount_, "x" + this.pItem_.iCount_, this.pItemCount_);
        }
        string text = GUIManager.GetText(this.pItem_.getColoredLevelName());
        // Rods and reels are cast to Gear to read their enchant level. The level is appended to
        // the name only when it is above zero.
        if (this.pItem_.data.iType3_ == ContentTypeDepth3.eRod || this.pItem_.data.iType3_ == ContentTypeDepth3.eReel)
        {
            bool flag = ((Gear)this.pItem_).fEnchantedLevel_.fViewValue > 0f;
            if (flag)
            {
                string text2 = text;
                text = string.Concat(new object[]
                {
                    text2,
                    " (",
                    ((Gear)this.pItem_).fEnchantedLevel_,
                    " ",
                    GUIManager.GetText("reinforce_step"),
                    ")"
                });
            }
        }
        UIScene.LabelShadow(this.rItemName_, text, this.pItemName_);
        UIScene.LabelShadow(this.rItemGrade_, this.sItemGrade_, this.pItemDesc_);
        if (this.pItem_.data.bCountable_)
        {
            string text3 = GUIManager.GetText("text_sellcount") + " : " + this.iCurrCount_.iRealValue.ToString() + GUIManager.GetText("text_count_bait");
            UIScene.LabelShadow(this.rSellAmount_, text3, this.pItemDesc_);
        }
    }

    private void drawGUI()
    {
        bool flag = this.pItem_ == null;
        if (!flag)
        {
            this.drawOutline();
            this.drawSellBottom();
            this.drawItem();
            bool flag2 = this.pItem_.data.bCountable_;
            if (flag2)
            {
                this.drawSlider();
            }
        }
    }

    private void drawSlider()
    {
        // Touches move the count only while bIsPopupOn_ is false, which is the same flag passed to
        // the buttons. A touch inside the gauge maps its x offset to a count. With min 1, max 10
        // and a touch a quarter of the way across, Lerp gives 3.25 and RoundToInt gives 3.
        bool flag = !this.bIsPopupOn_ && InputManager.GetTouchCount() > 0;
        if (flag)
        {
            Vector2 touchScreenPosition = InputManager.GetTouchScreenPosition(0);
            bool flag2 = this.rSliderBG_.Contains(touchScreenPosition);
            if (flag2)
            {
                this.iCurrCount_.setValue(Mathf.RoundToInt(Mathf.Lerp((float)this.iMinCount_.iRealValue, (float)this.iMaxCount_.iRealValue, (touchScreenPosition.x - this.rSliderBG_.x) / this.rSliderBG_.width)));
            }
        }
        float num = 1f;
        // The fill is current divided by maximum, with no offset for the minimum. So 3 of 10 fills
        // 30%, and the minimum of 1 still fills 10%. When the bounds are equal, the gauge is drawn
        // full.
        bool flag3 = this.iMaxCount_.iViewValue == this.iMinCount_.iViewValue;
        if (flag3)
        {
            num = 1f;
        }
        else
        {
            num = (float)this.iCurrCount_.iViewValue / (float)this.iMaxCount_.iViewValue;
        }
        Rect rSliderBG_ = this.rSliderBG_;
        rSliderBG_.width = this.rSliderBG_.width * num;
        // The fill is never narrower than 20 scaled units, which is the sum of the two 10-unit
        // style borders.
        rSliderBG_.width = Mathf.Max(GUIManager.GetX(20f, Anchor.eUL), rSliderBG_.width);
        GUI.Box(this.rSliderBG_, string.Empty, this.pSliderBG_);
        GUI.Box(rSliderBG_, string.Empty, this.pSliderGauge_);
        bool flag4 = UIScene.ScalingButton(this.rMinus_, string.Empty, this.pMinus_, this.bIsPopupOn_);
        if (flag4)
        {
            // Minus and plus each step by one and clamp to the bounds, so pressing minus at the
            // minimum leaves the count unchanged.
            this.iCurrCount_.setValue(Mathf.Max(this.iCurrCount_.iRealValue - 1, this.iMinCount_.iRealValue));
        }
        bool flag5 = UIScene.ScalingButton(this.rPlus_, string.Empty, this.pPlus_, this.bIsPopupOn_);
        if (flag5)
        {
            this.iCurrCount_.setValue(Mathf.Min(this.iCurrCount_.iRealValue + 1, this.iMaxCount_.iRealValue));
        }
        // Subtracting half the thumb width centres the thumb at areaX + areaWidth × fraction.
        this.rThumb_.x = this.rSliderArea_.x + this.rSliderArea_.width * num - this.rThumb_.width * 0.5f;
        GUI.Box(this.rThumb_, string.Empty, this.pThumb_);
    }

    /// <summary>
    /// The price is taken first, while the item and its count are unchanged, and is credited with a
    /// reason built from the item name. An equipped item is unequipped. The item and its count are
    /// added to the change list: the chosen count, or 1 for non-countable items. After that,
    /// subtractItem runs with no arguments and the inventory screen reloads.
    /// </summary>
    private void sellItem()
    {
        int num = this.getSellPrice(this.pItem_);
        PlayerManager.shared.updateGold(num, "sell_" + this.pItem_.data.sName_, true, true);
        bool flag = PlayerManager.shared.isEquippedItem(this.pItem_);
        if (flag)
        {
            PlayerManager.shared.unequipItem(this.pItem_);
        }
        bool bCountable_ = this.pItem_.data.bCountable_;
        if (bCountable_)
        {
            PlayerManager.shared.addChangeList(this.pItem_, this.iCurrCount_.iRealValue);
            PluginManager.shared.TDUseItem(this.pItem_.data.sName_, this.iCurrCount_.iRealValue);
        }
        else
        {
            PlayerManager.shared.addChangeList(this.pItem_, 1);
            PluginManager.shared.TDUseItem(this.pItem_.data.sName_, 1);
        }
        PlayerManager.shared.subtractItem();
        InventoryScene.ReloadItems();
    }

    /// <summary>
    /// Counts iCurrCount_ for countable items and 1 otherwise. A zero price gives 0. Otherwise,
    /// cash items pay 100 × price × count and other items pay price / 10 × count, truncated and
    /// raised to at least 1. For example, cash 0.5 × 3 gives 150. Normal 25 × 3 gives 7.5,
    /// truncated to 7. Normal 5 × 1 gives 0.5, truncated to 0 and then raised to 1.
    /// </summary>
    public int getSellPrice(Item pItem)
    {
        int num = 1;
        bool bCountable_ = pItem.data.bCountable_;
        if (bCountable_)
        {
            num = this.iCurrCount_.iRealValue;
        }
        float fRealValue = pItem.data.fPrice_.fRealValue;
        bool flag = fRealValue == 0f;
        int result;
        if (flag)
        {
            result = 0;
        }
        else
        {
            bool bCash_ = pItem.data.bCash_;
            if (bCash_)
            {
                bool flag2 = (int)(100f * fRealValue * (float)num) < 1;
                if (flag2)
                {
                    result = 1;
                }
                else
                {
                    result = (int)(100f * fRealValue * (float)num);
                }
            }
            else
            {
                bool flag3 = (int)(fRealValue / 10f * (float)num) < 1;
                if (flag3)
                {
                    result = 1;
                }
                else
                {
                    result = (int)(fRealValue / 10f * (float)num);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// draw and drawNotInteractable differ only in the base call. Both wrap drawGUI between
    /// preProcess and postProcess with the alpha-scale transition.
    /// </summary>
    public override void draw()
    {
        base.draw();
        this.preProcess(TransitionKind.eAlphaScale);
        this.drawGUI();
        this.postProcess(TransitionKind.eAlphaScale);
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();
        this.preProcess(TransitionKind.eAlphaScale);
        this.drawGUI();
        this.postProcess(TransitionKind.eAlphaScale);
    }
}
