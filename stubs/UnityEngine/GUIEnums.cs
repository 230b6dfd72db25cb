// Stand-in for the Unity engine: IMGUI enums (TextAnchor, TextAlignment, TextClipping, FontStyle, ImagePosition, ScaleMode, FocusType).
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public enum TextAlignment
	{
		Left,
		Center,
		Right
	}

	public enum TextClipping
	{
		Overflow,
		Clip
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	public enum ImagePosition
	{
		ImageLeft,
		ImageAbove,
		ImageOnly,
		TextOnly
	}

	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public enum FocusType
	{
		Native,
		Keyboard,
		Passive
	}
}
