using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Framework;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// The persistence side of a TBoldSystem: fetches, updates and queries go through here to the
	/// store. System is the object system it serves, set by the space when it is activated.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public abstract class TBoldAbstractSystemPersistenceHandler : IPersistenceHandler
	{
		private TBoldSystem system;

		/// <summary>
		/// Metaclass of the handler classes; each concrete handler's metaclass overrides
		/// CreateInstance to make an instance of its class.
		/// </summary>
		public class PersistenceHandlerFactory : ClassReference
		{
			public static new PersistenceHandlerFactory Instance;

			static PersistenceHandlerFactory()
			{
				Instance = new PersistenceHandlerFactory();
			}

			public PersistenceHandlerFactory()
			{
				FInstanceTypeHandle = typeof(TBoldAbstractSystemPersistenceHandler).TypeHandle;
			}

			/// <summary>
			/// Makes an instance of the class this metaclass stands for; the abstract handler
			/// itself cannot be made.
			/// </summary>
			public virtual object CreateInstance()
			{
				return Activator.CreateInstance(Type.GetTypeFromHandle(FInstanceTypeHandle), true);
			}
		}

		protected TBoldAbstractSystemPersistenceHandler()
		{
		}

		[System.ComponentModel.Browsable(false)]
		public TBoldSystem System
		{
			get { return system; }
			set { system = value; }
		}

		public abstract void Fetch(Locator[] objects, params int[] members);
		public abstract void Fetch(params Locator[] objects);
		public abstract void Fetch(Locator obj);
		public abstract void Fetch(Locator obj, IStructuralFeature feature);
		public abstract void FetchLinksWithObjects(Locator[] objects, string LinkName);
		public abstract void RetrieveChanges();
		public abstract void UpdateDatabaseWithList(params Locator[] LocatorList);
		public abstract ArrayList GetAllWithCondition(AbstractCondition Condition, int MaxAnswers, int Offset);
		/// <summary>
		/// Adds to LocatorList the objects that must be saved with it; true when none were missing.
		/// </summary>
		public abstract bool EnsureEnclosure(ArrayList LocatorList, bool ValidateOnly);
		public abstract int GetTimestampForTime(DateTime ClockTime);
		public abstract DateTime GetTimeForTimestamp(int Timestamp);
		protected abstract int GetTimeStampOfLatestUpdate();

		/// <summary>
		/// True when the handler has a store to write to.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public abstract bool Persistent { get; }

		/// <summary>
		/// True when the store can report changes made by others (RetrieveChanges).
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public abstract bool SupportsSync { get; }

		/// <summary>
		/// The timestamp of the latest update made through this handler; -1 before the first.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int TimeStampOfLatestUpdate { get { return GetTimeStampOfLatestUpdate(); } }

		void IPersistenceHandler.Fetch(Locator[] objects, int[] members) { Fetch(objects, members); }

		public void Free() => TObjectHelper.Free(this);

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType() => TObjectHelper.ClassType(this);

		static TBoldAbstractSystemPersistenceHandler()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystem).TypeHandle);
		}
	}
}
