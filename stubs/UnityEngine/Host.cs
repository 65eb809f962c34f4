// Stand-in for the Unity engine: the host loop that runs the scenes' behaviours frame by frame.
// Not Unity API; the example and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine {

	public static class Host {
		/// <summary>
		/// The build's scene list: each name with the function that builds that scene.
		/// </summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static bool Quitted;

		internal static List<Object> s_objects = new List<Object>();
		internal static List<GameObject> s_dead = new List<GameObject>();
		internal static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		internal static string s_nextLevel;
		private static List<Routine> s_routines = new List<Routine>();
		private static HashSet<Tuple<Collider, Collider>> s_touching = new HashSet<Tuple<Collider, Collider>>();
		private static double s_time;
		private static int s_frame;

		internal class Routine {
			public MonoBehaviour m_owner;
			public IEnumerator m_steps;
			public double m_wakeTime;
			public int m_frame;
		}

		public static void Load(string name){
			s_objects.Clear();
			s_routines.Clear();
			s_touching.Clear();
			Scenes[name]();
		}

		/// <summary>
		/// Keeps the object and its children out of the scene, to be copied by Instantiate.
		/// </summary>
		public static void Prefab(GameObject prefab){
			foreach(GameObject gameObject in prefab.Hierarchy()){
				s_objects.Remove(gameObject);
			}
		}

		/// <summary>
		/// The scene's object of that name, active or not.
		/// </summary>
		public static GameObject Get(string name){
			return s_objects.OfType<GameObject>().FirstOrDefault(g => g.name == name);
		}

		public static void Hold(KeyCode key){
			s_held.Add(key);
		}

		public static void Release(KeyCode key){
			s_held.Remove(key);
		}

		/// <summary>
		/// Clicks the active button of that name, then runs the frame; false when there is none.
		/// </summary>
		public static bool Click(string name){
			GameObject button = s_objects.OfType<GameObject>().FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<Button>() != null);
			if(button == null){
				return false;
			}
			button.GetComponent<Button>().onClick.Invoke();
			Frame();
			return true;
		}

		public static void Run(float seconds){
			for(int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Quitted; i++){
				Frame();
			}
		}

		/// <summary>
		/// One frame: Awake for all new behaviours, then Start, FixedUpdate, triggers, Update and
		/// coroutines; then the destroyed objects leave and a level asked for is loaded.
		/// </summary>
		public static void Frame(){
			s_frame++;
			s_time += Time.deltaTime;
			MonoBehaviour[] behaviours = s_objects.OfType<GameObject>().SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToArray();
			foreach(MonoBehaviour behaviour in behaviours.Where(b => !b.m_awoken && b.gameObject.activeInHierarchy).ToArray()){
				behaviour.m_awoken = true;
				Call(behaviour, "Awake", null);
			}
			foreach(MonoBehaviour behaviour in behaviours.Where(b => b.m_awoken && !b.m_started && b.gameObject.activeInHierarchy).ToArray()){
				behaviour.m_started = true;
				Call(behaviour, "Start", null);
			}
			Send(behaviours, "FixedUpdate", null);
			Collider[] colliders = Object.FindObjectsOfType<Collider>();
			HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
			foreach(Collider a in colliders){
				foreach(Collider b in colliders.Where(c => c != a && a.Overlaps(c))){
					touching.Add(Tuple.Create(a, b));
					if((a.isTrigger || b.isTrigger) && !s_touching.Contains(Tuple.Create(a, b))){
						Send(a.gameObject.m_components.OfType<MonoBehaviour>().ToArray(), "OnTriggerEnter", b);
					}
				}
			}
			s_touching = touching;
			Send(behaviours, "Update", null);
			foreach(Routine routine in s_routines.ToArray()){
				if(!routine.m_owner.gameObject.activeInHierarchy){
					s_routines.Remove(routine);
				}else if(routine.m_frame < s_frame && routine.m_wakeTime <= s_time + 1e-4){
					s_routines.Remove(routine);
					Resume(routine);
				}
			}
			foreach(GameObject dead in s_dead.SelectMany(g => g.Hierarchy()).ToArray()){
				dead.m_destroyed = true;
				s_objects.Remove(dead);
			}
			s_dead.Clear();
			if(s_nextLevel != null){
				Load(s_nextLevel);
				s_nextLevel = null;
			}
		}

		/// <summary>
		/// Runs the coroutine to its next yield and keeps it waiting: a frame, or WaitForSeconds.
		/// </summary>
		internal static void Resume(Routine routine){
			try {
				if(!routine.m_steps.MoveNext()){
					return;
				}
			} catch(Exception e){
				Debug.Log(e);
				return;
			}
			WaitForSeconds wait = routine.m_steps.Current as WaitForSeconds;
			routine.m_wakeTime = s_time + (wait == null ? 0 : wait.m_seconds);
			routine.m_frame = s_frame;
			s_routines.Add(routine);
		}

		/// <summary>
		/// Calls a behaviour's method by name, with the value when it takes one parameter. Returns
		/// null when the behaviour has no such method.
		/// </summary>
		internal static object Call(MonoBehaviour behaviour, string name, object value){
			MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null){
				return null;
			}
			try {
				return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value }) ?? method;
			} catch(TargetInvocationException e){
				Debug.Log(e.InnerException);
				return method;
			}
		}

		private static void Send(MonoBehaviour[] behaviours, string name, object value){
			foreach(MonoBehaviour behaviour in behaviours){
				if(behaviour.gameObject.activeInHierarchy){
					Call(behaviour, name, value);
				}
			}
		}
	}
}
