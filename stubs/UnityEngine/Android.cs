// Stand-in for UnityEngine.AndroidJavaClass: there is no Java here; static calls are recorded and answer the type's default.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		/// <summary>Every static call made, as "class.method".</summary>
		public static readonly List<string> Calls = new List<string>();
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		public void CallStatic(string methodName, params object[] args) { Calls.Add(className + "." + methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { Calls.Add(className + "." + methodName); return default(T); }
	}
}
