// Stand-in for the Unity engine: GUISkin (a set of GUIStyles; loaded skins are blank placeholders).
namespace UnityEngine
{
	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
		public GUIStyle textArea = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle toggle = new GUIStyle();
		public GUIStyle window = new GUIStyle();
		public GUIStyle horizontalSlider = new GUIStyle();
		public GUIStyle horizontalSliderThumb = new GUIStyle();
		public GUIStyle verticalSlider = new GUIStyle();
		public GUIStyle verticalSliderThumb = new GUIStyle();
		public GUIStyle horizontalScrollbar = new GUIStyle();
		public GUIStyle horizontalScrollbarThumb = new GUIStyle();
		public GUIStyle horizontalScrollbarLeftButton = new GUIStyle();
		public GUIStyle horizontalScrollbarRightButton = new GUIStyle();
		public GUIStyle verticalScrollbar = new GUIStyle();
		public GUIStyle verticalScrollbarThumb = new GUIStyle();
		public GUIStyle verticalScrollbarUpButton = new GUIStyle();
		public GUIStyle verticalScrollbarDownButton = new GUIStyle();
		public GUIStyle scrollView = new GUIStyle();
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s = FindStyle(styleName);
			return s ?? GUIStyle.none;
		}

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in customStyles)
			{
				if (s != null && s.name == styleName) return s;
			}
			return null;
		}
	}
}
