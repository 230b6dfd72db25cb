/*
 * Turns a horizontal swipe inside a screen rectangle into page-change events plus a temporary
 * offset that eases back to zero. pageScroll tracks the touch and sets fMoveX_ during a drag. On
 * release, a swipe past 70 scaled units raises OnPrevPage or OnNextPage and pushes fAllPosition_
 * by fOffset_, which update then decays by fSpd_ on each call. preProcess and postProcess bracket
 * the caller's drawing: they dim GUI.color by the displacement, open and close a GUI group on the
 * scroll rect, and restore the color.
 */
using UnityEngine;

public class PageScroll
{
	public GUIStyle		pScrollRect_;
	public Rect			rScrollRect_;
	public Rect			rRestrictedRect_;

	public float		fOffset_					= 50.0f;
	public float		fSpd_						= 10.5f;

	bool				bTouched_					= false;
	public float		fAllPosition_				= 0.0f;
	public float		fTouchStartX_				= 0.0f; 
	public float		fTouchEndX_ 				= 0.0f; 

	public float		fOriginX_					= 0.0f;
	public float		fMoveX_						= 0.0f;

	public delegate void Next();
	public delegate void Previous();
	public delegate void RefreshRect();

	public event Next 			OnNextPage;
	public event Previous		OnPrevPage;
	public event RefreshRect	OnRefreshRect;

	Color			cBack;
	float			fColor;

	public PageScroll(Rect rScrollRect)
	{
		rScrollRect_		= rScrollRect;
		rRestrictedRect_	= new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		fOriginX_			= 0.0f;
	}

	public PageScroll(Rect rScrollRect, Rect rRestrictRect)
	{
		rScrollRect_		= rScrollRect;
		rRestrictedRect_	= rRestrictRect;
		fOriginX_			= 0.0f;
	}

	public void init(float fOffset, float fSpd)
	{
		fOffset_		= fOffset;
		fSpd_			= fSpd;
	}

	public void update(bool bIsPopupOn)
	{
		if(!bIsPopupOn)
		{
			pageScroll();
		}

		// Moves fAllPosition_ toward zero by the scaled speed and snaps it to 0 once it is within
		// one step; with a scaled speed of 10.5, a position of 30 becomes 19.5 on one call and 0
		// on the next, because 9 is below 10.5.
		if(fAllPosition_ > 0)
		{
			fAllPosition_ -= GUIManager.GetX(fSpd_, Anchor.eUL);
			if(fAllPosition_ < GUIManager.GetX(fSpd_, Anchor.eUL))
			{
				fAllPosition_ = 0.0f;
			}
			OnRefreshRect();
		}
		else if(fAllPosition_ < 0)
		{
			fAllPosition_ += GUIManager.GetX(fSpd_, Anchor.eUL);
			if(fAllPosition_ > GUIManager.GetX(-fSpd_, Anchor.eUL))
			{
				fAllPosition_ = 0.0f;
			}
			OnRefreshRect();
		}

	}

	public void pageScroll()
	{
		if(InputManager.GetTouchCount() > 0 && InputManager.GetTouchPhase(0) == TouchPhase.Began)
		{
			if(rScrollRect_.Contains(InputManager.GetTouchScreenPosition(0)) && !rRestrictedRect_.Contains(InputManager.GetTouchScreenPosition(0)))
			{
				bTouched_ 			= true;
				fTouchStartX_		= InputManager.GetTouchScreenPosition(0).x;
				fAllPosition_		= 0.0f;
				OnRefreshRect();
			}
		}

		if(bTouched_)
		{
			if(InputManager.GetTouchPhase(0) == TouchPhase.Ended)
			{
				fTouchEndX_			= InputManager.GetTouchScreenPosition(0).x;
				fMoveX_				= fOriginX_;

				// Start minus end is negative for a rightward swipe, which goes to the previous
				// page; the positive offset then shifts the content right before it eases back.
				if(fTouchStartX_ - fTouchEndX_ < -GUIManager.GetX(70.0f, Anchor.eUL))
				{
					OnPrevPage();
					fAllPosition_	+= GUIManager.GetX(fOffset_, Anchor.eUL);
				}
				else if(fTouchStartX_ - fTouchEndX_ > GUIManager.GetX(70.0f, Anchor.eUL))
				{
					OnNextPage();
					fAllPosition_	-= GUIManager.GetX(fOffset_, Anchor.eUL);
				}

				bTouched_		= false;
				OnRefreshRect();
			}

			else if(InputManager.GetTouchPhase(0) == TouchPhase.Moved || InputManager.GetTouchPhase(0) == TouchPhase.Stationary)
			{
				float fTouchPosX		= InputManager.GetTouchScreenPosition(0).x;
				float fMove				= fTouchStartX_ - fTouchPosX;
				fMove					= Mathf.Clamp(fMove, GUIManager.GetX(-fOffset_, Anchor.eUL), GUIManager.GetX(fOffset_, Anchor.eUL));
				// The drag is clamped to plus or minus fOffset_, and drags shorter than 20 leave
				// fMoveX_ unchanged, so small jitter does not shift the content.
				if(Mathf.Abs(fMove) >= 20.0f )
				{
					fMoveX_				= fOriginX_ - fMove;
				}
				OnRefreshRect();
			}
		}
	}

	public void preProcess()
	{
		cBack				= GUI.color;
		fColor				= 0.0f;

		if(fMoveX_ == 0)
		{
			// Brightness starts at 1.3, drops by the fraction of fOffset_ displaced, and is
			// floored at 0.7; with fOffset_ 50 and a displacement of 25, the result is 1.3 - 0.5 =
			// 0.8.
			fColor = Mathf.Max(0.7f, 1.3f - Mathf.Abs(fAllPosition_) / fOffset_);
		}
		else
		{
			fColor = Mathf.Max(0.7f, 1.3f - Mathf.Abs(fMoveX_) / fOffset_);
		}
		GUI.color			*= new Color(fColor, fColor, fColor, fColor);
		GUI.BeginGroup(rScrollRect_);
	}

	public void postProcess()
	{
		GUI.EndGroup();
		GUI.color			= cBack;
	}

}
