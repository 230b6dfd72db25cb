/*
 * Makes storm flashes, but only in the fishing scene. It alternates the global fog between its
 * starting colour and a grey flash, with white ambient light during a flash. It also ends the
 * lightning object's display once its timer runs out. Fog and ambient values are captured in
 * Start.
 */
using UnityEngine;

public class Lightening : MonoBehaviour {

	//번개
	public GameObject	pLight_;
	
	//global fog 변경을 이용한 뇌우
	public float		fFogLightening_ = 1.0f;		//재활용
	float				fLighteningTimer_;	
	Color				cFogColor_;
	Color				cLighteningFogColor_;
	bool				bFogLightening_;

	//Rain / Snow
	public GameObject	pRain_;
	public GameObject	pSnow_;

	//ambience
	public Color		cInitAmbientLight_;


	void Start ()
	{	
		cFogColor_						= RenderSettings.fogColor;
		cLighteningFogColor_			= new Color(0.39215687f, 0.39215687f, 0.39215687f, 0);
		cInitAmbientLight_				= RenderSettings.ambientLight;
	}

	// Update is called once per frame
	void Update ()
	{		
		if(SceneManager.shared.getCurrSceneID() != SceneID.eFishing) {
			return;
		}

		//번개
		if(pLight_.activeSelf) {
			// Once fLighteningTimer_ drops below zero, the light is hidden and the saved fog and
			// ambient colours are restored.
			fLighteningTimer_ -= Time.deltaTime;
			if(fLighteningTimer_ < 0) {
				RenderSettings.fogColor = cFogColor_;
				pLight_.SetActive(false);
				RenderSettings.ambientLight = cInitAmbientLight_;
			}
		}

		//우천 효과 (fog)
		fFogLightening_ -= Time.deltaTime;
		// A flash lasts 0.1 to 0.3 seconds, and the calm gap after it lasts 0.1 to 10 seconds.
		// With the starting value of 1.0, the first flash comes after about a second.
		if(fFogLightening_ < 0) {
			if(bFogLightening_) {
				bFogLightening_ = false;
				RenderSettings.fogColor = cFogColor_;	
				fFogLightening_ = Random.Range(0.1f, 10.0f);
				RenderSettings.ambientLight = cInitAmbientLight_;
			}
			else {
				bFogLightening_ = true;
				RenderSettings.fogColor = cLighteningFogColor_;
				fFogLightening_ = Random.Range(0.1f, 0.3f);
				RenderSettings.ambientLight = Color.white;
			}
		}

	}
}
