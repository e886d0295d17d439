using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldClassTypeInfo : TModelElementWithSystem, IClassifier, IEcoClassifier, IClass, IEcoClass, IModelElement
	{
		// Interface members over the get_/set_ methods of this class.
		IFeatureCollection IClassifier.Features { get => get_Features(); }
		IClassifierCollection IClassifier.SuperTypes { get => get_SuperTypes(); }
		IClassifierCollection IClassifier.SubTypes { get => get_SubTypes(); }
		IStructuralFeatureCollection IEcoClass.AllStructuralFeatures { get => get_AllStructuralFeatures(); }
		IEcoClass IClass.EcoClass { get => get_EcoClass(); }
		bool IEcoClass.Persistent { get => get_Persistent(); }
		bool IEcoClassifier.IsAbstract { get => get_IsAbstract(); }
		IEcoClassifier IClassifier.EcoClassifier { get => get_EcoClassifier(); }
		string IEcoClass.DefaultStringRepresentation { get => get_DefaultStringRepresentation(); }
		bool IEcoClass.Versioned { get => get_Versioned(); }
		IEcoTypeSystem IEcoClassifier.TypeSystem { get => get_TypeSystem(); }
		int IEcoClass.FirstOwnStructuralFeatureIndex { get => get_FirstOwnStructuralFeatureIndex(); }
		IClass IEcoClass.SuperClass { get => get_SuperClass(); }
		ClassifierType IClassifier.ClassifierType { get => get_ClassifierType(); }
		ICollectionType IClassifier.CollectionType { get => get_CollectionType(); }
		Type IClassifier.ObjectType { get => get_ObjectType(); }
		int IEcoClass.InternalIndex { get => get_InternalIndex(); }
		bool IEcoClass.GenerateDefaultRegion { get => get_GenerateDefaultRegion(); }
		bool IClass.IsAssociationClass { get => get_IsAssociationClass(); }
		OptimisticLockingMode IEcoClass.OptimisticLockingMode { get => get_OptimisticLockingMode(); }
		string IModelElement.Name { get => get_Name(); }
		IConstraintCollection IModelElement.Constraints { get => get_Constraints(); }
		ITaggedValueCollection IModelElement.TaggedValues { get => get_TaggedValues(); }
TBoldMemberRTInfoList memberRtInfos;
int ownMemberStartIndex;
System.Type mappedObjectType = null;
TBoldClassTypeInfo superClassInfo = null;
IClassifierCollection subTypeCollection = null;
IClassifierCollection superTypeCollection = null;
IFeatureCollection featureCollection = null;
string stereotypeName;
string defaultStringRepresentation = null;
OptimisticLockingMode optimisticLockingMode = 0;
ICollectionType collectionTypeInfo = null;
int classIndex = -1;
internal	int[] internalIndexes = null;
		public bool ConformsTo (IClassifier CompareElement)
		{
			bool Result = false;
Result = IsA(CompareElement);
			return Result;
			;
		}

		public object ConvertAsObject (object value, IClassifier toType)
		{
			object Result = null;
if (toType == null)
  throw new ArgumentNullException("toType");
// Only the type is checked. The value is returned unchanged and is never inspected or converted.
if (IsA(toType))
  Result = value;
else
  throw new ArgumentNonConformException(get_Name(), toType.Name);
			return Result;
			;
		}

		/// <summary>
		/// Starts with the name "&lt;nil&gt;" and classIndex -1. Initialize later gives classIndex
		/// its real position in TopSortedClasses.
		/// </summary>
		public TBoldClassTypeInfo (TBoldSystemTypeInfo SystemTypeInfo) : base("<nil>", SystemTypeInfo)
		{
			memberRtInfos = new TBoldMemberRTInfoList();;
			classIndex = -1;
		}

		public TBoldClassTypeInfo (TBoldSystemTypeInfo SystemTypeInfo, TMoldClass MoldClass, bool SkipMembers) : base(MoldClass, MoldClass.Name, SystemTypeInfo)
		{
			memberRtInfos = new TBoldMemberRTInfoList();
			stereotypeName = MoldClass.Stereotype;
			Initialize(MoldClass, SkipMembers);
		}

		[Browsable(false)]
		public TBoldMemberRTInfoList AllMembers
		{
			get
			{
				return memberRtInfos;
			}
		}

		/// <summary>
		/// Walks up the single superclass chain, comparing each level with IsSame. The cost grows
		/// with the depth of the hierarchy.
		/// </summary>
		public virtual bool IsA (IClassifier Classifier)
		{
			bool Result = false;
if (Classifier.IsSame(this))
  Result = true;
else if (SuperClassTypeInfo != null)
  Result = SuperClassTypeInfo.IsA(Classifier);
else
  Result = false;
			return Result;
			;
		}

		[Browsable(false)]
		public int FirstOwnMemberIndex
		{
			get
			{
				return ownMemberStartIndex;
			}
		}

		/// <summary>
		/// <para>The collection of all <see cref="IFeature">features</see> of this classifier.</para>
		/// </summary>
		/// <remarks>
		/// <para>The collection contains all the <b>own, or locally defined features</b>. That is: features defined within this classifier.</para>
		/// <para>It does <b>not</b> contain inherited <see cref="IFeature">features</see>. For that purpose, use
		/// <see cref="IClassifier.AllStructuralFeatures">AllStructuralFeatures</see>. </para>
		/// </remarks>
		/// <seealso cref="IClassifier.AllStructuralFeatures">AllStructuralFeatures</seealso>
		/// <seealso cref="IModelElement.Constraints">Constraints</seealso>
		public IFeatureCollection get_Features()
		{
			IFeatureCollection Result = null;
// Double-checked lazy build. The list is a snapshot taken on first call, so members added to
// AllMembers afterwards do not appear in it.
if (featureCollection == null)
{
  lock (this)
  {
    if (featureCollection == null)
    {
      TBoldFeatureRTInfoList NewList;
NewList = new TBoldFeatureRTInfoList();
// Copies only the own members, from FirstOwnMemberIndex to the end of AllMembers. When the class
// declares no members of its own the result is an empty list.
for (int i = FirstOwnMemberIndex, last = AllMembers.Count - 1; i <= last; i++)
  NewList.Add(AllMembers[i]);
      featureCollection = NewList;
    }
  };
}
			Result = featureCollection;
			return Result;
		}

		public IClassifierCollection get_SuperTypes()
		{
			IClassifierCollection Result = null;
// Built once under the same lock as the other lazy collections.
if (superTypeCollection == null)
{
  lock (this)
  {
    if (superTypeCollection == null)
    {
      TBoldClassTypeInfoList NewList;
NewList = new TBoldClassTypeInfoList();
// The result holds at most one entry, because a class has a single superclass. For a root class it
// is empty.
if (SuperClassTypeInfo != null)
  NewList.Add(SuperClassTypeInfo);
      superTypeCollection = NewList;
    }
  };
}
			Result = superTypeCollection;
			return Result;
		}

		public IClassifierCollection get_SubTypes()
		{
			IClassifierCollection Result = null;
if (subTypeCollection == null)
{
  lock (this)
  {
    if (subTypeCollection == null)
    {
      TBoldClassTypeInfoList NewList;
NewList = new TBoldClassTypeInfoList();
// Only classes after this one in TopSortedClasses are scanned. Initialize appends each class after
// resolving its superclass, so a subclass always sits at a higher index than its superclass. Only
// direct subclasses are collected, meaning those whose SuperClassTypeInfo is exactly this object.
for (int i = TopSortedIndex + 1, last = SystemTypeInfo.TopSortedClasses.Count - 1; i <= last; i++)
  if (object.Equals(SystemTypeInfo.TopSortedClasses[i].SuperClassTypeInfo, this))
    NewList.Add(SystemTypeInfo.TopSortedClasses[i]);
      subTypeCollection = NewList;
    }
  };
}
			Result = subTypeCollection;
			return Result;
		}

		/// <summary>
		/// Returns all <see cref="IStructuralFeature">structural features</see> of this class. In other words all 
		/// <see cref="IBehavioralFeature">behavioral features</see> are left out.
		/// </summary>
		/// <remarks>
		/// <para>For example when the Features collections, contain:</para>
		/// <para>Features :=  Attribute1, Attribute2, Operation1, Operation2, Operation3, Association1</para>
		/// <para>Then StructuralFeatures contains:</para>
		/// <para>StructuralFeatures := Attribute1, Attribute2, Association1</para>
		/// </remarks>
		/// <seealso cref="IClassifier.Features">Features</seealso>
		public IStructuralFeatureCollection get_AllStructuralFeatures()
		{
			IStructuralFeatureCollection Result = null;
			// This includes inherited members as well as own ones, in AllMembers order.
			Result = AllMembers;
			return Result;
;
		}

		/// <summary>
		/// If this is <see cref="IEcoClassifier">eco classifier</see>, returns the actual object. Otherwise returns <c>null</c>.
		/// </summary>
		public IEcoClass get_EcoClass()
		{
			IEcoClass Result = null;
			Result = this;
			return Result;
			;
		}

		[Browsable(false)]
		public string Stereotype
		{
			get
			{
				return stereotypeName;
			}
		}

		/// <summary>
		/// If the class should be made persistent or not.
		/// </summary>
		public bool get_Persistent()
		{
			bool Result = false;
			// Flag 4 is the one Initialize sets from MoldClass.EffectivePersistent.
			Result = GetElementFlag(4);
			return Result;
;
		}

		/// <summary>
		/// Denotes if the class is abstract.
		/// </summary>
		public bool get_IsAbstract()
		{
			bool Result = false;
			// Flag 16 is the one Initialize sets from MoldClass.IsAbstract.
			Result = GetElementFlag(16);
			return Result;
;
		}

		/// <summary>
		/// If this is <see cref="IEcoClassifier">eco classifier</see>, returns the actual object. Otherwise returns <c>null</c>.
		/// </summary>
		public IEcoClassifier get_EcoClassifier()
		{
			IEcoClassifier Result = null;
			Result = this;
			return Result;
			;
		}

		public string get_DefaultStringRepresentation()
		{
			string Result = null;
			Result = defaultStringRepresentation;
			return Result;
			;
		}

		public bool get_Versioned()
		{
			bool Result = false;
			// Flag 128 is the one Initialize sets from MoldClass.Versioned.
			Result = GetElementFlag(128);
			return Result;
;
		}

		/// <summary>
		/// <c>TypeSystem</c> is short for the <see cref="ITypeSystem">Type System</see> that created this class. The type system
		/// defines the semantics of the different class concepts. <see cref="ITypeSystem"/>s are defined by implementing <see cref="IModelElementFactory"/>.
		/// </summary>
		public IEcoTypeSystem get_TypeSystem()
		{
			IEcoTypeSystem Result = null;
			Result = SystemTypeInfo;
			return Result;
			;
		}

		/// <summary>
		/// Returns the index of the first structural feature that is defined within this class. (As opposed to inherited features.)
		/// </summary>
		/// <seealso cref="IClassifier.AllStructuralFeatures">AllStructuralFeatures</seealso>
		public int get_FirstOwnStructuralFeatureIndex()
		{
			int Result = 0;
			Result = FirstOwnMemberIndex;
			return Result;
;
		}

		/// <summary>
		/// Returns the superclass of this class. A class can only have one superclass. If there is no superclass <c>nil</c> is returned.
		/// </summary>
		public IClass get_SuperClass()
		{
			IClass Result = null;
			Result = SuperClassTypeInfo;
			return Result;
			;
		}

		/// <summary>
		/// Returns the type of the classifier. Either <c>Class</c>, <c>Collection</c>, <c>Value</c>, 
		/// <c>PrimitiveType</c> or <c>Enumeration</c>.
		/// </summary>
		public ClassifierType get_ClassifierType()
		{
			ClassifierType Result = default(ClassifierType);
			Result = ClassifierType.Class;
			return Result;
;
		}

		public ICollectionType get_CollectionType()
		{
			ICollectionType Result = null;
			Result = collectionTypeInfo;
			return Result;
			;
		}

		/// <summary>
		/// Returns the type of the object, i.e. wich Delphi class that is represented in the runtime model. Use of this method 
		/// is discouraged.
		/// </summary>
		public Type get_ObjectType()
		{
			Type Result = null;
			Result = mappedObjectType;
			return Result;
			;
		}

		/// <summary>
		/// Internal method, should not be used.
		/// </summary>
		/// <remarks>
		/// <para>Returns the index in SystemTypeInfo.TopSortedClasses. This construction was originally intended to be used in 
		/// <see cref="ITypeSystem">Type Systems</see>, where it could provide some help when optimizing implementation of polymorphism.</para>
		/// </remarks>
		public int get_InternalIndex()
		{
			int Result = 0;
			// Stays -1 until Initialize has run.
			Result = classIndex;
			return Result;
;
		}

		public bool get_GenerateDefaultRegion()
		{
			bool Result = false;
			// Flag 256 is the one Initialize sets from MoldClass.GenerateDefaultRegion.
			Result = GetElementFlag(256);
			return Result;
;
		}

		public bool get_IsAssociationClass()
		{
			bool Result = false;
			Result = IsLinkClass;
			return Result;
;
		}

		/// <summary>
		/// Returns the argument's class when this class is its subclass, and this class when the
		/// argument is a subclass of it. Otherwise it repeats the search from this class's
		/// superclass. For example, with A as the base of both B and C, B.LeastCommonType(C) yields
		/// A.
		/// </summary>
		public IClassifier LeastCommonType (IClassifier Classifier)
		{
			IClassifier Result = null;
object loCObject;
loCObject = Elrevia.Eco.Internal.Units.BoldBase.ObjectForInterface(Classifier);
// An argument whose underlying object is not a TBoldClassTypeInfo yields null.
if ((loCObject != null) && (loCObject is TBoldClassTypeInfo))
  if (((TBoldClassTypeInfo)loCObject).IsA(this))
    Result = this;
  else if (IsA((TBoldClassTypeInfo)loCObject))
    Result = (TBoldClassTypeInfo)loCObject;
  else
    Result = SuperClassTypeInfo.get_EcoClassifier().LeastCommonType(Classifier);
else
  Result = null;
			return Result;
			;
		}

		public OptimisticLockingMode get_OptimisticLockingMode()
		{
			OptimisticLockingMode Result = default(OptimisticLockingMode);
			Result = optimisticLockingMode;
			return Result;
;
		}

		private void Initialize (TMoldClass MoldClass, bool SkipMembers)
		{
			// Taking the count before the Add further down makes classIndex equal this class's own
			// position in TopSortedClasses. Moving the Add above this line would shift every index
			// by one.
			classIndex = SystemTypeInfo.TopSortedClasses.Count;
SetElementFlag(16, MoldClass.IsAbstract);
SetElementFlag(64, MoldClass.Association != null);
SetElementFlag(4, MoldClass.EffectivePersistent);
SetElementFlag(128, MoldClass.Versioned);
SetElementFlag(256, MoldClass.GenerateDefaultRegion);
// The superclass is looked up by expression name before this class is registered. It must
// therefore already be known to SystemTypeInfo, which is also what keeps the topological order.
if (MoldClass.SuperClass != null)
  superClassInfo = SystemTypeInfo.get_ClassTypeInfoByExpressionName(MoldClass.SuperClass.Name);
mappedObjectType = MoldClass.ObjectType;
optimisticLockingMode = MoldClass.EffectiveOptimisticLocking;
// Registration happens after the superclass lookup and before the members are built.
SystemTypeInfo.TopSortedClasses.Add(this);
collectionTypeInfo = new TBoldListTypeInfo(this, SystemTypeInfo);
// Members from index 0 up to FirstOwnBoldMemberIndex - 1 are inherited. Members from that index
// onward are declared by this class.
ownMemberStartIndex = MoldClass.FirstOwnBoldMemberIndex;
// With SkipMembers set, no member info is built and defaultStringRepresentation stays null.
if (!SkipMembers)
{
  // The member constructors fill this table; -1 marks a free loopback index, and 3 more slots
  // leave room for the synthetic indexes (member index plus 3).
  internalIndexes = new int[MoldClass.AllBoldMembers.Count + 3];
  for (int i = 0; i < internalIndexes.Length; i++)
    internalIndexes[i] = -1;
  for (int i = 0, last = MoldClass.AllBoldMembers.Count - 1; i <= last; i++)
  {
    if (MoldClass.AllBoldMembers[i] is TMoldAttribute)
      new TBoldAttributeRTInfo(this, (TMoldAttribute)(MoldClass.AllBoldMembers[i]));
    else
    {
      // Every member that is not a TMoldAttribute is cast to TMoldRole. A role kind other than
      // part, destination or source builds nothing.
      switch (((TMoldRole)(MoldClass.AllBoldMembers[i])).RoleType)
      {
        case AssociationEndKind.Normal:
          new TBoldRoleRTInfo(this, (TMoldRole)(MoldClass.AllBoldMembers[i]));
          break;
        case AssociationEndKind.ToLinkObject:
          new TBoldRoleRTInfo(this, (TMoldRole)(MoldClass.AllBoldMembers[i]));
          break;
        case AssociationEndKind.InnerLink:
          // Source ends use the constructor overload with the extra 0 argument. Part and
          // destination ends share the plain one.
          new TBoldRoleRTInfo(this, (TMoldRole)(MoldClass.AllBoldMembers[i]), 0);
          break;
      }
    }
  }
  defaultStringRepresentation = MoldClass.EffectiveDefaultStringRepresentation;
}
		}

		/// <summary>
		/// If this class is a LinkClass or not.
		/// </summary>
		/// <remarks>
		/// <para>A class is considered a link class iff it has an associated <see cref="IAssociation">IAssociation</see>.</para>
		/// </remarks>
		public bool IsLinkClass
		{
			get
			{
			bool Result = false;
			// Flag 64 is set in Initialize when the mold class has an Association.
			Result = GetElementFlag(64);
			return Result;
			}
		}

		/// <summary>
		/// Builds the automatic multiplicity rules for this class's own navigable association ends
		/// only. Inherited ends are skipped, because they come before FirstOwnMemberIndex and get
		/// their rules on the class that declares them. Attributes and non-navigable ends get no
		/// rules.
		/// </summary>
		internal void AddMultiplicityConstraints()
		{
			IAssociationEnd AssociationEnd;
int Upper;
int Lower;
for (int i = FirstOwnMemberIndex, last = AllMembers.Count - 1; i <= last; i++)
{
  if (AllMembers[i] is IAssociationEnd)
  {
    AssociationEnd = AllMembers[i] as IAssociationEnd;
    if (AssociationEnd.IsNavigable)
    {
      Upper = AssociationEnd.Multiplicity.Upper;
      Lower = AssociationEnd.Multiplicity.Lower;
      // An upper bound of Int32.MaxValue is treated as unbounded and gets no "at most" rule. An
      // upper bound of 1 also gets none. For example, 0..5 produces "self.Items->size <= 5".
      if ((Upper > 1) && (Upper < Int32.MaxValue))
        AddMultiplicityConstraint(this, AssociationEnd, "<=", Elrevia.Eco.Internal.Units.RTModelConst.sAtMost, Upper);
      // For a lower bound above zero the rule checks the count. For example, 2..* gives
      // "self.Items->size >= 2", and 1..1 gives only "notEmpty" with no upper rule.
      if ((Lower == 1) && (Upper == 1))
        AddMandatoryConstraint(this, AssociationEnd);
      else if (Lower > 0)
        AddMultiplicityConstraint(this, AssociationEnd, ">=", Elrevia.Eco.Internal.Units.RTModelConst.sAtLeast, Lower);
    }
  }
}
		}

		internal int LookupInternalIndex(int index)
		{
			int Result = 0;
// Maps an index through the internalIndexes table, which is filled outside this class.
Result = internalIndexes[index];
			return Result;
		}

private static void AddMultiplicityConstraint([In] TBoldClassTypeInfo ClassTypeInfo, IAssociationEnd AssociationEnd, [In] string CompareOperator, [In] string MultiplicityName, int MultiplicityValue)
{
// The expression is built as "self.<end>->size <op> <value>". The model name and the description
// come from the RTModelConst format strings, filled with the end name, the bound kind, the bound
// value and the name of the end's type.
ClassTypeInfo.AddConstraint(new TBoldConstraintRTInfo(BoldUtils.Format(Elrevia.Eco.Internal.Units.RTModelConst.sAutoMultiplicityConstraintModelName, new object[] { AssociationEnd.Name }), BoldUtils.Format("self.%s->size %s %d", new object[] { AssociationEnd.Name, CompareOperator, MultiplicityValue }), BoldUtils.Format(Elrevia.Eco.Internal.Units.RTModelConst.sAutoMultiplicityConstraintDesc, new object[] { AssociationEnd.Name, MultiplicityName, MultiplicityValue, ((IModelElement)(AssociationEnd.Type_)).Name })));
}

private static void AddMandatoryConstraint([In] TBoldClassTypeInfo ClassTypeInfo, IAssociationEnd AssociationEnd)
{
// The mandatory form uses "self.<end>->notEmpty" in place of a size comparison.
ClassTypeInfo.AddConstraint(new TBoldConstraintRTInfo(BoldUtils.Format(Elrevia.Eco.Internal.Units.RTModelConst.sAutoMultiplicityConstraintModelName, new object[] { AssociationEnd.Name }), BoldUtils.Format("self.%s->notEmpty", new object[] { AssociationEnd.Name }), BoldUtils.Format(Elrevia.Eco.Internal.Units.RTModelConst.sAutoMandatoryConstraintDesc, new object[] { AssociationEnd.Name })));
}

		/// <summary>
		/// Internal method, should not be used.
		/// </summary>
		/// <remarks>
		/// <para>Returns the superclass of this class. A class can only have one superclass. If there is no superclass <c>nil</c> is returned.</para>
		/// </remarks>
		/// <seealso cref="IClass.SuperClass">SuperClass</seealso>
		[Browsable(false)]
		public TBoldClassTypeInfo SuperClassTypeInfo
		{
			get
			{
				return superClassInfo;
			}
		}

		[Browsable(false)]
		public int TopSortedIndex
		{
			get
			{
				return classIndex;
			}
		}
		static TBoldClassTypeInfo()
		{
			// Runs the BoldSystemRT unit's class constructor before this type is used, so that
			// unit-level state exists first. The same call appears in each static constructor in
			// this file.
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}

		/// <summary>
		/// Two objects are considered the same if and only if they conform to the following:
		/// <list type="bullet">
		/// <item>They are both model elements. </item>
		/// <item>If they have <b>meta identity</b> it means that they are exactly the same object. </item>
		/// <item>If they do <b>not</b> have <b>meta identity</b> all their <see cref="IModelElement">attributes</see>
		/// are the same AND they all have <see cref="IModelElement.IsSame">IsSame</see>. Two lists of model elements
		/// are the same if all elements in the list are the same.</item>
		/// </list>
		/// </summary>
		/// <seealso cref="IMetaIdentity">MetaIdentity</seealso>
		/// <seealso cref="IModelElement">ModelElement</seealso>
		public bool IsSame(IModelElement Value)
		{
			bool Result = false;
Result = base.IsSame(Value);
			return Result;
			;
		}

		/// <summary>
		/// Returns a hashcode that corresponds to the semantic this class have in respect to <see cref="IModelElement">ModelElement</see> interface.
		/// </summary>
		public int GetIsSameHashCode()
		{
			int Result = 0;
Result = base.GetIsSameHashCode();
			return Result;
			;
		}

		/// <summary>
		/// <para>The textual name of this object. Without specifying its namespace.</para>
		/// </summary>
		/// <remarks>
		/// <para>You can use the name of the object when you access it from generic code. For example with 
		/// a type unaware OCL expression such as a <see cref="IConstraint">Constraint</see> or when using the <see cref="IProperty">IProperty</see> interface.</para>
		/// <para>For example: to get the value of an attribute named 'Name' in a model element named 'ModelElement' you could write this OCL expression:</para>
		/// <code>ModelElement.Name</code>
		/// <para>The same thing could be expressed with this Delphi code:</para>
		/// <code>IOCLValue(ModelElement.Properties.Item[ModelElement.Features.Item['Name']]).Value</code>
		/// </remarks>
		/// <seealso cref="IProperty">IProperty</seealso>
		public string get_Name()
		{
			string Result = null;
Result = base.Name;
			return Result;
			;
		}

		/// <summary>
		/// A collection of <see cref="IConstraint">Constraints</see> that applies to this object.
		/// </summary>
		public IConstraintCollection get_Constraints()
		{
			IConstraintCollection Result = null;
Result = base.Constraints;
			return Result;
;
		}

		/// <summary>
		/// A collection of <see cref="ITaggedValue">TaggedValues</see> that applies to this object.
		/// </summary>
		/// <remarks>
		/// <para>Tagged values allows for annotation of <see cref="IModelElement">ModelElements</see>. In principle a tagged value is a text-tag connected to a value, which means
		/// you can attach any text-value pair on the model element. What this information is representing, and weather or not it's used at all, is
		/// for you to decide.</para>
		/// </remarks>
		/// <seealso cref="ITaggedValueCollection">ITaggedValueCollection</seealso>
		public ITaggedValueCollection get_TaggedValues()
		{
			ITaggedValueCollection Result = null;
Result = base.TaggedValues;
			return Result;
;
		}
	}

}

namespace Elrevia.Eco.Internal
{

	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TModelElementWithSystem : TModelElementImpl
	{
TBoldSystemTypeInfo typeSystem;
		protected TModelElementWithSystem (TMoldElement MoldElement, string ExpressionName, TBoldSystemTypeInfo SystemTypeInfo) : base(ExpressionName)
		{
			InitFromMoldElement(MoldElement, SystemTypeInfo);
typeSystem = SystemTypeInfo;
		}

		protected TModelElementWithSystem (string ExpressionName, TBoldSystemTypeInfo SystemTypeInfo) : base(ExpressionName)
		{
			typeSystem = SystemTypeInfo;
		}

		[Browsable(false)]
		public TBoldSystemTypeInfo SystemTypeInfo
		{
			get
			{
				return typeSystem;
			}
		}
		static TModelElementWithSystem()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}

	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldConstraintRTInfo : TSimpleModelElementImpl, IConstraint, IModelElement
	{
		// Interface members over the get_/set_ methods of this class.
		IExpression IConstraint.Body { get => get_Body(); }
		string IModelElement.Name { get => get_Name(); }
		IConstraintCollection IModelElement.Constraints { get => get_Constraints(); }
		ITaggedValueCollection IModelElement.TaggedValues { get => get_TaggedValues(); }
string expressionText;
string descriptionText;
		public IExpression get_Body()
		{
			IExpression Result = null;
// A new wrapper is made on every call. It reads ConstraintExpression when asked, rather than
// copying it.
Result = new ConstraintBodyExpression(this);
			return Result;
			;
		}

		public TBoldConstraintRTInfo (string ExpressionName, string Expression, string Description) : base(ExpressionName)
		{
			expressionText = Expression;
			descriptionText = Description;
		}

		[Browsable(false)]
		public string ConstraintExpression
		{
			get
			{
				return expressionText;
			}
		}

		[Browsable(false)]
		public string ConstraintMessage
		{
			get
			{
				return descriptionText;
			}
		}
		static TBoldConstraintRTInfo()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}

		/// <summary>
		/// Two objects are considered the same if and only if they conform to the following:
		/// <list type="bullet">
		/// <item>They are both model elements. </item>
		/// <item>If they have <b>meta identity</b> it means that they are exactly the same object. </item>
		/// <item>If they do <b>not</b> have <b>meta identity</b> all their <see cref="IModelElement">attributes</see>
		/// are the same AND they all have <see cref="IModelElement.IsSame">IsSame</see>. Two lists of model elements
		/// are the same if all elements in the list are the same.</item>
		/// </list>
		/// </summary>
		/// <seealso cref="IMetaIdentity">MetaIdentity</seealso>
		/// <seealso cref="IModelElement">ModelElement</seealso>
		public bool IsSame(IModelElement Value)
		{
			bool Result = false;
Result = base.IsSame(Value);
			return Result;
			;
		}

		/// <summary>
		/// Returns a hashcode that corresponds to the semantic this object have in respect to <see cref="IModelElement">ModelElement</see> interface.
		/// </summary>
		public int GetIsSameHashCode()
		{
			int Result = 0;
Result = base.GetIsSameHashCode();
			return Result;
			;
		}

		/// <summary>
		/// <para>The textual name of this object. Without specifying its namespace.</para>
		/// </summary>
		/// <remarks>
		/// <para>You can use the name of the object when you access it from generic code. For example with 
		/// a type unaware OCL expression such as a <see cref="IConstraint">Constraint</see> or when using the <see cref="IProperty">IProperty</see> interface.</para>
		/// <para>For example: to get the value of an attribute named 'Name' in a model element named 'ModelElement' you could write this OCL expression:</para>
		/// <code>ModelElement.Name</code>
		/// <para>The same thing could be expressed with this Delphi code:</para>
		/// <code>IOCLValue(ModelElement.Properties.Item[ModelElement.Features.Item['Name']]).Value</code>
		/// </remarks>
		/// <seealso cref="IProperty">IProperty</seealso>
		public string get_Name()
		{
			string Result = null;
Result = base.get_Name();
			return Result;
			;
		}

		/// <summary>
		/// A collection of <see cref="IConstraint">Constraints</see> that applies to this object.
		/// </summary>
		public IConstraintCollection get_Constraints()
		{
			IConstraintCollection Result = null;
Result = base.get_Constraints();
			return Result;
;
		}

		/// <summary>
		/// A collection of <see cref="ITaggedValue">TaggedValues</see> that applies to this object.
		/// </summary>
		/// <remarks>
		/// <para>Tagged values allows for annotation of <see cref="IModelElement">ModelElements</see>. In principle a tagged value is a text-tag connected to a value, which means
		/// you can attach any text-value pair on the model element. What this information is representing, and weather or not it's used at all, is
		/// for you to decide.</para>
		/// </remarks>
		/// <seealso cref="ITaggedValueCollection">ITaggedValueCollection</seealso>
		public ITaggedValueCollection get_TaggedValues()
		{
			ITaggedValueCollection Result = null;
Result = base.get_TaggedValues();
			return Result;
;
		}
	}

	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TSimpleModelElementImpl : IModelElement
	{
		// Interface members over the get_/set_ methods of this class.
		IConstraintCollection IModelElement.Constraints { get => get_Constraints(); }
		ITaggedValueCollection IModelElement.TaggedValues { get => get_TaggedValues(); }
		string IModelElement.Name { get => get_Name(); }
string elementName;
		/// <summary>
		/// A collection of <see cref="IConstraint">Constraints</see> that applies to this object.
		/// </summary>
		public IConstraintCollection get_Constraints()
		{
			IConstraintCollection Result = null;
// Simple elements never carry constraints; they always return the shared empty list.
Result = TBoldConstraintRTInfoList.Empty;
			return Result;
			;
		}

		/// <summary>
		/// A collection of <see cref="ITaggedValue">TaggedValues</see> that applies to this object.
		/// </summary>
		/// <remarks>
		/// <para>Tagged values allows for annotation of <see cref="IModelElement">ModelElements</see>. In principle a tagged value is a text-tag connected to a value, which means
		/// you can attach any text-value pair on the model element. What this information is representing, and weather or not it's used at all, is
		/// for you to decide.</para>
		/// </remarks>
		/// <seealso cref="ITaggedValueCollection">ITaggedValueCollection</seealso>
		public ITaggedValueCollection get_TaggedValues()
		{
			ITaggedValueCollection Result = null;
// Simple elements never carry tagged values; they always return the shared empty collection.
Result = Elrevia.Eco.UmlRt.Impl.TaggedValueCollectionImpl.Empty;
			return Result;
			;
		}

		/// <summary>
		/// Two objects are considered the same if and only if they conform to the following:
		/// <list type="bullet">
		/// <item>They are both model elements. </item>
		/// <item>If they have <b>meta identity</b> it means that they are exactly the same object. </item>
		/// <item>If they do <b>not</b> have <b>meta identity</b> all their <see cref="IModelElement">attributes</see>
		/// are the same AND they all have <see cref="IModelElement.IsSame">IsSame</see>. Two lists of model elements
		/// are the same if all elements in the list are the same.</item>
		/// </list>
		/// </summary>
		/// <seealso cref="IMetaIdentity">MetaIdentity</seealso>
		/// <seealso cref="IModelElement">ModelElement</seealso>
		public bool IsSame(IModelElement Value)
		{
			bool Result = false;
// Identity comparison against the object behind the interface. Two distinct instances with equal
// names are not the same.
Result = object.Equals(this, BoldBase.ObjectForInterface(Value));
			return Result;
			;
		}

		/// <summary>
		/// Returns a hashcode that corresponds to the semantic this object have in respect to <see cref="IModelElement">ModelElement</see> interface.
		/// </summary>
		public int GetIsSameHashCode()
		{
			int Result = 0;
// The plain object hash code is used, which matches the identity rule in IsSame.
Result = GetHashCode();
			return Result;
			;
		}

		/// <summary>
		/// <para>The textual name of this object. Without specifying its namespace.</para>
		/// </summary>
		/// <remarks>
		/// <para>You can use the name of the object when you access it from generic code. For example with 
		/// a type unaware OCL expression such as a <see cref="IConstraint">Constraint</see> or when using the <see cref="IProperty">IProperty</see> interface.</para>
		/// <para>For example: to get the value of an attribute named 'Name' in a model element named 'ModelElement' you could write this OCL expression:</para>
		/// <code>ModelElement.Name</code>
		/// <para>The same thing could be expressed with this Delphi code:</para>
		/// <code>IOCLValue(ModelElement.Properties.Item[ModelElement.Features.Item['Name']]).Value</code>
		/// </remarks>
		/// <seealso cref="IProperty">IProperty</seealso>
		public string get_Name()
		{
			string Result = null;
Result = elementName;
			return Result;
			;
		}

		protected TSimpleModelElementImpl (string ExpressionName)
		{
			elementName = ExpressionName;
		}

		[Browsable(false)]
		public string ExpressionName
		{
			get
			{
				return get_Name();
			}
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(ClassReference))]
public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		public class SimpleModelElementImplFactory : ClassReference
		{
		}

		[TMethod(4u)]
		public static string ClassName(TSimpleModelElementImpl.SimpleModelElementImplFactory Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(TSimpleModelElementImpl.SimpleModelElementImplFactory Self, [In]string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
public static ClassReference ClassParent(TSimpleModelElementImpl.SimpleModelElementImplFactory Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static Type ClassInfo(TSimpleModelElementImpl.SimpleModelElementImplFactory Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4u)]
		public static bool InheritsFrom(TSimpleModelElementImpl.SimpleModelElementImplFactory Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TSimpleModelElementImpl.SimpleModelElementImplFactory Self, [In]string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(TSimpleModelElementImpl.SimpleModelElementImplFactory Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		static TSimpleModelElementImpl()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}

	internal class ConstraintBodyExpression : IExpression
	{
		// Interface members over the get_/set_ methods of this class.
		string IExpression.Body { get => get_Body(); }
		string IExpression.Language { get => get_Language(); }
TBoldConstraintRTInfo constraint;
		public string get_Body()
		{
			string Result = null;
Result = constraint.ConstraintExpression;
			return Result;
			;
		}

		public string get_Language()
		{
			string Result = null;
// Every constraint body is reported as OCL, matching the "self....->size" text generated above.
Result = "OCL";
			return Result;
			;
		}

		public ConstraintBodyExpression (TBoldConstraintRTInfo constraint)
		{
			this.constraint = constraint;
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(ClassReference))]
public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		public class ConstraintExpressionFactory : ClassReference
		{
		}

		[TMethod(4u)]
		public static string ClassName(ConstraintBodyExpression.ConstraintExpressionFactory Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(ConstraintBodyExpression.ConstraintExpressionFactory Self, [In]string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
public static ClassReference ClassParent(ConstraintBodyExpression.ConstraintExpressionFactory Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethod(4u)]
		public static Type ClassInfo(ConstraintBodyExpression.ConstraintExpressionFactory Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethod(4u)]
		public static bool InheritsFrom(ConstraintBodyExpression.ConstraintExpressionFactory Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(ConstraintBodyExpression.ConstraintExpressionFactory Self, [In]string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(ConstraintBodyExpression.ConstraintExpressionFactory Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		static ConstraintBodyExpression()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}

	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public class TBoldFeatureRTInfoList : TBoldMetaElementList, IFeatureCollection
	{
		// Interface members over the get_/set_ methods of this class.
		IFeature IFeatureCollection.this[int Index] { get => get_Item(Index); }
		int IFeatureCollection.Count { get => get_Count(); }
		/// <summary>
		/// Returns the object at the specified index in the collection.
		/// </summary>
		public IFeature get_Item(int Index)
		{
			IFeature Result = null;
// An entry that is not a TBoldFeatureRTInfo comes back as null rather than throwing, because of
// the "as" cast.
Result = BaseGetItem(Index) as TBoldFeatureRTInfo;
			return Result;
			;
		}

		/// <summary>
		/// Returns the object (if any) with the specified name. 
		/// </summary>
		/// <remarks>
		/// <para>Use this method when an IProperty interface is appropriate to handle the object. In general, when you can not handle the object with Delphi 
		/// code.</para>
		/// <para>Also useful when you handling typless expressions, such as OCL ones.</para>
		/// </remarks>
		/// <seealso cref="IProperty">IProperty</seealso>
		public IFeature GetItemByName(string Name)
		{
			IFeature Result = null;
// A missing name gives null.
Result = BaseGetItemByExpressionName(Name) as TBoldFeatureRTInfo;
			return Result;
			;
		}
		static TBoldFeatureRTInfoList()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}

		public TBoldFeatureRTInfoList ()
		{
		}

		/// <summary>
		/// Returns the number of objects in the collection, use it to check if a collection is empty.
		/// </summary>
		public int get_Count()
		{
			int Result = 0;
Result = Count;
			return Result;
			;
		}
	}

	[TUnitName("Elrevia.Eco.Internal.BoldSystemRT")]
	public abstract class TBoldFeatureRTInfo : TModelElementWithSystem, IModelElement, IFeature
	{
		// Interface members over the get_/set_ methods of this class.
		FeatureType IFeature.FeatureType { get => get_FeatureType(); }
		ScopeKind IFeature.OwnerScope { get => get_OwnerScope(); }
		IClassifier IFeature.Owner { get => get_Owner(); }
		string IModelElement.Name { get => get_Name(); }
		IConstraintCollection IModelElement.Constraints { get => get_Constraints(); }
		ITaggedValueCollection IModelElement.TaggedValues { get => get_TaggedValues(); }
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class FeatureRTInfoFactory : ClassReference
		{
			public static FeatureRTInfoFactory Instance;

			static FeatureRTInfoFactory()
			{
				Instance = new FeatureRTInfoFactory();
				RuntimeHelpers.RunClassConstructor(typeof(TBoldFeatureRTInfo).TypeHandle);
			}

			public FeatureRTInfoFactory() 
			{
				FInstanceTypeHandle = typeof(TBoldFeatureRTInfo).TypeHandle;
			}

			public virtual object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldMember moldMember, ChangeableKind Changeability)
			{
				return Activator.CreateInstance(Type.GetTypeFromHandle(FInstanceTypeHandle), new object[] { ClassTypeInfo, moldMember, Changeability });
			}

			public virtual object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole)
			{
				return Activator.CreateInstance(Type.GetTypeFromHandle(FInstanceTypeHandle), new object[] { ClassTypeInfo, MoldRole });
			}

			public virtual object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldRole MoldRole, short InnerLinkDummy)
			{
				return Activator.CreateInstance(Type.GetTypeFromHandle(FInstanceTypeHandle), new object[] { ClassTypeInfo, MoldRole, InnerLinkDummy });
			}

			protected internal virtual object CreateInstance(TBoldClassTypeInfo ClassTypeInfo, TMoldAttribute MoldAttribute)
			{
				return Activator.CreateInstance(Type.GetTypeFromHandle(FInstanceTypeHandle), new object[] { ClassTypeInfo, MoldAttribute });
			}
		} /*class TBoldFeatureRTInfo.FeatureRTInfoFactory*/

		private VisibilityKind visibilityKind;
		private TBoldClassTypeInfo ownerClassInfo;
		private ScopeKind scopeKind;
		public abstract FeatureType get_FeatureType();

		/// <summary>
		/// Denotes the scope of this instance of this class. Either <c>skInstance</c> or <c>skClassifier</c>.
		/// </summary>
		public ScopeKind get_OwnerScope()
		{
			ScopeKind Result = 0;
Result = scopeKind;
			return Result;
			;
		}

		public IClassifier get_Owner()
		{
			IClassifier Result = null;
Result = ownerClassInfo;
			return Result;
			;
		}

		/// <summary>
		/// Denotes <c>Public</c>, <c>Private</c> or <c>Protected</c>.
		/// </summary>
		VisibilityKind IFeature.Visibility
		{
			get
			{
				return visibilityKind;
			}
		}

		public VisibilityKind IFeature_get_Visibility()
		{
			return visibilityKind;
		}

		/// <summary>
		/// The owner class and the visibility are stored here. The scope is never assigned in this
		/// constructor, so it keeps the default value of ScopeKind.
		/// </summary>
		public TBoldFeatureRTInfo (TBoldClassTypeInfo ClassTypeInfo, TMoldElement MoldElement, string ExpressionName, TBoldSystemTypeInfo SystemTypeInfo, VisibilityKind Visibility) : base(MoldElement, ExpressionName, SystemTypeInfo)
		{
			ownerClassInfo = ClassTypeInfo;
			visibilityKind = Visibility;
		}

		[Browsable(false)]
		public TBoldClassTypeInfo ClassTypeInfo
		{
			get
			{
				return ownerClassInfo;
			}
		}
		static TBoldFeatureRTInfo()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}

		/// <summary>
		/// Two objects are considered the same if and only if they conform to the following:
		/// <list type="bullet">
		/// <item>They are both model elements. </item>
		/// <item>If they have <b>meta identity</b> it means that they are exactly the same object. </item>
		/// <item>If they do <b>not</b> have <b>meta identity</b> all their <see cref="IModelElement">attributes</see>
		/// are the same AND they all have <see cref="IModelElement.IsSame">IsSame</see>. Two lists of model elements
		/// are the same if all elements in the list are the same.</item>
		/// </list>
		/// </summary>
		/// <seealso cref="IMetaIdentity">MetaIdentity</seealso>
		/// <seealso cref="IModelElement">ModelElement</seealso>
		public bool IsSame(IModelElement Value)
		{
			bool Result = false;
Result = base.IsSame(Value);
			return Result;
			;
		}

		/// <summary>
		/// Returns a hashcode that corresponds to the semantic this object have in respect to <see cref="IModelElement">ModelElement</see> interface.
		/// </summary>
		public int GetIsSameHashCode()
		{
			int Result = 0;
Result = base.GetIsSameHashCode();
			return Result;
			;
		}

		/// <summary>
		/// <para>The textual name of this object. Without specifying its namespace.</para>
		/// </summary>
		/// <remarks>
		/// <para>You can use the name of the object when you access it from generic code. For example with 
		/// a type unaware OCL expression such as a <see cref="IConstraint">Constraint</see> or when using the <see cref="IProperty">IProperty</see> interface.</para>
		/// <para>For example: to get the value of an attribute named 'Name' in a model element named 'ModelElement' you could write this OCL expression:</para>
		/// <code>ModelElement.Name</code>
		/// <para>The same thing could be expressed with this Delphi code:</para>
		/// <code>IOCLValue(ModelElement.Properties.Item[ModelElement.Features.Item['Name']]).Value</code>
		/// </remarks>
		/// <seealso cref="IProperty">IProperty</seealso>
		public string get_Name()
		{
			string Result = null;
Result = base.Name;
			return Result;
			;
		}

		/// <summary>
		/// A collection of <see cref="IConstraint">Constraints</see> that applies to this object.
		/// </summary>
		public IConstraintCollection get_Constraints()
		{
			IConstraintCollection Result = null;
Result = base.Constraints;
			return Result;
;
		}

		/// <summary>
		/// A collection of <see cref="ITaggedValue">TaggedValues</see> that applies to this object.
		/// </summary>
		/// <remarks>
		/// <para>Tagged values allows for annotation of <see cref="IModelElement">ModelElements</see>. In principle a tagged value is a text-tag connected to a value, which means
		/// you can attach any text-value pair on the model element. What this information is representing, and weather or not it's used at all, is
		/// for you to decide.</para>
		/// </remarks>
		/// <seealso cref="ITaggedValueCollection">ITaggedValueCollection</seealso>
		public ITaggedValueCollection get_TaggedValues()
		{
			ITaggedValueCollection Result = null;
Result = base.TaggedValues;
			return Result;
;
		}
	}
}
