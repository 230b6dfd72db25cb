// Stand-in for the Unity engine: Plane.
namespace UnityEngine
{
	public struct Plane
	{
		Vector3 m_Normal;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = Vector3.Normalize(inNormal);
		}

		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
	}
}
