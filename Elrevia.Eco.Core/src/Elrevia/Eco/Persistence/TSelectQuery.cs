/*
 * Builds a SQL SELECT statement from the table aliases, column references, type discriminators,
 * join keys and WHERE fragments that callers collect on the instance. GenerateSql drives the work.
 * AssignPrimaryAlias registers aliases and picks the alias whose id key is selected first,
 * CollectDiscriminators can add discriminator columns, and JoinAliases links every other alias to
 * the primary one through key join pairs. The text is assembled in order: SELECT list, FROM clause
 * (SQL-92 INNER JOINs or a comma list, chosen by the config), WHERE and ORDER BY. Callers fill
 * Columns, WhereClause and OrderBy before generating, and generation then extends the alias and
 * discriminator collections and overwrites the primary alias and key.
 */
using System;
using System.ComponentModel;
using Elrevia.Delphi;
using Elrevia.Eco.Persistence.Units;
using Elrevia.Eco;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Collections;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Component that creates a query string
	/// </summary>
	[TUnitName("Elrevia.Eco.Persistence.SelectQuery")]
	public class TSelectQuery
	{
		/// <summary>
		/// Columns to select. Their aliases are registered by AssignPrimaryAlias, and a column that
		/// is also a primary key column is left out of the non-key part of the select list.
		/// </summary>
		internal Elrevia.Eco.Internal.TColumnReferenceCollection columns;
		internal System.Collections.Specialized.StringCollection orderBy;
		/// <summary>
		/// -1 means no timestamp filter (the constructor's value). int.MaxValue produces an
		/// equality test on the stop column. Any other value produces a start/stop range test.
		/// </summary>
		internal int timeStampCondition;
		internal Elrevia.Eco.Internal.TAliasDefinition timeStampStartAlias;
		internal Elrevia.Eco.Internal.TAliasDefinition timeStampStopAlias;
		internal Elrevia.Eco.Persistence.Configuration.SqlDatabaseConfig config;
		/// <summary>
		/// Aliases by name, one entry per name as enforced by AddAlias. Their enumeration order
		/// decides which alias becomes primary and the order of the comma-separated FROM list.
		/// </summary>
		public Elrevia.Eco.Internal.TAliasCollection fAliases;
		public Elrevia.Eco.Internal.TTypeDiscriminatorCollection fTypeDiscriminators;
		/// <summary>
		/// Discriminator implementations whose alias columns go into the select list right after
		/// the key columns.
		/// </summary>
		public Elrevia.Eco.Internal.TTypeDiscriminatorImplementationCollection fTypeDiscriminatorImplementations;
		public Elrevia.Eco.Internal.TAliasDefinition fPrimaryAlias;
		/// <summary>
		/// Assigned by GenerateSql from the primary alias's id key, and null before the first
		/// generation.
		/// </summary>
		public Elrevia.Eco.Internal.TKeyImplementation fPrimaryKeyImplementation;
		public System.Collections.Specialized.StringCollection fWhereClause;
		/// <summary>
		/// Registers each column alias, plus both timestamp aliases when a condition is set, then
		/// chooses the primary alias and returns the aliases that still need joining. A main alias
		/// wins, and a later main alias displaces any earlier pick, which moves to the result.
		/// Without a main alias, the first alias with an id key is chosen, and aliases enumerated
		/// before it are returned. Example: aliases A (no id key), B (id key), C give primary B and
		/// result [A, C]. If nothing qualifies, the candidate becomes primary.
		/// </summary>
		internal System.Collections.ArrayList AssignPrimaryAlias(Elrevia.Eco.Internal.TAliasDefinition idAliasCandidate)
		{
			System.Collections.ArrayList result;
			Elrevia.Eco.Internal.TAliasDefinition alias;
			for (int index = 0; index < Columns.Count; index++)
			{
				AddAlias(Columns[index].Alias);
			}
			if (TimeStampCondition != -1)
			{
				AddAlias(TimeStampStartAlias);
				AddAlias(TimeStampStopAlias);
			}
			// Cleared so a primary alias left from an earlier generation on this instance does not
			// affect this choice.
			fPrimaryAlias = null;
			result = new System.Collections.ArrayList();
			System.Collections.IEnumerator enumerator = Aliases.GetEnumerator();
			while (enumerator.MoveNext())
			{
				alias = (Elrevia.Eco.Internal.TAliasDefinition)enumerator.Current;
				if (alias.IsMainAlias)
				{
					if (!(fPrimaryAlias == null))
					{
						result.Add(fPrimaryAlias);
					}
					fPrimaryAlias = alias;
				}
				else
				{
					// Once a primary alias is chosen, every later non-main alias needs a join,
					// even one that has an id key.
					if (!(PrimaryAlias == null))
					{
						result.Add(alias);
					}
					else
					{
						if (alias.HasIdKey())
						{
							fPrimaryAlias = alias;
						}
						else
						{
							result.Add(alias);
						}
					}
				}
			}
			// No alias qualified, so the caller's candidate becomes primary and is registered with
			// the other aliases.
			if (PrimaryAlias == null)
			{
				fPrimaryAlias = idAliasCandidate;
				AddAlias(PrimaryAlias);
			}
			System.Diagnostics.Debug.Assert(!(PrimaryAlias == null), "No Primary Alias");
			return result;
		}
		/// <summary>
		/// Tries to attach each unjoined alias to some already joined alias, starting from the
		/// primary, and records the join pairs in the order they are found. Aliases that fail in
		/// one pass are retried in the next, so an alias reachable only through another unjoined
		/// alias is picked up once that one joins. Example: primary P and unjoined [C, B], where C
		/// links only to B and B links to P. Pass one joins B, and pass two joins C. The assertion
		/// expects each pass to join at least one alias.
		/// </summary>
		internal System.Collections.ArrayList JoinAliases(System.Collections.ArrayList unjoinedAliases)
		{
			System.Collections.ArrayList result;
			Elrevia.Eco.Internal.TKeyJoinPair joinPair;
			int joinedIndex;
			System.Collections.ArrayList joinedAliases = new System.Collections.ArrayList();
			joinedAliases.Add(PrimaryAlias);
			Elrevia.Eco.Internal.TAliasDefinition alias;
			System.Collections.ArrayList joins = new System.Collections.ArrayList();
			System.Collections.ArrayList remainingAliases;
			result = joins;
			while (unjoinedAliases.Count > 0)
			{
				remainingAliases = new System.Collections.ArrayList();
				for (int index = 0; index < unjoinedAliases.Count; index++)
				{
					alias = (Elrevia.Eco.Internal.TAliasDefinition)unjoinedAliases[index];
					joinPair = (Elrevia.Eco.Internal.TKeyJoinPair)(null);
					// Stops at the first joined alias that yields a key pair, so each alias adds
					// exactly one join. Aliases joined earlier in the same pass already count as
					// join targets.
					for (joinedIndex = 0; (joinedIndex < joinedAliases.Count && joinPair == null); joinedIndex++)
					{
						joinPair = ((Elrevia.Eco.Internal.TAliasDefinition)joinedAliases[joinedIndex]).FindJoinKey(alias);
						if (joinPair != null)
						{
							joins.Add(joinPair);
							joinedAliases.Add(alias);
						}
					}
					if (joinPair == null)
					{
						remainingAliases.Add(alias);
					}
				}
				System.Diagnostics.Debug.Assert((unjoinedAliases.Count > remainingAliases.Count), "No new aliases could be joined to already joined aliases!");
				unjoinedAliases = remainingAliases;
			}
			return result;
		}
		/// <summary>
		/// Starts with empty collections and timestamp condition -1. The config later chooses the
		/// join syntax and renders constant column values.
		/// </summary>
		public TSelectQuery(Elrevia.Eco.Persistence.Configuration.SqlDatabaseConfig Config)
		{
			columns = new Elrevia.Eco.Internal.TColumnReferenceCollection();
			orderBy = new System.Collections.Specialized.StringCollection();
			fWhereClause = new System.Collections.Specialized.StringCollection();
			timeStampCondition = -1;
			fAliases = new Elrevia.Eco.Internal.TAliasCollection();
			fTypeDiscriminators = new Elrevia.Eco.Internal.TTypeDiscriminatorCollection();
			fTypeDiscriminatorImplementations = new Elrevia.Eco.Internal.TTypeDiscriminatorImplementationCollection();
			config = Config;
		}
		/// <summary>
		/// Sets only the time stamp condition for the where clause, so that
		/// when the query is run we will only ask for objects that should exist
		/// at the specified [TimeStamp].
		/// </summary>
		public void SetTimeStampCondition(int TimeStamp, Elrevia.Eco.Internal.TAliasDefinition TSStartAlias, Elrevia.Eco.Internal.TAliasDefinition TSStopAlias)
		{
			// Passing -1 turns the filter off. The aliases are registered only later, by
			// AssignPrimaryAlias, and only when the value is not -1.
			timeStampCondition = TimeStamp;
			timeStampStopAlias = TSStopAlias;
			timeStampStartAlias = TSStartAlias;
		}
		/// <summary>
		/// Produces the complete SELECT text. When IdList is given, rows are restricted by the
		/// fragment from IdMapper.IdListToWhereFragment, matched against ColumnsForIdList or, if
		/// that is null, the primary key columns. Parameters is passed on to that call. All WHERE
		/// parts are joined with AND, and with no parts the WHERE keyword is omitted.
		/// </summary>
		public string GenerateSql(Elrevia.Eco.DataRepresentation.ObjectIdCollection IdList, Elrevia.Eco.Internal.TColumnReferenceCollection ColumnsForIdList, IKeyMapper IdMapper, bool ImplicitTypeDiscriminators, Elrevia.Eco.Internal.TAliasDefinition IdAliasCandidate, Elrevia.Eco.Persistence.Connection.IParameterized Parameters)
		{
			string result;
			Elrevia.Eco.Internal.TKeyImplementation keyImplementation;
			int constantIndex;
			System.Collections.Specialized.StringCollection parts;
			int index;
			string sql;
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			System.Collections.IEnumerator enumerator;
			// Must run first, because it registers the aliases and fixes PrimaryAlias.
			// CollectDiscriminators, JoinAliases and the key lookup below all rely on those.
			System.Collections.ArrayList unjoinedAliases = AssignPrimaryAlias(IdAliasCandidate);
			if (ImplicitTypeDiscriminators)
			{
				CollectDiscriminators();
			}
			System.Collections.ArrayList joins = JoinAliases(unjoinedAliases);
			parts = new System.Collections.Specialized.StringCollection();
			// The key columns of the primary alias lead the select list, followed by discriminator
			// columns and then the remaining columns.
			fPrimaryKeyImplementation = PrimaryAlias.IdKey;
			System.Collections.Hashtable usedKeys;
			Elrevia.Eco.Internal.TKeyJoinPair joinPair;
			for (index = 0; index < fPrimaryKeyImplementation.KeyColumns.Count; index++)
			{
				parts.Add(fPrimaryKeyImplementation.KeyColumns[index].AliasColumn);
			}
			enumerator = TypeDiscriminatorImplementations.GetEnumerator();
			while (enumerator.MoveNext())
			{
				parts.Add(((Elrevia.Eco.Internal.TTypeDiscriminatorImplementation)enumerator.Current).AliasColumn);
			}
			for (index = 0; index < Columns.Count; index++)
			{
				// Skips columns already emitted as key columns, so a key column that also appears
				// in Columns is selected once.
				if (!(fPrimaryKeyImplementation.KeyColumns.Contains(Columns[index])))
				{
					parts.Add(Columns[index].AliasColumn);
				}
			}
			builder.Append(Elrevia.Eco.Internal.Units.BoldUtils.BoldSeparateStringCollection(parts, ", ", "SELECT ", " "));
			builder.Append("FROM ");
			// SQL-92 mode starts FROM with the primary alias and adds one INNER JOIN per join
			// pair, with its conditions in ON. The other mode lists every registered alias and
			// moves the join conditions into WHERE.
			if (Config.UseSQL92Joins)
			{
				builder.Append(PrimaryAlias.AliasTable);
				builder.Append(' ');
				for (index = 0; index < joins.Count; index++)
				{
					joinPair = (Elrevia.Eco.Internal.TKeyJoinPair)(joins[index]);
					// The joined table comes from Key2's alias. Joins are emitted in the order
					// JoinAliases found them, so each one can refer to aliases joined before it.
					builder.Append(string.Format("INNER JOIN {0} {1} ON ", new object[]{joinPair.Key2.Alias.Table.SQLName, joinPair.Key2.Alias.Name}));
					parts = new System.Collections.Specialized.StringCollection();
					joinPair.GenerateJoinConditions(parts);
					builder.Append(Elrevia.Eco.Internal.Units.BoldUtils.BoldSeparateStringCollection(parts, " AND ", "", " "));
				}
			}
			else
			{
				parts = new System.Collections.Specialized.StringCollection();
				enumerator = Aliases.GetEnumerator();
				while (enumerator.MoveNext())
				{
					parts.Add(((Elrevia.Eco.Internal.TAliasDefinition)enumerator.Current).AliasTable);
				}
				builder.Append(Elrevia.Eco.Internal.Units.BoldUtils.BoldSeparateStringCollection(parts, ", ", "", " "));
			}
			// A fresh list now collects the WHERE conditions. In comma-join mode it starts with
			// the join conditions.
			parts = new System.Collections.Specialized.StringCollection();
			if (!(Config.UseSQL92Joins))
			{
				for (index = 0; index < joins.Count; index++)
				{
					((Elrevia.Eco.Internal.TKeyJoinPair)joins[index]).GenerateJoinConditions(parts);
				}
			}
			// Without an id list, no id restriction is added and the mapper is not called.
			if (!((object)IdList == (object)null))
			{
				if (!((object)ColumnsForIdList == (object)null))
				{
					parts.Add(IdMapper.IdListToWhereFragment(IdList, Parameters, ColumnsForIdList.CreateStringCollection(Elrevia.Eco.Internal.AliasMode.UseAlias)));
				}
				else
				{
					parts.Add(IdMapper.IdListToWhereFragment(IdList, Parameters, PrimaryKeyImplementation.KeyColumns.CreateStringCollection(Elrevia.Eco.Internal.AliasMode.UseAlias)));
				}
			}
			// Example: 7 yields start <= 7 and stop >= 7 on the two timestamp aliases.
			// int.MaxValue tests only stop = int.MaxValue, and -1 adds nothing.
			if (TimeStampCondition == int.MaxValue)
			{
				parts.Add(string.Format("({0}.{1} = {2})", new object[]{TimeStampStopAlias.Name, Elrevia.Eco.Internal.Units.BoldPMDefs.TIMESTAMPSTOPCOLUMNNAME, TimeStampCondition}));
			}
			else
			{
				if (!(TimeStampCondition == -1))
				{
					parts.Add(string.Format("({0}.{1} <= {2})", new object[]{TimeStampStartAlias.Name, Elrevia.Eco.Internal.Units.BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME, TimeStampCondition}));
					parts.Add(string.Format("({0}.{1} >= {2})", new object[]{TimeStampStopAlias.Name, Elrevia.Eco.Internal.Units.BoldPMDefs.TIMESTAMPSTOPCOLUMNNAME, TimeStampCondition}));
				}
			}
			// Keying the Hashtable by the key objects removes keys shared by several joins and the
			// primary key, so each key's constant-column conditions appear once. Hashtable
			// enumeration order is unspecified, so the order of these conditions is not fixed.
			usedKeys = new System.Collections.Hashtable();
			for (index = 0; index < joins.Count; index++)
			{
				joinPair = (Elrevia.Eco.Internal.TKeyJoinPair)(joins[index]);
				usedKeys[joinPair.Key1] = joinPair.Key1;
				usedKeys[joinPair.Key2] = joinPair.Key2;
			}
			usedKeys[PrimaryKeyImplementation] = PrimaryKeyImplementation;
			foreach (object usedKey in usedKeys.Values)
			{
				keyImplementation = usedKey as Elrevia.Eco.Internal.TKeyImplementation;
				for (constantIndex = 0; constantIndex < keyImplementation.ConstantColumns.Count; constantIndex++)
				{
					// Pins each constant column to its value, rendered by that column's mapper
					// under this config.
					parts.Add(string.Format("{0}.{1} = {2}", new object[]{keyImplementation.Alias.Name, keyImplementation.ConstantColumns[constantIndex].Column.SQLName, keyImplementation.ConstantColumns[constantIndex].Mapper.DefaultDbValue(keyImplementation.ConstantColumns[constantIndex].Value, Config)}));
				}
			}
			// Each caller fragment is wrapped in parentheses so that operators inside it stay
			// grouped when the parts are joined with AND.
			for (index = 0; index < WhereClause.Count; index++)
			{
				parts.Add(Elrevia.Eco.Internal.Units.BoldUtils.Format("(%s)", new object[]{WhereClause[index]}));
			}
			if (parts.Count > 0)
			{
				builder.Append("WHERE ");
				builder.Append(Elrevia.Eco.Internal.Units.BoldUtils.BoldSeparateStringCollection(parts, " AND ", "", ""));
			}
			// ORDER BY entries are emitted as given, separated by commas.
			if (OrderBy.Count != 0)
			{
				builder.Append(" ORDER BY ");
				builder.Append(Elrevia.Eco.Internal.Units.BoldUtils.BoldSeparateStringCollection(OrderBy, ", ", "", ""));
			}
			sql = builder.ToString();
			result = sql;
			return result;
		}
		/// <summary>
		/// Registers an alias under its name. A second alias with an existing name is not added,
		/// and the debug assertion expects it to equal the registered one.
		/// </summary>
		public void AddAlias(Elrevia.Eco.Internal.TAliasDefinition Alias)
		{
			Elrevia.Eco.Internal.TAliasDefinition existing = Aliases[Alias.Name];
			if ((object)existing == null)
			{
				Aliases.Add(Alias);
			}
			else
			{
				System.Diagnostics.Debug.Assert(object.Equals(existing, Alias), "Duplicate alias names in query: " + existing.Name);
			}
		}
		public void AddAliases(Elrevia.Eco.Internal.TAliasCollection Aliases)
		{
			System.Collections.IEnumerator enumerator = Aliases.GetEnumerator();
			while (enumerator.MoveNext())
			{
				AddAlias((Elrevia.Eco.Internal.TAliasDefinition)enumerator.Current);
			}
		}
		/// <summary>
		/// Registers the discriminator's alias so its table reaches the FROM clause. Unlike
		/// CollectDiscriminators, it neither records the discriminator in TypeDiscriminators nor
		/// checks its name for duplicates.
		/// </summary>
		public void AddDiscriminator(Elrevia.Eco.Internal.TTypeDiscriminatorImplementation Discriminator)
		{
			AddAlias(Discriminator.Alias);
			TypeDiscriminatorImplementations.Add(Discriminator);
		}
		/// <summary>
		/// Walks every registered alias and takes each discriminator implementation whose
		/// discriminator name is not yet recorded. The first implementation found per name wins,
		/// and later ones with that name are ignored.
		/// </summary>
		public void CollectDiscriminators()
		{
			Elrevia.Eco.Internal.TTypeDiscriminatorImplementation discriminatorImplementation;
			Elrevia.Eco.Internal.TAliasDefinition alias;
			System.Collections.IEnumerator discriminatorEnumerator;
			System.Collections.IEnumerator aliasEnumerator = Aliases.GetEnumerator();
			while (aliasEnumerator.MoveNext())
			{
				alias = (Elrevia.Eco.Internal.TAliasDefinition)aliasEnumerator.Current;
				discriminatorEnumerator = alias.Discriminators.GetEnumerator();
				while (discriminatorEnumerator.MoveNext())
				{
					discriminatorImplementation = (Elrevia.Eco.Internal.TTypeDiscriminatorImplementation)discriminatorEnumerator.Current;
					if (TypeDiscriminators[discriminatorImplementation.Discriminator.Name] == null)
					{
						TypeDiscriminators.Add(discriminatorImplementation.Discriminator);
						TypeDiscriminatorImplementations.Add(discriminatorImplementation);
					}
				}
			}
		}
		[Browsable(false)]
		public Elrevia.Eco.Internal.TColumnReferenceCollection Columns
		{
			get
			{
				return columns;
			}
		}
		[Browsable(false)]
		public System.Collections.Specialized.StringCollection OrderBy
		{
			get
			{
				return orderBy;
			}
		}
		[Browsable(false)]
		public System.Collections.Specialized.StringCollection WhereClause
		{
			get
			{
				return fWhereClause;
			}
		}
		[Browsable(false)]
		public int TimeStampCondition
		{
			get
			{
				return timeStampCondition;
			}
		}
		[Browsable(false)]
		public Elrevia.Eco.Internal.TAliasDefinition TimeStampStartAlias
		{
			get
			{
				return timeStampStartAlias;
			}
		}
		[Browsable(false)]
		public Elrevia.Eco.Internal.TAliasDefinition TimeStampStopAlias
		{
			get
			{
				return timeStampStopAlias;
			}
		}
		[Browsable(false)]
		public Elrevia.Eco.Internal.TAliasCollection Aliases
		{
			get
			{
				return fAliases;
			}
		}
		/// <summary>
		/// Null until AssignPrimaryAlias runs.
		/// </summary>
		[Browsable(false)]
		public Elrevia.Eco.Internal.TAliasDefinition PrimaryAlias
		{
			get
			{
				return fPrimaryAlias;
			}
		}
		[Browsable(false)]
		public Elrevia.Eco.Internal.TKeyImplementation PrimaryKeyImplementation
		{
			get
			{
				return fPrimaryKeyImplementation;
			}
		}
		[Browsable(false)]
		public Elrevia.Eco.Internal.TTypeDiscriminatorCollection TypeDiscriminators
		{
			get
			{
				return fTypeDiscriminators;
			}
		}
		[Browsable(false)]
		public Elrevia.Eco.Internal.TTypeDiscriminatorImplementationCollection TypeDiscriminatorImplementations
		{
			get
			{
				return fTypeDiscriminatorImplementations;
			}
		}
		[Browsable(false)]
		public Elrevia.Eco.Persistence.Configuration.SqlDatabaseConfig Config
		{
			get
			{
				return config;
			}
		}
		/// <summary>
		/// Ensures the type initializer of the SelectQuery unit class has run before this type is
		/// used.
		/// </summary>
		static TSelectQuery()
		{
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Persistence.Units.SelectQuery).TypeHandle);
		}
	}
}
