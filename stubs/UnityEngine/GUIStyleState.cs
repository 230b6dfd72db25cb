// Stand-in for the Unity engine: GUIStyleState (background and text colour of a GUIStyle state).
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}
}
