/*
 * Shows the terms text in a scrolling popup and, when the static flag bNeedCheck_ is set, adds an
 * agree checkbox that must be ticked before OK will continue. The tick state is written to
 * PlayerPrefs under "agreed_terms" on every toggle, and DidAgreed reads that key back. When the
 * box is ticked and OK is pressed, the loading flow moves on to local login. Without the flag, OK
 * or the close button just hides the popup.
 */
using UnityEngine;

public class TermsViewPopupScene : UIScene
{
	/// <summary>
	/// Must be set before init, because init sizes the popup from it; release clears it, so the
	/// next opening is a plain read-only view unless it is set again.
	/// </summary>
	public static bool bNeedCheck_ = false;
	bool bTermsChecked_ = false;

	private GUIStyle pDesc_;
	private Rect rDesc_;
	private Rect rScrollRect_;
	private Rect rScrollArea_;
	private Rect rButton_;
	private string sTerms_;
	private Texture2D pCheck_;
	private Texture2D pCheckBox_;
	private Rect rCheck_;
	private Rect rCheckTouch_;
	private GUIStyle pCheckText_;
	private Rect rCheckText_;

	public static TermsViewPopupScene shared = null;
	/// <summary>
	/// Only the presence of the key matters; the stored value 1 is never read.
	/// </summary>
	public static bool DidAgreed()
	{
		return PlayerPrefs.HasKey("agreed_terms");
	}

	public override void init (SceneID iID)
	{
		shared = this;
		base.init (iID);
		sTerms_ = GUIManager.GetText ("text_terms");
		sTerms_ += GUIManager.GetText ("text_term_time");

		// Check mode passes 138+54 instead of 138 for the bottom section, leaving room for the
		// checkbox row placed against rPopupBottomBG_.
		if(bNeedCheck_){
			initPopup ("img_pop_top", "img_friend_table_bg", "img_pop_bottom", 102f, 449f, (138f+54f), GUIManager.GetText ("terms_title"), 0f);
		}else{
			initPopup ("img_pop_top", "img_friend_table_bg", "img_pop_bottom", 102f, 449f, 138f, GUIManager.GetText ("terms_title"), 0f);
		}
		pDesc_ = getFontStyle ("Nanum", 18, GUIManager.ColorFromHex ("333333ff"), TextAnchor.UpperLeft, true);
		pDesc_.wordWrap = true;
		// The label height is measured with wrapping at the scaled 532 width. The scroll content
		// adds 40 scaled units of padding, so the whole text can be scrolled into view.
		rDesc_.height = pDesc_.CalcHeight (new GUIContent(sTerms_), GUIManager.GetX (532f, Anchor.eUL));
		rScrollArea_.height = rDesc_.height + GUIManager.GetY (40f, Anchor.eUL);
		addScrollView ("terms", rScrollRect_, rScrollArea_, SceneManager.shared.pLightPopupSkin_, ScrollViewType.eVerticalAdv);

		pCheck_ = getTexture ("thum_title_select");
		pCheckBox_ = getTexture ("thum_title_selectbox");
		pCheckText_ = getFontStyle ("Nanum", 24, GUIManager.ColorFromHex ("ffffffff"), TextAnchor.MiddleLeft, true);
		bAllowEscape_ = true;
	}

	public override void release ()
	{
		base.release ();
		bNeedCheck_ = false;
	}

	public override void setRects ()
	{
		base.setRects ();
		rScrollRect_ = new Rect(rPopupBodyBG_);
		rScrollArea_ = GUIManager.GetRectAResize (0,0,630f,449f, Anchor.eUL);
		rDesc_ = GUIManager.GetRectAResize (50f,20f,532f,409f, Anchor.eUL);
		rButton_ = GUIManager.GetRectAResize (49f,-118f,532f,94f, Anchor.eUL).MoveRect (rPopupBottomBG_, Anchor.eLL);
		rCheck_ = GUIManager.GetRectAResize(49f, 22, 36, 36, Anchor.eUL).MoveRect (rPopupBottomBG_);
		// AddRect with (-5,-5,100,10) builds the hit area for the invisible toggle button from the
		// 36x36 box.
		rCheckTouch_ = rCheck_.AddRect (GUIManager.GetRectAResize (-5,-5,100f,10, Anchor.eUL));
		rCheckText_ = GUIManager.GetRectAResize(95, 22, 500f, 36, Anchor.eUL).MoveRect (rPopupBottomBG_);
	}

	void drawOutline()
	{
		// Check mode draws no exit control, so the popup can only be dismissed through OK after
		// ticking.
		if (bNeedCheck_) {
			drawPopupNoExit (true);
		} else {
			if(drawPopup (true,bIsPopupOn_))
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				hide ();
			}
		}
	}

	void drawDesc()
	{
		GUI.skin = SceneManager.shared.pLightPopupSkin_;
		beginScrollView ("terms", rScrollArea_.height,bIsPopupOn_);
		GUI.Label(rDesc_, sTerms_, pDesc_);
		endScrollView ("terms");
	}

	void drawBottom()
	{
		if (bNeedCheck_) {
			GUI.DrawTexture (rCheck_, pCheckBox_);
			if (bTermsChecked_) {
				GUI.DrawTexture (rCheck_, pCheck_);
			}
			GUI.Label (rCheckText_, GUIManager.GetText ("text_agree_terms"), pCheckText_);
			// Unticking also deletes the saved agreement, because checkChecked runs on every
			// toggle.
			if (Button (rCheckTouch_, string.Empty, GUIStyle.none,bIsPopupOn_)) {
				bTermsChecked_ = !bTermsChecked_;
				checkChecked ();
			}
		}

		// The OK button is dimmed to half alpha while unticked but stays clickable; a click then
		// does nothing. The saved color is restored afterwards so the dimming does not leak.
		Color c = GUI.color;
		if (bNeedCheck_ && !bTermsChecked_) {
			GUI.color *= new Color (1, 1, 1, 0.5f);
		}
		if (CommonButton (rButton_, GUIManager.GetText ("OK"), Btn.eA01,bIsPopupOn_)) {
			if(bNeedCheck_ && bTermsChecked_){
				LoadingManager.shared.setState(LoadingState.eLocalLogin);
				SFXManager.shared.play(SFXKey.eMenuOK);
				hide ();
			}else if(!bNeedCheck_){
				SFXManager.shared.play(SFXKey.eMenuOK);
				hide();
			}
		}
		GUI.color = c;
	}

	void checkChecked()
	{
		if (bTermsChecked_) {
			PlayerPrefs.SetInt ("agreed_terms", 1);
		} else {
			PlayerPrefs.DeleteKey ("agreed_terms");
		}
		// Save flushes the change at once, so DidAgreed reflects it even if the app stops right
		// after.
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// The outline is drawn first so that the text and buttons are drawn over it.
	/// </summary>
	void drawGUI()
	{
		drawOutline();
		drawDesc ();
		drawBottom ();
	}

	public override void draw ()
	{
		base.draw ();
		preProcess(TransitionKind.eAlphaScale);
		drawGUI ();
		postProcess(TransitionKind.eAlphaScale);
	}

	public override void drawNotInteractable ()
	{
		base.drawNotInteractable ();
		preProcess(TransitionKind.eAlphaScale);
		drawGUI ();
		postProcess(TransitionKind.eAlphaScale);
	}

	public override void update (float fTime)
	{
		base.update (fTime);
	}
}
