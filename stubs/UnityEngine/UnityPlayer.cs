// Stand-in for the Unity engine: the Unity player's own part (world, player loop, levels), driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class UnityPlayer
	{
		public static float FrameTime = 1f / 30f;
		// Folder that holds Assets/.
		public static string DataRoot = Environment.CurrentDirectory;
		// Android preferences file; null = not persisted.
		public static string PrefsFile;
		// Where Debug.Log, print and exceptions go.
		public static TextWriter Log = Console.Error;

		public static bool QuitRequested { get; private set; }

		public static List<string> LastScreen { get; private set; } = new List<string>();

		internal static List<GameObject> pObjects_ = new List<GameObject>();
		internal static List<MonoBehaviour> pBehaviours_ = new List<MonoBehaviour>();
		internal static List<Coroutine> pCoroutines_ = new List<Coroutine>();
		internal static List<Object> pPendingDestroy_ = new List<Object>();
		internal static string sPendingLevel_;
		internal static List<string> pLevelOrder_ = new List<string>();
		static Dictionary<string, Action> pLevels_ = new Dictionary<string, Action>();
		static Dictionary<string, Type> pComponentTypes_ = new Dictionary<string, Type>();
		static HashSet<Assembly> pScannedAssemblies_ = new HashSet<Assembly>();
		static Dictionary<Type, Messages> pMessages_ = new Dictionary<Type, Messages>();
		static Dictionary<string, MethodInfo> pSendMessageMethods_ = new Dictionary<string, MethodInfo>();
		static bool bQuitDone_;

		// The Unity messages of one script class.
		sealed class Messages
		{
			/// <summary>
			/// Only these eight messages are looked up, so a script's OnEnable, OnDisable or
			/// FixedUpdate is never called in this stub, though Unity calls each of them.
			/// </summary>
			public MethodInfo pAwake_;
			public MethodInfo pStart_;
			public MethodInfo pUpdate_;
			public MethodInfo pLateUpdate_;
			public MethodInfo pOnGUI_;
			public MethodInfo pOnDestroy_;
			public MethodInfo pOnApplicationPause_;
			public MethodInfo pOnApplicationQuit_;
		}

		public static void RegisterLevel(string name, Action build)
		{
			if (!pLevels_.ContainsKey(name))
			{
				pLevelOrder_.Add(name);
			}
			pLevels_[name] = build;
		}

		// Loads PlayerPrefs from PrefsFile and the first level at once.
		public static void Boot(string firstLevel)
		{
			PlayerPrefs.Load();
			LoadLevelNow(firstLevel);
		}

		public static void Run(float seconds)
		{
			int iFrames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < iFrames && !QuitRequested; i++)
			{
				Frame();
			}
		}

		// One frame of the player loop.
		public static void Frame()
		{
			Time.Advance();
			Input.Advance();
			pBehaviours_.RemoveAll(mb => mb.bDestroyed_);

			MonoBehaviour[] pAll = pBehaviours_.ToArray();
			foreach (MonoBehaviour mb in pAll)
			{
				if (!mb.bStarted_ && mb.bAwoken_ && IsRunnable(mb))
				{
					mb.bStarted_ = true;
					// A Start declared to return IEnumerator is only invoked here, which builds
					// its enumerator without running it; Unity runs such a Start as a coroutine.
					Call(mb, GetMessages(mb).pStart_, null);
				}
			}

			pAll = pBehaviours_.ToArray();
			foreach (MonoBehaviour mb in pAll)
			{
				if (mb.bStarted_ && IsRunnable(mb))
				{
					Call(mb, GetMessages(mb).pUpdate_, null);
				}
			}

			StepCoroutines();

			pAll = pBehaviours_.ToArray();
			foreach (MonoBehaviour mb in pAll)
			{
				if (mb.bStarted_ && IsRunnable(mb))
				{
					Call(mb, GetMessages(mb).pLateUpdate_, null);
				}
			}

			// OnGUI by the GUI.depth each behaviour left last time, higher first.
			GUI.BeginFrame();
			List<MonoBehaviour> pGUIs = pBehaviours_.Where(mb => mb.bStarted_ && GetMessages(mb).pOnGUI_ != null).OrderByDescending(mb => mb.iGUIDepth_).ToList();
			if (GUI.ClickPending)
			{
				for (int i = pGUIs.Count - 1; i >= 0; i--)
				{
					MonoBehaviour mb = pGUIs[i];
					if (IsRunnable(mb))
					{
						GUI.depth = mb.iGUIDepth_;
						GUI.BeginOnGUI();
						Event.current.type = EventType.MouseUp;
						Call(mb, GetMessages(mb).pOnGUI_, null);
						mb.iGUIDepth_ = GUI.depth;
					}
				}
				GUI.EndInputPass();
			}
			// Each behaviour gets one drawing pass of OnGUI per frame here, after the optional
			// MouseUp pass; Unity calls OnGUI once for each event it processes, including separate
			// Layout and Repaint events.
			foreach (MonoBehaviour mb in pGUIs)
			{
				if (IsRunnable(mb))
				{
					GUI.depth = mb.iGUIDepth_;
					GUI.BeginOnGUI();
					Call(mb, GetMessages(mb).pOnGUI_, null);
					mb.iGUIDepth_ = GUI.depth;
				}
			}
			LastScreen = GUI.EndFrame();

			EndOfFrame();
		}

		public static void Quit()
		{
			QuitRequested = true;
			if (bQuitDone_)
			{
				return;
			}
			bQuitDone_ = true;
			foreach (MonoBehaviour mb in pBehaviours_.ToArray())
			{
				if (mb.bAwoken_ && !mb.bDestroyed_ && mb.pGameObject_.activeInHierarchy)
				{
					Call(mb, GetMessages(mb).pOnApplicationQuit_, null);
				}
			}
			// No object is destroyed at quit here, so OnDestroy is not sent; Unity follows
			// OnApplicationQuit with OnDisable and OnDestroy on the scripts.
			PlayerPrefs.Save();
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in pBehaviours_.ToArray())
			{
				if (mb.bAwoken_ && !mb.bDestroyed_ && mb.pGameObject_.activeInHierarchy)
				{
					Call(mb, GetMessages(mb).pOnApplicationPause_, new object[] { paused });
				}
			}
		}

		// Touch 0 in GUI coordinates (y down).
		public static void TouchDown(Vector2 guiPos)
		{
			Input.Queue(Input.kDown, GuiToScreen(guiPos));
		}

		public static void TouchMove(Vector2 guiPos)
		{
			Input.Queue(Input.kMove, GuiToScreen(guiPos));
		}

		public static void TouchUp()
		{
			Input.Queue(Input.kUp, Vector2.zero);
		}

		static Vector2 GuiToScreen(Vector2 guiPos)
		{
			return new Vector2(guiPos.x, Screen.height - guiPos.y);
		}

		// Pressed for one frame: GetKeyDown is true on the next frame.
		public static void KeyDown(KeyCode key)
		{
			Input.QueueKey(key);
		}

		public static void Type(string text)
		{
			GUI.TypeText(text);
		}

		// ---- world ----

		internal static bool IsRunnable(MonoBehaviour mb)
		{
			return !mb.bDestroyed_ && mb.enabled && mb.pGameObject_.activeInHierarchy;
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.pGameObject_.bTemplate_)
			{
				return;
			}
			pBehaviours_.Add(mb);
			if (c.pGameObject_.activeInHierarchy)
			{
				Awake(mb);
			}
		}

		static void Awake(MonoBehaviour mb)
		{
			mb.bAwoken_ = true;
			Call(mb, GetMessages(mb).pAwake_, null);
		}

		// Awake for scripts that become active the first time; coroutines stop on deactivation.
		internal static void ActiveChanged(GameObject go, bool bActive)
		{
			if (bActive)
			{
				if (!go.activeInHierarchy)
				{
					return;
				}
				foreach (Component c in go.pComponents_.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.bAwoken_ && !mb.bDestroyed_ && !go.bTemplate_)
					{
						Awake(mb);
					}
				}
			}
			else
			{
				foreach (Component c in go.pComponents_)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						StopCoroutines(mb);
					}
				}
			}
			foreach (Transform t in go.pTransform_.pChildren_.ToArray())
			{
				if (t.pGameObject_.bActiveSelf_)
				{
					ActiveChanged(t.pGameObject_, bActive);
				}
			}
		}

		internal static void DestroyLater(Object obj)
		{
			if (Object.IsAlive(obj) && !pPendingDestroy_.Contains(obj))
			{
				pPendingDestroy_.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj, bool bMessages)
		{
			if (!Object.IsAlive(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Component c in go.pComponents_.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (bMessages && mb != null && mb.bAwoken_ && !mb.bDestroyed_)
					{
						Call(mb, GetMessages(mb).pOnDestroy_, null);
					}
				}
				foreach (Transform t in go.pTransform_.pChildren_.ToArray())
				{
					DestroyNow(t.pGameObject_, bMessages);
				}
				if (go.pTransform_.pParent_ != null)
				{
					go.pTransform_.pParent_.pChildren_.Remove(go.pTransform_);
				}
				foreach (Component c in go.pComponents_)
				{
					c.bDestroyed_ = true;
				}
				go.bDestroyed_ = true;
				pObjects_.Remove(go);
				return;
			}
			Component pComponent = obj as Component;
			if (pComponent != null)
			{
				// A Transform is ignored silently here, whereas Unity logs an error when asked to
				// destroy a Transform.
				if (pComponent is Transform)
				{
					return;
				}
				MonoBehaviour mb = pComponent as MonoBehaviour;
				if (bMessages && mb != null && mb.bAwoken_)
				{
					Call(mb, GetMessages(mb).pOnDestroy_, null);
				}
				pComponent.pGameObject_.pComponents_.Remove(pComponent);
				pComponent.bDestroyed_ = true;
				return;
			}
			obj.bDestroyed_ = true;
		}

		static void EndOfFrame()
		{
			while (pPendingDestroy_.Count > 0)
			{
				Object[] pList = pPendingDestroy_.ToArray();
				pPendingDestroy_.Clear();
				foreach (Object obj in pList)
				{
					DestroyNow(obj, true);
				}
			}
			if (sPendingLevel_ != null)
			{
				string sLevel = sPendingLevel_;
				sPendingLevel_ = null;
				LoadLevelNow(sLevel);
			}
		}

		// Unloads every root not kept by DontDestroyOnLoad, then builds the level.
		internal static void LoadLevelNow(string name)
		{
			Action build;
			if (!pLevels_.TryGetValue(name, out build))
			{
				Log.WriteLine("Level '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			foreach (GameObject go in pObjects_.ToArray())
			{
				if (!go.bDestroyed_ && go.pTransform_.pParent_ == null && !IsKeptOnLoad(go))
				{
					DestroyNow(go, true);
				}
			}
			Application.sLoadedLevelName_ = name;
			Time.LevelLoaded();
			build();
		}

		static bool IsKeptOnLoad(GameObject go)
		{
			if (go.bDontDestroyOnLoad_)
			{
				return true;
			}
			foreach (Transform t in go.pTransform_.pChildren_)
			{
				if (IsKeptOnLoad(t.pGameObject_))
				{
					return true;
				}
			}
			return false;
		}

		internal static GameObject FindObject(string name)
		{
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in pObjects_)
				{
					if (go.name == name && go.activeInHierarchy)
					{
						return go;
					}
				}
				return null;
			}
			bool bFromRoot = name.StartsWith("/");
			string[] pParts = name.TrimStart('/').Split(new char[] { '/' }, 2);
			foreach (GameObject go in pObjects_)
			{
				if (go.name != pParts[0] || !go.activeInHierarchy || (bFromRoot && go.pTransform_.pParent_ != null))
				{
					continue;
				}
				if (pParts.Length == 1)
				{
					return go;
				}
				Transform t = go.pTransform_.Find(pParts[1]);
				if (t != null && t.pGameObject_.activeInHierarchy)
				{
					return t.pGameObject_;
				}
			}
			return null;
		}

		// The component class of that simple name in any loaded assembly (the game's before the engine's).
		internal static Type FindComponentType(string className)
		{
			Type pType;
			if (!pComponentTypes_.TryGetValue(className, out pType))
			{
				Assembly pEngine = typeof(Component).Assembly;
				foreach (Assembly pAssembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (pAssembly != pEngine && !pScannedAssemblies_.Contains(pAssembly) && pAssembly.GetReferencedAssemblies().Any(n => n.Name == pEngine.GetName().Name))
					{
						AddComponentTypes(pAssembly);
					}
				}
				AddComponentTypes(pEngine);
				pComponentTypes_.TryGetValue(className, out pType);
			}
			return pType;
		}

		static void AddComponentTypes(Assembly pAssembly)
		{
			if (!pScannedAssemblies_.Add(pAssembly))
			{
				return;
			}
			Type[] pTypes;
			try
			{
				pTypes = pAssembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				pTypes = e.Types;
			}
			foreach (Type t in pTypes)
			{
				if (t != null && !t.IsAbstract && typeof(Component).IsAssignableFrom(t) && !pComponentTypes_.ContainsKey(t.Name))
				{
					pComponentTypes_[t.Name] = t;
				}
			}
		}

		// Instantiate: a GameObject with its children and components, or a copy of an asset.
		internal static Object Clone(Object original)
		{
			GameObject go = original as GameObject;
			Component pComponent = original as Component;
			if (go == null && pComponent == null)
			{
				return original.CloneAsset();
			}
			GameObject pSource = go != null ? go : pComponent.pGameObject_;
			Dictionary<Object, Object> pMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject pCopy = CopyTree(pSource, null, pMap);
			pCopy.sName_ = pSource.sName_ + "(Clone)";
			pCopy.pTransform_.vLocalPosition_ = pSource.pTransform_.position;
			pCopy.pTransform_.qLocalRotation_ = pSource.pTransform_.rotation;
			foreach (Object pNew in pMap.Values)
			{
				RemapFields(pNew, pMap);
			}
			AddCopiedBehaviours(pCopy);
			return go != null ? pCopy : pMap[pComponent];
		}

		static GameObject CopyTree(GameObject pSource, Transform pParent, Dictionary<Object, Object> pMap)
		{
			GameObject pCopy = new GameObject(pSource.sName_);
			pCopy.bActiveSelf_ = pSource.bActiveSelf_;
			pCopy.layer = pSource.layer;
			pCopy.tag = pSource.tag;
			pMap[pSource] = pCopy;
			Transform t = pCopy.pTransform_;
			t.vLocalPosition_ = pSource.pTransform_.vLocalPosition_;
			t.qLocalRotation_ = pSource.pTransform_.qLocalRotation_;
			t.vLocalScale_ = pSource.pTransform_.vLocalScale_;
			pMap[pSource.pTransform_] = t;
			if (pParent != null)
			{
				t.pParent_ = pParent;
				pParent.pChildren_.Add(t);
			}
			foreach (Component c in pSource.pComponents_)
			{
				if (c is Transform || c.bDestroyed_)
				{
					continue;
				}
				// MemberwiseClone copies every field, including private non-serialized ones;
				// Unity's Instantiate copies only serialized fields and leaves the rest at their
				// initial values.
				Component pNew = (Component)c.ShallowCopy();
				pNew.pGameObject_ = pCopy;
				MonoBehaviour mb = pNew as MonoBehaviour;
				if (mb != null)
				{
					mb.bAwoken_ = false;
					mb.bStarted_ = false;
				}
				pCopy.pComponents_.Add(pNew);
				pMap[c] = pNew;
			}
			foreach (Transform pChild in pSource.pTransform_.pChildren_)
			{
				CopyTree(pChild.pGameObject_, t, pMap);
			}
			return pCopy;
		}

		// References to objects inside the copied hierarchy point at their copies (as Unity does).
		static void RemapFields(Object pObj, Dictionary<Object, Object> pMap)
		{
			if (!(pObj is Component) || pObj is Transform)
			{
				return;
			}
			for (Type t = pObj.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only fields whose declared type derives from Object are remapped, so
					// references held in arrays or lists still point at the originals; Unity
					// remaps references in serialized arrays and lists too.
					if (!typeof(Object).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					Object pValue = f.GetValue(pObj) as Object;
					Object pNew;
					if (!ReferenceEquals(pValue, null) && pMap.TryGetValue(pValue, out pNew))
					{
						f.SetValue(pObj, pNew);
					}
				}
			}
		}

		static void AddCopiedBehaviours(GameObject go)
		{
			foreach (Component c in go.pComponents_.ToArray())
			{
				ComponentAdded(c);
			}
			foreach (Transform t in go.pTransform_.pChildren_.ToArray())
			{
				AddCopiedBehaviours(t.pGameObject_);
			}
		}

		// ---- messages ----

		static Messages GetMessages(MonoBehaviour mb)
		{
			Type pType = mb.GetType();
			Messages pMessages;
			if (!pMessages_.TryGetValue(pType, out pMessages))
			{
				pMessages = new Messages();
				pMessages.pAwake_ = FindMethod(pType, "Awake", 0);
				pMessages.pStart_ = FindMethod(pType, "Start", 0);
				pMessages.pUpdate_ = FindMethod(pType, "Update", 0);
				pMessages.pLateUpdate_ = FindMethod(pType, "LateUpdate", 0);
				pMessages.pOnGUI_ = FindMethod(pType, "OnGUI", 0);
				pMessages.pOnDestroy_ = FindMethod(pType, "OnDestroy", 0);
				pMessages.pOnApplicationPause_ = FindMethod(pType, "OnApplicationPause", 1);
				pMessages.pOnApplicationQuit_ = FindMethod(pType, "OnApplicationQuit", 0);
				pMessages_[pType] = pMessages;
			}
			return pMessages;
		}

		// The most derived method of that name and parameter count, any visibility.
		static MethodInfo FindMethod(Type pType, string sName, int iParams)
		{
			for (Type t = pType; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == sName && m.GetParameters().Length == iParams && !m.IsGenericMethodDefinition)
					{
						return m;
					}
				}
			}
			return null;
		}

		internal static void SendMessage(GameObject go, string sMethod, bool bHasValue, object value)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			bool bFound = false;
			foreach (Component c in go.pComponents_.ToArray())
			{
				if (!(c is MonoBehaviour) || c.bDestroyed_)
				{
					continue;
				}
				Type pType = c.GetType();
				string sKey = pType.FullName + ":" + sMethod + ":" + bHasValue;
				MethodInfo m;
				if (!pSendMessageMethods_.TryGetValue(sKey, out m))
				{
					m = bHasValue ? (FindMethod(pType, sMethod, 1) ?? FindMethod(pType, sMethod, 0)) : FindMethod(pType, sMethod, 0);
					pSendMessageMethods_[sKey] = m;
				}
				if (m != null)
				{
					bFound = true;
					Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			}
			if (!bFound)
			{
				Log.WriteLine("SendMessage " + sMethod + " has no receiver!");
			}
		}

		// Exceptions go to the log and the loop goes on, like Unity's console.
		internal static void Call(object pTarget, MethodInfo m, object[] pArgs)
		{
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(pTarget, pArgs);
			}
			catch (TargetInvocationException e)
			{
				PrintException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				PrintException(e);
			}
		}

		// The same exception from the same place is printed once, like the console's collapse.
		static HashSet<string> pPrinted_ = new HashSet<string>();

		internal static void PrintException(Exception e)
		{
			if (pPrinted_.Add(e.ToString()))
				Log.WriteLine(e.ToString());
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.pOwner_ = mb;
			c.pStack_.Push(routine);
			pCoroutines_.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in pCoroutines_)
			{
				if (ReferenceEquals(c.pOwner_, mb))
				{
					c.bDone_ = true;
				}
			}
		}

		// Runs the routine to its next yield; a yielded IEnumerator runs first to its end.
		static void Step(Coroutine c)
		{
			c.iLastFrame_ = Time.frameCount;
			while (true)
			{
				IEnumerator pTop = c.pStack_.Peek();
				bool bMore;
				try
				{
					bMore = pTop.MoveNext();
				}
				catch (Exception e)
				{
					PrintException(e);
					c.bDone_ = true;
					return;
				}
				if (!bMore)
				{
					c.pStack_.Pop();
					if (c.pStack_.Count == 0)
					{
						c.bDone_ = true;
						return;
					}
					continue;
				}
				object pYield = pTop.Current;
				IEnumerator pNested = pYield as IEnumerator;
				if (pNested != null)
				{
					c.pStack_.Push(pNested);
					continue;
				}
				c.pWait_ = pYield;
				WaitForSeconds pWait = pYield as WaitForSeconds;
				if (pWait != null)
				{
					c.dResumeTime_ = Time.dTime_ + pWait.fSeconds_;
				}
				return;
			}
		}

		static bool IsReady(Coroutine c)
		{
			if (c.iLastFrame_ >= Time.frameCount)
			{
				return false;
			}
			if (c.pWait_ is WaitForSeconds)
			{
				return Time.dTime_ >= c.dResumeTime_ - 1e-6;
			}
			WWW pWWW = c.pWait_ as WWW;
			if (pWWW != null)
			{
				return pWWW.isDone;
			}
			Coroutine pOther = c.pWait_ as Coroutine;
			if (pOther != null)
			{
				return pOther.bDone_;
			}
			return true;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine c in pCoroutines_.ToArray())
			{
				if (c.bDone_)
				{
					continue;
				}
				if (c.pOwner_.bDestroyed_ || !c.pOwner_.pGameObject_.activeInHierarchy)
				{
					c.bDone_ = true;
					continue;
				}
				if (IsReady(c))
				{
					Step(c);
				}
			}
			pCoroutines_.RemoveAll(c => c.bDone_);
		}
	}
}
