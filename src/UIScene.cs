/*
 * Provides the base for immediate-mode GUI scenes and popups, along with static drawing helpers
 * that any scene can call. init stores the scene ID, starts the show transition and lays out
 * rects. Each frame, update advances every registered scroll view and moves fAlpha_ (and fScale_
 * for popups) toward its target; once a hide fade reaches zero it hands the scene to SceneManager
 * for removal. draw clears bIsPopupOn_ and drawNotInteractable sets it, and scenes pass that flag
 * into the button and scroll helpers so they only draw and ignore touches. Textures and styles
 * made through the instance get* helpers are recorded against the scene ID and freed together in
 * release.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/******************
	Name         :  UIScene.cs
	Description  :  UIScene은 GUI씬을 구현하기 위한 베이스 클래스입니다.
*******************/

[System.Serializable]
public class UIScene : MonoBehaviour
{
	// 카메라로 관리하는 느낌보다는 직접 다 그리는 형태가 된다.

	// 씬 정보
	public SceneID iID_;				// 씬의 ID
	/// <summary>
	/// String form of iID_, set in init. The instance texture, style, font and release helpers pass
	/// it to GUIManager as the owner key, so they are meant to run after init has set it.
	/// </summary>
	private string sID_;				// 씬의 ID 문자열
	
	// 팝업 정보
	public bool bIsPopup_;				// 팝업씬인가?
	/// <summary>
	/// draw resets this to false every frame and drawNotInteractable sets it to true. Helpers that
	/// receive it draw their parts as plain boxes and return false instead of reacting to touches.
	/// </summary>
	public bool bIsPopupOn_;			// 씬 상에 팝업이 올라가있는가?
	
	// 전환 정보
	public float fTransitionSpeed_ = 5f;
	/// <summary>
	/// With fTransitionSpeed_ at 5, a transition covers the 0-to-1 alpha range in 0.2 seconds of
	/// the time passed to update.
	/// </summary>
	public TransitionKind iTransitionKind_ = TransitionKind.eAlphaScale;
	/// <summary>
	/// Saved by preTransform and put back by postTransform. A second preTransform without a
	/// postTransform in between overwrites the first saved matrix.
	/// </summary>
	private Matrix4x4 pBackup_;			// 트랜스폼 백업용(스케일링용)
	/// <summary>
	/// Saved by preTransparency and put back by postTransparency, in the same paired way as the
	/// matrix backup.
	/// </summary>
	private Color cBackup_;				// 컬러 백업용(투명도용)
	
	// 씬 컨트롤
	public bool bNeedToRelease_;		// 씬을 제거해야할 시점인가?
	/// <summary>
	/// update calls pressEscapeProcess only when both this flag and bDidCompleteInit_ are true.
	/// </summary>
	public bool bAllowEscape_;			// 씬 전환 또는 제거가 가능한 상태인가?
	/// <summary>
	/// Set to true by update once the show transition finishes; nothing in this class sets it back
	/// to false.
	/// </summary>
	public bool bDidCompleteInit_;		// 씬의 초기화(전환)가 완료되었는가?
	
	// UI 가비지
	private List<GarbageData> pL1 = new List<GarbageData>();
	
	// GUI 버튼 팩
	private static GUIStyle[] pCommonBtn_;
	/// <summary>
	/// Indexed by (int)Btn, in parallel with pCommonBtn_ and cCommonShadow_. All three arrays hold
	/// 15 entries and are filled by LoadCommonUI.
	/// </summary>
	private static GUIStyle[] pCommonFont_;
	/// <summary>
	/// Shadow colour for each common button index, passed to LabelShadow by the CommonButton
	/// helpers.
	/// </summary>
	private static Color[] cCommonShadow_;
	
	// GUI 재질
	private static Material mRoundedRect_;
	
	// GUI 팝업 파츠
	protected GUIStyle pPopupTopBG_;
	/// <summary>
	/// The title style is created only when a non-empty title is given, so it can stay null while
	/// sPopupTitle_ is empty.
	/// </summary>
	protected GUIStyle pPopupTitle_;
	protected GUIStyle pPopupBodyBG_;
	protected GUIStyle pPopupBottomBG_;
	protected GUIStyle pPopupBodyBottomLine_;
	/// <summary>
	/// Drawn through ScalingButton by drawPopup, which makes it the tappable close control.
	/// </summary>
	protected GUIStyle pPopupClose_;
	
	// GUI 팝업 높이
	protected Vector3 vHeights_;

	// GUI 팝업 렉트들
	protected Rect rPopupTopBG_;			// 팝업창 상단이미지
	protected Rect rPopupTitle_;			// 타이틀
	/// <summary>
	/// Added to the title's base x of 50 before the rect is resized, so it shifts the title
	/// sideways inside the top image.
	/// </summary>
	protected float fPopupTopTitleOffset_;	// 타이틀 가로 오프셋
	protected Rect rPopupBodyBG_;			// 팝업창 몸체이미지
	protected Rect rPopupBottomBG_;			// 팝업창 하단이미지
	protected Rect rPopupBodyBottomLine_;	// 팝업창 몸체하단 라인이미지
	protected Rect rPopupClose_;			// 팝업창 닫기버튼
	
	// 팝업 타이틀 텍스트
	protected string sPopupTitle_;
	
	// 그 외 실시간 렉트들은 각 Scene 에서 관리할 것
	private static Dictionary<string, string[]> pMultiLineStrings_ = new Dictionary<string, string[]>();	// LabelMultiLine을 줄로 나누는 연산은 퍼포먼스가 무거워서 리스트를 재활용한다.
	
	// 텍스처/스타일 가비지
	public List<Texture2D> pTextures_ = new List<Texture2D>();
	/// <summary>
	/// Every style created by getTexStyle, getFontStyle and getStyle is appended here. release
	/// hands each one to GUIManager.ReleaseGUIStyle and then empties the list.
	/// </summary>
	public List<GUIStyle> pStyles_ = new List<GUIStyle>();
	private List<GarbageData> pL2 = new List<GarbageData>();				// L2 라인부터 텍스처/스타일 가비지 리스트 등록

	// 전환 변수
	private float fT;
	/// <summary>
	/// Direction of the transition: true fades (and for popups, grows) in; false fades out and
	/// leads to removal.
	/// </summary>
	public bool bShow_ = true;
	public float fAlpha_ = 1f;
	/// <summary>
	/// Animated only when bIsPopup_ is set, between 0.1 and 1. preTransform uses it to scale the
	/// GUI around the screen centre.
	/// </summary>
	public float fScale_ = 1f;
	/// <summary>
	/// Set by hide; this class never clears it.
	/// </summary>
	public bool bIsHiding_;

	// 스크롤 뷰
	public Dictionary<string, ScrollView> pScrollViews_ = new Dictionary<string, ScrollView>();		// 스크롤뷰들은
	/// <summary>
	/// Every scroll view created by addScrollView is added both here and to the dictionary, so each
	/// view can be found by ID and also by iterating this list.
	/// </summary>
	public List<ScrollView> pScrollViewLists_ = new List<ScrollView>();								// 리스트로 관리해서 업데이트한다.
	private List<GarbageData> pL3 = new List<GarbageData>();										// L3 라인부터 스크롤뷰 가비지 리스트 등록
	
	//-----------------------------------------------------------------------------
	// 씬 제어
	//-----------------------------------------------------------------------------
	
	// 초기화
	public virtual void init(SceneID iID)
	{
		iID_ = iID;
		// sID_ must be set before show and setRects, because overridden setRects or initPopup code
		// creates tracked styles through helpers that pass sID_.
		sID_ = iID_.ToString();

		Log.Print("scene loaded : " + iID_.ToString());
		
		// Starts the fade-in from alpha 0, and from scale 0.1 if bIsPopup_ is already true at this
		// point.
		show();
		
		// 가비지 리스트 한번에 초기화
		GarbageData.AllocGarbageList(ref pL1);
		GarbageData.AllocGarbageList(ref pL2);
		GarbageData.AllocGarbageList(ref pL3);
		
		// Virtual, so a subclass layout runs during init once the ID and transition state are in
		// place.
		setRects();
	}
	
	/// <summary>
	/// Builds the shared button styles, matching font styles and shadow colours once for all
	/// scenes. It must run before any CommonButton variant, which indexes these arrays by (int)Btn.
	/// Because the backgrounds come straight from Resources.Load and the fonts are owned by
	/// "uiscene", none of this is freed by a scene's release.
	/// </summary>
	public static void LoadCommonUI()
	{
		pCommonBtn_ = new GUIStyle[15];
		pCommonFont_ = new GUIStyle[15];
		cCommonShadow_ = new Color[15];
		
		// Buttons 0 to 12 use a 9-unit left and right border so their images stretch without
		// distorting the ends; indices 13 and 14 use no border.
		pCommonBtn_[0] = GetStyle("UI/btn/a_01", new RectOffset(9,9,0,0), "Nanum", 40, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter);
		pCommonBtn_[1] = GetStyle("UI/btn/a_02", new RectOffset(9,9,0,0), "Nanum", 40, GUIManager.ColorFromHex("39270e"), TextAnchor.MiddleCenter);
		pCommonBtn_[2] = GetStyle("UI/btn/a_03", new RectOffset(9,9,0,0), "Nanum", 40, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter);
		pCommonBtn_[3] = GetStyle("UI/btn/a_04", new RectOffset(9,9,0,0), "Nanum", 40, GUIManager.ColorFromHex("e2e2e2"), TextAnchor.MiddleCenter);
		pCommonBtn_[4] = GetStyle("UI/btn/b_01", new RectOffset(9,9,0,0), "Nanum", 28, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter);
		pCommonBtn_[5] = GetStyle("UI/btn/b_02", new RectOffset(9,9,0,0), "Nanum", 28, GUIManager.ColorFromHex("39270e"), TextAnchor.MiddleCenter);
		pCommonBtn_[6] = GetStyle("UI/btn/b_03", new RectOffset(9,9,0,0), "Nanum", 28, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter);
		pCommonBtn_[7] = GetStyle("UI/btn/b_04", new RectOffset(9,9,0,0), "Nanum", 28, GUIManager.ColorFromHex("e2e2e2"), TextAnchor.MiddleCenter);
		pCommonBtn_[8] = GetStyle("UI/btn/b_06", new RectOffset(9,9,0,0), "Nanum", 28, GUIManager.ColorFromHex("39270e"), TextAnchor.MiddleCenter);
		pCommonBtn_[9] = GetStyle("UI/btn/b_07", new RectOffset(9,9,0,0), "Nanum", 28, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter);
		pCommonBtn_[10] = GetStyle("UI/btn/c_01", new RectOffset(9,9,0,0), "Nanum", 28, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter);
		pCommonBtn_[11] = GetStyle("UI/btn/c_02", new RectOffset(9,9,0,0), "Nanum", 28, GUIManager.ColorFromHex("39270e"), TextAnchor.MiddleCenter);
		pCommonBtn_[12] = GetStyle("UI/btn/c_03", new RectOffset(9,9,0,0), "Nanum", 28, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter);
		pCommonBtn_[13] = GetStyle("UI/btn/next", new RectOffset(0,0,0,0), "Nanum", 29, GUIManager.ColorFromHex("6e3215"), TextAnchor.MiddleCenter);
		pCommonBtn_[14] = GetStyle("UI/btn/next_g", new RectOffset(0,0,0,0), "Nanum", 29, GUIManager.ColorFromHex("444444"), TextAnchor.MiddleCenter);
		
		// 버튼 텍스트용 폰트 스타일 (버튼 인덱스와 1:1 대응)
		pCommonFont_[0] = GetFont("Font/Nanum", 40, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter);
		pCommonFont_[1] = GetFont("Font/Nanum", 40, GUIManager.ColorFromHex("39270e"), TextAnchor.MiddleCenter);
		// Index 2 is the same GUIStyle object as index 0, and likewise 6 with 4 and 12 with 10.
		// LabelShadow temporarily rewrites textColor on that shared object and restores it before
		// returning.
		pCommonFont_[2] = pCommonFont_[0];
		pCommonFont_[3] = GetFont("Font/Nanum", 40, GUIManager.ColorFromHex("e2e2e2"), TextAnchor.MiddleCenter);
		pCommonFont_[4] = GetFont("Font/Nanum", 28, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter);
		pCommonFont_[5] = GetFont("Font/Nanum", 28, GUIManager.ColorFromHex("39270e"), TextAnchor.MiddleCenter);
		pCommonFont_[6] = pCommonFont_[4];
		pCommonFont_[7] = GetFont("Font/Nanum", 28, GUIManager.ColorFromHex("e2e2e2"), TextAnchor.MiddleCenter);
		pCommonFont_[8] = GetFont("Font/Nanum", 28, GUIManager.ColorFromHex("39270e"), TextAnchor.MiddleCenter);
		pCommonFont_[9] = GetFont("Font/Nanum", 28, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter);
		pCommonFont_[10] = GetFont("Font/Nanum", 28, GUIManager.ColorFromHex("ffffff"), TextAnchor.MiddleCenter);
		// The text size of a font entry can differ from the size given to its button style; index
		// 11 draws 26-point text on a button style made with 28.
		pCommonFont_[11] = GetFont("Font/Nanum", 26, GUIManager.ColorFromHex("39270e"), TextAnchor.MiddleCenter);
		pCommonFont_[12] = pCommonFont_[10];
		pCommonFont_[13] = GetFont("Font/Nanum", 29, GUIManager.ColorFromHex("6e3215"), TextAnchor.MiddleCenter);
		pCommonFont_[14] = GetFont("Font/Nanum", 29, GUIManager.ColorFromHex("444444"), TextAnchor.MiddleCenter);
		
		cCommonShadow_[0] = GUIManager.ColorFromHex("000000");
		cCommonShadow_[1] = GUIManager.ColorFromHex("ffd47c");
		cCommonShadow_[2] = GUIManager.ColorFromHex("000000");
		cCommonShadow_[3] = GUIManager.ColorFromHex("000000");
		cCommonShadow_[4] = GUIManager.ColorFromHex("000000");
		cCommonShadow_[5] = GUIManager.ColorFromHex("ffd47c");
		cCommonShadow_[6] = GUIManager.ColorFromHex("000000");
		cCommonShadow_[7] = GUIManager.ColorFromHex("000000");
		cCommonShadow_[8] = GUIManager.ColorFromHex("a1ff3a");
		cCommonShadow_[9] = GUIManager.ColorFromHex("f34e55");
		cCommonShadow_[10] = GUIManager.ColorFromHex("000000");
		cCommonShadow_[11] = GUIManager.ColorFromHex("ffd47c");
		cCommonShadow_[12] = GUIManager.ColorFromHex("000000");
		cCommonShadow_[13] = GUIManager.ColorFromHex("2d1407");
		cCommonShadow_[14] = GUIManager.ColorFromHex("000000");
		
		// Used only by RoundedTexture as the material passed to Graphics.DrawTexture.
		mRoundedRect_ = (Material)DataManager.GetResource("UI/Material/mRoundedRect", typeof(Material));
	}

	/// <summary>
	/// Both init and initPopup call this. The base version only positions the popup frame parts
	/// from vHeights_.
	/// </summary>
	public virtual void setRects()
	{
		setPopupRects();
	}

	protected void setPopupRects()
	{
		// The three part heights are stacked and centred vertically. With heights 100, 300 and 80
		// the total is 480, so the top image starts 240 units above centre, and the body and
		// bottom follow directly beneath it.
		float fHeight = vHeights_.x + vHeights_.y + vHeights_.z;
		rPopupTopBG_ = GUIManager.GetRectAResize(-315, -fHeight * 0.5f, 630, vHeights_.x, Anchor.eMC);
		// Each part's y is chained from the resized rect above it instead of being resized on its
		// own. This keeps the parts flush with no gaps from rounding in the resize.
		rPopupBodyBG_ = GUIManager.GetRectAResize(-315, 0, 630, vHeights_.y, Anchor.eMC); rPopupBodyBG_.y = rPopupTopBG_.y + rPopupTopBG_.height;
		rPopupBottomBG_ = GUIManager.GetRectAResize(-315, 0, 630, vHeights_.z, Anchor.eMC); rPopupBottomBG_.y = rPopupBodyBG_.y + rPopupBodyBG_.height;
		// The 2-unit line ends exactly where the bottom image begins, so it sits on the lower edge
		// of the body.
		rPopupBodyBottomLine_ = GUIManager.GetRectAResize(-315, 0, 630, 2, Anchor.eMC); rPopupBodyBottomLine_.y = rPopupBottomBG_.y - rPopupBodyBottomLine_.height;
		// An 84-by-84 close button placed relative to the top image's upper-right corner.
		rPopupClose_ = GUIManager.GetRectAResize(-84, 0, 84, 84, Anchor.eUL).MoveRect(rPopupTopBG_, Anchor.eUR);
		// The title sits 46 units up from the lower-left of the top image, shifted right by 50
		// plus the title offset.
		rPopupTitle_ = GUIManager.GetRectAResize(50 + fPopupTopTitleOffset_, -46, 100, 28, Anchor.eUL).MoveRect(rPopupTopBG_, Anchor.eLL);
	}
	/// <summary>
	/// Loads the popup frame styles, then stores the heights and lays out the rects. The heights
	/// must be assigned before setPopupRects runs. Styles come from getTexStyle, so release frees
	/// them with the scene.
	/// </summary>
	protected void initPopup( string sTop, string sBody, string sBottom, float fTop, float fBody, float fBottom, string sTitle = "", float fTitleOffset = 0 )
	{
		// The RectOffsets are nine-slice borders that keep the rounded corners of the frame images
		// intact when they are stretched to each rect.
		pPopupTopBG_ = getTexStyle(sTop, new RectOffset(40, 40, 45, 0));
		pPopupBodyBottomLine_ = getTexStyle("img_line", new RectOffset(40, 40, 0, 0));
		pPopupBottomBG_ = getTexStyle(sBottom, new RectOffset(40, 40, 0, 15));
		pPopupClose_ = getTexStyle("btn_close");

		// With no body texture the body rect still exists but draws nothing, because GUIStyle.none
		// has no background.
		if( string.IsNullOrEmpty( sBody ) )
		{
			pPopupBodyBG_ = GUIStyle.none;
		}
		else
		{
			pPopupBodyBG_ = getTexStyle(sBody, new RectOffset(40, 40, 0, 5));
		}

		// An empty title leaves any earlier title and its style untouched.
		if( !string.IsNullOrEmpty( sTitle ) )
		{
			sPopupTitle_ = sTitle;
			pPopupTitle_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft);
			fPopupTopTitleOffset_ = fTitleOffset;
		}

		vHeights_ = new Vector3( fTop, fBody, fBottom );
		setPopupRects();
		// The base setRects calls setPopupRects again; a subclass override gets the chance to
		// position its own parts against the new frame.
		setRects();
	}
	
	protected void setTitle(string sTitle)
	{
		sPopupTitle_ = sTitle;
		// The title style is created lazily, only the first time a non-empty title arrives.
		// Passing an empty string blanks the title, so drawPopup skips it.
		if( !string.IsNullOrEmpty( sTitle ) && pPopupTitle_ == null )
		{
			pPopupTitle_ = getFontStyle("Nanum", 28, Color.white, TextAnchor.MiddleLeft);
		}
	}
	
	//-----------------------------------------------------------------------------
	// GUI 파츠 그리기
	//-----------------------------------------------------------------------------
	
	public bool drawPopup( bool bBodyBottomLine, bool bIsPopupOn )
	{
		// Draws the frame from top to bottom. The close button comes last so it is painted over
		// the top image. The return value is true only when the close button is tapped while no
		// other popup covers this one.
		GUI.Box(rPopupTopBG_, string.Empty, pPopupTopBG_);
		if( !string.IsNullOrEmpty( sPopupTitle_ ) ) LabelShadow(rPopupTitle_, sPopupTitle_, pPopupTitle_);
		GUI.Box(rPopupBodyBG_, string.Empty, pPopupBodyBG_);
		if( bBodyBottomLine ) drawBodyBottomLine();
		GUI.Box(rPopupBottomBG_, string.Empty, pPopupBottomBG_);
		return ScalingButton(rPopupClose_, string.Empty, pPopupClose_, bIsPopupOn);
	}
	
	public bool isPopupOn()
	{
		return bIsPopupOn_;
	}
	
	// Without arguments: the body line on and this scene's popup flag, as TermsViewPopupScene draws.
	public bool drawPopup()
	{
		return drawPopup(true, bIsPopupOn_);
	}
	
	/// <summary>
	/// Draws the same frame as drawPopup but without the close button, for popups that must be
	/// closed some other way.
	/// </summary>
	public void drawPopupNoExit( bool bBodyBottomLine = true )
	{
		GUI.Box(rPopupTopBG_, string.Empty, pPopupTopBG_);
		if( !string.IsNullOrEmpty( sPopupTitle_ ) ) LabelShadow(rPopupTitle_, sPopupTitle_, pPopupTitle_);
		GUI.Box(rPopupBodyBG_, string.Empty, pPopupBodyBG_);
		if( bBodyBottomLine ) drawBodyBottomLine();
		GUI.Box(rPopupBottomBG_, string.Empty, pPopupBottomBG_);
	}
	
	public void drawBodyBottomLine()
	{
		GUI.Box(rPopupBodyBottomLine_, string.Empty, pPopupBodyBottomLine_);
	}
	
	//-----------------------------------------------------------------------------
	// 스크롤뷰 처리
	//-----------------------------------------------------------------------------
	
	// 스크롤뷰 초기화
	public void resetScroll(string sID)
	{
		// Does nothing when no view has that ID.
		setScrollPos(sID, Vector2.zero);
	}
	
	// 스크롤뷰 위치 강제지정
	public void setScrollPos(string sID, Vector2 vScrollPos)
	{
		if( pScrollViews_.ContainsKey(sID) )
		{
			pScrollViews_[sID].vPos_ = vScrollPos;
			// Clearing the momentum stops a fling in progress from pushing the view away from the
			// forced position.
			pScrollViews_[sID].vAccel_ = Vector2.zero;
		}
	}	
	
	// 스크롤 뷰 하나를 생성 (중복된 UID는 중복되어 추가하지 않는다)
	public ScrollView addScrollView(string sID, Rect rScrollRect, Rect rScrollArea, GUISkin pSkin, ScrollViewType iType)
	{
		// An existing ID returns the stored view unchanged; the new rects, skin and type are
		// ignored. setScrollViewRect changes an existing view's geometry.
		if( !pScrollViews_.ContainsKey(sID) )
		{
			ScrollView pScrollView = new ScrollView(sID, rScrollRect, rScrollArea, pSkin, iType);
			pScrollViews_.Add(sID, pScrollView);
			pScrollViewLists_.Add(pScrollView);
			return pScrollView;
		}		
		return pScrollViews_[sID];
	}
	
	// 스크롤뷰 렉트 변경
	public void setScrollViewRect( string sID, Rect rScrollRect, Rect rScrollArea )
	{
		if( pScrollViews_.ContainsKey(sID) )
		{
			pScrollViews_[sID].rRect_ = rScrollRect;
			pScrollViews_[sID].rArea_ = rScrollArea;
			pScrollViews_[sID].vPos_ = Vector2.zero;
			// Changing the geometry also puts the view back at the top with no momentum.
			pScrollViews_[sID].vAccel_ = Vector2.zero;
		}
	}
	
	// 스크롤 뷰 가져오기
	public ScrollView getScroll( string sID )
	{
		if( pScrollViews_.ContainsKey(sID) )
		{
			return pScrollViews_[ sID ];
		}
		// Callers get null for an unknown ID and must check before using the view.
		return null;
	}
	
	// 덩어리를 개별 뷰에 전달
	public void beginScrollView( string sID, float fSize, bool bIsPopupOn )
	{
		// Unknown IDs are skipped without any error, in the same way as endScrollView.
		if( pScrollViews_.ContainsKey(sID) )
		{
			pScrollViews_[sID].begin( fSize, bIsPopupOn );
		}
	}
	
	public void beginScrollView( string sID, float fSize )
	{
		// Uses this scene's own popup flag, as it stood at call time.
		beginScrollView(sID, fSize, bIsPopupOn_);
	}
	
	// 덩어리를 개별 뷰에 전달
	public void beginScrollView( string sID, Vector2 vSize, bool bIsPopupOn )
	{
		if( pScrollViews_.ContainsKey(sID) )
		{
			pScrollViews_[sID].begin( vSize, bIsPopupOn );
		}
	}
	
	// 덩어리를 개별 뷰에 전달
	public void endScrollView( string sID )
	{
		if( pScrollViews_.ContainsKey(sID) )
		{
			pScrollViews_[sID].end();
		}
	}
	
	//-----------------------------------------------------------------------------
	// 텍스처/스타일/폰트
	//-----------------------------------------------------------------------------

	// 공용 버튼스타일 제너레이터
	private static GUIStyle GetStyle(string sTex, RectOffset rBorder, string sFont, float fSize, Color cColor, TextAnchor iAlign)
	{
		// Builds one common button style. The background comes directly from Resources.Load, so it
		// is not tracked in pTextures_. The font is registered under the "uiscene" owner, and the
		// size goes through GUIManager.GetFontSize.
		GUIStyle newStyle = new GUIStyle();
		newStyle.normal.background = (Texture2D)Resources.Load(sTex, typeof(Texture2D));
		newStyle.border = rBorder;
		// In Chinese, every Nanum request is swapped for YouYuan; the same swap appears in each
		// style builder here.
		if( GUIManager.iLanguage_ == Language.eCN && sFont.Contains("Nanum") ) sFont = "YouYuan";
		newStyle.font = GUIManager.GetFont(sFont, "uiscene");
		newStyle.fontSize = GUIManager.GetFontSize(fSize);
		newStyle.normal.textColor = cColor;
		newStyle.alignment = iAlign;
		return newStyle;
	}
	
	// 공용 폰트스타일 제너레이터
	private static GUIStyle GetFont(string sFont, float fSize, Color cColor, TextAnchor iAlign)
	{
		// Same as GetStyle without a background, for the text drawn over common buttons.
		GUIStyle newStyle = new GUIStyle();
		if( GUIManager.iLanguage_ == Language.eCN && sFont.Contains("Nanum") ) sFont = "YouYuan";
		newStyle.font = GUIManager.GetFont(sFont, "uiscene");
		newStyle.fontSize = GUIManager.GetFontSize(fSize);
		newStyle.normal.textColor = cColor;
		newStyle.alignment = iAlign;
		return newStyle;
	}
	
	// 언어 변경시 처리 (각각의 씬에서 오버라이딩 할 것)
	public virtual void onLanguageChanged()
	{
	}
	
	// 텍스처 생성하기 (씬에서 늘 해오던 것을 자동화 하였다)
	public Texture2D getTexture(string sTex)
	{
		// Each call adds an entry, so loading the same name twice leads to two ReleaseTexture
		// calls in release.
		Texture2D pTex = GUIManager.GetTexture(sTex, sID_);
		pTextures_.Add(pTex);
		return pTex;
	}
	
	// 텍스처 스타일 생성하기
	public GUIStyle getTexStyle(string sTex)
	{
		// Only the style is tracked. Its background texture is passed to
		// GUIManager.ReleaseGUIStyle along with the style, not through pTextures_.
		GUIStyle newStyle = new GUIStyle();
		newStyle.normal.background = GUIManager.GetTexture(sTex, sID_);
		pStyles_.Add(newStyle);
		return newStyle;
	}
	
	public GUIStyle getTexStyle(string sTex, RectOffset rBorder)
	{
		GUIStyle newStyle = new GUIStyle();
		newStyle.normal.background = GUIManager.GetTexture(sTex, sID_);
		pStyles_.Add(newStyle);
		// Setting the border after adding the style still affects the tracked entry, because the
		// list holds the same object.
		newStyle.border = rBorder;
		return newStyle;
	}
	
	/// <summary>
	/// Rich text is on by default, so markup such as &lt;color&gt; or &lt;b&gt; in labels drawn
	/// with this style is interpreted.
	/// </summary>
	public GUIStyle getFontStyle(string sFont, float fSize, Color cColor, TextAnchor iAlign = TextAnchor.UpperLeft, bool bRichText = true)
	{
		GUIStyle newStyle = new GUIStyle();
		if( GUIManager.iLanguage_ == Language.eCN && sFont.Contains("Nanum") ) sFont = "YouYuan";
		newStyle.font = GUIManager.GetFont(sFont, sID_);
		newStyle.fontSize = GUIManager.GetFontSize(fSize);
		newStyle.normal.textColor = cColor;
		newStyle.alignment = iAlign;
		pStyles_.Add(newStyle);
		newStyle.richText = bRichText;
		return newStyle;
	}

	// 스타일 생성하기 (씬에서 늘 해오던 것을 자동화 하였다)
	public GUIStyle getStyle(string sTex, string sFont, float fSize, Color cColor, TextAnchor iAlign)
	{
		// Builds a style with both a background and a font, tracked like the others and with rich
		// text turned on.
		GUIStyle newStyle = new GUIStyle();
		if( GUIManager.iLanguage_ == Language.eCN && sFont.Contains("Nanum") ) sFont = "YouYuan";
		newStyle.normal.background = GUIManager.GetTexture(sTex, sID_);
		newStyle.font = GUIManager.GetFont(sFont, sID_);
		newStyle.fontSize = GUIManager.GetFontSize(fSize);
		newStyle.normal.textColor = cColor;
		newStyle.alignment = iAlign;
		pStyles_.Add(newStyle);
		newStyle.richText = true;
		return newStyle;
	}
	public GUIStyle getStyle(string sTex, RectOffset rBorder, string sFont, float fSize, Color cColor, TextAnchor iAlign)
	{
		GUIStyle newStyle = new GUIStyle();
		newStyle.normal.background = GUIManager.GetTexture(sTex, sID_);
		newStyle.border = rBorder;
		if( GUIManager.iLanguage_ == Language.eCN && sFont.Contains("Nanum") ) sFont = "YouYuan";
		newStyle.font = GUIManager.GetFont(sFont, sID_);
		newStyle.fontSize = GUIManager.GetFontSize(fSize);
		newStyle.normal.textColor = cColor;
		newStyle.alignment = iAlign;
		pStyles_.Add(newStyle);
		newStyle.richText = true;
		return newStyle;
	}
	
	//-----------------------------------------------------------------------------
	// 씬 업데이트
	//-----------------------------------------------------------------------------
	
	// 씬 해제하기
	public virtual void release()
	{
		// Each loop copies the item into a local variable because a foreach iteration variable
		// cannot be passed by ref to the GUIManager release calls.
		Texture2D pTex;
		foreach( Texture2D t in pTextures_ )
		{
			pTex = t;
			GUIManager.ReleaseTexture( ref pTex, sID_ );
		}
		pTextures_.Clear();
		
		GUIStyle pStyle;
		foreach( GUIStyle s in pStyles_ )
		{
			pStyle = s;
			GUIManager.ReleaseGUIStyle(ref pStyle, sID_);
		}
		pStyles_.Clear();
		pScrollViews_.Clear();
		// The multi-line cache is static, so releasing any scene empties the cached lines for
		// every scene, and they are recomputed on next use.
		pMultiLineStrings_.Clear();
		
		// The garbage lists are handed to DataManager first and then emptied.
		DataManager.RemoveGarbage( pL1 );
		DataManager.RemoveGarbage( pL2 );
		DataManager.RemoveGarbage( pL3 );
		pL1.Clear();
		pL2.Clear();
		pL3.Clear();
	}
	
	// 하나의 텍스처 제거
	public void releaseResource(ref Texture2D pTex)
	{
		// Only objects this scene created and still tracks are released; anything else is ignored.
		// The ref lets GUIManager change the caller's variable.
		if( pTextures_.Contains( pTex ) )
		{
			pTextures_.Remove( pTex );
			GUIManager.ReleaseTexture( ref pTex, sID_ );
		}
	}
	
	// 하나의 스타일 제거
	public void releaseResource(ref GUIStyle pStyle)
	{
		if( pStyles_.Contains( pStyle ) )
		{
			pStyles_.Remove( pStyle );
			GUIManager.ReleaseGUIStyle( ref pStyle, sID_ );
		}
	}
	
	// 씬 업데이트
	public virtual void update(float fTime)
	{
		// Once removal is pending, neither scroll views nor transitions advance again.
		if( bNeedToRelease_ ) return;
		
		// 스크롤 뷰 업데이트
		foreach( ScrollView pScroll in pScrollViews_.Values )
		{
			pScroll.update(fTime);
		}
		
		// fT advances by Time.deltaTime, whereas the transition below uses the fTime argument.
		fT += Time.deltaTime;
		
		// 전환 처리
		if( bShow_ )
		{
			if( bIsPopup_ )
			{
				// At speed 5 with fTime 0.05, each call adds 0.25. A popup's scale climbs 0.1,
				// 0.35, 0.6, 0.85, then clamps at 1.
				fScale_ = Mathf.Min(1f , fScale_ + fTime * fTransitionSpeed_);
			}
			
			// Mathf.Min clamps to exactly 1, which is what makes the equality checks below able to
			// succeed.
			fAlpha_ = Mathf.Min(1f , fAlpha_ + fTime * fTransitionSpeed_);		
			
			if( bIsPopup_ )
			{
				// Popups count as ready when scale reaches 1; full-screen scenes count as ready
				// when alpha reaches 1.
				if( fScale_ == 1f ) bDidCompleteInit_ = true;
			}
			else
			{
				if( fAlpha_ == 1f ) bDidCompleteInit_ = true;
			}
		}
		else
		{
			if( bIsPopup_ )
			{
				// Scale shrinks no further than 0.1. Removal depends only on alpha, which
				// Mathf.Max stops at exactly 0.
				fScale_ = Mathf.Max(0.1f , fScale_ - fTime * fTransitionSpeed_);
			}
			
			fAlpha_ = Mathf.Max(0f , fAlpha_ - fTime * fTransitionSpeed_);
			
			if( fAlpha_ == 0 )
			{
				// Setting this flag first makes later update and draw calls return early while
				// SceneManager removes the scene.
				bNeedToRelease_ = true;
				if(bIsPopup_)
				{
					SceneManager.shared.removePopup(this);
				}
				else
				{
					SceneManager.shared.removeScene(this);
				}
			}
		}
		
		// 안드로이드 ESC 처리 버튼
		if( bAllowEscape_ && bDidCompleteInit_ ) pressEscapeProcess();
	}
	
	// escape 버튼 처리
	public void pressEscapeProcess()
	{
		// Handles the Escape key, which is the Android back button, and also reacts in the macOS
		// editor. It returns early during the treasure tutorial and until loading is in the
		// game-start state.
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor )
		{
			if( Input.GetKeyDown(KeyCode.Escape) )
			{
				// 튜토리얼중에 안드로이드 핸드폰 뒤로가기 눌렀을 경우 튕기는 경우 해결
				if( PlayerManager.shared.isTreasureTutorial() )		return;
				if( LoadingManager.shared.iState_ != LoadingState.eGameStart )	return;
				
				// === 팝업 === ///////////////////////////////////////////////////////////////
				// 팝업의 버튼들이 그닥 복잡하지 않다면 여기서 적절히 컨트롤
				// 특별한 처리가 필요하다면 원래 그 팝업에 있던 버튼을 활용해 줄 것
				if( bIsPopup_ )
				{
					// 무조건 안나가게...
					if( iID_ == SceneID.eGetRewardPopup )
					{
					}
					// 낚시 메인씬 위의 팝업이 아니면서 팝업 위에 다른 팝업이 없을때만...
					else if( SceneManager.shared.pCurrScene_.iID_ != SceneID.eFishing && LoadingManager.shared.iState_ == LoadingState.eGameStart && !bIsPopupOn_ )
					{
						// 팝업은 뭘 눌러도 닫히게
						hide();
					}
					// Returning here also covers the popup cases that did not hide.
					return;
				}
				
				//==== 씬 ==== /////////////////////////////////////////////////////////////////
				if( LoadingManager.shared.iState_ == LoadingState.eGameStart && iID_ != SceneID.eSelectCharacter )
				{
					// 낚시 메인씬에 것들은 낚시 씬이 전적으로 처리하도록 한다.
					if( SceneManager.shared.pCurrScene_.iID_ == SceneID.eFishing )
					{
						// On the fishing scene the back key only opens the exit popup, in the
						// enter or standby state, and only when no popup is open. In every other
						// fishing state it is ignored.
						if( FishingManager.shared.iState_ == FishingState.eEnter || FishingManager.shared.iState_ == FishingState.eStandby )
						{
							if( !SceneManager.shared.hasAnyPopup() ) SceneManager.shared.addPopupOnMainThread(SceneID.eFishingExitPopup, true);
						}
						else
						{
							return;
						}
					}
					// 도감
					else if( iID_ == SceneID.eFishbook )
					{
						if( !SceneManager.shared.hasAnyPopup() && !SceneManager.shared.hasWarningPopup() ) 
						{
							// The fish book goes back to the most recent main scene, but only when
							// no popup or warning popup is showing.
							SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
						}
					}
					else
					{
						// 타이틀 씬, 로비 씬 이외의 메인씬들
						if( iID_ != SceneID.eLobby && iID_ != SceneID.eTitle )
						{
							if( !SceneManager.shared.hasAnyPopup() && !SceneManager.shared.hasWarningPopup() ) 
							{
								// The vending scene ignores the back key unless its state is
								// eVendingStandby.
								if(iID_ == SceneID.eVending &&
								   VendingScene.iState_ != VendingState.eVendingStandby)
									return; 
								
								// Other main scenes return to the most recent main scene under the
								// same no-popup condition.
								SceneManager.shared.loadScene(SceneManager.shared.iRecentMainScene_);
							}
						}
						else
						{
							if( iID_ != SceneID.eFishing )
							{
								if( iID_ == SceneID.eLobby )
								{
									if( !SceneManager.shared.hasAnyPopup() && !SceneManager.shared.hasWarningPopup() ) 
									{
										// From the lobby the back key goes to the title scene;
										// from the title scene it raises the exit alert.
										SceneManager.shared.loadScene(SceneID.eTitle);
									}
								}
								else
								{
									if( !SceneManager.shared.hasAnyPopup() && !SceneManager.shared.hasWarningPopup() ) 
									{
										Ex.ExitAlert();
									}
								}
							}
						}
					}
				}
			}
		}

	}
	
	// 씬 소멸하기
	public virtual void willRelease()
	{
	}
	
	// 씬 그리기
	public virtual void draw()
	{
		// Cleared at the start of every draw so the popup-above state holds only for frames in
		// which drawNotInteractable is called again.
		bIsPopupOn_ = false;
		
		if( bNeedToRelease_ ) return;
		
		// 팝업은 배경을 가린다
		if( bIsPopup_ )
		{
			// A popup first covers the scene behind it with the full-screen curtain texture.
			drawCurtain();
		}
	}
	
	// 트랜스폼 전환효과(GUI.matrix 변경, 그리고 마지막에 원래대로 복원)
	public virtual void preTransform()
	{
		pBackup_ = GUI.matrix;
		// Scales by fScale_ about the screen centre. With a width of 1280 and a scale of 0.5, the
		// x shift is 1280 × 0.5 × 0.5 = 320, so the content spans 320 to 960. Multiplying onto the
		// current matrix keeps any scaling that was already applied.
		GUI.matrix *= Matrix4x4.TRS(new Vector3(Screen.width * (1f - fScale_) * 0.5f, Screen.height * (1f - fScale_) * 0.5f, 0), Quaternion.identity, new Vector3(fScale_, fScale_, fScale_));
	}
	public virtual void postTransform()
	{
		GUI.matrix = pBackup_;
	}
	
	// 투명도 전환효과(GUI.color 변경, 그리고 마지막에 원래대로 복원)
	public virtual void preTransparency()
	{
		cBackup_ = GUI.color;
		// Multiplies only the alpha, so any tint already set on GUI.color is kept.
		GUI.color *= new Color(1f, 1f, 1f, fAlpha_);
	}
	public virtual void postTransparency()
	{
		GUI.color = cBackup_;
	}
	
	// 전환효과 전처리
	public virtual void preProcess(TransitionKind iKind = TransitionKind.eAlphaScale)
	{
		// Each preProcess must be matched by a postProcess with the same kind in the same draw.
		// Otherwise the changed matrix or colour stays in effect for everything drawn afterwards.
		switch( iKind )
		{
			case TransitionKind.eAlphaOnly : preTransparency(); break;
			case TransitionKind.eScaleOnly : preTransform(); break;
			case TransitionKind.eAlphaScale : preTransparency(); preTransform(); break;
		}
	}
	// 전환효과 후처리
	public virtual void postProcess(TransitionKind iKind = TransitionKind.eAlphaScale)
	{
		switch( iKind )
		{
			case TransitionKind.eAlphaOnly : postTransparency(); break;
			case TransitionKind.eScaleOnly : postTransform(); break;
			// Restores in the reverse order of preProcess.
			case TransitionKind.eAlphaScale : postTransform(); postTransparency(); break;
		}
	}
	
	// 씬위에 다른 팝업이 올라왔다면 터치 막기
	public virtual void drawNotInteractable()
	{
		// The flag is set even when removal is pending, before the early return.
		bIsPopupOn_ = true;
		
		if( bNeedToRelease_ ) return;
	}
	
	// 전환 시작
	public virtual void show()
	{
		// Starting values for the fade-in; popups also start scaled down to 0.1.
		bShow_ = true;
		if( bIsPopup_ ) fScale_ = 0.1f;
		fAlpha_ = 0;
	}
	
	// 전환 끝
	public virtual void hide()
	{
		// The fade-out restarts from fully visible, whatever values were there before.
		bIsHiding_ = true;
		bShow_ = false;
		if( bIsPopup_ ) fScale_ = 1f;
		fAlpha_ = 1;
	}
	
	// 팝업씬 암막
	public virtual void drawCurtain()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), SceneManager.shared.pCurtain_);
	}
	
	//-----------------------------------------------------------------------------
	// GUI IMPRESS
	//-----------------------------------------------------------------------------
	
	// 라운드 텍스처
	public static void RoundedTexture(Rect rRect, Texture2D pTexture)
	{
		// Graphics.DrawTexture draws immediately, so it is limited to the Repaint event; otherwise
		// the texture would also be drawn during layout and input events.
		if(Event.current.type.Equals(EventType.Repaint))
		{
			Graphics.DrawTexture(rRect, pTexture, new Rect(0.0f, 0.0f, 1.0f, 1.0f), 0, 0, 0, 0, Color.white, mRoundedRect_);
		}
	}

	//=========================================================================
	// 버튼 뱃지
	//=========================================================================
	// 버튼 오른쪽 상단에 붙은 숫자표시 뱃지를 그린다.
	public static void DrawBadge(Rect rRect, GUIStyle pBadge, int iCount, float fFontSize)
	{
		// Draws nothing for zero or negative counts. It sets fontSize and padding on the style
		// passed in, and those changes stay on that style. With a size of 22, counts 1 to 9 and
		// 100 or more use (int)(22 × 1.1) = 24, while 10 to 99 use 22.
		if( iCount > 0 )
		{
		 	string sText = "N";
			
			if( iCount >= 100 )
			{
				pBadge.fontSize = (int)(fFontSize * 1.1f);
				sText = "N";
			}
			else if( iCount >= 10 )
			{
				pBadge.fontSize = (int)fFontSize;
				sText = iCount.ToString();
			}
			else
			{
				pBadge.fontSize = (int)(fFontSize * 1.1f);
				sText = iCount.ToString();
			}
			pBadge.padding = GUIManager.GetPadding(pBadge);
			
			GUI.Label(rRect, sText, pBadge);
		}
	}
	
	// Font size 22 as the other count badges use.
	public static void DrawBadge(Rect rRect, GUIStyle pBadge, int iCount)
	{
		// GetFontSize is applied here, and the four-argument overload uses the result as it is.
		DrawBadge(rRect, pBadge, iCount, GUIManager.GetFontSize(22));
	}
	
	// 버튼 오른쪽 상단에 붙은 숫자표시 뱃지를 그린다.
	public static void DrawBadge(Rect rRect, GUIStyle pBadge, string sText, float fFontSize)
	{
		// Text of three or more characters is replaced by "N" at the larger size. Text of one
		// character, or an empty string, also uses the larger size.
		if( sText.Length >= 3 )
		{
			pBadge.fontSize = (int)(fFontSize * 1.1f);
			sText = "N";
		}
		else if( sText.Length >= 2 )
		{
			pBadge.fontSize = (int)fFontSize;
		}
		else
		{
			pBadge.fontSize = (int)(fFontSize * 1.1f);
		}
		pBadge.padding = GUIManager.GetPadding(pBadge);
		
		GUI.Label(rRect, sText, pBadge);
	}
	
	//=========================================================================
	// 버튼
	//=========================================================================

	
	// 스케일 당하는 버튼식 처리
	public static bool ScalingButton(Rect cRect, string sText, GUIStyle pStyle, bool bIsPopupOn)
	{
		// A press needs exactly one touch that has not moved and lies inside the rect. While
		// pressed, the box is drawn 5 percent larger about its centre, and the matrix is restored
		// straight after. An invisible GUI.Button detects the click, and the result is true only
		// if that click and the press agree.
		if( !bIsPopupOn )
		{
			bool bPress = false;
			if( InputManager.GetTouchCount() == 1 && !InputManager.IsTouchMoved() )
			{
				bPress = cRect.Contains(InputManager.GetTouchScreenPosition(0));
			}
			
			Matrix4x4 matrix = GUI.matrix;
			if( bPress ) GUIUtility.ScaleAroundPivot(new Vector2(1.05f, 1.05f), cRect.center);
			GUI.Box(cRect, sText, pStyle);
			GUI.matrix = matrix;
			return GUI.Button(cRect, string.Empty, GUIStyle.none) && bPress;
		}
		else 
		{		
			// 렌더링 순서때문에 어쩔 수 없이 이렇게 해야함 -_-;
			GUI.Box(cRect, sText, pStyle);
			
			return false;
		}
	}
	
	// 스케일 당하는 버튼식 처리
	public static bool ScalingButtonOnScrollView(Rect cRect, string sText, GUIStyle pStyle, bool bIsPopupOn, Rect rScrollRect, Vector2 vScroll)
	{
		if( !bIsPopupOn )
		{
			// OnScrollView 버전
			Rect rScreen = cRect.MoveRect( rScrollRect ).MoveRect(-vScroll);
		
			bool bPress = false;
			if( InputManager.GetTouchCount() == 1 && !InputManager.IsTouchMoved() )
			{
				Vector2 vPos = InputManager.GetTouchScreenPosition(0);
				// The touch must fall inside the visible viewport as well as the button. This
				// keeps parts of the button scrolled out of view from reacting.
				bPress = rScrollRect.Contains(vPos) && rScreen.Contains(vPos);
			}
			
			Matrix4x4 matrix = GUI.matrix;
			if( bPress ) GUIUtility.ScaleAroundPivot(new Vector2(1.05f, 1.05f), cRect.center);
			GUI.Box(cRect, sText, pStyle);
			GUI.matrix = matrix;
			return GUI.Button(cRect, string.Empty, GUIStyle.none) && bPress;
		}
		else 
		{		
			// 렌더링 순서때문에 어쩔 수 없이 이렇게 해야함 -_-;
			GUI.Box(cRect, sText, pStyle);
			
			return false;
		}
	}
	
	// 공용 버튼
	public static bool CommonButton(Rect cRect, string sText, Btn iType, bool bIsPopupOn = false, float fPaddingX = 0, float fPaddingY = 0)
	{
		// Draws a common button by index and overlays its label with the matching font and shadow
		// colour. The padding is scaled by GetX and GetY and moves only the label. In the pressed
		// case the label is drawn after the matrix is restored, so it does not scale with the box.
		if( !bIsPopupOn )
		{
			bool bPress = false;
			if( InputManager.GetTouchCount() == 1 && !InputManager.IsTouchMoved() )
			{
				bPress = cRect.Contains(InputManager.GetTouchScreenPosition(0));
			}
			
			Matrix4x4 matrix = GUI.matrix;
			if( bPress ) GUIUtility.ScaleAroundPivot(new Vector2(1.05f, 1.05f), cRect.center);
			GUI.Box(cRect, string.Empty, pCommonBtn_[(int) iType]);
			GUI.matrix = matrix;
			cRect.x += GUIManager.GetX(fPaddingX, Anchor.eUL);
			cRect.y += GUIManager.GetY(fPaddingY, Anchor.eUL);
			LabelShadow(cRect, sText, pCommonFont_[(int) iType], cCommonShadow_[(int) iType]);	
			return GUI.Button(cRect, string.Empty, GUIStyle.none) && bPress;
		}
		else 
		{		
			// 렌더링 순서때문에 어쩔 수 없이 이렇게 해야함 -_-;
			GUI.Box(cRect, string.Empty, pCommonBtn_[(int) iType]);
			cRect.x += GUIManager.GetX(fPaddingX, Anchor.eUL);
			cRect.y += GUIManager.GetY(fPaddingY, Anchor.eUL);
			LabelShadow(cRect, sText, pCommonFont_[(int) iType], cCommonShadow_[(int) iType]);
			return false;
		}
	}
	
	// 공용 버튼 오버로딩
	public static bool CommonButton(Rect cRect, string sText, Btn iType, GUIStyle pFont, bool bIsPopupOn, float fPaddingX = 0, float fPaddingY = 0)
	{
		// Same as CommonButton, but uses the given font style for the label instead of the one
		// matching the button index.
		if( !bIsPopupOn )
		{
			bool bPress = false;
			if( InputManager.GetTouchCount() == 1 && !InputManager.IsTouchMoved() )
			{
				bPress = cRect.Contains(InputManager.GetTouchScreenPosition(0));
			}
			
			Matrix4x4 matrix = GUI.matrix;
			if( bPress ) GUIUtility.ScaleAroundPivot(new Vector2(1.05f, 1.05f), cRect.center);
			GUI.Box(cRect, string.Empty, pCommonBtn_[(int) iType]);
			GUI.matrix = matrix;
			cRect.x += GUIManager.GetX(fPaddingX, Anchor.eUL);
			cRect.y += GUIManager.GetY(fPaddingY, Anchor.eUL);
			LabelShadow(cRect, sText, pFont, cCommonShadow_[(int) iType]);	
			return GUI.Button(cRect, string.Empty, GUIStyle.none) && bPress;
		}
		else 
		{		
			// 렌더링 순서때문에 어쩔 수 없이 이렇게 해야함 -_-;
			GUI.Box(cRect, string.Empty, pCommonBtn_[(int) iType]);
			cRect.x += GUIManager.GetX(fPaddingX, Anchor.eUL);
			cRect.y += GUIManager.GetY(fPaddingY, Anchor.eUL);
			LabelShadow(cRect, sText, pFont, cCommonShadow_[(int) iType]);
			return false;
		}
	}
	
	// 공용 버튼 스크롤뷰 위의 것
	public static bool CommonButtonOnScrollView(Rect cRect, string sText, Btn iType, bool bIsPopupOn, ScrollView pSV)
	{
		// Reads the view's current rect and scroll position once, at call time.
		return CommonButtonOnScrollView(cRect, sText, iType, bIsPopupOn, pSV.rRect_, pSV.vPos_);
	}
	
	// 공용 버튼 스크롤뷰 위의 것
	public static bool CommonButtonOnScrollView(Rect cRect, string sText, Btn iType, bool bIsPopupOn, Rect rScrollRect, Vector2 vScroll)
	{
		// The scroll-view version has no label padding.
		if( !bIsPopupOn )
		{
			// OnScrollView 버전
			Rect rScreen = cRect.MoveRect( rScrollRect ).MoveRect(-vScroll);
			
			bool bPress = false;
			if( InputManager.GetTouchCount() == 1 && !InputManager.IsTouchMoved() )
			{
				Vector2 vPos = InputManager.GetTouchScreenPosition(0);
				bPress = rScrollRect.Contains(vPos) && rScreen.Contains(vPos);
			}
			
			Matrix4x4 matrix = GUI.matrix;
			if( bPress ) GUIUtility.ScaleAroundPivot(new Vector2(1.05f, 1.05f), cRect.center);
			GUI.Box(cRect, string.Empty, pCommonBtn_[(int) iType]);
			GUI.matrix = matrix;
			LabelShadow(cRect, sText, pCommonFont_[(int) iType], cCommonShadow_[(int) iType]);
			
			return GUI.Button(cRect, string.Empty, GUIStyle.none) && bPress;
		}
		else 
		{		
			// 렌더링 순서때문에 어쩔 수 없이 이렇게 해야함 -_-;
			GUI.Box(cRect, string.Empty, pCommonBtn_[(int) iType]);
			LabelShadow(cRect, sText, pCommonFont_[(int) iType], cCommonShadow_[(int) iType]);
			return false;
		}
	}
	
	// 클릭 처리 커스터마이징 버튼 (풀 스크린에서는 bIsPopupOn에 false를 넘긴다)
	public static bool Button(Rect cRect, string sText, GUIStyle pStyle, bool bIsPopupOn)
	{
		if( !bIsPopupOn )
		{
			// A click is ignored if the touch has moved, so dragging across a button does not
			// press it.
			return GUI.Button(cRect, sText, pStyle) && !InputManager.IsTouchMoved();
		}
		else 
		{		
			// 렌더링 순서때문에 어쩔 수 없이 이렇게 해야함 -_-;
			GUI.Box(cRect, sText, pStyle);
			return false;
		}
	}
	
	//----

	//그림자 처리된 텍스트를 가진 버튼입니다.
	//쉐도우 색상과 두께를 조절하실 수 있도록 만들었습니다.
	public static bool ButtonShadow( Rect cRect, string sText, GUIStyle pStyle, bool bIsPopupOn )
	{
		// Uses a 1-unit black shadow.
		return ButtonShadow( cRect, sText, pStyle, 1.0f, Color.black, bIsPopupOn );
	}

	public static bool ButtonShadow( Rect cRect, string sText, GUIStyle pStyle, float fShadowWidth, Color cShadowColor, bool bIsPopupOn )
	{
		if( !bIsPopupOn )
		{
			// The button draws the background and handles the click with empty text. The
			// background is then removed temporarily so LabelShadow draws only text instead of
			// painting the image twice. It is put back before returning.
			bool bRt = GUI.Button( cRect, string.Empty, pStyle ) && !InputManager.IsTouchMoved();

			Texture2D pBg = pStyle.normal.background;  
			pStyle.normal.background = null;
			LabelShadow( cRect, sText, pStyle, cShadowColor, fShadowWidth );
			pStyle.normal.background = pBg;  

			return bRt;
		}
		else 
		{		
			// 렌더링 순서때문에 어쩔 수 없이 이렇게 해야함 -_-;
			GUI.Box(cRect, string.Empty, pStyle);
 
			Texture2D pBg = pStyle.normal.background;  
			pStyle.normal.background = null;
			LabelShadow( cRect, sText, pStyle, cShadowColor, fShadowWidth ); 
			pStyle.normal.background = pBg;  

			return false;
		}
	}

	// 클릭 처리 커스터마이징 버튼 (풀 스크린에서는 bIsPopupOn에 false를 넘긴다)
	public static bool Button(Rect cRect, string sText, bool bIsPopupOn)
	{
		if( !bIsPopupOn )
		{
			return GUI.Button(cRect, sText);
		}
		else 
		{		
			// 렌더링 순서때문에 어쩔 수 없이 이렇게 해야함 -_-;
			GUI.Box(cRect, sText);
			return false;
		}
	}
	
	//=========================================================================
	// 스크롤뷰
	//=========================================================================
	
	// 스크롤뷰 처리 (위 팝업이 있으면 터치 방지처리)
	public static void BeginScrollView(Rect cViewRect, ref Vector2 vScrollPos, Rect cViewArea, bool bIsPopupOn)
	{
		if( !bIsPopupOn )
		{
			// When a popup is on, the returned position is discarded so the view cannot be
			// scrolled. The view is still begun so the caller's EndScrollView has something to
			// close.
			vScrollPos = GUI.BeginScrollView(cViewRect, vScrollPos, cViewArea);
		}
		else 
		{		
			// 렌더링 순서때문에 어쩔 수 없이 이렇게 해야함 -_-;
			GUI.BeginScrollView(cViewRect, vScrollPos, cViewArea);
		}
	}
	
	/// <summary>
	/// Dragging inside the view shifts the position by the frame delta, with x subtracted and y
	/// added. A new touch stops any momentum. A drag that leaves the view keeps its last delta as
	/// momentum if the previous touch point was inside. Lifting inside the view with a nonzero
	/// delta also starts momentum. This version does not clamp the position.
	/// </summary>
	public static void UpdateScroll(Rect cViewRect, ref Vector2 vScrollPos, ref Vector2 vScrollAccel, bool bIsPopupOn)
	{
		if( !bIsPopupOn )
		{
			if( InputManager.GetTouchCount() != 0 )
			{
				Vector2 vPos = InputManager.GetTouchScreenPosition(0);
				Vector2 vDelta = InputManager.GetCommonDelta();
				
				if( InputManager.GetTouchPhase(0) == TouchPhase.Began )
				{
					vScrollAccel = Vector2.zero;
				}
				else if( InputManager.GetTouchPhase(0) == TouchPhase.Moved )
				{
					if( cViewRect.Contains(vPos) )
					{
						vScrollPos.x -= vDelta.x;
						vScrollPos.y += vDelta.y;
					}
					else if( vDelta != Vector2.zero )
					{
						Vector2 vPos2 = vPos;
						vPos2.x -= vDelta.x;
						vPos2.y += vDelta.y;
						if( cViewRect.Contains(vPos2) )
						{
							vScrollAccel = vDelta;
						}
					}
				}
				else if( InputManager.GetTouchPhase(0) == TouchPhase.Ended )
				{
					if( cViewRect.Contains(vPos) )
					{
						if( vDelta != Vector2.zero ) vScrollAccel = vDelta;
					}
				}
			}
			
			if( vScrollAccel != Vector2.zero )
			{
				// Momentum decays by 10 percent per call and stops below 1 unit. A fling of 20
				// takes 29 calls to drop under 1, because 20 × 0.9^29 ≈ 0.94.
				vScrollAccel = vScrollAccel * 0.9f;
				if( Mathf.Abs(vScrollAccel.x) < 1f ) vScrollAccel.x = 0;
				if( Mathf.Abs(vScrollAccel.y) < 1f ) vScrollAccel.y = 0;
				vScrollPos.x -= vScrollAccel.x;
				vScrollPos.y += vScrollAccel.y;
			}
		}
	}
	
	public static void EndScrollView()
	{
		GUI.EndScrollView();
	}
	
	//=========================================================================
	// 2번째 스크롤뷰
	//=========================================================================
	public static void BeginScrollView2(Rect cViewRect, ref Vector2 vScrollPos, Rect cViewArea, bool bIsPopupOn)
	{
		// The outer group clips to the view rect. The inner group is the content area offset by
		// the negative scroll position, which makes the content move. These must be closed by
		// EndScrollView2Vertical or EndScrollView2Horizontal, each of which ends both groups.
		GUI.BeginGroup(cViewRect);
		GUI.BeginGroup( cViewArea.MoveRect(-vScrollPos) );
	}
	
	/// <summary>
	/// Same drag and momentum rules as UpdateScroll, limited to y. Unlike UpdateScroll it clamps
	/// the result, but it returns before clamping when a popup is on.
	/// </summary>
	public static void UpdateScroll2Vertical(Rect cViewRect, Rect cViewArea, ref Vector2 vScrollPos, ref Vector2 vScrollAccel, bool bIsPopupOn)
	{
		if( !bIsPopupOn )
		{
			if( InputManager.GetTouchCount() != 0 )
			{
				Vector2 vPos = InputManager.GetTouchScreenPosition(0);
				Vector2 vDelta = InputManager.GetCommonDelta();
				
				if( InputManager.GetTouchPhase(0) == TouchPhase.Began )
				{
					vScrollAccel = Vector2.zero;
				}
				else if( InputManager.GetTouchPhase(0) == TouchPhase.Moved )
				{
					if( cViewRect.Contains(vPos) )
					{
						vScrollPos.y += vDelta.y;
					}
					else if( vDelta != Vector2.zero )
					{
						Vector2 vPos2 = vPos;
						vPos2.y += vDelta.y;
						if( cViewRect.Contains(vPos2) )
						{
							vScrollAccel = vDelta;
						}
					}
				}
				else if( InputManager.GetTouchPhase(0) == TouchPhase.Ended )
				{
					if( cViewRect.Contains(vPos) )
					{
						if( vDelta != Vector2.zero ) vScrollAccel = vDelta;
					}
				}
			}
			
			if( vScrollAccel != Vector2.zero )
			{
				vScrollAccel = vScrollAccel * 0.9f;
				if( Mathf.Abs(vScrollAccel.y) < 1f ) vScrollAccel.y = 0;
				vScrollPos.y += vScrollAccel.y;
			}
		}
		else
		{
			return;
		}
		
		if( cViewArea.height > cViewRect.height )
		{
			// With a content height of 1000 and a view height of 400, y stays within 0 to 600.
			// Content no taller than the view keeps y at 0.
			vScrollPos.y = Mathf.Clamp(vScrollPos.y, 0, cViewArea.height - cViewRect.height);
		}
		else
		{
			vScrollPos.y = 0;
		}
	}
	
	/// <summary>
	/// The horizontal counterpart: it moves only x and clamps it to 0 through content width minus
	/// view width.
	/// </summary>
	public static void UpdateScroll2Horizontal(Rect cViewRect, Rect cViewArea, ref Vector2 vScrollPos, ref Vector2 vScrollAccel, bool bIsPopupOn)
	{
		if( !bIsPopupOn )
		{
			if( InputManager.GetTouchCount() != 0 )
			{
				Vector2 vPos = InputManager.GetTouchScreenPosition(0);
				Vector2 vDelta = InputManager.GetCommonDelta();
				
				if( InputManager.GetTouchPhase(0) == TouchPhase.Began )
				{
					vScrollAccel = Vector2.zero;
				}
				else if( InputManager.GetTouchPhase(0) == TouchPhase.Moved )
				{
					if( cViewRect.Contains(vPos) )
					{
						vScrollPos.x -= vDelta.x;
					}
					else if( vDelta != Vector2.zero )
					{
						Vector2 vPos2 = vPos;
						vPos2.x -= vDelta.x;
						if( cViewRect.Contains(vPos2) )
						{
							vScrollAccel = vDelta;
						}
					}
				}
				else if( InputManager.GetTouchPhase(0) == TouchPhase.Ended )
				{
					if( cViewRect.Contains(vPos) )
					{
						if( vDelta != Vector2.zero ) vScrollAccel = vDelta;
					}
				}
			}
			
			if( vScrollAccel != Vector2.zero )
			{
				vScrollAccel = vScrollAccel * 0.9f;
				if( Mathf.Abs(vScrollAccel.x) < 1f ) vScrollAccel.x = 0;
				vScrollPos.x -= vScrollAccel.x;
			}
		}
		else
		{
			return;
		}
		
		if( cViewArea.width > cViewRect.width )
		{
			vScrollPos.x = Mathf.Clamp(vScrollPos.x, 0, cViewArea.width - cViewRect.width);
		}
		else
		{
			vScrollPos.x = 0;
		}
	}
	
	public static void EndScrollView2Vertical(Rect rScrollRect, Rect rScrollArea, Vector2 vScrollPos)
	{
		GUI.EndGroup();
		GUI.EndGroup();
		
		if( rScrollArea.height > rScrollRect.height )
		{
			Rect rScroll = rScrollRect;
			rScroll.x = rScrollRect.x + rScrollRect.width - GUI.skin.verticalScrollbar.fixedWidth;
			rScroll.width = GUI.skin.verticalScrollbar.fixedWidth;
			// The thumb value and size are fractions of the content height. At y 600 with content
			// 1000 and view 400, the thumb covers 0.6 to 1.0.
			GUI.VerticalScrollbar(rScroll, vScrollPos.y / rScrollArea.height, rScrollRect.height / rScrollArea.height, 0, 1);
		}
	}
	
	public static void EndScrollView2Horizontal(Rect rScrollRect, Rect rScrollArea, Vector2 vScrollPos)
	{
		GUI.EndGroup();
		GUI.EndGroup();
		
		if( rScrollArea.width > rScrollRect.width )
		{
			Rect rScroll = rScrollRect;
			// Places a horizontal bar along the bottom edge, with value and size taken as
			// fractions of the content width.
			rScroll.y = rScrollRect.y + rScrollRect.height - GUI.skin.verticalScrollbar.fixedHeight;
			rScroll.height = GUI.skin.verticalScrollbar.fixedHeight;
			GUI.HorizontalScrollbar(rScroll, vScrollPos.x / rScrollArea.width, rScrollRect.width / rScrollArea.width, 0, 1);
		}
	}
	
	//=========================================================================
	// 획 처리 레이블
	//=========================================================================
	
	// 획 처리 레이블
	public static void LabelStroked(Rect cRect, string sText, GUIStyle pStyle)
	{
		LabelStroked(cRect, sText, pStyle, Color.black, 1f);
	}
	
	// 획 처리 레이블
	public static void LabelStroked(Rect cRect, string sText, GUIStyle pStyle, Color cStrokeColor, float fStrokeWidth = 1f)
	{
		// Draws four copies in the stroke colour, shifted left, right, up and down, then the real
		// text on top. Rich markup is stripped from the copies so tag colours cannot override the
		// stroke colour. The style's text colour is restored before the final label.
		Color c = pStyle.normal.textColor;
			
		pStyle.normal.textColor = cStrokeColor;
		cRect.x -= fStrokeWidth;
		GUI.Label(cRect, Ex.StripRich(sText), pStyle);
		cRect.x += fStrokeWidth;
		
		cRect.x += fStrokeWidth;
		GUI.Label(cRect, Ex.StripRich(sText), pStyle);
		cRect.x -= fStrokeWidth;
		
		cRect.y -= fStrokeWidth;
		GUI.Label(cRect, Ex.StripRich(sText), pStyle);
		cRect.y += fStrokeWidth;
		
		cRect.y += fStrokeWidth;
		GUI.Label(cRect, Ex.StripRich(sText), pStyle);
		cRect.y -= fStrokeWidth;
		
		pStyle.normal.textColor = c;
		GUI.Label(cRect, sText, pStyle);
	}
	
	//=========================================================================
	// 그림자 레이블
	//=========================================================================

	// 그림자 처리된 레이블
	public static void LabelShadow(Rect cRect, string sText, GUIStyle pStyle)
	{
		LabelShadow(cRect, sText, pStyle, Color.black, 1f);
	}
	
	// 그림자 처리된 레이블
	public static void LabelShadow(Rect cRect, string sText, GUIStyle pStyle, Color cShadowColor, float fShadowWidth = 1f)
	{
		// Draws a single copy in the shadow colour, shifted down and right by the width, with
		// markup stripped, then the real text over it.
		Color c = pStyle.normal.textColor;
			
		pStyle.normal.textColor = cShadowColor;
		cRect.x += fShadowWidth;
		cRect.y += fShadowWidth;
		GUI.Label(cRect, Ex.StripRich(sText), pStyle);
		cRect.x -= fShadowWidth;
		cRect.y -= fShadowWidth;
		
		pStyle.normal.textColor = c;
		GUI.Label(cRect, sText, pStyle);
	}
	
	//=========================================================================
	// 다중행 레이블
	//=========================================================================
	
	// 리턴값은 LabelMultiLine이 사용한 높이. 맨 마지막 줄 옆에 lineheight가 붙는다.
	public static float LabelMultiLineWithKey(Rect cRect, string sTextKey, GUIStyle pStyle, float fLineHeight)
	{
		// The text key doubles as the cache ID. Once wrapped, the lines for that key are reused
		// until a scene's release clears the cache.
		return LabelMultiLine(cRect, GUIManager.GetText(sTextKey), pStyle, fLineHeight, sTextKey);
	}
	
	// 기본형 여러줄 출력
	public static float LabelMultiLine(Rect cRect, string sText, GUIStyle pStyle, float fLineHeight = 34f, string sID = "")
	{
		// Draws each wrapped line one scaled line height below the previous one. With three lines
		// and a line height of 34, the return value is 3 × 34 + 34 = 136. Empty text draws nothing
		// and returns one line height. A non-empty sID reuses cached lines even if the text or
		// width has changed since they were cached.
		fLineHeight = GUIManager.GetY(fLineHeight, Anchor.eUL);
		float fStartHeight = cRect.y;
		string[] sLines = getLines(sText, pStyle, cRect.width, sID);
		if( sLines != null )
		{
			foreach( string s in sLines )
			{
				GUI.Label(cRect, s, pStyle);
				cRect.y += fLineHeight;
			}
		}

		return cRect.y - fStartHeight + fLineHeight;
	}
	
	// 획처리된 여러줄 출력
	public static float LabelStrokedMultiLine(Rect cRect, string sText, GUIStyle pStyle, float fLineHeight, float fStrokeWidth = 1f, string sID = "")
	{
		return LabelStrokedMultiLine(cRect, sText, pStyle, fLineHeight, Color.black, fStrokeWidth, sID);
	}
	
	// 획처리된 여러줄 출력(키버전)
	public static float LabelStrokedMultiLineWithKey(Rect cRect, string sTextKey, GUIStyle pStyle, float fLineHeight, float fStrokeWidth = 1f)
	{
		return LabelStrokedMultiLine(cRect, GUIManager.GetText(sTextKey), pStyle, fLineHeight, Color.black, fStrokeWidth, sTextKey);
	}
	
	// 획처리된 여러줄 출력 색상오버로딩
	public static float LabelStrokedMultiLine(Rect cRect, string sText, GUIStyle pStyle, float fLineHeight, Color cStrokeColor, float fStrokeWidth = 1f, string sID = "")
	{
		// Same layout as LabelMultiLine, with each line drawn by LabelStroked.
		fLineHeight = GUIManager.GetY(fLineHeight, Anchor.eUL);
		float fStartHeight = cRect.y;
		string[] sLines = getLines(sText, pStyle, cRect.width, sID);
		if( sLines != null )
		{
			foreach( string s in sLines )
			{
				LabelStroked(cRect, s, pStyle, cStrokeColor, fStrokeWidth);
				cRect.y += fLineHeight;
			}
		}

		return cRect.y - fStartHeight + fLineHeight;
	}
	
	// 그림자처리된 여러줄 출력
	public static float LabelShadowMultiLine(Rect cRect, string sText, GUIStyle pStyle, float fLineHeight, float fShadowWidth = 1f, string sID = "")
	{
		return LabelShadowMultiLine(cRect, sText, pStyle, fLineHeight, Color.black, fShadowWidth, sID);
	}
	
	// 그림자처리된 여러줄 출력(키버전)
	public static float LabelShadowMultiLineWithKey(Rect cRect, string sTextKey, GUIStyle pStyle, float fLineHeight, float fShadowWidth = 1f)
	{
		return LabelShadowMultiLine(cRect, GUIManager.GetText(sTextKey), pStyle, fLineHeight, Color.black, fShadowWidth, sTextKey);
	}
	
	// 그림자처리된 여러줄 출력 색상오버로딩
	public static float LabelShadowMultiLine(Rect cRect, string sText, GUIStyle pStyle, float fLineHeight, Color cShadowColor, float fShadowWidth = 1f, string sID = "")
	{
		// Same layout as LabelMultiLine, with each line drawn by LabelShadow.
		fLineHeight = GUIManager.GetY(fLineHeight, Anchor.eUL);
		float fStartHeight = cRect.y;
		string[] sLines = getLines(sText, pStyle, cRect.width, sID);
		if( sLines != null && sLines.Length > 0 )
		{
			foreach( string s in sLines )
			{
				LabelShadow(cRect, s, pStyle, cShadowColor, fShadowWidth);
				cRect.y += fLineHeight;
			}
		}

		return cRect.y - fStartHeight + fLineHeight;
	}
	
	// 텍스트 분석 및 줄 계산 (sID가 있으면 결과를 캐싱해서 재활용한다)
	private static string[] getLines(string sText, GUIStyle pStyle, float fWidth, string sID = "")
	{
		// Wraps rich text to fWidth by filling lines greedily with the measured words from
		// getWords. It consumes sText alongside the words so it can recover the markup between
		// them. Open tags are kept on a stack: each line that breaks closes them and the next line
		// reopens them. The result is cached under sID when one is given.
		if( string.IsNullOrEmpty(sText) ) return null;
		if( !string.IsNullOrEmpty(sID) && pMultiLineStrings_.ContainsKey( sID ) )
		{
			return pMultiLineStrings_[ sID ];
		}
		// Empty colour pairs are removed before measuring, so they never become tags on the stack.
		sText = System.Text.RegularExpressions.Regex.Replace(sText, @"<color=.{7,9}></color>", string.Empty);
		WordWidth[] lines = getWords(sText, pStyle, fWidth);
		bool bIsRichTextBegan = false;
		List<string> pRichTextStr = new List<string>();
		string sRT = string.Empty;
		float fWidthSize = 0f;
		int iDelIndex = 0;
		List<string> newString = new List<string>();
		foreach( WordWidth word in lines )
		{
			if( word.sStr_ == "\n" )
			{
				// A newline on a line holding only tags or nothing is stored as "\n", which keeps
				// the blank line.
				if( !string.IsNullOrEmpty(Regex.Replace( sRT, "<.*?>", string.Empty )) )
				{
					newString.Add(sRT + combineEndTags(pRichTextStr));
				}
				else 
				{
					newString.Add("\n");
				}
				sRT = combineTags(pRichTextStr);
				fWidthSize = 0;
				if( sText[0] == '\n' )
				{
					sText = sText.Remove(0, word.iLength_);
				}
			}
			else
			{
				// Whatever precedes the word in the remaining text is treated as markup. Embedded
				// newlines are dropped, and the text is split on '>' into single tags.
				iDelIndex = sText.IndexOf(word.sStr_);
				bIsRichTextBegan = false;
				if( iDelIndex > 0 )
				{
					string s = sText.Substring(0, iDelIndex).Replace("\n", string.Empty);				
					sText = sText.Remove(0, iDelIndex);
					
					string[] aTemp = s.Split('>');
					foreach( string i in aTemp )
					{
						if( !string.IsNullOrEmpty(i) )
						{
							string s2 = i + '>';
							// A tag whose second character is not '/' opens a tag and is pushed; a
							// closing tag removes its match from the stack.
							if( s2[1] != '/' )
							{
								pRichTextStr.Add(s2);
								bIsRichTextBegan = true;
							}
							else 
							{
								pRichTextStr = removeTag(pRichTextStr, s2);
							}
							
							if( !bIsRichTextBegan ) sRT += s2;
						}
					}
				}				
				
				// For a width of 300, a used width of 250 and a word of 60, the total of 310 does
				// not fit. The current line is closed, and the word starts the next line with a
				// used width of 60.
				if( fWidthSize + word.fWidth_ <= fWidth )
				{
					if(bIsRichTextBegan)
					{
						sRT = sRT + combineTags(pRichTextStr) + word.sStr_;
					}
					else
					{
						sRT += word.sStr_;
					}	
						
					fWidthSize += word.fWidth_;
				}
				else
				{
					if( !bIsRichTextBegan ) sRT += combineEndTags(pRichTextStr);
					newString.Add(sRT);
					sRT = combineTags(pRichTextStr) + word.sStr_;
					fWidthSize = word.fWidth_;
				}
				
				sText = sText.Remove(0, word.iLength_);
			}
		}
		
		// Any text left over, such as closing tags after the last word, is attached to the final
		// line.
		newString.Add(sRT + sText);
		
		if( !string.IsNullOrEmpty( sID ) )
		{
			string[] aLines = newString.ToArray();
			pMultiLineStrings_.Add( sID, aLines );
			return aLines;
		}
		return newString.ToArray();
	}

	// 테그 결합
	private static string combineTags(List<string> pTags)
	{
		// Reopens the tags in their original order at the start of a new line.
		string s = string.Empty;
		foreach( string t in pTags )
		{
			s += t;
		}
		
		return s;
	}
	
	// 끝 테그 결합
	private static string combineEndTags(List<string> pTags)
	{
		// Closes the tags in reverse order. The tag name runs from after '<' to the first space,
		// '=' or '>', so the open tags "<size=20><b>" produce "</b></size>".
		List<string> pReversed = new List<string>(pTags);
		pReversed.Reverse();
		string s = string.Empty;
		string sT = string.Empty;
		foreach( string t in pReversed )
		{
			int index = t.IndexOf(' ');
			if( index < 0 ) index = t.IndexOf('=');
			if( index < 0 ) index = t.IndexOf('>');
		
			sT = t.Substring(1, index - 1);
			s += "</" + sT + ">";
		}
		
		return s;
	}
	
	private static List<string> removeTag(List<string> pTags, string sRemove)
	{
		// Reduces "</b>" to "b" and removes the most recent open tag that contains that name.
		sRemove = sRemove.Substring(2, sRemove.Length-3);
		for( int i = pTags.Count - 1; i >= 0; --i )
		{
			if( pTags[i].Contains( sRemove ) )
			{
				pTags.RemoveAt( i );
				break;
			}
		}
		
		return pTags;
	}
	
	// 텍스트 내 단어들의 폭을 구한다.
	private static WordWidth[] getWords(string sText, GUIStyle pStyle, float fWidth)
	{
		// Splits the text at tags so markup is never measured. Each piece is broken into word
		// tokens, tokens for runs of spaces or tabs, and zero-width newline tokens. A space run's
		// width is the font's space width times the run length. If the font has no space glyph,
		// the width of "|" is used instead.
		List<WordWidth> words = new List<WordWidth>();
		string[] splits = Regex.Split(sText, @"<.*?>");
		float fSpaceSize = 0;
		CharacterInfo cinfo;
		if( pStyle.font.GetCharacterInfo(' ', out cinfo) )
		{
			fSpaceSize = cinfo.width;
		}
		else 
		{
			fSpaceSize = pStyle.CalcSize(new GUIContent("|")).x;
		}
		string sTemp = string.Empty;

		bool bIsSpace = false;
		foreach( string split in splits )
		{
			foreach( char c in split )
			{
				// \n 엔터발견
				if( c == '\n' )
				{
					if( !string.IsNullOrEmpty( sTemp ) ) words.Add( new WordWidth( sTemp, pStyle ) );
					words.Add( new WordWidth( "\n", 0 ) );
					sTemp = string.Empty;
				}
				else
				{
					if( c == ' ' || c == '\t' )
					{
						if( !bIsSpace && !string.IsNullOrEmpty( sTemp ) ) 
						{
							words.Add( new WordWidth( sTemp, pStyle ) );
							sTemp = string.Empty;
						}
						bIsSpace = true;
					}
					else
					{
						if( bIsSpace && !string.IsNullOrEmpty( sTemp ) )
						{
							words.Add( new WordWidth( sTemp, fSpaceSize * sTemp.Length ) );
							sTemp = string.Empty;
						}
						bIsSpace = false;
					}
					
					if( !string.IsNullOrEmpty( sTemp ) )
					{
						// Any token that would grow wider than the line is cut before the
						// character that overflows, so a long word breaks across lines.
						if( pStyle.CalcSize(new GUIContent(sTemp + c)).x > fWidth )
						{
							words.Add( new WordWidth( sTemp, pStyle ) );
							sTemp = string.Empty;
						}
					}
		
					sTemp += c;
				}
			}
			
			// The last token of each tag-separated piece is flushed, so tokens never span a tag.
			if( !string.IsNullOrEmpty( sTemp ) ) words.Add( new WordWidth( sTemp, pStyle ) );
			sTemp = string.Empty;
		}
		
		return words.ToArray();
	}
	
	//------------------------------------------------------------------------------------------------------
	// 숫자 텍스처로 숫자 그리기
	//------------------------------------------------------------------------------------------------------
	
	public static Rect DrawNumbers(int iNum, Rect rRect, Texture2D pTex, TextAlignment iAlign, float fPadding = 0)
	{
		// 입력된 숫자를 문자열로 만든다.
		string n = iNum.ToString();
		// Treats pTex as ten digit images side by side, each one tenth of the texture wide. Each
		// digit is drawn with its aspect ratio kept: a 400-by-50 texture in a rect 25 high gives
		// digits 20 wide. The number 123 with no padding is therefore 60 wide, and right alignment
		// places it at rect.x + rect.width − 60. The rect actually covered is returned.
		int l = n.Length;
		
		Rect r = rRect;
		Rect sub = new Rect(0, 0, 0.1f, 1.0f);
		Rect o;

		// 각 숫자의 폭을 높이에 맞춰서 계산해낸다.
		float w = rRect.height * pTex.width * 0.1f /  pTex.height;
		float width = n.Length * w + fPadding;
		r.width = width;
		if( iAlign == TextAlignment.Left )
		{
			r.x = rRect.x;
		}
		else if( iAlign == TextAlignment.Right )
		{
			r.x = rRect.x + rRect.width - width;
		}
		else if( iAlign == TextAlignment.Center )
		{
			r.x = rRect.x + rRect.width * 0.5f - width * 0.5f;
		}

		o = r;
		o.width = w;

		for( int i = 0 ; i < l ; ++i )
		{
			// Selects the digit's slice of the texture; the digit 7, for example, starts at x 0.7.
			sub.x = int.Parse(n[i].ToString()) * 0.1f;
			GUI.DrawTextureWithTexCoords(o, pTex, sub);
			o.x += w + fPadding;
		}
		
		return r;
	}
}
