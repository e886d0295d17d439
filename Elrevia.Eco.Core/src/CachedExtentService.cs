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
		/// Gathers only cached locators in the existent state whose class is b or a subclass. A
		/// null locator array gives an empty result.
		/// </summary>
		private ICollection CollectLocatorsOfClass(IClass b)
		{
			uint c;
			Locator d;
			ArrayList e = new ArrayList();
			ICollection f;
			
			Locator[] g = cache.GetAllLocators();
			c = 0;
			while (c < ((g != null)?g.Length:0))
			{
				d = g[(int)c];
				if ((cache.GetExistenceState(d) == ExistenceState.Existing) && cache.GetUmlClass(d).EcoClass.IsA(b))
				{
					e.Add(d);
				}
				
				c++;
			}
			
			g = null;
			f = e;
			return f;
		}

		/// <summary>
		/// Adds unsaved objects that are not yet in the stored result. Contains prevents
		/// duplicates, and objects that are not in the existent state are skipped.
		/// </summary>
		private IObjectList GetInstancesIncludingDirty(IClass b)
		{
			IObject c;
			
			IObjectList d = boldSystem.GetAllWithCondition((AbstractCondition)(new AllInstancesCondition(b.EcoClass.InternalIndex, int.MaxValue)));
			foreach (Object g in dirtyListService.AllDirtyObjects())
			{
				c = g as IObject;
				if (c.UmlClass.EcoClass.IsA(b) && (cache.GetExistenceState(boldSystem.ObjectRepresentationProvider.LocatorForIObject(c)) == ExistenceState.Existing) && !d.Contains(c))
				{
					d.Add(c);
				}
			}
			
			return d;
		}

		protected override void ExternalFill(ExtentListImpl ec)
		{
			if (!boldSystem.Active)
			{
				throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sEcoSpaceIsNotActive"));
			}
			
			// Objects come from storage only when both the space and the class are persistent;
			// otherwise only the cache is used.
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
