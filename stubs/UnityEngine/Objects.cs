// A stand-in for the Unity engine (not the engine itself): its objects and components, with only the members
// that the scripts call and the host's part reads. No physics, rendering or animation playback: the state
// that the scripts set is kept to be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name ;
		
		/// <summary>
		/// A new GameObject named original.name + "(Clone)", with the original's tag and components.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.tag = original.tag;
			clone.activeSelf = original.activeSelf;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Component component in original.components)
				if (!(component is Transform)) clone.Add((Component)component.MemberwiseClone());
			return clone;
		}
		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj)
		{
			Engine.destroyed.Add(obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform ;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();
		
		public GameObject (string name)
		{
			this.name = name;
			transform = Add(new Transform());
			Engine.scene.Add(this);
		}
		public void SetActive (bool value)
		{
			activeSelf = value;
		}
		public T AddComponent<T> () where T : Component, new()
		{
			return Add(new T());
		}
		internal T Add<T> (T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			Engine.Call(component, "Awake");
			return component;
		}
		public Component GetComponent (string type)
		{
			return components.Find(component => component.GetType().Name == type);
		}
		/// <summary>
		/// The object's own components count; there is no hierarchy.
		/// </summary>
		public Component GetComponentInChildren (Type type)
		{
			return components.Find(type.IsInstanceOfType);
		}
		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.scene.Find(obj => obj.tag == tag);
		}
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.scene.FindAll(obj => obj.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject ;
		
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return (Rigidbody)gameObject.GetComponentInChildren(typeof(Rigidbody)); } }
		public Renderer renderer { get { return (Renderer)gameObject.GetComponentInChildren(typeof(Renderer)); } }
		public Animation animation { get { return (Animation)gameObject.GetComponentInChildren(typeof(Animation)); } }
		public Component GetComponent (string type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Calls the method after that many seconds of game time, unless the script was destroyed first.
		/// </summary>
		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Time.time + time));
		}
		public static void print (object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Transform : Component
	{
		public Vector3 position ;
		public Quaternion rotation = Quaternion.identity;
		
		public void Rotate (Vector3 eulerAngles)
		{
			rotation = rotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}
	}

	public enum RigidbodyConstraints
	{
		None,
		FreezeAll
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass ;
		public bool isKinematic ;
		public RigidbodyConstraints constraints ;
	}

	public class Renderer : Component
	{
		public Material[] materials ;
	}

	public class Material : Object
	{
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();
		
		public void SetColor (string name, Color color)
		{
			colors[name] = color;
		}
		public Color GetColor (string name)
		{
			return colors[name];
		}
	}

	public class Animator : Component
	{
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		
		public void SetBool (string name, bool value)
		{
			bools[name] = value;
		}
		public bool GetBool (string name)
		{
			return bools.GetValueOrDefault(name);
		}
		/// <summary>
		/// A 32-bit FNV-1a hash of the name.
		/// </summary>
		public static int StringToHash (string name)
		{
			int hash = -2128831035;
			foreach (char c in name) hash = (hash ^ c) * 16777619;
			return hash;
		}
	}

	/// <summary>
	/// Keeps the clip that plays last; nothing is played.
	/// </summary>
	public class Animation : Component
	{
		private string clip ;
		
		public void Play (string name)
		{
			clip = name;
		}
		public void CrossFade (string name)
		{
			clip = name;
		}
		public void Stop (string name)
		{
			if (clip == name) clip = null;
		}
		public bool IsPlaying (string name)
		{
			return clip == name;
		}
	}

	public class Collider : Component
	{
	}

	/// <summary>
	/// Made by the host, in place of the physics engine, for OnCollisionEnter.
	/// </summary>
	public class Collision
	{
		public GameObject gameObject ;
		public Collider collider ;
		
		public Collision (GameObject other)
		{
			gameObject = other;
			collider = (Collider)other.GetComponentInChildren(typeof(Collider));
		}
	}
}
