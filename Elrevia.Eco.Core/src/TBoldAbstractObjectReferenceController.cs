/*
 * Keeps the old-value (fetched) datablock consistent for single-valued object reference ends and
 * routes current-value access to subclasses. SetFetchedValue turns the incoming locator into an id
 * and calls CompactDataValue_fcache before storing the new old value. That helper patches the
 * opposite end in the other objects' old contents: it removes the owner from the previous target
 * and adds it to the new one. GetFetchedValue reads the stored old value back and resolves its id
 * through ClassCachePolicy.Owner. Current values go through the abstract GetLocator and
 * SetLocator_fcache, and the order number hooks default to doing nothing or returning -1.
 */
using System;
using System.Collections.Generic;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal {
    [Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldLinks")]
    public abstract class TBoldAbstractObjectReferenceController : TBoldAbstractLinkController {
        /// <summary>
        /// Returns the locator the owning object currently holds for this end; subclasses decide
        /// where it is stored.
        /// </summary>
        public abstract Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal GetLocator(Elrevia.Eco.Internal.TBoldObject OwningObject);

        /// <summary>
        /// Sets the current locator for this end; the concrete implementation also updates the
        /// objects on the other end.
        /// </summary>
        public abstract void SetLocator_fcache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal NewLocator, Elrevia.Eco.Internal.TBoldObject OwningObject);

        /// <summary>
        /// Works only on old values, never on current ones, and only for ends stored in the object.
        /// OldId is the id the end is about to hold. The previous target is found from the old
        /// value still stored on the owner, so this must run before that old value is replaced.
        /// </summary>
        private void CompactDataValue_fcache(Elrevia.Eco.DataRepresentation.ObjectId OldId, Elrevia.Eco.Internal.TBoldObject OwningObject) {
            Elrevia.Eco.DataRepresentation.Datablock OldValues = ClassCachePolicy.OldValueHandler.OldValues;
            Elrevia.Eco.DataRepresentation.ObjectContents ObjectContents;
            // Position of the opposite end's main end among the other class's structural features;
            // used to address that member inside an ObjectContents.
            int EndInOppositeClassIdx = AssociationEnd.OppositeEnd.EcoAssociationEnd.MainAssociationEnd.EcoAssociationEnd.IndexInAllStructuralFeatures;
            Elrevia.Eco.DataRepresentation.ObjectId Id;
            Elrevia.Eco.UmlRt.IAssociationEnd LegacyAssociationEnd;
            Elrevia.Eco.DataRepresentation.ObjectId OtherObjectId = null;

            if (AssociationEnd.EcoAssociationEnd.IsStoredInObject) {
                // With no old value on the owner there is no previous target, so OtherObjectId
                // stays null and the removal step is skipped.
                if (OwningObject.GetMemberHasOldValue(AssociationEnd)) {
                    OtherObjectId = ((Elrevia.Eco.DataRepresentation.SingleAssociationEnd) OwningObject.GetMemberOldBoxedValue(AssociationEnd)).Id;
                }
                if (OtherObjectId != null) {
                    OtherObjectId = ((Elrevia.Eco.DataRepresentation.SingleAssociationEnd) OwningObject.GetMemberOldBoxedValue(AssociationEnd)).Id;
                    ObjectContents = OldValues.GetObjectContents(OtherObjectId);
                    // The other object may be absent from OldValues or may never have had this
                    // member loaded; then there is nothing to patch.
                    if (((ObjectContents != null)) && ObjectContents.IsMemberAssigned(EndInOppositeClassIdx)) {
                        // The result is written back because RemoveFromAssociationEnd returns a
                        // new empty instance for single ends instead of changing them in place.
                        ObjectContents.SetMember(EndInOppositeClassIdx, RemoveFromAssociationEnd(((Elrevia.Eco.Internal.TLocatorHelper.GetBoldObjectId(OwningObject.BoldObjectLocator))), ((Elrevia.Eco.DataRepresentation.AssociationEnd) ObjectContents.GetMember(EndInOppositeClassIdx))));
                    }
                }
                // A null OldId means the end is being cleared, so only the removal above takes
                // effect.
                if (OldId != null) {
                    ObjectContents = OldValues.GetObjectContents(OldId);
                    if (((ObjectContents != null)) && ObjectContents.IsMemberAssigned(EndInOppositeClassIdx)) {
                        Id = null;
                        // For ends pointing to a link object, the link object's id is read from
                        // the owner's AssociationClassEndPointingAway member. This happens only
                        // when that member is not Invalid and holds a locator. Otherwise Id stays
                        // null, and a null is appended to List2.
                        if (AssociationEnd.AssociationEndKind == Elrevia.Eco.UmlRt.AssociationEndKind.ToLinkObject) {
                            LegacyAssociationEnd = AssociationEnd.OppositeEnd.EcoAssociationEnd.MainAssociationEnd.EcoAssociationEnd.AssociationClassEndPointingAway;
                            if ((OwningObject.GetMemberPersistenceState(LegacyAssociationEnd) != Elrevia.Eco.Cache.PersistenceState.Invalid) && (TBoldSingleLinkSupport.GetLocatorx(OwningObject, LegacyAssociationEnd) != null)) {
                                Id = TLocatorHelper.GetBoldObjectId(TBoldSingleLinkSupport.GetLocatorx(OwningObject, LegacyAssociationEnd));
                            }
                        }
                        ObjectContents.SetMember(EndInOppositeClassIdx, AddToAssociationEnd(TLocatorHelper.GetBoldObjectId(OwningObject.BoldObjectLocator), Id, ((Elrevia.Eco.DataRepresentation.AssociationEnd) ObjectContents.GetMember(EndInOppositeClassIdx))));
                    }
                }
            }
        }

        /// <summary>
        /// Records a value as fetched from storage and leaves the current value alone. Only ends
        /// stored in the object are accepted.
        /// </summary>
        public override void SetFetchedValue(Elrevia.Eco.Internal.TBoldObject OwningObject, object Value) {
            Elrevia.Eco.DataRepresentation.ObjectId ID;
            Elrevia.Eco.DataRepresentation.SingleAssociationEnd SaOldValue;

            if (!AssociationEnd.EcoStructuralFeature.IsStoredInObject) {
                throw new InvalidOperationException("Cannot set value of nonembedded link in cache");
            }

            // Value must be a locator or null; any other type fails the cast.
            Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal NewLocator = (Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal) Value;
            if (NewLocator != null) {
                ID = TLocatorHelper.GetBoldObjectId(NewLocator);
            } else {
                ID = null;
            }

            CompactDataValue_fcache(ID, OwningObject);
            // The new old value carries no order number, hence -1.
            SaOldValue = new Elrevia.Eco.DataRepresentation.SingleAssociationEnd(ID, -1);
            SetOldValue(OwningObject, SaOldValue);
        }

        /// <summary>
        /// Reads the old value and returns the matching entry from ClassCachePolicy.Owner, or null
        /// when no id is stored.
        /// </summary>
        public override object GetFetchedValue(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            object result;
            object SourceContent;
            Elrevia.Eco.DataRepresentation.ObjectId OtherEndId;

            // Inner links keep no content of their own; the id comes from Id1 of the main end's
            // indirect single content.
            if (AssociationEnd.AssociationEndKind == Elrevia.Eco.UmlRt.AssociationEndKind.InnerLink) {
                SourceContent = OwningObject.GetMemberOldBoxedValue(AssociationEnd.EcoAssociationEnd.MainAssociationEnd);
                OtherEndId = ((Elrevia.Eco.DataRepresentation.IndirectSingleAssociationEnd) SourceContent).Id1;
            } else {
                SourceContent = OwningObject.GetMemberOldBoxedValue(AssociationEnd);
                if (SourceContent is Elrevia.Eco.DataRepresentation.SingleAssociationEnd) {
                    OtherEndId = ((Elrevia.Eco.DataRepresentation.SingleAssociationEnd) SourceContent).Id;
                } else {
                    // Any content that is not a SingleAssociationEnd is taken to be an
                    // IndirectSingleAssociationEnd, and its Id2 is used.
                    OtherEndId = ((Elrevia.Eco.DataRepresentation.IndirectSingleAssociationEnd) SourceContent).Id2;
                }
            }

            if (OtherEndId != null) {
                result = ClassCachePolicy.Owner[OtherEndId];
            } else {
                result = null;
            }

            return result;
        }

        public override void SetCurrentValue_cache(Elrevia.Eco.Internal.TBoldObject OwningObject, object value) {
            Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal NewLocator = (Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal) value;
            SetLocator_fcache(NewLocator, OwningObject);
        }

        public override object GetCurrentValue_cache(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            return GetLocator(OwningObject);
        }

        /// <summary>
        /// Default no-op; only controllers that store an order number override these hooks.
        /// </summary>
        public virtual void SetOrderNo_fcache(int orderNo, Elrevia.Eco.Internal.TBoldObject OwningObject) {
        }

        public virtual void SetOrderNo_cache(int orderNo, Elrevia.Eco.Internal.TBoldObject OwningObject) {
        }

        /// <summary>
        /// -1 stands for no order number throughout this code.
        /// </summary>
        public virtual int GetOrderNo_fcache(Elrevia.Eco.Internal.TBoldObject OwningObject) {
            return -1;
        }

        public TBoldAbstractObjectReferenceController(ClassCachePolicy Owner, Elrevia.Eco.UmlRt.IAssociationEnd AssociationEnd) : base(Owner, AssociationEnd) {
        }

        /// <summary>
        /// Multi ends drop the id from their list. Indirect multi ends keep List1 and List2
        /// parallel by removing at the same index. Single ends are replaced by an empty one. The
        /// end to keep is returned. Unknown content types raise EBoldInternal.
        /// </summary>
        private static Elrevia.Eco.DataRepresentation.AssociationEnd RemoveFromAssociationEnd(Elrevia.Eco.DataRepresentation.ObjectId IDToRemove, Elrevia.Eco.DataRepresentation.AssociationEnd AssociationEndContents) {
            if (AssociationEndContents is Elrevia.Eco.DataRepresentation.IndirectMultiAssociationEnd) {
                // The position found in List1 is used for both lists, which holds only while List1
                // and List2 stay the same length and in step.
                int LocalIndex = ((Elrevia.Eco.DataRepresentation.IndirectMultiAssociationEnd) AssociationEndContents).List1.IndexOf(IDToRemove);
                ((Elrevia.Eco.DataRepresentation.IndirectMultiAssociationEnd) AssociationEndContents).List1.RemoveAt(LocalIndex);
                ((Elrevia.Eco.DataRepresentation.IndirectMultiAssociationEnd) AssociationEndContents).List2.RemoveAt(LocalIndex);
            } else if (AssociationEndContents is Elrevia.Eco.DataRepresentation.MultiAssociationEnd) {
                ((Elrevia.Eco.DataRepresentation.MultiAssociationEnd) AssociationEndContents).List.Remove(IDToRemove);
            } else if (AssociationEndContents is Elrevia.Eco.DataRepresentation.IndirectSingleAssociationEnd) {
                AssociationEndContents = new Elrevia.Eco.DataRepresentation.IndirectSingleAssociationEnd(null, null);
            } else if (AssociationEndContents is Elrevia.Eco.DataRepresentation.SingleAssociationEnd) {
                AssociationEndContents = new Elrevia.Eco.DataRepresentation.SingleAssociationEnd(null, -1);
            } else {
                // The content's type name is passed as the message argument.
                object[] Args = { AssociationEndContents.GetType().Name };
                throw new EBoldInternal(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sUnknownTypeOfLink"), Args, default(ExceptionOptions));
            }
            return AssociationEndContents;
        }

        /// <summary>
        /// Indirect multi ends append to both lists together: List1 gets the object id and List2
        /// the link object id, which may be null. Single ends are replaced by one holding the ids.
        /// The end to keep is returned.
        /// </summary>
        private static Elrevia.Eco.DataRepresentation.AssociationEnd AddToAssociationEnd(Elrevia.Eco.DataRepresentation.ObjectId IDToAdd, Elrevia.Eco.DataRepresentation.ObjectId RelIdToAdd, Elrevia.Eco.DataRepresentation.AssociationEnd AssociationEndContents) {
            if (AssociationEndContents is Elrevia.Eco.DataRepresentation.IndirectMultiAssociationEnd) {
                ((Elrevia.Eco.DataRepresentation.IndirectMultiAssociationEnd) AssociationEndContents).List1.Add(IDToAdd);
                ((Elrevia.Eco.DataRepresentation.IndirectMultiAssociationEnd) AssociationEndContents).List2.Add(RelIdToAdd);
            } else if (AssociationEndContents is Elrevia.Eco.DataRepresentation.MultiAssociationEnd) {
                ((Elrevia.Eco.DataRepresentation.MultiAssociationEnd) AssociationEndContents).List.Add(IDToAdd);
            } else if (AssociationEndContents is Elrevia.Eco.DataRepresentation.IndirectSingleAssociationEnd) {
                AssociationEndContents = new Elrevia.Eco.DataRepresentation.IndirectSingleAssociationEnd(IDToAdd, RelIdToAdd);
            } else if (AssociationEndContents is Elrevia.Eco.DataRepresentation.SingleAssociationEnd) {
                // Single ends keep no order number in old values, so -1 is stored.
                AssociationEndContents = new Elrevia.Eco.DataRepresentation.SingleAssociationEnd(IDToAdd, -1);
            } else {
                object[] Args = { AssociationEndContents.GetType().Name };
                throw new EBoldInternal(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sUnknownTypeOfLink"), Args, default(ExceptionOptions));
            }
            return AssociationEndContents;
        }
    }
}
