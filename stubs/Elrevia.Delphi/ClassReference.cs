// Stands in for the Elrevia.Delphi language runtime library: the metaclass base. A metaclass
// object stands for one class; its subclasses set FInstanceTypeHandle to that class and
// FClassParent to the metaclass of the class's parent.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Elrevia.Delphi
{
	public class ClassReference
	{
		protected RuntimeTypeHandle FInstanceTypeHandle;
		protected ClassReference FClassParent;

		private static readonly Dictionary<Type, ClassReference> byType = new Dictionary<Type, ClassReference>();

		public ClassReference()
		{
		}

		/// <summary>The class this metaclass stands for; null where a subclass set no handle.</summary>
		internal Type InstanceType
		{
			get { return Type.GetTypeFromHandle(FInstanceTypeHandle); }
		}

		/// <summary>The parent's metaclass; where none was set, the one of the class's .NET base type.</summary>
		internal ClassReference Parent
		{
			get
			{
				if (FClassParent == null && InstanceType != null && InstanceType.BaseType != null)
					return Of(InstanceType.BaseType);
				return FClassParent;
			}
		}

		/// <summary>
		/// The metaclass object of a class: the static metaclass object a nested metaclass type of
		/// the class holds for it, else one made here for the class.
		/// </summary>
		internal static ClassReference Of(Type type)
		{
			lock (byType)
			{
				ClassReference result;
				if (byType.TryGetValue(type, out result))
					return result;
			}
			ClassReference found = FindDeclared(type);
			if (found == null)
			{
				found = new ClassReference();
				found.FInstanceTypeHandle = type.TypeHandle;
			}
			lock (byType)
			{
				ClassReference result;
				if (!byType.TryGetValue(type, out result))
					byType[type] = result = found;
				return result;
			}
		}

		private static ClassReference FindDeclared(Type type)
		{
			foreach (Type nested in type.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!typeof(ClassReference).IsAssignableFrom(nested) || nested.ContainsGenericParameters)
					continue;
				RuntimeHelpers.RunClassConstructor(nested.TypeHandle);
				foreach (FieldInfo field in nested.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
				{
					ClassReference candidate = field.FieldType.IsClass ? field.GetValue(null) as ClassReference : null;
					if (candidate != null && candidate.InstanceType == type)
						return candidate;
				}
			}
			return null;
		}
	}
}
