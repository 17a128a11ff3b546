/*
 * Loads a scene asynchronously, either at Start or when a state raised through
 * GM.EM.OnChangedGameState equals m_GameState. After m_Delay it loads the scene alone or
 * additively and polls until the operation finishes. It can then raise m_EndGameState one second
 * later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class BRASANIA_LoadLevel : MonoBehaviour {

	public enum LoadTrigger {start, gamestate};
	public float m_Delay = 0f;
	public string m_LevelName;
	public bool m_UseLoadingScene = false;
	public LoadTrigger m_LoadTrigger = LoadTrigger.start;
	public GameState m_GameState;
	public Text m_txtFeedback;
	public bool m_Additive = false;
	public GameState m_EndGameState;
	public bool m_ChangeStateWhenDone = false;

	// Use this for initialization
	void Start () {
		switch (m_LoadTrigger) {
		case LoadTrigger.start:
			StartCoroutine(loadLevel());
			break;
		case LoadTrigger.gamestate:
			GM.EM.OnChangedGameState+=new GM.EM.ChangeGameState (EM_OnChangedGameState);
			break;
		}
	}

	void OnDestroy() {
		// A new delegate with the same target and method removes the one added in Start; for the
		// start trigger nothing was added and removal does nothing.
		GM.EM.OnChangedGameState-=new GM.EM.ChangeGameState (EM_OnChangedGameState);
	}

	void EM_OnChangedGameState (GameState _newState) {
		// Every matching state change starts another load coroutine, so a repeated state loads
		// again.
		if (_newState == m_GameState) {
			StartCoroutine(loadLevel());
		}
	}

	IEnumerator loadLevel() {

		if (m_UseLoadingScene) {
			if (!m_LevelName.Equals (string.Empty))
				m_LevelName="TR_LOADING";
		}

		yield return new WaitForSeconds (m_Delay);

		AsyncOperation async = null;

		// A level loaded alone destroys this object with the old scene, so it is kept for the end
		// state change and destroyed after it.
		if (!m_Additive && m_ChangeStateWhenDone)
			DontDestroyOnLoad(gameObject);

		if (m_Additive) {
			async = Application.LoadLevelAdditiveAsync(m_LevelName);
		}
		else
			async = Application.LoadLevelAsync(m_LevelName);

		// Checks isDone once per frame, at the end of the frame.
		while (!async.isDone) {
			yield return new WaitForEndOfFrame();
		}

		if (m_ChangeStateWhenDone) {
			// The end state is raised one second after loading finishes.
			yield return new WaitForSeconds(1f);
			GM.EM.Do_ChangeGameState(m_EndGameState);
			if (!m_Additive)
				Destroy(gameObject);

		}
	}
}
