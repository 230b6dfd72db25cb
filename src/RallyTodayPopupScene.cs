/*
 * Shows a popup about today's rally: the featured fish, its habitat and favourite bait, the rally
 * time, a tip line, and cash and gold amounts for three reward tiers. init reads the rally
 * manager's current rally and the rally date to pick today's fish, and caches the strings that the
 * draw methods read every frame. setRects lays out every element relative to a 640x1136 background
 * centred on screen. drawGUI paints the background with the confirm button, then the info block,
 * then the rewards, all inside an alpha-only transition. Pressing confirm hides the popup.
 */
using UnityEngine;

public class RallyTodayPopupScene : UIScene
{
    /// <summary>
    /// Assigned to the instance in init, so the most recently initialised popup is the one
    /// reachable through it.
    /// </summary>
    public static RallyTodayPopupScene shared;

    Rally pTodayRally_;
    string sTodayFishName_;

    // styles
    Texture2D pBG_;
    Rect rBG_;

    GUIStyle pTodayFishTitle_;
    Rect rTodayFishTitle_;
    GUIStyle pTodayFish_;
    Rect rTodayFish_;
    GUIStyle pRallyInfo_;
    Rect rRallyInfo_;

    Texture2D pRallyPoint_;
    Rect rConfirm_;

    Rect rRallyReward1_;
    Rect rRallyReward2_;

    string sHabitatInfo_, sFavorBaitInfo_;

    public RallyTodayPopupScene()
    { 
    }

    /// <summary>
    /// Takes the styles and textures first, then resolves today's fish, because the draw methods
    /// read the fish name and the habitat and bait strings set here.
    /// </summary>
    public override void init(SceneID iID)
    {
        shared = this;
        base.init(iID);

        fTransitionSpeed_ = 3;

        pBG_ = getTexture("popup_competition_a_bg");

        pTodayFishTitle_ = getFontStyle("Nanum", 26, GUIManager.ColorFromHex("523208ff"), TextAnchor.MiddleCenter, true);
        pTodayFish_ = getFontStyle("Nanum", 100, GUIManager.ColorFromHex("331f04ff"), TextAnchor.MiddleCenter, true);

        pRallyInfo_ = getFontStyle("Nanum", 20, GUIManager.ColorFromHex("523208ff"), TextAnchor.MiddleLeft, true);
        pRallyPoint_ = getTexture("icon_competition_a");

        pTodayRally_ = RallyManager.shared.pTodayRally_;
        int iDate = TimeManager.shared.iRallyDate_;
        bAllowEscape_ = true;
        // The rally date is folded onto a day key from 1 to 30. For a date of 47, 47 % 30 + 1 =
        // 18, so entry 18 of the rally's fish table is used. If that key is absent, the name,
        // habitat and bait strings are not assigned here.
        if (pTodayRally_.pRallyFish_.ContainsKey((int)(iDate % 30) + 1) == true)
        {
            sTodayFishName_ = pTodayRally_.pRallyFish_[(int)(iDate % 30) + 1].sFishName_;
            // Habitat and bait text come from the fish data looked up by the same fish name that
            // is shown as today's fish.
            sHabitatInfo_ = FishManager.pFishDatas_[sTodayFishName_].loadHabitatInfo();
            sFavorBaitInfo_ = FishManager.pFishDatas_[sTodayFishName_].loadFavorBaitInfo();
        }
    }


    public override void setRects()
    {
        base.setRects();

        rBG_ = GUIManager.GetRectAResize(-320.0f, -568.0f, 640.0f, 1136.0f, Anchor.eMC);

        // The content block starts 374 design units below the background's top, and the title,
        // fish name, info rows and reward columns are all offset from it.
        Rect rContents = Ex.MoveRect(GUIManager.GetRectAResize(0, 374, 640, 334, Anchor.eUL), rBG_);
        rTodayFishTitle_ = Ex.MoveRect(GUIManager.GetRectAResize(0, 26, 640, 26, Anchor.eUL), rContents);
        rTodayFish_ = Ex.MoveRect(GUIManager.GetRectAResize(0, 60, 640, 100, Anchor.eUL), rContents);

        rRallyInfo_ = Ex.MoveRect(GUIManager.GetRectAResize(58, 179, 640, 20, Anchor.eUL), rContents);
        rRallyReward1_ = Ex.MoveRect(GUIManager.GetRectAResize(258, 383.0f, 358, 22, Anchor.eUL), rContents);
        rRallyReward2_ = Ex.MoveRect(GUIManager.GetRectAResize(393, 383.0f, 358, 22, Anchor.eUL), rContents);

        // The confirm button is positioned from the background with the lower-left anchor, which
        // is why its y offset is negative.
        rConfirm_ = Ex.MoveRect(GUIManager.GetRectAResize(173.0f, -176, 294, 74, Anchor.eUL), rBG_, Anchor.eLL);

    }

    void drawBG()
    { 
        GUI.DrawTexture(rBG_, pBG_);
        if (UIScene.CommonButton(rConfirm_, GUIManager.GetText("text_button_confirm"), Btn.eB01, bIsPopupOn_,0,0) == true)
        {
            hide();
        }
    }

    void drawToadyInfo()
    {
        UIScene.LabelShadow(rTodayFishTitle_, GUIManager.GetText("today_rally_fish"), pTodayFishTitle_, GUIManager.ColorFromHex("ffd47cff"), 1.0f);
        UIScene.LabelShadow(rTodayFish_, GUIManager.GetText(sTodayFishName_), pTodayFish_, GUIManager.ColorFromHex("ffd47cff"), 1.0f);
        drawRallyInfo(rRallyInfo_);
    }

    /// <summary>
    /// Draws four rows, moving 35 design units down after each one. Each row has a small bullet
    /// icon placed 10 units left of the label and 6 units below its top. Both rects are advanced
    /// together so the icon and the text stay aligned.
    /// </summary>
    void drawRallyInfo(Rect rRally)
    {
        Rect rInfoRally = new Rect(rRally);
        Rect rRallyPoint = Ex.MoveRect(GUIManager.GetRectAResize(-10.0f, 6.0f, 4.0f, 4.0f, Anchor.eUL), rInfoRally);
        float fJump = GUIManager.GetY(35.0f, Anchor.eUL);

        GUI.DrawTexture(rRallyPoint, pRallyPoint_);
        GUI.Label(rInfoRally, GUIManager.GetText("rally_time") + " : " + RallyManager.shared.getRallyTime(),pRallyInfo_);
        rInfoRally.y += fJump; rRallyPoint.y += fJump;

        GUI.DrawTexture(rRallyPoint, pRallyPoint_);
        GUI.Label(rInfoRally, GUIManager.GetText("habitat") + " : " + sHabitatInfo_, pRallyInfo_);
        rInfoRally.y += fJump; rRallyPoint.y += fJump;

        GUI.DrawTexture(rRallyPoint, pRallyPoint_);
        GUI.Label(rInfoRally, GUIManager.GetText("favor_bait") + " : " + sFavorBaitInfo_, pRallyInfo_);
        rInfoRally.y += fJump; rRallyPoint.y += fJump;
        
        GUI.DrawTexture(rRallyPoint, pRallyPoint_);
        GUI.Label(rInfoRally, GUIManager.GetText("rally_hookreward_tip"), pRallyInfo_);
    }

    /// <summary>
    /// Shows three reward tiers, keyed (1,1), (2,2) and (3,3) in the reward list of today's rally.
    /// In each tier, entry 0 is labelled as cash and entry 1 as gold. The rows are 69 design units
    /// apart, and the two columns come from rRallyReward1_ and rRallyReward2_.
    /// </summary>
    void drawRallyReward()
    {

        Rect rCashReward = new Rect(rRallyReward1_);
        Rect rGoldReward = new Rect(rRallyReward2_);
      
        GUI.Label(rCashReward, RallyManager.shared.pRallyRewards_[pTodayRally_.iID_].pListReward_[new Vector2(1,1)][0].iCount_.iRealValue + " " + GUIManager.GetText("cash"), pRallyInfo_);
        GUI.Label(rGoldReward, RallyManager.shared.pRallyRewards_[pTodayRally_.iID_].pListReward_[new Vector2(1, 1)][1].iCount_.iRealValue + " " + GUIManager.GetText("gold"), pRallyInfo_);

        float iFadgeX = 69.0f;
        rCashReward.y += GUIManager.GetY(iFadgeX, Anchor.eUL);
        rGoldReward.y += GUIManager.GetY(iFadgeX, Anchor.eUL);
        GUI.Label(rCashReward, RallyManager.shared.pRallyRewards_[pTodayRally_.iID_].pListReward_[new Vector2(2, 2)][0].iCount_.iRealValue + " " + GUIManager.GetText("cash"), pRallyInfo_);
        GUI.Label(rGoldReward, RallyManager.shared.pRallyRewards_[pTodayRally_.iID_].pListReward_[new Vector2(2, 2)][1].iCount_.iRealValue + " " + GUIManager.GetText("gold"), pRallyInfo_);
        rCashReward.y += GUIManager.GetY(iFadgeX, Anchor.eUL);
        rGoldReward.y += GUIManager.GetY(iFadgeX, Anchor.eUL);

        GUI.Label(rCashReward, RallyManager.shared.pRallyRewards_[pTodayRally_.iID_].pListReward_[new Vector2(3, 3)][0].iCount_.iRealValue + " " + GUIManager.GetText("cash"), pRallyInfo_);
        GUI.Label(rGoldReward, RallyManager.shared.pRallyRewards_[pTodayRally_.iID_].pListReward_[new Vector2(3, 3)][1].iCount_.iRealValue + " " + GUIManager.GetText("gold"), pRallyInfo_);
    }

    void drawGUI()
    {
        drawBG();
        drawToadyInfo();
        drawRallyReward();
    }

    public override void draw()
    {
        // Both draw paths wrap the same drawGUI in the alpha-only transition, so the popup fades
        // in and out without scaling.
        preProcess(TransitionKind.eAlphaOnly);
        base.draw();
        drawGUI();
        postProcess(TransitionKind.eAlphaOnly);
    }

    public override void drawNotInteractable()
    {
        preProcess(TransitionKind.eAlphaOnly);
        base.drawNotInteractable();
        drawGUI();
        postProcess(TransitionKind.eAlphaOnly);
    }

    public override void update(float fTime)
    {
        base.update(fTime);
    }
}
