using System;
using UnityEngine;

/// <summary>
/// Touch input for the game, from UnityEngine.Input touches; with no touches the mouse
/// (left button) acts as touch 0. Positions: GetTouchPosition is screen space (y up),
/// GetTouchScreenPosition GUI space (y down). Deltas are screen space per frame.
/// </summary>
public class InputManager
{
	// A touch that wanders farther than this from where it began is a drag, not a tap.
	public static float fMoveThreshold_ = 10f;

	static int iLastFrame_ = -1;
	static bool bTouching_ = false;
	static bool bMoved_ = false;
	static Vector2 vBeginPos_ = Vector2.zero;
	static Vector2 vPrevMousePos_ = Vector2.zero;
	static Vector2 vMouseDelta_ = Vector2.zero;

	// Saved option (PlayerPrefs "vibration"; on unless turned off).
	public static bool bVibration_
	{
		get { return !PlayerPrefs.HasKey("vibration") || PlayerPrefs.GetInt("vibration") != 0; }
	}

	public static void setVibrationOn(bool bOn)
	{
		PlayerPrefs.SetInt("vibration", bOn ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void Vibrate()
	{
		if (bVibration_)
			Handheld.Vibrate();
	}

	static bool isMouseTouch()
	{
		return Input.touchCount == 0 && (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0));
	}

	// Samples touch 0 once a frame: where it began and whether it has moved away since.
	static void update()
	{
		if (iLastFrame_ == Time.frameCount)
			return;
		// A frame went by unsampled: the touch seen now may be a new one.
		bool bGap = iLastFrame_ != Time.frameCount - 1;
		iLastFrame_ = Time.frameCount;

		Vector2 vMousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		vMouseDelta_ = Input.GetMouseButtonDown(0) ? Vector2.zero : vMousePos - vPrevMousePos_;
		vPrevMousePos_ = vMousePos;

		if (GetTouchCount() == 0) {
			bTouching_ = false;
			bMoved_ = false;
			return;
		}

		Vector2 vPos = GetTouchPosition(0);
		if (!bTouching_ || bGap || GetTouchPhase(0) == TouchPhase.Began) {
			bTouching_ = true;
			bMoved_ = false;
			vBeginPos_ = vPos;
		} else if ((vPos - vBeginPos_).magnitude > fMoveThreshold_) {
			bMoved_ = true;
		}
	}

	public static int GetTouchCount()
	{
		if (Input.touchCount > 0)
			return Input.touchCount;
		return isMouseTouch() ? 1 : 0;
	}

	public static TouchPhase GetTouchPhase(int iIndex)
	{
		if (Input.touchCount > 0)
			return Input.GetTouch(iIndex).phase;

		update();
		if (Input.GetMouseButtonDown(0))
			return TouchPhase.Began;
		if (Input.GetMouseButtonUp(0))
			return TouchPhase.Ended;
		return vMouseDelta_ != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
	}

	public static Vector2 GetTouchPosition(int iIndex)
	{
		if (Input.touchCount > 0)
			return Input.GetTouch(iIndex).position;
		return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}

	public static Vector2 GetTouchScreenPosition(int iIndex)
	{
		Vector2 vPos = GetTouchPosition(iIndex);
		vPos.y = Screen.height - vPos.y;
		return vPos;
	}

	public static bool IsTouchMoved()
	{
		update();
		return bMoved_;
	}

	public static Vector3 GetCommonDelta()
	{
		update();
		if (Input.touchCount > 0) {
			Vector2 vDelta = Input.GetTouch(0).deltaPosition;
			return new Vector3(vDelta.x, vDelta.y, 0f);
		}
		if (!isMouseTouch())
			return Vector3.zero;
		return new Vector3(vMouseDelta_.x, vMouseDelta_.y, 0f);
	}
}
