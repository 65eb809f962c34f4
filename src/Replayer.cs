/*
 * Records the player's position and rotation every half second. On StartReplay it plays them back
 * in reverse with music and a faster camera, and it reloads the level once the first frame is
 * reached. DoReplay restarts itself every frame and does whichever of saving or playing is
 * switched on. During playback, Update moves the player a fifth of the way to the current frame's
 * position, pinned to x 0 and y -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Replayer : MonoBehaviour {

	private List<Vector3> m_locations;
	private List<Quaternion> m_rotations;
	[SerializeField]
	private PlayerController m_player;
	[SerializeField]
	private GameController m_gc;
	[SerializeField]
	private CameraController m_cc;

	public bool m_save, m_play;
	private int m_currentFrame;
	private Vector3 m_currentTargetPos = Vector3.zero;
	[SerializeField]
	private AudioSource m_as;
	private bool m_dead;

	void Start(){
		m_locations = new List<Vector3>();
		m_rotations = new List<Quaternion>();
		StartCoroutine("DoReplay");
		StartSaving();
	}


	public void StartSaving(){
		m_save = true;
		m_play = false;
	}

	public void StartReplay(){
		audio.Stop();
		m_as.Play();
		m_gc.HideTimer();
		m_cc.ReplaySpeed();
		// Playback starts at the newest recording and counts down to index 0.
		m_currentFrame = m_locations.Count-1;
		m_currentTargetPos = m_locations[m_currentFrame];
		m_play = true;
		m_save = false;
		Debug.Log("Replay start");
	}

	void Update () {
		if(m_play){
            m_player.transform.position += (m_currentTargetPos - m_player.transform.position) / 5;
			m_player.transform.position = new Vector3(0, -1, m_player.transform.position.z);
		}
	}

	IEnumerator DoReplay(){
		if(m_save){
			yield return new WaitForSeconds(0.5f);
			m_locations.Add(m_player.transform.position);
			m_rotations.Add(m_player.transform.rotation);
		}

		if(m_play){
			yield return new WaitForSeconds(0.05f);
			if(m_currentFrame > 0){
				m_currentFrame --;
				m_currentTargetPos = m_locations[m_currentFrame];
				m_player.transform.rotation = m_rotations[m_currentFrame];
			}else{
				m_currentFrame = 0;
				m_gc.ResetGame();
			}

		}

		yield return 0;
		StartCoroutine("DoReplay");
	}

}
