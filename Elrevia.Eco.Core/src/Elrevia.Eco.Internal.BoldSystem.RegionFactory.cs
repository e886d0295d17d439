/*
 * Defines the base type for factories that map objects and their members to regions within a
 * TBoldSystem. Subclasses supply both lookups: one fills a list the caller passes in, the other
 * returns its own list. The factory reaches its system through the BoldSystem field, which the
 * constructor leaves unset, so code in the same assembly must assign it before subclasses use
 * System. The remaining members give the type Delphi-style object behaviour by forwarding to
 * TObjectHelper.
 */
using System.Collections;
using System.Reflection;
using System;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Delphi.System;
using Elrevia.Delphi.Classes;
using Elrevia.Delphi.Rtl;
using Elrevia.Delphi.IO;
using Elrevia.Delphi.Utils;
using Elrevia.Delphi.Sysutils;
using Elrevia.Delphi.Windows;
using Elrevia.Delphi.Winapi;
using Elrevia.Delphi.ActiveX;
using Elrevia.Delphi.Variants;
using Elrevia.Delphi.Math;
using Elrevia.Eco;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Ocl;

namespace Elrevia.Eco.Internal
{
	[global::Elrevia.Delphi.TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystem")]
	public abstract partial class TBoldAbstractRegionFactory
	{
		/// <summary>
		/// Results are appended to the caller's ResultList rather than returned, so the caller
		/// creates and owns the list.
		/// </summary>
		public abstract void GetRegionsForObject(TBoldObject Obj, ArrayList ResultList);
		/// <summary>
		/// Unlike the per-object lookup, this returns a list, taking both the object and one
		/// structural feature of it.
		/// </summary>
		public abstract ArrayList GetRegionsForMember(TBoldObject Obj, IStructuralFeature StructuralFeature);
		/// <summary>
		/// Read-only, protected view of the internal BoldSystem field; it yields null until that
		/// field is assigned.
		/// </summary>
		protected TBoldSystem System
		{
			get
			{
				return this.BoldSystem;
			}
		}
		internal TBoldSystem BoldSystem;
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		/// <summary>
		/// Typed class reference used as the Self parameter of the static class-level methods
		/// below.
		/// </summary>
		public class ObjectHandle : ClassReference {}
		[return: global::Elrevia.Delphi.TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		/// <summary>
		/// Each static method in this group passes Self straight to the matching TObjectHelper
		/// method and adds no logic of its own.
		/// </summary>
		[global::Elrevia.Delphi.TMethodAttribute(4u)]
		public static string ClassName(TBoldAbstractRegionFactory.ObjectHandle Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		[global::Elrevia.Delphi.TMethodAttribute(4u)]
		public static bool ClassNameIs(TBoldAbstractRegionFactory.ObjectHandle Self, [global::System.Runtime.InteropServices.InAttribute()] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		[global::Elrevia.Delphi.TMethodAttribute(4u)]
		[return: global::Elrevia.Delphi.TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(TBoldAbstractRegionFactory.ObjectHandle Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		[global::Elrevia.Delphi.TMethodAttribute(4u)]
		public static Type ClassInfo(TBoldAbstractRegionFactory.ObjectHandle Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		[global::Elrevia.Delphi.TMethodAttribute(4u)]
		public static bool InheritsFrom(TBoldAbstractRegionFactory.ObjectHandle Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		[global::Elrevia.Delphi.TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(TBoldAbstractRegionFactory.ObjectHandle Self, [global::System.Runtime.InteropServices.InAttribute()] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		[global::Elrevia.Delphi.TMethodAttribute(4u)]
		public static string MethodName(TBoldAbstractRegionFactory.ObjectHandle Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		public object FieldAddress([global::System.Runtime.InteropServices.InAttribute()] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		/// <summary>
		/// Runs the BoldSystem unit's class constructor first, so unit-level initialization is
		/// complete before any member of this type is used.
		/// </summary>
		static TBoldAbstractRegionFactory()
		{
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystem).TypeHandle);
		}
		public TBoldAbstractRegionFactory()
		{
		}
	}
}
