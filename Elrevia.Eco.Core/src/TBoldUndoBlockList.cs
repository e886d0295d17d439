/*
 * Keeps the undo blocks of a TBoldUndoHandler as an ordered list, with index 0 at the bottom and
 * the last entry as the top block. Names are found by a linear scan. CanMoveBlock and
 * CanMergeBlock decide, through HasValuesIn, whether a block shares values with the blocks it
 * would pass; RemoveBlock and MergeBlocks consult them, while MoveBlock, MoveToTop and MergeAll do
 * not. Merging folds one block's contents into another and drops the merged block from the list,
 * while RemoveBlockAt, RemoveBlock, DetachAll and MergeLocatorBlocks also make removed blocks
 * destroy their unpersisted objects in the handler's cache. Reading the top block of an empty list
 * creates a first block.
 */
namespace Elrevia.Eco.Internal
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Elrevia.Delphi;
    using Elrevia.Eco.Cache;
    using Elrevia.Eco.Internal.Units;
    using Elrevia.Eco.Services;

    [TUnitName("Elrevia.Eco.Internal.BoldUndoHandler")]
    public sealed partial class TBoldUndoBlockList : IUndoBlockList
    {
        // Interface members over the get_/set_ methods of this class.
        IUndoBlock IUndoBlockList.this[int index] { get => get_Item(index); }
        IUndoBlock IUndoBlockList.this[string Name] { get => get_Item(Name); }
        IUndoBlock IUndoBlockList.TopBlock { get => get_TopBlock(); }
        /// <summary>
        /// Blocks ordered from bottom (index 0) to top (last entry); every entry added here is a
        /// TBoldUndoBlock.
        /// </summary>
        private ArrayList blocks;
        /// <summary>
        /// Supplies the cache that blocks use when destroying their unpersisted objects.
        /// </summary>
        internal TBoldUndoHandler handler;

        /// <summary>
        /// An unknown name throws through IndexOfExisting. The block is removed, with its
        /// unpersisted objects destroyed, only when it could be moved to the top, and the result
        /// tells which happened.
        /// </summary>
        public bool RemoveBlock(string BlockName)
        {
            bool ret;
            int indexToMove;
            indexToMove = this.IndexOfExisting(BlockName);
            ret = this.CanMoveToTop(indexToMove);
            if (ret)
            {
                this.RemoveBlockAt(indexToMove);
            }

            return ret;
        }

        /// <summary>
        /// Rejects a new name that is already taken, and throws if OldName is unknown; renaming a
        /// block to its own name also throws, because BlockNamed then finds that same block.
        /// </summary>
        public void RenameBlock(string OldName, string NewName)
        {
            if (this.BlockNamed(NewName) != null)
            {
                throw new ArgumentException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(UndoConst), "Elrevia.Eco.Internal.UndoConst:sCannotRenameBlock"));
            }

            TBoldUndoBlock blockToRename = this.GetRequiredNamedBlock(OldName);
            blockToRename.blockLabel = NewName;
            return;
        }

        /// <summary>
        /// A block may move only if it shares no values with any block it would pass, the target
        /// slot included. Example: CurIndex 1 and NewIndex 3 check blocks 2 and 3, while equal
        /// indices give true. Both indices must exist, or GetRequiredBlockAt throws.
        /// </summary>
        public bool CanMoveBlock(int CurIndex, int NewIndex)
        {
            bool Result;
            int i;
            TBoldUndoBlock curBlock = this.GetRequiredBlockAt(CurIndex);
            int canMove;
            TBoldUndoBlock newBlock = this.GetRequiredBlockAt(NewIndex);
            // Checks the target block first; the loops below check it again along with the blocks
            // in between.
            if (CurIndex != NewIndex && curBlock.HasValuesIn(newBlock))
            {
                canMove = 0;
            }
            else
            {
                canMove = 1;
            }

            Result = canMove != 0;
            if (Result)
            {
                if (CurIndex < NewIndex)
                {
                    for (i = CurIndex + 1; i <= NewIndex; i++)
                    {
                        Result = !curBlock.HasValuesIn(this[i]);
                        if (!Result)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    for (i = CurIndex - 1; i >= NewIndex; i--)
                    {
                        Result = !curBlock.HasValuesIn(this[i]);
                        if (!Result)
                        {
                            break;
                        }
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Unlike CanMoveBlock, both end blocks are left out of the scan. Moving up checks the
        /// moving block against the blocks strictly between; moving down checks the receiving block
        /// instead. Example: CurIndex 4 and NewIndex 1 test block 1 against blocks 3 and 2, while
        /// adjacent or equal indices give true.
        /// </summary>
        public bool CanMergeBlock(int CurIndex, int NewIndex)
        {
            bool Result = true;
            int i;
            TBoldUndoBlock movingBlock = this.GetRequiredBlockAt(CurIndex);
            TBoldUndoBlock updatingBlock = this.GetRequiredBlockAt(NewIndex);
            if (CurIndex < NewIndex)
            {
                for (i = CurIndex + 1; i <= NewIndex - 1; i++)
                {
                    Result = !movingBlock.HasValuesIn(this[i]);
                    if (!Result)
                    {
                        break;
                    }
                }
            }
            else
            {
                if (CurIndex > NewIndex)
                {
                    for (i = CurIndex - 1; i >= NewIndex + 1; i--)
                    {
                        Result = !updatingBlock.HasValuesIn(this[i]);
                        if (!Result)
                        {
                            break;
                        }
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// Does not consult CanMoveToTop; an unknown name gives -1 from IndexOf, and the ArrayList
        /// access in MoveBlock then throws ArgumentOutOfRangeException.
        /// </summary>
        public void MoveToTop(string BlockName)
        {
            this.MoveBlock(this.IndexOf(BlockName), this.blocks.Count - 1);
        }

        /// <summary>
        /// Returns the index of a block by its name.
        /// </summary>
        /// <param name="BlockName">Name of the block that is searched for</param>
        /// <returns>The index of the named block, or -1 if not found</returns>
        public int IndexOf(string BlockName)
        {
            int i;
            int Result = -1;
            // The scan does not stop at a match, so the last match wins; AddBlock and RenameBlock
            // refuse names already in use.
            for (i = 0; i <= this.blocks.Count - 1; i++)
            {
                if (Elrevia.Delphi.Units.System.CompareStrings(this.get_Item(i).Name, BlockName) == 0)
                {
                    Result = i;
                }
            }
            return Result;
        }

        /// <summary>
        /// Returns the block at index Index from the internal Arraylist.
        /// </summary>
        /// <returns>If the index does not exist, nil is returned.</returns>
        public IUndoBlock get_Item(int index)
        {
            return this[index];
        }

        /// <summary>
        /// Returns the block with the given name.
        /// </summary>
        /// <returns><c>nil</c> if the block can't be found, otherwise a reference to the block.</returns>
        public IUndoBlock get_Item(string Name)
        {
            return this.get_BlocksByName(Name);
        }

        /// <summary>
        /// Returns the last block in "Blocks"
        /// </summary>
        public IUndoBlock get_TopBlock()
        {
            return this.CurrentBlock;
        }

        public int Count
        {
            get
            {
                return this.blocks.Count;
            }
        }

        /// <summary>
        /// Moves a block from one index to another
        /// </summary>
        /// <param name="curIndex">Index of block to move</param>
        /// <param name="newIndex">Index to move the block to</param>
        public void MoveBlock(int curIndex, int newIndex)
        {
            // Removal happens before insertion, so newIndex counts positions in the shortened
            // list. Example: in [A,B,C], moving 0 to 2 gives [B,C,A], which is why MoveToTop
            // passes Count-1.
            object ObjToMove;
            ObjToMove = this.blocks[curIndex];
            this.blocks.RemoveAt(curIndex);
            this.blocks.Insert(newIndex, ObjToMove);
        }

        /// <summary>
        /// Merges the contents of the source block into the destination block and removes the source block.
        /// </summary>
        /// <param name="DestinationBlockName">Name of the block that receives the contents</param>
        /// <param name="SourceBlockName">Name of the block that is merged and removed</param>
        public void MergeBlocks(string DestinationBlockName, string SourceBlockName)
        {
            TBoldUndoBlock DestinationBlock = this.GetRequiredNamedBlock(DestinationBlockName);
            TBoldUndoBlock SourceBlock = this.GetRequiredNamedBlock(SourceBlockName);
            // The source index is passed as the moving block and the destination index as the
            // receiving one.
            if (!this.CanMergeBlock(this.IndexOf(SourceBlockName), this.IndexOf(DestinationBlockName)))
            {
                throw new InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(UndoConst), "Elrevia.Eco.Internal.UndoConst:sCannotMergeBlock"));
            }

            // The flag is true when the destination lies above the source.
            DestinationBlock.Merge(SourceBlock, this.IndexOf(DestinationBlockName) > this.IndexOf(SourceBlockName));
            // Removes the source without calling DestroyUnpersistedObjects, unlike RemoveBlockAt.
            this.RemoveNamedBlock(SourceBlockName);
            return;
        }

        /// <summary>
        /// Out-of-range indexes, negatives included, give null rather than throwing.
        /// </summary>
        private TBoldUndoBlock BlockAt(int Index)
        {
            TBoldUndoBlock Result;
            if (Index >= 0 && Index < this.blocks.Count)
            {
                Result = (TBoldUndoBlock)this.blocks[Index];
            }
            else
            {
                Result = null;
            }

            return Result;
        }

        private TBoldUndoBlock BlockNamed(string BlockName)
        {
            int Index;
            TBoldUndoBlock Result;
            Index = this.IndexOf(BlockName);
            if (Index != -1)
            {
                Result = (TBoldUndoBlock)this.blocks[Index];
            }
            else
            {
                Result = null;
            }

            return Result;
        }

        /// <summary>
        /// On an empty list this adds a first block, named from UndoConst and with no value space,
        /// so CurrentBlock and get_TopBlock return a block even when none existed.
        /// </summary>
        private TBoldUndoBlock EnsureTopBlock()
        {
            TBoldUndoBlock Result = null;
            if (this.Count == 0)
            {
                Result = this.AddBlock(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(UndoConst), "Elrevia.Eco.Internal.UndoConst:sUnnamedBlockName"), null);
            }
            else
            {
                if (this.Count > 0)
                {
                    Result = (TBoldUndoBlock)this.blocks[this.Count - 1];
                }
            }

            return Result;
        }

        private TBoldUndoBlock RequireNamedBlock(string Name)
        {
            TBoldUndoBlock Result = null;
            Result = this.get_BlocksByName(Name);
            if (Result == null)
            {
                throw new ArgumentException(BoldUtils.Format(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(UndoConst), "Elrevia.Eco.Internal.UndoConst:sNoSuchBlock"), new object[] { Name }));
            }

            return Result;
        }

        /// <summary>
        /// Relies on the indexer returning null for a bad index and turns that into an
        /// ArgumentException.
        /// </summary>
        private TBoldUndoBlock RequireBlockAt(int Index)
        {
            TBoldUndoBlock Result = null;
            Result = this[Index];
            if (Result == null)
            {
                throw new ArgumentException(BoldUtils.Format(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(UndoConst), "Elrevia.Eco.Internal.UndoConst:sNoBlockWithIndex"), new object[] { Index }));
            }

            return Result;
        }

        /// <summary>
        /// Swaps in an empty list before cleanup, so the list is already empty while each old block
        /// destroys its unpersisted objects in the handler's cache.
        /// </summary>
        internal void DetachAll()
        {
            TBoldUndoBlock block;
            ArrayList oldBlocks = this.blocks;
            this.blocks = new ArrayList();
            foreach (object NativeObject in oldBlocks)
            {
                block = NativeObject as TBoldUndoBlock;
                block.DestroyUnpersistedObjects(this.handler.cache);
            }

            return;
        }

        /// <summary>
        /// A new block always goes on top, and a name already in use throws ArgumentException.
        /// </summary>
        internal TBoldUndoBlock AddBlock(string name, TBoldFreeStandingValueSpace UndoValueSpace = null)
        {
            TBoldUndoBlock Result;
            if (this.BlockNamed(name) != null)
            {
                throw new ArgumentException(BoldUtils.Format(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(UndoConst), "Elrevia.Eco.Internal.UndoConst:sNameInUse"), new object[] { this.GetType().Name, "AddBlock", name }));
            }

            Result = new TBoldUndoBlock(name, this, UndoValueSpace, default(UndoBlockKind));
            this.blocks.Add(Result);
            return Result;
        }

        internal TBoldUndoBlock GetRequiredNamedBlock(string BlockName)
        {
            return this.RequireNamedBlock(BlockName);
        }

        internal TBoldUndoBlock GetRequiredBlockAt(int Index)
        {
            return this.RequireBlockAt(Index);
        }

        /// <summary>
        /// Works like IndexOf but throws ArgumentException instead of returning -1.
        /// </summary>
        internal int IndexOfExisting(string BlockName)
        {
            int Result = this.IndexOf(BlockName);
            if (Result == -1)
            {
                throw new ArgumentException(BoldUtils.Format(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(UndoConst), "Elrevia.Eco.Internal.UndoConst:sNoSuchBlock"), new object[] { BlockName }));
            }

            return Result;
        }

        [IndexerName("BlocksbyIndex")]
        [Browsable(false)]
        public TBoldUndoBlock this[int Index]
        {
            get
            {
                return this.BlockAt(Index);
            }
        }

        public TBoldUndoBlock get_BlocksByName(string BlockName)
        {
            return this.BlockNamed(BlockName);
        }

        public bool CanMoveToTop(int CurIndex)
        {
            return this.CanMoveBlock(CurIndex, this.blocks.Count - 1);
        }

        /// <summary>
        /// Fills DependentBlocks with each block below the named one that holds a value for a
        /// locator and member where the named block holds a non-null value. The list is cleared
        /// first and gets no duplicates. An unknown name throws before the null check on
        /// DependentBlocks.
        /// </summary>
        public void GetDependentBlocks(string BlockName, ArrayList DependentBlocks)
        {
            int i, j;
            TBoldFreeStandingObjectContents oldContents;
            int locatorIndex;
            TBoldUndoBlock Block = this.RequireNamedBlock(BlockName);
            if (Block != null)
            {
                if (DependentBlocks == null)
                {
                    throw new ArgumentNullException("DependentBlocks");
                }

                TBoldFreeStandingValue FreeStandingObjectIdAndOrder;
                Locator[] Locators = Block.FSValueSpace.AllLocators();
                DependentBlocks.Clear();
                // A null locator array gives zero iterations.
                for (locatorIndex = 0; locatorIndex <= ((Locators == null) ? 0 : Locators.Length) - 1; locatorIndex++)
                {
                    oldContents = Block.FSValueSpace.GetFSObjectContentsByObjectId(Locators[locatorIndex]);
                    for (j = 0; j <= oldContents.MemberCount - 1; j++)
                    {
                        // Scans only lower indices, from just below the named block down to 0.
                        for (i = this.IndexOfExisting(Block.BlockName) - 1; i >= 0; i--)
                        {
                            TBoldUndoBlock OtherBlock = this[i];
                            if (oldContents[j] != null && OtherBlock.ValueExists(Locators[locatorIndex], j, out FreeStandingObjectIdAndOrder) && DependentBlocks.IndexOf(OtherBlock) == -1)
                            {
                                DependentBlocks.Add(OtherBlock);
                            }
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Folds every block into the one below it, from the top down, until only block 0 holds all
        /// contents. Each merge passes false because the receiving block lies below the merged one.
        /// An empty list or a single block is left unchanged.
        /// </summary>
        public void MergeAll()
        {
            int i;
            for (i = this.Count - 1; i > 0; i--)
            {
                TBoldUndoBlock OtherBlock = this[i];
                this[i - 1].Merge(OtherBlock, false);
                this.RemoveNamedBlock(OtherBlock.BlockName);
            }

            return;
        }

        /// <summary>
        /// Drops the block from the list only; its unpersisted objects are not destroyed here.
        /// </summary>
        internal void RemoveNamedBlock(string BlockName)
        {
            this.blocks.RemoveAt(this.IndexOfExisting(BlockName));
        }

        internal void RemoveBlockAt(int Index)
        {
            // Takes the block out of the list before asking it to destroy its unpersisted objects
            // in the handler's cache.
            TBoldUndoBlock Block = (TBoldUndoBlock)this.blocks[Index];
            this.blocks.RemoveAt(Index);
            Block.DestroyUnpersistedObjects(this.handler.cache);
        }

        /// <summary>
        /// Stops at the first block that has contents for the locator.
        /// </summary>
        internal bool AnyBlockReferences(Locator LocatorToTest)
        {
            int i;
            for (i = 0; i <= this.Count - 1; i++)
            {
                if (this[i].HasContentsFor(LocatorToTest))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Working from the top down, each block with contents for any given locator is sunk to
        /// index 0 and then removed with its unpersisted objects destroyed. On the way down it
        /// swaps past blocks it shares no values with and merges into blocks it does share values
        /// with, where CanMergeBlock passes because the two blocks are adjacent.
        /// </summary>
        internal void MergeLocatorBlocks(params Locator[] LocatorsToTest)
        {
            int i;
            int j;
            for (i = this.Count - 1; i >= 0; i--)
            {
                if (this[i].HasContentsForAny(LocatorsToTest))
                {
                    // After a merge the combined block sits at j-1, which the next step reaches as
                    // this[j]; i is lowered to account for the removed entry.
                    for (j = i; j >= 1; j--)
                    {
                        if (this[j].HasValuesIn(this[j - 1]))
                        {
                            this.MergeBlocks(this[j - 1].BlockName, this[j].BlockName);
                            i--;
                        }
                        else
                        {
                            this.MoveBlock(j, j - 1);
                        }
                    }

                    // Block 0 is now the sunk or merged block.
                    this.RemoveBlockAt(0);
                }
            }

            return;
        }

        /// <summary>
        /// Starts with no blocks; the first one comes from AddBlock or is created on demand by
        /// EnsureTopBlock.
        /// </summary>
        public TBoldUndoBlockList(TBoldUndoHandler handler)
        {
            this.handler = handler;
            this.blocks = new ArrayList();
        }

        [Browsable(false)]
        public TBoldUndoBlock CurrentBlock
        {
            get
            {
                return this.EnsureTopBlock();
            }
        }

        public void Free()
        {
            TObjectHelper.Free(this);
        }

        /// <summary>
        /// Class-reference type used as Self by the static helpers below, each of which forwards to
        /// TObjectHelper.
        /// </summary>
        public class TBoldUndoBlockListMeta : ClassReference {}

        [return: TAliasType(typeof(ClassReference))]
        public ClassReference ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(4u)]
        public static string ClassName(TBoldUndoBlockListMeta Self)
        {
            return TObjectHelper.ClassName((ClassReference)Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(TBoldUndoBlockListMeta Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(ClassReference))]
        public static ClassReference ClassParent(TBoldUndoBlockListMeta Self)
        {
            return TObjectHelper.ClassParent((ClassReference)Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(TBoldUndoBlockListMeta Self)
        {
            return TObjectHelper.ClassInfo((ClassReference)Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(TBoldUndoBlockListMeta Self, ClassReference AClass)
        {
            return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
        }

        [TMethod(4u)]
        public static MemberInfo MethodAddress(TBoldUndoBlockListMeta Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress((ClassReference)Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(TBoldUndoBlockListMeta Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName((ClassReference)Self, ACode);
        }

        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Forces the BoldUndoHandler type initializer to run before this type is used.
        /// </summary>
        static TBoldUndoBlockList()
        {
            RuntimeHelpers.RunClassConstructor(typeof(BoldUndoHandler).TypeHandle);
            return;
        }
    }
}
