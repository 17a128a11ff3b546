/*
 * Deactivates its GameObject m_time seconds after each enable; an earlier disable cancels it.
 */
using UnityEngine;

public class brasania_AutoDisable : MonoBehaviour {

	public float m_time = 1f;

	void OnEnable() {
		Invoke ("disablenow", m_time);
	}

	void OnDisable() {
		CancelInvoke("disablenow");
	}

	void disablenow() {
		gameObject.SetActive (false);
	}

}
