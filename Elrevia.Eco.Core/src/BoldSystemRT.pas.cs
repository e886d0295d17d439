/*
 * Builds the runtime description of association ends from model roles, then wires each end to its
 * opposite end, its classes and any association class once every class is known. Three
 * constructors fill per-end values and element flags from a model role, and all cross references
 * stay null until LinkAssociation runs for the association. LinkAssociation sets the references in
 * both ends, links the companion members that lead to a link class, and resolves qualifier lists.
 * It then copies the finished references into the same-named roles of every subclass of each end's
 * class. Nested factory classes create each role kind and chain to a parent factory, and the three
 * unary symbol types at the end follow the same factory pattern.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Runtime association end. Most interface members read fields filled by a constructor or by
	/// LinkAssociation, and the rest forward to the member base class. Until LinkAssociation has
	/// run for its association, the opposite end, other-end class and association-class references
	/// read as null.
	/// </summary>
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldRoleRTInfo : TBoldMemberRTInfo, IAssociationEnd, IEcoAssociationEnd, IEcoStructuralFeature, IStructuralFeature, IFeature, IModelElement
	{
		// Interface members over the get_/set_ methods of this class.
		FeatureType IFeature.FeatureType { get => get_FeatureType(); }
		bool IEcoStructuralFeature.CanHaveOldValue { get => get_CanHaveOldValue(); }
		bool IEcoStructuralFeature.EncouragesOptimisticLockingOnDeletedOnly { get => get_EncouragesOptimisticLockingOnDeletedOnly(); }
		bool IAssociationEnd.IsNavigable { get => get_IsNavigable(); }
		OrderingKind IAssociationEnd.Ordering { get => get_Ordering(); }
		IAssociationEnd IAssociationEnd.OppositeEnd { get => get_OppositeEnd(); }
		AssociationEndKind IAssociationEnd.AssociationEndKind { get => get_AssociationEndKind(); }
		IClass IEcoAssociationEnd.Class_ { get => get_Class_(); }
		bool IEcoStructuralFeature.IsStoredInObject { get => get_IsStoredInObject(); }
		bool IEcoStructuralFeature.Persistent { get => get_Persistent(); }
		bool IEcoStructuralFeature.IsDerived { get => get_IsDerived(); }
		bool IEcoStructuralFeature.IsReverseDerived { get => get_IsReverseDerived(); }
		int IEcoStructuralFeature.LoopbackIndex { get => get_LoopbackIndex(); }
		IEcoAssociationEnd IAssociationEnd.EcoAssociationEnd { get => get_EcoAssociationEnd(); }
		IClass IEcoAssociationEnd.AssociationClass { get => get_AssociationClass(); }
		IAssociationEnd IEcoAssociationEnd.AssociationClassEndPointingHere { get => get_AssociationClassEndPointingHere(); }
		IAssociationEnd IEcoAssociationEnd.AssociationClassEndPointingAway { get => get_AssociationClassEndPointingAway(); }
		IAssociationEnd IEcoAssociationEnd.EndPointingToAssociationClass { get => get_EndPointingToAssociationClass(); }
		DeleteAction IEcoAssociationEnd.DeleteAction { get => get_DeleteAction(); }
		AssociationEndDefaultRegionMode IEcoAssociationEnd.DefaultRegionMode { get => get_DefaultRegionMode(); }
		IAssociationEnd IEcoAssociationEnd.MainAssociationEnd { get => get_MainAssociationEnd(); }
		string IModelElement.Name { get => get_Name(); }
		IConstraintCollection IModelElement.Constraints { get => get_Constraints(); }
		ITaggedValueCollection IModelElement.TaggedValues { get => get_TaggedValues(); }
		ScopeKind IFeature.OwnerScope { get => get_OwnerScope(); }
		IClassifier IFeature.Owner { get => get_Owner(); }
		IEcoStructuralFeature IStructuralFeature.EcoStructuralFeature { get => get_EcoStructuralFeature(); }
		int IEcoStructuralFeature.IndexInAllStructuralFeatures { get => get_IndexInAllStructuralFeatures(); }
		bool IEcoStructuralFeature.IsDelayedFetch { get => get_IsDelayedFetch(); }
		string IEcoStructuralFeature.DerivationOcl { get => get_DerivationOcl(); }
		SaveAction IEcoStructuralFeature.SaveAction { get => get_SaveAction(); }
		/// <summary>
		/// Creates role objects for the loader. Its three CreateInstance overloads match the three
		/// constructors one to one, and FClassParent links it to the member factory, so the
		/// factories form the same chain as the classes they build.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class RoleFactory : TBoldMemberRTInfo.MemberRTInfoFactory
		{
			public static new RoleFactory Instance;

			/// <summary>
			/// Instance is created first, and then the role class's static constructor is forced.
			/// That constructor in turn forces BoldSystemRT, so both are initialized before the
			/// factory hands out objects.
			/// </summary>
			static RoleFactory()
			{
				Instance = new RoleFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TBoldRoleRTInfo).TypeHandle);
			}

			public RoleFactory() 
			{
				// The type handle and the parent factory are the two values that identify this
				// factory within the chain.
				FInstanceTypeHandle = typeof(TBoldRoleRTInfo).TypeHandle;
				FClassParent = TBoldMemberRTInfo.MemberRTInfoFactory.Instance;
			}

			/// <summary>
			/// This overload builds an ordinary end, while the short overload below builds an inner
			/// link and the member overload builds an end with default role fields.
			/// </summary>
			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole)
			{
				return new TBoldRoleRTInfo(ClassTypeInfo, MoldRole);
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole, short InnerLinkDummy)
			{
				return new TBoldRoleRTInfo(ClassTypeInfo, MoldRole, InnerLinkDummy);
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldMember moldMember, ChangeableKind Changeability)
			{
				return new TBoldRoleRTInfo(ClassTypeInfo, moldMember, Changeability);
			}
		} /*class TBoldRoleRTInfo.RoleFactory*/

		/// <summary>
		/// Set from the model role by the first two constructors and returned by get_StreamType.
		/// The third constructor leaves it null.
		/// </summary>
		private Type fBoxedType;
		private AssociationEndKind FAssociationEndKind;
		private AggregationKind FAggregationKind;
		private DeleteAction FDeleteAction;
		private AssociationEndDefaultRegionMode FDefaultRegionMode;
		private string FStereotype;
		/// <summary>
		/// The class this end leads to, assigned only by LinkAssociation or copied by
		/// FixupProperties. Both get_Class_ and get_Type_ return it.
		/// </summary>
		private IClass FClassTypeInfoOfOtherEnd;
		/// <summary>
		/// Set on the two plain ends only when the association has a link class, and null
		/// otherwise.
		/// </summary>
		private IClass FClassTypeInfoOfLinkClass;
		/// <summary>
		/// LinkAssociation makes each plain end the opposite of the other. For link classes, it
		/// also pairs a link-class role with the companion member that follows a plain end.
		/// </summary>
		private TBoldRoleRTInfo FOppositeEnd;
		/// <summary>
		/// Here/away pair of link-class ends. LinkAssociation decides which link-class role each
		/// end gets in each slot.
		/// </summary>
		private TBoldRoleRTInfo fAssociationClassEndPointingHere;
		private TBoldRoleRTInfo fAssociationClassEndPointingAway;
		/// <summary>
		/// Stays null when the role has no qualifiers, and otherwise holds the resolved features in
		/// the order of the model qualifiers.
		/// </summary>
		private TBoldMemberRTInfoList FAssociationClassQualifierInfoList;

		/// <summary>
		/// Forces BoldSystemRT's static constructor before any role object exists.
		/// </summary>
		static TBoldRoleRTInfo()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}

		/// <summary>
		/// Returns null for objects built by the third constructor, since only the first two set
		/// fBoxedType.
		/// </summary>
		public override Type get_StreamType()
		{
			return this.fBoxedType;
		}

		[System.ComponentModel.BrowsableAttribute(false)]
		public IClass ClassTypeInfoOfOtherEnd
		{
			get
			{
				IClass result = null;
				result = this.FClassTypeInfoOfOtherEnd;
				return result;
			}
		}

		/// <summary>
		/// Bit 1024 is set by the first constructor only for Normal roles of an association with a
		/// link class, and the inner-link constructor clears it.
		/// </summary>
		[System.ComponentModel.BrowsableAttribute(false)]
		public bool IsIndirect
		{
			get
			{
				return this.GetElementFlag(1024);
			}
		}

		[System.ComponentModel.BrowsableAttribute(false)]
		public bool IsOrdered
		{
			get
			{
				return this.GetElementFlag(4096);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool get_IsNavigable()
		{
			bool result = false;
			result = GetElementFlag(2048);
			return result;
		}

		[System.ComponentModel.BrowsableAttribute(false)]
		public IClass LinkClassTypeInfo 
		{ 
			get { return FClassTypeInfoOfLinkClass; } 
		}

		/// <summary>
		/// Derived from the same bit 4096 that IsOrdered reads, with no third ordering value.
		/// </summary>
		public OrderingKind get_Ordering()
		{
			OrderingKind result;
			if (IsOrdered)
			{
				result = OrderingKind.Ordered;
			}
			else
			{
				result = OrderingKind.Unordered;
			}
			return result;
		}

		public IAssociationEnd get_OppositeEnd()
		{
			IAssociationEnd result = null;
			result = FOppositeEnd;
			return result;
		}

		[SpecialName]
		public AssociationEndKind get_AssociationEndKind()
		{
			return FAssociationEndKind;
		}

		/// <summary>
		/// Returns the class at the other end, not the class that owns this role. For roles between
		/// classes A and B, the role declared in A returns B.
		/// </summary>
		public IClass get_Class_()
		{
			IClass result = null;
			result = ClassTypeInfoOfOtherEnd;
			return result;
		}

		public override FeatureType get_FeatureType()
		{
			return FeatureType.AssociationEnd;
		}

		protected internal override IClassifier get_Type_()
		{
			IClassifier result = null;
			result = ClassTypeInfoOfOtherEnd;
			return result;
		}

		/// <summary>
		/// Builds a role from a model role. Flags and scalar fields come from that role, while
		/// every cross reference waits for LinkAssociation.
		/// </summary>
		public TBoldRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole) : base(ClassTypeInfo, MoldRole, MoldRole.Changeability)
		{
			// This sets flag 8 for multi-valued roles and never clears it here, so a single-valued
			// role keeps whatever the base constructor left.
			if (MoldRole.Multi)
			{
				SetElementFlag(8, true);
			}
			// Flag 16 needs an embedded role with a single value, so a multi-valued embedded role
			// leaves it false.
			SetElementFlag(16, (MoldRole.EffectiveEmbedded && !MoldRole.Multi));
			SetElementFlag(4096, MoldRole.EffectiveOrdered);
			SetElementFlag(2048, MoldRole.Navigable);
			// A link class alone is not enough to make a role indirect: roles of any kind other
			// than Normal stay direct.
			SetElementFlag(1024, (MoldRole.Association.LinkClass != null && (MoldRole.RoleType == AssociationEndKind.Normal)));
			FDefaultRegionMode = MoldRole.EffectiveDefaultRegionMode;
			TMoldRole endRole;
			// With a link role, the versioning check below looks at the class beyond the link
			// role's other end instead of the direct other end.
			if (MoldRole.HasLinkRole)
			{
				endRole = MoldRole.LinkRole.OtherEnd;
			}
			else
			{
				endRole = MoldRole.OtherEnd;
			}
			// Flag 512 is true only for a non-embedded role in a versioned class whose chosen far
			// class is not versioned. For example, a versioned owner, an unversioned far class and
			// no embedding give true, while making the far class versioned gives false.
			SetElementFlag(512, (!MoldRole.EffectiveEmbedded && MoldRole.MoldClass.Versioned && !endRole.MoldClass.Versioned));
			fMultiplicityAdapter = SystemTypeInfo.GetMultiplicityAdapter(MoldRole.Multiplicity);
			FAssociationEndKind = MoldRole.RoleType;
			FAggregationKind = MoldRole.Aggregation;
			// Maps the three model delete actions to runtime ones. Any other value leaves
			// FDeleteAction unassigned by this switch.
			switch (MoldRole.EffectiveDeleteAction)
			{
				case TDeleteAction.daAllow:
					FDeleteAction = DeleteAction.Allow;
					break;
					
				case TDeleteAction.daProhibit:
					FDeleteAction = DeleteAction.Prohibit;
					break;

				case TDeleteAction.daCascade:
					FDeleteAction = DeleteAction.Cascade;
					break;

			}
			FStereotype = MoldRole.Association.Stereotype;
			fBoxedType = MoldRole.BoxedType;
		}

		/// <summary>
		/// Inner-link variant: the short argument only selects this overload and is never read. The
		/// end is always changeable, single-valued with multiplicity "1", flag 16 on, unordered and
		/// direct, with no aggregation and Allow on delete, ignoring the model role's settings for
		/// these. Navigability, region mode and boxed type still come from the role, and no
		/// stereotype is stored.
		/// </summary>
		public TBoldRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole, short InnerLinkDummy) : base(ClassTypeInfo, MoldRole, ChangeableKind.Changeable)
		{
			fMultiplicityAdapter = SystemTypeInfo.GetMultiplicityAdapter("1");
			FAssociationEndKind = AssociationEndKind.InnerLink;
			SetElementFlag(16, true);
			SetElementFlag(4096, false);
			SetElementFlag(1024, false);
			SetElementFlag(2048, MoldRole.Navigable);
			FDefaultRegionMode = MoldRole.EffectiveDefaultRegionMode;
			FAggregationKind = AggregationKind.None;
			FDeleteAction = DeleteAction.Allow;
			fBoxedType = MoldRole.BoxedType;
		}

		/// <summary>
		/// Leaves every role field at its default, so the kind, delete action, flags set above and
		/// boxed type come only from the base constructor or later assignments.
		/// </summary>
		public TBoldRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldMember moldMember, ChangeableKind Changeability) : base(ClassTypeInfo, moldMember, Changeability)
		{
		}

		/// <summary>
		/// This and the wrappers below expose base-class implementations as public members of this
		/// class, which the explicit interface properties at the top call.
		/// </summary>
		public bool IsSame(IModelElement Value)
		{
			bool result = false;
			result = base.IsSame(Value);
			return result;
		}

		public int GetIsSameHashCode()
		{
			int result = 0;
			result = base.GetIsSameHashCode();
			return result;
		}

		public string get_Name()
		{
			string result = null;
			result = base.get_Name();
			return result;
		}

		public IConstraintCollection get_Constraints()
		{
			IConstraintCollection result = null;
			result = base.get_Constraints();
			return result;
		}

		public ITaggedValueCollection get_TaggedValues()
		{
			ITaggedValueCollection result = null;
			result = base.get_TaggedValues();
			return result;
		}

		public ScopeKind get_OwnerScope()
		{
			return base.get_OwnerScope();
		}

		/// <summary>
		/// Visibility and Multiplicity read base methods with interface-prefixed names directly,
		/// with no public wrapper in this class.
		/// </summary>
		VisibilityKind IFeature.Visibility 
		{ 
			get { return base.IFeature_get_Visibility(); } 
		}

		public IClassifier get_Owner()
		{
			IClassifier result = null;
			result = base.get_Owner();
			return result;
		}

		IMultiplicity IStructuralFeature.Multiplicity 
		{ 
			get { return base.IStructuralFeature_get_Multiplicity(); } 
		}

		protected internal ChangeableKind get_Changeability()
		{
			return base.get_Changeability();
		}

		public IEcoStructuralFeature get_EcoStructuralFeature()
		{
			IEcoStructuralFeature result = null;
			result = base.get_EcoStructuralFeature();
			return result;
		}

		public int get_IndexInAllStructuralFeatures()
		{
			int result = 0;
			result = base.get_IndexInAllStructuralFeatures();
			return result;
		}

		public bool get_IsStoredInObject()
		{
			bool result = false;
			result = base.IsStoredInObject;
			return result;
		}

		public bool get_Persistent()
		{
			bool result = false;
			result = base.Persistent;
			return result;
		}

		public bool get_IsDerived()
		{
			bool result = false;
			result = base.IsDerived;
			return result;
		}

		public bool get_IsReverseDerived()
		{
			bool result = false;
			result = base.IsReverseDerived;
			return result;
		}

		public bool get_IsDelayedFetch()
		{
			bool result = false;
			result = base.get_IsDelayedFetch();
			return result;
		}

		public string get_DerivationOcl()
		{
			string result = null;
			result = base.get_DerivationOcl();
			return result;
		}

		public int get_LoopbackIndex()
		{
			int result = 0;
			result = base.LoopbackIndex;
			return result;
		}

		public SaveAction get_SaveAction()
		{
			return base.get_SaveAction();
		}

		/// <summary>
		/// True only when the base allows an old value and the kind is Normal or InnerLink. A
		/// ToLinkObject end gets false even when the base returns true.
		/// </summary>
		public override bool get_CanHaveOldValue()
		{
			bool result = false;
			if (base.get_CanHaveOldValue()) 
			{
				switch (get_AssociationEndKind())
				{
					case AssociationEndKind.Normal:
					case AssociationEndKind.InnerLink:
						result = true;
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// True for a persistent Normal end that is not stored in its object. An end stored in its
		/// object, a non-persistent end, or any other kind gives false.
		/// </summary>
		public override bool get_EncouragesOptimisticLockingOnDeletedOnly()
		{
			bool result = false;
			result = !base.IsStoredInObject && base.Persistent && get_AssociationEndKind() == AssociationEndKind.Normal;
			return result;
		}

		/// <summary>
		/// Returns this object, since the role implements the association-end interface itself.
		/// </summary>
		public IEcoAssociationEnd get_EcoAssociationEnd()
		{
			IEcoAssociationEnd result = null;
			result = this;
			return result;
		}

		public IClass get_AssociationClass()
		{
			IClass result = null;
			result = LinkClassTypeInfo;
			return result;
		}

		public IAssociationEnd get_AssociationClassEndPointingHere()
		{
			IAssociationEnd result = null;
			result = fAssociationClassEndPointingHere;
			return result;
		}

		public IAssociationEnd get_AssociationClassEndPointingAway()
		{
			IAssociationEnd result = null;
			result = fAssociationClassEndPointingAway;
			return result;
		}

		/// <summary>
		/// Relies on the member layout that LinkAssociation also uses: an indirect end is
		/// immediately followed in its class's AllMembers by the member that leads to the link
		/// class. For example, an indirect end at index 5 yields the member at 6, and a direct end
		/// returns null.
		/// </summary>
		public IAssociationEnd get_EndPointingToAssociationClass()
		{
			IAssociationEnd result = null;
			if (IsIndirect)
			{
				result = (IAssociationEnd)ClassTypeInfo.AllMembers[index + 1];
			}
			else
			{
				result = null;
			}
			return result;
		}

		public DeleteAction get_DeleteAction()
		{
			return FDeleteAction;
		}

		public AssociationEndDefaultRegionMode get_DefaultRegionMode()
		{
			return FDefaultRegionMode;
		}

		/// <summary>
		/// The reverse of that step: a ToLinkObject end returns the member just before it, so index
		/// 6 gives 5. Every other kind is its own main end.
		/// </summary>
		public IAssociationEnd get_MainAssociationEnd()
		{
			IAssociationEnd result = null;
			if (get_AssociationEndKind() == AssociationEndKind.ToLinkObject)
			{
				result = (TBoldRoleRTInfo)ClassTypeInfo.AllMembers[index - 1];
			}
			else
			{
				result = this;
			}
			return result;
		}

		AggregationKind IAssociationEnd.Aggregation 
		{ 
			get { return FAggregationKind; } 
		}

		/// <summary>
		/// A new collection wraps the qualifier list on each read, and that list is null when the
		/// role had no qualifiers.
		/// </summary>
		IQualifierCollection IAssociationEnd.Qualifiers 
		{ 
			get { return new QualifierCollection(FAssociationClassQualifierInfoList, this); } 
		}

		/// <summary>
		/// Resolves each model qualifier by name among the structural features of the other end's
		/// class. FClassTypeInfoOfOtherEnd must therefore already be set, which is why
		/// LinkAssociation calls this only after wiring.
		/// </summary>
		private void InternalSetupModelInfoForAssociationClasses(TMoldQualifierList AMoldQualifierList)
		{
			if (AMoldQualifierList.Count > 0)
			{
				// For three qualifiers, LoopToValue becomes 2 and then 3, so the loop runs for 0,
				// 1 and 2 and stops when TempI reaches 3.
				FAssociationClassQualifierInfoList = new TBoldMemberRTInfoList();
				int TempI = 0;
				int LoopToValue = AMoldQualifierList.Count - 1;
				if (LoopToValue >= TempI)
				{
					LoopToValue += 1;
					do
					{
						FAssociationClassQualifierInfoList.Add(
							(TModelElementWithSystem)ClassTypeInfoOfOtherEnd.EcoClass.AllStructuralFeatures.GetItemByName(AMoldQualifierList[TempI].Name));
						TempI = TempI + 1;
					}
					while (TempI != LoopToValue);
				}
			}
		}

		/// <summary>
		/// Wires one association after all class type infos and their members exist, since every
		/// class and end is looked up by name. Roles[0] becomes end A and Roles[1] end B. An end
		/// not found in its class stays null, and each step that would touch it is skipped.
		/// </summary>
		internal static void LinkAssociation(TBoldSystemTypeInfo ASystemTypeInfo, TMoldAssociation AMoldAssociation)
		{
			SystemTypeHolder Context = new SystemTypeHolder();
			Context.SystemTypeInfo = ASystemTypeInfo;

			TBoldRoleRTInfo SuperRole, RoleTypeInfoA, RoleTypeInfoB, RoleTypeInfoA2, RoleTypeInfoB2;
			IClass ClassOfAssociationEndA, ClassOfAssociationEndB;
			TBoldRoleRTInfo AssociationClassSuperRoleA = null;
			TBoldRoleRTInfo AssociationClassSuperRoleB = null;
			// A role without a class marks the whole system type info as not runnable, naming the
			// association and the role, and returns before any wiring.
			if (AMoldAssociation.Roles[0].MoldClass == null)
			{
				Context.SystemTypeInfo.AddNonRunnableReason(
					Elrevia.Delphi.Units.System.LoadResourceString(typeof(RTModelConst), "Elrevia.Eco.Internal.RTModelConst:sInvalidAssociation"),
					new Object[] {AMoldAssociation.Name, AMoldAssociation.Roles[0].Name});
				return;
			}
			if (AMoldAssociation.Roles[1].MoldClass == null)
			{
				Context.SystemTypeInfo.AddNonRunnableReason(
					Elrevia.Delphi.Units.System.LoadResourceString(typeof(RTModelConst), "Elrevia.Eco.Internal.RTModelConst:sInvalidAssociation"),
					new Object[] {AMoldAssociation.Name, AMoldAssociation.Roles[1].Name});
				return;
			}
			ClassOfAssociationEndA = Context.SystemTypeInfo.get_ClassTypeInfoByExpressionName(AMoldAssociation.Roles[0].MoldClass.Name);
			RoleTypeInfoA = (TBoldRoleRTInfo)ClassOfAssociationEndA.EcoClass.AllStructuralFeatures.GetItemByName(AMoldAssociation.Roles[0].Name);
			ClassOfAssociationEndB = Context.SystemTypeInfo.get_ClassTypeInfoByExpressionName(AMoldAssociation.Roles[1].MoldClass.Name);
			RoleTypeInfoB = (TBoldRoleRTInfo)ClassOfAssociationEndB.EcoClass.AllStructuralFeatures.GetItemByName(AMoldAssociation.Roles[1].Name);
			// Each plain end leads to the other end's class and takes the other end as its
			// opposite. If B was not found, A's opposite stays null.
			if (RoleTypeInfoA != null)
			{
				RoleTypeInfoA.FClassTypeInfoOfOtherEnd = ClassOfAssociationEndB;
				RoleTypeInfoA.FOppositeEnd = RoleTypeInfoB;
			}
			if (RoleTypeInfoB != null)
			{
				RoleTypeInfoB.FClassTypeInfoOfOtherEnd = ClassOfAssociationEndA;
				RoleTypeInfoB.FOppositeEnd = RoleTypeInfoA;
			}
			// For an association class, the link class holds two roles named like the plain ends.
			// Each leads to the far class (A2 to B, B2 to A), points away to its sibling and
			// points here to itself.
			if (AMoldAssociation.LinkClass != null)
			{
				IClass ClassOfLinkClass = Context.SystemTypeInfo.get_ClassTypeInfoByExpressionName(
					AMoldAssociation.LinkClass.Name);
				RoleTypeInfoA2 = (TBoldRoleRTInfo)ClassOfLinkClass.EcoClass.AllStructuralFeatures.GetItemByName(AMoldAssociation.Roles[0].Name);
				RoleTypeInfoB2 = (TBoldRoleRTInfo)ClassOfLinkClass.EcoClass.AllStructuralFeatures.GetItemByName(AMoldAssociation.Roles[1].Name);
				RoleTypeInfoA2.FClassTypeInfoOfOtherEnd = ClassOfAssociationEndB;
				RoleTypeInfoA2.fAssociationClassEndPointingAway = RoleTypeInfoB2;
				RoleTypeInfoA2.fAssociationClassEndPointingHere = RoleTypeInfoA2;
				RoleTypeInfoB2.FClassTypeInfoOfOtherEnd = ClassOfAssociationEndA;
				RoleTypeInfoB2.fAssociationClassEndPointingAway = RoleTypeInfoA2;
				RoleTypeInfoB2.fAssociationClassEndPointingHere = RoleTypeInfoB2;
				// The member right after A in A's own class is taken as A's companion. It gets the
				// link class as its other end and B2 as its opposite, and B2 gets it back as
				// opposite.
				if (RoleTypeInfoA != null)
				{
					RoleTypeInfoA.FClassTypeInfoOfLinkClass = ClassOfLinkClass;
					// A points here through B2 and away through A2, and B receives the mirrored
					// pairing below.
					RoleTypeInfoA.fAssociationClassEndPointingHere = RoleTypeInfoB2;
					RoleTypeInfoA.fAssociationClassEndPointingAway = RoleTypeInfoA2;
					SuperRole = (TBoldRoleRTInfo)RoleTypeInfoA.ClassTypeInfo.AllMembers[RoleTypeInfoA.index + 1];
					SuperRole.FClassTypeInfoOfOtherEnd = ClassOfLinkClass;
					SuperRole.FOppositeEnd = RoleTypeInfoB2;
					RoleTypeInfoB2.FOppositeEnd = SuperRole;
					AssociationClassSuperRoleA = SuperRole;
				}
				if (RoleTypeInfoB != null)
				{
					RoleTypeInfoB.FClassTypeInfoOfLinkClass = ClassOfLinkClass;
					RoleTypeInfoB.fAssociationClassEndPointingHere = RoleTypeInfoA2;
					RoleTypeInfoB.fAssociationClassEndPointingAway = RoleTypeInfoB2;
					SuperRole = (TBoldRoleRTInfo)RoleTypeInfoB.ClassTypeInfo.AllMembers[RoleTypeInfoB.index + 1];
					SuperRole.FClassTypeInfoOfOtherEnd = ClassOfLinkClass;
					SuperRole.FOppositeEnd = RoleTypeInfoA2;
					RoleTypeInfoA2.FOppositeEnd = SuperRole;
					AssociationClassSuperRoleB = SuperRole;
				}
			}
			// Qualifiers are resolved after the other-end classes are assigned, because the lookup
			// searches that class's features.
			if (RoleTypeInfoA != null)
			{
				RoleTypeInfoA.InternalSetupModelInfoForAssociationClasses(AMoldAssociation.Roles[0].Qualifiers);
			}
			if (RoleTypeInfoB != null)
			{
				RoleTypeInfoB.InternalSetupModelInfoForAssociationClasses(AMoldAssociation.Roles[1].Qualifiers);
			}
			// Runs last so that subclasses copy the finished references, including qualifier
			// lists. The companion members found above are passed along so their subclass copies
			// are fixed too.
			SetupAssociationIndirectRecursively(ref Context, RoleTypeInfoA, 
				AssociationClassSuperRoleA, 
				AMoldAssociation.Roles[0].MoldClass);
			SetupAssociationIndirectRecursively(ref Context, RoleTypeInfoB, 
				AssociationClassSuperRoleB, 
				AMoldAssociation.Roles[1].MoldClass);
		}

		/// <summary>
		/// Copies the references set by LinkAssociation from one role to its same-named role in a
		/// subclass. References are shared, not cloned. Qualifier entries are appended to the
		/// target's list, which is created only when at least one entry exists and is not cleared
		/// first.
		/// </summary>
		private static void FixupProperties(TBoldRoleRTInfo AnOriginalRoleInfo, TBoldRoleRTInfo ANewRoleInfo)
		{
			ANewRoleInfo.FOppositeEnd = AnOriginalRoleInfo.FOppositeEnd;
			ANewRoleInfo.FClassTypeInfoOfOtherEnd = AnOriginalRoleInfo.ClassTypeInfoOfOtherEnd;
			ANewRoleInfo.FDefaultRegionMode = AnOriginalRoleInfo.FDefaultRegionMode;
			ANewRoleInfo.fAssociationClassEndPointingHere = AnOriginalRoleInfo.fAssociationClassEndPointingHere;
			ANewRoleInfo.fAssociationClassEndPointingAway = AnOriginalRoleInfo.fAssociationClassEndPointingAway;
			ANewRoleInfo.FClassTypeInfoOfLinkClass = AnOriginalRoleInfo.LinkClassTypeInfo;
			if (AnOriginalRoleInfo.FAssociationClassQualifierInfoList != null)
			{
				int TempI2 = 0;
				int LoopToValue2 = ((TBoldMetaElementList)(AnOriginalRoleInfo.FAssociationClassQualifierInfoList)).Count - 1;
				if (LoopToValue2 >= TempI2)
				{
					LoopToValue2 += 1;
					do
					{
						if (ANewRoleInfo.FAssociationClassQualifierInfoList == null)
						{
							ANewRoleInfo.FAssociationClassQualifierInfoList = new TBoldMemberRTInfoList();
						}
						ANewRoleInfo.FAssociationClassQualifierInfoList.Add((TModelElementWithSystem)AnOriginalRoleInfo.FAssociationClassQualifierInfoList[TempI2]);
						TempI2 = TempI2 + 1;
					}
					while (TempI2 != LoopToValue2);
				}
			}
		}

		/// <summary>
		/// Walks the subclass tree of AMoldClass depth first. In each subclass it finds the roles
		/// with the same expression names and copies from the roles passed in at the top, so every
		/// level, however deep, copies from the same original and not from its parent. A null first
		/// role stops the walk, while a null second role only skips the second copy.
		/// </summary>
		private static void SetupAssociationIndirectRecursively([In] ref SystemTypeHolder AContext, TBoldRoleRTInfo RoleInfoNotInLinkClass,
			TBoldRoleRTInfo RoleInfoInLinkClass, TMoldClass AMoldClass)
		{
			if (RoleInfoNotInLinkClass != null)
			{
				int TempI3 = 0;
				TMoldClass NextSubMoldClass;
				// A class with no subclasses gives LoopToValue3 of -1, so the body and the
				// recursion are skipped, and this is where the recursion ends.
				int LoopToValue3 = AMoldClass.SubClasses.Count - 1;
				if (LoopToValue3 >= TempI3)
				{
					LoopToValue3 += 1;
					do
					{
						NextSubMoldClass = AMoldClass.SubClasses[TempI3];
						TBoldClassTypeInfo SubClassTypeInfo = AContext.SystemTypeInfo.TopSortedClasses.get_ItemsByExpressionName(NextSubMoldClass.Name);
						TBoldRoleRTInfo SubRole1 = (TBoldRoleRTInfo)SubClassTypeInfo.AllMembers.GetItemByName(RoleInfoNotInLinkClass.ExpressionName);
						FixupProperties(RoleInfoNotInLinkClass, SubRole1);
						if (RoleInfoInLinkClass != null)
						{
							// Both lookups use the subclass's own members, because the second role
							// is the companion that LinkAssociation took from the same class as
							// the first.
							TBoldRoleRTInfo SubRole2 = (TBoldRoleRTInfo)AContext.SystemTypeInfo.TopSortedClasses.get_ItemsByExpressionName(NextSubMoldClass.Name).AllMembers.GetItemByName(RoleInfoInLinkClass.ExpressionName);
							FixupProperties(RoleInfoInLinkClass, SubRole2);
						}
						SetupAssociationIndirectRecursively(ref AContext, RoleInfoNotInLinkClass, RoleInfoInLinkClass, NextSubMoldClass);
						TempI3 = TempI3 + 1;
					}
					while (TempI3 != LoopToValue3);
				}
			}
		}
	} /*class TBoldRoleRTInfo*/

	/// <summary>
	/// Role subclass with no behavior of its own. Its factory builds it through the same three
	/// constructor shapes as the base role.
	/// </summary>
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldRealRoleRTInfo : TBoldRoleRTInfo
	{
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class RealRoleFactory : TBoldRoleRTInfo.RoleFactory
		{
			public static new RealRoleFactory Instance;

			static RealRoleFactory()
			{
				Instance = new RealRoleFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TBoldRealRoleRTInfo).TypeHandle);
			}

			public RealRoleFactory() 
			{
				FInstanceTypeHandle = typeof(TBoldRealRoleRTInfo).TypeHandle;
				FClassParent = TBoldRoleRTInfo.RoleFactory.Instance;
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole)
			{
				return new TBoldRealRoleRTInfo(ClassTypeInfo, MoldRole);
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole, short InnerLinkDummy)
			{
				return new TBoldRealRoleRTInfo(ClassTypeInfo, MoldRole, InnerLinkDummy);
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldMember moldMember, ChangeableKind Changeability)
			{
				return new TBoldRealRoleRTInfo(ClassTypeInfo, moldMember, Changeability);
			}
		} /*class TBoldRealRoleRTInfo.RealRoleFactory*/

		/// <summary>
		/// Same initialization order as the base role: BoldSystemRT is initialized first.
		/// </summary>
		static TBoldRealRoleRTInfo()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}

		public TBoldRealRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole) : base(ClassTypeInfo, MoldRole)
		{
		}

		public TBoldRealRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole, short InnerLinkDummy) : base(ClassTypeInfo, MoldRole, InnerLinkDummy)
		{
		}

		public TBoldRealRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldMember moldMember, ChangeableKind Changeability) : base(ClassTypeInfo, moldMember, Changeability)
		{
		}
	} /*class TBoldRealRoleRTInfo*/

	/// <summary>
	/// Role subclass adding no fields or behavior. The inner-link constructor can still be reached
	/// through its factory.
	/// </summary>
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldLinkRoleRTInfo : TBoldRoleRTInfo
	{
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class LinkRoleFactory : TBoldRoleRTInfo.RoleFactory
		{
			public static new LinkRoleFactory Instance;

			static LinkRoleFactory()
			{
				Instance = new LinkRoleFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TBoldLinkRoleRTInfo).TypeHandle);
			}

			public LinkRoleFactory() 
			{
				FInstanceTypeHandle = typeof(TBoldLinkRoleRTInfo).TypeHandle;
				FClassParent = TBoldRoleRTInfo.RoleFactory.Instance;
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole)
			{
				return new TBoldLinkRoleRTInfo(ClassTypeInfo, MoldRole);
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole, short InnerLinkDummy)
			{
				return new TBoldLinkRoleRTInfo(ClassTypeInfo, MoldRole, InnerLinkDummy);
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldMember moldMember, ChangeableKind Changeability)
			{
				return new TBoldLinkRoleRTInfo(ClassTypeInfo, moldMember, Changeability);
			}
		} /*class TBoldLinkRoleRTInfo.LinkRoleFactory*/

		static TBoldLinkRoleRTInfo()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}

		public TBoldLinkRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole) : base(ClassTypeInfo, MoldRole)
		{
		}

		public TBoldLinkRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole, short InnerLinkDummy) : base(ClassTypeInfo, MoldRole, InnerLinkDummy)
		{
		}

		public TBoldLinkRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldMember moldMember, ChangeableKind Changeability) : base(ClassTypeInfo, moldMember, Changeability)
		{
		}
	} /*class TBoldLinkRoleRTInfo*/

	/// <summary>
	/// Role subclass adding nothing of its own. Which constructor builds it depends on the
	/// CreateInstance overload the caller chooses.
	/// </summary>
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldInnerLinkRoleRTInfo : TBoldRoleRTInfo
	{
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class InnerLinkRoleFactory : TBoldRoleRTInfo.RoleFactory
		{
			public static new InnerLinkRoleFactory Instance;

			static InnerLinkRoleFactory()
			{
				Instance = new InnerLinkRoleFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TBoldInnerLinkRoleRTInfo).TypeHandle);
			}

			public InnerLinkRoleFactory() 
			{
				FInstanceTypeHandle = typeof(TBoldInnerLinkRoleRTInfo).TypeHandle;
				FClassParent = TBoldRoleRTInfo.RoleFactory.Instance;
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole)
			{
				return new TBoldInnerLinkRoleRTInfo(ClassTypeInfo, MoldRole);
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole, short InnerLinkDummy)
			{
				return new TBoldInnerLinkRoleRTInfo(ClassTypeInfo, MoldRole, InnerLinkDummy);
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldMember moldMember, ChangeableKind Changeability)
			{
				return new TBoldInnerLinkRoleRTInfo(ClassTypeInfo, moldMember, Changeability);
			}
		} /*class TBoldInnerLinkRoleRTInfo.InnerLinkRoleFactory*/

		static TBoldInnerLinkRoleRTInfo()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}

		public TBoldInnerLinkRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole) : base(ClassTypeInfo, MoldRole)
		{
		}

		public TBoldInnerLinkRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole, short InnerLinkDummy) : base(ClassTypeInfo, MoldRole, InnerLinkDummy)
		{
		}

		public TBoldInnerLinkRoleRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldMember moldMember, ChangeableKind Changeability) : base(ClassTypeInfo, moldMember, Changeability)
		{
		}
	} /*class TBoldInnerLinkRoleRTInfo*/
} /*unit Elrevia.Eco.Internal.BoldSystemRT*/

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Unary symbol type with no members of its own, so all behavior comes from TBSS_UnarySymbol.
	/// Its factory creates it through the parameterless constructor.
	/// </summary>
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldSqlSymbols")]
	public class TBSS_Abs : TBSS_UnarySymbol
	{
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class AbsFactory : TBSS_UnarySymbol.UnarySymbolFactory
		{
			public static new AbsFactory Instance;

			/// <summary>
			/// Forcing this class's static constructor, which forces BoldSqlSymbols in turn, runs
			/// that unit's setup before the factory hands out instances.
			/// </summary>
			static AbsFactory()
			{
				Instance = new AbsFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TBSS_Abs).TypeHandle);
			}

			public AbsFactory() 
			{
				FInstanceTypeHandle = typeof(TBSS_Abs).TypeHandle;
				// Links to the unary symbol factory, so this factory sits one level below it in
				// the chain.
				FClassParent = TBSS_UnarySymbol.UnarySymbolFactory.Instance;
			}

			public override object CreateInstance()
			{
				return new TBSS_Abs();
			}
		} /*class TBSS_Abs.AbsFactory*/

		static TBSS_Abs()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSqlSymbols).TypeHandle);
		}

		public TBSS_Abs()
		{
		}
	} /*class TBSS_Abs*/
} /*unit Elrevia.Eco.Internal.BoldSqlSymbols*/

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Another unary symbol type built the same way, with only its factory and static
	/// initialization added.
	/// </summary>
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldSqlSymbols")]
	public class TBSS_Floor : TBSS_UnarySymbol
	{
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class FloorFactory : TBSS_UnarySymbol.UnarySymbolFactory
		{
			public static new FloorFactory Instance;

			/// <summary>
			/// Same ordering as the other symbol factories: the instance first, then the class and
			/// BoldSqlSymbols.
			/// </summary>
			static FloorFactory()
			{
				Instance = new FloorFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TBSS_Floor).TypeHandle);
			}

			public FloorFactory() 
			{
				FInstanceTypeHandle = typeof(TBSS_Floor).TypeHandle;
				FClassParent = TBSS_UnarySymbol.UnarySymbolFactory.Instance;
			}

			public override object CreateInstance()
			{
				return new TBSS_Floor();
			}
		} /*class TBSS_Floor.FloorFactory*/

		static TBSS_Floor()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSqlSymbols).TypeHandle);
		}

		public TBSS_Floor()
		{
		}
	} /*class TBSS_Floor*/
} /*unit Elrevia.Eco.Internal.BoldSqlSymbols*/

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Unary symbol type with no members of its own, built through its factory like the two before
	/// it.
	/// </summary>
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldSqlSymbols")]
	public class TBSS_Round : TBSS_UnarySymbol
	{
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class RoundFactory : TBSS_UnarySymbol.UnarySymbolFactory
		{
			public static new RoundFactory Instance;

			static RoundFactory()
			{
				Instance = new RoundFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TBSS_Round).TypeHandle);
			}

			public RoundFactory() 
			{
				FInstanceTypeHandle = typeof(TBSS_Round).TypeHandle;
				FClassParent = TBSS_UnarySymbol.UnarySymbolFactory.Instance;
			}

			/// <summary>
			/// Returns a new object on each call, so no symbol instance is shared between callers
			/// here.
			/// </summary>
			public override object CreateInstance()
			{
				return new TBSS_Round();
			}
		} /*class TBSS_Round.RoundFactory*/

		static TBSS_Round()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSqlSymbols).TypeHandle);
		}

		public TBSS_Round()
		{
		}
	} /*class TBSS_Round*/
} /*unit Elrevia.Eco.Internal.BoldSqlSymbols*/
