// Stand-in for the Java side of the JK native SDK (com.bridelio.unityCall.UnityCallImpl) with nothing installed: it records each call and never replies.
using System.Collections.Generic;

namespace com.bridelio.unityCall
{
	public class UnityCallImpl
	{
		public class CallRecord
		{
			public readonly string Method;
			public readonly object[] Args;

			public CallRecord(string method, object[] args)
			{
				Method = method;
				Args = args;
			}
		}

		public static UnityCallImpl unityCall = new UnityCallImpl();
		public static readonly List<CallRecord> Calls = new List<CallRecord>();

		static UnityCallImpl()
		{
			UnityEngine.Engine.Resetting += () => Calls.Clear();
		}

		// Every method by name: getters answer an empty string, payRequest false (unpaid), the rest nothing.
		public object Invoke(string method, object[] args)
		{
			Calls.Add(new CallRecord(method, (object[])args.Clone()));
			if (method == "payRequest")
				return false;
			if (method.StartsWith("get"))
				return string.Empty;
			return null;
		}
	}
}
