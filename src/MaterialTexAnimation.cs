/*
 * Plays a sprite sheet on this object's material by moving the main texture offset across a grid
 * of iX_ columns, one cell every fFrameTime_ seconds, wrapping after iTotalFrame_ frames.
 */
using UnityEngine;
using SYMENEX;


public class MaterialTexAnimation : MonoBehaviour{
  		
	
	public int iX_            = 1;//横向frame个数
	public int iY_            = 1;//纵向frame个数
	public int iCurrFrame_    = 0;//当前frame	
	public int iTotalFrame_   = 1;//总共frame个数	
	public float fWidth_      = 1.0f;//每个frame的相对于整张纹理的长度
	public float fHeight_     = 1.0f;//高度
	public float fFrameTime_  = 0.04f;//每帧间隔		
  private Material pMaterial_;//材质	
	private float fTime_;//当前作用时间
	
	public Vector2 vOffset_;//每个单位的起始位置
	private Vector2 vScaling_;
	void Start(){
		pMaterial_ = renderer.material;//动态使用材质
		fTime_     = 0;
		iCurrFrame_ = 0;
		
		vScaling_.x = fWidth_;
		vScaling_.y = fHeight_;
		pMaterial_.SetTextureScale("_MainTex", vScaling_);		

	}	
	void Update(){		
		fTime_ += Time.deltaTime;//计时		
		if(fTime_ > fFrameTime_){
			fTime_ = 0;
			iCurrFrame_ ++; //换frame
			if(iCurrFrame_ >= iTotalFrame_)//整个流程结束，循环
				iCurrFrame_ = 0;
			 
			//计算出下一单位的开始位置信息，并重新设置
			int x = iCurrFrame_ % iX_;
			int y = iCurrFrame_ / iX_;
			vOffset_.x = (float)x * fWidth_;
			// Rows count down from the top of the texture. With iX_ 4 and fHeight_ 0.25, frame 5
			// gives x 1 and y 1, so the offset is (fWidth_, 0.5).
			vOffset_.y = 1.0f - (float)(y+1) * fHeight_;
			pMaterial_.SetTextureOffset("_MainTex", vOffset_);	
 
		}
	}
	

}
