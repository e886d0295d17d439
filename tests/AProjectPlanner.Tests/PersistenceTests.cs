using System;
using System.IO;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence;
using Xunit;

namespace AProjectPlanner.Tests
{
	// The XML file store the program keeps its objects in: a commit over a file that someone else
	// wrote after this mapper read it is refused, so no change is lost unseen. And the sharer that
	// hands spaces the mapper of a provider.
	public class PersistenceTests
	{
		// A sharer whose provider type names no provider hands out no mapper, and its provider type
		// can still be changed after that.
		[Fact]
		public void SharerThatFoundNoProviderCanBePointedAtAnother()
		{
			PersistenceMapperSharer sharer = new PersistenceMapperSharer();
			sharer.MapperProviderType = typeof(PersistenceMapperSharer);
			Assert.Throws<ArgumentException>(() => sharer.GetPersistenceMapper(null));
			sharer.MapperProviderType = typeof(Example.PlannerMapperProvider);
			Assert.Same(typeof(Example.PlannerMapperProvider), sharer.MapperProviderType);
		}

		[Fact]
		public void XmlStoreRefusesACommitOverAFileWrittenSinceItWasRead()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			try
			{
				PersistenceMapperXml first = new PersistenceMapperXml();
				first.FileName = file;
				PersistenceMapperXml second = new PersistenceMapperXml();
				second.FileName = file;
				IPersistenceMapper firstMapper = first.GetPersistenceMapper(null);
				IPersistenceMapper secondMapper = second.GetPersistenceMapper(null);

				Assert.True(CommitNewObject(firstMapper, "first").IsStorable);
				Assert.True(File.Exists(file));
				Assert.Throws<InvalidOperationException>(() => CommitNewObject(secondMapper, "second"));

				second.ReturnPersistenceMapper(secondMapper);
				secondMapper = second.GetPersistenceMapper(null);
				Assert.True(CommitNewObject(secondMapper, "second").IsStorable);
			}
			finally
			{
				File.Delete(file);
			}
		}

		private static ObjectId CommitNewObject(IPersistenceMapper mapper, string name)
		{
			ObjectId id = new InternalObjectId(name, 0);
			Datablock block = new Datablock();
			ObjectContents contents = block.GetEnsuredObjectContents(id);
			contents.ExistenceState = ExistenceState.New;
			contents.SetMember(0, name);
			IdTranslationList translations;
			int version;
			SyncVersion syncVersion;
			UpdateResult result;
			mapper.Update(block, null, out translations, out version, out syncVersion, out result);
			return translations.TranslateToNewId(id);
		}
	}
}
