/*
 * Declares the storage operations behind persistence, with results returned through out
 * parameters. Fetch fills a datablock for a list of ids. FetchIDListWithCondition returns the ids
 * that match a condition, bounded by maxResults and offset. Update writes a datablock under a
 * precondition and reports id translations, the new version, the sync version and a result.
 * Versions convert to and from clock times.
 */
using System;
using Elrevia.Eco.DataRepresentation;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Summary description for IPersstenceMapper.
	/// </summary>
	/// 
	public interface IPersistenceMapper
	{
		void Fetch(ObjectIdList idList, out Datablock datablock,
			int[] memberIdList);
		void FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList idList, int maxResults, int offset);
		void VersionForTime(DateTime clockTime, out int version);
		void TimeForVersion(int version, out DateTime clockTime);
		bool SupportsSync
		{
			get;
		}
		void Update(Datablock datablock, UpdatePrecondition precondition,
			out IdTranslationList translationList,
			out int version, out SyncVersion syncVersion,
			out UpdateResult result);
		void GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, 
			out DBChangeCollection changes,
			out SyncVersion lastSyncVersion);
		SyncVersion CurrentSyncVersion { get; }
	}
}
