/*
 * Provides the policies for association ends that hold links. LinkFrontsidePolicy records the end,
 * the class at its other side and the opposite end's feature index, so the policy of the opposite
 * end can be found. MultilinkFrontsidePolicy answers list queries by first making the cached
 * member current, then searching the cached list of locators: front-end objects are turned into
 * locators on the way in and back into objects through LoopBack on the way out.
 * ToInnerMultiFrontsidePolicy keeps these reads but throws on every change.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.Cache;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
  /// <summary>
  /// A multilink whose contents can be read through the inherited queries, while all six mutating
  /// overrides throw.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]
  public class ToInnerMultiFrontsidePolicy : MultilinkFrontsidePolicy
  {
    /// <summary>
    /// The objects this class links to, may be retrieved, but not changed.
    /// </summary>
    public override int Add(Locator locator, object value)
    {
      throw new InvalidOperationException(BORepresentationConst.sListOfLinkObjectsIsReadOnly);
    }

    public override void Clear(Locator locator)
    {
      throw new InvalidOperationException(BORepresentationConst.sListOfLinkObjectsIsReadOnly);
    }

    public override void Insert(Locator locator, int index, object value)
    {
      throw new InvalidOperationException(BORepresentationConst.sListOfLinkObjectsIsReadOnly);
    }

    public override void Remove(Locator locator, object value)
    {
      throw new InvalidOperationException(BORepresentationConst.sListOfLinkObjectsIsReadOnly);
    }

    public override void RemoveAt(Locator locator, int index)
    {
      throw new InvalidOperationException(BORepresentationConst.sListOfLinkObjectsIsReadOnly);
    }

    public override void SetItem(Locator locator, int index, object value)
    {
      throw new InvalidOperationException(BORepresentationConst.sListOfLinkObjectsIsReadOnly);
    }

    static ToInnerMultiFrontsidePolicy()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
    }

    public ToInnerMultiFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : base(
      assocEnd, owner)
    {
    }
  }
  /// <summary>
  /// Base class for the frontside links.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")] 
  public abstract class MultilinkFrontsidePolicy : LinkFrontsidePolicy
  {
    //With the parameter locator you specify through which object you wish to
    //access this link.
    public abstract int Add(Locator locator,object value);
    /// <summary>
    /// Matches by locator rather than by object, because the cache stores locators for link
    /// members.
    /// </summary>
    public bool Contains(Locator locator,object value) 
    {
      ICache cache;
      cache = GetCache();
      // Fetches from the persistent store only when the member's cache state is Invalid; otherwise
      // the cached list is read as is.
      EnsureContentsCurrent(locator);
      return (
        ((IList)cache.GetCurrentValue(locator, MemberIndex)).Contains(Owner.Owner.GetLocatorFromFrontendObject(value))) ;
    }

    public abstract void Clear(Locator locator);
    public int IndexOf(Locator locator,object value) 
    {
      ICache cache;
      cache = GetCache();
      EnsureContentsCurrent(locator);
      // Returns the list's own IndexOf result, so an object that is not linked gives the usual
      // not-found value.
      return (((IList)cache.GetCurrentValue(locator, MemberIndex)).IndexOf(Owner.Owner.GetLocatorFromFrontendObject(value)));
    }

    public object GetItem(Locator locator,int index) 
    {
      ICache cache;
      cache = GetCache();
      EnsureContentsCurrent(locator);
      // The list entry is a locator; casting it to DefaultFrontsideLocator and taking LoopBack
      // gives the front-end object. A bad index fails inside the list indexer.
      return
      ((DefaultFrontsideLocator)( ((IList)cache.GetCurrentValue(locator, MemberIndex))[index] )).LoopBack;
    }

    public abstract void Insert(Locator locator,int index,object value);
    public abstract void Remove(Locator locator,object value);
    public abstract void RemoveAt(Locator locator,int index);
    public abstract void SetItem(Locator locator,int index,object value);
    public int GetCount(Locator locator)
    {
      ICache cache;
      cache = GetCache();
      EnsureContentsCurrent(locator);
      // Only ICollection is needed for the count, so the cached value is cast to that rather than
      // to IList.
      return ((ICollection)cache.GetCurrentValue(locator, MemberIndex)).Count;
    }

    public override void ApplyMemberValue(Locator locator, object value)
    {
      throw new NotImplementedException(BORepresentationConst.sNotImplementedYet);
    }

    public override object RetrieveMemberValue(Locator locator)
    {
      // A new adapter is created on each call; it holds only the locator and this policy.
      return new FrontsideMultilinkAdapter(locator, this);
    }

    static MultilinkFrontsidePolicy()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
    }

    public MultilinkFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : base(
      assocEnd, owner)
    {
    }
  }  
  /// <summary>
  /// Base class for the frontside links.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")] 
  public abstract class LinkFrontsidePolicy : MemberFrontsidePolicy
  {

    IAssociationEnd associationEndRef;
    IClass oppositeClass;
    int oppositeIndex;

    protected MemberFrontsidePolicy GetOppositeEndPolicy()
    {
      // Two lookups: the class policy of the opposite class, then the member policy at the
      // opposite end's index within that class.
      return Owner.Owner.GetClassPolicy(oppositeClass).GetMemberPolicy(OppositeEndIndex);
    }

    protected int OppositeEndIndex
    {
      get { return oppositeIndex; }
    }
    
    ///<Summary>represents the end the link </Summary> 
    [Browsable(false)]
    public IAssociationEnd AssociationEnd {get{ return associationEndRef; } }

    public LinkFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : base(
      assocEnd,
      owner)
    {
      associationEndRef = assocEnd;
      // The end's type is the class the link points to, which is the owner of the opposite end.
      oppositeClass = (IClass)((IStructuralFeature)(assocEnd)).Type_;
      // Index of the opposite end among all structural features of its class, as used by
      // GetOppositeEndPolicy.
      oppositeIndex =
       ((IEcoStructuralFeature)AssociationEnd.OppositeEnd.EcoAssociationEnd).IndexInAllStructuralFeatures;
    }

    static LinkFrontsidePolicy()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
    }
  }
}
