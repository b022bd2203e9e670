// Stand-in for the Unity engine's Android Java bridge: Java classes are C# stand-ins looked up by Java class name, and calls go to them by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// Java class name -> the C# class standing in for it.
		static readonly Dictionary<string, Type> s_Classes = new Dictionary<string, Type>
		{
			{ "com.bridelio.unityCall.UnityCallImpl", typeof(com.bridelio.unityCall.UnityCallImpl) },
		};

		protected Type m_Class;
		protected object m_Object;

		protected AndroidJavaObject()
		{
		}

		internal AndroidJavaObject(object target)
		{
			m_Object = target;
			m_Class = target.GetType();
		}

		internal static Type FindClass(string className)
		{
			Type type;
			s_Classes.TryGetValue(className, out type);
			return type;
		}

		public void Call(string methodName, params object[] args)
		{
			Dispatch(m_Object, methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Convert<T>(Dispatch(m_Object, methodName, args));
		}

		// A missing field answers null (an empty string for a string).
		public T GetStatic<T>(string fieldName)
		{
			object value = null;
			if (m_Class != null)
			{
				FieldInfo field = m_Class.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
				PropertyInfo property = m_Class.GetProperty(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
				if (field != null)
					value = field.GetValue(null);
				else if (property != null)
					value = property.GetValue(null, null);
				else if (typeof(T) == typeof(string))
					value = string.Empty;
			}
			return Convert<T>(value);
		}

		public void Dispose()
		{
		}

		// A method of that name and argument count is called; otherwise a generic
		// Invoke(string method, object[] args) on the stand-in receives the call.
		object Dispatch(object target, string methodName, object[] args)
		{
			if (m_Class == null)
				return null;
			args = args ?? new object[0];
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			foreach (MethodInfo method in m_Class.GetMethods(flags))
			{
				if (method.Name == methodName && method.GetParameters().Length == args.Length)
					return method.Invoke(target, args);
			}
			MethodInfo generic = m_Class.GetMethod("Invoke", flags, null, new[] { typeof(string), typeof(object[]) }, null);
			return generic != null ? generic.Invoke(target, new object[] { methodName, args }) : null;
		}

		static T Convert<T>(object value)
		{
			if (value == null)
				return default(T);
			if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(value);
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			m_Class = FindClass(className);
		}
	}
}
