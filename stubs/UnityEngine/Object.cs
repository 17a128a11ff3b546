// Stand-in for the Unity engine: its objects, components and behaviours, enough for the game's
// scripts to run as Unity runs them. Messages are called by name; Loop runs the frames.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Only a GameObject can be copied here. Its components are shallow copies, so a field that
		/// points to the original's own objects still points there. Unity repoints such references
		/// to the copy.
		/// </summary>
		public static Object Instantiate(Object _original) { return ((GameObject)_original).Clone(); }

		/// <summary>
		/// Destruction happens at once here, where Unity waits until the end of the frame. This
		/// stub accepts only a GameObject, while Unity can also destroy a single component.
		/// </summary>
		public static void Destroy(Object _object)
		{
			Loop.s_Kept.Remove((GameObject)_object);
			Loop.Destroy(_go => _go == _object);
		}

		public static void DontDestroyOnLoad(Object _target) { Loop.s_Kept.Add((GameObject)_target); }

		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		bool m_Active = true;
		List<Component> m_Components = new List<Component>();

		public GameObject(string _name = "GameObject")
		{
			name = _name;
			Attach(new Transform());
		}

		public bool activeSelf { get { return m_Active; } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }

		/// <summary>Active: Awake once, then OnEnable; inactive: OnDisable, and its coroutines stop.</summary>
		public void SetActive(bool _value)
		{
			if (m_Active == _value)
				return;
			m_Active = _value;
			if (!_value)
				Loop.s_Routines.RemoveAll(r => r.m_Owner.gameObject == this);
			foreach (MonoBehaviour mb in m_Components.OfType<MonoBehaviour>().ToArray())
				mb.Wake();
		}

		/// <summary>Calls the method of that name, whatever its access, on each behaviour here.</summary>
		public void SendMessage(string _method, object _value)
		{
			// A message that no script handles is dropped silently. Unity's SendMessage by default
			// logs an error when nothing receives it.
			foreach (MonoBehaviour mb in m_Components.OfType<MonoBehaviour>().ToArray())
				mb.Call(_method, _value);
		}

		void Attach(Component _c)
		{
			_c.gameObject = this;
			if (_c is Transform) {
				// A RectTransform takes the place of the plain Transform, as in Unity.
				m_Components.Remove(transform);
				transform = (Transform)_c;
			}
			m_Components.Add(_c);
			Loop.s_Components.Add(_c);
			MonoBehaviour mb = _c as MonoBehaviour;
			if (mb == null)
				return;
			// Unity's serializer leaves no public array or string null.
			foreach (FieldInfo f in _c.GetType().GetFields()) {
				if (f.GetValue(_c) != null)
					continue;
				if (f.FieldType.IsArray)
					f.SetValue(_c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType == typeof(string))
					f.SetValue(_c, "");
			}
			if (m_Active)
				mb.Wake();
		}

		internal GameObject Clone()
		{
			GameObject go = new GameObject(name + "(Clone)");
			go.tag = tag;
			go.m_Active = false;
			foreach (Component c in m_Components)
				go.Attach(c.Copy());
			go.SetActive(m_Active);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal Component Copy()
		{
			Component c = (Component)MemberwiseClone();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				mb.m_Awoken = mb.m_Live = mb.m_Started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; Refresh(); }
		}

		internal virtual void Refresh() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Live, m_Started;

		public static void print(object _message) { Debug.Log(_message); }

		public Coroutine StartCoroutine(IEnumerator _routine) { return Loop.StartRoutine(this, _routine); }

		public void Invoke(string _method, float _time) { InvokeRepeating(_method, _time, 0); }

		public void InvokeRepeating(string _method, float _time, float _repeatRate)
		{
			Loop.s_Invokes.Add(new Loop.Invocation { m_Owner = this, m_Method = _method, m_Due = Time.time + _time, m_Rate = _repeatRate });
		}

		public void CancelInvoke(string _method) { Loop.s_Invokes.RemoveAll(i => i.m_Owner == this && i.m_Method == _method); }

		internal void Wake()
		{
			if (!m_Awoken && gameObject.activeSelf) {
				m_Awoken = true;
				Call("Awake");
			}
			Refresh();
		}

		internal override void Refresh()
		{
			bool live = m_Awoken && enabled && gameObject.activeSelf;
			if (live == m_Live)
				return;
			m_Live = live;
			Call(live ? "OnEnable" : "OnDisable");
		}

		/// <summary>Calls a message method if this script has one; an exception is logged, as Unity does.</summary>
		internal void Call(string _method, params object[] _args)
		{
			MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(i => i.Name == _method && i.GetParameters().Length <= _args.Length);
			try {
				if (m != null)
					m.Invoke(this, m.GetParameters().Length == 0 ? null : _args);
			}
			catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}
}
