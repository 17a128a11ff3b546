// Stand-in for the iTween tweening library: the two tweens the scripts call, written from their
// callers, moving linearly. Like iTween, it runs as a component on the object it moves.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear }

	float m_From, m_To, m_Time, m_Elapsed;
	string m_OnUpdate;
	bool m_Running;
	Vector3 m_Amount, m_Home;
	float m_ShakeLeft;

	/// <summary>
	/// Sends each frame's value from "from" to "to" over "time" to the "onupdate" method, ending on
	/// "to"; it replaces a value tween running on the object.
	/// </summary>
	public static void ValueTo(GameObject _target, Hashtable _args) {
		if (!_args.Contains("from") || !_args.Contains("to"))
			return;
		iTween tween = On(_target);
		tween.m_From = Convert.ToSingle(_args["from"]);
		tween.m_To = Convert.ToSingle(_args["to"]);
		tween.m_Time = Convert.ToSingle(_args["time"]);
		tween.m_OnUpdate = (string)_args["onupdate"];
		tween.m_Elapsed = 0;
		tween.m_Running = true;
	}

	/// <summary>Moves the position randomly within amount for the time, then puts it back.</summary>
	public static void ShakePosition(GameObject _target, Vector3 _amount, float _time) {
		iTween tween = On(_target);
		if (tween.m_ShakeLeft <= 0)
			tween.m_Home = _target.transform.position;
		tween.m_Amount = _amount;
		tween.m_ShakeLeft = _time;
	}

	static iTween On(GameObject _target) {
		return _target.GetComponent<iTween>() ?? _target.AddComponent<iTween>();
	}

	void Update() {
		if (m_Running) {
			m_Elapsed += Time.deltaTime;
			m_Running = m_Elapsed < m_Time;
			gameObject.SendMessage(m_OnUpdate, m_Running ? m_From + (m_To - m_From) * m_Elapsed / m_Time : m_To);
		}
		if (m_ShakeLeft > 0) {
			m_ShakeLeft -= Time.deltaTime;
			Vector3 a = m_Amount;
			transform.position = m_ShakeLeft > 0 ? m_Home + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z)) : m_Home;
		}
	}
}
