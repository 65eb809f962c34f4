// Stand-in for the camera's image effects, which a renderer draws: it only keeps the strength that
// CameraController.ReplaySpeed sends it for the rewind.
using UnityEngine;

public class ImageEffects : MonoBehaviour {
	public int m_imageStrength, m_blurStrength;

	void DoImage(int strength){
		m_imageStrength = strength;
	}

	void DoBlur(int strength){
		m_blurStrength = strength;
	}
}
