// Stand-in for Unity (UnityEngine), not Unity's own code: the scene's objects, components and transforms,
// with only the members that the project calls. The start (stubs/Host.cs) runs their messages frame by frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		public static void Destroy(Object obj)
		{
			((GameObject)obj).Remove();
		}

		public static Object Instantiate(Object original)
		{
			Transform t = ((GameObject)original).transform;
			return Instantiate(original, t.localPosition, t.localRotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject();
			clone.name = original.name + "(Clone)";
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
			clone.transform.localScale = ((GameObject)original).transform.localScale;
			return clone;
		}
	}

	public class GameObject : Object
	{
		// every object of the scene, in the order they were made
		internal static List<GameObject> all = new List<GameObject>();

		internal List<Component> components = new List<Component>();
		bool activeSelf = true;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }

		public GameObject() : this(true)
		{
		}

		// a prefab read by Resources is not in the scene until it is instantiated
		internal GameObject(bool inScene)
		{
			name = "New Game Object";
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (inScene)
			{
				all.Add(this);
			}
		}

		// Unity 4: an inactive object and its children are neither drawn, updated nor found
		public bool active
		{
			get { return activeSelf; }
			set { activeSelf = value; }
		}

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Light light
		{
			get { return Get<Light>(); }
		}

		internal T Get<T>() where T : Component
		{
			return (T)components.Find(c => c is T);
		}

		public Component AddComponent(string className)
		{
			return AddComponent(Type.GetType("UnityEngine." + className));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				MonoBehaviour.all.Add(b);
				b.Message("Awake");
			}
			return c;
		}

		// a name with '/' is a path through the hierarchy, as in Unity
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			return all.Find(g => g.activeInHierarchy && g.Named(path, path.Length - 1));
		}

		bool Named(string[] path, int i)
		{
			return name == path[i] && (i == 0 || transform.parent != null && transform.parent.gameObject.Named(path, i - 1));
		}

		public static GameObject FindWithTag(string tag)
		{
			return all.Find(g => g.activeInHierarchy && g.tag == tag);
		}

		internal void Remove()
		{
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Remove();
			}
			transform.parent = null;
			all.Remove(this);
			MonoBehaviour.all.RemoveAll(b => b.gameObject == this);
		}
	}

	public class Component : Object
	{
		internal GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Camera camera
		{
			get { return gameObject.Get<Camera>(); }
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		// every script of the scene, in the order they were added
		internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
		internal bool started;

		// Unity's messages are instance methods of any access; an exception is logged and the frame goes on, as Unity's player does
		internal void Message(string method)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = new Quaternion(0f, 0f, 0f, 1f);
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		// setting the parent keeps the world position, rotation and scale, as Unity 4 does
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value == null)
				{
					localPosition = pos;
					localRotation = rot;
					localScale = scale;
					return;
				}
				value.children.Add(this);
				localPosition = value.InverseTransformPoint(pos);
				localRotation = Quaternion.Multiply(Quaternion.Inverse(value.rotation), rot);
				localScale = Vector3.Divide(scale, value.lossyScale);
			}
		}

		internal Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
		}

		internal Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : Quaternion.Multiply(parentTransform.rotation, localRotation); }
		}

		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Multiply(parentTransform.lossyScale, localScale); }
		}

		Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = Quaternion.Rotate(localRotation, Vector3.Multiply(localScale, p));
			Vector3 local = new Vector3(localPosition.x + r.x, localPosition.y + r.y, localPosition.z + r.z);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTransform != null)
			{
				p = parentTransform.InverseTransformPoint(p);
			}
			Vector3 d = new Vector3(p.x - localPosition.x, p.y - localPosition.y, p.z - localPosition.z);
			return Vector3.Divide(Quaternion.Rotate(Quaternion.Inverse(localRotation), d), localScale);
		}
	}
}
