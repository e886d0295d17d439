/*
 * Groups changes into named undo blocks that can be undone or redone, either the latest one or one
 * chosen by name, with the blocks visible through UndoList and RedoList. GetUniqueBlockName
 * derives a block name from a suggested one. Transactions are started, committed and rolled back
 * separately.
 */
using Elrevia.Eco.ObjectRepresentation;
namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IUndoService.
	/// </summary>
	public interface IUndoService
	{
		string GetUniqueBlockName(string suggestedName);
		bool CanUndoBlock(string blockName);
		bool CanRedoBlock(string blockName);
		void UndoLatest();
		void RedoLatest();
		void UndoBlock(string blockName);
		void RedoBlock(string blockName);
		void StartUndoBlock(string blockName);
		void StartUndoBlock();
		void ClearAllUndoBlocks();
		IUndoBlockList UndoList { get; }
		IUndoBlockList RedoList { get; }

		void StartTransaction();
		void CommitTransaction();
		void RollbackTransaction();
	}
}
