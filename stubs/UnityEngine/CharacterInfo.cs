// Stand-in for the Unity engine: CharacterInfo (glyph metrics of a Font).
namespace UnityEngine
{
	public struct CharacterInfo
	{
		public float width;
	}
}
