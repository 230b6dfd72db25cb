using UnityEngine;

public class SplashScreen : MonoBehaviour {
	
	public Texture2D		pTex_;
	bool					bStarted_;

	// Use this for initialization
	void Start() {
		Log.Print("splash...");
		pTex_				= Resources.Load("GUI/Loading/login_bg_1280_01", typeof(Texture2D)) as Texture2D;
	}
	
	// Update is called once per frame
	void Update() {
		// Loads the scene once, on the first frame, so the splash texture is drawn only until the
		// load takes over.
		if( bStarted_ == false ) {
			bStarted_		= true;
			Application.LoadLevel( "CPMW" );
		}
	}
	
	void OnGUI() {
		GUI.DrawTexture( new Rect(0,0, Screen.width,Screen.height), pTex_ );
	}
}
