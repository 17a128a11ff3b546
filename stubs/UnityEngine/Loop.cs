// Stand-in for the Unity engine's player loop, coroutines and Invoke. Not part of Unity's API: a host
// lays out its objects, then calls Loop.Run to play frames of fixed game time.
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float m_Seconds;
		public WaitForSeconds(float _seconds) { m_Seconds = _seconds; }
	}

	public class WaitForEndOfFrame { }

	public static class Loop
	{
		internal class Routine
		{
			public MonoBehaviour m_Owner;
			public IEnumerator m_Steps;
			public int m_Frame;
			public float m_Time;
			public bool m_EndOfFrame;
		}

		internal class Invocation
		{
			public MonoBehaviour m_Owner;
			public string m_Method;
			public float m_Due, m_Rate;
		}

		internal static List<Component> s_Components = new List<Component>();
		internal static List<Routine> s_Routines = new List<Routine>();
		internal static List<Invocation> s_Invokes = new List<Invocation>();
		/// <summary>Objects that DontDestroyOnLoad keeps through a level loaded alone.</summary>
		internal static List<GameObject> s_Kept = new List<GameObject>();

		const float c_Slack = 0.0001f;

		/// <summary>Plays that many frames: Start, Update, Invoke, coroutines, bodies, end of frame.</summary>
		public static void Run(int _frames)
		{
			for (int n = 0; n < _frames; n++) {
				Time.frameCount++;
				Time.time = Time.frameCount * Time.deltaTime;
				MonoBehaviour[] all = s_Components.OfType<MonoBehaviour>().ToArray();
				foreach (MonoBehaviour mb in all)
					if (mb.m_Live && !mb.m_Started) {
						mb.m_Started = true;
						mb.Call("Start");
					}
				foreach (MonoBehaviour mb in all)
					if (mb.m_Live && mb.m_Started)
						mb.Call("Update");
				foreach (Invocation i in s_Invokes.ToArray())
					if (s_Invokes.Contains(i) && i.m_Due <= Time.time + c_Slack) {
						if (i.m_Rate > 0)
							i.m_Due += i.m_Rate;
						else
							s_Invokes.Remove(i);
						i.m_Owner.Call(i.m_Method);
					}
				foreach (Routine r in s_Routines.ToArray())
					if (!r.m_EndOfFrame && r.m_Frame <= Time.frameCount && r.m_Time <= Time.time + c_Slack)
						Step(r);
				foreach (Rigidbody body in s_Components.OfType<Rigidbody>())
					if (body.gameObject.activeSelf)
						body.Move();
				foreach (Routine r in s_Routines.ToArray())
					if (r.m_EndOfFrame)
						Step(r);
			}
		}

		public static void RunSeconds(float _seconds) { Run((int)Math.Round(_seconds / Time.deltaTime)); }

		/// <summary>Unloads the scene: OnDisable and OnDestroy on every behaviour, game time back to 0.</summary>
		public static void Clear()
		{
			s_Kept.Clear();
			Destroy(_go => true);
			Time.frameCount = 0;
			Time.time = 0;
		}

		/// <summary>Destroys the objects that match: OnDisable and OnDestroy, and their coroutines and Invokes stop.</summary>
		internal static void Destroy(Func<GameObject, bool> _match)
		{
			foreach (MonoBehaviour mb in s_Components.OfType<MonoBehaviour>().Where(m => m.m_Awoken && _match(m.gameObject)).ToArray()) {
				mb.enabled = false;
				mb.Call("OnDestroy");
			}
			s_Components.RemoveAll(c => _match(c.gameObject));
			s_Routines.RemoveAll(r => _match(r.m_Owner.gameObject));
			s_Invokes.RemoveAll(i => _match(i.m_Owner.gameObject));
		}

		internal static Coroutine StartRoutine(MonoBehaviour _owner, IEnumerator _steps)
		{
			Routine r = new Routine { m_Owner = _owner, m_Steps = _steps };
			s_Routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		static void Step(Routine _r)
		{
			if (!s_Routines.Contains(_r))
				return;
			bool more;
			try {
				more = _r.m_Steps.MoveNext();
			}
			catch (Exception e) {
				Console.Error.WriteLine(e);
				more = false;
			}
			if (!more) {
				s_Routines.Remove(_r);
				return;
			}
			object wait = _r.m_Steps.Current;
			_r.m_Frame = Time.frameCount + 1;
			_r.m_EndOfFrame = wait is WaitForEndOfFrame;
			_r.m_Time = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).m_Seconds : 0;
		}
	}
}
