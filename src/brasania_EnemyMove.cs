/*
 * Moves a pooled enemy toward m_TargetPos each frame while it faces a point on the z axis, and
 * hands it back to the spawner on arrival or on contact with the player. Arrival returns it with
 * no kill; a trigger or collision with an object tagged Player counts as a kill.
 */
using UnityEngine;

public class brasania_EnemyMove : MonoBehaviour {

	public Vector3 m_TargetPos;
	
	public float m_MoveSpeed = 1f;
	public float m_RotSpeed = 1f;

	public Vector3 m_TargetRot = Vector3.up;

	private Transform m_Transform;

	void Awake(){
		m_Transform = transform;
	}

	void	Start () {
	
	}
	
	void Update () {
	
		if(m_Transform == null) return;

		moveTowardsTarget();
		rotateTowardsTarget();
	}

	void moveTowardsTarget(){
		
		float tDist = Vector3.Distance(m_Transform.position, m_TargetPos);
		
		// Movement stops within 2 units of the target; at m_MoveSpeed 1 and a 0.02 second frame,
		// each step covers 0.02 units.
		if(tDist>2f){
			
			m_Transform.position = Vector3.MoveTowards(m_Transform.position, m_TargetPos, m_MoveSpeed * Time.deltaTime);
		
		}else{
			brasania_EnemySpawner.Instance.DisableEnemy(gameObject, false);
		}

	}

	void rotateTowardsTarget(){

		Vector3 tTg = new Vector3(0, 0, m_TargetPos.z);

		m_Transform.LookAt(tTg);
		
	}

	void OnTriggerEnter(Collider _other){
		
		Debug.Log("Zombie Trigger "+_other.name);
		
		if(_other.tag.Equals("Player")){
			brasania_EnemySpawner.Instance.DisableEnemy(gameObject, true);
		}
	}

	void OnCollisionEnter(Collision collision){

		Debug.Log("Zombie Col");

		if(collision.gameObject.tag.Equals("Player")){
			brasania_EnemySpawner.Instance.DisableEnemy(gameObject, true);
		}
	}
}
