// Stand-in for the Unity engine: the UI components.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = string.Empty;
	}

	public class Image : Behaviour {
	}

	public class Button : Behaviour {
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// The listeners that the scene wires to the button.
		/// </summary>
		public class ButtonClickedEvent {
			private List<Action> m_listeners = new List<Action>();

			public void AddListener(Action call){
				m_listeners.Add(call);
			}

			public void Invoke(){
				foreach(Action call in m_listeners){
					call();
				}
			}
		}
	}
}
