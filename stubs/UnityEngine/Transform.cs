// Stand-in for the Unity engine: Transform (hierarchy and position; world values computed through the parents).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform pParent_;
		internal List<Transform> pChildren_ = new List<Transform>();
		internal Vector3 vLocalPosition_ = Vector3.zero;
		internal Quaternion qLocalRotation_ = Quaternion.identity;
		internal Vector3 vLocalScale_ = Vector3.one;

		internal Transform()
		{
		}

		// Setting the parent keeps the world position, rotation and scale (Unity 4).
		public Transform parent
		{
			get { return pParent_; }
			set
			{
				if (ReferenceEquals(pParent_, value))
				{
					return;
				}
				Vector3 vPosition = position;
				Quaternion qRotation = rotation;
				Vector3 vScale = lossyScale;
				bool bWasActive = pGameObject_.activeInHierarchy;
				if (pParent_ != null)
				{
					pParent_.pChildren_.Remove(this);
				}
				pParent_ = value;
				if (value != null)
				{
					value.pChildren_.Add(this);
				}
				position = vPosition;
				rotation = qRotation;
				Vector3 vParentScale = value != null ? value.lossyScale : Vector3.one;
				vLocalScale_ = new Vector3(Div(vScale.x, vParentScale.x), Div(vScale.y, vParentScale.y), Div(vScale.z, vParentScale.z));
				bool bIsActive = pGameObject_.activeInHierarchy;
				if (bWasActive != bIsActive)
				{
					UnityPlayer.ActiveChanged(pGameObject_, bIsActive);
				}
			}
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public int childCount
		{
			get { return pChildren_.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here; Unity
			// throws a UnityException.
			return pChildren_[index];
		}

		public IEnumerator GetEnumerator()
		{
			// This walks a copy of the child list, so children added or removed during the loop
			// don't change it; Unity's enumerator reads the live children by index.
			return new List<Transform>(pChildren_).GetEnumerator();
		}

		// A child by name, or by a path of names ("a/b").
		public Transform Find(string name)
		{
			Transform pCurr = this;
			foreach (string sPart in name.Split('/'))
			{
				Transform pNext = null;
				foreach (Transform pChild in pCurr.pChildren_)
				{
					if (pChild.pGameObject_.name == sPart)
					{
						pNext = pChild;
						break;
					}
				}
				if (pNext == null)
				{
					return null;
				}
				pCurr = pNext;
			}
			return pCurr;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public Vector3 localPosition
		{
			get { return vLocalPosition_; }
			set { vLocalPosition_ = value; }
		}

		public Quaternion localRotation
		{
			get { return qLocalRotation_; }
			set { qLocalRotation_ = value; }
		}

		public Vector3 localScale
		{
			get { return vLocalScale_; }
			set { vLocalScale_ = value; }
		}

		public Vector3 position
		{
			get { return pParent_ == null ? vLocalPosition_ : pParent_.TransformPoint(vLocalPosition_); }
			set { vLocalPosition_ = pParent_ == null ? value : pParent_.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return pParent_ == null ? qLocalRotation_ : pParent_.rotation * qLocalRotation_; }
			set { qLocalRotation_ = pParent_ == null ? value : Quaternion.Inverse(pParent_.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// This is only the product of the local scales; Unity also takes the rotations between
			// levels into account, so the two differ for a rotated child under a non-uniform
			// scale.
			get { return pParent_ == null ? vLocalScale_ : Vector3.Scale(pParent_.lossyScale, vLocalScale_); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		// Local point to world point through every parent.
		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 vPoint = vLocalPosition_ + qLocalRotation_ * Vector3.Scale(vLocalScale_, position);
			return pParent_ == null ? vPoint : pParent_.TransformPoint(vPoint);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 vPoint = pParent_ == null ? position : pParent_.InverseTransformPoint(position);
			vPoint = Quaternion.Inverse(qLocalRotation_) * (vPoint - vLocalPosition_);
			return new Vector3(Div(vPoint.x, vLocalScale_.x), Div(vPoint.y, vLocalScale_.y), Div(vPoint.z, vLocalScale_.z));
		}
	}
}
