/*
 * Reaches the locator behind a single-valued association end of an object, and offers object-style
 * helper operations that each forward to TObjectHelper. GetLocatorx first calls
 * EnsurememberContentsCurrent on the owning object for the end. It then fetches the controller
 * registered for that end, casts it to TBoldAbstractObjectReferenceController and asks it for the
 * owning object's locator. The static helpers take a SingleLinkSupportCreator class reference as
 * their subject, while the instance helpers pass this.
 */
using Elrevia.Delphi;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public partial class TBoldSingleLinkSupport
	{
		public static IDefaultCacheLocatorInternal GetLocatorx(TBoldObject OwningObject, IAssociationEnd AssociationEnd)
		{
			// This call comes before the controller lookup so the locator is read only after it
			// has run. The cast on the next line throws InvalidCastException if the end's
			// controller is not an object reference controller.
			OwningObject.EnsurememberContentsCurrent(AssociationEnd);
			return ((TBoldAbstractObjectReferenceController)OwningObject.GetControllerForMember(AssociationEnd)).GetLocator(OwningObject);
		}
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		/// <summary>
		/// Class reference type that serves as the Self parameter of the static helpers below.
		/// </summary>
		public class SingleLinkSupportCreator : ClassReference {}
		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		[TMethod(0x00000004)]
		public static string ClassName(SingleLinkSupportCreator Self)
		{
			return TObjectHelper.ClassName((ClassReference)Self);
		}
		[TMethod(0x00000004)]
		public static bool ClassNameIs(SingleLinkSupportCreator Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
		}
		[TMethod(0x00000004)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(SingleLinkSupportCreator Self)
		{
			return TObjectHelper.ClassParent((ClassReference)Self);
		}
		[TMethod(0x00000004)]
		public static Type ClassInfo(SingleLinkSupportCreator Self)
		{
			return TObjectHelper.ClassInfo((ClassReference)Self);
		}
		[TMethod(0x00000004)]
		public static bool InheritsFrom(SingleLinkSupportCreator Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
		}
		[TMethod(0x00000004)]
		public static MemberInfo MethodAddress(SingleLinkSupportCreator Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference)Self, AName);
		}
		[TMethod(0x00000004)]
		public static string MethodName(SingleLinkSupportCreator Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName((ClassReference)Self, ACode);
		}
		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		// STATIC CONSTRUCTOR
		static TBoldSingleLinkSupport()
		{
			// Runs the static constructor of BoldSystem before this type is first used.
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
		}
	}
}
