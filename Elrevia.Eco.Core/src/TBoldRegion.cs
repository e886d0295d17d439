using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// One lock region: a region definition applied to one root object. Its id, AsString, is
	/// the region name and the root object's id, so the factory hands out one region per pair.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldLockRegions")]
	public class TBoldRegion
	{
		private TBoldRegionFactory factory;
		private TBoldConcreteRegionDefinition definition;
		private IDefaultCacheLocatorInternal rootLocator;
		private string id;
		/// <summary>
		/// The core definition of the region.
		/// </summary>
		internal TBoldRegionCoreDefinition coreDefinition;
		/// <summary>
		/// Subscriber told when the objects along the region's navigations change; none is kept,
		/// so the lists are read without subscribing.
		/// </summary>
		internal ISubscriber navigationSubscriber;

		internal TBoldRegion(TBoldRegionFactory Factory, TBoldRegionCoreDefinition CoreDefinition, TBoldConcreteRegionDefinition Definition, IDefaultCacheLocatorInternal RootLocator, string Id)
		{
			factory = Factory;
			coreDefinition = CoreDefinition;
			definition = Definition;
			rootLocator = RootLocator;
			id = Id;
		}

		/// <summary>
		/// The root object with the members its definition names; empty when the root object is
		/// not loaded or the region has no definition for the root's class.
		/// </summary>
		public TRegionElement[] GetRegionElements()
		{
			TBoldObject obj = TLocatorHelper.GetBoldObject(rootLocator);
			if (obj == null || definition == null)
			{
				return new TRegionElement[0];
			}
			IStructuralFeatureCollection features = TLocatorHelper.GetExactBoldType(rootLocator).EcoClass.AllStructuralFeatures;
			ArrayList members = new ArrayList();
			foreach (string memberName in definition.MemberNames)
			{
				IStructuralFeature member = features.GetItemByName(memberName);
				if (member != null)
				{
					members.Add(member);
				}
			}
			return new TRegionElement[] { new TRegionElement(obj, (IStructuralFeature[])members.ToArray(typeof(IStructuralFeature))) };
		}

		public string AsString
		{
			get
			{
				return id;
			}
		}

		[Browsable(false)]
		public IDefaultCacheLocatorInternal RootLocator
		{
			get
			{
				return rootLocator;
			}
		}

		[Browsable(false)]
		public TBoldConcreteRegionDefinition Definition
		{
			get
			{
				return definition;
			}
		}

		[Browsable(false)]
		public TBoldRegionFactory Factory
		{
			get
			{
				return factory;
			}
		}

		static TBoldRegion()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldLockRegions).TypeHandle);
		}
	}

	/// <summary>
	/// An object of a region with the members of it that belong to the region.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldLockRegions")]
	public class TRegionElement
	{
		private TBoldObject boldObject;
		private IStructuralFeature[] members;

		public TRegionElement(TBoldObject BoldObject, IStructuralFeature[] Members)
		{
			boldObject = BoldObject;
			members = Members;
		}

		public TBoldObject BoldObject
		{
			get
			{
				return boldObject;
			}
		}

		public IStructuralFeature[] Members
		{
			get
			{
				return members;
			}
		}
	}

	[TUnitName("Elrevia.Eco.Internal.BoldLockRegions")]
	public class TBoldRegionList
	{
		private ArrayList regions = new ArrayList();

		public int Count
		{
			get
			{
				return regions.Count;
			}
		}

		public TBoldRegion this[int index]
		{
			get
			{
				return (TBoldRegion)regions[index];
			}
		}
	}
}
