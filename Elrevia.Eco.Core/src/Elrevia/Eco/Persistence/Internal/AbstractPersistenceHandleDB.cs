/*
 * Turns a model's type system into SQL persistence objects: it creates the schema on an open
 * database, renders the same schema as a script, builds an evolutor that compares old and new
 * mappings, and produces the runtime persistence controller. Each entry point calls Initialize on
 * a mapping provider before reading its Mapping, because the mapper, evolutor and controller are
 * all built from that Mapping. The class-reference members forward to TObjectHelper.
 */
namespace Elrevia.Eco.Persistence.Internal
{
	using global::System;
	using global::System.IO;
	using global::System.Runtime.InteropServices;
	using global::System.Collections.Specialized;
	using global::Elrevia.Delphi.Exceptions;
	using global::Elrevia.Delphi;
	using global::Elrevia.Eco.Services;
	using global::Elrevia.Eco.Internal;
	using global::Elrevia.Eco.Internal.DefaultImpl;
	using global::Elrevia.Eco.Logging;
	using global::Elrevia.Eco.Internal.Units;
	
	[global::Elrevia.Delphi.TUnitNameAttribute("Elrevia.Eco.Persistence.Internal.AbstractPersistenceHandleDB")]
	public partial class AbstractPersistenceHandleDB : IPersistenceHandleDbImpl
	{
		/// <summary>
		/// Checks the config and the connection before touching any provider, so a rejected call
		/// changes nothing. The old provider is initialized without a type system or database,
		/// because here it only supplies system table names and stores the new mapping through
		/// SaveMappingInfo.
		/// </summary>
		public void CreateDataBaseSchema(ITypeSystemService TypeSystemService, global::Elrevia.Eco.Persistence.Connection.IDatabase Database, global::Elrevia.Eco.Persistence.Configuration.SqlDatabaseConfig SQLConfig, global::Elrevia.Eco.Persistence.ORMapping.IORMappingProvider NewMappingProvider, global::Elrevia.Eco.Persistence.ORMapping.IORMappingProvider OldMappingProvider, IConfigureCleanPS configureCleanPS)
		{
			TBoldSystemPersistenceMapper Mapper = default(TBoldSystemPersistenceMapper);
			Exception E = default(Exception);
			if (!SQLConfig.ConfigValid)
				throw new EcoException(global::Elrevia.Delphi.Units.System.LoadResString(typeof(PersistenceConst), "Elrevia.Eco.Internal.PersistenceConst:sSQLConfigEmpty"), new object[] {GetType().Name, global::Elrevia.Delphi.Units.System.LoadResString(typeof(PersistenceConst), "Elrevia.Eco.Internal.PersistenceConst:sCreateSchema")}, ExceptionOptions.Default);
			if (!Database.Connected)
				throw new ArgumentException(global::Elrevia.Delphi.Units.System.LoadResString(typeof(PersistenceConst), "Elrevia.Eco.Internal.PersistenceConst:sConnectionNotOpen"));
			NewMappingProvider.Initialize(TypeSystemService.TypeSystem, null, SQLConfig);
			OldMappingProvider.Initialize(null, null, SQLConfig);
			// The mapper that creates storage is built from the new provider's Mapping, not the
			// old one's.
			Mapper = new TBoldSystemPersistenceMapper(TypeSystemService, NewMappingProvider.Mapping, SQLConfig);
			try
			{
				BoldPSDescriptionsSQL.SqlMetaLog(global::Elrevia.Delphi.Units.System.LoadResString(typeof(PersistenceConst), "Elrevia.Eco.Internal.PersistenceConst:sGenerateDatabaseSchema"));
				
				// Both providers' system tables are registered on configureCleanPS before it is
				// passed to CreatePersistentStorage.
				configureCleanPS.InstallExternalSystemTables(NewMappingProvider.SystemTableNames());
				configureCleanPS.InstallExternalSystemTables(OldMappingProvider.SystemTableNames());
				
				Mapper.CreatePersistentStorage(Database, configureCleanPS);
				// PostCreateDb and SaveMappingInfo run only after storage creation returns; an
				// exception in any step skips the steps after it.
				NewMappingProvider.PostCreateDb(Database, SQLConfig, NewMappingProvider.Mapping);
				OldMappingProvider.SaveMappingInfo(Database, SQLConfig, NewMappingProvider.Mapping);
			}
			catch (Exception tempAux)
			{
				// Logs the aborted generation with the exception's message, then rethrows with a
				// bare throw so the caller gets the original exception and stack trace; nothing
				// already created is removed here.
				E = tempAux;
				BoldPSDescriptionsSQL.SqlMetaLog(BoldUtils.Format(global::Elrevia.Delphi.Units.System.LoadResString(typeof(PersistenceConst), "Elrevia.Eco.Internal.PersistenceConst:sSchemaGenerationAborted"), new object[] {E.Message}));
				throw ;
			}
		}

		/// <summary>
		/// Needs no connection: only the new provider is initialized, with a null database, and the
		/// mapper writes its script into a fresh StringCollection that becomes the result.
		/// </summary>
		public StringCollection CreateSchemaScript(ITypeSystemService typeSystemService, global::Elrevia.Eco.Persistence.Configuration.SqlDatabaseConfig SQLConfig, global::Elrevia.Eco.Persistence.ORMapping.IORMappingProvider NewMappingProvider, global::Elrevia.Eco.Persistence.ORMapping.IORMappingProvider OldMappingProvider)
		{
			StringCollection Result = default(StringCollection);
			TBoldSystemPersistenceMapper Mapper = default(TBoldSystemPersistenceMapper);
			if (!SQLConfig.ConfigValid)
				throw new EcoException(global::Elrevia.Delphi.Units.System.LoadResString(typeof(PersistenceConst), "Elrevia.Eco.Internal.PersistenceConst:sSQLConfigEmpty"), new object[] {GetType().Name, global::Elrevia.Delphi.Units.System.LoadResString(typeof(PersistenceConst), "Elrevia.Eco.Internal.PersistenceConst:sCreateSchema")}, ExceptionOptions.Default);
			NewMappingProvider.Initialize(typeSystemService.TypeSystem, null, SQLConfig);
			Mapper = new TBoldSystemPersistenceMapper(typeSystemService, NewMappingProvider.Mapping, SQLConfig);
			Result = new StringCollection();
			Mapper.GenerateDatabaseScript(Result);
			return Result;
		}

		/// <summary>
		/// Builds PSMapper from a first, database-less Initialize of the new provider, gathers
		/// former names from the model, then initializes both providers against the database and
		/// throws if either yields a null Mapping. PSMapper keeps the Mapping from that first
		/// Initialize.
		/// </summary>
		public IDBEvolutor GetEvolutor(ITypeSystemService TypeSystemService, global::Elrevia.Eco.Persistence.Connection.IDatabase Database, global::Elrevia.Eco.Persistence.Configuration.SqlDatabaseConfig SQLConfig, global::Elrevia.Eco.Persistence.ORMapping.IORMappingProvider NewMappingProvider, global::Elrevia.Eco.Persistence.ORMapping.IORMappingProvider OldMappingProvider)
		{
			IDBEvolutor Result = default(IDBEvolutor);
			int i = 0;
			int i2 = 0;
			int i3 = 0;
			int i4 = 0;
			StringCollection FormerNames = default(StringCollection);
			global::Elrevia.Eco.Persistence.ORMapping.FormerNamesHandler _FormerNamesHandler = default(global::Elrevia.Eco.Persistence.ORMapping.FormerNamesHandler);
			Elrevia.Eco.UmlRt.IClass _Class = default(Elrevia.Eco.UmlRt.IClass);
			string S = default(string);
			Elrevia.Eco.UmlRt.IStructuralFeature MemberSpace = default(Elrevia.Eco.UmlRt.IStructuralFeature);
			TBoldSystemPersistenceMapper PSMapper = default(TBoldSystemPersistenceMapper);
			if (!SQLConfig.ConfigValid)
				throw new EcoException(global::Elrevia.Delphi.Units.System.LoadResString(typeof(PersistenceConst), "Elrevia.Eco.Internal.PersistenceConst:sSQLConfigEmpty"), new object[] {GetType().Name, global::Elrevia.Delphi.Units.System.LoadResString(typeof(PersistenceConst), "Elrevia.Eco.Internal.PersistenceConst:sCreateSchema")}, ExceptionOptions.Default);
			
			NewMappingProvider.Initialize(TypeSystemService.TypeSystem, null, SQLConfig);
			PSMapper = new TBoldSystemPersistenceMapper(TypeSystemService, NewMappingProvider.Mapping, SQLConfig);
			
			_FormerNamesHandler = new global::Elrevia.Eco.Persistence.ORMapping.FormerNamesHandler();
			// Former names come from the Eco.FormerNames tag of each class and of each of its
			// structural features, split by StringCollectionSetCommaText; if class Person's tag
			// splits into Human and Individual, AddFormerClassName is called with (Person, Human)
			// and (Person, Individual). Member names are recorded together with their owning class
			// name.
			for (i = 0; i < TypeSystemService.TypeSystem.AllClasses.Count; i++)
			{
				_Class = ((Elrevia.Eco.UmlRt.IClass)(TypeSystemService.TypeSystem.AllClasses[i]));
				S = GetTaggedValue(_Class, "FormerNames");
				FormerNames = new StringCollection();
				BoldUtils.StringCollectionSetCommaText(FormerNames, S);
				for (i2 = 0; i2 < FormerNames.Count; i2++)
					_FormerNamesHandler.AddFormerClassName(_Class.Name, FormerNames[i2]);
				for (i3 = 0; i3 < _Class.EcoClass.AllStructuralFeatures.Count; i3++)
				{
					MemberSpace = _Class.EcoClass.AllStructuralFeatures[i3];
					S = GetTaggedValue(MemberSpace, "FormerNames");
					FormerNames = new StringCollection();
					BoldUtils.StringCollectionSetCommaText(FormerNames, S);
					for (i4 = 0; i4 < FormerNames.Count; i4++)
						_FormerNamesHandler.AddFormerMemberName(_Class.Name, MemberSpace.Name, FormerNames[i4]);
				}
			}
			
			// The old provider is checked first, so when both mappings are null the caller sees
			// the no-old-mapping error.
			OldMappingProvider.Initialize(TypeSystemService.TypeSystem, Database, SQLConfig);
			if (OldMappingProvider.Mapping == null)
				throw new InvalidOperationException(global::Elrevia.Delphi.Units.System.LoadResString(typeof(PersistenceConst), "Elrevia.Eco.Internal.PersistenceConst:sCannotEvolve_NoOldMapping"));
			NewMappingProvider.Initialize(TypeSystemService.TypeSystem, Database, SQLConfig);
			if (NewMappingProvider.Mapping == null)
				throw new InvalidOperationException(global::Elrevia.Delphi.Units.System.LoadResString(typeof(PersistenceConst), "Elrevia.Eco.Internal.PersistenceConst:sCannotEvolve_NeNewMapping"));
			Result = new TBoldDataBaseEvolutor(Database, SQLConfig, PSMapper, OldMappingProvider, NewMappingProvider, _FormerNamesHandler);
			return Result;
		}

		/// <summary>
		/// Unlike the other entry points it checks neither ConfigValid nor Connected; the provider
		/// is initialized with the database, and the controller itself is returned.
		/// </summary>
		public IPersistenceMapperWithIDatabase GetPersistenceMapper(ITypeSystemService TypeSystemService, global::Elrevia.Eco.Persistence.Connection.IDatabase Database, global::Elrevia.Eco.Persistence.Configuration.SqlDatabaseConfig SQLConfig, global::Elrevia.Eco.Persistence.ORMapping.IORMappingProvider MappingProvider, TimeSpan VersionGranularity, GetDateTimeDelegate GetDateTime)
		{
			IPersistenceMapperWithIDatabase Result = default(IPersistenceMapperWithIDatabase);
			TBoldPersistenceControllerDefault Controller = default(TBoldPersistenceControllerDefault);
			MappingProvider.Initialize(TypeSystemService.TypeSystem, Database, SQLConfig);
			Controller = new TBoldPersistenceControllerDefault(TypeSystemService, MappingProvider.Mapping, SQLConfig);
			// Both are set before returning, so callers receive a mapper already wired to their
			// clock source and granularity.
			Controller.PersistenceMapper.set_OnGetCurrentTime(GetDateTime);
			Controller.PersistenceMapper.ClockLogGranularity = VersionGranularity;
			Result = Controller;
			return Result;
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		/// <summary>
		/// Nested ClassReference type, used as the Self parameter of the static class methods
		/// below.
		/// </summary>
		public class PersistenceHandleDbFactory : ClassReference {}

		[return: global::Elrevia.Delphi.TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		/// <summary>
		/// Each static class method casts Self to ClassReference and forwards to the matching
		/// TObjectHelper call.
		/// </summary>
		[TMethodAttribute(4u)]
		public static string ClassName(PersistenceHandleDbFactory Self)
		{
			return TObjectHelper.ClassName((ClassReference)Self);
		}

		[TMethodAttribute(4u)]
		public static bool ClassNameIs(PersistenceHandleDbFactory Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
		}

		[TMethodAttribute(4u)]
		[return: global::Elrevia.Delphi.TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(PersistenceHandleDbFactory Self)
		{
			return TObjectHelper.ClassParent((ClassReference)Self);
		}

		[TMethodAttribute(4u)]
		public static global::System.Type ClassInfo(PersistenceHandleDbFactory Self)
		{
			return TObjectHelper.ClassInfo((ClassReference)Self);
		}

		[TMethodAttribute(4u)]
		public static bool InheritsFrom(PersistenceHandleDbFactory Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
		}

		[TMethodAttribute(4u)]
		public static global::System.Reflection.MemberInfo MethodAddress(PersistenceHandleDbFactory Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference)Self, AName);
		}

		[TMethodAttribute(4u)]
		public static string MethodName(PersistenceHandleDbFactory Self, global::System.Reflection.MemberInfo ACode)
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
		/// Looks up the tag with an Eco. prefix, so GetTaggedValue(c, "FormerNames") reads
		/// Eco.FormerNames; a missing tag yields an empty string instead of null.
		/// </summary>
		private static string GetTaggedValue(Elrevia.Eco.UmlRt.IModelElement Element, string Tag)
		{
			string Result = default(string);
			Elrevia.Eco.UmlRt.ITaggedValue TaggedValue = Element.TaggedValues.GetItemByTag("Eco." + Tag);
			if (TaggedValue != null)
				Result = TaggedValue.Value;
			else
				Result = "";
			return Result;
		}
	}
}
