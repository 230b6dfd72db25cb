/*
 * Shows a popup announcing the player's VIP grade: a spinning light behind an emblem, the grade
 * drawn digit by digit, a title, the grade's description and a confirm button. init keeps the
 * instance in shared and splits the current grade into digits before loading styles and textures;
 * setRects places every element from a single 584x922 box centred on screen. draw and
 * drawNotInteractable both wrap drawGUI in the alpha-scale transition. The first frame that draws
 * plays the level-up sound and sets bDidShownActually_, and confirm or Escape hides the popup
 * once, guarded by bIsHiding_.
 */
using UnityEngine;

public class VIPUpgradePopupScene : UIScene
{
	public	static	VIPUpgradePopupScene	shared;
	
	public	float				fTime_;
	public	bool				bDidShownActually_;
	public	LvUpPopupShopBtnDest		eDest;
	
	GUIStyle pTopBG_, pBodyBG_, pGradeUpTitle_;
	Rect rTopBG_, rBodyBG_;

	Texture2D			pEmblem_;
	Rect				rEmblem_;
	Texture2D			pEmblemEffect1_;
	Texture2D			pEmblemEffect2_;
	Rect				rEmblemEffect_;
	
	Texture2D			pLevelText_;		
	Rect				rEmblemVIP_;
	Texture2D			pLevelNum_;			int[]	pLevelNums_;
	
	Texture2D			pCrown_;
	Rect				rCrown_;
	
	Rect		rButton_;
	
	GUIStyle pDesc_, pNextLevel_;
	Rect		rDesc_, rNextLevel_;
	
	public override void init (SceneID iID)
	{
		shared		= this;
		// The digits are taken from the grade here only, so the emblem keeps showing the grade as
		// it was when the popup opened.
		loadItems();
		base.init(iID);
		bDidShownActually_	= false;
		
		bIsHiding_	= false;
		
		pTopBG_		= getTexStyle("img_event_bg", new RectOffset(10, 10, 10, 0));
		pBodyBG_	= getTexStyle("img_event_bg2", new RectOffset(10, 10, 0, 10));
		
		pGradeUpTitle_	= getFontStyle("Nanum", 32, GUIManager.ColorFromHex("ffffffff"), TextAnchor.MiddleCenter, true);
		
		pEmblem_		= getTexture("levelup_454x254");
		pEmblemEffect1_	= getTexture("img_levelup_effect_1");
		pEmblemEffect2_	= getTexture("img_levelup_effect_2");
		
		pLevelText_		= getTexture("text_vip_106x64");

		pLevelNum_		= getTexture("text_number_vip_50x64");

		pCrown_			= getTexture("crown_100x80");
		
		pDesc_			= getFontStyle("Nanum", 20, GUIManager.ColorFromHex("000000ff"), TextAnchor.UpperCenter, true); 
		pNextLevel_		= getFontStyle("Nanum", 20, GUIManager.ColorFromHex("ed732dff"), TextAnchor.UpperCenter, true); 
	}
	
	public override void setRects()
	{
		base.setRects();
		// The box's offsets are minus half its width and height, so its 584x922 size sits around
		// the middle-centre anchor.
		Rect rEmbo = GUIManager.GetRectAResize(-584 * 0.5f, -461, 584, 922, Anchor.eMC);
		
		rEmblem_		= Ex.MoveRect(GUIManager.GetRectAResize(-454 * 0.5f, 140, 454, 254, Anchor.eUL), rEmbo, Anchor.eUC);
		rEmblemEffect_	= Ex.MoveRect(GUIManager.GetRectAResize(-350, -83, 700, 700, Anchor.eUL), rEmbo, Anchor.eUC);
		
		rEmblemVIP_		= Ex.MoveRect(GUIManager.GetRectAResize(-80, 45, 106, 64, Anchor.eUL), rEmblem_, Anchor.eUC);
		
		rCrown_			= Ex.MoveRect(GUIManager.GetRectAResize(-100 * 0.5f, -40, 100, 80, Anchor.eUL), rEmblem_, Anchor.eUC);

		// The vertical offsets stack the panels: the top bar starts at 420 and is 97 tall, so the
		// body starts at 517 and ends at 818, and the button starts at 828.
		rTopBG_			= Ex.MoveRect(GUIManager.GetRectAResize(0, 540 - 120, 584, 97, Anchor.eUL), rEmbo);
		rBodyBG_		= Ex.MoveRect(GUIManager.GetRectAResize(0, 637 - 120, 584, 301, Anchor.eUL), rEmbo);
		
		rButton_		= Ex.MoveRect(GUIManager.GetRectAResize(0, 948 - 120, 584, 95, Anchor.eUL), rEmbo);
		
		rDesc_			= Ex.MoveRect(GUIManager.GetRectAResize(-300, 20, 600, 300, Anchor.eUL), rBodyBG_, Anchor.eUC);
		rNextLevel_		= Ex.MoveRect(GUIManager.GetRectAResize(-300, -50, 600, 30, Anchor.eUL), rBodyBG_, Anchor.eLC);
	}
	
	void drawGUI()
	{
		drawTop();
		drawBody();
		drawEmblem();
		drawButtons();
	}
	
	void drawEmblem()
	{
		// This is the one-time trigger, so the sound plays only on the first frame the emblem is
		// actually drawn.
		if (!bDidShownActually_)
		{
			SFXManager.shared.playWithReducingBGM(SFXKey.eLevelUp);
			
			bDidShownActually_ = true;
		}
		
		Matrix4x4 _tmpMat = GUI.matrix;
		// The rotation grows by 30 degrees per second of level time. The matrix saved above is
		// restored afterwards, so only the two effect textures spin.
		GUIUtility.RotateAroundPivot(Time.timeSinceLevelLoad * 30, rEmblemEffect_.center);
		GUI.DrawTexture(rEmblemEffect_, pEmblemEffect1_);
		GUI.DrawTexture(rEmblemEffect_, pEmblemEffect2_);
		GUI.matrix = _tmpMat;
		
		GUI.DrawTexture(rEmblem_, pEmblem_);
		GUI.DrawTexture(rEmblemVIP_, pLevelText_);
		
		if (pLevelNums_ != null)
		{
			// Each digit cell is 50 wide. The first cell starts 50 - fWidth/2 from the emblem's
			// upper centre, and each later cell steps right by GetX(50). For grade 12 the digits
			// are [1,2], fWidth is 100, and the cells start at offsets 0 and 50.
			float fX = GUIManager.GetX(50, Anchor.eUL);
			float fWidth = pLevelNums_.Length * 50;
			
			Rect rNum = Ex.MoveRect(GUIManager.GetRectAResize(50-fWidth*0.5f, 45, 50, 64, Anchor.eUL), rEmblem_, Anchor.eUC);
			for (int i=0; i<pLevelNums_.Length; ++i)
			{
				// The digit texture holds ten glyphs side by side, so digit d uses u from 0.1*d
				// with width 0.1. For example, 2 samples from 0.2 to 0.3.
				GUI.DrawTextureWithTexCoords(rNum, pLevelNum_, new Rect(0.1f*pLevelNums_[i], 0, 0.1f, 1));
				
				rNum.x += fX;
			}
		}		
		GUI.DrawTexture(rCrown_, pCrown_);
	}
	
	void drawTop()
	{
		GUI.Box(rTopBG_, string.Empty, pTopBG_);
		LabelShadow(rTopBG_, GUIManager.GetText("vip_upgrade_title"), pGradeUpTitle_);
	}
	
	void drawBody()
	{
		GUI.Box(rBodyBG_, string.Empty, pBodyBG_);
		// Both strings are read from the live VIP data on every frame.
		GUI.Label(rDesc_, PlayerManager.shared.pVIP_.data.getAllLine(), pDesc_); 
		GUI.Label(rNextLevel_, PlayerManager.shared.pVIP_.data.getNextLevelString(), pNextLevel_);
	}
	
	void drawButtons()
	{
		// Escape counts as confirm. bIsHiding_ stops the sound and hide() from repeating on later
		// frames while the hide transition runs.
		if (CommonButton(rButton_, GUIManager.GetText("text_button_confirm"), Btn.eA01, bIsPopupOn_)
			|| Input.GetKeyDown(KeyCode.Escape))
		{
			if (!bIsHiding_)
			{
				SFXManager.shared.play(SFXKey.eMenuOK);
				hide();
				bIsHiding_	= true;
			}
		}
	}
	
	void loadItems()
	{
		// The grade is cast to int, then each character of its decimal text is parsed into one
		// digit. For example, 15 becomes "15" and then [1,5].
		string		sLevel		= ((int)PlayerManager.shared.pVIP_.data.iGrade_).ToString();
		pLevelNums_	= new int[sLevel.Length];
		
		for(int i=0; i<sLevel.Length; ++i)
			pLevelNums_[i] = int.Parse(sLevel.Substring(i,1));
	}

	public override void release ()
	{
		base.release();
	}
	
	public override void update (float fTime)
	{
		base.update (fTime);
		
		fTime_ += fTime;
	}
	
	public override void draw ()
	{
		base.draw ();
		
		preProcess(TransitionKind.eAlphaScale);
		{
			// Nothing is drawn while the player's cash is updating. This also delays the
			// first-show sound until the update ends.
			if (!PlayerManager.shared.updatingCash)
				drawGUI();
		}
		postProcess(TransitionKind.eAlphaScale);
	}
	
	public override void drawNotInteractable ()
	{
		base.drawNotInteractable ();
		
		preProcess(TransitionKind.eAlphaScale);
		{
			// Once drawGUI has run, bDidShownActually_ is true, so non-interactable frames stop
			// drawing the popup.
			if (!bDidShownActually_)
				drawGUI();
		}
		postProcess(TransitionKind.eAlphaScale);
	}
}
