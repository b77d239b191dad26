// Stand-in for Unity's Instantiate: copies a GameObject hierarchy with its components and their
// serialized fields (public or [SerializeField]), pointing references inside the copied hierarchy
// at the copies, as Unity does. Awake and OnEnable run on the active copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceObject = original as GameObject;
			if ((object)sourceObject == null && original is Component)
			{
				sourceObject = ((Component)original).gameObject;
			}
			if ((object)sourceObject == null)
			{
				return CloneAsset(original);
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			UnityHost.deferAwake++;
			GameObject copy;
			try
			{
				copy = CopyHierarchy(sourceObject, map, created);
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				{
					if (pair.Key is Component && !(pair.Key is Transform))
					{
						CopyFields(pair.Key, pair.Value, map);
					}
				}
				copy.name = sourceObject.name + "(Clone)";
				copy.transformComponent.parentTransform = null;
				copy.scene = UnityHost.CurrentTargetScene();
				if ((object)parent != null)
				{
					copy.transformComponent.SetParent(parent, false);
				}
				if (position.HasValue)
				{
					copy.transformComponent.position = position.Value;
				}
				if (rotation.HasValue)
				{
					copy.transformComponent.rotation = rotation.Value;
				}
			}
			finally
			{
				UnityHost.deferAwake--;
			}
			UnityHost.AwakeCreated(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static Object CloneAsset(Object original)
		{
			// Every field is copied as is, serialized or not, and lists or arrays stay shared with
			// the original, where Unity copies only serialized data and duplicates it.
			MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			Object copy = (Object)memberwise.Invoke(original, null);
			return copy;
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map, List<GameObject> created)
		{
			GameObject copy = new GameObject(source.name);
			created.Add(copy);
			map[source] = copy;
			copy.active = source.active;
			copy.tag = source.tag;
			copy.layer = source.layer;
			Transform sourceTransform = source.transformComponent;
			if (sourceTransform is RectTransform)
			{
				copy.AddComponent<RectTransform>();
				RectTransform rect = (RectTransform)copy.transformComponent;
				RectTransform sourceRect = (RectTransform)sourceTransform;
				// Only size and pivot carry over from a RectTransform; its anchors are not copied,
				// where Unity copies them.
				rect.sizeDelta = sourceRect.sizeDelta;
				rect.pivot = sourceRect.pivot;
			}
			copy.transformComponent.localPosition = sourceTransform.localPosition;
			copy.transformComponent.localScale = sourceTransform.localScale;
			copy.transformComponent.localRotation = sourceTransform.localRotation;
			map[sourceTransform] = copy.transformComponent;
			foreach (Component component in source.components)
			{
				if (component is Transform || component.destroyed)
				{
					continue;
				}
				Component added = (Component)Activator.CreateInstance(component.GetType(), true);
				added.owner = copy;
				copy.components.Add(added);
				UnityHost.ComponentAdded(added);
				map[component] = added;
			}
			foreach (Transform child in sourceTransform.children)
			{
				GameObject childCopy = CopyHierarchy(child.gameObject, map, created);
				childCopy.transformComponent.parentTransform = copy.transformComponent;
				copy.transformComponent.children.Add(childCopy.transformComponent);
			}
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			if (source == null)
			{
				return;
			}
			for (Type type = source.GetType(); type != null && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
			{
				if (type == typeof(Behaviour))
				{
					((Behaviour)target).enabled = ((Behaviour)source).enabled;
					continue;
				}
				if (type == typeof(MonoBehaviour))
				{
					continue;
				}
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsSerialized(field))
					{
						field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
					}
				}
			}
		}

		static bool IsSerialized(FieldInfo field)
		{
			if (field.IsStatic || field.IsLiteral || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
			{
				return false;
			}
			return IsSerializableType(field.FieldType);
		}

		static bool IsSerializableType(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsArray)
			{
				return IsSerializableType(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(type.GetGenericArguments()[0]);
			}
			// Any struct counts as serialized, marked [Serializable] or not, where Unity skips
			// custom structs that lack the attribute.
			if (type.IsValueType)
			{
				return true;
			}
			return type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type)
				|| typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(type);
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
			{
				return value;
			}
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			// Past depth 8 a nested object is shared with the original instead of copied; Unity's
			// serializer stops at a depth of 10.
			if (depth > 8 || value.GetType().IsValueType)
			{
				return value;
			}
			if (value is Array)
			{
				Array array = (Array)value;
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
				{
					list.Add(CopyValue(item, map, depth + 1));
				}
				return list;
			}
			if (value is UnityEngine.Events.UnityEventBase)
			{
				return ((UnityEngine.Events.UnityEventBase)value).CopyFor(map);
			}
			// Inside a nested object each writable field is copied, private ones without
			// [SerializeField] too, not only those Unity serializes.
			object result = Activator.CreateInstance(value.GetType(), true);
			for (Type type = value.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsStatic && !field.IsInitOnly)
					{
						field.SetValue(result, CopyValue(field.GetValue(value), map, depth + 1));
					}
				}
			}
			return result;
		}
	}
}
