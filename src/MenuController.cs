/*
 * Button handlers that load a scene by name or quit the application.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

	public void LoadScene(string sceneName){
		Application.LoadLevel(sceneName);
	}

	public void QuitGame(){
		Application.Quit();
	}

}
