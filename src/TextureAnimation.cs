/*
 * Animates a stack of GUI textures through AnimationKey steps that set scale, color, offset and
 * rotation. It uses the same timing, loop counting and end-of-loop hide and SendMessage as the
 * text version. Update either lerps between keys or eases toward the current key. OnGUI tints
 * through GUI.color and draws every texture in pTextures_ into the same rect around the offset
 * center. updateGlobalTexture swaps each texture for a language-specific one when GUIManager lists
 * it.
 */
using UnityEngine;
using SYMENEX;

public class TextureAnimation: Effect{
	//全局属性
	public Texture2D[] pTextures_;
	public float fTime_;
	
	//动画属性
	public Anchor iAnchor_;
	public Rect cRect_;
	public float fInitScale_ = 1.0f;
	public Color cInitColor_ = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	public float fInitAngle_;
	
	//动态属性
	private float fScale_ = 1.0f;
	private Color cColor_ = Color.white;
	private Vector2 vOffset_ = Vector2.zero;
	private float fAngle_;
	
	public AnimationKey[] pKeys_ = new AnimationKey[]{new AnimationKey(1.0f, 1.0f, Color.white, Vector2.zero, 0f)};
	private int iCurr_;  //当前进行的key
	private int iCurrLoop_; //当前的遍历次数
	public float fSpeed_ = 1.0f;//动画速度系数	
	public bool bLerp_; //是否使用差值动画
	public int iLoop_ = 1;//播放循环
	
	// Use this for initialization
	void Start () {
		cRect_ = GUIManager.GetRectAResize(cRect_, iAnchor_);
	}
	
	// Update is called once per frame
	void Update () {
		fTime_ += Time.deltaTime;
		if(fTime_ >= pKeys_[iCurr_].time){
			// The overshoot carries into the next key: a key time of 0.5 and fTime_ 0.53 leave
			// 0.03. Only one key is passed per frame.
			fTime_ -= pKeys_[iCurr_].time;
			iCurr_ ++;
			if(iCurr_ >= pKeys_.Length){
				iCurr_ = 0;
				iCurrLoop_ ++;
				// An iLoop_ of zero or below never stops. Otherwise the effect hides after iLoop_
				// full passes over all keys.
				if(iLoop_ > 0 && iCurrLoop_ >= iLoop_){
					hide();
					if(pDelegate_ != null && ! string.IsNullOrEmpty(sAction_)){						
						pDelegate_.SendMessage(sAction_);
					}
					return;
				}
			}
		}
		if(bLerp_){//使用差值
			// Progress through the current key runs from 0 to 1; key 0 starts from the initial
			// values and a zero offset.
			float fR = 	fTime_/pKeys_[iCurr_].time;
			if(iCurr_ == 0){
				fScale_  = Mathf.Lerp(fInitScale_, pKeys_[iCurr_].scale, fR);
				cColor_  = Color.Lerp(cInitColor_, pKeys_[iCurr_].color, fR);
				vOffset_ = Vector2.Lerp(Vector2.zero, pKeys_[iCurr_].offset, fR);
				fAngle_  = Mathf.Lerp(fInitAngle_, pKeys_[iCurr_].angle, fR);
			}else{
				fScale_  = Mathf.Lerp(pKeys_[iCurr_-1].scale, pKeys_[iCurr_].scale, fR);
				cColor_  = Color.Lerp(pKeys_[iCurr_-1].color, pKeys_[iCurr_].color, fR);
				vOffset_ = Vector2.Lerp(pKeys_[iCurr_-1].offset, pKeys_[iCurr_].offset, fR);
				fAngle_  = Mathf.Lerp(pKeys_[iCurr_-1].angle, pKeys_[iCurr_].angle, fR);
			}
		}else{
			// This eases without using key time for shape: each frame closes deltaTime times
			// fSpeed_ of the remaining gap toward the current key.
			fScale_ += (pKeys_[iCurr_].scale - fScale_)*Time.deltaTime * fSpeed_;
			cColor_ += (pKeys_[iCurr_].color - cColor_)*Time.deltaTime * fSpeed_;
			vOffset_ += (pKeys_[iCurr_].offset - vOffset_)*Time.deltaTime * fSpeed_;
			fAngle_ += (pKeys_[iCurr_].angle - fAngle_)*Time.deltaTime * fSpeed_;
		}
	}
	
	void OnGUI(){
		GUI.depth = iDepth;
		Color cBackup  = GUI.color;
		// The tint is set on GUI.color, which every texture in the loop below uses, and it is
		// restored after drawing.
		GUI.color = cColor_;
		Matrix4x4 pBackup = GUI.matrix;		
		// The pivot follows the offset scaled by GUIManager.fR_, so scaling and rotation stay
		// centered on the moved rect.
		Vector2 vCenter = new Vector2(cRect_.x + cRect_.width/2.0f + vOffset_.x * GUIManager.fR_, cRect_.y + cRect_.height/2.0f + vOffset_.y * GUIManager.fR_);
		
		GUIUtility.ScaleAroundPivot(new Vector2(fScale_, fScale_), vCenter);
		GUIUtility.RotateAroundPivot(fAngle_,vCenter);
		// All textures share one rect, so later entries draw over earlier ones.
		foreach(Texture2D pTex in pTextures_){			
			GUI.DrawTexture(new Rect(cRect_.x + vOffset_.x * GUIManager.fR_, cRect_.y + vOffset_.y * GUIManager.fR_, cRect_.width, cRect_.height), pTex);
		}
		GUI.matrix = pBackup;
		GUI.color = cBackup;
	}
	
	public override void init(){
		base.init();
		fAngle_ = fInitAngle_;
		vOffset_ = Vector3.zero;
		cColor_ = cInitColor_;
		fScale_ = fInitScale_;
		fTime_ = 0;
		iCurr_ = 0;
		iCurrLoop_ = 0;
	}
	
	public override void show(){
		fAngle_ = fInitAngle_;
		vOffset_ = Vector3.zero;
		cColor_ = cInitColor_;
		fScale_ = fInitScale_;
		fTime_ = 0;
		iCurr_ = 0;
		iCurrLoop_ = 0;
		base.show();
	}
	
	public override void hide(){
		base.hide();
	}
	
	/// <summary>
	/// Adds the suffix for the current language to each texture's name and, if
	/// GUIManager.shared.pUITextures_ has that key, loads the texture from its sPath_. For example,
	/// a texture named title under eJP looks up title_jp. Entries with no match keep their current
	/// texture.
	/// </summary>
	public override void updateGlobalTexture(){
		for(int i=0;i<pTextures_.Length;i++){
			string sTexName = pTextures_[i].name;
			if(GUIManager.iLanguage_ == Language.eUS){
				sTexName += "_us";
			}else if(GUIManager.iLanguage_ == Language.eJP){
				sTexName += "_jp";
			}else if(GUIManager.iLanguage_ == Language.eCN){
				sTexName += "_cn";
			}
			if(GUIManager.shared.pUITextures_.ContainsKey(sTexName)){				
				pTextures_[i] =(Texture2D)DataManager.GetResource(GUIManager.shared.pUITextures_[sTexName].sPath_,typeof(Texture2D));
			}
		}
	}
}
