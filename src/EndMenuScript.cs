using UnityEngine;
using UnityEngine.UI;

public class EndMenuScript : MonoBehaviour {

	public float timer;
	public GameObject canvas;
	
	// Update is called once per frame
	void Update () {
		// Shows the end canvas once the countdown reaches zero, clamping the timer there.
		timer -= Time.deltaTime;
		if(timer <= 0){
			timer = 0;
			canvas.SetActive(true);
		}
	
	}
}
