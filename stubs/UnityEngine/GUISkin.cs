// Stand-in for the Unity engine: GUISkin (a set of GUIStyles; loaded skins are blank placeholders).
namespace UnityEngine
{
	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle horizontalScrollbar = new GUIStyle();
		public GUIStyle verticalScrollbar = new GUIStyle();
	}
}
