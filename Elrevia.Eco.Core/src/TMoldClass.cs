using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// A class of the model. Creating one adds it to its model's Classes. Own attributes and
	/// association ends are listed in Attributes and Roles; AllBoldMembers, built while the model is
	/// boldified, holds the inherited members first and then the own ones, with the ends to link
	/// objects after the roles and, for a link class, the two inner link ends last.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldMeta")]
	public class TMoldClass : TMoldElement
	{
		private TMoldModel model;
		private TMoldClass superClass;
		private TMoldClassList subClasses;
		private TMoldAttributeList attributes;
		private TMoldRoleList roles;
		private TMoldMemberList allBoldMembers;
		private int firstOwnBoldMemberIndex;
		private TMoldAssociation association;
		private bool isImplicit;
		private bool isAbstract;
		private System.Type objectType;
		private Hashtable derivationExpressions;
		/// <summary>
		/// Position in the model's class list, set when the model adds the class.
		/// </summary>
		internal int topSortedIndex;

		protected override TMoldModel GetModel()
		{
			return model;
		}

		protected override string GetUMLClassName()
		{
			return "Class";
		}

		/// <summary>
		/// ObjectType is the code type the class was read from; null for classes the model makes
		/// itself (the implicit root and implicit link classes).
		/// </summary>
		public TMoldClass(TMoldModel Model, [In] string Name, System.Type ObjectType) : base(Name)
		{
			model = Model;
			objectType = ObjectType;
			subClasses = new TMoldClassList();
			attributes = new TMoldAttributeList();
			roles = new TMoldRoleList();
			allBoldMembers = new TMoldMemberList();
			topSortedIndex = model.Classes.Count;
			model.Classes.Add(this);
		}

		/// <summary>
		/// True when AClass is this class or one of its superclasses.
		/// </summary>
		public bool ChildTo(TMoldClass AClass)
		{
			for (TMoldClass c = this; c != null; c = c.SuperClass)
			{
				if (object.Equals(c, AClass))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Fills AllBoldMembers: the superclass's members, then the own attributes and roles, then
		/// the ends to link objects of those roles, and for a link class its two inner link ends.
		/// Superclasses come before subclasses in the model's sorted class list, so the
		/// superclass's list is complete when this runs.
		/// </summary>
		internal void FillAllBoldMembers()
		{
			int i;
			allBoldMembers = new TMoldMemberList();
			if (SuperClass != null)
			{
				for (i = 0; i < SuperClass.AllBoldMembers.Count; i++)
				{
					allBoldMembers.Add(SuperClass.AllBoldMembers[i]);
				}
			}
			firstOwnBoldMemberIndex = allBoldMembers.Count;
			for (i = 0; i < Attributes.Count; i++)
			{
				allBoldMembers.Add(Attributes[i]);
			}
			for (i = 0; i < Roles.Count; i++)
			{
				allBoldMembers.Add(Roles[i]);
			}
			for (i = 0; i < Roles.Count; i++)
			{
				if (Roles[i].HasLinkRole)
				{
					allBoldMembers.Add(Roles[i].LinkRole);
				}
			}
			if (Association != null)
			{
				for (i = 0; i < 2; i++)
				{
					if (Association.roleSlots[i] != null)
					{
						allBoldMembers.Add(Association.roleSlots[i]);
					}
				}
			}
		}

		/// <summary>
		/// Reads the DerivationExpressions tagged value, a comma text of "member=expression"
		/// entries split at the first '=', into the table subclasses use to respecify derivations.
		/// </summary>
		internal void ReadDerivationExpressions()
		{
			StringCollection entries = new StringCollection();
			char[] separator = new char[] { '=' };
			derivationExpressions = new Hashtable();
			BoldUtils.StringCollectionSetCommaText(entries, this["DerivationExpressions"]);
			for (int i = 0; i < entries.Count; i++)
			{
				string[] parts = entries[i].Split(separator, 2);
				if (parts.Length == 2)
				{
					derivationExpressions[parts[0].Trim()] = parts[1];
				}
			}
		}

		/// <summary>
		/// Called once the model is complete. The lists here grow as needed and keep no spare
		/// buffers, so there is nothing to release.
		/// </summary>
		internal void Shrink()
		{
		}

		/// <summary>
		/// The class whose table holds Member as declared in DefiningClass, seen from this class.
		/// Parent mapping passes storage up to the superclass; a class mapped to its children
		/// stores its members in the topmost own-mapped class between this class and it, unless
		/// AllowChildMapped accepts the children-mapped class itself. Null when nothing stores it.
		/// </summary>
		public TMoldClass FindStoringClass(TMoldClass DefiningClass, bool AllowChildMapped, TMoldMember Member)
		{
			TMoldClass storingClass;
			TMoldClass c;
			if (Member != null && !Member.EffectivePersistent)
			{
				return null;
			}
			storingClass = DefiningClass;
			while (storingClass != null && storingClass.TableMapping == TTableMapping.tmParent)
			{
				storingClass = storingClass.SuperClass;
			}
			if (storingClass != null && storingClass.TableMapping == TTableMapping.tmChildren && !AllowChildMapped)
			{
				TMoldClass childClass = null;
				for (c = this; c != null && !object.Equals(c, storingClass); c = c.SuperClass)
				{
					if (c.TableMapping == TTableMapping.tmOwn || c.TableMapping == TTableMapping.tmImported)
					{
						childClass = c;
					}
				}
				storingClass = childClass;
			}
			return storingClass;
		}

		[Browsable(false)]
		public TMoldClass SuperClass
		{
			get
			{
				return superClass;
			}
			set
			{
				superClass = value;
				if (superClass != null)
				{
					superClass.SubClasses.Add(this);
				}
			}
		}

		[Browsable(false)]
		public TMoldClassList SubClasses
		{
			get
			{
				return subClasses;
			}
		}

		[Browsable(false)]
		public TMoldAttributeList Attributes
		{
			get
			{
				return attributes;
			}
		}

		[Browsable(false)]
		public TMoldRoleList Roles
		{
			get
			{
				return roles;
			}
		}

		[Browsable(false)]
		public TMoldMemberList AllBoldMembers
		{
			get
			{
				EnsureBoldified();
				return allBoldMembers;
			}
		}

		[Browsable(false)]
		public int FirstOwnBoldMemberIndex
		{
			get
			{
				EnsureBoldified();
				return firstOwnBoldMemberIndex;
			}
		}

		/// <summary>
		/// The association this class is the link class of; set by TMoldAssociation.LinkClass.
		/// </summary>
		[Browsable(false)]
		public TMoldAssociation Association
		{
			get
			{
				return association;
			}
			set
			{
				association = value;
			}
		}

		[Browsable(false)]
		public int TopSortedIndex
		{
			get
			{
				return topSortedIndex;
			}
		}

		[Browsable(false)]
		public bool IsImplicit
		{
			get
			{
				return isImplicit;
			}
			set
			{
				isImplicit = value;
			}
		}

		[Browsable(false)]
		public bool IsAbstract
		{
			get
			{
				return isAbstract;
			}
			set
			{
				isAbstract = value;
			}
		}

		[Browsable(false)]
		public System.Type ObjectType
		{
			get
			{
				return objectType;
			}
		}

		[Browsable(false)]
		public bool Versioned
		{
			get
			{
				return BoldDefaultTaggedValues.TVIsTrue(this["Versioned"]);
			}
			set
			{
				this["Versioned"] = TBoldTaggedValueSupport.BooleanToString(value);
			}
		}

		/// <summary>
		/// A class without the persistence tag counts as persistent.
		/// </summary>
		[Browsable(false)]
		public bool Persistent
		{
			get
			{
				return BoldUtils.AnsiSameText(
					GetStdTVByName(BoldUMLTaggedValues.TAG_PERSISTENCE, BoldUMLTaggedValues.TV_PERSISTENCE_PERSISTENT),
					BoldUMLTaggedValues.TV_PERSISTENCE_PERSISTENT);
			}
		}

		/// <summary>
		/// Stored only when the class and all its superclasses are persistent.
		/// </summary>
		[Browsable(false)]
		public bool EffectivePersistent
		{
			get
			{
				return Persistent && (SuperClass == null || SuperClass.EffectivePersistent);
			}
		}

		[Browsable(false)]
		public TTableMapping TableMapping
		{
			get
			{
				return TBoldTaggedValueSupport.StringToTableMapping(this["TableMapping"]);
			}
		}

		[Browsable(false)]
		public string TableName
		{
			get
			{
				return this["TableName"];
			}
		}

		[Browsable(false)]
		public bool GenerateDefaultRegion
		{
			get
			{
				return BoldDefaultTaggedValues.TVIsTrue(this["GenerateDefaultRegion"]);
			}
		}

		/// <summary>
		/// The class's own DefaultStringRepresentation, or the nearest superclass's when empty.
		/// </summary>
		[Browsable(false)]
		public string EffectiveDefaultStringRepresentation
		{
			get
			{
				string result = this["DefaultStringRepresentation"];
				if (string.IsNullOrEmpty(result) && SuperClass != null)
				{
					result = SuperClass.EffectiveDefaultStringRepresentation;
				}
				return result;
			}
		}

		/// <summary>
		/// The class's OptimisticLocking tag; "&lt;Default&gt;" takes the superclass's mode, and
		/// for a class without superclass the model's.
		/// </summary>
		[Browsable(false)]
		public OptimisticLockingMode EffectiveOptimisticLocking
		{
			get
			{
				TBoldOptimisticLockingMode mode = TBoldTaggedValueSupport.StringToOptimisticLockingMode(this["OptimisticLocking"]);
				if (mode == TBoldOptimisticLockingMode.bolmDefault)
				{
					if (SuperClass != null)
					{
						return SuperClass.EffectiveOptimisticLocking;
					}
					mode = TBoldTaggedValueSupport.StringToOptimisticLockingMode(Model["OptimisticLocking"]);
				}
				switch (mode)
				{
					case TBoldOptimisticLockingMode.bolmModifiedMembers:
						return OptimisticLockingMode.ModifiedMembers;
					case TBoldOptimisticLockingMode.bolmAllMembers:
						return OptimisticLockingMode.AllMembers;
					case TBoldOptimisticLockingMode.bolmTimeStamp:
						return OptimisticLockingMode.TimeStamp;
					default:
						return OptimisticLockingMode.Off;
				}
			}
		}

		/// <summary>
		/// Member name to derivation expression, read from the DerivationExpressions tagged value.
		/// </summary>
		[Browsable(false)]
		public Hashtable DerivationExpressions
		{
			get
			{
				if (derivationExpressions == null)
				{
					ReadDerivationExpressions();
				}
				return derivationExpressions;
			}
		}

		static TMoldClass()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
		}
	}
}
