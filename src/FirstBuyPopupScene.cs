/*
 * Shows a popup that lists the player's first-purchase cash packs, one row per entry in
 * PlayerManager.shared.pFirstBuyItems_, each with its amount, price, bonus picture and
 * description. init loads the styles and textures and then calls
 * PlayerManager.shared.checkFirstBuyItems; setRects lays out the confirm button and a set of
 * slot-local rects. draw and drawNotInteractable both run the same drawUI pass inside an
 * alpha-scale transition. Tapping a pack opens the shop buy popup for it, and the frame's close
 * control and the confirm button both hide this popup.
 */
using UnityEngine;

public class FirstBuyPopupScene : UIScene
{
	/// <summary>
	/// Assigned in init, so it refers to the instance most recently initialised.
	/// </summary>
	public static FirstBuyPopupScene shared;

	private GUIStyle pTop_;

	private GUIStyle pListBG1_;

	private GUIStyle pListBG2_;

	private Rect rListBG_;

	private GUIStyle pItemSlot_;

	private GUIStyle pBottom_;

	private Rect rBottom_;

	private Rect rBtn_;

	private Texture2D pCashIcon_;

	private GUIStyle pCount_;

	private GUIStyle pPrice_;

	private GUIStyle pDesc_;

	private Texture2D pFirstBuyTag_;

	private Rect rCashIcon_;

	private Rect rCount_;

	private Rect rPriceIcon_;

	private Rect rPrice_;

	private Rect rDesc_;

	private Rect rFirstBuyTag_;

	private Texture2D pFB1Item_;

	private Texture2D pFB2Item_;

	private Texture2D pFB3Item_;

	private Texture2D pFB4Item_m;

	private Texture2D pFB4Item_w;

	private Rect rFBItem_;

	public FirstBuyPopupScene()
	{
	}

	public override void init(SceneID iID)
	{
		FirstBuyPopupScene.shared = this;
		base.init(iID);
		SFXManager.shared.play(SFXKey.eMenuPopup);
		base.initPopup("img_pop_top", "img_list_bg2", "img_pop_bottom", 102f, 600f, 142f, GUIManager.GetText("firstbuy_reward"), 10f);
		this.pListBG1_ = base.getTexStyle("img_list_bg1", new RectOffset(40, 40, 0, 0));
		this.pListBG2_ = base.getTexStyle("img_list_bg2", new RectOffset(40, 40, 0, 0));
		this.pItemSlot_ = base.getTexStyle("img_charge_bg", new RectOffset(20, 20, 20, 20));
		this.pDesc_ = base.getFontStyle("Nanum", 24f, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleLeft, true);
		this.pCashIcon_ = base.getTexture("ic_money2");
		this.pCount_ = base.getFontStyle("Nanum", 20f, GUIManager.ColorFromHex("ffd92aff"), TextAnchor.UpperCenter, true);
		this.pPrice_ = base.getFontStyle("Nanum", 20f, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleRight, true);
		this.pFirstBuyTag_ = base.getTexture("icon_firstbuy");
		this.bAllowEscape_ = true;
		this.bDidCompleteInit_ = true;
		this.pFB1Item_ = base.getTexture("icon_fb_01");
		this.pFB2Item_ = base.getTexture("icon_fb_02");
		this.pFB3Item_ = base.getTexture("icon_fb_03");
		this.pFB4Item_m = base.getTexture("icon_fb_04_male");
		this.pFB4Item_w = base.getTexture("icon_fb_04");
		// Called after every style and texture is loaded; drawItemList reads pFirstBuyItems_ again
		// on every draw, so the rows follow whatever that list holds.
		PlayerManager.shared.checkFirstBuyItems();
	}

	public override void release()
	{
		base.release();
	}

	public override void setRects()
	{
		base.setRects();
		this.rBottom_ = this.rPopupBottomBG_;
		// The confirm button is sized in local units, then moved into the bottom panel and
		// measured from its lower-left corner.
		this.rBtn_ = Ex.MoveRect(GUIManager.GetRectAResize(50f, -118f, 530f, 94f, Anchor.eUL), this.rBottom_, Anchor.eLL);
		// These rects are relative to one item slot; drawItem moves each into the slot it is
		// drawing, so one set serves every row.
		this.rCashIcon_ = GUIManager.GetRectAResize(24f, 10f, 80f, 64f, Anchor.eUL);
		this.rCount_ = GUIManager.GetRectAResize(0f, 60f, 170f, 24f, Anchor.eUL);
		// The negative offsets are read from the slot's lower-right corner, because drawItem moves
		// this rect with Anchor.eLR.
		this.rPrice_ = GUIManager.GetRectAResize(-158f, -48f, 138f, 40f, Anchor.eUL);
		this.rFirstBuyTag_ = GUIManager.GetRectAResize(1f, 1f, 56f, 56f, Anchor.eUL);
		this.rFBItem_ = GUIManager.GetRectAResize(152f, 0f, 144f, 109f, Anchor.eUL);
		this.rDesc_ = GUIManager.GetRectAResize(152f, -24f, 650f, 24f, Anchor.eUL);
	}

	public override void update(float fTime)
	{
		base.update(fTime);
	}

	private void drawOutline()
	{
		if (base.drawPopup(true, this.bIsPopupOn_))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			base.hide();
		}
	}

	private void drawItemList()
	{
		// Rows are 149 units tall and stacked by index, then moved into the popup body, so row 2
		// starts 298 units down. Inside each row the 128-unit slot sits 72 units in and 11 down.
		for (int i = 0; i < PlayerManager.shared.pFirstBuyItems_.Count; i++)
		{
			Rect rect = GUIManager.GetRectAResize(0f, (float)(149 * i), 630f, 149f, Anchor.eUL);
			rect = Ex.MoveRect(rect, this.rPopupBodyBG_);
			this.drawTwoToneBG(rect, i);
			this.drawItem(PlayerManager.shared.pFirstBuyItems_[i], Ex.MoveRect(GUIManager.GetRectAResize(72f, 11f, 128f, 128f, Anchor.eUL), rect));
		}
	}

	private void drawItem(CashData pCD, Rect rSlot)
	{
		// The whole slot is a button. Pressing it requests the shop buy popup and then hands it
		// this pack through ShopBuyPopupScene.shared, so that static must refer to the new popup
		// by the time setItem runs.
		if (UIScene.ScalingButton(rSlot, string.Empty, this.pItemSlot_, this.bIsPopupOn_))
		{
			SceneManager.shared.addPopupOnMainThread(SceneID.eShopBuyPopup, true);
			ShopBuyPopupScene.shared.setItem(pCD, ShopKind.eNormalShop);
		}
		GUI.DrawTexture(Ex.MoveRect(this.rCashIcon_, rSlot), this.pCashIcon_);
		// The format "###,##0" groups thousands and keeps at least one digit: 1500 shows as
		// "x1,500" and 0 as "x0".
		UIScene.LabelShadow(Ex.MoveRect(this.rCount_, rSlot), "x" + pCD.iAmount_.ToString("###,##0"), this.pCount_);
		// The first-buy tag appears only for packs flagged as first gifts whose
		// canGetFirstBuyReward still returns true.
		if (pCD.bFirstGift_ && pCD.canGetFirstBuyReward())
		{
			GUI.DrawTexture(Ex.MoveRect(this.rFirstBuyTag_, rSlot), this.pFirstBuyTag_);
		}
		GUI.Label(Ex.MoveRect(this.rPrice_, rSlot, Anchor.eLR), pCD.getTierPrice(), this.pPrice_);
		// Pack cash_04 picks its picture and text key by character type: eMyoung gets the "_w"
		// picture and key, and every other type gets the male picture and the "_m" key.
		if (pCD.sName_ == "cash_04")
		{
			if (PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)
			{
				GUI.DrawTexture(Ex.MoveRect(this.rFBItem_, rSlot), this.pFB4Item_w);
				GUI.Label(Ex.MoveRect(this.rDesc_, rSlot, Anchor.eLL), GUIManager.GetText("info_firstbuy_" + pCD.sName_ + "_w"), this.pDesc_);
			}
			else
			{
				GUI.DrawTexture(Ex.MoveRect(this.rFBItem_, rSlot), this.pFB4Item_m);
				GUI.Label(Ex.MoveRect(this.rDesc_, rSlot, Anchor.eLL), GUIManager.GetText("info_firstbuy_" + pCD.sName_ + "_m"), this.pDesc_);
			}
		}
		else
		{
			// cash_01 to cash_03 each have their own picture. Any other name draws no picture but
			// still gets a description, looked up as "info_firstbuy_" plus the name, e.g.
			// "info_firstbuy_cash_02".
			if (pCD.sName_ == "cash_01")
			{
				GUI.DrawTexture(Ex.MoveRect(this.rFBItem_, rSlot), this.pFB1Item_);
			}
			else if (pCD.sName_ == "cash_02")
			{
				GUI.DrawTexture(Ex.MoveRect(this.rFBItem_, rSlot), this.pFB2Item_);
			}
			else if (pCD.sName_ == "cash_03")
			{
				GUI.DrawTexture(Ex.MoveRect(this.rFBItem_, rSlot), this.pFB3Item_);
			}
			GUI.Label(Ex.MoveRect(this.rDesc_, rSlot, Anchor.eLL), GUIManager.GetText("info_firstbuy_" + pCD.sName_), this.pDesc_);
		}
	}

	private void drawTwoToneBG(Rect rBase, int i)
	{
		// Even rows use the first background and odd rows the second, so row 0 gets img_list_bg1
		// and row 1 gets img_list_bg2.
		if (i % 2 == 0)
		{
			GUI.Box(rBase, string.Empty, this.pListBG1_);
		}
		else
		{
			GUI.Box(rBase, string.Empty, this.pListBG2_);
		}
	}

	private void drawBottom()
	{
		if (UIScene.CommonButton(this.rBtn_, GUIManager.GetText("text_button_confirm"), Btn.eA01, this.bIsPopupOn_, 0f, 0f))
		{
			SFXManager.shared.play(SFXKey.eMenuOK);
			base.hide();
		}
	}

	private void drawUI()
	{
		this.drawOutline();
		this.drawItemList();
		this.drawBottom();
	}

	public override void draw()
	{
		base.draw();
		// Both draw paths wrap drawUI in matching alpha-scale pre and post steps, so the popup
		// looks the same either way; the widgets inside receive bIsPopupOn_.
		base.preProcess(TransitionKind.eAlphaScale);
		this.drawUI();
		base.postProcess(TransitionKind.eAlphaScale);
	}

	public override void drawNotInteractable()
	{
		base.drawNotInteractable();
		base.preProcess(TransitionKind.eAlphaScale);
		this.drawUI();
		base.postProcess(TransitionKind.eAlphaScale);
	}
}
