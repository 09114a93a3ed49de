// Stand-in for Unity's bridge to the phone's Java side (UnityEngine.AndroidJavaObject, AndroidJavaClass):
// there is no Java here, so each call is printed and answers a new object named after the call.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string _Name;
		public AndroidJavaObject(string className, params object[] args) { _Name = className; }

		static void Print(string name, string method, object[] args)
		{
			Console.WriteLine("[java] " + name + "." + method + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o._Name : a)) + ")");
		}
		public void Call(string method, params object[] args) { Print(_Name, method, args); }
		public T Call<T>(string method, params object[] args)
		{
			Print(_Name, method, args);
			return (T)(object)new AndroidJavaObject(_Name + "." + method + "()");
		}
		public void CallStatic(string method, params object[] args) { Print(_Name, method, args); }
		public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(_Name + "." + field); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
