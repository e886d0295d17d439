/*
 * Holds the switch and the limit for multilink consistency checking as static fields, alongside an
 * adapter class. Each class's static constructor forces its dependency types to initialize and
 * then calls its own initialization hook. The order of the calls in each constructor is the order
 * in which those static constructors are triggered.
 */
using System;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.Internal.Units
{
    #region BoldLinks Class

    public sealed class BoldLinks : System.Object
    {
        // Variable declarations
        public static bool BoldPerformMultilinkConsistencyCheck;
        /// <summary>
        /// Upper bound that goes with the check switch above; the static constructor sets it to
        /// 5000.
        /// </summary>
        public static int BoldPerformMultiLinkConsistenceCheckLimit;

        static BoldLinks()
        {
            // Both fields are assigned before any dependency constructor is triggered, so a
            // dependency that reads them back during its own initialization sees these values and
            // not the defaults.
            BoldPerformMultilinkConsistencyCheck = true;
            BoldPerformMultiLinkConsistenceCheckLimit = 5000;
            RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldPortTemp).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldEcoSpaceLists).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BORepresentationConst).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldCommonConst).TypeHandle);
            InitializeLinks();
        }

        public static void InitializeLinks()
        {
        }
    }

    #endregion

    #region AttributePropertyAdapter Class

    public sealed class AttributePropertyAdapter : System.Object
    {
        static AttributePropertyAdapter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BORepresentationConst).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(MemberPropertyAdapter).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(FrontsidePolicy).TypeHandle);
            InitializeAttributePropertyAdapter();
        }

        public static void InitializeAttributePropertyAdapter()
        {
        }
    }
    #endregion    
}
