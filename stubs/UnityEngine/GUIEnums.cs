// Stand-in for the Unity engine: IMGUI enums (TextAnchor, TextAlignment, TextClipping, ImagePosition).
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

	public enum ImagePosition
	{
		ImageLeft,
		ImageAbove,
		ImageOnly,
		TextOnly
	}
}
