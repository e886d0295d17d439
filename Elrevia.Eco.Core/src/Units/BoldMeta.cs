/*
 * Forces a fixed list of unit classes to finish their static initialization, in the order listed,
 * before BoldMeta's own InitializeMeta runs. The first static method call into BoldMeta therefore
 * finds all of those units already set up.
 */
using System.Runtime.CompilerServices;

namespace Elrevia.Eco.Internal.Units
{
    using Elrevia.Delphi.Interop;
    using Elrevia.Delphi;
    public sealed class BoldMeta
    {
        /// <summary>
        /// This is a const, so its value is copied into each calling assembly at compile time.
        /// Reading it never runs BoldMeta's static constructor.
        /// </summary>
        public const byte HashTableLimit = 5;

        static BoldMeta()
        {
            // Elrevia.Delphi.Units.System comes first. When the later units trigger it again from
            // their own constructors, RunClassConstructor finds it has already run and does not
            // run it a second time.
            RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldTaggedValueList).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldTaggedValueSupport).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldDefaultTaggedValues).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldMoldConsts).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldUMLTaggedValues).TypeHandle);
            InitializeMeta();
        }

        public static void InitializeMeta()
        {
        }
    }


}
