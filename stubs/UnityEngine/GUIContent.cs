// Stand-in for the Unity engine: GUIContent.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}
}
