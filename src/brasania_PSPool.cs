/*
 * Keeps a small pool of effect objects, built one per frame by a coroutine started in Start, and
 * places one where asked. CreatePS activates the first inactive entry at the position with y set
 * to 0; when every entry is active the request is dropped. This class never deactivates entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class brasania_PSPool : MonoBehaviour {

	private static brasania_PSPool m_Instance;

	public GameObject m_PFB_PS;
	public GameObject[] m_PSPool;

	public AudioClip m_AudioClip;

	public int m_MaxItems = 5;

	/// <summary>
	/// Gets the instance of the particle system pool
	/// </summary>
	/// <value>The particle system pool instance</value>
	public static brasania_PSPool Instance
	{
		get
		{
			return m_Instance;
		}	
	}




	void Awake () {
		m_Instance = this;
	}
	
	void Start () {
		StartCoroutine(createPool());
	}

	public void CreatePS(Vector3 _pos){
		for(int i = 0; i<m_MaxItems; i++){
		
			if(!m_PSPool[i].activeSelf){

				m_PSPool[i].SetActive(true);

				Vector3 tPos = _pos;
				tPos.y = 0;

				m_PSPool[i].transform.position = tPos;

				return;
			}
		}
	}

	IEnumerator createPool(){
		
		m_PSPool = new GameObject[m_MaxItems];
		
		for(int i =0; i<m_MaxItems; i++){
			
			m_PSPool[i] = (GameObject) Instantiate(m_PFB_PS);
			m_PSPool[i].SetActive(false);
			m_PSPool[i].transform.SetParent(transform);
			yield return null;
			
		}
		
	}
}
