// Stand-in for the Unity engine: Input, Touch, TouchPhase, KeyCode (fed by the host through UnityPlayer; Android conventions).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Menu = 319,
		Mouse0 = 323
	}

	public struct Touch
	{
		// Screen space: origin bottom-left, y up.
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	/// <summary>
	/// At most one touch is tracked, so touchCount is only ever 0 or 1, unlike Unity, which reports
	/// every finger down.
	/// </summary>
	public static class Input
	{
		internal const int kDown = 0;
		internal const int kMove = 1;
		internal const int kUp = 2;

		struct HostEvent
		{
			public int iKind;
			public Vector2 vPos;
		}

		static List<HostEvent> pEvents_ = new List<HostEvent>();
		static List<KeyCode> pKeyQueue_ = new List<KeyCode>();
		static List<KeyCode> pKeysDown_ = new List<KeyCode>();
		static Touch[] pTouches_ = new Touch[0];
		static Vector3 vMousePosition_ = Vector3.zero;

		public static int touchCount
		{
			get { return pTouches_.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return pTouches_[index];
		}

		// Mirrors touch 0, as Unity does on Android.
		public static Vector3 mousePosition
		{
			get { return vMousePosition_; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && pTouches_.Length > 0 && pTouches_[0].phase != TouchPhase.Ended;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && pTouches_.Length > 0 && pTouches_[0].phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && pTouches_.Length > 0 && pTouches_[0].phase == TouchPhase.Ended;
		}

		// Escape is the Android back key.
		public static bool GetKeyDown(KeyCode key)
		{
			return pKeysDown_.Contains(key);
		}

		internal static void Queue(int iKind, Vector2 vPos)
		{
			HostEvent e = new HostEvent();
			e.iKind = iKind;
			e.vPos = vPos;
			pEvents_.Add(e);
		}

		internal static void QueueKey(KeyCode key)
		{
			pKeyQueue_.Add(key);
		}

		// Phases advance once a frame: Began, then Moved or Stationary, Ended on the frame after release, then gone.
		internal static void Advance()
		{
			pKeysDown_ = new List<KeyCode>(pKeyQueue_);
			pKeyQueue_.Clear();

			if (pTouches_.Length > 0 && pTouches_[0].phase == TouchPhase.Ended)
			{
				pTouches_ = new Touch[0];
			}
			int i = 0;
			if (pTouches_.Length == 0)
			{
				while (i < pEvents_.Count && pEvents_[i].iKind != kDown)
				{
					i++;
				}
				if (i < pEvents_.Count)
				{
					Touch t = new Touch();
					t.position = pEvents_[i].vPos;
					t.deltaPosition = Vector2.zero;
					t.phase = TouchPhase.Began;
					pTouches_ = new Touch[] { t };
					i++;
					while (i < pEvents_.Count && pEvents_[i].iKind == kMove)
					{
						pTouches_[0].position = pEvents_[i].vPos;
						i++;
					}
				}
			}
			else
			{
				Touch t = pTouches_[0];
				Vector2 vOld = t.position;
				bool bUp = false;
				while (i < pEvents_.Count && !bUp)
				{
					if (pEvents_[i].iKind == kMove)
					{
						t.position = pEvents_[i].vPos;
					}
					else if (pEvents_[i].iKind == kUp)
					{
						bUp = true;
					}
					i++;
				}
				t.deltaPosition = t.position - vOld;
				if (bUp)
				{
					t.phase = TouchPhase.Ended;
				}
				else
				{
					t.phase = t.position != vOld ? TouchPhase.Moved : TouchPhase.Stationary;
				}
				pTouches_[0] = t;
			}
			pEvents_.RemoveRange(0, i);
			if (pTouches_.Length > 0)
			{
				vMousePosition_ = new Vector3(pTouches_[0].position.x, pTouches_[0].position.y, 0f);
			}
		}
	}
}
