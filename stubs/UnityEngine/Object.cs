// Stand-in for the Unity engine: UnityEngine.Object (base of every engine object and asset).
using System;

namespace UnityEngine
{
	public class Object
	{
		internal string sName_ = "";
		internal bool bDestroyed_;

		public virtual string name
		{
			get { return sName_; }
			set { sName_ = value; }
		}

		// Destroyed objects compare equal to null, like Unity.
		internal static bool IsAlive(Object pObj)
		{
			return !ReferenceEquals(pObj, null) && !pObj.bDestroyed_;
		}

		public static implicit operator bool(Object exists)
		{
			return IsAlive(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool bXNull = !IsAlive(x);
			bool bYNull = !IsAlive(y);
			if (bXNull || bYNull)
			{
				return bXNull && bYNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			// The hash here is that of the reference; Unity returns the object's instance ID as
			// its hash.
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return sName_ + " (" + GetType().FullName + ")";
		}

		// Removed at the end of the frame.
		public static void Destroy(Object obj)
		{
			UnityPlayer.DestroyLater(obj);
		}

		public static void DestroyObject(Object obj)
		{
			UnityPlayer.DestroyLater(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			UnityPlayer.DestroyNow(obj, true);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Component pComponent = target as Component;
			GameObject pObj = pComponent != null ? pComponent.gameObject : target as GameObject;
			if (!ReferenceEquals(pObj, null))
			{
				pObj.bDontDestroyOnLoad_ = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			// In this stub a null original ends in a NullReferenceException inside Clone, whereas
			// Unity throws an ArgumentException for it.
			return UnityPlayer.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)UnityPlayer.Clone(original);
		}

		// Copy of a component for Instantiate.
		internal Object ShallowCopy()
		{
			Object pCopy = (Object)MemberwiseClone();
			pCopy.bDestroyed_ = false;
			return pCopy;
		}

		// Copy used by Instantiate for assets (materials, textures, ...).
		internal virtual Object CloneAsset()
		{
			Object pCopy = (Object)MemberwiseClone();
			pCopy.sName_ = sName_ + "(Clone)";
			return pCopy;
		}
	}
}
