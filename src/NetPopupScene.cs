/*
 * Runs the fish delivery popup as a small state machine over NetScene. From eConfirm, the deliver
 * button moves to eDelivering, which starts a delivery or closes the popup. didDeliveryComplete
 * then keeps delivering, switches to eBonus when the count is full, or closes. Confirming the
 * bonus pays it, resets the count and resumes delivering. A spinning indicator is drawn while
 * delivering.
 */
using UnityEngine;

public enum DeliveryState 
{
	eConfirm = 0,
	eBonus,
	eDelivering,
	eMax,
}

public class NetPopupScene : UIScene 
{
	public static NetPopupScene shared;

	public DeliveryState iState_;

	private Rect rBtn_;

	private GUIStyle pDesc_;

    private Texture2D pIndicator_;
    private Rect rIndicator_;
    private string sConfirm_;
    private string sBonus_;
    private float fTime_;
    private int iAngle_;

	public override void init(SceneID iID)
	{	
		shared = this;

		base.init(iID);

		SFXManager.shared.play(SFXKey.eMenuPopup);
		
		initPopup("img_pop_top", "img_pop_body", "img_pop_bottom", 102f, 330f, 138f, GUIManager.GetText("text_fish_delivery"));
		
		pDesc_ = getFontStyle("Nanum", 30f, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);
		
		pIndicator_ = getTexture("loading_01_1frame");

        // Built once in init; ###,##0 formats 1234567 as 1,234,567 and 0 as 0.
        sConfirm_ = GUIManager.GetText("text_delivery_dialog") + "\n\n" + GUIManager.cGold + NetScene.shared.getDeliveryReward().ToString("###,##0") + " " + GUIManager.GetText("gold") + GUIManager.cEnd;
		
		sBonus_ = GUIManager.GetText("text_congratulation") + "\n" + GUIManager.GetText("text_delivery_bonus_conglatulation") + "\n\n" + GUIManager.cGold + NetScene.shared.getDeliveryBonus(true).ToString("###,##0") + " " + GUIManager.GetText("gold") + GUIManager.cEnd;

        bAllowEscape_ = true;
	}	
	public override void release()
	{
		base.release();

		// net release.
		NetScene.ReloadItems();
	}
	public override void setRects()
	{
		base.setRects();
		
		rBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(49f, -118f, 532f, 94f, Anchor.eUL), rPopupBottomBG_, Anchor.eLL);
		
		rIndicator_ = GUIManager.GetRectAResize(-32f, -32f, 64f, 64f, Anchor.eMC);
	}
	public override void update(float fTime) 
	{
		base.update(fTime);
		
		if(iState_ == DeliveryState.eDelivering)
		{
			fTime_ += Time.deltaTime * 12;
			// The cast applies to fTime_ before the multiply, so the angle moves in 30-degree
			// steps: fTime_ 5.7 gives 5 * 30 = 150.
			iAngle_ = (int)fTime_ * 30;
			
			// Wrapping at 12 keeps the angle between 0 and 330, which gives twelve positions of a
			// full turn.
			if(fTime_ > 12)
			{
				fTime_ -= 12;
			}
		}
	}
	private void drawUI()
	{
		preProcess(TransitionKind.eAlphaScale);

		if(iState_ == DeliveryState.eConfirm)
		{
			drawConfirm();		
		}
		else if(iState_ == DeliveryState.eBonus)
		{
			drawBonus();		
		}
		else if(iState_ == DeliveryState.eDelivering)
		{
			drawDelivering();
		}

		postProcess(TransitionKind.eAlphaScale);
	}
	private void drawConfirm()
	{
		if(drawPopup(true, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			hide();
		}
		
		LabelShadow(rPopupBodyBG_, sConfirm_, pDesc_);

		if(UIScene.CommonButton(rBtn_, GUIManager.GetText("fishdelivery"), Btn.eB01, bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eSellFish);
			setState(DeliveryState.eDelivering);
		}

		// Draws a quest arrow on the deliver button only while quest 2 is current in area kr_01,
		// challenge 0 is done and challenge 1 is not.
		if(QuestManager.shared.isCurrQuest(2) && AreaManager.IsCurrArea("kr_01")) 
		{
			if(QuestManager.shared.didCompleteChallenge(2, 0) && !QuestManager.shared.didCompleteChallenge(2, 1)) 
			{
				QuestManager.shared.drawArrow(rBtn_);
			}
		}
	}
	private void drawBonus()
	{
		// The popup has no exit control here, so the OK button is the only way out of the bonus
		// state.
		drawPopupNoExit(true);
	
		LabelShadow(rPopupBodyBG_, sBonus_, pDesc_);

		if(UIScene.CommonButton(rBtn_, GUIManager.GetText("text_ok"), Btn.eB01, bIsPopupOn_))
		{
			getBonus();
		}	
	}
	public void getBonus() 
	{
		SFXManager.shared.play(SFXKey.eMenuOK);
		
		// Pays the bonus, clears the delivery count, then resumes delivering through setState.
		PlayerManager.shared.updateGold(NetScene.shared.getDeliveryBonus(false), "delivery", true, true);

		NetScene.shared.resetDeliveryCount();

		setState(DeliveryState.eDelivering);
	}
	private void drawDelivering()
	{
		// Saves the matrix and restores it afterwards, so the rotation affects only the indicator.
		Matrix4x4 pMatrix = GUI.matrix;
		
		GUIUtility.RotateAroundPivot((float)iAngle_, rIndicator_.center);
		
		GUI.DrawTexture(rIndicator_, pIndicator_);
		
		GUI.matrix = pMatrix;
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
	private void setState(DeliveryState iState)
	{
		iState_ = iState;
		
		Log.Print(iState_);

		switch(iState_)
		{
		case DeliveryState.eConfirm:
			break;
		case DeliveryState.eBonus:
			break;
		case DeliveryState.eDelivering:
			// Entering eDelivering starts a delivery if NetScene allows one and otherwise closes
			// the popup; eConfirm and eBonus only record the state.
			if(NetScene.shared.canDelivery())
			{
				NetScene.shared.deliverySelectedFishes();
			}
			else
			{
				hide();
			}
			break;
		}
	}

	public void didDeliveryComplete()
	{
		// A full count takes priority and shows the bonus; otherwise the next delivery starts
		// while one is possible.
		if(NetScene.shared.isDeliveryCountFull())
		{
			setState(DeliveryState.eBonus);
		}
		else if(NetScene.shared.canDelivery()) 
		{
			NetScene.shared.deliverySelectedFishes();
		}
		else 
		{
			hide();
		}
	}
}
