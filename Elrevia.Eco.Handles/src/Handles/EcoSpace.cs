using System;
using System.Collections;
using System.ComponentModel;
using Elrevia.Eco.Framework;
using Elrevia.Eco.Framework.DefaultImpl;
using Elrevia.Eco.ObjectImplementation;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// The space that holds the objects of a model and answers the services that handles, forms
	/// and the objects themselves ask for. The model is read from the attributes of the concrete
	/// space type. The parts come from the core by name, through the wrappers in
	/// Elrevia.Eco.Framework.DefaultImpl.
	/// </summary>
	public class EcoSpace : Component, IEcoServiceProvider
	{
		private static readonly Hashtable typeServices = new Hashtable();

		private readonly ITypeSystemService typeSystemService;
		private readonly EcoSpaceImpl impl = new EcoSpaceImpl();
		private readonly FrontsidePolicy frontside = new FrontsidePolicy();
		private readonly OclServiceImpl ocl;
		private readonly ChangeHandler changeHandler = new ChangeHandler();
		private readonly EcoServiceProvider services = new EcoServiceProvider();

		/// <summary>
		/// Returns the type service of the given space type. It is made once per type, so a static
		/// GetTypeSystemService of a concrete space that calls this gets the very instance that
		/// the spaces of that type use.
		/// </summary>
		protected static ITypeSystemService MakeTypeService(Type ecoSpaceType)
		{
			lock (typeServices)
			{
				ITypeSystemService result = (ITypeSystemService)typeServices[ecoSpaceType];
				if (result == null)
				{
					result = new EcoSpaceImpl().MakeTypeService(ecoSpaceType);
					typeServices[ecoSpaceType] = result;
				}
				return result;
			}
		}

		public EcoSpace()
		{
			typeSystemService = MakeTypeService(GetType());
			impl.TypeSystemService = typeSystemService;

			// Objects change the cache through the undo cache, so their changes can be undone.
			frontside.Cache = impl.UndoCache;
			frontside.UndoService = impl.UndoService;
			frontside.PersistenceHandler = impl.PersistenceHandler;
			frontside.ServiceProvider = this;
			frontside.TypeSystem = TypeSystem;

			impl.ObjectRepresentationProvider = frontside.ObjectRepresentationProvider;
			impl.ObjectFactoryService = frontside.ObjectFactoryService;
			LocatorFactory locatorFactory = new LocatorFactory();
			locatorFactory.LocatorOwner = frontside.LocatorOwner;
			impl.LocatorFactory = locatorFactory.Factory;
			impl.EcoServiceProvider = this;
			// Changes made by others in the database are applied to the cache itself, not recorded
			// for undo.
			changeHandler.Cache = impl.Cache;
			changeHandler.ObjectRepresentationProvider = frontside.ObjectRepresentationProvider;
			impl.ChangeHandler = changeHandler;

			ocl = new OclServiceImpl(TypeSystem);
			ocl.ExternalIdService = impl.ExternalIdService;
			ocl.ExtentService = impl.ExtentService;
			ocl.VersionService = impl.VersionService;
			ocl.VariableFactory = impl.VariableFactoryService;
			ocl.Cache = impl.UndoCache;
			ocl.ObjectRepresentationProvider = frontside.ObjectRepresentationProvider;

			services.RegisterEcoService(typeof(IInternalObjectContentFactory), frontside.InternalObjectContentFactory);
			services.RegisterEcoService(typeof(IObjectFactoryService), frontside.ObjectFactoryService);
			services.RegisterEcoService(typeof(ITypeSystemService), typeSystemService);
			services.RegisterEcoService(typeof(IOclService), ocl.OclService);
			services.RegisterEcoService(typeof(IOclTypeService), ocl.OclService);
			services.RegisterEcoService(typeof(IVariableFactoryService), impl.VariableFactoryService);
			services.RegisterEcoService(typeof(IPersistenceService), impl.PersistenceService);
			services.RegisterEcoService(typeof(IDirtyListService), impl.DirtyListService);
			services.RegisterEcoService(typeof(IUndoService), impl.UndoService);
			services.RegisterEcoService(typeof(IStateService), impl.StateService);
			services.RegisterEcoService(typeof(IExtentService), impl.ExtentService);
			services.RegisterEcoService(typeof(IExternalIdService), impl.ExternalIdService);
			services.RegisterEcoService(typeof(IVersionService), impl.VersionService);
		}

		/// <summary>
		/// Returns the service of the given type, or null when the space has none.
		/// </summary>
		public virtual object GetEcoService(Type serviceType)
		{
			return services.GetEcoService(serviceType);
		}

		/// <summary>
		/// The provider of the persistence mapper the space works on while it is active; null makes
		/// a space that keeps its objects in memory only.
		/// </summary>
		protected virtual IPersistencemapperProvider PersistenceMapperProvider
		{
			get { return null; }
		}

		/// <summary>
		/// Setting true gets a persistence mapper and activates the space on it; setting false
		/// deactivates the space and hands the mapper back.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Active
		{
			get { return impl.GetActive(); }
			set
			{
				if (value == Active)
					return;
				IPersistencemapperProvider provider = PersistenceMapperProvider;
				if (value)
				{
					IPersistenceMapper mapper = provider == null ? null : provider.GetPersistenceMapper(typeSystemService);
					changeHandler.PersistenceMapper = mapper;
					impl.Activate(mapper);
				}
				else
				{
					IPersistenceMapper mapper = impl.DeActivate();
					changeHandler.PersistenceMapper = null;
					if (provider != null && mapper != null)
						provider.ReturnPersistenceMapper(mapper);
				}
			}
		}

		public void SubscribeToActive(ISubscriber subscriber)
		{
			impl.SubscribeToActive(subscriber);
		}

		[Browsable(false)]
		public IEcoTypeSystem TypeSystem
		{
			get { return typeSystemService.TypeSystem; }
		}

		[Browsable(false)]
		public IPersistenceService PersistenceService
		{
			get { return (IPersistenceService)GetEcoService(typeof(IPersistenceService)); }
		}

		[Browsable(false)]
		public IDirtyListService DirtyListService
		{
			get { return (IDirtyListService)GetEcoService(typeof(IDirtyListService)); }
		}
	}
}
