// Stand-in for the Unity engine's player loop (Unity engine), for running the game's scripts outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// What Unity itself does between the scripts: the scene's objects, the frame loop, destroys and level loads.
	/// Not Unity API: only the host (the example and the tests) calls the public members.
	/// </summary>
	public static class EngineHost
	{
		private struct PendingInvoke
		{
			public MonoBehaviour behaviour;
			public string methodName;
			public float time;
		}

		private static readonly List<GameObject> s_sceneObjects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly List<Object> s_destroyQueue = new List<Object>();
		private static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();
		private static readonly List<Action> s_deviceMessages = new List<Action>();
		private static string s_pendingLevel;
		internal static bool s_inEndOfFrame;

		/// <summary>Called with the level name after Application.LoadLevel's scene change has destroyed the old scene;
		/// the host creates the new scene's start objects in it.</summary>
		public static Action<string> levelLoader;

		/// <summary>Runs one frame of deltaTime seconds (default 1/60): pending SendMessage replies from the device,
		/// Start, one physics step (FixedUpdate, bodies moved by their velocity, triggers), Update, coroutines, Invokes, LateUpdate, end-of-frame coroutines, destroys,
		/// then a pending level load.</summary>
		public static void RunFrame(float deltaTime = 1f / 60f)
		{
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			Action[] messages;
			lock (s_deviceMessages)
			{
				messages = s_deviceMessages.ToArray();
				s_deviceMessages.Clear();
			}
			foreach (Action message in messages)
			{
				message();
			}
			RunStarts();
			CallOnRunning("FixedUpdate");
			Physics2D.MoveBodies(deltaTime * Time.timeScale);
			Physics2D.RunTriggers();
			CallOnRunning("Update");
			Coroutine.RunFrame(false);
			RunInvokes();
			CallOnRunning("LateUpdate");
			s_inEndOfFrame = true;
			Coroutine.RunFrame(true);
			s_inEndOfFrame = false;
			ProcessDestroys();
			if (s_pendingLevel != null)
			{
				LoadPendingLevel();
			}
			Input.EndFrame();
		}

		/// <summary>The next RunFrame sees this key released (Input.GetKeyUp).</summary>
		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		/// <summary>From the next RunFrame the player's finger is at position (pixels from the screen's bottom left), on
		/// the screen if touching, else lifted: a tap is a frame touching, then one lifted.</summary>
		public static void Touch(Vector2 position, bool touching)
		{
			Input.Touch(position, touching);
		}

		/// <summary>Sends OnApplicationPause(paused) to every MonoBehaviour, as the OS would.</summary>
		public static void SetApplicationPaused(bool paused)
		{
			SendToAll("OnApplicationPause", paused);
		}

		/// <summary>For tests: destroys every object (persistent ones too) at once, clears pending
		/// loads/messages/keys and the touch, and sets Time back to 0 and timeScale to 1.</summary>
		public static void Reset()
		{
			for (int round = 0; round < 3 && s_sceneObjects.Count > 0; round++)
			{
				foreach (GameObject gameObject in s_sceneObjects.ToArray())
				{
					if (ReferenceEquals(gameObject.transform.m_parent, null))
					{
						DestroyNow(gameObject);
					}
				}
				ProcessDestroys();
			}
			foreach (GameObject gameObject in s_sceneObjects.ToArray())
			{
				gameObject.m_destroyed = true;
			}
			s_sceneObjects.Clear();
			s_behaviours.Clear();
			s_destroyQueue.Clear();
			s_invokes.Clear();
			lock (s_deviceMessages)
			{
				s_deviceMessages.Clear();
			}
			s_pendingLevel = null;
			s_inEndOfFrame = false;
			Coroutine.Reset();
			Physics2D.Reset();
			Resources.Reset();
			Input.Reset();
			Time.Reset();
			Application.loadedLevelName = string.Empty;
		}

		internal static List<GameObject> SceneObjects()
		{
			return s_sceneObjects;
		}

		internal static void RegisterSceneObject(GameObject gameObject)
		{
			s_sceneObjects.Add(gameObject);
		}

		internal static void RegisterBehaviour(MonoBehaviour behaviour)
		{
			s_behaviours.Add(behaviour);
		}

		internal static void QueueDeviceMessage(Action message)
		{
			lock (s_deviceMessages)
			{
				s_deviceMessages.Add(message);
			}
		}

		internal static void QueueLevelLoad(string levelName)
		{
			s_pendingLevel = levelName;
		}

		internal static void ScheduleInvoke(MonoBehaviour behaviour, string methodName, float time)
		{
			s_invokes.Add(new PendingInvoke { behaviour = behaviour, methodName = methodName, time = time });
		}

		internal static GameObject GameObjectOf(Object obj)
		{
			return obj is Component ? ((Component)obj).m_gameObject : obj as GameObject;
		}

		private static bool IsRunning(MonoBehaviour behaviour)
		{
			return !behaviour.m_destroyed && behaviour.enabled && behaviour.m_gameObject.activeInHierarchy;
		}

		private static void RunStarts()
		{
			bool startedAny = true;
			for (int round = 0; startedAny && round < 100; round++)
			{
				startedAny = false;
				foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
				{
					if (!behaviour.m_started && behaviour.m_awakened && IsRunning(behaviour))
					{
						behaviour.m_started = true;
						startedAny = true;
						Messages.Call(behaviour, "Start", null, false, true);
					}
				}
			}
		}

		private static void CallOnRunning(string message)
		{
			foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
			{
				if (behaviour.m_started && IsRunning(behaviour) && Messages.Has(behaviour, message))
				{
					Messages.Call(behaviour, message);
				}
			}
		}

		private static void RunInvokes()
		{
			foreach (PendingInvoke invoke in s_invokes.ToArray())
			{
				if (invoke.time <= Time.time && s_invokes.Remove(invoke) && !invoke.behaviour.m_destroyed)
				{
					if (!Messages.Call(invoke.behaviour, invoke.methodName))
					{
						Debug.LogError("Trying to Invoke method: " + invoke.behaviour.GetType().Name + "." + invoke.methodName + " couldn't be called.");
					}
				}
			}
		}

		private static void SendToAll(string message, bool value)
		{
			foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
			{
				if (!behaviour.m_destroyed && behaviour.m_gameObject.activeInHierarchy)
				{
					Messages.Call(behaviour, message, value, true);
				}
			}
		}

		/// <summary>First activation of a script: Awake, then OnEnable if it is enabled.</summary>
		internal static void Activate(MonoBehaviour behaviour)
		{
			if (behaviour.m_gameObject.m_isAsset || behaviour.m_destroyed)
			{
				return;
			}
			if (!behaviour.m_awakened)
			{
				behaviour.m_awakened = true;
				Messages.Call(behaviour, "Awake");
			}
			if (behaviour.enabled && !behaviour.m_live && !behaviour.m_destroyed && behaviour.m_gameObject.activeInHierarchy)
			{
				behaviour.m_live = true;
				Messages.Call(behaviour, "OnEnable");
			}
		}

		/// <summary>OnDisable if OnEnable was sent; leaving the active hierarchy also stops the coroutines.</summary>
		internal static void Deactivate(MonoBehaviour behaviour, bool stopCoroutines)
		{
			if (behaviour.m_live)
			{
				behaviour.m_live = false;
				Messages.Call(behaviour, "OnDisable");
			}
			if (stopCoroutines)
			{
				behaviour.StopAllCoroutines();
			}
		}

		internal static List<GameObject> Hierarchy(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			all.Add(root);
			for (int i = 0; i < all.Count; i++)
			{
				foreach (Transform child in all[i].m_transform.m_children)
				{
					all.Add(child.m_gameObject);
				}
			}
			return all;
		}

		/// <summary>Applies a change (SetActive, new parent) and sends the activation messages it causes.</summary>
		internal static void ChangeActivation(GameObject root, Action change)
		{
			List<GameObject> objects = Hierarchy(root);
			bool[] wasActive = new bool[objects.Count];
			for (int i = 0; i < objects.Count; i++)
			{
				wasActive[i] = objects[i].activeInHierarchy;
			}
			change();
			if (root.m_isAsset)
			{
				return;
			}
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject gameObject = objects[i];
				bool isActive = gameObject.activeInHierarchy;
				if (gameObject.m_destroyed || isActive == wasActive[i])
				{
					continue;
				}
				foreach (Component component in gameObject.m_components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (ReferenceEquals(behaviour, null) || gameObject.activeInHierarchy != isActive)
					{
						continue;
					}
					if (isActive)
					{
						Activate(behaviour);
					}
					else
					{
						Deactivate(behaviour, true);
					}
				}
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed)
			{
				return;
			}
			GameObject gameObject = GameObjectOf(obj);
			if (!ReferenceEquals(gameObject, null) && gameObject.m_isAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (!s_destroyQueue.Contains(obj))
			{
				s_destroyQueue.Add(obj);
			}
		}

		private static void ProcessDestroys()
		{
			for (int round = 0; round < 10 && s_destroyQueue.Count > 0; round++)
			{
				Object[] queued = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object obj in queued)
				{
					DestroyNow(obj);
				}
			}
		}

		/// <summary>Destroys now: OnDisable and OnDestroy run, the object leaves its parent and the scene.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			GameObject gameObject = obj as GameObject;
			Component component = obj as Component;
			if (ReferenceEquals(gameObject, null) && ReferenceEquals(component, null))
			{
				obj.m_destroyed = true;
				return;
			}
			List<GameObject> objects = ReferenceEquals(gameObject, null) ? new List<GameObject>() : Hierarchy(gameObject);
			List<Component> components = new List<Component>();
			if (ReferenceEquals(component, null))
			{
				foreach (GameObject member in objects)
				{
					components.AddRange(member.m_components);
				}
			}
			else
			{
				components.Add(component);
			}
			foreach (Component part in components)
			{
				MonoBehaviour behaviour = part as MonoBehaviour;
				if (!ReferenceEquals(behaviour, null) && !behaviour.m_destroyed)
				{
					Deactivate(behaviour, true);
				}
			}
			foreach (Component part in components)
			{
				MonoBehaviour behaviour = part as MonoBehaviour;
				if (!ReferenceEquals(behaviour, null) && behaviour.m_awakened && !behaviour.m_destroyed)
				{
					Messages.Call(behaviour, "OnDestroy");
				}
			}
			foreach (Component part in components)
			{
				MonoBehaviour behaviour = part as MonoBehaviour;
				if (!ReferenceEquals(behaviour, null))
				{
					behaviour.StopAllCoroutines();
					s_behaviours.Remove(behaviour);
					s_invokes.RemoveAll(invoke => ReferenceEquals(invoke.behaviour, behaviour));
				}
				part.m_destroyed = true;
				part.m_gameObject.m_components.Remove(part);
			}
			if (!ReferenceEquals(gameObject, null))
			{
				gameObject.m_transform.DetachFromParent();
				foreach (GameObject member in objects)
				{
					member.m_destroyed = true;
					s_sceneObjects.Remove(member);
				}
			}
		}

		private static void LoadPendingLevel()
		{
			string levelName = s_pendingLevel;
			s_pendingLevel = null;
			foreach (GameObject gameObject in s_sceneObjects.ToArray())
			{
				if (ReferenceEquals(gameObject.m_transform.m_parent, null) && !gameObject.m_dontDestroyOnLoad)
				{
					DestroyNow(gameObject);
				}
			}
			ProcessDestroys();
			Application.loadedLevelName = levelName;
			if (levelLoader != null)
			{
				levelLoader(levelName);
			}
		}
	}
}
