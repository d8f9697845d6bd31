// Stand-in for the Unity engine's Android bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass, AndroidJNI): the device stand-in records each call in Engine.DeviceCalls and answers the type's default (a Java object answer is a handle that records the calls made on it).
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		public AndroidJavaObject(string className, params object[] args) : this(className, false) { Record("new", args); }
		internal AndroidJavaObject(string className, bool isClass) { this.className = className; }

		protected void Record(string method, object[] args)
		{
			Engine.DeviceCalls.Add(className + "." + method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
		}

		public void Call(string methodName, params object[] args) { Record(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return Answer<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return Answer<T>(methodName); }
		public T Get<T>(string fieldName) { Record("get_" + fieldName, null); return default(T); }
		public T GetStatic<T>(string fieldName) { Record("get_" + fieldName, null); return default(T); }
		public void Set<T>(string fieldName, T val) { Record("set_" + fieldName, new object[] { val }); }
		public void SetStatic<T>(string fieldName, T val) { Record("set_" + fieldName, new object[] { val }); }
		public void Dispose() { }

		T Answer<T>(string methodName)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + methodName + "()", false);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { Engine.DeviceCalls.Add("AndroidJNI.AttachCurrentThread()"); return 0; }
		public static int DetachCurrentThread() { Engine.DeviceCalls.Add("AndroidJNI.DetachCurrentThread()"); return 0; }
	}
}
