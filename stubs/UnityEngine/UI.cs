// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): plain state holders, no
// drawing. A Button's onClick is invoked by whoever presses it (the host).
using System;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public float lineSpacing = 1f;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		public Sprite sprite;
		float amount = 1f;
		public float fillAmount { get { return amount; } set { amount = value < 0f ? 0f : (value > 1f ? 1f : value); } }
		public Type type;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool on;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on != value)
				{
					on = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}

	public class Scrollbar : Selectable
	{
		/// <summary>
		/// Plain fields: neither value nor size is clamped to 0 to 1, unlike Unity's Scrollbar,
		/// whose setters clamp both.
		/// </summary>
		public float value;
		public float size = 0.2f;
	}

	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		public bool inertia = true;
		public MovementType movementType = MovementType.Elastic;
		/// <summary>
		/// Setting either position moves nothing here, whereas Unity's ScrollRect moves its content
		/// to match.
		/// </summary>
		public float horizontalNormalizedPosition;
		public float verticalNormalizedPosition;
		public Vector2 velocity;
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }

		public FitMode horizontalFit;
		public FitMode verticalFit;
	}

	public class RectMask2D : UIBehaviour
	{
	}

	public class BaseMeshEffect : UIBehaviour
	{
	}

	public class Shadow : BaseMeshEffect
	{
	}

	public class Outline : Shadow
	{
	}
}

namespace UnityEngine
{
}
