/*
 * Routes each raised event to the listeners registered for its exact runtime type, through one
 * lazily created shared instance. Typed listeners are wrapped in untyped delegates that are
 * chained per type and remembered so removal can find them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.Events
{
	public class EventSystem
	{
		private static EventSystem instanceInternal = null;
		public static EventSystem Instance
		{
			get
			{ 
				if (instanceInternal == null) {
					instanceInternal = new EventSystem();
				}
				return instanceInternal;
			}
		}

		private delegate void EventDelegate(BaseEvent e);
		public delegate void EventDelegate<T>(T e) where T : BaseEvent;

		private Dictionary<Type, EventDelegate> delegates = new Dictionary<Type, EventDelegate>();
		/// <summary>
		/// A new method-group delegate for the same method and target compares equal, so OnDisable
		/// can remove what OnEnable added.
		/// </summary>
		private Dictionary<Delegate, EventDelegate> delegateLookup = new Dictionary<Delegate, EventDelegate>();

		public void AddListener<T>(EventDelegate<T> del) where T : BaseEvent
		{
			if (delegateLookup.ContainsKey(del)) {
				return;
			}

			EventDelegate actionDelegate = (e) => del((T)e);
			delegateLookup [del] = actionDelegate;

			EventDelegate handle;
			Type eventType = typeof(T);
			if (delegates.TryGetValue (eventType, out handle)) {
				handle += actionDelegate;
				delegates[eventType] = handle;
			} else {
				delegates [eventType] = actionDelegate;
			}
		}

		public void RemoveListener<T>(EventDelegate<T> del) where T : BaseEvent
		{
			EventDelegate internalDelegate;
			if (delegateLookup.TryGetValue (del, out internalDelegate)) {
				EventDelegate handle;
				Type eventType = typeof(T);
				if (delegates.TryGetValue (eventType, out handle)) {
					handle -= internalDelegate;
					// Dropping the empty chain is needed, since Raise would otherwise invoke a
					// null delegate.
					if (handle == null) {
						delegates.Remove(eventType);
					} else {
						delegates[eventType] = handle;
					}
				}
				delegateLookup.Remove(del);
			}
		}

		public void Raise(BaseEvent e)
		{
			EventDelegate handle;
			// A listener for a base event type does not receive events of its subclasses.
			if (delegates.TryGetValue (e.GetType (), out handle)) {
				handle (e);
			}
		}
	}
}
