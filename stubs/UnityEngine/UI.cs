// Stand-in for the Unity engine's uGUI (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): graphics keep their text, colour and sprite; a Button's onClick
// really calls its listeners when the host clicks it.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) { listeners.Add(a); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public void SetNativeSize() { }
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = string.Empty;
		public Font font;
		public int fontSize = 14;
		/// <summary>The height the text wants: one line of fontSize per line of text.</summary>
		public float preferredHeight { get { return text.Split('\n').Length * fontSize * 1.15f; } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public Sprite overrideSprite;
		public Type type;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>What a tap on an active, interactable button does.</summary>
		public void Press() { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}
}
