// Stand-in for the Unity engine's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI): there is no Java VM behind the player; a class's static object answers only the methods that a plug-in stand-in registers for it (e.g. the ONE store's methods on UnityPlayer.currentActivity), everything else gives default values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, Dictionary<string, Func<object[], object>>> javaStatics = new Dictionary<string, Dictionary<string, Func<object[], object>>>();

		Dictionary<string, Func<object[], object>> methods;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		protected string className { get; }

		// The Java side a plug-in stand-in puts on the phone: method METHOD of the object in CLASS's static field FIELD.
		public static void RegisterJavaMethod(string className, string fieldName, string methodName, Func<object[], object> body)
		{
			string key = className + "." + fieldName;
			if (!javaStatics.TryGetValue(key, out var registered))
				javaStatics[key] = registered = new Dictionary<string, Func<object[], object>>();
			registered[methodName] = body;
		}

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject) && javaStatics.TryGetValue(className + "." + fieldName, out var registered))
				return (T)(object)new AndroidJavaObject(className + "." + fieldName) { methods = registered };
			return default;
		}

		public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

		public T Call<T>(string methodName, params object[] args)
		{
			if (methods != null && methods.TryGetValue(methodName, out var body))
				return (T)body(args);
			return default;
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() => 0;
	}
}
