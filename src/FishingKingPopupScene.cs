/*
 * Shows a ranking popup with two rows: the local player placed at the rank stored in the static
 * pGetOver_ entry, and that entry's own player one place lower. A caller must fill pGetOver_ and
 * call setDest, which builds the player's catch text in sDest_, before the scene draws. Each frame
 * drawGUI resets the row rectangle and calls drawRankingInfo once per row. The OK button then
 * calls getHP(1) and hides the popup.
 */
using UnityEngine;

public class FishingKingPopupScene : UIScene
{
    /// <summary>
    /// Catch description shown in the local player's row. It is static, so it keeps its last value
    /// until setDest runs again.
    /// </summary>
    public static string sDest_ = string.Empty;
    public static FishingKingPopupScene shared;
    /// <summary>
    /// Ranking entry whose rank, member ID, nickname and best-catch text fill the second row. The
    /// first row also takes its rank number from here.
    /// </summary>
    public static RankingInfo pGetOver_;
    public static Fish pFish_;

    GUIStyle pTitle_;
    Rect rTitle_;

    Texture2D pProfile_;
    Rect rProfile_;

    GUIStyle pRewardInfo_;
    Rect rRewardInfo_;

    GUIStyle pContentBG_;
    Rect rContentBG_;

    Texture2D pGold_, pSilver_, pBronze_;
    GUIStyle pRank_;
    Rect rRank_;
    GUIStyle pName_;
    Rect rName_;
    GUIStyle pInfo_;
    Rect rInfo_;

    Rect rBase_;

    Rect rButton_;

    public static void setDest(FishSize iFSize, string sFName, float fLength, int iFPoint)
    {
        // Length is cut, not rounded, to two decimals: 12.345 becomes (int)1234.5 = 1234, then
        // 1234 / 100.0f = 12.34, so the text reads "12.34cm" followed by the point count and the
        // translated point label.
        sDest_ = GUIManager.GetText(iFSize.ToString()) + " " + GUIManager.GetText(sFName) + " " +  (int)(fLength * 100.0f) / 100.0f   + "cm " + iFPoint + GUIManager.GetText("text_rank_point");
    }


    public override void init(SceneID iID)
    {
        base.init(iID);

        pTitle_ = getFontStyle("Nanum", 68, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);
        pGold_ = getTexture("ic_gold");
        pSilver_ = getTexture("ic_silver");
        pBronze_ = getTexture("ic_bronze");
        pContentBG_ = getTexStyle("img_mapinfo_bg", new RectOffset(10, 10, 0, 0));
        pRank_ = getFontStyle("Nanum", 34, GUIManager.ColorFromHex("303030ff"), TextAnchor.MiddleCenter, true);
        pRewardInfo_ = getFontStyle("Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);
        pName_ = getFontStyle("Nanum", 28, GUIManager.ColorFromHex("e65f16ff"), TextAnchor.UpperLeft, true);
        pInfo_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("333333ff"), TextAnchor.UpperLeft, true);
        pProfile_ = getTexture("thum_user_basic");
    }


    public override void setRects()
    {
        base.setRects();

        // Centred 532x550 panel; the -266 and -275 offsets are half its width and height, so it
        // sits around the middle-centre anchor. Title, content, reward text and button are shifted
        // into this panel.
        Rect rR = GUIManager.GetRectAResize(-532.0f * 0.5f, -275, 532, 550, Anchor.eMC);

        rBase_ = new Rect();

        rTitle_ = GUIManager.GetRectAResize(0, 0, 532, 68, Anchor.eUL).MoveRect(rR);
        rContentBG_ = GUIManager.GetRectAResize(0, 108, 532, 114, Anchor.eUL).MoveRect(rR);
        // These four rectangles are relative to a row's top-left. They are not moved here;
        // drawRankingInfo moves them onto each row's rectangle at draw time.
        rRank_ = GUIManager.GetRectAResize(12, 17, 70, 80, Anchor.eUL);
        rProfile_ = GUIManager.GetRectAResize(82, 17, 80, 80, Anchor.eUL);
        rName_ = GUIManager.GetRectAResize(170, 27, 310, 28, Anchor.eUL);
        rInfo_ = GUIManager.GetRectAResize(170, 65, 310, 22, Anchor.eUL);
        rRewardInfo_ = GUIManager.GetRectAResize(0, 388, 532, 30, Anchor.eUL).MoveRect(rR);
        rButton_ = GUIManager.GetRectAResize(0, 456, 532, 94, Anchor.eUL).MoveRect(rR);
        
    }

    void drawGUI()
    {
        GUI.Label(rTitle_, GUIManager.GetText("fishking_change"), pTitle_);
        // Resets rBase_ from the content background every frame. Without this, the += below would
        // push the second row further down on each repaint.
        rBase_.Set(rContentBG_.x, rContentBG_.y, rContentBG_.width, rContentBG_.height);
        drawRankingInfo(rBase_, pGetOver_.iRank_, PlayerManager.shared.memberID, PlayerManager.shared.sNickname_, sDest_);
        rBase_.y += GUIManager.GetY(124, Anchor.eUL);
        // The other player is shown one rank below the one the local player now holds. If their
        // fish count is zero or less, rank 0 is passed, and it is drawn as "-".
        drawRankingInfo(rBase_, pGetOver_.data.iFishCount_ <= 0 ? 0 : pGetOver_.iRank_ + 1, pGetOver_.memberID, pGetOver_.nickname, pGetOver_.getHighPointDest());
        GUI.Label(rRewardInfo_, GUIManager.GetText("fishking_change_get"), pRewardInfo_);

        if (UIScene.CommonButton(rButton_, GUIManager.GetText("OK"), Btn.eA01, bIsPopupOn_))
        {
            // getHP(1) runs before hide(), so it happens each time OK is pressed while the popup
            // is shown.
            PlayerManager.shared.getHP(1);
            hide();
        }
    }

    void drawRankingInfo(Rect rB, int iRank, string sMemberID, string sNickName, string rDest)
    {
        GUI.Box(rB, string.Empty, pContentBG_);

        // Rank 0 or below draws "-". Ranks 1 to 3 draw the gold, silver and bronze textures. Any
        // higher rank is drawn as a number.
        if (iRank <= 0)
        {
            GUI.Label(rRank_.MoveRect(rB), "-", pRank_);
        }
        else if (iRank == 1)
        {
            GUI.DrawTexture(rRank_.MoveRect(rB), pGold_);
        }
        else if (iRank == 2)
        {
            GUI.DrawTexture(rRank_.MoveRect(rB), pSilver_);
        }
        else if (iRank == 3)
        {
            GUI.DrawTexture(rRank_.MoveRect(rB), pBronze_);
        }
        else
        {
            GUI.Label(rRank_.MoveRect(rB), iRank.ToString(), pRank_);
        }

        // Photo lookup order: the local player, then game friends, then admin IDs. Unknown members
        // get the default thumbnail loaded in init.
        if (sMemberID == PlayerManager.shared.memberID)
        {
            GUI.DrawTexture(rProfile_.MoveRect(rB), FriendManager.shared.pPlayer.photo);
        }
        else if (FriendManager.shared.pGameFriends_.ContainsKey(sMemberID))
        {
            GUI.DrawTexture(rProfile_.MoveRect(rB), FriendManager.shared.pGameFriends_[sMemberID].photo);
        }
        else if (FriendManager.shared.pAdminIDs_.ContainsKey(sMemberID))
        {
            GUI.DrawTexture(rProfile_.MoveRect(rB), FriendManager.shared.pAdminIDs_[sMemberID].photo);
        }
        else
        {
            GUI.DrawTexture(rProfile_.MoveRect(rB), pProfile_);
        }

        // Admin members always show the fixed "90001" text instead of their nickname. Other
        // nicknames are shortened to fit the name style.
        if (FriendManager.shared.pAdminIDs_.ContainsKey(sMemberID))
        {
            GUI.Label(rName_.MoveRect(rB), GUIManager.GetText("90001"), pName_);
        }
        else
        {
            GUI.Label(rName_.MoveRect(rB), Ex.TruncateNickNameShort(sNickName, pName_), pName_);
        }

        GUI.Label(rInfo_.MoveRect(rB), rDest, pInfo_);
    }

    public override void draw()
    {
        base.draw();

        preProcess();

        drawGUI();

        postProcess();
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();

        preProcess();

        drawGUI();

        postProcess();

    }

    public override void update(float fTime)
    {
        base.update(fTime);
    }
}
