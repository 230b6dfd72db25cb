/*
 * Draws the loading screen: a height-fitted background, a logo, and either a smoothed progress
 * gauge or status text, depending on how far LoadingManager's state has advanced. Progress arrives
 * through the static SetLoadingProgress, which stores a target; update eases the shown gauge
 * toward that target and raises bLoadingEnd_ once the gauge is nearly full. init also prepares
 * login-box textures and rects and reads a saved login choice from PlayerPrefs into iLoginState_.
 */
using UnityEngine;

public class LoadingScene : UIScene
{
    public static LoadingScene shared;

    /// <summary>
    /// Set by update once the shown gauge reaches 0.99; this class never clears it.
    /// </summary>
    public bool             bLoadingEnd_ = false;
    Texture2D               pLoadingBG_;
    Texture2D               pLoadingTitle_;

    GUIStyle                pGaugeBG_;
    GUIStyle                pGauge_;

    Rect                    rLoadingBG_;
    Rect                    rLoadingTitle_;
    Color                   cSubTitle_;
    Rect                    rGaugeBG_;
    Rect                    rGauge_;

    GUIStyle                pLoadingText_;
    Rect                    rLoadingText_;

    /// <summary>
    /// fGauge_ is the target progress given to setLoadingProgress, and fCurrGauge_ is the eased
    /// value that is drawn.
    /// </summary>
    float                   fGauge_;
    float                   fCurrGauge_;

    Texture2D               p360LoginBox_;                                  // 360Login 추가
    Texture2D               p360LoginEvent_;
    GUIStyle                p360Line_;
    GUIStyle                pGuestText_;
    GUIStyle                pGuestBtn_;
    GUIStyle                p360Btn_;
    Rect                    rGuestBtn_;
    Rect                    rGuestLine_;
    Rect                    r360Btn_;

    Rect                    r360LoginBox_;

    Rect                    r360LoginEvent_;

    int                     iLoginState_;                                   //0. 로그인 선택(normal) 1. 360 2. 게스트

    public override void init(SceneID iID)
    {
        shared = this;

        base.init(iID);

        pLoadingBG_             = getTexture("login_bg_1280");
        pLoadingTitle_          = getTexture("logo_intro_670x260");

        pGaugeBG_               = getTexStyle("img_ingame_loadingbar_bg", new RectOffset(10, 10, 0, 0));
        pGauge_                 = getTexStyle("img_ingame_loadingbar_gage", new RectOffset(10, 10, 0, 0));

        // 360 로그인 추가
        p360LoginBox_ = getTexture("popup_360login");
        p360LoginEvent_ = getTexture("popup_360login_text");
        p360Line_ = getTexStyle("360_guest_line");
        p360Btn_ = getStyle("btn_360login_off", "Nanum", 40, Color.white, TextAnchor.MiddleCenter);
        p360Btn_.active.background = GUIManager.GetTexture("btn_360login_on");
        p360Btn_.active.textColor = Color.white;
        pGuestText_ = getFontStyle("Nanum", 25, GUIManager.ColorFromHex("54bde4ff"), TextAnchor.MiddleRight, true);
        
        pLoadingText_           = getFontStyle("Nanum", 20, Color.white, TextAnchor.LowerCenter, true);
        pLoadingText_.wordWrap = true;

        fGauge_                 = 0f;
        fCurrGauge_             = 0f;

        // The subtitle colour starts fully transparent, and update raises its alpha.
        cSubTitle_              = Color.white;
        cSubTitle_.a            = 0f;

        r360LoginBox_ = GUIManager.GetRectAResize(-265f, -517f, 530, 423, Anchor.eLC);

        float fWidth = pGuestText_.CalcSize(new GUIContent(GUIManager.GetText("login_guest"))).x;
        // The guest button's right edge sits GetX(65) inside the login box's right edge, and its
        // width equals the measured guest text.
        float fPosX = (r360LoginBox_.width + r360LoginBox_.x) - GUIManager.GetX(65) - fWidth;
        rGuestBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(-300f, -78f, 235, 25, Anchor.eUL), r360LoginBox_, Anchor.eLR);
        rGuestBtn_.x = fPosX;
        rGuestBtn_.width = fWidth;
        // The underline copies the button rect, then becomes 2 pixels tall and moves GetY(25)
        // down, to the button text's lower edge.
        rGuestLine_ = rGuestBtn_;
        rGuestLine_.height = GUIManager.GetY(2);
        rGuestLine_.y += GUIManager.GetY(25);

        // A missing key is first written as 0, so the reads below always find a value; 1 and 2
        // select those states, and any other stored value falls back to 0.
        if (!PlayerPrefs.HasKey(LoadingManager.sLogin360_))
        {
            PlayerPrefs.SetInt(LoadingManager.sLogin360_, 0);
        }

        if (PlayerPrefs.GetInt(LoadingManager.sLogin360_) == 1)
        {
            iLoginState_ = 1;
        }
        else if (PlayerPrefs.GetInt(LoadingManager.sLogin360_) == 2)
        {
            iLoginState_ = 2;
        }
        else
        {
            iLoginState_ = 0;
        }

        Log.Print("login state : " + iLoginState_.ToString());
    }

    public override void release()
    {
        base.release();
    }

    public override void setRects()
    {
        base.setRects();

        rLoadingBG_.height      = Screen.height;
        // The background fills the screen height and keeps a 640:1024 aspect. On a 1280x720 screen
        // it is 450 wide, and x = -(450 - 1280) * 0.5 = 415 centres it.
        rLoadingBG_.width       = rLoadingBG_.height * 640 / 1024;
        rLoadingBG_.x           = -(rLoadingBG_.width - Screen.width) * 0.5f;
        rLoadingBG_.y           = 0;
        rLoadingTitle_          = GUIManager.GetRectAResize(-280, 100, 560, 323, Anchor.eUC);
        rGaugeBG_               = GUIManager.GetRectAResize(-280, -85, 560, 40, Anchor.eLC);
        rGauge_                 = GUIManager.GetRectAResize(-279, -84, 558, 38, Anchor.eLC);
        rLoadingText_           = GUIManager.GetRectAResize(-280, -125, 560, 20, Anchor.eLC);

        r360LoginEvent_ = GUIManager.GetRectAResize(101f, 57f, 400, 163, Anchor.eUL);
        r360Btn_ = GUIManager.GetRectAResize(110f, -202f, 330, 108, Anchor.eUL);
    }

    public override void update(float fTime)
    {
        base.update(fTime);

        // Each update closes fTime*5 of the remaining gap. With fTime 0.02 that is 10%, so the
        // value only approaches the target, which is why the end test uses 0.99 rather than 1.
        fCurrGauge_ += (fGauge_ - fCurrGauge_) * fTime * 5f;
        if (!bLoadingEnd_ && fCurrGauge_ >= 0.99f)
        {
            bLoadingEnd_ = true;
        }

        if (LoadingManager.shared.iState_ > LoadingState.eLoadVersion)
        {
            // Uses Time.deltaTime capped at 0.1 rather than fTime, so the alpha needs at least ten
            // updates to go from 0 to 1.
            cSubTitle_.a = Mathf.Min(cSubTitle_.a + Mathf.Min(Time.deltaTime, 0.1f), 1f);
        }
    }

    void setBrightness()
    {
        float fBrightness = 1f;

        // Fades in over the first 0.2 of fLogoTimer_ and out over the last 0.2 before fLogoTime_;
        // the factor 5 maps 0 to 0.2 onto 0 to 1, so a timer of 0.1 gives brightness 0.5.
        if (LoadingManager.shared.fLogoTimer_ <= 0.2f)
        {
            fBrightness = LoadingManager.shared.fLogoTimer_ * 5f;
        }
        else if (LoadingManager.shared.fLogoTime_ - LoadingManager.shared.fLogoTimer_ <= 0.2f)
        {
            fBrightness = (LoadingManager.shared.fLogoTime_ - LoadingManager.shared.fLogoTimer_) * 5f;
        }

        // Scales only the RGB channels of the current GUI colour; alpha is left unchanged.
        GUI.color *= new Color(fBrightness, fBrightness, fBrightness, 1f);
    }

    public override void draw()
    {
        base.draw();

        preProcess(TransitionKind.eAlphaScale);
        drawUI();
        postProcess(TransitionKind.eAlphaScale);
    }

    public override void drawNotInteractable()
    {
        base.drawNotInteractable();

        preProcess(TransitionKind.eAlphaScale);
        drawUI();
        postProcess(TransitionKind.eAlphaScale);
    }

    void drawUI()
    {
        if (bShow_)
        {
            GUI.color = Color.white;
        }

        GUI.DrawTexture(rLoadingBG_, pLoadingBG_);
        GUI.DrawTexture(rLoadingTitle_, pLoadingTitle_);

        if (LoadingManager.shared.iState_ == LoadingState.eSelectLogin) // 360 로그인
        {
        }
        else
        {
            // States are compared by their order: any state after eLocalLogin shows the gauge, and
            // earlier states show status text.
            if (LoadingManager.shared.iState_ > LoadingState.eLocalLogin)
            {
                GUI.Box(rGaugeBG_, string.Empty, pGaugeBG_);
                Rect rTemp = rGauge_;
                // The bar never drops below 20 pixels, which matches the gauge style's 10-pixel
                // left and right borders; at progress 0.5 the 558-wide rect draws at 279.
                rTemp.width = Mathf.Max(rTemp.width * fCurrGauge_, 20);
                GUI.Box(rTemp, string.Empty, pGauge_);
            }
            else
            {
                string sLoadingText = string.Empty;
                if (LoadingManager.shared.iState_ == LoadingState.eLoadVersion)
                {
                    sLoadingText = GUIManager.GetText("text_now_getversion");
                }
                else if (LoadingManager.shared.iState_ == LoadingState.eLocalLogin)
                {
                    // During eLocalLogin the text stays empty until LoadingManager reports that
                    // login has started.
                    if (LoadingManager.shared.bDidStartKakaoLogin_)
                    {
                        sLoadingText = GUIManager.GetText("text_now_kakaologin");
                    }
                }

                LabelShadow(rLoadingText_, sLoadingText, pLoadingText_);
            }
        }

        LabelShadow(rLoadingText_, LoadingManager.shared.sLoadingText_, pLoadingText_);
    }
    /// <summary>
    /// Static entry point that does nothing while shared is null, so callers can report progress
    /// before the scene exists.
    /// </summary>
    public static void SetLoadingProgress(float fProgress)
    {
        if (shared != null)
        {
            shared.setLoadingProgress(fProgress);
        }
    }

    void setLoadingProgress(float fProgress)
    {
        // Only the upper bound is clamped, so any value above 1 is stored as 1.
        fGauge_ = Mathf.Min(1, fProgress);
    }
}
