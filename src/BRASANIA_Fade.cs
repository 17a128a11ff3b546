/*
 * Animates the alpha of the Image on the same object. Awake sets its starting alpha to
 * m_ForceAlphaStart. For the start trigger, a coroutine then waits, fades in, holds and fades out,
 * with iTween driving each fade through onUpdate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BRASANIA_Fade : MonoBehaviour {

	public float m_StartDelay = 0f;
	public float m_FadeInTime = 0f;
	public float m_WaitTime = 0f;
	public float m_FadeOutTime = 0f;
	public enum Trigger {start, gamestate};
	public Trigger m_Trigger = Trigger.start;
	public float m_ForceAlphaStart = 0;

	Image m_Image;
	Color m_StartColor;
	
	void Awake () {
		m_Image = GetComponent<Image> ();
		if (m_Image == null) {
			Debug.Log ("BRASANIA.FADE->IMAGE REQUIRED!");
			// A disabled behaviour never gets Start, so startFade never runs against a missing
			// Image.
			enabled = false;
			return;
		}

		m_StartColor = m_Image.color;
		m_StartColor.a = m_ForceAlphaStart;
		m_Image.color = m_StartColor;
	}
	
	void Start () {
		switch (m_Trigger) {
		case Trigger.start:
			StartCoroutine (startFade ());
			break;
		}
	}

	IEnumerator startFade() {
		if (!m_Image.enabled)
			m_Image.enabled = true;

		if (m_StartDelay > 0)
			yield return new WaitForSeconds (m_StartDelay);

		if (m_FadeInTime > 0) {
			// The fade-in always begins at alpha 0, not at m_ForceAlphaStart.
			doFade(m_FadeInTime, 0, 1f);
			yield return new WaitForSeconds (m_FadeInTime);
		}

		// Steps run in sequence: with delay 1, fade-in 2 and wait 3, the fade-out starts 6 seconds
		// after Start.
		if (m_WaitTime > 0)
			yield return new WaitForSeconds(m_WaitTime);

		if (m_FadeOutTime > 0) {
			// The fade-out is not awaited; the coroutine ends while iTween keeps calling onUpdate.
			doFade(m_FadeOutTime, 1, 0);
		}
	}

	void doFade(float _duration, float _from, float _to) {
		Hashtable h = new Hashtable();
		h.Add("time", _duration);
		h.Add("onupdate", "onUpdate");
		h.Add("from", _from);
		h.Add("to", _to);
		iTween.ValueTo (this.gameObject, h);
	}

	/// <summary>
	/// iTween calls this each frame with the interpolated value; only alpha changes, RGB stays.
	/// </summary>
	void onUpdate(float _val) {
		Color _c = m_Image.color;
		_c.a = _val;
		m_Image.color = _c;
	}
}
