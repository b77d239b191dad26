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
		public bool raycastTarget = true;
		public Material material;
	}

	public class MaskableGraphic : Graphic
	{
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public float lineSpacing = 1f;
		public bool resizeTextForBestFit;
		public TextAnchor alignment;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;

		public float preferredWidth { get { return text.Length * fontSize * 0.5f; } }

		public float preferredHeight { get { return (text.Split('\n').Length) * fontSize * lineSpacing; } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		public Sprite sprite;
		public Sprite overrideSprite;
		float amount = 1f;
		public float fillAmount { get { return amount; } set { amount = value < 0f ? 0f : (value > 1f ? 1f : value); } }
		public Type type;
		public bool preserveAspect;

		public void SetNativeSize() { }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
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

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		public float minValue;
		public float maxValue = 1f;
		public float value;
		public SliderEvent onValueChanged = new SliderEvent();
	}

	public class Scrollbar : Selectable
	{
		public float value;
		public float size = 0.2f;
	}

	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		public RectTransform content;
		public RectTransform viewport;
		public bool horizontal = true;
		public bool vertical = true;
		public bool inertia = true;
		public MovementType movementType = MovementType.Elastic;
		public float horizontalNormalizedPosition;
		public float verticalNormalizedPosition;
		public Vector2 velocity;
		public Scrollbar horizontalScrollbar;
		public Scrollbar verticalScrollbar;
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }

		public FitMode horizontalFit;
		public FitMode verticalFit;
	}

	public class LayoutGroup : UIBehaviour
	{
	}

	public class HorizontalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}

	public class VerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize;
		public Vector2 spacing;
	}

	public class RectMask2D : UIBehaviour
	{
	}

	public class Mask : UIBehaviour
	{
	}

	public class BaseMeshEffect : UIBehaviour
	{
	}

	public class Shadow : BaseMeshEffect
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance = new Vector2(1f, -1f);
	}

	public class Outline : Shadow
	{
	}

	public class CanvasScaler : UIBehaviour
	{
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Camera worldCamera;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
