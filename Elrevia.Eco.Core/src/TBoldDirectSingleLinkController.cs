/*
 * Controls a single link end stored directly on the owning object and keeps the object on the
 * other end consistent. The member slot holds either a bare locator or a TBoldSingleLinkContents
 * pairing a locator with an order number, and the GetfLocator, SetfLocator, GetfOrderNo and
 * SetfOrderNo accessors hide that difference. When the link changes, the other object is found
 * through the locator, and its IOtherEndController is told to link or unlink the owner. The _cache
 * methods mark a change only when the locator really differs. The _fcache methods also call
 * PreChange first. Order number changes make the other end's multi link controller mark its list
 * as possibly out of order.
 */
using System;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal {
    [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldLinks")]
    public class TBoldDirectSingleLinkController : TBoldAbstractObjectReferenceController, IOtherEndController {
        public TBoldDirectSingleLinkController(ClassCachePolicy Owner, Elrevia.Eco.UmlRt.IAssociationEnd AssociationEnd) : base(Owner, AssociationEnd) {
        }

        /// <summary>
        /// OldLocator is ignored; the end is cleared, and Changed fires only if it held a locator.
        /// </summary>
        public void Unlink_cache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal OldLocator, Elrevia.Eco.Internal.TBoldObject OwningObject) {
            SetLocator_cache(null, OwningObject);
        }

        /// <summary>
        /// Unlike Unlink_cache, this always brackets the write with PreChange and Changed, even
        /// when the end is already empty.
        /// </summary>
        public void Unlink_fcache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal OldLocator, Elrevia.Eco.Internal.TBoldObject OwningObject) {
            PreChange(OwningObject);
            SetfLocator(OwningObject, null);
            Changed(OwningObject);
        }

        /// <summary>
        /// Called by the other end's controller. The previous target is unlinked first, but the new
        /// target is not notified, so the call does not go back to the controller that made it.
        /// </summary>
        public void LinkTo_cache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal NewLocator, Elrevia.Eco.Internal.TBoldObject OwningObject) {
            if (GetfLocator(OwningObject) != NewLocator) {
                Disconnect_member(OwningObject);
                SetLocator_cache(NewLocator, OwningObject);
            }
        }

        /// <summary>
        /// The end must be empty beforehand; SetLocator_fcache makes sure of this by unlinking the
        /// old target before it links a new one.
        /// </summary>
        public void LinkTo_fcache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal NewLocator, Elrevia.Eco.Internal.TBoldObject OwningObject) {
            if (GetfLocator(OwningObject) != null){
                throw new InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sCannotLinkLinkedSingleLink"));
            }

            PreChange(OwningObject);
            SetfLocator(OwningObject, NewLocator);
            Changed(OwningObject);
        }

        /// <summary>
        /// Each of these helpers does nothing when the end holds no locator, because GetOtherObject
        /// then returns null.
        /// </summary>
        private void Link_other_fcache(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObject OtherObject = GetOtherObject(OwningObject);
            if (OtherObject != null) {
                GetOtherController(OtherObject).LinkTo_fcache(OwningObject.BoldObjectLocator, OtherObject);
            }
        }

        private void SetOther_cache(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObject OtherObject = GetOtherObject(OwningObject);
            if (OtherObject != null) {
                GetOtherController(OtherObject).LinkTo_cache(OwningObject.BoldObjectLocator, OtherObject);
            }
        }

        private void Disconnect_member(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObject OtherObject = GetOtherObject(OwningObject);
            if (OtherObject != null) {
                GetOtherController(OtherObject).Unlink_cache(OwningObject.BoldObjectLocator, OtherObject);
            }
        }

        private void RemoveFromOther_fcache(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObject OtherObject = GetOtherObject(OwningObject);
            if (OtherObject != null) {
                GetOtherController(OtherObject).Unlink_fcache(OwningObject.BoldObjectLocator, OtherObject);
            }
        }

        private void SetLocator_cache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal NewLocator, Elrevia.Eco.Internal.TBoldObject OwningObject) {
            if (GetfLocator(OwningObject) != NewLocator) {
                SetfLocator(OwningObject, NewLocator);
                Changed(OwningObject);
            }
        }

        private Elrevia.Eco.Internal.TBoldObject GetOtherObject(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            Elrevia.Eco.Internal.TBoldObject result;
            // Resolves the locator with GetEnsuredBoldObjectWithoutFetching; an empty slot gives
            // null.
            Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal LocalLocator = GetfLocator(OwningObject); if (LocalLocator == null) result = null; else result = Elrevia.Eco.Internal.TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(LocalLocator);
            return result;
        }

        private Elrevia.Eco.Internal.IOtherEndController GetOtherController(Elrevia.Eco.Internal.TBoldObject OtherObject) {
            Elrevia.Eco.Internal.IOtherEndController result;
            // The controller is looked up for the opposite end's main end, on the other object.
            Elrevia.Eco.UmlRt.IAssociationEnd OtherEnd = AssociationEnd.OppositeEnd.EcoAssociationEnd.MainAssociationEnd;
            result = (IOtherEndController) OtherObject.GetControllerForMember(OtherEnd);
            return result;
        }

        /// <summary>
        /// The argument is the other object, not the owner; callers pass GetOtherObject, which may
        /// be null.
        /// </summary>
        private void SetOrdernoForOther_fcache(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            if (OwningObject != null) {
                ((TBoldMultiLinkController) GetOtherController(OwningObject)).MarkPossiblyOutOfOrder(OwningObject);
            }
        }

        /// <summary>
        /// Snapshot of the current link. The order number is -1 unless the slot holds a
        /// TBoldSingleLinkContents.
        /// </summary>
        public override object GetBoxedContent(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            object result;
            Elrevia.Eco.DataRepresentation.ObjectId ID;
            Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal LocalLocator = GetfLocator(OwningObject); if (LocalLocator == null) ID = null; else ID = TLocatorHelper.GetBoldObjectId(LocalLocator);
            result = new Elrevia.Eco.DataRepresentation.SingleAssociationEnd(ID, GetfOrderNo(OwningObject));
            return result;
        }

        public override Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal GetLocator(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            return GetfLocator(OwningObject);
        }

        public Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal GetfLocator(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal result;
            // The slot holds a TBoldSingleLinkContents, a bare locator, or null; the last two are
            // returned as they are.
            object LocalContent = OwningObject[AssociationEnd];
            if (LocalContent is TBoldSingleLinkContents) {
                result = ((TBoldSingleLinkContents) LocalContent).fLocatorx;
            } else {
                result = (Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal) LocalContent;
            }
            return result;
        }

        public void SetfLocator(Elrevia.Eco.Internal.TBoldObject OwningObject, Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal Value) {
            object LocalContent = OwningObject[AssociationEnd];
            // A wrapper keeps its order number and only its locator is replaced.
            if (LocalContent is TBoldSingleLinkContents){
                ((TBoldSingleLinkContents) LocalContent).fLocatorx = Value;
            } else {
                OwningObject[AssociationEnd] = Value;
            }
        }

        public int GetfOrderNo(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            int result;
            object LocalContent = OwningObject[AssociationEnd];
            if (LocalContent is TBoldSingleLinkContents) {
                result = ((TBoldSingleLinkContents) LocalContent).FOrdernox;
            } else {
                result = -1;
            }
            return result;
        }

        public void SetfOrderNo(Elrevia.Eco.Internal.TBoldObject OwningObject, int Value) {
            // Example: setting 3 stores a wrapper holding the current locator and 3. Setting -1
            // afterwards puts back the bare locator and drops the wrapper.
            if (Value == -1) {
                OwningObject[AssociationEnd] = GetfLocator(OwningObject);
            } else {
                OwningObject[AssociationEnd] = new TBoldSingleLinkContents(GetfLocator(OwningObject), Value);
            }
        }

        /// <summary>
        /// The old target is always unlinked and the new target then linked through LinkTo_fcache,
        /// which throws if that target's end is already linked. When NewLocator equals the current
        /// one, the same target is unlinked and linked again.
        /// </summary>
        public override void SetLocator_fcache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal NewLocator, Elrevia.Eco.Internal.TBoldObject OwningObject) {
            if (!AssociationEnd.EcoStructuralFeature.IsStoredInObject) {
                throw new InvalidOperationException("Cannot set value of nonembedded link in cache");;
            }

            PreChange(OwningObject);
            RemoveFromOther_fcache(OwningObject);
            if (GetfLocator(OwningObject) != NewLocator) {
                SetfLocator(OwningObject, NewLocator);
                Changed(OwningObject);
            }

            Link_other_fcache(OwningObject);
        }

        public override void SetOrderNo_fcache(int orderNo, Elrevia.Eco.Internal.TBoldObject OwningObject) {
            if (orderNo != GetfOrderNo(OwningObject)) {
                // An order number may only be set on an assigned link. For example, setting 2 with
                // no locator throws, while setting -1 is accepted.
                if ((GetfLocator(OwningObject) == null) && (orderNo != -1)) {
                    throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sCannotSetOrderNumOnUnassignedLink"));
                }
                SetfOrderNo(OwningObject, orderNo);
                SetOrdernoForOther_fcache(GetOtherObject(OwningObject));
            }
        }

        public override int GetOrderNo_fcache(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            return GetfOrderNo(OwningObject);
        }

        /// <summary>
        /// Same as SetOrderNo_fcache, but without the unassigned-link check.
        /// </summary>
        public override void SetOrderNo_cache(int NewOrderNo, Elrevia.Eco.Internal.TBoldObject OwningObject) {
            if (NewOrderNo != GetfOrderNo(OwningObject)) {
                SetfOrderNo(OwningObject, NewOrderNo);
                SetOrdernoForOther_fcache(GetOtherObject(OwningObject));
            }
        }

        /// <summary>
        /// Sets the link through the _cache paths of the other end: the previous target is
        /// unlinked, and the new one is linked with LinkTo_cache. Changed fires even when the
        /// locator did not change.
        /// </summary>
        public override void SetCurrentAndFetchedValue(object value, Elrevia.Eco.Internal.TBoldObject OwningObject) {
            if (!AssociationEnd.EcoStructuralFeature.IsStoredInObject) {
                throw new InvalidOperationException("Cannot set value of nonembedded link in cache");;
            }

            Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal NewLocator = (Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal) value;
            Disconnect_member(OwningObject);
            SetfLocator(OwningObject, NewLocator);
            SetOther_cache(OwningObject);
            Changed(OwningObject);
        }
    }
}
