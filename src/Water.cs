using UnityEngine;

/// <summary>
/// The water surface of the fishing level (the object "Water" with the water material). The area
/// sets its light; the quality option sets the render mode for every water.
/// </summary>
public class Water : MonoBehaviour
{
	public enum WaterMode { Simple = 0, Reflective = 1, Refractive = 2 }

	public static Water				shared = null;
	public static WaterMode			iWaterMode_ = WaterMode.Reflective;

	public Color					cLitColor_ = Color.white;
	public Vector3					vLitPos_ = Vector3.zero;
	public float					fAtten_ = 0f;

	void Awake()
	{
		shared = this;
	}

	void Update()
	{
		Material pMat = renderer.material;
		pMat.SetColor("_LitColor", cLitColor_);
		pMat.SetVector("_LitPos", new Vector4(vLitPos_.x, vLitPos_.y, vLitPos_.z, 1f));
		pMat.SetFloat("_LitAtten", fAtten_);
		pMat.SetFloat("_WaterMode", (float)iWaterMode_);
	}

	/// <summary>
	/// The point on the water surface above or below vPos.
	/// </summary>
	public static Vector3 getRealPosition(Vector3 vPos)
	{
		vPos.y = shared.transform.position.y;
		return vPos;
	}

	public static void SetActive(bool bActive)
	{
		if(shared != null)
			shared.gameObject.SetActive(bActive);
	}

	public static void SetWaterMode(WaterMode iMode)
	{
		iWaterMode_ = iMode;
	}
}
