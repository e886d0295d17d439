/*
 * Provides a typed indexer over the element list for roles, and an IComparer that orders classes
 * by name. The comparer casts both arguments to TMoldClass and compares their Name strings
 * case-sensitively under the invariant culture, so a sort that uses it does not change with the
 * current thread's culture.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Elrevia.Delphi.Exceptions;
using Elrevia.Eco.Internal.Units;
using System.Collections.Generic;
namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldMeta")]
	public class TMoldRoleList : TMoldElementList
		{

		/// <summary>
		/// as yields null for a stored element that is not a role; an out-of-range index throws
		/// from the base ArrayList.
		/// </summary>
		private TMoldRole GetRoleAt(int index)
			{
			return BaseGetItem( index) as TMoldRole;
			}			// GetRoleAt
		

		[IndexerName("Items")]
		[Browsable(false)]
		public TMoldRole this[int index]
			{
			get
				{
				return GetRoleAt(index);
				}
			}
		

		static TMoldRoleList()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			}
		}

	internal partial class MoldClassNameComparer : IComparer
		{

		/// <summary>
		/// Both arguments must be TMoldClass instances; otherwise the cast throws
		/// InvalidCastException. A null argument throws NullReferenceException when Name is read.
		/// For example, the names "Order" and "Person" give a negative result, so "Order" sorts
		/// first.
		/// </summary>
		public System.Int32 Compare(System.Object x, System.Object y)
			{
			// A null Name compares as less than any other string rather than throwing.
			return System.String.Compare(((TMoldClass) x).Name, ((TMoldClass) y).Name, false, System.Globalization.CultureInfo.InvariantCulture);
			}			// Compare
		

		/// <summary>
		/// Free and the class-level members below forward to TObjectHelper; the nested handle type
		/// serves only as their Self parameter type.
		/// </summary>
		public void Free()
			{
			TObjectHelper.Free( this);
			}

		public class ClassNameComparerHandle : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
			{
			return TObjectHelper.ClassType( this);
			}

		[TMethodAttribute((uint) 4)]
		static public System.String ClassName(MoldClassNameComparer.ClassNameComparerHandle Self)
			{
			return TObjectHelper.ClassName( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public System.Boolean ClassNameIs(MoldClassNameComparer.ClassNameComparerHandle Self, [In] System.String Name)
			{
			return TObjectHelper.ClassNameIs( Self, Name);
			}

		[TMethodAttribute((uint) 4)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		static public ClassReference ClassParent(MoldClassNameComparer.ClassNameComparerHandle Self)
			{
			return TObjectHelper.ClassParent( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public Type ClassInfo(MoldClassNameComparer.ClassNameComparerHandle Self)
			{
			return TObjectHelper.ClassInfo( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public System.Boolean InheritsFrom(MoldClassNameComparer.ClassNameComparerHandle Self, ClassReference AClass)
			{
			return TObjectHelper.InheritsFrom( Self, AClass);
			}

		[TMethodAttribute((uint) 4)]
		static public MemberInfo MethodAddress(MoldClassNameComparer.ClassNameComparerHandle Self, [In] System.String AName)
			{
			return TObjectHelper.MethodAddress( Self, AName);
			}

		[TMethodAttribute((uint) 4)]
		static public System.String MethodName(MoldClassNameComparer.ClassNameComparerHandle Self, MemberInfo ACode)
			{
			return TObjectHelper.MethodName( Self, ACode);
			}

		public System.Object FieldAddress([In] System.String AName)
			{
			return TObjectHelper.FieldAddress( this, AName);
			}

		public void Dispatch(ref Object Message)
			{
			TObjectHelper.Dispatch( this, ref Message);
			}

		/// <summary>
		/// Runs the BoldMeta unit type's class constructor before this class's statics are used.
		/// </summary>
		static MoldClassNameComparer()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
			}
		}

}
