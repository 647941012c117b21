// Stand-in for the Java side of the payment SDK (com.trsoft.trpay.MyPay), not the SDK: no store here,
// so every purchase is answered unpaid ("fail") to the object named at GetInstance. Only a test's own
// call to AnswerPaid makes it answer with the item's name, as a paid purchase does.
using UnityEngine;

namespace JavaSide
{
	public class MyPay : AndroidJavaObject
	{
		static bool answerPaid;
		readonly string receiver;

		public string appKey;
		public string channel;

		MyPay(string receiver)
		{
			this.receiver = receiver;
		}

		/// <summary>For a test only: the next purchases are answered as paid (true) or unpaid.</summary>
		public static void AnswerPaid(bool paid)
		{
			answerPaid = paid;
		}

		internal static object CallStatic(string methodName, object[] args)
		{
			if (methodName != "GetInstance")
			{
				throw new System.Exception("java.lang.NoSuchMethodError: " + methodName);
			}
			return new MyPay((string)args[0]);
		}

		public override void Call(string methodName, params object[] args)
		{
			if (methodName == "InitKeyAndChannel")
			{
				appKey = (string)args[0];
				channel = (string)args[1];
			}
			else if (methodName == "Buy")
			{
				GameObject.Find(receiver).SendMessage("PayResult", answerPaid ? (string)args[0] : "fail");
			}
			else
			{
				base.Call(methodName, args);
			}
		}
	}
}
