// Stand-in for the Unity engine's scripting core: MonoBehaviour, coroutines and yield instructions, Invoke, SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabledCalled, started;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine, null);
		}
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.FindMethod(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Coroutines.Start(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.methodName == methodName);
		public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
		public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

		public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add(this, methodName, time, repeatRate);
		public void CancelInvoke() => Invokes.Cancel(this, null);
		public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitingOn;
		internal float resumeTime;
		internal int yieldFrame;
		internal bool done;
		internal Coroutine waiter;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool doneFlag;
		internal float progressValue;
		public bool isDone => doneFlag;
		public float progress => progressValue;
		internal void Finish() { progressValue = 1f; doneFlag = true; }
	}

	static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in running.Where(c => c.owner == (object)owner && which(c)).ToList()) End(co, false);
		}

		static void End(Coroutine co, bool resumeWaiter)
		{
			co.done = true;
			running.Remove(co);
			if (resumeWaiter && co.waiter != null && !co.waiter.done)
			{
				var w = co.waiter;
				co.waiter = null;
				Step(w);
			}
		}

		static void Step(Coroutine co)
		{
			if (co.done) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); End(co, false); return; }
			if (co.done) return;
			if (!more) { End(co, true); return; }
			object y = co.routine.Current;
			co.waitingOn = y;
			co.yieldFrame = Time.frameCount;
			if (y is WaitForSeconds ws) co.resumeTime = Time.time + ws.seconds;
			else if (y is Coroutine inner)
			{
				if (inner.done) co.waitingOn = null;
				else inner.waiter = co;
			}
			else if (y is IEnumerator e && !(y is CustomYieldInstruction))
			{
				var inner2 = new Coroutine { owner = co.owner, routine = e };
				co.waitingOn = inner2;
				running.Add(inner2);
				inner2.waiter = co;
				Step(inner2);
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object y = co.waitingOn;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (y == null) return co.yieldFrame < Time.frameCount;
			if (y is WaitForSeconds) return Time.time >= co.resumeTime;
			if (y is Coroutine) return false;
			if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
			if (y is AsyncOperation op) return op.isDone;
			return co.yieldFrame < Time.frameCount;
		}

		internal static void Run(bool endOfFrame)
		{
			foreach (var co in running.ToList())
				if (!co.done && Ready(co, endOfFrame)) Step(co);
		}
	}

	static class Invokes
	{
		class Call { public MonoBehaviour owner; public string method; public float time, repeat; }
		static readonly List<Call> calls = new List<Call>();

		internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
		{
			calls.Add(new Call { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void Cancel(MonoBehaviour owner, string method) => calls.RemoveAll(c => c.owner == (object)owner && (method == null || c.method == method));

		internal static void Run()
		{
			foreach (var c in calls.Where(c => Time.time >= c.time).ToList())
			{
				if (!calls.Contains(c)) continue;
				if (!c.owner) { calls.Remove(c); continue; }
				if (c.repeat > 0f) c.time += c.repeat; else calls.Remove(c);
				// When there is no parameterless method of that name, FindMethod falls back to a
				// one-parameter one, which Call then runs with null or the parameter type's
				// default value; Unity's Invoke calls only parameterless methods and logs the
				// error below for any other.
				var m = Messages.FindMethod(c.owner.GetType(), c.method, false);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + c.owner.GetType().Name + "." + c.method + " couldn't be called."); continue; }
				Messages.Call(c.owner, m, null);
			}
		}
	}

	static class Messages
	{
		const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var ms = t.GetMethods(Instance | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToList();
				var pick = ms.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? ms.FirstOrDefault();
				if (pick != null) return pick;
			}
			return null;
		}

		internal static object Call(object target, MethodInfo m, object arg)
		{
			try
			{
				var ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					var pt = ps[0].ParameterType;
					args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
				}
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		internal static void Send(GameObject[] targets, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (var go in targets)
			{
				if (!go || !go.activeInHierarchy) continue;
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.destroyed) continue;
					var m = FindMethod(mb.GetType(), methodName, hasValue);
					if (m == null) continue;
					received = true;
					Call(mb, m, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver && targets.Length > 0)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
