using System;

using Elrevia.Eco.Cache;
using Elrevia.Eco.Internal.CoreGate;
using static Elrevia.Eco.Internal.DefaultImpl.CoreGate;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.ObjectImplementation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Framework.DefaultImpl
{
	/// <summary>
	/// Implementation of the IFrontsidePolicy interface
	/// </summary>
	public class FrontsidePolicy 
	{
		/// <summary>
		/// Created by name from the core assembly as soon as this wrapper is constructed.
		/// </summary>
		private IDefaultFrontsidePolicy frontsidePolicyImpl = (IDefaultFrontsidePolicy)Activator.CreateInstance(CoreAssembly.GetType("Elrevia.Eco.Internal.DefaultFrontsidePolicy"));

		public FrontsidePolicy()
		{
		}

		/// <summary>
		/// The ICache to be used in the ECO framework.
		/// </summary>
		public ICache Cache
		{
			get
			{
				return frontsidePolicyImpl.Cache;
			}
			// Setting a service here replaces the one the core policy uses for all later
			// operations.
			set
			{
				frontsidePolicyImpl.Cache = value;
			}
		}

		/// <summary>
		/// The IUndoService to be used in the ECO framework.
		/// </summary>
		public IUndoService UndoService
		{
			get
			{
				return frontsidePolicyImpl.UndoService;
			}
			set
			{
				frontsidePolicyImpl.UndoService = value;
			}
		}

		/// <summary>
		/// The persistence handler to be used in the ECO framework.
		/// </summary>
		public IPersistenceHandler PersistenceHandler
		{
			get
			{
				return frontsidePolicyImpl.PersistenceHandler;
			}
			set
			{
				frontsidePolicyImpl.PersistenceHandler = value;
			}
		}

		/// <summary>
		/// The IEcoServiceProvider to be used in the ECO framework.
		/// </summary>
		public IEcoServiceProvider ServiceProvider
		{
			get
			{
				return frontsidePolicyImpl.ServiceProvider;
			}
			set
			{
				frontsidePolicyImpl.ServiceProvider = value;
			}
		}

		/// <summary>
		/// The IEcoTypeSystem to be used in the ECO framework.
		/// </summary>
		public IEcoTypeSystem TypeSystem
		{
			get
			{
				return frontsidePolicyImpl.TypeSystem;
			}
			set
			{
				frontsidePolicyImpl.TypeSystem = value;
			}
		}

		/// <summary>
		/// The IObjectRepresentationProvider to be used in the ECO framework.
		/// </summary>
		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			// The representation provider, factory service and locator owner have no setters here;
			// the core policy supplies them.
			get
			{
				return frontsidePolicyImpl.ObjectRepresentationProvider;
			}
		}

		/// <summary>
		/// The IObjectFactoryService to be used in the ECO framework.
		/// </summary>
		public IObjectFactoryService ObjectFactoryService
		{
			get
			{
				return frontsidePolicyImpl.ObjectFactoryService;
			}
		}

		/// <summary>
		/// The locator owner
		/// </summary>
		public Object LocatorOwner
		{
			get
			{
				return frontsidePolicyImpl.LocatorOwner;
			}
		}

		/// <summary>
		/// The object content factory to be used in the ECO framework.
		/// </summary>
		public IInternalObjectContentFactory InternalObjectContentFactory
		{
			get
			{
				// Uses "as", so this returns null when the core policy does not implement
				// IInternalObjectContentFactory, and callers must check for null.
				return frontsidePolicyImpl as IInternalObjectContentFactory;
			}
		}

		/// <summary>
		/// Used with caution, if true, string will be truncated if length exceeds IntendedLength.
		/// </summary>
		public bool EnforceStringLength
		{
			// When true, strings longer than IntendedLength are cut to that length rather than
			// kept whole, so stored text can be lost.
			get
			{
				return frontsidePolicyImpl.EnforceStringLength;
			}
			set
			{
				frontsidePolicyImpl.EnforceStringLength = value;
			}
		}
	}
}
