/*
 * Performs static initialization only: it forces the System and FrontsidePolicy static
 * constructors to run, then calls the empty InitializeLocators hook. The class has no other
 * members.
 */
namespace Elrevia.Eco.Internal.Units {
    
    
    public sealed class DefaultCacheAndFrontsideLocator {
        
        static DefaultCacheAndFrontsideLocator() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(FrontsidePolicy).TypeHandle);
            InitializeLocators();
        }
        public static void InitializeLocators() {
        }
    }
}
