using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Globalization;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco.Persistence.ORMapping
{	
	/// <summary>DefaultORMappingBuilder is the default object-to-relational mapping builder.</summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(DefaultORMappingBuilder), "Elrevia.Eco.Persistence.ORMapping.DefaultORMappingBuilder.bmp")]
	[Designer("Elrevia.Eco.Persistence.Design.DefaultORMappingBuilderDesigner, Elrevia.Eco.Handles.Design", typeof(IDesigner))]
	public sealed class DefaultORMappingBuilder : Component, IORMappingProvider
	{

		//Instance variables
		private string rootTableName = "<Default>";
		private string typeTableName = "<Prefix>_TYPE";
		private string typeColumnName = "ECO_TYPE";
		private string classNameColumnName = "CLASSNAME";
		private string tablesTableName = "<Prefix>_TABLES";
		private string tablesColumnName = "TABLENAME";
		private string idKeyName = "EcoKey";
		private string idKeySignature = "System.Int32";
		private string idColumnName = "ECO_ID";
		private string idMapperName = DefaultEcoIdMapper.DefaultKeyMapperName;
		private bool idIsAutoInc;
		private string typeDiscriminatorName = "EcoType";
		private string typeDiscriminatorSignature = "System.Int16";
		private bool assignDefaultTypeConditions;
		private string reservedWordTableSuffix = "_TBL";
		private string reservedWordColumnSuffix = "_COL";
		
		private ORMappingDefinition mapping;
		private SqlDatabaseConfig config;

		private Hashtable types = new Hashtable();

		/// <summary>
		/// -1 means no type number has been seen yet, so the first generated number is 0.
		/// </summary>
		private int maxEcoType = -1;

		//Constructors


		/// <summary>Initializes a new DefaultORMappingBuilder object with the Eco 1 default settings.</summary>
		public DefaultORMappingBuilder()
			: base()
		{
			// The constructor starts from the Eco 1 names, which are different from the field
			// initializers. Those initializers match SetEco2Defaults.
			SetEco1Defaults();
		}

		#region Public Properties

		/// <summary>The name of the Root table. If RootTableName is &lt;Default> the root classes use their own table names.</summary>
		[LocalizableDescription("sPropertyRootTableName"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string RootTableName
		{
			get{ return rootTableName; }
			set{ rootTableName = value; }
		}
		


		/// <summary>The name of the datatype table. Default value: ECO_TYPE</summary>
		[LocalizableDescription("sPropertyTypeTableName"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string TypeTableName
		{
			get{ return typeTableName; }
			set{ typeTableName = value; }
		}
		

        
		/// <summary>The name of the type column. Specifies the name of the column that is used as type discriminator in tables where more than one datatype can be stored.</summary>
		[LocalizableDescription("sPropertyTypeColumnName"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string TypeColumnName
		{
			get{ return typeColumnName; }
			set{ typeColumnName = value; }
		}
		


		/// <summary>The name of the type-name column. Specifies the name of the column that holds the name of the classes in the database.</summary>
		[LocalizableCategory("sCategoryPersistence"),
		LocalizableDescription("sPropertyClassNameColumnName"),
		]
		public string ClassNameColumnName
		{
			get{ return classNameColumnName; }
			set{ classNameColumnName = value; }
		}
		


		/// <summary>The name of the tables table. This table is used to keep track of all domain tables in an Eco database. Default value: "ECO_TABLES"</summary>
		[LocalizableDescription("sPropertyTablesTableName"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string TablesTableName
		{
			get { return tablesTableName; }
			set { tablesTableName = value; }
		}
		


		/// <summary>The name of the tablenames column. Specifies the name of the column in which all table names (except eco types, eco tables and any dictionary tables) are stored.</summary>
		[LocalizableDescription("sPropertyTablesColumnName"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string TablesColumnName
		{
			get { return tablesColumnName; }
			set { tablesColumnName = value; }
		}
		


		/// <summary>The name of the default key that will be added to all mapped classes.</summary>
		[LocalizableDescription("sPropertyIdKeyName"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string IdKeyName
		{
			get { return idKeyName; }
			set { idKeyName = value; }
		}
		


		/// <summary>The signature of the default key (EcoKey) that will be added to all mapped classes. Examples of possible signatures: System.Int32, System.String.</summary>
		[LocalizableDescription("sPropertyIdKeySignature"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string IdKeySignature
		{
			get { return idKeySignature; }
			set { idKeySignature = value; }
		}
		


		/// <summary>The name of the column in which id information is stored (EcoKey). Default value is BOLD_ID.</summary>
		[LocalizableDescription("sPropertyIdColumnName"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string IdColumnName
		{
			get { return idColumnName; }
			set { idColumnName = value; }
		}
		


		/// <summary>The name of the id mapper that shoulb be used to map EcoKey:s. Example: "System.Int32" and "AutoInc".</summary>
		[LocalizableDescription("sPropertyIdMapperName"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string IdMapperName
		{
			get { return idMapperName; }
			set { idMapperName = value; }
		}
        
		/// <summary>True if auto-incrementing fields are used as EcoKey-fields. Changing a setting to indicate that auto-increments are not used when there actually are auto-incrementing columns will cause big problems.</summary>
		[LocalizableDescription("sPropertyIdIsAutoInc"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public bool IdIsAutoInc
		{
			get { return idIsAutoInc; }
			set { idIsAutoInc = value; }
		}
		


		/// <summary>The name of the type discriminator. Default value: EcoType.</summary>
		[LocalizableDescription("sPropertyTypeDiscriminatorName"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string TypeDiscriminatorName
		{
			get { return typeDiscriminatorName; }
			set { typeDiscriminatorName = value; }
		}
		


		/// <summary>The signature of the type discriminator. Examples of possible signatures: System.Int32, System.String.</summary>
		[LocalizableDescription("sPropertyTypeDiscriminatorSignature"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string TypeDiscriminatorSignature
		{
			get { return typeDiscriminatorSignature; }
			set { typeDiscriminatorSignature = value; }
		}
		

        
		/// <summary>True if suggestions for database table names and mapping between database and types shall be filled in.</summary>
		[LocalizableDescription("sPropertyAssignDefaultTypeConditions"),
		LocalizableCategory("sCategoryPersistence"),
		Browsable(false),
		]
		public bool AssignDefaultTypeConditions
		{
			get { return assignDefaultTypeConditions; }
			set { assignDefaultTypeConditions = value; }
		}
		

        
		/// <summary>A suffix to add when the database table name is a keyword.</summary>
		[LocalizableDescription("sReservedWordTableSuffix"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string ReservedWordTableSuffix
		{
			get { return reservedWordTableSuffix; }
			set { reservedWordTableSuffix = value; }
		}
		

        
		/// <summary>A suffix to add when the database column name is a reserved keyword.</summary>
		[LocalizableDescription("sReservedWordColumnSuffix"),
		LocalizableCategory("sCategoryPersistence"),
		]
		public string ReservedWordColumnSuffix
		{
			get { return reservedWordColumnSuffix; }
			set { reservedWordColumnSuffix = value; }
		}
		
		#endregion //Public Properties
		#region Non-public properties
        
		[Browsable(false)]
		public ORMappingDefinition Mapping
		{
			get { return mapping; }
		}

		[Browsable(false)]
		public SqlDatabaseConfig Config
		{
			get { return config; }
		}

		private string TypeTableFullName
		{
			// The name goes through the same prefix and reserved-word handling as class tables, so
			// queries, the drop list and CREATE use one spelling. Config must be set first, by
			// Initialize.
			get { return Common.GenerateDbIdentifier(TypeTableName, "", Config, ReservedWordTableSuffix); }
		}

		private string TablesTableFullName
		{
			get { return Common.GenerateDbIdentifier(TablesTableName, "", Config, ReservedWordTableSuffix); }
		}
		
		#endregion //Non-public properties
		#region Default settings

		/// <summary>Applies the Eco 1 default settings.</summary>
		public void SetEco1Defaults()
		{
			TypeTableName = "ECO_TYPE";
			TypeColumnName = "BOLD_TYPE";
			ClassNameColumnName = "CLASSNAME";
			TablesTableName = "ECO_TABLES";
			TablesColumnName = "TABLENAME";
			IdKeyName = "EcoKey";
			IdKeySignature = "System.Int32";
			IdColumnName = "BOLD_ID";
			IdMapperName = DefaultEcoIdMapper.DefaultKeyMapperName;
			TypeDiscriminatorName = "EcoType";
			TypeDiscriminatorSignature = "System.Int16";
		}

		/// <summary>Applies the Eco 2 default settings.</summary>
		public void SetEco2Defaults()
		{
			TypeTableName = "<Prefix>_TYPE";
			TypeColumnName = "ECO_TYPE";
			ClassNameColumnName = "CLASSNAME";
			TablesTableName = "<Prefix>_TABLES";
			TablesColumnName = "TABLENAME";
			IdKeyName = "EcoKey";
			IdKeySignature = "System.Int32";
			IdColumnName = "ECO_ID";
			IdMapperName = DefaultEcoIdMapper.DefaultKeyMapperName;
			TypeDiscriminatorName = "EcoType";
			TypeDiscriminatorSignature = "System.Int16";
		}

		/// <summary>Applies the settings for auto-incrementing id columns.</summary>
		public void SetAutoIncIdDefaults()
		{
			// Both the key signature and the mapper are named "AutoInc", and IdIsAutoInc marks the
			// key columns as auto-increment.
			IdKeySignature = "AutoInc";
			IdMapperName = "AutoInc";
			IdIsAutoInc = true;
		}

		#endregion //Default settings
		#region Non-public methods and properties

		/// <summary>Modifies the passed  IClass and ClassDefinition by adding attributeData and relations, which are based on the passed prefix. The mapping is dependent on settings in the passed ClassDefinition.</summary>
		/// <param name="dbClass">The classifier that holds the attribute to copy.</param>
		/// <param name="modelClass">The ClassDefinition which will receive the definition data.</param>
		/// <param name="prefix">The prefix to use when constructing column names.</param>
		private void FillFeatures( IClass dbClass, ClassDefinition modelClass, string prefix )
		{
			// Maps the features of this class
			for (int i = 0; i < dbClass.Features.Count; i++ )
			{
				IFeature iFeature = dbClass.Features[ i ];
				if ( iFeature is IAttribute )
					CopyFeature( modelClass, iFeature as IAttribute, prefix );

				if ( iFeature is IAssociationEnd )
					CopyFeature( modelClass, iFeature as IAssociationEnd, prefix );
			}
		}

		/// <summary>Maps the full features list for the closest ancestor that uses a Children table-mapping.</summary>
		/// <param name="dbClass">the IClass whose closest children-mapped ancestors features are to be mapped.</param>
		/// <param name="modelClass">The class definition that will get all features.</param>
		/// <param name="prefix">The alias for the main table where the <c>obj</c>:s features are stored.</param>
		private void FillInheritedFeaturesForChildMapped( IClass dbClass, ClassDefinition modelClass, string prefix )
		{
			// Recursion goes up only while each ancestor is Children-mapped. Their features go
			// into this class's alias, because such ancestors have no table of their own.
			IClass dbSuper = dbClass.EcoClass.SuperClass;
			if ( dbSuper != null &&
				Common.GetConfigTagValue( dbSuper, "TableMapping" ) == "Children" )
			{
				//if an ancestor is child-mapped recurse to ITS ancestors
				FillFeatures( dbSuper, modelClass, prefix );
				FillInheritedFeaturesForChildMapped( dbSuper, modelClass, prefix );
			}
		}
		
		/// <summary>Finds the main alias of the closest ancestral class that is not parent-mapped and supplies it to FillFeatures.</summary>
		/// <param name="dbClass">The IClass whose features should be added.</param>
		/// <param name="modelClass">ClassDefinition to which the features of dbClass should be added.</param>
		private void FillInheritedFeaturesForOwnMapped( IClass dbClass, ClassDefinition modelClass )
		{
			IClass dbSuper = dbClass.EcoClass.SuperClass;

			//go through all ancestors untill we reach one that is not parent-mapped
			while (dbSuper != null &&
				Common.GetConfigTagValue( dbSuper, "TableMapping" ) == "Parent")
			{
				dbSuper = dbSuper.EcoClass.SuperClass;
			}

			//the dbSuper is now either null or the closest ancestor that is not parent-mapped
			if ( dbSuper != null )
			{
				//find nearest persistent ancestors alias
				ClassDefinition modelSuper = Mapping.Classes[ dbSuper.Name ];
				// The class's own features go into the alias of the ancestor found. That ancestor
				// must already be in mapping.Classes, or this fails on a null.
				FillFeatures( dbClass, modelClass, modelSuper.MainAlias.Name );
			}
		}

		/// <summary>Returns 'true' if all ancestor classes to <c>this</c> class have been mapped with 'Children' table-mapping.</summary>
		/// <param name="dbClass">the class to test</param>
		/// <returns>True if all ancestors use a Children table-mapping.</returns>
		private bool HasOnlyChildMappedAncestors( IClass dbClass )
		{
			bool allAncestorsChildMapped = true;
			IClass iAncestor = dbClass.EcoClass.SuperClass;
			// Stops at the first ancestor that is not Children-mapped. A class with no superclass
			// returns true.
			while ( iAncestor != null && allAncestorsChildMapped != false)
			{
				allAncestorsChildMapped = allAncestorsChildMapped &&
					Common.GetConfigTagValue(iAncestor, "TableMapping") == "Children";

				iAncestor = iAncestor.EcoClass.SuperClass;
			}
			return allAncestorsChildMapped;
		}

		/// <summary>DBClassToModelClass is called from the ClassLoop in which DBClasses mapping to model-classes are iterated.This routine creates a model class with keys, aliases, relations and features as specified by model.</summary>
		/// <param name="dbClass">a DBClass object mapping to a model-class.</param>
		/// <returns>A class definition.</returns>
		private ClassDefinition DBClassToModelClass(IClass dbClass)
		{
			ClassDefinition modelClass = new ClassDefinition( mapping );
			if ( dbClass.EcoClass.SuperClass != null )
				modelClass.SuperClass = mapping.Classes[ dbClass.EcoClass.SuperClass.Name ];
			modelClass.Name = dbClass.Name;

			// Only abstract classes may be child-mapped
			if ( Common.GetConfigTagValue( dbClass, "TableMapping" ) == "Children" && !dbClass.EcoClass.IsAbstract )
				Mapping.Error("sChildMappedConcreteClass", dbClass.Name);

			//Construct id key
			if (Common.GetBase(dbClass) == null)
			{
				KeyDefinition idKey = new KeyDefinition();
				idKey.Name = idKeyName;
				idKey.Signature.Add(idKeySignature);
				idKey.KeyMapperName =  idMapperName;
				idKey.IsId = true;
  				modelClass.Id = idKey;
				modelClass.Keys.Add(idKey);
			}
			
			//handle 'own' tablemapping 
			if ( Common.GetConfigTagValue( dbClass, "TableMapping" ) == "Own") 
			{

				// Specify alias name and table name.
				string tableName = Common.GetConfigTagValue( dbClass, "TableName" );
				
                // Use general setting if this is a root class
                if ( dbClass.EcoClass.SuperClass == null && RootTableName != "<Default>" )
                {
                    // Use default setting for table name
                    tableName = RootTableName.Replace("<Default>", "<Name>");
                }

                // Replace <Name> with this class' name and make an alias name from the table name
				tableName = Common.GenerateDbIdentifier(tableName, dbClass.Name, config, ReservedWordTableSuffix);
				// The alias is derived from the table name. For example, the table PERSON gets the
				// alias PERSON_ALIAS.
				string aliasName = tableName + "_ALIAS";

				//Make sure that aliasName do not exceed MaxDdIdentifierLength
				if(aliasName.Length > config.MaxDbIdentifierLength && config.MaxDbIdentifierLength > 0)
                {
                    aliasName = aliasName.Substring(1, config.MaxDbIdentifierLength);
				}

				//Otherwise we would have two identical alias/tablenames...
				if(aliasName == tableName)
				{
					aliasName.Remove(aliasName.Length, 1);
					aliasName += '_';
				}
				
                AliasDefinition modelAlias = new AliasDefinition();
                modelAlias.Name = aliasName;
                modelAlias.Table = tableName;

				if (dbClass.EcoClass.Versioned)
				{
					modelAlias.ContainsStartTime = true;
					// Stop time lives only on a root, or on a class whose ancestors all lack
					// tables, because that is the first table in the chain holding the object.
					if ( dbClass.EcoClass.SuperClass == null || HasOnlyChildMappedAncestors(dbClass) )
					{
						modelAlias.ContainsStopTime = true;
					}
				}


				// Id key and type discrimnator for all root classes
				KeyImplementation idImpl = new KeyImplementation();
				idImpl.Name = idKeyName;
				idImpl.KeyColumns.Add( idColumnName );
				// Only classes that define the id key, meaning those without a base class, mark
				// the key column as auto-increment.
				if (modelClass.Id != null)
				{
					if(IdIsAutoInc)
						idImpl.AutoInc = true;
				}
  				
				TypeDiscriminatorImplementation typd = new TypeDiscriminatorImplementation();
				typd.Name = typeDiscriminatorName;
				typd.ColumnName = typeColumnName;
				
				modelAlias.TypeDiscriminators.Add(typd);
				modelAlias.Keys.Add(idImpl);
				modelAlias.HasIdKey = true;
				modelClass.Aliases.Add(modelAlias);

				//Add an AttributeDefinition for _ECOTIMESTAMP.
				// 1. If Options is set to Timestamp.
				// 2. If this is a root class of an Versioned class structure.
				AliasDefinition rootAlias = null;
				// Walks every base class up to the top. Whichever ancestor with an alias is
				// visited last becomes rootAlias. A null result means this class is the top
				// own-mapped class, which needs the discriminator and timestamp.
				for (IClass prnt = Common.GetBase(dbClass); prnt != null; prnt = Common.GetBase(prnt))
				{
					ClassDefinition ancModelClass = mapping.Classes[prnt.Name];
					if (ancModelClass != null && ancModelClass.Aliases.Count > 0)
						rootAlias = (AliasDefinition)ancModelClass.Aliases.Any;
				}
				if (rootAlias == null)
				{
					TypeDiscriminator td = new TypeDiscriminator();
					td.Name = typeDiscriminatorName;
					td.Signature = typeDiscriminatorSignature;
					
					modelClass.TypeDiscriminators.Add(td);

					// The timestamp pseudo-attribute is added only on the top mapped class, so
					// subclasses sharing its table do not get a duplicate column.
					if ( config.UseTimestamp || dbClass.EcoClass.Versioned)
					{
						AttributeDefinition mAttr = new AttributeDefinition();
						mAttr.Name = "_ECOTIMESTAMP";
						mAttr.AliasName = aliasName;
						mAttr.AttributeMapper = "System.Int32";
						mAttr.Columns.Add("ECO_TIMESTAMP");
						mAttr.AllowNull = false;
						mAttr.Pseudo = true;
						modelClass.Features.Add(mAttr);
					}
				}
				// Features of ancestors
                FillInheritedFeaturesForChildMapped( dbClass, modelClass, aliasName );

				FillFeatures( dbClass, modelClass, aliasName );
			}
			else if ( Common.GetConfigTagValue( dbClass, "TableMapping" ) == "Parent" )
			{
				// The features are stored in the table of the closest ancestor
				// that is not parent-mapped
				FillInheritedFeaturesForOwnMapped( dbClass, modelClass );
			}

			// Looks up the type number already stored for this class, so that existing rows in the
			// database keep their discriminator between runs. The lookup is by exact class name,
			// because ReadTypeTable filled the table with names as they were stored.
			Object classOldDiscr = types[dbClass.Name];
			// Check formerNames as well
			if (classOldDiscr == null)
			{
				// When the current name is not found, each comma-separated former name is tried in
				// order, and the first one that matches wins. For example, "A, B" checks "A" and
				// then "B". Blank entries are skipped after trimming.
				string formerNames = Common.GetConfigTagValue(dbClass, "FormerNames");
				foreach(string name in formerNames.Split(new char[] {','}))
				{
					if (classOldDiscr == null && name.Trim().Length > 0)
					{
						classOldDiscr = types[name.Trim()];
						if (classOldDiscr != null)
						{
							// The entry is moved under the new name rather than copied. This way
							// AddTypes writes one row for the renamed class, and the old name is
							// not carried into the rewritten type table.
							types.Remove(name.Trim());
							//Re-use the discriminator since the class might have been renamed or old format are still used
							types[dbClass.Name] = classOldDiscr;
						}
					}
				}
			}
			if (classOldDiscr != null)
			{
				// ReadTypeTable stores values as short and GenerateIdsForCreatedClasses casts to
				// short. Any other boxed type means the table was filled some other way, so this
				// stops rather than guessing a number.
				if (!(classOldDiscr is short))
                    throw new EcoException("Internal Error. Unknown type of discriminator: " + classOldDiscr.GetType().ToString());
				short maxDiscr = (short)classOldDiscr;
				// Keeps maxEcoType at or above every number handed out so far, so that numbers
				// created later cannot collide with reused ones.
				if (maxDiscr > maxEcoType)
					maxEcoType = maxDiscr;
				TypeCondition tc = new TypeCondition();
				tc.Name = typeDiscriminatorName;
				tc.Value = maxDiscr.ToString();
				// Non-final conditions match subclasses as well.
				tc.IsFinal = false;
				modelClass.TypeConditions.Add(tc);
			}

			return modelClass;
		}

		/// <summary>Maps an attributes to a model-attribute, according to the settings in the Mapping property.</summary>
		/// <param name="modelClass">ClassDefinition to which the resulting ORMapping should be added.</param>
		/// <param name="dbAttribute">the database attribute to map.</param>
		/// <param name="prefix">the prefix for which the attribute should be mapped.</param>
		private void CopyFeature( ClassDefinition modelClass, IAttribute dbAttribute, string prefix )
		{
			AttributeDefinition modelAttribute = new AttributeDefinition();

			// Assign name
			modelAttribute.Name = dbAttribute.Name;

			// Assign alias name
			modelAttribute.AliasName = prefix;

			// Assign  AttributeMapper
			string pMapperName = Common.GetConfigTagValue(dbAttribute, "PMapper");
			// An empty value or "<Default>" leaves the mapper unset, so the mapping's own default
			// applies.
			if (pMapperName.Length > 0 && pMapperName != "<Default>")
				modelAttribute.AttributeMapper = Common.GetConfigTagValue(dbAttribute, "PMapper");

			// Assign columns
			modelAttribute.Columns.Add(Common.GenerateDbIdentifier(
				Common.GetConfigTagValue(dbAttribute, "ColumnName"),
				dbAttribute.Name, config, ReservedWordColumnSuffix));

			// Only the exact text "True" allows null. Any other value, including "true", gives
			// false.
			modelAttribute.AllowNull = Common.GetConfigTagValue(dbAttribute, "AllowNULL") == "True";

			// 255 is used when Length is missing, is not a number, or does not fit in an int.
			modelAttribute.Length = 255;
			try
			{
				modelAttribute.Length = Int32.Parse(Common.GetConfigTagValue(dbAttribute, "Length"));
			}
			catch (ArgumentNullException)
			{
				//Ignore, it's ok to pass invalid length from UML String-format
			}
			catch (FormatException)
			{
				//Ignore, it's ok to pass invalid length from UML String-format
			}
			catch (OverflowException)
			{
				//Ignore, it's ok to pass invalid length from UML String-format
			}

			modelClass.Features.Add(modelAttribute);
		}

		/// <summary>Maps an association to a model-singlelink, according to the settings in the Mapping property.</summary>
		/// <param name="modelClass">ClassDefinition to which the resulting ORMapping should be added.</param>
		/// <param name="dbRelation">the dbAssociationEnd to map.</param>
		/// <param name="prefix">the prefix for which the association should be mapped.</param>
		private void CopyFeature( ClassDefinition modelClass, IAssociationEnd dbRelation, string prefix )
		{
			// Only single-valued ends that are normal or inner links become columns.
			// Multi-valued ends and others add nothing here.
			if ( dbRelation.Multiplicity.Upper == 1 &&
				( dbRelation.AssociationEndKind == AssociationEndKind.Normal || 
				dbRelation.AssociationEndKind == AssociationEndKind.InnerLink ) )
			{
				if ( dbRelation.EcoAssociationEnd.Persistent && 
					dbRelation.EcoAssociationEnd.IsStoredInObject )
				{
					SingleLinkDefinition modelSingleLink = new SingleLinkDefinition();
                // Assign name
					modelSingleLink.Name = dbRelation.Name;
                // Assign alias name
					modelSingleLink.AliasName = prefix;
					// Assign columns
					modelSingleLink.Columns.Add( Common.GenerateDbIdentifier(
						Common.GetConfigTagValue( dbRelation, "ColumnName" ), dbRelation.Name,
						config, ReservedWordColumnSuffix) );

					// Assign class
					modelSingleLink.ClassName = dbRelation.Type_.Name;
					modelSingleLink.KeyName = idKeyName;
					// An ordered opposite end needs a column holding the position.
					// Its name is the column name with "_O" appended.
					if ( dbRelation.OppositeEnd.Ordering == OrderingKind.Ordered )
						modelSingleLink.OrderColumn = Common.GenerateDbIdentifier(
							Common.GetConfigTagValue( dbRelation, "ColumnName" ) + "_O", dbRelation.Name,
							config, ReservedWordColumnSuffix);

					modelClass.Features.Add(modelSingleLink);
				}
			}
		}

		private void ReadTypeTable(IDatabase db)
		{
			IQuery query = db.GetQuery();
			try
			{
				query.AssignSqlText(string.Format(
						"SELECT {0}, {1} FROM {2}",
						ClassNameColumnName, TypeColumnName, TypeTableFullName));
				query.Open();
				while (!query.Eof)
				{
					// This uses "as string", so a non-string class name becomes null. Hashtable
					// throws on a null key.
					string className = query[0].Value as string;
					// When the same class name appears more than once in the stored table, the
					// first row read wins and later rows are ignored. A name already in the table
					// is never overwritten, and a row whose number is already held, for example by
					// a class moved under a new name, is skipped.
					short typeDiscrim = query[1].AsInt16;
					if (!types.ContainsKey(className) && !types.ContainsValue(typeDiscrim))
					{
						if(typeDiscrim > maxEcoType)
							maxEcoType = typeDiscrim;

						types.Add(className, typeDiscrim);
					}
					query.Next();
				}
				query.Close();
			}
			finally
			{
				db.ReleaseQuery(query);
			}
		}

		private ISingleColumnAttributemapping GetAttributePersistenceMapper(SqlDatabaseConfig cfg, string name)
		{
			PersistenceMapperDefinition perstDef = cfg.PersistenceMappers.FindByName(name);
			Type mapperType = perstDef.Mapper;

			if(mapperType != null)
			{
				// The result is null if the mapper type does not implement
				// ISingleColumnAttributemapping. PostCreateDb then fails when it calls ColumnType.
				return  Activator.CreateInstance(mapperType) as ISingleColumnAttributemapping;
			}
			return null;
		}

		private void GenerateIdsForCreatedClasses()
		{
			foreach(ClassDefinition cls in mapping.Classes)
			{
				// Only classes without a number get a new one, so running this twice adds nothing
				// the second time.
				if (!types.ContainsKey(cls.Name))
				{
					// New classes get numbers after the highest one seen, from both the database
					// and the reused entries. With stored numbers 0, 1 and 4, the next class gets
					// 5 and the one after it gets 6. The cast to short wraps once the count passes
					// 32767.
					this.maxEcoType++;
					short discriminator = (short)this.maxEcoType;
					types.Add(cls.Name, discriminator);

					TypeCondition tc = new TypeCondition();
					tc.Name = typeDiscriminatorName;
					tc.Value = discriminator.ToString();
					tc.IsFinal = false;
					cls.TypeConditions.Add(tc);
				}
			}
		}
		
		private void AddTypes(IExecQuery execQuery)
		{
			foreach (DictionaryEntry entry in types)
			{
				// Single quotes in class names are doubled so the SQL literal stays valid. The
				// number is written unquoted.
				execQuery.AssignSqlText(
					string.Format(
					"INSERT INTO {0} ({1}, {2}) VALUES ({3}, '{4}')",
					TypeTableFullName, TypeColumnName, ClassNameColumnName, entry.Value,
					entry.Key.ToString().Replace("'", "''")));
				execQuery.ExecSql();
			}
		}

		#endregion // Non-public methods and properties

		#region IORMappingProvider
		public void Initialize(IEcoTypeSystem typeSystem, IDatabase db, SqlDatabaseConfig config)
		{
			// Resets the counter so each mapping build starts from the database contents alone,
			// and not from an earlier Initialize call. Note that the types table itself is not
			// cleared here.
			maxEcoType = -1;
			this.config = config;
			mapping = new ORMappingDefinition();

			// With no database, nothing is read, so every class gets a fresh number later,
			// counting up from 0.
			if(db != null)
			{
				if (!db.Connected)
					throw new ArgumentException(ResManager.GetString(this, "sConnectionNotOpen"));
				
				ReadTypeTable(db);
			}

			if(typeSystem != null)
			{
				for (int i = 0; i < typeSystem.AllClasses.Count; i++)
				{
					// Classes are added in AllClasses order, and DBClassToModelClass looks up
					// superclasses in mapping.Classes. A superclass must therefore be listed
					// before its subclasses for the lookup to find it.
					mapping.Classes.Add(DBClassToModelClass(typeSystem.AllClasses[i] as IClass));
				}
			}
		}

		public void PostCreateDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
		{
			if (!db.Connected)
				throw new ArgumentException(ResManager.GetString(this, "sConnectionNotOpen"));

			ISingleColumnAttributemapping stringMapper = GetAttributePersistenceMapper(sqlDatabaseConfig, "System.String");
			ISingleColumnAttributemapping shortMapper = GetAttributePersistenceMapper(sqlDatabaseConfig, "System.Int16");
			
			GenerateIdsForCreatedClasses();
			
			// Exactly one match means the type table exists. Its outcome decides whether the table
			// is emptied or created, and whether that happens inside a transaction.
			bool tableExists = db.AllTableNames(TypeTableFullName, false).Count == 1;
			// Emptying an existing table is always transactional. Creating the table runs in a
			// transaction only when the configuration allows schema changes inside one.
			bool alwaysUseMetadataTransaction = tableExists || sqlDatabaseConfig.AllowMetadataChangesInTransaction;

			// Insert types into type table. If the type table is created we do not need to
			// worry about old data and only need to insert data.
			// If the types table already is created the existing data is replaced.

			IExecQuery execQuery = null;

			if (alwaysUseMetadataTransaction)
			{
				db.StartTransaction();
			}

			try
			{
				execQuery = db.GetExecQuery();
				if (tableExists)
				{
					execQuery.AssignSqlText(string.Format("DELETE FROM {0}", TypeTableFullName));
					execQuery.ExecSql();
				}
				else
				{
					// The Int16 mapper is given -1 as its length, and the class name column is 255
					// wide.
					execQuery.AssignSqlText(
						string.Format(
						"CREATE TABLE {0} ({1} {3} NOT NULL, {2} {4} NOT NULL)",
						TypeTableFullName, TypeColumnName, ClassNameColumnName,
						shortMapper.ColumnType(-1), 
						stringMapper.ColumnType(255)));
					execQuery.ExecSql();
				}

				if (alwaysUseMetadataTransaction)
					db.Commit();
			}
			catch(Exception)
			{
				if (alwaysUseMetadataTransaction)
					db.RollBack();
				throw;
			}
			finally
			{
				db.ReleaseExecQuery(execQuery);
			}

			// Rows are inserted in a separate transaction from the create or empty step. If the
			// insert fails, the created or emptied table stays as it is.
			db.StartTransaction();
			try
			{
				execQuery = db.GetExecQuery();
				AddTypes(execQuery);
				//insert the type table name in the <prefix>_TABLES table
				execQuery.AssignSqlText(string.Format(
					"INSERT INTO {0} ({1}) VALUES ('{2}')", 
					TablesTableFullName, 
					TablesColumnName, 
					TypeTableFullName.Replace("'", "''")));
				// The type table registers itself in the tables table, so tools that read that
				// table see it as an Eco table.
				execQuery.ExecSql();
				db.Commit();
			}
			catch
			{
				db.RollBack();
				throw;
			}
			finally
			{
				db.ReleaseExecQuery(execQuery);
			}
		}

		public void SaveMappingInfo(IDatabase db, 
			SqlDatabaseConfig sqlDatabaseConfig,
			ORMappingDefinition newMapping)
		{
			// Do nothing since updating the type table is done in PostEvolveDb.
		}

		public void PostEvolveDb(IDatabase db, 
			SqlDatabaseConfig sqlDatabaseConfig,
			ORMappingDefinition newMapping)
		{
			if (!db.Connected)
				throw new ArgumentException(ResManager.GetString(this, "sConnectionNotOpen"));
			
			// The rows are reread here because the counter and the table may have changed since
			// Initialize ran.
			ReadTypeTable(db);
			GenerateIdsForCreatedClasses();

			IExecQuery execQuery = null;
			db.StartTransaction();
			try
			{
				execQuery = db.GetExecQuery();
				// Upgrading replaces every row. The in-memory types table is the full set, since
				// it was just reread from the database and extended with new classes.
				execQuery.AssignSqlText(string.Format("DELETE FROM {0}", TypeTableFullName));
				execQuery.ExecSql();
				AddTypes(execQuery);
				db.Commit();
			}
			catch
			{
				db.RollBack();
				throw;
			}
			finally
			{
				db.ReleaseExecQuery(execQuery);
			}
		}

		/// <summary>The method should return a string collection containing all the names of tables
		/// that are used internally by the mapping system.The sqlScript uses this to not interfere
		/// with the database and for dropping tables while cleaning.</summary>
		public StringCollection SystemTableNames()
		{
			StringCollection result = new StringCollection();
			// Only the type table is listed as a system table.
			result.Add(TypeTableFullName);
			return result;
		}
		#endregion // IORMappingProvider
	}
}
