// Stand-in for the Unity engine (UnityEngine): coroutines and what they may yield (null, WaitForSeconds,
// WaitForEndOfFrame, another Coroutine). The host's frame loop resumes them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		float resumeAt;
		bool endOfFrame;
		Coroutine waitingFor;
		int frameStepped = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			running.Add(this);
		}

		internal void Step()
		{
			if (done) return;
			frameStepped = Time.frameCount;
			bool more = routine.MoveNext();
			if (done) return;
			if (!more) { Stop(); return; }
			object current = routine.Current;
			resumeAt = 0f; endOfFrame = false; waitingFor = null;
			if (current is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)current).seconds;
			else if (current is WaitForEndOfFrame) endOfFrame = true;
			else if (current is Coroutine && !((Coroutine)current).done) waitingFor = (Coroutine)current;
		}

		internal void Stop()
		{
			if (done) return;
			done = true;
			running.Remove(this);
			owner.routines.Remove(this);
			foreach (Coroutine c in running.ToArray())
				if (c.waitingFor == this) { c.waitingFor = null; c.Step(); }
		}

		// Resumes the coroutines that are due: in the frame (endOfFrame false) or at its end.
		internal static void Resume(bool atEndOfFrame)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done || c.waitingFor != null || c.endOfFrame != atEndOfFrame || (!atEndOfFrame && c.frameStepped == Time.frameCount)) continue;
				if (!atEndOfFrame && Time.time < c.resumeAt) continue;
				// A coroutine whose owner's object is inactive is only skipped here, and it goes
				// on once the object is active again. Unity instead stops a script's coroutines
				// when its object is deactivated.
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) continue;
				c.Step();
			}
		}
	}
}
