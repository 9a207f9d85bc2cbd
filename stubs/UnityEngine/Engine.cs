// Stand-in for the Unity engine (UnityEngine), which can't run here and which no registry serves:
// the running scene, the scenes the host registers, the player loop, physics raycasts, PlayerPrefs
// kept in memory, the screen, time and the log, with only the members that the game's scripts and
// the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Application
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly Dictionary<object, Action> scenes = new Dictionary<object, Action>();
		static List<MonoBehaviour> waitingForScene;
		static Action sceneToLoad;
		static float time;

		public static bool quitRequested { get; private set; }

		public static void Quit()
		{
			quitRequested = true;
		}

		//Хост регистрирует сцену под её номером и именем
		public static void AddScene(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = build;
			scenes[name] = build;
		}

		//Сцена грузится в начале следующего кадра
		public static void LoadLevel(int index)
		{
			sceneToLoad = scenes[index];
		}

		public static void LoadLevel(string name)
		{
			sceneToLoad = scenes[name];
		}

		//Один кадр игрового цикла длиной deltaTime
		public static void RunFrame(float deltaTime)
		{
			if (sceneToLoad != null)
				Load();
			Time.deltaTime = deltaTime;
			time += deltaTime;
			//Созданные в Start начнут со следующего кадра
			List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour behaviour in behaviours)
				if (behaviour.gameObject.alive && started.Add(behaviour))
					Call(behaviour, "Start");
			foreach (MonoBehaviour behaviour in behaviours)
				if (behaviour.gameObject.alive && behaviour.enabled && started.Contains(behaviour))
					Call(behaviour, "Update");
			foreach (Routine routine in routines.ToList())
				if (time >= routine.resumeAt - 1e-4f)
				{
					routines.Remove(routine);
					Resume(routine);
				}
		}

		static void Load()
		{
			Action build = sceneToLoad;
			sceneToLoad = null;
			foreach (GameObject go in objects.ToList())
				Object.DestroyImmediate(go);
			routines.Clear();
			started.Clear();
			waitingForScene = new List<MonoBehaviour>();
			build();
			List<MonoBehaviour> waiting = waitingForScene;
			waitingForScene = null;
			foreach (MonoBehaviour behaviour in waiting)
				Call(behaviour, "OnEnable");
		}

		//OnEnable при появлении; в строящейся сцене - когда все её объекты созданы
		internal static void Enable(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null)
				return;
			if (waitingForScene != null)
				waitingForScene.Add(behaviour);
			else
				Call(behaviour, "OnEnable");
		}

		internal static void Resume(Routine routine)
		{
			if (!routine.owner.gameObject.alive || !routine.steps.MoveNext())
				return;
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.resumeAt = time + (wait == null ? 0 : wait.seconds);
			routines.Add(routine);
		}

		//Методы жизненного цикла находятся по имени, как в Unity
		internal static void Call(MonoBehaviour behaviour, string method)
		{
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (info != null)
				info.Invoke(behaviour, null);
		}
	}

	public struct LayerMask
	{
		public int value;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		//Ближайший включённый коллайдер на слоях маски; коллайдер, в котором начинается луч, не задевается
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			Vector3 unit = direction * (1 / Vector3.Distance(direction, Vector3.zero));
			foreach (SphereCollider sphere in Object.FindObjectsOfType(typeof(SphereCollider)))
			{
				if (!sphere.enabled || (layerMask & (1 << sphere.gameObject.layer)) == 0)
					continue;
				Vector3 fromCentre = origin - sphere.transform.position;
				float along = Dot(fromCentre, unit);
				float outside = Dot(fromCentre, fromCentre) - sphere.radius * sphere.radius;
				float reach = along * along - outside;
				if (outside <= 0 || reach < 0)
					continue;
				float distance = -along - (float)Math.Sqrt(reach);
				if (distance >= 0 && distance <= nearest)
				{
					nearest = distance;
					hitInfo.collider = sphere;
				}
			}
			return hitInfo.collider != null;
		}

		static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public static class Screen
	{
		public static int height = 600;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
