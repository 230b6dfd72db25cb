// Stand-in for the Unity engine: Component (a part attached to a GameObject).
namespace UnityEngine
{
	/// <summary>
	/// Members forward to pGameObject_, which must be set before any member but gameObject is used.
	/// </summary>
	public class Component : Object
	{
		internal GameObject pGameObject_;

		public GameObject gameObject
		{
			get { return pGameObject_; }
		}

		public Transform transform
		{
			get { return pGameObject_.pTransform_; }
		}

		public override string name
		{
			get { return pGameObject_.name; }
			set { pGameObject_.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return pGameObject_.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return pGameObject_.GetComponentInChildren<T>();
		}

		// Unity 4 shortcut properties.
		public Renderer renderer { get { return pGameObject_.renderer; } }
		public Camera camera { get { return pGameObject_.camera; } }
		public ParticleSystem particleSystem { get { return pGameObject_.particleSystem; } }
	}
}
