// Stand-in for the game's native Android class, com.example.passmsg.MainActivity, reached through
// UnityEngine.AndroidJavaClass: there is no device here. Each call is logged and kept in calls;
// CallStatic<T> answers from replies, which the start or a test fills.
using System.Collections.Generic;

namespace UnityEngine {

	public class AndroidJavaClass {
		public static List<string> calls = new List<string>();
		public static Dictionary<string, object> replies = new Dictionary<string, object>();
		string className;
		public AndroidJavaClass(string className){
			this.className = className;
		}
		public void CallStatic(string methodName, params object[] args){
			string call = methodName+"("+string.Join(", ", args)+")";
			calls.Add(call);
			Debug.Log(className+"."+call);
		}
		public T CallStatic<T>(string methodName, params object[] args){
			CallStatic(methodName, args);
			object reply;
			return replies.TryGetValue(methodName, out reply) ? (T)reply : default(T);
		}
	}
}
