/*
 * Grows an explosion's scale and light ranges, then shrinks it and destroys it. Passing full size
 * restores camera movement and starts the replay.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour {

	[SerializeField]
	private GameObject m_puff;

	[SerializeField]
	private Light[] m_lights;

	[SerializeField]
	private float m_speed = 0.1f;
	private float m_scale = 0.2f;
	private Replayer m_rep;
	private CameraController m_cam;

	private bool m_dir;

	void Start () {
		m_dir = true;
		m_rep = GameObject.FindGameObjectWithTag("GameController").GetComponent<Replayer>();
		m_cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
		m_cam.m_doMovement = false;
	}

	void Update () {
		gameObject.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
		m_lights[0].range = 50*m_scale;
		m_lights[1].range = 10*m_scale;
		if(m_scale > 1){
			m_dir = false;
			m_cam.m_doMovement = true;
			m_rep.StartReplay();
            Debug.Log("jaa");
		}
		if(m_scale < 0.2f){
			Destroy(gameObject);
		}

		if(m_dir){
			// Growth slows with the cube of the scale: at 0.2 the step is 125 times m_speed per
			// second, and at 1 it is m_speed.
			m_scale += Time.deltaTime * m_speed/m_scale/m_scale/m_scale;	
		}else{
			m_scale -= Time.deltaTime * m_speed/m_scale/m_scale/m_scale;
		}
	}
}
