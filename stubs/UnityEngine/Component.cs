// Stand-in for the Unity engine: Component (a part attached to a GameObject).
using System;

namespace UnityEngine
{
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

		public string tag
		{
			get { return pGameObject_.tag; }
			set { pGameObject_.tag = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return pGameObject_.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return pGameObject_.GetComponent(type);
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return pGameObject_.GetComponentInChildren<T>();
		}

		public Component GetComponentInChildren(Type type)
		{
			return pGameObject_.GetComponentInChildren(type);
		}

		public void SendMessage(string methodName)
		{
			pGameObject_.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			pGameObject_.SendMessage(methodName, value);
		}

		// Unity 4 shortcut properties.
		public Renderer renderer { get { return pGameObject_.renderer; } }
		public Camera camera { get { return pGameObject_.camera; } }
		public Light light { get { return pGameObject_.light; } }
		public AudioSource audio { get { return pGameObject_.audio; } }
		public Animation animation { get { return pGameObject_.animation; } }
		public ParticleSystem particleSystem { get { return pGameObject_.particleSystem; } }
		public Rigidbody rigidbody { get { return pGameObject_.rigidbody; } }
	}
}
