/*
 * Emits short-lived textured rectangles sized from the screen and drawn with immediate-mode GUI.
 * After a random interval, Update spawns a random-sized batch of copies of randomly chosen
 * template sequences. Every frame it ticks each live copy and drops those whose lifetime has run
 * out, and OnGUI draws the rest with pTex_. Each Particle2DSequence template holds ranges, and
 * getInstance rolls concrete values from them into a new copy that scales about its center, spins
 * and fades in and out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SYMENEX;
public class Particle2D: Effect{
	public Vector2 vFrequencyRange_ = new Vector2(0.5f, 1.0f);
	public Vector2 vEmitRange_  = Vector2.one;
	
	float fFrequency_;
	private float fTime_;
	
	
	
	public Particle2DSequence[] pSequences_;
	/// <summary>
	/// Live copies made by getInstance; only these are ticked and drawn, never the templates in
	/// pSequences_.
	/// </summary>
	public ArrayList pSequenceArray_ = new ArrayList();
	
	public Texture2D pTex_;
	
	/// <summary>
	/// Expired copies are collected here and removed after the loop, because removing from an
	/// ArrayList inside foreach over it throws.
	/// </summary>
	public ArrayList pRemove_ = new ArrayList();
	
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		fTime_ += Time.deltaTime;
		if(fTime_ > fFrequency_){
			//生成一组
			fFrequency_ = UnityEngine.Random.Range(vFrequencyRange_.x, vFrequencyRange_.y);
			
			fTime_ = 0;
			// The integer Range excludes its maximum, so vEmitRange_ (1, 3) emits 1 or 2. Equal
			// ends such as the default (1, 1) always emit exactly 1.
			int count = UnityEngine.Random.Range((int)vEmitRange_.x, (int)vEmitRange_.y);
			for(int i = 0; i < count; i ++){
				// Each template is equally likely; the exclusive upper bound keeps the index
				// inside the array.
				int iRand = UnityEngine.Random.Range(0, pSequences_.Length);
				Particle2DSequence pSeq = pSequences_[iRand].getInstance();
				pSequenceArray_.Add(pSeq);
			}
		}
		
		foreach(Particle2DSequence pSeq in pSequenceArray_){
			if(!pSeq.update(Time.deltaTime)){
				pRemove_.Add(pSeq);
			}
		}
		foreach(Particle2DSequence pSeq in pRemove_){
			pSequenceArray_.Remove(pSeq);
		}
		pRemove_.Clear();
		
	}
	
	public override void init(){
		base.init();
		fFrequency_ = UnityEngine.Random.Range(vFrequencyRange_.x, vFrequencyRange_.y);
		fTime_ = 0;
		
	}
	
	void OnGUI(){
		GUI.depth = iDepth;
		foreach(Particle2DSequence pSeq in pSequenceArray_){
			pSeq.draw(pTex_);
		}
	}
	
	public override void show(){
		// Starts a fresh emission cycle and puts one copy on screen at once instead of waiting out
		// the first interval.
		fFrequency_ = UnityEngine.Random.Range(vFrequencyRange_.x, vFrequencyRange_.y);
		fTime_ = 0;
		
		int iRand = UnityEngine.Random.Range(0, pSequences_.Length);
		Particle2DSequence pSeq = pSequences_[iRand].getInstance();
		pSequenceArray_.Add(pSeq);
		
		base.show();
	}
	
	public override void hide(){
		base.hide();
		// Drops every live copy so that a later show starts from an empty screen.
		pSequenceArray_.Clear();
		pRemove_.Clear();
	}
	
}

[System.Serializable]
public class Particle2DSequence{
	public Anchor iAnchor_;//尺寸基于屏幕的那条边
	public InitialSize iInitialSize_;
	
	private Rect cRectBegin_;
	private Rect cCurrRect_;
	public Vector2 vScaleBeginRange_ = Vector2.one;
	public Vector2 vScaleEndRange_ = Vector2.one;
	private Vector2 vScaleRange_ = Vector2.one;
	public Color cColor_ = Color.white;
	private Color cCurrColor_;
	
	public Vector2 vLifeTimeRange_ = Vector2.one;
	private float fTime_;
	private float fLifeTime_ = 1.0f;
	
	public Vector2 vAngularSpeedRange_ = Vector2.zero; 	
	public Vector2 vAngleRange_ = Vector2.zero; 
	private float fAngularSpeed_;
	private float fAngle_;
	
	public Particle2DSequence(){
		
	}
	
	/// <summary>
	/// Rolls each range once into a new object, so each emitted copy differs while the template
	/// itself is left untouched; vScaleRange_ holds the start scale in x and the end scale in y.
	/// </summary>
	public Particle2DSequence getInstance(){
		Particle2DSequence pResult = new Particle2DSequence();
		if(iInitialSize_ == InitialSize.eFullScreen){
			pResult.cRectBegin_ = new Rect(0, 0, Screen.width, Screen.height);		
		}else if(iInitialSize_ == InitialSize.eFullWidth){
			// A square as wide as the screen, centered vertically: an 800x600 screen gives Rect(0,
			// -100, 800, 800).
			pResult.cRectBegin_ = new Rect(0, (Screen.height-Screen.width)*0.5f, Screen.width, Screen.width);		
		}else if(iInitialSize_ == InitialSize.eFullHeight){
			pResult.cRectBegin_ = new Rect((Screen.width-Screen.height)*0.5f, 0, Screen.height, Screen.height);		
		}		
		
		pResult.vScaleRange_ = new Vector2(UnityEngine.Random.Range(vScaleBeginRange_.x, vScaleBeginRange_.y),
			UnityEngine.Random.Range(vScaleEndRange_.x, vScaleEndRange_.y));
		pResult.cColor_ = cColor_;
		pResult.fLifeTime_ = UnityEngine.Random.Range(vLifeTimeRange_.x, vLifeTimeRange_.y);
		pResult.fAngularSpeed_ = UnityEngine.Random.Range(vAngularSpeedRange_.x, vAngularSpeedRange_.y);
		pResult.fAngle_ = UnityEngine.Random.Range(vAngleRange_.x, vAngleRange_.y);
		pResult.init();
		return pResult;
	}
	
	public void init(){
		fTime_ = 0;
		cCurrRect_ = cRectBegin_;
		cCurrColor_ = cColor_;
		// Copies start fully transparent, and update fades the alpha in.
		cCurrColor_.a = 0;
	}
	
	public bool update(float fTime){
		fTime_ += fTime;
		// Returning false tells Particle2D to remove this copy.
		if(fTime_ > fLifeTime_){
			return false;
		}
		float fRatio = fTime_/fLifeTime_;
		// The factor is growth relative to the start rect. Start scale 1 and end scale 2 at half
		// life give 0.5, so a 100-wide rect becomes 150 wide and x moves left by 25 to keep the
		// center fixed.
		float fScaleFactory = Mathf.Lerp(vScaleRange_.x,vScaleRange_.y,fRatio) - 1.0f;
		Vector2 vOffset = new Vector2(cRectBegin_.width * fScaleFactory, cRectBegin_.height * fScaleFactory);
		cCurrRect_.x = cRectBegin_.x - vOffset.x * 0.5f;
		cCurrRect_.y = cRectBegin_.y - vOffset.y * 0.5f;
		cCurrRect_.width = cRectBegin_.width  + vOffset.x;
		cCurrRect_.height = cRectBegin_.height + vOffset.y;
		
		fAngle_ += fTime * fAngularSpeed_;
		
		//透明度变化
		if(fRatio < 0.1f){
			cCurrColor_.a = cColor_.a * fRatio * 10.0f;
		}else if(fRatio > 0.9f){
			cCurrColor_.a = cColor_.a * (1.0f-fRatio) * 10.0f;
		}else{
			cCurrColor_.a = cColor_.a * 1.0f;
		}
		
		return true;
	}
	
	public void draw(Texture2D pTex){
		GUI.color = cCurrColor_;
		// GUI.matrix is restored after drawing so this copy's rotation does not carry into later
		// GUI draws.
		Matrix4x4 pBackup = GUI.matrix;
		GUIUtility.RotateAroundPivot(fAngle_,cCurrRect_.center);		
		GUI.DrawTexture(cCurrRect_, pTex);
		GUI.matrix = pBackup;
		
	}
}
