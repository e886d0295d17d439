/*
 * Maps one persistent model class onto relational tables. It turns the class's mapping definition
 * into key definitions, type discriminators and table aliases, builds a member mapper for each
 * persistent attribute or role, and then issues the SQL that creates, fetches, updates and deletes
 * object rows. Instances form a tree that mirrors the class hierarchy through SuperClass and
 * DirectSubClasses, and they share an owning system mapper that holds each class's mapper by its
 * TopSortedIndex. The constructor must run for a superclass before its subclasses, and
 * InitializeFromClassDefinition must run before any fetch or write, because those read the
 * aliases, keys and id mapper it fills in. Ids whose exact class is unknown are resolved by
 * Exactify and ExactifyByExtent, which record old-to-new id pairs in a translation list.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using System.Collections;

using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	
	public class TBoldObjectPersistenceMapper : System.IDisposable
	{
		
		/// <summary>
		/// Read from the UML class in the constructor. An abstract class may lack mappings for
		/// persistent attributes and embedded links without error, and may have no keys or id key
		/// at all.
		/// </summary>
		private bool isAbstract;
		
		private string expressionName;
		
		private bool hasSubClasses;
		
		private bool isLinkClass;
		
		/// <summary>
		/// Position in MemberPersistenceMappers of the first inner-link role of a link class, or -1
		/// until CreateMemberMappers meets such a role. linkClassRole2Index holds the second one in
		/// the same way.
		/// </summary>
		private int linkClassRole1Index;
		
		private int linkClassRole2Index;
		
		/// <summary>
		/// Alias used as the anchor for joins, deletes and updates of secondary tables. It comes
		/// from this class's own aliases when it has any, otherwise it is inherited from the
		/// superclass.
		/// </summary>
		private TAliasDefinition mainAlias;
		
		/// <summary>
		/// Maps a member's position in the mold class's AllBoldMembers to its position in
		/// MemberPersistenceMappers, with -1 for members that got no mapper. Filled by
		/// CreateMemberMappers and read by GetMemberMapperIndexByMemberIndex.
		/// </summary>
		private int[] memberMapperIndexes;
		
		private TBoldMemberPersistenceMapperList memberPersistenceMappers;
		
		private TBoldObjectPersistenceMapper superClass;
		
		private TBoldSystemPersistenceMapper systemPersistenceMapper;
		
		/// <summary>
		/// Copied from the mold class. It is the index under which the system mapper stores this
		/// mapper, and the class id stamped into every ObjectId this mapper builds for its own
		/// class.
		/// </summary>
		private int topSortedIndex;
		
		private bool isVersioned;
		
		private TAliasCollection aliases;
		
		private TAliasDefinition startTimeAlias;
		
		private TAliasDefinition stopTimeAlias;
		
		private TTypeDiscriminatorCollection typeDiscriminators;
		
		private TKeyDefinitionCollection keyDefinitions;
		
		/// <summary>
		/// True only when every alias of this class's own mapping requires a discriminator for its
		/// extent. FetchByCondition then filters rows by the discriminator values of this class and
		/// its subclasses.
		/// </summary>
		private bool needsDiscriminators;
		
		private Elrevia.Eco.Persistence.IKeyMapper idMapper;
		
		private TKeyDefinition idKey;
		
		/// <summary>
		/// Set only on the class whose own mapping declares an id key. CreatePersistentStorage uses
		/// it so that the id mapper's storage is set up once and not again for each subclass.
		/// </summary>
		private bool introducesIdMapper;
		
		/// <summary>
		/// Maps each non-id, non-autoinc key definition to the key mapper that turns attribute
		/// values into key column values. Entries inherited from a superclass reuse the
		/// superclass's mapper object.
		/// </summary>
		private Hashtable keyMapperByKeyDefinition;
		
		private StaticDependencyEquivalenceGroup equivalenceGroup;

		private bool hasEmbeddedSingleLinks;

		private bool hasSecondaryKeyLinks;
		/// <summary>
		/// Not set in this class. When it is true, FetchByCondition does not query this class's
		/// tables and delegates to the subclasses instead.
		/// </summary>
		internal bool hasAbstractMembers;
		
		/// <summary>
		/// Not filled here. It is read by MemberIndexListForKeyDefinition, which InsertAliasRows
		/// uses to derive secondary key values from an object's attributes.
		/// </summary>
		internal Hashtable memberIndexListsByKeyDefinition;
		
		/// <summary>
		/// Last alias, in Aliases order, whose keys include the id key. Fetch and exactify queries
		/// select by id through it.
		/// </summary>
		internal TAliasDefinition idAlias;
		
		internal Elrevia.Eco.UmlRt.OptimisticLockingMode optimisticLockingMode;
		
		/// <summary>
		/// Filled by each subclass's constructor, which adds itself to its superclass's list.
		/// Recursive fetches and discriminator lists walk it.
		/// </summary>
		public TBoldObjectPersistenceMapperList fDirectSubClasses;
		
		/// <summary>
		/// Set by Dispose so that a second call does nothing.
		/// </summary>
		protected internal bool Disposed_;
		
		/// <summary>
		/// Builds the lookup key by prefixing the given name with the resource class path, then
		/// returns the text that the helper finds for that key.
		/// </summary>
		private static string LoadResString(string name)
		{
			return Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:" + name);
		}
		
		/// <summary>
		/// Returns a new array of the requested length, keeping as many leading elements of source
		/// as fit. A negative length gives an empty array and a null source gives all default
		/// values. For example, resizing a 3-element array to 5 copies 3 items and leaves 2 nulls,
		/// and resizing it to 2 copies only the first 2. A new array is allocated on every call,
		/// even when the length is unchanged.
		/// </summary>
		private static T[] ResizeArray<T>(T[] source, int length)
		{
			if (length < 0)
				length = 0;
			T[] result = new T[length];
			if (source != null && length > 0)
				Array.Copy(source, result, Math.Min(source.Length, length));
			return result;
		}
		
		/// <summary>
		/// Reports whether the values cached for Id in ValueSpace still equal the current dataset
		/// row for every member in MemberList. When ValueSpace holds no contents for Id, nothing is
		/// compared and the answer is true. FetchExactIdMembers uses a false result to mark the
		/// object as changed in the database.
		/// </summary>
		private bool MembersMatchDataSet(Elrevia.Eco.DataRepresentation.ObjectId Id, Elrevia.Eco.DataRepresentation.Datablock ValueSpace, Elrevia.Eco.Persistence.Connection.IDataSet DataSet, TBoldMemberPersistenceMapperList MemberList, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList)
		{
			bool Result = true;
			Elrevia.Eco.DataRepresentation.ObjectContents ObjContents = ValueSpace.GetObjectContents(Id);
			if (ObjContents != null)
			{
				int stop = MemberList.Count - 1;
				int I = 0;
				if (stop >= I)
				{
					stop++;
					do
					{
						// The && short-circuits, so after the first mismatch the remaining members
						// are not compared at all.
						Result = (Result && MemberList[I].CompareFieldsForMember(ObjContents, DataSet, ValueSpace, TranslationList));
						I++;
					}
					while (I != stop);
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Yields the mapper of the first inner link of a link class, and null for any other class.
		/// It relies on linkClassRole1Index having been set during CreateMemberMappers.
		/// </summary>
		private TBoldMemberPersistenceMapper GetLinkClassRole1Mapper()
		{
			TBoldMemberPersistenceMapper Result;
			if (IsLinkClass)
				Result = MemberPersistenceMappers[linkClassRole1Index];
			else
				Result = null;
			return Result;
		}
		
		private TBoldMemberPersistenceMapper GetLinkClassRole2Mapper()
		{
			TBoldMemberPersistenceMapper Result;
			if (IsLinkClass)
				Result = MemberPersistenceMappers[linkClassRole2Index];
			else
				Result = null;
			return Result;
		}
		
		/// <summary>
		/// Re-reads the current values of all embedded single links of the given objects into
		/// ValueSpace. PMDelete and PMUpdate call it with the old-values block before they change
		/// any rows, so that the stored link values before the change are known.
		/// </summary>
		private void FetchEmbeddedSingleLinks(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.DataRepresentation.Datablock ValueSpace)
		{
			int i, stop;
			ArrayList arrayList = new ArrayList();
			stop = MemberPersistenceMappers.Count - 1;
			i = 0;
			if (stop >= i)
			{
				stop++;
				do 
				{
					if (MemberPersistenceMappers[i] is TBoldEmbeddedSingleLinkDefaultMapper)
						arrayList.Add(MemberPersistenceMappers[i].MemberIndex);
					i++;
				}
				while (i != stop);
			}
			int[] memberIndices;
			if (arrayList.Count > 0)
			{
				memberIndices = new int[arrayList.Count];
				arrayList.CopyTo(memberIndices);
				// This uses fetch mode 0 and no translation list. With no embedded link mappers,
				// nothing is fetched.
				PMFetchExactIDList(Database, IdList, ValueSpace, memberIndices, 0, null);
			}
		}
		
		/// <summary>
		/// Builds one member mapper per persistent member, in AllBoldMembers order. It picks the
		/// mapper kind from the member's kind (attribute, or role of a given association end kind),
		/// multiplicity and embedding. It then records in memberMapperIndexes where each mapper
		/// landed and notes the positions of a link class's two inner links.
		/// </summary>
		private void CreateMemberMappers(TMoldClass MoldClass, Elrevia.Eco.UmlRt.IClass UmlClass, Elrevia.Eco.Persistence.ORMapping.ClassDefinition ClassDef)
		{
			// Sized to the full member count so that every member position, persistent or not,
			// gets a slot.
			memberMapperIndexes = ResizeArray(memberMapperIndexes, MoldClass.AllBoldMembers.Count);
			int i, stop;
			bool isLinkObject;
			TMoldMember member;
			Elrevia.Eco.Persistence.ORMapping.AttributeDefinition amd;
			TMoldAttribute maThis;
			string persistenceMapper;
			TBoldMemberPersistenceMapper mm;
			Elrevia.Eco.Persistence.ORMapping.SingleLinkDefinition ald;
			TMoldRole roleThis;
			Elrevia.Eco.UmlRt.IStructuralFeature assumedUmlFeature;
			stop = MoldClass.AllBoldMembers.Count - 1;
			i = 0;
			if (stop >= i)
			{
				stop++;
				do 
				{
					member = MoldClass.AllBoldMembers[i];
					mm = null;
					if (member is TMoldAttribute)
					{
						// Attribute Mapper
						maThis = (TMoldAttribute) member;
						if (member.EffectivePersistent)
						{
							amd = (Elrevia.Eco.Persistence.ORMapping.AttributeDefinition)ClassDef.AllFeatures[maThis.Name];
							// A concrete class must map every persistent attribute. An abstract
							// one may leave it unmapped, and then amd stays null and the mapper
							// name falls back to the attribute's type.
							if (amd == null && !IsAbstract)
							{
								throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_NoMappingForAttribute"), new System.Object[]{this.ExpressionName, member.Name}));
							}
							assumedUmlFeature = UmlClass.EcoClass.AllStructuralFeatures.GetItemByName(maThis.Name);
							if (amd != null)
							{
								persistenceMapper = amd.AttributeMapper;
							}
							else
								persistenceMapper = "";
							// An empty mapper name, or one equal to the default tag value
							// (compared without case), means the attribute's effective type name
							// is used to find the mapper. For example, an attribute with no
							// explicit mapper and type String looks up the mapper registered as
							// String.
							if ((string.IsNullOrEmpty(persistenceMapper) || BoldUtils.AnsiSameText(persistenceMapper, BoldTaggedValueSupport.DEFAULTNAME)))
								persistenceMapper = maThis.EffectiveTypeName;
							// A mapper that is registered as single-column gets the generic
							// single-column wrapper. Any other name is resolved through
							// AttributeMapperForName.
							if (SystemPersistenceMapper.SingleColumnAttributeMapperForName(persistenceMapper, false) != null)
								mm = new TBoldGenericSingleColumnAttributeMapper(member, amd, MoldClass, this, i, SystemPersistenceMapper.SingleColumnAttributeMapperForName(persistenceMapper, false), assumedUmlFeature);
							else
								mm = new TBoldGenericAttributeMapper(member, amd, MoldClass, this, i, SystemPersistenceMapper.AttributeMapperForName(persistenceMapper), assumedUmlFeature);
						}
					}
					else if (member is TMoldRole)
					{
						// Single link, link object, or multilink mapper
						roleThis = (TMoldRole) member;
						// A role is mapped when it is persistent itself, or when it leads to the
						// link object and its main role is persistent.
						if (roleThis.EffectivePersistent || ((roleThis.RoleType == Elrevia.Eco.UmlRt.AssociationEndKind.ToLinkObject && roleThis.MainRole.EffectivePersistent)))
						{
							assumedUmlFeature = UmlClass.EcoClass.AllStructuralFeatures.GetItemByName(roleThis.Name);
							switch (roleThis.RoleType)
							{
								case Elrevia.Eco.UmlRt.AssociationEndKind.Normal:
									// normal mapper
									isLinkObject = roleThis.Association.LinkClass != null;
									if (roleThis.Multi)
									{
										if (isLinkObject)
											mm = new TBoldIndirectMultiLinkDefaultMapper(roleThis, MoldClass, this, i, assumedUmlFeature);
										else 
											mm = new TBoldDirectMultiLinkDefaultMapper(roleThis, MoldClass, this, i, assumedUmlFeature);
									}
									else 
									{
										// An embedded single link is stored as columns of this
										// class's table and needs its own mapping entry. Only
										// concrete classes must have that entry.
										if (roleThis.EffectiveEmbedded)
										{
											ald = (Elrevia.Eco.Persistence.ORMapping.SingleLinkDefinition)ClassDef.AllFeatures[roleThis.Name];
											if (ald == null && !IsAbstract)
											{
												throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_NoMappingForSingleLink"), new System.Object[]{this.ExpressionName, member.Name}));
											}
											mm = new TBoldEmbeddedSingleLinkDefaultMapper(roleThis, ald, MoldClass, this, i, assumedUmlFeature);
											hasEmbeddedSingleLinks = true;
										}
										else if (isLinkObject)
											mm = new TBoldIndirectSingleLinkDefaultMapper(roleThis, MoldClass, this, i, assumedUmlFeature);
										else
											mm = new TBoldDirectSingleLinkDefaultMapper(roleThis, MoldClass, this, i, assumedUmlFeature);
									}
									break;
								case Elrevia.Eco.UmlRt.AssociationEndKind.ToLinkObject:
									// link to the link objects as a simple multi or singlelink
									if (roleThis.MainRole.Multi)
										mm = new TBoldDirectMultiLinkDefaultMapper(roleThis, MoldClass, this, i, assumedUmlFeature);
									else
										mm = new TBoldDirectSingleLinkDefaultMapper(roleThis, MoldClass, this, i, assumedUmlFeature);
									break;
								// An inner link is the link object's reference to one end of the
								// association. It is always stored embedded and must be mapped
								// even in abstract classes.
								case Elrevia.Eco.UmlRt.AssociationEndKind.InnerLink:
									// stored in the link object as a singlelink
									ald = (Elrevia.Eco.Persistence.ORMapping.SingleLinkDefinition)ClassDef.AllFeatures[roleThis.Name];
									if (ald != null)
									{
										mm = new TBoldEmbeddedSingleLinkDefaultMapper(roleThis, ald, MoldClass, this, i, assumedUmlFeature);
										hasEmbeddedSingleLinks = true;
									}
									else
									{
										throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_NoMappingForLinkObjectLink"), new System.Object[]{this.ExpressionName, member.Name}));
									}
									// The index is read before the Add below, so it equals the
									// position the new mapper will take. The first inner link
									// fills role 1 and any later one fills role 2.
									if (linkClassRole1Index == - 1)
										linkClassRole1Index = MemberPersistenceMappers.Count;
									else
										linkClassRole2Index = MemberPersistenceMappers.Count;
									break;
							}
						}
					}
					// Members that got no mapper get -1, so lookups through the indexer can tell
					// unmapped members apart.
					if (mm != null)
					{
						memberMapperIndexes[i] = MemberPersistenceMappers.Count;
						MemberPersistenceMappers.Add(mm);
					}
					else
						memberMapperIndexes[i] = - 1;
					i++;
				}
				while (i != stop);
			}
		}
		
		/// <summary>
		/// Writes a new version of each versioned object. A new row needs every stored column, so
		/// members that the caller did not assign in NewValues are first read from the database
		/// into NewValues, one id at a time. Then the currently open rows are closed and fresh rows
		/// are inserted.
		/// </summary>
		private void FetchUnassignedMembersAndCreate(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.DataRepresentation.Datablock NewValues, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList, int CurrentTimeStamp)
		{
			// Versioned writes are refused when any class in the system has secondary-key links.
			if (SystemPersistenceMapper.HasSecondaryKeyLinks)
				throw new Elrevia.Eco.Exceptions.InvalidMappingException(LoadResString("sInvalidMapping_TemporalDbWithSecondaryKeyIndices"));
			int i, memberStop;
			TBoldMemberPersistenceMapper mm;
			TBoldMemberPersistenceMapperList initializedMembers;
			foreach (Elrevia.Eco.DataRepresentation.ObjectId id in IdList)
			{
				Elrevia.Eco.DataRepresentation.ObjectContents contents = NewValues.GetObjectContents(id);

				initializedMembers = new TBoldMemberPersistenceMapperList();
				memberStop = MemberPersistenceMappers.Count - 1;
				i = 0;
				if (memberStop >= i)
				{
					memberStop++;
					do 
					{
						mm = MemberPersistenceMappers[i];
						// Only object-stored members with a real (non-negative) member index are
						// candidates. Custom members and the timestamp member are left out.
						if (mm.IsStoredInObject && mm.MemberIndex >= 0 && !contents.IsMemberAssigned(mm.MemberIndex))
							initializedMembers.Add(mm);
						i++;
					}
					while (i != memberStop);
				}
				if (initializedMembers.Count != 0)
				{
					int[] memberIndices = new int[initializedMembers.Count];
					Elrevia.Eco.DataRepresentation.ObjectIdCollection idList;
					int initializedMemberStop = initializedMembers.Count - 1;
					i = 0;
					if (initializedMemberStop >= i)
					{
						initializedMemberStop++;
						do 
						{
							memberIndices[i] = initializedMembers[i].MemberIndex;
							i++;
						}
						while (i != initializedMemberStop);
					}
					idList = new Elrevia.Eco.DataRepresentation.ObjectIdCollection(); idList.Add(id);
					// The fetch goes into NewValues itself, so the values the caller changed stay
					// as they are and only the missing ones are filled in.
					PMFetchExactIDList(Database, idList, NewValues, memberIndices, 0, TranslationList);
				}
			}

			// The close must come before the insert. CloseTimeStamps touches only rows whose stop
			// time is still open, and the new rows are inserted with an open stop time, so
			// reversing the order would close the new versions too.
			CloseTimeStamps(Database, IdList, CurrentTimeStamp);
			PMCreate(Database, IdList, NewValues, TranslationList, CurrentTimeStamp);
		}
		
		/// <summary>
		/// Ends the open version of each object by setting its stop-time column to the version
		/// before CurrentTimeStamp. Only rows whose stop time still holds int.MaxValue, the open
		/// marker that InsertAliasRows writes, are touched.
		/// </summary>
		private void CloseTimeStamps(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, int CurrentTimeStamp)
		{
			Elrevia.Eco.Persistence.Connection.IExecQuery ExecQuery;
			ExecQuery = Database.GetExecQuery();
			try
			{
				string whereFragment = IdMapper.IdListToWhereFragment(IdList,ExecQuery,StopTimeAlias.IdKey.KeyColumns.CreateStringCollection(AliasMode.SkipAlias));
				// For example, with CurrentTimeStamp 10 every open row of the listed ids gets stop
				// time 9, so the old version is valid up to 9 and the new one starts at 10.
				ExecQuery.AssignSqlText(BoldUtils.Format("UPDATE %s SET %s = %d WHERE %s AND (%s = %d)", new System.Object[]{StopTimeAlias.Table.SQLName, BoldPMDefs.TIMESTAMPSTOPCOLUMNNAME, TBoxedInteger.Box(CurrentTimeStamp - 1), whereFragment, BoldPMDefs.TIMESTAMPSTOPCOLUMNNAME, TBoxedInteger.Box(int.MaxValue)}));
				ExecQuery.ExecSql();
			}
			finally
			{
				Database.ReleaseExecQuery(ExecQuery);
			}
		}
		
		/// <summary>
		/// Sets the query parameter of one discriminator column to the value defined for this exact
		/// class. A class with no value for that discriminator cannot be written, so it throws.
		/// </summary>
		private void SetDiscriminatorParameter(TTypeDiscriminatorImplementation Td, Elrevia.Eco.Persistence.Connection.IExecQuery Query)
		{
			System.Data.IDataParameter Param = Query.ParamByName(Td.Column.UnquotedName);
			TTypeCondition tc = null;
			tc = Td.Discriminator.DiscriminatorValuesByClassId(this.TopSortedIndex);
			if (tc == null)
			{
				throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_DiscriminatorHasNoDefinedValueForClass"), new System.Object[]{Td.Discriminator.Name, this.ExpressionName}));
			}
			Td.Discriminator.Mapper.StringToParameter(tc.Value, Param);
		}
		
		/// <summary>
		/// Builds the comma-separated list of discriminator values for this class and all its
		/// descendants, recursing through DirectSubClasses, and quotes the values of string-typed
		/// discriminators. For example, a class with value A and subclasses with B and C gives 'A',
		/// 'B', 'C'. A class with no value contributes nothing, and empty results from subclasses
		/// add no separator.
		/// </summary>
		private string BuildDiscriminatorValueList(TTypeDiscriminatorImplementation Td)
		{
			int i, stop;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			TTypeCondition tc = Td.Discriminator.DiscriminatorValuesByClassId(this.TopSortedIndex);
			if (tc != null)
			{
				if (Td.Discriminator.IsStringType)
					sb.Append('\'');
				sb.Append(tc.Value);
				if (Td.Discriminator.IsStringType)
					sb.Append('\'');
			}
			stop = this.DirectSubClasses.Count - 1;
			i = 0;
			if (stop >= i)
			{
				stop++;
				do 
				{
					string s = DirectSubClasses[i].BuildDiscriminatorValueList(Td);
					if (sb.Length > 0 && !string.IsNullOrEmpty(s))
						sb.Append(", ");
					sb.Append(s);
					i++;
				}
				while (i != stop);
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// Reads object ids from an already assigned query into IdList. The first
		/// IdKey.KeyColumnCount result columns must be the id key columns, in key order.
		/// Discriminator columns narrow the class id of each row, and rows whose class is still
		/// uncertain are exactified after the query is closed. Their ids in IdList are then
		/// replaced through the translation list.
		/// </summary>
		internal void ReadObjectIds(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdList IdList, Elrevia.Eco.Persistence.Connection.IQuery Query, int TimeStamp, int Count, int Skip, TTypeDiscriminatorImplementationCollection typeDiscriminatorImplementations)
		{
			int i, stop;
			Elrevia.Eco.Persistence.Connection.IField[] fields = null;
			
			// Used to keep track of inexacts
			Elrevia.Eco.DataRepresentation.ObjectId Id;
			TInexactIdList inexacts = new TInexactIdList();
			
			Query.Open();
			try
			{
				// Skip rows are passed over on the open result before any id is read.
				if (Skip > 0)
				{
					Query.MoveBy(Skip);
				}
				
				// iClass counts down from Count and the loop stops at zero. With Count 5, at most
				// five rows are read. A negative Count such as -1 never reaches zero, so all rows
				// up to Eof are read.
				for (int iClass = Count; (!(Query.Eof) && (iClass != 0)); iClass--)
				{
					int fieldClassId = this.TopSortedIndex;
					bool exact = (!(HasSubClasses));
					if (typeDiscriminatorImplementations != null)
					{
						System.Collections.IEnumerator enumerator = typeDiscriminatorImplementations.GetEnumerator();
						while (enumerator.MoveNext())
						{
							TTypeDiscriminatorImplementation td = (TTypeDiscriminatorImplementation)enumerator.Current;
							TTypeDiscriminator tDiscr = td.Discriminator;
							// Each discriminator may move fieldClassId to a subclass and decides
							// whether that class is final. Without discriminators, an id is exact
							// only when this class has no subclasses.
							SystemPersistenceMapper.DetermineClassId(tDiscr, Query.FieldByName(td.Column.UnquotedName), ref fieldClassId, ref exact);
						}
					}
					int ts;
					// A TimeStamp of -1 makes each row use its own start-time column as the id's
					// timestamp.
					if (TimeStamp == - 1)
						ts = Query.FieldByName(BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME).AsInt32;
					else
						ts = TimeStamp;
					
					fields = ResizeArray(fields, IdKey.KeyColumnCount);
					
					stop = IdKey.KeyColumnCount - 1;
					i = 0;
					if (stop >= i)
					{
						stop++;
						do 
						{
							// Key fields are taken by column position, not by name, which is why
							// the key columns must come first in the select.
							fields[i] = Query[i];
							i++;
						}
						while (i != stop);
					}
					
					Id = IdMapper.IdFromFields(fields, IdKey.KeyMappers, fieldClassId, ts);
					// Inexact ids are still added to IdList now, so that their positions are kept.
					// The translation applied after the loop replaces them in place.
					if (!exact)
					{
						inexacts.Add(new TInexactId(Id, IdKey, SystemPersistenceMapper));
					}
					IdList.Add(Id);
					Query.Next();
				}
			}
			finally
			{
				Query.Close();
			}
			// Exactification runs only after Query.Close in the finally block, because it issues
			// its own queries on the database.
			if (inexacts.Count > 0)
			{
				Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList = new Elrevia.Eco.DataRepresentation.IdTranslationList();
				SystemPersistenceMapper.Exactify(Database, inexacts, TranslationList, TimeStamp);
				IdList.ApplyTranslationList(TranslationList);
			}
		}
		
		/// <summary>
		/// Resolves the class of inexact ids by probing, for each descendant class that stores data
		/// in more tables than this one, whether its tables hold rows for those ids. Found ids are
		/// translated to that class and, if it has subclasses, exactified again. Ids found nowhere
		/// default to this class when they are id keys. Otherwise they cause an error, and so do
		/// any leftovers of an abstract class.
		/// </summary>
		internal void ExactifyByExtent(Elrevia.Eco.Persistence.Connection.IDatabase Database, TInexactIdList Inexacts, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList, int TimeStamp)
		{
			TInexactId inexact;
			TInexactId transId;
			int i;
			Elrevia.Eco.Persistence.TSelectQuery tsq;
			Elrevia.Eco.DataRepresentation.ObjectIdCollection idBlock;
			Elrevia.Eco.DataRepresentation.ObjectIdCollection restBlock;
			Elrevia.Eco.Persistence.Connection.IQuery query = Database.GetQuery();
			Elrevia.Eco.Persistence.Connection.IField[] fields;
			string sql;
			TInexactIdList workingList = new TInexactIdList();
			TInexactIdList remaining = Inexacts.Clone();
			ExtendingMapperSearch search;
			search.ExtendingMappers = new TBoldObjectPersistenceMapperList();
			// The search starts at this mapper itself, which never has more aliases than itself,
			// so only descendants can be collected. A descendant with more aliases is collected
			// and its own subtree is not searched further.
			CollectExtendingMappers(ref search, this, this);
			
			try
			{
				// ------------- By extent id -------------
				int stop = search.ExtendingMappers.Count - 1;
				i = 0;
				if (stop >= i)
				{
					stop++;
					do // for all classes stored in a table of their own
					{
						if (!(remaining.IsEmpty))
						{
							// Each extending class is probed only for the ids that no earlier
							// class claimed.
							restBlock = remaining.CloneToIdCollection();
							tsq = new Elrevia.Eco.Persistence.TSelectQuery(SystemPersistenceMapper.SQLDataBaseConfig);
							tsq.AddAliases(search.ExtendingMappers[i].Aliases);
							while (!(restBlock.IsEmpty))
							{
								// Ids are sent in blocks of at most FetchBlockSize, so that no
								// single statement carries too many ids.
								idBlock = restBlock.ExtractIds(SystemPersistenceMapper.SQLDataBaseConfig.FetchBlockSize);
								sql = tsq.GenerateSql(idBlock, null, IdMapper, true, idAlias, query);
								query.AssignSqlText(sql);
								query.Open();
								while (!(query.Eof))
								{
									// extract complete Id
									fields = BoldPMapperElements.ExtractFields(query, tsq.PrimaryKeyImplementation.KeyColumns);
									transId = new TInexactId(IdMapper.IdFromFields(fields, IdKey.KeyMappers, search.ExtendingMappers[i].TopSortedIndex, TimeStamp), IdKey, SystemPersistenceMapper);
									// A returned row must match one of the requested inexact ids.
									// Any other row is an internal error.
									inexact = Inexacts.FindId(transId);
									if (inexact == null)
									{
										object[] arguments = new object[]{GetType().Name, transId.InnerId.Key.ToString()};
										throw new EBoldInternal("%s.ExactifyByExtent: Database returned object we didn\'t ask for (ID: %s)", arguments, ExceptionOptions.Default);
									}
									TranslationList.AddTranslation(inexact.InnerId, transId.InnerId);
									// The row shows only that the object is at least of this
									// extending class. If that class has subclasses, the id is
									// queued for another round of Exactify to find the final
									// class.
									if (search.ExtendingMappers[i].HasSubClasses)
										workingList.Add(inexact);
									remaining.Remove(inexact);
									query.Next();
								}
								query.Close();
							}
						}
						i++;
					}
					while (i != stop);
				}
			}
			finally
			{
				Database.ReleaseQuery(query);
			}
			// This runs after the probe query has been released, because Exactify opens queries of
			// its own.
			if (workingList.Count != 0)
				SystemPersistenceMapper.Exactify(Database, workingList, TranslationList, TimeStamp);
			if (remaining.Count != 0)
			{
				// An abstract class has no instances of its own, so an id that no subclass table
				// claimed cannot be given a type.
				if (IsAbstract)
				{
					throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_TypeForAbstractIndeterminable"), new System.Object[]{remaining.CommaSeparatedIdList(), ExpressionName}));
				}
				IEnumerator Iterator = remaining.Values.GetEnumerator();
				while (Iterator.MoveNext())
				{
					inexact = (TInexactId)Iterator.Current;
					// An id-key object that no subclass claimed is taken to be an instance of this
					// class. A secondary key gives no such fallback, so it raises an error.
					if (inexact.KeyDefinition.IsId)
						TranslationList.AddTranslation(inexact.InnerId, inexact.InnerId.CloneWithClassId(TopSortedIndex));
					else
					{
						throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_UnableToDetermineTypeForSecondaryKey"), new System.Object[]{inexact.InnerId.Key.ToString(), ExpressionName}));
					}
				}
			}
		}
		
		/// <summary>
		/// Determines the exact class of inexact ids by reading the discriminator columns that can
		/// tell this class's subclasses apart. For ids given as a secondary key, it also reads the
		/// key columns of the alias holding both that key and the id key, so that each row can be
		/// matched back to the secondary id and translated to the real id. Ids still not final are
		/// exactified again, and ids that no row answered are passed to ExactifyByExtent.
		/// </summary>
		internal void Exactify(Elrevia.Eco.Persistence.Connection.IDatabase Database, TInexactIdList Inexacts, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList, int TimeStamp)
		{
			Elrevia.Eco.Persistence.TSelectQuery tsq = new Elrevia.Eco.Persistence.TSelectQuery(SystemPersistenceMapper.SQLDataBaseConfig);
			int i;
			Elrevia.Eco.Persistence.Connection.IQuery query;
			string sql;
			Elrevia.Eco.Persistence.Connection.IField[] fields = null;
			int newClassId;
			bool isExact;
			TInexactId transId;
			TInexactId inexact;
			Elrevia.Eco.DataRepresentation.ObjectIdCollection idBlock;
			Elrevia.Eco.DataRepresentation.ObjectIdCollection idList = Inexacts.CloneToIdCollection();
			// all are at least inexact in one way or the other.
			TInexactIdList newInexacts = Inexacts.Clone();
			// will contain those who we do not know the full type of
			TInexactIdList reexactList = new TInexactIdList();
			// to finish the job
			TTypeDiscriminatorCollection discriminators = new TTypeDiscriminatorCollection();
			//We have to add any discriminator used in a subclass,in order to exactfy a superclass.
			TColumnReferenceCollection IdSecondaryCols = null;
			TKeyImplementation TheSecondaryKeyImpl = null;
			
			// The key definition of an arbitrary member is taken as the key of the whole list, so
			// all inexact ids passed in are expected to share one key definition.
			TKeyDefinition idOrSecondaryKeyDef = Inexacts.Any().KeyDefinition;
			Elrevia.Eco.Persistence.IKeyMapper keyMapperForTypeDetection = IdMapper;
			// ---------------------- set selectQuery up ----------------
			IEnumerator Iterator = Aliases.GetEnumerator();
			try
			{
				while (Iterator.MoveNext())
				{
					TAliasDefinition alias = Iterator.Current as TAliasDefinition;
					foreach (TTypeDiscriminatorImplementation td in alias.Discriminators)
					{
						// A discriminator is added once, with the first alias that carries it, and
						// only if it can refine the class of this mapper.
						if (!discriminators.Contains(td.Discriminator))
							if (td.Discriminator.CanExactifyClass(TopSortedIndex))
							{
								tsq.AddAlias(alias);
								discriminators.Add(td.Discriminator);
							}
					}
					// add secondary key
					if (!idOrSecondaryKeyDef.IsId)
					{
						// Only the first alias that carries both the id key and the requested
						// secondary key is used. Its key mapper, instead of the id mapper, then
						// builds the WHERE clause from the secondary ids.
						foreach (TKeyImplementation tki in alias.Keys)
						{
							// Once IdSecondaryCols is set, no further alias is taken as the
							// secondary-key alias.
							if ((null == IdSecondaryCols) && (alias.HasIdKey() && object.Equals(tki.KeyDefinition, idOrSecondaryKeyDef)))
							{
								keyMapperForTypeDetection = GetKeyMapperForKeyDefinition(tki.KeyDefinition);
								TheSecondaryKeyImpl = tki;
								tsq.AddAlias(alias);
								tsq.Columns.AddRange(TheSecondaryKeyImpl.KeyColumns);
								IdSecondaryCols = tki.KeyColumns;
							}
						}
					}
				}
			}
			finally
			{
				if (Iterator is System.IDisposable)
					((System.IDisposable) Iterator).Dispose();
			}
			// ---------------- run query ------------------
			query = Database.GetQuery();
			try
			{
				// Ids are consumed block by block from idList, and the parameters of the previous
				// block are cleared before each one.
				while (!(idList.IsEmpty))
				{
					idBlock = idList.ExtractIds(SystemPersistenceMapper.SQLDataBaseConfig.FetchBlockSize);
					query.ClearParams();
					sql = tsq.GenerateSql(idBlock, IdSecondaryCols, keyMapperForTypeDetection, true, idAlias, query);

					query.AssignSqlText(sql);
					query.Open();

					while (!(query.Eof))
					{
						// Each row starts as this class and non-final when subclasses exist, and
						// every selected discriminator may then narrow it.
						newClassId = this.TopSortedIndex;
						isExact = !HasSubClasses;
						// -------------------- classId determination ---------------------
						foreach (TTypeDiscriminatorImplementation td in tsq.TypeDiscriminatorImplementations)
						{
							TTypeDiscriminator discriminator = td.Discriminator;
							SystemPersistenceMapper.DetermineClassId(discriminator, query.FieldByName(td.Column.UnquotedName), ref newClassId, ref isExact);
						}
						// if newClass is concrete or we don't have to add secondary key support then add this exactified object
						if ((newClassId > this.TopSortedIndex) || isExact || (!idOrSecondaryKeyDef.IsId))
						{
							// A row gets here when the discriminators moved it to a class above
							// this mapper's index, or when its class is final, or when the ids
							// were secondary keys. An id-key row that stays at this non-final
							// class is left for ExactifyByExtent.
							fields = ResizeArray(fields, IdKey.KeyColumnCount);
							int stop = tsq.PrimaryKeyImplementation.KeyColumns.Count - 1;
							i = 0;
							if (stop >= i)
							{
								stop++;
								do 
								{
									fields[i] = query.FieldByName(tsq.PrimaryKeyImplementation.KeyColumns[i].Column.UnquotedName);
									i++;
								}
								while (i != stop);
							}
							transId = new TInexactId(IdMapper.IdFromFields(fields, IdKey.KeyMappers, newClassId, TimeStamp), IdKey, SystemPersistenceMapper);
							// For a secondary key, the row is matched to the requested id through
							// the secondary key columns and the secondary key mapper. The
							// translation still targets the primary-key id built just above.
							if (!idOrSecondaryKeyDef.IsId)
							{
								//If secondary id, then transform the id to reflect the last found type
								fields = ResizeArray(fields, TheSecondaryKeyImpl.KeyDefinition.KeyColumnCount);
								for (i = 0; i <= TheSecondaryKeyImpl.KeyColumns.Count-1; i++)
									fields[i] = query.FieldByName(TheSecondaryKeyImpl.KeyColumns[i].Column.UnquotedName);
								TInexactId secondaryKeyInexactTransId = new TInexactId(keyMapperForTypeDetection.IdFromFields(fields, TheSecondaryKeyImpl.KeyDefinition.KeyMappers, newClassId, TimeStamp), TheSecondaryKeyImpl.KeyDefinition, SystemPersistenceMapper);
								inexact = Inexacts.FindId(secondaryKeyInexactTransId);
							}
							else
							{
								inexact = Inexacts.FindId(transId);
							}
							if (inexact == null)
							{
								object[] arguments = new object[]{GetType().Name, transId.InnerId.Key.ToString()};
								throw new EBoldInternal("%s.Exactify: Database returned object we didn\'t ask for (ID: %s)", arguments, ExceptionOptions.Default);
							} 
							// An id that is found leaves newInexacts even when it is not final, so
							// it will not also be probed by extent.
							TranslationList.AddTranslation(inexact.InnerId, transId.InnerId);
							newInexacts.Remove(inexact);
							if (!isExact)
								reexactList.Add(inexact);
						}
						query.Next();
					}
					query.Close();

				}
				
			}
			finally
			{
				Database.ReleaseQuery(query);
			}
			// run further reexacts for inexacts to correct final type
			if (!reexactList.IsEmpty)
				SystemPersistenceMapper.Exactify(Database, reexactList, TranslationList, TimeStamp);
			// Ids found but not yet final go through another full exactification, and ids that no
			// row matched are probed by table extent instead.
			if (!newInexacts.IsEmpty)
			{
				SystemPersistenceMapper.ExactifyByExtent(Database, newInexacts, TranslationList, TimeStamp);
			}
		}
		
		/// <summary>
		/// Walks up from ObjectPMapper until it reaches a mapper of which this one is a descendant
		/// (or this one itself). Called on a superclass, this yields the nearest common ancestor of
		/// the two classes.
		/// </summary>
		internal TBoldObjectPersistenceMapper FindConcreteSuperMapper(TBoldObjectPersistenceMapper ObjectPMapper)
		{
			TBoldObjectPersistenceMapper Result = ObjectPMapper;
			while (!(BoldIsA(Result)))
				Result = Result.SuperClass;
			return Result;
		}
		
		/// <summary>
		/// Builds the class's storage description from its mapping definition, and inherits from
		/// the superclass for whatever is not defined here. The steps run in this order: key
		/// definitions and discriminators (own first, then inherited, where a duplicate name is an
		/// error), type conditions, the id mapper (created here or inherited), secondary key
		/// mappers, own aliases with their key implementations, columns and indexes, then inherited
		/// aliases. Last, every non-main alias is checked to be reachable from the main alias by a
		/// join. The superclass must already be initialized.
		/// </summary>
		internal void InitializeFromClassDefinition(Elrevia.Eco.Persistence.ORMapping.ClassDefinition ClassDef)
		{
			// ==================== Keys & Aliases & TypeDiscriminators ======================
			aliases = new TAliasCollection();
			keyDefinitions = new TKeyDefinitionCollection();
			typeDiscriminators = new TTypeDiscriminatorCollection();
			keyMapperByKeyDefinition = new Hashtable();
			TTypeDiscriminatorImplementation tdi;
			TAliasDefinition tad;
			int i;
			Elrevia.Eco.Persistence.ORMapping.KeyImplementation ki;
			TKeyImplementation tki;
			TKeyDefinition tkd;
			TConstantColumn tc;

			if (ClassDef != null)
			{
				// Each signature entry names a single-column attribute mapper. A key with two
				// signature entries therefore has two key mappers and two key columns.
				foreach (Elrevia.Eco.Persistence.ORMapping.KeyDefinition kd in ClassDef.Keys)
				{
					// KeyDefinitions, Class KeyDefinition
					TKeyDefinition td = new TKeyDefinition(kd.Name);
					int signatureStop = kd.Signature.Count - 1;
					i = 0;
					if (signatureStop >= i)
					{
						signatureStop++;
						do 
						{
							// An empty signature entry is rejected, and the message carries its
							// position.
							if (string.IsNullOrEmpty(kd.Signature[i]))
							{
								throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_EmptySignature"), new System.Object[]{kd.Name, this.ExpressionName, i}));
							}
							td.KeyMappers.Add(SystemPersistenceMapper.SingleColumnAttributeMapperForName(kd.Signature[i], true));
							i++;
						}
						while (i != signatureStop);
					}
					KeyDefinitions.Add(td);
					// The key marked as id becomes this class's idKey. This class's id mapper is
					// then created further down.
					if (kd.IsId)
					{
						td.MarkAsId();
						idKey = td;
					}
				}
			}
			
			// Inherited key definitions are shared objects, not copies. Redefining a name that the
			// superclass already has is a mapping error.
			if (SuperClass != null)
			{
				foreach (TKeyDefinition kdi in SuperClass.KeyDefinitions)
				{
					if (KeyDefinitions[kdi.Name] != null)
					{
						throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_DuplicateKeyDefs"), new System.Object[]{kdi.Name, this.ExpressionName}));
					}
					KeyDefinitions.Add(kdi);
				}
			}
			
			if (ClassDef != null)
			{
				foreach (Elrevia.Eco.Persistence.ORMapping.TypeDiscriminator Td in ClassDef.TypeDiscriminators)
				{
					// TypeDiscriminators, Class TypeDiscriminator
					TTypeDiscriminator td = new TTypeDiscriminator(Td.Name, SystemPersistenceMapper.SingleColumnAttributeMapperForName(Td.Signature, true), Td.Signature);
					TypeDiscriminators.Add(td);
				}
			}
			
			// Inherited discriminators follow the same rule as keys: they are shared with the
			// superclass, and a duplicate name is an error.
			if (SuperClass != null)
			{
				foreach (TTypeDiscriminator tdi1 in SuperClass.TypeDiscriminators)
				{
					if (TypeDiscriminators[tdi1.Name] != null)
					{
						throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_DuplicateDiscriminatorDefs"), new System.Object[]{tdi1.Name, this.ExpressionName}));
					}
					TypeDiscriminators.Add(tdi1);
				}
			}
			
			if (ClassDef != null)
			{
				foreach (Elrevia.Eco.Persistence.ORMapping.TypeCondition Tc in ClassDef.TypeConditions)
				{
					// A type condition may name a discriminator of this class or of any ancestor.
					TTypeDiscriminator td = FindTypeDiscriminatorInHierarchy(this, Tc.Name);
					if (td == null)
					{
						throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_TypeCondHasInvalidName"), new System.Object[]{this.ExpressionName, Tc.Name}));
					}
					if (string.IsNullOrEmpty(Tc.Value))
					{
						throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_TypeCondHasNoValue"), new System.Object[]{Tc.Name, this.ExpressionName}));
					}
					// Each discriminator value may belong to only one class. The error message
					// names the class that already owns the value.
					if (td.DiscriminatorValues[Tc.Value] != null)
					{
						throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_TypeCondHasDuplicateValue"), new System.Object[]{Tc.Name, Tc.Value, this.ExpressionName, SystemPersistenceMapper.ObjectPersistenceMappers[td.DiscriminatorValues[Tc.Value].TopSortedIndex].ExpressionName}));
					}
					// When the superclass's value for this discriminator is final, no subclass may
					// give its own value.
					if (SuperClass != null)
					{
						TTypeCondition superTypeCond = td.DiscriminatorValuesByClassId(this.SuperClass.TopSortedIndex);
						if ((superTypeCond != null) && superTypeCond.IsFinal)
						{
							throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_TypeCondOverridesFinalValue"), new System.Object[]{Tc.Name, this.ExpressionName}));
						}
					}
					// The condition is registered under its value and under this class's index, so
					// lookups work both from a stored value and from a class.
					TTypeCondition ct = new TTypeCondition(td, Tc.Value, Tc.IsFinal, this.TopSortedIndex);
					td.DiscriminatorValues.Add(ct);
					td.SetDiscriminatorValuesByClassId(this.TopSortedIndex, ct);
				}
			}
			
			// A final value of the superclass is copied to this class's index, so that subclasses
			// that may not override it still resolve a value when they write rows.
			if (SuperClass != null)
			{
				// Put theSuperClass value of TD in classId if not present
				foreach (TTypeDiscriminator td in TypeDiscriminators)
				{
					TTypeCondition ct = td.DiscriminatorValuesByClassId(SuperClass.TopSortedIndex);
					if ((ct != null) && (ct.IsFinal))
						td.SetDiscriminatorValuesByClassId(this.TopSortedIndex, ct);
				}
			}
			
			// If there is a class definition with a id mapper and a key
			if (idKey != null)
			{
				// The registry of id mapper types is filled before the lookup below. A mapper name
				// that is not found but equals the default mapper name falls back to the built-in
				// id mapper.
				SystemPersistenceMapper.EnsureMappers();
				Type klass = (Type)SystemPersistenceMapper.idMappersByName[ClassDef.Id.KeyMapperName];
				if ((klass == null) && (String.CompareOrdinal(ClassDef.Id.KeyMapperName ?? "", Elrevia.Eco.Persistence.DefaultEcoIdMapper.DefaultKeyMapperName ?? "") == 0))
					klass = typeof(Elrevia.Eco.Persistence.DefaultEcoIdMapper);
				if (klass == null)
				{
					throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sNoKeyMapperFound"), new System.Object[]{ClassDef.Id.KeyMapperName}));
				}
				// The id mapper type is created through its parameterless constructor and must
				// implement IKeyMapper. Otherwise the mapping is invalid.
				System.Object keyMapper = Activator.CreateInstance(klass);
				if (!(keyMapper is Elrevia.Eco.Persistence.IKeyMapper))
				{
					throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sIdMapperHasInvalidType"), new System.Object[]{ClassDef.Id.KeyMapperName, keyMapper.GetType().Name}));
				}
				idMapper = (Elrevia.Eco.Persistence.IKeyMapper) keyMapper;
				introducesIdMapper = true;
				// The id mapper is set up with this class's id key mappers, and then reports the
				// table columns it needs for itself.
				idMapper.Initialize(SystemPersistenceMapper.SQLDataBaseConfig, SystemPersistenceMapper.mappersByName, IdKey.KeyMappers);
				System.Collections.ArrayList usedColumns;
				usedColumns = idMapper.InitializePSDescriptions();
				// Each column the id mapper needs is added to its table when missing. An existing
				// column must agree exactly in SQL type, nullability and default value, or the
				// mapping is rejected.
				if (usedColumns != null)
				{
					IEnumerator Iterator = usedColumns.GetEnumerator();
					try
					{
						while (Iterator.MoveNext())
						{
							Elrevia.Eco.Persistence.TableDescription tableDescr = Iterator.Current as Elrevia.Eco.Persistence.TableDescription;
							TBoldSQLTableDescription tableDef;
							tableDef = SystemPersistenceMapper.EnsureTable(tableDescr.TableName);
							// check table exist with correct definition , if not create definion
							foreach (Elrevia.Eco.Persistence.ColumnDescription columnDescr in tableDescr.Columns)
							{
								TBoldSQLColumnDescription columnDef;
								columnDef = tableDef.ColumnsList.get_ItemsByUnquotedName(columnDescr.ColumnName);
								if (columnDef != null)
								{
									if ((String.CompareOrdinal(columnDescr.ColumnType ?? "", columnDef.SQLType ?? "") != 0) || (columnDescr.AllowNull != columnDef.AllowNull) || (String.CompareOrdinal(columnDescr.DefaultDBValue ?? "", columnDef.DefaultDBValue ?? "") != 0))
									{
										throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sIncompatiblesColumnRequirements"), new System.Object[]{ExpressionName}));
									}
								}
								else 
									tableDef.AddColumn(columnDescr.ColumnName, columnDescr.ColumnType, columnDescr.AllowNull, columnDescr.DefaultDBValue);
							}
						}
					}
					finally
					{
						if (Iterator is System.IDisposable)
							((System.IDisposable) Iterator).Dispose();
					}
				}
			}
			else if (SuperClass != null)
				idKey = SuperClass.idKey;
			
			// A concrete class needs at least one key, its own or inherited, and an id key among
			// them. Abstract classes may have neither.
			if (!IsAbstract && KeyDefinitions.Count == 0)
			{
				throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_NoKeysForConcreteClass"), new System.Object[]{ExpressionName}));
			}
			if (!IsAbstract && idKey == null)
			{
				throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_NoIdKeyForConcreteClass"), new System.Object[]{ExpressionName}));
			}
			// Each non-id, non-autoinc key gets a key mapper built from attributes. An inherited
			// key reuses the superclass's mapper, and a new AttributeKeyMapper is made only when
			// no ancestor has one.
			foreach (TKeyDefinition td in KeyDefinitions)
			{
				// secondary key mappers
				if ((!(object.Equals(td, idKey))) && (!(td.IsAutoInc)))
				{
					Elrevia.Eco.Persistence.IKeyMapper mapper;
					if (SuperClass != null)
						mapper = SuperClass.GetKeyMapperForKeyDefinition(td);
					else
						mapper = null;
					if (mapper == null)
					{
						mapper = new Elrevia.Eco.Persistence.AttributeKeyMapper();
						mapper.Initialize(SystemPersistenceMapper.SQLDataBaseConfig, SystemPersistenceMapper.mappersByName, td.KeyMappers);
					}
					keyMapperByKeyDefinition.Add(td, mapper);
				}
			}
			
			// ------------- Aliases and table definitions -------------
			needsDiscriminators = true;
			// Own aliases are processed only when a mapping definition exists. Alias names must be
			// unique across the whole system mapper, not just within this class.
			if (ClassDef != null)
				foreach (Elrevia.Eco.Persistence.ORMapping.AliasDefinition ad in ClassDef.Aliases)
				{
					tad = new TAliasDefinition(ad.Name, SystemPersistenceMapper.EnsureTable(ad.Table), ad.ExtentRequiresDiscriminator, ad.ContainsStartTime, ad.ContainsStopTime, ad.IsMainAlias);
					Aliases.Add(tad);

					// The flag is cleared as soon as one own alias does not require a
					// discriminator for its extent.
					this.needsDiscriminators = this.needsDiscriminators && tad.ExtentRequiresDiscriminator;
					if (SystemPersistenceMapper.Aliases.Contains(tad))
					{
						throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_DuplicateAliasName"), new System.Object[]{tad.Name}));
					}
					SystemPersistenceMapper.Aliases.Add(tad);
					
					// The main alias is the first alias, or one marked as main, or an id-key alias
					// that replaces a main alias without an id key.
					if ((mainAlias == null) || ad.IsMainAlias || ((!(mainAlias.HasIdKey())) && tad.HasIdKey()))
						mainAlias = tad;

					// ------ Keys -------
					foreach (Elrevia.Eco.Persistence.ORMapping.KeyImplementation keyImpl in ad.Keys)
					{
						ki = keyImpl;
						// A key implementation may refer to a key definition of any ancestor.
						tkd = FindKeyDefinitionInHierarchy(this, ki.Name);
						
						// ----- TypeDiscriminatorImpl ------
						if (tad.Discriminators.Count == 0)
						foreach (Elrevia.Eco.Persistence.ORMapping.TypeDiscriminatorImplementation Tdimpl in ad.TypeDiscriminators)
						{
							// Discriminator columns are attached to the alias while its first key
							// is processed, since the check on the alias's discriminator count
							// skips them for later keys.
							TTypeDiscriminator td = FindTypeDiscriminatorInHierarchy(this, Tdimpl.Name);
							if (td == null)
							{
								throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_UnknownTypeDiscriminatorInAlias"), new System.Object[]{Tdimpl.Name, ClassDef.Name, tad.Name}));
							}
							TBoldSQLColumnDescription columnDef = EnsureAliasColumn(this, tad, Tdimpl.ColumnName, td.Mapper.ColumnType(0));
							tdi = new TTypeDiscriminatorImplementation(td, columnDef, tad);
							tad.Discriminators.Add(tdi);
						}
						// discriminatorColumns collects the names of all columns of this key
						// implementation (key, discriminator and constant columns) for the index
						// built at the end. For example, key column ID, discriminator TYPE and
						// constant C give ID, TYPE, C.
						string discriminatorColumns = "";
						
						// ------ KeyImpl -------
						if (ki.AutoInc && (tkd.AutoIncImpl != null))
						{
							throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_DuplicateAutoIncImplForKeyDef"), new System.Object[]{tkd.Name, tad.Name, tkd.AutoIncImpl.Alias.Name}));
						}
						// A key definition may have at most one autoinc implementation across all
						// aliases. The first one is remembered on the definition.
						tki = new TKeyImplementation(ki.Name, tkd, tad, ki.AutoInc);
						if (ki.AutoInc)
							tkd.AutoIncImpl = tki;
						int keyColumnStop = ki.KeyColumns.Count - 1;
						i = 0;
						if (keyColumnStop >= i)
						{
							keyColumnStop++;
							do 
							{
								string attrType;
								// Column types for the id key come from the id mapper. An autoinc
								// implementation uses the mapper's autoinc type when it supports
								// autoinc. Other keys take the type of their own single-column
								// mapper.
								if (tkd.IsId)
								{
									if (tki.AutoInc && (IdMapper is Elrevia.Eco.Persistence.IAutoIncIdMapper))
										attrType = ((Elrevia.Eco.Persistence.IAutoIncIdMapper)IdMapper).ColumnTypeForAutoInc();
									else
										attrType = IdMapper.ColumnType(tki.KeyDefinition.KeyMappers, i);
								}
								else
									attrType = ((Elrevia.Eco.Persistence.ISingleColumnAttributemapping)tkd.KeyMappers[i]).ColumnType(0);
								TBoldSQLColumnDescription columnDef = EnsureAliasColumn(this, tad, ki.KeyColumns[i], attrType);
								tki.KeyColumns.Add(new TColumnReference(tad, columnDef));
								if (!string.IsNullOrEmpty(discriminatorColumns))
									discriminatorColumns = discriminatorColumns + ", ";
								discriminatorColumns = discriminatorColumns + columnDef.UnquotedName;
								i++;
							}
							while (i != keyColumnStop);
						}
						// A discriminator column listed for the key must match one already
						// attached to the alias by SQL name, and names that match none are
						// ignored.
						int discriminatorColumnStop = ki.DiscriminatorColumns.Count - 1;
						i = 0;
						if (discriminatorColumnStop >= i)
						{
							discriminatorColumnStop++;
							do 
							{
								foreach (TTypeDiscriminatorImplementation tmptdi in tad.Discriminators)
								{
									if ((String.CompareOrdinal(tmptdi.Column.SQLName ?? "", ki.DiscriminatorColumns[i] ?? "") == 0))
									{
										tki.DiscriminatorColumns.Add(tmptdi);
										discriminatorColumns = discriminatorColumns + ", " + tmptdi.Column.SQLName;
									}
								}
								i++;
							}
							while (i != discriminatorColumnStop);
						}
						
						// ------ ConstantColumns -------
						foreach (Elrevia.Eco.Persistence.ORMapping.ConstantColumnDefinition cc in ki.ConstantColumns)
						{
							// Constant columns carry a fixed value written and matched with every
							// row of this key. The column type comes from the mapper named by the
							// constant's signature.
							Elrevia.Eco.Persistence.ISingleColumnAttributemapping mapper = SystemPersistenceMapper.SingleColumnAttributeMapperForName(cc.Signature, true);
							tc = new TConstantColumn(tad, EnsureAliasColumn(this, tad, cc.ColumnName, mapper.ColumnType(0)), cc.Value, mapper);
							tki.ConstantColumns.Add(tc);
							discriminatorColumns = discriminatorColumns + ", " + cc.ColumnName;
						}
						
						// ------ Indexes -------
						if (!string.IsNullOrEmpty(discriminatorColumns))
						{
							// On an alias with start time, the id index also covers the start-time
							// column, because several versions of one object share the same id
							// key.
							if (tad.ContainsStartTime && tkd.IsId)
								discriminatorColumns = discriminatorColumns + ", " + BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME;
							tad.Table.EnsureIndex(discriminatorColumns, tkd.IsId, true);
						}
					}
					// Every alias must implement at least one key, or its rows could not be
					// matched to objects.
					if (tad.Keys.Count == 0)
					{
						throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_AliasDefinesNoKeys"), new System.Object[]{ExpressionName, tad.Name}));
					}
				}
			// A class with no aliases of its own stores its data in the superclass's tables and
			// uses the superclass's main alias.
			if ((mainAlias == null) && (SuperClass != null))
				mainAlias = SuperClass.mainAlias;
			// Inherited aliases come after own ones. The scan below therefore sees them last, so a
			// superclass's aliases win the assignments that keep the last match, such as idAlias.
			if (SuperClass != null)
				foreach (TAliasDefinition td in SuperClass.Aliases)
					Aliases.Add(td);
			
			// For versioned classes, this finds the aliases carrying start and stop time. It also
			// finds the id alias and checks that every other alias can be joined to the main
			// alias.
			foreach (TAliasDefinition td in Aliases)
			{
				if (Versioned)
				{
					if (td.ContainsStartTime)
						startTimeAlias = td;
					if (td.ContainsStopTime)
						stopTimeAlias = td;
				}
				if (td.HasIdKey())
					idAlias = td;
				if (!(object.Equals(td, MainAlias)))
				{
					TKeyJoinPair pair = MainAlias.FindJoinKey(td);
					if (pair == null)
					{
						throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_UnableToFindJoinToMainAlias"), new System.Object[]{td.Name, MainAlias.Name, ExpressionName, td.Name}));
					}
					// Joins through a secondary key are supported only on one plain column,
					// without discriminators or constant columns.
					if (!(pair.Key2.KeyDefinition.IsId))
					{
						if ((pair.Key2.KeyColumns.Count > 1) || (pair.Key2.DiscriminatorColumns.Count > 0) || (pair.Key2.ConstantColumns.Count > 0))
						{
							throw new Elrevia.Eco.Exceptions.InvalidMappingException(BoldUtils.Format(LoadResString("sInvalidMapping_UnsupportedComplexityInSecondaryKey"), new System.Object[]{ExpressionName, td.Name, pair.Key2.Name}));
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Reads members of objects that all belong to this class and share TimeStamp. Members read
		/// by column go into one blocked select per FetchBlockSize ids, and custom-fetch members
		/// then run their own PMFetch. Ids that the select did not return are marked deleted. Link
		/// values that came back as inexact ids are exactified last and the translation is applied
		/// to OutValueSpace. For fetch modes 2 and 4, rows are compared with OutValueSpace instead
		/// of loaded, and differences are recorded in OldValues, which those modes therefore need.
		/// </summary>
		internal void FetchExactIdMembers(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.DataRepresentation.Datablock OutValueSpace, int[] MemberIdList, int FetchMode, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList, Elrevia.Eco.DataRepresentation.Datablock OldValues, int TimeStamp)
		{
			Elrevia.Eco.Persistence.Connection.IField[] fields = null;
			if (!(IdList.IsEmpty))
			{
				int i, customMemberStop;
				Elrevia.Eco.DataRepresentation.ObjectId Id, foundId;
				
				TInexactIdList requiresExactification = new TInexactIdList();
				TBoldMemberPersistenceMapperList DefaultFetchMemberList = new TBoldMemberPersistenceMapperList();
				DefaultFetchMemberList.OwnsEntries = false;
				TBoldMemberPersistenceMapperList CustomFetchMemberList = new TBoldMemberPersistenceMapperList();
				CustomFetchMemberList.OwnsEntries = false;
				Elrevia.Eco.Persistence.Connection.IQuery Query = Database.GetQuery();
				int fetchRows;
				Elrevia.Eco.Persistence.TSelectQuery selectQuery;
				string sql;
				// RestIDList2 is consumed block by block for the queries, and RestIDList loses
				// each id that is found, so what remains in it afterwards is the missing ids.
				Elrevia.Eco.DataRepresentation.ObjectIdCollection RestIDList = IdList.Clone();
				Elrevia.Eco.DataRepresentation.ObjectIdCollection RestIDList2 = IdList.Clone();
				Elrevia.Eco.DataRepresentation.ObjectIdCollection workList;
				
				try
				{
					// An explicit member list picks exactly those members. Without one, all
					// non-delayed members are fetched.
					BuildMemberFetchLists(MemberIdList, DefaultFetchMemberList, CustomFetchMemberList, FetchMode);
					// The select also runs when no member list is given, so that the existence of
					// each object is checked even if no column member is due.
					if ((DefaultFetchMemberList.Count > 0) || (((MemberIdList != null?MemberIdList.Length:0) == 0)))
					{
						selectQuery = new Elrevia.Eco.Persistence.TSelectQuery(SystemPersistenceMapper.SQLDataBaseConfig);
						// In fetch mode 2 without a member list, no member columns are selected
						// and only the ids are read back to confirm existence.
						if ((FetchMode != 2) || (((MemberIdList != null?MemberIdList.Length:0) > 0)))
						{
							int defaultMemberStop = DefaultFetchMemberList.Count - 1;
							i = 0;
							if (defaultMemberStop >= i)
							{
								defaultMemberStop++;
								do 
								{
									int columnRefStop = DefaultFetchMemberList[i].ColumnReferences.Count - 1;
									int J = 0;
									if (columnRefStop >= J)
									{
										columnRefStop++;
										do 
										{
											selectQuery.Columns.Add(DefaultFetchMemberList[i].ColumnReferences[J]);
											J++;
										}
										while (J != columnRefStop);
									}
									i++;
								}
								while (i != defaultMemberStop);
							}
						}
						if (Versioned)
							selectQuery.SetTimeStampCondition(TimeStamp, StartTimeAlias, StopTimeAlias);
						while (!(RestIDList2.IsEmpty))
						{
							workList = RestIDList2.ExtractIds(SystemPersistenceMapper.SQLDataBaseConfig.FetchBlockSize);
							Query.ClearParams();
							sql = selectQuery.GenerateSql(workList, null, IdMapper, true, idAlias, Query);
							fetchRows = 0;
							Query.AssignSqlText(sql);
							Query.Open();
							while (!(Query.Eof))
							{
								++fetchRows;
								
								fields = ResizeArray(fields, IdKey.KeyColumnCount);
								int keyColumnStop = IdKey.KeyColumnCount - 1;
								i = 0;
								if (keyColumnStop >= i)
								{
									keyColumnStop++;
									do 
									{
										// Key fields are read by position, so the generated select
										// puts the id key columns first.
										fields[i] = Query[i];
										i++;
									}
									while (i != keyColumnStop);
								}
								Id = IdMapper.IdFromFields(fields, IdKey.KeyMappers, TopSortedIndex, TimeStamp);
								// The row's id must match one of the ids asked for in this block.
								// The matching id from the list is used from here on.
								foundId = workList.IdById(Id);
								if (foundId == null)
								{
									object[] arguments = new object[]{GetType().Name, Id.Key.ToString()};
									throw new EBoldInternal("%s.PMMultiPurposeRetrieveExactIdList: Database returned object we didn\'t ask for (ID: %s)", arguments, ExceptionOptions.Default);
								} 
								// The id is found, so it will not be treated as missing.
								RestIDList.Remove(foundId);
								// Mode 2 compares only when specific members were requested. Mode
								// 4 always compares and also logs the failing ids. In both modes a
								// mismatch creates contents for the id in OldValues.
								if (FetchMode == 2)
								{
									// Retrieve Options
									if ((MemberIdList != null?MemberIdList.Length:0) > 0)
									{
										if (!this.MembersMatchDataSet(foundId, OutValueSpace, Query, DefaultFetchMemberList, TranslationList))
										{
											OldValues.GetEnsuredObjectContents(foundId);
										}
									}
								}
								else if ((FetchMode == 4))
								{
									// Optimistic Locking
									if ((!this.MembersMatchDataSet(foundId, OutValueSpace, Query, DefaultFetchMemberList, TranslationList)))
									{
										OldValues.GetEnsuredObjectContents(foundId);
										BoldPMappers.BoldPMLog(LoadResString("sOptimisticLockingFailedOnTimeStamp"));
										BoldPMappers.BoldPMLogFmt(LoadResString("sFailureIDs"), new System.Object[]{ExpressionName, foundId.Key.ToString()});
									}
								}
								else
								{
									// Link values whose target class is not final are added to
									// requiresExactification while they are read.
									ValuesFromFieldsByMemberList(OutValueSpace.GetEnsuredObjectContents(foundId), requiresExactification, Query, DefaultFetchMemberList);
									// A versioned object read at any time other than the current
									// one (int.MaxValue) is historic, so it is made read-only.
									if (Versioned && (TimeStamp != int.MaxValue))
										OutValueSpace.GetEnsuredObjectContents(foundId).IsReadOnly = true;
								}
								Query.Next();
							}
							Query.Close();
							BoldPMappers.BoldPMLogFmt(LoadResString("sPMLogFetch"), new System.Object[]{fetchRows, ExpressionName});
						}
						// In mode 2, missing rows are logged as an optimistic locking failure and
						// the ids are marked deleted in OldValues. In every other mode they are
						// marked deleted and read-only in OutValueSpace.
						if (RestIDList.Count > 0)
						{
							if (FetchMode == 2)
							{
								BoldPMappers.BoldPMLogFmt(LoadResString("sOptimisticLockingFailedOnMissing"), new System.Object[]{ExpressionName});
							}
							else
							{
								BoldPMappers.BoldPMLogFmt(LoadResString("sPMLogFetchMissing"), new System.Object[]{RestIDList.Count, ExpressionName});
							}
							foreach (Elrevia.Eco.DataRepresentation.ObjectId tempId in RestIDList)
							{
								BoldPMappers.BoldPMLogFmt(LoadResString("sShortFailingIDs"), new System.Object[]{tempId.Key.ToString()});
								if (FetchMode == 2)
								{
									OldValues.GetEnsuredObjectContents(tempId).ExistenceState = Elrevia.Eco.DataRepresentation.ExistenceState.Deleted;
								}
								else
								{
									OutValueSpace.GetEnsuredObjectContents(tempId).ExistenceState = Elrevia.Eco.DataRepresentation.ExistenceState.Deleted;
									OutValueSpace.GetEnsuredObjectContents(tempId).IsReadOnly = true;
								}
							}
						}
					}
					{
						// Custom-fetch members run for the whole IdList, including ids that turned
						// out to be missing.
						customMemberStop = CustomFetchMemberList.Count - 1;
						i = 0;
						if (customMemberStop >= i)
						{
							customMemberStop++;
							do 
							{
								CustomFetchMemberList[i].PMFetch(Database, IdList, OutValueSpace, FetchMode, TranslationList, OldValues);
								i++;
							}
							while (i != customMemberStop);
						}
						// The timestamp of an arbitrary id is used for exactification, which
						// relies on every id in the list sharing one timestamp.
						if (requiresExactification.Count != 0)
						{
							Elrevia.Eco.DataRepresentation.IdTranslationList translationList = new Elrevia.Eco.DataRepresentation.IdTranslationList();
							SystemPersistenceMapper.Exactify(Database, requiresExactification, translationList, IdList.Any.Timestamp);
							OutValueSpace.ApplyTranslationList(translationList);
						}
					}
				}
				finally
				{
					Database.ReleaseQuery(Query);
				}
			}
		}
		
		/// <summary>
		/// Splits a mixed id list into groups handled by one class mapper each and fetches each
		/// group with that mapper. The loop ends when SplitByMapper leaves no rest.
		/// </summary>
		internal void FetchMembersByMapper(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.DataRepresentation.Datablock OutValueSpace, int[] MemberIdList, int FetchMode, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList, Elrevia.Eco.DataRepresentation.Datablock OldValues, int TimeStamp)
		{
			Elrevia.Eco.DataRepresentation.ObjectIdCollection workList, restList;
			while (!(IdList.IsEmpty))
			{
				workList = new Elrevia.Eco.DataRepresentation.ObjectIdCollection();
				restList = new Elrevia.Eco.DataRepresentation.ObjectIdCollection();
				TBoldObjectPersistenceMapper mapper = SystemPersistenceMapper.SplitByMapper(IdList, workList, restList);
				mapper.FetchExactIdMembers(Database, workList, OutValueSpace, MemberIdList, FetchMode, TranslationList, OldValues, TimeStamp);
				IdList = restList;
			}
		}
		
		/// <summary>
		/// Assigns to Query a select of start-time values from StartTimeAlias for the given ids.
		/// Only rows whose start time lies in the inclusive range from CurrentTimeStamp to
		/// PreviousTimeStamp are selected.
		/// </summary>
		internal void AssignTimeStampRangeQuery(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.Persistence.Connection.IQuery Query, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, int CurrentTimeStamp, int PreviousTimeStamp, TBoldSQLNameSpace name)
		{
			Elrevia.Eco.Persistence.TSelectQuery selectQuery;
			TBoldSQLQuery boldSQL = new TBoldSQLQuery(TBoldSQLQueryMode.qmSelect, SystemPersistenceMapper.PSSystemDescription, SystemPersistenceMapper.SQLDataBaseConfig, name);
			boldSQL.IgnoreHistoricObjects = false;
			selectQuery = new Elrevia.Eco.Persistence.TSelectQuery(SystemPersistenceMapper.SQLDataBaseConfig);
			selectQuery.AddAlias(StartTimeAlias);
			selectQuery.WhereClause.Add(BoldUtils.Format("%s >= %d", new System.Object[]{BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME, TBoxedInteger.Box(CurrentTimeStamp)}));
			selectQuery.WhereClause.Add(BoldUtils.Format("%s <= %d", new System.Object[]{BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME, TBoxedInteger.Box(PreviousTimeStamp)}));
			selectQuery.Columns.Add(StartTimeAlias.StartTimeColumn);
			Query.AssignSqlText(selectQuery.GenerateSql(IdList, null, IdMapper, true, MainAlias, Query));
		}
		
		/// <summary>
		/// Asks the mapper of each member named in the condition to collect its change points for
		/// the given ids. A condition without member ids does nothing.
		/// </summary>
		internal void CollectChangePoints(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.DataRepresentation.ObjectIdList IdsWithFormerEquivalents, Elrevia.Eco.Persistence.ChangePointCondition Condition, TBoldSQLNameSpace NameSpace)
		{
			int i;
			if (Condition.MemberIds != null)
			{
				int stop = (Condition.MemberIds != null?Condition.MemberIds.Length:0) - 1;
				i = 0;
				if (stop >= i)
				{
					stop++;
					do 
					{
						MemberPersistenceMappers[this[Condition.MemberIds[i] ]].GetChangePoints(Database, IdList, IdsWithFormerEquivalents, Condition, NameSpace);
						i++;
					}
					while (i != stop);
				}
			}
		}
		
		/// <summary>
		/// Reads the ids of all instances of this class and its subclasses into IdList. A class
		/// with abstract members or no aliases has no extent of its own, so each direct subclass is
		/// asked in turn, and each applies the same Count and Skip on its own. Otherwise all
		/// aliases are queried, filtered by time for versioned classes and by the discriminator
		/// values of this class and its descendants. Conditions other than null or all-instances
		/// are rejected.
		/// </summary>
		internal void FetchByCondition(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdList IdList, Elrevia.Eco.Persistence.AbstractCondition Condition, int Count, int Skip)
		{
			if (this.HasAbstractMembers || (Aliases.Count == 0))
			{
				int i;
				int stop = DirectSubClasses.Count - 1;
				i = 0;
				if (stop >= i)
				{
					stop++;
					do 
					{
						DirectSubClasses[i].FetchByCondition(Database, IdList, Condition, Count, Skip);
						i++;
					}
					while (i != stop);
				}
			}
			else if ((Condition == null) || ((Condition is Elrevia.Eco.Persistence.AllInstancesCondition)))
			{
				TTypeDiscriminatorImplementation td;
				Elrevia.Eco.Persistence.Connection.IQuery query = Database.GetQuery();
				Elrevia.Eco.Persistence.TSelectQuery tsq;
				tsq = new Elrevia.Eco.Persistence.TSelectQuery(SystemPersistenceMapper.SQLDataBaseConfig);
				try
				{
					tsq.AddAliases(Aliases);
					int ts;
					// A null condition means the current version (int.MaxValue). Otherwise the
					// condition's version selects historic rows.
					if (Condition != null)
						ts = Condition.Version;
					else
						ts = int.MaxValue;
					
					// must come before whereclause is built because time is used here
					if (Versioned)
						tsq.SetTimeStampCondition(ts, this.StartTimeAlias, this.StopTimeAlias);
					
					// The IN list contains this class's value and the values of all its
					// descendants, so subclass instances stored in the same table are included.
					if (this.needsDiscriminators)
					{
						tsq.CollectDiscriminators();
						string strDiscr;
						foreach (TTypeDiscriminatorImplementation tempTd in tsq.TypeDiscriminatorImplementations)
						{
							td = tempTd;
							strDiscr = this.BuildDiscriminatorValueList(td);
							tsq.WhereClause.Add(BoldUtils.Format("%s.%s IN (%s)", new System.Object[]{td.Alias.Name, td.Column.SQLName, strDiscr}));
						}
					}
					// No id list and no id alias is passed, so the select is not restricted to
					// particular ids.
					query.AssignSqlText(tsq.GenerateSql(null, null, IdMapper, true, null, query));
					ReadObjectIds(Database, IdList, query, ts, Count, Skip, tsq.TypeDiscriminatorImplementations);
					BoldPMappers.BoldPMLogFmt(LoadResString("sPMLogFetchIDs"), new System.Object[]{((System.Collections.CollectionBase)IdList).Count, ExpressionName});
				}
				finally
				{
					Database.ReleaseQuery(query);
				}
			}
			else
			{
				// Any condition of another type cannot be answered here.
				throw new EcoException(LoadResString("sUnknownConditionType"), new System.Object[]{Condition.GetType().Name}, ExceptionOptions.Default);
			}
		}
		
		/// <summary>
		/// Uses this class's own id mapper when it has one, otherwise takes the superclass's and
		/// stores it in idMapper for later calls. The result stays null only when no class in the
		/// chain has an id mapper.
		/// </summary>
		[Browsable(false)]
		public Elrevia.Eco.Persistence.IKeyMapper IdMapper
		{
			get
			{
				Elrevia.Eco.Persistence.IKeyMapper Result = this.idMapper;
				if ((Result == null) && (this.SuperClass != null))
				{
					Result = this.SuperClass.IdMapper;
					if (Result != null)
						this.idMapper = Result;
				}
				return Result;
			}
		}
		
		/// <summary>
		/// Registers the mapper with its owner and its superclass's mapper, which must already
		/// exist in ObjectPersistenceMappers at the superclass's index. It then builds member
		/// mappers from classDef when one is given. With timestamp locking in use, it appends a
		/// timestamp member last, so it follows all model members.
		/// </summary>
		public TBoldObjectPersistenceMapper(TMoldClass MoldClass, Elrevia.Eco.UmlRt.IClass UmlClass, Elrevia.Eco.Persistence.ORMapping.ClassDefinition classDef, TBoldSystemPersistenceMapper Owner)
		{
			this.isLinkClass = MoldClass.Association != null;
			this.isAbstract = ((Elrevia.Eco.UmlRt.IEcoClassifier)UmlClass.EcoClass).IsAbstract;
			this.memberPersistenceMappers = new TBoldMemberPersistenceMapperList();
			this.fDirectSubClasses = new TBoldObjectPersistenceMapperList();
			systemPersistenceMapper = Owner;

			expressionName = MoldClass.Name;
			topSortedIndex = MoldClass.TopSortedIndex;
			linkClassRole1Index = -1;
			linkClassRole2Index = -1;			
			// A versioned class may not have a superclass that is not versioned, and that case
			// raises an error.
			if (MoldClass.Versioned)
				isVersioned = true;
			if (MoldClass.Versioned && (MoldClass.SuperClass != null) && (!MoldClass.SuperClass.Versioned))
			{
				throw new EcoException(LoadResString("sSuperClassNotVersioned"), new System.Object[]{MoldClass.Name, MoldClass.SuperClass.Name}, ExceptionOptions.Default);
			}
			// The superclass is found by its TopSortedIndex. A missing entry means the superclass
			// is not persistent, which is an error for a persistent subclass.
			if (MoldClass.SuperClass != null)
			{
				superClass = SystemPersistenceMapper.ObjectPersistenceMappers[MoldClass.SuperClass.TopSortedIndex];
				if (superClass == null)
				{
					throw new EcoException(LoadResString("sSuperClassNotPersistent"), new System.Object[]{MoldClass.Name, MoldClass.SuperClass.Name}, ExceptionOptions.Default);
				}
				// Marking the superclass here means HasSubClasses becomes true only once its first
				// subclass mapper is built.
				SuperClass.hasSubClasses = true;
				SuperClass.DirectSubClasses.Add(this);
			}
			// Without a class definition no member mappers are created, so
			// MemberPersistenceMappers holds at most the timestamp member.
			if (classDef != null)
				CreateMemberMappers(MoldClass, UmlClass, classDef);
			optimisticLockingMode = MoldClass.EffectiveOptimisticLocking;
			// Timestamp locking of a class needs timestamp support enabled on the system mapper.
			if (((optimisticLockingMode == Elrevia.Eco.UmlRt.OptimisticLockingMode.TimeStamp) && !(SystemPersistenceMapper.UseTimestamp)))
			{
				throw new EcoException(LoadResString("sInvalidLockingModeTimeStamp"), new System.Object[]{ExpressionName}, ExceptionOptions.Default);
			}
			// The timestamp member is created with member index -2. Being negative, it is found by
			// the list scan in GetMemberMapperIndexByMemberIndex, not through memberMapperIndexes.
			if (SystemPersistenceMapper.UseTimestamp)
			{
				MemberPersistenceMappers.Add(new TBoldTimeStampMember(null, MoldClass, this, -2, null));
			}
		}
		
		/// <summary>
		/// Releases the member mapper list once and leaves the field as returned by FreeAndNil.
		/// Other collections are not touched.
		/// </summary>
		public virtual void Dispose()
		{
			if (!(Disposed_))
			{
				object mappers = this.memberPersistenceMappers;
				BoldUtils.FreeAndNil(ref mappers);
				this.memberPersistenceMappers = mappers as TBoldMemberPersistenceMapperList;
				Disposed_ = true;
			}
		}
		
		/// <summary>
		/// True when ObjectPMapper is this mapper or one of its ancestors, found by walking up the
		/// superclass chain.
		/// </summary>
		public bool BoldIsA(TBoldObjectPersistenceMapper ObjectPMapper)
		{
			bool Result;
			if (object.Equals(this, ObjectPMapper))
				Result = true;
			else if (superClass == null)
				Result = false;
			else
				Result = superClass.BoldIsA(ObjectPMapper);
			return Result;
		}
		
		/// <summary>
		/// When one class descends from the other, the ancestor is the result. Otherwise the search
		/// starts at this class's superclass, so the result is the nearest class that both descend
		/// from.
		/// </summary>
		public TBoldObjectPersistenceMapper LeastCommonSuperMapper(TBoldObjectPersistenceMapper ObjectPMapper)
		{
			TBoldObjectPersistenceMapper Result;
			if (this.BoldIsA(ObjectPMapper))
				Result = ObjectPMapper;
			else if (ObjectPMapper.BoldIsA(this))
				Result = this;
			else
				Result = SuperClass.FindConcreteSuperMapper(ObjectPMapper);
			return Result;
		}
		
		/// <summary>
		/// Sorts member mappers into the list filled by the main select and the list of mappers
		/// that fetch on their own. When MemberIdList is given, exactly those members are taken,
		/// including delayed-fetch ones. When it is empty, every mapper except the delayed-fetch
		/// ones is taken.
		/// </summary>
		public void BuildMemberFetchLists(int[] MemberIdList, TBoldMemberPersistenceMapperList DefaultFetchMemberList, TBoldMemberPersistenceMapperList CustomFetchMemberList, int FetchMode)
		{
			FetchListBuilder builder;
			builder.CustomFetchMemberList = CustomFetchMemberList;
			builder.DefaultFetchMemberList = DefaultFetchMemberList;
			builder.MemberIdList = MemberIdList;
			int i, mapperStop;
			if ((builder.MemberIdList != null?builder.MemberIdList.Length:0) > 0)
			{
				int memberIdStop = (builder.MemberIdList != null?builder.MemberIdList.Length:0) - 1;
				i = 0;
				if (memberIdStop >= i)
				{
					memberIdStop++;
					do 
					{
						// Each model member index is turned into a position in
						// MemberPersistenceMappers through the indexer.
						AddToFetchListsIfNeeded(ref builder, MemberPersistenceMappers[this[builder.MemberIdList[i] ]]);
						i++;
					}
					while (i != memberIdStop);
				}
			}
			else
			{
				mapperStop = MemberPersistenceMappers.Count - 1;
				i = 0;
				if (mapperStop >= i)
				{
					mapperStop++;
					do 
					{
						AddToFetchListsIfNeeded(ref builder, MemberPersistenceMappers[i]);
						i++;
					}
					while (i != mapperStop);
				}
			}
		}
		
		/// <summary>
		/// Returns the member indexes whose attribute values form the given key, or null when none
		/// are stored for it.
		/// </summary>
		public ArrayList MemberIndexListForKeyDefinition(TKeyDefinition KeyDef)
		{
			return (ArrayList)memberIndexListsByKeyDefinition[KeyDef];
		}
		
		/// <summary>
		/// Creates database storage for this class. The id mapper's storage is made only by the
		/// class that introduces it, and an autoinc id mapper is prepared on the first column of
		/// every autoinc key implementation. Each member mapper then creates its own storage.
		/// </summary>
		public void CreatePersistentStorage(Elrevia.Eco.Persistence.Connection.IDatabase Database)
		{
			if (this.IntroducesIdMapper)
			{
				IdMapper.InitializeDatabase(Database);
				if (IdMapper is Elrevia.Eco.Persistence.IAutoIncIdMapper)
				{
					IEnumerator Iterator = Aliases.GetEnumerator();
					try
					{
						while (Iterator.MoveNext())
						{
							TAliasDefinition alias = Iterator.Current as TAliasDefinition;
							foreach (TKeyImplementation keyImpl in alias.Keys)
							{
								if (keyImpl.AutoInc)
								{
									string tableName = keyImpl.Alias.Table.SQLName;
									string columnName = keyImpl.KeyColumns[0].Column.SQLName;
									((Elrevia.Eco.Persistence.IAutoIncIdMapper)IdMapper).InitializeAutoIncField(tableName, columnName, Database);
								}
							}
						}
					}
					finally
					{
						if (Iterator is System.IDisposable)
							((System.IDisposable) Iterator).Dispose();
					}
				}
			}
			int i, stop;
			stop = MemberPersistenceMappers.Count - 1;
			i = 0;
			if (stop >= i)
			{
				stop++;
				do 
				{
					if (MemberPersistenceMappers[i] != null)
						MemberPersistenceMappers[i].CreatePersistentStorage(Database);
					i++;
				}
				while (i != stop);
			}
		}
		
		/// <summary>
		/// Adds this class's DDL to Script. The id mapper's script is added only by the topmost
		/// class whose id mapper is set, that is, when the superclass has none. Member mappers
		/// follow in list order.
		/// </summary>
		public virtual void GenerateDatabaseScript(System.Collections.Specialized.StringCollection Script)
		{
			if (IdMapper != null)
			{
				if ((SuperClass == null) || (SuperClass.IdMapper == null))
				{
					IdMapper.InitializeDatabaseScript(Script);
				}
			}
			int i, stop;
			stop = MemberPersistenceMappers.Count - 1;
			i = 0;
			if (stop >= i)
			{
				stop++;
				do 
				{
					if (MemberPersistenceMappers[i] != null)
						MemberPersistenceMappers[i].GenerateDatabaseScript(Script);
					i++;
				}
				while (i != stop);
			}

		}
		
		/// <summary>
		/// Inserts rows for new objects into every alias of the class, then lets custom-create
		/// members write their own data. When the id key is autoinc, the alias holding it is
		/// written first. Its insert records each object's generated id in TranslationList, and the
		/// other aliases read their keys through that translation.
		/// </summary>
		public void PMCreate(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.DataRepresentation.Datablock ValueSpace, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList, int CurrentTimeStamp)
		{
			PersistenceContext context;
			context.CurrentTimeStamp = CurrentTimeStamp;
			context.TranslationList = TranslationList;
			context.ValueSpace = ValueSpace;
			context.IdList = IdList;
			context.Database = Database;
			
			TAliasDefinition tad;
			TBoldMemberPersistenceMapper mapper;
			int i;
			Elrevia.Eco.Persistence.Connection.IExecQuery execQuery;
			execQuery = context.Database.GetExecQuery();
			try
			{
				//If the id is autoinc, the alias holding the id key is inserted first,
				//then the remaining aliases.
				if (IdKey.IsAutoInc)
				{
					foreach (TAliasDefinition tempTad in Aliases)
					{
						tad = tempTad;
						if (tad.HasIdKey() && tad.IdKey.AutoInc)
						{
							InsertAliasRows(ref context, this, tad, execQuery);
						}
					}
				}
				// The remaining aliases are written in Aliases order, all through the same exec
				// query.
				foreach (TAliasDefinition tempTad in Aliases)
				{
					tad = tempTad;
					if (!(tad.HasIdKey()) || !(tad.IdKey.AutoInc))
						InsertAliasRows(ref context, this, tad, execQuery);
				}
			}
			finally
			{
				context.Database.ReleaseExecQuery(execQuery);
			}
			{
				// Custom members run after all alias rows exist, so they may refer to rows in the
				// object tables.
				int stop = MemberPersistenceMappers.Count - 1;
				i = 0;
				if (stop >= i)
				{
					stop++;
					do 
					{
						mapper = MemberPersistenceMappers[i];
						if ((MemberPersistenceMappers[i] != null) && (mapper.IsStoredInObject) && (mapper.CustomCreateUpDate))
						{
							mapper.PMCreate(context.Database, context.IdList, context.ValueSpace, context.TranslationList);
						}
						i++;
					}
					while (i != stop);
				}
			}
		}
		
		/// <summary>
		/// Removes objects. Versioned classes only close the open row's stop time, so the history
		/// stays. Otherwise custom-delete members run first, then each block of ids is deleted from
		/// every non-main alias and finally from the main alias, and each deleted id is translated
		/// to null.
		/// </summary>
		public void PMDelete(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.DataRepresentation.Datablock ValueSpace, Elrevia.Eco.DataRepresentation.Datablock Old_Values, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList, int CurrentTimeStamp)
		{
			// Embedded links are read into Old_Values before any row changes, while the stored
			// link values can still be read.
			if (Old_Values != null)
				FetchEmbeddedSingleLinks(Database, IdList, Old_Values);
			if (Versioned)
			{
				CloseTimeStamps(Database, IdList, CurrentTimeStamp);
			}
			else
			{
				int i;
				TAliasDefinition tad;
				Elrevia.Eco.DataRepresentation.ObjectIdCollection idsToProcess;
				TBoldMemberPersistenceMapper mapper;
				Elrevia.Eco.DataRepresentation.ObjectIdCollection rest;
				Elrevia.Eco.Persistence.Connection.IExecQuery execQuery;
				int stop = MemberPersistenceMappers.Count - 1;
				i = 0;
				if (stop >= i)
				{
					stop++;
					do 
					{
						mapper = MemberPersistenceMappers[i];
						if ((MemberPersistenceMappers[i] != null) && (mapper.CustomCreateUpDate))
							mapper.PMDelete(Database, IdList, ValueSpace, TranslationList);
						i++;
					}
					while (i != stop);
				}
				
				rest = IdList.Clone();
				execQuery = Database.GetExecQuery();
				// loop through until there are no Ids left, one fetch block at a time
				try
				{
					while (!(rest.IsEmpty))
					{
						// extract ObjectsIds up to max size
						idsToProcess = rest.ExtractIds(SystemPersistenceMapper.SQLDataBaseConfig.FetchBlockSize);
						
						// Delete Per Alias on all bounded objects
						foreach (TAliasDefinition tempTad in Aliases)
						{
							tad = tempTad;
							// The main alias is deleted last, because the rows of other aliases
							// without an id key are found through a subquery on the main alias.
							if (!(object.Equals(tad, MainAlias)))
								DeleteAliasRows(this, tad, idsToProcess, execQuery);
						}
						DeleteAliasRows(this, MainAlias, idsToProcess, execQuery);
					}
					//Map the deleted ids to null
					foreach (Elrevia.Eco.DataRepresentation.ObjectId Id in IdList)
						TranslationList.AddTranslation(Id, null);
				}
				finally
				{
					Database.ReleaseExecQuery(execQuery);
				}
			}
		}
		
		/// <summary>
		/// Fetches members of ids of possibly different classes. When more than one id is given and
		/// exactly one member is asked for, the nearest common class of all ids is found. If its
		/// mapper for that member supports polymorphic fetch, all ids go to it in one call.
		/// Otherwise the ids are split by class and each group is fetched by its own mapper.
		/// </summary>
		public virtual void PMFetchPolymorphIdList(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.DataRepresentation.Datablock ValueSpace, int[] MemberIdList, int FetchMode, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList)
		{
			TBoldObjectPersistenceMapper mapper;
			Elrevia.Eco.DataRepresentation.ObjectId oid;
			Elrevia.Eco.DataRepresentation.ObjectIdCollection workList, restList;
			while (!(IdList.IsEmpty))
			{
				workList = new Elrevia.Eco.DataRepresentation.ObjectIdCollection();
				restList = new Elrevia.Eco.DataRepresentation.ObjectIdCollection();
				mapper = MapperForObjectId(this, IdList.Any);
				// With a single id or no member list, the polymorphic path is skipped and the
				// split below is used.
				if (IdList.Count > 1 && (MemberIdList != null))
				{
					if (((MemberIdList != null?MemberIdList.Length:0) == 1))
					{
						// Check whether the member mapper supports polymorphic fetch
						foreach (Elrevia.Eco.DataRepresentation.ObjectId tempOid in IdList)
						{
							oid = tempOid;
							mapper = mapper.LeastCommonSuperMapper(MapperForObjectId(this, oid));
						}
						int memberMapperIx = mapper[MemberIdList[0]];
						if (memberMapperIx != - 1)
						{
							TBoldMemberPersistenceMapper memberMapper = mapper.MemberPersistenceMappers[memberMapperIx];
							if (memberMapper.SupportsPolymorphicFetch)
								workList.Add(IdList);
						}
					}
				}
				// An empty workList means the polymorphic path was not taken. When it was taken,
				// restList stays empty and the loop ends after this pass.
				if (workList.Count == 0)
					mapper = SystemPersistenceMapper.SplitByMapper(IdList, workList, restList);
				mapper.PMFetchExactIDList(Database, workList, ValueSpace, MemberIdList, FetchMode, TranslationList);
				IdList = restList;
			}
		}
		
		/// <summary>
		/// Splits the ids into groups sharing one timestamp and fetches each group. No old-values
		/// block is passed, so the modes that compare rows cannot record differences on this path.
		/// </summary>
		public void PMFetchExactIDList(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.DataRepresentation.Datablock ValueSpace, int[] MemberIdList, int FetchMode, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList)
		{
			if (IdList.Count != 0)
			{
				Elrevia.Eco.DataRepresentation.ObjectIdCollection workList, restList;
				while (!(IdList.IsEmpty))
				{
					restList = new Elrevia.Eco.DataRepresentation.ObjectIdCollection();
					workList = new Elrevia.Eco.DataRepresentation.ObjectIdCollection();
					int defaultTimeStamp = SystemPersistenceMapper.SplitByTimestamp(IdList, workList, restList);
					FetchExactIdMembers(Database, workList, ValueSpace, MemberIdList, FetchMode, TranslationList, null, defaultTimeStamp);
					IdList = restList;
				}
			}
		}
		
		/// <summary>
		/// Writes changed objects. Versioned classes write a new version instead of changing the
		/// current row in place. Otherwise, for each alias and id, a single UPDATE sets the columns
		/// of dirty members stored in that alias, inside one SQL batch that fails as a whole.
		/// Custom-update members run afterwards.
		/// </summary>
		public void PMUpdate(Elrevia.Eco.Persistence.Connection.IDatabase Database, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.DataRepresentation.Datablock ValueSpace, Elrevia.Eco.DataRepresentation.Datablock Old_Values, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList, int CurrentTimeStamp)
		{
			
			if (Versioned)
			{
				FetchUnassignedMembersAndCreate(Database, IdList, ValueSpace, TranslationList, CurrentTimeStamp);
			}
			else
			{
				// Old link values are read before the update, while the database still holds them.
				if (Old_Values != null)
					FetchEmbeddedSingleLinks(Database, IdList, Old_Values);
				
				int i;
				TBoldMemberPersistenceMapper mapper;
				TBoldMemberPersistenceMapperList initializedMembers;
				Elrevia.Eco.Persistence.Connection.IExecQuery execQuery = Database.GetExecQuery();
				int updateRowCount;
				System.Collections.Specialized.StringCollection colString;
				Elrevia.Eco.DataRepresentation.ObjectContents changedValues;
				System.Collections.Specialized.StringCollection whereString = new System.Collections.Specialized.StringCollection();
				
				int memberStop;
				TBoldMemberPersistenceMapper mpm;
				try
				{
					// Every UPDATE for all aliases and ids runs in one batch. The catch below
					// fails the batch on any exception and rethrows it.
					execQuery.StartSqlBatch();
					try
					{
						foreach (TAliasDefinition alias in Aliases)
						{
							foreach (Elrevia.Eco.DataRepresentation.ObjectId id in IdList)
							{
								changedValues = ValueSpace.GetObjectContents(id);
								initializedMembers = new TBoldMemberPersistenceMapperList();
								initializedMembers.OwnsEntries = false;
								
								int aliasMemberStop = MemberPersistenceMappers.Count - 1;
								i = 0;
								if (aliasMemberStop >= i)
								{
									aliasMemberStop++;
									do 
									{
										mapper = MemberPersistenceMappers[i];
										// Database-assigned members, custom members and members
										// stored in other aliases are left out. Only members whose
										// value is dirty in ValueSpace are written.
										if ((mapper != null) && (object.Equals(mapper.Alias, alias)) && (mapper.IsStoredInObject) && !(mapper.IsDbAssigned) && !(mapper.CustomCreateUpDate) && mapper.IsDirty(changedValues))
										{
											// A dirty member whose columns belong to a key cannot
											// be updated in place. Embedded links are skipped
											// quietly and any other member raises an error.
											if (mapper.columnsCoveredByKey)
											{
												if (!(mapper is TBoldEmbeddedSingleLinkDefaultMapper))
												{
													throw new System.Exception(BoldUtils.Format(LoadResString("sTriedUpdateColumnMappedAsKey"), new System.Object[]{ExpressionName, mapper.ExpressionName}));
												}
											}
											else
												initializedMembers.Add(mapper);                                                        
										}
										i++;
									}
									while (i != aliasMemberStop);
								}
								// An alias with no dirty member for this id gets no statement.
								if (initializedMembers.Count > 0)
								{
									colString = new System.Collections.Specialized.StringCollection();
									
									int initializedMemberStop = initializedMembers.Count - 1;
									i = 0;
									if (initializedMemberStop >= i)
									{
										initializedMemberStop++;
										do 
										{
											int columnRefStop = initializedMembers[i].ColumnReferences.Count - 1;
											updateRowCount = 0;
											if (columnRefStop >= updateRowCount)
											{
												columnRefStop++;
												do 
												{
													colString.Add(BoldUtils.Format("%s = :%s", new System.Object[]{initializedMembers[i].ColumnReferences[updateRowCount].Column.SQLName, initializedMembers[i].ColumnReferences[updateRowCount].Column.UnquotedName}));
													updateRowCount++;
												}
												while (updateRowCount != columnRefStop);
											}
											i++;
										}
										while (i != initializedMemberStop);
									}
									execQuery.ClearParams();
									whereString.Clear();
									whereString.Add(BoldUtils.Format("UPDATE %s", new System.Object[]{alias.Table.SQLName}));
									whereString.Add(BoldUtils.Format("SET %s", new System.Object[]{BoldUtils.BoldSeparateStringCollection(colString, ", ", "", "")}));
									colString = new System.Collections.Specialized.StringCollection();
									// The alias holding the id key is matched directly on the id
									// translated to its new value. Its constant and discriminator
									// columns are added to the condition so that only this class's
									// row is hit.
									if (alias.HasIdKey())
									{
										colString.Add(IdMapper.IdToWhereFragment(TranslationList.TranslateToNewId(id), execQuery, alias.IdKey.KeyColumns.CreateStringCollection(AliasMode.SkipAlias)));
										TKeyImplementation keyImpl = alias.IdKey;
										foreach (TConstantColumn cc in keyImpl.ConstantColumns)
										{
											colString.Add(BoldUtils.Format("%s = :%s", new System.Object[]{cc.Column.SQLName, cc.Column.UnquotedName}));
											cc.Mapper.StringToParameter(cc.Value, execQuery.ParamByName(cc.Column.UnquotedName));
										}
										foreach (TTypeDiscriminatorImplementation td in keyImpl.DiscriminatorColumns)
										{
											SetDiscriminatorParameter(td, execQuery);
											colString.Add(BoldUtils.Format("%s = :%s", new System.Object[]{td.Column.SQLName, td.Column.UnquotedName}));
										}
									}
									else
									{
										// An alias without an id key is matched through its join
										// key. Its join column must appear among the join values
										// selected from the main alias row of this id.
										TKeyJoinPair joinKey = MainAlias.FindJoinKey(alias);
										string oIdWhereFragment = IdMapper.IdToWhereFragment(TranslationList.TranslateToNewId(id), execQuery, MainAlias.IdKey.KeyColumns.CreateStringCollection(AliasMode.SkipAlias));
										colString.Add(BoldUtils.Format("(%s IN (SELECT %s FROM %s WHERE %s))", new System.Object[]{joinKey.Key2.KeyColumns[0].Column.SQLName, joinKey.Key1.KeyColumns[0].Column.SQLName, MainAlias.Table.SQLName, oIdWhereFragment}));
										TKeyImplementation keyImpl = joinKey.Key2;
										foreach (TConstantColumn cc in keyImpl.ConstantColumns)
										{
											colString.Add(BoldUtils.Format("%s = :%s", new System.Object[]{cc.Column.SQLName, cc.Column.UnquotedName}));
											cc.Mapper.StringToParameter(cc.Value, execQuery.ParamByName(cc.Column.UnquotedName));
										}
										foreach (TTypeDiscriminatorImplementation td in keyImpl.DiscriminatorColumns)
										{
											SetDiscriminatorParameter(td, execQuery);
											colString.Add(BoldUtils.Format("%s = :%s", new System.Object[]{td.Column.SQLName, td.Column.UnquotedName}));
										}
									}
									whereString.Add(BoldUtils.Format("WHERE %s", new System.Object[]{BoldUtils.BoldSeparateStringCollection(colString, " AND ", "", "")}));
									execQuery.AssignSqlText(BoldUtils.StringCollectionToString(whereString));
									// Parameter values are bound after the SQL text is assigned,
									// so the parameters named in the text exist when they are
									// filled.
									ValuesToParamsByMemberList(id, ValueSpace, execQuery, initializedMembers, TranslationList, CurrentTimeStamp);
									execQuery.ExecSql();
								}
							}
						}
						execQuery.EndSqlBatch();
					}
					catch (Exception)
					{
						// The batch is failed before the exception goes on, so none of its
						// statements is left half applied in the batch.
						execQuery.FailSqlBatch();
						throw;
					}
				}
				finally
				{
					Database.ReleaseExecQuery(execQuery);
				}
				
				//Update anything that exists outside the alias
				{
					// Custom-update members run after the column updates and outside the batch,
					// for the whole IdList.
					memberStop = MemberPersistenceMappers.Count - 1;
					i = 0;
					{
						if (memberStop >= i)
						{
							memberStop++;
							do 
							{
								mpm = MemberPersistenceMappers[i];
								if ((MemberPersistenceMappers[i] != null) && ((mpm.IsStoredInObject == true)) && ((mpm.CustomCreateUpDate == true)))
								{
									mpm.PMUpdate(Database, IdList, ValueSpace, TranslationList);
								}
								i++;
							}
							while (i != memberStop);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Loads each member's value from the current dataset row into ObjContents. Links whose
		/// target class is not yet exact are added to RequiresExactification.
		/// </summary>
		public void ValuesFromFieldsByMemberList(Elrevia.Eco.DataRepresentation.ObjectContents ObjContents, TInexactIdList RequiresExactification, Elrevia.Eco.Persistence.Connection.IDataSet DataSet, TBoldMemberPersistenceMapperList MemberList)
		{
			int i;
			int stop = MemberList.Count - 1;
			i = 0;
			if (stop >= i)
			{
				stop++;
				do 
				{
					MemberList[i].ValueFromQuery(ObjContents, RequiresExactification, DataSet);
					i++;
				}
				while (i != stop);
			}
		}
		
		/// <summary>
		/// Binds each member's value for Id to the parameters of Query, translating linked ids
		/// through TranslationList.
		/// </summary>
		public void ValuesToParamsByMemberList(Elrevia.Eco.DataRepresentation.ObjectId Id, Elrevia.Eco.DataRepresentation.Datablock ValueSpace, Elrevia.Eco.Persistence.Connection.IExecQuery Query, TBoldMemberPersistenceMapperList memberList, Elrevia.Eco.DataRepresentation.IdTranslationList TranslationList, int CurrentTimeStamp)
		{
			int i;
			int stop = memberList.Count - 1;
			i = 0;
			if (stop >= i)
			{
				stop++;
				do 
				{
					memberList[i].ValueToQuery(ValueSpace.GetObjectContents(Id), ValueSpace, Query, TranslationList, CurrentTimeStamp);
					i++;
				}
				while (i != stop);
			}
		}
		
		/// <summary>
		/// Maps a model member index to a position in MemberPersistenceMappers. Indexes in the
		/// range of memberMapperIndexes use that array, so a value of -1 there means the member has
		/// no mapper. A negative index, such as the -2 given to the timestamp member, is found by
		/// scanning for a mapper with that MemberIndex. A positive index beyond the array gives -1.
		/// </summary>
		public int GetMemberMapperIndexByMemberIndex([In]int MemberIndex)
		{
			int Result;
			if ((MemberIndex >= 0) && (((MemberIndex < (memberMapperIndexes != null?memberMapperIndexes.Length:0)))))
				Result = memberMapperIndexes[MemberIndex];
			else
			{
				// The scan stops at the first match and gives -1 when nothing matches.
				if (MemberIndex < 0)
				{
					Result = - 1;
					int stop = MemberPersistenceMappers.Count - 1;
					int j = 0;
					if (stop >= j)
					{
						stop++;
						do 
						{
							if (MemberPersistenceMappers[j].MemberIndex == MemberIndex)
							{
								Result = j;
								break;
							}
							j++;
						}
						while (j != stop);
					}
				}
				else
					Result = - 1;
			}
			return Result;
		}
		
		/// <summary>
		/// Returns null for the id key and autoinc keys, which get no entry in the table.
		/// </summary>
		public Elrevia.Eco.Persistence.IKeyMapper GetKeyMapperForKeyDefinition(TKeyDefinition KeyDef)
		{
			return (Elrevia.Eco.Persistence.IKeyMapper)keyMapperByKeyDefinition[KeyDef];
		}
		
		[Browsable(false)]
		public string ExpressionName
		{
			get
			{
				return expressionName;
			}
		}
		
		[Browsable(false)]
		public bool HasSubClasses
		{
			get
			{
				return hasSubClasses;
			}
		}
		
		[Browsable(false)]
		public bool IsLinkClass
		{
			get
			{
				return isLinkClass;
			}
		}
		
		/// <summary>
		/// Null unless the class is a link class.
		/// </summary>
		[Browsable(false)]
		public TBoldMemberPersistenceMapper LinkClassRole1
		{
			get
			{
				return GetLinkClassRole1Mapper();
			}
		}
		
		[Browsable(false)]
		public TBoldMemberPersistenceMapper LinkClassRole2
		{
			get
			{
				return GetLinkClassRole2Mapper();
			}
		}
		
		[Browsable(false)]
		public TAliasDefinition MainAlias
		{
			get
			{
				return mainAlias;
			}
		}

		/// <summary>
		/// Named indexer over GetMemberMapperIndexByMemberIndex, so mapper[memberIndex] gives a
		/// position in MemberPersistenceMappers or -1.
		/// </summary>
		[Browsable(false)]
		[IndexerName("MemberMapperIndexByMemberIndex")]
		public int this[[In]int MemberIndex]
		{
			get
			{
				return GetMemberMapperIndexByMemberIndex(MemberIndex);
			}
		}
		
		[Browsable(false)]
		public TBoldMemberPersistenceMapperList MemberPersistenceMappers
		{
			get
			{
				return memberPersistenceMappers;
			}
		}
		
		[Browsable(false)]
		public TBoldObjectPersistenceMapper SuperClass
		{
			get
			{
				return superClass;
			}
		}
		
		[Browsable(false)]
		public TBoldObjectPersistenceMapperList DirectSubClasses
		{
			get
			{
				return fDirectSubClasses;
			}
		}
		
		[Browsable(false)]
		public TBoldSystemPersistenceMapper SystemPersistenceMapper
		{
			get
			{
				return systemPersistenceMapper;
			}
		}
		
		[Browsable(false)]
		public int TopSortedIndex
		{
			get
			{
				return topSortedIndex;
			}
		}
		
		[Browsable(false)]
		public bool Versioned
		{
			get
			{
				return isVersioned;
			}
		}
		
		[Browsable(false)]
		public TAliasCollection Aliases
		{
			get
			{
				return aliases;
			}
		}
		
		[Browsable(false)]
		public TTypeDiscriminatorCollection TypeDiscriminators
		{
			get
			{
				return typeDiscriminators;
			}
		}
		
		[Browsable(false)]
		public TKeyDefinitionCollection KeyDefinitions
		{
			get
			{
				return keyDefinitions;
			}
		}
		
		/// <summary>
		/// Either defined by this class's mapping or inherited from the superclass during
		/// InitializeFromClassDefinition.
		/// </summary>
		[Browsable(false)]
		public TKeyDefinition IdKey
		{
			get
			{
				return idKey;
			}
		}
		
		[Browsable(false)]
		public bool IsAbstract
		{
			get
			{
				return isAbstract;
			}
		}
		
		[Browsable(false)]
		public TAliasDefinition StartTimeAlias
		{
			get
			{
				return startTimeAlias;
			}
		}
		
		[Browsable(false)]
		public TAliasDefinition StopTimeAlias
		{
			get
			{
				return stopTimeAlias;
			}
		}
		
		[Browsable(false)]
		public bool HasAbstractMembers
		{
			get
			{
				return hasAbstractMembers;
			}
		}
		
		[Browsable(false)]
		public bool IntroducesIdMapper
		{
			get
			{
				return introducesIdMapper;
			}
		}
		
		[Browsable(false)]
		public StaticDependencyEquivalenceGroup EquivalenceGroup
		{
			get
			{
				return this.equivalenceGroup;
			}
			set
			{
				this.equivalenceGroup = value;
			}
		}
		
		[Browsable(false)]
		public bool HasEmbeddedSingleLinks
		{
			get
			{
				return hasEmbeddedSingleLinks;
			}
		}

		[Browsable(false)]
		public bool HasSecondaryKeyLinks
		{
			get
			{
				return hasSecondaryKeyLinks;
			}
			set
			{
				hasSecondaryKeyLinks = value;
			}
		}
		
		/// <summary>
		/// Collects the first mapper on each path down from TheMapper that has more aliases than
		/// Me, that is, the first class storing columns in a table beyond Me's. Subtrees below a
		/// collected mapper are not searched. For example, if Me has 1 alias, a child with 1 is
		/// passed through and its child with 2 is collected.
		/// </summary>
		private static void CollectExtendingMappers([In] ref ExtendingMapperSearch search, [In] TBoldObjectPersistenceMapper Me, TBoldObjectPersistenceMapper TheMapper)
		{
			if (TheMapper.Aliases.Count > Me.Aliases.Count)
				search.ExtendingMappers.Add(TheMapper);
			else
			{
				int i;
				int stop = TheMapper.DirectSubClasses.Count - 1;
				i = 0;
				if (stop >= i)
				{
					stop++;
					do 
					{
						CollectExtendingMappers(ref search, Me, TheMapper.DirectSubClasses[i]);
						i++;
					}
					while (i != stop);
				}
			}
		}
		
		/// <summary>
		/// Looks for an alias by name in this class and then each ancestor in turn, and gives null
		/// when no class in the chain has it.
		/// </summary>
		private static TAliasDefinition FindAliasInHierarchy([In] TBoldObjectPersistenceMapper CursorMapper, string TheAliasName)
		{
			TBoldObjectPersistenceMapper Cursor = CursorMapper;
			TAliasDefinition Result = null;
			while ((Result == null) && (Cursor != null))
			{
				Result = Cursor.Aliases[TheAliasName];
				Cursor = Cursor.SuperClass;
			}
			return Result;
		}
		
		/// <summary>
		/// Same upward search as for aliases, for key definitions by name.
		/// </summary>
		private static TKeyDefinition FindKeyDefinitionInHierarchy([In] TBoldObjectPersistenceMapper CursorMapper, string TheKeyDefinitionName)
		{
			TBoldObjectPersistenceMapper Cursor = CursorMapper;
			TKeyDefinition Result = null;
			while ((Result == null) && (Cursor != null))
			{
				Result = Cursor.KeyDefinitions[TheKeyDefinitionName];
				Cursor = Cursor.SuperClass;
			}
			return Result;
		}
		
		/// <summary>
		/// Makes sure the alias's table has the column with the given SQL type. The column is
		/// described as not null with an empty default.
		/// </summary>
		private static TBoldSQLColumnDescription EnsureAliasColumn([In] TBoldObjectPersistenceMapper It, TAliasDefinition alias, string column, string attrType)
		{
			return It.SystemPersistenceMapper.EnsureColumn(alias.Table, column, attrType, false, "");
		}
		
		/// <summary>
		/// Same upward search, for type discriminators by name.
		/// </summary>
		private static TTypeDiscriminator FindTypeDiscriminatorInHierarchy([In] TBoldObjectPersistenceMapper CursorMapper, string TheDiscriminatorName)
		{
			TBoldObjectPersistenceMapper Cursor = CursorMapper;
			TTypeDiscriminator Result = null;
			while ((Result == null) && (Cursor != null))
			{
				Result = Cursor.TypeDiscriminators[TheDiscriminatorName];
				Cursor = Cursor.SuperClass;
			}
			return Result;
		}
		
		/// <summary>
		/// The id's class id is a TopSortedIndex, so it indexes the system mapper's list of class
		/// mappers.
		/// </summary>
		private static TBoldObjectPersistenceMapper MapperForObjectId([In] TBoldObjectPersistenceMapper Mapper, Elrevia.Eco.DataRepresentation.ObjectId id)
		{
			return Mapper.SystemPersistenceMapper.ObjectPersistenceMappers[id.ClassId];
		}
		
		/// <summary>
		/// A custom-fetch mapper goes to the custom list and any other mapper to the default list.
		/// A null list makes that kind of mapper be dropped.
		/// </summary>
		private static void AddToFetchLists([In] ref FetchListBuilder act, TBoldMemberPersistenceMapper mm)
		{
			if (mm.CustomFetch && act.CustomFetchMemberList != null)
			{
				act.CustomFetchMemberList.Add(mm);
			}
			else if (((!mm.CustomFetch) && act.DefaultFetchMemberList != null))
			{
				act.DefaultFetchMemberList.Add(mm);
			}
		}
		
		/// <summary>
		/// Null mappers are ignored. Delayed-fetch mappers are added only when the caller asked for
		/// specific members.
		/// </summary>
		private static void AddToFetchListsIfNeeded([In] ref FetchListBuilder act, TBoldMemberPersistenceMapper mm)
		{
			if (mm != null)
			{
				if (((act.MemberIdList != null?act.MemberIdList.Length:0) > 0 || !mm.DelayedFetch))
				{
					AddToFetchLists(ref act, mm);
				}
			}
		}
		
		/// <summary>
		/// Builds one INSERT for an alias and runs it in a batch for every id in the context. The
		/// column order is: key columns (except autoinc keys and keys whose columns are covered by
		/// members), constant columns, discriminator columns, columns of members stored in this
		/// alias, then start and stop time. Each parameter is named after its column's unquoted
		/// name. After each row, autoinc keys read back the new key and add a translation from the
		/// object's id.
		/// </summary>
		private static void InsertAliasRows([In] ref PersistenceContext act, [In] TBoldObjectPersistenceMapper Mapper, TAliasDefinition alias, Elrevia.Eco.Persistence.Connection.IExecQuery q)
		{
			System.Collections.Specialized.StringCollection mappedMembers = new System.Collections.Specialized.StringCollection();
			int i, memberStop, iColumn, aliasMemberStop, parStop, iKeyColumn;
			System.Data.IDataParameter[] dp = null;
			System.Data.IDataParameter dpar;
			TBoldMemberPersistenceMapperList AliasMemberPersistenceMappers;
			TBoldMemberPersistenceMapper ta;
			System.Collections.Specialized.StringCollection valuesStr;
			System.Collections.Specialized.StringCollection parStr;
			AliasMemberPersistenceMappers = new TBoldMemberPersistenceMapperList();
			AliasMemberPersistenceMappers.OwnsEntries = false;
			memberStop = Mapper.MemberPersistenceMappers.Count - 1;
			i = 0;
			if (memberStop >= i)
			{
				memberStop++;
				do 
				{
					ta = Mapper.MemberPersistenceMappers[i];
					// Database-assigned and custom members are left out, because their columns are
					// filled by the database or by the member itself.
					if (((ta != null) && ta.IsStoredInObject) && !(ta.IsDbAssigned) && !(ta.CustomCreateUpDate) && (object.Equals(ta.Alias, alias)))
					{
						AliasMemberPersistenceMappers.Add(ta);
					}
					i++;
				}
				while (i != memberStop);
			}
			valuesStr = new System.Collections.Specialized.StringCollection();
			parStr = new System.Collections.Specialized.StringCollection();
			mappedMembers.Clear();
			q.ClearParams();
			TKeyImplementation keyImpl;
			// Autoinc key columns are left out so the database generates them, and key columns
			// covered by member columns are left out so they are not listed twice.
			foreach (TKeyImplementation In in alias.Keys)
			{
				keyImpl = In;
				if (!(keyImpl.AutoInc) && !(keyImpl.ColumnsCoveredByMember))
				{
					int keyColumnStop = keyImpl.KeyColumns.Count - 1;
					iColumn = 0;
					if (keyColumnStop >= iColumn)
					{
						keyColumnStop++;
						do 
						{
							valuesStr.Add(keyImpl.KeyColumns[iColumn].Column.SQLName);
							parStr.Add(keyImpl.KeyColumns[iColumn].Column.UnquotedName);
							iColumn++;
						}
						while (iColumn != keyColumnStop);
					}
				}
			}
			{
				IEnumerator Iterator = alias.Keys.GetEnumerator();
				try
				{
					while (Iterator.MoveNext())
					{
						keyImpl = Iterator.Current as TKeyImplementation;
						foreach (TConstantColumn cc in keyImpl.ConstantColumns)
						{
							valuesStr.Add(cc.Column.SQLName);
							parStr.Add(cc.Column.UnquotedName);
						}
					}
				}
				finally
				{
					if (Iterator is System.IDisposable)
						((System.IDisposable) Iterator).Dispose();
				}
				
				TTypeDiscriminatorImplementation td;
				foreach (TTypeDiscriminatorImplementation In in alias.Discriminators)
				{
					td = In;
					valuesStr.Add(td.Column.SQLName);
					parStr.Add(td.Column.UnquotedName);
				}
				
				TBoldMemberPersistenceMapper mpm;
				int iColRef;
				aliasMemberStop = AliasMemberPersistenceMappers.Count - 1;
				i = 0;
				if (aliasMemberStop >= i)
				{
					aliasMemberStop++;
					do 
					{
						mpm = AliasMemberPersistenceMappers[i];
						int columnRefStop = mpm.ColumnReferences.Count - 1;
						iColRef = 0;
						if (columnRefStop >= iColRef)
						{
							columnRefStop++;
							do 
							{
								valuesStr.Add(mpm.ColumnReferences[iColRef].Column.SQLName);
								parStr.Add(mpm.ColumnReferences[iColRef].Column.UnquotedName);
								iColRef++;
							}
							while (iColRef != columnRefStop);
						}
						i++;
					}
					while (i != aliasMemberStop);
				}
				// Start and stop time use the fixed column names as both the column and the
				// parameter name.
				if (alias.ContainsStartTime)
				{
					valuesStr.Add(BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME);
					parStr.Add(BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME);
				}
				if (alias.ContainsStopTime)
				{
					valuesStr.Add(BoldPMDefs.TIMESTAMPSTOPCOLUMNNAME);
					parStr.Add(BoldPMDefs.TIMESTAMPSTOPCOLUMNNAME);
				}
				// For example, columns ID and NAME give INSERT INTO T (ID, NAME) VALUES (:ID,
				// :NAME) once the parameter names are prefixed with a colon below.
				mappedMembers.Add(BoldUtils.Format("INSERT INTO %s (%s) ", new System.Object[]{alias.Table.SQLName, BoldUtils.BoldSeparateStringCollection(valuesStr, ", ", "", "")}));
				parStop = parStr.Count - 1;
				iColumn = 0;
				if (parStop >= iColumn)
				{
					parStop++;
					do 
					{
						parStr[iColumn] = BoldUtils.Format(":%s", new System.Object[]{parStr[iColumn]});
						iColumn++;
					}
					while (iColumn != parStop);
				}
				mappedMembers.Add(BoldUtils.Format("VALUES (%s) ", new System.Object[]{BoldUtils.BoldSeparateStringCollection(parStr, ", ", "", "")}));
				q.AssignSqlText(BoldUtils.StringCollectionToString(mappedMembers));
				// All ids are inserted in one batch, and the catch below fails the whole batch on
				// any exception.
				q.StartSqlBatch();
				try
				{
					IEnumerator Iterator1 = ((System.Collections.IEnumerable) act.IdList).GetEnumerator();
					try
					{
						while (Iterator1.MoveNext())
						{
							Elrevia.Eco.DataRepresentation.ObjectId id = Iterator1.Current as Elrevia.Eco.DataRepresentation.ObjectId;
							foreach (TKeyImplementation In in alias.Keys)
							{
								keyImpl = In;
								if (!(keyImpl.AutoInc) && !(keyImpl.ColumnsCoveredByMember))
								{
									Elrevia.Eco.DataRepresentation.ObjectId theIdForTheKeyImpl;
									Elrevia.Eco.Persistence.IKeyMapper keyMapper;
									// The id key gets the translated id through the id mapper,
									// which already reflects a new autoinc id when the id alias
									// was written first. Every other key is computed from the
									// object's attribute values with its own key mapper.
									if (alias.HasIdKey() && object.Equals(keyImpl, alias.IdKey))
									{
										theIdForTheKeyImpl = act.TranslationList.TranslateToNewId(id);
										keyMapper = Mapper.IdMapper;
									}
									else
									{
										Elrevia.Eco.DataRepresentation.ObjectContents valueSpace = act.ValueSpace.GetObjectContents(id);
										keyMapper = Mapper.GetKeyMapperForKeyDefinition(keyImpl.KeyDefinition);
										theIdForTheKeyImpl = keyMapper.NewIdFromAttributes(valueSpace, Mapper.MemberIndexListForKeyDefinition(keyImpl.KeyDefinition), act.TranslationList);
									}
									// The parameter array is resized for each key, because keys
									// may differ in column count.
									dp = ResizeArray(dp, keyImpl.KeyColumns.Count);
									int keyColumnStop = keyImpl.KeyColumns.Count - 1;
									iKeyColumn = 0;
									if (keyColumnStop >= iKeyColumn)
									{
										keyColumnStop++;
										do 
										{
											dpar = q.ParamByName(keyImpl.KeyColumns[iKeyColumn].Column.UnquotedName);
											dp[iKeyColumn] = dpar;
											iKeyColumn++;
										}
										while (iKeyColumn != keyColumnStop);
									}
									keyMapper.IdToParameters(theIdForTheKeyImpl, dp);
								}
							}
							foreach (TTypeDiscriminatorImplementation In in alias.Discriminators)
							{
								td = In;
								Mapper.SetDiscriminatorParameter(td, q);
							}
							{
								IEnumerator Iterator2 = ((System.Collections.IEnumerable) alias.Keys).GetEnumerator();
								try
								{
									while (Iterator2.MoveNext())
									{
										keyImpl = Iterator2.Current as TKeyImplementation;
										foreach (TConstantColumn cc in keyImpl.ConstantColumns)
										{
											dpar = q.ParamByName(cc.Column.UnquotedName);
											cc.Mapper.StringToParameter(cc.Value, dpar);
										}
									}
								}
								finally
								{
									if (Iterator2 is System.IDisposable)
										((System.IDisposable) Iterator2).Dispose();
								}
								
								Mapper.ValuesToParamsByMemberList(id, act.ValueSpace, q, AliasMemberPersistenceMappers, act.TranslationList, act.CurrentTimeStamp);
								if (alias.ContainsStartTime)
								{
									dpar = q.ParamByName(BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME);
									dpar.DbType = DbType.Int32;
									// A versioned row starts at CurrentTimeStamp. A non-versioned
									// table with a start column gets 0 there. The stop time
									// int.MaxValue marks the row as the open version that
									// CloseTimeStamps looks for.
									if (Mapper.Versioned)
									{
										dpar.Value = TBoxedInteger.Box(act.CurrentTimeStamp);
									}
									else
									{
										dpar.Value = TBoxedInteger.Box(0);
									}
									if (alias.ContainsStopTime)
									{
										dpar = q.ParamByName(BoldPMDefs.TIMESTAMPSTOPCOLUMNNAME);
										dpar.DbType = DbType.Int32;
										dpar.Value = TBoxedInteger.Box(int.MaxValue);
									}
								}
								q.ExecSql();
								// Reading the largest key value relies on the new row holding the
								// largest value in its column. The new id gets this class's index
								// and the current timestamp int.MaxValue.
								foreach (TKeyImplementation In in alias.Keys)
								{
									keyImpl = In;
									if (keyImpl.AutoInc)
									{
										Elrevia.Eco.Persistence.Connection.IQuery getNewId = act.Database.GetQuery();
										try
										{
											getNewId.AssignSqlText(BoldUtils.Format("SELECT MAX(%s) FROM %s", new System.Object[]{keyImpl.KeyColumns[0].Column.SQLName, alias.Table.SQLName}));
											getNewId.Open();
											Elrevia.Eco.Persistence.Connection.IField[] newIdFields = new Elrevia.Eco.Persistence.Connection.IField[1];
											newIdFields[0] = getNewId[0];
											Elrevia.Eco.DataRepresentation.ObjectId theIdForTheKeyImpl = Mapper.IdMapper.IdFromFields(newIdFields, Mapper.IdKey.KeyMappers, Mapper.TopSortedIndex, int.MaxValue);
											act.TranslationList.AddTranslation(id, theIdForTheKeyImpl);
										}
										finally
										{
											getNewId.Close();
											act.Database.ReleaseQuery(getNewId);
										}
									}
								}
							}
						}
					}
					finally
					{
						if (Iterator1 is System.IDisposable)
							((System.IDisposable) Iterator1).Dispose();
					}
					q.EndSqlBatch();
				}
				catch (Exception)
				{
					q.FailSqlBatch();
					throw;
				}
			}
		}
		
		/// <summary>
		/// Deletes the rows of one alias for a block of ids. The alias holding the id key is
		/// matched on the id directly, and any other alias is matched through its join column and a
		/// subquery on the main alias, so the main alias rows must still exist. Discriminator
		/// columns of the matching key are added so that only this class's rows are removed.
		/// </summary>
		private static void DeleteAliasRows([In] TBoldObjectPersistenceMapper Mapper, TAliasDefinition alias, Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.Persistence.Connection.IExecQuery q)
		{
			System.Collections.Specialized.StringCollection whereClause = new System.Collections.Specialized.StringCollection();
			TKeyJoinPair keyJoinPair;
			TKeyImplementation keyImpl;
			
			if (alias.HasIdKey())
			{
				whereClause.Add(Mapper.IdMapper.IdListToWhereFragment(IdList, q, alias.IdKey.KeyColumns.CreateStringCollection(AliasMode.SkipAlias)));
				keyImpl = alias.IdKey;
			}
			else
			{
				keyJoinPair = Mapper.MainAlias.FindJoinKey(alias);
				string oIdWhereFragment = Mapper.IdMapper.IdListToWhereFragment(IdList, q, Mapper.MainAlias.IdKey.KeyColumns.CreateStringCollection(AliasMode.SkipAlias));
				whereClause.Add(BoldUtils.Format("(%s IN (SELECT %s FROM %s WHERE %s))", new System.Object[]{keyJoinPair.Key2.KeyColumns[0].Column.SQLName, keyJoinPair.Key1.KeyColumns[0].Column.SQLName, Mapper.MainAlias.Table.SQLName, oIdWhereFragment}));
				keyImpl = keyJoinPair.Key2;
			}
			// Each discriminator column gets an equality condition and its parameter is set to
			// this class's value.
			foreach (TTypeDiscriminatorImplementation dsc in keyImpl.DiscriminatorColumns)
			{
				whereClause.Add(BoldUtils.Format("%s = :%0:s", new System.Object[]{dsc.Column.SQLName}));
				Mapper.SetDiscriminatorParameter(dsc, q);
			}
			
			q.AssignSqlText(BoldUtils.Format("DELETE FROM %s WHERE %s", new System.Object[]{alias.Table.SQLName, BoldUtils.BoldSeparateStringCollection(whereClause, " AND ", "", "")}));
			q.ExecSql();
			// Parameters are cleared after the statement, because the same exec query is reused
			// for the next alias.
			q.ClearParams();
		}
	}
}
