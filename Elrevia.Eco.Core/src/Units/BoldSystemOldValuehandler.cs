/*
 * Performs static initialization only: it forces the static constructors of System, BoldDefs,
 * BoldSystem and BoldUtils to run, in that order, then calls the empty InitializeOldValues hook.
 */
namespace Elrevia.Eco.Internal.Units {
    
    
    public sealed class BoldSystemOldValuehandler {
        
        static BoldSystemOldValuehandler() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldUtils).TypeHandle);
            InitializeOldValues();
        }
        /// <summary>
        /// Empty and public. A first outside call runs the static constructor, which calls this
        /// too, then runs it again.
        /// </summary>
        public static void InitializeOldValues() {
        }
    }
}
