/*
 * Shows one page of the player's caught fish, lets the player pick fish and then deliver them for
 * gold or release them, and draws the delivery goal gauge and the row of bag tabs. setBag copies
 * one bag-sized slice of PlayerManager.shared.pFishList_ into pFishes_, and each row's checkbox
 * adds or removes that fish in pSelected_. Delivery and release act on pSelected_. Delivery first
 * opens a popup, and the popup's result comes back through the public deliverySelectedFishes,
 * resetDeliveryCount and releaseLocked methods. The static shared reference lets other scenes
 * reach the live instance, and the static ReloadItems rebuilds the page after the fish list
 * changes elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetScene : UIScene
{
    /// <summary>
    /// Set in init and cleared in release, but only if it still points at this instance, so a newer
    /// scene's reference is not wiped.
    /// </summary>
    public static NetScene shared;
    /// <summary>
    /// Fish of the current bag page only, in the order drawn; rebuilt by setBag and emptied by
    /// cleanFishes.
    /// </summary>
    List<Fish> pFishes_ = new List<Fish>();
    /// <summary>
    /// Fish the player has ticked; it is cleared on every bag switch, so a selection never spans
    /// two pages.
    /// </summary>
    List<Fish> pSelected_ = new List<Fish>();
    /// <summary>
    /// Scratch list used only inside deliverySelectedFishes to hold the fish actually delivered in
    /// one call.
    /// </summary>
    List<Fish> pDelivery_ = new List<Fish>();

    /// <summary>
    /// Seconds since the scene started, advanced in update; drawUI uses it to alternate the notice
    /// text.
    /// </summary>
    float fTimer_ = 0.0f;

    /// <summary>
    /// Ambient light saved in init and put back in willRelease, because init forces the ambient
    /// light to white.
    /// </summary>
    Color cAmbientBackup_;

    public int iCurrBag_;
    public int iMaxBag_;
    public int iMaxOpenedBag_;

    /// <summary>
    /// Overwritten in setBag with the inventory's current space before it is used.
    /// </summary>
    int iBagSpace_ = 10;

    /// <summary>
    /// Goal and progress counters for fish deliveries; the gauge fill is progress divided by goal.
    /// </summary>
    PInt iDeliveryGoalCount_ = new PInt("goaldelicount", 0);
    PInt iDeliveryCurrCount_ = new PInt("currdelicount", 0);

    ScrollView pScrollView_ = null;

    /*
        =================================
        | pListTop_                     |
        |                               |
        =================================
        | pListBody_                    |
        |                               |
        |                               |
        |                               |
        |                               |
        |                               |
        =================================
        | pListBottom_                  |
        =================================

    */

    Texture2D pBG_;

    GUIStyle pListTop_;
    GUIStyle pListBody_;
    GUIStyle pListBottom_;

    Rect rBG_;
    Rect rListTop_;
    Rect rListBody_;
    Rect rListBottom_;

    GUIStyle pCheck_;
    Texture2D pChecked_;

    GUIStyle pSelectAll_;
    GUIStyle pReleaseBuff_;

    Rect rCheck_;
    Rect rSelectAll_;
    Rect rReleaseBuff_;

    GUIStyle pNoFish_;

    Texture2D pFishBG_;
    GUIStyle pFishName_;
    GUIStyle pFishStat_;

    Texture2D pFishLock_;
    Texture2D pFishUnlock_;
    Texture2D pFishLine_;

    GUIStyle pFishLockedBG_;

    Rect rFish_;
    Rect rFishCheck_;
    Rect rFishSelect_;
    Rect rFishBG_;
    Rect rFishImage_;
    Rect rFishName_;
    Rect rFishLength_;
    Rect rFishWeight_;
    Rect rFishLock_;
    Rect rFishLine_;

    GUIStyle pCurrGoal_;
    GUIStyle pGaugeBG_;
    GUIStyle pGauge_;
    GUIStyle pGaugeText_;
    Texture2D pGoldIcon_;
    GUIStyle pGoldText_;

    Rect rCurrGoal_;
    Rect rGaugeBG_;
    Rect rGauge_;
    Rect rGoldIcon_;
    Rect rGoldText_;

    GUIStyle pBag_;
    GUIStyle pCurrBag_;
    GUIStyle pCountBag_;
    GUIStyle pCurrCountBag_;
    GUIStyle pBagLocked_;

    Rect rBag_;
    Rect rCountBag_;

    float fBagOffsetX_ = 0.0f;

    Rect rDelevery_;
    Rect rRelease_;

    Texture2D[] pFishSize_;
    Texture2D[] pFishSizeH_;
    Rect rFishSizeGrade_;

    /// <summary>
    /// The gauge shown (fCurrGauge_) eases toward fTargetGauge_ in update instead of jumping to it.
    /// </summary>
    float fTargetGauge_ = 0.0f;
    float fCurrGauge_ = 0.0f;

    GUIStyle pGiftIcon_;
    Rect rGiftIcon_;

    /// <summary>
    /// Tutorial flags rebuilt by checkTutorial every frame: bQuestX is true while that quest step
    /// is active, and bCheckedX is true once a suitable fish is selected.
    /// </summary>
    bool bQuest2_1_ = false;
    bool bChecked2_1_ = false;

    bool bQuest9_0_ = false;
    bool bChecked9_0_ = false;

    public int iPadding = 0;


    /// <summary>
    /// The list rect covers the strip from 294 (220 + 74) scaled units below the top to 431 (337 +
    /// 10 + 84) above the bottom. That is the same area as rListBody_ in setRects, whose height is
    /// the screen height minus 725 (294 + 431).
    /// </summary>
    public override void init(SceneID iID)
    {
        shared = this;

        Rect rListRect = new Rect(GUIManager.GetX(20.0f), GUIManager.GetY(220.0f) + GUIManager.GetY(74.0f),
                                            Screen.width - GUIManager.GetX(40.0f), Screen.height - (GUIManager.GetY(220.0f) + GUIManager.GetY(74.0f)) - (GUIManager.GetY(337.0f) + GUIManager.GetY(10.0f) + GUIManager.GetY(84.0f)));
        Rect rListViewRect = new Rect(0, 0, rListRect.width, rListRect.height);

        // The scroll view is registered before base.init runs; setRects later resizes it through
        // setScrollViewRect under the same "net" key.
        pScrollView_ = this.addScrollView("net", rListRect, rListViewRect, SceneManager.shared.pDarkSkin_, ScrollViewType.eVerticalAdv);

        base.init(iID);

        iCurrBag_ = 0;
        // The number of bags is the largest inventory space divided by the size of one bag; for
        // example, a maximum of 50 in steps of 10 gives 5.
        iMaxBag_ = PlayerManager.shared.pInventory_[ContentTypeDepth2.eFish].iMaxSpace_ / PlayerManager.shared.pInventory_[ContentTypeDepth2.eFish].iExtendStep_;

        this.cAmbientBackup_ = RenderSettings.ambientLight;
        RenderSettings.ambientLight = Color.white;

        BGMManager.shared.stopAmbientNow();

        CharacterManager.shared.hide();

        this.pCheck_ = getTexStyle("thum_title_selectbox");
        this.pChecked_ = getTexture("thum_title_select");

        this.pSelectAll_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft, true);
        this.pReleaseBuff_ = getFontStyle("Nanum", 22, Color.white, TextAnchor.MiddleRight, true);

        this.pBG_ = getTexture("img_mesh_bg");

        this.pListTop_ = getTexStyle("img_bbs_contents_top", new RectOffset(10, 10, 10, 3));
        this.pListBody_ = getTexStyle("img_mesh_contents_body", new RectOffset(10, 10, 0, 0));
        this.pListBottom_ = getTexStyle("img_mesh_contents_bottom", new RectOffset(10, 10, 3, 10));

        this.pNoFish_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("cddbf4"), TextAnchor.MiddleCenter, true);

        this.pFishBG_ = getTexture("thum_mesh_bg");

        this.pFishName_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleLeft, true);
        this.pFishStat_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("b0ddff"), TextAnchor.MiddleLeft, true);

        this.pFishLock_ = getTexture("btn_lock");
        this.pFishUnlock_ = getTexture("btn_unlock");
        this.pFishLine_ = getTexture("img_mesh_contents_line");

        this.pFishLockedBG_ = getTexStyle("img_mesh_locked_bg");

        this.pCurrGoal_ = getFontStyle("Nanum", 24, Color.white, TextAnchor.MiddleLeft, true);
        this.pGaugeBG_ = getTexStyle("img_scroll_mesh_bg", new RectOffset(18, 18, 0, 0));
        this.pGauge_ = getTexStyle("img_scroll_mesh_gage", new RectOffset(18, 18, 0, 0));
        this.pGaugeText_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("331f04"), TextAnchor.MiddleCenter, true);
        this.pGaugeText_.padding = new RectOffset(0, 0, 1, 0);
        this.pGoldIcon_ = getTexture("ic_coin");
        this.pGoldText_ = getFontStyle("Nanum", 34, Color.white, TextAnchor.MiddleRight, true);
        this.pGoldText_.padding = new RectOffset(0, 0, 1, 0);

        this.pBag_ = getTexStyle("thum_mymesh_off");
        this.pCurrBag_ = getTexStyle("thum_mymesh_on");
        this.pBagLocked_ = getTexStyle("thum_mymesh_lock");
        this.pCountBag_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("b4cefc"), TextAnchor.UpperCenter, true);
        this.pCurrCountBag_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffdd34"), TextAnchor.UpperCenter, true);

        // Stamp textures are indexed by the fish's FishSize value cast to int. Slots 0 and 1 stay
        // null, and drawFishList only reads this table once the size is at least FishSize.eBig.
        this.pFishSize_ = new Texture2D[5];
        this.pFishSize_[0] = null;
        this.pFishSize_[1] = null;
        this.pFishSize_[2] = getTexture("stamp_eBig");
        this.pFishSize_[3] = getTexture("stamp_eHuge");
        this.pFishSize_[4] = getTexture("stamp_eGiant");

        this.pFishSizeH_ = new Texture2D[5];
        this.pFishSizeH_[0] = null;
        this.pFishSizeH_[1] = null;
        this.pFishSizeH_[2] = getTexture("stamp_eBig_h");
        this.pFishSizeH_[3] = getTexture("stamp_eHuge_h");
        this.pFishSizeH_[4] = getTexture("stamp_eGiant_h");

        this.pGiftIcon_ = getTexStyle("img_alert_pop_gift");

        // The goal comes from FishManager, and progress is restored from the saved "fishdelivery"
        // stat, so the gauge keeps its value across visits.
        this.iDeliveryGoalCount_.setValue(FishManager.iDeliveryCount_.iRealValue);
        this.iDeliveryCurrCount_.setValue(StatManager.shared.getStatValue("fishdelivery"));

        // The tutorial flags must be set before setBag, because setBag reads bQuest9_0_ to decide
        // whether to reorder the page.
        this.checkTutorial();

        this.setBag(0);

        this.bAllowEscape_ = true;
    }

    public override void willRelease()
    {
        base.willRelease();
        // Restores the ambient light replaced in init.
        RenderSettings.ambientLight = this.cAmbientBackup_;
    }

    public override void release()
    {
        // Puts the character back into its fishing pose only when the scene underneath is fishing
        // and the fishing state is enter or standby; in other states nothing is set.
        CharacterManager.shared.resetYRotation();
        CharacterManager.shared.setEquipped();
        if (SceneManager.shared.getCurrSceneID() == SceneID.eFishing)
        {
            if (FishingManager.shared.iState_ == FishingState.eEnter)
            {
                CharacterManager.shared.setState(CharacterState.eFishingEnter);
            }
            else if (FishingManager.shared.iState_ == FishingState.eStandby)
            {
                CharacterManager.shared.setState(CharacterState.eFishingIdle);
            }
        }

        // Frees the inventory images loaded for the current page before the scene goes away.
        this.cleanFishes();
        if (NetScene.shared == this)
        {
            NetScene.shared = null;
        }
        base.release();
    }

    public override void setRects()
    {
        base.setRects();

        // The background starts 200 scaled units down and stops 121 above the bottom, since 200 +
        // 121 = 321.
        rBG_ = new Rect(0.0f, GUIManager.GetY(200.0f), Screen.width, Screen.height - GUIManager.GetY(321.0f));

        rListTop_ = new Rect(GUIManager.GetX(20.0f), GUIManager.GetY(220.0f),
                                            Screen.width - GUIManager.GetX(40.0f), GUIManager.GetY(74.0f));

        rListBody_ = new Rect(GUIManager.GetX(20.0f), GUIManager.GetY(294.0f),
                                            Screen.width - GUIManager.GetX(40.0f), Screen.height - GUIManager.GetY(725.0f));

        // rListBottom_ is first built with the top strip's y and is then moved to sit right under
        // the body, so only its x, width and height from this line matter.
        rListBottom_ = new Rect(GUIManager.GetX(20.0f), GUIManager.GetY(220.0f),
                                            Screen.width - GUIManager.GetX(40.0f), GUIManager.GetY(84.0f));

        rListBottom_.y = rListBody_.y + rListBody_.height;

        this.rCheck_ = GUIManager.GetRectAResize(22.0f, 19.0f, 36.0f, 36.0f).MoveRect(this.rListTop_);
        this.rSelectAll_ = GUIManager.GetRectAResize(69.0f, 19.0f, 150.0f, 36.0f).MoveRect(this.rListTop_, Anchor.eUL);
        this.rReleaseBuff_ = GUIManager.GetRectAResize(-322.0f, 19.0f, 300.0f, 36.0f).MoveRect(this.rListTop_, Anchor.eUR);

        // Same geometry as in init, so after a screen change the scroll area still lines up with
        // rListBody_.
        Rect rListRect = new Rect(GUIManager.GetX(20.0f), GUIManager.GetY(220.0f) + GUIManager.GetY(74.0f),
                                            Screen.width - GUIManager.GetX(40.0f), Screen.height - (GUIManager.GetY(220.0f) + GUIManager.GetY(74.0f)) - (GUIManager.GetY(337.0f) + GUIManager.GetY(10.0f) + GUIManager.GetY(84.0f)));
        Rect rListViewRect = new Rect(0, 0, rListRect.width, rListRect.height);

        this.setScrollViewRect("net", rListRect, rListViewRect);

        // The goal label, gauge and gold readout are anchored to the lower corners of
        // rListBottom_, so they follow it when the body height changes.
        this.rCurrGoal_ = GUIManager.GetRectAResize(22.0f, -50.0f, 100.0f, 24.0f).MoveRect(this.rListBottom_, Anchor.eLL);
        this.rGaugeBG_ = GUIManager.GetRectAResize(129.0f, -61.0f, 293.0f, 44.0f).MoveRect(this.rListBottom_, Anchor.eLL);
        // rGauge_ starts the same as rGaugeBG_, but drawFishList narrows its width each frame to
        // show progress.
        this.rGauge_ = GUIManager.GetRectAResize(129.0f, -61.0f, 293.0f, 44.0f).MoveRect(this.rListBottom_, Anchor.eLL);
        this.rGoldIcon_ = GUIManager.GetRectAResize(0.0f, -66.0f, 60.0f, 54.0f).MoveRect(this.rListBottom_, Anchor.eLR);
        this.rGoldText_ = GUIManager.GetRectAResize(-222.0f, -56.0f, 200.0f, 34.0f).MoveRect(this.rListBottom_, Anchor.eLR);

        //bags
        this.rBag_ = GUIManager.GetRectAResize(20.0f, -337.0f, 112.0f, 112.0f, Anchor.eLL);
        this.rCountBag_ = GUIManager.GetRectAResize(0.0f, -35.0f, 112.0f, 24.0f);
        // Spreads five bag tiles across the usable width with four equal gaps, and the step adds
        // one tile width. With an identity scale and a width of 1080, (1080 - 40 - 560) * 0.25 +
        // 112 = 232 between the left edges of neighbouring tiles.
        this.fBagOffsetX_ = (Screen.width - GUIManager.GetX(40.0f) - GUIManager.GetX(112.0f) * 5) * 0.25f + GUIManager.GetX(112.0f);

        this.rDelevery_ = GUIManager.GetRectAResize(20.0f, -215.0f, 0.0f, 74.0f, Anchor.eLL);
        this.rRelease_ = GUIManager.GetRectAResize(10.0f, -215.0f, 0.0f, 74.0f, Anchor.eLC);

        // The two action buttons each take half the screen less 30 scaled units, so they sit side
        // by side: delivery anchored on the left, release from the center.
        this.rDelevery_.width = this.rRelease_.width = (Screen.width * 0.5f) - GUIManager.GetX(30.0f);

        this.rGiftIcon_ = GUIManager.GetRectAResize(-40.0f, 10.0f, 35.0f, 34.0f);
    }

    public override void draw()
    {
        base.draw();
        this.drawUI();
    }

    /// <summary>
    /// Draws the same UI when the scene cannot take input, so the page stays visible under popups.
    /// </summary>
    public override void drawNotInteractable()
    {
        base.drawNotInteractable();
        this.drawUI();
    }

    void drawUI()
    {
        // The list, bag row and action buttons are drawn between preProcess and postTransform, so
        // they share the alpha/scale transition; the title bar and player bars are drawn outside
        // it.
        this.preProcess(TransitionKind.eAlphaScale);
        {
            //드로잉

            this.drawFishList();
            this.drawNetButtons();
            this.drawButtons();
        }
        this.postTransform();

        string sNotice = string.Empty;

        // Alternates the tip every three seconds: timer values 0–3 show the net notice, 3–6 show
        // the release notice, and the cycle repeats.
        if (fTimer_ % 6.0f < 3.0f)
        {
            sNotice = GUIManager.GetText("text_net_notice");
        }
        else
        {
            sNotice = GUIManager.GetText("text_net_release_notice");
        }

        // A true result from the title bar goes back to the most recent main scene.
        if (PlayerManager.shared.drawTitleWithTipText(GUIManager.GetText("text_menu_net"), sNotice, this.bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
        }

        this.postTransparency();

        PlayerManager.shared.drawPlayerInfoUI(this.bIsPopupOn_);
        PlayerManager.shared.drawBottom(this.bIsPopupOn_);
    }

    void drawFishList()
    {
        GUI.DrawTexture(this.rBG_, this.pBG_);

        {
            GUI.Box(this.rListTop_, string.Empty, this.pListTop_);
            GUI.Box(this.rListBody_, string.Empty, this.pListBody_);
            GUI.Box(this.rListBottom_, string.Empty, this.pListBottom_);

            // Select-all toggles: see selectAll for how a second press clears the selection.
            if (UIScene.Button(this.rCheck_, string.Empty, this.pCheck_, this.bIsPopupOn_))
            {
                SFXManager.shared.play(SFXKey.eMenuOK);
                this.selectAll();
            }

            if (this.isSelectedAll())
            {
                GUI.DrawTexture(this.rCheck_, this.pChecked_);
            }

            UIScene.LabelShadow(this.rSelectAll_, GUIManager.GetText("text_button_selectall"), this.pSelectAll_);

            string sBuff = string.Empty;
            // The buff line names the released fish and its bonus only when the buff is positive
            // and a released-fish key is set to something other than "none"; otherwise it shows
            // the "none" text.
            if (PlayerManager.shared.iReleaseBuff_.iViewValue > 0
                && !string.IsNullOrEmpty(PlayerManager.shared.sReleasedFish_)
                && PlayerManager.shared.sReleasedFish_ != "none")
            {
                sBuff = "<color=#cddbf4>" + GUIManager.GetText("text_curr_release_buff") + " :</color> <color=#fd7023>"
                    + GUIManager.GetText(PlayerManager.shared.sReleasedFish_) + "+" + PlayerManager.shared.iReleaseBuff_.ToString()
                    + "</color>";
            }
            else
            {
                sBuff = "<color=#cddbf4>" + GUIManager.GetText("text_curr_release_buff") + " :</color> <color=#fd7023>"
                    + GUIManager.GetText("text_none") + "</color>";
            }

            UIScene.LabelShadow(this.rReleaseBuff_, sBuff, this.pReleaseBuff_);

            GUI.skin = SceneManager.shared.pDarkSkin_;

            // With an empty page the empty-net message is drawn over the body, and the scroll view
            // below still opens with zero height.
            if (this.pFishes_.Count <= 0)
            {
                UIScene.LabelShadow(rListBody_, GUIManager.GetText("text_nofish_inthisnet"), this.pNoFish_);
            }

            // Content height is one 104-unit row per fish, matching the row offsets of 104 *
            // iCounter below.
            this.beginScrollView("net", this.pFishes_.Count * GUIManager.GetY(104.0f), this.bIsPopupOn_);
            
            int iCounter = 0;
            foreach (Fish pFish in this.pFishes_)
            {
                // Read once per row before the buttons run, so a click this frame changes
                // pSelected_ but the check mark drawn below still uses the old state.
                bool bExist = pSelected_.Contains(pFish);

                this.rFish_ = GUIManager.GetRectAResize(0.0f, 104 * iCounter, 0.0f, 104.0f);
                // Rows span the scroll view's full width; the select area stops 106 scaled units
                // short of the right edge so it does not cover the lock button.
                this.rFish_.width = pScrollView_.rRect_.width;

                this.rFishCheck_ = GUIManager.GetRectAResize(22.0f, 34.0f, 36.0f, 36.0f).MoveRect(rFish_);
                this.rFishSelect_ = GUIManager.GetRectAResize(0.0f, 0.0f, 0.0f, 104.0f).MoveRect(rFish_);
                this.rFishSelect_.width = rFish_.width - GUIManager.GetX(106.0f);
                this.rFishBG_ = GUIManager.GetRectAResize(68.0f, 15.0f, 174.0f, 74.0f).MoveRect(rFish_);
                this.rFishImage_ = GUIManager.GetRectAResize(95.0f, 22.0f, 120.0f, 60.0f).MoveRect(rFish_);
                this.rFishName_ = GUIManager.GetRectAResize(252.0f, 29.0f, 200.0f, 24.0f).MoveRect(rFish_);
                this.rFishLength_ = GUIManager.GetRectAResize(252.0f, 59.0f, 150.0f, 24.0f).MoveRect(rFish_);
                this.rFishWeight_ = GUIManager.GetRectAResize(252.0f, 59.0f, 150.0f, 24.0f).MoveRect(rFish_);
                this.rFishLock_ = GUIManager.GetRectAResize(-96.0f, 15.0f, 74.0f, 74.0f).MoveRect(rFish_, Anchor.eUR);

                // The weight label is centred between the length label's x and the lock button's
                // x.
                this.rFishWeight_.x = (this.rFishLength_.x + this.rFishLock_.x) * 0.5f;

                this.rFishLine_ = GUIManager.GetRectAResize(2.0f, 103.0f, 0.0f, 2.0f).MoveRect(rFish_);

                this.rFishSizeGrade_ = GUIManager.GetRectAResize(-50.0f, 5.0f, 45.0f, 45.0f).MoveRect(this.rFishBG_, Anchor.eUR);

                // The checkbox and the full-row select area toggle the same selection. Locked fish
                // are passed the same flag as an open popup for both buttons.
                if (UIScene.Button(this.rFishCheck_, string.Empty, this.pCheck_, this.bIsPopupOn_ || pFish.iLocked_ == 1))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);

                    if (bExist)
                    {
                        pSelected_.Remove(pFish);
                    }
                    else
                    {
                        pSelected_.Add(pFish);
                    }
                }

                if (UIScene.Button(this.rFishSelect_, string.Empty, GUIStyle.none, this.bIsPopupOn_ || pFish.iLocked_ == 1))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);

                    if (bExist)
                    {
                        pSelected_.Remove(pFish);
                    }
                    else
                    {
                        pSelected_.Add(pFish);
                    }
                }

                if (bExist)
                {
                    GUI.DrawTexture(this.rFishCheck_, this.pChecked_);
                }

                GUI.DrawTexture(this.rFishBG_, this.pFishBG_);

                // Uses the inventory image loaded in setBag; cleanFishes and delivery release it
                // again.
                GUI.Box(this.rFishImage_, string.Empty, pFish.data.pInvenImg_);

                // The grade colour tag is looked up by iFishGrade_ and closed with cEnd around the
                // localized name.
                UIScene.LabelShadow(this.rFishName_, GUIManager.cFishGradeB[pFish.data.iFishGrade_] + GUIManager.GetText(pFish.data.sName_) + GUIManager.cEnd, this.pFishName_);
                // "#,##0.##" shows up to two decimals with thousands separators; for example,
                // 1234.5 gives "1,234.5cm".
                UIScene.LabelShadow(this.rFishLength_, pFish.fLength_.ToString("#,##0.##") + "cm", this.pFishStat_);
                // fWeight_ is scaled by 0.001 to show kilograms; 1500 is shown as "1.5kg".
                UIScene.LabelShadow(this.rFishWeight_, (pFish.fWeight_ * 0.001f).ToString("#,##0.##") + "kg", this.pFishStat_);

                // Locked rows get an overlay drawn over the row content already drawn.
                if (pFish.iLocked_ == 1)
                {
                    GUI.Box(this.rFish_, string.Empty, this.pFishLockedBG_);
                }

                
                // Uses the scroll-view variant of the button, passing the view rect and scroll
                // position. Pressing it toggles the lock through lockSelected, which also saves
                // and may deselect the fish.
                if (UIScene.CommonButtonOnScrollView(this.rFishLock_, string.Empty, Btn.eB03, this.bIsPopupOn_,  pScrollView_.rRect_, pScrollView_.vPos_))
                {
                    this.lockSelected(pFish);
                }

                if (pFish.iLocked_ == 1)
                {
                    GUI.DrawTexture(this.rFishLock_, this.pFishLock_);
                }
                else
                {
                    GUI.DrawTexture(this.rFishLock_, this.pFishUnlock_);
                }

                // Draws a divider under every row except the last.
                if (iCounter < this.pFishes_.Count - 1)
                {
                    GUI.DrawTexture(this.rFishLine_, this.pFishLine_);
                }
                // Size stamps are drawn only for big or larger fish, using the normal table or the
                // "_h" table depending on the fish level; other levels get no stamp.
                if (pFish.iFishSize_ >= FishSize.eBig)
                {
                    if (pFish.data.iFishLevel_ == FishLevel.eNormal)
                    {
                        GUI.DrawTexture(this.rFishSizeGrade_, this.pFishSize_[(int)pFish.iFishSize_]);
                    }
                    else if (pFish.data.iFishLevel_ == FishLevel.eHard)
                    {
                        GUI.DrawTexture(this.rFishSizeGrade_, this.pFishSizeH_[(int)pFish.iFishSize_]);
                    }
                }

                // Before a fish is selected for quest 2 step 1, every row gets an arrow; once one
                // is selected the arrow moves to the delivery button in drawButtons.
                if (this.bQuest2_1_ && this.bChecked2_1_ == false && this.bIsPopupOn_ == false)
                {
                    QuestManager.shared.drawArrowFromRight(this.rFishBG_);
                }
                // For quest 9 step 0 only rows named "fish008" get the arrow until such a fish is
                // selected.
                if (this.bQuest9_0_ && this.bChecked9_0_ == false && this.bIsPopupOn_ == false && pFish.data.sName_ == "fish008")
                {
                    QuestManager.shared.drawArrowFromRight(this.rFishBG_);
                }

                iCounter++;
            }

            this.endScrollView("net");

            UIScene.LabelShadow(this.rCurrGoal_, GUIManager.GetText("text_cur_target"), this.pCurrGoal_);
            GUI.Box(this.rGaugeBG_, string.Empty, this.pGaugeBG_);
            // The fill width is the eased fraction times the full 293-unit width, but never less
            // than 36, the sum of the style's 18-unit left and right borders; for example, a
            // fraction of 0.5 gives 146.5 scaled units.
            this.rGauge_.width = Mathf.Max(36.0f, fCurrGauge_ * GUIManager.GetX(293.0f));
            GUI.Box(this.rGauge_, string.Empty, this.pGauge_);
            UIScene.LabelShadow(this.rGaugeBG_, this.iDeliveryCurrCount_.ToString() + "/"
                            + this.iDeliveryGoalCount_.ToString(), this.pGaugeText_);

            // Shows the gold for the current selection as computed by getDeliveryReward, formatted
            // with thousands separators.
            string sGoldText = getDeliveryReward().ToString("###,##0");

            UIScene.LabelShadow(this.rGoldText_, sGoldText, this.pGoldText_);
            Vector2 pDim = this.pGoldText_.CalcSize(new GUIContent(sGoldText));
            // The text is right-aligned, so the icon's x is recomputed each frame from the
            // measured text width: the right edge, less a 22-unit margin, the text width, a
            // 10-unit gap and the icon width.
            this.rGoldIcon_.x = this.rListBottom_.x + this.rListBottom_.width - GUIManager.GetX(22.0f) - pDim.x - GUIManager.GetX(10.0f) - this.rGoldIcon_.width;
            GUI.DrawTexture(this.rGoldIcon_, this.pGoldIcon_);
        }
    }

    void drawNetButtons()
    {
        // Splits the player's total fish count into per-bag counts for the opened bags. For
        // example, 25 fish with a bag size of 10 and 3 opened bags give 10, 10 and 5; bags past
        // the fish count get 0.
        int iTotalCount = PlayerManager.shared.pFishList_.Count;
        int iPerBagCount = PlayerManager.shared.pInventory_[ContentTypeDepth2.eFish].iExtendStep_;
        List<int> pCounts = new List<int>();

        for (int i = 0; i < this.iMaxOpenedBag_; i++)
        {
            if (iTotalCount > iPerBagCount)
            {
                pCounts.Add(PlayerManager.shared.pInventory_[ContentTypeDepth2.eFish].iExtendStep_);
                iTotalCount -= iPerBagCount;
            }
            else
            {
                pCounts.Add(iTotalCount);
                iTotalCount = 0;
            }
        }

        Rect rB = rBag_;

        // Always lays out five tiles. The first iMaxOpenedBag_ are selectable bags, and the rest
        // are locked tiles that open the inventory expansion popup for fish.
        for (int i = 0; i < 5; i++)
        {
            if (i < this.iMaxOpenedBag_)
            {
                if (UIScene.ScalingButton(rB, string.Empty, (i == this.iCurrBag_) ? this.pCurrBag_ : this.pBag_, bIsPopupOn_))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);
                    this.setBag(i);
                }
            }
            else
            {
                if (UIScene.Button(rB, string.Empty, this.pBagLocked_, bIsPopupOn_))
                {
                    SFXManager.shared.play(SFXKey.eMenuOK);
                    InventoryExpandPopupScene.iKind_ = ContentTypeDepth2.eFish;
                    SceneManager.shared.addPopupOnMainThread(SceneID.eInventoryExpandPopup, false);
                }
                // The gift marker on a locked tile depends on
                // PlayerManager.shared.pVIP_.canOpenByGift for that tile index.
                if (PlayerManager.shared.pVIP_.canOpenByGift(i, this.iMaxOpenedBag_))
                {
                    GUI.Box(rGiftIcon_.MoveRect(rB, Anchor.eUR), string.Empty, pGiftIcon_);
                }
            }

            // Counts are only read for opened bags, which is exactly how many entries pCounts
            // holds.
            if (i < this.iMaxOpenedBag_)
            {
                Rect rCount = rCountBag_.MoveRect(rB, Anchor.eLL);
                UIScene.LabelShadow(rCount, pCounts[i].ToString() + " / " + PlayerManager.shared.pInventory_[ContentTypeDepth2.eFish].iExtendStep_, (i == this.iCurrBag_) ? this.pCurrCountBag_ : this.pCountBag_);
            }

            // Steps to the next tile by the spacing computed in setRects.
            rB.x += fBagOffsetX_;
        }
    }

    void drawButtons()
    {
        if (UIScene.CommonButton(this.rDelevery_, GUIManager.GetText("text_fish_delivery"), Btn.eB02, this.bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            this.deliverySelected();
        }
        // The quest arrow moves to the delivery button only after a suitable fish is selected (see
        // checkTutorial).
        if (this.bQuest2_1_ && this.bChecked2_1_ && bIsPopupOn_ == false)
        {
            QuestManager.shared.drawArrow(this.rDelevery_);
        }

        if (UIScene.CommonButton(this.rRelease_, GUIManager.GetText("text_button_release"), Btn.eB01, this.bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            this.releaseFish();
        }
        if (this.bQuest9_0_ && this.bChecked9_0_ && bIsPopupOn_ == false)
        {
            QuestManager.shared.drawArrow(this.rRelease_);
        }
    }

    /// <summary>
    /// Called from init and again every frame from update, so the arrows follow the current quest
    /// state and selection without explicit events.
    /// </summary>
    void checkTutorial()
    {
        this.bQuest2_1_ = false;
        this.bChecked2_1_ = false;
        // Quest 2 step 1 is active in area "kr_01" when challenge 0 is done and challenge 1 is
        // not; any unlocked selected fish counts as ready.
        if (QuestManager.shared.isCurrQuest(2)
            && AreaManager.IsCurrArea("kr_01")
            && QuestManager.shared.didCompleteChallenge(2, 0)
            && QuestManager.shared.didCompleteChallenge(2, 1) == false)
        {
            this.bQuest2_1_ = true;
            foreach (Fish pFish in this.pSelected_)
            {
                if (pFish.iLocked_ == 0)
                {
                    this.bChecked2_1_ = true;
                    break;
                }
            }
        }

        this.bQuest9_0_ = false;
        this.bChecked9_0_ = false;
        // Quest 9 step 0 is active in "kr_01" until challenge 0 is done; only an unlocked selected
        // fish named "fish008" counts as ready.
        if (QuestManager.shared.isCurrQuest(9)
            && AreaManager.IsCurrArea("kr_01")
            && QuestManager.shared.didCompleteChallenge(9, 0) == false)
        {
            this.bQuest9_0_ = true;
            foreach (Fish pFish in this.pSelected_)
            {
                if (pFish.data.sName_ == "fish008"
                    && pFish.iLocked_ == 0)
                {
                    this.bChecked9_0_ = true;
                    break;
                }
            }
        }
    }

    public override void update(float fTime)
    {
        base.update(fTime);
        this.fTimer_ += fTime;
        // The gauge only animates after the BGM has loaded.
        if (BGMManager.shared.didLoadBGM())
        {
            // With progress 7 and goal 10 the target is 0.7.
            this.fTargetGauge_ = this.iDeliveryCurrCount_.iViewValue / (float)this.iDeliveryGoalCount_.iViewValue;
            float fDiff = this.fTargetGauge_ - this.fCurrGauge_;

            // Snaps to the target within 0.005; otherwise it moves three times the frame time's
            // share of the gap. For example, from 0 toward 0.5 with a 0.1 s frame it moves to
            // 0.15.
            if (Mathf.Abs(fDiff) < 0.005f)
            {
                this.fCurrGauge_ = this.fTargetGauge_;
            }
            else
            {
                this.fCurrGauge_ += (this.fTargetGauge_ - this.fCurrGauge_) * fTime * 3.0f;
            }

            // Keeps the fill fraction in 0–1 even when progress exceeds the goal.
            this.fCurrGauge_ = Mathf.Clamp(this.fCurrGauge_, 0.0f, 1.0f);
        }

        this.checkTutorial();
    }

    /// <summary>
    /// Safe to call when no net scene exists; otherwise it rebuilds the current page from the
    /// player's fish list.
    /// </summary>
    public static void ReloadItems()
    {
        if (NetScene.shared != null)
        {
            NetScene.shared.reloadItems();
        }
    }

    /// <summary>
    /// Rebuilding the same bag also clears the selection and resets the scroll.
    /// </summary>
    void reloadItems()
    {
        this.setBag(this.iCurrBag_);
    }

    /// <summary>
    /// Each bag is a fixed-size slice of the player's fish list. With a bag size of 10, bag 1
    /// covers indices 10–19, and indices past the list end are skipped, so the last bag may be
    /// short or empty.
    /// </summary>
    void setBag(int iBag)
    {
        this.iCurrBag_ = iBag;
        this.cleanFishbag();
        this.iBagSpace_ = PlayerManager.shared.pInventory_[ContentTypeDepth2.eFish].iCurrSpace_;
        // The number of opened bags is recomputed here from current space, so expanding the
        // inventory shows up on the next setBag; for example, space 30 in steps of 10 gives 3.
        this.iMaxOpenedBag_ = iBagSpace_ / PlayerManager.shared.pInventory_[ContentTypeDepth2.eFish].iExtendStep_;

        int iStart = this.iCurrBag_ * PlayerManager.shared.pInventory_[ContentTypeDepth2.eFish].iExtendStep_;
        int iEnd = (this.iCurrBag_ + 1) * PlayerManager.shared.pInventory_[ContentTypeDepth2.eFish].iExtendStep_;
        List<Fish> pFishList = PlayerManager.shared.pFishList_;

        for (int i = iStart; i < iEnd; i++)
        {
            if (i < pFishList.Count)
            {
                // Each fish shown has its inventory image loaded here; cleanFishes releases the
                // same images.
                pFishList[i].data.loadInvenImg();
                this.pFishes_.Add(pFishList[i]);
            }
        }

        // While the quest 9 arrow is still pointing at fish, the last "fish008" fish on the page
        // is moved to the top so the marked row is visible without scrolling.
        if (this.bQuest9_0_ && this.bChecked9_0_ == false)
        {
            Fish pCandy = null;
            foreach (Fish pFish in this.pFishes_)
            {
                if (pFish.data.sName_ == "fish008")
                {
                    pCandy = pFish;
                }
            }
            if (pCandy != null)
            {
                this.pFishes_.Remove(pCandy);
                this.pFishes_.Insert(0, pCandy);
            }
        }
    }

    void cleanFishbag()
    {
        // Scroll reset is separate from cleanFishes, so release can clear the fish without
        // touching the scroll view.
        this.resetScroll("net");
        this.cleanFishes();
    }

    /// <summary>
    /// Empties both the page and the selection, after releasing each page fish's inventory image.
    /// </summary>
    void cleanFishes()
    {
        foreach (Fish pFish in this.pFishes_)
        {
            pFish.data.releaseInvenImg();
        }
        this.pFishes_.Clear();
        this.pSelected_.Clear();
    }

    /// <summary>
    /// Display value from view values: each unlocked selected fish adds its reward raised by the
    /// bonus percent and rounded. A reward of 100 with a 15 percent bonus adds 115. Every unlocked
    /// selected fish is summed, with no cap for the remaining delivery count.
    /// </summary>
    public int getDeliveryReward()
    {
        int iReward = 0;

        foreach (Fish pFish in pSelected_)
        {
            if (pFish.iLocked_ == 0)
            {
                iReward += Mathf.RoundToInt(pFish.iDeliveryReward_.iViewValue * (1.0f + PlayerManager.shared.fBonusGoldAdv_.fViewValue * 0.01f));
            }
        }

        return iReward;
    }

    /// <summary>
    /// Level-based bonus: 200 grows by 10 percent per level above 1, plus 44 per level above 1,
    /// then the product is truncated. Level 1 gives 200, level 2 gives 220 + 44 = 264, and level 3
    /// gives 242 + 88 = 330. bForView uses the view level; otherwise the real level is used.
    /// </summary>
    public int getDeliveryBonus(bool bForView = false)
    {
        if (bForView == true)
        {
            int iLevel = PlayerManager.shared.iLevel_.iViewValue;
            int iBonus = (int)(200.0f * Mathf.Pow(1.1f, iLevel - 1)) + 44 * (iLevel - 1);

            return iBonus;
        }

        int iRealLevel = PlayerManager.shared.iLevel_.iRealValue;
        int iRealBonus = (int)(200.0f * Mathf.Pow(1.1f, iRealLevel - 1)) + 44 * (iRealLevel - 1);

        return iRealBonus;
    }

    /// <summary>
    /// Toggles between 0 and 1; any other lock value is left as it is. The fish list is saved after
    /// each toggle, and a fish that becomes locked is taken out of the selection.
    /// </summary>
    void lockSelected(Fish pFish)
    {
        if (pFish.iLocked_ == 0)
        {
            pFish.iLocked_ = 1;
        }
        else if (pFish.iLocked_ == 1)
        {
            pFish.iLocked_ = 0;
        }

        PlayerManager.shared.saveFishes();

        if (pFish.iLocked_ != 0 && pSelected_.Contains(pFish))
        {
            pSelected_.Remove(pFish);
        }
    }

    /// <summary>
    /// An empty page reports false, but a non-empty page whose fish are all locked reports true,
    /// since only unlocked fish are checked.
    /// </summary>
    bool isSelectedAll()
    {
        if (pFishes_.Count == 0)
        {
            return false;
        }

        foreach (Fish pFish in pFishes_)
        {
            if (pFish.iLocked_ == 0)
            {
                if (pSelected_.Contains(pFish) == false)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// When the selection size differs from the number of unlocked fish on the page, the selection
    /// is replaced with every unlocked fish; when the sizes match, it is cleared, so a second press
    /// deselects.
    /// </summary>
    void selectAll()
    {
        int iCount = 0;
        foreach (Fish pFish in this.pFishes_)
        {
            if (pFish.iLocked_ == 0)
            {
                iCount++;
            }
        }

        if (pSelected_.Count != iCount)
        {
            pSelected_.Clear();
            foreach (Fish pFish in pFishes_)
            {
                if (pFish.iLocked_ == 0)
                {
                    pSelected_.Add(pFish);
                }
            }
        }
        else
        {
            pSelected_.Clear();
        }
    }

    /// <summary>
    /// With at least one unlocked fish selected, the delivery popup opens; otherwise a "no fish
    /// selected" warning is shown.
    /// </summary>
    void deliverySelected()
    {
        if (canDelivery())
        {
            SceneManager.shared.addPopupOnMainThread(SceneID.eNetPopup, true);
        }
        else
        {
            WarningPopupScene.iState_ = WarningState.eNoDeliveryFishSelected;
            SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);
        }
    }

    /// <summary>
    /// Once progress reaches the goal, any surplus carries over. For example, progress 12 with goal
    /// 10 becomes 2, the stat is saved, and the gauge drops to 0 at once rather than easing down.
    /// </summary>
    public void resetDeliveryCount()
    {
        if (iDeliveryCurrCount_.iRealValue >= iDeliveryGoalCount_.iRealValue)
        {
            iDeliveryCurrCount_.setValue(iDeliveryCurrCount_.iRealValue - iDeliveryGoalCount_.iRealValue);
            StatManager.shared.setStatValue("fishdelivery", iDeliveryCurrCount_.iRealValue, true);
            this.fTargetGauge_ = 0.0f;
            this.fCurrGauge_ = 0.0f;

            SFXManager.shared.playWithReducingBGM(SFXKey.eBonusFish);
        }
    }

    /// <summary>
    /// Delivers at most the number of fish still needed to reach the goal. With goal 10 and
    /// progress 7, only the first 3 unlocked selected fish are taken, in selection order. Payout
    /// here uses real values, while the on-screen total uses view values.
    /// </summary>
    public void deliverySelectedFishes()
    {
        if (canDelivery())
        {
            PInt pDeliveryHash = new PInt("deliverytotalhash", 0);
            int iDeliveryCount = iDeliveryGoalCount_.iRealValue - iDeliveryCurrCount_.iRealValue;
            this.pDelivery_.Clear();

            foreach (Fish pFish in pSelected_)
            {
                if (pFish.iLocked_ == 0
                    && iDeliveryCount > 0)
                {
                    this.pDelivery_.Add(pFish);
                    // Each delivered fish's reward, with the same bonus rounding as
                    // getDeliveryReward, is fed into pDeliveryHash, and its real value is paid as
                    // gold below.
                    pDeliveryHash.updateValue(Mathf.RoundToInt(pFish.iDeliveryReward_.iRealValue * (1.0f + PlayerManager.shared.fBonusGoldAdv_.fRealValue * 0.01f)));
                    iDeliveryCount--;
                }
            }

            Log.Print(iDeliveryCount);
            Log.Print(pDeliveryHash.iRealValue);
            Log.Print(pDelivery_.Count);

            if (pDelivery_.Count > 0)
            {
                // Progress, the saved stat and the quest report are all raised by the number
                // actually delivered, not the number selected.
                iDeliveryCurrCount_.updateValue(pDelivery_.Count);
                StatManager.shared.setStatValue("fishdelivery", iDeliveryCurrCount_.iRealValue, true);
                QuestManager.shared.SendInfo("fishdelivery", pDelivery_.Count);

                //coin
                PlayerManager.shared.updateGold(pDeliveryHash.iRealValue, "delivery", true);

                PlayerManager.shared.removeFishes(pDelivery_);

                for (int i = 0; i < pDelivery_.Count; i++)
                {
                    // Images are released before the fish leave pFishes_, because cleanFishes only
                    // releases fish still on the page.
                    pDelivery_[i].data.releaseInvenImg();
                }
                for (int i = 0; i < pDelivery_.Count; i++)
                {
                    if (pFishes_.Contains(pDelivery_[i]))
                    {
                        pFishes_.Remove(pDelivery_[i]);
                    }
                    if (pSelected_.Contains(pDelivery_[i]))
                    {
                        pSelected_.Remove(pDelivery_[i]);
                    }
                }

                this.pDelivery_.Clear();

                // The popup is notified on every path, including when nothing was delivered or
                // nothing could be, so it can always close.
                if (NetPopupScene.shared != null)
                {
                    NetPopupScene.shared.didDeliveryComplete();
                }
            }
            else
            {
                if (NetPopupScene.shared != null)
                {
                    NetPopupScene.shared.didDeliveryComplete();
                }
            }
        }
        else
        {
            if (NetPopupScene.shared != null)
            {
                NetPopupScene.shared.didDeliveryComplete();
            }
        }
    }

    public bool isDeliveryCountFull()
    {
        return this.iDeliveryCurrCount_.iRealValue >= this.iDeliveryGoalCount_.iRealValue;
    }

    public bool canDelivery()
    {
        foreach (Fish pFish in pSelected_)
        {
            if (pFish.iLocked_ == 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Release needs every selected fish to share one name and none to be locked. The first failing
    /// check shows its warning and stops, and an empty selection does nothing.
    /// </summary>
    void releaseFish()
    {
        if (this.pSelected_.Count >= 1)
        {
            string sName = this.pSelected_[0].data.sName_;

            foreach (Fish pFish in this.pSelected_)
            {
                if (sName != pFish.data.sName_)
                {
                    WarningPopupScene.iState_ = WarningState.eSelectSameFish;
                    SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);

                    return;
                }
            }

            foreach (Fish pFish in this.pSelected_)
            {
                if (pFish.iLocked_ == 1)
                {
                    WarningPopupScene.iState_ = WarningState.eLockedFishWarning;
                    SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);

                    return;
                }
            }

            Fish pSelectedFish = this.pSelected_[0];
            // The first selected fish stands for the whole group, since all of them share a name
            // at this point.
            if (PlayerManager.shared.isDiffWithReleasedFish(pSelectedFish))
            {
                WarningPopupScene.iState_ = WarningState.eDifferentFishWarning;
                SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);

                return;
            }

            this.releaseSelected();
        }
    }

    /// <summary>
    /// Public path that skips the same-name and lock checks in releaseFish and only keeps the
    /// released-fish comparison before releasing.
    /// </summary>
    public void releaseLocked()
    {
        if (this.pSelected_.Count >= 1)
        {
            Fish pSelectedFish = this.pSelected_[0];
            if (PlayerManager.shared.isDiffWithReleasedFish(pSelectedFish))
            {
                WarningPopupScene.iState_ = WarningState.eDifferentFishWarning;
                SceneManager.shared.addPopupOnMainThread(SceneID.eWarningPopup, true);

                return;
            }

            this.releaseSelected();
        }
    }

    public void releaseSelected()
    {
        if (pSelected_.Count >= 1)
        {
            // The selection is sorted with FishSortByLength before it is handed to PlayerManager
            // for release.
            this.pSelected_.Sort(new FishSortByLength());
            PlayerManager.shared.releaseFishes(pSelected_);
        }
    }
}
