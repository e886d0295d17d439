/*
 * Builds runtime metadata for class members and attributes out of model ("mold") member
 * descriptions. The member constructor turns the model member's settings into element flags and
 * fields, takes its position in the owning class's AllMembers list, claims a slot in the class's
 * internalIndexes map under its loopback index, and then appends itself to AllMembers. The
 * attribute subclass adds the value type, length, null rule, a multiplicity of "1" and an initial
 * value converted from the model's raw string. Each nested factory keeps a static singleton
 * created in its static constructor and linked to the parent factory through FClassParent. Many
 * public get_ methods here only forward to the base class so that the explicit interface members
 * can route through them.
 */
namespace Elrevia.Eco.Internal
{
	using System;
	using System.Data.Common;
	using System.ComponentModel;
	using System.Runtime.Serialization.Formatters.Soap;
	using Elrevia.Delphi;
	using Elrevia.Delphi.Classes;
	using Elrevia.Eco.Persistence;
	using Elrevia.Eco;
	using Elrevia.Eco.UmlRt;
	using Elrevia.Eco.Ocl;
	using Elrevia.Eco.Internal;
	using Elrevia.Eco.Internal.Units;


	public abstract partial class TBoldMemberRTInfo :
	    TBoldFeatureRTInfo, IStructuralFeature, IEcoStructuralFeature
	{
		// Interface members over the get_/set_ methods of this class.
		IClassifier IStructuralFeature.Type_ { get => get_Type_(); }
		ChangeableKind IStructuralFeature.Changeability { get => get_Changeability(); }
		bool IEcoStructuralFeature.IsDelayedFetch { get => get_IsDelayedFetch(); }
		string IEcoStructuralFeature.DerivationOcl { get => get_DerivationOcl(); }
		bool IEcoStructuralFeature.CanHaveOldValue { get => get_CanHaveOldValue(); }
		bool IEcoStructuralFeature.EncouragesOptimisticLockingOnDeletedOnly { get => get_EncouragesOptimisticLockingOnDeletedOnly(); }
		SaveAction IEcoStructuralFeature.SaveAction { get => get_SaveAction(); }
		int IEcoStructuralFeature.IndexInAllStructuralFeatures { get => get_IndexInAllStructuralFeatures(); }
		IEcoStructuralFeature IStructuralFeature.EcoStructuralFeature { get => get_EcoStructuralFeature(); }
		string IModelElement.Name { get => get_Name(); }
		IConstraintCollection IModelElement.Constraints { get => get_Constraints(); }
		ITaggedValueCollection IModelElement.TaggedValues { get => get_TaggedValues(); }
		ScopeKind IFeature.OwnerScope { get => get_OwnerScope(); }
		IClassifier IFeature.Owner { get => get_Owner(); }
		/// <summary>
		/// Position of this member in the owning class's AllMembers list, taken before the member
		/// is added, so it equals the index where Add places it.
		/// </summary>
		private int memberIndex;
		/// <summary>
		/// Key under which this member is registered in the class's internalIndexes; -1 means no
		/// entry is made.
		/// </summary>
		private int loopbackIndex;
		private SaveAction saveAction;
		private ChangeableKind changeability;
		private string stereotype;
		private string deriveExpression;
		/// <summary>
		/// The base constructor leaves this unset; the attribute constructor assigns the "1"
		/// adapter.
		/// </summary>
		protected TBoldMultiplicityAdapter fMultiplicityAdapter;

		public abstract Type get_StreamType();

		protected IMultiplicity IStructuralFeature_get_Multiplicity()
		{
			return this.fMultiplicityAdapter;
		}
		
		public int get_IndexInAllStructuralFeatures()
		{
			return this.index;
		}

		public IEcoStructuralFeature get_EcoStructuralFeature()
		{
			return this;
		}

		/// <summary>
		/// Element flag bits used in this file: 4 persistent, 8 delayed fetch, 16 stored in object,
		/// 128 derived, 256 reverse derived, 512 non-versioned, 1024 allow null.
		/// </summary>
		public bool IsStoredInObject
		{
			get
			{
				return this.GetElementFlag(16);
			}
		}

		public bool Persistent
		{
			get
			{
				return this.GetElementFlag(4);
			}
		}

		public bool IsDerived
		{
			get
			{
				return this.GetElementFlag(128);
			}
		}

		public bool IsReverseDerived
		{
			get
			{
				return this.GetElementFlag(256);
			}
		}

		[Browsable(false)]
		public bool IsNonVersionedInVersionedClass
		{
			get
			{
				return this.GetElementFlag(512);
			}
		}

		public bool get_IsDelayedFetch()
		{
			return this.DelayedFetch;
		}

		public string get_DerivationOcl()
		{
			return this.DeriveExpression;
		}

		public int LoopbackIndex
		{
			get
			{
				return this.loopbackIndex;
			}
		}

		/// <summary>
		/// By default only persistent members report that they can have an old value; subclasses
		/// may override this.
		/// </summary>
		public virtual bool get_CanHaveOldValue()
		{
			bool Result;

			Result = this.Persistent;
			return Result;
		}

		public virtual bool get_EncouragesOptimisticLockingOnDeletedOnly()
		{
			return false;
		}

		public SaveAction get_SaveAction()
		{
			return this.saveAction;
		}

		IMultiplicity IStructuralFeature.Multiplicity
		{
			get
			{
				return this.fMultiplicityAdapter;
			}
		}

		/// <summary>
		/// Returns null here; the attribute class overrides it to return its simple type.
		/// </summary>
		protected internal virtual IClassifier get_Type_()
		{
			return null;
		}

		protected internal ChangeableKind get_Changeability()
		{
			return this.changeability;
		}

		[BrowsableAttribute(false)]
		public bool DelayedFetch
		{
			get
			{
				return this.GetElementFlag(8);
			}
		}

		[BrowsableAttribute(false)]
		public int index
		{
			get
			{
				return this.memberIndex;
			}
		}

		[BrowsableAttribute(false)]
		public string Stereotype
		{
			get
			{
				return this.stereotype;
			}
		}

		[BrowsableAttribute(false)]
		public string DeriveExpression
		{
			get
			{
				return this.deriveExpression;
			}
		}

		/// <summary>
		/// Order matters: the index is read from AllMembers before the member adds itself, and the
		/// loopback slot is checked and claimed before that Add, so a clash throws before the list
		/// is changed.
		/// </summary>
		public TBoldMemberRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldMember moldMember, ChangeableKind Changeability) : 
			base(ClassTypeInfo, moldMember, moldMember.Name, ClassTypeInfo.SystemTypeInfo, moldMember.Visibility)
		{
			this.changeability = Changeability;
			this.stereotype = moldMember.Stereotype;
			this.SetElementFlag(128, moldMember.Derived);
			this.SetElementFlag(256, moldMember.ReverseDerived);
			this.SetElementFlag(4, moldMember.EffectivePersistent);
			this.SetElementFlag(8, moldMember.EffectiveDelayedFetch);
			this.saveAction = SaveAction.None;
			// Ordinal comparison, so matching is case-sensitive; any other text, including none,
			// leaves SaveAction.None.
			if (String.CompareOrdinal(moldMember["SaveAction"], "Freeze") == 0)
				this.saveAction = SaveAction.Freeze;
			else if (String.CompareOrdinal(moldMember["SaveAction"], "DbAssign") == 0)
				this.saveAction = SaveAction.DbAssign;
			this.memberIndex = ((TBoldMetaElementList) ClassTypeInfo.AllMembers).Count;
			// When the model's loopback indexes are not valid, one is made up from the member
			// index: the sixth member (memberIndex 5) gets loopback index 8.
			if (moldMember.Model.LoopBackIndexesValid)
				this.loopbackIndex = moldMember.LoopbackIndex;
			else
				this.loopbackIndex = this.memberIndex + 3;
			if (this.loopbackIndex != -1)
			{
				// LookupInternalIndex returning anything but -1 means another member already holds
				// this loopback index; the exception names both members, the class and the index.
				if (ClassTypeInfo.LookupInternalIndex(this.loopbackIndex) != -1)
					throw new EcoException(RTModelConst.sConflictingLoopBackIndexes, new object[] {
							moldMember.Name,
							((IModelElement) ClassTypeInfo.AllMembers[ClassTypeInfo.LookupInternalIndex(this.loopbackIndex)]).Name,
							ClassTypeInfo.ExpressionName,
							this.loopbackIndex}, 0);
				ClassTypeInfo.internalIndexes[this.loopbackIndex] = this.memberIndex;
			}
			ClassTypeInfo.AllMembers.Add(this);
			if (this.IsDerived)
			{
				this.deriveExpression = moldMember.DerivationOCL;
				// The override search runs only when the member itself has a non-empty derivation
				// expression.
				if (!String.IsNullOrEmpty(this.DeriveExpression))
				{
					// Walks from the class this info is built for up through its superclasses,
					// stopping before the class that declares the member; the first class on that
					// path with its own expression for this name replaces the model's expression.
					for (TMoldClass c = moldMember.Model.Classes[ClassTypeInfo.TopSortedIndex]; c != null && !object.Equals(c, moldMember.MoldClass); c = c.SuperClass)
					{
						if (c.DerivationExpressions.ContainsKey(this.ExpressionName))
						{
							this.deriveExpression = (string) c.DerivationExpressions[this.ExpressionName];
							break;
						}
					}
				}
			}
		}

		public partial class MemberRTInfoFactory : 
			TBoldFeatureRTInfo.FeatureRTInfoFactory
		{
			public static MemberRTInfoFactory instance;

			/// <summary>
			/// Hides the parent factory's Instance so callers of this factory type get the
			/// member-level singleton.
			/// </summary>
			public static new MemberRTInfoFactory Instance
			{
				get
				{
					return instance;
				}
			}
			
			public MemberRTInfoFactory() : base()
			{
				this.FInstanceTypeHandle = typeof(TBoldMemberRTInfo).TypeHandle;
				// Reading the parent factory's Instance makes its static constructor run first, so
				// the parent singleton exists when it is linked here.
				this.FClassParent = TBoldFeatureRTInfo.FeatureRTInfoFactory.Instance;
			}

			/// <summary>
			/// Creates the singleton, then forces the static constructor of TBoldMemberRTInfo,
			/// which in turn forces BoldSystemRT's.
			/// </summary>
			static MemberRTInfoFactory()
			{
				TBoldMemberRTInfo.MemberRTInfoFactory.instance = new TBoldMemberRTInfo.MemberRTInfoFactory();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TBoldMemberRTInfo).TypeHandle);
			}

			public override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldMember moldMember, ChangeableKind Changeability)
			{
				return Activator.CreateInstance(typeof(TBoldMemberRTInfo), new object[] { ClassTypeInfo, moldMember, Changeability });
			}

		}
		
		/// <summary>
		/// Makes sure BoldSystemRT's static setup has run before this type is used.
		/// </summary>
		static TBoldMemberRTInfo()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}

		/// <summary>
		/// These public wrappers forward to TBoldFeatureRTInfo; the explicit interface members at
		/// the top of the class call them.
		/// </summary>
		public bool IsSame(IModelElement Value)
		{
			return base.IsSame(Value);
		}

		public int GetIsSameHashCode()
		{
			return base.GetIsSameHashCode();
		}

		public string get_Name()
		{
			return base.get_Name();
		}

		public IConstraintCollection get_Constraints()
		{
			return base.get_Constraints();
		}

		public ITaggedValueCollection get_TaggedValues()
		{
			return base.get_TaggedValues();
		}

		public ScopeKind get_OwnerScope()
		{
			return base.get_OwnerScope();
		}

		VisibilityKind IFeature.Visibility
		{
			get
			{
				return base.IFeature_get_Visibility();
			}
		}

		public IClassifier get_Owner()
		{
			return base.get_Owner();
		}
	}

	public partial class TBoldAttributeRTInfo :
	    TBoldMemberRTInfo, IAttribute, IEcoAttribute
	{
		// Interface members over the get_/set_ methods of this class.
		FeatureType IFeature.FeatureType { get => get_FeatureType(); }
		/// <summary>
		/// Because this class lists IEcoStructuralFeature again, these members map the interface
		/// onto the wrappers further down in this class, which read the base properties and
		/// methods.
		/// </summary>
		bool IEcoStructuralFeature.CanHaveOldValue { get => get_CanHaveOldValue(); }
		bool IEcoStructuralFeature.EncouragesOptimisticLockingOnDeletedOnly { get => get_EncouragesOptimisticLockingOnDeletedOnly(); }
		IEcoAttribute IAttribute.EcoAttribute { get => get_EcoAttribute(); }
		bool IEcoAttribute.AllowNull { get => get_AllowNull(); }
		object IEcoAttribute.InitialValueAsObject { get => get_InitialValueAsObject(); }
		bool IEcoStructuralFeature.IsStoredInObject { get => get_IsStoredInObject(); }
		bool IEcoStructuralFeature.Persistent { get => get_Persistent(); }
		bool IEcoStructuralFeature.IsDerived { get => get_IsDerived(); }
		bool IEcoStructuralFeature.IsReverseDerived { get => get_IsReverseDerived(); }
		int IEcoStructuralFeature.LoopbackIndex { get => get_LoopbackIndex(); }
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
		/// Set only in the constructor; get_StreamType and get_Type_ read it.
		/// </summary>
		private ISimpleType attributeType;
		private int length;
		/// <summary>
		/// Raw initial value text from the model; initialValue holds its converted form.
		/// </summary>
		private string internalInitialValue;
		private object initialValue;

		/// <summary>
		/// Each read makes a new AttributeExpression around this attribute.
		/// </summary>
		IExpression IAttribute.InitialValue
		{
			get
			{
				return new AttributeExpression(this);
			}
		}

		public override FeatureType get_FeatureType()
		{
			return FeatureType.Attribute;
		}

		public IEcoAttribute get_EcoAttribute()
		{
			return this;
		}

		public override Type get_StreamType()
		{
			Type Result;


			// The cast depends on the attribute constructor having stored the type.
			Result = ((IClassifier) this.attributeType).ObjectType;
			return Result;
		}

		public bool get_AllowNull()
		{
			// Same flag as InternalAllowNull, set from the model attribute in the constructor.
			return this.GetElementFlag(1024);
		}

		public object get_InitialValueAsObject()
		{
			return this.initialValue;
		}

		public int Length
		{
			get
			{
				return this.length;
			}
		}

		protected internal override IClassifier get_Type_()
		{
			return this.attributeType;
		}

		/// <summary>
		/// Attributes take the model attribute's changeability and are stored in the object (flag 16), with a
		/// multiplicity of "1". Flag 1024 holds AllowNull.
		/// </summary>
		protected internal TBoldAttributeRTInfo(TBoldClassTypeInfo ClassTypeInfo, TMoldAttribute MoldAttribute) :
			base(ClassTypeInfo, MoldAttribute, MoldAttribute.Changeability)
		{
			// Every attribute is marked as stored in the object, so IsStoredInObject is true for
			// all of them.
			this.SetElementFlag(16, true);
			this.SetElementFlag(1024, MoldAttribute.AllowNull);
			this.length = MoldAttribute.Length;
			// The raw initial value string is kept as it stands for InternalInitialValue, and its
			// converted form goes in the separate field initialValue.
			this.internalInitialValue = MoldAttribute.InitialValue;
			// Attributes are single-valued, so they share the system's "1" multiplicity adapter.
			this.fMultiplicityAdapter = this.SystemTypeInfo.GetMultiplicityAdapter("1");
			// The type has to be resolved before the initial value, because the conversion below
			// uses its ClassifierType and ObjectType.
			ISimpleType attributeType = ClassTypeInfo.SystemTypeInfo.GetEnsuredAttributeType(MoldAttribute.EffectiveTypeName, MoldAttribute.BoxedType, null);
			this.attributeType = attributeType;
			// "<NULL>" is matched case-insensitively with the invariant culture and gives a null
			// initial value. A null raw string does not compare equal to it, so it falls through
			// to the empty branch and gets the type's default.
			if (String.Compare(this.internalInitialValue, "<NULL>", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				this.initialValue = null;
			else if (!String.IsNullOrEmpty(this.internalInitialValue))
			{
				// Enumerations are parsed by member name with Enum.Parse, which is case-sensitive
				// here and throws if the name is unknown; other types go through TBoxed from the
				// text.
				if (((IClassifier) attributeType).ClassifierType == ClassifierType.Enumeration)
					this.initialValue = Enum.Parse(((IClassifier) attributeType).ObjectType, this.internalInitialValue);
				else
					this.initialValue = TBoxed.CreateBoxedFromString(((IClassifier) attributeType).ObjectType, this.internalInitialValue, false);
			}
			else
				this.initialValue = attributeType.EcoSimpleType.DefaultContent;
		}

		[BrowsableAttribute(false)]
		public bool InternalAllowNull
		{
			get
			{
				return this.GetElementFlag(1024);
			}
		}

		[BrowsableAttribute(false)]
		public string InternalInitialValue
		{
			get
			{
				return this.internalInitialValue;
			}
		}

		public partial class AttributeRTInfoFactory : TBoldMemberRTInfo.MemberRTInfoFactory
		{
			/// <summary>
			/// A public static field that hides the parent factory's Instance property; the static
			/// constructor below fills it in.
			/// </summary>
			public static new AttributeRTInfoFactory Instance;
			
			public AttributeRTInfoFactory() : base()
			{
				this.FInstanceTypeHandle = typeof(TBoldAttributeRTInfo).TypeHandle;
				// Links to the member factory's singleton field; the member factory's static
				// constructor must have run for it to be set.
				this.FClassParent = TBoldMemberRTInfo.MemberRTInfoFactory.instance;
			}

		    static AttributeRTInfoFactory()
		    {
				TBoldAttributeRTInfo.AttributeRTInfoFactory.Instance = new TBoldAttributeRTInfo.AttributeRTInfoFactory();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TBoldAttributeRTInfo).TypeHandle);
			}

			protected internal override object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldAttribute MoldAttribute)
			{
				// Unlike the member factory, this calls the attribute constructor directly.
				return new TBoldAttributeRTInfo(ClassTypeInfo, MoldAttribute);
			}

		}
		
		static TBoldAttributeRTInfo()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}

		public bool IsSame(IModelElement Value)
		{
			return base.IsSame(Value);
		}

		public int GetIsSameHashCode()
		{
			return base.GetIsSameHashCode();
		}

		public string get_Name()
		{
			return base.get_Name();
		}

		public IConstraintCollection get_Constraints()
		{
			return base.get_Constraints();
		}

		public ITaggedValueCollection get_TaggedValues()
		{
			return base.get_TaggedValues();
		}

		public ScopeKind get_OwnerScope()
		{
			return base.get_OwnerScope();
		}

		VisibilityKind IFeature.Visibility
		{
			get
			{
				return base.IFeature_get_Visibility();
			}
		}

		public IClassifier get_Owner()
		{
			return base.get_Owner();
		}

		IMultiplicity IStructuralFeature.Multiplicity
		{
			get
			{
				return base.IStructuralFeature_get_Multiplicity();
			}
		}

		protected internal ChangeableKind get_Changeability()
		{
			return base.get_Changeability();
		}

		public IEcoStructuralFeature get_EcoStructuralFeature()
		{
			return base.get_EcoStructuralFeature();
		}

		public int get_IndexInAllStructuralFeatures()
		{
			return base.get_IndexInAllStructuralFeatures();
		}

		/// <summary>
		/// Always true for attributes, because the constructor sets flag 16.
		/// </summary>
		public bool get_IsStoredInObject()
		{
			return base.IsStoredInObject;
		}

		public bool get_Persistent()
		{
			return base.Persistent;
		}

		public bool get_IsDerived()
		{
			return base.IsDerived;
		}

		public bool get_IsReverseDerived()
		{
			return base.IsReverseDerived;
		}

		public bool get_IsDelayedFetch()
		{
			return base.get_IsDelayedFetch();
		}

		/// <summary>
		/// Keeps the member rule, so an attribute can have an old value exactly when it is
		/// persistent.
		/// </summary>
		public override bool get_CanHaveOldValue()
		{
			return base.get_CanHaveOldValue();
		}

		public override bool get_EncouragesOptimisticLockingOnDeletedOnly()
		{
			// Resolves to the member default, which returns false.
			return base.get_EncouragesOptimisticLockingOnDeletedOnly();
		}

		public string get_DerivationOcl()
		{
			return base.get_DerivationOcl();
		}

		public int get_LoopbackIndex()
		{
			return base.LoopbackIndex;
		}

		public SaveAction get_SaveAction()
		{
			return base.get_SaveAction();
		}

	}
}
