/*
 * Scales each particle system's emission with boat speed: a speed of 15, m_MaxVol 30 and m_PSMax
 * 40 give a rate of 20.
 */
using UnityEngine;

public class brasania_PowerBoat : MonoBehaviour {

	public brasania_BoatController m_BoatController;

	public AudioSource m_Source;

	public ParticleSystem[] m_PSystems;
	
	public float[] m_PSMax;

	public float m_MaxVol = 30f;


	void Update(){
	
		for(int i = 0; i<m_PSystems.Length; i++){
			
			m_PSystems[i].emissionRate = m_BoatController.FORWARDSPEED/m_MaxVol*m_PSMax[i];
		}

		
	}

}
