// Stand-in for the game engine's Java bridge (Unity 4.x API), not the engine: no Java runtime here,
// so each class name is handed to a stand-in of that Java-side SDK (stubs/JavaSide); an unknown class
// throws, as it does off a device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public virtual void Call(string methodName, params object[] args)
		{
			throw new Exception("java.lang.NoSuchMethodError: " + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly Dictionary<string, Func<string, object[], object>> classes = new Dictionary<string, Func<string, object[], object>>()
		{
			{ "com.trsoft.trpay.MyPay", JavaSide.MyPay.CallStatic },
			{ "com.gdt.ad.MyGDTAD", JavaSide.MyGDTAD.CallStatic },
			{ "com.share.MyShare", JavaSide.MyShare.CallStatic },
		};

		readonly Func<string, object[], object> staticMethods;

		public AndroidJavaClass(string className)
		{
			if (!classes.TryGetValue(className, out staticMethods))
			{
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			}
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)staticMethods(methodName, args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			staticMethods(methodName, args);
		}
	}
}
