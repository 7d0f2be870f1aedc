// Stand-in for Unity's engine: Behaviour, MonoBehaviour and coroutines with their yield instructions.
using System.Collections;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				if (this is MonoBehaviour m)
					Engine.EnabledChanged(m);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		// Calls the named IEnumerator method (public or not) and runs it as a coroutine.
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var mi = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0) ?? Engine.FindMethod(GetType(), methodName, value != null ? 0 : 1);
			if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
			{
				Engine.Error("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!gameObject.activeInHierarchy)
				return Engine.StartCoroutine(this, null, methodName);
			var routine = (IEnumerator)Engine.Invoke(this, mi, value);
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal long readyFrame;
		internal double readyTime;
		internal Coroutine waitFor;

		internal Coroutine() { }
	}

	// Resumes once Time.time has reached the yield's time plus seconds (scaled time).
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Both resume on the next frame, even when Time.timeScale is 0.
	public sealed class WaitForFixedUpdate { }

	public sealed class WaitForEndOfFrame { }
}
