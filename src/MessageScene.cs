/*
 * Shows a short notice for mail, boast and achievement results. The static iState_ picks which
 * localized text drawUI shows, and sParam1_ fills in the boast texts. The popup hides on a tap on
 * the message, on a tap anywhere else, or once fTime_ reaches 1.2 seconds.
 */
using UnityEngine;


using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Picks the text in MessagePopupScene.drawUI; eMax matches no case there, so no message is drawn
/// for it.
/// </summary>
public enum MessageState
{
    eMailSendSuccess,
    eMailItemGet,
    eMailDelete,
	eBoastRewardGet,
	eBoastNormal,
	eMailGetHook,
	///<summary>업적 보상 받기 성공</summary>
	eAchievementReward,
    eMax,
}

public class MessagePopupScene : UIScene 
{
	public static MessagePopupScene shared;

    /// <summary>
    /// Static, so it is shared by all instances and read on every draw; the timed hide writes eMax
    /// here.
    /// </summary>
    public static MessageState iState_;
	public static string sParam1_;

	private float fTime_;

	private GUIStyle pBG_;

	public override void init(SceneID iID)
	{
		shared = this;
		
		base.init(iID);

        pBG_ = getStyle("mail_msgbg", new RectOffset(10, 10, 10, 10), "Nanum", 28f, Color.white, TextAnchor.MiddleCenter);
        bAllowEscape_ = true;
	}

	public override void release()
	{
		base.release();

		GUIManager.ReleaseGUIStyle(ref pBG_, "messagePopup");
	}

	public override void draw()
	{
		base.draw();

		drawUI();
	}
	public override void drawNotInteractable() 
	{
		base.drawNotInteractable();

		drawUI();
	}

	private void drawUI() 
	{	
		// Every case draws the same 500x50 rectangle, offset -250,-100 from the middle-center
		// anchor, so only the text key differs; the two boast cases pass sParam1_ to GetText.
		switch(iState_)
		{
		case MessageState.eMailSendSuccess:
			if(UIScene.ScalingButton(GUIManager.GetRectAResize(-250f, -100f, 500f, 50f, Anchor.eMC), GUIManager.GetText("msg_sendmail_complete"), pBG_, bIsPopupOn_))
			{
				hide();
			}
			break;
		case MessageState.eMailItemGet:
			if(UIScene.ScalingButton(GUIManager.GetRectAResize(-250f, -100f, 500f, 50f, Anchor.eMC), GUIManager.GetText("msg_itemget_complete"), pBG_, bIsPopupOn_))
			{
				hide();
			}
			break;
		case MessageState.eMailDelete:
			if(UIScene.ScalingButton(GUIManager.GetRectAResize(-250f, -100f, 500f, 50f, Anchor.eMC), GUIManager.GetText("msg_readmail_delete"), pBG_, bIsPopupOn_))
			{
				hide();
			}
			break;
        case MessageState.eBoastRewardGet:
            if (UIScene.ScalingButton(GUIManager.GetRectAResize(-250f, -100f, 500f, 50f, Anchor.eMC), GUIManager.GetText("msg_boast_reward", sParam1_), pBG_, bIsPopupOn_))
            {
                hide();
            }
            break;
        case MessageState.eBoastNormal:
            if (UIScene.ScalingButton(GUIManager.GetRectAResize(-250f, -100f, 500f, 50f, Anchor.eMC), GUIManager.GetText("msg_boast_normal", sParam1_), pBG_, bIsPopupOn_))
            {
                hide();
            }
            break;
        case MessageState.eMailGetHook:
            if (UIScene.ScalingButton(GUIManager.GetRectAResize(-250f, -100f, 500f, 50f, Anchor.eMC), GUIManager.GetText("msg_get_hook"), pBG_, bIsPopupOn_))
            {
                hide();
            }
            break;
		case MessageState.eAchievementReward:
			if(UIScene.ScalingButton(GUIManager.GetRectAResize(-250f, -100f, 500f, 50f, Anchor.eMC), GUIManager.GetText("msg_achievement_rewardget"), pBG_, bIsPopupOn_))
			{
				hide();
			}
			break;
        }

		// An invisible full-screen button, so a tap anywhere also closes the popup.
		if (UIScene.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GUIStyle.none, bIsPopupOn_))
		{
			hide();
		}

        // After 1.2 seconds the popup closes itself; setting eMax stops this branch from running
        // again on later frames.
        if (iState_ != MessageState.eMax && fTime_ >= 1.2f)
        {
            hide();
            iState_ = MessageState.eMax;
        }
	}
	public override void update(float fTime) 
	{
		base.update(fTime);
		// Adds Time.deltaTime rather than the fTime argument.
		fTime_ += Time.deltaTime;
	}
}
