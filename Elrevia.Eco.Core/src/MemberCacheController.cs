/*
 * Defines the common base for the per-feature cache controllers that ClassCachePolicy creates.
 * Each controller reads and writes one structural feature's current value, fetched value and raw
 * content on a TBoldObject. Subclasses supply the feature through get_StructralFeature, and the
 * shared helpers go through it, so Changed, PreChange and SetOldValue act on the subclass's
 * feature. PreChange and SetOldValue reach the old-value handler through the owning policy, which
 * takes it from its system. The policy and its system must therefore be set before these helpers
 * run.
 */
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{

	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public abstract partial class MemberCacheController
	{
		private ClassCachePolicy policy;

		protected ClassCachePolicy ClassCachePolicy { get { ClassCachePolicy b = policy; return b; } }

		protected IStructuralFeature StructuralFeature { get { IStructuralFeature b = this.get_StructralFeature(); return b; } }

		protected MemberCacheController(ClassCachePolicy Owner) => policy = Owner;

		/// <summary>
		/// This is virtual so a subclass can change how it notifies. The base reports the change to
		/// the owning object with the flag set to false.
		/// </summary>
		protected virtual void Changed(TBoldObject OwningObject) => OwningObject.MemberChanged(StructuralFeature, false);

		/// <summary>
		/// This must run before the new value is written, because the handler may copy the member's
		/// current content as its old value.
		/// </summary>
		protected void PreChange(TBoldObject OwningObject) => this.ClassCachePolicy.OldValueHandler.MemberValuePreChange(OwningObject, StructuralFeature);

		/// <summary>
		/// This hands a caller-supplied value to the handler as the member's old value. PreChange,
		/// by contrast, lets the handler read the old value from the object itself.
		/// </summary>
		protected void SetOldValue(TBoldObject OwningObject, object Value) => this.ClassCachePolicy.OldValueHandler.SetOldValue(OwningObject, StructuralFeature, Value);

		protected abstract IStructuralFeature get_StructralFeature();

		public abstract void SetCurrentValue_cache(TBoldObject OwningObject, object value);

		public abstract object GetCurrentValue_cache(TBoldObject OwningObject);

		/// <summary>
		/// The parameters come in the order value, then object, which is the reverse of
		/// SetFetchedValue.
		/// </summary>
		public abstract void SetCurrentAndFetchedValue(object Value, TBoldObject OwningObject);

		public abstract void SetFetchedValue(TBoldObject OwningObject, object Value);

		public abstract object GetFetchedValue(TBoldObject OwningObject);

		public abstract object GetBoxedContent(TBoldObject OwningObject);

		public void Free() => global::Elrevia.Delphi.TObjectHelper.Free((object)this);

		public class MemberCacheControllerClassRef : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType() => global::Elrevia.Delphi.TObjectHelper.ClassType((object)this);

		[TMethod(4u)]
		public static string ClassName(MemberCacheControllerClassRef Self) => global::Elrevia.Delphi.TObjectHelper.ClassName((ClassReference)Self);

		[TMethod(4u)]
		public static bool ClassNameIs(MemberCacheControllerClassRef Self, [In] string Name) => global::Elrevia.Delphi.TObjectHelper.ClassNameIs((ClassReference)Self, Name);

		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(MemberCacheControllerClassRef Self) => global::Elrevia.Delphi.TObjectHelper.ClassParent((ClassReference)Self);

		[TMethod(4u)]
		public static global::System.Type ClassInfo(MemberCacheControllerClassRef Self) => global::Elrevia.Delphi.TObjectHelper.ClassInfo((ClassReference)Self);

		[TMethod(4u)]
		public static bool InheritsFrom(MemberCacheControllerClassRef Self, ClassReference AClass) => global::Elrevia.Delphi.TObjectHelper.InheritsFrom((ClassReference)Self, AClass);

		[TMethod(4u)]
		public static global::System.Reflection.MemberInfo MethodAddress(MemberCacheControllerClassRef Self, [In] string AName) => global::Elrevia.Delphi.TObjectHelper.MethodAddress((ClassReference)Self, AName);

		[TMethod(4u)]
		public static string MethodName(MemberCacheControllerClassRef Self, global::System.Reflection.MemberInfo ACode) => global::Elrevia.Delphi.TObjectHelper.MethodName((ClassReference)Self, ACode);

		public object FieldAddress([In] string AName) => global::Elrevia.Delphi.TObjectHelper.FieldAddress((object)this, AName);

		public void Dispatch(ref object Message) => global::Elrevia.Delphi.TObjectHelper.Dispatch((object)this, ref Message);
	}
}
