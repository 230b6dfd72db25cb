/*
 * A Unity camera controller that, in each LateUpdate, eases its yaw, pitch and position according
 * to FishingManager.shared.iState_. It follows the bait while the bait is flying past the rod's
 * start distance or while the player waits or hooks. Otherwise it sits at a fixed offset from the
 * rod, turned by the yaw. A full-screen curtain drawn in OnGUI fades once fishing leaves eNone.
 * Start reads CurrRod.shared, so the rod must exist by then.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraManager:MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently awakened instance is the one every static caller uses.
	/// </summary>
	public static CameraManager		shared;
	
	//Angle
	private Quaternion	qIniRotation_;
	public float		fAngle_		= 0.0f;
	/// <summary>
	/// Pitch in degrees about world right. setHeadup sets it to -30, and eEnter raises it by 13 per
	/// second up to 0, which takes about 2.3 seconds.
	/// </summary>
	public float		fHeadAngle_	= 0.0f;
	
	//Black Curtain
	public Texture2D	pCurtain_	= null;
	/// <summary>
	/// Eased toward 0 by losing a deltaTime fraction each step, for example from 1.0 to about 0.983
	/// at 60 fps. It stops changing below 0.01.
	/// </summary>
	public float		fAlpha_		= 1.0f;
	
	public GameObject	pFishCamera_;
	public float		fDistFromTarget_ = 3f;
	/// <summary>
	/// Captured once in Start as the camera-to-rod vector, then turned by fAngle_ and added to the
	/// rod's vPosition_.
	/// </summary>
	private Vector3		vOffset_;
	public Vector3		vFishCameraAngle_ = Vector3.zero;

	public 	Vector3		vFA_ = new Vector3(30, 0, 0);
	public 	Vector3		vFP_ = new Vector3(2, 3, -7);

	List<GarbageData>	pGs = new List<GarbageData>();

	void Awake()
	{
		shared = this;
		
		//Black Curtain
		if(pCurtain_ == null)
		{
			// A 1x1 texture, so the loops touch its single pixel.
			pCurtain_ = new Texture2D(1, 1);
			for(int xx=0; xx<1; xx++)
				for(int yy=0; yy<1; yy++)
					pCurtain_.SetPixel(xx, yy, Color.white);
			pCurtain_.Apply();
		}

		AreaManager.ApplyEnvironment();
	}
	
	void Start()
	{
		GarbageData.AllocGarbageList(ref pGs);

		qIniRotation_	= transform.rotation;
		camera.useOcclusionCulling = false;

		// If there is no child named FishCamera, .gameObject throws here.
		pFishCamera_	= transform.FindChild("FishCamera").gameObject;
		
		vOffset_	= transform.position - CurrRod.shared.transform.position;
		
		// Order matters: prepare sets the distance to 1, but setHeadup then sets it to 3 and
		// raises the curtain.
		prepare();
		setHeadup();
	}

	public void setCameraAngle(CharacterState iEnding)
	{
		if(iEnding == CharacterState.eEnding1)
		{
		}
		else if(iEnding == CharacterState.eEnding2)
		{
		}
	}

	static public void SetActive(bool bActive)
	{
		if(shared != null)
		{
			shared.camera.enabled = bActive;

			if(bActive)
			{
				// SetActive does nothing when shared is null.
				Camera.SetupCurrent(shared.camera);

				Log.Print("turnOnCamera");
			}
			else
			{
				Log.Print("turnOffCamera");
			}
		}
	}

	void LateUpdate()
	{
		// In eEnter, updateRotation applies this decay again, so the curtain fades twice as fast
		// per frame.
		if(FishingManager.shared.iState_ != FishingState.eNone && fAlpha_ > 0.01f)
			fAlpha_ += (0 - fAlpha_) * Time.deltaTime;
		
		updateRotation();
		updatePosition();
	}
	
	void updateRotation()
	{
		if(FishingManager.shared.iState_ == FishingState.eNone)
		{
		}		
		else if(FishingManager.shared.iState_ == FishingState.eEnter)
		{
			fHeadAngle_ = Mathf.Min(fHeadAngle_ + Time.deltaTime * 13.0f, 0.0f);
			// Sways the yaw by plus or minus 5 degrees with time since level load.
			fAngle_		= Mathf.Cos(Time.timeSinceLevelLoad) * 5f;
			// Left-multiplying applies the yaw and then the pitch about world axes on top of the
			// initial rotation.
			transform.rotation = Quaternion.AngleAxis(fHeadAngle_, Vector3.right) * Quaternion.AngleAxis(fAngle_, Vector3.up) * qIniRotation_;
			if(fAlpha_ > 0.01f)
				fAlpha_ += (0 - fAlpha_) * Time.deltaTime;
		}
		else if(FishingManager.shared.iState_ == FishingState.eSuccess)
		{
			if((FishingManager.shared.iEnding_ == CharacterState.eEnding1 && FishingManager.shared.bCut1Played_))
			{
				fHeadAngle_	+= (0 - fHeadAngle_) * Time.deltaTime * 5.0f;

				if(CharacterManager.shared.bZoomIn_)
				{
					fAngle_	+= (0 - fAngle_) * Time.deltaTime * 2.0f;
				}
				else
				{
					// When not zoomed, the yaw settles at 5 degrees.
					fAngle_	+= (5 - fAngle_) * Time.deltaTime * 5.0f;
				}
			}
			else if(FishingManager.shared.iEnding_ == CharacterState.eEnding2 && FishingManager.shared.bCut2Played_)
			{
				fHeadAngle_	+= (0 - fHeadAngle_) * Time.deltaTime * 5.0f;
				
				if(CharacterManager.shared.bZoomIn_)
				{
					fAngle_	+= (0 - fAngle_) * Time.deltaTime * 2.0f;
				}
				else
				{
					fAngle_	+= (5 - fAngle_) * Time.deltaTime * 5.0f;
				}
			}

			transform.rotation = Quaternion.AngleAxis(fHeadAngle_, Vector3.right) * Quaternion.AngleAxis(fAngle_, Vector3.up) * qIniRotation_;
		}
		else if(FishingManager.shared.iState_ == FishingState.eRunaway ||
				FishingManager.shared.iState_ == FishingState.eLineSnapped)
		{
			fHeadAngle_	+= (0 - fHeadAngle_) * Time.deltaTime * 5.0f;

			fAngle_ += (CurrRod.shared.fFacingAngle_ - fAngle_) * Time.deltaTime * 5f;
			transform.rotation = Quaternion.AngleAxis(fHeadAngle_, Vector3.right) * Quaternion.AngleAxis(fAngle_, Vector3.up) * qIniRotation_;
		}
		else if(FishingManager.shared.iState_ == FishingState.eCasting)
		{
			fHeadAngle_	+= (0 - fHeadAngle_) * Time.deltaTime;
			
			fAngle_ += (CurrRod.shared.fFacingAngle_ - fAngle_) * Time.deltaTime * 5f;
			transform.rotation = Quaternion.AngleAxis(fHeadAngle_, Vector3.right) * Quaternion.AngleAxis(fAngle_, Vector3.up) * qIniRotation_;
		}
		else
		{
			fHeadAngle_	+= (0 - fHeadAngle_) * Time.deltaTime;
			
			// The rod's sideways tilt adds at most 3 degrees, for example y=30 gives 4.5, which is
			// clamped to 3.
			fAngle_ += (CurrRod.shared.fFacingAngle_ + Mathf.Clamp(CurrRod.shared.vCurrAngle_.y * 0.15f, -3, 3) - fAngle_) * Time.deltaTime * 5f;
			transform.rotation = Quaternion.AngleAxis(fHeadAngle_, Vector3.right) * Quaternion.AngleAxis(fAngle_, Vector3.up) * qIniRotation_;
		}
	}
	
	void updatePosition()
	{
		// eFlying is followed only once the bait's z has passed the rod's vDistanceStart_.z.
		if((FishingManager.shared.iState_ == FishingState.eFlying && CurrBait.shared.transform.position.z > CurrRod.shared.vDistanceStart_.z) ||
			FishingManager.shared.iState_ == FishingState.eWaiting ||
			FishingManager.shared.iState_ == FishingState.eHookingTutorial ||
			FishingManager.shared.iState_ == FishingState.eHooking)
		{
			fDistFromTarget_ += (3f - fDistFromTarget_) * Time.deltaTime * 2f;
			// The target is the bait plus (0,1,-3) normalized to about (0,0.32,-0.95) and turned
			// by the yaw. At a distance of 3, that puts the camera about 0.95 above and 2.85
			// behind the bait.
			transform.position += (CurrBait.shared.transform.position + (Quaternion.AngleAxis(fAngle_, Vector3.up) * new Vector3(0f, 1f, -3f)).normalized * fDistFromTarget_ - transform.position) * Time.deltaTime * 5f;
		}
		else if(FishingManager.shared.iState_ == FishingState.eSuccess)
		{
			if((FishingManager.shared.iEnding_ == CharacterState.eEnding1 && FishingManager.shared.bCut1Played_))
			{
				// After the first ending's cut, the camera drops and pulls back by 0.3.
				transform.position = CurrRod.shared.vPosition_ + Quaternion.AngleAxis(fAngle_, Vector3.up) * vOffset_ + new Vector3(0, -0.3f, -0.3f);
			}
			else
			{
				transform.position = CurrRod.shared.vPosition_ + Quaternion.AngleAxis(fAngle_, Vector3.up) * vOffset_;
			}
		}
		else
		{
			transform.position = CurrRod.shared.vPosition_ + Quaternion.AngleAxis(fAngle_, Vector3.up) * vOffset_;
		}
	}
	
	void OnGUI()
	{
		if(FishingManager.shared.iState_ == FishingState.eNone) return;
		

		if(fAlpha_ > 0.01f)
		{
			int depth = GUI.depth;
			// The depth is lowered so the curtain draws over other GUI, then restored.
			GUI.depth = -1;
			
			GUI.color = new Color(1, 1, 1, fAlpha_);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), pCurtain_);
			
			GUI.depth = depth;
		}
	}


	public void setHeadup()
	{
		fAlpha_		= 1.0f;
		fHeadAngle_	= -30f;
		fDistFromTarget_ = 3f;
	}

	public void prepare()
	{
		// Starts close, so the follow states ease out toward 3.
		fDistFromTarget_ = 1f;

		vFishCameraAngle_ = Vector3.zero;
		pFishCamera_.transform.localPosition = Vector3.zero;
		pFishCamera_.transform.localRotation = Quaternion.identity;
	}

	public void setDistance(float fDist)
	{
		fDistFromTarget_ = fDist;
	}
}
