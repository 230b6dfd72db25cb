using UnityEngine;

public class FloatingObject : MonoBehaviour {
	Quaternion qInit_;
	float fAngle_;
	
	// Use this for initialization
	void Start () {
		qInit_ = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		// Rocks between -2 and +2 degrees about the local forward axis, a full cycle every 2π
		// seconds.
		fAngle_ = Mathf.Cos(Time.timeSinceLevelLoad) * 2;
		transform.rotation = qInit_ * Quaternion.AngleAxis(fAngle_, Vector3.forward);
	}
}
