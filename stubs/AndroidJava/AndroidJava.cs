// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNIHelper): answers as a
// device without the Java class does, so every constructor and call throws. Its only caller is obsolete code.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal AndroidJavaObject()
		{
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			throw NotAvailable(methodName);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			throw NotAvailable(methodName);
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			throw NotAvailable(fieldName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			throw NotAvailable(fieldName);
		}

		public IntPtr GetRawObject()
		{
			throw NotAvailable("GetRawObject");
		}

		internal static Exception NotAvailable(string name)
		{
			return new Exception("Java not available: " + name);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			throw new Exception("AndroidJavaClass not available: " + className);
		}
	}

	public static class AndroidJNIHelper
	{
		public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array)
		{
			throw AndroidJavaObject.NotAvailable("ConvertFromJNIArray");
		}
	}
}
