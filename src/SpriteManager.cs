/*
 * On awake, finds the camera when exactly one exists, adds the scene's sprites to gameSprites, and
 * turns each entry that has a transform toward the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteManager : MonoBehaviour {

	public Transform mainCamera;

	[System.Serializable]
	public class GameSprite{
		public Sprite sprite;
		public Transform spriteTransform;
	}

	public List<GameSprite> gameSprites;

	void Awake () {
		SetUpCamera();
		SetUpSpriteList();
		AllLookCamera();
	}

	void SetUpCamera(){
		// If no camera is assigned and the scene has zero or several, mainCamera stays null and
		// AllLookCamera does nothing.
		if(mainCamera == null){
			Camera[] tempCam = FindObjectsOfType<Camera>();
			if(tempCam.Length == 0){
				Debug.Log("There is no cameras in scene");
			}else if(tempCam.Length == 1){
				mainCamera = tempCam[0].transform;
			}else{
				Debug.Log("More than one camera in scene specify main camera from inspector");
			}
		}
	}

	void SetUpSpriteList(){
		// Entries added here get only a sprite and no transform, so AllLookCamera skips them; only
		// transforms set in the inspector get rotated.
		Sprite[] tempSprite = FindObjectsOfType<Sprite>();
		if(tempSprite.Length > 0){
			foreach(Sprite tempS in tempSprite){
				GameSprite tempGS = new GameSprite();
				tempGS.sprite = tempS;
				gameSprites.Add(tempGS);
			}
		}else{
			Debug.Log("Cant find any sprites");
		}
	}

	public void AllLookCamera(){
		if(mainCamera == null){
			return;
		}
		foreach(GameSprite tempGS in gameSprites){
			if(tempGS != null && tempGS.spriteTransform != null){
				tempGS.spriteTransform.LookAt(mainCamera);
			}
		}
	}
}
