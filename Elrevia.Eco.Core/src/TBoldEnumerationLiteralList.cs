/*
 * Builds an enumeration literal collection by reflection over a .NET enum type. The constructor
 * reads names and values once and pairs them by position into TBoldEnumLiteral objects, which
 * indexing returns directly. Count reports zero if the array is unset. The other members pass
 * object-model queries to TObjectHelper, and the static constructor runs BoldSystemRT's
 * initialization first.
 */
using System;
using Elrevia.Eco.UmlRt;
using System.Reflection;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public partial class TBoldEnumerationLiteralList : IEnumerationLiteralCollection
	{
		// Interface members over the get_/set_ methods of this class.
		int IEnumerationLiteralCollection.Count { get => get_Count(); }
		IEnumerationLiteral IEnumerationLiteralCollection.this[int Index] { get => get_Item(Index); }
		private TBoldEnumLiteral[] enumLiterals;

		#region Property getters

		public int get_Count()
		{
			int result;
			TBoldEnumLiteral[] literals = this.enumLiterals;
			// The constructor always sets the array unless it throws, so the null branch returns 0
			// only for an unset field.
			result = literals != null ? literals.Length : 0;
			return result;
		}

		public IEnumerationLiteral get_Item(int Index)
		{
			// An index out of range raises IndexOutOfRangeException from the array.
			return this.enumLiterals[Index];
		}

		#endregion

		#region Constructors and initializers

		public TBoldEnumerationLiteralList(Type enumType)
		{
			// Enum.GetNames and Enum.GetValues order members the same way, by underlying value, so
			// index LIndex refers to the same member in both. Example: for enum { A = 2, B = 1 }
			// they give [B, A] and [1, 2], so literal 0 is B with 1. A type that is not an enum
			// makes these calls throw ArgumentException.
			string[] names = System.Enum.GetNames(enumType);
			System.Collections.IList values = System.Enum.GetValues(enumType);
			// The values come back as a System.Array, which implements IList, so Count is its
			// length.
			this.enumLiterals = new TBoldEnumLiteral[values.Count];
			for (int LIndex = 0; LIndex < values.Count; LIndex++)
			{
				this.enumLiterals[LIndex] = new TBoldEnumLiteral(names[LIndex], values[LIndex]);
			}
		}

		static TBoldEnumerationLiteralList()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
		#endregion Constructors and initializers

		#region Methods

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		/// <summary>
		/// Class-reference type that serves as the Self parameter of the static class-level methods
		/// below.
		/// </summary>
		public class EnumLiteralListSelf : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(4u)]
		public static string ClassName(EnumLiteralListSelf Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(EnumLiteralListSelf Self,
			[System.Runtime.InteropServices.In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(EnumLiteralListSelf Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static global::System.Type ClassInfo(EnumLiteralListSelf Self)
		{
			global::System.Type result;
			result = TObjectHelper.ClassInfo(Self);
			return result;
		}

		[TMethod(4u)]
		public static bool InheritsFrom(EnumLiteralListSelf Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(
			 EnumLiteralListSelf Self,
			[System.Runtime.InteropServices.In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(
			 EnumLiteralListSelf Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([System.Runtime.InteropServices.In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		#endregion Methods
	}
}
