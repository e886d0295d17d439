namespace Elrevia.Eco.Persistence.Connection
{
	/// <summary>
	/// Interface to a result set that is read row by row.
	/// </summary>
	public interface IDataSet
	{
		IField FieldByName(string fieldName);
		void Close();
		void Next();
		void Open();
		int MoveBy(int distance);
		bool Eof { get; }
		int FieldCount { get; }
		/// <summary>
		/// Fields can be read by position here or by name through FieldByName.
		/// </summary>
		IField this[int index] { get; }
	}
}
