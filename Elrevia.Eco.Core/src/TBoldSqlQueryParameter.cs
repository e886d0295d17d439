using System;
using System.Collections;
using System.Data;
using Elrevia.Delphi;
using Elrevia.Eco.Persistence.Connection;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// A named parameter of a generated query with its type and value.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSqlQueryParameter
	{
		internal string name;
		internal DbType fieldType;
		internal object value;

		public TBoldSqlQueryParameter(string Name, DbType FieldType)
		{
			name = Name;
			fieldType = FieldType;
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public DbType FieldType
		{
			get
			{
				return fieldType;
			}
		}

		public object Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}
	}

	/// <summary>
	/// The parameters of a generated query, in the order they were added.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSQLQuery")]
	public class TBoldSqlQueryParameterList
	{
		internal ArrayList items = new ArrayList();

		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		public TBoldSqlQueryParameter this[int index]
		{
			get
			{
				return (TBoldSqlQueryParameter) items[index];
			}
		}

		public TBoldSqlQueryParameter Add(string Name, DbType FieldType)
		{
			TBoldSqlQueryParameter parameter = new TBoldSqlQueryParameter(Name, FieldType);
			items.Add(parameter);
			return parameter;
		}

		/// <summary>
		/// Null when no parameter has this name (names compare without case).
		/// </summary>
		public TBoldSqlQueryParameter FindParam(string Name)
		{
			foreach (TBoldSqlQueryParameter parameter in items)
			{
				if (string.Compare(parameter.Name, Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					return parameter;
			}
			return null;
		}

		/// <summary>
		/// Sets type and value of each parameter on the database query, found there by name; a
		/// null value goes as DBNull.
		/// </summary>
		public void TransferParams(IParameterized Target)
		{
			foreach (TBoldSqlQueryParameter parameter in items)
			{
				IDataParameter target = Target.ParamByName(parameter.Name);
				target.DbType = parameter.FieldType;
				target.Value = parameter.Value == null ? DBNull.Value : parameter.Value;
			}
		}
	}
}
