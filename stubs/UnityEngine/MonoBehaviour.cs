// Stand-in for the Unity engine: MonoBehaviour (base of the game's scripts; messages found by reflection).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool bAwoken_;
		internal bool bStarted_;
		internal int iGUIDepth_;

		public bool useGUILayout { get; set; } = true;

		// Runs the routine up to its first yield now, then on from the player loop.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return UnityPlayer.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
