/*
 * Moves the camera along a path keyed to the player's z position, blending between per-room
 * waypoints, and shows or hides tagged UI objects by distance. While m_doMovement is set,
 * MoveCamera finds the area of the current Room that holds the player's z each frame and eases
 * position and rotation toward the interpolated waypoint. Cinematics and explosions switch
 * m_doMovement off. ReplaySpeed makes the easing ten times faster and messages other components on
 * the same object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraController : MonoBehaviour {

	private Transform m_followTarget;
	public int m_currentPos, m_currentRot, m_currentArea, m_currentRoom;
	public List<Room> m_rooms = new List<Room>();
	private Transform m_myTransform;
	[SerializeField]
	private Transform m_player;
	public bool m_doMovement = true;
	[SerializeField]
	private GameObject[] m_gameUI;
    private float m_cameraSpeedMultiplier = 1;

	void Start () { 
        m_myTransform = transform;
		m_gameUI = GameObject.FindGameObjectsWithTag("GameUI");
		StartCoroutine("CheckForGameUI");
	}

	/// <summary>
	/// Polls every 0.2 s by restarting itself: tagged UI objects within 4 units of the camera are
	/// shown, and farther ones are hidden.
	/// </summary>
	IEnumerator CheckForGameUI () {
		for(int i = 0; i < m_gameUI.Length; i++){
			if(Vector3.Distance(m_myTransform.position, m_gameUI[i].transform.position) < 4){
				m_gameUI[i].SetActive(true);
			}else{
				m_gameUI[i].SetActive(false);
			}
		}
		yield return new WaitForSeconds(0.2f);
		StartCoroutine("CheckForGameUI");
	}

    public void ReplaySpeed()
    {
        m_cameraSpeedMultiplier = 10;
        gameObject.SendMessage("DoImage", 5);
        gameObject.SendMessage("DoBlur", 5);
    }

	void Update () {
		if(m_doMovement){
			MoveCamera();
		}
	}

	void MoveCamera () {
		float playerPos = GetPlayerPos();
		Vector3 moveTowards = Vector3.zero;
		Quaternion myRot = Quaternion.identity;
		
		// Areas are [x, y) ranges of z. When several areas match, the later one wins, and when
		// none match, m_currentPos keeps its old value.
		for(int i = 0; i < m_rooms[m_currentRoom].m_areas.Length; i++){
			if(playerPos >= m_rooms[m_currentRoom].m_areas[i].x && playerPos < m_rooms[m_currentRoom].m_areas[i].y){
				m_currentPos = i;
			}
		}

		if(playerPos == 0){
			playerPos += 0.01f;
		}

		// Linear interpolation between waypoint i and waypoint i+1: with area (10,20), z = 15
		// gives t = 0.5, halfway between the two positions.
		moveTowards = m_rooms[m_currentRoom].m_positions[m_currentPos] + (m_rooms[m_currentRoom].m_positions[m_currentPos+1] - m_rooms[m_currentRoom].m_positions[m_currentPos]) * ((playerPos - m_rooms[m_currentRoom].m_areas[m_currentPos].x) / (m_rooms[m_currentRoom].m_areas[m_currentPos].y - m_rooms[m_currentRoom].m_areas[m_currentPos].x));
		
		myRot.eulerAngles = m_rooms[m_currentRoom].m_rotations[m_currentPos] + (m_rooms[m_currentRoom].m_rotations[m_currentPos+1] - m_rooms[m_currentRoom].m_rotations[m_currentPos]) * ((playerPos - m_rooms[m_currentRoom].m_areas[m_currentPos].x) / (m_rooms[m_currentRoom].m_areas[m_currentPos].y - m_rooms[m_currentRoom].m_areas[m_currentPos].x));
		
		m_myTransform.position = Vector3.Lerp(m_myTransform.position, moveTowards, m_rooms[m_currentRoom].m_cameraSpeed * Time.deltaTime *m_cameraSpeedMultiplier);
		m_myTransform.rotation = Quaternion.Slerp(m_myTransform.rotation, myRot, m_rooms[m_currentRoom].m_cameraSpeed * Time.deltaTime * m_cameraSpeedMultiplier);
    }

	float GetPlayerPos () {
		float movingPos = 0;
		if(m_player){
			movingPos = m_player.position.z;
		}
		return movingPos;
	}
}
