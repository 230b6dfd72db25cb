/*
 * Drives a rain particle effect attached to the camera. Start registers the latest instance as
 * shared, stores the emission rate as a base, and scales it to the quality setting. Update plays
 * the effect only in the fishing scene, or whenever no SceneManager exists. SetActive also clears
 * any live particles when it hides the effect.
 */
using UnityEngine;

public class Rain : MonoBehaviour {

	public static Rain	shared;
	public float fParticleEmition_;

	// Use this for initialization
	void Start()
	{
		shared						= this;

		//quality에 따른 갯수 조절
		fParticleEmition_			  = base.particleSystem.emissionRate;
		particleSystem.renderer.material.shader = Shader.Find("Mobile/Rain");
		applyParticleCount();

		if(CameraManager.shared != null) {
			transform.parent		= CameraManager.shared.transform;
			// The effect sits 30 units ahead of the camera and is turned to face back toward it.
			transform.localPosition	= new Vector3(0, 5, 30);
			transform.localRotation = Quaternion.Euler(10, 180, 0);
			transform.localScale	= new Vector3(1.5f, 1, 3);
		}
	
	}

	public static void SetActive(bool bActive)
	{
		if(shared != null) {
			shared.gameObject.SetActive(bActive);

			if(!bActive) {
				shared.particleSystem.Stop();
				shared.particleSystem.Clear();
			}
		}
	}

	public void applyParticleCount() 
	{
		if(ConfigManager.shared == null) {
			return;
		}

		// Example: a base of 100 gives 0 at low, 40 at medium and 80 at high. Any other quality
		// leaves the current rate unchanged.
		if(ConfigManager.shared.iQuality_ == VisualQuality.eLow) {
			particleSystem.emissionRate						= fParticleEmition_ * 0.0f;
		}
		else if(ConfigManager.shared.iQuality_ == VisualQuality.eMedium) {
			particleSystem.emissionRate						= fParticleEmition_ * 0.4f;
		}
		else if(ConfigManager.shared.iQuality_ == VisualQuality.eHigh) {
			particleSystem.emissionRate						= fParticleEmition_ * 0.8f;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(SceneManager.shared != null && SceneManager.shared.getCurrSceneID() != SceneID.eFishing) {
			if(particleSystem.isPlaying) {
				particleSystem.Stop();
			}
		}
		else {
			if(!particleSystem.isPlaying) {
				particleSystem.Play();
			}
		}
	}

}
