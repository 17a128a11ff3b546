/*
 * Keeps an energy value, capped at m_MaxValue, that refills by one every m_RegenInterval seconds.
 * Both the value and the next refill deadline, a Unix timestamp, are stored in PlayerPrefs so
 * refills continue across sessions. Start loads both and checks once a second; spending from a
 * full bar starts the clock, and the bar images show the fraction left.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class brasania_TimerSystem : MonoBehaviour {
	
	private static brasania_TimerSystem m_Instance;

	public int m_NextRegen = 0;
	public Image[] m_Bars;

	public bool m_ClearPP = false;
	
	public int m_MaxValue = 5;
	
	public int m_CurrentValue = 5;

	public int m_RegenInterval = 1800;

	public string m_PP_CurrentKey = "brasania_mathbrain_energy";
	public string m_PP_NextKey = "brasania_mathbrain_energy_next";
	
	
	public static brasania_TimerSystem Instance
	{
		get
		{
			return m_Instance;
		}	
	}


	void Awake () {
		m_Instance = this;
	
		if(m_ClearPP){
			// Clears every PlayerPrefs key, not only this class's two.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}
	}
	
	void Start () {
		
		m_CurrentValue = PlayerPrefs.GetInt(m_PP_CurrentKey, m_MaxValue);
		m_NextRegen = PlayerPrefs.GetInt(m_PP_NextKey, 0);
		
		updateBars();
		InvokeRepeating("regen", 1f, 1f);
	}

	void updateBars(){

		float tFill = m_CurrentValue*1f/(m_MaxValue*1f);

		for(int i = 0; i< m_Bars.Length; i++){
			m_Bars[i].fillAmount = tFill; 
		}
	}

	void regen(){

		int tTime = getUnixTimestamp();

		if(m_CurrentValue<m_MaxValue && tTime >= m_NextRegen){

			// The deadline advances from its old value, not from now, so time spent offline pays
			// out one unit per tick. With a deadline of 1000, now at 5000 and an interval of 1800,
			// three ticks each add one as the deadline steps to 2800, 4600 and 6400.
			m_NextRegen += m_RegenInterval;
			PlayerPrefs.SetInt(m_PP_NextKey, m_NextRegen);
			AddToCurrent(1);
		}

		GetTimeRemaining();

	}

	public void GetTimeRemaining(){
		
		
		print(Mathf.Max(0, (m_NextRegen-getUnixTimestamp())) );
		
		
		
	}

	public void AddToCurrent( int _val){

		if(m_CurrentValue < m_MaxValue){
			m_CurrentValue = Mathf.Min(m_CurrentValue+_val, m_MaxValue);
			PlayerPrefs.SetInt(m_PP_CurrentKey, m_CurrentValue);
			PlayerPrefs.Save();
		}

		updateBars();
	}

	public void SubtractFromCurrent( int _val){
		
		if(m_CurrentValue == m_MaxValue){
			m_NextRegen = getUnixTimestamp()+m_RegenInterval;
		}

		PlayerPrefs.SetInt(m_PP_NextKey, m_NextRegen);
		m_CurrentValue-=_val;
		PlayerPrefs.SetInt(m_PP_CurrentKey, m_CurrentValue);
		PlayerPrefs.Save();
		
		updateBars();
	}
	
	int getUnixTimestamp (){
		return (int)System.Math.Truncate( (DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds);
	}
}
