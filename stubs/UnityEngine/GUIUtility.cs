// Stand-in for the Unity engine: GUIUtility (GUI matrix helpers).
namespace UnityEngine
{
	public class GUIUtility
	{
		// Like Unity: the pivot is a point of the current group; matrix = T(pivot)·S·T(-pivot)·matrix.
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			pivotPoint = GUI.Unclip(pivotPoint);
			GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.identity, new Vector3(scale.x, scale.y, 1f))
				* Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			pivotPoint = GUI.Unclip(pivotPoint);
			GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
