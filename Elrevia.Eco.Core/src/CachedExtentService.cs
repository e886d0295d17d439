/*
 * Fills extent lists, meaning every existing object of a UML class including objects of its
 * subclasses, for a TBoldSystem backed by a cache. ExternalFill chooses between two sources. When
 * both the system and the class are persistent, it runs an all-instances query and adds dirty
 * objects the cache still marks Existing. In every other case it scans all locators held in the
 * cache. Either way the extent list's contents are replaced through MakeLike.
 */
namespace Elrevia.Eco.Internal
{
	using System;
	using System.Collections;
	
	using Elrevia.Delphi;
	using Elrevia.Eco.Cache;
	using Elrevia.Eco.Exceptions;
	using Elrevia.Eco.Handles;
	using Elrevia.Eco.Internal.CoreGate;
	using Elrevia.Eco.Internal.Units;
	using Elrevia.Eco.ObjectRepresentation;
	using Elrevia.Eco.Persistence;
	using Elrevia.Eco.Services;
	using Elrevia.Eco.Services.Impl;
	using Elrevia.Eco.UmlRt;
	
	internal sealed class CachedExtentService : AbstractExtentServiceImpl
	{
		private TBoldSystem boldSystem;
		private ICache cache;
		private IDirtyListService dirtyListService;
		
		/// <summary>
		/// Gathers only cached locators in the existent state whose class is umlClass or a subclass. A
		/// null locator array gives an empty result.
		/// </summary>
		private ICollection CollectLocatorsOfClass(IClass umlClass)
		{
			uint i;
			Locator locator;
			ArrayList result = new ArrayList();
			
			Locator[] allLocators = cache.GetAllLocators();
			i = 0;
			while (i < ((allLocators != null)?allLocators.Length:0))
			{
				locator = allLocators[(int)i];
				if ((cache.GetExistenceState(locator) == ExistenceState.Existing) && cache.GetUmlClass(locator).EcoClass.IsA(umlClass))
				{
					result.Add(locator);
				}
				
				i++;
			}
			
			allLocators = null;
			return result;
		}

		/// <summary>
		/// Starts from the all-instances query and adds each dirty object that IsA umlClass, that
		/// the cache marks Existing and that is not already in the result. As a result, an object
		/// that was both loaded and changed appears only once.
		/// </summary>
		private IObjectList GetInstancesIncludingDirty(IClass umlClass)
		{
			IObject dirtyObject;
			
			IObjectList result = boldSystem.GetAllWithCondition((AbstractCondition)(new AllInstancesCondition(umlClass.EcoClass.InternalIndex, int.MaxValue)));
			foreach (Object item in dirtyListService.AllDirtyObjects())
			{
				dirtyObject = item as IObject;
				if (dirtyObject.UmlClass.EcoClass.IsA(umlClass) && (cache.GetExistenceState(boldSystem.ObjectRepresentationProvider.LocatorForIObject(dirtyObject)) == ExistenceState.Existing) && !result.Contains(dirtyObject))
				{
					result.Add(dirtyObject);
				}
			}
			
			return result;
		}

		protected override void ExternalFill(ExtentListImpl ec)
		{
			// Fails before either source is touched if the system is not active.
			if (!boldSystem.Active)
			{
				throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sEcoSpaceIsNotActive"));
			}
			
			// Both conditions must hold for the query path. For example, a transient class in a
			// persistent system is still served by the cache scan.
			if (boldSystem.BoldPersistent && ec.UmlClass.EcoClass.Persistent)
			{
				ec.MakeLike(GetInstancesIncludingDirty(ec.UmlClass));
			}
			else
			{
				ec.MakeLike(boldSystem.LocatorCollectionToIObjectList(CollectLocatorsOfClass(ec.UmlClass), ec.UmlClass));
			}
		}

		public CachedExtentService(IEcoTypeSystem TypeSystem, TBoldSystem System, ICache Cache, IDirtyListService DirtyListService, IObjectFactoryService objectFactory)
			:
			base(TypeSystem, objectFactory)
		{
			boldSystem = System;
			cache = Cache;
			dirtyListService = DirtyListService;
		}
		
	}
}
