/*
 * Wraps one GUI scroll region that callers drive with begin, update and end, keeping the scroll
 * offset vPos_ and velocity vAccel_ between calls. begin sets the content size and, based on
 * iType_, chooses UIScene's plain or "2" scroll routines; update and end then pass the same
 * rectangles and offsets to the matching routine. getScreenRect applies the region's rectangle and
 * the current scroll offset to an item rectangle.
 */
using UnityEngine;


[System.Serializable]
public class ScrollView
{
	public 	string	sID_;
	public	Rect	rRect_;
	public	Rect	rArea_;
	
	public	GUISkin			pSkin_;
	
	public ScrollViewType	iType_;
	public 	Vector2		vPos_	= Vector2.zero;	
	public 	Vector2		vAccel_	= Vector2.zero;
	
	public	bool		bIsPopupOn_;
	public	ScrollView(string sID, Rect rScrollRect, Rect rScrollArea, GUISkin pSkin, ScrollViewType iType)
	{
		sID_		= sID;
		rRect_		= rScrollRect;
		rArea_		= rScrollArea;
		pSkin_		= pSkin;
		iType_		= iType;
		bIsPopupOn_	= false;
		
	}
	
	/// <summary>
	/// fSize sets only the scrolling axis: height for eVerticalAdv and eVertical, width for every
	/// other type, since any type not matched falls into the last branch.
	/// </summary>
	public void	begin(float fSize, bool bIsPopupOn)
	{
		GUI.skin		= pSkin_;
		// Stored so that update, which takes no flag, uses the value given to the latest begin.
		bIsPopupOn_		= bIsPopupOn;
		
		if(iType_ == ScrollViewType.eVerticalAdv)
		{
			rArea_.height	= fSize;
			UIScene.BeginScrollView2(rRect_, ref vPos_, rArea_, bIsPopupOn_);
		}
		else if(iType_ == ScrollViewType.eHorizontalAdv)
		{
			rArea_.width	= fSize;
			UIScene.BeginScrollView2(rRect_, ref vPos_, rArea_, bIsPopupOn_);
		}
		else if(iType_ == ScrollViewType.eVertical)
		{
			rArea_.height	= fSize;
			UIScene.BeginScrollView(rRect_, ref vPos_, rArea_, bIsPopupOn_);
		}
		else
		{
			rArea_.width	= fSize;
			UIScene.BeginScrollView(rRect_, ref vPos_, rArea_, bIsPopupOn_);
		}
	}
	
	public void	begin(Vector2 vSize, bool bIsPopupOn)
	{
		GUI.skin		= pSkin_;
		bIsPopupOn_		= bIsPopupOn;
		
		// Both dimensions are replaced here, unlike the float overload, which keeps the other axis
		// as it was.
		rArea_.width	= vSize.x;
		rArea_.height	= vSize.y;
		
		if(iType_ == ScrollViewType.eVerticalAdv || iType_ == ScrollViewType.eHorizontalAdv)
		{
			UIScene.BeginScrollView2(rRect_, ref vPos_, rArea_, bIsPopupOn_);
		}
		else
		{
			UIScene.BeginScrollView(rRect_, ref vPos_, rArea_, bIsPopupOn_);
		}
	}
	
	/// <summary>
	/// Relies on rArea_ as sized by the last begin, so calling it before any begin uses the size
	/// passed to the constructor.
	/// </summary>
	public	void	update(float fTime)
	{
		if(iType_ == ScrollViewType.eVerticalAdv)
		{
			UIScene.UpdateScroll2Vertical(rRect_, rArea_, ref vPos_, ref vAccel_, bIsPopupOn_);
		}
		else if(iType_ == ScrollViewType.eHorizontalAdv)
		{
			UIScene.UpdateScroll2Horizontal(rRect_, rArea_, ref vPos_, ref vAccel_, bIsPopupOn_);
		}
		else
		{
			UIScene.UpdateScroll(rRect_, ref vPos_, ref vAccel_, bIsPopupOn_);
		}
	}
	
	/// <summary>
	/// For the plain types, end takes no rectangles, while the "2" types pass rRect_, rArea_ and
	/// vPos_ so the matching UIScene routine can use them.
	/// </summary>
	public void end()
	{
		if(iType_ == ScrollViewType.eVerticalAdv)
		{
			UIScene.EndScrollView2Vertical(rRect_, rArea_, vPos_);
		}
		else if(iType_ == ScrollViewType.eHorizontalAdv)
		{
			UIScene.EndScrollView2Horizontal(rRect_, rArea_, vPos_);
		}
		else
		{
			UIScene.EndScrollView();
		}
	}
	
	public Rect getScreenRect(Rect rRect)
	{
		return Ex.MoveRect(Ex.MoveRect(rRect, rRect_), -vPos_);
	}
}
