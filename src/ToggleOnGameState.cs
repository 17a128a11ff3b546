/*
 * Shows or hides a target object as the global game state changes, applying the current state once
 * in Awake and then again on every broadcast change.
 */
using UnityEngine;

public class ToggleOnGameState : MonoBehaviour {


    public GameState[] m_EnableGameStates;
    public GameState[] m_DisableGameStates;
    public GameObject m_Target;

	// Use this for initialization
	void Awake ()
    {
        // Unsubscribed in OnDestroy, so a destroyed component is no longer called.
        GM.EM.OnChangedGameState += new GM.EM.ChangeGameState(EM_OnChangedGameState);

        if (m_Target == null)
            m_Target = this.gameObject;

        EM_OnChangedGameState(GM.GAMESTATE_CURRENT);
	}

    void OnDestroy()
    {
        GM.EM.OnChangedGameState -= new GM.EM.ChangeGameState(EM_OnChangedGameState);
    }
	
    void EM_OnChangedGameState(GameState _newState)
    {

        if (m_Target == null)
            return;

        // A match in the enable list wins and returns early; a state found in neither list leaves
        // the target as it is.
        for (int i = 0; i < m_EnableGameStates.Length; i++)
        {
            if (m_EnableGameStates[i] == _newState)
            {
                m_Target.SetActive(true);
                return;
            }
        }

        // When the disable list is exactly excludeself and there is one enable state, every other
        // state hides the target, e.g. enable list mainmenu hides it on any other state.
        if (m_DisableGameStates.Length == 1 && m_DisableGameStates[0] == GameState.excludeself && m_EnableGameStates.Length == 1 && m_EnableGameStates[0] != _newState)
            m_Target.SetActive(false);

        for(int i=0; i < m_DisableGameStates.Length; i++)
        {
            if (m_DisableGameStates[i] == _newState)
            {
                m_Target.SetActive(false);
                return;
            }
        }
    }
}
