// Stand-in for the Unity engine (UnityEngine), which can't run here and which no registry serves:
// the scene's GameObjects and their components, with Unity's names and only the members that the
// game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		internal Object Copy() => (Object)MemberwiseClone();

		//Копия объекта с компонентами и детьми, под именем "NAME(Clone)"
		public static Object Instantiate(Object original)
		{
			GameObject clone = Clone((GameObject)original, null);
			clone.name = original.name + "(Clone)";
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = (GameObject)Instantiate(original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
			copy.transform.parent = parent;
			copy.transform.localPosition = parent == null ? original.transform.position : original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				Component c = (Component)component.Copy();
				c.gameObject = copy;
				copy.components.Add(c);
				Application.Enable(c);
			}
			foreach (Transform child in original.transform.children.ToList())
				Clone(child.gameObject, copy.transform);
			return copy;
		}

		/// <summary>
		/// Unity's Destroy waits until the end of the current frame, but this stub removes the
		/// object and its children at once.
		/// </summary>
		public static void Destroy(Object obj)
		{
			DestroyImmediate(obj);
		}

		//Убираем объект и его детей со сцены
		public static void DestroyImmediate(Object obj)
		{
			GameObject go = (GameObject)obj;
			if (!go.alive)
				return;
			go.alive = false;
			foreach (Transform child in go.transform.children.ToList())
				DestroyImmediate(child.gameObject);
			foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>())
			{
				Application.Call(behaviour, "OnDisable");
				Application.Call(behaviour, "OnDestroy");
			}
			go.transform.parent = null;
			Application.objects.Remove(go);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Application.objects.SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool alive = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Application.objects.Add(this);
			AddComponent<Transform>();
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			// Only OnEnable follows here, while Unity calls Awake before OnEnable, and this stub
			// never calls Awake.
			Application.Enable(component);
			return component;
		}

		public static GameObject Find(string name)
		{
			return Application.objects.FirstOrDefault(o => o.name == name);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Application.objects.Where(o => o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine)
		{
			Application.Resume(new Application.Routine { owner = this, steps = routine });
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	//Положение ребёнка хранится относительно родителя, поэтому он двигается вместе с ним
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);

		public Vector3 position
		{
			// Only the parent's position is added here, while Unity also applies the parent's
			// rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

		//Поворот в своих осях
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = world;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class MeshRenderer : Component
	{
		public bool enabled = true;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// isPlaying stays true from here on in this stub, while in Unity it turns false when
			// the clip ends.
			isPlaying = true;
		}

		//Звукового устройства нет: короткий звук ничего не меняет
		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public class GUIText : Behaviour
	{
		public string text;
		public int fontSize;
	}
}
