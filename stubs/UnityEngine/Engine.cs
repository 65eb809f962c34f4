// Stand-in for the Unity engine: time, input, logging, levels and the plain components.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode { W, S, Q, E, Escape }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	public static class Time {
		public const float deltaTime = 0.02f;
	}

	public static class Input {
		public static bool GetKey(KeyCode key){
			return Host.s_held.Contains(key);
		}
	}

	public static class Debug {
		public static void Log(object message){
			Console.WriteLine(message);
		}
	}

	public static class Application {
		/// <summary>
		/// The level replaces the scene at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name){
			if(Host.Scenes.ContainsKey(name)){
				Host.s_nextLevel = name;
			}else{
				Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			}
		}

		public static void Quit(){
			Host.Quitted = true;
		}
	}

	public class WaitForSeconds {
		internal float m_seconds;

		public WaitForSeconds(float seconds){
			m_seconds = seconds;
		}
	}

	public class Camera : Behaviour {
	}

	public class Light : Behaviour {
		public float range = 10;
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;

		public void Play(){
			isPlaying = true;
		}

		public void Stop(){
			isPlaying = false;
		}
	}

	public class Animator : Behaviour {
		private Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value){
			m_bools[name] = value;
		}

		public bool GetBool(string name){
			return m_bools.ContainsKey(name) && m_bools[name];
		}
	}

	public class Animation : Behaviour {
	}

	public class Material {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	/// <summary>
	/// An image asset: an Object of the scene, not a component.
	/// </summary>
	public class Sprite : Object {
		public Sprite(){
			Host.s_objects.Add(this);
		}
	}

	/// <summary>
	/// A box around the object's position, center offset and size set by the scene.
	/// </summary>
	public class Collider : Component {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;

		internal bool Overlaps(Collider other){
			Vector3 gap = transform.position + center - other.transform.position - other.center;
			return Math.Abs(gap.x) * 2 < size.x + other.size.x && Math.Abs(gap.y) * 2 < size.y + other.size.y && Math.Abs(gap.z) * 2 < size.z + other.size.z;
		}
	}
}
