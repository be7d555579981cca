// Stand-in for the Unity engine API: UnityEngine.EventSystems (EventSystem, event data, pointer handler interfaces, ExecuteEvents).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface ISubmitHandler : IEventSystemHandler
	{
		void OnSubmit(BaseEventData eventData);
	}

	public class BaseEventData
	{
		readonly EventSystem eventSystem;

		public bool used { get; private set; }

		public BaseEventData(EventSystem eventSystem)
		{
			this.eventSystem = eventSystem;
		}

		public void Use()
		{
			used = true;
		}

		public GameObject selectedObject
		{
			get { return eventSystem != null ? eventSystem.currentSelectedGameObject : null; }
			set { eventSystem?.SetSelectedGameObject(value); }
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left,
			Right,
			Middle
		}

		public Vector2 position, delta, pressPosition;
		public int pointerId, clickCount;
		public InputButton button;
		public GameObject pointerPress, pointerEnter;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		GameObject selected;

		public GameObject firstSelectedGameObject;
		public bool sendNavigationEvents = true;

		static EventSystem()
		{
			Engine.OnReset += () => systems.Clear();
		}

		public static EventSystem current
		{
			get { return systems.Count > 0 ? systems[0] : null; }
			// Unity only moves an already registered system to the front and logs an error for an
			// unknown one; this stub inserts any non-null system, even one that is not enabled.
			set
			{
				systems.Remove(value);
				if (value != null)
					systems.Insert(0, value);
			}
		}

		public GameObject currentSelectedGameObject
		{
			get { return selected; }
		}

		/// <summary>
		/// Only stores the object: unlike Unity, no deselect or select events are sent, and the
		/// overload below ignores its pointer data.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected)
		{
			this.selected = selected;
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			this.selected = selected;
		}

		protected internal override void OnEngineEnable()
		{
			if (!systems.Contains(this))
				systems.Add(this);
			if (selected == null)
				selected = firstSelectedGameObject;
		}

		protected internal override void OnEngineDisable()
		{
			systems.Remove(this);
		}
	}

	public abstract class BaseInputModule : UIBehaviour
	{
	}

	/// <summary>
	/// Unlike Unity's, this module reads no input and sends no pointer or submit events by itself.
	/// </summary>
	public class StandaloneInputModule : BaseInputModule
	{
		public bool forceModuleActive;
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
		public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
		public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, e) => h.OnPointerEnter((PointerEventData)e);
		public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, e) => h.OnPointerExit((PointerEventData)e);
		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
		public static readonly EventFunction<ISubmitHandler> submitHandler = (h, e) => h.OnSubmit(e);

		static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
		{
			List<T> r = new List<T>();
			if (target != null && target.activeInHierarchy)
				foreach (Component c in target.GetComponents<Component>())
					if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
						r.Add(h);
			return r;
		}

		// As in Unity, an exception in a handler is logged and the other handlers still run.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
			foreach (T h in handlers)
			{
				try
				{
					functor(h, eventData);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Count > 0;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
		{
			return Handlers<T>(go).Count > 0;
		}

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
				if (CanHandleEvent<T>(t.gameObject))
					return t.gameObject;
			return null;
		}

		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			GameObject go = GetEventHandler<T>(root);
			if (go != null)
				Execute(go, eventData, callbackFunction);
			return go;
		}
	}
}
