using UnityEngine;

/// <summary>
/// A message of the fishing screen (e.g. a potion effect) that rises slowly and fades out.
/// </summary>
public class EffectString : Zergling
{
	public string					sText_ = null;
	public Rect						cRect_;
	public GUIStyle					pStyle_ = null;
	public float					fTime_ = 2.0f;		// life left

	public EffectString(string sText, Rect rRect, GUIStyle pStyle)
	{
		sText_ = sText;
		cRect_ = rRect;
		pStyle_ = pStyle;
	}

	public override bool update(float fDeltaTime)
	{
		fTime_ -= fDeltaTime;
		if(fTime_ < 0f) return false;

		cRect_.y -= fDeltaTime * GUIManager.fR_ * 30.0f;
		return true;
	}

	public override void draw()
	{
		// fully opaque until the last half second
		Color cBackup = GUI.color;
		GUI.color *= new Color(1f, 1f, 1f, Mathf.Clamp01(fTime_ * 2.0f));
		UIScene.LabelShadow(cRect_, sText_, pStyle_);
		GUI.color = cBackup;
	}
}
