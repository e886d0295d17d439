/*
 * Specializes AbstractIQueryImpl for SqlClient, where the only provider step is creating
 * SqlParameter objects; these are added under the given name, and HandleCommandParameters later
 * gives them the '@' prefix.
 */
using System.Data;
using System.Data.SqlClient;

namespace Elrevia.Eco.Persistence.Connection
{
	#region SqlIQueryImpl
	internal sealed class SqlIQueryImpl : AbstractIQueryImpl
	{
		private readonly SqlCommand _Command;
		private readonly SqlIDatabaseImpl _connectionAdapter;
		public SqlIQueryImpl(SqlCommand command, SqlIDatabaseImpl connectionAdapter):base(command, connectionAdapter)
		{
			this._Command = command; 
			this._connectionAdapter = connectionAdapter;
		}

		protected override IDataParameter CreateParam(string paramName)
		{
			SqlParameter result = new SqlParameter();
			result.ParameterName = paramName;
			this._Command.Parameters.Add(result);
			return result;
		}

	}
	#endregion SqlIQueryImpl
}
