using UnityEngine;

/// <summary>
/// A frame animation over a sprite sheet of iColumns x iRows cells, playing iCount cells at fFPS
/// frames a second and looping.
/// </summary>
public class Frame
{
	public int						iColumns_ = 1;
	public int						iRows_ = 1;
	public int						iCount_ = 1;
	public float					fFPS_ = 1f;
	public float					fTime_ = 0f;
	public int						iCurr_ = 0;

	public Frame(int iColumns, int iRows, int iCount, float fFPS)
	{
		iColumns_ = iColumns;
		iRows_ = iRows;
		iCount_ = iCount;
		fFPS_ = fFPS;
	}

	public void update(float fDeltaTime)
	{
		fTime_ += fDeltaTime;
		iCurr_ = (int)(fTime_ * fFPS_) % iCount_;
	}

	/// <summary>
	/// Cells run left to right from the top row.
	/// </summary>
	public void draw(Rect rRect, Texture2D pTex)
	{
		float fW = 1f / iColumns_;
		float fH = 1f / iRows_;
		int iCol = iCurr_ % iColumns_;
		int iRow = iCurr_ / iColumns_;
		GUI.DrawTextureWithTexCoords(rRect, pTex, new Rect(fW * iCol, 1f - fH * (iRow + 1), fW, fH));
	}
}
