/*
 * An indexed list of named undo blocks, reachable by position or by name. Blocks can be renamed,
 * removed, merged, moved to the top or moved to another index. CanMoveBlock answers whether a move
 * between two indexes is allowed.
 */
using System;

using Elrevia.Eco.ObjectRepresentation;


namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IUndoBlockList.
	/// </summary>
	public interface IUndoBlockList
	{
		IUndoBlock this[int index] {get;}
		IUndoBlock this[String name] {get;}
		int Count {get;}
		IUndoBlock TopBlock { get; }
		void RenameBlock(String oldName, String newName);
		bool RemoveBlock(String blockName);
		void MoveToTop(String blockName);
		int IndexOf(String blockName);
		bool CanMoveBlock(int curIndex, int newIndex);
		void MergeBlocks(String destinationBlockName, String sourceBlockName);
		void MoveBlock(int curIndex, int newIndex);
	}
}
