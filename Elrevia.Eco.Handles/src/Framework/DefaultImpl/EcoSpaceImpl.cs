/*
 * Gives callers a public EcoSpace façade whose real work is done by one core object created by
 * reflection. Each method and property forwards straight to that object, with no checks or extra
 * logic. The only state is that single inner object, so every setting and service read here lives
 * there. Each wrapper gets its own inner object, which is not shared between instances.
 */
using System;
using System.ComponentModel.Design;

using Elrevia.Eco.Internal.CoreGate;
using static Elrevia.Eco.Internal.DefaultImpl.CoreGate;
using Elrevia.Eco.Cache;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.Framework.DefaultImpl
{
	/// <summary>
	/// Implementation class for IEcoSpace
	/// </summary>
	public class EcoSpaceImpl
	{
		/// <summary>
		/// Runs for every new wrapper before the constructor body. If the created object does not
		/// implement IDefaultEcoSpaceImpl, the cast throws InvalidCastException and construction
		/// fails.
		/// </summary>
		private IDefaultEcoSpaceImpl ecoSpaceImpl = (IDefaultEcoSpaceImpl)Activator.CreateInstance(CoreAssembly.GetType("Elrevia.Eco.EcoSpaceImpl"));

		/// <summary>
		/// Left empty because all setup happens in the field initializer above.
		/// </summary>
		public EcoSpaceImpl()
		{
		}

		/// <summary>
		/// Creates and returns a type service constructed using the provided type.
		/// </summary>
		public ITypeSystemService MakeTypeService(Type ecoSpaceType)
		{
			// The type is passed through unchanged. The result is not stored here, so it does not
			// change TypeSystemService.
			return ecoSpaceImpl.MakeTypeService(ecoSpaceType);
		}

		public bool GetActive()
		{
			return ecoSpaceImpl.GetActive();
		}

		public void Activate(IPersistenceMapper persistenceMapper)
		{
			ecoSpaceImpl.Activate(persistenceMapper);
		}

		/// <summary>
		/// Returns whatever mapper the inner object hands back; this wrapper keeps no copy of it.
		/// </summary>
		public IPersistenceMapper DeActivate()
		{
			return ecoSpaceImpl.DeActivate();
		}

		/// <summary>
		/// Neither this nor the settings below have a backing field here. A value read after a set
		/// is whatever the inner object reports.
		/// </summary>
		public bool OptimisticLocking
		{
			get
			{
				return ecoSpaceImpl.OptimisticLocking;
			}
			set
			{
				ecoSpaceImpl.OptimisticLocking = value;
			}
		}

		public bool UpdateWholeObjects
		{
			get
			{
				return ecoSpaceImpl.UpdateWholeObjects;
			}
			set
			{
				ecoSpaceImpl.UpdateWholeObjects = value;
			}
		}

		public void SubscribeToActive(ISubscriber subscriber)
		{
			ecoSpaceImpl.SubscribeToActive(subscriber);
		}

		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get
			{
				return ecoSpaceImpl.ObjectRepresentationProvider;
			}
			set
			{
				ecoSpaceImpl.ObjectRepresentationProvider = value;
			}
		}

		public IObjectFactoryService ObjectFactoryService
		{
			get
			{
				return ecoSpaceImpl.ObjectFactoryService;
			}
			set
			{
				ecoSpaceImpl.ObjectFactoryService = value;
			}
		}

		public AbstractDefaultCacheLocatorFactory LocatorFactory
		{
			get
			{
				return ecoSpaceImpl.LocatorFactory;
			}
			set
			{
				ecoSpaceImpl.LocatorFactory = value;
			}
		}

		public ITypeSystemService TypeSystemService
		{
			get
			{
				return ecoSpaceImpl.TypeSystemService;
			}
			set
			{
				ecoSpaceImpl.TypeSystemService = value;
			}
		}

		public IEcoServiceProvider EcoServiceProvider
		{
			get
			{
				return ecoSpaceImpl.EcoServiceProvider;
			}
			set
			{
				ecoSpaceImpl.EcoServiceProvider = value;
			}
		}

		public IChangeHandler ChangeHandler
		{
			get
			{
				return ecoSpaceImpl.ChangeHandler;
			}
			set
			{
				ecoSpaceImpl.ChangeHandler = value;
			}
		}

		/// <summary>
		/// This and the services below have no setter, so callers can only obtain them from the
		/// inner object, never replace them.
		/// </summary>
		public ICache UndoCache
		{
			get
			{
				return ecoSpaceImpl.UndoCache; 
			}
		}

		public ICache Cache
		{
			get
			{
				return ecoSpaceImpl.Cache;
			}
		}

		public IUndoService UndoService
		{
			get
			{
				return ecoSpaceImpl.UndoService;
			}
		}
	
		public IPersistenceHandler PersistenceHandler
		{
			get
			{
				return ecoSpaceImpl.PersistenceHandler;
			}
		}

		public IExternalIdService ExternalIdService
		{
			get
			{
				return ecoSpaceImpl.ExternalIdService;
			}
		}

		public IStateService StateService
		{
			get
			{
				return ecoSpaceImpl.StateService;
			}
		}

		public IPersistenceService PersistenceService
		{
			get
			{
				return ecoSpaceImpl.PersistenceService;
			}
		}

		public IVersionService VersionService
		{
			get
			{
				return ecoSpaceImpl.VersionService;
			}
		}

		public IDirtyListService DirtyListService
		{
			get
			{
				return ecoSpaceImpl.DirtyListService;
			}
		}

		public IExtentService ExtentService
		{
			get
			{
				return ecoSpaceImpl.ExtentService;
			}
		}

		public IVariableFactoryService VariableFactoryService
		{
			get
			{
				return ecoSpaceImpl.VariableFactoryService;
			}
		}
	}
}
