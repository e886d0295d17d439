/*
 * Frees a chain of hash-index entries linked through Next, optionally freeing each entry's Item as
 * well.
 */
namespace Elrevia.Eco.Internal.Units
{
	using global::System;
	using global::Elrevia.Delphi;
	using global::Elrevia.Delphi.Units;
	
	public sealed class BoldIndex
	{
		public const uint MaxListSize = 134217727u;

		
		public static void ReturnItemEntry(TBoldHashIndexItemEntry Entry, bool DestroyObjects = false)
		{
			if (Entry != null)
			{
				if (Entry.Next != null)
				{
					// Recursing first frees entries from the tail back to the head, using one
					// stack frame per entry in the chain.
					ReturnItemEntry(Entry.Next, DestroyObjects);
				}
				if (DestroyObjects)
				{
					TObjectHelper.Free(Entry.Item);
				}
				object tempAux = Entry;
				BoldUtils.FreeAndNil(ref tempAux);
				Entry = tempAux as TBoldHashIndexItemEntry;
			}
		}
	}
}
