using System;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Collections;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// TBoldSQLNameSpace keeps track of reserved names in a SQL query
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSQLNameSpace
	{
		internal System.Collections.Specialized.StringCollection usedAliases;
		internal int paramCounter;
		public TBoldSQLNameSpace()
		{
			usedAliases = new System.Collections.Specialized.StringCollection();
			paramCounter = 0;
		}
		/// <summary>
		/// Requests an unique paramnumber to be used in a where clause parameter.
		/// </summary>
		public int GetUnusedParamNumber()
		{
			// Numbers start at 0 and rise by one per call, so every parameter in one query gets
			// its own number.
			int paramNumber = paramCounter;
			paramCounter++;
			return paramNumber;
		}
		/// <summary>
		/// Returns an unique alias based on the [TableName]
		/// </summary>
		public string GetUniqueAlias(string TableName)
		{
			string alias;
			int counter = 1;
			do
			{
				// The name is cut to its first 10 characters and a counter is added. For example,
				// "CustomerOrders" gives "CustomerOr_1", then "CustomerOr_2" if that is taken. A
				// null name gives "_1".
				alias = (TableName == null ? "" : TableName.Substring(0, Math.Min(10, TableName.Length))) + "_" + counter.ToString();
				counter++;
			}
			while (!(usedAliases.IndexOf(alias) == -1));
			// Recording the alias stops later calls from handing it out again.
			usedAliases.Add(alias);
			return alias;
		}
		static TBoldSQLNameSpace()
		{
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSQLQuery).TypeHandle);
		}
	}
}
