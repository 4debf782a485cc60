// Stand-in for UnityEngine.MonoBehaviour, its coroutines and yield instructions (Unity engine, not available here): the frame loop (Engine) calls its messages by name and steps its coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool onEnabled; // OnEnable called and not yet OnDisable: active and enabled
		internal bool messagesFound;
		internal Action update, lateUpdate; // its Update and LateUpdate, found once

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Engine.CallForCoroutine(this, methodName);
			return routine == null ? null : Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.StopCoroutines(this, c => ReferenceEquals(c.routine, routine) && routine != null);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, c => true);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvoke(this);
		}
	}

	// A running coroutine; yielding it waits until it ends.
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waitingFor;  // the current yield value
		internal Coroutine nested;   // a coroutine it waits for
		internal double resumeAt;    // WaitForSeconds: game time to resume at
		internal int yieldFrame;     // frame of the last step
		internal System.Collections.Generic.List<Coroutine> waiters; // coroutines waiting for this one

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// A scene load or an unload in progress.
	public class AsyncOperation
	{
		internal bool done;
		internal float progressValue;
		internal string sceneName;
		internal int frames;

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return progressValue; }
		}

		public int priority { get; set; }
	}
}
