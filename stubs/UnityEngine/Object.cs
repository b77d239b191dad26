// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// RectTransform, Behaviour, MonoBehaviour): a plain runtime that keeps Unity's rules that the
// project relies on. Destroyed objects compare == null; Destroy takes effect at the end of the
// frame; Instantiate copies the hierarchy and the serialized field values and runs Awake;
// AddComponent runs Awake and OnEnable. The frame loop itself is in UnityHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId;
		readonly int instanceId = ++nextInstanceId;
		string objectName = "";
		internal bool destroyed;
		internal bool destroyPending;

		public string name
		{
			get { return NameOf(); }
			set { SetName(value); }
		}

		internal virtual string NameOf() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name; }

		internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

		public override int GetHashCode() { return instanceId; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			UnityHost.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { UnityHost.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = target as GameObject;
			if ((object)gameObject == null && target is Component)
			{
				gameObject = ((Component)target).gameObject;
			}
			if ((object)gameObject != null)
			{
				gameObject.transform.root.gameObject.scene = UnityHost.DontDestroyScene;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject gameObject in UnityHost.LiveObjects())
			{
				if (!gameObject.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(gameObject))
				{
					return gameObject;
				}
				foreach (Component component in gameObject.components)
				{
					if (type.IsInstanceOfType(component))
					{
						return component;
					}
				}
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject gameObject in UnityHost.LiveObjects())
			{
				if (gameObject.activeInHierarchy)
				{
					// Only components are gathered, so FindObjectsOfType<GameObject>() returns an
					// empty array in this stub, whereas Unity returns the active GameObjects.
					foreach (Component component in gameObject.components)
					{
						if (component is T)
						{
							found.Add((T)(object)component);
						}
					}
				}
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Clone(original, parent, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, null, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Cloner.Clone(original, parent, position, rotation);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, null, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool active = true;
		internal bool isAsset;
		internal SceneData scene;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transformComponent = new Transform();
			transformComponent.owner = this;
			this.components.Add(transformComponent);
			UnityHost.Register(this);
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		public Transform transform { get { return transformComponent; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transformComponent.parent;
				return active && ((object)parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		// An object that runs: in a scene (not an asset) and not destroyed.
		internal bool IsLive
		{
			get { return !destroyed && !transformComponent.root.gameObject.isAsset; }
		}

		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			List<GameObject> changed = new List<GameObject>();
			CollectActiveChanges(this, value, changed);
			active = value;
			foreach (GameObject gameObject in changed)
			{
				if (value)
				{
					UnityHost.Activate(gameObject);
				}
				else
				{
					UnityHost.Deactivate(gameObject);
				}
			}
		}

		static void CollectActiveChanges(GameObject gameObject, bool value, List<GameObject> changed)
		{
			Transform parent = gameObject.transformComponent.parent;
			bool parentActive = (object)parent == null || parent.gameObject.activeInHierarchy;
			if (!parentActive)
			{
				return;
			}
			changed.Add(gameObject);
			foreach (Transform child in gameObject.transformComponent.children)
			{
				AddActiveDescendants(child.gameObject, changed);
			}
		}

		static void AddActiveDescendants(GameObject gameObject, List<GameObject> list)
		{
			if (!gameObject.active)
			{
				return;
			}
			list.Add(gameObject);
			foreach (Transform child in gameObject.transformComponent.children)
			{
				AddActiveDescendants(child.gameObject, list);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new[] { require.m_Type0, require.m_Type1 })
				{
					if (required != null && GetComponent(required) == null)
					{
						AddComponent(required);
					}
				}
			}
			if (type == typeof(Transform))
			{
				return transformComponent;
			}
			if (type == typeof(RectTransform) || typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(type))
			{
				MakeRectTransform();
				if (type == typeof(RectTransform))
				{
					return transformComponent;
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			components.Add(component);
			UnityHost.ComponentAdded(component);
			return component;
		}

		void MakeRectTransform()
		{
			if (transformComponent is RectTransform)
			{
				return;
			}
			RectTransform rect = new RectTransform();
			rect.owner = this;
			rect.CopyFrom(transformComponent);
			components[0] = rect;
			transformComponent = rect;
		}

		public T GetComponent<T>() { return transformComponent.GetComponent<T>(); }
		public Component GetComponent(Type type) { return transformComponent.GetComponent(type); }
		public Component GetComponent(string type) { return transformComponent.GetComponent(type); }
		public T[] GetComponents<T>() { return transformComponent.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return transformComponent.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return transformComponent.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return transformComponent.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return transformComponent.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return transformComponent.GetComponentInParent<T>(); }

		public static GameObject Find(string name)
		{
			foreach (GameObject gameObject in UnityHost.LiveObjects())
			{
				// The name is compared whole, so a path such as "Parent/Child" finds nothing in
				// this stub, unlike Unity, which walks a name containing '/' as a path through the
				// hierarchy.
				if (gameObject.activeInHierarchy && gameObject.name == name)
				{
					return gameObject;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transformComponent; } }

		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		internal override string NameOf() { return (object)owner == null ? "" : owner.name; }

		internal override void SetName(string value) { owner.name = value; }

		public T GetComponent<T>()
		{
			foreach (Component component in owner.components)
			{
				if (component is T && !component.destroyed)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in owner.components)
			{
				if (type.IsInstanceOfType(component) && !component.destroyed)
				{
					return component;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component component in owner.components)
			{
				if (component.GetType().Name == type && !component.destroyed)
				{
					return component;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in owner.components)
			{
				if (component is T && !component.destroyed)
				{
					found.Add((T)(object)component);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform transform, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !transform.gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in transform.gameObject.components)
			{
				if (component is T && !component.destroyed)
				{
					found.Add((T)(object)component);
				}
			}
			foreach (Transform child in transform.children)
			{
				Collect(child, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; (object)t != null; t = t.parent)
			{
				T found = t.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		bool enabledState = true;

		public bool enabled
		{
			get { return enabledState; }
			set
			{
				if (enabledState == value)
				{
					return;
				}
				enabledState = value;
				UnityHost.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return UnityHost.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = UnityHost.FindMessage(GetType(), methodName);
			return method == null ? null : StartCoroutine((IEnumerator)method.Invoke(this, null));
		}

		public void StopCoroutine(Coroutine routine) { UnityHost.StopCoroutine(this, routine, null); }

		public void StopCoroutine(IEnumerator routine) { UnityHost.StopCoroutine(this, null, routine); }

		public void StopAllCoroutines() { UnityHost.StopCoroutine(this, null, null); }

		public void Invoke(string methodName, float time) { UnityHost.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { UnityHost.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { UnityHost.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { UnityHost.CancelInvoke(this, methodName); }

		public bool IsInvoking(string methodName) { return UnityHost.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		internal void CopyFrom(Transform other)
		{
			parentTransform = other.parentTransform;
			children.AddRange(other.children);
			localPosition = other.localPosition;
			localScale = other.localScale;
			localRotation = other.localRotation;
			foreach (Transform child in children)
			{
				child.parentTransform = this;
			}
			if ((object)parentTransform != null)
			{
				int index = parentTransform.children.IndexOf(other);
				parentTransform.children[index] = this;
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.parentTransform != null)
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				if ((object)parentTransform == null)
				{
					return localScale;
				}
				Vector3 p = parentTransform.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}

		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			// Setting rotation stores the value as localRotation and ignores the parent's
			// rotation, while Unity converts the world rotation into the parent's space; the two
			// agree only for a root or under an unrotated parent chain.
			set { localRotation = value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			// Only the parent's world position and lossy scale are applied here, not rotation,
			// unlike Unity's TransformPoint. The position getter and setter and
			// InverseTransformPoint inherit this, so children of a rotated parent end up elsewhere
			// than they would in Unity.
			Vector3 s = lossyScale;
			return position + new Vector3(point.x * s.x, point.y * s.y, point.z * s.z);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 s = lossyScale;
			Vector3 d = point - position;
			return new Vector3(s.x == 0f ? 0f : d.x / s.x, s.y == 0f ? 0f : d.y / s.y, s.z == 0f ? 0f : d.z / s.z);
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parentTransform == (object)parent)
			{
				return;
			}
			Vector3 world = position;
			bool wasActive = gameObject.activeInHierarchy;
			if ((object)parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = parent;
			if ((object)parent != null)
			{
				parent.children.Add(this);
			}
			else
			{
				gameObject.scene = UnityHost.CurrentTargetScene();
			}
			// Only the world position is kept when worldPositionStays is true. Unity also keeps
			// the world rotation and scale, which here stay as local values under the new parent.
			if (worldPositionStays)
			{
				position = world;
			}
			UnityHost.ParentChanged(gameObject, wasActive);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public void SetSiblingIndex(int index)
		{
			if ((object)parentTransform == null)
			{
				return;
			}
			List<Transform> siblings = parentTransform.children;
			siblings.Remove(this);
			siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
		}

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.gameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; (object)t != null; t = t.parentTransform)
			{
				if ((object)t == (object)parent)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The offset is added to localPosition unchanged, while Unity's default Space.Self moves
		/// the object along its own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation) { localPosition = localPosition + translation; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect
		{
			// The rect is built from sizeDelta and pivot alone, with no anchors. In Unity,
			// sizeDelta equals the rect's size only when the anchors coincide.
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}
	}
}
