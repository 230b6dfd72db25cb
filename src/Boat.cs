/*
 * Keeps the boat at the offset from pCamera_ that it had at Start. Each frame it also eases
 * per-axis sway speeds toward random targets and computes a sine sway into vMoved_.
 */
using UnityEngine;

public class Boat : MonoBehaviour {

    public Transform pCamera_;
    public Vector3 vDiff_;

    private float fTime_ = 0.0f;
    /// <summary>
    /// Peak sway amplitude per axis: 1 on x and 0.5 on y and z.
    /// </summary>
    private Vector3 vMoveMax_ = new Vector3(1.0f, 0.5f, 0.5f);

    public Vector3 vMoved_ = Vector3.zero;
    public Vector3 vSpeed_ = Vector3.one;
    public Vector3 vTargetSpeed_ = Vector3.one;
    public Vector3 vDelta = Vector3.zero;
    /// <summary>
    /// Per-axis countdowns. When one drops below zero it is re-armed with 0.3–3 s and a new target
    /// speed between 0.95 and 1.05 is picked.
    /// </summary>
    private Vector3 vTimer_ = Vector3.zero;

    void Start() {
        vDiff_ = pCamera_.position - transform.position;
    }

	// Update is called once per frame
	void Update () {
        vTimer_ -= new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime);

        if (vTimer_.x < 0.0f) {
            vTimer_.x = Random.Range(0.3f, 3.0f);
            vTargetSpeed_.x = Random.Range(0.95f, 1.05f);
        }
        if (vTimer_.y < 0.0f) {
            vTimer_.y = Random.Range(0.3f, 3.0f);
            vTargetSpeed_.z = Random.Range(0.95f, 1.05f);
        }
        if (vTimer_.z < 0.0f) {
            vTimer_.z = Random.Range(0.3f, 3.0f);
            vTargetSpeed_.z = Random.Range(0.95f, 1.05f);
        }

        // Moves speed a deltaTime fraction of the way to the target. At 60 fps about 1/60 of the
        // gap closes each frame.
        vSpeed_ += (vTargetSpeed_ - vSpeed_) * Time.deltaTime;

		vMoved_.x = Mathf.Sin(fTime_ * vSpeed_.x) * vMoveMax_.x;
		vMoved_.y = Mathf.Sin(fTime_ * vSpeed_.y) * vMoveMax_.y;		
		vMoved_.z = Mathf.Sin(fTime_ * vSpeed_.z) * vMoveMax_.z;
		
		// Uses only the offset from Start, so the boat follows every camera move.
		transform.position = pCamera_.position - vDiff_;
	}
}
