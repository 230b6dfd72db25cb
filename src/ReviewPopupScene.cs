/*
 * Shows a popup asking the player to leave a review, with a frame control and two buttons. init
 * plays the popup sound, builds the frame, caches the description text and sets bAllowEscape_.
 * setRects places the two buttons side by side in the bottom background. The frame control and the
 * "next time" button only hide the popup. The "now" button first records the review stat and mails
 * a cash reward, then hides.
 */
using UnityEngine;

public class ReviewPopupScene : UIScene
{
    public static ReviewPopupScene shared = null;

    //Value
    private Rect rNext_;

    private Rect rNow_;

    private GUIStyle pDesc_;
    private string sDesc_;

    

    public ReviewPopupScene() : base()
    {

    }

    //=============================================== 아래는 UIScene에 정의되있는 가상함수들
    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        SFXManager.shared.play(SFXKey.eMenuPopup);

        // Compared with the retry popup, this frame has a taller body to hold the centred
        // description and a trailing 0 argument.
        initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102, 330, 138, GUIManager.GetText("text_review_title"), 0);

        pDesc_ = getFontStyle("Nanum", 22, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);

        

        sDesc_ = GUIManager.GetText("text_review_desc");
        
        bAllowEscape_ = true;
    }

    public override void setRects()
    {
        base.setRects();

        // Both buttons are 262 units wide: the first hangs off the bottom-left corner, the second
        // starts 4 units right of the bottom centre, so they sit side by side.
        rNext_ = Ex.MoveRect(GUIManager.GetRectAResize(49, -118, 262, 94, Anchor.eUL), rPopupBottomBG_, Anchor.eLL);
        rNow_ = Ex.MoveRect(GUIManager.GetRectAResize(4, -118, 262, 94, Anchor.eUL), rPopupBottomBG_, Anchor.eLC);
        
    }


    //============================================== 아래는 builder에 의해 호출되는 함수들

    public override void draw()
    {
        base.draw();

        // Here drawUI wraps itself in the transition, rather than draw doing it as in the other
        // scenes.
        drawUI();
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();

        drawUI();
    }


    private void drawUI()
    {

        preProcess(TransitionKind.eAlphaScale);

        if (drawPopup(true, bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            hide();
        }

        // The description fills the whole body rect and is centred there by pDesc_'s MiddleCenter
        // alignment.
        LabelShadow(rPopupBodyBG_, sDesc_, pDesc_);
        
        if (CommonButton(rNext_, GUIManager.GetText("text_review_nexttime"), Btn.eB03, bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            hide();
        }

        if (CommonButton(rNow_, GUIManager.GetText("text_review_now"), Btn.eB01, bIsPopupOn_))
        {
            SFXManager.shared.play(SFXKey.eMenuOK);
            goToReview();
            hide();
        }
        
        postProcess(TransitionKind.eAlphaScale);


    }



    private void goToReview()
    {
        // The reward is granted on the press itself. The "reviewed" stat is set to 1, and the
        // configured cash amount is mailed to the player's member id.
        StatManager.shared.updateValue("reviewed", 1, true);
        MailManager.shared.addMail("90003", PlayerManager.shared.memberID, GUIManager.GetText("text_review_reward_mail_msg"), "cash", PlayerManager.shared.iReviewRewardCash_.iRealValue);

    }
}
