using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco.Framework;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Hands out the lock regions of the model's region definitions. A region is made once per
	/// region name and root object and kept, so equal ids always give the same region.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldLockRegions")]
	public class TBoldRegionFactory : TBoldAbstractRegionFactory
	{
		private TBoldRegionDefinitions definitions;
		private IObjectRepresentationProvider objectRepresentationProvider;
		private Hashtable regions;

		public TBoldRegionFactory(TBoldRegionDefinitions Definitions, IEcoTypeSystem TypeSystem)
		{
			definitions = Definitions;
			regions = new Hashtable();
		}

		/// <summary>
		/// The region of CoreDefinition rooted at the object of Locator; its definition is the
		/// one made for the object's class or nearest superclass.
		/// </summary>
		public TBoldRegion GetRegion(TBoldRegionCoreDefinition CoreDefinition, IDefaultCacheLocatorInternal Locator)
		{
			string id = CoreDefinition.Name + ":" + Convert.ToString(TLocatorHelper.GetBoldObjectId(Locator).Key);
			TBoldRegion region = (TBoldRegion)regions[id];
			if (region == null)
			{
				region = new TBoldRegion(this, CoreDefinition, CoreDefinition.FindConcreteDefinition(TLocatorHelper.GetExactBoldType(Locator)), Locator, id);
				regions[id] = region;
			}
			return region;
		}

		/// <summary>
		/// The regions rooted at Obj: one for each region with a definition for its class.
		/// </summary>
		public override void GetRegionsForObject(TBoldObject Obj, ArrayList ResultList)
		{
			IClass exactClass = TLocatorHelper.GetExactBoldType(Obj.BoldObjectLocator);
			foreach (TBoldRegionCoreDefinition core in definitions.CoreDefinitions)
			{
				if (core.FindConcreteDefinition(exactClass) != null)
				{
					ResultList.Add(GetRegion(core, Obj.BoldObjectLocator));
				}
			}
		}

		/// <summary>
		/// The regions rooted at Obj whose definition includes StructuralFeature.
		/// </summary>
		public override ArrayList GetRegionsForMember(TBoldObject Obj, IStructuralFeature StructuralFeature)
		{
			ArrayList objectRegions = new ArrayList();
			ArrayList result = new ArrayList();
			GetRegionsForObject(Obj, objectRegions);
			foreach (TBoldRegion region in objectRegions)
			{
				if (region.Definition.HasMember(((IModelElement)StructuralFeature).Name))
				{
					result.Add(region);
				}
			}
			return result;
		}

		[Browsable(false)]
		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get
			{
				return objectRepresentationProvider;
			}
			set
			{
				objectRepresentationProvider = value;
			}
		}

		static TBoldRegionFactory()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldLockRegions).TypeHandle);
		}
	}
}
