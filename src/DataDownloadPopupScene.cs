/*
 * Asks whether to download data updates, then shows a progress bar, then a completion prompt,
 * choosing the screen from bDownloading_ and bComplete_. Pressing yes starts the download, and
 * each update then polls DataManager while downloading. Progress arrives through the static
 * SetDownloadLoadingProgress into fGauge_, and the displayed fCurrGauge_ eases toward it. Once the
 * displayed gauge reaches 0.99 the popup switches to the completion screen, whose button starts
 * fishing in the lobby and hides the popup.
 */
using UnityEngine;

public class DataDownloadPopupScene : UIScene 
{
	public static DataDownloadPopupScene	shared = null;

	Texture2D	pPopupBG_;

	GUIStyle pDesc_ 		= null;
	string sDesc_			= string.Empty;
	Rect rComplete_			= new Rect();
	Rect rOK_				= new Rect();
	Rect rNO_				= new Rect();

	bool bDownloading_		= false;
	bool bComplete_			= false;

	/// <summary>
	/// fGauge_ is the target, capped at 1; fCurrGauge_ is the drawn value that eases toward it in
	/// update.
	/// </summary>
	float fGauge_			= 0.0f;
	float fCurrGauge_		= 0.0f;

	GUIStyle pGaugeBG_		= null;
	GUIStyle pGauge_		= null;
	
	Rect rGaugeBG_			= new Rect();
	Rect rGauge_			= new Rect();


	public override void init(SceneID iID)
	{
		shared = this;

		base.init(iID);

		SFXManager.shared.play( SFXKey.eMenuPopup );

		initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102f, 330, 138, GUIManager.GetText("text_notice"));

		pDesc_ = getFontStyle("Nanum", 24, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter, true);
		pDesc_.wordWrap = true;

		sDesc_ = GUIManager.GetText("text_download_notice");


		/* gaugebar */
		pGaugeBG_ = getTexStyle("img_ingame_loadingbar_bg", new RectOffset(10,10,0,0));

		pGauge_ = getTexStyle("img_ingame_loadingbar_gage", new RectOffset(10,10,0,0));
		
		

		/* gauge */
		fGauge_ = 0.0f;
		
		fCurrGauge_ = 0.0f;
		
	
	}

	public override void release()
	{
		base.release();

	}
	
	public override void setRects()
	{
		base.setRects();

		rComplete_				= GUIManager.GetRectAResize(-266, -118, 532, 94, Anchor.eUL).MoveRect(rPopupBottomBG_, Anchor.eLC);
		// Yes and no sit side by side at 262 wide each; the completion button uses the full
		// 532-unit width.
		rOK_					= GUIManager.GetRectAResize(49, -118, 262, 94, Anchor.eUL).MoveRect(rPopupBottomBG_, Anchor.eLL);
		rNO_					= GUIManager.GetRectAResize(4, -118, 262, 94, Anchor.eUL).MoveRect(rPopupBottomBG_, Anchor.eLC);

		rGaugeBG_				= GUIManager.GetRectAResize(-250, -91, 500, 40, Anchor.eUL).MoveRect(rPopupBottomBG_, Anchor.eLC);
		
		rGauge_					= GUIManager.GetRectAResize(-249, -90, 498, 38, Anchor.eUL).MoveRect(rPopupBottomBG_, Anchor.eLC);


	}

	void drawUI()
	{
		drawPopupNoExit(true);

		LabelShadow(rPopupBodyBG_, sDesc_, pDesc_);	

		if(CommonButton(rOK_, GUIManager.GetText("text_yes"), Btn.eA01, bIsPopupOn_))
		{
			DataManager.shared.startDownloadUpdates();

			bDownloading_ = true;
		}

		if(CommonButton(rNO_,GUIManager.GetText("text_no"), Btn.eA03,bIsPopupOn_))
		{	
			hide();
		}
	}

	void drawDownloadingUI()
	{
		drawPopupNoExit(true);
		
		LabelShadow(rPopupBodyBG_, LoadingManager.shared.sLoadingText_, pDesc_);	
	
		GUI.Box(rGaugeBG_, string.Empty, pGaugeBG_);
		
		Rect rTempRect = rGauge_;


		// The 20-unit floor matches the gauge style's 10 + 10 border, so the bar's end caps still
		// fit at zero progress.
		rTempRect.width = Mathf.Max( rTempRect.width * fCurrGauge_, 20 );

		GUI.Box(rTempRect, string.Empty, pGauge_);
	}

	void drawCompleteUI()
	{
		drawPopupNoExit(true);

		LabelShadow(rPopupBodyBG_, GUIManager.GetText("download_complete"), pDesc_);	
		
		if(CommonButton(rComplete_, GUIManager.GetText("text_yes"), Btn.eA01, bIsPopupOn_))
		{
			LobbyScene.shared.goFishing();
			
			hide();
		}
	}

	public override void draw()
	{
		base.draw();

		preProcess(TransitionKind.eAlphaScale);

		if (bDownloading_)
		{
			drawDownloadingUI();
		}		
		else if (bComplete_)
		{
			drawCompleteUI();
		}
		else
		{
			drawUI();
		}

		postProcess(TransitionKind.eAlphaScale);
	}

	public override void drawNotInteractable ()
	{
		base.drawNotInteractable ();

		preProcess(TransitionKind.eAlphaScale);
		
		if (bDownloading_)
		{
			drawDownloadingUI();
		}		
		else if (bComplete_)
		{
			drawCompleteUI();
		}
		else
		{
			drawUI();
		}

		postProcess(TransitionKind.eAlphaScale);
	}
	
	void setDownlaodLoadingProgress(float fProgress)
	{
		// A progress of exactly zero empties the drawn gauge at once, so a new download starts
		// from empty instead of easing down.
		if (fProgress == 0.0f)
			fCurrGauge_ = 0.0f;

		fGauge_ = Mathf.Min(1.0f, fProgress);
	}

	public override void update (float fTime)
	{
		base.update (fTime);

		// Each frame closes a share of the gap equal to fTime * 5; at 60 frames per second that is
		// about 8 percent of what remains.
		fCurrGauge_ += (fGauge_ - fCurrGauge_) * fTime * 5.0f;


		if (!bComplete_ && bDownloading_)
		{
			DataManager.shared.checkDownloadUpdates();	
		}
		

		// Completion follows the drawn gauge, not the download call, so the bar visibly fills
		// before the screen changes.
		if (!bComplete_ && fCurrGauge_ >= 0.99f )
		{
			bDownloading_ = false;

			bComplete_ = true;
		}
	}

	public static void SetDownloadLoadingProgress(float fProgress)
	{
		// Does nothing when no popup instance has been created.
		if (shared != null)
		{
			shared.setDownlaodLoadingProgress(fProgress);
		}
	}

}
