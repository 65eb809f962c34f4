/*
 * Drives branching conversations in which each DialogPerson holds numbered DialogData lines.
 * StartDialog locks player movement and shows the UI, DoDialog renders the current line,
 * ButtonChoise or WaitChange picks the next line from m_choisesToID, and EndDialog restores
 * movement and hides the UI. A target ID at or past the person's dialog count ends the
 * conversation. Target 999 also raises the dialog progression, and 1000 also triggers the
 * explosion. Choices leading to mission dialogs stay hidden until progression is high enough.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class DialogPerson {
	
	public string m_name;
	/// <summary>
	/// Minimum GameController.DialogProgression before choices that lead into m_missionDialogs are
	/// offered.
	/// </summary>
	public int m_progressionNeeded;
	/// <summary>
	/// Sent to IncreaseDialogProgression when a line ends with target 999.
	/// </summary>
	public int m_progressionNumber;
	public DialogData[] m_myDialogs;
	public int[] m_missionDialogs;

	private DialogPerson(){
	}
}

[System.Serializable]
public class DialogData {

	public int m_dialogID;
	public string m_dialogText;
	public string[] m_choises;
	/// <summary>
	/// Parallel to m_choises, each entry is the dialog index that choice leads to. For a line
	/// without choices, element 0 is the automatic next line.
	/// </summary>
	public int[] m_choisesToID;
	/// <summary>
	/// Only m_doChoises has an initializer, so both talk flags start false. If both are set, the
	/// NPC name wins.
	/// </summary>
	public bool m_playerTalk, m_NPCTalk, m_doChoises = true;
	public float m_waitTime = 3;

	private DialogData(){
	}
	
}

public class DialogController : MonoBehaviour {


	private int m_currentPerson;
	[SerializeField]
	private Button[] m_myButtons;
	[SerializeField]
	private Text[] m_myButtonTexts;
	[SerializeField]
	private Text m_dialog;
	[SerializeField]
	private Text m_dialogName;
	[SerializeField]
	private GameObject m_bg;
	[SerializeField]
	private PlayerController m_player;

	[SerializeField]
	private DialogPerson[] m_myPersons;
	private int m_currentDialog;


	[SerializeField]
	private Vector3 m_npcCamera;
	/// <summary>
	/// Blocks a second StartDialog until EndDialog runs.
	/// </summary>
	private bool m_canDialog = true;

	public static int m_score = 0;

	[SerializeField]
	private GameController m_gc;

	/// <summary>
	/// temp_id is the button's index into the current line's m_choisesToID.
	/// </summary>
	public void ButtonChoise(int temp_id){
		m_currentDialog = m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_choisesToID[temp_id];
		DoDialog();	
	}

	/// <summary>
	/// Auto-advance for dialogs without choices, after the line's m_waitTime.
	/// </summary>
	IEnumerator WaitChange(float waitTime){
		yield return new WaitForSeconds(waitTime);
		if(m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_choisesToID[0] >= m_myPersons[m_currentPerson].m_myDialogs.Length){
			if(m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_choisesToID[0] == 999){
				m_gc.IncreaseDialogProgression(m_myPersons[m_currentPerson].m_progressionNumber);
			}
			if(m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_choisesToID[0] == 1000){
				m_gc.Explode();
			}
			EndDialog();
		}else{
			m_currentDialog = m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_choisesToID[0];
			DoDialog();
		}
	}

	public void StartDialog(int temp_person){
		if(m_canDialog){
			m_canDialog = false;
			m_player.canMove = false;
			m_currentPerson = temp_person;
			m_currentDialog = 0;
			m_dialog.gameObject.SetActive(true);
			m_dialogName.gameObject.SetActive(true);
			m_bg.SetActive(true);
			DoDialog();
		}
	}

	public void EndDialog(){
		m_canDialog = true;
		m_player.canMove = true;
		m_dialog.gameObject.SetActive(false);
		m_dialogName.gameObject.SetActive(false);
		m_bg.SetActive(false);
		for(int i = 0; i < m_myButtons.Length; i++){
			m_myButtons[i].gameObject.SetActive(false);
		}
	}

	public void DoDialog(){
		m_dialog.text = m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_dialogText;
		m_dialogName.text = string.Empty;
		if(m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_playerTalk){
			m_dialogName.text = "Boss";
		}
		if(m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_NPCTalk){
			m_dialogName.text = m_myPersons[m_currentPerson].m_name;
		}
		for(int i = 0; i < m_myButtons.Length; i++){
			m_myButtons[i].gameObject.SetActive(false);
		}
		if(m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_doChoises){
			int temp_num = m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_choises.Length;
			int temp_bad = -1;
			// Marks a choice as blocked when it leads to a mission dialog before progression is
			// high enough. Only the last such index is kept, so at most one button is hidden.
			for(int i = 0; i < m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_choisesToID.Length; i++){
				for(int j = 0; j < m_myPersons[m_currentPerson].m_missionDialogs.Length; j++){
					if(m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_choisesToID[i] == m_myPersons[m_currentPerson].m_missionDialogs[j] && GameController.DialogProgression < m_myPersons[m_currentPerson].m_progressionNeeded){
						temp_bad = i;
					}
				}
			}

			for(int i = 0; i < temp_num; i++){
				if(temp_bad != i){
					m_myButtons[i].gameObject.SetActive(true);
					m_myButtonTexts[i].text = m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_choises[i];	
				}
			}
		}else{
			for(int i = 0; i < m_myButtons.Length; i++){
				m_myButtons[i].gameObject.SetActive(false);
			}
			StartCoroutine("WaitChange", m_myPersons[m_currentPerson].m_myDialogs[m_currentDialog].m_waitTime);
		}
	}
}
