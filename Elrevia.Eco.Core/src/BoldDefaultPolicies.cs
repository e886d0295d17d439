using System;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.Cache;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Framework;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal {
  /// <summary>
  /// Abstract baseclass. Dispatches calls from the cache to derived classes
  /// or subordinate policy.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]
  public abstract partial class MemberFrontsidePolicy
  {
    ClassFrontsidePolicy classPolicy;
    IStructuralFeature structuralFeature;
    int indexInAllFeatures;

    //ValueSpaceHandling
    public abstract void ApplyMemberValue(Locator locator, object value);
    public abstract object RetrieveMemberValue(Locator locator);

    //Utility methods
    protected void ThrowException(string method)
    {
      // Builds the message from the owning class name and the member name, so the failing member
      // can be identified from the exception alone.
      throw new InvalidOperationException(BoldUtils.Format(
        FrontsidePolicy.sMemberFailureMessage,
        method,
        ((IModelElement)((IFeature)Feature).Owner).Name,
        ((IModelElement)Feature).Name));
    }

    /// <summary>
    /// Position of this member among all structural features of its class; the cache is addressed
    /// by this index, so it is fixed at construction.
    /// </summary>
    protected int MemberIndex
    {
      get { return indexInAllFeatures; }
    }

    /// <summary>
    /// Caches the feature's index once; every cache access in this policy depends on it.
    /// </summary>
    public MemberFrontsidePolicy(
      IStructuralFeature feature,
      ClassFrontsidePolicy owner
    )
    {
      structuralFeature = feature;
      classPolicy = owner;
      indexInAllFeatures = feature.EcoStructuralFeature.IndexInAllStructuralFeatures;
    }

    ///<summary>
    ///Ensures that the contents in the cache is up to date with the persistent store
    ///unless latest value is stored in object.
    ///</summary>
    public void EnsureContentsCurrent(Locator locator)
    {
      // Reads the index from the feature again rather than using the cached MemberIndex; both come
      // from IndexInAllStructuralFeatures.
      int memberIndex = this.Feature.EcoStructuralFeature.IndexInAllStructuralFeatures;
      // Only an Unloaded member triggers a fetch; Modified, Uptodate and other states are left as
      // they are, so a pending local change is never overwritten here.
      if (GetCache().GetMemberPersistenceState(locator, memberIndex) == PersistenceState.Invalid)
        MakeDbCurrent(locator);
    }

    /// <summary>
    /// Retrieves the value from the persistent store.
    /// </summary>
    public void MakeDbCurrent(Locator locator)
    {
      // Only objects with a storable id can be fetched; an object that exists only in memory has
      // nothing to load and is treated as an internal error.
      if (GetCache().GetIdByLocator(locator).IsStorable)
      {
        // The fetch goes through the persistence handler of the owning class policy's owner, for
        // this single feature.
        Owner.Owner.PersistenceHandler.Fetch(locator, Feature);
      }
      else
      {
        throw new EBoldInternal(BORepresentationConst.sObjectIDIsInternal, new object[] { ((DefaultFrontsideLocator)locator).UMLClass.Name, "MakeDbCurrent" }, default(ExceptionOptions));
      }
    }
    
    /// <summary>
    /// Returns false instead of throwing when the member may not be changed, so callers must check
    /// the result before writing.
    /// </summary>
    public bool StartModify(Locator locator)
    {
      return (!GetIsReadOnly(locator));
    }

    /// <summary>
    /// Must be called after a successful StartModify and the write, so persistence state reflects
    /// the change.
    /// </summary>
    public void EndModify(Locator locator)
    {
      int MemberIndex;
      ICache cache;
      cache = GetCache();
      MemberIndex = Feature.EcoStructuralFeature.IndexInAllStructuralFeatures;
      // Members kept in the object itself and persisted are not written back through the cache, so
      // the cache has to be told separately that the value changed.
      if (Feature.EcoStructuralFeature.IsStoredInObject && Feature.EcoStructuralFeature.Persistent)
      { // I.e. the value is not stored back into the cache:
        PersistenceState State;
        State = cache.GetMemberPersistenceState(locator, MemberIndex);
        // Only Uptodate or Unloaded are moved to Modified; a member already in any other state
        // keeps it.
        if ((State == PersistenceState.Current) || (State == PersistenceState.Invalid))
          cache.SetMemberPersistenceState(locator, MemberIndex, PersistenceState.Modified);
      }
    }

    public ICache GetCache()
    {
      return Owner.GetCache();
    }

    /// <summary>
    /// Returns true if the member is explicitly defined as readonly or derived, or if the object
    /// is readonly, or if the data in the object is stored in the database.
    /// </summary>
    /// <param name="locator">A locator for the object to get readonlyness for. </param>
    /// <returns></returns>
    public bool GetIsReadOnly(Locator locator)
    {
      // Any timestamp other than int.MaxValue makes the member read-only. A derived member is
      // writable only when it is also reverse-derived. saStoreInDatabase always makes it
      // read-only, and saDefault does so once the whole object is Uptodate.
      return ((GetCache().GetIdByLocator(locator).Timestamp != int.MaxValue) ||
        (Feature.EcoStructuralFeature.IsDerived && !Feature.EcoStructuralFeature.IsReverseDerived) ||
        (Feature.EcoStructuralFeature.SaveAction == SaveAction.DbAssign) ||
        ((Feature.EcoStructuralFeature.SaveAction == SaveAction.Freeze) &&
        (GetCache().GetPersistenceState(locator) == PersistenceState.Current))
      );
    }

    [Browsable(false)]
    public ClassFrontsidePolicy Owner
    {
      get { return classPolicy; }
    }

    [Browsable(false)]
    public IStructuralFeature Feature
    {
      get { return structuralFeature; }
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }

    public class MemberFrontsidePolicyCreator : ClassReference {}

    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType()
    {
        return TObjectHelper.ClassType(this);
    }

    /// <Summary>Tells you the type name of any Delphi class type.</Summary>
    [TMethod(4u)]
    public static string ClassName(MemberFrontsidePolicyCreator Self)
    {
        return TObjectHelper.ClassName((ClassReference) Self);
    }

    /// <Summary> returns True if AClass is the same as type of Self, or is parent type of Self</Summary>
    [TMethod(4u)]
    public static bool ClassNameIs(MemberFrontsidePolicyCreator Self, [In] string Name)
    {
        return TObjectHelper.ClassNameIs((ClassReference) Self, Name);
    }

    /// <Summary>Parent class of a class. System.TObject objects have a parent class of nilClass. Statically identical to system.#parentof, but requires less memory.</Summary>
    [TMethod(4u)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(MemberFrontsidePolicyCreator Self)
    {
        return TObjectHelper.ClassParent((ClassReference) Self);
    }

    /// <Summary>Provides run-time type information for .NET objects.</Summary>
    [TMethod(4u)]
    public static Type ClassInfo(MemberFrontsidePolicyCreator Self)
    {
        return TObjectHelper.ClassInfo((ClassReference) Self);
    }

    /// <Summary> Returns True if Self is AClass or an object of class AClass.</Summary>
    [TMethod(4u)]
    public static bool InheritsFrom(MemberFrontsidePolicyCreator Self, ClassReference AClass)
    {
        return TObjectHelper.InheritsFrom((ClassReference) Self, AClass);
    }

    /// <Summary>Returns the code address of a named virtual method.</Summary>
    [TMethod(4u)]
    public static MemberInfo MethodAddress(MemberFrontsidePolicyCreator Self, [In] string AName)
    {
        return TObjectHelper.MethodAddress((ClassReference) Self, AName);
    }

    /// <Summary>returns the name of the virtual method or dynamic method located at the specified code address.</Summary>
    [TMethod(4u)]
    public static string MethodName(MemberFrontsidePolicyCreator Self, MemberInfo ACode)
    {
        return TObjectHelper.MethodName((ClassReference) Self, ACode);
    }

    /// <Summary>Returns the address of the specified field.</Summary>
    public object FieldAddress([In] string AName)
    {
        return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
        TObjectHelper.Dispatch(this, ref Message);
    }

    static MemberFrontsidePolicy()
    {
      // Forces the unit class constructor to run before any policy is used, so the unit's static
      // setup, including the message strings, exists first. Every type below does the same.
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
    }
  }

  [TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]
  public class DerivedMultilinkFrontsidePolicy : DerivedMemberFrontsidePolicy
  {
    public override object RetrieveMemberValue(Locator locator)
    {
      // Returns a new read-only list view on each call; the view asks for the derived value every
      // time it is used.
      return new FrontsideDerivedMultilinkAdapter(locator, this);
    }

    public DerivedMultilinkFrontsidePolicy(IStructuralFeature feature, ClassFrontsidePolicy owner) : base(
      feature,
      owner
    )
    {
    }

    static DerivedMultilinkFrontsidePolicy()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
    }
  }

  [TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]
  public class DerivedMemberFrontsidePolicy : MemberFrontsidePolicy
  {
    public DerivedMemberFrontsidePolicy(IStructuralFeature feature, ClassFrontsidePolicy owner) : base(
      feature,
      owner)
    {
      // Taken from the owner's owner once, at construction; every derived read goes through this
      // manager.
      derivedMemberManager = owner.Owner.DerivedMemberManager;
    }

    private IDerivedMemberManager derivedMemberManager;

    public override void ApplyMemberValue(Elrevia.Eco.Cache.Locator locator, object value)
    {
      // Derived members cannot be assigned through this policy.
      throw new InvalidOperationException(BORepresentationConst.sMemberIsDerived);
    }

    public object GetDerivedValue(Elrevia.Eco.Cache.Locator locator)
    {
      // Assumes the locator is also an IObject; the value comes from the derived member manager
      // for this feature's property and is not read from the cache.
      return derivedMemberManager.GetMemberValue(((IObject)locator).Properties[Feature]);
    }

    public override object RetrieveMemberValue(Elrevia.Eco.Cache.Locator locator)
    {
      return GetDerivedValue(locator);
    }

    static DerivedMemberFrontsidePolicy()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
    }
  }
}
