/*
 * This popup shows a scrollable personal-information text in one of two modes, chosen by the
 * static bNeedCheck_ when init runs. With the flag set, the popup has no close control and a
 * taller bottom holding an agreement checkbox, whose state is saved to PlayerPrefs at once. In
 * that mode, OK only hides the popup and moves loading to local login once the box is ticked.
 * Without the flag, a different text is shown, and either OK or the frame's close control simply
 * hides the popup. release clears the flag, so it has to be set again before each showing that
 * requires the check.
 */
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;

public class PIViewPopupScene : UIScene
{
    public static PIViewPopupScene shared = null;
	
	public static bool bNeedCheck_ = false; // true일 경우, PI동의 체크가 강제됨
	private bool bPIChecked_;
    Rect rDesc_;   
   
    Rect rScrollRect_;
    Rect rScrollArea_;

    GUIStyle pDesc_;

    Rect rButton_;

	string sPI_;
	
	Texture2D pCheck_;
	Texture2D pCheckBox_;
	Rect rCheck_;
	Rect rCheckTouch_;
	GUIStyle pCheckText_;
	Rect rCheckText_;

    /// <summary>
    /// Agreement is recorded only by whether the key exists; the stored value itself is never read.
    /// </summary>
    public static bool DidAgreed()
	{
		return PlayerPrefs.HasKey("agreed_pi");
	}

    public override void init(SceneID iID)
    {
        shared = this;
        base.init(iID);       
		
		if (bNeedCheck_)
		{
			initPopup("img_pop_top", "img_friend_table_bg", "img_pop_bottom", 102, 449, 192, GUIManager.GetText("piview_title"));  // 체크박스 있을 경우	
			sPI_ = GUIManager.GetText("text_pi");
		
		}
		else
		{
			initPopup("img_pop_top", "img_friend_table_bg", "img_pop_bottom", 102, 449, 138, GUIManager.GetText("piview_title"));  // 기본	
			sPI_ = GUIManager.GetText("text_pi_2");
		}
		
		
        pDesc_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("333333ff"), TextAnchor.UpperLeft, true);;
        pDesc_.wordWrap = true;

        // Text height is measured at the 532-unit wrap width, and the scroll content is that
        // height plus 40 units, so the whole text fits.
        rDesc_.height = pDesc_.CalcHeight(new GUIContent(sPI_), GUIManager.GetX(532));       
        
        rScrollArea_.height = rDesc_.height + GUIManager.GetY(40);
        addScrollView("piview", rScrollRect_, rScrollArea_, SceneManager.shared.pLightPopupSkin_, ScrollViewType.eVerticalAdv);

		
        pCheck_ = getTexture("thum_title_select");
        pCheckBox_ = getTexture("thum_title_selectbox");
        pCheckText_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleLeft, true);	
					
		bAllowEscape_ = true;
    }

    public override void release()
    {     
        base.release();
		bNeedCheck_ = false;
    }

    public override void setRects()
    {
        base.setRects();
        
        rScrollRect_ = new Rect(rPopupBodyBG_);
        rScrollArea_ = GUIManager.GetRectAResize(0, 0, 630, 449, Anchor.eUL);
        rDesc_ = GUIManager.GetRectAResize(50, 20, 532, 409, Anchor.eUL);
        rButton_ = GUIManager.GetRectAResize(49, -118, 532, 94, Anchor.eUL).MoveRect(rPopupBottomBG_, Anchor.eLL);
		
		rCheck_ = GUIManager.GetRectAResize(49, 22, 36, 36, Anchor.eUL).MoveRect(rPopupBottomBG_);
		rCheckTouch_ = rCheck_.AddRect(GUIManager.GetRectAResize(-5, -5, 100, 10, Anchor.eUL));
		rCheckText_ = GUIManager.GetRectAResize(95, 22, 500, 36, Anchor.eUL).MoveRect(rPopupBottomBG_);
    }

    private void drawOutline()
    {
		if (bNeedCheck_ == true)
        {
            drawPopupNoExit();           
        }
		else
		{
			if (drawPopup() == true)
			{
				SFXManager.shared.play(SFXKey.eMenuOK);           
				hide();
			}
		}
    }

    private void drawDesc()
    {
        // The light skin is applied before the scroll view begins, so the scroll view is drawn
        // with it.
        GUI.skin = SceneManager.shared.pLightPopupSkin_;

        beginScrollView("piview", rScrollArea_.height);

        GUI.Label(rDesc_, sPI_, pDesc_);
        
        endScrollView("piview");
    }

    private void drawBottom()
    {
		if (bNeedCheck_ == true)
        {
			GUI.DrawTexture(rCheck_, pCheckBox_);
			
			if (bPIChecked_ == true)
				GUI.DrawTexture(rCheck_, pCheck_);
			
			GUI.Label(rCheckText_, GUIManager.GetText("text_agree_pi"), pCheckText_);
			if (Button(rCheckTouch_, string.Empty, GUIStyle.none, isPopupOn()) == true)
			{
				// Each tap flips the check and immediately stores or deletes the agreement key.
				bPIChecked_ = !bPIChecked_;
				checkChecked();
			}
        }
	
		// Saves GUI.color so that halving the alpha dims only the OK button; the colour is
		// restored at the end of this method.
		Color col = GUI.color;
		if (bNeedCheck_ == true && bPIChecked_ == false)
		{
			GUI.color = col * new Color(1, 1, 1, 0.5f);
		}
		
		if (CommonButton(rButton_, GUIManager.GetText("OK"), Btn.eA01, isPopupOn(), 0, 0) == true)
        {
			if (bNeedCheck_ == true)
			{
				// In check mode, clicking OK while the box is unticked does nothing and leaves the
				// popup open.
				if (bPIChecked_ == true)
				{
					LoadingManager.shared.setState(LoadingState.eLocalLogin);
					SFXManager.shared.play(SFXKey.eMenuOK);
					hide();
				}
			}
			else
			{
					SFXManager.shared.play(SFXKey.eMenuOK);
					hide();			
			}
        }
		
		GUI.color = col;
	}
	
	/// <summary>
	/// Keeps agreed_pi in step with the checkbox: set to 1 when ticked and deleted when unticked,
	/// so DidAgreed reflects the box's last state.
	/// </summary>
	private void checkChecked()
	{
		if (bPIChecked_ == true)
		{
			PlayerPrefs.SetInt("agreed_pi", 1);
		}
		else
		{
			PlayerPrefs.DeleteKey("agreed_pi");		
		}
	}

    private void drawGUI()
    {
        drawOutline();

        drawDesc();

        drawBottom();
    }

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

    public override void update(float fTime)
    {
        base.update(fTime);
    }
}
