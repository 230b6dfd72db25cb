using UnityEngine;

/// <summary>
/// Lighting of the fishing level: applies the current area's ambient and light colour.
/// pLight_ is set in the level, or found as the GameObject "MainLight".
/// </summary>
public class LightManager : MonoBehaviour
{
	public static LightManager shared = null;

	public Light pLight_ = null;

	void Awake()
	{
		shared = this;
	}

	public void setFishingLight()
	{
		AreaData pArea = AreaManager.pCurrArea_;

		RenderSettings.ambientLight = pArea.cAmbientLight_;

		if(pLight_ == null)
			pLight_ = GameObject.Find("MainLight").light;
		pLight_.color = pArea.cLitColor_;
	}
}
