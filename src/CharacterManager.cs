/*
 * Keeps one persistent 3D player character that appears behind the menu screens and during
 * fishing. It manages the background quad, the character model and its outfit parts, the rod and
 * reel gear, a physics-driven fishing line, the aura effects, and a camera that moves toward
 * preset poses. Most callers work through setState, which decides what is visible, where the
 * character stands and which clip plays. The set* equipment methods rebuild the gear through
 * loadGears or the outfit textures through applyWears. Start must run init before load or
 * loadCharacter is called, because init creates the lists, dictionaries and shaders they rely on.
 * Each frame, Update moves the camera and polls state-specific conditions, and LateUpdate rebuilds
 * the fishing-line vertices from the joint chain.
 */
using System.Collections.Generic;

using UnityEngine;

public class CharacterManager : MonoBehaviour
{
	/// <summary>
	/// World-space targets that setState passes to setPosition. The fishing and failed-ending
	/// positions compare equal, because -0.0f equals 0.0f, so both fishing and failed states place
	/// the character at the same point.
	/// </summary>
	public static Vector3 vFishingPosition_ = new Vector3( 0.0f, 1.0f, -38.5f );
	public static Vector3 vFailedEndingPosition_ = new Vector3( -0.0f, 1.0f, -38.5f );
	public static Vector3 vRockPosition_ = new Vector3( 0.0f, 1.0f, -38.0f );
	/// <summary>
	/// Both stay at the origin, so the stand states place the character at the manager's local
	/// origin.
	/// </summary>
	public static Vector3 vTitlePosition_ = Vector3.zero;
	public static Vector3 vLookForward_ = Vector3.zero;
	public static Vector3 vLookFishing_ = new Vector3( 0.0f, 0.0f, 0.0f );
	public static Vector3 vLookCamera_ = new Vector3( 0.0f, 180.0f, 0.0f );
	/// <summary>
	/// Indexed by (int)CharacterType in setState. init creates exactly two entries, both zero, so
	/// only character types whose integer value is 0 or 1 can be indexed without an
	/// IndexOutOfRangeException.
	/// </summary>
	public static Vector3[] vFishingPositionOffset_;

	/// <summary>
	/// These fields are read only when bFriend_ is true. In that case applyWears dresses the model
	/// as iFriendCharacterType_, setAura uses these rod and reel objects, and applyBG uses the
	/// friend background layout.
	/// </summary>
	public CharacterType	iFriendCharacterType_ = CharacterType.eMyoung;
	public bool				bFriend_ = false;
	public Rod				pFriendRod_ = null;
	public Reel				pFriendReel_ = null;

	/// <summary>
	/// Singleton reference assigned in Awake. Other code, including loadGears itself, reaches the
	/// manager through it.
	/// </summary>
	public static CharacterManager shared = null;
	/// <summary>
	/// LateUpdate exits immediately while this is false. loadGears clears it at entry and sets it
	/// only on its last line, so line simulation never runs against half-built gear.
	/// </summary>
	public bool bGearLoaded_ = false;

	/// <summary>
	/// Read every frame by Update and by applyBG. setState assigns it before doing any work, so
	/// methods called from inside a case already see the new state.
	/// </summary>
	public CharacterState iState_ = CharacterState.eStandWithGear;

	/// <summary>
	/// Camera rotation presets, filled in init from the camera's starting orientation.
	/// vTargetAngle_ is the goal and vCurrAngle_ is what Update writes to the camera each frame.
	/// </summary>
	public Vector3 vCenterAngle_ = Vector3.zero;
	/// <summary>
	/// Two-entry arrays indexed by (int)CharacterType in toTitle, so each character gets its own
	/// title framing.
	/// </summary>
	public Vector3[] vTitleAngle_ = null;
	public Vector3 vShopAngle_ = Vector3.zero;
	public Vector3 vInventoryAngle_ = Vector3.zero;
	public Vector3 vCharacterSelectAngle_ = Vector3.zero;
	public Vector3 vCharacterInfoAngle_ = Vector3.zero;
	public Vector3 vPoongAngle_ = Vector3.zero;
	public Vector3 vMyoungAngle_ = Vector3.zero;
	public Vector3 vTargetAngle_ = Vector3.zero;
	public Vector3 vCurrAngle_ = Vector3.zero;

	/// <summary>
	/// Camera position presets. vInitPos_ is captured from the camera in init and used by toCenter
	/// and as the base of both title positions.
	/// </summary>
	public Vector3 vInitPos_ = Vector3.zero;
	public Vector3[] vTitlePos_ = null;
	public Vector3 vShopPos_ = Vector3.zero;
	public Vector3 vInventoryPos_ = Vector3.zero;
	public Vector3 vCharacterSelectPos_ = Vector3.zero;
	public Vector3 vCharacterInfoPos_ = Vector3.zero;
	public Vector3 vCurrPos_ = Vector3.zero;
	public Vector3 vTargetPos_ = Vector3.zero;

	/// <summary>
	/// pCharacter_ is the player's model used everywhere else. pPoong_ and pMyoung_ exist only
	/// between initSelectCharacter and releaseSelectCharacter, for the side-by-side selection
	/// screen.
	/// </summary>
	public GameObject pCharacter_ = null;
	public GameObject pPoong_ = null;
	public GameObject pMyoung_ = null;
	public GameObject pBG_ = null;

	/// <summary>
	/// Name of the texture currently on the background. applyBG compares against it to skip
	/// reloading the same texture, and loadBG resets it to empty so a fresh instance always
	/// receives one.
	/// </summary>
	private string sBG_ = string.Empty;

	/// <summary>
	/// pGearRoot_ is created once in loadGears and reused across reloads. pRod_ and pReel_ are its
	/// children and are destroyed and rebuilt on each load. The arm and glove fields point into
	/// those children, and releaseGears clears them.
	/// </summary>
	public GameObject pGearRoot_ = null;
	public GameObject pRod_ = null;
	public GameObject pReel_ = null;
	public GameObject pLeftArm_ = null;
	public GameObject pRightArm_ = null;
	public GameObject pLeftGlove_ = null;
	public GameObject pRightGlove_ = null;

	/// <summary>
	/// Applied to both arm renderers in applyGloves. init looks it up as the same shader name used
	/// for pTransparentDiffuse_.
	/// </summary>
	public Shader		pArmShader_ = null;
	public Animation	pRodAni_ = null;
	public Animation	pReelAni_ = null;

	/// <summary>
	/// pRodEnd_ is the line reference point under the last ring, where the line leaves the rod tip.
	/// pRodStart_ is the rod_root child.
	/// </summary>
	public Transform	pRodEnd_ = null;
	/// <summary>
	/// loadGears overwrites this with the world distance from rod_root to the tip. setAura uses it
	/// to stretch the aura effects along the rod.
	/// </summary>
	public float		fRodLength_ = 10.0f;
	public Transform	pRodStart_ = null;
	public Transform	pRod01_ = null;

	/// <summary>
	/// Number of ring nodes on the equipped rod. The first iRingCount_ line-renderer vertices come
	/// from pRodsideLines_, and the next 16 from the Bezier curve.
	/// </summary>
	public int			iRingCount_;

	/// <summary>
	/// pLineBegin_ and pLineEnd_ are the first and last entries of pLinePointTransforms_.
	/// pLineEndTarget_ is never assigned in this class; updateLine and setLineEndTargetPosition
	/// copy positions between it and pLineEnd_.
	/// </summary>
	public Transform pLineBegin_;
	public Transform pLineEnd_;
	public Transform pLineEndTarget_;
	/// <summary>
	/// Indices into vLinePositions_ that pick the four Bezier control points. initLine sets them.
	/// </summary>
	public int iT1, iT2, iT3, iT4;

	/// <summary>
	/// Lives on pGearRoot_ and is created only once. releaseGears sets its vertex count to zero
	/// rather than destroying it.
	/// </summary>
	public LineRenderer pLineRenderer_;
	public GameObject pHookEffect_;
	public GameObject pFlyingEffect_;
	/// <summary>
	/// Holds the reel's "lineend" followed by the reference points of every ring except the last.
	/// Its count therefore equals iRingCount_, which the LateUpdate loop indexes up to.
	/// </summary>
	public List<Transform> pRodsideLines_ = new List<Transform>();
	/// <summary>
	/// Fixes how many physics points initLine creates. releaseGears also uses it to find those
	/// points by name.
	/// </summary>
	int iLinePointCount_ = 8;
	/// <summary>
	/// Total slack of the line. LateUpdate divides it evenly among the joints' linear limits every
	/// frame, and updateLine changes it.
	/// </summary>
	public float fLineLength_ = 0.5f;

	/// <summary>
	/// Parallel views of the same chain. pLinePoints_ holds every physics object, pLineJoints_
	/// holds the joint on each point after the first, and pLinePointTransforms_ holds the
	/// transforms LateUpdate samples.
	/// </summary>
	public List<GameObject> pLinePoints_ = new List<GameObject>();
	public List<Transform> pLinePointTransforms_ = new List<Transform>();
	public List<ConfigurableJoint> pLineJoints_ = new List<ConfigurableJoint>();

	/// <summary>
	/// vLinePositions_ blends the physics positions toward vStraightPositions_, which lie evenly
	/// along the straight begin-to-end segment. Both lists have one entry per item in
	/// pLinePointTransforms_.
	/// </summary>
	public List<Vector3> vLinePositions_ = new List<Vector3>();
	public List<Vector3> vStraightPositions_ = new List<Vector3>();

	/// <summary>
	/// The first object is a rod renderer named by the rod data. The ring objects follow it.
	/// collectRenderer turns them into pEffectRenderers_ for setRodEffectColor.
	/// </summary>
	public List<GameObject> pEffectRendererObj_ = new List<GameObject>();
	public List<Renderer> pEffectRenderers_ = new List<Renderer>();

	/// <summary>
	/// vPosition_ and vRotation_ are the base pose. fShoesHeight_ lifts the model in
	/// updatePosition, and fRotationY_ adds a user spin in updateRotation.
	/// </summary>
	public Vector3 vPosition_ = Vector3.zero;
	public Vector3 vRotation_ = new Vector3( 0.0f, 180.0f, 0.0f );
	public float fShoesHeight_ = 0.04f;
	/// <summary>
	/// Independent yaw for each model on the selection screen. showPoong and showMyoung reset it to
	/// 180 when a model is first shown.
	/// </summary>
	public float fPoongRotationY_ = 180.0f;
	public float fMyoungRotationY_ = 180.0f;

	/// <summary>
	/// Data records for the gear and outfit currently shown. These can differ from what
	/// PlayerManager holds, for example while previewing a sample item.
	/// </summary>
	public RodData pEquipRod_ = null;
	public ReelData pEquipReel_ = null;
	public LineData pEquipLine_ = null;
	public TopData pWeavedTop_ = null;
	public BottomData pWeavedBottom_ = null;
	public HatData pWeavedHat_ = null;
	public GloveData pWeavedGlove_ = null;
	public ShoeData pWeavedShoe_ = null;

	/// <summary>
	/// Keyed by animation suffix such as "stand_002". initRodTransform fills them for the loaded
	/// character. setGearPos indexes them directly, so an animation without an entry throws
	/// KeyNotFoundException.
	/// </summary>
	public Dictionary<string, Vector3> pGearOffset_ = null;
	public Dictionary<string, Vector3> pGearAngle_ = null;

	/// <summary>
	/// Direct children of the character model, sorted by name in initCharacter. applyWears and
	/// cleanWears toggle and texture these lists.
	/// </summary>
	public List<GameObject> pHatParts_ = null;
	public List<GameObject> pTopParts_ = null;
	public List<GameObject> pBottomParts_ = null;
	public List<GameObject> pGloveParts_ = null;
	public List<GameObject> pShoeParts_ = null;
	public List<GameObject> pHairParts_ = null;
	/// <summary>
	/// Extra yaw added on top of vRotation_. rotateAroundY accumulates it and resetYRotation zeroes
	/// it.
	/// </summary>
	public float fRotationY_ = 0.0f;
	public Transform pShadow_ = null;

	public Shader pRingEffect_ = null;
	public Shader pRodEffect_ = null;

	/// <summary>
	/// Located by name in init. The friend camera starts inactive and renders only into
	/// pFriendCharacterTexture_ while it is turned on.
	/// </summary>
	public Camera	pCharacterCamera_	= null;
	public Camera	pFriendCharacterCamera_	= null;

	/// <summary>
	/// Allocated once with RenderTexture.GetTemporary and then kept. turnOffFriendCharacterCamera
	/// only discards its contents.
	/// </summary>
	public RenderTexture pFriendCharacterTexture_ = null;
	/// <summary>
	/// Deferred request. When it is true, the next OnGUI call runs turnOffFriendCharacterCamera,
	/// which also clears the flag.
	/// </summary>
	public bool bWillTurnOffFriendCharacterCamera_ = false;

	/// <summary>
	/// Shaders looked up by name in init. pDiffuse_ replaces bottom materials for friends, pUnlit_
	/// is used on the background, and pTransparentDiffuse_ is used on shadows.
	/// </summary>
	Shader pDiffuse_ = null;
	Shader pUnlit_ = null;
	Shader pTransparentDiffuse_ = null;
	Color cBGColor_ = Color.white;
	public Shader pFishShader_ = null;

	/// <summary>
	/// vZoomInTargetBase_ is the fixed world point the ending zoom aims at. vZoomInTarget_ is
	/// recomputed from it each frame while zooming.
	/// </summary>
	private Vector3 vZoomInTargetBase_ = Vector3.zero;
	private Vector3 vZoomInTarget_ = Vector3.zero;

	/// <summary>
	/// bZoomIn_ enables the zoom in Update's eEnding1 case. bZoomInDone_ becomes true once the zoom
	/// has run for more than one second.
	/// </summary>
	public bool bZoomIn_ = false;
	public bool bZoomInDone_ = false;
	private float fZoomInTimer_ = 0.0f;
	/// <summary>
	/// Per-unit offsets above and in front of the zoom base, scaled by the fish's size. Larger fish
	/// are therefore framed from farther away.
	/// </summary>
	private float fZoomY_ = 0.3f;
	private float fZoomZ_ = 1.0f;
	private float fScaling_ = 0;

	/// <summary>
	/// Weight from 0 to 1 blending the simulated line toward a straight segment in LateUpdate. 0
	/// gives the pure physics shape and 1 a taut line.
	/// </summary>
	private float fTension_ = 0;

	/// <summary>
	/// Loaded per rod in loadGears only when its rings are separate meshes. It is left null for
	/// rods whose rings are part of the rod body.
	/// </summary>
	public GameObject	pRingPrefab;

	/// <summary>
	/// Filled once in Start by GarbageData.AllocGarbageList.
	/// </summary>
	List<GarbageData>		pGs =
	new List<GarbageData>();

	/// <summary>
	/// Every aura effect object spawned by setAura. releaseAura destroys them and clears the list.
	/// </summary>
	public List<GameObject> pAuras_ = new List<GameObject>();

	/// <summary>
	/// The first instance claims the singleton and survives scene loads. Any later instance
	/// destroys itself at once, so a scene that also contains a CharacterManager never ends up with
	/// two.
	/// </summary>
	void Awake()
	{
		if( CharacterManager.shared == null )
		{
			CharacterManager.shared = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
			return;
		}
	}

	// Use this for initialization
	void Start()
	{
		// The garbage list is allocated before init, and init must finish before load,
		// loadCharacter or setState are used.
		GarbageData.AllocGarbageList( ref pGs );

		init();
	}

	/// <summary>
	/// Does nothing when no instance exists yet.
	/// </summary>
	public static void ClearManager()
	{
		if( CharacterManager.shared != null )
		{
			CharacterManager.shared.clearManager();
		}
	}

	/// <summary>
	/// Destroys the background, character and gear children but keeps pGearRoot_, its line renderer
	/// and the camera references. It then resets the state without running setState's visibility
	/// logic.
	/// </summary>
	private void clearManager()
	{
		releaseBG();
		releaseCharacter();
		releaseGears();

		iState_ = CharacterState.eStandWithGear;
	}

	// Update is called once per frame
	void Update()
	{
		// 카메라 이동
		if( pCharacterCamera_ != null )
		{
			// MoveTowards steps at most 0.1 units and 1.5 degrees per frame, without delta time. A
			// target 1.5 units away is reached after 15 frames. The angle moves along a straight
			// line in Euler space, with no wrap-around at 360.
			vCurrPos_ = Vector3.MoveTowards( vCurrPos_, vTargetPos_, 0.1f );
			pCharacterCamera_.transform.position = vCurrPos_;

			// Because the angle is treated as a plain vector, the 1.5 limit applies to the length
			// of the whole Euler difference, not to each axis separately.
			vCurrAngle_ = Vector3.MoveTowards( vCurrAngle_, vTargetAngle_, 1.5f );
			pCharacterCamera_.transform.rotation = Quaternion.Euler( vCurrAngle_ );
		}

		// Most states need no per-frame work. The ending states follow the result popup's fade,
		// and the "got" states wait for their one-shot clip to end.
		switch( iState_ )
		{
		case CharacterState.eStandWithGear:
			break;
		case CharacterState.eStandWithoutGear:
			break;
		case CharacterState.eFishingEnter:
			break;
		case CharacterState.eFishingIdle:
			break;
		case CharacterState.eFishingCasting:
			break;
		case CharacterState.eFishingThrow:
			break;
		case CharacterState.eGearOnly:
			break;
		case CharacterState.eHidden:
			break;
		case CharacterState.eEnding1:
			// The background alpha follows the popup's fAlpha_, so the backdrop fades together
			// with the result popup.
			if( ResultPopupScene.shared != null )
			{
				pBG_.renderer.material.color = new Color( 1.0f, 1.0f, 1.0f, ResultPopupScene.shared.fAlpha_ );
			}
			// While zooming, the timer reaches 1 second and sets bZoomInDone_, but movement
			// continues for as long as bZoomIn_ stays true.
			if( bZoomIn_ == true )
			{
				fZoomInTimer_ += TimeManager.deltaTime;
				if( fZoomInTimer_ > 1.0f )
					bZoomInDone_ = true;

				// The fish's x scale is the size factor. With a scale of 2, the target becomes the
				// base plus (0, 0.6, 2.0).
				fScaling_ = CurrBait.shared.pFloppingFish_.transform.localScale.x;

				vZoomInTarget_ = vZoomInTargetBase_ + new Vector3( 0.0f, fZoomY_ * fScaling_, fZoomZ_ * fScaling_ );
				// Moves the character, not the fish, by three times the frame's share of the gap
				// between the target and the fish's world position. The fish therefore eases
				// toward the target exponentially, closing about 5% of the gap per frame at 60
				// frames per second.
				pCharacter_.transform.localPosition += ( vZoomInTarget_ - CurrBait.shared.pFloppingFish_.transform.position ) * TimeManager.deltaTime * 3.0f;

				// The background eases toward a fixed spot, tilts 10 degrees down and takes the
				// main camera's yaw, so it stays behind the zoomed character.
				pBG_.transform.localPosition += ( new Vector3( 0.0f, 0.75f, -38.0f ) - pBG_.transform.localPosition ) * TimeManager.deltaTime * 3.0f;
				pBG_.transform.localRotation = Quaternion.Euler( new Vector3( 10.0f, CameraManager.shared.transform.rotation.eulerAngles.y, 0.0f ) );
			}
			break;
		case CharacterState.eEnding2:
			if( ResultPopupScene.shared != null )
			{
				pBG_.renderer.material.color = new Color( 1.0f, 1.0f, 1.0f, ResultPopupScene.shared.fAlpha_ );
			}
			break;
		case CharacterState.eFailed1:
			break;
		case CharacterState.eFailed2:
			break;
		case CharacterState.eGotGlove:
			// Clip names are the model name plus the suffix, for example "poong_glove_001". When
			// the one-shot clip is no longer playing, the state returns to standing without gear.
			if( pCharacter_ != null && pCharacter_.animation.IsPlaying( pCharacter_.name + "_glove_001" ) == false )
			{
				setState( CharacterState.eStandWithoutGear );
			}
			break;
		case CharacterState.eGotHat:
			if( pCharacter_ != null && pCharacter_.animation.IsPlaying( pCharacter_.name + "_hair_001" ) == false )
			{
				setState( CharacterState.eStandWithoutGear );
			}
			break;
		case CharacterState.eGotWear:
			if( pCharacter_ != null && pCharacter_.animation.IsPlaying( pCharacter_.name + "_costume_001" ) == false )
			{
				setState( CharacterState.eStandWithoutGear );
			}
			break;
		case CharacterState.eBGOnly:
			break;
		}
	}

	void LateUpdate()
	{
		// Line simulation runs only with fully loaded gear, an active gear root and an equipped
		// line. initLine creates no points without a line, so the lists below would be empty.
		if( bGearLoaded_ == false ||
			pGearRoot_ == null ||
			pGearRoot_.activeSelf == false ||
			Ex.IsDataNull( pEquipLine_ ) )
			return;

		// Point 0 is kinematic, so writing its position pins the line's start to the rod tip each
		// frame after the animation has moved the rod.
		if( pLinePoints_.Count > 0 )
		{
			pLinePoints_[0].transform.position = pRodEnd_.position;
		}

		// With the default 8 points there are 7 joints, and the divisor is 6. A length of 0.5
		// gives each joint a limit of about 0.083.
		if( pLineJoints_.Count > 1 )
		{
			float dist = fLineLength_ / ( pLineJoints_.Count - 1 );

			for( int i = 0; i < pLineJoints_.Count; i++ )
			{
				// SoftJointLimit is a struct, so it is copied, modified and assigned back.
				// Changing the copy alone would not reach the joint.
				SoftJointLimit sjl = pLineJoints_[i].linearLimit;
				sjl.limit = dist;
				pLineJoints_[i].linearLimit = sjl;
			}
		}

		// For 8 positions, entry i of the straight line sits at i/7 of the way from begin to end.
		// Each entry is then blended toward it by fTension_, which Vector3.Lerp clamps to the
		// range 0 to 1.
		for( int i = 0; i < vLinePositions_.Count; i++ )
		{
			vStraightPositions_[i] = Vector3.Lerp( pLineBegin_.position, pLineEnd_.position, (float)i / (float)(vStraightPositions_.Count - 1) );
			vLinePositions_[i] = Vector3.Lerp( pLinePointTransforms_[i].position, vStraightPositions_[i], fTension_ );
		}

		// Vertices 0 to iRingCount_-1 follow the reel's line exit and each ring reference in
		// order, so the line threads through the guides.
		if( pRodsideLines_.Count > 0 && pLineRenderer_ != null )
		{
			for( int i = 0; i < iRingCount_; i++ )
			{
				pLineRenderer_.SetPosition( i, pRodsideLines_[i].position );
			}
		}

		// 16 samples of a cubic Bezier, with t going from 0 to 1 in steps of 1/15, fill vertices
		// iRingCount_ to iRingCount_+15. This matches the vertex count set in loadGears. With 8
		// positions the control points are indices 0, 2, 4 and 7.
		for( int i = iRingCount_; i < iRingCount_ + 16; i++ )
		{
			pLineRenderer_.SetPosition( i,
									   Spline.Bezier3D( vLinePositions_[iT1], vLinePositions_[iT2], vLinePositions_[iT3], vLinePositions_[iT4],
														( (i - iRingCount_) / (16.0f - 1) ) ) );
		}
	}

	/// <summary>
	/// Expected range is 0 to 1. LateUpdate reads it on the next frame.
	/// </summary>
	public void setTension( float fTension )
	{
		fTension_ = fTension;
	}

	/// <summary>
	/// Creates the 1024×1024 render texture with a 24-bit depth buffer only on first use and reuses
	/// it after that. The camera renders the full texture, and the current camera is then restored
	/// to the main character camera.
	/// </summary>
	public void turnOnFriendCharacterCamera()
	{
		if( pFriendCharacterTexture_ == null )
		{
			pFriendCharacterTexture_ = RenderTexture.GetTemporary( 1024, 1024, 24, RenderTextureFormat.ARGB32 );
		}
		pFriendCharacterTexture_.anisoLevel = 0;
		pFriendCharacterTexture_.isPowerOfTwo = true;
		pFriendCharacterCamera_.targetTexture = pFriendCharacterTexture_;
		pFriendCharacterCamera_.rect = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
		pFriendCharacterCamera_.gameObject.SetActive( true );
		// SetupCurrent restores the main character camera as the current one after the friend
		// camera has been activated.
		Camera.SetupCurrent( pCharacterCamera_ );
	}

	/// <summary>
	/// Detaches and deactivates the friend camera and discards the texture's contents. The texture
	/// object stays allocated, so the next turn-on skips GetTemporary.
	/// </summary>
	public void turnOffFriendCharacterCamera()
	{
		pFriendCharacterCamera_.targetTexture = null;
		pFriendCharacterCamera_.gameObject.SetActive( false );
		pFriendCharacterTexture_.DiscardContents();
		bWillTurnOffFriendCharacterCamera_ = false;

		Camera.SetupCurrent( pCharacterCamera_ );
	}

	/// <summary>
	/// Performs a turn-off that was requested through bWillTurnOffFriendCharacterCamera_. The
	/// actual switch therefore happens during the next GUI event instead of at the moment it was
	/// requested.
	/// </summary>
	void OnGUI()
	{
		if( bWillTurnOffFriendCharacterCamera_ == true )
		{
			turnOffFriendCharacterCamera();
		}
	}

	/// <summary>
	/// The scene must contain a child named "CharacterCamera" and root objects named
	/// "FriendCharacterCamera" and "BG"; a missing one makes the property access that follows
	/// throw. All presets derive from the camera's starting pose.
	/// </summary>
	public void init()
	{
		// 카메라 설정
		pCharacterCamera_ = Ex.FindChild( transform, "CharacterCamera" ).camera;
		// GameObject.Find sees only active objects, so the friend camera has to be active when
		// init runs. It is deactivated right after being found.
		pFriendCharacterCamera_ = GameObject.Find( "FriendCharacterCamera" ).camera;
		pFriendCharacterCamera_.gameObject.SetActive( false );
		pBG_ = GameObject.Find( "BG" );

		vTitleAngle_ = new Vector3[2];
		vTitlePos_ = new Vector3[2];
		// The starting x and z rotation are kept, yaw is forced to -3, and the value is copied
		// into every angle preset before each one overrides individual components.
		vCurrAngle_ = pCharacterCamera_.transform.rotation.eulerAngles;
		vCurrAngle_.y = -3;
		vMyoungAngle_ = vPoongAngle_ = vTitleAngle_[0] = vTitleAngle_[1] = vCenterAngle_ = vTargetAngle_ = vCurrAngle_;

		// Index 0 and 1 are character types. Both tilt slightly differently but share a yaw of -9.
		vTitleAngle_[0].x = 0.0f;
		vTitleAngle_[0].y = -9;
		vTitleAngle_[1].x = 1.0f;
		vTitleAngle_[1].y = -9;
		vCenterAngle_.y = 0.0f;
		vMyoungAngle_.y = -6;
		vPoongAngle_.y = 6;

		vShopAngle_ = new Vector3( 10.0f, 0.0f, 0.0f );
		vInventoryAngle_ = new Vector3( 10.0f, 0.0f, 0.0f );
		vCharacterSelectAngle_ = new Vector3( 5.0f, 0.0f, 0.0f );
		vCharacterInfoAngle_ = new Vector3( 10.0f, 0.0f, 0.0f );

		// The camera's current and target positions start together, so Update does not move it at
		// first. vInitPos_ is read from the camera before Update has moved it.
		vCurrPos_ = vTargetPos_ = new Vector3( 0.0f, 1.0f, -2.5f );
		vInitPos_ = pCharacterCamera_.transform.position;
		vTitlePos_[0] = vTitlePos_[1] = vInitPos_;
		// The two title positions differ only in depth, -2.7 for index 0 and -2.5 for index 1.
		vTitlePos_[0].z = -2.7f;
		vTitlePos_[1].z = -2.5f;

		vShopPos_ = new Vector3( 0.0f, 1.3f, -4.0f );
		vInventoryPos_ = new Vector3( 0.0f, 1.3f, -4.0f );
		vCharacterSelectPos_ = new Vector3( 0.0f, 1.3f, -3.5f );
		vCharacterInfoPos_ = new Vector3( 0.0f, 1.3f, -4.0f );

		// The world point the ending zoom converges on. It sits near the fishing position at z
		// around -38.5.
		vZoomInTargetBase_ = new Vector3( 0.0f, 2.466f, -39.847f );
		vZoomInTarget_ = new Vector3( 0.0f, 2.466f, -39.847f );


		pHatParts_ = new List<GameObject>();
		pTopParts_ = new List<GameObject>();
		pBottomParts_ = new List<GameObject>();
		pGloveParts_ = new List<GameObject>();
		pShoeParts_ = new List<GameObject>();
		pHairParts_ = new List<GameObject>();

		pGearOffset_ = new Dictionary<string, Vector3>();
		pGearAngle_ = new Dictionary<string, Vector3>();
		// Effect shaders applied in collectRenderer. The rod body gets pRodEffect_ and each ring
		// gets pRingEffect_.
		pRingEffect_ = (Shader)DataManager.GetResource( "Shader/RodRingEffect", typeof( Shader ) );
		pRodEffect_ = (Shader)DataManager.GetResource( "Shader/RodEffect", typeof( Shader ) );

		// Two entries, matching the two title presets. Both are zero, so fishing positions
		// currently get no per-character shift.
		vFishingPositionOffset_ = new Vector3[2];
		vFishingPositionOffset_[0] = Vector3.zero;
		vFishingPositionOffset_[1] = new Vector3( 0.0f, 0.0f, 0.0f );
		// Shader.Find returns null for shaders not included in the build, and the materials would
		// then get a null shader.
		pArmShader_ = Shader.Find( "Transparent/Diffuse" );
		pDiffuse_ = Shader.Find( "Mobile/Diffuse" );
		pTransparentDiffuse_ = Shader.Find( "Transparent/Diffuse" );
		pUnlit_ = Shader.Find( "Mobile/Texture(Unlit)" );
		pFishShader_ = Shader.Find( "Transparent/Cutout/Specular (Cut Off)" );
	}

	/// <summary>
	/// Rebuilds the per-animation gear offsets and angles for one character. Any other type leaves
	/// both dictionaries empty, and every later setGearPos(string) call then throws. loadCharacter
	/// calls this before loadGears because loadGears immediately calls setGearPos.
	/// </summary>
	public void initRodTransform( CharacterType iType )
	{
		// The dictionaries are cleared first, because Add throws on a duplicate key.
		pGearOffset_.Clear();
		pGearAngle_.Clear();

		// Poong raises the gear by 0.1 in the stand_001, bow, costume and failed poses. All angles
		// are 90 degrees about x.
		if( iType == CharacterType.ePoong )
		{
			pGearOffset_.Add( "stand_001", new Vector3( 0.0f, 0.1f, 0.0f ) );
			pGearOffset_.Add( "stand_002", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "bow_001", new Vector3( 0.0f, 0.1f, 0.0f ) );
			pGearOffset_.Add( "costume_001", new Vector3( 0.0f, 0.1f, 0.0f ) );
			pGearOffset_.Add( "ending_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "failed_001", new Vector3( 0.0f, 0.1f, 0.0f ) );
			pGearOffset_.Add( "failed_002", new Vector3( 0.0f, 0.1f, 0.0f ) );
			pGearOffset_.Add( "fishingidle_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "glove_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "hair_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "throwready_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "throwshoot_001", new Vector3( 0.0f, 0.0f, 0.0f ) );

			pGearAngle_.Add( "stand_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "stand_002", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "bow_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "costume_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "ending_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "failed_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "failed_002", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "fishingidle_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "glove_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "hair_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "throwready_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "throwshoot_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
		}
		else if( iType == CharacterType.eMyoung )
		{
			// Myoung differs only in stand_002, where the gear is shifted left and slightly toward
			// the camera.
			pGearOffset_.Add( "stand_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "stand_002", new Vector3( -0.17f, 0.0f, -0.03f ) );
			pGearOffset_.Add( "bow_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "costume_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "ending_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "failed_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "failed_002", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "fishingidle_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "glove_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "hair_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "throwready_001", new Vector3( 0.0f, 0.0f, 0.0f ) );
			pGearOffset_.Add( "throwshoot_001", new Vector3( 0.0f, 0.0f, 0.0f ) );

			pGearAngle_.Add( "stand_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "stand_002", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "bow_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "costume_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "ending_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "failed_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "failed_002", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "fishingidle_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "glove_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "hair_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "throwready_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
			pGearAngle_.Add( "throwshoot_001", new Vector3( 90.0f, 0.0f, 0.0f ) );
		}
	}

	/// <summary>
	/// Enabling the camera also makes it current, so later SetupCurrent calls and rendering use it.
	/// </summary>
	public void turnOnCamera()
	{
		if( pCharacterCamera_ != null )
		{
			pCharacterCamera_.enabled = true;
			Camera.SetupCurrent( pCharacterCamera_ );
		}
	}

	public void turnOffCamera()
	{
		if( pCharacterCamera_ != null )
		{
			pCharacterCamera_.enabled = false;
		}
	}

	/// <summary>
	/// Both branches rebuild the background and the player's character. The fishing scene places
	/// the character near the rock and then hides the background, and hideBG also turns the
	/// character camera off.
	/// </summary>
	public void load()
	{
		if( SceneManager.shared.getCurrSceneID() == SceneID.eFishing )
		{
			loadBG();
			loadCharacter( PlayerManager.shared.pCharacter_.iCharacterType_ );
			// Placed slightly in front of the fishing position, z -37.8 instead of -38.5, until
			// setState moves it.
			setPosition( new Vector3( 0.0f, 1.0f, -37.8f ) );
			setRotation( new Vector3( 0.0f, 180.0f, 0.0f ) );
			hideBG();
		}
		else
		{
			loadBG();
			loadCharacter( PlayerManager.shared.pCharacter_.iCharacterType_ );
			setPosition( Vector3.zero );
			setRotation( new Vector3( 0.0f, 180.0f, 0.0f ) );
		}
	}

	// background start -------------------------------------------------------

	private void loadBG()
	{
		// Releasing first ensures only one background exists. It is parented under the manager so
		// it moves and persists with it.
		releaseBG();

		GameObject pOriginal = (GameObject)DataManager.GetResource( "BG/BG2", typeof( GameObject ) );
		// The instance's name is reset to "BG" so it matches the name init searches for.
		pBG_ = Instantiate( pOriginal ) as GameObject;
		pBG_.transform.parent = transform;
		pBG_.name = "BG";
		// Clearing the cached name forces applyBG to load a texture onto the new instance.
		sBG_ = string.Empty;

		applyBG();
	}

	private void releaseBG()
	{
		if( pBG_ != null )
		{
			DestroyImmediate( pBG_ );
			pBG_ = null;
		}
	}

	/// <summary>
	/// Picks the layout, shader and texture from the scene, then the state, then the friend flag,
	/// checked in that order, so shop-like scenes take priority. The transform and shader are
	/// reapplied on every call, while the texture load is skipped when sBG_ already names it.
	/// </summary>
	public void applyBG()
	{
		SceneID iScene = SceneManager.shared.getCurrSceneID();

		// The renderer is re-enabled each time, even when the branch chosen below hides the
		// object.
		pBG_.renderer.enabled = true;

		// The shop, vending and smithy scenes share one tall backdrop and one texture name, so
		// moving between them skips the reload.
		if( iScene == SceneID.eShop ||
			iScene == SceneID.eVending ||
			iScene == SceneID.eSmithy )
		{
			pBG_.transform.localPosition = new Vector3( 0.0f, -0.4f, 2.0f );
			pBG_.transform.localScale = new Vector3( 5.3f, 6.75f, 1.0f );
			pBG_.transform.localRotation = Quaternion.identity;
			pBG_.renderer.material.shader = pUnlit_;


			// An early return keeps the texture already applied. The transform and shader above
			// have already been reset.
			if( sBG_ == "img_character_bg" )
				return;

			sBG_ = "img_character_bg";

			pBG_.renderer.material.mainTexture = (Texture2D)DataManager.GetResource( "UI/bg/" + sBG_, typeof( Texture2D ) );
		}
		else if( iScene == SceneID.eInventory )
		{
			pBG_.transform.localPosition = new Vector3( 0.0f, 0.4f, 2.0f );
			pBG_.transform.localScale = new Vector3( 5.3f, 4.2f, 1.0f );
			pBG_.transform.localRotation = Quaternion.identity;
			pBG_.renderer.material.shader = pUnlit_;


			if( sBG_ == "img_inven_character_bg" )
				return;

			sBG_ = "img_inven_character_bg";

			pBG_.renderer.material.mainTexture = (Texture2D)DataManager.GetResource( "UI/bg/" + sBG_, typeof( Texture2D ) );
		}
		else if( ( iScene == SceneID.eFishing && iState_ == CharacterState.eEnding1 ) || iState_ == CharacterState.eEnding2 )
		{
			// Because of how the condition groups, eEnding2 hides the background in any scene that
			// did not match an earlier branch, while eEnding1 does so only in the fishing scene.
			hideBG();
		}
		else if( iScene == SceneID.eSelectCharacter )
		{
			pBG_.transform.localPosition = new Vector3( 0.0f, 0.3f, 2.0f );
			pBG_.transform.localScale = new Vector3( 5.3f, 6.5f, 1.0f );
			pBG_.transform.localRotation = Quaternion.identity;
			pBG_.renderer.material.shader = pUnlit_;


			if( sBG_ == "img_bg_room" )
				return;

			sBG_ = "img_bg_room";

			pBG_.renderer.material.mainTexture = (Texture2D)DataManager.GetResource( "UI/bg/" + sBG_, typeof( Texture2D ) );
		}
		else if( bFriend_ == true )
		{
			// Friend display uses a smaller, shifted quad and loads the texture from the "UI/pop/"
			// folder instead of "UI/bg/".
			pBG_.transform.localPosition = new Vector3( -1.05f, 1.0f, 2.0f );
			pBG_.transform.localScale = new Vector3( 4.0f, 4.3f, 1.0f );
			pBG_.transform.localRotation = Quaternion.identity;
			pBG_.renderer.material.shader = pUnlit_;


			if( sBG_ == "img_main_bg" )
				return;

			sBG_ = "img_main_bg";

			pBG_.renderer.material.mainTexture = (Texture2D)DataManager.GetResource( "UI/pop/" + sBG_, typeof( Texture2D ) );
		}
		else
		{
			pBG_.transform.localPosition = new Vector3( -0.85f, 0.85f, 2.0f );
			pBG_.transform.localScale = new Vector3( 4.85f, 5.0f, 1.0f );
			pBG_.transform.localRotation = Quaternion.identity;
			pBG_.renderer.material.shader = pUnlit_;


			if( sBG_ == "img_main_bg" )
				return;
			sBG_ = "img_main_bg";


			pBG_.renderer.material.mainTexture = (Texture2D)DataManager.GetResource( "UI/bg/" + sBG_, typeof( Texture2D ) );
		}
	}

	// background end ---------------------------------------------------------

	// character start --------------------------------------------------------

	public void loadCharacter( CharacterType iCharacter )
	{
		// Releasing the old model first avoids a leftover duplicate. Offsets must be built before
		// loadGears, which places the gear by animation name.
		releaseCharacter();

		// Builds the gear offsets for this character before the model is instantiated.
		initRodTransform( iCharacter );

		if( iCharacter == CharacterType.ePoong )
		{
			// The Poong and Myoung branches differ only in the resource path and the object name.
			GameObject pOriginal = (GameObject)DataManager.GetResource( "Character/poong/poong", typeof( GameObject ) );
			pCharacter_ = Instantiate( pOriginal ) as GameObject;
			pCharacter_.transform.parent = transform;
			// The name becomes the prefix of every animation clip lookup, as in name +
			// "_stand_001", so it must match the clip names inside the prefab.
			pCharacter_.name = "poong";
			// The shadow renderer uses a transparent shader. updatePosition later counter-offsets
			// the shadow against the shoe height.
			pShadow_ = Ex.FindChild( pCharacter_.transform, "shadow" );
			pShadow_.gameObject.SetActive( true );
			pShadow_.gameObject.renderer.material.shader = pTransparentDiffuse_;

			// 캐릭터 초기화
			initCharacter();

			// 기어 장착
			loadGears( false );

			// 착용 아이템
			applyWears();
		}
		else if( iCharacter == CharacterType.eMyoung )
		{
			GameObject pOriginal = (GameObject)DataManager.GetResource( "Character/myoung/myoung", typeof( GameObject ) );
			pCharacter_ = Instantiate( pOriginal ) as GameObject;
			pCharacter_.transform.parent = transform;
			pCharacter_.name = "myoung";
			pShadow_ = Ex.FindChild( pCharacter_.transform, "shadow" );
			pShadow_.gameObject.SetActive( true );
			pShadow_.gameObject.renderer.material.shader = pTransparentDiffuse_;

			// 캐릭터 초기화
			initCharacter();

			// 기어 장착
			loadGears( false );

			// 착용 아이템
			applyWears();
		}
	}

	/// <summary>
	/// DestroyImmediate also destroys the gear root if it is currently parented under the model.
	/// </summary>
	private void releaseCharacter()
	{
		if( pCharacter_ != null )
		{
			DestroyImmediate( pCharacter_ );
			pCharacter_ = null;
		}
	}

	/// <summary>
	/// Stores the base position, and updatePosition reapplies the shoe lift.
	/// </summary>
	public void setPosition( Vector3 vPosition )
	{
		vPosition_ = vPosition;
		updatePosition();
	}

	/// <summary>
	/// Called from applyWears with the heel height, so changing shoes raises or lowers the whole
	/// model.
	/// </summary>
	public void setShoesHeight( float fHeight )
	{
		fShoesHeight_ = fHeight;
		updatePosition();
	}

	public void setRotation( Vector3 vRotation )
	{
		vRotation_ = vRotation;
		updateRotation();
	}

	public void rotateAroundY( float fY )
	{
		fRotationY_ += fY;
		updateRotation();
	}

	public void resetYRotation()
	{
		fRotationY_ = 0.0f;
		updateRotation();
	}

	/// <summary>
	/// Lifts the model by the shoe height plus 0.01 and moves the child shadow down by the shoe
	/// height. With 0.04, the model rises 0.05 and the shadow ends 0.01 above the base.
	/// </summary>
	public void updatePosition()
	{
		if( pCharacter_ != null )
		{
			// Nothing happens when no character is loaded, so setPosition and setShoesHeight can
			// run before a character exists.
			pCharacter_.transform.localPosition = vPosition_ + new Vector3( 0.0f, fShoesHeight_ + 0.01f, 0.0f );
			pShadow_.localPosition = new Vector3( 0.0f, -fShoesHeight_, 0.0f );
		}
	}

	/// <summary>
	/// Combines the base rotation with the accumulated user spin. A base of (0,180,0) plus a spin
	/// of 30 gives a yaw of 210.
	/// </summary>
	public void updateRotation()
	{
		if( pCharacter_ != null )
		{
			pCharacter_.transform.localRotation = Quaternion.Euler( vRotation_ + new Vector3( 0.0f, fRotationY_, 0.0f ) );
		}
	}

	/// <summary>
	/// Starts the ending zoom that Update advances in eEnding1. initZoomIn stops it and resets the
	/// timer.
	/// </summary>
	public void zoomIn()
	{
		bZoomInDone_ = false;
		bZoomIn_ = true;
		fZoomInTimer_ = 0.0f;
	}

	public void initZoomIn()
	{
		bZoomInDone_ = false;
		bZoomIn_ = false;
		fZoomInTimer_ = 0.0f;
	}

	/// <summary>
	/// Sorts only direct children by substrings in their names. One child can join several lists,
	/// and because "hand" matches "body_lhand" and "body_rhand", the bare-hand meshes land in the
	/// glove list.
	/// </summary>
	private void initCharacter()
	{
		pHatParts_.Clear();
		pTopParts_.Clear();
		pBottomParts_.Clear();
		pGloveParts_.Clear();
		pShoeParts_.Clear();
		pHairParts_.Clear();

		// Iterating a Transform enumerates its immediate children, not grandchildren.
		foreach( Transform child in pCharacter_.transform )
		{
			if( child.name.Contains( "hat" ) )
				pHatParts_.Add( child.gameObject );
			if( child.name.Contains( "top" ) )
				pTopParts_.Add( child.gameObject );
			if( child.name.Contains( "bottom" ) )
				pBottomParts_.Add( child.gameObject );
			if( child.name.Contains( "hand" ) )
				pGloveParts_.Add( child.gameObject );
			if( child.name.Contains( "shoes" ) )
				pShoeParts_.Add( child.gameObject );
			if( child.name.Contains( "body_hair" ) )
				pHairParts_.Add( child.gameObject );
		}
	}

	/// <summary>
	/// Each gear setter stores the data and rebuilds all gear. With bSample set, a missing rod or
	/// reel is filled with defaults so a single item can be previewed.
	/// </summary>
	public void setRod( RodData pRodData, bool bSample = false )
	{
		pEquipRod_ = pRodData;

		loadGears( bSample );
	}

	public void setReel( ReelData pReelData, bool bSample = false )
	{
		pEquipReel_ = pReelData;

		loadGears( bSample );
	}

	public void setLine( LineData pLineData, bool bSample = false )
	{
		pEquipLine_ = pLineData;

		loadGears( bSample );
	}

	/// <summary>
	/// Outfit setters only retexture and toggle parts. The gear is left untouched.
	/// </summary>
	public void setTop( TopData pTopData, bool bSample = false )
	{
		pWeavedTop_ = pTopData;

		applyWears( bSample );
	}

	public void setBottom( BottomData pBottomData, bool bSample = false )
	{
		pWeavedBottom_ = pBottomData;

		applyWears( bSample );
	}

	public void setHat( HatData pHatData, bool bSample = false )
	{
		pWeavedHat_ = pHatData;

		applyWears( bSample );
	}

	/// <summary>
	/// Gloves also affect the gear's hands, so the gear is rebuilt unless the character is standing
	/// without gear or playing the glove animation. applyGloves reads PlayerManager.shared.pGlove_,
	/// not the value stored here.
	/// </summary>
	public void setGlove( GloveData pGloveData, bool bSample = false )
	{
		pWeavedGlove_ = pGloveData;

		applyWears( bSample );

		if( iState_ != CharacterState.eStandWithoutGear &&
			iState_ != CharacterState.eGotGlove )
		{
			loadGears( bSample );
		}
	}

	public void setShoe( ShoeData pShoeData, bool bSample = false )
	{
		pWeavedShoe_ = pShoeData;

		applyWears( bSample );
	}

	/// <summary>
	/// Matches by sName_ against the five outfit slots and returns true on the first equal name. A
	/// null item, or a slot with no data, never matches.
	/// </summary>
	public bool isWeavedWear( ItemData pItem )
	{
		if( Ex.IsDataNull( pItem ) == false &&
			Ex.IsDataNull( pWeavedTop_ ) == false &&
			pItem.sName_ == pWeavedTop_.sName_ )
		{
			return true;
		}
		if( Ex.IsDataNull( pItem ) == false &&
			Ex.IsDataNull( pWeavedBottom_ ) == false &&
			pItem.sName_ == pWeavedBottom_.sName_ )
		{
			return true;
		}
		if( Ex.IsDataNull( pItem ) == false &&
			Ex.IsDataNull( pWeavedHat_ ) == false &&
			pItem.sName_ == pWeavedHat_.sName_ )
		{
			return true;
		}
		if( Ex.IsDataNull( pItem ) == false &&
			Ex.IsDataNull( pWeavedGlove_ ) == false &&
			pItem.sName_ == pWeavedGlove_.sName_ )
		{
			return true;
		}
		if( Ex.IsDataNull( pItem ) == false &&
			Ex.IsDataNull( pWeavedShoe_ ) == false &&
			pItem.sName_ == pWeavedShoe_.sName_ )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same name comparison for rod, reel and line. It returns false for a null item.
	/// </summary>
	public bool isEquippedGear( ItemData pItem )
	{
		if( Ex.IsDataNull( pItem ) == false &&
			Ex.IsDataNull( pEquipRod_ ) == false &&
			pItem.sName_ == pEquipRod_.sName_ )
		{
			return true;
		}
		if( Ex.IsDataNull( pItem ) == false &&
			Ex.IsDataNull( pEquipReel_ ) == false &&
			pItem.sName_ == pEquipReel_.sName_ )
		{
			return true;
		}
		if( Ex.IsDataNull( pItem ) == false &&
			Ex.IsDataNull( pEquipLine_ ) == false &&
			pItem.sName_ == pEquipLine_.sName_ )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Rebuilds the rod, reel, rings, line and effects under the shared gear root. The flag is
	/// cleared first, so LateUpdate pauses until the last line succeeds. Any early return leaves it
	/// false.
	/// </summary>
	public void loadGears( bool bSample = false )
	{
		bGearLoaded_ = false;

		if( pCharacter_ == null )
			return;

		releaseGears();

		// Sample mode fills missing rod and reel data from the "rod_00" and "reel_00" dictionary
		// entries, and the indexer throws if those keys are absent.
		if( bSample == true )
		{
			if( Ex.IsDataNull( pEquipRod_ ) == true )
				pEquipRod_ = DataManager.shared.pRodDatas_["rod_00"];
			if( Ex.IsDataNull( pEquipReel_ ) == true )
				pEquipReel_ = DataManager.shared.pReelDatas_["reel_00"];

			showGears();
			crossFade( "stand_002" );
		}
		else
		{
			// Without both a rod and a reel, the gear is hidden and released, the character plays
			// the empty-handed stand clip, and bGearLoaded_ stays false.
			if( Ex.IsDataNull( pEquipRod_ ) == true || Ex.IsDataNull( pEquipReel_ ) == true )
			{
				hideGears();
				releaseGears();
				crossFade( "stand_001" );
				return;
			}

			showGears();
			crossFade( "stand_002" );
		}

		// The root and its line renderer are created only once. Later loads reuse them and only
		// replace the rod and reel beneath.
		if( pGearRoot_ == null )
		{
			// GearRoot
			pGearRoot_ = new GameObject();
			pGearRoot_.name = "GearRoot";
			// The new root is attached to the stand_002 gear mount on the character before
			// anything is added to it.
			setGearPos( "stand_002" );

			// LineRenderer
			pLineRenderer_ = pGearRoot_.AddComponent<LineRenderer>();
			// The line renderer uses world space because LateUpdate writes world positions. Its
			// width is a fixed 0.002 at both ends.
			pLineRenderer_.material = (Material)DataManager.GetResource( "Item/Line/line", typeof( Material ) );
			pLineRenderer_.castShadows = false;
			pLineRenderer_.receiveShadows = false;
			pLineRenderer_.useWorldSpace = true;
			pLineRenderer_.useLightProbes = false;
			pLineRenderer_.SetWidth( 0.002f, 0.002f );
		}

		// A reel flagged bUpper_ on a rod whose rings are in its body loads the rotated "_180" rod
		// prefab.
		string sRod = pEquipRod_.sName_;
		string sReel = pEquipReel_.sName_;
		bool bInBody = pEquipRod_.bRingsInBody_;

		// 로드 생성

		GameObject pRodGearRoot = (GameObject)Instantiate( DataManager.GetResource( "Item/Rod/p_" + sRod + (bInBody && pEquipReel_.bUpper_ ? "_180" : string.Empty), typeof( GameObject ) ) );
		// For example, rod "rod_05" with an upper reel and rings in its body loads
		// "Item/Rod/p_rod_05_180", and otherwise "Item/Rod/p_rod_05".
		pRod_ = pRodGearRoot;
		pRodGearRoot.name = sRod;
		pRodGearRoot.transform.parent = pGearRoot_.transform;
		pRodGearRoot.transform.localPosition = Vector3.zero;
		pRodGearRoot.transform.localRotation = Quaternion.identity;
		pRodGearRoot.transform.localScale = Vector3.one;
		Ex.SetActiveReculsively( pRodGearRoot.transform, true );
		
		// Keeps only the mesh named after the rod and "rod_root". GameObject.Destroy takes effect
		// at the end of the frame, so the child count and indices do not shift during this loop.
		for( int i = 0; i < pRodGearRoot.transform.childCount; i++ )
		{
			Transform pChild = pRodGearRoot.transform.GetChild(i);
			if( pChild.name != sRod && pChild.name != "rod_root" )
			{
				// Removed children stay visible to later lookups in this method, because Destroy
				// is deferred until the frame ends.
				GameObject.Destroy( pChild.gameObject );
			}
		}

		// 릴 생성
		
		GameObject pReelGearRoot = (GameObject)Instantiate( DataManager.GetResource( "Item/Reel/p_" + sReel, typeof( GameObject ) ) );
		// The reel takes its local offset and rotation from the reel data, relative to the gear
		// root.
		pReel_ = pReelGearRoot;
		pReelGearRoot.name = sReel;
		pReelGearRoot.transform.parent = pGearRoot_.transform;
		pReelGearRoot.transform.localPosition = pEquipReel_.vLocalPosition_;
		pReelGearRoot.transform.localRotation = Quaternion.Euler( pEquipReel_.vLocalRotation_ );
		pReelGearRoot.transform.localScale = Vector3.one;

		// The ring count is read before any ring is created. It fixes the line-renderer vertex
		// layout and the ring scaling.
		iRingCount_ = pEquipRod_.pRingNodes_.Length;
		// 로드사이드 라인 생성

		pRodsideLines_.Clear();
		// The reel's "lineend" becomes line vertex 0, so the line starts at the reel.
		pRodsideLines_.Add( Ex.FindChild( pReelGearRoot.transform, "lineend" ) );

		// Six ring nodes give 6 + 16 = 22 vertices: lineend, five ring references, then the curve.
		pLineRenderer_.SetVertexCount( iRingCount_ + 16 );


		pEffectRenderers_.Clear();
		pEffectRendererObj_.Clear();

		// The rod renderers named in the data come first in the list. collectRenderer gives index
		// 0 the rod-body shader.
		foreach( string sRenderer in pEquipRod_.pRenderers_ )
		{
			pEffectRendererObj_.Add( Ex.FindChild( pRodGearRoot.transform, sRenderer ).gameObject );
		}

		// Separate ring meshes are loaded only for rods whose rings are not in the body. A missing
		// prefab is logged, and the Instantiate below then receives null.
		pRingPrefab = null;
		if( bInBody == false )
		{
			pRingPrefab = (GameObject)DataManager.GetResource( "Item/Rod/ring/p_" + sRod + "_ring", typeof( GameObject ) );
			if( pRingPrefab == null )
			{
				Log.Print( "ring prefab is null" );
			}
		}

		// 로드에 해당되는 rod01, rod02,...에 rod 링 귀속시키기
		int count = 1;
		// Each ring node is hung on the rod child "rod" + node, so node "03" attaches to "rod03".
		foreach( string sRodName in pEquipRod_.pRingNodes_ )
		{
			GameObject pRodRing = null;
			// In-body rods get an empty marker instead of a mesh, so only the reference point
			// matters.
			if( bInBody == true )
			{
				pRodRing = new GameObject();
			}
			else
			{
				pRodRing = (GameObject)Instantiate( pRingPrefab );
			}
			pRodRing.name = sRod + "_ring_" + sRodName;
			// The parent must exist in the prefab under that exact name.
			pRodRing.transform.parent = Ex.FindChild( pRodGearRoot.transform, "rod" + sRodName );
			// An upper reel flips separate rings 180 degrees about x and uses the upper offset, so
			// the guides face the reel.
			if( pEquipReel_.bUpper_ == true && bInBody == false )
			{
				pRodRing.transform.localPosition = pEquipRod_.vRingOffsetUpper_;
				pRodRing.transform.localRotation = Quaternion.Euler( pEquipRod_.vRingAngle_ + new Vector3( -180.0f, 0.0f, 0.0f ) );
				// Rings taper from base to tip. With 5 rings, ring 1 gets 4/4·0.8+0.3 = 1.1 and
				// the last ring gets 0.3.
				float fScale = ((float)iRingCount_ - count) / (iRingCount_ - 1) * 0.8f + 0.3f;
				pRodRing.transform.localScale = new Vector3( fScale, fScale, fScale );
			}
			else
			{
				pRodRing.transform.localPosition = pEquipRod_.vRingOffsetLower_;
				pRodRing.transform.localRotation = Quaternion.Euler( pEquipRod_.vRingAngle_ );
				float fScale = ((float)iRingCount_ - count) / (iRingCount_ - 1) * 0.8f + 0.3f;
				pRodRing.transform.localScale = new Vector3( fScale, fScale, fScale );
			}

			// The "_ref" child, offset by the rod's line offset, is the exact point the line
			// passes through.
			GameObject pRodRef = new GameObject( pRodRing.name + "_ref" );
			pRodRef.transform.parent = pRodRing.transform;
			pRodRef.transform.localPosition = pEquipRod_.vLineOffset_;

			// Only separate ring meshes get effect shaders. In-body rings have no renderer of
			// their own.
			if( bInBody == false )
			{
				pEffectRendererObj_.Add( pRodRing );
			}

			// Every ring except the last feeds the rod-side line. The last ring's reference
			// becomes pRodEnd_, the tip the physics line hangs from.
			if( count < iRingCount_ )
			{
				pRodsideLines_.Add( pRodRef.transform );
				count++;
			}
			else
			{
				// pRodEnd_ is assigned only here, so initLine, the length computation and
				// LateUpdate depend on this loop having run at least once.
				pRodEnd_ = pRodRef.transform;
			}
		}

		// Run after all rings exist, so their renderers receive the ring shader.
		collectRenderer();

		// The hands are textured and then hidden at once. Only eGearOnly shows them, through
		// showHands.
		applyGloves();
		hideHands();

		// Requires pRodEnd_ from the ring loop, because every line point starts at the tip.
		initLine();

		pRodStart_ = Ex.FindChild( pRodGearRoot.transform, "rod_root" );
		pRod01_ = Ex.FindChild( pRodGearRoot.transform, "rod01" );
		// Measured in world space, so it also reflects the root's scale and the current pose.
		fRodLength_ = ( pRodEnd_.position - pRodStart_.position ).magnitude;

		// Runs after fRodLength_ is known, because the aura scale depends on it.
		setAura( bSample );

		// The bend clip is frozen at full weight with a speed of 0, so other code can drive the
		// bend by setting its time. The reel clip is frozen the same way.
		pRodAni_ = pRod_.animation;
		pRodAni_["bend"].normalizedSpeed = 0.0f;
		pRodAni_["bend"].speed = 0.0f;
		pRodAni_["bend"].weight = 1.0f;
		pRodAni_["bend"].wrapMode = WrapMode.Once;
		pReelAni_ = pReel_.animation;
		pReelAni_["reel"].speed = 0.0f;

		// With a line equipped, the renderer is shown and tinted with the line color.
		if( Ex.IsDataNull( pEquipLine_ ) == false )
		{
			if( pHookEffect_ != null )
			{
				pHookEffect_.particleSystem.Play();
			}
			pLineRenderer_.enabled = true;
			pLineRenderer_.material.color = pEquipLine_.cColor_;
		}
		else
		{
			if( pHookEffect_ != null )
			{
				pHookEffect_.particleSystem.Stop();
				pHookEffect_.particleSystem.Clear();
			}
			// Without a line, a vertex count of zero draws nothing, since LateUpdate also skips.
			pLineRenderer_.SetVertexCount( 0 );
		}

		// In the fishing scene, the rod controller is re-prepared against the new gear.
		// releaseGears had cleared its bPrepared_ flag.
		if( CurrRod.shared != null && SceneManager.shared.getCurrSceneID() == SceneID.eFishing )
		{
			CurrRod.shared.prepare();
		}

		// The hook effect is started again whenever it exists, after the line branch above.
		if( CharacterManager.shared.pHookEffect_ != null )
		{
			CharacterManager.shared.pHookEffect_.transform.particleSystem.Play();
		}

		// Set only after every step succeeded, which enables LateUpdate's line simulation.
		bGearLoaded_ = true;
	}

	/// <summary>
	/// Spawns a reinforcement effect under the rod. It is destroyed together with the rod on the
	/// next loadGears.
	/// </summary>
	public void addRodReinforceEffect()
	{
		if( pRod_ != null )
		{
			GameObject pOriginal = (GameObject)DataManager.GetResource( "Effect/pRodReinforceEffect", typeof( GameObject ) );
			GameObject pObj = (GameObject)Instantiate( pOriginal );
			pObj.transform.parent = pRod_.transform;
			pObj.transform.localPosition = Vector3.zero;
			pObj.transform.localRotation = Quaternion.identity;
			pObj.transform.localScale = Vector3.one;
		}
	}

	public void addReelReinforceEffect()
	{
		if( pReel_ != null )
		{
			GameObject pOriginal = (GameObject)DataManager.GetResource( "Effect/pReelReinforceEffect", typeof( GameObject ) );
			GameObject pObj = (GameObject)Instantiate( pOriginal );
			pObj.transform.parent = pReel_.transform;
			pObj.transform.localPosition = Vector3.zero;
			pObj.transform.localRotation = Quaternion.identity;
			pObj.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Auras come from the player's rod and reel, or from the friend's when bFriend_ is true. A
	/// sample preview for the player shows none. Old auras are destroyed first so they never stack.
	/// </summary>
	public void setAura( bool bSample )
	{
		releaseAura();

		Rod pRod = PlayerManager.shared.pRod_;
		Reel pReel = PlayerManager.shared.pReel_;

		// The friend check comes before the sample check, so friend gear shows auras even in
		// sample mode.
		if( bFriend_ == true )
		{
			pRod = pFriendRod_;
			pReel = pFriendReel_;
		}
		else if( bSample == true )
		{
			return;
		}

		// Friend auras use an alpha of 0.9 and the player's use 0.5.
		float fAlpha = 0.5f;
		if( bFriend_ == true )
			fAlpha = 0.9f;

		// The rod aura requires the rod content, a spawned rod object and an awakening record.
		if( Ex.IsContentNull( pRod ) == false && pRod_ != null && pRod.pAwaken_ != null )
		{
			Color cColor = new Color( 0.0f, 0.0f, 0.0f, 0.5f );
			// eThunder uses the same red as eRed for the start and end effects. The white layers
			// are added below.
			if( pRod.pAwaken_.data.iAuraKind_ != AwakenAuraKind.eNone )
			{
				if( pRod.pAwaken_.data.iAuraKind_ == AwakenAuraKind.eWhite )
				{
					cColor = new Color( 1.0f, 1.0f, 1.0f, fAlpha );
				}
				else if( pRod.pAwaken_.data.iAuraKind_ == AwakenAuraKind.eScalet )
				{
					cColor = new Color( 1.0f, 0.3f, 0.0f, fAlpha );
				}
				else if( pRod.pAwaken_.data.iAuraKind_ == AwakenAuraKind.eRed )
				{
					cColor = new Color( 1.0f, 0.0f, 0.0f, fAlpha );
				}
				else if( pRod.pAwaken_.data.iAuraKind_ == AwakenAuraKind.eThunder )
				{
					cColor = new Color( 1.0f, 0.0f, 0.0f, fAlpha );
				}

				GameObject pOriginal = (GameObject)DataManager.GetResource( "Effect/RodAuraStart", typeof( GameObject ) );
				GameObject pObj = (GameObject)Instantiate( pOriginal );
				Transform pTr = pRod_.transform;
				pObj.name = "rodaura_start";
				pObj.transform.parent = pTr;
				pObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.1f );
				pObj.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
				// The start effect stretches 0.8 of the rod length over 3 along z. A rod length of
				// 3 gives a z scale of 0.8, and the end effect gets 0.2.
				pObj.transform.localScale = new Vector3( 1.0f, 1.0f, fRodLength_ / 3.0f * 0.8f );
				pObj.particleSystem.startColor = cColor;
				pAuras_.Add( pObj );
				

				pOriginal = (GameObject)DataManager.GetResource( "Effect/RodAuraEnd", typeof( GameObject ) );
				pObj = (GameObject)Instantiate( pOriginal );
				// The last ring node is parsed as an integer and reformatted to two digits, so
				// node "5" finds "rod05". A non-numeric node name makes int.Parse throw.
				int iLastRing = int.Parse( pRod.data.pRingNodes_[pRod.data.pRingNodes_.Length - 1] );
				pTr = Ex.FindChild( pTr, "rod" + iLastRing.ToString( "00" ) );
				pObj.name = "rodaura_end";
				pObj.transform.parent = pTr;
				pObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
				pObj.transform.localRotation = Quaternion.Euler( -90.0f, 0.0f, 0.0f );
				// The end effect is turned 90 degrees about x and emits at a fixed rate of 6.
				pObj.transform.localScale = new Vector3( 1.0f, 1.0f, fRodLength_ / 3.0f * 0.2f );
				pObj.particleSystem.emissionRate = 6;
				pObj.particleSystem.startColor = cColor;
				pAuras_.Add( pObj );
			}

			// Thunder adds three more opaque white layers on the rod, on top of the start and end
			// effects.
			if( pRod.pAwaken_.data.iAuraKind_ == AwakenAuraKind.eThunder )
			{
				cColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

				GameObject pOriginal = (GameObject)DataManager.GetResource( "Effect/RodAuraL1", typeof( GameObject ) );
				GameObject pObj = (GameObject)Instantiate( pOriginal );
				Transform pTr = pRod_.transform;
				pObj.name = "rodauraL1";
				pObj.transform.parent = pTr;
				pObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.1f );
				pObj.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
				pObj.transform.localScale = new Vector3( 1.0f, 1.0f, fRodLength_ / 3.0f * 0.8f );
				pObj.particleSystem.startColor = cColor;
				pAuras_.Add( pObj );

				pOriginal = (GameObject)DataManager.GetResource( "Effect/RodAuraL2", typeof( GameObject ) );
				pObj = (GameObject)Instantiate( pOriginal );
				pTr = pRod_.transform;
				pObj.name = "rodauraL2";
				pObj.transform.parent = pTr;
				pObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.1f );
				pObj.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
				pObj.transform.localScale = new Vector3( 1.0f, 1.0f, fRodLength_ / 3.0f * 0.8f );
				pObj.particleSystem.startColor = cColor;
				pAuras_.Add( pObj );

				pOriginal = (GameObject)DataManager.GetResource( "Effect/RodAuraL3", typeof( GameObject ) );
				pObj = (GameObject)Instantiate( pOriginal );
				pTr = pRod_.transform;
				pObj.name = "rodauraL3";
				pObj.transform.parent = pTr;
				pObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.1f );
				pObj.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
				pObj.transform.localScale = new Vector3( 1.0f, 1.0f, fRodLength_ / 3.0f * 0.8f );
				pObj.particleSystem.startColor = cColor;
				pAuras_.Add( pObj );
			}
		}

		// The reel aura follows the same color rules, with one effect plus a white layer for
		// thunder.
		if( Ex.IsContentNull( pReel ) == false && pReel_ != null )
		{
			Color cColor = new Color( 0.0f, 0.0f, 0.0f, 0.5f );
			if( pReel.pAwaken_.data.iAuraKind_ != AwakenAuraKind.eNone )
			{
				if( pReel.pAwaken_.data.iAuraKind_ == AwakenAuraKind.eWhite )
				{
					cColor = new Color( 1.0f, 1.0f, 1.0f, fAlpha );
				}
				else if( pReel.pAwaken_.data.iAuraKind_ == AwakenAuraKind.eScalet )
				{
					cColor = new Color( 1.0f, 0.3f, 0.0f, fAlpha );
				}
				else if( pReel.pAwaken_.data.iAuraKind_ == AwakenAuraKind.eRed )
				{
					cColor = new Color( 1.0f, 0.0f, 0.0f, fAlpha );
				}
				else if( pReel.pAwaken_.data.iAuraKind_ == AwakenAuraKind.eThunder )
				{
					cColor = new Color( 1.0f, 0.0f, 0.0f, fAlpha );
				}

				GameObject pOriginal = (GameObject)DataManager.GetResource( "Effect/ReelAura", typeof( GameObject ) );
				GameObject pObj = (GameObject)Instantiate( pOriginal );
				Transform pTr = pReel_.transform;
				pObj.name = "reelaura";
				pObj.transform.parent = pTr;
				pObj.transform.localPosition = Vector3.zero;
				pObj.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
				pObj.transform.localScale = Vector3.one;
				pObj.particleSystem.startColor = cColor;
				pAuras_.Add( pObj );
			}
			if( pReel.pAwaken_.data.iAuraKind_ == AwakenAuraKind.eThunder )
			{
				cColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

				GameObject pOriginal = (GameObject)DataManager.GetResource( "Effect/ReelAuraL", typeof( GameObject ) );
				GameObject pObj = (GameObject)Instantiate( pOriginal );
				Transform pTr = pReel_.transform;
				pObj.name = "reelauraL";
				pObj.transform.parent = pTr;
				pObj.transform.localPosition = Vector3.zero;
				pObj.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
				pObj.transform.localScale = Vector3.one;
				pObj.particleSystem.startColor = cColor;
				pAuras_.Add( pObj );
			}
		}
	}

	/// <summary>
	/// Destroys every tracked aura. The list is cleared only while a rod object exists.
	/// </summary>
	public void releaseAura()
	{
		if( pRod_ != null )
		{
			foreach( GameObject pObj in pAuras_ )
			{
				DestroyImmediate( pObj );
			}
			pAuras_.Clear();
		}
	}

	/// <summary>
	/// Index 0 gets the rod-body shader and the rest get the ring shader. A ring without its own
	/// renderer falls back to the first child renderer, and one with neither is only logged.
	/// </summary>
	public void collectRenderer()
	{
		pEffectRenderers_.Clear();

		if( pEffectRendererObj_.Count <= 0 )
			return;

		// Accessing .material creates a per-object material instance, so the shader and color
		// changes affect only this gear.
		Renderer pRenderer = pEffectRendererObj_[0].GetComponent<Renderer>();

		if( pRenderer != null )
		{
			pRenderer.material.shader = pRodEffect_;
			pEffectRenderers_.Add( pRenderer );
		}

		// Ring entries start at 1, after the single rod entry at index 0.
		for( int i = 1; i < pEffectRendererObj_.Count; i++ )
		{
			pRenderer = pEffectRendererObj_[i].GetComponent<Renderer>();
			if( pRenderer != null )
			{
				pRenderer.material.shader = pRingEffect_;
				pEffectRenderers_.Add( pRenderer );
			}
			else
			{
				pRenderer = pEffectRendererObj_[i].GetComponentInChildren<Renderer>();
				if( pRenderer != null )
				{
					pRenderer.material.shader = pRingEffect_;
					pEffectRenderers_.Add( pRenderer );
				}
				else
				{
					Log.Print( "no ring renderer" );
				}
			}
		}
	}

	/// <summary>
	/// Destroys the rod and reel meshes, the line points and all cached references, but keeps the
	/// gear root and line renderer for the next load.
	/// </summary>
	public void releaseGears()
	{
		if( pRod_ != null )
		{
			DestroyImmediate( pRod_ );
			pRod_ = null;
		}

		if( pReel_ != null )
		{
			DestroyImmediate( pReel_ );
			pReel_ = null;
		}

		// Line points were created as root objects under DontDestroyOnLoad, so they are found by
		// name. The "0#" format gives "LinePoint_00" through "LinePoint_07".
		for( int i = 0; i < iLinePointCount_; i++ )
		{
			GameObject obj = GameObject.Find( "LinePoint_" + i.ToString( "0#" ) );
			DestroyImmediate( obj );
		}

		// Effects that still exist are moved back under the manager, centered and stopped.
		if( pHookEffect_ != null )
		{
			pHookEffect_.transform.parent = this.transform;
			pHookEffect_.transform.localPosition = Vector3.zero;
			pHookEffect_.particleSystem.Stop();
		}
		if( pFlyingEffect_ != null )
		{
			pFlyingEffect_.transform.parent = this.transform;
			pFlyingEffect_.transform.localPosition = Vector3.zero;
			pFlyingEffect_.particleSystem.Stop();
		}

		pLinePoints_.Clear();

		if( pLineRenderer_ != null )
		{
			pLineRenderer_.SetVertexCount( 0 );
		}

		pLeftArm_ = null;
		pRightArm_ = null;
		pLeftGlove_ = null;
		pRightGlove_ = null;

		pRodAni_ = null;
		pReelAni_ = null;

		pRodStart_ = null;
		pRodEnd_ = null;
		pRod01_ = null;
		
		pLineBegin_ = null;
		pLineEnd_ = null;

		pRodsideLines_.Clear();
		pLinePointTransforms_.Clear();

		pEffectRendererObj_.Clear();
		pEffectRenderers_.Clear();

		pLinePoints_.Clear();
		pLineJoints_.Clear();

		vLinePositions_.Clear();
		vStraightPositions_.Clear();

		// Tells the rod controller to prepare again before use.
		if( CurrRod.shared != null )
		{
			CurrRod.shared.bPrepared_ = false;
		}
	}

	/// <summary>
	/// Clears the arm textures and both sides of hand_00 to hand_05. The left side is on the rod
	/// and the right on the reel, and "arm_left" and "arm_right" are tried before the plain "arm"
	/// name.
	/// </summary>
	public void cleanGloves()
	{
		Transform pArmLeft = Ex.FindChild( pRod_.transform, "arm_left" );
		if( pArmLeft == null )
		{
			pArmLeft = Ex.FindChild( pRod_.transform, "arm" );
		}
		pArmLeft.renderer.material.mainTexture = null;

		Transform pArmRight = Ex.FindChild( pReel_.transform, "arm_right" );
		if( pArmRight == null )
		{
			pArmRight = Ex.FindChild( pReel_.transform, "arm" );
		}
		pArmRight.renderer.material.mainTexture = null;

		
		// Six hand variants are expected on each side, and a missing one throws on .gameObject.
		for( int i = 0; i <= 5; i++ )
		{
			string sPart = "hand_" + i.ToString( "00" );
			GameObject pLeft = Ex.FindChild( pRod_.transform, sPart + "_left" ).gameObject;
			GameObject pRight = Ex.FindChild( pReel_.transform, sPart + "_right" ).gameObject;

			foreach( Material pMat in pLeft.renderer.materials )
			{
				pMat.mainTexture = null;
			}
			foreach( Material pMat in pRight.renderer.materials )
			{
				pMat.mainTexture = null;
			}
		}
	}

	/// <summary>
	/// Textures the gear's arms for the player's character and shows exactly one hand variant from
	/// hand_00 to hand_05, chosen by the player's glove part. It reads PlayerManager, not the
	/// stored outfit fields.
	/// </summary>
	public void applyGloves()
	{
		cleanGloves();

		Texture2D pArmTexture = null;
		// Myoung with a top whose part contains "top_056" uses a matching arm texture, and Poong
		// always uses one texture.
		if( PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung )
		{
			if( Ex.IsContentNull( PlayerManager.shared.pTop_ ) == false &&
				PlayerManager.shared.pTop_.data.sPart_.Contains( "top_056" ) == true )
			{
				pArmTexture = (Texture2D)DataManager.GetResource( "Character/myoung/texture/woman_hand_fishing_056", typeof( Texture2D ) );
			}
			else
			{
				pArmTexture = (Texture2D)DataManager.GetResource( "Character/myoung/texture/woman_hand_fishing", typeof( Texture2D ) );
			}
		}
		else if( PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong )
		{
			pArmTexture = (Texture2D)DataManager.GetResource( "Character/poong/texture/oldman_hand_fishing", typeof( Texture2D ) );
		}

		// The arm texture is applied to both sides first. Some glove branches below overwrite it.
		Transform pArmLeft = Ex.FindChild( pRod_.transform, "arm_left" );
		if( pArmLeft == null )
		{
			pArmLeft = Ex.FindChild( pRod_.transform, "arm" );
		}
		pArmLeft.renderer.material.mainTexture = pArmTexture;
		pLeftArm_ = pArmLeft.gameObject;
		pLeftArm_.renderer.material.shader = pArmShader_;
		pLeftArm_.renderer.material.color = Color.white;

		Transform pArmRight = Ex.FindChild( pReel_.transform, "arm_right" );
		if( pArmRight == null )
		{
			pArmRight = Ex.FindChild( pReel_.transform, "arm" );
		}
		pArmRight.renderer.material.mainTexture = pArmTexture;
		pRightArm_ = pArmRight.gameObject;
		pRightArm_.renderer.material.shader = pArmShader_;
		pRightArm_.renderer.material.color = Color.white;
		
		CharacterType iType = PlayerManager.shared.pCharacter_.iCharacterType_;

		// hand_00 is the bare-hand variant, used when no glove is equipped.
		string sValidPart = "hand_00";
		Texture2D pGloveTexture = null;

		// Glove rules, checked in order. Some gloves reuse the "_gear" texture for the arms, some
		// switch to another hand mesh, and some only swap the arm texture.
		if( Ex.IsContentNull( PlayerManager.shared.pGlove_ ) == false  )
		{
			string sPart = PlayerManager.shared.pGlove_.data.sPart_;
			if( sPart.Contains( "hand_056" ) == true || sPart.Contains( "body_hand" ) == true )
				// 빨간고무장갑 또는 피부 손은 gear 텍스처로 그려야 함.
			{
				pGloveTexture = (Texture2D)DataManager.GetResource( "Item/Glove/tex_" + PlayerManager.shared.pGlove_.data.sTex_ + "_gear", typeof( Texture2D ) );
				
				pArmTexture = pGloveTexture;
				sValidPart = "hand_01";
			}
			else if( sPart.Contains( "hand_047" ) == true )
				// 방수장갑 (손끝과 팔 부분은 gear 텍스처로 그려야 함.)
			{
				pGloveTexture = (Texture2D)DataManager.GetResource( "Item/Glove/tex_" + PlayerManager.shared.pGlove_.data.sTex_ + "_gear", typeof( Texture2D ) );

				sValidPart = "hand_01";
			}
			else if( sPart.Contains( "hand_042" ) == true )
				// 캠핑장갑
			{
				pGloveTexture = (Texture2D)DataManager.GetResource( "Item/Glove/tex_" + PlayerManager.shared.pGlove_.data.sTex_ + "_gear", typeof( Texture2D ) );

				sValidPart = "hand_03";
			}
			else if( iType == CharacterType.eMyoung && sPart.Contains( "hand_043" ) == true )
				// 휘장갑
			{
				pGloveTexture = (Texture2D)DataManager.GetResource( "Item/Glove/tex_" + PlayerManager.shared.pGlove_.data.sTex_ + "_gear", typeof( Texture2D ) );
							
				pArmTexture = pGloveTexture;
				pArmRight.renderer.material.mainTexture = pArmTexture;
				pArmLeft.renderer.material.mainTexture = pArmTexture;

				sValidPart = "hand_00";
			}
			else if( sPart.Contains( "hand_058" ) == true || sPart.Contains( "hand_053" ) == true ||
					( iType == CharacterType.ePoong && sPart.Contains( "hand_043" ) == true ) )
				// 따뜻한 목도리는 텍스처를 제대로 표현할 수 없다... 어쩔 수...
			{
				pGloveTexture = pArmTexture;

				string sResName = PlayerManager.shared.pGlove_.data.sName_;
				// The second underscore-separated token of the item name selects the arm texture
				// color, so "a_blue_b" gives "blue". A name without an underscore throws.
				string sColor = sResName.Split('_')[1];

				if( iType == CharacterType.ePoong )
				{
					if( sPart.Contains( "hand_043" ) == true )
					{
						pArmTexture = (Texture2D)DataManager.GetResource( "Character/poong/texture/oldman_hand_fishing_043_" + sColor, typeof( Texture2D ) );
					}
					else if( sPart.Contains( "hand_053" ) == true )
					{
						pArmTexture = (Texture2D)DataManager.GetResource( "Character/poong/texture/oldman_hand_fishing_053_" + sColor, typeof( Texture2D ) );
					}
				}
				else if( iType == CharacterType.eMyoung )
				{
					pArmTexture = (Texture2D)DataManager.GetResource( "Character/myoung/texture/woman_hand_fishing_058_" + sColor, typeof( Texture2D ) );
				}
				
				pArmRight.renderer.material.mainTexture = pArmTexture;
				pArmLeft.renderer.material.mainTexture = pArmTexture;

				sValidPart = "hand_00";
			}
			else
			{
				pGloveTexture = (Texture2D)DataManager.GetResource( "Item/Glove/tex_" + PlayerManager.shared.pGlove_.data.sTex_, typeof( Texture2D ) );

				// Glove_00 형식
				string[] sSplit = sPart.Split( new char[] { '_' } );
				int iTest = 0;
				// The default parses a part like "hand_2" into "hand_02". A number outside 0 to 5
				// matches no loop iteration, so every hand variant stays hidden.
				if( sSplit.Length == 2 && int.TryParse( sSplit[1], out iTest ) == true )
				{
					sValidPart = "hand_" + iTest.ToString( "00" );
				}
			}
		}

		// Shows only the chosen variant on both sides and records it for showHands and hideHands.
		// All other variants are deactivated.
		for( int i = 0; i <= 5; i++ )
		{
			string sPart = "hand_" + i.ToString( "00" );
			GameObject pLeft = Ex.FindChild( pRod_.transform, sPart + "_left" ).gameObject;
			GameObject pRight = Ex.FindChild( pReel_.transform, sPart + "_right" ).gameObject;

			// Materials whose names contain "finger" or "arm" take the arm texture, and all others
			// take the glove texture.
			if( sValidPart == sPart )
			{
				pLeft.SetActive( true );
				pRight.SetActive( true );

				pLeftGlove_ = pLeft;
				pRightGlove_ = pRight;
				
				foreach( Material pMat in pRight.renderer.materials )
				{
					if( pMat.name.Contains( "finger" ) == true ||
						pMat.name.Contains( "arm" ) == true )
					{
						pMat.mainTexture = pArmTexture;
					}
					else
					{
						pMat.mainTexture = pGloveTexture;
					}
				}
				foreach( Material pMat in pLeft.renderer.materials )
				{
					if( pMat.name.Contains( "finger" ) == true ||
						pMat.name.Contains( "arm" ) == true )
					{
						pMat.mainTexture = pArmTexture;
					}
					else
					{
						pMat.mainTexture = pGloveTexture;
					}
				}
			}
			else
			{
				pLeft.SetActive( false );
				pRight.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Builds the 8-point physics chain at the rod tip. It needs a rod, reel and line, and without
	/// a line the lists stay empty and LateUpdate skips.
	/// </summary>
	private void initLine()
	{
		if( Ex.IsDataNull( pEquipRod_ ) == true ||
			Ex.IsDataNull( pEquipReel_ ) == true ||
			Ex.IsDataNull( pEquipLine_ ) == true )
			return;

		pLinePoints_.Clear();

		// Each point is a root object kept across scene loads. releaseGears destroys them by name.
		for( int i = 0; i < iLinePointCount_; i++ )
		{
			pLinePoints_.Add( new GameObject( "LinePoint_" + i.ToString( "0#" ) ) );
			DontDestroyOnLoad( pLinePoints_[i] );
			// Point 0 is kinematic and moved by LateUpdate. It anchors the chain to the rod tip.
			if( i == 0 )
			{
				pLinePoints_[i].transform.position = pRodEnd_.position;

				Rigidbody rb = pLinePoints_[i].AddComponent<Rigidbody>();
				rb.mass = 0.1f;
				rb.drag = 3f;
				rb.angularDrag = 2f;
				rb.isKinematic = true;
			}
			else if( i == iLinePointCount_ - 1 )
			{
				pLinePoints_[i].transform.position = pRodEnd_.position;

				// The last point is ten times lighter than the others, so the line end is easily
				// pulled around.
				Rigidbody rb = pLinePoints_[i].AddComponent<Rigidbody>();
				rb.mass = 0.01f;
				rb.drag = 3f;
				rb.angularDrag = 2f;
				rb.isKinematic = false;

				// Each non-anchor point is linked to the previous one with every axis limited.
				// LateUpdate then sets the linear limit that acts as the segment length.
				ConfigurableJoint cj = pLinePoints_[i].AddComponent<ConfigurableJoint>();
				cj.xMotion = ConfigurableJointMotion.Limited;
				cj.yMotion = ConfigurableJointMotion.Limited;
				cj.zMotion = ConfigurableJointMotion.Limited;
				cj.angularXMotion = ConfigurableJointMotion.Limited;
				cj.angularYMotion = ConfigurableJointMotion.Limited;
				cj.angularZMotion = ConfigurableJointMotion.Limited;
				cj.axis = Vector3.up;
				cj.connectedBody = pLinePoints_[i - 1].rigidbody;
			}
			else
			{
				pLinePoints_[i].transform.position = pRodEnd_.position;

				Rigidbody rb = pLinePoints_[i].AddComponent<Rigidbody>();
				rb.mass = 0.1f;
				rb.drag = 3f;
				rb.angularDrag = 2f;
				rb.isKinematic = false;

				ConfigurableJoint cj = pLinePoints_[i].AddComponent<ConfigurableJoint>();
				cj.xMotion = ConfigurableJointMotion.Limited;
				cj.yMotion = ConfigurableJointMotion.Limited;
				cj.zMotion = ConfigurableJointMotion.Limited;
				cj.angularXMotion = ConfigurableJointMotion.Limited;
				cj.angularYMotion = ConfigurableJointMotion.Limited;
				cj.angularZMotion = ConfigurableJointMotion.Limited;
				cj.axis = Vector3.up;
				cj.connectedBody = pLinePoints_[i - 1].rigidbody;
			}
		}

		// Collects the 7 joints from points 1 to 7.
		pLineJoints_.Clear();

		// Point 0 has no joint, so the loop starts at point 1 through index i + 1.
		for( int i = 0; i < iLinePointCount_ - 1; i++ )
		{
			pLineJoints_.Add( pLinePoints_[i + 1].GetComponentInChildren<ConfigurableJoint>() );
		}

		vLinePositions_.Clear();
		vStraightPositions_.Clear();

		pLinePointTransforms_.Clear();

		// With 8 points the list becomes points 0, 2, 3, 4, 5, 6, 7 and 7 again, so point 1 is not
		// sampled and the list still has 8 entries.
		pLinePointTransforms_.Add( pLinePoints_[0].transform );
		for( int i = 1; i < pLinePoints_.Count - 1; i++ )
		{
			pLinePointTransforms_.Add( pLinePoints_[i + 1].transform );
		}
		pLinePointTransforms_.Add( pLinePoints_[pLinePoints_.Count - 1].transform );

		// The position lists take one entry per sampled transform, and LateUpdate overwrites them
		// each frame.
		for( int i = 0; i < pLinePointTransforms_.Count; i++ )
		{
			vLinePositions_.Add( pLinePointTransforms_[i].position );
			vStraightPositions_.Add( pLinePointTransforms_[i].position );
		}

		// For 8 positions, iT4 is 7, iT2 is 7/3 = 2 and iT3 is 7/3*2 = 4, because the integer
		// division happens before the multiplication.
		iT1 = 0;
		iT4 = vLinePositions_.Count - 1;
		iT2 = iT4 / 3;
		iT3 = iT4 / 3 * 2;

		// Begin is the anchor and end is the last, light point, where the hook effects attach.
		pLineBegin_ = pLinePointTransforms_[0];
		pLineEnd_ = pLinePointTransforms_[pLinePointTransforms_.Count - 1];

		// The hook and flying effects are instantiated only once and then re-parented to each new
		// line end, stopped until shown.
		if( pHookEffect_ == null && DataManager.GetResource( "Effect/HookEffect", typeof( GameObject ) ) != null )
		{
			pHookEffect_ = (GameObject)Instantiate( DataManager.GetResource( "Effect/HookEffect", typeof( GameObject ) ) );
		}

		if( pHookEffect_ != null )
		{
			pHookEffect_.transform.parent = pLineEnd_;
			pHookEffect_.transform.localPosition = Vector3.zero;
			pHookEffect_.particleSystem.Stop();
		}

		if( pFlyingEffect_ == null && DataManager.GetResource( "Effect/FlyingEffect", typeof( GameObject ) ) != null )
		{
			pFlyingEffect_ = (GameObject)Instantiate( DataManager.GetResource( "Effect/FlyingEffect", typeof( GameObject ) ) );
		}

		if( pFlyingEffect_ != null )
		{
			pFlyingEffect_.transform.parent = pLineEnd_;
			pFlyingEffect_.transform.localPosition = Vector3.zero;
			pFlyingEffect_.particleSystem.Stop();
		}
	}

	/// <summary>
	/// Copies the player's current rod, reel and line. The gear is rebuilt only when the root
	/// already exists and is active, so hidden gear updates on its next load.
	/// </summary>
	public void setEquipped()
	{
		if( Ex.IsContentNull( PlayerManager.shared.pRod_ ) == false )
		{
			pEquipRod_ = PlayerManager.shared.pRod_.data;
		}
		else
		{
			pEquipRod_ = null;
		}

		if( Ex.IsContentNull( PlayerManager.shared.pReel_ ) == false )
		{
			pEquipReel_ = PlayerManager.shared.pReel_.data;
		}
		else
		{
			pEquipReel_ = null;
		}

		if( Ex.IsContentNull( PlayerManager.shared.pLine_ ) == false )
		{
			pEquipLine_ = PlayerManager.shared.pLine_.data;
		}
		else
		{
			pEquipLine_ = null;
		}

		// activeSelf reflects only the root's own flag, not whether a parent is hidden.
		if( pGearRoot_ != null && pGearRoot_.activeSelf == true )
		{
			loadGears();
		}
	}

	/// <summary>
	/// Copies all five outfit slots from the player and reapplies them. Nulls fall back to the
	/// basic clothing.
	/// </summary>
	public void setWeaved()
	{
		if( Ex.IsContentNull( PlayerManager.shared.pTop_ ) == false )
		{
			pWeavedTop_ = PlayerManager.shared.pTop_.data;
		}
		else
		{
			pWeavedTop_ = null;
		}

		if( Ex.IsContentNull( PlayerManager.shared.pBottom_ ) == false )
		{
			pWeavedBottom_ = PlayerManager.shared.pBottom_.data;
		}
		else
		{
			pWeavedBottom_ = null;
		}

		if( Ex.IsContentNull( PlayerManager.shared.pHat_ ) == false )
		{
			pWeavedHat_ = PlayerManager.shared.pHat_.data;
		}
		else
		{
			pWeavedHat_ = null;
		}

		if( Ex.IsContentNull( PlayerManager.shared.pGlove_ ) == false )
		{
			pWeavedGlove_ = PlayerManager.shared.pGlove_.data;
		}
		else
		{
			pWeavedGlove_ = null;
		}

		if( Ex.IsContentNull( PlayerManager.shared.pShoe_ ) == false )
		{
			pWeavedShoe_ = PlayerManager.shared.pShoe_.data;
		}
		else
		{
			pWeavedShoe_ = null;
		}

		applyWears();
	}

	/// <summary>
	/// Hides and clears every part, then for each slot enables the parts matching the item's part
	/// name. Materials named "body" get the skin texture, and the rest get "Item/&lt;Slot&gt;/tex_"
	/// + item name. Empty slots show the basic mesh.
	/// </summary>
	private void applyWears( bool bSample = false )
	{
		CharacterType iType = PlayerManager.shared.pCharacter_.iCharacterType_;
		// Friend mode dresses the model as the friend's character type, which selects the texture
		// paths.
		if( bFriend_ == true )
		{
			iType = iFriendCharacterType_;
		}

		// Starting from a blank state means only parts enabled below are visible.
		cleanWears();

		string sPrefix = "Item/";
		// 상의
		if( Ex.IsDataNull( pWeavedTop_ ) == false )
		{
			sPrefix = "Item/Top/";
			string sBodyFileName = "Character/myoung/texture/woman_shirts_body";
			if( iType == CharacterType.ePoong )
			{
				sBodyFileName = "Character/poong/texture/oldman_shirts_body";
				sPrefix = "Item/Top/";
			}
			// Matching uses Contains, so every child whose name includes the part string,
			// including numbered sub-meshes, is enabled.
			foreach( GameObject pObj in pTopParts_ )
			{
				if( pObj.name.Contains( pWeavedTop_.sPart_ ) == true )
				{
					pObj.SetActive( true );
					foreach( Material mat in pObj.renderer.materials )
					{
						if( mat.name.Contains( "body" ) == true )
						{
							mat.mainTexture = (Texture2D)DataManager.GetResource( sBodyFileName, typeof( Texture2D ) );
						}
						else
						{
							mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedTop_.sName_, typeof( Texture2D ) );
						}
					}
				}
			}
		}
		// 평상복
		else
		{
			string sBasicBgObjName = "body_top";
			string sBasicFileName = "Character/myoung/texture/woman_shirts_basic";
			string sBodyFileName = "Character/myoung/texture/woman_shirts_body";
			if( iType == CharacterType.ePoong )
			{
				sBasicFileName = "Character/poong/texture/oldman_shirts_basic";
				sBodyFileName = "Character/poong/texture/oldman_shirts_body";
			}
			// Without a top, only the first object named exactly "body_top" is used.
			foreach( GameObject pObj in pTopParts_ )
			{
				if( pObj.name == sBasicBgObjName )
				{
					pObj.SetActive( true );
					foreach( Material mat in pObj.renderer.materials )
					{
						if( mat.name.Contains( "body" ) == true )
						{
							mat.mainTexture = (Texture2D)DataManager.GetResource( sBodyFileName, typeof( Texture2D ) );
						}
						else
						{
							mat.mainTexture = (Texture2D)DataManager.GetResource( sBasicFileName, typeof( Texture2D ) );
						}
					}
					break;
				}
			}
		}

		// 하의
		if( Ex.IsDataNull( pWeavedBottom_ ) == false )
		{
			sPrefix = "Item/Bottom/";
			string sBodyFileName = "Character/myoung/texture/woman_pants_body";
			if( iType == CharacterType.ePoong )
			{
				sBodyFileName = "Character/poong/texture/oldman_pants_body";
				sPrefix = "Item/Bottom/";
			}
			// Bottoms choose a texture variant from the top worn with them. Friend mode also
			// switches those materials to the plain diffuse shader.
			foreach( GameObject pObj in pBottomParts_ )
			{
				if( pObj.name.Contains( pWeavedBottom_.sPart_ ) == true )
				{
					pObj.SetActive( true );
					foreach( Material mat in pObj.renderer.materials )
					{
						if( mat.name.Contains( "body" ) == true )
						{
							// Part "056" uses the "_leg" texture on skin materials and on
							// materials named "002". Other materials choose the "_002" texture
							// when a long top without "056" is worn.
							if( pWeavedBottom_.sPart_.Contains( "056" ) == true )	// 포합앙망
								mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_ + "_leg", typeof( Texture2D ) );
							else
								mat.mainTexture = (Texture2D)DataManager.GetResource( sBodyFileName, typeof( Texture2D ) );
						}
						else
						{
							if( pWeavedBottom_.sPart_.Contains( "056" ) == true )	// 포합앙망
							{
								if( mat.name.Contains( "002" ) == true )			// 구두
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_ + "_leg", typeof( Texture2D ) );
								else
								{
									if( Ex.IsDataNull( pWeavedTop_ ) == false &&
									pWeavedTop_.bLong_ == true && pWeavedTop_.sPart_.Contains( "056" ) == false )
									{
										mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_ + "_002", typeof( Texture2D ) );
									}
									else
									{
										mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_, typeof( Texture2D ) );
									}
									// 금지구역 코드
									if( bFriend_ == true )
									{
										mat.shader = pDiffuse_;
									}
								}
							}
							else if( pWeavedBottom_.sPart_.Contains( "018" ) == true )	// 땀복
							{
								// Bottom "018" uses the "_notalkie" texture when the top part
								// contains "047".
								if( Ex.IsDataNull( pWeavedTop_ ) == false &&
									pWeavedTop_.sPart_.Contains( "047" ) == true )
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_ + "_notalkie", typeof( Texture2D ) );
								}
								else
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_, typeof( Texture2D ) );
								}
								// 금지구역 코드
								if( bFriend_ == true )
								{
									mat.shader = pDiffuse_;
								}
							}
							else if( pWeavedBottom_.sPart_.Contains( "040" ) == true )	// 하이위스트핏
							{
								if( Ex.IsDataNull( pWeavedTop_ ) == false &&
								pWeavedTop_.sPart_.Contains( "017" ) == true )
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_ + "_002", typeof( Texture2D ) );
								}
								else
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_, typeof( Texture2D ) );
								}
								// 금지구역 코드
								if( bFriend_ == true )
								{
									mat.shader = pDiffuse_;
								}
							}
							else if( pWeavedBottom_.sPart_.Contains( "047" ) == true )	// 반바지
							{
								// Bottom "047" uses the "_nobelt" texture under a long top or a
								// top containing "003". Bottom "053" does the same only for top
								// "047".
								if( Ex.IsDataNull( pWeavedTop_ ) == false &&
									( pWeavedTop_.bLong_ == true || pWeavedTop_.sPart_.Contains( "003" ) ) )
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_ + "_nobelt", typeof( Texture2D ) );
								}
								else
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_, typeof( Texture2D ) );
								}
								// 금지구역 코드
								if( bFriend_ == true )
								{
									mat.shader = pDiffuse_;
								}
							}
							else if( pWeavedBottom_.sPart_.Contains( "058" ) == true )	// 스마일 팬츠
							{
								if( Ex.IsDataNull( pWeavedTop_ ) == false &&
									pWeavedTop_.bLong_ == true )
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_ + "_noknot", typeof( Texture2D ) );
								}
								else
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_, typeof( Texture2D ) );
								}
								// 금지구역 코드
								if( bFriend_ == true )
								{
									mat.shader = pDiffuse_;
								}
							}
							else if( pWeavedBottom_.sPart_.Contains( "053" ) == true )	// 부츠컷 진
							{
								if( Ex.IsDataNull( pWeavedTop_ ) == false &&
									pWeavedTop_.sPart_.Contains( "047" ) == true )
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_ + "_nobelt", typeof( Texture2D ) );
								}
								else
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_, typeof( Texture2D ) );
								}
								// 금지구역 코드
								if( bFriend_ == true )
								{
									mat.shader = pDiffuse_;
								}
							}
							else
								mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedBottom_.sName_, typeof( Texture2D ) );
						}
					}
				}
			}
		}
		// 평상복
		else
		{
			string sBasicBgObjName = "body_bottom";
			string sBasicFileName = "Character/myoung/texture/woman_pants_basic";
			string sBodyFileName = "Character/myoung/texture/woman_pants_body";
			if( iType == CharacterType.ePoong )
			{
				sBasicFileName = "Character/poong/texture/oldman_pants_basic";
				sBodyFileName = "Character/poong/texture/oldman_pants_body";
			}
			// Without a bottom, only the first object named exactly "body_bottom" is shown.
			foreach( GameObject pObj in pBottomParts_ )
			{
				if( pObj.name == sBasicBgObjName )
				{
					pObj.SetActive( true );
					foreach( Material mat in pObj.renderer.materials )
					{
						if( mat.name.Contains( "body" ) == true )
						{
							mat.mainTexture = (Texture2D)DataManager.GetResource( sBodyFileName, typeof( Texture2D ) );
						}
						else
						{
							mat.mainTexture = (Texture2D)DataManager.GetResource( sBasicFileName, typeof( Texture2D ) );
						}
					}
					break;
				}
			}
		}

		// 모자
		if( Ex.IsDataNull( pWeavedHat_ ) == false )
		{
			sPrefix = "Item/Hat/";
			
			if( iType == CharacterType.ePoong )
			{
				sPrefix = "Item/Hat/";
			}

			// Only the first matching hat part is enabled.
			foreach( GameObject pObj in pHatParts_ )
			{
				if( pObj.name.Contains( pWeavedHat_.sPart_ ) == true )
				{
					pObj.SetActive( true );
					pObj.renderer.material.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedHat_.sName_, typeof( Texture2D ) );

					// The material's shader is reassigned from the shader with the same name. When
					// Find returns null, the existing shader is kept.
					Shader sp = Shader.Find( pObj.renderer.material.shader.name );
					if( sp != null )
					{
						pObj.renderer.material.shader = sp;
					}

					break;
				}
			}

			// The hat decides which hair mesh stays visible. Myoung with "hat_006" shows
			// "body_hair_002", and Poong with "hat_018" shows "body_hair_none".
			if( iType == CharacterType.eMyoung )
			{
				string sHairBg = "body_hair_001";
				string sHairFile = "Character/myoung/texture/woman_hair_basic";
				// Exact string comparison, so these hats must match the part name exactly, unlike
				// the Contains checks above.
				if( pWeavedHat_.sPart_ == "hat_018" ||		// 땀띠
					pWeavedHat_.sPart_ == "hat_040" ||		// 다시 매고 싶은 넥타이
					pWeavedHat_.sPart_ == "hat_043" ||		// 밉지 않은 선글라스
					pWeavedHat_.sPart_ == "hat_056" ||		// 핑크팬더 헤어핀
					pWeavedHat_.sPart_ == "hat_058" ||		// 스마일 반창고
					pWeavedHat_.sPart_ == "hat_100" )		// 버라이어티마스터 스카프
				{
					sHairBg = "body_hair";
				}
				else if( pWeavedHat_.sPart_ == "hat_006" ||		// 누둥이 모자
							pWeavedHat_.sPart_ == "hat_007" ||		// 양면 누둥이 모자
							pWeavedHat_.sPart_ == "hat_012" )		// 방수 모자
				{
					sHairBg = "body_hair_002";
				}
				// Only the first hair object with the chosen name is enabled. If none matches, the
				// character shows no hair.
				foreach( GameObject pObj in pHairParts_ )
				{
					if( pObj.name == sHairBg )
					{
						pObj.SetActive( true );
						pObj.renderer.material.mainTexture = (Texture2D)DataManager.GetResource( sHairFile, typeof( Texture2D ) );
						break;
					}
				}
			}
			else if( iType == CharacterType.ePoong )
			{
				string sHairBg = "body_hair_001";
				string sHairFile = "Character/poong/texture/oldman_hair_basic";
				if( pWeavedHat_.sPart_ == "hat_056" ||		// 핑크팬더 헤어핀
					pWeavedHat_.sPart_ == "hat_100" ||		// 버라이어티마스터 스카프
					pWeavedHat_.sPart_ == "hat_053" )		// 에코 백
				{
					sHairBg = "body_hair";
				}
				else if( pWeavedHat_.sPart_ == "hat_018" )	// 땀띠
				{
					sHairBg = "body_hair_none";
				}
				else if( pWeavedHat_.sPart_ == "hat_003" )	// 회색?털?모
				{
					sHairBg = "body_hair_none";
				}
				else if( pWeavedHat_.sPart_ == "hat_019" )	// 남성용위생모
				{
					sHairBg = "body_hair_003";
				}

				// Poong's "hat_053" also switches the hair texture.
				if( pWeavedHat_.sPart_ == "hat_053" )		// 에코 백
				{
					sHairFile = "Character/poong/texture/oldman_hair_basic_002";
				}
				
				foreach( GameObject pObj in pHairParts_ )
				{
					if( pObj.name == sHairBg )
					{
						pObj.SetActive( true );
						pObj.renderer.material.mainTexture = (Texture2D)DataManager.GetResource( sHairFile, typeof( Texture2D ) );
						break;
					}
				}
			}
		}
		else
		{
			// Without a hat, the full "body_hair" mesh is shown.
			string sBHair = "body_hair";
			string sBHairFile = "Character/myoung/texture/woman_hair_basic";
			if( iType == CharacterType.ePoong )
			{
				sBHairFile = "Character/poong/texture/oldman_hair_basic";
			}

			foreach( GameObject pObj in pHairParts_ )
			{
				if( pObj.name == sBHair )
				{
					pObj.SetActive( true );
					pObj.renderer.material.mainTexture = (Texture2D)DataManager.GetResource( sBHairFile, typeof( Texture2D ) );
					break;
				}
			}
		}
		// 장갑
		if( Ex.IsDataNull( pWeavedGlove_ ) == false )
		{
			sPrefix = "Item/Glove/";
			if( iType == CharacterType.ePoong )
			{
				sPrefix = "Item/Glove/";
			}

			string sBodyLeft = "body_lhand";
			string sBodyRight = "body_rhand";
			string sBodyBasicTex = "Character/myoung/texture/woman_hand_body";
			if( iType == CharacterType.ePoong )
			{
				sBodyBasicTex = "Character/poong/texture/oldman_hand_body";
			}

			// bTweak1 also shows the bare-hand body meshes, and bTweak2 hides the glove mesh.
			// bTweak3 picks the "_short" texture, and bTweak4 shows only glove objects whose names
			// contain "001".
			bool bTweak1 = false;
			bool bTweak2 = false;
			bool bTweak3 = false;
			bool bTweak4 = false;

			// For example, Myoung with "hand_058" and a top containing "029" sets bTweak1 and
			// bTweak2, so only bare hands are shown.
			if( iType == CharacterType.eMyoung )
			{
				bTweak1 = pWeavedGlove_.sPart_.Contains( "hand_058" );
				if( Ex.IsDataNull( pWeavedTop_ ) == false )
				{
					if( pWeavedGlove_.sPart_.Contains( "hand_058" ) == true )
					{
						// 양끝이 동그란 티
						bTweak2 = pWeavedTop_.sPart_.Contains( "029" ) ||
								  pWeavedTop_.sPart_.Contains( "015" );
					}
					if( pWeavedGlove_.sPart_.Contains( "hand_042" ) == true ||
						pWeavedGlove_.sPart_.Contains( "hand_047" ) == true )
					{
						// 양끝이 동그란 티
						bTweak3 = pWeavedTop_.sPart_.Contains( "029" ) ||
								  pWeavedTop_.sPart_.Contains( "015" );
					}
					if( pWeavedGlove_.sPart_.Contains( "hand_043" ) == true )
					{
						// 양복, 후크스 셔츠, 이름표 옷, 드레스 셔츠
						bTweak4 = pWeavedTop_.sPart_.Contains( "015" ) ||
								  pWeavedTop_.sPart_.Contains( "029" ) ||
								  pWeavedTop_.sPart_.Contains( "040" ) ||
								  pWeavedTop_.sPart_.Contains( "047" );
					}
				}
			}
			else if( iType == CharacterType.ePoong )
			{
				// For Poong, "hand_053" and "hand_043" share the same list of tops that suppress
				// the glove mesh.
				bTweak1 = ( pWeavedGlove_.sPart_.Contains( "hand_053" ) ||
							pWeavedGlove_.sPart_.Contains( "hand_043" ) );
				if( Ex.IsDataNull( pWeavedTop_ ) == false )
				{
					if( pWeavedGlove_.sPart_.Contains( "hand_053" ) == true )
					{
						// 금지구역, 치맥티, 너의 꿈을 펼쳐봐, 반가워, 체력증진은 피로회복제, 진짜당신, 결혼은 언제
						bTweak2 = pWeavedTop_.sPart_.Contains( "004" ) ||
								  pWeavedTop_.sPart_.Contains( "007" ) ||
								  pWeavedTop_.sPart_.Contains( "014" ) ||
								  pWeavedTop_.sPart_.Contains( "015" ) ||
								  pWeavedTop_.sPart_.Contains( "016" ) ||
								  pWeavedTop_.sPart_.Contains( "023" ) ||
								  pWeavedTop_.sPart_.Contains( "029" );
					}
					if( pWeavedGlove_.sPart_.Contains( "hand_043" ) == true )
					{
						bTweak2 = pWeavedTop_.sPart_.Contains( "004" ) ||
								  pWeavedTop_.sPart_.Contains( "007" ) ||
								  pWeavedTop_.sPart_.Contains( "014" ) ||
								  pWeavedTop_.sPart_.Contains( "015" ) ||
								  pWeavedTop_.sPart_.Contains( "016" ) ||
								  pWeavedTop_.sPart_.Contains( "023" ) ||
								  pWeavedTop_.sPart_.Contains( "029" );
					}
				}
			}

			// Every glove-list child is checked, including the bare-hand meshes picked up by
			// initCharacter.
			foreach( GameObject pObj in pGloveParts_ )
			{
				// A "body_hand" glove shows the bare-hand meshes with the item texture and no
				// glove mesh.
				if( pWeavedGlove_.sPart_ == "body_hand" )
				{
					if( pObj.name.Contains( sBodyLeft ) == true || pObj.name.Contains( sBodyRight ) == true )
					{
						pObj.SetActive( true );
						foreach( Material mat in pObj.renderer.materials )
						{
							mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedGlove_.sTex_, typeof( Texture2D ) );
						}
					}
				}
				else
				{
					if( pObj.name.Contains( pWeavedGlove_.sPart_ ) == true && bTweak2 == false )
					{
						// With bTweak4 set, only variants whose names contain "001" are enabled.
						if( bTweak4 == false || pObj.name.Contains( "001" ) == true )
						{
							pObj.SetActive( true );
							foreach( Material mat in pObj.renderer.materials )
							{
								if( mat.name.Contains( "body_hand" ) == true )
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sBodyBasicTex, typeof( Texture2D ) );
								}
								else
								{
									// Materials named "body_hand" keep the skin texture, and the
									// rest take the glove texture, shortened when bTweak3 is set.
									if( bTweak3 == true )
									{
										mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedGlove_.sTex_ + "_short", typeof( Texture2D ) );
									}
									else
									{
										mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedGlove_.sTex_, typeof( Texture2D ) );
									}
								}
							}
						}
					}
					// This runs independently of the branch above, so bare hands can appear
					// together with a glove mesh.
					if( bTweak1 == true )
					{
						if( pObj.name.Contains( sBodyLeft ) == true || pObj.name.Contains( sBodyRight ) == true )
						{
							pObj.SetActive( true );
							foreach( Material mat in pObj.renderer.materials )
							{
								mat.mainTexture = (Texture2D)DataManager.GetResource( sBodyBasicTex, typeof( Texture2D ) );
							}
						}
					}
				}
			}
		}
		// 평상시
		else
		{
			string sBodyLeft = "body_lhand";
			string sBodyRight = "body_rhand";
			string sBodyBasicTex = "Character/myoung/texture/woman_hand_body";
			if( iType == CharacterType.ePoong )
			{
				sBodyBasicTex = "Character/poong/texture/oldman_hand_body";
			}

			// Without a glove, the bare left and right hand meshes use the skin texture.
			foreach( GameObject pObj in pGloveParts_ )
			{
				if( pObj.name.Contains( sBodyLeft ) == true || pObj.name.Contains( sBodyRight ) == true )
				{
					pObj.SetActive( true );
					pObj.renderer.material.mainTexture = (Texture2D)DataManager.GetResource( sBodyBasicTex, typeof( Texture2D ) );
				}
			}
		}
		// 신발
		if( Ex.IsDataNull( pWeavedShoe_ ) == false )
		{
			sPrefix = "Item/Shoe/";
			if( iType == CharacterType.ePoong )
			{
				sPrefix = "Item/Shoe/";
			}

			string sBodyBasicTex = "Character/myoung/texture/woman_shoes_body";
			if( iType == CharacterType.ePoong )
			{
				sBodyBasicTex = "Character/poong/texture/oldman_shoes_basic";
			}
			// The heel height is applied through setShoesHeight for every matching visible object.
			foreach( GameObject pObj in pShoeParts_ )
			{
				if( pObj.name.Contains( pWeavedShoe_.sPart_ ) == true )
				{
					// The "_002" sub-mesh of these five shoes is skipped here and handled by the
					// long-bottom check below.
					if(	(pWeavedShoe_.sPart_.Contains( "shoes_040" ) == true && pObj.name.Contains( "shoes_040_002" ) == true ) ||
						(pWeavedShoe_.sPart_.Contains( "shoes_056" ) == true && pObj.name.Contains( "shoes_056_002" ) == true ) ||
						(pWeavedShoe_.sPart_.Contains( "shoes_042" ) == true && pObj.name.Contains( "shoes_042_002" ) == true ) ||
						(pWeavedShoe_.sPart_.Contains( "shoes_058" ) == true && pObj.name.Contains( "shoes_058_002" ) == true ) ||
						(pWeavedShoe_.sPart_.Contains( "shoes_053" ) == true && pObj.name.Contains( "shoes_053_002" ) == true ) )
					{
						// 금지구역
					}
					else
					{
						pObj.SetActive( true );
						foreach( Material mat in pObj.renderer.materials )
						{
							if( mat.name.Contains( "body_shoes" ) == true )
							{
								mat.mainTexture = (Texture2D)DataManager.GetResource( sBodyBasicTex, typeof( Texture2D ) );
							}
							else
							{
								if( pWeavedShoe_.sPart_.Contains( "shoes_053" ) == true )	// 부츠컷 진
								{
									if( Ex.IsDataNull( pWeavedBottom_ ) == false &&
									pWeavedBottom_.sPart_.Contains( "017" ) == true )
									{
										mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedShoe_.sName_ + "_002", typeof( Texture2D ) );
									}
									else
									{
										mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedShoe_.sName_, typeof( Texture2D ) );
									}
								}
								else
								{
									mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedShoe_.sName_, typeof( Texture2D ) );
								}
							}
						}
						// Called once per matching object, with the same height each time.
						setShoesHeight( pWeavedShoe_.fHeelheight_ );
					}
				}

				// 긴바지는 신발을 가려준다.
				if( Ex.IsDataNull( pWeavedBottom_ ) == false && pWeavedBottom_.bLong_ == true )
				{
				}
				else if( (pWeavedShoe_.sPart_.Contains( "shoes_040" ) == true && pObj.name.Contains( "shoes_040_002" ) == true ) ||
						 (pWeavedShoe_.sPart_.Contains( "shoes_056" ) == true && pObj.name.Contains( "shoes_056_002" ) == true ) ||
						 (pWeavedShoe_.sPart_.Contains( "shoes_042" ) == true && pObj.name.Contains( "shoes_042_002" ) == true ) ||
						 (pWeavedShoe_.sPart_.Contains( "shoes_058" ) == true && pObj.name.Contains( "shoes_058_002" ) == true ) ||
						 (pWeavedShoe_.sPart_.Contains( "shoes_053" ) == true && pObj.name.Contains( "shoes_053_002" ) == true ) )
				{
					// The "_002" sub-mesh is shown only when no long bottom is worn, so long
					// trousers hide it.
					pObj.SetActive( true );
					foreach( Material mat in pObj.renderer.materials )
					{
						mat.mainTexture = (Texture2D)DataManager.GetResource( sPrefix + "tex_" + pWeavedShoe_.sName_, typeof( Texture2D ) );
					}
				}
			}
		}
		else if( iType == CharacterType.eMyoung )
		{
			// Without shoes, Myoung shows the basic shoe mesh at the default 0.04 lift.
			string sBodyBasicSObj = "body_shoes";
			string sBasicFileName = "Character/myoung/texture/woman_shoes_basic";
			string sBodyBasicFileName = "Character/myoung/texture/woman_shoes_body";
			foreach( GameObject pObj in pShoeParts_ )
			{
				if( pObj.name.Contains( sBodyBasicSObj ) == true )
				{
					pObj.SetActive( true );
					// The basic shoe mesh must have at least two materials: index 0 is the shoe
					// and index 1 the skin.
					pObj.renderer.materials[0].mainTexture = (Texture2D)DataManager.GetResource( sBasicFileName, typeof( Texture2D ) );
					pObj.renderer.materials[1].mainTexture = (Texture2D)DataManager.GetResource( sBodyBasicFileName, typeof( Texture2D ) );
				}
			}
			// Poong's basic shoes use a lift of 0.
			setShoesHeight( 0.04f );
		}
		else if( iType == CharacterType.ePoong )
		{
			string sBasicBodyObj = "body_shoes";
			string sRightSock = "Character/poong/texture/oldman_shoes_basic";
			string sLeftSock = "Character/poong/texture/oldman_shoes_basic";
			foreach( GameObject pObj in pShoeParts_ )
			{
				if( pObj.name.Contains( sBasicBodyObj ) == true )
				{
					pObj.SetActive( true );
					pObj.renderer.materials[0].mainTexture = (Texture2D)DataManager.GetResource( sLeftSock, typeof( Texture2D ) );
					pObj.renderer.materials[1].mainTexture = (Texture2D)DataManager.GetResource( sRightSock, typeof( Texture2D ) );
				}
			}
			setShoesHeight( 0.0f );
		}
	}

	/// <summary>
	/// Clears the main texture on every material and deactivates every part in all six lists, so
	/// applyWears starts from nothing.
	/// </summary>
	private void cleanWears()
	{
		foreach( GameObject pObj in pTopParts_ )
		{
			foreach( Material pMat in pObj.renderer.materials )
			{
				pMat.mainTexture = null;
			}
			pObj.SetActive( false );
		}

		foreach( GameObject pObj in pBottomParts_ )
		{
			foreach( Material pMat in pObj.renderer.materials )
			{
				pMat.mainTexture = null;
			}
			pObj.SetActive( false );
		}

		foreach( GameObject pObj in pHatParts_ )
		{
			foreach( Material pMat in pObj.renderer.materials )
			{
				pMat.mainTexture = null;
			}
			pObj.SetActive( false );
		}

		foreach( GameObject pObj in pHairParts_ )
		{
			foreach( Material pMat in pObj.renderer.materials )
			{
				pMat.mainTexture = null;
			}
			pObj.SetActive( false );
		}

		foreach( GameObject pObj in pGloveParts_ )
		{
			foreach( Material pMat in pObj.renderer.materials )
			{
				pMat.mainTexture = null;
			}
			pObj.SetActive( false );
		}

		foreach( GameObject pObj in pShoeParts_ )
		{
			foreach( Material pMat in pObj.renderer.materials )
			{
				pMat.mainTexture = null;
			}
			pObj.SetActive( false );
		}
	}

	// character end ----------------------------------------------------------

	public void show()
	{
		// Shows the background, character and gear. Missing objects are loaded, but missing gear
		// is not.
		showBG();
		showCharacter();
		showGears();
	}

	public void initSelectCharacter()
	{
		// Centers the camera, hides the player's own model and gear, and spawns both selectable
		// models next to each other.
		turnOnCamera();
		toCenter();

		showBG();
		// The player's model is only hidden, not destroyed, so it returns unchanged after
		// selection.
		hideCharacter();
		hideGears();

		// Poong stands slightly lower and behind, at y -0.05 and z -1.4, while Myoung is at y 0
		// and z -1.5.
		GameObject pOriginal = (GameObject)DataManager.GetResource( "Character/poong/poong", typeof( GameObject ) );
		pPoong_ = Instantiate( pOriginal ) as GameObject;
		pPoong_.transform.parent = transform;
		pPoong_.name = "poong";
		pPoong_.transform.localPosition = new Vector3( 0.0f, -0.05f, -1.4f );
		pPoong_.transform.localRotation = Quaternion.Euler( 0.0f, fPoongRotationY_, 0.0f );
		pPoong_.transform.localScale = Vector3.one;
		pPoong_.animation.CrossFade( "poong_stand_001" );
		Transform pShadow = Ex.FindChild( pPoong_.transform, "shadow" );
		if( pShadow != null )
		{
			pShadow.renderer.material.shader = pTransparentDiffuse_;
		}

		pOriginal = (GameObject)DataManager.GetResource( "Character/myoung/myoung", typeof( GameObject ) );
		pMyoung_ = Instantiate( pOriginal ) as GameObject;
		pMyoung_.transform.parent = transform;
		pMyoung_.name = "myoung";
		pMyoung_.transform.localPosition = new Vector3( 0.0f, 0.0f, -1.5f );
		pMyoung_.transform.localRotation = Quaternion.Euler( 0.0f, fMyoungRotationY_, 0.0f );
		pMyoung_.transform.localScale = Vector3.one;
		pMyoung_.animation.CrossFade( "myoung_stand_001" );
		pShadow = Ex.FindChild( pMyoung_.transform, "shadow" );
		if( pShadow != null )
		{
			pShadow.renderer.material.shader = pTransparentDiffuse_;
		}

		// Ends with the character-select camera framing, with Myoung visible and Poong hidden.
		toCharacterSelect();
		showMyoung();
	}

	public void releaseSelectCharacter()
	{
		// DestroyImmediate is used so the objects are gone before the next call.
		DestroyImmediate( pPoong_ );
		DestroyImmediate( pMyoung_ );

		pMyoung_ = null;
		pPoong_ = null;
	}

	private void hidePoong()
	{
		if( pPoong_ != null )
		{
			pPoong_.SetActive( false );
		}
	}

	private void hideMyoung()
	{
		if( pMyoung_ != null )
		{
			pMyoung_.SetActive( false );
		}
	}

	public void showPoong()
	{
		// 이미 보이는 상태라면 변경 애니메이션을 실행
		if( pPoong_ != null )
		{
			// Showing an already visible model plays a random reaction.
			// UnityEngine.Random.Range(0, 4) returns 0 to 3, and 3 queues the glove clip instead
			// of crossfading.
			if( pPoong_.activeSelf == true )
			{
				int rand = UnityEngine.Random.Range( 0, 4 );
				if( rand == 0 )
					pPoong_.animation.CrossFade( "poong_bow_001" );
				else if( rand == 1 )
					pPoong_.animation.CrossFade( "poong_costume_001" );
				else if( rand == 2 )
					pPoong_.animation.CrossFade( "poong_hair_001" );
				else
					pPoong_.animation.CrossFadeQueued( "poong_glove_001" );

				// The stand clip is queued after the reaction, so the model returns to idle.
				pPoong_.animation.CrossFadeQueued( "poong_stand_001" );
			}
			else
			{
				// A newly shown model faces the camera again at a yaw of 180 and bows.
				pPoong_.SetActive( true );
				fPoongRotationY_ = 180.0f;
				pPoong_.transform.localRotation = Quaternion.Euler( 0.0f, fPoongRotationY_, 0.0f );
				pPoong_.animation.CrossFade( "poong_bow_001" );
				pPoong_.animation.CrossFadeQueued( "poong_stand_001" );
			}
		}

		// Showing one model always hides the other.
		hideMyoung();
	}

	public void showMyoung()
	{
		if( pMyoung_ != null )
		{
			if( pMyoung_.activeSelf == true )
			{
				int rand = UnityEngine.Random.Range( 0, 4 );
				if( rand == 0 )
					pMyoung_.animation.CrossFade( "myoung_bow_001" );
				else if( rand == 1 )
					pMyoung_.animation.CrossFade( "myoung_costume_001" );
				else if( rand == 2 )
					pMyoung_.animation.CrossFade( "myoung_hair_001" );
				else
					pMyoung_.animation.CrossFadeQueued( "myoung_glove_001" );

				pMyoung_.animation.CrossFadeQueued( "myoung_stand_001" );
			}
			else
			{
				pMyoung_.SetActive( true );
				fMyoungRotationY_ = 180.0f;
				pMyoung_.transform.localRotation = Quaternion.Euler( 0.0f, fMyoungRotationY_, 0.0f );
				pMyoung_.animation.CrossFade( "myoung_bow_001" );
				pMyoung_.animation.CrossFadeQueued( "myoung_stand_001" );
			}
		}

		hidePoong();
	}

	public void selectPoong()
	{
		// Only a visible model reacts.
		if( pPoong_ != null && pPoong_.activeSelf == true )
		{
			pPoong_.animation.CrossFade( "poong_bow_001" );
			pPoong_.animation.CrossFadeQueued( "poong_stand_001" );
		}
	}

	public void selectMyoung()
	{
		if( pMyoung_ != null && pMyoung_.activeSelf == true )
		{
			pMyoung_.animation.CrossFade( "myoung_bow_001" );
			pMyoung_.animation.CrossFadeQueued( "myoung_stand_001" );
		}
	}

	public void rotateAroundYPoong( float fY )
	{
		// The yaw accumulates without wrapping.
		fPoongRotationY_ += fY;

		if( pPoong_ != null )
		{
			pPoong_.transform.localRotation = Quaternion.Euler( 0.0f, fPoongRotationY_, 0.0f );
		}
	}

	public void rotateAroundYMyoung( float fY )
	{
		fMyoungRotationY_ += fY;

		if( pMyoung_ != null )
		{
			pMyoung_.transform.localRotation = Quaternion.Euler( 0.0f, fMyoungRotationY_, 0.0f );
		}
	}

	public void showBG()
	{
		// An existing background is reactivated and refitted to the current scene, and a missing
		// one is recreated.
		if( pBG_ != null )
		{
			pBG_.SetActive( true );
			applyBG();
		}
		else
		{
			// loadBG ends in applyBG, so both paths lay out the background for the scene.
			loadBG();
		}
	}

	public void showCharacter()
	{
		// If no model exists, one is loaded for the player's character type, which also loads gear
		// and clothing.
		if( pCharacter_ != null )
		{
			pCharacter_.SetActive( true );
		}
		else
		{
			loadCharacter( PlayerManager.shared.pCharacter_.iCharacterType_ );
		}
	}

	public void showGears()
	{
		// The line is shown even when the root does not exist yet, if the renderer exists.
		if( pGearRoot_ != null )
		{
			pGearRoot_.SetActive( true );
		}
		showLine();
	}
	public void hide()
	{
		hideBG();
		hideCharacter();
		hideGears();
	}
	public void hideBG()
	{
		// Hiding the background also disables the character camera. Every state that hides it
		// therefore relies on another camera.
		turnOffCamera();

		if( pBG_ != null )
		{
			pBG_.SetActive( false );
		}
	}
	public void hideCharacter()
	{
		if( pCharacter_ != null )
		{
			pCharacter_.SetActive( false );
		}
	}
	public void hideGears()
	{
		// Hides the arms and gloves too, which are children of the gear but are also toggled on
		// their own.
		if( pGearRoot_ != null )
		{
			pGearRoot_.SetActive( false );
		}

		// The hands are deactivated explicitly so a later showGears leaves them hidden unless
		// showHands is called.
		hideHands();
		hideLine();
	}

	public void showHands()
	{
		if( pLeftArm_ != null )
			 pLeftArm_.SetActive( true );
		if( pLeftGlove_ != null )
			 pLeftGlove_.SetActive( true );
		if( pRightArm_ != null )
			 pRightArm_.SetActive( true );
		if( pRightGlove_ != null )
			 pRightGlove_.SetActive( true );
	}

	public void hideHands()
	{
		if( pLeftArm_ != null )
			 pLeftArm_.SetActive( false );
		if( pLeftGlove_ != null )
			 pLeftGlove_.SetActive( false );
		if( pRightArm_ != null )
			 pRightArm_.SetActive( false );
		if( pRightGlove_ != null )
			 pRightGlove_.SetActive( false );
	}

	public void setGearPos( string sAni )
	{
		if( pGearRoot_ != null )
		{
			// The rod data's own offset is added to the per-animation offset. Poong's "bow_001"
			// with a rod offset of (0,0,0.05) gives a local position of (0,0.1,0.05) and a
			// rotation of (90,0,0).
			Vector3 vOffset = Vector3.zero;
			if( Ex.IsDataNull( pEquipRod_ ) == false )
			{
				vOffset = pEquipRod_.vOffset_;
			}
			// Reparents the gear under the mount named "rob_position_" + animation, so the gear
			// follows that pose's hand bone.
			pGearRoot_.transform.parent = Ex.FindChild( pCharacter_.transform, "rob_position_" + sAni );
			pGearRoot_.transform.localPosition = pGearOffset_[sAni] + vOffset;
			pGearRoot_.transform.localRotation = Quaternion.Euler( pGearAngle_[sAni] );
		}
	}

	public void setGearPos( Transform pParent, Vector3 vOffset, Vector3 vAngle )
	{
		if( pGearRoot_ != null )
		{
			// Used by eGearOnly to mount the gear on the rod controller instead of the character.
			pGearRoot_.transform.parent = pParent;
			pGearRoot_.transform.localPosition = vOffset;
			pGearRoot_.transform.localRotation = Quaternion.Euler( vAngle );
		}
	}

	public void showLine()
	{
		// The hook effect plays only together with the line.
		if( pLineRenderer_ != null )
		{
			pLineRenderer_.enabled = true;
			if( pHookEffect_ != null )
			{
				pHookEffect_.particleSystem.Play();
			}
		}
	}

	public void hideLine()
	{
		if( pLineRenderer_ != null )
		{
			pLineRenderer_.enabled = false;
			if( pHookEffect_ != null )
			{
				pHookEffect_.particleSystem.Stop();
				pHookEffect_.particleSystem.Clear();
			}
		}
	}

	public void play( string sAni )
	{
		if( pCharacter_ != null )
		{
			// Clip names are the model name plus "_" plus the animation name, and the gear is
			// moved to the matching mount.
			pCharacter_.animation.Play( pCharacter_.name + "_" + sAni );
			setGearPos( sAni );
		}
	}

	public void playQueued( string sAni )
	{
		if( pCharacter_ != null )
		{
			pCharacter_.animation.PlayQueued( pCharacter_.name + "_" + sAni );
			setGearPos( sAni );
		}
	}

	public void blend( string sAni )
	{
		if( pCharacter_ != null )
		{
			pCharacter_.animation.Blend( pCharacter_.name + "_" + sAni );
			setGearPos( sAni );
		}
	}

	public void crossFade( string sAni )
	{
		if( pCharacter_ != null )
		{
			pCharacter_.animation.CrossFade( pCharacter_.name + "_" + sAni );
			setGearPos( sAni );
		}
	}

	public void crossFadeQueued( string sAni )
	{
		if( pCharacter_ != null )
		{
			// Unlike the other playback methods, this one does not move the gear, because the
			// queued clip starts later.
			pCharacter_.animation.CrossFadeQueued( pCharacter_.name + "_" + sAni );
		}
	}

	// 캐릭터의 현재 자세 상태
	public void setState( CharacterState iState )
	{
		// The state is stored before the case runs, so applyBG called through showBG sees the new
		// state.
		iState_ = iState;

		// Each case sets visibility, position, facing and the clip for one pose. The fishing and
		// failed cases need a loaded character, because they index its animations directly.
		switch( iState )
		{
		case CharacterState.eStandWithGear:
			turnOnCamera();
			show();
			hideHands();
			setPosition( vTitlePosition_ );
			setRotation( vLookCamera_ );
			// With rod and reel present, the character stands holding gear. Otherwise the gear is
			// hidden and the empty-handed clip plays.
			if( pRod_ != null && pReel_ != null )
			{
				crossFade( "stand_002" );
			}
			else
			{
				hideGears();
				crossFade( "stand_001" );
			}
			break;
		// The gear is hidden while the background and camera come on, for menus showing the
		// character alone.
		case CharacterState.eStandWithoutGear:
			turnOnCamera();
			showCharacter();
			showBG();
			hideGears();
			setPosition( vTitlePosition_ );
			setRotation( vLookCamera_ );
			crossFade( "stand_001" );
			break;
		// Entering fishing puts the character on the rock facing the camera, with the background
		// hidden.
		case CharacterState.eFishingEnter:
			showCharacter();
			hideBG();
			showGears();
			hideHands();
			setPosition( vRockPosition_ );
			setRotation( vLookCamera_ );
			if( pRod_ != null && pReel_ != null )
			{
				crossFade( "stand_002" );
			}
			else
			{
				hideGears();
				crossFade( "stand_001" );
			}
			break;
		case CharacterState.eFishingIdle:
			showCharacter();
			hideBG();
			showGears();
			hideHands();
			// The character type indexes the two-entry offset array.
			setPosition( vFishingPosition_ + vFishingPositionOffset_[(int)PlayerManager.shared.pCharacter_.iCharacterType_] );
			setRotation( vLookFishing_ );
			crossFade( "fishingidle_001" );
			break;
		case CharacterState.eFishingCasting:
			// 보이기
			showCharacter();
			hideBG();
			showGears();
			hideHands();
			// 위치
			setPosition( vFishingPosition_ + vFishingPositionOffset_[(int)PlayerManager.shared.pCharacter_.iCharacterType_] );
			setRotation( vLookFishing_ );
			// 애니메이션
			pCharacter_.animation[pCharacter_.name + "_throwready_001"].normalizedTime = 0.0f;
			pCharacter_.animation[pCharacter_.name + "_throwready_001"].speed = 0.0f;
			pCharacter_.animation[pCharacter_.name + "_throwready_001"].weight = 1.0f;
			pCharacter_.animation[pCharacter_.name + "_throwready_001"].wrapMode = WrapMode.ClampForever;
			// play() snaps to the clip and moves the gear to the throwready mount.
			play( "throwready_001" );
			break;
		case CharacterState.eFishingThrow:
			// 보이기
			showCharacter();
			hideBG();
			showGears();
			hideHands();
			// 위치
			setPosition( vFishingPosition_ + vFishingPositionOffset_[(int)PlayerManager.shared.pCharacter_.iCharacterType_] );
			setRotation( vLookFishing_ );
			// A normalizedSpeed of 4 plays the cast in a quarter of its length, then holds the
			// last frame.
			pCharacter_.animation[pCharacter_.name + "_throwshoot_001"].normalizedTime = 0.0f;
			pCharacter_.animation[pCharacter_.name + "_throwshoot_001"].normalizedSpeed = 4.0f;
			pCharacter_.animation[pCharacter_.name + "_throwshoot_001"].weight = 1.0f;
			pCharacter_.animation[pCharacter_.name + "_throwshoot_001"].wrapMode = WrapMode.ClampForever;
			// The crossfade also moves the gear to the throwshoot mount.
			crossFade( "throwshoot_001" );
			break;
		case CharacterState.eGearOnly:
			hideBG();
			hideCharacter();
			showGears();
			showHands();
			// The gear switches to the "gear" layer, so a dedicated camera can draw it, and is
			// mounted on the rod controller at zero offset.
			Ex.SetLayerReculsively( pGearRoot_, LayerMask.NameToLayer( "gear" ) );
			// Requires CurrRod.shared to exist in this state.
			setGearPos( CurrRod.shared.transform, Vector3.zero, Vector3.zero );
			break;
		case CharacterState.eHidden:
			// Hides the background, character and gear, which also turns off the character camera.
			hide();
			break;
		case CharacterState.eEnding1:
			hideBG();
			showCharacter();
			showGears();
			hideHands();
			setPosition( vFishingPosition_ );
			setRotation( vLookCamera_ );
			// The endings move the gear back to the "character" layer so it renders with the model
			// again.
			Ex.SetLayerReculsively( pGearRoot_, LayerMask.NameToLayer( "character" ) );
			crossFade( "ending_001" );
			break;
		case CharacterState.eEnding2:
			hideBG();
			showCharacter();
			showGears();
			hideHands();
			setPosition( vFishingPosition_ );
			setRotation( vLookCamera_ );
			Ex.SetLayerReculsively( pGearRoot_, LayerMask.NameToLayer( "character" ) );
			crossFade( "ending_001" );
			break;
		case CharacterState.eFailed1:
			hideBG();
			showCharacter();
			hideGears();
			// The failure states hide the gear and use the fishing offset.
			setPosition( vFailedEndingPosition_ + vFishingPositionOffset_[(int)PlayerManager.shared.pCharacter_.iCharacterType_] );
			setRotation( vLookFishing_ );
			crossFade( "failed_001" );
			break;
		case CharacterState.eFailed2:
			hideBG();
			showCharacter();
			hideGears();
			setPosition( vFailedEndingPosition_ + vFishingPositionOffset_[(int)PlayerManager.shared.pCharacter_.iCharacterType_] );
			setRotation( vLookFishing_ );
			crossFade( "failed_002" );
			break;
		case CharacterState.eGotGlove:
			showBG();
			showCharacter();
			hideGears();
			// The stand clip is queued after the reaction. Update watches the reaction clip and
			// then switches to eStandWithoutGear.
			crossFade( "glove_001" );
			// crossFadeQueued keeps the gear mount from the glove clip.
			crossFadeQueued( "stand_001" );
			break;
		case CharacterState.eGotHat:
			showBG();
			showCharacter();
			hideGears();
			crossFade( "hair_001" );
			crossFadeQueued( "stand_001" );
			break;
		case CharacterState.eGotWear:
			showBG();
			showCharacter();
			hideGears();
			crossFade( "costume_001" );
			crossFadeQueued( "stand_001" );
			break;
		// Shows the background alone, with the character and gear hidden.
		case CharacterState.eBGOnly:
			showBG();
			hideGears();
			hideCharacter();
			break;
		default:
			break;
		}
	}

	public void setThrowAniTime( float fTime )
	{
		// fTime is normalized time in the wind-up clip, so 0.5 shows its midpoint. At 1 or above,
		// the pose switches to the cast clip frozen at its first frame.
		pCharacter_.animation[pCharacter_.name + "_throwready_001"].normalizedTime = fTime;
		// The cast clip is held with a speed of 0, so it stays at frame 0 until something else
		// drives it.
		if( fTime >= 1.0f )
		{
			pCharacter_.animation[pCharacter_.name + "_throwshoot_001"].normalizedTime = 0.0f;
			pCharacter_.animation[pCharacter_.name + "_throwshoot_001"].normalizedSpeed = 0.0f;
			pCharacter_.animation[pCharacter_.name + "_throwshoot_001"].weight = 1.0f;
			pCharacter_.animation[pCharacter_.name + "_throwshoot_001"].wrapMode = WrapMode.ClampForever;
			pCharacter_.animation.CrossFade( pCharacter_.name + "_throwshoot_001" );
			setGearPos( "throwshoot_001" );
		}
		else
		{
			pCharacter_.animation.CrossFade( pCharacter_.name + "_throwready_001" );
			setGearPos( "throwready_001" );
		}
	}

	public void setThrowPose()
	{
		// Resets the wind-up to its first frame and mounts the gear for it.
		pCharacter_.animation[pCharacter_.name + "_throwready_001"].normalizedTime = 0.0f;
		pCharacter_.animation.CrossFade( pCharacter_.name + "_throwready_001" );
		setGearPos( "throwready_001" );
	}


	public void toCenter()
	{
		// The to* methods set current and target together, so the camera jumps to the preset
		// instead of moving toward it over frames.
		vCurrPos_ = vTargetPos_ = vInitPos_;
		vCurrAngle_ = vTargetAngle_ = vCenterAngle_;
	}

	public void toTitle()
	{
		// The character type indexes the two-entry title arrays.
		vCurrPos_ = vTargetPos_ = vTitlePos_[(int)PlayerManager.shared.pCharacter_.iCharacterType_];
		vCurrAngle_ = vTargetAngle_ = vTitleAngle_[(int)PlayerManager.shared.pCharacter_.iCharacterType_];
	}

	public void toShop()
	{
		vCurrPos_ = vTargetPos_ = vShopPos_;
		vCurrAngle_ = vTargetAngle_ = vShopAngle_;
	}

	public void toInventory()
	{
		vCurrPos_ = vTargetPos_ = vInventoryPos_;
		vCurrAngle_ = vTargetAngle_ = vInventoryAngle_;
	}
	public void toCharacterSelect()
	{
		vCurrPos_ = vTargetPos_ = vCharacterSelectPos_;
		vCurrAngle_ = vTargetAngle_ = vCharacterSelectAngle_;
	}
	public void toCharacterInfo()
	{
		vCurrPos_ = vTargetPos_ = vCharacterInfoPos_;
		vCurrAngle_ = vTargetAngle_ = vCharacterInfoAngle_;
	}

	public void setLineEndTargetPosition()
	{
		// Records where the line end is now, for later updateLine calls.
		pLineEndTarget_.position = pLineEnd_.position;
	}

	public void updateLine()
	{
		pLineEnd_.position = pLineEndTarget_.position;
		// Moves the line end to the target and sets the slack to 80% of the distance, which keeps
		// the joints pulled taut. A distance of 10 gives 8, or about 1.33 per joint.
		fLineLength_ = Vector3.Distance( pLineBegin_.position, pLineEndTarget_.position ) * 0.8f;
	}

	public void updateLineForEnding()
	{
		// Both ending states use 100% of the distance, so the line hangs without extra pull.
		if( FishingManager.shared.iEnding_ == CharacterState.eEnding1 )
		{
			pLineEnd_.position = pLineEndTarget_.position;
			fLineLength_ = Vector3.Distance( pLineBegin_.position, pLineEndTarget_.position ) * 1.0f;
		}
		else if( FishingManager.shared.iEnding_ == CharacterState.eEnding2 )
		{
			pLineEnd_.position = pLineEndTarget_.position;
			fLineLength_ = Vector3.Distance( pLineBegin_.position, pLineEndTarget_.position ) * 1.0f;
		}
	}

	public void setLineEndKinematic( bool bKinematic )
	{
		// Making the last point kinematic lets other code place the line end directly instead of
		// leaving it to physics.
		if( pLinePoints_.Count > 0 )
		{
			// 라인 끝에 있는 라인 포인트
			pLinePoints_[pLinePoints_.Count - 1].rigidbody.isKinematic = bKinematic;
		}
	}

	public void setLineMiddleKinematic( bool bKinematic )
	{
		if( pLinePoints_.Count > 0 )
		{
			// With 8 points, Count/2 selects point 4.
			pLinePoints_[pLinePoints_.Count / 2].rigidbody.isKinematic = bKinematic;
		}
	}

	public void setRodEffectColor( Color cColor )
	{
		foreach( Renderer pRenderer in pEffectRenderers_ )
		{
			// Sets the "_EffectColor" property on every rod and ring renderer gathered by
			// collectRenderer.
			pRenderer.material.SetColor( "_EffectColor", cColor );
		}
	}

	public Transform getTransform( string sTransform )
	{
		// Returns null when no character is loaded.
		if( pCharacter_ != null )
		{
			return Ex.FindChild( pCharacter_.transform, sTransform );
		}
		return null;
	}
}
