/*
 * Models one association end, of three kinds: Normal ends, which register in their class's Roles;
 * ToLinkObject ends, which lead from a class to the association's link class; and InnerLink ends,
 * which sit on the link class itself. When the association has a link class, CreateLinkRole builds
 * a ToLinkObject and InnerLink pair for a Normal end and stores them in the association's
 * indexed-role and role slots at the same index. OtherEnd, LinkRole and MainRole later navigate
 * through those slots and the linkRole field. Most flags are computed on each read from tagged
 * values, the multiplicity text and the role kind, and none is cached.
 */
using System;
using System.ComponentModel;
using Elrevia.Eco;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Ocl;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.Units;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	public class TMoldRole : TMoldMember 
	{
		private bool isNavigable;
		private TMoldQualifierList qualifierList;
		private TMoldRole linkRole = null;
		private AssociationEndKind roleKind;
		private AggregationKind aggregationKind;
		private string multiplicityText;
		private TMoldClass referredClass = null;
		private string assocNameText;
		internal TMoldAssociation owningAssociation;

		/// <summary>
		/// A ToLinkObject end finds its position in indexedRoles and returns the inner role at the
		/// same position in roleSlots; an InnerLink end does the reverse. A Normal end returns the
		/// other of Roles[0] and Roles[1]. A kind outside these three returns null.
		/// </summary>
		private TMoldRole ResolveOtherEnd()
		{
			TMoldRole result;
			result = null;
			switch (RoleType) {
				case AssociationEndKind.ToLinkObject:
					if (object.Equals((object)Association.indexedRoles[0], (object)this))
					{
						result = Association.roleSlots[0];
					}
					else
					{
						result = Association.roleSlots[1];
					}
					break;
				case AssociationEndKind.InnerLink:
					if (object.Equals((object)Association.roleSlots[0], (object)this))
					{
						result = Association.indexedRoles[0];
					}
					else
					{
						result = Association.indexedRoles[1];
					}
					break;
				case AssociationEndKind.Normal:
					if (object.Equals((object)Association.Roles[0], (object)this))
					{
						result = Association.Roles[1];
					}
					else
					{
						result = Association.Roles[0];
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Example: a Normal end whose association has a link class gives true; a ToLinkObject end,
		/// or an end with no association, gives false.
		/// </summary>
		private bool ComputeHasLinkRole()
		{
			int flag;
			if (RoleType != AssociationEndKind.Normal || Association == null || Association.LinkClass == null)
			{
				flag = 0;
			}
			else
			{
				flag = 1;
			}
			return flag != 0;
		}

		/// <summary>
		/// linkRole is read only after EnsureBoldified has been called. For ends without a link
		/// role the field is ignored and null is returned.
		/// </summary>
		private TMoldRole ResolveLinkRole()
		{
			TMoldRole result;
			EnsureBoldified();
			if (HasLinkRole)
			{
				result = linkRole;
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// For a ToLinkObject end, CreateLinkRole points linkRole back at the Normal end that
		/// created it, so that field is its main role. Every other kind returns null.
		/// </summary>
		private TMoldRole ResolveMainRole()
		{
			TMoldRole result;
			if (RoleType == AssociationEndKind.ToLinkObject)
			{
				result = linkRole;
			}
			else
			{
				result = null;
			}
			return result;
		}

		private bool ReadOrdered()
		{
			return BoldDefaultTaggedValues.TVIsTrue(GetBoldTVByName("Ordered"));
		}

		private void WriteOrdered(bool value)
		{
			SetBoldTVByName("Ordered", TBoldTaggedValueSupport.BooleanToString(value));
		}

		/// <summary>
		/// An end is single only when its multiplicity has an upper limit of at most 1 and it has
		/// no qualifiers. For example, an upper limit of 1 with no qualifiers gives false, while
		/// any qualifier makes it multi. A ToLinkObject end checks the qualifiers of the Normal end
		/// it came from, because CreateLinkRole copies no qualifiers to it. InnerLink ends are
		/// always single.
		/// </summary>
		private bool ComputeMulti()
		{
			bool result;
			AssociationEndKind kind = RoleType;
			switch (kind) {
				case AssociationEndKind.Normal:
					int normalFlag;
					if (BoldUtils.GetUpperLimitForMultiplicity(Multiplicity) <= 1 && Qualifiers.Count <= 0)
					{
						normalFlag = 0;
					}
					else
					{
						normalFlag = 1;
					}
					result = normalFlag != 0;
					return result;
				case AssociationEndKind.ToLinkObject:
					int linkFlag;
					if (BoldUtils.GetUpperLimitForMultiplicity(Multiplicity) <= 1 && linkRole.Qualifiers.Count <= 0)
					{
						linkFlag = 0;
					}
					else
					{
						linkFlag = 1;
					}
					result = linkFlag != 0;
					return result;
				case AssociationEndKind.InnerLink:
					result = false;
					return result;
			}
			// Reached only for a RoleType outside the three kinds handled above.
			string message;
			message = BoldMoldConsts.sUnknownRoleType;
			object[] args = new object[] {
				GetType().Name,
				MoldClass.Name,
				Name
			};
			throw new EcoException(message, args, ExceptionOptions.Default);
		}

		private bool ComputeMandatory()
		{
			return BoldUtils.GetLowerLimitForMultiplicity(Multiplicity) > 0;
		}

		private bool ReadEmbed()
		{
			return TBoldTaggedValueSupport.StringToBoolean(this["Embed"]);
		}

		/// <summary>
		/// InnerLink ends are always embedded. Any other end is embedded only if its Embed tag is
		/// true, it is single, and its association has no link class. For example, a single Normal
		/// end with Embed true on an association with a link class gives false.
		/// </summary>
		private bool ComputeEffectiveEmbedded()
		{
			int flag;
			if (RoleType != AssociationEndKind.InnerLink && (!Embed || Multi || Association.LinkClass != null))
			{
				flag = 0;
			}
			else
			{
				flag = 1;
			}
			return flag != 0;
		}

		/// <summary>
		/// An Ordered tag on a single end has no effect; both conditions must hold.
		/// </summary>
		private bool ComputeEffectiveOrdered()
		{
			int flag;
			if (!Ordered || !Multi)
			{
				flag = 0;
			}
			else
			{
				flag = 1;
			}
			return flag != 0;
		}

		private AssociationEndDefaultRegionMode ReadDefaultRegionMode()
		{
			return TBoldTaggedValueSupport.StringToDefaultRegionMode(this["DefaultRegionMode"]);
		}

		/// <summary>
		/// An explicit mode other than Default is kept as it is. Default resolves to Cascade for
		/// aggregate or composite ends; for any other aggregation it gives Existence on a single
		/// end and None on a multi end.
		/// </summary>
		private AssociationEndDefaultRegionMode ComputeEffectiveDefaultRegionMode()
		{
			AssociationEndDefaultRegionMode result = DefaultRegionMode;
			if (result == AssociationEndDefaultRegionMode.Default)
			{
				switch (Aggregation) {
					case AggregationKind.Aggregate:
					case AggregationKind.Composite:
						result = AssociationEndDefaultRegionMode.Cascade;
						break;
					default:
						if (!Multi)
						{
							result = AssociationEndDefaultRegionMode.Existence;
						}
						else
						{
							result = AssociationEndDefaultRegionMode.None;
						}
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Does nothing unless this end has a link role and none has been built yet, so a second
		/// call creates no second pair. The name takes the end's own name as a prefix when ChildTo
		/// holds in either direction. For example, end "Owner" with link class "Membership" gives
		/// "OwnerMembership"; otherwise the name is just "Membership".
		/// </summary>
		internal void CreateLinkRole(int index)
		{
			if (HasLinkRole && linkRole == null)
			{
				TMoldRole innerRole;
				string linkRoleName;
				if (MoldClass.ChildTo(OtherEnd.MoldClass) || OtherEnd.MoldClass.ChildTo(MoldClass))
				{
					linkRoleName = string.Concat(Name, Association.LinkClass.Name);
				}
				else
				{
					linkRoleName = Association.LinkClass.Name;
				}
				// The link role sits on this end's class and copies its multiplicity, Ordered tag,
				// navigability and visibility, but is never embedded; its linkRole field points
				// back here.
				linkRole = new TMoldRole(MoldClass, linkRoleName, AssociationEndKind.ToLinkObject);
				Association.SetIndexedRole(index, linkRole);
				linkRole.linkRole = this;
				linkRole.Multiplicity = Multiplicity;
				linkRole["Ordered"] = this["Ordered"];
				linkRole.isNavigable = Navigable;
				linkRole["Embed"] = "False";
				linkRole.Visibility = Visibility;
				// Example: a navigable end with LoopbackIndex 3 on an explicit link class gives
				// the link role 4. An implicit link class or a non-navigable end gives -1.
				if (Association.LinkClass.IsImplicit || !Navigable)
				{
					linkRole.LoopbackIndex = -1;
				}
				else
				{
					linkRole.LoopbackIndex = LoopbackIndex + 1;
				}
				// The inner role sits on the link class and takes the other end's name,
				// visibility, column name and former names. Its multiplicity is "1" and it is
				// unordered, embedded and navigable; it fills the role slot at the same index as
				// the link role.
				innerRole = new TMoldRole(Association.LinkClass, OtherEnd.Name, AssociationEndKind.InnerLink);
				Association.SetRoleSlot(index, innerRole);
				innerRole.Multiplicity = "1";
				innerRole.SetBoldTVByName("Ordered", "False");
				innerRole.SetBoldTVByName("Embed", "True");
				innerRole.Navigable = true;
				innerRole.Visibility = OtherEnd.Visibility;
				innerRole.SetBoldTVByName("ColumnName", OtherEnd.ColumnName);
				innerRole.SetBoldTVByName("FormerNames", OtherEnd.FormerNames);
			}
		}

		/// <summary>
		/// An end with no association is never derived.
		/// </summary>
		protected override bool GetDerived()
		{
			int flag;
			if (Association == null || !Association.Derived)
			{
				flag = 0;
			}
			else
			{
				flag = 1;
			}
			return flag != 0;
		}

		protected override bool GetReverseDerived()
		{
			return BoldDefaultTaggedValues.TVIsTrue(GetStdTVByName("DerivedSettable", "False"));
		}

		/// <summary>
		/// Delayed fetch is false only for a single, effectively embedded end that is not
		/// ToLinkObject and whose DelayedFetch tag is false. ToLinkObject ends and multi ends are
		/// always delayed.
		/// </summary>
		protected override bool GetEffectiveDelayedFetch()
		{
			int flag;
			if (RoleType != AssociationEndKind.ToLinkObject && !Multi && EffectiveEmbedded && !base.GetEffectiveDelayedFetch())
			{
				flag = 0;
			}
			else
			{
				flag = 1;
			}
			return flag != 0;
		}

		protected override TMoldModel GetModel()
		{
			TMoldModel result;
			if (Association != null)
			{
				result = Association.Model;
			}
			else
			{
				result = base.GetModel();
			}
			return result;
		}

		/// <summary>
		/// Needs an association to be set. ToLinkObject ends and derived ends are never persistent,
		/// and no end is persistent on a non-persistent association.
		/// </summary>
		protected override bool GetEffectivePersistent()
		{
			int flag;
			if (!Association.EffectivePersistent || Derived || RoleType == AssociationEndKind.ToLinkObject)
			{
				flag = 0;
			}
			else
			{
				flag = 1;
			}
			return flag != 0;
		}

		protected TDeleteAction GetDeleteAction()
		{
			return TBoldTaggedValueSupport.StringToDeleteAction(this["DeleteAction"]);
		}

		/// <summary>
		/// A DeleteAction equal to the enum's default value falls back to the model's setting for
		/// this end's aggregation kind.
		/// </summary>
		protected TDeleteAction GetEffectiveDeleteAction()
		{
			TDeleteAction result;
			if (DeleteAction == default(TDeleteAction))
			{
				result = Model[Aggregation];
			}
			else
			{
				result = DeleteAction;
			}
			return result;
		}

		/// <summary>
		/// A derived end that is not navigable is reported as not existing.
		/// </summary>
		protected override bool GetMemberExists()
		{
			int flag;
			if (!base.GetMemberExists() || Derived && !Navigable)
			{
				flag = 0;
			}
			else
			{
				flag = 1;
			}
			return flag != 0;
		}

		protected override string GetUMLClassName()
		{
			return "AssociationEnd";
		}

		/// <summary>
		/// Multi picks between the multi and single types. A Normal end on an association with a
		/// link class gets the indirect variant; ToLinkObject and InnerLink ends always get the
		/// direct one. For example, a multi Normal end with a link class gives
		/// IndirectMultiAssociationEnd.
		/// </summary>
		protected override Type GetBoxedType()
		{
			Type result;
			if (Multi)
			{
				if (Association.LinkClass != null && RoleType == AssociationEndKind.Normal)
				{
					result = typeof(IndirectMultiAssociationEnd);
				}
				else
				{
					result = typeof(MultiAssociationEnd);
				}
			}
			else if (Association.LinkClass != null && RoleType == AssociationEndKind.Normal)
			{
				result = typeof(IndirectSingleAssociationEnd);
			}
			else
			{
				result = typeof(SingleAssociationEnd);
			}
			return result;
		}

		/// <summary>
		/// roleKind must be assigned before SetMoldClass, because the override reads RoleType to
		/// decide whether to register the end. New ends start as "0..1", navigable, with an empty
		/// qualifier list.
		/// </summary>
		public TMoldRole(TMoldClass MoldClass, string Name, AssociationEndKind RoleType) : base(Name) 
		{
			roleKind = RoleType;
			SetMoldClass(MoldClass);
			Multiplicity = "0..1";
			Navigable = true;
			qualifierList = new TMoldQualifierList();
		}

		public TMoldRole(string Name) : this((TMoldClass)null, Name, AssociationEndKind.Normal) 
		{
		}

		/// <summary>
		/// Only Normal ends join the class's Roles, so link and inner roles stay out of that list.
		/// A null class registers nothing.
		/// </summary>
		public override void SetMoldClass(TMoldClass NewMoldClass)
		{
			base.SetMoldClass(NewMoldClass);
			if (NewMoldClass != null && RoleType == AssociationEndKind.Normal)
			{
				NewMoldClass.Roles.Add(this);
			}
		}

		[Browsable(false)] public TMoldAssociation Association
		{
			get
			{
				return owningAssociation;
			}
		}

		[Browsable(false)] public bool Multi
		{
			get
			{
				return ComputeMulti();
			}
		}

		[Browsable(false)] public bool Navigable
		{
			get
			{
				return isNavigable;
			}
			set
			{
				isNavigable = value;
			}
		}

		[Browsable(false)] public TMoldRole OtherEnd
		{
			get
			{
				return ResolveOtherEnd();
			}
		}

		[Browsable(false)] public bool Ordered
		{
			get
			{
				return ReadOrdered();
			}
			set
			{
				WriteOrdered(value);
			}
		}

		[Browsable(false)] public bool EffectiveOrdered
		{
			get
			{
				return ComputeEffectiveOrdered();
			}
		}

		[Browsable(false)] public bool Mandatory
		{
			get
			{
				return ComputeMandatory();
			}
		}

		[Browsable(false)] public bool Embed
		{
			get
			{
				return ReadEmbed();
			}
		}

		[Browsable(false)] public bool EffectiveEmbedded
		{
			get
			{
				return ComputeEffectiveEmbedded();
			}
		}

		[Browsable(false)] public TMoldQualifierList Qualifiers
		{
			get
			{
				return qualifierList;
			}
		}

		[Browsable(false)] public bool HasLinkRole
		{
			get
			{
				return ComputeHasLinkRole();
			}
		}

		[Browsable(false)] public TMoldRole LinkRole
		{
			get
			{
				return ResolveLinkRole();
			}
		}

		[Browsable(false)] public TMoldRole MainRole
		{
			get
			{
				return ResolveMainRole();
			}
		}

		[Browsable(false)] public AssociationEndKind RoleType
		{
			get
			{
				return roleKind;
			}
		}

		[Browsable(false)] public AggregationKind Aggregation
		{
			get
			{
				return aggregationKind;
			}
			set
			{
				aggregationKind = value;
			}
		}

		[Browsable(false)] public string Multiplicity
		{
			get
			{
				return multiplicityText;
			}
			set
			{
				multiplicityText = value;
			}
		}

		[Browsable(false)] public TDeleteAction DeleteAction
		{
			get
			{
				return GetDeleteAction();
			}
		}

		[Browsable(false)] public TDeleteAction EffectiveDeleteAction
		{
			get
			{
				return GetEffectiveDeleteAction();
			}
		}

		[Browsable(false)] public AssociationEndDefaultRegionMode DefaultRegionMode
		{
			get
			{
				return ReadDefaultRegionMode();
			}
		}

		[Browsable(false)] public AssociationEndDefaultRegionMode EffectiveDefaultRegionMode
		{
			get
			{
				return ComputeEffectiveDefaultRegionMode();
			}
		}

		[Browsable(false)] public TMoldClass ReferredClass
		{
			get
			{
				return referredClass;
			}
			set
			{
				referredClass = value;
			}
		}

		[Browsable(false)] public string AssocName
		{
			get
			{
				return assocNameText;
			}
			set
			{
				assocNameText = value;
			}
		}
		/// <summary>
		/// Forces BoldMeta's static constructor to run before this type is first used.
		/// </summary>
		static TMoldRole()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldMeta).TypeHandle);
		}
	}
}
