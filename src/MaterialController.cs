using UnityEngine;

public class MaterialController : MonoBehaviour {
	public int m_dir = 1;
	// Update is called once per frame
	void Update () {
		// Scrolls the texture horizontally by one unit per second in the direction of m_dir.
		renderer.material.mainTextureOffset = new Vector2(renderer.material.mainTextureOffset.x + Time.deltaTime*m_dir, renderer.material.mainTextureOffset.y);
	}
}
