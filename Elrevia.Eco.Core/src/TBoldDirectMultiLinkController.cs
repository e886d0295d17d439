/*
 * Keeps a list of locators for each owning object on the many end of an association whose other
 * end is a single link. The list is stored directly in the owner's slot for this association end.
 * Link and unlink calls edit that list and then call Changed. The f-variants call PreChange first,
 * and for ordered ends LinkTo_fcache stamps an order number on the newly linked object. Order
 * numbers live on the objects at the other end and are read and written through their single-link
 * controllers. IsInOrder checks those numbers and Resort sorts the list by them.
 */
namespace Elrevia.Eco.Internal {
    using System;
    using Elrevia.Delphi;

    [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldLinks")]
    public sealed class TBoldDirectMultiLinkController : TBoldMultiLinkController, IOtherEndController {

        /// <summary>
        /// Removes the locator without calling PreChange, unlike Unlink_fcache. The list is created
        /// if it is missing, so unlinking from an owner with no list leaves an empty list in its
        /// slot.
        /// </summary>
        public void Unlink_cache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal OldLocator, TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.LocatorListByObject(OwningObject);
            locatorList.Remove(OldLocator);
            this.Changed(OwningObject);
        }

        /// <summary>
        /// PreChange is called after the list is obtained but before the locator is removed, so it
        /// runs while the old contents are still present.
        /// </summary>
        public void Unlink_fcache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal OldLocator, TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.LocatorListByObject(OwningObject);
            this.PreChange(OwningObject);
            locatorList.Remove(OldLocator);
            this.Changed(OwningObject);
        }

        public void LinkTo_cache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal NewLocator, TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.LocatorListByObject(OwningObject);
            locatorList.Add(NewLocator);
            this.Changed(OwningObject);
        }

        /// <summary>
        /// Like LinkTo_cache, but with PreChange before the add and order-number stamping for
        /// ordered ends.
        /// </summary>
        public void LinkTo_fcache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal NewLocator, TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.LocatorListByObject(OwningObject);
            this.PreChange(OwningObject);
            locatorList.Add(NewLocator);
            // After Add, the new locator is the last element, so only that element receives a new
            // order number.
            if ((this.AssociationEnd.Ordering == Elrevia.Eco.UmlRt.OrderingKind.Ordered)) {
                int count = this.GetCount(OwningObject);
                int index;
                if ((count > 1)) {
                    // The new element takes the previous last element's order number plus one. For
                    // example, if the count becomes 3 and index 1 holds 7, then index 2 gets 8. A
                    // lone element gets 0. The previous number is used as it stands, without
                    // checking IsInOrder.
                    index = (this.GetOtherEndOrderNo((count - 2), OwningObject) + 1);
                }
                else {
                    index = 0;
                }
                this.SetOtherEndOrderNo((count - 1), OwningObject, index);
            }
            this.Changed(OwningObject);
        }

        /// <summary>
        /// Creates an empty list on first use and stores it in the owner's slot for AssociationEnd,
        /// so later calls for the same owner share one instance.
        /// </summary>
        private Elrevia.Eco.Internal.TBoldObjectLocatorList LocatorListByObject(TBoldObject AOwner) {
            Elrevia.Eco.Internal.TBoldObjectLocatorList result = this.GetLocatorListByObject(AOwner);
            if ((result == null)) {
                result = new Elrevia.Eco.Internal.TBoldObjectLocatorList();
                AOwner[this.AssociationEnd] = result;
            }
            return result;
        }

        /// <summary>
        /// Returns null when the slot is empty. The cast expects the slot to hold a
        /// TBoldObjectLocatorList or null.
        /// </summary>
        private Elrevia.Eco.Internal.TBoldObjectLocatorList GetLocatorListByObject(TBoldObject AOwner) {
            return ((Elrevia.Eco.Internal.TBoldObjectLocatorList)(AOwner[this.AssociationEnd]));
        }

        /// <summary>
        /// Resolves the element at Index to its object without fetching it. It then reads the order
        /// number that the object's single-link controller keeps. Index must lie within the list.
        /// </summary>
        protected int GetOtherEndOrderNo(int Index, TBoldObject OwningObject) {
            TBoldObject otherEndObject;
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.LocatorListByObject(OwningObject);
            otherEndObject = Elrevia.Eco.Internal.TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(locatorList[Index]);
            return this.GetOppositeEndController(otherEndObject).GetfOrderNo(otherEndObject);
        }

        /// <summary>
        /// Mirrors GetOtherEndOrderNo but writes Value into the other object's order number instead
        /// of reading it.
        /// </summary>
        protected void SetOtherEndOrderNo(int Index, TBoldObject OwningObject, int Value) {
            TBoldObject otherEndObject;
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.LocatorListByObject(OwningObject);
            otherEndObject = Elrevia.Eco.Internal.TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(locatorList[Index]);
            this.GetOppositeEndController(otherEndObject).SetfOrderNo(otherEndObject, Value);
        }

        /// <summary>
        /// The cast expects the opposite end's member to be managed by a
        /// TBoldDirectSingleLinkController.
        /// </summary>
        protected Elrevia.Eco.Internal.TBoldDirectSingleLinkController GetOppositeEndController(TBoldObject OtherEnd) {
            return ((Elrevia.Eco.Internal.TBoldDirectSingleLinkController)(OtherEnd.GetControllerForMember(this.AssociationEnd.OppositeEnd)));
        }

        /// <summary>
        /// Returns true for unordered ends or lists with fewer than two elements. Otherwise it
        /// compares neighbours and stops at the first decrease. Numbers 0,2,2,5 give true, because
        /// equal neighbours count as in order. Numbers 0,3,1 stop at index 2 with false.
        /// </summary>
        protected override bool IsInOrder(TBoldObject OwningObject) {
            int sortOrderNo;
            int lastOrderNo;
            bool result = true;
            int listCount;
            listCount = this.GetCount(OwningObject);
            if (((listCount >= 2) 
                        && (this.AssociationEnd.Ordering == Elrevia.Eco.UmlRt.OrderingKind.Ordered))) {
                lastOrderNo = this.GetOtherEndOrderNo(0, OwningObject);
                int _my_stc_min = 1;
                int _my_stc_max = (listCount - 1);
                int _my_stc_step = (_my_stc_min);
                if (_my_stc_max >= _my_stc_step) { _my_stc_max++;
                    do {
                        sortOrderNo = this.GetOtherEndOrderNo(_my_stc_step, OwningObject);
                        result = (lastOrderNo <= sortOrderNo);
                        if (!result) {
                            break;
                        }
                        lastOrderNo = sortOrderNo;
                        _my_stc_step++;
                    } while (_my_stc_step != _my_stc_max);
                }
            }
            return result;
        }

        /// <summary>
        /// Gathers each element's order number into an array that is parallel to the list by index.
        /// locatorList.Resort then reorders the list by that array, and Changed follows. An empty
        /// list produces an empty array.
        /// </summary>
        protected override void Resort(TBoldObject OwningObject) {
            int listCount;
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.LocatorListByObject(OwningObject);
            listCount = this.GetCount(OwningObject);
            int[] sortOrderNos = new int[(listCount > 0) ? listCount : 0];
            int _my_stc_min = 0;
            int _my_stc_max = (listCount - 1);
            int _my_stc_step = (_my_stc_min);
            if (_my_stc_max >= _my_stc_step) { _my_stc_max++;
                do {
                    sortOrderNos[_my_stc_step] = this.GetOtherEndOrderNo(_my_stc_step, OwningObject);
                    _my_stc_step++;
                } while (_my_stc_step != _my_stc_max);
            }
            locatorList.Resort(sortOrderNos);
            this.Changed(OwningObject);
        }

        /// <summary>
        /// Collects ids in the stored order without calling EnsureOrder, then wraps them in a
        /// MultiAssociationEnd.
        /// </summary>
        public override object GetBoxedContent(TBoldObject OwningObject) {
            Elrevia.Eco.DataRepresentation.ObjectIdList idList;
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.LocatorListByObject(OwningObject);
            idList = new Elrevia.Eco.DataRepresentation.ObjectIdList();
            int _my_stc_min = 0;
            int _my_stc_max = (this.GetCount(OwningObject) - 1);
            int _my_stc_step = (_my_stc_min);
            if (_my_stc_max >= _my_stc_step) { _my_stc_max++;
                do {
                    idList.Add(Elrevia.Eco.Internal.TLocatorHelper.GetBoldObjectId(locatorList[_my_stc_step]));
                    _my_stc_step++;
                } while (_my_stc_step != _my_stc_max);
            }
            return ((object)(new Elrevia.Eco.DataRepresentation.MultiAssociationEnd(idList)));
        }

        /// <summary>
        /// Uses the lookup that does not create a list, so an owner without a list counts as 0 and
        /// its slot is left untouched.
        /// </summary>
        public int GetLocatorCount(TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.GetLocatorListByObject(OwningObject);
            int result;
            if ((locatorList != null)) {
                result = locatorList.Count;
            }
            else {
                result = 0;
            }
            return result;
        }

        public override int GetCount(TBoldObject OwningObject) {
            return this.GetLocatorCount(OwningObject);
        }

        /// <summary>
        /// EnsureOrder runs before indexing, so index refers to the sorted order. IndexOfLocator
        /// follows the same sequence.
        /// </summary>
        public override Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal GetLocator(int index, TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.LocatorListByObject(OwningObject);
            this.EnsureOrder(OwningObject);
            return locatorList[index];
        }

        public override Elrevia.Eco.ObjectRepresentation.IObject GetLocatorByQualifiersAndSubscribe(Elrevia.Eco.ObjectRepresentation.IElement[] MemberList, Elrevia.Eco.Subscription.SubscriberPair SubscriberBlock, TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.LocatorListByObject(OwningObject);
            this.EnsureOrder(OwningObject);
            Elrevia.Eco.ObjectRepresentation.IObject result = default(Elrevia.Eco.ObjectRepresentation.IObject);
            // Throws when the list has no members index and the end has no qualifiers. The message
            // gets the runtime class name and this method's name as arguments.
            if ((!locatorList.HasMembersIndex 
                        && (this.AssociationEnd.Qualifiers.Count <= 0))) {
                throw new Elrevia.Eco.EcoException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sRoleNotQualified"), new object[] {
                                this.GetType().Name, 
                                "GetLocatorByQualifiersAndSubscribe"}, ExceptionOptions.Default);
            }
            return result;
        }

        /// <summary>
        /// Uses the lookup that does not create a list, so an owner without a list yields false and
        /// its slot is not filled.
        /// </summary>
        public bool InternalIncludesLocator(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal Locator, TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.GetLocatorListByObject(OwningObject);
            bool result;
            if ((locatorList != null)) {
                result = locatorList.Contains(Locator);
            }
            else {
                result = false;
            }
            return result;
        }

        public override bool IncludesLocator(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal Locator, TBoldObject OwningObject) {
            return this.InternalIncludesLocator(Locator, OwningObject);
        }

        /// <summary>
        /// The position returned is taken after EnsureOrder, so it matches the indices that
        /// GetLocator accepts.
        /// </summary>
        public override int IndexOfLocator(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal Locator, TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObjectLocatorList locatorList = this.LocatorListByObject(OwningObject);
            this.EnsureOrder(OwningObject);
            return locatorList.IndexOf(Locator);
        }

        public override void FreeContent() {
        }

        /// <summary>
        /// Passes the cache policy and association end to the base controller. This class adds no
        /// fields of its own.
        /// </summary>
        public TBoldDirectMultiLinkController(ClassCachePolicy Owner, Elrevia.Eco.UmlRt.IAssociationEnd AssociationEnd) : 
                base(Owner, AssociationEnd) {
        }
    }
}
