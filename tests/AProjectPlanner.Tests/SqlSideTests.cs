/*
 * Each table test builds a fresh Person table from a new system description under a given
 * SqlDatabaseConfig, then compares its generated statements with expected text. The query tests
 * wrap that table in a select query with an id-key alias, add where-conditions and check both the
 * SQL lines and the parameter list. Generated text lands in a StringCollection that ToArray turns
 * into an array for comparison, and AssertParam checks one parameter's name, DbType and value. The
 * evolution test queues operations on a script, optimizes it and checks the order of the resulting
 * statements.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.ORMapping;
using Xunit;

namespace AProjectPlanner.Tests
{
	// The SQL side of the core: table descriptions write the CREATE TABLE the database
	// configuration asks for, generated queries take their values as parameters, an evolution
	// script runs its operations in a fixed order, and description lists find their items by name.
	public class SqlSideTests
	{
		// Built as the system mapper builds a class table: columns by EnsureColumn's AddColumn,
		// the id key's index by EnsureIndex with the key column's unquoted name.
		private static TBoldSQLTableDescription PersonTable(SqlDatabaseConfig config)
		{
			TBoldSQLSystemDescription system = new TBoldSQLSystemDescription(config);
			TBoldSQLTableDescription table = new TBoldSQLTableDescription(system, "Person");
			// BOLD_ID is not nullable and has no default, so only it receives the not-null text in
			// CREATE TABLE.
			table.AddColumn("BOLD_ID", "INTEGER", false, "");
			// The space in this name makes it come out quoted as "Full Name", even when
			// QuoteSqlNames is off.
			table.AddColumn("Full Name", "VARCHAR(255)", true, "''");
			// The index is named IX_Person after the table; depending on the config it becomes a
			// PRIMARY KEY constraint or a separate unique index.
			table.EnsureIndex("BOLD_ID", true, true);
			return table;
		}

		[Fact]
		public void CreateTableWritesColumnsNotNullTextAndPrimaryKeyAsConfigured()
		{
			SqlDatabaseConfig config = new SqlDatabaseConfig();
			// The not-null text is written into the column definition exactly as given.
			config.SQLforNotNull = "NOT NULL ENABLE";
			StringCollection statements = new StringCollection();
			// With the second argument true, the column default appears as DEFAULT ''; the calls
			// below pass false and it is left out.
			PersonTable(config).SQLForCreateTable(statements, true);
			Assert.Equal(new[] {
				"CREATE TABLE Person (BOLD_ID INTEGER NOT NULL ENABLE, \"Full Name\" VARCHAR(255) DEFAULT '', CONSTRAINT IX_Person PRIMARY KEY (BOLD_ID))"},
				ToArray(statements));

			// Without constraints in CREATE TABLE, the key goes out as a separate CREATE UNIQUE
			// INDEX statement, and the empty not-null text leaves BOLD_ID with no NOT NULL.
			config.SupportsConstraintsInCreateTable = false;
			config.SQLforNotNull = "";
			statements.Clear();
			PersonTable(config).SQLForCreateTable(statements, false);
			Assert.Equal(new[] {
				"CREATE TABLE Person (BOLD_ID INTEGER, \"Full Name\" VARCHAR(255))",
				"CREATE UNIQUE INDEX IX_Person ON Person (BOLD_ID)"},
				ToArray(statements));
		}

		[Fact]
		public void CreateTableQuotesEveryNameWhenTheConfigAsks()
		{
			SqlDatabaseConfig config = new SqlDatabaseConfig();
			// Quoting covers table, column and constraint names alike, and a new config's not-null
			// text comes out as NOT NULL.
			config.QuoteSqlNames = true;
			StringCollection statements = new StringCollection();
			PersonTable(config).SQLForCreateTable(statements, false);
			Assert.Equal(new[] {
				"CREATE TABLE \"Person\" (\"BOLD_ID\" INTEGER NOT NULL, \"Full Name\" VARCHAR(255), CONSTRAINT \"IX_Person\" PRIMARY KEY (\"BOLD_ID\"))"},
				ToArray(statements));
		}

		// A main alias over the table with its id key, as the object mapper sets it up.
		private static TBoldSQLQuery PersonQuery(TBoldSQLNameSpace nameSpace, out TBoldSQLAliasReference alias)
		{
			SqlDatabaseConfig config = new SqlDatabaseConfig();
			TBoldSQLTableDescription table = PersonTable(config);
			TAliasDefinition aliasDefinition = new TAliasDefinition("Person", table, false, false, false, true);
			TKeyDefinition idKey = new TKeyDefinition("ObjectID");
			idKey.MarkAsId();
			TKeyImplementation key = new TKeyImplementation("ObjectID", idKey, aliasDefinition, false);
			key.KeyColumns.Add(new TColumnReference(aliasDefinition, table.ColumnsList.get_ItemsByUnquotedName("BOLD_ID")));
			// Queries sharing one name space take their alias numbers from it, which is why the
			// subquery's alias below is Person_2.
			TBoldSQLQuery query = new TBoldSQLQuery(TBoldSQLQueryMode.qmSelect, table.SystemDescription, config, nameSpace);
			alias = query.AddAliasReference(aliasDefinition);
			return query;
		}

		[Fact]
		public void QueryConditionGivesItsValuesAsParameters()
		{
			TBoldSQLAliasReference alias;
			TBoldSQLQuery query = PersonQuery(new TBoldSQLNameSpace(), out alias);
			// The literal contains a quote, but as parameter P0 it goes into the parameter list
			// unchanged and never into the SQL text.
			query.AddWCF(new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFColumnRef(alias.GetColumnReference("Full Name")), new TBoldSQLWCFString("O'Hara"), "="));
			ObjectIdList ids = new ObjectIdList();
			ids.Add(new DefaultId(7, 0));
			ids.Add(new DefaultId(9, 0));
			// Each id gets its own parameter, numbered on from P0, so ids 7 and 9 give IN (:P1,
			// :P2) with Int32 values.
			query.AddWCF(TBoldSQLWCFBinaryInfix.CreateWCFForIdList(alias.GetColumnReference("BOLD_ID"), ids));
			StringCollection sql = new StringCollection();
			// One string is appended per clause, SELECT, FROM and WHERE, with the conditions
			// joined by AND.
			query.GenerateSQL(sql);

			Assert.Equal(new[] {
				"SELECT Person_1.BOLD_ID",
				"FROM Person Person_1",
				"WHERE ((Person_1.\"Full Name\" = :P0)) AND ((Person_1.BOLD_ID IN (:P1, :P2)))"},
				ToArray(sql));
			Assert.Equal(3, query.Params.Count);
			AssertParam(query.Params[0], "P0", DbType.String, "O'Hara");
			AssertParam(query.Params[1], "P1", DbType.Int32, 7);
			AssertParam(query.Params[2], "P2", DbType.Int32, 9);
		}

		[Fact]
		public void SubQueryValuesBecomeParametersOfTheOuterQuery()
		{
			TBoldSQLNameSpace nameSpace = new TBoldSQLNameSpace();
			TBoldSQLAliasReference outer, inner;
			TBoldSQLQuery query = PersonQuery(nameSpace, out outer);
			TBoldSQLQuery subQuery = PersonQuery(nameSpace, out inner);
			subQuery.AddWCF(new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFColumnRef(inner.GetColumnReference("Full Name")), new TBoldSQLWCFString("Smith"), "="));
			// The subquery is written inline with its lines joined by \r\n, and its Smith value
			// becomes P0 of the outer query's parameter list.
			query.AddWCF(new TBoldSQLWCFExists(subQuery, inner));
			StringCollection sql = new StringCollection();
			query.GenerateSQL(sql);

			Assert.Equal("WHERE (EXISTS (SELECT Person_2.BOLD_ID\r\nFROM Person Person_2\r\nWHERE ((Person_2.\"Full Name\" = :P0))\r\n))", sql[2]);
			Assert.Equal(1, query.Params.Count);
			AssertParam(query.Params[0], "P0", DbType.String, "Smith");
		}

		[Fact]
		public void EvolutionScriptRunsItsOperationsInKindOrder()
		{
			SqlDatabaseConfig config = new SqlDatabaseConfig();
			config.SqlScriptSeparator = "";
			TBoldSQLTableDescription person = PersonTable(config);
			// AGE is added to Person's description first, so that the script's AddColumn below has
			// a complete column to write.
			TBoldSQLColumnDescription age = person.AddColumn("AGE", "INTEGER", true, "");
			TBoldSQLTableDescription newTable = new TBoldSQLTableDescription(person.SystemDescription, "Task");
			newTable.AddColumn("BOLD_ID", "INTEGER", false, "");
			ORMappingDefinition mapping = new ORMappingDefinition();
			ClassDefinition personClass = new ClassDefinition(mapping);
			personClass.Name = "Person";
			AliasDefinition personAlias = new AliasDefinition();
			personAlias.Name = "Person";
			personAlias.Table = "Person";

			// Operations are added in nearly the reverse of the order in which they run: creates
			// come first, then data moves, deletes and drops, and plain SQL statements come last.
			TBoldDataBaseEvolutorScript script = new TBoldDataBaseEvolutorScript();
			script.AddSQLStatement("UPDATE ECO_TABLES SET TABLENAME = 'Task'");
			script.DropTable("Old");
			script.DropColumn("Person", "Gone");
			script.DropIndex("IX_Person_2", "Person");
			script.DeleteInstances(personClass, personAlias);
			// Both MoveData calls use the same alias and class, and they come out as a single
			// UPDATE that sets NICK = FIRST and AGE = YEARS.
			script.MoveData(personAlias, personAlias, "NICK", "FIRST", personClass);
			script.MoveData(personAlias, personAlias, "AGE", "YEARS", personClass);
			script.AddColumn(age);
			script.AddTable(newTable);
			script.OptimizeScript();
			StringCollection text = new StringCollection();
			script.GenerateScript(text, config);

			Assert.Equal(new[] {
				"CREATE TABLE Task (BOLD_ID INTEGER NOT NULL);",
				"ALTER TABLE Person ADD AGE INTEGER;",
				"UPDATE Person SET NICK = FIRST, AGE = YEARS;",
				"DELETE FROM Person;",
				"DROP INDEX IX_Person_2;",
				"ALTER TABLE Person DROP Gone;",
				"DROP TABLE Old;",
				"UPDATE ECO_TABLES SET TABLENAME = 'Task';"},
				ToArray(text));
		}

		// A description list finds its elements by SQL name and, without regard to case, by the
		// name as given; a removed element is found no more.
		[Fact]
		public void DescriptionListFindsByEitherNameUntilRemoved()
		{
			TBoldSQLSystemDescription system = new TBoldSQLSystemDescription(new SqlDatabaseConfig());
			TBoldSQLDescriptionList list = new TBoldSQLDescriptionList(system);
			TBoldSQLDescriptionElement person = new TBoldSQLDescriptionElement(system, "Person");
			TBoldSQLDescriptionElement fullName = new TBoldSQLDescriptionElement(system, "Full Name");
			list.Add(person);
			list.Add(fullName);
			// Lookup by SQL name needs the quoted form, so the plain name with a space finds
			// nothing there.
			Assert.Same(fullName, list.get_ItemsBySQLName("\"Full Name\""));
			// Lookup by unquoted name ignores case, so "full name" finds Full Name.
			Assert.Same(fullName, list.get_ItemsByUnquotedName("full name"));
			Assert.Null(list.get_ItemsBySQLName("Full Name"));

			list.Remove(fullName);
			Assert.Null(list.get_ItemsByUnquotedName("Full Name"));
			// Removing one element leaves the other findable, here by its name in upper case.
			Assert.Same(person, list.get_ItemsByUnquotedName("PERSON"));
		}

		private static void AssertParam(TBoldSqlQueryParameter parameter, string name, DbType type, object value)
		{
			Assert.Equal(name, parameter.Name);
			Assert.Equal(type, parameter.FieldType);
			Assert.Equal(value, parameter.Value);
		}

		/// <summary>
		/// StringCollection has no ToArray, so its strings are copied into an array that
		/// Assert.Equal can compare element by element.
		/// </summary>
		private static string[] ToArray(StringCollection strings)
		{
			string[] result = new string[strings.Count];
			strings.CopyTo(result, 0);
			return result;
		}
	}
}
