// Stand-in for UnityEngine.Coroutine and the yield instructions (Unity engine), for running the game's scripts outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>
	/// A running routine of a MonoBehaviour. Yields: null and unknown values wait a frame, WaitForSeconds waits game
	/// time, WaitForEndOfFrame waits for the end of the frame, a Coroutine or IEnumerator waits until that routine
	/// ends, a WWW or AsyncOperation waits until it is done.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		private enum Wait { Frame, Seconds, EndOfFrame, Routine, Request }

		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal readonly string m_methodName;
		internal bool m_done;
		private Wait m_wait;
		private object m_waitingFor;
		private int m_resumeFrame;
		private float m_resumeTime;
		private readonly List<Coroutine> m_waiters = new List<Coroutine>();

		private static readonly List<Coroutine> s_running = new List<Coroutine>();

		private Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_routine = routine;
			m_methodName = methodName;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (owner.m_destroyed || ReferenceEquals(owner.m_gameObject, null) || owner.m_gameObject.m_isAsset || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(owner, routine, methodName);
			owner.m_coroutines.Add(coroutine);
			s_running.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		/// <summary>Runs the routine to its next yield and records what it waits for.</summary>
		private void Step()
		{
			if (m_done)
			{
				return;
			}
			bool moved;
			try
			{
				moved = m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				moved = false;
			}
			if (m_done)
			{
				return;
			}
			if (!moved)
			{
				Finish();
				return;
			}
			object current = m_routine.Current;
			m_waitingFor = current;
			m_resumeFrame = Time.frameCount;
			if (current is WaitForSeconds)
			{
				m_wait = Wait.Seconds;
				m_resumeTime = Time.time + ((WaitForSeconds)current).m_seconds;
			}
			else if (current is WaitForEndOfFrame)
			{
				m_wait = Wait.EndOfFrame;
				m_resumeFrame = EngineHost.s_inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
			}
			else if (current is Coroutine && !((Coroutine)current).m_done)
			{
				m_wait = Wait.Routine;
				((Coroutine)current).m_waiters.Add(this);
			}
			else if (current is IEnumerator)
			{
				m_wait = Wait.Routine;
				Coroutine nested = new Coroutine(m_owner, (IEnumerator)current, null);
				m_waitingFor = nested;
				nested.m_waiters.Add(this);
				m_owner.m_coroutines.Add(nested);
				s_running.Add(nested);
				nested.Step();
			}
			else if (current is WWW || current is AsyncOperation)
			{
				m_wait = Wait.Request;
			}
			else
			{
				m_wait = Wait.Frame;
			}
		}

		private bool Ready(bool endOfFrame)
		{
			switch (m_wait)
			{
				case Wait.EndOfFrame:
					return endOfFrame && Time.frameCount >= m_resumeFrame;
				case Wait.Seconds:
					return !endOfFrame && Time.frameCount > m_resumeFrame && Time.time >= m_resumeTime;
				case Wait.Frame:
					return !endOfFrame && Time.frameCount > m_resumeFrame;
				case Wait.Request:
					return !endOfFrame && (m_waitingFor is WWW ? ((WWW)m_waitingFor).isDone : ((AsyncOperation)m_waitingFor).isDone);
				default:
					return false;
			}
		}

		private void Finish()
		{
			Stop();
			foreach (Coroutine waiter in m_waiters)
			{
				if (ReferenceEquals(waiter.m_waitingFor, this))
				{
					waiter.Step();
				}
			}
		}

		internal void Stop()
		{
			m_done = true;
			m_owner.m_coroutines.Remove(this);
			s_running.Remove(this);
		}

		/// <summary>Resumes every routine whose wait is over: after Update, or at the end of the frame.</summary>
		internal static void RunFrame(bool endOfFrame)
		{
			foreach (Coroutine coroutine in s_running.ToArray())
			{
				if (!coroutine.m_done && coroutine.Ready(endOfFrame))
				{
					coroutine.Step();
				}
			}
		}

		internal static void Reset()
		{
			foreach (Coroutine coroutine in s_running.ToArray())
			{
				coroutine.Stop();
			}
		}
	}
}
