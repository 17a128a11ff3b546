/*
 * Slides a UI element's anchored position along x or y with iTween, toward a configured target and
 * back to where it sat in Awake. A tween runs either once at Start or in response to game state
 * changes: a state in the list plays the forward tween, any other state plays the reverse. iTween
 * drives the motion by calling onUpdate with the interpolated value, which replaces one axis of
 * the anchored position.
 */
using UnityEngine;
using System.Collections;

public class UGUI_iTween : MonoBehaviour {

    public enum TweenProperty
    {
        none,
        x,
        y,
        scale,
        opacity,
        position
    }

    public enum TweenTrigger
    {
        none,
        start,
        gamestate
    }

    public TweenProperty m_TweenProperty;
    public iTween.EaseType m_EaseType;
    public TweenTrigger m_Trigger;

    public GameState[] m_GameStates;
    public float m_Duration = 0.25f;
    /// <summary>
    /// Only x and y of this vector are read, and only for the x and y properties.
    /// </summary>
    public Vector3 m_TargetPos;

    RectTransform m_RectTrans;
    /// <summary>
    /// Position captured in Awake; reverse tweens return here.
    /// </summary>
    Vector2 m_StartPos;

	// Use this for initialization
    void Awake()
    {

        m_RectTrans = this.gameObject.GetComponent<RectTransform>();

        // Disabling here keeps Start and the tweens from running without a RectTransform.
        if (m_RectTrans == null)
        {
            this.enabled = false;
            return;
        }

        if(m_Trigger == TweenTrigger.gamestate)
            GM.EM.OnChangedGameState += new GM.EM.ChangeGameState(EM_OnChangedGameState);

        m_StartPos = m_RectTrans.anchoredPosition;

    }
    

    void OnDestroy()
    {
        GM.EM.OnChangedGameState -= new GM.EM.ChangeGameState(EM_OnChangedGameState);
    }

    void EM_OnChangedGameState(GameState _newState)
    {

        for (int i = 0; i < m_GameStates.Length; i++)
        {
            if (m_GameStates[i] == _newState)
            {
                doForwardTween();
                return;
            }
        }

        doReverseTween();
    }

    void Start()
    {
        // Runs for every trigger type, so an element whose state list lacks the current state, or
        // is empty, first tweens back to its start position.
        EM_OnChangedGameState(GM.GAMESTATE_CURRENT);


            switch (m_Trigger)
            {
                case TweenTrigger.start:
                    doForwardTween();
                break;
            }
    }
    /// <summary>
    /// do tween based on type
    /// </summary>
    public void doForwardTween()
    {

        Hashtable _args = new Hashtable();
        _args.Add("time", m_Duration);
        _args.Add("onupdate", "onUpdate");
        _args.Add("easetype", m_EaseType);

        switch (m_TweenProperty)
        {
            case TweenProperty.x:
                // Tweens begin at the current coordinate, e.g. with x at 0 and target x 300,
                // onUpdate receives values from 0 to 300 over m_Duration.
                _args.Add("from", m_RectTrans.anchoredPosition.x);
                _args.Add("to", m_TargetPos.x);
                break;
            case TweenProperty.y:
                _args.Add("from", m_RectTrans.anchoredPosition.y);
                _args.Add("to", m_TargetPos.y);
                break;
        }

        iTween.ValueTo(this.gameObject, _args);

    }

    public void doReverseTween()
    {
        Hashtable _args = new Hashtable();
        _args.Add("time", m_Duration);
        _args.Add("onupdate", "onUpdate");
        switch (m_TweenProperty)
        {
            case TweenProperty.x:
                _args.Add("from", m_RectTrans.anchoredPosition.x);
                _args.Add("to", m_StartPos.x);
                break;
            case TweenProperty.y:
                _args.Add("from", m_RectTrans.anchoredPosition.y);
                _args.Add("to", m_StartPos.y);
                break;
        }
        iTween.ValueTo(this.gameObject, _args);

    }

    public void Shake()
    {
        // Shakes by up to 5 units on each axis for half a second.
        iTween.ShakePosition(this.gameObject, Vector3.one * 5, 0.5f);
    }

    void onUpdate(float _value)
    {
        // Copies the position, replaces only the tweened axis and writes it back, leaving the
        // other axis untouched.
        Vector2 _pos = m_RectTrans.anchoredPosition;
        
        switch(m_TweenProperty)
        {
            case TweenProperty.x:
                _pos.x = _value;
                break;
            case TweenProperty.y:
                _pos.y = _value;
                break;
        }

        m_RectTrans.anchoredPosition = _pos;
    }
    
}
