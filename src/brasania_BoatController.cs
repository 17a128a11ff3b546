/*
 * Drives a Rigidbody boat from editor axes or four UIButton inputs while m_CanControl is set. Only
 * a game_play state change turns control on; any other state resets the buttons and stops the
 * body. It also cycles through m_Boats for selection and swaps the play and lock button tweens by
 * unlock status. It can buy the current boat for 1000 credits, and it raises game_fail on touching
 * an obstacle-tagged collider.
 */
using UnityEngine;

public class brasania_BoatController : MonoBehaviour {

	public float turnSpeed = 1000.0f;
	public float accellerateSpeed = 1000.0f;
	public bool m_AutoAccel = true;

	Rigidbody rbody;
	public float h;
	public float v;
	public Vector3 m_Velocity;
	public bool m_CanControl = false;
	public UIButton accelerate;
	public UIButton brake;
	public UIButton rightTurn;
	public UIButton leftTurn;
	public float FORWARDSPEED;

	public GameObject[] m_Boats;
	public int m_CurrentIdx = 0;
	public AudioClip m_EngineSfx;
	public UGUI_iTween m_btnPlayTween;
	public UGUI_iTween[] m_btnLockTweens;

	void Awake() {
		GM.EM.OnChangedGameState+=new GM.EM.ChangeGameState (HandleOnChangedGameState);
		m_CurrentIdx = GM.PP.BOATIDX;

	}

	void OnDestroy() {
		GM.EM.OnChangedGameState-=new GM.EM.ChangeGameState (HandleOnChangedGameState);
	}

	void HandleOnChangedGameState (GameState _newState)
	{
		if (_newState == GameState.game_play) {
			m_CanControl=true;
		}
		else {
			accelerate.ResetButton();
			brake.ResetButton();
			rightTurn.ResetButton();
			leftTurn.ResetButton();
			FORWARDSPEED = 0;

			m_CanControl = false;
			// A state change can arrive before Start has fetched the Rigidbody.
			if (rbody != null) {
				rbody.velocity = Vector3.zero;
			}
		}
	}
	

	void Start() {
		rbody = GetComponent<Rigidbody>();
	}

	void Update() {
		if (!m_CanControl)
			return;

		if(Application.isEditor)
			h = Input.GetAxis("Horizontal");
		else {
			// Left is checked first and negated, so left wins when both are held; when both read
			// zero, h keeps its last value.
			if (leftTurn.inputValue != 0) 
				h = leftTurn.inputValue * -1;
			else if (rightTurn.inputValue != 0) 
				h = rightTurn.inputValue;
		}

		// With m_AutoAccel, thrust is always full, ignoring accelerate and the Vertical axis.
		if (m_AutoAccel)
			v = 1;
		else {
			if(Application.isEditor)
				v = Input.GetAxis("Vertical");
			else v = accelerate.inputValue; 
		}

		// Scaled by frame time: turnSpeed 1000, h 0.5 at 60 fps gives about 8.3 yaw torque per
		// frame.
		rbody.AddTorque(0, h * turnSpeed * Time.deltaTime, 0);
		rbody.AddForce (transform.forward * v * accellerateSpeed * Time.deltaTime);

		// Forward speed in the boat's own frame; it is negative when moving backward.
		FORWARDSPEED = transform.InverseTransformDirection (rbody.velocity).z;

	}

	public void ChangeBoat(int _val) {
		m_CurrentIdx += _val;
		// Wraps both ways: with 3 boats, 2+1 becomes 0 and 0-1 becomes 2.
		if (m_CurrentIdx >= m_Boats.Length) {
			m_CurrentIdx = 0;
		}
		if (m_CurrentIdx < 0) {
			m_CurrentIdx = m_Boats.Length - 1;
		}
		
		for (int i=0; i<m_Boats.Length; i++) {
				if (i == m_CurrentIdx)
					m_Boats [i].SetActive (true);
				else
					m_Boats [i].SetActive (false);
				
		}
		
		if (GM.PP.IsBoatUnlocked (m_CurrentIdx)) {
			//show play
			m_btnPlayTween.doForwardTween();
			m_btnLockTweens[0].doReverseTween();
		}
		else {
			//show unlock
			m_btnLockTweens[0].doForwardTween();
			m_btnPlayTween.doReverseTween();
		}
	}
	
	public void SetH(float _val) {
		h = _val;
	}

	void OnTriggerEnter(Collider _other) {
		if (_other.tag.Equals ("obstacle")) {
			GM.EM.Do_ChangeGameState(GameState.game_fail);
		}
	}

	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag.Equals ("obstacle")) {
			GM.EM.Do_ChangeGameState(GameState.game_fail);
		}
	}

	public void BuyBoatWithCr() {
		if (GM.PP.CREDITS>=1000) {
			GM.PP.CREDITS-=1000;
			GM.PP.UnlockBoat(m_CurrentIdx);
			// The bought boat also becomes the saved selection.
			GM.PP.BOATIDX = m_CurrentIdx;
			//show play
			m_btnPlayTween.doForwardTween();
			m_btnLockTweens[0].doReverseTween();
		}
		else {
			//shake
			m_btnLockTweens[0].Shake();
		}
	}
}
