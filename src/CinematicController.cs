/*
 * Plays an intro by stopping the camera's path following, snapping the camera to the first stored
 * location and rotation, then after 14 seconds hiding the intro object and notifying the
 * GameController.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CinematicController : MonoBehaviour {
	[SerializeField]
	private Animation m_anim;

	[SerializeField]
	private GameController m_gc;

	[SerializeField]
	private CameraController m_cc;

	[SerializeField]
	private Vector3[] m_cameraLocations;

	[SerializeField]
	private Vector3[] m_cameraRotations;

	[SerializeField]
	private Image[] m_images;

	[SerializeField]
	private GameObject m_intro;

	void Start () {
	
	}

	void Update () {
	
	}

	public void PlayCinematic(string m_cinematic){
		StartCoroutine("DoCinematic", m_cinematic);
	}

	IEnumerator DoCinematic(string m_cinematic){
		Debug.Log("Cine");
		m_cc.m_doMovement = false;
		m_cc.transform.position = m_cameraLocations[0];
		m_cc.transform.rotation = Quaternion.Euler(m_cameraRotations[0]);
		yield return new WaitForSeconds(14);
		m_intro.SetActive(false);
		// The GameController turns camera movement back on only when its last cinematic was the
		// start one.
		m_gc.ReturnFromCinematic();
	}

}
