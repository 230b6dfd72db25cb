/*
 * Marks a fish group on the water as a point that glides toward a target. The target is set by
 * distance and angle around CurrRod.shared.vDistanceStart_. Update moves the visible point a fixed
 * step each frame. isInFishGroup tests positions against that moving point. Start must run before
 * turnOn or turnOff, because only Start fills the two child particle references.
 */
using UnityEngine;

public class FishGroup : MonoBehaviour {
	public static FishGroup shared;

	ParticleSystem pNew_;
	ParticleSystem pBack_;

	public Vector3 vCurrPosition_;
	public Vector3 vTargetPosition_;
	public float fDistance_;
	public float fAngle_;

	void Awake () {
		if(shared == null) {
			shared = this;
		}
		else {
			DestroyImmediate(gameObject);
			return;
		}
	}

	// Use this for initialization
	void Start () {
	
		vTargetPosition_ = vCurrPosition_ = transform.position;

		// The child names are looked up exactly as written, so a renamed child leaves its
		// reference unset.
		Transform pNew = Ex.FindChild(transform, "FishGroup_point_new");
		Transform pBack = Ex.FindChild(transform, "FishGourp_point_back");

		pNew_ = pNew.particleSystem;
		pBack_ = pBack.particleSystem;

	}
	
	// Update is called once per frame
	void Update () {
		// The step is 0.1 units per frame, not per second, so the glide speed follows the frame
		// rate. The height is then forced to 0.1 whatever the target's y.
		vCurrPosition_ = Vector3.MoveTowards(vCurrPosition_, vTargetPosition_, 0.1f);
		vCurrPosition_.y = 0.1f;
		transform.position = vCurrPosition_;
	}

	public void setPosition(float fDistance, float fAngle)
	{
		fDistance_ = fDistance;
		fAngle_ = fAngle;

		// Example: angle 0 points along +Z and angle 90 along +X, so distance 5 with angle 90
		// targets 5 units to the right of vDistanceStart_.
		Vector3 direction = Quaternion.AngleAxis(fAngle_, Vector3.up) * Vector3.forward;
		vTargetPosition_ = CurrRod.shared.vDistanceStart_ + direction * fDistance_;
	}

	public void setPositionImmediately(float fDistance, float fAngle)
	{
		fDistance_ = fDistance;
		fAngle_ = fAngle;

		Vector3 direction = Quaternion.AngleAxis(fAngle_, Vector3.up) * Vector3.forward;
		vTargetPosition_ = CurrRod.shared.vDistanceStart_ + direction * fDistance;
		// Setting the current position too skips the glide that Update would otherwise show.
		vCurrPosition_ = vTargetPosition_;

	}

	public void turnOn()
	{	
		particleSystem.Play();
		pNew_.particleSystem.Play();
		pBack_.particleSystem.Play();
	}

	public void turnOff()
	{
		particleSystem.Stop();
		pNew_.particleSystem.Stop();
		pBack_.particleSystem.Stop();

		pNew_.particleSystem.Clear();
		pBack_.particleSystem.Clear();
	}

	public void updateSize()
	{
		particleSystem.startSize = AreaManager.fFishGroupSize_;
	}



	public bool isInFishGroup(Vector3 vPosition)
	{
		// Distance is measured from the current, still-gliding position, not from the target.
		return Vector3.Distance(vPosition, vCurrPosition_) <= AreaManager.fFishGroupRadius_;
	}

}
