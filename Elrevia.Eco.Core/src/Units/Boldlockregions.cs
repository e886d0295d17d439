/*
 * Defines the region event codes and the index-slot fields for lock regions, and looks up an
 * object's list for an association end, optionally subscribing to it. The static constructor sets
 * the slot fields to -1, triggers its dependency types' initialization, and then runs the region
 * initialization hook. GetObjectList passes straight through to GetOrSubscribeObjectList, so both
 * methods subscribe whenever a subscriber is given.
 */
using System;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.Internal.Units
{

    public sealed class BoldLockRegions : System.Object
    {
	    // Constants
        public const byte breNone = 0; // TBoldRegionEvent
        /// <summary>
        /// Event codes are plain bytes, and breNone is 0, the same as the default value of an
        /// unassigned byte.
        /// </summary>
        public const byte breParentsChanged = 1; // TBoldRegionEvent
        public const byte breSubregionsChanged = 2; // TBoldRegionEvent

	    // Variables
	    internal static int ParentsChangedIndex;
        internal static int SubregionsChangedIndex;
        // Index slots of the region lookups: the id hash index and the ordered index.
        internal static int RegionIdIndex;
        internal static int OrderedRegionIndex;

        static BoldLockRegions()
        {
            // Set before the dependency constructors run, so any of those constructors that reads
            // these fields sees -1 and not 0.
            ParentsChangedIndex = -1;
            SubregionsChangedIndex = -1;
            RegionIdIndex = -1;
            OrderedRegionIndex = -1;
            RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldRegionDefinitions).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldIndexableList).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldIndex).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldHashIndexes).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BORepresentationConst).TypeHandle);
            InitializeRegions();
        }

        internal static Elrevia.Eco.ObjectRepresentation.IObjectList GetOrSubscribeObjectList(Elrevia.Eco.ObjectRepresentation.IObject obj, Elrevia.Eco.UmlRt.IAssociationEnd associationEnd, Elrevia.Eco.Subscription.ISubscriber subscriber)
        {
            Elrevia.Eco.ObjectRepresentation.IObjectList result;
            // The property is read only when IsA holds between the object's class and the end's
            // owner. For any other object the result is null and no subscription is made.
            if (obj.UmlClass.EcoClass.IsA(associationEnd.Owner))
            {
                Elrevia.Eco.ObjectRepresentation.IProperty property = obj.Properties[associationEnd];
                // The explicit cast throws InvalidCastException if the returned collection is not
                // an IObjectList.
                result = (Elrevia.Eco.ObjectRepresentation.IObjectList)property.GetAsCollection();
                if (subscriber != null)
                {
                    property.SubscribeToValue(subscriber);
                }
            }
            else
            {
                result = null;
            }
            return result;
        }

        internal static Elrevia.Eco.ObjectRepresentation.IObjectList GetObjectList(Elrevia.Eco.ObjectRepresentation.IObject obj, Elrevia.Eco.UmlRt.IAssociationEnd associationEnd, Elrevia.Eco.Subscription.ISubscriber subscriber)
        {
            return GetOrSubscribeObjectList(obj, associationEnd, subscriber);
        }

        public static void InitializeRegions()
        {
        }
    }
}
