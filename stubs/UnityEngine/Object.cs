// Stand-in for the Unity engine: objects, components and the scene hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool m_destroyed;

		public static implicit operator bool(Object obj){
			return obj != null && !obj.m_destroyed;
		}

		/// <summary>
		/// Copies a GameObject with its children and components; references into the copied
		/// hierarchy are pointed at the copies.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			// Unity also copies a component passed as the original, together with its object; this
			// stub casts to GameObject, so any other Object throws InvalidCastException.
			GameObject source = (GameObject)original;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = source.Copy(copies);
			foreach(Component component in copies.Values.OfType<Component>()){
				for(Type type = component.GetType(); type != typeof(Object); type = type.BaseType){
					foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
						object value = field.GetValue(component);
						if(value is Object && copies.ContainsKey((Object)value)){
							field.SetValue(component, copies[(Object)value]);
						}else if(value is Object[]){
							Object[] array = (Object[])((Object[])value).Clone();
							for(int i = 0; i < array.Length; i++){
								if(array[i] != null && copies.ContainsKey(array[i])){
									array[i] = copies[array[i]];
								}
							}
							field.SetValue(component, array);
						}
					}
				}
			}
			copy.name = source.name + "(Clone)";
			Vector3 shift = position - source.transform.position;
			foreach(GameObject moved in copies.Values.OfType<GameObject>()){
				moved.transform.position += shift;
			}
			// Only the root gets the rotation here; children keep their old rotations and world
			// positions, whereas Unity turns the whole hierarchy with its root.
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// The object leaves the scene at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj){
			// Unity's Destroy also removes a single component; this stub casts to GameObject, so
			// passing a component throws InvalidCastException.
			Host.s_dead.Add((GameObject)obj);
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach(Object obj in Host.s_objects){
				GameObject gameObject = obj as GameObject;
				if(obj is T && (gameObject == null || gameObject.activeInHierarchy)){
					found.Add((T)obj);
				}else if(gameObject != null && gameObject.activeInHierarchy){
					found.AddRange(gameObject.m_components.OfType<T>());
				}
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> m_components = new List<Component>();
		private bool m_active = true;

		public GameObject(string name){
			this.name = name;
			AddComponent<Transform>();
			Host.s_objects.Add(this);
		}

		private GameObject(){
			Host.s_objects.Add(this);
		}

		public Transform transform {
			get { return (Transform)m_components[0]; }
		}

		public bool activeSelf {
			get { return m_active; }
		}

		public bool activeInHierarchy {
			get { return m_active && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Unity calls OnEnable or OnDisable on the object's behaviours here; this stub only stores
		/// the flag.
		/// </summary>
		public void SetActive(bool value){
			m_active = value;
		}

		public T GetComponent<T>() where T : Component {
			return m_components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Unity calls Awake at once when a component is added to an active object; this stub waits
		/// for the next Host.Frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			m_components.Add(component);
			return component;
		}

		/// <summary>
		/// Calls the method on every behaviour of the object, with the value when it takes one.
		/// </summary>
		public void SendMessage(string methodName, object value){
			bool received = false;
			foreach(MonoBehaviour behaviour in m_components.OfType<MonoBehaviour>().ToArray()){
				received |= Host.Call(behaviour, methodName, value) != null;
			}
			if(!received){
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject FindGameObjectWithTag(string tag){
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// A tag that isn't defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag){
			return FindObjectsOfType<GameObject>().Where(g => g.tag == tag).ToArray();
		}

		internal IEnumerable<GameObject> Hierarchy(){
			return new[] { this }.Concat(transform.m_children.SelectMany(child => child.gameObject.Hierarchy()));
		}

		internal GameObject Copy(Dictionary<Object, Object> copies){
			GameObject copy = new GameObject();
			copies[this] = copy;
			copy.name = name;
			copy.tag = tag;
			copy.m_active = m_active;
			foreach(Component component in m_components){
				Component clone = (Component)component.MemberwiseCopy();
				clone.gameObject = copy;
				copy.m_components.Add(clone);
				copies[component] = clone;
			}
			copy.transform.m_children = new List<Transform>();
			copy.transform.m_parent = null;
			foreach(Transform child in transform.m_children){
				child.gameObject.Copy(copies).transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal virtual object MemberwiseCopy(){
			return MemberwiseClone();
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool m_awoken, m_started;

		internal override object MemberwiseCopy(){
			MonoBehaviour copy = (MonoBehaviour)MemberwiseClone();
			copy.m_awoken = false;
			copy.m_started = false;
			return copy;
		}

		public void StartCoroutine(string methodName){
			StartCoroutine(methodName, null);
		}

		/// <summary>
		/// Calls the method by name and runs it at once to its first yield.
		/// </summary>
		public void StartCoroutine(string methodName, object value){
			System.Collections.IEnumerator steps = Host.Call(this, methodName, value) as System.Collections.IEnumerator;
			if(steps != null){
				Host.Resume(new Host.Routine { m_owner = this, m_steps = steps });
			}
		}
	}

	public class Transform : Component {
		/// <summary>
		/// Positions are stored in world space, so moving a parent leaves its children where they
		/// are, unlike Unity, where children move with their parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Transform parent {
			get { return m_parent; }
			set {
				if(m_parent != null){
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if(value != null){
					value.m_children.Add(this);
				}
			}
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward {
			get { return rotation * new Vector3(0, 0, 1); }
		}

		public void Translate(float x, float y, float z){
			position += rotation * new Vector3(x, y, z);
		}

		public void Rotate(Vector3 eulers){
			rotation = rotation * Quaternion.Euler(eulers);
		}

		/// <summary>
		/// Turns forward toward the target, keeping up toward world up.
		/// </summary>
		public void LookAt(Transform target){
			Vector3 direction = target.position - position;
			float length = Vector3.Distance(target.position, position);
			if(length > 0){
				rotation = Quaternion.Euler(new Vector3(Quaternion.Degrees(Math.Asin(-direction.y / length)), Quaternion.Degrees(Math.Atan2(direction.x, direction.z)), 0));
			}
		}
	}
}
