// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent, whose listeners are called
// in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners() { listeners.Clear(); }

		internal UnityEventBase CopyFor(Dictionary<object, object> map)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			// Listeners added with AddListener are copied too, which Unity's Instantiate drops,
			// since only listeners set in the Inspector are serialized.
			foreach (Delegate listener in listeners)
			{
				object target;
				if (listener.Target != null && map.TryGetValue(listener.Target, out target))
				{
					copy.listeners.Add(Delegate.CreateDelegate(listener.GetType(), target, listener.Method));
				}
				else
				{
					copy.listeners.Add(listener);
				}
			}
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void RemoveListener(UnityAction call) { listeners.Remove(call); }

		public void Invoke()
		{
			foreach (Delegate listener in listeners.ToArray())
			{
				((UnityAction)listener)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate listener in listeners.ToArray())
			{
				((UnityAction<T0>)listener)(arg0);
			}
		}
	}
}
