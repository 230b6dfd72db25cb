/*
 * Scrolls the object along x at fSpeed_ per second and jumps it back to fStart_ after it passes
 * fEnd_. Unlike a reset in Start, the first pass begins from the placed position.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {

    private Vector3 vPos_;

    public float fStart_ = -150.0f;
    public float fEnd_ = 170.0f;
    public float fSpeed_ = 30.0f;

	// Use this for initialization
	void Start () {
        vPos_ = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        vPos_.x += Time.deltaTime * fSpeed_;
        transform.position = vPos_;

        // Direction from the sign of fSpeed_. Zero speed never wraps.
        if (fSpeed_ > 0.0f && vPos_.x > fEnd_) {
            reset();
        } else if (fSpeed_ < 0.0f && vPos_.x < fEnd_) {
            reset();
        }
	}

    private void reset() {
        vPos_.x = fStart_;
    }
}
