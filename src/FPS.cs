/*
 * Keeps one frame-rate readout alive across scene loads. Update averages frames over each interval
 * and recolors the label, and OnGUI draws the rate and the client version with its build only
 * while DataManager.bDebug_ is set.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	public static FPS	shared;

	public GUIStyle		pStyle_;

	string sFPS_ = "";

	public float updateInterval = 1.0f;
	
	public float accum = 0;	
	public int frames = 0;
	public float timeleft;

	void Awake()
	{
		// The first instance becomes shared and is kept across scenes; any later copy destroys its
		// own object at once.
		if(shared == null) {
			shared	= this;
			DontDestroyOnLoad(gameObject);
		}
		else {
			DestroyImmediate(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		timeleft = updateInterval;

		pStyle_.font = GUIManager.GetFont("Nanum");
	}

	public void reloadFont()
	{
		if(pStyle_.font) {
			Log.Print("reload fonts");
			pStyle_.font = GUIManager.GetFont("Nanum");
		}
	}
	
	// Update is called once per frame
	void Update () {
		timeleft -= Time.deltaTime;
		accum += Time.deltaTime / Time.timeScale;
		++frames;
		
		// Example: 45 frames over an accum of 1.5 gives 30.00 FPS, shown green. Below 10 is red,
		// and values in between are yellow. All three counters then restart the interval.
		if(timeleft <= 0.0f && accum > 0) {
			float fps = frames / accum;
			sFPS_ = string.Format("{0:F2} FPS", fps);
			if(fps >= 30) {
				pStyle_.normal.textColor = Color.green;
			}
			else if(fps < 10) {
				pStyle_.normal.textColor = Color.red;
			}
			else {
				pStyle_.normal.textColor = Color.yellow;
			}
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;

			//폰트 사이즈 갱신
			pStyle_.fontSize = GUIManager.GetFontSize(20.0f);
		}	
	}
	
	void OnGUI()
	{
		if(DataManager.bDebug_) {
			GUI.depth = -1000;
			GUI.Label(GUIManager.GetRectAResize(0.0f, 0.0f, 200.0f, 30.0f, Anchor.eUL), sFPS_, pStyle_);
			GUI.Label(GUIManager.GetRectAResize(0.0f, -30.0f, 200.0f, 30.0f, Anchor.eLL), DataManager.sClientVersion_ + "(" + DataManager.sBuild_ + ")", pStyle_);
		}
	}


}
