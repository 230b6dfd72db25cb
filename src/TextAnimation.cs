/*
 * Animates a GUI text label through AnimationKey steps that set scale, color, offset and rotation.
 * Update moves time through the keys and either lerps from the previous key to the current one or
 * eases toward the current key each frame. OnGUI then draws the label with those values around its
 * offset center. After iLoop_ full passes the effect hides itself and sends sAction_ through
 * SendMessage on pDelegate_; an iLoop_ of zero or below repeats forever. init and show both reset
 * the running state to the initial values.
 */
using UnityEngine;
using System;
using SYMENEX;

/// <summary>
/// One animation step: time is how long the step lasts in seconds, and the other fields are the
/// values reached at its end.
/// </summary>
[System.Serializable]
public class AnimationKey{
	public float time;
	public float scale;
	public Color color;
		
	public Vector2 offset;
	public float angle;
	
	public AnimationKey(float fScale, float fTime, Color cColor, Vector2 vOffset, float fAngle){
		scale = fScale;
		time = fTime;
		color = cColor;
		offset = vOffset;
		angle = fAngle;
	}
}

public class TextAnimation: Effect{
	//全局属性
	public string sText_;
	public GUIStyle pStyle_;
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
		// cRect_ is replaced once at start, so later edits to it or to iAnchor_ are not
		// re-resized.
		cRect_ = GUIManager.GetRectAResize(cRect_, iAnchor_);
	}
	
	// Update is called once per frame
	void Update () {
		fTime_ += Time.deltaTime;
		if(fTime_ >= pKeys_[iCurr_].time){
			// Subtracting keeps the overshoot: with a key time of 1 and fTime_ 1.02, the next key
			// starts at 0.02. At most one key is passed per frame.
			fTime_ -= pKeys_[iCurr_].time;
			iCurr_ ++;
			if(iCurr_ >= pKeys_.Length){
				iCurr_ = 0;
				iCurrLoop_ ++;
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
			// fR is progress through the current key from 0 to 1. Key 0 starts from the initial
			// values, and its offset starts from zero.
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
			// Each frame closes deltaTime times fSpeed_ of the remaining gap, for example 2% at
			// 0.02 s and speed 1. Key time only decides when the target changes.
			fScale_ += (pKeys_[iCurr_].scale - fScale_)*Time.deltaTime * fSpeed_;
			cColor_ += (pKeys_[iCurr_].color - cColor_)*Time.deltaTime * fSpeed_;
			vOffset_ += (pKeys_[iCurr_].offset - vOffset_)*Time.deltaTime * fSpeed_;
			fAngle_ += (pKeys_[iCurr_].angle - fAngle_)*Time.deltaTime * fSpeed_;
		}
		// Color reaches the label through the style's text color; OnGUI does not tint GUI.color.
		pStyle_.normal.textColor = cColor_;
	}
	
	void OnGUI(){
		GUI.depth = iDepth;
		Color cBackup  = GUI.color;
		Matrix4x4 pBackup = GUI.matrix;		
		
		// The pivot is the rect center moved by the offset scaled by GUIManager.fR_. The label
		// rect is moved by the same amount, so scaling and rotation happen about the label's own
		// center.
		Vector2 vCenter = new Vector2(cRect_.x + cRect_.width/2.0f + vOffset_.x * GUIManager.fR_, cRect_.y + cRect_.height/2.0f + vOffset_.y * GUIManager.fR_);
		GUIUtility.ScaleAroundPivot(new Vector2(fScale_, fScale_), vCenter);
		GUIUtility.RotateAroundPivot(fAngle_,vCenter);
				
		Rect cRect = new Rect(cRect_.x + vOffset_.x * GUIManager.fR_, cRect_.y + vOffset_.y * GUIManager.fR_, cRect_.width, cRect_.height);
		GUI.Label(cRect, sText_, pStyle_);

		// The matrix and color are restored so other GUI draws are not scaled, rotated or tinted.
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
	
	public void setText(string sText){
		sText_ = sText;
	}
	
	/// <summary>
	/// Resets the same state as init but without calling base.init, so replaying starts from the
	/// first key.
	/// </summary>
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
}
