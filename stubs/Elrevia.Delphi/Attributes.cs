// Stands in for the Elrevia.Delphi language runtime library: the attributes its compiler puts on
// the core's code. They only record what they are given.
using System;

namespace Elrevia.Delphi
{
	/// <summary>Names the source unit a class was compiled from.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class TUnitNameAttribute : Attribute
	{
		public TUnitNameAttribute(string unitName)
		{
			UnitName = unitName;
		}

		public string UnitName { get; }
	}

	/// <summary>Marks a constant whose value is the key of a resource string.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TResourceKeyStringAttribute : Attribute
	{
	}

	/// <summary>Flags of a method; 4 marks a class (static) method that takes its metaclass as Self.</summary>
	public enum TMethodImplementationFlags : uint
	{
		MethodIs = 4
	}

	/// <summary>Method information flags; miClassMethod has the same bit as MethodIs.</summary>
	public enum MethodInfoAttribute : uint
	{
		miClassMethod = 4
	}

	/// <summary>Records the method flags the runtime's compiler gave a method.</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class TMethodAttribute : Attribute
	{
		public TMethodAttribute(uint flags)
		{
			Flags = flags;
		}

		public TMethodAttribute(TMethodImplementationFlags flags) : this((uint)flags)
		{
		}

		public TMethodAttribute(MethodInfoAttribute info) : this((uint)info)
		{
		}

		public uint Flags { get; }
	}

	/// <summary>Says which runtime type a value stands for (a metaclass returned as ClassReference).</summary>
	[AttributeUsage(AttributeTargets.ReturnValue | AttributeTargets.Parameter | AttributeTargets.Field)]
	public sealed class TAliasTypeAttribute : Attribute
	{
		public TAliasTypeAttribute(Type aliasType)
		{
			AliasType = aliasType;
		}

		public Type AliasType { get; }
	}

	/// <summary>Keeps the source name of a member whose .NET name differs (a named constructor).</summary>
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
	public sealed class TIdentifierAttribute : Attribute
	{
		public TIdentifierAttribute(string identifier)
		{
			Identifier = identifier;
		}

		public string Identifier { get; }
	}
}
