using UnityEngine;

/// <summary>
/// A ripple at a touched point of the fishing screen: the texture grows and fades out. fAccel
/// speeds up the growth (a strong touch uses 2).
/// </summary>
public class TouchEffect : Zergling
{
	public Vector2					vPos_;
	public Texture2D				pTex_ = null;
	public Color					cColor_ = Color.white;
	public float					fAccel_ = 1.0f;
	public float					fTime_ = 0f;
	public float					fLifeTime_ = 0.5f;

	public TouchEffect(Vector2 vPos, Texture2D pTex) : this(vPos, pTex, Color.white, 1.0f)
	{
	}

	public TouchEffect(Vector2 vPos, Texture2D pTex, Color cColor, float fAccel)
	{
		vPos_ = vPos;
		pTex_ = pTex;
		cColor_ = cColor;
		fAccel_ = fAccel;
	}

	public override bool update(float fDeltaTime)
	{
		fTime_ += fDeltaTime;
		return fTime_ < fLifeTime_;
	}

	public override void draw()
	{
		float fSize = GUIManager.fR_ * 100.0f * (0.3f + fTime_ * 2.0f * fAccel_);
		Color cBackup = GUI.color;
		GUI.color *= new Color(cColor_.r, cColor_.g, cColor_.b, cColor_.a * (1f - fTime_ / fLifeTime_));
		GUI.DrawTexture(new Rect(vPos_.x - fSize * 0.5f, vPos_.y - fSize * 0.5f, fSize, fSize), pTex_);
		GUI.color = cBackup;
	}
}
