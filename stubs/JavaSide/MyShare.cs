// Stand-in for the Java side of the device's share sheet (com.share.MyShare), not the device: it
// records what was handed to it.
using System.Collections.Generic;

namespace JavaSide
{
	public static class MyShare
	{
		/// <summary>The files handed to the share sheet, in order.</summary>
		public static readonly List<string> sharedFiles = new List<string>();

		internal static object CallStatic(string methodName, object[] args)
		{
			if (methodName != "ShareImage")
			{
				throw new System.Exception("java.lang.NoSuchMethodError: " + methodName);
			}
			sharedFiles.Add((string)args[0]);
			System.Console.WriteLine("Share sheet: " + args[0]);
			return null;
		}
	}
}
