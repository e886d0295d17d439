/*
 * Adapts AbstractIQueryImpl to the Renverel provider. Before each reader or execute, it copies the
 * parameter count onto the command. It creates RenverelParameter objects on demand and closes the
 * command before the shared cleanup runs. Reordering the parameters into '?' positions is done by
 * the owning database's HandleCommandParameters.
 */
using Elrevia.Data.Provider;
using Elrevia.Data.Common;

using System.Data;
using System.Text;


namespace Elrevia.Eco.Persistence.Connection
{
	#region RenverelIQueryImpl
	internal sealed class RenverelIQueryImpl : AbstractIQueryImpl
	{
		private readonly RenverelCommand _Command;
		private readonly RenverelIDatabaseImpl _connectionAdapter;
		public RenverelIQueryImpl(RenverelCommand command, RenverelIDatabaseImpl connectionAdapter):base(command, connectionAdapter)
		{
			this._Command = command; 
			this._connectionAdapter = connectionAdapter;
		}

		protected override void CreateReader()
		{
			// Read before base.CreateReader runs HandleCommandParameters; that step only reorders
			// the collection, so the count does not change.
			this._Command.ParameterCount = (short)this._Command.Parameters.Count;
			base.CreateReader();
		}

		public override void ExecSql()
		{
			this._Command.ParameterCount = (short)this._Command.Parameters.Count;
			base.ExecSql ();
		}

		protected override IDataParameter CreateParam(string paramName)
		{
			RenverelParameter result = new RenverelParameter();
			result.ParameterName = paramName;
			this._Command.Parameters.Add(result);
			return result;
		}

		protected override void InternalClose()
		{
			// The RENVEREL command is closed before the shared cleanup releases the reader and clears
			// the parameters.
			this._Command.Close();
			base.InternalClose();
		}

		/// <summary>
		/// Assumes p is a RenverelParameter. The subtype is shown only when the type is Unknown.
		/// </summary>
		public override string GetParameterTypeDescription(System.Data.IDataParameter p)
		{
			RenverelParameter bdpparam = p as RenverelParameter;
			StringBuilder result = new StringBuilder();
			result.Append(base.GetParameterTypeDescription(p));
			result.Append(" (RenverelType: " + bdpparam.RenverelType);
			// The base description is always included; the Renverel type follows it, and the
			// subtype is added after that only for Unknown.
			if (bdpparam.RenverelType == RenverelType.Unknown)
				result.Append(" SubType: " + bdpparam.RenverelSubType);
			result.Append(")");
			return result.ToString();
		}
	}
	#endregion RenverelIQueryImpl
}
