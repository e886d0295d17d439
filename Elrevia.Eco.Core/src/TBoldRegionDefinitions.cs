using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// The lock regions of a model: one core definition per region name. A region name may be
	/// defined for several classes; each such definition is a concrete definition of the core.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldRegionDefinitions")]
	public class TBoldRegionDefinitions
	{
		private List<TBoldRegionCoreDefinition> coreDefinitions;
		private Hashtable coreDefinitionsByName;

		public TBoldRegionDefinitions()
		{
			coreDefinitions = new List<TBoldRegionCoreDefinition>();
			coreDefinitionsByName = new Hashtable();
		}

		/// <summary>
		/// The core definition named Name, created on first request.
		/// </summary>
		internal TBoldRegionCoreDefinition EnsuredCoreDefinition(string Name)
		{
			TBoldRegionCoreDefinition result = FindCoreDefinition(Name);
			if (result == null)
			{
				result = new TBoldRegionCoreDefinition(Name);
				coreDefinitions.Add(result);
				coreDefinitionsByName[Name] = result;
			}
			return result;
		}

		internal TBoldRegionCoreDefinition FindCoreDefinition(string Name)
		{
			return (TBoldRegionCoreDefinition)coreDefinitionsByName[Name];
		}

		[Browsable(false)]
		internal List<TBoldRegionCoreDefinition> CoreDefinitions
		{
			get
			{
				return coreDefinitions;
			}
		}

		static TBoldRegionDefinitions()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldRegionDefinitions).TypeHandle);
		}
	}

	/// <summary>
	/// A region name with its definitions per class. RootClass is the nearest class all of them
	/// share. Parent references (where this region is a subregion of another) hold for every
	/// concrete definition of the core.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldRegionDefinitions")]
	public class TBoldRegionCoreDefinition
	{
		private string name;
		private IClass rootClass;
		private List<TBoldConcreteRegionDefinition> concreteDefinitions;
		internal List<TBoldSubregionReference> parentRegions;

		internal TBoldRegionCoreDefinition(string Name)
		{
			name = Name;
			concreteDefinitions = new List<TBoldConcreteRegionDefinition>();
			parentRegions = new List<TBoldSubregionReference>();
		}

		internal void AddConcreteDefinition(TBoldConcreteRegionDefinition Definition)
		{
			concreteDefinitions.Add(Definition);
		}

		internal TBoldConcreteRegionDefinition FindDefinitionForClass(IClass AClass)
		{
			foreach (TBoldConcreteRegionDefinition definition in concreteDefinitions)
			{
				if (object.Equals(definition.RootClass, AClass))
				{
					return definition;
				}
			}
			return null;
		}

		/// <summary>
		/// The definition for an object of class ExactClass: the one made for that class or for
		/// its nearest superclass that has one; null when none applies.
		/// </summary>
		internal TBoldConcreteRegionDefinition FindConcreteDefinition(IClass ExactClass)
		{
			for (IClass c = ExactClass; c != null; c = c.EcoClass.SuperClass)
			{
				TBoldConcreteRegionDefinition definition = FindDefinitionForClass(c);
				if (definition != null)
				{
					return definition;
				}
			}
			return null;
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		[Browsable(false)]
		public IClass RootClass
		{
			get
			{
				return rootClass;
			}
			set
			{
				rootClass = value;
			}
		}

		[Browsable(false)]
		internal List<TBoldConcreteRegionDefinition> ConcreteDefinitions
		{
			get
			{
				return concreteDefinitions;
			}
		}
	}

	/// <summary>
	/// A region as defined for one class: the members of the root object that belong to the
	/// region (by name) and the subregions reached along association ends.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldRegionDefinitions")]
	public class TBoldConcreteRegionDefinition
	{
		private TBoldRegionCoreDefinition coreDefinition;
		private IClass rootClass;
		private List<string> memberNames;
		private List<TBoldSubregionReference> subregions;

		internal TBoldConcreteRegionDefinition(TBoldRegionCoreDefinition CoreDefinition, IClass RootClass)
		{
			coreDefinition = CoreDefinition;
			rootClass = RootClass;
			memberNames = new List<string>();
			subregions = new List<TBoldSubregionReference>();
		}

		internal bool HasMember(string MemberName)
		{
			return memberNames.Contains(MemberName);
		}

		[Browsable(false)]
		public TBoldRegionCoreDefinition CoreDefinition
		{
			get
			{
				return coreDefinition;
			}
		}

		[Browsable(false)]
		public IClass RootClass
		{
			get
			{
				return rootClass;
			}
		}

		[Browsable(false)]
		internal List<string> MemberNames
		{
			get
			{
				return memberNames;
			}
		}

		[Browsable(false)]
		public List<TBoldSubregionReference> Subregions
		{
			get
			{
				return subregions;
			}
		}

		[Browsable(false)]
		public List<TBoldSubregionReference> ParentRegions
		{
			get
			{
				return coreDefinition.parentRegions;
			}
		}
	}

	/// <summary>
	/// A subregion link: from the root object of a region of ParentRegion, navigating
	/// SubregionRootNavigation gives the root objects of regions of SubregionCoreDefinition.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldRegionDefinitions")]
	public class TBoldSubregionReference
	{
		private TBoldConcreteRegionDefinition parentRegion;
		private IAssociationEnd subregionRootNavigation;
		private TBoldRegionCoreDefinition subregionCoreDefinition;

		internal TBoldSubregionReference(TBoldConcreteRegionDefinition ParentRegion, IAssociationEnd SubregionRootNavigation, TBoldRegionCoreDefinition SubregionCoreDefinition)
		{
			parentRegion = ParentRegion;
			subregionRootNavigation = SubregionRootNavigation;
			subregionCoreDefinition = SubregionCoreDefinition;
		}

		public TBoldConcreteRegionDefinition ParentRegion
		{
			get
			{
				return parentRegion;
			}
		}

		public IAssociationEnd SubregionRootNavigation
		{
			get
			{
				return subregionRootNavigation;
			}
		}

		public TBoldRegionCoreDefinition SubregionCoreDefinition
		{
			get
			{
				return subregionCoreDefinition;
			}
		}
	}
}
