/*
 * Declares the contract for tracking the old values of members on TBoldObject instances.
 * Implementations keep these values in a Datablock and expose it through OldValues by way of the
 * protected GetOldValues hook. Cache controllers call MemberValuePreChange before they overwrite a
 * member and call SetOldValue to store a value they supply. MemberPersistenceStatePreChange is the
 * hook for reacting before a member's persistence state changes to NewState.
 */
using System;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{

	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public abstract partial class TBoldAbstractOldValueHandler
	{
		[System.ComponentModel.Browsable(false)]
		public Datablock OldValues { get { Datablock a = this.GetOldValues(); return a; } }

		protected abstract Datablock GetOldValues();

		/// <summary>
		/// This is called before the member's value changes, while the object still holds the value
		/// that is about to be replaced.
		/// </summary>
		public abstract void MemberValuePreChange(TBoldObject OwningObject, IStructuralFeature StructuralFeature);

		public abstract void MemberPersistenceStatePreChange(TBoldObject OwningObject, IStructuralFeature StructuralFeature, PersistenceState NewState);

		/// <summary>
		/// The old value is supplied by the caller rather than read from the object.
		/// </summary>
		public abstract void SetOldValue(TBoldObject OwningObject, IStructuralFeature StructuralFeature, object NewValue);

		/// <summary>
		/// Free and the class-reference members below forward to TObjectHelper.
		/// </summary>
		public void Free() => global::Elrevia.Delphi.TObjectHelper.Free((object)this);

		public class OldValueHandlerClassRef : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType() => global::Elrevia.Delphi.TObjectHelper.ClassType((object)this);

		[TMethod(4u)]
		public static string ClassName(OldValueHandlerClassRef Self) => global::Elrevia.Delphi.TObjectHelper.ClassName((ClassReference)Self);

		[TMethod(4u)]
		public static bool ClassNameIs(OldValueHandlerClassRef Self, [In] string Name) => global::Elrevia.Delphi.TObjectHelper.ClassNameIs((ClassReference)Self, Name);

		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(OldValueHandlerClassRef Self) => global::Elrevia.Delphi.TObjectHelper.ClassParent((ClassReference)Self);

		[TMethod(4u)]
		public static global::System.Type ClassInfo(OldValueHandlerClassRef Self) => global::Elrevia.Delphi.TObjectHelper.ClassInfo((ClassReference)Self);

		[TMethod(4u)]
		public static bool InheritsFrom(OldValueHandlerClassRef Self, ClassReference AClass) => global::Elrevia.Delphi.TObjectHelper.InheritsFrom((ClassReference)Self, AClass);

		[TMethod(4u)]
		public static global::System.Reflection.MemberInfo MethodAddress(OldValueHandlerClassRef Self, [In] string AName) => global::Elrevia.Delphi.TObjectHelper.MethodAddress((ClassReference)Self, AName);

		[TMethod(4u)]
		public static string MethodName(OldValueHandlerClassRef Self, global::System.Reflection.MemberInfo ACode) => global::Elrevia.Delphi.TObjectHelper.MethodName((ClassReference)Self, ACode);

		public object FieldAddress([In] string AName) => global::Elrevia.Delphi.TObjectHelper.FieldAddress((object)this, AName);

		public void Dispatch(ref object Message) => global::Elrevia.Delphi.TObjectHelper.Dispatch((object)this, ref Message);
	}
}
