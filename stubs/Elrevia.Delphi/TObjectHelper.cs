// Stands in for the Elrevia.Delphi language runtime library: the methods every class inherits
// from the root object, done over .NET reflection.
using System;
using System.Reflection;

namespace Elrevia.Delphi
{
	public static class TObjectHelper
	{
		private const BindingFlags AnyMember = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase;

		/// <summary>Releases the object: disposes it when it is disposable; null is ignored.</summary>
		public static void Free(object obj)
		{
			IDisposable disposable = obj as IDisposable;
			if (disposable != null)
				disposable.Dispose();
		}

		public static ClassReference ClassType(object obj)
		{
			return ClassReference.Of(obj.GetType());
		}

		public static string ClassName(ClassReference cls)
		{
			Type type = cls.InstanceType;
			return type == null ? null : type.Name;
		}

		/// <summary>Class names compare without regard to case.</summary>
		public static bool ClassNameIs(ClassReference cls, string name)
		{
			return string.Equals(ClassName(cls), name, StringComparison.OrdinalIgnoreCase);
		}

		public static ClassReference ClassParent(ClassReference cls)
		{
			return cls.Parent;
		}

		public static Type ClassInfo(ClassReference cls)
		{
			return cls.InstanceType;
		}

		/// <summary>True when the class is aClass or descends from it.</summary>
		public static bool InheritsFrom(ClassReference cls, ClassReference aClass)
		{
			if (aClass == null || aClass.InstanceType == null || cls.InstanceType == null)
				return false;
			return aClass.InstanceType.IsAssignableFrom(cls.InstanceType);
		}

		/// <summary>The class's method of that name (any case), or null.</summary>
		public static MemberInfo MethodAddress(ClassReference cls, string name)
		{
			Type type = cls.InstanceType;
			if (type == null)
				return null;
			MemberInfo[] methods = type.GetMember(name, MemberTypes.Method, AnyMember | BindingFlags.FlattenHierarchy);
			return methods.Length == 0 ? null : methods[0];
		}

		/// <summary>The name of a method of the class, or the empty string when it is none of its methods.</summary>
		public static string MethodName(ClassReference cls, MemberInfo code)
		{
			Type type = cls.InstanceType;
			if (code == null || type == null || code.DeclaringType == null || !code.DeclaringType.IsAssignableFrom(type))
				return "";
			return code.Name;
		}

		/// <summary>The object's field of that name (any case) as a FieldInfo, or null.</summary>
		public static object FieldAddress(object obj, string name)
		{
			for (Type type = obj.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, AnyMember | BindingFlags.DeclaredOnly);
				if (field != null)
					return field;
			}
			return null;
		}

		/// <summary>
		/// Hands the message to the object's DefaultHandler(ref object) where it has one; the root
		/// object's default handler does nothing.
		/// </summary>
		public static void Dispatch(object obj, ref object message)
		{
			MethodInfo handler = obj.GetType().GetMethod("DefaultHandler", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(object).MakeByRefType() }, null);
			if (handler == null)
				return;
			object[] args = new object[] { message };
			handler.Invoke(obj, args);
			message = args[0];
		}
	}
}
