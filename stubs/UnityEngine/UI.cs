// Stand-in for the Unity engine's UI, events and event-system parts (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems), written for this project: the members the game
// calls. A Toggle fires onValueChanged when isOn changes; a Button's onClick is what a click does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Listeners sit in lists, and Invoke calls a copy, so one added or removed mid-call counts
	/// from the next Invoke.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke(T0 arg)
		{
			foreach (UnityAction<T0> a in listeners.ToArray()) a(arg);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1;
		// Unity clamps the fill to [0, 1].
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class GraphicRaycaster : Behaviour { }

	public class Button : Behaviour
	{
		/// <summary>
		/// Unlike Unity's Button, which invokes onClick on pointer clicks, this stub handles no
		/// pointer events.
		/// </summary>
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Behaviour
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool isOnValue;

		public bool isOn
		{
			get => isOnValue;
			set
			{
				if (isOnValue == value) return;
				isOnValue = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
