/*
 * Keeps the indirect side of a link object in step with a single-valued link end. Both overriding
 * methods call the base method and then find the link object through the association-class end
 * controller on the same owner. When this end's locator changes, they add or remove the locator on
 * the link object's indirect controller. When the value is loaded, they fill a still-empty
 * matching slot there. Nothing further happens when the owner has no cached link object locator.
 */
namespace Elrevia.Eco.Internal
{
    using Elrevia.Eco.Internal.Units;

    public sealed class TBoldLinkObjectSingleLinkController : TBoldDirectSingleLinkController
    {
        /// <summary>
        /// Returns the locator cached by the association-class end controller on this owner; it may
        /// be null when no link object is loaded.
        /// </summary>
        private Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal GetLinkObjectLocator(TBoldObject owningObject)
        {
            return GetLinkObjectController(owningObject).GetfLocator(owningObject);
        }


        private TBoldLinkObjectSingleLinkController GetLinkObjectController(TBoldObject owningObject)
        {
            TBoldLinkObjectSingleLinkController controller;
            // Goes from the opposite end to the main association end, then to its
            // association-class end pointing away, which holds this owner's link object.
            Elrevia.Eco.UmlRt.IAssociationEnd pointingAwayEnd = AssociationEnd.OppositeEnd.EcoAssociationEnd.MainAssociationEnd.EcoAssociationEnd.AssociationClassEndPointingAway;
            controller = (TBoldLinkObjectSingleLinkController)(object)owningObject.GetControllerForMember(pointingAwayEnd);
            return controller;
        }


        private IIndirectController GetIndirectController(TBoldObject linkObject)
        {
            // Picks the controller for the main end's opposite end on the link object, which is
            // the member that mirrors this link indirectly.
            return (IIndirectController)(object)linkObject.GetControllerForMember(AssociationEnd.OppositeEnd.EcoAssociationEnd.MainAssociationEnd.OppositeEnd);
        }


        public override void SetLocator_fcache(Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal NewLocator, TBoldObject OwningObject)
        {
            TBoldObject linkObject;
            Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal linkObjectLocator = GetLinkObjectLocator(OwningObject);
            // Read before the base call replaces it, so the remove branch can still pass the
            // previous locator.
            Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal oldLocator = GetfLocator(OwningObject);
            base.SetLocator_fcache(NewLocator, OwningObject);
            if ((object)linkObjectLocator != null)
            {
                linkObject = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(linkObjectLocator);
                IIndirectController indirectController = GetIndirectController(linkObject);
                // A non-null new locator is added on the indirect side, while null means the link
                // was cleared and the old locator is removed.
                if ((object)NewLocator != null)
                {
                    indirectController.AdjustIndirectAdd(NewLocator, linkObject);
                } else
                {
                    indirectController.AdjustIndirectRemove(oldLocator, linkObject);
                }
            }
        }


        public override void SetCurrentAndFetchedValue(object value, TBoldObject OwningObject)
        {
            base.SetCurrentAndFetchedValue(value, OwningObject);
            TBoldObject linkObject;
            int index;
            TBoldIndirectSingleLinkController singleController;
            TBoldIndirectMultiLinkController multiController;
            Elrevia.Eco.Internal.CoreGate.IDefaultCacheLocatorInternal linkObjectLocator = GetLinkObjectLocator(OwningObject);
            if ((object)linkObjectLocator != null)
            {
                linkObject = TLocatorHelper.GetEnsuredBoldObjectWithoutFetching(linkObjectLocator);
                Elrevia.Eco.UmlRt.IAssociationEnd oppositeEnd = AssociationEnd.OppositeEnd.EcoAssociationEnd.MainAssociationEnd.OppositeEnd;
                if (!((Elrevia.Eco.UmlRt.IStructuralFeature)oppositeEnd).Multiplicity.IsSingle)
                {
                    multiController = (TBoldIndirectMultiLinkController)(object)GetIndirectController(linkObject);
                    // The owner's position in the link locator list is the index of its slot in
                    // the referred locator list, and -1 skips the update.
                    index = multiController.GetEnsuredLinkLocatorList(linkObject).IndexOf(OwningObject.BoldObjectLocator);
                    // Only an empty slot is filled, so an existing referred locator is never
                    // overwritten.
                    if (index >= 0 && (object)multiController.GetEnsuredReferedLocatorList(linkObject)[index] == null)
                    {
                        multiController.GetEnsuredReferedLocatorList(linkObject)[index] = GetfLocator(OwningObject);
                    }
                } else
                {
                    singleController = (TBoldIndirectSingleLinkController)(object)linkObject.GetControllerForMember(oppositeEnd);
                    // Filled only when the link object points back to this owner and its other-end
                    // locator is still null.
                    if ((object)singleController.GetfLinkObjectLocator(linkObject) == (object)OwningObject.BoldObjectLocator && (object)singleController.GetfOtherEndLocator(linkObject) == null)
                    {
                        singleController.SetfOtherEndLocator(linkObject, GetfLocator(OwningObject));
                    }
                }
            }
        }


        public TBoldLinkObjectSingleLinkController(ClassCachePolicy Owner, Elrevia.Eco.UmlRt.IAssociationEnd AssociationEnd) : base(Owner, AssociationEnd)
        {
        }
    }
}
