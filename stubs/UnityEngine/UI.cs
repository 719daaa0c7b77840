// Part of the plain Unity engine stand-in (see Engine.cs): the UI, events and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> calls = new List<Action>();

		public void AddListener(Action call) { calls.Add(call); }
		public void Invoke() { calls.ForEach(c => c()); }
	}

	public class UnityEvent<T>
	{
		readonly List<Action<T>> calls = new List<Action<T>>();

		public void AddListener(Action<T> call) { calls.Add(call); }
		public void Invoke(T arg) { calls.ForEach(c => c(arg)); }
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class InputField : Behaviour
	{
		public string text = "";
		public Component placeholder;
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerClick }

	public class BaseEventData { }

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		/// <summary>What the event system does when the pointer clicks this object.</summary>
		public void OnPointerClick()
		{
			triggers.FindAll(e => e.eventID == EventTriggerType.PointerClick).ForEach(e => e.callback.Invoke(new BaseEventData()));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The host's builder of each scene, which makes its objects as the editor's scene file did.</summary>
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		public static string activeScene;
		static string requested;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(string sceneName) { requested = sceneName; }

		internal static void EndFrame()
		{
			if (requested == null)
				return;
			activeScene = requested;
			requested = null;
			World.LoadScene(builders[activeScene]);
		}
	}
}
