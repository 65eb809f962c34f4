/*
 * Per-room camera waypoints, their z area ranges and easing speed.
 */
using UnityEngine;

[System.Serializable]
public class Room {

	public Vector3[] m_positions;
	public Vector3[] m_rotations;
	public Vector2[] m_areas;
	public float m_cameraSpeed = 1;
}
