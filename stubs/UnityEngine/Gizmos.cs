// Stand-in for the Unity engine: Gizmos (editor drawing; keeps its colour, draws nothing).
namespace UnityEngine
{
	public class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
