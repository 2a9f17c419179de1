// Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts
// and the start call. Engine.Play is the engine's own frame loop, which a script never calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		// The engine's null test: an object is true while it exists.
		public static implicit operator bool(Object o){
			return o != null;
		}
		public static void DontDestroyOnLoad(Object target){
		}
	}

	public class GameObject : Object {
		public bool activeSelf = true;
		List<MonoBehaviour> components = new List<MonoBehaviour>();
		public GameObject(string name){
		}
		public T AddComponent<T>() where T : MonoBehaviour, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Engine.behaviours.Add(component);
			Engine.Call(component, "Awake");
			return component;
		}
		public void SetActive(bool value){
			activeSelf = value;
		}
		public void SendMessage(string methodName){
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}
		public void SendMessage(string methodName, SendMessageOptions options){
			SendMessage(methodName, null, options);
		}
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver){
			bool received = false;
			foreach(MonoBehaviour component in components.ToArray()){
				received |= Engine.Call(component, methodName, value);
			}
			if(!received && options == SendMessageOptions.RequireReceiver){
				Debug.LogError("SendMessage "+methodName+" has no receiver!");
			}
		}
	}

	public class MonoBehaviour : Object {
		public GameObject gameObject;
		internal bool started;
		public static void print(object message){
			Debug.Log(message);
		}
		public void StartCoroutine(IEnumerator routine){
			Engine.Step(routine);
		}
		public void Invoke(string methodName, float time){
			Engine.pending.Add(new Engine.Pending{ at = Time.time + time, target = this, method = methodName });
		}
	}

	/// <summary>
	/// The frame loop. Play moves game time on in fixed steps; each frame starts new behaviours,
	/// calls Update, resumes the coroutines and runs the Invokes that are due. An exception in a
	/// script is logged and the loop goes on, as in the engine.
	/// </summary>
	public static class Engine {
		public const float step = 0.125f;
		internal static int frame;
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal class Pending { public float at; public IEnumerator routine; public MonoBehaviour target; public string method; }
		internal static List<Pending> pending = new List<Pending>();

		public static void Play(float seconds){
			for(int frames = (int)Math.Ceiling(seconds / step); frames > 0; frames--){
				frame++;
				foreach(MonoBehaviour b in behaviours.ToArray()){
					if(!b.started){
						b.started = true;
						Call(b, "Start");
					}
				}
				foreach(MonoBehaviour b in behaviours.ToArray()){
					Call(b, "Update");
				}
				Input.down.Clear();
				foreach(Pending p in pending.ToArray()){
					if(p.at <= Time.time){
						pending.Remove(p);
						if(p.routine != null){
							Step(p.routine);
						}else{
							Call(p.target, p.method);
						}
					}
				}
			}
		}
		// Runs a coroutine to its next yield: a WaitForSeconds waits that much game time, any other
		// yield one frame.
		internal static void Step(IEnumerator routine){
			try{
				if(routine.MoveNext()){
					WaitForSeconds wait = routine.Current as WaitForSeconds;
					pending.Add(new Pending{ at = Time.time + (wait != null ? wait.seconds : step / 2), routine = routine });
				}
			}catch(Exception e){
				Debug.LogError(e);
			}
		}
		// Calls the named method, private ones too, when the behaviour has it; a returned IEnumerator
		// runs as a coroutine.
		internal static bool Call(MonoBehaviour target, string methodName, params object[] args){
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null){
				return false;
			}
			try{
				object result = method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
				if(result is IEnumerator){
					Step((IEnumerator)result);
				}
			}catch(TargetInvocationException e){
				Debug.LogError(e.InnerException);
			}
			return true;
		}
	}

	public static class Time {
		public static float time { get { return Engine.frame * Engine.step; } }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	public class AsyncOperation {
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum KeyCode { Escape }

	public static class Input {
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		// What the player does: the key counts as pressed during the next frame.
		public static void Press(KeyCode key){
			down.Add(key);
		}
		public static bool GetKeyDown(KeyCode key){
			return down.Contains(key);
		}
	}

	public static class Application {
		public static string loadedLevelName;
		public static AsyncOperation LoadLevelAsync(string levelName){
			loadedLevelName = levelName;
			Debug.Log("Loaded scene "+levelName);
			foreach(MonoBehaviour b in Engine.behaviours.ToArray()){
				Engine.Call(b, "OnLevelWasLoaded", 1);
			}
			return new AsyncOperation();
		}
		public static void OpenURL(string url){
			Debug.Log("OpenURL "+url);
		}
	}

	public static class Screen {
		public static bool fullScreen;
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, string> prefs = new Dictionary<string, string>();
		public static bool HasKey(string key){
			return prefs.ContainsKey(key);
		}
		public static string GetString(string key, string defaultValue = ""){
			string value;
			return prefs.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetString(string key, string value){
			prefs[key] = value;
		}
	}

	public static class Debug {
		public static void Log(object message){
			Console.WriteLine(message);
		}
		public static void LogWarning(object message){
			Console.WriteLine("Warning: "+message);
		}
		public static void LogError(object message){
			Console.WriteLine("Error: "+message);
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Texture2D : Object {
		public byte[] bytes;
	}

	public static class Resources {
		// Loads name.* from the Resources folder beside the program.
		public static Object Load(string path){
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] found = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*") : new string[0];
			return found.Length == 0 ? null : new TextAsset{ text = File.ReadAllText(found[0]) };
		}
	}

	/// <summary>
	/// Fetches a file path, a file:// or an http(s):// link when it is made; error is null on
	/// success, else the failure's message.
	/// </summary>
	public class WWW {
		static HttpClient client = new HttpClient{ Timeout = TimeSpan.FromSeconds(10) };
		byte[] bytes;
		public string error;
		public WWW(string url){
			try{
				if(url.StartsWith("http://") || url.StartsWith("https://")){
					bytes = client.GetByteArrayAsync(url).Result;
				}else{
					bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
				}
			}catch(Exception e){
				error = (e.InnerException ?? e).Message;
			}
		}
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D{ bytes = bytes }; } }
	}
}

namespace UnityEngine.SceneManagement {
}

namespace UnityEngine.UI {
}
