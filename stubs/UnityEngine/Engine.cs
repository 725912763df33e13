// A stand-in for the Unity engine (not the engine itself): the scene and the frame loop, run by the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> destroyed = new List<Object>();
		internal static readonly List<(MonoBehaviour script, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		
		/// <summary>
		/// One frame: Start on each script that has not started, Update on each script, the Invokes that
		/// have come due, then the frame's Destroys. Scripts of inactive objects get no calls.
		/// </summary>
		public static void RunFrame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> scripts = scene.Where(obj => obj.activeSelf).SelectMany(obj => obj.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour script in scripts) if (started.Add(script)) Call(script, "Start");
			foreach (MonoBehaviour script in scripts) Call(script, "Update");
			foreach (var invoke in invokes.FindAll(invoke => invoke.time <= Time.time))
			{
				invokes.Remove(invoke);
				if (scene.Contains(invoke.script.gameObject) && invoke.script.gameObject.components.Contains(invoke.script)) Call(invoke.script, invoke.method);
			}
			foreach (Object obj in destroyed)
			{
				if (obj is Component component) component.gameObject.components.Remove(component);
				else scene.Remove((GameObject)obj);
			}
			destroyed.Clear();
		}
		/// <summary>
		/// The engine finds Start, Update and the invoked methods by name.
		/// </summary>
		internal static void Call (Component component, string method)
		{
			component.GetType().GetMethod(method)?.Invoke(component, null);
		}
	}
}
