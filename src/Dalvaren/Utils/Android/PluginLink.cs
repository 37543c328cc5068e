/*
 * Calls static methods of a named Android Java class and routes string events from the Java side
 * to C# listeners. When first needed, it creates one hidden, persistent callback object and
 * registers that object's name with a Java event class. Events then reach HandleCallback, which
 * runs every listener registered for that event string. Listeners are static, so all links share
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dalvaren.Utils.Android
{
	/// <summary>
	/// Receives event strings through the method name HandleEvent and forwards them to OnCallback.
	/// </summary>
	public class PluginLinkCallback : MonoBehaviour
	{
		public Action<string> OnCallback;

		private void HandleEvent(string eventType)
		{
			if(OnCallback != null)
			{
				OnCallback(eventType);
			}
		}
	
	}

	public class PluginLink
	{
		public PluginLink(string target)
		{
			Debug.Log("Plugin Link Created: " + target);

			_link = new AndroidJavaClass(target);

			// Unity's bool check on the component is false before it is created and after it is
			// destroyed, so the callback object is rebuilt in either case.
			if(!_callback)
			{
				InitCallback();
			}

			Debug.Log("Plugin Link Success: " + target);
		}

		// If the java method takes no parameters, use
		// plugin.Call("JavaFunctionName");
		//
		// Otherwise you can send arguments after an initial string
		// plugin.Call("JavaFunctionName", "first arg", myFloat, myInt);
		public void Call(string method, params object[] args)
		{
			_link.CallStatic(method, args);
		}
		
		// If the the java method returns something, you can use a
		// templated Call to get it.
		// return plugin.Call<float>("JavaFunctionThatReturnsFloat");
		public T Call<T>(string method, params object[] args)
		{
			return _link.CallStatic<T>(method, args);
		}

		public static void AddListener(string eventType, Action handler)
		{
			if(!_callback)
			{
				InitCallback();
			}

			// A handler is stored at most once per event type.
			if(!_handlers.ContainsKey(eventType) || (_handlers[eventType] == null))
			{
				_handlers[eventType] = new List<Action>();
			}

			if(!_handlers[eventType].Contains(handler))
			{
				_handlers[eventType].Add(handler);
			}
		}

		public static void RemoveListener(string eventType, Action handler)
		{
			if(!_callback)
			{
				InitCallback();
			}
			
			if(!_handlers.ContainsKey(eventType) || (_handlers[eventType] == null))
			{
				return;
			}
			
			if(_handlers[eventType].Contains(handler))
			{
				_handlers[eventType].Remove(handler);
			}
		}

		private static void HandleCallback(string eventType)
		{
			Debug.Log("HandleCallback:" + eventType);

			if(!_handlers.ContainsKey(eventType) || (_handlers[eventType] == null))
			{
				return;
			}

			// Iterates a copy so handlers can add or remove listeners during dispatch.
			foreach(Action e in new List<Action>(_handlers[eventType]))
			{
				e();
			}
		}

		private static void InitCallback()
		{
			string gameObjectName = typeof(PluginLinkCallback).Name;

			GameObject gameObj = new GameObject(gameObjectName);
			gameObj.hideFlags = HideFlags.HideInHierarchy;
			GameObject.DontDestroyOnLoad(gameObj);

			_callback = gameObj.AddComponent<PluginLinkCallback>();
			_callback.OnCallback = HandleCallback;

			AndroidJavaClass jc = new AndroidJavaClass("com.ixnevik.events.UnityEvent");
			// The object name and "HandleEvent" are what the Java side is given to reach the
			// callback.
			jc.CallStatic("register", gameObjectName, "HandleEvent");
		}

		private AndroidJavaClass _link;

		private static PluginLinkCallback _callback;
		private static Dictionary<string, List<Action>> _handlers = new Dictionary<string, List<Action>>();
	}
}
