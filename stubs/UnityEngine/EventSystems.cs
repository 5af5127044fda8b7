// Stand-in for the Unity engine (UnityEngine.EventSystems): event data, the pointer and select handler
// interfaces, EventSystem with its selection, EventTrigger, ExecuteEvents; and Pointer, the player's
// pointer that sends the events a click, a typed text or a dropdown choice makes. Written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// BaseEventData here holds only the event system. Unity's also has used and Use(),
	/// selectedObject and currentInputModule.
	/// </summary>
	public class BaseEventData
	{
		protected EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
	}

	/// <summary>
	/// RaycastResult here carries only the object and two positions. Unity's also has the raycaster
	/// module, distance, depth, sorting fields and the world normal.
	/// </summary>
	public struct RaycastResult
	{
		public GameObject gameObject;
		public Vector3 worldPosition;
		public Vector2 screenPosition;
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position, pressPosition;
		public InputButton button;
		public int clickCount;
		public float clickTime;
		public bool eligibleForClick;
		public GameObject pointerEnter, pointerPress, rawPointerPress, lastPress;
		public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
		public List<GameObject> hovered = new List<GameObject>();
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	/// <summary>
	/// These interfaces declare no method in this stub, unlike Unity's, which have OnDrag, OnDrop,
	/// OnScroll, OnSubmit and the rest. So drag, drop, scroll, submit and cancel events can never
	/// be sent here, and EventTrigger entries for them never fire.
	/// </summary>
	public interface IInitializePotentialDragHandler : IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { }
	public interface IDragHandler : IEventSystemHandler { }
	public interface IEndDragHandler : IEventSystemHandler { }
	public interface IDropHandler : IEventSystemHandler { }
	public interface IScrollHandler : IEventSystemHandler { }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { }
	public interface ICancelHandler : IEventSystemHandler { }

	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	/// <summary>
	/// BaseRaycaster declares nothing here, unlike Unity's, which finds the objects under the
	/// pointer through Raycast. The Pointer methods below are handed their target object directly.
	/// </summary>
	public abstract class BaseRaycaster : UIBehaviour { }

	/// <summary>
	/// EventSystem has no Update here, so it runs no input modules each frame as Unity's does.
	/// Events are sent only by the Pointer methods below.
	/// </summary>
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		[NoClone] GameObject selected;
		[NoClone] bool selecting;
		public GameObject firstSelectedGameObject;

		/// <summary>
		/// current has no setter here, unlike Unity's. The getter drops destroyed systems first,
		/// then gives the earliest one still registered.
		/// </summary>
		public static EventSystem current
		{
			get { systems.RemoveAll(s => s == null); return systems.Count > 0 ? systems[0] : null; }
		}

		protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
		protected virtual void OnDisable() { systems.Remove(this); }
		protected virtual void Start() { if (firstSelectedGameObject != null && selected == null) SetSelectedGameObject(firstSelectedGameObject); }

		public GameObject currentSelectedGameObject { get { return selected == null ? null : selected; } }
		public bool alreadySelecting { get { return selecting; } }

		public void SetSelectedGameObject(GameObject selection) { SetSelectedGameObject(selection, new BaseEventData(this)); }
		// The old selection gets OnDeselect, the new one OnSelect.
		public void SetSelectedGameObject(GameObject selection, BaseEventData pointer)
		{
			if (selecting) { Debug.LogError("Attempting to select " + selection + " while already selecting an object."); return; }
			if (selection == currentSelectedGameObject) return;
			selecting = true;
			try
			{
				GameObject old = currentSelectedGameObject;
				if (old != null) ExecuteEvents.Execute(old, pointer, ExecuteEvents.deselectHandler);
				selected = selection;
				if (selection != null) ExecuteEvents.Execute(selection, pointer, ExecuteEvents.selectHandler);
			}
			finally { selecting = false; }
		}
	}

	public enum EventTriggerType
	{
		PointerEnter = 0, PointerExit = 1, Drag = 2, Drop = 3, PointerDown = 4, PointerUp = 5, PointerClick = 6, Select = 7,
		UpdateSelected = 8, Scroll = 9, Move = 10, Deselect = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
		Submit = 15, Cancel = 16
	}

	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
		IPointerClickHandler, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler,
		IScrollHandler, ISelectHandler, IDeselectHandler, ISubmitHandler, ICancelHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		List<Entry> m_Delegates = new List<Entry>();
		/// <summary>
		/// triggers has no setter here, unlike Unity's, so entries can only be added to or removed
		/// from this list in place.
		/// </summary>
		public List<Entry> triggers { get { return m_Delegates; } }

		void Fire(EventTriggerType id, BaseEventData data)
		{
			foreach (Entry e in m_Delegates.ToArray())
				if (e.eventID == id && e.callback != null) e.callback.Invoke(data);
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { Fire(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Fire(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Fire(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Fire(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Fire(EventTriggerType.PointerClick, eventData); }
		public virtual void OnSelect(BaseEventData eventData) { Fire(EventTriggerType.Select, eventData); }
		public virtual void OnDeselect(BaseEventData eventData) { Fire(EventTriggerType.Deselect, eventData); }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			if (!(data is T t)) throw new ArgumentException("Invalid type: " + data.GetType() + " passed to event expecting " + typeof(T));
			return t;
		}

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
		public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
		public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

		// The components of the object that handle T and are active and enabled, as Unity sends to them.
		static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
		{
			var list = new List<T>();
			if (go == null || !go.activeInHierarchy) return list;
			foreach (Component c in go.components.ToArray())
				if (c is T h && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
			return list;
		}

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
			foreach (T h in handlers)
			{
				// A handler's exception goes to Player.Exception here instead of
				// Debug.LogException as in Unity. As in Unity, the remaining handlers still run.
				try { functor(h, eventData); }
				catch (Exception ex) { Player.Exception(ex); }
			}
			return handlers.Count > 0;
		}

		// From the root up its parents, the first object that handles T gets the event; returns it.
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			GameObject go = GetEventHandler<T>(root);
			if (go != null) Execute(go, eventData, callbackFunction);
			return go;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			if (root == null) return null;
			for (Transform t = root.transform; t != null; t = t.parent)
				if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
			return null;
		}
	}
}

namespace UnityEngine
{
	// The player's pointer: the events a press, a release and a click, a typed text or a dropdown choice send.
	public static class Pointer
	{
		static PointerEventData press;
		static readonly List<GameObject> entered = new List<GameObject>();

		static PointerEventData NewData(GameObject go)
		{
			Vector2 pos = Input.mousePosition;
			var data = new PointerEventData(EventSystem.current) { position = pos, pressPosition = pos, button = PointerEventData.InputButton.Left };
			data.pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = pos, worldPosition = pos };
			return data;
		}

		// Exit for the objects the pointer left, enter for each object from go up that it was not over yet.
		static void Hover(GameObject go, PointerEventData data)
		{
			var chain = new List<GameObject>();
			for (Transform t = go.transform; t != null; t = t.parent) chain.Add(t.gameObject);
			foreach (GameObject old in entered.ToArray())
				if (old != null && !chain.Contains(old)) ExecuteEvents.Execute(old, data, ExecuteEvents.pointerExitHandler);
			entered.RemoveAll(o => o == null || !chain.Contains(o));
			foreach (GameObject g in chain)
				if (!entered.Contains(g)) { entered.Add(g); ExecuteEvents.Execute(g, data, ExecuteEvents.pointerEnterHandler); }
			data.pointerEnter = go;
			data.hovered = entered.ToList();
		}

		// The pointer moved: each object it was over whose rect no longer holds it gets its exit.
		public static void Moved()
		{
			foreach (GameObject go in entered.ToArray())
			{
				if (go != null && go.transform is RectTransform rt && RectTransformUtility.RectangleContainsScreenPoint(rt, Input.mousePosition)) continue;
				entered.Remove(go);
				if (go != null) ExecuteEvents.Execute(go, NewData(go), ExecuteEvents.pointerExitHandler);
			}
		}

		public static void Down(GameObject go)
		{
			PointerEventData data = NewData(go);
			Hover(go, data);
			EventSystem es = EventSystem.current;
			// Pressing outside the selected object deselects it; a Selectable selects itself on its pointer-down.
			if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject)
				es.SetSelectedGameObject(null, data);
			data.eligibleForClick = true;
			data.pointerPressRaycast = data.pointerCurrentRaycast;
			GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
			if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
			data.pointerPress = pressed;
			data.rawPointerPress = go;
			data.clickTime = Time.time;
			press = data;
		}

		public static void UpAndClick(GameObject go)
		{
			PointerEventData data = press != null && press.rawPointerPress == go ? press : NewData(go);
			press = null;
			data.position = Input.mousePosition;
			data.pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = data.position, worldPosition = data.position };
			ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
			GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
			if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
			{
				data.clickCount = 1;
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
			}
			data.eligibleForClick = false;
			data.lastPress = data.pointerPress;
			data.pointerPress = null;
			data.rawPointerPress = null;
		}

		// Sets the text of the input field on go (or above it), then ends the edit, as a user's typing and leaving it.
		public static void Type(GameObject go, string text)
		{
			InputField field = go.GetComponentInParent<InputField>();
			if (field == null) throw new ArgumentException("no InputField at " + go.name);
			if (!field.IsActive() || !field.IsInteractable()) { Debug.LogWarning("InputField " + field.name + " does not take typing"); return; }
			EventSystem es = EventSystem.current;
			if (es != null) es.SetSelectedGameObject(field.gameObject, NewData(field.gameObject));
			field.ActivateInputField();
			field.text = text;
			if (es != null && es.currentSelectedGameObject == field.gameObject) es.SetSelectedGameObject(null, NewData(field.gameObject));
			else field.DeactivateInputField();
		}

		public static void Choose(GameObject go, int n)
		{
			Dropdown dropdown = go.GetComponentInParent<Dropdown>();
			if (dropdown == null) throw new ArgumentException("no Dropdown at " + go.name);
			if (!dropdown.IsActive() || !dropdown.IsInteractable()) { Debug.LogWarning("Dropdown " + dropdown.name + " is not interactable"); return; }
			dropdown.value = n;
		}
	}
}
