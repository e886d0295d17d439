/*
 * Keeps the cache state for an association whose links are carried by link objects. An owning
 * object stores two slots for it: the end pointing to the association class holds the link-object
 * locator(s), and the main association end holds the locator(s) of the objects at the other end.
 * The single and multi controllers fill both slots on LinkTo and clear them on Unlink. They find
 * the other-end locator by resolving the link object without fetching and reading its
 * AssociationClassEndPointingAway controller. The two link-object controllers only read the
 * link-object slot, through the controller registered for MainAssociationEnd. Each Changed
 * override also signals MemberChanged on the link-object member.
 */
using System;
using Elrevia.Eco;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
  /// <summary>
  /// Single-valued indirect end: one link-object locator and one other-end locator per owning
  /// object, kept in the two member slots written by SetfLocators.
  /// </summary>
  public sealed class TBoldIndirectSingleLinkController: TBoldAbstractObjectReferenceController, IOtherEndController, IIndirectController
  {

  // procedure Unlink_cache
  public void Unlink_cache(IDefaultCacheLocatorInternal OldLocator, TBoldObject OwningObject)
  {
    // Both slots are cleared together, whatever OldLocator is, so the link object and the other
    // end can't disagree after unlinking.
    SetfLocators(OwningObject, null, null);
    Changed(OwningObject);
  }

  // procedure Unlink_fcache
  public void Unlink_fcache(IDefaultCacheLocatorInternal OldLocator, TBoldObject OwningObject)
  {
    // The _fcache variants call PreChange before writing; the _cache variants write directly and
    // only call Changed.
    PreChange(OwningObject);
    SetfLocators(OwningObject, null, null);
    Changed(OwningObject);
  }

  // procedure LinkTo_cache
  public void LinkTo_cache(IDefaultCacheLocatorInternal NewLocator, TBoldObject OwningObject)
  {
    // A single end holds at most one link, so linking over an existing link object throws and the
    // caller must unlink first.
    if ( GetfLinkObjectLocator(OwningObject) != null )
      throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sCannotLinkAssignedSingleLink"));
    // The other-end locator is not passed in; it is read from the new link object, so both slots
    // describe the same link.
    SetfLocators(OwningObject, NewLocator, GetLinkOtherLocator(NewLocator));
    Changed(OwningObject);
  }

  // procedure LinkTo_fcache
  public void LinkTo_fcache(IDefaultCacheLocatorInternal NewLocator, TBoldObject OwningObject)
  {
    if ( GetfLinkObjectLocator(OwningObject) != null )
      throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sCannotLinkAssignedSingleLink"));
    PreChange(OwningObject);
    SetfLocators(OwningObject, NewLocator, GetLinkOtherLocator(NewLocator));
    Changed(OwningObject);
  }

  // procedure AdjustIndirectAdd
  public void AdjustIndirectAdd(IDefaultCacheLocatorInternal ReferredLocator, TBoldObject OwningObject)
  {
    // Only the other-end slot is updated here; the link-object slot is left as it is and Changed
    // is not called.
    PreChange(OwningObject);
    SetfOtherEndLocator(OwningObject, ReferredLocator);
  }

  // procedure AdjustIndirectRemove
  public void AdjustIndirectRemove(IDefaultCacheLocatorInternal ReferredLocator, TBoldObject OwningObject)
  {
    PreChange(OwningObject);
    SetfOtherEndLocator(OwningObject, null);
  }

  // procedure Changed
  protected override void Changed(TBoldObject OwningObject)
  {
    base.Changed(OwningObject);
    // Besides the base notification, the member pointing to the association class is reported as
    // changed, because every link change also replaces the link-object slot.
    OwningObject.MemberChanged(AssociationEnd.EcoAssociationEnd.EndPointingToAssociationClass, false);
  }

  // function GetLinkObjectController
  private TBoldLinkObjectSingleLinkController GetLinkObjectController(TBoldObject OwningObject)
  {
    // The link object's AssociationClassEndPointingAway controller is the one that stores which
    // object the link leads to.
    return (TBoldLinkObjectSingleLinkController)OwningObject.GetControllerForMember(AssociationEnd.EcoAssociationEnd.AssociationClassEndPointingAway);
  }

  // function GetLinkOtherLocator
  private IDefaultCacheLocatorInternal GetLinkOtherLocator(IDefaultCacheLocatorInternal NewLocator)
  {
    TBoldObject linkObject;

    // The link object is resolved without fetching, so this relies on it already being loaded in
    // the cache.
    linkObject = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(NewLocator);
    return GetLinkObjectController(linkObject).GetfLocator(linkObject);
  }

  // function GetBoxedContent
  public override object GetBoxedContent(TBoldObject OwningObject)
  {
    ObjectId linkObjectId;
    ObjectId otherEndId;
    object ObjectResult;

    // An empty slot gives a null id rather than a lookup, so an unlinked end boxes as
    // IndirectSingleAssociationEnd(null, null).
    if ( GetfLinkObjectLocator(OwningObject) == null )
      linkObjectId = null;
    else
      linkObjectId = TLocatorHelper.GetBoldObjectId(GetfLinkObjectLocator(OwningObject));

    if ( GetfOtherEndLocator(OwningObject) == null )
      otherEndId = null;
    else
      otherEndId = TLocatorHelper.GetBoldObjectId(GetfOtherEndLocator(OwningObject));

    ObjectResult = new IndirectSingleAssociationEnd(linkObjectId, otherEndId);
    return ObjectResult;
  }

  // function GetfLinkObjectLocator
  public IDefaultCacheLocatorInternal GetfLinkObjectLocator(TBoldObject OwningObject)
  {
    return (IDefaultCacheLocatorInternal)OwningObject[AssociationEnd.EcoAssociationEnd.EndPointingToAssociationClass];
  }

  // function GetfOtherEndLocator
  public IDefaultCacheLocatorInternal GetfOtherEndLocator(TBoldObject OwningObject)
  {
    return (IDefaultCacheLocatorInternal)OwningObject[AssociationEnd];
  }

  // procedure SetfLocators
  public void SetfLocators(TBoldObject OwningObject, IDefaultCacheLocatorInternal LinkObjectLocator, IDefaultCacheLocatorInternal OtherEndLocator)
  {
    OwningObject[AssociationEnd.EcoAssociationEnd.EndPointingToAssociationClass] = LinkObjectLocator;
    OwningObject[AssociationEnd] = OtherEndLocator;
  }

  // procedure SetfOtherEndLocator
  public void SetfOtherEndLocator(TBoldObject OwningObject, IDefaultCacheLocatorInternal OtherEndLocator)
  {
    OwningObject[AssociationEnd] = OtherEndLocator;
  }

  // function GetLocator
  public override IDefaultCacheLocatorInternal GetLocator(TBoldObject OwningObject)
  {
    // The visible value of this end is the other-end object, not the link object.
    return GetfOtherEndLocator(OwningObject);
  }

  // procedure SetLocator_fcache
  public override void SetLocator_fcache(IDefaultCacheLocatorInternal NewLocator, TBoldObject OwningObject)
  {
    // Direct assignment is accepted only when it repeats the locator already stored; any other
    // locator throws, so real changes must go through LinkTo and Unlink.
    if ( !Object.ReferenceEquals(NewLocator, GetfOtherEndLocator(OwningObject)) )
      throw new System.Exception();
  }

  // constructor Create
  public TBoldIndirectSingleLinkController(ClassCachePolicy Owner, IAssociationEnd AssociationEnd): base(Owner, AssociationEnd)
  {
  }

  }

  /// <summary>
  /// Multi-valued indirect end: keeps a link-object list in the association-class slot and a
  /// referred-object list in the main end slot, which GetBoxedContent and Unlink_cache read as
  /// aligned by index.
  /// </summary>
  public sealed class TBoldIndirectMultiLinkController: TBoldMultiLinkController, IIndirectController, IOtherEndController
  {

  // procedure Unlink_cache
  public void Unlink_cache(IDefaultCacheLocatorInternal OldLocator, TBoldObject OwningObject)
  {
    int index;

    // The index is taken before Remove, since afterwards the locator is gone; the same index then
    // drops the matching entry from the referred list. Example: links [L0, L1, L2], removing L1
    // gives index 1, and the referred entry at 1 is removed.
    index = GetEnsuredLinkLocatorList(OwningObject).IndexOf(OldLocator);
    GetEnsuredLinkLocatorList(OwningObject).Remove(OldLocator);
    GetEnsuredReferedLocatorList(OwningObject).RemoveAt(index);
    Changed(OwningObject);
  }

  // procedure Unlink_fcache
  public void Unlink_fcache(IDefaultCacheLocatorInternal OldLocator, TBoldObject OwningObject)
  {
    IDefaultCacheLocatorInternal otherLocator;

    PreChange(OwningObject);
    GetEnsuredLinkLocatorList(OwningObject).Remove(OldLocator);
    // This variant finds the referred entry by asking the removed link object for its other end
    // instead of by index, and skips that removal when the link object points nowhere.
    otherLocator = GetLinkOtherLocator(OldLocator);
    if ( otherLocator != null )
      GetEnsuredReferedLocatorList(OwningObject).Remove(otherLocator);
    Changed(OwningObject);
  }

  // procedure LinkTo_cache
  public void LinkTo_cache(IDefaultCacheLocatorInternal NewLocator, TBoldObject OwningObject)
  {
    IDefaultCacheLocatorInternal otherLocator;

    // The _cache variant appends to both lists unconditionally, including a null other-end
    // locator, which keeps the two lists the same length.
    otherLocator = GetLinkOtherLocator(NewLocator);
    GetEnsuredLinkLocatorList(OwningObject).Add(NewLocator);
    GetEnsuredReferedLocatorList(OwningObject).Add(otherLocator);
    Changed(OwningObject);
  }

  // procedure LinkTo_fcache
  public void LinkTo_fcache(IDefaultCacheLocatorInternal NewLocator, TBoldObject OwningObject)
  {
    int count, orderNo;
    IDefaultCacheLocatorInternal otherLocator;

    PreChange(OwningObject);
    otherLocator = GetLinkOtherLocator(NewLocator);
    // Duplicates are not added to either list, and a null other-end locator is not added to the
    // referred list.
    if ( !GetEnsuredLinkLocatorList(OwningObject).Contains(NewLocator) )
      GetEnsuredLinkLocatorList(OwningObject).Add(NewLocator);
    if ( otherLocator != null && !GetEnsuredReferedLocatorList(OwningObject).Contains(otherLocator) )
      GetEnsuredReferedLocatorList(OwningObject).Add(otherLocator);
    // For ordered ends the last entry gets an order number one past its predecessor's. Example:
    // count 3 and entry 1 has order 4, so entry 2 gets 5; with a single entry the number is 0.
    if ( AssociationEnd.Ordering == OrderingKind.Ordered )
    {
      count = GetCount(OwningObject);
      if ( count <= 1 )
        orderNo = 0;
      else
        orderNo = GetLinkOrderNo(count - 2, OwningObject) + 1;
      this.SetLinkOrderNo(count - 1, OwningObject, orderNo);
    }
    Changed(OwningObject);
  }

  // procedure AdjustIndirectAdd
  public void AdjustIndirectAdd(IDefaultCacheLocatorInternal ReferredLocator, TBoldObject OwningObject)
  {
    // PreChange is called only when the referred locator is actually added; an existing entry
    // leaves the owning object untouched.
    if ( !GetEnsuredReferedLocatorList(OwningObject).Contains(ReferredLocator) )
    {
      PreChange(OwningObject);
      GetEnsuredReferedLocatorList(OwningObject).Add(ReferredLocator);
    }
  }

  // procedure AdjustIndirectRemove
  public void AdjustIndirectRemove(IDefaultCacheLocatorInternal ReferredLocator, TBoldObject OwningObject)
  {
    PreChange(OwningObject);
    GetEnsuredReferedLocatorList(OwningObject).Remove(ReferredLocator);
  }

  // function GetLinkOtherController
  private TBoldLinkObjectSingleLinkController GetLinkOtherController(TBoldObject OwningObject)
  {
    // Order numbers are kept on the link object under its AssociationClassEndPointingHere member,
    // separate from the AssociationClassEndPointingAway member that yields the other end.
    return (TBoldLinkObjectSingleLinkController)OwningObject.GetControllerForMember(AssociationEnd.EcoAssociationEnd.AssociationClassEndPointingHere);
  }

  // function GetLinkLocatorList
  private TBoldObjectLocatorList GetLinkLocatorList(TBoldObject OwningObject)
  {
    // Unlike GetEnsuredLinkLocatorList, this returns null when the slot was never filled and
    // creates nothing.
    return (TBoldObjectLocatorList)OwningObject[AssociationEnd.EcoAssociationEnd.EndPointingToAssociationClass];
  }

  // function GetLinkOrderNo
  private int GetLinkOrderNo(int index, TBoldObject OwningObject)
  {
    TBoldObject linkObject;

    // Each order number is read from the link object itself, resolved without fetching.
    linkObject = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(GetEnsuredLinkLocatorList(OwningObject)[index]);
    return GetLinkOtherController(linkObject).GetfOrderNo(linkObject);
  }

  // procedure SetLinkOrderNo
  private void SetLinkOrderNo(int index, TBoldObject OwningObject, int value)
  {
    TBoldObject linkObject;

    linkObject = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(GetEnsuredLinkLocatorList(OwningObject)[index]);
    GetLinkOtherController(linkObject).SetfOrderNo(linkObject, value);
  }

  // function GetLinkOtherLocator
  private IDefaultCacheLocatorInternal GetLinkOtherLocator(IDefaultCacheLocatorInternal NewLocator)
  {
    TBoldObject linkObject;

    linkObject = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(NewLocator);
    return GetLinkObjectController(linkObject).GetfLocator(linkObject);
  }

  // function GetLinkObjectController
  private TBoldLinkObjectSingleLinkController GetLinkObjectController(TBoldObject OwningObject)
  {
    return (TBoldLinkObjectSingleLinkController)OwningObject.GetControllerForMember(AssociationEnd.EcoAssociationEnd.AssociationClassEndPointingAway);
  }

  // function IsInOrder
  protected override bool IsInOrder(TBoldObject OwningObject)
  {
    int lastOrderNo, j;
    int count;
    bool boolResult;

    boolResult = true;
    count = GetCount(OwningObject);
    // Fewer than two entries or an unordered end always count as in order.
    if ( count >= 2 && AssociationEnd.Ordering == OrderingKind.Ordered )
    {
      lastOrderNo = Int32.MinValue;
      for ( j = 0; j < count; j++ )
      {
        int orderNo;

        orderNo = GetLinkOrderNo(j, OwningObject);
        // Entries whose link object GetBoldObject returns null are skipped, and lastOrderNo keeps
        // the previous value. Example: order numbers 0, 2, 1 fail at the third entry, since 2 <= 1
        // is false, and the loop stops.
        if ( TLocatorHelper.GetBoldObject(GetEnsuredLinkLocatorList(OwningObject)[j]) != null )
        {
          boolResult = lastOrderNo <= orderNo;
          if ( !boolResult )
            break;
          lastOrderNo = orderNo;
        }
      }
    }
    return boolResult;
  }

  // procedure Resort
  protected override void Resort(TBoldObject OwningObject)
  {
    int[] referedOrder;
    int[] linkOrder;
    int count;
    int j;

    count = GetCount(OwningObject);
    // A negative count is clamped to an empty array.
    referedOrder = new int[count < 0 ? 0 : count];
    linkOrder = new int[count < 0 ? 0 : count];
    for ( j = 0; j < count; j++ )
    {
      // Both lists are resorted with the same per-entry order numbers, taken from the link
      // objects, so matching entries keep matching positions.
      referedOrder[j] = GetLinkOrderNo(j, OwningObject);
      linkOrder[j] = referedOrder[j];
    }
    GetEnsuredReferedLocatorList(OwningObject).Resort(referedOrder);
    GetEnsuredLinkLocatorList(OwningObject).Resort(linkOrder);
    Changed(OwningObject);
  }

  // procedure Changed
  protected override void Changed(TBoldObject OwningObject)
  {
    base.Changed(OwningObject);
    OwningObject.MemberChanged(AssociationEnd.EcoAssociationEnd.EndPointingToAssociationClass, false);
  }

  // function GetEnsuredLinkLocatorList
  public TBoldObjectLocatorList GetEnsuredLinkLocatorList(TBoldObject OwningObject)
  {
    TBoldObjectLocatorList TBoldObjectLocatorListResult;

    // The list is created on first use and stored back in the slot, so later calls return the same
    // instance.
    TBoldObjectLocatorListResult = (TBoldObjectLocatorList)OwningObject[AssociationEnd.EcoAssociationEnd.EndPointingToAssociationClass];
    if ( TBoldObjectLocatorListResult == null )
    {
      TBoldObjectLocatorListResult = new TBoldObjectLocatorList();
      OwningObject[AssociationEnd.EcoAssociationEnd.EndPointingToAssociationClass] = TBoldObjectLocatorListResult;
    }
    return TBoldObjectLocatorListResult;
  }

  // function GetLinkLocatorCount
  public int GetLinkLocatorCount(TBoldObject OwningObject)
  {
    TBoldObjectLocatorList TBoldObjectLocatorListResult;
    int intResult;

    // Counting uses the non-creating getter, so asking for the count of an empty end allocates no
    // list; the count is that of link objects, not referred objects.
    TBoldObjectLocatorListResult = GetLinkLocatorList(OwningObject);
    if ( TBoldObjectLocatorListResult != null )
      intResult = TBoldObjectLocatorListResult.Count;
    else
      intResult = 0;
    return intResult;
  }

  // function GetEnsuredReferedLocatorList
  public TBoldObjectLocatorList GetEnsuredReferedLocatorList(TBoldObject OwningObject)
  {
    TBoldObjectLocatorList TBoldObjectLocatorListResult;

    TBoldObjectLocatorListResult = (TBoldObjectLocatorList)OwningObject[AssociationEnd];
    if ( TBoldObjectLocatorListResult == null )
    {
      TBoldObjectLocatorListResult = new TBoldObjectLocatorList();
      OwningObject[AssociationEnd] = TBoldObjectLocatorListResult;
    }
    return TBoldObjectLocatorListResult;
  }

  // function GetCount
  public override int GetCount(TBoldObject OwningObject)
  {
    return GetLinkLocatorCount(OwningObject);
  }

  // function GetLocator
  public override IDefaultCacheLocatorInternal GetLocator(int index, TBoldObject OwningObject)
  {
    IDefaultCacheLocatorInternal IDefaultCacheLocatorInternalResult;

    // EnsureOrder runs before indexing so that positions reflect the link objects' order numbers.
    EnsureOrder(OwningObject);
    IDefaultCacheLocatorInternalResult = GetEnsuredReferedLocatorList(OwningObject)[index];
    return IDefaultCacheLocatorInternalResult;
  }

  // function GetLocatorByQualifiersAndSubscribe
  public override IObject GetLocatorByQualifiersAndSubscribe(IElement[] MemberList, SubscriberPair SubscriberBlock, TBoldObject OwningObject)
  {
    IObject IObjectResult;

    EnsureOrder(OwningObject);
    IObjectResult = null;
    if ( !GetEnsuredReferedLocatorList(OwningObject).HasMembersIndex && AssociationEnd.Qualifiers.Count <= 0 )
      throw new EcoException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sRoleNotQualified"), new object[] {GetType().Name, "GetLocatorByQualifiers"}, ExceptionOptions.Default);
    return IObjectResult;
  }

  // function IncludesLocator
  public override bool IncludesLocator(IDefaultCacheLocatorInternal Locator, TBoldObject OwningObject)
  {
    bool boolResult;

    // Membership does not depend on order, so no EnsureOrder call is made here.
    boolResult = (GetEnsuredReferedLocatorList(OwningObject).Contains(Locator));
    return boolResult;
  }

  // function IndexOfLocator
  public override int IndexOfLocator(IDefaultCacheLocatorInternal Locator, TBoldObject OwningObject)
  {
    int intResult;

    // The index is taken after EnsureOrder, so it matches what GetLocator returns for the same
    // position.
    EnsureOrder(OwningObject);
    intResult = GetEnsuredReferedLocatorList(OwningObject).IndexOf(Locator);
    return intResult;
  }

  // procedure FreeContent
  public override void FreeContent()
  {
  }

  // function GetBoxedContent
  public override object GetBoxedContent(TBoldObject OwningObject)
  {
    int i, count;
    ObjectIdList linkObjectIds;
    ObjectIdList referedObjectIds;
    object objectResult;

    linkObjectIds = new ObjectIdList();
    referedObjectIds = new ObjectIdList();
    // Ids are collected pairwise by position up to the link count; each link id is stored next to
    // the referred id at the same index.
    count = GetCount(OwningObject);
    for ( i = 0; i < count; i++ )
    {
      linkObjectIds.Add(TLocatorHelper.GetBoldObjectId(GetEnsuredLinkLocatorList(OwningObject)[i]));
      referedObjectIds.Add(TLocatorHelper.GetBoldObjectId(GetEnsuredReferedLocatorList(OwningObject)[i]));
    }
    objectResult = new IndirectMultiAssociationEnd(linkObjectIds, referedObjectIds);
    return objectResult;
  }

  // constructor Create
  public TBoldIndirectMultiLinkController(ClassCachePolicy Owner, IAssociationEnd AssociationEnd): base(Owner, AssociationEnd)
  {
  }

  }

  /// <summary>
  /// Exposes the single link object of an indirect single end as a read-only reference, taking its
  /// value from the main end's controller.
  /// </summary>
  public sealed class TBoldLinkObjectReferenceController: TBoldAbstractObjectReferenceController
  {

  // function GetObjectMainController
  private TBoldIndirectSingleLinkController GetObjectMainController(TBoldObject OwningObject)
  {
    // The MainAssociationEnd member of the owning object is expected to be served by a
    // TBoldIndirectSingleLinkController; any other controller type fails the cast.
    return (TBoldIndirectSingleLinkController)OwningObject.GetControllerForMember(AssociationEnd.EcoAssociationEnd.MainAssociationEnd);
  }

  // function GetLocator
  public override IDefaultCacheLocatorInternal GetLocator(TBoldObject OwningObject)
  {
    // The value comes from the main controller's link-object slot, so it changes only when that
    // controller links or unlinks.
    return GetObjectMainController(OwningObject).GetfLinkObjectLocator(OwningObject);
  }

  // procedure SetLocator_fcache
  public override void SetLocator_fcache(IDefaultCacheLocatorInternal NewLocator, TBoldObject OwningObject)
  {
    // Always throws: the link object follows from the main association and cannot be assigned on
    // its own.
    throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sCannotSetLinkObjectReference"));
  }

  // function GetBoxedContent
  public override object GetBoxedContent(TBoldObject OwningObject)
  {
    throw new System.NotImplementedException(String.Format("{0}.GetBoxedContent", GetType().Name));
  }

  // constructor Create
  public TBoldLinkObjectReferenceController(ClassCachePolicy Owner, IAssociationEnd AssociationEnd): base(Owner, AssociationEnd)
  {
  }

  }

  /// <summary>
  /// Exposes the link objects of an indirect multi end as a list, reading the link-object list kept
  /// by the main end's TBoldIndirectMultiLinkController.
  /// </summary>
  public sealed class TBoldLinkObjectListController: TBoldAbstractObjectListController
  {

  // function GetObjectMyMainContoller
  private TBoldObjectLocatorList GetObjectMyMainContoller(TBoldObject OwningObject)
  {
    TBoldObjectLocatorList TBoldObjectLocatorListResult;

    // The ensured getter is used, so reading an end that has never been linked creates and stores
    // an empty link list on the owning object.
    TBoldObjectLocatorListResult = GetObjectMainController(OwningObject).GetEnsuredLinkLocatorList(OwningObject);
    return TBoldObjectLocatorListResult;
  }

  // function GetObjectMainController
  private TBoldIndirectMultiLinkController GetObjectMainController(TBoldObject OwningObject)
  {
    return (TBoldIndirectMultiLinkController)OwningObject.GetControllerForMember(AssociationEnd.EcoAssociationEnd.MainAssociationEnd);
  }

  // function GetCount
  public override int GetCount(TBoldObject OwningObject)
  {
    // The count is delegated to the main controller, so it always equals the length of the
    // link-object list that this controller indexes.
    return GetObjectMainController(OwningObject).GetCount(OwningObject);
  }

  // function GetLocator
  public override IDefaultCacheLocatorInternal GetLocator(int index, TBoldObject OwningObject)
  {
    // Indexing reads the link list directly, without the EnsureOrder call that the main controller
    // makes before reading its referred list.
    return GetObjectMyMainContoller(OwningObject)[index];
  }

  // function GetLocatorByQualifiersAndSubscribe
  public override IObject GetLocatorByQualifiersAndSubscribe(IElement[] MemberList, SubscriberPair SubscriberBlock, TBoldObject OwningObject)
  {
    throw new System.NotImplementedException(String.Format("{0}.GetLocatorByQualifiersAndSubscribe", GetType().Name));
  }

  // function IncludesLocator
  public override bool IncludesLocator(IDefaultCacheLocatorInternal Locator, TBoldObject OwningObject)
  {
    return (GetObjectMyMainContoller(OwningObject).Contains(Locator));
  }

  // function IndexOfLocator
  public override int IndexOfLocator(IDefaultCacheLocatorInternal Locator, TBoldObject OwningObject)
  {
    // Returns -1 style results from the underlying list for a locator that is not a link object of
    // this end.
    return GetObjectMyMainContoller(OwningObject).IndexOf(Locator);
  }

  // function GetBoxedContent
  public override object GetBoxedContent(TBoldObject OwningObject)
  {
    throw new System.NotImplementedException(String.Format("{0}.GetBoxedContent", GetType().Name));
  }

  // constructor Create
  public TBoldLinkObjectListController(ClassCachePolicy Owner, IAssociationEnd AssociationEnd): base(Owner, AssociationEnd)
  {
  }

  }

}
