/*
 * Swings a door 90 degrees open while the player is within 3 units along z and back to its
 * starting rotation otherwise, polling every 0.1 s and easing each frame.
 */
using UnityEngine;
using System.Collections;

public class DoorController : MonoBehaviour {

	[SerializeField]
	private GameObject m_player;
	private Quaternion m_startRot;
	/// <summary>
	/// 0 before the first poll (no movement), 1 opening, 2 closing.
	/// </summary>
	private int m_mode;

	void Start () {
		m_startRot = transform.rotation;
		StartCoroutine("CheckForPlayer");
	}

	void Update () {
		if(m_mode == 1){
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(m_startRot.eulerAngles + new Vector3(0,-90,0)), Time.deltaTime*2);
		}
		if(m_mode == 2){
			transform.rotation = Quaternion.Slerp(transform.rotation, m_startRot, Time.deltaTime*2);
		}
	}

	IEnumerator CheckForPlayer () {
		if(transform.position.z - 3 < m_player.transform.position.z){
			if(transform.position.z + 3 > m_player.transform.position.z){

				m_mode = 1;
			}else{
				m_mode = 2;
			}
		}else{

			m_mode = 2;
		}

		yield return new WaitForSeconds(0.1f);
		StartCoroutine("CheckForPlayer");
	}
}
