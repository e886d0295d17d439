/*
 * Loads the OR mapping from the XML file named by FileName, reading it on the first access to
 * Mapping and caching the result. Initialize clears the cache so the next access reads the file
 * again. Saving and the post-create and post-evolve steps do nothing, and no system tables are
 * reported.
 */
namespace Elrevia.Eco.Persistence.ORMapping
{
	using System;
	using System.ComponentModel;
	using System.Collections.Specialized;
	using System.Drawing;
	using System.Drawing.Design;

	using Elrevia.Eco.UmlRt;
	using Elrevia.Eco.Persistence;
	using Elrevia.Eco.Persistence.Connection;
	using Elrevia.Eco.Persistence.Configuration;

	[ToolboxBitmap(typeof(Elrevia.Eco.Persistence.ORMapping.FileMappingProvider), "Elrevia.Eco.Persistence.ORMapping.FileMappingProvider.bmp")]
	[ToolboxItem(true)]
	public sealed class FileMappingProvider : Component, IORMappingProvider
	{
		string fileName;
		ORMappingDefinition fileMapping;

		[
		LocalizableCategory("sCategoryPersistence"),
		LocalizableDescription("sPropertyXmlFileName")
		]
		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		[Browsable(false)]
		public ORMappingDefinition Mapping
		{
			get
			{
				// Lazy loading
				if (fileMapping == null)
				{
					ORMappingXmlReader reader = new ORMappingXmlReader();
					// A change to FileName has no effect until Initialize clears the cached
					// mapping.
					fileMapping = reader.ReadMappingXml(FileName);
				}
				return fileMapping;
			}
		}

		public void Initialize(IEcoTypeSystem typeSystem, IDatabase db, SqlDatabaseConfig config)
		{
			fileMapping = null;
		}

		public void PostCreateDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
		{
		}

		public void SaveMappingInfo(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
		{
		}

		public void PostEvolveDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
		{
		}

		public StringCollection SystemTableNames()
		{
			// Returns an empty collection, since the mapping lives in a file rather than a table.
			return new StringCollection();
		}
	}
}
