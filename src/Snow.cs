/*
 * Same scheme as the rain effect, but for snow. It reuses the rain shader, and unlike the rain
 * version it expects ConfigManager.shared and SceneManager.shared to exist whenever it runs.
 */
using UnityEngine;

public class Snow : MonoBehaviour {

	public static Snow	shared;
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
			transform.localPosition	= new Vector3(0, 5, 30);
			transform.localRotation = Quaternion.Euler(10, 180, 0);
			transform.localScale	= new Vector3(1.5f, 1, 3);
		}

	}

	public static void SetActive(bool bActive)
	{
		if(shared != null) {
			shared.gameObject.SetActive(bActive);

			// Stop halts emission and Clear removes particles already in flight, so hiding the
			// effect leaves no snow behind.
			if(!bActive) {
				shared.particleSystem.Stop();
				shared.particleSystem.Clear();
			}
		}
	}

	public void applyParticleCount() 
	{
		// Low quality sets the rate to 0, medium to 40 percent and high to 80 percent of the base.
		// Other values leave the rate as it is.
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
		// Outside the fishing scene the effect stops. In that scene it restarts whenever it is not
		// playing.
		if(SceneManager.shared.getCurrSceneID() != SceneID.eFishing) {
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
