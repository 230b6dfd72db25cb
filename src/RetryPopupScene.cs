/*
 * Shows a popup offering to retry the current bait's fish for a cash price. init takes the fish
 * from CurrBait.shared and looks up its cost by grade and size, then loads the popup frame,
 * textures and text styles. setRects places every element relative to the popup body and bottom
 * backgrounds. Every frame, both draw paths run drawGUI inside an alpha-scale transition; it draws
 * the frame, the NPC image and descriptions, then the cost row and the retry button. Closing the
 * frame clears the failure popup's retry flag; pressing the button passes the fish to
 * PlayerManager.retryFish.
 */
using UnityEngine;

public class RetryPopupScene : UIScene
{
    /// <summary>
    /// Set to the instance in init, so other code reaches the live popup through this static.
    /// </summary>
    public static RetryPopupScene shared = null;

    /// <summary>
    /// Copied from CurrBait in init, so the cost shown and the fish retried stay the one captured
    /// when the popup opened.
    /// </summary>
    public Fish pFish_ = null;
    public int iCost_;


    //Value
    private Rect rButton_;

    private Texture2D pNPC_;
    private Rect rNPC_;

    private GUIStyle pMainDesc_;
    private Rect rMainDesc_;
    private GUIStyle pSubDesc_;
    private Rect rSubDesc_;
    
    private GUIStyle pRetryCost_;
    private Rect rRetryCost_;
    
    private GUIStyle pNotEnoughCash_;
    private Rect rNotEnoughCash_;

    private Texture2D pCashIcon_;
    private Rect rCashIcon_;
    private GUIStyle pCash_;
    private Rect rCash_;



    public RetryPopupScene() : base()
    {

    }

    //=============================================== 아래는 UIScene에 정의되있는 가상함수들
    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        pFish_ = CurrBait.shared.pFish_;
        // The cost table is indexed first by the fish's grade, then by its size, both cast to int;
        // iRealValue unwraps the stored number.
        iCost_ = FishManager.pRetryCosts_[(int)pFish_.data.iFishGrade_][(int)pFish_.iFishSize_].iRealValue;

        // Builds the three-part frame titled with the retry text; rPopupBodyBG_ and
        // rPopupBottomBG_ used for layout below come from this frame.
        initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 193, 188, GUIManager.GetText("retry_title"));

        pNPC_ = getTexture("img_ingame_retry");
        pMainDesc_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft, true);
        pSubDesc_ = getFontStyle("Nanum", 18, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft, true);

        pRetryCost_ = getFontStyle("Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperLeft, true);
        // Same size as the cost label but a different colour, so the shortage warning stands out
        // on the same row.
        pNotEnoughCash_ = getFontStyle("Nanum", 30, GUIManager.ColorFromHex("ffd92aff"), TextAnchor.UpperLeft, true);

        // Right-aligned, so the amount always ends at the right edge of rCash_ however many digits
        // it has.
        pCash_ = getFontStyle("Nanum", 30, GUIManager.ColorFromHex("ffffffff"), TextAnchor.UpperRight, true);
        pCashIcon_ = getTexture("ic_money");
        
        // Measures the drawn width of the cost so the icon's x can go just left of the number; a
        // wider amount pushes the icon further left.
        Vector2 vCash_ = pCash_.CalcSize(new GUIContent(iCost_.ToString()));
        rCashIcon_.x = rPopupBottomBG_.x + rPopupBodyBG_.width - GUIManager.GetX(110, Anchor.eUL) - vCash_.x;
    }

    public override void setRects()
    {
        base.setRects();

        rButton_ = Ex.MoveRect(GUIManager.GetRectAResize(49, -118, 532, 94, Anchor.eUL), rPopupBottomBG_, Anchor.eLL);

        rNPC_ = Ex.MoveRect(GUIManager.GetRectAResize(49, 20, 168, 168, Anchor.eUL), rPopupBodyBG_);
        rMainDesc_ = Ex.MoveRect(GUIManager.GetRectAResize(230, 25, 340, 58, Anchor.eUL), rPopupBodyBG_);
        rSubDesc_ = Ex.MoveRect(GUIManager.GetRectAResize(230, 103, 340, 48, Anchor.eUL), rPopupBodyBG_);

        rRetryCost_ = Ex.MoveRect(GUIManager.GetRectAResize(50, 20, 200, 30, Anchor.eUL), rPopupBottomBG_);
        rNotEnoughCash_ = Ex.MoveRect(GUIManager.GetRectAResize(192, 25, 200, 20, Anchor.eUL), rPopupBottomBG_);

        // Negative x offsets with the eUR anchor measure the amount and icon back from the right
        // edge of the bottom background.
        rCash_ = Ex.MoveRect(GUIManager.GetRectAResize(-200, 20, 150, 30, Anchor.eUL), rPopupBottomBG_, Anchor.eUR);
        rCashIcon_ = Ex.MoveRect(GUIManager.GetRectAResize(-120, 8, 60, 54, Anchor.eUL), rPopupBottomBG_, Anchor.eUR);
        
        

    }


    private void drawOutline()
    {
        // When drawPopup reports a press, it counts as declining: the failure popup is told retry
        // is no longer possible before this popup hides.
        if (drawPopup(false, bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            FailedPopupScene.shared.bCanRetry_ = false;
            hide();
        }
    }

    private void drawContent()
    {
        GUI.DrawTexture(rNPC_, pNPC_);
        LabelShadowMultiLineWithKey(rMainDesc_, "text_retry_desc_01", pMainDesc_, 34, 1);
        LabelShadowMultiLineWithKey(rSubDesc_, "text_retry_desc_02", pSubDesc_, 28, 1);
    }

    private void drawBottom()
    {
        LabelShadow(rRetryCost_, GUIManager.GetText("text_retry_cost"), pRetryCost_);

        // This only adds a warning line; the cost is still drawn and the retry button below is
        // drawn the same way whatever the player's cash.
        if (PlayerManager.shared.iCash_.iRealValue < iCost_)
        {
            LabelShadow(rNotEnoughCash_, GUIManager.GetText("not_enough_cash"), pNotEnoughCash_);
        }


        GUI.DrawTexture(rCashIcon_, pCashIcon_);
        GUI.Label(rCash_, iCost_.ToString(), pCash_);

        drawButton();
    }

    private void drawButton()
    {
        if (CommonButton(rButton_, GUIManager.GetText("retry_title"), Btn.eA02, bIsPopupOn_))
        {
            // The fish captured in init is passed on, and the popup hides in the same frame as the
            // press.
            PlayerManager.shared.retryFish(pFish_);
            hide();
        }
    }


    private void drawGUI()
    {
        drawOutline();
        drawContent();
        drawBottom();
    }

    //=============================================== 아래는 builder에 의해 호출되는 함수들

    public override void draw()
    {
        // Both the interactive and non-interactive paths draw the identical GUI inside the same
        // alpha-scale transition, so the popup looks the same in either state.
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
}
