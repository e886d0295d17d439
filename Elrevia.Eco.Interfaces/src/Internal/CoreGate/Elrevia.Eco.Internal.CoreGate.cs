/*
 * Declares the internal contracts that connect the parts of a default object space: a locator
 * factory that produces internal locators, a front-side policy holding the cache, undo,
 * persistence handler, service provider and type system it works with, the space implementation
 * with its activation lifecycle and services, and an OCL service setup interface. Most members
 * have setters, so these parts can be assigned after construction. Activate takes a persistence
 * mapper and DeActivate returns one of the same type.
 */
using System;
using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Framework;
using Elrevia.Eco.Logging;
using Elrevia.Eco.ObjectImplementation;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Persistence.ORMapping;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal.CoreGate
{
	
	#region AbstractDefaultCacheLocatorFactory
	
	public abstract class AbstractDefaultCacheLocatorFactory
	{
		/// <summary>
		/// Each call returns a fresh internal locator whose System, Object_ and ObjectId slots are
		/// untyped.
		/// </summary>
		public abstract IDefaultCacheLocatorInternal CreateLocator();
	}

	#endregion

	#region IDefaultCacheLocatorInternal
	
	public interface IDefaultCacheLocatorInternal
	{
		/// <summary>
		/// These slots are typed as object, so readers must cast them to the expected types.
		/// </summary>
		object System { get; set; }
		object Object_ { get; set; }
		object ObjectId { get; set; }
	}

	#endregion

	#region IDefaultFrontsidePolicy
	
	public interface IDefaultFrontsidePolicy
	{
		Elrevia.Eco.Cache.ICache Cache { get; set; }
		IUndoService UndoService { get; set; }
		IPersistenceHandler PersistenceHandler { get; set; }
		IEcoServiceProvider ServiceProvider { get; set; }
		IEcoTypeSystem TypeSystem { get; set; }
		IObjectRepresentationProvider ObjectRepresentationProvider { get; }
		IObjectFactoryService ObjectFactoryService { get; }
		/// <summary>
		/// Read-only here, while IDefaultLocatorFactory exposes a settable LocatorOwner.
		/// </summary>
		object LocatorOwner { get; }
		bool EnforceStringLength { get; set; }
	}

	#endregion

	#region IDefaultEcoSpaceImpl

	public interface IDefaultEcoSpaceImpl
	{
		ITypeSystemService MakeTypeService(Type ecoSpaceType);
		bool GetActive();
		void Activate(IPersistenceMapper persistenceMapper);
		/// <summary>
		/// The returned IPersistenceMapper has the type that Activate accepts.
		/// </summary>
		IPersistenceMapper DeActivate();
		bool OptimisticLocking { get; set; }
		bool UpdateWholeObjects { get; set; }
		void SubscribeToActive(ISubscriber subscriber);

		IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }
		IObjectFactoryService ObjectFactoryService { get; set; }
		AbstractDefaultCacheLocatorFactory LocatorFactory { get; set; }
		IEcoServiceProvider EcoServiceProvider { get; set; }
		IChangeHandler ChangeHandler { get; set; }
		/// <summary>
		/// Held separately from Cache, so undo state lives in its own ICache.
		/// </summary>
		ICache UndoCache { get; }
		ICache Cache { get; }
		IUndoService UndoService { get; }
		IPersistenceHandler PersistenceHandler { get; }
		IExternalIdService ExternalIdService { get; }
		IStateService StateService { get; }
		IPersistenceService PersistenceService { get; }
		IVersionService VersionService { get; }
		IDirtyListService DirtyListService { get; }
		IExtentService ExtentService { get; }
		IVariableFactoryService VariableFactoryService { get; }
		ITypeSystemService TypeSystemService { get; set; }

	}

	#endregion

	#region IDefaultLocatorFactory

	public interface IDefaultLocatorFactory
	{
		object LocatorOwner { get; set; }
		AbstractDefaultCacheLocatorFactory Factory { get; }
	}

	#endregion

	#region IDefaultOclService
	
	public interface IDefaultOclService
	{
		IExternalIdService ExternalIdService { get; set; }
		IExtentService ExtentService { get; set; }
		IVersionService VersionService { get; set; }
		IVariableFactoryService VariableFactory { get; set; }
		ICache Cache { get; set; }
		IObjectRepresentationProvider ObjectRepresentationProvider{ get; set; }
		/// <summary>
		/// The IOclService is read-only, while the services and cache it draws on are settable.
		/// </summary>
		IOclService OclService { get; }
	}

	#endregion
	
}
