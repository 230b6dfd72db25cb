/*
 * Makes a caught fish flop: it replays its "_flop" clip after a random 1 to 3 second wait, at a
 * random speed, and plays the flop sound each time.
 */
using UnityEngine;

public class FloppingFish : MonoBehaviour {

	Animation pAni_;
	float fFloppingTime_;
	float fTimer_;
	public string sAni_;

	// Use this for initialization
	void Start () {
		pAni_ = GetComponentInChildren<Animation>() as Animation;
		fFloppingTime_ = Random.Range(1, 3.0f);
		fTimer_ = 0;

		pAni_.CrossFade(sAni_ + "_flop");			
	}
	
	// Update is called once per frame
	void Update () {
		fTimer_ += Time.deltaTime;
		if(fTimer_ > fFloppingTime_) {
			pAni_.CrossFade(sAni_ + "_flop");
			// The clip speed is scaled by 0.3 to 1.0, so no two flops need to match.
			pAni_[sAni_ + "_flop"].normalizedSpeed = Random.Range(0.3f, 1.0f);
			
			fFloppingTime_ = Random.Range(1, 3.0f);
			fTimer_ = 0;

			SFXManager.shared.play(SFXKey.eFishFlop);
		}
	}
}
