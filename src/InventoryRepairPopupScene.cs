/*
 * Shows a popup that restores an item's durability for gold. The caller stores the item in the
 * static pItem_ before the scene opens. init loads the item's inventory image, builds the styles
 * and a scroll view, and prices the repair once into iCost_. release frees the image and clears
 * pItem_. On each frame, drawGUI draws the frame, the item summary with its durability, and the
 * cost row. The cost row's button either runs repairItem or opens a not-enough-gold warning, and
 * in both cases the popup closes.
 */
using UnityEngine;

public class InventoryRepairPopupScene : UIScene
{
    /// <summary>
    /// Shared input slot. It has to be assigned before the scene opens, and release sets it back to
    /// null.
    /// </summary>
    public static Item pItem_;
    public static InventoryRepairPopupScene shared;
    /// <summary>
    /// The repair cost captured in init. It drives both the displayed price and the affordability
    /// check in drawBottom.
    /// </summary>
    private int iCost_;
    private Texture2D pItemBG_;
    private Texture2D pTagEqiupped_;
    private Texture2D pTagSet_;
    private GUIStyle pItemCount_;
    private Rect rItemBG_;
    private Rect rItemImg_;
    private Rect rItemTag_;
    private Rect rItemCount_;
    private GUIStyle pItemName_;
    private GUIStyle pItemGrade_;
    private GUIStyle pItemDuration_;
    private Rect rItemName_;
    private Rect rItemGrade_;
    private Rect rItemDuration_;
    private GUIStyle pDescBG_;
    private Rect rDescBG_;
    private GUIStyle pPriceText_;
    private GUIStyle pPriceNotice_;
    private Texture2D pCoinIcon_;
    private GUIStyle pPrice_;
    private Rect rPriceText_;
    private Rect rPriceNotice_;
    private Rect rIcon_;
    private Rect rPrice_;
    private Rect rBtn_;

    public override void init(SceneID iID)
    {
        InventoryRepairPopupScene.shared = this;
        base.init(iID);
        SFXManager.shared.play(SFXKey.eMenuPopup);
        // When the Ex.IsContentNull check on pItem_ passes, the popup hides at once and skips
        // loading its image and styles.
        bool flag = Ex.IsContentNull(InventoryRepairPopupScene.pItem_);
        if (flag)
        {
            this.hide();
        }
        else
        {
            // The image loaded here is freed in release, which repeats the same check before
            // freeing it.
            InventoryRepairPopupScene.pItem_.data.loadInvenImg();
            this.initPopup("img_pop_top2", "img_pop_body3", "img_pop_bottom2", 232f, 5f, 188f, GUIManager.GetText("text_repair"), 0f);
            this.pItemBG_ = this.getTexture("shop_thumbg_nm");
            this.pTagEqiupped_ = this.getTexture("thumbg_inven_equip2");
            this.pTagSet_ = this.getTexture("lb_set");
            this.pItemCount_ = this.getFontStyle("Nanum", 20f, Color.white, TextAnchor.MiddleRight, true);
            this.pItemName_ = this.getFontStyle("Nanum", 28f, Color.white, TextAnchor.MiddleLeft, true);
            this.pItemGrade_ = this.getFontStyle("Nanum", 22f, Color.white, TextAnchor.MiddleLeft, true);
            this.pItemDuration_ = this.getFontStyle("Nanum", 22f, Color.white, TextAnchor.MiddleRight, true);
            Rect rDescBG_ = this.rDescBG_;
            Rect rect = this.rDescBG_;
            rect.x = 0f;
            rect.y = 0f;
            // The scroll view's content rect has the size of rDescBG_ but sits at (0,0), so the
            // content starts at the view's top-left.
            this.addScrollView("iteminfo", rDescBG_, rect, SceneManager.shared.pDarkSkin_, ScrollViewType.eVerticalAdv);
            this.pPriceText_ = this.getFontStyle("Nanum", 30f, Color.white, TextAnchor.MiddleLeft, true);
            this.pPriceNotice_ = this.getFontStyle("Nanum", 20f, GUIManager.ColorFromHex("ffd92a"), TextAnchor.MiddleLeft, true);
            this.pCoinIcon_ = this.getTexture("ic_coin");
            this.pPrice_ = this.getFontStyle("Nanum", 30f, Color.white, TextAnchor.MiddleRight, true);
            // The cost is fetched once, so the shown price and the gold check stay fixed while the
            // popup is open.
            this.iCost_ = InventoryRepairPopupScene.pItem_.getRepairCost();
            this.bAllowEscape_ = true;
        }
    }

    public override void release()
    {
        bool flag = !Ex.IsContentNull(InventoryRepairPopupScene.pItem_);
        if (flag)
        {
            InventoryRepairPopupScene.pItem_.data.releaseInvenImg();
        }
        // The slot is cleared even when the image release was skipped, so every open needs a
        // freshly assigned item.
        InventoryRepairPopupScene.pItem_ = null;
        base.release();
    }

    public override void setRects()
    {
        base.setRects();
        // Here the thumbnail, name, grade and durability lines are anchored to the top background
        // rather than the body.
        this.rItemBG_ = Ex.MoveRect(GUIManager.GetRectAResize(44f, 54f, 178f, 178f, Anchor.eUL), this.rPopupTopBG_, Anchor.eUL);
        this.rItemImg_ = Ex.MoveRect(GUIManager.GetRectAResize(37f, 37f, 104f, 104f, Anchor.eUL), this.rItemBG_);
        this.rItemTag_ = Ex.MoveRect(GUIManager.GetRectAResize(17f, 107f, 44f, 21f, Anchor.eUL), this.rItemBG_);
        // Layout reads the static item, so pItem_ must be set when this runs. The count label of
        // an equipped item sits 30 units higher.
        bool flag = PlayerManager.shared.isEquippedItem(InventoryRepairPopupScene.pItem_);
        if (flag)
        {
            this.rItemCount_ = Ex.MoveRect(GUIManager.GetRectAResize(-115f, -65f, 100f, 20f, Anchor.eUL), this.rItemBG_, Anchor.eLR);
        }
        else
        {
            this.rItemCount_ = Ex.MoveRect(GUIManager.GetRectAResize(-115f, -35f, 100f, 20f, Anchor.eUL), this.rItemBG_, Anchor.eLR);
        }
        this.rItemName_ = Ex.MoveRect(GUIManager.GetRectAResize(238f, 70f, 200f, 28f, Anchor.eUL), this.rPopupTopBG_, Anchor.eUL);
        this.rItemGrade_ = Ex.MoveRect(GUIManager.GetRectAResize(238f, 116f, 200f, 22f, Anchor.eUL), this.rPopupTopBG_, Anchor.eUL);
        this.rItemDuration_ = Ex.MoveRect(GUIManager.GetRectAResize(-254f, 116f, 200f, 22f, Anchor.eUL), this.rPopupTopBG_, Anchor.eUR);
        // Set items get a description area 592 units tall, and other items get 223.
        bool flag2 = InventoryRepairPopupScene.pItem_.data.isSet();
        if (flag2)
        {
            this.rDescBG_ = Ex.MoveRect(GUIManager.GetRectAResize(49f, 15f, 532f, 592f, Anchor.eUL), this.rPopupBodyBG_, Anchor.eUL);
        }
        else
        {
            this.rDescBG_ = Ex.MoveRect(GUIManager.GetRectAResize(49f, 15f, 532f, 223f, Anchor.eUL), this.rPopupBodyBG_, Anchor.eUL);
        }
        this.rPriceText_ = Ex.MoveRect(GUIManager.GetRectAResize(50f, 20f, 100f, 30f, Anchor.eUL), this.rPopupBottomBG_, Anchor.eUL);
        this.rPriceNotice_ = Ex.MoveRect(GUIManager.GetRectAResize(175f, 25f, 200f, 20f, Anchor.eUL), this.rPopupBottomBG_, Anchor.eUL);
        this.rIcon_ = Ex.MoveRect(GUIManager.GetRectAResize(0f, 8f, 60f, 54f, Anchor.eUL), this.rPopupBottomBG_, Anchor.eUL);
        this.rPrice_ = Ex.MoveRect(GUIManager.GetRectAResize(-150f, 20f, 100f, 30f, Anchor.eUL), this.rPopupBottomBG_, Anchor.eUR);
        this.rBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(-266f, -118f, 532f, 94f, Anchor.eUL), this.rPopupBottomBG_, Anchor.eLC);
    }

    private void drawOutline()
    {
        // A press of Escape on this frame is OR-ed with bIsPopupOn_ into the second argument of
        // drawPopup. A true return closes the popup.
        bool flag = this.drawPopup(false, this.bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape));
        if (flag)
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            this.hide();
        }
    }

    private void drawTop()
    {
        GUI.DrawTexture(this.rItemBG_, this.pItemBG_);
        GUI.Box(this.rItemImg_, string.Empty, InventoryRepairPopupScene.pItem_.data.pInvenImg_);
        bool flag = PlayerManager.shared.isEquippedItem(InventoryRepairPopupScene.pItem_);
        if (flag)
        {
            GUI.DrawTexture(this.rItemBG_, this.pTagEqiupped_);
        }
        bool flag2 = InventoryRepairPopupScene.pItem_.data.isSet();
        if (flag2)
        {
            GUI.DrawTexture(this.rItemTag_, this.pTagSet_);
        }
        bool bCountable_ = InventoryRepairPopupScene.pItem_.data.bCountable_;
        if (bCountable_)
        {
            UIScene.LabelStroked(this.rItemCount_, "x" + InventoryRepairPopupScene.pItem_.iCount_, this.pItemCount_);
        }
        string text = GUIManager.GetText(InventoryRepairPopupScene.pItem_.getColoredLevelName());
        bool flag3 = InventoryRepairPopupScene.pItem_.data.iType3_ == ContentTypeDepth3.eRod || InventoryRepairPopupScene.pItem_.data.iType3_ == ContentTypeDepth3.eReel;
        if (flag3)
        {
            bool flag4 = ((Gear)InventoryRepairPopupScene.pItem_).fEnchantedLevel_.fViewValue > 0f;
            if (flag4)
            {
                string text2 = text;
                text = string.Concat(new object[]
                {
                    text2,
                    " (",
                    ((Gear)InventoryRepairPopupScene.pItem_).fEnchantedLevel_,
                    " ",
                    GUIManager.GetText("reinforce_step"),
                    ")"
                });
            }
        }
        UIScene.LabelShadow(this.rItemName_, text, this.pItemName_);
        string text3 = GUIManager.GetText("grade_text") + " : " + GUIManager.GetText("grade_" + InventoryRepairPopupScene.pItem_.data.iGrade_);
        UIScene.LabelShadow(this.rItemGrade_, text3, this.pItemGrade_);
        string text4 = GUIManager.GetText("durability") + " : " + InventoryRepairPopupScene.pItem_.getDurabilityStr();
        UIScene.LabelShadow(this.rItemDuration_, text4, this.pItemDuration_);
    }

    private void drawBottom()
    {
        UIScene.LabelShadow(this.rPriceText_, GUIManager.GetText("repair_cost"), this.pPriceText_);
        // The notice stays empty and the repair stays allowed unless the player lacks gold for
        // iCost_. In that case the notice text is shown and the button leads to the warning.
        string text = string.Empty;
        bool flag = true;
        bool flag2 = !PlayerManager.shared.haveEnoughGoldFor(this.iCost_);
        if (flag2)
        {
            text = GUIManager.GetText("text_buy_item_dialog_notenough_gold");
            flag = false;
        }
        UIScene.LabelShadow(this.rPriceNotice_, text, this.pPriceNotice_);
        string text2 = this.iCost_.ToString("###,##0");
        // Uses the same arithmetic as the sell popup: the coin sits just left of the right-aligned
        // price text.
        this.rIcon_.x = this.rPrice_.x + this.rPrice_.width - this.pPrice_.CalcSize(new GUIContent(text2)).x - this.rIcon_.width;
        GUI.DrawTexture(this.rIcon_, this.pCoinIcon_);
        UIScene.LabelShadow(this.rPrice_, text2, this.pPrice_);
        bool flag3 = UIScene.CommonButton(this.rBtn_, GUIManager.GetText("text_repair"), Btn.eA01, this.bIsPopupOn_, 0f, 0f);
        if (flag3)
        {
            // Both branches end in hide. A successful repair closes the popup. An unaffordable one
            // first sets WarningPopupScene.iState_ to eNotEnoughGold and queues the warning popup.
            bool flag4 = flag;
            if (flag4)
            {
                SFXManager.shared.play(SFXKey.eItemRepair);
                this.repairItem();
            }
            else
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                WarningPopupScene.iState_ = WarningState.eNotEnoughGold;
                SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
            }
            this.hide();
        }
    }

    private void drawGUI()
    {
        this.drawOutline();
        this.drawTop();
        this.drawBottom();
    }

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

    /// <summary>
    /// Charges the result of a new getRepairCost call, negated so that updateGold takes gold away.
    /// It then sets durability to the real value of the item data's fDurability_ and saves the
    /// inventory keyed by the data's iType2_.
    /// </summary>
    private void repairItem()
    {
        int repairCost = InventoryRepairPopupScene.pItem_.getRepairCost();
        PlayerManager.shared.updateGold(-repairCost, "RepairAll", true, true);
        InventoryRepairPopupScene.pItem_.fDurability_.setValue(InventoryRepairPopupScene.pItem_.data.fDurability_.fRealValue);
        PlayerManager.shared.saveInventory(InventoryRepairPopupScene.pItem_.data.iType2_);
    }
}
