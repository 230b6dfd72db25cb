// Stand-in for the Unity engine: CharacterInfo (glyph metrics of a Font).
namespace UnityEngine
{
	public struct CharacterInfo
	{
		public int index;
		public Rect uv;
		public Rect vert;
		public float width;
		public int size;
		public FontStyle style;
		public bool flipped;
	}
}
