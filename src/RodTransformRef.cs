/*
 * Mirrors the current rod's pose once the rod is prepared. It copies the rod's position, then
 * builds a rotation from qInit_, a pitch from vCurrAngle_.x, a yaw from vCurrAngle_.y and a facing
 * yaw. The rotation is eased in by a Lerp factor of deltaTime times 10.
 */
using UnityEngine;

public class RodTransformRef : MonoBehaviour {

	public static RodTransformRef shared;

	Quaternion qInit_;
	Quaternion qTarget_;

	void Awake()
	{
		shared							= this;
	}

	// Use this for initialization
	void Start ()
	{		
		qInit_							= CurrRod.shared.qInit_;
	}
	

	// Update is called once per frame
	void Update ()
	{
		if(!CurrRod.shared.bPrepared_) {
			return;
		}

		transform.position = CurrRod.shared.transform.position;

		qInit_								= CurrRod.shared.qInit_;
		qTarget_							= qInit_ * Quaternion.AngleAxis(CurrRod.shared.vCurrAngle_.x, Vector3.right) *
			Quaternion.AngleAxis(CurrRod.shared.vCurrAngle_.y, Vector3.up);

		transform.rotation					= Quaternion.Lerp(transform.rotation, 
			Quaternion.AngleAxis(CurrRod.shared.fFacingAngle_, Vector3.up) * qTarget_, Time.deltaTime * 10);


	}
}
