/*
 * Draws the splash logo over a full-screen background once LoadingManager has left its eInit
 * state, scaling brightness up and down from LoadingManager's logo timer. setRects computes
 * rectangles relative to the screen, and both draw paths go through drawUI.
 */
using UnityEngine;

public class LogoScene : UIScene
{
    public static LogoScene shared;
    
    #region Resource
    Texture2D  pTelecomLogo_;
    Texture2D  pELRANORLogoBG_;
    #endregion
    
    #region Rects
    Rect  rKakaoLogo_;
    Rect  rTelecomLogo_;
    Rect  rBG_;
    #endregion
    
    #region Styles
    GUIStyle  pBtn_;
    #endregion
    
    #region Initialize
    public override void init(SceneID iID)
    {
        shared = this;
        
        base.init(iID);
        
        pTelecomLogo_ = getTexture("egame_logo");
        pELRANORLogoBG_ = getTexture("j9logobg");
    }
    #endregion
    
    #region Rects
    public override void setRects()
    {
        base.setRects();
        
        // Height is a fixed fraction of the screen, width follows a fixed aspect ratio, and the
        // rect is centred horizontally.
        rKakaoLogo_.height = Screen.height / 6.7f;
        rKakaoLogo_.width = rKakaoLogo_.height * 1.4421053f;
        rKakaoLogo_.x = (Screen.width - rKakaoLogo_.width) * 0.5f;
        rKakaoLogo_.y = Screen.height * 0.4029851f;
        
        // Negative offsets of half the size, combined with the middle-centre anchor, centre the
        // 512 x 306 logo.
        rTelecomLogo_ = GUIManager.GetRectAResize(-256f, -153f, 512f, 306f, Anchor.eMC);
        rBG_ = new Rect(0f, 0f, (float)Screen.width, (float)Screen.height);
    }
    #endregion
    
    #region Destructor
    #endregion
    
    #region Sync.
        
    #endregion
    
    #region Drawing    
    /// <summary>
    /// Brightness rises linearly over the first 0.2 s and falls over the last 0.2 s of fLogoTime_.
    /// Timer 0.1 gives 0.5, and with fLogoTime_ 2.0, timer 1.9 also gives 0.5. Only RGB is scaled;
    /// alpha stays 1.
    /// </summary>
    void setBrightness()
    {
        float   fV = 1.0f;
        if ( LoadingManager.shared.fLogoTimer_ <= 0.2f ) {
            fV = LoadingManager.shared.fLogoTimer_ * 5.0f;
        } else if ( LoadingManager.shared.fLogoTime_ - LoadingManager.shared.fLogoTimer_ <= 0.2f ) {
            fV = (LoadingManager.shared.fLogoTime_ - LoadingManager.shared.fLogoTimer_) * 5.0f;
        }
        GUI.color *= new Color(fV, fV, fV, 1.0f);
    }
    
    public override void draw()
    {
        base.draw();
        
        drawUI();
    }
    
    void drawUI()
    {
        preProcess(TransitionKind.eAlphaScale);
        switch ( LoadingManager.shared.iState_ ) {
        // Nothing is drawn while loading is in eInit.
        case LoadingState.eInit:
            break;
            
        case LoadingState.eTelecomLogo:
            setBrightness();
            GUI.DrawTexture(rBG_, pELRANORLogoBG_);
			GUI.DrawTexture(rTelecomLogo_, pTelecomLogo_);
            break;
            
            
        default:
            setBrightness();
            GUI.DrawTexture(rBG_, pELRANORLogoBG_);
			GUI.DrawTexture(rTelecomLogo_, pTelecomLogo_);
            break;
            
        }
        postProcess(TransitionKind.eAlphaScale);
    }
    
    public override void drawNotInteractable ()
    {
        base.drawNotInteractable ();
        drawUI();
    }
    #endregion
    
    #region Update
    #endregion
    
    #region Functions
    #endregion
}
