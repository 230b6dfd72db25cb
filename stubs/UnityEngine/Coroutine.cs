// Stand-in for the Unity engine: Coroutine and WaitForSeconds (run by UnityPlayer's loop).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour pOwner_;
		internal Stack<IEnumerator> pStack_ = new Stack<IEnumerator>();
		internal object pWait_;
		internal double dResumeTime_;
		internal int iLastFrame_;
		internal bool bDone_;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds
	{
		internal float fSeconds_;

		public WaitForSeconds(float seconds)
		{
			fSeconds_ = seconds;
		}
	}
}
