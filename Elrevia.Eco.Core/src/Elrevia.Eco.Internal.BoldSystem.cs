/*
 * Defines the base type for optimistic lock handlers, which are TBoldSystemExtension objects bound
 * to a TBoldSystem. Subclasses decide how locks join an optimistic locking precondition and how an
 * object's enclosure list is built or checked. The base class only exposes the system's old
 * values.
 */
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
	public abstract class TBoldAbstractOptimisticLockHandler : TBoldSystemExtension
	{
		public abstract void AddOptimisticLocks(global::Elrevia.Eco.ObjectRepresentation.IObjectList ObjectList, global::Elrevia.Eco.Persistence.OptimisticLockingPrecondition PreCondition);
		/// <summary>
		/// ListIsEnclosure is passed by ref, so an implementation can report a result back to the
		/// caller through it.
		/// </summary>
		public abstract void EnsureEnclosure(TBoldObject Obj, global::Elrevia.Eco.ObjectRepresentation.IObjectList Enclosure, bool ValidateOnly, ref bool ListIsEnclosure);
		/// <summary>
		/// Read through BoldSystem on every access, not cached, so it reflects what OldValueHandler
		/// holds at that moment.
		/// </summary>
		private Datablock ReadOldValues()
		{
			return BoldSystem.OldValueHandler.OldValues;
		}
		protected Datablock OldValues
		{
			get
			{
				return this.ReadOldValues();
			}
		}
		/// <summary>
		/// Forces the BoldSystem unit's class constructor to run before this type is first used.
		/// </summary>
		static TBoldAbstractOptimisticLockHandler()
		{
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystem).TypeHandle);
		}
		public TBoldAbstractOptimisticLockHandler(TBoldSystem System) : base(System)
		{
		}
	}
}
