// Stand-in for the Unity engine: Rigidbody and joints (ConfigurableJoint), which keep their state only;
// no physics is simulated.
namespace UnityEngine
{
	public enum ConfigurableJointMotion
	{
		Locked = 0,
		Limited = 1,
		Free = 2
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public enum RigidbodyInterpolation
	{
		None,
		Interpolate,
		Extrapolate
	}

	public struct SoftJointLimit
	{
		public float limit;
		public float spring;
		public float damper;
		public float bounciness;
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public bool useGravity = true;
		public bool freezeRotation;
		public bool detectCollisions = true;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public RigidbodyInterpolation interpolation;
		public float maxAngularVelocity = 7f;
		public int solverIterationCount = 6;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void AddForce(Vector3 force) { }
		public void AddForce(Vector3 force, ForceMode mode) { }
		public void AddTorque(Vector3 torque) { }
		public void Sleep() { }
		public void WakeUp() { }
		public bool IsSleeping() { return false; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 axis = Vector3.right;
		public Vector3 anchor;
		public Vector3 connectedAnchor;
		public bool autoConfigureConnectedAnchor = true;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;
	}

	public class ConfigurableJoint : Joint
	{
		public Vector3 secondaryAxis = Vector3.up;
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;
		public SoftJointLimit linearLimit;
		public SoftJointLimit lowAngularXLimit;
		public SoftJointLimit highAngularXLimit;
		public SoftJointLimit angularYLimit;
		public SoftJointLimit angularZLimit;
		public bool configuredInWorldSpace;
		public bool swapBodies;
	}
}
