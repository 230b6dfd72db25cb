// Stand-in for the Unity engine: GameObject (a named holder of components in the world).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> pComponents_ = new List<Component>();
		internal Transform pTransform_;
		internal bool bActiveSelf_ = true;
		internal bool bDontDestroyOnLoad_;
		// Prefab placeholder: kept out of the world (no messages, not found, not unloaded).
		internal bool bTemplate_;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool bTemplate)
		{
			sName_ = name;
			bTemplate_ = bTemplate;
			pTransform_ = new Transform();
			pTransform_.pGameObject_ = this;
			pComponents_.Add(pTransform_);
			if (!bTemplate)
			{
				UnityPlayer.pObjects_.Add(this);
			}
		}

		public Transform transform
		{
			get { return pTransform_; }
		}

		/// <summary>
		/// Any value is kept here, whereas Unity logs an error for a layer outside 0..31.
		/// </summary>
		public int layer { get; set; }

		/// <summary>
		/// Any string is accepted, whereas Unity throws when the tag is not defined in the
		/// project's tag settings.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeSelf
		{
			get { return bActiveSelf_; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (bTemplate_ || !bActiveSelf_ || bDestroyed_)
				{
					return false;
				}
				Transform pParent = pTransform_.pParent_;
				return pParent == null || pParent.pGameObject_.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (bActiveSelf_ == value)
			{
				return;
			}
			bool bWasActive = activeInHierarchy;
			bActiveSelf_ = value;
			bool bIsActive = activeInHierarchy;
			if (bWasActive != bIsActive)
			{
				UnityPlayer.ActiveChanged(this, bIsActive);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			// Unity refuses a second Transform with an error and returns null, while this stub
			// adds another one to the list; GetComponent will still find the first.
			Component pComponent = (Component)Activator.CreateInstance(componentType, true);
			if (pComponent is MonoBehaviour)
				FillSerializedFields(pComponent);
			pComponent.pGameObject_ = this;
			pComponents_.Add(pComponent);
			UnityPlayer.ComponentAdded(pComponent);
			return pComponent;
		}

		// Unity's serializer gives each public field of a [Serializable] class type an instance
		// (default constructor if any, else no constructor runs).
		static void FillSerializedFields(object pTarget)
		{
			for (Type t = pTarget.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (f.IsNotSerialized || !ft.IsClass || ft.IsAbstract || ft.IsGenericType || ft.IsArray || typeof(Object).IsAssignableFrom(ft)
						|| typeof(Delegate).IsAssignableFrom(ft) || ft.Assembly == typeof(object).Assembly
						|| !ft.IsDefined(typeof(SerializableAttribute), false) || f.GetValue(pTarget) != null)
						continue;
					f.SetValue(pTarget, ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft)
						: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(ft));
				}
			}
		}

		// The class of that simple name in any loaded assembly (Unity 4).
		public Component AddComponent(string className)
		{
			Type pType = UnityPlayer.FindComponentType(className);
			if (pType == null)
			{
				UnityPlayer.Log.WriteLine("AddComponent: class '" + className + "' not found");
				return null;
			}
			return AddComponent(pType);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component pComponent in pComponents_)
			{
				if (!pComponent.bDestroyed_ && type.IsInstanceOfType(pComponent))
				{
					return pComponent;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return (T)GetComponentInChildren(typeof(T));
		}

		// Depth first, only on active objects (Unity 4).
		public Component GetComponentInChildren(Type type)
		{
			if (!bActiveSelf_)
			{
				return null;
			}
			Component pFound = GetComponent(type);
			if (pFound != null)
			{
				return pFound;
			}
			foreach (Transform pChild in pTransform_.pChildren_)
			{
				pFound = pChild.pGameObject_.GetComponentInChildren(type);
				if (pFound != null)
				{
					return pFound;
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			UnityPlayer.SendMessage(this, methodName, false, null);
		}

		public void SendMessage(string methodName, object value)
		{
			UnityPlayer.SendMessage(this, methodName, true, value);
		}

		// Active objects in the world by name, or by path ("a/b", "/root/child").
		public static GameObject Find(string name)
		{
			return UnityPlayer.FindObject(name);
		}

		// Unity 4 shortcut properties.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}
}
