/*
 * Makes the listed types, BoldSystem among them, complete their static setup before Initialize
 * runs. The nested UndoState groups the undo state, the current block, the completed-block
 * history, a redo target handler, core locators and a cache wrapper.
 */
using System.Runtime.CompilerServices;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Internal;

namespace Elrevia.Eco.Internal.Units
{
    public sealed class BoldUndoHandler
    {
        static BoldUndoHandler()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            // BoldSystem's static constructor also runs this class's. If one is already in
            // progress on the thread, the runtime returns without rerunning it.
            RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldFreeStandingValues).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldDefs).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldUtils).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(UndoConst).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(BoldCommonConst).TypeHandle);
            Initialize();
        }

        public static void Initialize()
        {
        }

        private sealed class UndoState
        {
            private TBoldUndoState FUndoState;
            private TBoldUndoBlock FCurrentBlock;
            private TBoldUndoBlockList FHistoryOfCompletedBlocks;
            private TBoldUndoHandler FUndoRedoTarget;
            private Elrevia.Eco.Cache.Locator[] FCoreLocators;
            private UndoCacheWrapper FCurrentWrapper;
        }
    }
}
