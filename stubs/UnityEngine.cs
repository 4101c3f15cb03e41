// Plain stand-in for the Unity engine (namespace UnityEngine), which cannot run here: only the
// members that the scripts, the example and the tests call. The host (example/) advances Time,
// sends the messages and clicks; GUI draws by writing each control to standard output.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// A placeholder prefab has nothing but its Transform, so its clone is a new object.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return original is Transform ? clone.transform : clone;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class GameObject : Object
	{
		public static List<GameObject> scene = new List<GameObject>();  // the scene's objects, in the order made

		public Transform transform;
		private List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(string type)
		{
			return components.Find(component => component.GetType().Name == type);
		}

		public void SendMessage(string methodName)
		{
			foreach (Component component in components)
			{
				// A component without the method is passed over silently, even when no component
				// has it; Unity by default reports an error when a message finds no receiver.
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
				{
					method.Invoke(component, null);
				}
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		// In world space: the scripts move only objects that are not rotated.
		public void Translate(Vector3 translation)
		{
			position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator -(Vector3 v)
		{
			return new Vector3(-v.x, -v.y, -v.z);
		}

		public static Vector3 operator *(Vector3 v, float d)
		{
			return new Vector3(v.x * d, v.y * d, v.z * d);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		/// <summary>
		/// Exact comparison of each coordinate, unlike Unity, which treats vectors as equal when
		/// they differ by a tiny distance.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		// current moved by at most maxDistanceDelta on the straight line to target.
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 way = target + -current;
			float distance = (float)Math.Sqrt(way.x * way.x + way.y * way.y + way.z * way.z);
			return distance <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / distance);
		}

		public override string ToString()
		{
			return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")";
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public void SetLookRotation(Vector3 view)
		{
			SetLookRotation(view, Vector3.up);
		}

		// The rotation whose forward axis is view and whose up axis lies toward up: the
		// quaternion of the rotation matrix with columns right, up and forward.
		public void SetLookRotation(Vector3 view, Vector3 up)
		{
			Vector3 f = Normalize(view);
			Vector3 r = Normalize(Cross(up, f));
			Vector3 u = Cross(f, r);
			float s;
			if (r.x + u.y + f.z > 0)
			{
				s = 2 * (float)Math.Sqrt(1 + r.x + u.y + f.z);
				this = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			else if (r.x > u.y && r.x > f.z)
			{
				s = 2 * (float)Math.Sqrt(1 + r.x - u.y - f.z);
				this = new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			else if (u.y > f.z)
			{
				s = 2 * (float)Math.Sqrt(1 + u.y - r.x - f.z);
				this = new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			else
			{
				s = 2 * (float)Math.Sqrt(1 + f.z - r.x - u.y);
				this = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
			}
		}

		private static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		private static Vector3 Normalize(Vector3 v)
		{
			return v * (1 / (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z));
		}

		public override string ToString()
		{
			return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ", " + w.ToString("0.##") + ")";
		}
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static float value
		{
			// Lies in [0, 1) as System.Random gives it; Unity's Random.value can also return 1.
			get { return generator.NextSingle(); }
		}
	}

	public static class Time
	{
		/// <summary>
		/// Plain fields that the host sets, where Unity's time and deltaTime are read-only and
		/// advanced by the engine.
		/// </summary>
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 800 by 600 screen; Unity reports the real window size.
		/// </summary>
		public static int width = 800;
		public static int height = 600;
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector3 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + width + ", " + height + ")";
		}
	}

	public static class GUI
	{
		public static Vector3? click;  // the point that the host has clicked in this frame, if any

		public static void Box(Rect position, string text)
		{
			Draw("Box", position, text);
		}

		public static void Label(Rect position, string text)
		{
			Draw("Label", position, text);
		}

		public static bool Button(Rect position, string text)
		{
			Draw("Button", position, text);
			return click.HasValue && position.Contains(click.Value);
		}

		private static void Draw(string control, Rect position, string text)
		{
			Console.WriteLine("GUI " + control + " " + position + " \"" + text + "\"");
		}
	}
}
