/*
 * Holds the bit-layout constants for system, member and element flags. Its static constructor
 * makes a fixed list of related types finish their own static setup, in the order listed, before
 * Initialize runs. The nested SystemState groups the per-system fields: transaction state, default
 * and regional cache controllers and class policies, the handler objects, a parent system and
 * transient locators.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Services;

namespace Elrevia.Eco.Internal.Units
{
    public sealed class BoldSystem
    {
        /// <summary>
        /// This is a two-bit field at bits 24–25. 50331648 is 3 shifted left by 24, so masking with
        /// it and then shifting right by BoldPSShift yields a value from 0 to 3.
        /// </summary>
        public const byte BoldPSShift = 24;
        public const uint BoldPersistenceStateMask = 50331648;
        /// <summary>
        /// This follows the same pattern two bits higher. 201326592 is 3 shifted left by 26, which
        /// covers bits 26–27, directly above the persistence field and with no overlap.
        /// </summary>
        public const byte BoldESShift = 26;
        public const uint BoldExistenceStateMask = 201326592;
        /// <summary>
        /// The low two bits (mask 3) hold a member persistence state, so the single-bit member
        /// flags start at 4 and 8 to stay clear of it.
        /// </summary>
        public const byte BoldMemberPersistenceStateMask = 3;
        public const byte bmfTouched = 4;
        public const byte bmfMayBeOutOfOrder = 8;
        /// <summary>
        /// The element flags take one bit each, from 4 up to 256. befStoresTimeStamp is a ushort
        /// because 256 does not fit in a byte.
        /// </summary>
        public const byte befPersistent = 4;
        public const byte befTouched = 8;
        public const byte befInDirtyList = 16;
        public const byte befMemberModified = 32;
        public const byte befMemberModifiedKnown = 64;
        public const byte befObjectReadOnly = 128;
        public const ushort befStoresTimeStamp = 256;

        static BoldSystem()
        {
            // RunClassConstructor runs a type's static constructor at most once, so types that are
            // already initialised are skipped. The list order decides which static state exists
            // first.
            RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(FrontsidePolicy).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldBase).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldPortTemp).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldLinks).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(RTModelConst).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldOptimisticLockingSupport).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldSystemOldValuehandler).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldUndoHandler).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldCommonConst).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(DefaultCacheAndFrontsideLocator).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BORepresentationConst).TypeHandle);
            Initialize();
        }

        /// <summary>
        /// Because the class declares a static constructor, calling this method from outside first
        /// triggers that constructor.
        /// </summary>
        public static void Initialize()
        {
        }

        private sealed class SystemState
        {
            private TBoldTransactionState FBoldTransactionState;
            private TBoldOptimisticLockingFailedEvent FOnBoldOptimisticLockingFailed;
            private Locator[] FCoreLocators;
            private TBoldTimeStampHolder FBoldTimeStampHolder;
            private MemberCacheController FDefaultCacheController;
            private MemberCacheController[] FRegionalCacheControllers;
            private ClassCachePolicy FDefaultClassPolicy;
            private ClassCachePolicy[] FRegionalClassCachePolicies;
            private TBoldSystemExtension FBoldSystemExtension;
            private TBoldExternalIdServiceImpl FExternalIdServiceHandler;
            private TBoldAbstractOptimisticLockHandler FBoldOptimisticLockHandler;
            private TBoldAbstractUndoHandler FBoldUndoHandler;
            private TBoldAbstractOldValueHandler FBoldSystemOldValueHandler;
            private TBoldAbstractSystemPersistenceHandler FBoldSystemPersistenceHandler;
            private TBoldAbstractRegionFactory FBoldAbstractRegionFactory;
            private TBoldDirtyListHandler FDirtyListHanlder;
            private Elrevia.Eco.Services.IChange[] FCurrentTransactionChanges;
            private TBoldSystem FParentSystem;
            private TBoldSystemLocatorList FTransientLocatorList;
            private IdChangedEventargs idChangedEventArgs;
            private TLocatorHelper FHelper;
            private TBoldObject FObjectReference;
            private TBoldMember FMemberReference;
            private TBoldSingleLinkSupport FSingleLinkSupportReference;
        }
    }
}
