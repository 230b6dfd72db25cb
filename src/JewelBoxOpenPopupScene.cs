using UnityEngine;

/**
 * @file JewelBoxOpenPopupScene.cs
 * @brief 보물 상자를 여는 팝업.
 * @details 잠겨있는 보물 상자를 "여는" 연출을 하고 그 안의 보상을 지급한다.
 * 비슷한 연출을 하는 팝업으로 GetRewardPopupScene 이 있다.
 */
public class JewelBoxOpenPopupScene : UIScene
{
	/// <summary>
	/// Static handle to the most recently initialised instance. GetRewardPopupScene is reached the
	/// same way.
	/// </summary>
	public static JewelBoxOpenPopupScene shared;

	//! 종류.
	public static ItemBoxKind iKind_ = ItemBoxKind.eTreasureBox;

	//! 물고기(보물상자).
	private Fish pFish_;
	//! 땅(보물상자).
	private Item pItem_;
	private TreasureBox pBox_;

	//! Rects.
	private Rect rBG_;
	private GUIStyle pTitle_;
	private Rect rTitle_;
	private Rect rBody_;
	private Texture2D pEffect1_;
	private Texture2D pEffect2_;
	private Rect rEffect_;
	private GUIStyle pJewelBox_;
	private Rect rJewelBox_;
	private Rect rButton_;

	//! 시간 체크.
	private float fTime_;

	//! 프레임 전환 시간 체크.
	private float fFrameTime_;

	//! 프레임.
	private int iFrame_;

	public JewelBoxOpenPopupScene() { }

	// 초기화.
	public override void init(SceneID iID)
	{
		// 초기화.
		base.init(iID);
		shared = this;
		// The item-get sound is played with the background music turned down.
		SFXManager.shared.playWithReducingBGM(SFXKey.eItemGet);

		// 추가적인 스킨.
		pTitle_ = getFontStyle("Nanum", 68, Color.white, TextAnchor.MiddleCenter, true);

		// 텍스쳐.
		pEffect1_ = getTexture("img_pop_light1");
		pEffect2_ = getTexture("img_pop_light2");

		// iKind_ is static and is read here and in setRects, so it must be set before the scene is
		// initialised. eTreasureBox gets no style here; setBox takes it from the reward icon.
		switch (iKind_)
		{
			case ItemBoxKind.eJewel:
				pJewelBox_ = getTexStyle("jewel_tresurebox");
				break;

			case ItemBoxKind.eLuckybag:
				pJewelBox_ = getTexStyle("inven_luckybag_01");
				break;
			default:
				break;
		}
	} // init().

	public override void setRects()
	{
		base.setRects();

		// 팝업.
		rBG_ = GUIManager.GetRectAResize(-266f, -320f, 532f, 620f, Anchor.eMC);

		// 팝업 내용물.
		rTitle_ = Ex.MoveRect(GUIManager.GetRectAResize(0f, 0f, 532f, 146f, Anchor.eUL), rBG_);
		rBody_ = Ex.MoveRect(GUIManager.GetRectAResize(0f, 146f, 532f, 20f, Anchor.eUL), rBG_);
		rEffect_ = Ex.MoveRect(GUIManager.GetRectAResize(0f, 20f, 532f, 380f, Anchor.eUL), rBody_);
		// Each box kind is centred in rEffect_ at its own size; the offsets are minus half the
		// width and height. Any other kind leaves rJewelBox_ unset.
		switch (iKind_)
		{
			case ItemBoxKind.eJewel:
				rJewelBox_ = Ex.MoveRect(GUIManager.GetRectAResize(-150f, -125f, 300f, 250f, Anchor.eUL), rEffect_, Anchor.eMC);
				break;

			case ItemBoxKind.eLuckybag:
				rJewelBox_ = Ex.MoveRect(GUIManager.GetRectAResize(-75f, -75f, 150f, 150f, Anchor.eUL), rEffect_, Anchor.eMC);
				break;

			case ItemBoxKind.eTreasureBox:	// 큰 보물 상자.
				rJewelBox_ = Ex.MoveRect(GUIManager.GetRectAResize(-140f, -140f, 280f, 280f, Anchor.eUL), rEffect_, Anchor.eMC);
				break;

			default:
				break;
		}

		rButton_ = Ex.MoveRect(GUIManager.GetRectAResize(0f, 380f, 532f, 94f, Anchor.eUL), rBody_);
	} // setRects().

	//! 물고기 세팅.
	public void setFish(Fish pF)
	{
		pFish_ = pF;

		// The reward comes from the fish's drop item.
		pItem_ = pFish_.pDropItem_;
	}

	//! 땅에서 나온 보물상자.
	public void setBox(TreasureBox pBox)
	{
		pBox_ = pBox;

		// 보물 상자 안의 보상.
		pItem_ = pBox_.getReward();

		// Only the large treasure box uses the reward's own icon as the box picture. This replaces
		// the style set in init.
		if (iKind_ == ItemBoxKind.eTreasureBox)
		{
			// 보물상자 아이콘.
			pJewelBox_ = pItem_.data.pInvenImg_;
		}
	} // setBox().

	//! 팝업 창 틀로 사용되는 이미지.
	/*! 테두리 이미지이며 팝업 창자체가 투명버튼 처리가 되어있다. (클릭 시 나감).
	 */
	private void drawOutline()
	{
		// '보물 상자'가 쓰여진 배경 UI를 교체하여 문구도 바꿈.
		if (iKind_ == ItemBoxKind.eJewel)
		{
			// "보물 상자 획득"
			LabelMultiLine(rTitle_, GUIManager.GetText("get_item", "<color=#fde627>" + GUIManager.GetText("jewelbox") + "</color>"), pTitle_, 75f, string.Empty);
		}
		else if (iKind_ == ItemBoxKind.eLuckybag)
		{
			// "럭키백 획득"
			LabelMultiLine(rTitle_, GUIManager.GetText("luckybag_openMention"), pTitle_, 75f, string.Empty);
		}
		else if (iKind_ == ItemBoxKind.eTreasureBox)
		{
			// "보물 상자 획득"
			LabelMultiLine(rTitle_, GUIManager.GetText("get_item", "<color=#fde627>" + GUIManager.GetText("jewelbox") + "</color>"), pTitle_, 75f, string.Empty);
		}
	} // drawOutline().

	// 팝업.
	private void drawBody()
	{
		// 배경효과(1).
		GUIUtility.RotateAroundPivot(fTime_ * 16f, rEffect_.center);

		// The two light textures swap on each frame step, which update advances about every 0.33
		// s.
		if (iFrame_ % 2 == 0)
		{
			GUI.DrawTexture(rEffect_, pEffect1_);
		}
		else
		{
			GUI.DrawTexture(rEffect_, pEffect2_);
		}

		// The same angle is rotated back so that the box drawn next stays upright. At fTime_ = 2 s
		// the light is turned 32 degrees.
		GUIUtility.RotateAroundPivot(-fTime_ * 16f, rEffect_.center);

		// 보물 상자 그림.
		GUI.Box(rJewelBox_, string.Empty, pJewelBox_);
	}

	// "보상 받기" 버튼.
	private void drawButton()
	{
		// 버튼.
		if (UIScene.CommonButton(rButton_, GUIManager.GetText("open_jewelbox"), Btn.eA02, bIsPopupOn_, 0, 0))
		{
			// 보물상자.
			if (iKind_ == ItemBoxKind.eJewel)	// 작은상자.
			{
				// Each handler opens the reward popup first and then uses
				// GetRewardPopupScene.shared, so the popup must exist before it is used.
				getJewelBox();
				
			}
			else if (iKind_ == ItemBoxKind.eLuckybag)	// 럭키백.
			{
				getLuckyBag();
			}
			else if (iKind_ == ItemBoxKind.eTreasureBox)	// 큰 보물상자.
			{
				getTreasureBox();
			}

			// The popup hides after any press, even if iKind_ matched none of the branches.
			hide();
		} // if(버튼).
	} // drawButton().

	// 보물상자(움직이는 곳).
	private void getJewelBox()
	{
		// 획득 팝업 참조.
		SceneManager.shared.addPopupOnMainThread(SceneID.eGetRewardPopup, true);

		// 땅을 획득한 경우.
		GetRewardPopupScene.shared.getIslandReward(pItem_);

		// rect다시 설정.
		GetRewardPopupScene.shared.setRects();
	} // getJewelBox().

	// 보물상자(플레이어 좌표).
	private void getTreasureBox()
	{
		// 획득 팝업 참조.
		SceneManager.shared.addPopupOnMainThread(SceneID.eGetRewardPopup, true);

		// 땅을 획득한 경우.
		GetRewardPopupScene.shared.getTreasure(pItem_, pBox_);

		// rect다시 설정.
		GetRewardPopupScene.shared.setRects();
	} // getTreasureBox().

	// 행운의 가방.
	private void getLuckyBag()
	{
		// 보상 선출.
		pItem_ = DataManager.shared.pLuckyBagManager_.getReward();

		// 획득 팝업 참조.
		SceneManager.shared.addPopupOnMainThread(SceneID.eGetRewardPopup, true);

		// 아이템 획득.
		GetRewardPopupScene.shared.getDroppedItem(pItem_);

		// rect다시 설정.
		GetRewardPopupScene.shared.setRects();
	}

	//! UI.
	private void drawGUI()
	{
		// 예외 처리.
		if (iKind_ == ItemBoxKind.eJewel && pFish_ == null)
		{
			// 함수 종료.
			return;
		}

		// 팝업.
		drawOutline();
		// The order matters: the light is drawn under the box, and the button is drawn last so it
		// sits on top.
		drawBody();
		drawButton();

	} // drawGUI().

	public override void draw()
	{
		base.draw();
		preProcess(TransitionKind.eAlphaScale);
		drawGUI();
		postProcess(TransitionKind.eAlphaScale);
	}

	// 인터랙션이 불가능할 때 그리는 GUI.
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

		// 시간 기록.
		fTime_ += Time.deltaTime;
		// When the threshold is reached, fFrameTime_ is reset to zero and any overshoot is
		// dropped, so each step takes slightly longer than 0.33 s.
		fFrameTime_ += Time.deltaTime;

		// 프레임 갱신.
		if (fFrameTime_ >= 0.33f)
		{
			fFrameTime_ = 0f;

			++iFrame_;
		}
	} // update().
}
