using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Elrevia.Eco.DesignTimeAttributes;
using System.Drawing;
using System.Drawing.Design;
using Elrevia.Eco.Services;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.ObjectRepresentation;
using System.Collections;
using Elrevia.Eco.Globalization;


namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// The PersistenceMapperProvider is the place, where a tpe mapper type and
	/// the settings for its initialization are stored at design time. There is
	/// a static method GetInstance for every given mapper type that returns an
	/// instance of type PersistenceMapperProvider for providing IPersistenceMappers
	/// for this mapper type.
	/// </summary>
	[Designer("Elrevia.Eco.Handles.Design.PersistenceMapperProviderDesigner, Elrevia.Eco.Handles.Design", typeof(IRootDesigner))]
	[ComponentHelpAttribute("Elrevia.Eco.Persistence.Design.PersistenceMapperProviderInspector", "Elrevia.Eco.Handles.Design")]
  [ToolboxItem(false)]
	public class PersistenceMapperProvider : Component, IRemotePersistenceMapperProvider, IPersistencemapperProvider
	{
		/// <summary>
		/// Gives back an instance of type PersistenceMapperProvider for providing
		/// PersistenceMappers of type mapperType.
		/// </summary>
		/// <remarks>Static GetInstance ensures that there always exists no more than
		/// one instance of the PersistenceMapperProvider for each specific PersistenceMapper type.
		/// </remarks>
		/// <param name="mapperType">Type derived from PersisteceMapperProvider describing the type of 
		/// PersistenceMappers the PersistenceMapperProvider will create</param>
		/// <returns>PersistenceMapperProvider which will create PersisteceMappers of the specified type</returns>
		public static PersistenceMapperProvider GetInstance (Type mapperType)
		{
			// Only strict subclasses are accepted; passing typeof(PersistenceMapperProvider)
			// itself throws, so the base class is never cached or instantiated here.
			if (!mapperType.IsSubclassOf(typeof(PersistenceMapperProvider)))
				throw new ArgumentException();
			PersistenceMapperProvider result = null;
			// The lookup and the creation happen under one lock, so two threads asking for the
			// same type at once still end up sharing a single instance.
			lock (pmpByType.SyncRoot)
			{
				result = (PersistenceMapperProvider)pmpByType[mapperType];
			
				if (result == null) 
				{
					// The type needs a public parameterless constructor. If the constructor
					// throws, nothing is stored and a later call tries again.
					result = (PersistenceMapperProvider)Activator.CreateInstance(mapperType);
					pmpByType[mapperType] = result;
				}
			}
			return result;
		}

		/// <summary>
		/// One provider is kept per type and never removed, so each lives as long as the process
		/// does.
		/// </summary>
		private static Hashtable pmpByType = new Hashtable();

		private Type ecoSpaceType = null;
		private PersistenceMapperDb persistenceMapper = null;
		private ITypeSystemService typeSystemService = null;
		private IPersistenceMapper persistenceMapperForRemoteEcoSpaces = null;

	    [LocalizableCategory("sCategoryEco")]
		[LocalizableDescription("sPropertyPersistenceMapper")]
		[ DefaultValue(null)]
		public PersistenceMapperDb PersistenceMapper
		{
			get
			{
				return persistenceMapper;
			}
			set
			{
				ChangeAllowed();
				persistenceMapper = value;
			}
		}
		
		private void  ChangeAllowed()
		{
			// Settings are frozen once a type system service or the remote mapper has been handed
			// out. The typeSystemService field is only ever null in this class, so in practice the
			// remote mapper is what locks them.
			if (typeSystemService != null || persistenceMapperForRemoteEcoSpaces != null)
				throw new InvalidOperationException(ResManager.GetString(typeof(PersistenceMapperProvider), "sPMapperInUse"));
		}

		[LocalizableCategory("sCategoryEco")]
		[ TypeConverter("Elrevia.Eco.Handles.Design.EcoSpaceTypeTypeConverter, Elrevia.Eco.Handles.Design" ) ]
		[ LocalizableDescription("sPropertyEcoSpaceType") ]
		[ DefaultValue(null)]
		public Type EcoSpaceType
		{
			get
			{
				return ecoSpaceType;
			}
			set
			{
				ChangeAllowed();
				ecoSpaceType = value;
			}
		}

		public ITypeSystemService GetTypeSystemService(Boolean required) 
		{
			if (EcoSpaceType == null) 
			{
				if (required) 
					throw new InvalidOperationException(ResManager.GetString(typeof(PersistenceMapperProvider), "sEcoSpaceTypeNotSet"));
				else 
					return null;
			}
	
			// The EcoSpace type has to expose a public static parameterless GetTypeSystemService
			// method; it is found by reflection on every call.
			System.Reflection.MethodInfo method = EcoSpaceType.GetMethod("GetTypeSystemService", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
			if (method == null)
				throw new Exception(ResManager.GetString(typeof(PersistenceMapperProvider), "sGetTypeSystemServiceMissing", this.ToString()));
			
			object ecoService = method.Invoke(null, null);
			// The static method's result must be an IEcoServiceProvider. The type system service
			// is then asked of it, which may give null.
			if (!(ecoService is IEcoServiceProvider))
				throw new Exception(ResManager.GetString(typeof(PersistenceMapperProvider), "sNotAServiceProvider", this.ToString()));
			else 
				return (ITypeSystemService)((IEcoServiceProvider)ecoService).GetEcoService(typeof(ITypeSystemService));
		}

		IPersistenceMapper IRemotePersistenceMapperProvider.GetPersistenceMapper(int typeSystemHash) 
		{
			if (PersistenceMapper == null)
				throw new InvalidOperationException(ResManager.GetString(typeof(PersistenceMapperProvider), "sPersistenceMapperNotSet"));
			// The first remote request builds the mapper and every later call reuses it, whatever
			// typeSystemHash is passed. From then on ChangeAllowed rejects any setting change.
			if (persistenceMapperForRemoteEcoSpaces == null)
				persistenceMapperForRemoteEcoSpaces = PersistenceMapper.GetPersistenceMapper(GetTypeSystemService(true));
			return persistenceMapperForRemoteEcoSpaces;
		}

		public IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService) 
		{
			if (PersistenceMapper == null)
				throw new InvalidOperationException(ResManager.GetString(typeof(PersistenceMapperProvider), "sPersistenceMapperNotSet"));
			// This is a reference comparison against a freshly resolved service, so a caller
			// holding a different instance of an equal type system is rejected.
			if (typeSystemService != GetTypeSystemService(true))
				throw new ArgumentException(ResManager.GetString(typeof(PersistenceMapperProvider), "sProviderUsedWithOtherTypeSystem"));
			return PersistenceMapper.GetPersistenceMapper(typeSystemService);
		}

		public void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper) 
		{
			if (PersistenceMapper == null)
				throw new InvalidOperationException(ResManager.GetString(typeof(PersistenceMapperProvider), "sPersistenceMapperNotSet"));
			PersistenceMapper.ReturnPersistenceMapper(persistenceMapper);
		}
	}

	[ToolboxBitmap(typeof(PersistenceMapperSharer), "Elrevia.Eco.Persistence.PersistenceMapperSharer.bmp")]
	[ToolboxItem(true)]
	public class PersistenceMapperSharer : PersistenceMapper 
	{
		private Type mapperProviderType = null;

		/// <summary>
		/// Specifies the PersistenceMapperProvider which will be used to get
		/// an IPersistenceMapper. The PersistenceMapperProvider will be
		/// requested for an IPersistenceMapper when PersistenceMapperSharer.
		/// GetPersistenceMapper is called.
		/// </summary>
		[LocalizableCategory("sMapping")]
		[LocalizableDescription("sMapperProviderType")]
		[TypeConverter("Elrevia.Eco.Handles.Design.PersistenceMapperProviderTypeTypeConverter, Elrevia.Eco.Handles.Design" ) ]
    [DefaultValue(null)]
		public Type MapperProviderType
		{
			get
			{
				return mapperProviderType;
			}
			set
			{
				// The lock keeps a property change from slipping in between the nesting check and
				// an acquire running at the same moment.
				lock (this)
				{
					// The type cannot be changed while any mapper obtained through this sharer has
					// not yet been returned.
					if (sharerNestingLevel != 0) 
						throw new InvalidOperationException(ResManager.GetString(this, "sSharerInUse"));
					mapperProviderType = value;
				}
			}
		}

        
		private int sharerNestingLevel = 0;

		public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService) 
		{
			IPersistenceMapper result;
			lock (this)  
			{
				// The count goes up only once the provider has handed out a mapper, so a lookup
				// that throws leaves MapperProviderType free to change.
				result = PersistenceMapperProvider.GetInstance(MapperProviderType).GetPersistenceMapper(typeSystemService);
				sharerNestingLevel++;
			}
			return result;
		}
			
		public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper) 
		{
			lock (this) 
			{
				// The provider is looked up again from the current type. This matches the
				// acquiring provider only because the setter refuses changes while the count is
				// non-zero.
				PersistenceMapperProvider.GetInstance(mapperProviderType).ReturnPersistenceMapper(persistenceMapper);
				sharerNestingLevel--;
			}
		}
	}
}
