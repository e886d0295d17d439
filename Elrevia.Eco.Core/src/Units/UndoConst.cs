/*
 * Declares ten resource-key constants for undo block messages. A static constructor forces
 * Elrevia.Delphi.Units.System's static constructor to run, then calls the empty InitializeUndo
 * hook. Reading a constant does not run that constructor, because const values are compiled into
 * callers.
 */
namespace Elrevia.Eco.Internal.Units {
    
    
    /// <summary>
    /// Holds resource keys for undo block messages. Each value is "Elrevia.Eco.Internal.UndoConst:"
    /// followed by the name, and it must match the resource entry exactly.
    /// </summary>
    public sealed class UndoConst {
        
        /// <summary>
        /// Example: the value of sNameInUse is "Elrevia.Eco.Internal.UndoConst:" followed by
        /// "sNameInUse". The keys below are built the same way.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sNameInUse = "Elrevia.Eco.Internal.UndoConst:sNameInUse";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sInvalidBlockName = "Elrevia.Eco.Internal.UndoConst:sInvalidBlockName";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sCannotMoveToTop = "Elrevia.Eco.Internal.UndoConst:sCannotMoveToTop";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sCannotMoveBlock = "Elrevia.Eco.Internal.UndoConst:sCannotMoveBlock";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sCannotRenameBlock = "Elrevia.Eco.Internal.UndoConst:sCannotRenameBlock";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sCannotMergeBlock = "Elrevia.Eco.Internal.UndoConst:sCannotMergeBlock";
        
        /// <summary>
        /// Like the other constants, this holds a lookup key, not block name text.
        /// </summary>
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sUnnamedBlockName = "Elrevia.Eco.Internal.UndoConst:sUnnamedBlockName";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sNoSuchBlock = "Elrevia.Eco.Internal.UndoConst:sNoSuchBlock";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sNoBlockWithIndex = "Elrevia.Eco.Internal.UndoConst:sNoBlockWithIndex";
        
        [Elrevia.Delphi.TResourceKeyStringAttribute()]
        public const string sNotACallableOperation = "Elrevia.Eco.Internal.UndoConst:sNotACallableOperation";
        /// <summary>
        /// Runs at most once, on first access to a non-const static member or on an explicit
        /// RunClassConstructor call.
        /// </summary>
        static UndoConst() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            InitializeUndo();
        }
        /// <summary>
        /// Empty and public. A first outside call triggers the static constructor, which calls this
        /// method too, so any added body runs twice then.
        /// </summary>
        public static void InitializeUndo() {
        }
    }
}
