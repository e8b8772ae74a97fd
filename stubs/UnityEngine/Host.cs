// Stand-in for the Unity engine (UnityEngine): the host's part. What the Unity player does around the scripts: it
// clears the world, registers scenes and prefabs, runs frames and hands on input (keys, and the pointer's messages
// to the object pressed). Used by the example and the tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static GameObject pressed;
		static bool pressing, releasing;

		// Clears the world: objects, coroutines, saved preferences, time, scenes, prefabs and input.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray()) go.DestroyNow();
			GameObject.all.Clear();
			Coroutine.running.Clear();
			scenes.Clear();
			Resources.assets.Clear();
			PlayerPrefs.DeleteAll();
			Input.Reset();
			pressed = null;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Application.loadedLevel = 0;
			Application.isQuitting = false;
			Random.InitState(1);
			// As a fresh start of the player, the scripts' static fields (their Manager singletons) are cleared.
			foreach (Type type in typeof(Host).Assembly.GetTypes())
				if (typeof(MonoBehaviour).IsAssignableFrom(type) && !type.ContainsGenericParameters)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}

		// Every live object, in creation order.
		public static GameObject[] objects { get { return GameObject.all.ToArray(); } }

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }

		// A prefab: an asset out of the world, never awake, until Instantiate copies it. Build it inactive, so that
		// none of its scripts wakes before it is registered; its copies are active.
		public static void RegisterPrefab(string path, Object prefab)
		{
			GameObject go = prefab as GameObject;
			if (go)
			{
				go.asset = true;
				go.SetActive(true);
				go.transform.ForEachInTree(child => GameObject.all.Remove(child));
			}
			Resources.assets[path] = prefab;
		}

		public static void PressKey(KeyCode key) { Input.PressKey(key); }

		// The pointer goes down on the object, at its point on screen, at the next frame, which sends it OnMouseDown;
		// each frame after that sends OnMouseDrag, until the frame after Release sends OnMouseUp, as Unity does.
		public static void Press(GameObject go)
		{
			pressed = go;
			pressing = true;
			releasing = false;
			Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
		}

		public static void MovePointer(float dx, float dy) { Input.mousePosition += new Vector3(dx, dy, 0f); }

		public static void Release() { releasing = true; }

		static void SendPointer()
		{
			GameObject go = pressed;
			if (!go) return;
			if (pressing) go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			else if (!releasing) go.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			pressing = false;
			if (!releasing) return;
			pressed = null;
			go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
		}

		// One frame of the given length: pending Starts, FixedUpdate, the pointer's messages, Update, coroutines,
		// LateUpdate, end of frame.
		public static void Frame(float seconds)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.realtimeSinceStartup += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			List<Behaviour> behaviours = new List<Behaviour>();
			foreach (GameObject go in GameObject.all.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (c is Behaviour) behaviours.Add((Behaviour)c);
			foreach (Behaviour b in behaviours)
				if (b.live && !b.started) { b.started = true; b.CallMagic("Start"); }
			foreach (Behaviour b in behaviours) if (b.live && b.started) b.CallMagic("FixedUpdate");
			SendPointer();
			foreach (Behaviour b in behaviours) if (b.live && b.started) b.CallMagic("Update");
			Coroutine.Resume(false);
			foreach (Behaviour b in behaviours) if (b.live && b.started) b.CallMagic("LateUpdate");
			Coroutine.Resume(true);
		}

		public static void Run(float seconds, float step = 1f / 60f)
		{
			for (float t = 0f; t < seconds - 1e-5f; t += step) Frame(step);
		}
	}
}
