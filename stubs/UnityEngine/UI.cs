// Stand-in for the Unity engine (UnityEngine.UI, and the UnityEngine types it uses: Canvas, CanvasGroup,
// TextAnchor, RectTransformUtility ...): the UI components with their values and events, no drawing, no
// layout engine but the vertical layout group. Written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
	}

	public struct UILineInfo { public int startCharIdx; public int height; public float topY; }

	// Line breaking estimated from the text, the font size and the width: no glyphs here.
	public class TextGenerator
	{
		readonly List<UILineInfo> lineList = new List<UILineInfo>();
		public IList<UILineInfo> lines { get { return lineList; } }

		internal void Populate(string text, int fontSize, float lineSpacing, float width)
		{
			lineList.Clear();
			if (text.Length == 0) return;
			float charW = Math.Max(1, fontSize) * 0.5f, lineH = Math.Max(1, fontSize) * 1.15f * lineSpacing;
			int perLine = width > 0f ? Math.Max(1, (int)(width / charW)) : int.MaxValue;
			int start = 0;
			foreach (string para in text.Split('\n'))
			{
				int pos = 0;
				do
				{
					int len = para.Length - pos;
					if (len > perLine)
					{
						int brk = para.LastIndexOf(' ', pos + perLine, perLine);
						len = brk > pos ? brk - pos + 1 : perLine;
					}
					lineList.Add(new UILineInfo { startCharIdx = start + pos, height = (int)lineH, topY = -lineList.Count * lineH });
					pos += len;
				}
				while (pos < para.Length);
				start += para.Length + 1;
			}
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		/// <summary>
		/// Does nothing in this stub, unlike Unity, where it brings every canvas's layout and
		/// geometry up to date before returning.
		/// </summary>
		public static void ForceUpdateCanvases() { }
	}

	/// <summary>
	/// This stub has only the interactable and ignoreParentGroups flags, while Unity's canvas group
	/// also carries alpha and blocksRaycasts.
	/// </summary>
	public class CanvasGroup : Behaviour
	{
		public bool interactable = true, ignoreParentGroups;
	}

	// With an overlay canvas one screen pixel is one world unit, so a screen point is a world point; the camera is not used.
	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			if (rect == null) return false;
			Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			return rect.rect.Contains(new Vector2(local.x, local.y));
		}
		/// <summary>
		/// This stub always returns true, while Unity returns false when the screen point's ray
		/// cannot reach the rectangle's plane.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			localPoint = new Vector2(local.x, local.y);
			return true;
		}
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return new Vector2(worldPoint.x, worldPoint.y); }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic, IShowable
	{
		static readonly Regex richTag = new Regex("</?(b|i|color|size|material|quad)(=[^>]*)?>");
		[SerializeField] string m_Text = "";
		public int fontSize = 14;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public float lineSpacing = 1f;
		public bool supportRichText = true;
		public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;
		public VerticalWrapMode verticalOverflow = VerticalWrapMode.Truncate;
		[NoClone] TextGenerator generator;

		public Text() { color = new Color(0.196f, 0.196f, 0.196f, 1f); }

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

		string Plain { get { return supportRichText ? richTag.Replace(m_Text, "") : m_Text; } }
		float Width { get { RectTransform rt = rectTransform; return rt == null ? 0f : rt.rect.width; } }

		/// <summary>
		/// This stub rebuilds the line estimate from the current text, size, spacing and width on
		/// every read, while Unity's cached generator is filled when the graphic rebuilds and is
		/// not repopulated by reading it.
		/// </summary>
		public TextGenerator cachedTextGenerator
		{
			get
			{
				if (generator == null) generator = new TextGenerator();
				generator.Populate(Plain, fontSize, lineSpacing, horizontalOverflow == HorizontalWrapMode.Wrap ? Width : 0f);
				return generator;
			}
		}

		string IShowable.Shown() { return m_Text.Length == 0 ? null : m_Text.Replace("\n", "\\n"); }
	}

	public class Image : MaskableGraphic, IShowable
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;
		public Type type;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		string IShowable.Shown() { return m_Sprite == null ? null : "image: " + m_Sprite.name; }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		[SerializeField] bool m_Interactable = true;

		// Interactable unless a canvas group above it says otherwise.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) stop = true;
				}
				if (stop) break;
			}
			return true;
		}

		public virtual void Select()
		{
			EventSystem es = EventSystem.current;
			if (es == null || es.alreadySelecting) return;
			es.SetSelectedGameObject(gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			EventSystem es = EventSystem.current;
			if (IsInteractable() && es != null) es.SetSelectedGameObject(gameObject, eventData);
		}
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } }

		void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler, IShowable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

		void Set(bool value, bool notify)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (notify) onValueChanged.Invoke(m_IsOn);
		}

		void Flip()
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Flip(); }

		string IShowable.Shown() { return "toggle: " + (m_IsOn ? "on" : "off"); }
	}

	public class InputField : Selectable, IPointerClickHandler, ISubmitHandler, IShowable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		[SerializeField] Text m_TextComponent;
		[SerializeField] Graphic m_Placeholder;
		[SerializeField] ContentType m_ContentType;
		[SerializeField] LineType m_LineType;
		[SerializeField] int m_CharacterLimit;
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		public OnValidateInput onValidateInput;
		public char asteriskChar = '*';
		[NoClone] bool focused, canceled;
		[NoClone] int anchor, caret;
		[NoClone] string original = "";

		public string text { get { return m_Text; } set { SetText(value, true); } }
		public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
		public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
		public LineType lineType { get { return m_LineType; } set { m_LineType = value; } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } }
		public bool isFocused { get { return focused; } }

		void SetText(string value, bool notify)
		{
			string v = value ?? "";
			if (m_LineType == LineType.SingleLine) v = v.Replace("\r", "").Replace("\n", "");
			if (onValidateInput != null || m_ContentType == ContentType.IntegerNumber || m_ContentType == ContentType.DecimalNumber || m_ContentType == ContentType.Alphanumeric)
			{
				var sb = new System.Text.StringBuilder();
				foreach (char ch in v)
				{
					char c = onValidateInput != null ? onValidateInput(sb.ToString(), sb.Length, ch) : Validate(sb.ToString(), ch);
					if (c != '\0') sb.Append(c);
				}
				v = sb.ToString();
			}
			if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
			if (v == m_Text) return;
			m_Text = v;
			anchor = Math.Min(anchor, v.Length); caret = Math.Min(caret, v.Length);
			UpdateLabel();
			if (notify) m_OnValueChanged.Invoke(m_Text);
		}

		char Validate(string sofar, char ch)
		{
			switch (m_ContentType)
			{
				case ContentType.IntegerNumber: return char.IsDigit(ch) || ch == '-' && sofar.Length == 0 ? ch : '\0';
				case ContentType.DecimalNumber: return char.IsDigit(ch) || ch == '-' && sofar.Length == 0 || ch == '.' && !sofar.Contains('.') ? ch : '\0';
				case ContentType.Alphanumeric: return char.IsLetterOrDigit(ch) ? ch : '\0';
				default: return ch;
			}
		}

		void UpdateLabel()
		{
			if (m_TextComponent != null) m_TextComponent.text = m_ContentType == ContentType.Password ? new string(asteriskChar, m_Text.Length) : m_Text;
			if (m_Placeholder != null) m_Placeholder.enabled = m_Text.Length == 0;
		}

		public void ActivateInputField()
		{
			if (!IsActive() || !IsInteractable()) return;
			if (!focused) { original = m_Text; canceled = false; }
			focused = true;
			anchor = 0; caret = m_Text.Length;
		}

		// Ending the edit sends onEndEdit with the text.
		public void DeactivateInputField()
		{
			if (!focused) return;
			focused = false;
			m_OnEndEdit.Invoke(m_Text);
		}

		public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
		public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
		public override void OnPointerDown(PointerEventData eventData)
		{
			base.OnPointerDown(eventData);
			EventSystem es = EventSystem.current;
			if (es == null || es.currentSelectedGameObject == gameObject) ActivateInputField();
		}
		public virtual void OnPointerClick(PointerEventData eventData) { }

		// While focused, the frame's typed characters (Input.inputString) go into the text; Return ends a single line's edit,
		// Escape cancels it.
		void LateUpdate()
		{
			if (!focused) return;
			if (Input.GetKeyDown(KeyCode.Escape)) { canceled = true; SetText(original, true); DeactivateInputField(); return; }
			string typed = Input.inputString;
			if (Input.GetKeyDown(KeyCode.Backspace) && !typed.Contains('\b')) typed += "\b";
			if ((Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) && !typed.Contains('\n') && !typed.Contains('\r')) typed += "\n";
			foreach (char ch in typed)
			{
				if (!focused) return;
				// This stub always deletes the last character and moves caret and anchor to the
				// end, while Unity deletes the selection or the character before the caret.
				if (ch == '\b') { if (m_Text.Length > 0) { SetText(m_Text.Substring(0, m_Text.Length - 1), true); caret = anchor = m_Text.Length; } }
				else if (ch == '\n' || ch == '\r')
				{
					if (m_LineType == LineType.MultiLineNewline) { SetText(m_Text + "\n", true); caret = anchor = m_Text.Length; }
					else DeactivateInputField();
				}
				else if (!char.IsControl(ch)) { SetText(m_Text + ch, true); caret = anchor = m_Text.Length; }
			}
		}

		string IShowable.Shown() { return "input: " + m_Text.Replace("\n", "\\n"); }
	}

	public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, IShowable
	{
		[Serializable]
		public class OptionData
		{
			public string text;
			public Sprite image;
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
		}
		[Serializable] public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] Text m_CaptionText;
		[SerializeField] Image m_CaptionImage;
		[SerializeField] int m_Value;
		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

		public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }
		public List<OptionData> options { get { return m_Options; } }
		public DropdownEvent onValueChanged { get { return m_OnValueChanged; } }

		// Clamped to the options; with no options, or no change, setting it does nothing.
		public int value { get { return m_Value; } set { Set(value, true); } }
		void Set(int v, bool notify)
		{
			if (m_Options.Count == 0) return;
			v = Mathf.Clamp(v, 0, m_Options.Count - 1);
			if (v == m_Value) return;
			m_Value = v;
			RefreshShownValue();
			if (notify) m_OnValueChanged.Invoke(m_Value);
		}

		public void RefreshShownValue()
		{
			OptionData o = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
			if (m_CaptionText != null) m_CaptionText.text = o != null ? o.text ?? "" : "";
			if (m_CaptionImage != null) { m_CaptionImage.sprite = o?.image; m_CaptionImage.enabled = o?.image != null; }
		}

		public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
		public void AddOptions(List<string> options) { m_Options.AddRange(options.Select(s => new OptionData(s))); RefreshShownValue(); }
		public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }

		// The list would open here; the player's `choose` sets the value.
		public virtual void OnPointerClick(PointerEventData eventData) { }

		string IShowable.Shown()
		{
			string caption = m_CaptionText != null ? m_CaptionText.text : m_Value < m_Options.Count ? m_Options[m_Value].text : "";
			return "dropdown: " + caption;
		}
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
		[SerializeField] bool m_WholeNumbers;
		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
		public float value { get { return m_Value; } set { Set(value, true); } }

		void Set(float v, bool notify)
		{
			v = Mathf.Clamp(v, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (v == m_Value) return;
			m_Value = v;
			if (notify) onValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] float m_Value, m_Size = 0.2f;
		[SerializeField] int m_NumberOfSteps;
		public ScrollEvent onValueChanged = new ScrollEvent();

		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
		public float value
		{
			get { return m_NumberOfSteps > 1 ? Mathf.Round(m_Value * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1) : m_Value; }
			set { Set(value, true); }
		}
		public void SetValueWithoutNotify(float input) { Set(input, false); }
		void Set(float v, bool notify)
		{
			float old = value;
			m_Value = Mathf.Clamp01(v);
			if (old != value && notify) onValueChanged.Invoke(value);
		}
	}

	// Positions are computed from the content's and the viewport's rectangles; there is no inertia or elasticity.
	public class ScrollRect : UIBehaviour, IScrollHandler
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

		public RectTransform content, viewport;
		public Scrollbar horizontalScrollbar, verticalScrollbar;
		public Vector2 velocity;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		[NoClone] UnityAction<float> hListener, vListener;

		RectTransform ViewRect { get { return viewport != null ? viewport : transform as RectTransform; } }

		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
		}
		public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
		/// <summary>
		/// This stub has no setter, unlike Unity, where it can be set; only the normalizedPosition
		/// setter moves the content vertically here.
		/// </summary>
		public float verticalNormalizedPosition { get { return GetNormalized(1); } }
		public void StopMovement() { velocity = Vector2.zero; }

		// The content's rectangle in the viewport's local space.
		bool Bounds(out Rect view, out Rect inner)
		{
			view = inner = new Rect();
			RectTransform vr = ViewRect;
			if (content == null || vr == null) return false;
			var c = new Vector3[4];
			content.GetWorldCorners(c);
			Vector3 a = vr.InverseTransformPoint(c[0]), b = vr.InverseTransformPoint(c[2]);
			inner = Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
			view = vr.rect;
			return true;
		}

		float GetNormalized(int axis)
		{
			if (!Bounds(out Rect view, out Rect inner)) return 0f;
			float vmin = axis == 0 ? view.xMin : view.yMin, cmin = axis == 0 ? inner.xMin : inner.yMin;
			float hidden = axis == 0 ? inner.width - view.width : inner.height - view.height;
			if (hidden <= 0.001f) return vmin > cmin + 0.001f ? 1f : 0f;
			return (vmin - cmin) / hidden;
		}

		void SetNormalized(float value, int axis)
		{
			if (!Bounds(out Rect view, out Rect inner)) return;
			float vmin = axis == 0 ? view.xMin : view.yMin, cmin = axis == 0 ? inner.xMin : inner.yMin;
			float hidden = axis == 0 ? inner.width - view.width : inner.height - view.height;
			float d = vmin - value * hidden - cmin;
			if (Mathf.Abs(d) < 0.0001f) return;
			RectTransform vr = ViewRect;
			Vector3 local = axis == 0 ? new Vector3(d, 0f, 0f) : new Vector3(0f, d, 0f);
			content.position = content.position + (vr.TransformPoint(local) - vr.TransformPoint(Vector3.zero));
			UpdateScrollbars();
			onValueChanged.Invoke(normalizedPosition);
		}

		void UpdateScrollbars()
		{
			if (!Bounds(out Rect view, out Rect inner)) return;
			if (horizontalScrollbar != null)
			{
				horizontalScrollbar.size = inner.width > 0f ? Mathf.Clamp01(view.width / inner.width) : 1f;
				horizontalScrollbar.SetValueWithoutNotify(horizontalNormalizedPosition);
			}
			if (verticalScrollbar != null)
			{
				verticalScrollbar.size = inner.height > 0f ? Mathf.Clamp01(view.height / inner.height) : 1f;
				verticalScrollbar.SetValueWithoutNotify(verticalNormalizedPosition);
			}
		}

		// The scrollbars move the content, as Unity wires them while the scroll rect is enabled.
		protected virtual void OnEnable()
		{
			if (hListener == null) { hListener = v => SetNormalized(v, 0); vListener = v => SetNormalized(v, 1); }
			if (horizontalScrollbar != null) horizontalScrollbar.onValueChanged.AddListener(hListener);
			if (verticalScrollbar != null) verticalScrollbar.onValueChanged.AddListener(vListener);
		}
		protected virtual void OnDisable()
		{
			if (horizontalScrollbar != null) horizontalScrollbar.onValueChanged.RemoveListener(hListener);
			if (verticalScrollbar != null) verticalScrollbar.onValueChanged.RemoveListener(vListener);
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
	}
	// Places the active children, at their own sizes, one under the other from the upper left of its rect inside its
	// padding (by their local positions: anchors stay); the player lays the groups out at the end of each frame.
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		/// <summary>
		/// This stub uses no spacing, child alignment or child size control, all of which Unity's
		/// vertical layout group also applies.
		/// </summary>
		public void SetLayoutVertical()
		{
			Rect r = ((RectTransform)transform).rect;
			float y = r.yMax - padding.top;
			foreach (Transform t in transform)
				if (t.gameObject.activeSelf && t is RectTransform c)
				{
					c.localPosition = new Vector3(r.xMin + padding.left + c.sizeDelta.x * c.pivot.x, y - c.sizeDelta.y * (1f - c.pivot.y), c.localPosition.z);
					y -= c.sizeDelta.y;
				}
		}
	}

	/// <summary>
	/// Empty in this stub, so nothing is scaled, unlike Unity, which scales the canvas to the
	/// screen by its mode.
	/// </summary>
	public class CanvasScaler : UIBehaviour
	{
	}

	/// <summary>
	/// Empty in this stub, while Unity's graphic raycaster finds the graphics under a pointer for
	/// the event system.
	/// </summary>
	public class GraphicRaycaster : BaseRaycaster
	{
	}

	public abstract class BaseMeshEffect : UIBehaviour { }

	public class Shadow : BaseMeshEffect
	{
	}
	public class Outline : Shadow { }
}
