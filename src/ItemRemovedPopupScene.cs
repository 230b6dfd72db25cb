using UnityEngine;
using System.Collections.Generic;

/**
 * @file ItemRemovedPopupScene.cs
 * @brief '유통 기한' 만료로 사라진 '아이템'들에 대한 용기.
 */
public class ItemRemovedPopupScene : UIScene
{
	/// <summary>
	/// Static handle to the most recently initialised instance; init assigns it, so a second
	/// instance replaces the first.
	/// </summary>
	public static ItemRemovedPopupScene shared;

	//! 데이터.
	private List<Item> pItems_ = new List<Item>();

	// Rect 정보.
	// 항목 배경.
	private GUIStyle pLightBG_;
	private GUIStyle pDarkBG_;
	private Rect rScrollBG_;

	// 항목. 
	private Texture2D pItemBG_;
	private GUIStyle pItemName_;
	private Rect rItemBG_;
	private Rect rItemImg_;
	private Rect rItemName_;
	private Rect rItemDesc_;

	// 하단버튼.
	private Rect rOKBtn_;

	public ItemRemovedPopupScene() { }

	//! MonoBehaviour의 Start. 생성자가 아님을 유의하자.
	public override void init(SceneID iID)
	{
		// Assigned before base.init, so the handle is already set while base initialisation runs.
		shared = this;
		base.init(iID);

		SFXManager.shared.play(SFXKey.eMenuPopup);

		// Texture, skin.
		pLightBG_ = getTexStyle("img_list_bg1", new RectOffset(40, 40, 0, 0));
		pDarkBG_ = getTexStyle("img_list_bg2", new RectOffset(40, 40, 0, 0));
		pItemBG_ = getTexture("thumbg_inven");
		pItemName_ = getFontStyle("Nanum", 30, Color.white, TextAnchor.MiddleLeft, true);

		// Popup.
		initPopup("img_pop_top", string.Empty, "img_pop_bottom", 102f, 620f, 138f, GUIManager.GetText("text_item_fired"), 0f);

		// 스크롤 뷰 배경.
		Rect rViewBG = rPopupBodyBG_;

		// 스크롤 뷰.
		Rect rView = GUIManager.GetRectAResize(0f, 0f, 630f, 600f, Anchor.eUL);
		// The view is registered here under the key "fireditems", and drawUI must use the same key
		// to begin and end it.
		addScrollView("fireditems", rViewBG, rView, SceneManager.shared.pDarkPopupSkin_, ScrollViewType.eVerticalAdv);

		// 용기 누를 시 사라지게.
		bAllowEscape_ = true;
	}

	// 해제.
	public override void release()
	{
		// Each image loaded by setItems is released here, so the list must still hold those items
		// until this loop finishes.
		base.release();

		// 아이템 아이콘.
		foreach (var pItem in pItems_)
		{
			pItem.data.releaseInvenImg();
		}

		// Clearing after releasing stops a later release from freeing the same images twice.
		pItems_.Clear();
	}

	public override void setRects()
	{
		base.setRects();

		// Rect 계산.
		// 항목 배경.
		rScrollBG_ = GUIManager.GetRectAResize(0f, 0f, 630f, 124f, Anchor.eUL);

		// 스크롤 뷰 항목.
		rItemBG_ = GUIManager.GetRectAResize(50f, 15f, 94f, 94f, Anchor.eUL);
		rItemImg_ = GUIManager.GetRectAResize(55f, 20f, 84f, 84f, Anchor.eUL);
		rItemName_ = GUIManager.GetRectAResize(160f, 28f, 200f, 30f, Anchor.eUL);
		rItemDesc_ = GUIManager.GetRectAResize(160f, 66f, 200f, 30f, Anchor.eUL);

		// 하단버튼.
		rOKBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(-0.5f * 532f, -118f, 532f, 94f, Anchor.eUL), rPopupBottomBG_, Anchor.eLC);
	}

	/// <summary>
	/// Loads the inventory image of each item as it is added, because drawItem draws pInvenImg_
	/// directly. The matching release happens in release.
	/// </summary>
	public void setItems(List<Item> pItems)
	{
		// The old list is cleared before the new items are added, so calling this again replaces
		// the list rather than adding to it.
		pItems_.Clear();

		// 복사.
		foreach (Item pItem in pItems)
		{
			// 텍스쳐 로드.
			pItem.data.loadInvenImg();
			pItems_.Add(pItem);
		}
	}

	public override void draw()
	{
		base.draw();
		preProcess(TransitionKind.eAlphaScale);
		// The same drawUI runs whether or not the scene is interactable; bIsPopupOn_ decides which
		// controls respond.
		drawUI();
		postProcess(TransitionKind.eAlphaScale);
	}

	// 인터랙션이 불가능할 때 그리는 GUI.
	public override void drawNotInteractable()
	{
		base.drawNotInteractable();
		preProcess(TransitionKind.eAlphaScale);
		drawUI();
		postProcess(TransitionKind.eAlphaScale);
	}
	public override void update(float fTime)
	{
		base.update(fTime);
	}

	// UI.
	private void drawUI()
	{
		// 팝업창.
		if (drawPopup(false, bIsPopupOn_ || Input.GetKeyDown(KeyCode.Escape)))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			// 씬 제거 함수.
			hide();
		}

		// 버리는 아이템 리스트.
		beginScrollView("fireditems", Mathf.Max(5, pItems_.Count) * GUIManager.GetY(124f, Anchor.eUL), bIsPopupOn_);

		// 　흰/회색.
		bool bLight = true;
		// 　항목 개수에 따른 처리.
		int iCount = 0;

		// 목록 배경 Box.
		Rect rRect = rScrollBG_;

		// Rows alternate between the light and dark backgrounds, starting with light, and each row
		// is one background height below the last.
		foreach (Item pItem in pItems_)
		{
			// 배경.
			GUI.Box(rRect, string.Empty, bLight ? pLightBG_ : pDarkBG_);
			bLight = !bLight;

			// Drawing.
			drawItem(rRect, pItem);

			// 다음 항목으로.
			rRect.y += rRect.height;
			iCount++;
		}

		// 항목 개수가 일정 개수 미만일 경우 나머지 빈 줄도 그림.
		for (int i = iCount; i < 5; i++)
		{
			// 배경.
			GUI.Box(rRect, string.Empty, bLight ? pLightBG_ : pDarkBG_);
			bLight = !bLight;

			// 다음 항목으로.
			rRect.y += rRect.height;
		}

		// The key must match the one used by beginScrollView and addScrollView.
		endScrollView("fireditems");

		// 하단 버튼.
		drawBottom();
	}

	private void drawItem(Rect rRect, Item pItem)
	{
		// 배경.
		Rect rBG = Ex.MoveRect(rItemBG_, rRect, Anchor.eUL);
		GUI.DrawTexture(rBG, pItemBG_);

		// 이미지.
		Rect rImg = Ex.MoveRect(rItemImg_, rRect, Anchor.eUL);
		GUI.Box(rImg, string.Empty, pItem.data.pInvenImg_);

		// 이름.
		Rect rName = Ex.MoveRect(rItemName_, rRect, Anchor.eUL);
		LabelShadow(rName, pItem.getColoredLevelName(), pItemName_);

		// 남은 시간.
		Rect rDesc = Ex.MoveRect(rItemDesc_, rRect, Anchor.eUL);
		// Shows the time left until pFireDate_, worked out by TimeManager.
		LabelShadow(rDesc, GUIManager.GetText("text_remained_time") + " : " + TimeManager.shared.getRemainedTimeToString(pItem.data.pFireDate_), pItemName_);
	}

	// 하단 버튼.
	private void drawBottom()
	{
		// 확인 버튼.
		if (CommonButton(rOKBtn_, GUIManager.GetText("OK"), Btn.eA02, bIsPopupOn_, 0f, 0f))
		{
			// Pressing OK has the same effect as the popup close in drawUI.
			SFXManager.shared.play(SFXKey.eMenuOK);
			// 씬 제거 함수.
			hide();
		}
	}
}
