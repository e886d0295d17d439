/*
 * Makes System, BoldDefs, BoldSystem, BoldPMDefs and BORepresentationConst finish their static
 * setup, in that order, before the empty Initialize runs. The nested TimeMappingCacheHolder keeps
 * one time-mapping cache.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Internal;

namespace Elrevia.Eco.Internal.Units
{
    public sealed class BoldSystemPersistenceHandler
    {
        static BoldSystemPersistenceHandler()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldPMDefs).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BORepresentationConst).TypeHandle);
            Initialize();
        }

        public static void Initialize()
        {
        }

        private sealed class TimeMappingCacheHolder
        {
            private TBoldTimeMappingCache FBoldTimeMappingCache;
        }
    }
}
