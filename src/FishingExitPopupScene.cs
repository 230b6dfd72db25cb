/*
 * Exit menu popup opened from fishing, laid out as a 2 by 3 grid of icon buttons: vending, mail,
 * competition, ranking, settings and exit. Each active button hides this menu and then either
 * loads another scene or, for settings, adds a popup over the current one. The exit button instead
 * hides the fishing scene and queues the exit loading popup. The competition slot is drawn dimmed
 * with no button, and the mail slot carries a badge with the count of new mail.
 */
using UnityEngine;

public class FishingExitPopupScene : UIScene
{
	public static FishingExitPopupScene shared;

	GUIStyle pBtnBG_;
	GUIStyle pExitBG_;
	Texture2D pVending_;
	Texture2D pMail_;
	Texture2D pCompetition_;
	Texture2D pRanking_;
	Texture2D pSetting_;
	Texture2D pExit_;
	Rect rVending_;
	Rect rMail_;
	Rect rCompetition_;
	Rect rRanking_;
	Rect rSetting_;
	Rect rExit_;
	Rect rCount_;

	GUIStyle pCount_;

	public override void init( SceneID iID )
	{
		shared = this;
		base.init( iID );

		SFXManager.shared.play( SFXKey.eMenuPopup );

		initPopup( "img_pop_top2", "img_pop_body3", "img_pop_bottom2", 102, 355, 30, GUIManager.GetText( "text_exit_menu" ), 0 );

		pBtnBG_ = getTexStyle( "pop_btn_nm_bg", new RectOffset( 10, 10, 0, 0 ) );
		pExitBG_ = getTexStyle( "pop_btn_back_bg", new RectOffset( 10, 10, 0, 0 ) );
		pVending_ = getTexture( "icon_choose" );
		pMail_ = getTexture( "icon_mailbox" );
		pCompetition_ = getTexture( "icon_competition" );
		pRanking_ = getTexture( "icon_rank" );
		pSetting_ = getTexture( "icon_setting" );
		pExit_ = getTexture( "icon_exit" );

		pCount_ = getStyle( "img_alert_pop", "Nanum", 20, Color.white, TextAnchor.MiddleCenter );
	}

	public override void release()
	{
		base.release();
	}

	public override void setRects()
	{
		base.setRects();

		// Three 170-unit columns sit around the body's center at -266, -85 and 96, which leaves an
		// 11-unit gap between columns; the second row reuses them shifted down 181 units, keeping
		// the same 11-unit gap between rows.
		rVending_ = Ex.MoveRect( GUIManager.GetRectAResize( -266, 10, 170, 170, Anchor.eUL ), rPopupBodyBG_, Anchor.eUC );
		rMail_ = Ex.MoveRect( GUIManager.GetRectAResize( -85, 10, 170, 170, Anchor.eUL ), rPopupBodyBG_, Anchor.eUC );
		rCompetition_ = Ex.MoveRect( GUIManager.GetRectAResize( 96, 10, 170, 170, Anchor.eUL ), rPopupBodyBG_, Anchor.eUC );

		rRanking_ = rVending_;
		rSetting_ = rMail_;
		rExit_ = rCompetition_;

		rRanking_.y += GUIManager.GetY( 181, Anchor.eUL );
		rSetting_.y += GUIManager.GetY( 181, Anchor.eUL );
		rExit_.y += GUIManager.GetY( 181, Anchor.eUL );

		rCount_ = GUIManager.GetRectAResize( -65, 27, 35, 34, Anchor.eUL );
	}

	public override void draw()
	{
		base.draw();

		preProcess( TransitionKind.eAlphaScale );

		drawUI();

		postProcess( TransitionKind.eAlphaScale );
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable();

		preProcess( TransitionKind.eAlphaScale );

		drawUI();

		postProcess( TransitionKind.eAlphaScale );
	}

	void drawUI()
	{
		// Escape closes the menu the same way the close control does, once the menu has opened
		// (not on the press that opened it) and no popup is over it.
		if ( drawPopup( false, bIsPopupOn_ ) || ( !bIsPopupOn_ && bDidCompleteInit_ && Input.GetKeyDown( KeyCode.Escape ) ) )
		{
			SFXManager.shared.play( SFXKey.eMenuOK );
			hide();
		}

		drawButton( rVending_, pBtnBG_, pVending_, SceneID.eVending, false );
		drawButton( rMail_, pBtnBG_, pMail_, SceneID.eMail, false );
		DrawBadge( Ex.MoveRect( rCount_, rMail_, Anchor.eUR ), pCount_, MailManager.shared.iNewMail_, GUIManager.GetFontSize( 22 ) );
		
		// Competition is only drawn, not clickable; the GUI tint is multiplied by the disabled
		// color and then restored so that later controls are not darkened.
		Color oColor = GUI.color;
		GUI.color *= GUIManager.cDarkDisabledBtn_;
		GUI.Box( rCompetition_, string.Empty, pBtnBG_ );
		GUI.DrawTexture( rCompetition_, pCompetition_ );
		GUI.color = oColor;

		drawButton( rRanking_, pBtnBG_, pRanking_, SceneID.eRanking, false );
		drawButton( rSetting_, pBtnBG_, pSetting_, SceneID.eOption, true );

		// Exit hides the fishing scene and this menu before queuing the loading screen, which then
		// carries out the return to the lobby.
		if ( ScalingButton( rExit_, string.Empty, pExitBG_, bIsPopupOn_ ) )
		{
			SFXManager.shared.play( SFXKey.eMenuOK );
			FishingScene.shared.hide();
			hide();
			SceneManager.shared.addPopupOnMainThread( SceneID.eFishingExitLoading );
		}
		GUI.DrawTexture( rExit_, pExit_ );

		// While quest 14 is current, an arrow points at the exit button unless the current area's
		// ID is 2.
		if ( QuestManager.shared.isCurrQuest( 14 ) && AreaManager.pCurrArea_.iAreaID_ != 2 )
		{
			QuestManager.shared.drawArrow( rExit_ );
		}
	}

	void drawButton( Rect rRect, GUIStyle pBtnBG, Texture2D pBtnTex, SceneID iSceneID, bool bIsPopup )
	{
		// The icon is drawn after the button whether or not it was clicked, so it always sits on
		// top of the background.
		if ( ScalingButton( rRect, string.Empty, pBtnBG, bIsPopupOn_ ) )
		{
			hide();
			SFXManager.shared.play( SFXKey.eMenuOK );

			// Only settings passes bIsPopup as true and opens as a popup; the other buttons
			// replace the current scene.
			if ( bIsPopup )
			{
				SceneManager.shared.addPopupOnMainThread( iSceneID );
			}
			else if ( iSceneID == SceneID.eRanking )
			{
				SceneManager.shared.loadSceneOnMainThread( iSceneID );
			}
			else
			{
				SceneManager.shared.loadSceneOnMainThread( iSceneID );
			}
		}
		GUI.DrawTexture( rRect, pBtnTex );
	}
}
