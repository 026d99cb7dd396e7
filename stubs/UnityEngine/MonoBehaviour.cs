// Stand-in for Unity's UnityEngine.MonoBehaviour (the engine is not available here): the game's scripts, with coroutines and Invoke; Runtime drives their messages.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine's first step now, the rest from the frame loop; null (with an error) on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return Runtime.StartCoroutine(this, methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return Runtime.StartCoroutine(this, methodName, value, true); }
		/// <summary>Stops the coroutines of this behaviour started with StartCoroutine(methodName).</summary>
		public void StopCoroutine(string methodName) { Runtime.StopCoroutines(this, methodName, null); }
		public void StopCoroutine(IEnumerator routine) { Runtime.StopCoroutines(this, null, routine); }
		public void StopAllCoroutines() { Runtime.StopCoroutines(this, null, null); }

		/// <summary>Calls methodName after time seconds of game time.</summary>
		public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time); }
	}

	public class YieldInstruction { }

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal readonly System.Collections.Generic.List<IEnumerator> stack = new System.Collections.Generic.List<IEnumerator>();
		internal bool done;
		internal Runtime.Wait wait;
		internal int resumeFrame;
		internal float resumeTime;
		internal object waitOn;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
			stack.Add(routine);
		}
	}

	/// <summary>Waits that many seconds of scaled game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A scene load in progress: progress rises to 0.9 while loading and is 1 once isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
