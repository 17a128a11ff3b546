/*
 * Keeps a fixed pool of enemies and activates them at random spots during play. Awake registers
 * for state changes and starts one coroutine that builds the pool one object per frame, then loops
 * forever, spawning after a random delay while the state is game_play. DisableEnemy reports kills
 * and spawns a replacement; entering the main menu deactivates the whole pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class brasania_EnemySpawner : MonoBehaviour {

	private static brasania_EnemySpawner m_Instance;

	public GameObject m_PFB_Enemy;
	public GameObject[] m_EnemiePool;

	public int m_MaxEnemies = 10;
	
	public float m_Radius=10f;

	public float m_MaxWaitTime = 3f;
	public float m_MinWaitTime = 1f;
	
	public float m_CurrentTimer = Mathf.Infinity;

	public bool m_DidCreate = false;
	
	/// <summary>
	/// Gets the instance of the enemy spawner
	/// </summary>
	/// <value>The enemy spawner instance</value>
	public static brasania_EnemySpawner Instance
	{
		get
		{
			return m_Instance;
		}	
	}

	void OnDestroy(){
		GM.EM.OnChangedGameState -= HandleOnChangedGameState;
	}

	void	Awake () {
		GM.EM.OnChangedGameState += HandleOnChangedGameState;
		m_Instance = this;

		StartCoroutine(createPool());
	}
	
	void HandleOnChangedGameState (GameState _newState)
	{
		if(_newState == GameState.mainmenu){
			disableAll();
		}
	}
	
	void Start () {
	
	}

	IEnumerator createPool(){

		m_EnemiePool = new GameObject[m_MaxEnemies];
		
		for(int i =0; i<m_MaxEnemies; i++){
		
			m_EnemiePool[i] = (GameObject) Instantiate(m_PFB_Enemy);
			m_EnemiePool[i].SetActive(false);
			m_EnemiePool[i].transform.SetParent(transform);
			yield return null;
		
		}
		
		m_DidCreate = true;
		
		while(true){
			
			if(GM.GAMESTATE_CURRENT != GameState.game_play){
				yield return new WaitForSeconds(1f);
			}else{
				m_CurrentTimer = Random.Range(m_MinWaitTime, m_MaxWaitTime);
				yield return new WaitForSeconds(m_CurrentTimer);
				SpawnEnemy();
			}
		}
		
	}

	void disableAll(){
		
		// Until the coroutine finishes, some array slots are still empty, so deactivating them
		// would fail.
		if(!m_DidCreate){
			return;
		}
		
		for(int i =0; i<m_MaxEnemies; i++){
			m_EnemiePool[i].SetActive(false);
		}
	}

	public void SpawnEnemy(){

		// Takes the first inactive slot, and spawns nothing if every slot is active. Positions are
		// centred on the world origin, not on this object, with y forced to -1.
		for(int i =0; i<m_MaxEnemies; i++){

			if(!m_EnemiePool[i].activeSelf){
			
				m_EnemiePool[i].SetActive(true);
				
				Vector3 tPos = Random.insideUnitSphere * m_Radius;
				tPos.y = -1f;
				
				m_EnemiePool[i].transform.position = tPos;
			
				return;
			}
		}
	}
	public void DisableEnemy(GameObject _go, bool _PlayerKilled){
		
		if(_PlayerKilled){
			
			brasania_PSPool.Instance.CreatePS(_go.transform.position);
			
			GM.EM.Do_CZombieKilled();
			
			if(Application.isEditor){
				Debug.Break();
			}
		}
		
		// Because SpawnEnemy picks the lowest free slot, the enemy just deactivated may be reused
		// at once at a new spot.
		_go.SetActive(false);
		
		SpawnEnemy();
	}

	void OnDrawGizmos(){
		Gizmos.DrawWireSphere(transform.position, m_Radius);
	}
}
