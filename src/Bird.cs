/*
 * Scrolls the object along x at fSpeed_ units per second and jumps it back to fStart_ once it
 * passes fEnd_ in the direction of travel. Start keeps y and z from the placed position and begins
 * at fStart_.
 */
using UnityEngine;

public class Bird : MonoBehaviour {

    private Vector3 vPos_;

    public float fStart_ = -150.0f;
    public float fEnd_ = 170.0f;
    public float fSpeed_ = 30.0f;

	// Use this for initialization
	void Start () {
        vPos_ = transform.position;
        reset();
	}
	
	// Update is called once per frame
	void Update () {
        vPos_.x += Time.deltaTime * fSpeed_;
        transform.position = vPos_;

        // The sign of fSpeed_ picks which side of fEnd_ counts as passed. A speed of zero never
        // resets.
        if (fSpeed_ > 0.0f) {
            if (vPos_.x > fEnd_) {
                reset();
            }
        } else if (fSpeed_ < 0.0f) {
            if (vPos_.x < fEnd_) {
                reset();
            }
        }
	}

    private void reset() {
        vPos_.x = fStart_;
    }
}
