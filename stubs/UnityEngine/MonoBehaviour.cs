// Stand-in for UnityEngine.MonoBehaviour (Unity engine), for running the game's scripts outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>A script component: the engine calls its messages (Awake, Start, Update, ...) by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awakened;
		internal bool m_started;
		/// <summary>OnEnable was sent and OnDisable not yet.</summary>
		internal bool m_live;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		/// <summary>Runs the routine up to its first yield now, then on each frame as its yields say.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Messages.Pick(GetType(), methodName, value, value != null);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)Messages.Invoke(this, method, value);
			return routine == null ? null : Coroutine.Start(this, routine, methodName);
		}

		/// <summary>Stops the coroutine that was started with this very enumerator.</summary>
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine coroutine in m_coroutines.ToArray())
			{
				if (ReferenceEquals(coroutine.m_routine, routine))
				{
					coroutine.Stop();
				}
			}
		}

		/// <summary>Stops the coroutines started by this method name.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in m_coroutines.ToArray())
			{
				if (coroutine.m_methodName == methodName)
				{
					coroutine.Stop();
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in m_coroutines.ToArray())
			{
				coroutine.Stop();
			}
		}

		/// <summary>Calls the method after time seconds of game time.</summary>
		public void Invoke(string methodName, float time)
		{
			EngineHost.ScheduleInvoke(this, methodName, Time.time + time);
		}
	}

	/// <summary>Finds and calls script methods by name (any visibility, declared on the class or a base).</summary>
	internal static class Messages
	{
		/// <summary>A method found by name, with the type of its one parameter (null when it has none).</summary>
		private struct Found
		{
			public MethodInfo method;
			public Type parameterType;
		}

		private static readonly Dictionary<(Type, string), Found[]> s_methods = new Dictionary<(Type, string), Found[]>();

		private static Found[] Find(Type type, string name)
		{
			(Type, string) key = (type, name);
			Found[] methods;
			lock (s_methods)
			{
				if (s_methods.TryGetValue(key, out methods))
				{
					return methods;
				}
			}
			List<Found> found = new List<Found>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (method.Name == name && parameters.Length <= 1 && !method.IsGenericMethodDefinition)
					{
						found.Add(new Found { method = method, parameterType = parameters.Length == 0 ? null : parameters[0].ParameterType });
					}
				}
			}
			methods = found.ToArray();
			lock (s_methods)
			{
				s_methods[key] = methods;
			}
			return methods;
		}

		/// <summary>With an argument, a one-parameter method taking it (a number also where it widens, as an int to a
		/// float: the engine converts it), else one without parameters; without, one without parameters.</summary>
		internal static MethodInfo Pick(Type type, string name, object argument, bool hasArgument)
		{
			MethodInfo withoutParameters = null;
			MethodInfo withParameter = null;
			foreach (Found found in Find(type, name))
			{
				if (found.parameterType == null)
				{
					withoutParameters = withoutParameters ?? found.method;
				}
				else if (withParameter == null && (argument == null ? !found.parameterType.IsValueType : Type.DefaultBinder.SelectMethod(BindingFlags.Default, new MethodBase[] { found.method }, new Type[] { argument.GetType() }, null) != null))
				{
					withParameter = found.method;
				}
			}
			return hasArgument ? (withParameter ?? withoutParameters) : withoutParameters;
		}

		internal static bool Has(MonoBehaviour behaviour, string name)
		{
			return Find(behaviour.GetType(), name).Length > 0;
		}

		/// <summary>Calls the method; an exception is logged and the call returns null, as in Unity.</summary>
		internal static object Invoke(MonoBehaviour behaviour, MethodInfo method, object argument)
		{
			try
			{
				return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new object[] { argument });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return null;
		}

		/// <summary>Calls a message on a live behaviour; an IEnumerator result runs as a coroutine when allowed.</summary>
		internal static bool Call(MonoBehaviour behaviour, string name, object argument = null, bool hasArgument = false, bool asCoroutine = false)
		{
			if (behaviour.m_destroyed)
			{
				return false;
			}
			MethodInfo method = Pick(behaviour.GetType(), name, argument, hasArgument);
			if (method == null)
			{
				return false;
			}
			IEnumerator routine = Invoke(behaviour, method, argument) as IEnumerator;
			if (asCoroutine && routine != null && !behaviour.m_destroyed)
			{
				Coroutine.Start(behaviour, routine, null);
			}
			return true;
		}

		/// <summary>Calls the method on every script of the object, like GameObject.SendMessage.</summary>
		internal static void Send(GameObject gameObject, string name, object argument, bool hasArgument, SendMessageOptions options)
		{
			if (ReferenceEquals(gameObject, null) || gameObject.m_destroyed)
			{
				return;
			}
			bool received = false;
			foreach (Component component in gameObject.m_components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (!ReferenceEquals(behaviour, null) && Call(behaviour, name, argument, hasArgument, true))
				{
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}
	}
}
