/*
 * Tracks the zombie score for a run and the credit display, driven by events from GM.EM. A kill
 * raises the score, and entering the main menu refreshes the credit text. A failed run, when the
 * summary Text is set, records the best score, pays ten credits per zombie and fills the summary,
 * then shows an interstitial after 0.75 seconds. Update redraws the credits whenever GM.PP.CREDITS
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class brasania_GameLogic : MonoBehaviour {

	public Text m_txtScore;
	public Text m_txtMainCredits;
	public Text m_txtEndOfLevel;

	public int m_CurrentScore = 0;

	public Transform m_StartPos;
	public Transform m_PlayerTransform;
	
	void Awake () {
		GM.EM.OnZombieKilled += HandleOnZombieKilled;
		GM.EM.OnChangedGameState += HandleOnChangedGameState;
		
		print("Is boat unlocked " + GM.PP.IsBoatUnlocked(1));
		GM.PP.UnlockBoat(0);
		
	}

	void OnDestroy () {
		GM.EM.OnZombieKilled -= HandleOnZombieKilled;
		GM.EM.OnChangedGameState -= HandleOnChangedGameState;
	}
	
	int m_PreCredits = 0;
	

	void HandleOnChangedGameState (GameState _newState)
	{
		// Taking this snapshot before any award means Update sees the failed-run payout (a score
		// of 7 adds 70) as a change on its next frame and redraws the credits.
		m_PreCredits = GM.PP.CREDITS;
		
		switch (_newState)
		{
			case GameState.mainmenu: 
				updateCredits ();
				break;
			
			case GameState.game_fail:
				if (m_txtEndOfLevel != null) {
					if (m_CurrentScore > GM.PP.BEST) {
						GM.PP.BEST = m_CurrentScore;
					}
					
					int tCreditsGained = m_CurrentScore * 10;
					GM.PP.CREDITS += tCreditsGained;
					
					m_txtEndOfLevel.text = string.Format ("Zombies:\n{0}\n\nBest:\n{1}\nCr Gained:\n{2}",m_CurrentScore, GM.PP.BEST, tCreditsGained);
				}
				break;
		}
	
		if (_newState == GameState.game_fail) {
			// Invoke finds showInter by name, so renaming that method stops the ad.
			Invoke ("showInter",0.75f);
		}
	}

	void updateCredits(){
		if (m_txtMainCredits != null) {
			m_txtMainCredits.text = string.Format ("{0} Cr", GM.PP.CREDITS); 
		}
	}

	void showInter ()
	{
		brasania_Chartboost.Instance.ShowInterstitial ();
	}

	void HandleOnZombieKilled ()
	{
		m_CurrentScore ++;
		setScoreText ();
	}

	void Start(){
		reset();
	}

	void Update ()
	{
		if (m_PreCredits != GM.PP.CREDITS) {
			m_PreCredits = GM.PP.CREDITS;
			updateCredits ();
		}
	}
	
	public void reset(){
		m_PlayerTransform.position = m_StartPos.position;
		GM.EM.Do_ChangeGameState(GameState.mainmenu);
		
		
		m_CurrentScore = 0;
		setScoreText ();
	}
	
	private void setScoreText(){
		if(m_txtScore != null){
			m_txtScore.text = m_CurrentScore.ToString();
		}
	}
}
