/*
 * Runs the match: it starts the intro cinematic, counts a minutes-and-seconds countdown into a UI
 * text, and triggers one explosion when the countdown ends. Dialog progression is a static counter
 * raised once per ID, with IDs from 0 to 14. Five steps enable the dialog bomb and rotate an
 * object, and six load the victory scene. Escape returns to the start scene, and ResetGame reloads
 * m_startLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	[SerializeField]
	private CinematicController m_cc;
	[SerializeField]
	private CameraController m_camera;
	[SerializeField]
	private float m_timerSeconds;
	[SerializeField]
	private int m_timerMinutes;


	[SerializeField]
	private GameObject m_explosion;

	private string m_timerTime;
	public bool timerTimeEnd;
	private bool m_exploded;
	[SerializeField]
	private Text m_timer;
	[SerializeField]
	private string m_startLevel = "Scene";
	private string m_lastCinematic = string.Empty;
	[SerializeField]
	private GameObject m_dialogBomb;
	[SerializeField]
	private GameObject m_objectToRotate;
	/// <summary>
	/// DialogController reads this static field without a reference. StartGame resets it to 0
	/// because static fields keep their value across scene loads.
	/// </summary>
	public static int DialogProgression;
	public int[] ids;
	public bool[] idsUsed;
	public List<GameObject> setPickUpItems;
	public static List<GameObject> pickUpItems;

	/// <summary>
	/// A repeated id does not count twice, because idsUsed marks each id once it is used.
	/// </summary>
	public void IncreaseDialogProgression(int id){
		Debug.Log("id" + id);
		for(int i = 0; i < ids.Length; i++){
			Debug.Log("ids" + ids[i]);
			if(ids[i] == id){
				if(!idsUsed[i]){
					DialogProgression ++;
					idsUsed[i] = true;
					Debug.Log("erkki on homo");
					if(DialogProgression >= 5){
						m_objectToRotate.transform.Rotate(new Vector3(0,0,110));
						m_dialogBomb.SetActive(true);
					}
	                if(DialogProgression == 6){
	                    Application.LoadLevel("EbinVictory");
	                }
				}
			}
		}
		Debug.Log(string.Empty + DialogProgression);
	}

	/// <summary>
	/// Activates the item at index id in the shared static list; ids outside the list do nothing.
	/// </summary>
	private static void ShowPickUpItem(int id){
		for(int i = 0; i < pickUpItems.Count; i++){
			if(i == id){
				pickUpItems[i].SetActive(true);
			}
		}
	}

	void Start () {
		StartGame();
		ids = new int[15];
		idsUsed = new bool[15];
		for(int i = 0; i < ids.Length; i++){
			ids[i] = i;
			idsUsed[i] = false;
		}
	}

	public void HideTimer(){
		m_timer.gameObject.SetActive(false);
	}

	public void StartGame(){
		DialogProgression = 0;
		ids = new int[15];
		idsUsed = new bool[15];
		for(int i = 0; i < ids.Length; i++){
			ids[i] = i;
			idsUsed[i] = false;
		}
		pickUpItems = setPickUpItems;
		m_camera.m_doMovement = false;
		m_lastCinematic = "Start";
		m_cc.PlayCinematic(m_lastCinematic);
	}

	void Update () {
		if(Input.GetKey(KeyCode.Escape)){
			Application.LoadLevel("StartScene");
		}
		Timer();
		// m_exploded stops the timeout from spawning more than one explosion.
		if(timerTimeEnd && !m_exploded){
			m_exploded = true;
			Explode();
		}
	}

	public void ReturnFromCinematic(){
		if(m_lastCinematic == "Start"){
			m_camera.m_doMovement = true;
		}
	}	

	public void Explode(){
		Instantiate(m_explosion, m_camera.transform.position + m_camera.transform.forward*8, Quaternion.identity);
	}

	public void ResetGame(){
		Application.LoadLevel(m_startLevel);
	}

	private void Timer(){
		// When the seconds run out a minute is borrowed; going below zero minutes ends the timer,
		// which then stays at 00:00.00.
		if(m_timerSeconds <= 0){
			// For example, at 01:00.00 the next frame shows 00:60.00 and counts down from there.
			m_timerMinutes--;
			m_timerSeconds = 60;
            
			if(m_timerMinutes < 0){
				m_timerMinutes = 0;
				m_timerSeconds = 0;
				timerTimeEnd = true;
				
			}
		}
			
		if(!timerTimeEnd){
			m_timerSeconds -= Time.deltaTime;
		}

		// Formats as two-digit minutes and seconds with hundredths, such as 02:07.35.
		m_timerTime = m_timerMinutes.ToString("00") + ":" + m_timerSeconds.ToString("00.00");

		m_timer.text = m_timerTime;

	}
}
