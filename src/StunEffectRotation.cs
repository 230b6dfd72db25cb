using UnityEngine;

/// <summary>
/// Spins this object about its local Y axis at 500 degrees per second.
/// </summary>
public class StunEffectRotation : MonoBehaviour {

	Transform pStar_;
	float fAngle_;
	
	public float fTimer_;
	// Use this for initialization
	void Start () 
	{
		pStar_ = transform.GetChild(0);
		
		fAngle_ = 0;
		
		fTimer_ = 0.0f;
		Log.Print("" + pStar_);
	}
	
	// Update is called once per frame
	void Update () 
	{
		fAngle_ += Time.deltaTime * 500;
		
		transform.localRotation = Quaternion.Euler(0, fAngle_, 0);
	}
	
	
}
